/*
 * Formats log text and sends it to every output in OutCollection. The Write overloads add a header
 * to each line of the text: timestamp, thread id, source file and line, and calling type and
 * method, each followed by Separator. WriteSimple, WriteNoHeader and WriteException send the text
 * with only a trailing newline. Each Write overload that forwards to another adds one to
 * frameIndex, so the frame looked up still belongs to the original caller. Close disposes outputs
 * but leaves them registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace EldeTor.Commons
{
    /// <summary>
    /// Logクラス
    /// </summary>
    public class ProgramLog
    {
        /// <summary>
        /// This field is static and shared by every instance, while the other switches belong to
        /// each instance. File names are off by default.
        /// </summary>
        private static bool _enableDateTime = true;
        private bool _enableFileName;
        private bool _enableThreadId = true;
        private bool _enableMethod = true;
        private bool _enableOutput = true;
        /// <summary>
        /// Starts empty, so nothing is written anywhere until outputs are added.
        /// </summary>
        private IList<IProgramLogOut> _outCollection = new List<IProgramLogOut>();
        private string _separator = " | ";

        /// <summary>
        /// 日付を出力するかを指定します
        /// </summary>
        public static bool EnableDateTime
        {
            get { return _enableDateTime; }
            set { _enableDateTime = value; }
        }

        /// <summary>
        /// ソースファイル名を出力するかを指定します
        /// </summary>
        public bool EnableFileName
        {
            get { return _enableFileName; }
            set { _enableFileName = value; }
        }

        /// <summary>
        /// スレッドIDを出力するかを指定します
        /// </summary>
        public bool EnableThreadId
        {
            get { return _enableThreadId; }
            set { _enableThreadId = value; }
        }

        /// <summary>
        /// メソッド名を出力するかを指定します
        /// </summary>
        public bool EnableMethod
        {
            get { return _enableMethod; }
            set { _enableMethod = value; }
        }

        public bool EnableOutput
        {
            get { return _enableOutput; }
            set { _enableOutput = value; }
        }

        /// <summary>
        /// 出力クラスのリストを取得します
        /// </summary>
        public IList<IProgramLogOut> OutCollection
        {
            get { return _outCollection; }
        }

        /// <summary>
        /// セパレータを取得・設定します
        /// </summary>
        public string Separator
        {
            get { return _separator; }
            set { _separator = value; }
        }

        /// <summary>
        /// 単純に、そのままのテキストを出力します
        /// </summary>
        /// <param name="text"></param>
        public void WriteSimple(string text)
        {
            WriteNoHeader(ProgramLogType.NotSet, text);
        }

        /// <summary>
        /// 要素ヘッダー情報無しでテキストを出力します
        /// </summary>
        /// <param name="logType"></param>
        /// <param name="text"></param>
        public void WriteNoHeader(ProgramLogType logType, string text)
        {
            // A null text still produces a line, because null concatenated with NewLine gives just
            // the newline.
            if (!EnableOutput) return;

            text += Environment.NewLine;

            WriteInternal(logType, text);
        }

        /// <summary>
        /// 例外エラーログを出力します
        /// </summary>
        /// <param name="ex"></param>
        public void WriteException(Exception ex)
        {
            // ex.ToString() includes the exception type, message and stack trace. That text is
            // sent under the Exception type with no header.
            WriteNoHeader(ProgramLogType.Exception, ex.ToString());
        }

        public void Write(string format, params object[] args)
        {
            // Trace for Write("x"): frameIndex goes 1 → 2 → 3 in CreateLogText, and GetFrame(4)
            // skips CreateLogText and the three Write frames, which lands on the caller.
            this.Write(ProgramLogType.NotSet, 1, format, args);
        }

        public void Write(ProgramLogType logType, int frameIndex, string text)
        {
            if (!EnableOutput) return;

            // The +1 covers this method's own frame. A direct call with frameIndex 0 therefore
            // names its immediate caller, and larger values move further up the stack.
            text = CreateLogText(text, frameIndex + 1);

            WriteInternal(logType, text);
        }

        public void Write(int frameIndex, string text)
        {
            Write(ProgramLogType.NotSet, frameIndex + 1, text);
        }

        public void Write(int frameIndex, string format, params object[] args)
        {
            Write(ProgramLogType.NotSet, frameIndex + 1, format, args);
        }

        public void Write(ProgramLogType logType, string text)
        {
            Write(logType, 1, text);
        }

        public void Write(ProgramLogType logType, int frameIndex, string format, params object[] args)
        {
            // Formatting happens before EnableOutput is checked, so a bad format throws
            // FormatException even while output is off.
            var s = string.Format(format, args);
            this.Write(logType, frameIndex + 1, s);
        }

        public void Write(ProgramLogType logType, string format, params object[] args)
        {
            this.Write(logType, 1, format, args);
        }
        /// <summary>
        /// Outputs receive the same text in list order. An exception from one output stops the ones
        /// after it.
        /// </summary>
        private void WriteInternal(ProgramLogType logType, string text)
        {
            foreach (var logOut in this.OutCollection)
            {
                logOut.Write(logType, text);
            }
        }

        /// <summary>
        /// ログ出力用テキストを作成します
        /// </summary>
        /// <param name="str"></param>
        /// <param name="frameIndex"></param>
        /// <returns></returns>
        private string CreateLogText(string str, int frameIndex)
        {
            string txt = (str == null) ? string.Empty : str;
            string datetimeText = string.Empty;
            StackTrace trace = null;
            StackFrame frame = null;
            string filename = string.Empty;
            string method = string.Empty;

            if (_enableMethod || _enableFileName)
            {
                try
                {
                    trace = new StackTrace(true);
                    // The +1 skips CreateLogText itself. If the index runs past the stack,
                    // GetFrame returns null and the catch leaves the method and file name empty
                    // instead of failing the log call.
                    frame = trace.GetFrame(frameIndex + 1);

                    if (_enableMethod)
                    {
                        method = frame.GetMethod().ReflectedType.Name + "#" + frame.GetMethod().Name;
                    }

                    if (_enableFileName)
                    {
                        filename = Path.GetFileName(frame.GetFileName()) + "(" + frame.GetFileLineNumber().ToString() + ")";
                    }
                }
                catch
                {
                }
            }

            if (_enableDateTime)
            {
                // The timestamp is taken once, so every line of a multi-line message shares it.
                datetimeText = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff");
            }

            // CRs are removed and the text is split on LF, so "a\r\nb" becomes two lines, each
            // with the same header. A trailing newline yields an extra line holding only the
            // header.
            string[] lines = txt.Replace("\r", "").Split('\n');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                if (_enableDateTime)
                {
                    sb.Append(datetimeText + _separator);
                }
                if (_enableThreadId)
                {
                    sb.Append(System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + _separator);
                }
                if (_enableFileName)
                {
                    sb.Append(filename + _separator);
                }
                if (_enableMethod)
                {
                    sb.Append(method + _separator);
                }

                sb.Append(lines[i] + Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// このインスタンスで使用している出力クラスを開放、解除します
        /// </summary>
        public void Close()
        {
            // Disposed outputs stay in OutCollection, so later writes still reach them.
            foreach (var logOut in this.OutCollection)
            {
                if (logOut is IDisposable)
                {
                    ((IDisposable)logOut).Dispose();
                }
            }
        }
    }
}
