/*
 * Exposes one shared ProgramLog instance. It is created when the type is initialized and cannot be
 * replaced.
 */
namespace EldeTor.Commons
{
    /// <summary>
    /// アプリケーション単位のログ操作機能を提供するクラスです。
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// アプリケーションログ全体に共通で使用するプログラム用のログ出力機能を持つオブジェクトのインスタンスを取得します。
        /// </summary>
        public static ProgramLog Log
        {
            get
            {
                return _log;
            }
        }
        private static ProgramLog _log = new ProgramLog();
    }
}
