/*
 * Defines the action exception types. The base type appends an optional detail text to the message
 * after a newline. The compile-error and execution-error types pass message and detail straight to
 * it. ActionPropertyForm catches the base type and shows Message, so the detail appears there too.
 */
using System;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アクションの実行で発生した例外です。詳細テキストは Message に続けて改行の後に含まれます。
    /// </summary>
    public class ActionException : Exception
    {
        /// <summary>
        /// With a null or empty detail, the message is used unchanged and gets no trailing newline.
        /// </summary>
        public ActionException(string message, string detail)
            : base(string.IsNullOrEmpty(detail) ? message : message + Environment.NewLine + detail)
        {
        }

        public ActionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// アクションのコンパイルに失敗したときの例外です。
    /// </summary>
    public class ActionCompileErrorException : ActionException
    {
        public ActionCompileErrorException(string message, string detail)
            : base(message, detail)
        {
        }
    }

    /// <summary>
    /// アクションの実行中に内部エラーが発生したときの例外です。
    /// </summary>
    public class ActionExecuteException : ActionException
    {
        public ActionExecuteException(string message, string detail)
            : base(message, detail)
        {
        }
    }
}
