using System;
using System.Text.RegularExpressions;

namespace EldeTor.Commons
{
    /// <summary>
    /// 文字列を操作する汎用的な機能を提供するクラスです。
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// 文字列中の oldValue をすべて newValue に置き換えます。
        /// </summary>
        /// <param name="ignoreCase">大文字と小文字を区別しない場合は true を指定します。</param>
        public static string Replace(string text, string oldValue, string newValue, bool ignoreCase)
        {
            RegexOptions options = ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
            return Regex.Replace(text, Regex.Escape(oldValue), newValue.Replace("$", "$$"), options);
        }
    }
}
