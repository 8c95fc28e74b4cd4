/*
 * A read-only wrapper over a list of Tab objects that offers lookup by index, a count,
 * enumeration, and search by document title or URL. The constructor keeps the given list itself
 * rather than a copy, so additions or removals made by the list's owner show through here at once.
 */
using System.Collections.Generic;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// Tabのコレクション
    /// </summary>
    public class TabCollection : IEnumerable<Tab>
    {
        private List<Tab> _tabs;

        public TabCollection(List<Tab> tabs)
        {
            this._tabs = tabs;
        }

        //---------------------------------------------------------------
        // プロパティ
        //---------------------------------------------------------------
        /// <summary>
        /// タブのIndexを指定してTabを取得する
        /// </summary>
        /// <param name="index">タブのIndex</param>
        /// <returns>Tabオブジェクト</returns>
        public Tab this[int index]
        {
            get
            {
                // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the
                // list.
                return _tabs[index];
            }
        }

        /// <summary>
        /// タブの数を取得する
        /// </summary>
        public int Count
        {
            get { return _tabs.Count; }
        }

        /// <summary>
        /// タイトルを指定してTabを取得する
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <returns>Tabオブジェクト</returns>
        public Tab FindFromTitle(string title)
        {
            // Returns the first tab whose document title equals the given string exactly (ordinal
            // and case-sensitive). Any exception during the loop, such as from a tab's Document,
            // ends the search, so null comes back even when a later tab would match.
            try
            {
                foreach (var tab in _tabs)
                {
                    if (tab.Document.title == title)
                    {
                        return tab;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// URLを指定してTabを取得する
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>Tabオブジェクト</returns>
        public Tab FindFromUrl(string url)
        {
            // The same rules as FindFromTitle apply: the first exact match on the document URL
            // wins, and any exception ends the search with null.
            try
            {
                foreach (var tab in _tabs)
                {
                    if (tab.Document.url == url)
                    {
                        return tab;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        #region IEnumerable メンバ

        /// <summary>
        /// Hands out the underlying list's own enumerator, so changing the list during a foreach
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerator<Tab> GetEnumerator()
        {
            return this._tabs.GetEnumerator();
        }

        #endregion

        #region IEnumerable メンバ

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._tabs.GetEnumerator();
        }

        #endregion
    }
}
