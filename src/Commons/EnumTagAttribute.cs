using System;

namespace EldeTor.Commons
{
    /// <summary>
    /// .NET Framework 標準の列挙型のフィールドに対して使用可能な拡張フィールドの属性クラスです。
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class EnumTagAttribute : Attribute
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="text"></param>
        public EnumTagAttribute(string text)
        {
            // Only one tag is allowed per enum field, and it is not inherited.
            this.Text = text;
        }

        /// <summary>
        /// 対象の列挙型フィールドに対して付与するテキスト文字列を取得・設定します。
        /// </summary>
        public string Text { get; set; }
    }
}
