using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Markup;
using System.Windows;
using System.Diagnostics;
using MSXML2;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// ファイルをダウンロードを実行する機能を提供するクラスです。
    /// </summary>
    public static class DownloadHelper
    {
        /// <summary>
        /// URLで指定されたファイルを指定したローカルのパスにダウンロードします。
        /// .NET Framework の WebClient クラスをラッピングするメソッドです。
        /// </summary>
        /// <param name="url">ダウンロードするファイルのURL文字列を指定します。</param>
        /// <param name="file">ダウンロードを保存するファイルのパスを指定します。</param>
        [DebuggerStepThrough]
        public static void DownloadFileUsingWebClient(string url, string file)
        {
            // The WebClient is disposed when the download ends. DownloadFile overwrites an
            // existing file.
            using (var web = new WebClient())
            {
                // Uses the system default proxy settings.
                web.Proxy = WebRequest.DefaultWebProxy;
                web.DownloadFile(url, file);
            }
        }

        /// <summary>
        /// URLで示されたコンテンツのファイルを指定したローカルのパスにダウンロードします。
        /// MSXML のXMLHTTPを使用するメソッドです。
        /// </summary>
        /// <param name="url">ダウンロードするファイルのURL文字列を指定します。</param>
        /// <param name="file">ダウンロードを保存するファイルのパスを指定します。</param>
        [DebuggerStepThrough]
        public static void DownloadFileUsingMSXML(string url, string file)
        {
            XMLHTTP60 xmlRequest = new XMLHTTP60();
            // The third argument, false, makes the request synchronous, so send blocks until
            // the whole response has arrived and responseBody can be read.
            xmlRequest.open("GET", url, false, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            xmlRequest.send(System.Reflection.Missing.Value);
            // An error status fails the download, as WebClient does, so no error page is saved.
            if (xmlRequest.status >= 400)
            {
                throw new WebException(xmlRequest.status + " " + xmlRequest.statusText, WebExceptionStatus.ProtocolError);
            }
            // The body is read as raw bytes and written unchanged. WriteAllBytes creates the
            // file or overwrites it.
            byte[] serverResponse = (byte[])xmlRequest.responseBody;
            File.WriteAllBytes(file, serverResponse);
        }
    }
}
