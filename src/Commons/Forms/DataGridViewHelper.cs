/*
 * Extension overloads that add a text-box column to a DataGridView column collection; each shorter
 * overload fills in defaults and calls the next one.
 */
using System.Windows.Forms;

namespace EldeTor.Commons.Forms
{
    public static class DataGridViewHelper
    {
        /// <summary>
        /// 列を追加する
        /// </summary>
        /// <param name="collection">コレクション</param>
        /// <param name="name">列の名前</param>
        /// <param name="width">列の幅</param>
        public static void Add(this DataGridViewColumnCollection collection, string name, int width, bool visible)
        {
            // Sorting defaults to Automatic.
            collection.Add(name, width, visible, DataGridViewColumnSortMode.Automatic);
        }

        /// <summary>
        /// 列を追加する
        /// </summary>
        /// <param name="collection">コレクション</param>
        /// <param name="name">列の名前</param>
        /// <param name="width">列の幅</param>
        public static void Add(this DataGridViewColumnCollection collection, string name, int width, bool visible, DataGridViewColumnSortMode sortMode)
        {
            // The column name doubles as its header text.
            collection.Add(name, name, width, visible, sortMode);
        }

        /// <summary>
        /// 列を追加する
        /// </summary>
        /// <param name="collection">コレクション</param>
        /// <param name="name">列の名前</param>
        /// <param name="text">表示テキスト</param>
        /// <param name="width">列の幅</param>
        /// <param name="visible">列を表示するかを表すブーリアン</param>
        public static void Add(this DataGridViewColumnCollection collection, string name, string text, int width, bool visible, DataGridViewColumnSortMode sortMode)
        {
            // Every column uses a text box cell as its template, so cells show and edit their
            // values as text.
            var column = new DataGridViewColumn(new DataGridViewTextBoxCell());
            column.Name = name;
            column.HeaderText = text;
            column.Width = width;
            column.Visible = visible;
            column.SortMode = sortMode;

            collection.Add(column);
        }
    }
}
