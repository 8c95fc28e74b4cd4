using System;

namespace EldeTor.Browser.Forms
{
    public enum ActionType
    {
        /// <summary>
        /// System.Action&lt;int&gt; 型の Action のメソッドを引数に渡すことができる処理です。
        /// </summary>
        System,
        /// <summary>
        /// EldeTor.Commons.Action&lt;int, int&gt; 型の Action のメソッドを引数に渡すことができる処理です。
        /// </summary>
        Custom
    }

    /// <summary>
    /// Chooses the syntax of the generated script. C# gets "[i]" and ";", Visual Basic gets "(i)".
    /// </summary>
    public enum ActionLanguageType
    {
        CSharp,
        VisualBasic
    }
}
