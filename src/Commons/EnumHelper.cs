/*
 * Extension and helper methods that map enum members to the text of their EnumTagAttribute and
 * back, so display text and enum values can be converted in both directions.
 */
using System;
using System.Reflection;
using System.Linq.Expressions;
using System.Dynamic;

namespace EldeTor.Commons
{
    public static class EnumHelper
    {
        /// <summary>
        /// 列挙子のタグを返す
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>見つからなければnull</returns>
        public static EnumTagAttribute GetTag(this Enum value)
        {
            // The attribute is read from the field named by value.ToString(), so it works for
            // single named members; an undefined number or combined flags has no such field, and
            // GetField returns null.
            var attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumTagAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                //属性はたった1つしか付けないという前提
                return attributes[0] as EnumTagAttribute;
            }
            return null;
        }

        /// <summary>
        /// 列挙子のテキストを返す
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>見つからなければnull</returns>
        public static string GetText(this Enum value)
        {
            var tag = GetTag(value);
            if (tag != null)
            {
                return tag.Text;
            }
            // Members without a tag yield null.
            return null;
        }

        /// <summary>
        /// Enum を配列で返す
        /// </summary>
        /// <typeparam name="T">Enum型</typeparam>
        /// <returns>列挙子配列</returns>
        public static T[] GetValues<T>()
        {
            // T must be an enum type, otherwise Enum.GetValues throws ArgumentException; the
            // values come sorted by their underlying value.
            return ((T[])(Enum.GetValues(typeof(T))));
        }

        /// <summary>
        /// テキストから列挙子に変換する
        /// </summary>
        /// <typeparam name="T">型</typeparam>
        /// <param name="text">テキスト</param>
        /// <returns>変換できない場合は例外</returns>
        public static T TextToEnum<T>(string text)
        {
            // The dynamic cast converts the boxed Enum to T at run time.
            return (T)(dynamic)TextToEnum(typeof(T), text);
        }

        /// <summary>
        /// テキストから列挙子に変換する
        /// </summary>
        /// <param name="type">型</param>
        /// <param name="text">テキスト</param>
        /// <returns>変換できない場合は例外</returns>
        public static Enum TextToEnum(Type type, string text)
        {
            var enumValues = Enum.GetValues(type);
            foreach (Enum value in enumValues)
            {
                // Linear search in GetValues order: the first member whose tag text equals the
                // input wins. A null text matches the first untagged member, since GetText returns
                // null for it.
                if (value.GetText() == text)
                {
                    return value;
                }
            }
            // A plain Exception is thrown when no member's text matches.
            throw new Exception("変換に失敗しました。");
        }
    }
}
