/*
 * Turns one recorded browser action into one line of script source in C# or Visual Basic.
 * GetSourceCode picks a template by CommandName and fills it from the target and value properties.
 * String values are quoted through GetString. Indexing is written as (i) for Visual Basic and [i]
 * otherwise. A command name that matches no branch yields an empty line, or a lone ";" in C#.
 */
using System;
using System.Linq;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アクションを実行するコマンドの情報を格納するオブジェクトです。
    /// </summary>
    public class ActionCommand
    {
        /// <summary>
        /// コマンドの名前を取得・設定します。
        /// [Click]:Click コマンド。
        /// [Navigate]:Navigate コマンド。
        /// </summary>
        public string CommandName { get; set; }

        public string Target { get; set; }

        public string TargetID { get; set; }

        public string TargetName { get; set; }

        public int TargetIndex { get; set; }

        public string TargetTagName { get; set; }

        public string Value { get; set; }

        public int ValueAsInteger { get; set; }

        public string GetSourceCode(ActionLanguageType languageType)
        {
            string result = string.Empty;
            // Click chooses a target in this order: ID, then Name, then tag name. TargetIndex is
            // used only for the Name and tag lookups. For example, TargetName "q" with TargetIndex
            // 0 in C# gives CurrentTab.Document.getElementsByName("q")[0].click();
            if (CommandName == "Click")
            {
                if (!string.IsNullOrEmpty(TargetID)) // ID指定
                    result = string.Format("CurrentTab.Document.getElementById({0}).click()", GetString(TargetID, languageType));
                else if (!string.IsNullOrEmpty(TargetName)) // Name指定
                {
                    // 配列指定[]
                    if (languageType == ActionLanguageType.VisualBasic)
                        result = string.Format("CurrentTab.Document.getElementsByName({0})({1}).click()", GetString(TargetName, languageType), TargetIndex);
                    else
                        result = string.Format("CurrentTab.Document.getElementsByName({0})[{1}].click()", GetString(TargetName, languageType), TargetIndex);
                }
                else // どの指定もないとき
                {
                    // This branch is reached when both ID and Name are empty. TargetTagName must
                    // then be non-null, because GetString calls Replace on it.
                    if (languageType == ActionLanguageType.VisualBasic)
                        result = string.Format("CurrentTab.Document.getElementsByTagName({0})({1}).click()", GetString(TargetTagName, languageType), TargetIndex);
                    else
                        result = string.Format("CurrentTab.Document.getElementsByTagName({0})[{1}].click()", GetString(TargetTagName, languageType), TargetIndex);
                }
            }
            else if (CommandName == "Navigate")
            {
                // Value must be non-null here and in the other URL-based branches, for the same
                // reason.
                result = string.Format("Navigate({0})", GetString(Value, languageType));
            }
            else if (CommandName == "NavigateNew")
            {
                result = string.Format("NavigateNewTab({0})", GetString(Value, languageType));
            }
            else if (CommandName == "WaitComplated")
            {
                // This is fixed text with no arguments, so it reads the same in both languages
                // apart from the C# semicolon.
                result = "WaitComplated()";
            }

            else if (CommandName == "SelectTabFromIndex")
            {
                // 配列指定[]
                if (languageType == ActionLanguageType.VisualBasic)
                    result = string.Format("Tabs({0}).Select()", ValueAsInteger);
                else
                    result = string.Format("Tabs[{0}].Select()", ValueAsInteger);
            }
            else if (CommandName == "SelectTabFromUrl")
            {
                result = string.Format("Tabs.FindFromUrl({0}).Select()", GetString(Value, languageType));
            }
            else if (CommandName == "CloseTabFromUrl")
            {
                result = string.Format("Tabs.FindFromUrl({0}).Close()", GetString(Value, languageType));
            }

            else if (CommandName == "Type")
            {
                // Type has no tag-name fallback. With neither ID nor Name set, result stays empty.
                if (!string.IsNullOrEmpty(TargetID)) // ID指定
                    result = string.Format("CurrentTab.Document.getElementById({0}).value = {1}", GetString(TargetID, languageType), GetString(Value, languageType));
                else if (!string.IsNullOrEmpty(TargetName)) // Name指定
                {
                    // 配列指定[]
                    if (languageType == ActionLanguageType.VisualBasic)
                        result = string.Format("CurrentTab.Document.getElementsByName({0})({1}).value = {2}", GetString(TargetName, languageType), TargetIndex, GetString(Value, languageType));
                    else
                        result = string.Format("CurrentTab.Document.getElementsByName({0})[{1}].value = {2}", GetString(TargetName, languageType), TargetIndex, GetString(Value, languageType));
                }
            }

            else if (CommandName == "Submit")
            {
                // Submit always looks up FORM elements. TargetIndex picks which form on the page
                // is submitted.
                if (languageType == ActionLanguageType.VisualBasic)
                    result = string.Format("CurrentTab.Document.getElementsByTagName({0})({1}).submit()", GetString("FORM", languageType), TargetIndex);
                else
                    result = string.Format("CurrentTab.Document.getElementsByTagName({0})[{1}].submit()", GetString("FORM", languageType), TargetIndex);
            }
            else if (CommandName == "Capture")
            {
                result = "CurrentTab.Capture()";
            }
            else if (CommandName == "GoBack")
            {
                result = "CurrentTab.GoBack()";
            }
            else if (CommandName == "GoForward")
            {
                result = "CurrentTab.GoForward()";
            }
            else if (CommandName == "Sleep")
            {
                // ValueAsInteger holds the pause in milliseconds, as CommandRecorder measures it
                // between recorded actions.
                result = string.Format("Sleep({0})", this.ValueAsInteger);
            }
            // The semicolon is added after every branch, including an unmatched command name.
            if (languageType == ActionLanguageType.CSharp)
                result += ";";
            return result;
        }

        /// <summary>
        /// 文字列への変換通知が返されます。文字列はダブルクォートで覆われます。
        /// </summary>
        public string GetString(string text, ActionLanguageType languageType)
        {
            // text must not be null. C# escapes backslashes, quotes and line breaks, so C:\a becomes
            // "C:\\a"; Visual Basic has no backslash escapes and only doubles quotes.
            string t = languageType == ActionLanguageType.VisualBasic ? text.Replace(@"""", @"""""")
                : text.Replace(@"\", @"\\").Replace(@"""", @"\""").Replace("\r", @"\r").Replace("\n", @"\n");
            // Example: in Visual Basic, the text say "hi" becomes "say ""hi""" after the quotes
            // are doubled and the whole value is wrapped.
            t = string.Format(@"""{0}""", t);
            return t;
        }
    }
}
