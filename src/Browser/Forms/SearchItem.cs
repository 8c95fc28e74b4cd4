/*
 * A search entry that pairs a display title with a URL. The EditGridItem attributes give each
 * property its column header and width in an edit grid. Clone builds a separate item holding the
 * same two strings.
 */
using System;
using EldeTor.Commons.Forms;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// 検索アイテム
    /// </summary>
    public class SearchItem
    {
        /// <summary>
        /// 表示されるテキストを取得・設定
        /// </summary>
        [EditGridItem("表示タイトル", Width = 150)]
        public String Text { get; set; }

        /// <summary>
        /// URLを取得・設定
        /// </summary>
        [EditGridItem("URL", Width = 400)]
        public String Url { get; set; }


        /// <summary>
        /// このインスタンスのコピーを作成
        /// </summary>
        /// <returns></returns>
        public SearchItem Clone()
        {
            return new SearchItem()
            {
                Text = Text,
                Url = Url
            };
        }
    }
}
