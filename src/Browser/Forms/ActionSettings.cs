/*
 * Holds the settings of one user action: language type, source code, explanation, a run flag, and
 * lists of imported namespaces and referenced assemblies. As a SerializableObject it is filled
 * from a file by FromFile, which sets FilePath before calling Initialize. The source code is
 * written to XML only through SourceCodeForSerialize, which escapes newlines and tabs. Revise
 * supplies default imports and references when those lists are null or empty. Clone and CopyToThis
 * share CopyData, which copies the lists so two instances never share one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using EldeTor.Commons;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アクションの設定
    /// </summary>
    public class ActionSettings : SerializableObject
    {
        private ActionLanguageType _languageType;
        /// <summary>
        /// 言語タイプを取得/設定する
        /// </summary>
        public ActionLanguageType LanguageType
        {
            get { return _languageType; }
            set { _languageType = value; }
        }

        /// <summary>
        /// Keeps real newlines and tabs. SourceCode is XmlIgnore, so this value reaches XML only in
        /// the escaped form made by SourceCodeForSerialize.
        /// </summary>
        private string _sourceCode;

        /// <summary>
        /// ソースコードを取得/設定する
        /// </summary>
        [XmlIgnore]
        public string SourceCode
        {
            get { return _sourceCode; }
            set { _sourceCode = value; }
        }

        /// <summary>
        /// ソースコードを取得/設定する　ソースは特殊変換がされています
        /// </summary>
        [XmlElement("SourceCode")]
        public string SourceCodeForSerialize
        {
            // Braces are doubled first, so braces in the source cannot be mistaken for the
            // {NewLine} and {Tab} markers. CR is dropped, so "a\r\n\tb{" becomes
            // "a{NewLine}{Tab}b{{". A null source stays null, so no element is written.
            get
            {
                string str = _sourceCode;
                if (str == null) return null;
                str = str.Replace("{", "{{");
                str = str.Replace("}", "}}");

                str = str.Replace("\r", string.Empty);
                str = str.Replace("\n", "{NewLine}");
                str = str.Replace("\t", "{Tab}");
                return str;
            }
            set
            {
                // Markers and doubled braces are read in one pass from the left, so "{{NewLine}}"
                // comes back as the text "{NewLine}". Newlines come back as Environment.NewLine,
                // not as a bare LF.
                _sourceCode = Regex.Replace(value, @"\{\{|\}\}|\{NewLine\}|\{Tab\}", m =>
                    m.Value == "{NewLine}" ? Environment.NewLine : m.Value == "{Tab}" ? "\t" : m.Value.Substring(1));
            }
        }

        private string _explanation;

        /// <summary>
        /// 説明文を取得/設定する
        /// </summary>
        public string Explanation
        {
            get { return _explanation; }
            set { _explanation = value; }
        }

        /// <summary>
        /// Starts true, so a newly built instance allows running until it is set otherwise.
        /// </summary>
        private bool _allowRun = true;
        /// <summary>
        /// 実行を許可するかを取得/設定する
        /// </summary>
        public bool AllowRun
        {
            get { return _allowRun; }
            set { _allowRun = value; }
        }

        private List<string> _importsNamespaces;

        /// <summary>
        /// Each namespace is written as a "Value" child element inside the ImportsNamespaces
        /// element.
        /// </summary>
        [XmlArrayItem("Value")]
        public List<string> ImportsNamespaces
        {
            get { return _importsNamespaces; }
            set { _importsNamespaces = value; }
        }

        private List<string> _referencedAssemblies;

        [XmlArrayItem("Value")]
        public List<string> ReferencedAssemblies
        {
            get { return _referencedAssemblies; }
            set { _referencedAssemblies = value; }
        }

        /// <summary>
        /// A list is replaced only when it is null or has no entries. A list with even one entry is
        /// kept as is, and the defaults are not merged into it. If every entry is cleared, the full
        /// default set comes back on the next Revise.
        /// </summary>
        protected override void Revise()
        {
            if (_importsNamespaces == null || _importsNamespaces.Count == 0)
            {
                _importsNamespaces = new List<string>();
                _importsNamespaces.Add("System");
                _importsNamespaces.Add("System.Collections.Generic");
                _importsNamespaces.Add("System.Linq");
                _importsNamespaces.Add("System.Text");
            }

            if (_referencedAssemblies == null || _referencedAssemblies.Count == 0)
            {
                _referencedAssemblies = new List<string>()
                {
                    "System.dll",
                    "System.Core.dll",
                    "Microsoft.CSharp.dll"
                };
            }
        }

        /// <summary>
        /// SourceCode is copied through the plain property, so no escape round trip takes place.
        /// ToList gives dest a new list, so later edits to one instance's list leave the other
        /// alone, and a null list stays null. FilePath is not copied.
        /// </summary>
        private static void CopyData(ActionSettings src, ActionSettings dest)
        {
            dest.LanguageType = src.LanguageType;
            dest.SourceCode = src.SourceCode;
            dest.Explanation = src.Explanation;
            dest.AllowRun = src.AllowRun;

            if (src.ImportsNamespaces == null)
            {
                dest.ImportsNamespaces = null;
            }
            else
            {
                dest.ImportsNamespaces = src.ImportsNamespaces.ToList();
            }

            if (src.ReferencedAssemblies == null)
            {
                dest.ReferencedAssemblies = null;
            }
            else
            {
                dest.ReferencedAssemblies = src.ReferencedAssemblies.ToList();
            }
        }

        /// <summary>
        /// The copy is a new instance with no FilePath of its own. Its lists are separate from this
        /// instance's lists.
        /// </summary>
        public ActionSettings Clone()
        {
            ActionSettings s = new ActionSettings();

            CopyData(this, s);
            return s;
        }

        public override void CopyToThis(SerializableObject src)
        {
            // The cast throws InvalidCastException when src is any other SerializableObject type.
            CopyData((ActionSettings)src, this);
        }

        /// <summary>
        /// ファイルパスから生成する
        /// </summary>
        /// <param name="isCreateNewFile">ファイルが存在しない場合はファイルに保存する</param>
        /// <returns></returns>
        public static ActionSettings FromFile(string filePath, bool isCreateNewFile = false)
        {
            // FilePath must be set before Initialize, because Initialize receives the flag that
            // creates the file when it is missing.
            var s = new ActionSettings();
            s.FilePath = filePath;
            s.Initialize(isCreateNewFile);

            return s;
        }

    }
}
