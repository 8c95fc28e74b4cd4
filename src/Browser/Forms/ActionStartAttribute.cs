using System;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アクションの実行を開始するメソッドを示す属性です。
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ActionStartAttribute : Attribute
    {
    }
}
