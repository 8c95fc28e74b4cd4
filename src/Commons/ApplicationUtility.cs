/*
 * Reports the folder of the entry assembly and the title of the executing assembly. The two can be
 * different assemblies, for example when this code is in a library.
 */
using System.Reflection;
using System.IO;
using Microsoft.Win32;

namespace EldeTor.Commons
{
    /// <summary>
    /// .NET Framework のアセンブリの実行に関連する汎用的な機能を提供するクラスです。
    /// </summary>
    public static class ApplicationUtility
    {
        /// <summary>
        /// .NET Framework の「EntryAssemblyオブジェクト」が存在しているフォルダのパスを文字列で取得します。
        /// </summary>
        /// <returns>フォルダのパス文字列を返します。</returns>
        public static string GetStartupPath()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            return Path.GetDirectoryName(asm.Location);
        }

        /// <summary>
        /// .NET Framework の「実行スタック上でもっとも近いアセンブリオブジェクト」の AssemblyTitle 属性を取得します。
        /// 未設定時や値が空白時には、アセンブリファイル名を取得します。
        /// </summary>
        /// <returns>アプリケーションのタイトル文字列を返します。</returns>
        public static string GetAssemblyTitle()
        {
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
            if (attributes.Length > 0)
            {
                AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                if (titleAttribute.Title != "")
                {
                    return titleAttribute.Title;
                }
            }
            return Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
