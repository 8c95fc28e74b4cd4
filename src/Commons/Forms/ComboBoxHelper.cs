/*
 * Fills a ComboBox with the tag texts of an enum's members in value order, so an item's index
 * matches the member's position in Enum.GetValues.
 */
using System;
using System.Windows.Forms;

namespace EldeTor.Commons.Forms
{
    public static class ComboBoxHelper
    {
        /// <summary>
        /// アイテムを作成する
        /// </summary>
        /// <param name="comboBox">コンボボックス</param>
        /// <param name="type">ソースとなる列挙型</param>
        public static void CreateItems(this ComboBox comboBox, Type type)
        {
            if (!type.IsEnum)
            {
                return;
            }
            comboBox.Items.Clear();
            var names = Enum.GetValues(type);
            foreach (Enum value in names)
            {
                var text = value.GetText();
                comboBox.Items.Add(text);
            }
            // Selects the first member; an enum with no members makes this index out of range.
            comboBox.SelectedIndex = 0;
        }
    }
}
