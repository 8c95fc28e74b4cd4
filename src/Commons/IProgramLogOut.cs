using System;
using System.Windows.Threading;

namespace EldeTor.Commons
{
    /// <summary>
    /// Receives each log entry. ProgramLogOutFile buffers the text and writes it to a daily file.
    /// ProgramLogType values are explicit, so their numbers do not change if members are reordered.
    /// </summary>
    public interface IProgramLogOut
    {
        /// <summary>
        /// ログ情報を出力します。
        /// </summary>
        void Write(ProgramLogType logType, string text);
    }

    /// <summary>
    /// プログラム用のログ内容の分類を定義する列挙型です。
    /// </summary>
    public enum ProgramLogType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// 一般的なログ
        /// </summary>
        General = 1,

        /// <summary>
        /// エラー時のログ
        /// </summary>
        Error = 2,

        /// <summary>
        /// SQLのログ
        /// </summary>
        Sql = 3,

        /// <summary>
        /// ファイル操作のログ
        /// </summary>
        File = 4,

        /// <summary>
        /// 打刻かのログ
        /// </summary>
        Stamp = 5,

        /// <summary>
        /// 通信のログ
        /// </summary>
        Communication = 6,

        /// <summary>
        /// .NET Framework の例外のログ
        /// </summary>
        Exception = 7
    }
}
