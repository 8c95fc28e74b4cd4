/*
 * Loads named actions from XML settings files, wraps each action's source in a generated class
 * that derives from ActionBase (C# or Visual Basic), compiles it in memory through CodeDom and
 * caches the result by action name. Execute and GetAction both go through GetActionExecutorInfo.
 * That method returns a cached entry, or else runs SearchAction, ActionSettings.FromFile,
 * CreateCompileCode and the CodeDom compile in that order. Each created action gets this executor
 * assigned to its ActionExecutor property. Execute then invokes the public method marked with
 * ActionStartAttribute. Because the class derives from MarshalByRefObject, an instance can be used
 * from another AppDomain through a proxy.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System;

namespace EldeTor.Browser.Forms
{
    /// <summary>
    /// アクション実行管理クラス
    /// </summary>
    public class ActionExecutor : MarshalByRefObject
    {
        /// <summary>
        /// クラスの番号
        /// </summary>
        private int _classNumberCount;

        /// <summary>
        /// コンパイル済みのアクション
        /// </summary>
        private Dictionary<string, ActionExecutorInfo> _actions = new Dictionary<string, ActionExecutorInfo>();

        /// <summary>
        /// ソースコード
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// コンパイルコードを作成する
        /// </summary>
        /// <param name="executorInfo">コンパイル後のデータ</param>
        private void CreateCompileCode(ActionExecutorInfo executorInfo)
        {
            // The template puts the action's source directly inside the class body, so SourceCode
            // must hold member declarations such as methods, not a whole file; the Visual Basic
            // template below does the same using Inherits.
            string CSHARP_COMPILE_TEMPLATE =
            @"

                {ImportsNamespaces}

                namespace {NamespaceName}
                {
                    public class {ClassName} : EldeTor.Browser.Forms.ActionBase
                    {
                        {Method}
                    }
                }
            ";

            string VB_COMPILE_TEMPLATE =
            @"
                
                {ImportsNamespaces}

                Namespace {NamespaceName}
                    Public Class {ClassName}
                        Inherits EldeTor.Browser.Forms.ActionBase
                        {Method}
                    End Class
                End Namespace
            ";

            // 基本的なものを読み込ませるプログラムを書いておく
            executorInfo.ActionSettings.ImportsNamespaces.Add("EldeTor.Browser.Forms");

            // Each namespace becomes one directive on its own line, which Visual Basic needs
            // between Imports statements. For example, ["System", "EldeTor.Browser.Forms"] in C#
            // gives "using System;" and "using EldeTor.Browser.Forms;" on separate lines.
            var imports = new StringBuilder();
            foreach (string importsNamespace in executorInfo.ActionSettings.ImportsNamespaces)
            {
                if (executorInfo.ActionSettings.LanguageType == ActionLanguageType.CSharp)
                {
                    imports.Append(string.Format("using {0};", importsNamespace));
                }
                else
                {
                    imports.Append(string.Format("Imports {0}", importsNamespace));
                }
                imports.Append(Environment.NewLine);
            }

            // クラスの作成
            const string namespaceName = "Arkblue";
            // The counter belongs to this executor and rises on every compile, including ones that
            // later fail, so generated class names do not repeat within one executor. The first
            // compile yields Arkblue.Class0 and the next Arkblue.Class1.
            var className = "Class" + _classNumberCount;
            _classNumberCount++;
            var compileCode = executorInfo.ActionSettings.LanguageType == ActionLanguageType.CSharp ?
                CSHARP_COMPILE_TEMPLATE : VB_COMPILE_TEMPLATE;

            compileCode = compileCode.Replace("{ImportsNamespaces}", imports.ToString());
            compileCode = compileCode.Replace("{NamespaceName}", namespaceName);
            compileCode = compileCode.Replace("{ClassName}", className);
            // The method text is substituted last, so placeholder-like text such as {ClassName}
            // inside the action's own source is left as written.
            compileCode = compileCode.Replace("{Method}", executorInfo.ActionSettings.SourceCode);
            executorInfo.CompileCode = compileCode;
            executorInfo.FullClassName = namespaceName + "." + className;
        }

        /// <summary>
        /// アクションを検索する
        /// </summary>
        /// <param name="actionName">アクション名</param>
        /// <returns>見つかったアクションファイルへのパス</returns>
        public string SearchAction(string actionName)
        {
            // The system actions directory is checked first, so a system action hides a user
            // action with the same name. The file name is the action name plus ".xml", joined to
            // the directory with a backslash.
            var actionFilePath = ProjectUtility.GetSystemActionsDirectory() + "\\" + actionName + ".xml";
            if (File.Exists(actionFilePath))
            {
                return actionFilePath;
            }
            actionFilePath = ProjectUtility.GetUserActionsDirectory() + "\\" + actionName + ".xml";
            if (File.Exists(actionFilePath))
            {
                return actionFilePath;
            }
            throw new FileNotFoundException("アクションファイルが見つかりませんでした。");
        }

        /// <summary>
        /// メソッド情報を取得する
        /// </summary>
        /// <param name="actionName">アクション名</param>
        /// <returns>取得したメソッド情報</returns>
        public ActionExecutorInfo GetActionExecutorInfo(string actionName)
        {
            // A cached entry is returned without reading its file again, so edits to an action
            // file after its first use are not seen by this executor instance.
            if (_actions.ContainsKey(actionName))
            {
                return _actions[actionName];
            }

            var actionFilePath = SearchAction(actionName);
            var actionSettings = ActionSettings.FromFile(actionFilePath, false);

            var actionExecutorInfo = new ActionExecutorInfo();
            actionExecutorInfo.ActionFilePath = actionFilePath;
            actionExecutorInfo.ActionSettings = actionSettings;
            // Compile throws on compile errors, so only successfully compiled actions reach the
            // cache. A failing action is searched for, read and compiled again on each request.
            Compile(actionExecutorInfo);
            _actions[actionName] = actionExecutorInfo;
            return actionExecutorInfo;
        }

        /// <summary>
        /// コンパイルを行う
        /// </summary>
        /// <param name="actionSettings">アクションの設定</param>
        public void Compile(ActionSettings actionSettings)
        {
            // Compiles the settings with no file path and no caching, and the result is discarded.
            // Its effect is to raise ActionCompileErrorException when the source does not compile.
            var actionExecutorInfo = new ActionExecutorInfo();
            actionExecutorInfo.ActionSettings = actionSettings;
            Compile(actionExecutorInfo);
        }

        /// <summary>
        /// コンパイルを行う
        /// </summary>
        /// <param name="executorInfo"></param>
        private void Compile(ActionExecutorInfo executorInfo)
        {
            CreateCompileCode(executorInfo);

            // コンパイル
            var results = Compile(executorInfo.CompileCode, executorInfo.ActionSettings.LanguageType, executorInfo.ActionSettings.ReferencedAssemblies);
            executorInfo.CompilerResults = results;
            executorInfo.IsCompileDone = true;
        }

        /// <summary>
        /// ソースコードのコンパイルを行い、結果を返す
        /// </summary>
        /// <param name="sourceCode">ソースコード</param>
        /// <param name="language">言語</param>
        /// <param name="referencedAssemblies">参照アセンブリ</param>
        /// <returns>コンパイルの結果</returns>
        private CompilerResults Compile(string sourceCode, ActionLanguageType language, List<string> referencedAssemblies)
        {
            // コンパイラのパラメータ取得
            var parameter = new CompilerParameters();

            //参照アセンブリを追加
            foreach (var file in referencedAssemblies)
            {
                parameter.ReferencedAssemblies.Add(file);
            }
            // 自分も参照するように
            parameter.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);

            //メモリ上にコンパイル結果を構築する
            parameter.GenerateInMemory = true;

            //.NETのソースファイルをコンパイルするための準備
            var compiler = language == ActionLanguageType.CSharp
                ? CodeDomProvider.CreateProvider("CSharp")
                : CodeDomProvider.CreateProvider("VisualBasic");

            //コンパイルを実行
            var results = compiler.CompileAssemblyFromSource(parameter, sourceCode);

            //エラーが合った場合の処理
            if (results.Errors.HasErrors)
            {
                // CompilerResults.Errors also holds warnings, so once any error exists the count
                // and the text include warnings too. For example, one error plus one warning gives
                // "2 Errors:" followed by both messages, one per line.
                var errText = results.Errors.Count.ToString() + " Errors:";
                for (int x = 0; x < results.Errors.Count; x++)
                {
                    errText = errText + Environment.NewLine + results.Errors[x].ErrorText;
                }
                throw new ActionCompileErrorException("コンパイルに失敗しました。", errText);
            }
            return results;
        }

        /// <summary>
        /// 実行する
        /// </summary>
        /// <param name="actionName">アクション名</param>
        /// <param name="args">引数</param>
        /// <returns>返すデータ</returns>
        public object Execute(string actionName, object[] args = null)
        {
            // Lookup and compilation stay outside the try, so FileNotFoundException and
            // ActionCompileErrorException reach the caller as they are, not wrapped in
            // ActionExecuteException.
            var executorInfo = GetActionExecutorInfo(actionName);
            object returnObject = null;

            try
            {
                // インスタンスを作成し、メソッド情報を取得する
                var action = executorInfo.CreateInstance();
                action.ActionExecutor = this;

                var mi = GetActionStartMethod(action.GetType());
                var invokeParam = new List<object>();
                foreach (ParameterInfo param in mi.GetParameters())
                {
                    // Every parameter of the entry method must have a default value, and that
                    // value is passed in. For example, Start(int n = 5) is called with 5, while
                    // Start(int n) raises ActionException.
                    if ((param.Attributes & ParameterAttributes.HasDefault) != 0)
                    {
                        invokeParam.Add(param.DefaultValue);
                    }
                    else
                    {
                        const string exceptionMessage = "アクションを開始するメソッドのパラメータは0個でなくてはいけません。";
                        throw new ActionException(exceptionMessage, string.Empty);
                    }
                }

                // 実行
                try
                {
                    returnObject = mi.Invoke(action, invokeParam.ToArray());
                }
                catch (TargetInvocationException e)
                {
                    // Reflection wraps exceptions thrown by the action in
                    // TargetInvocationException; rethrowing the inner one lets the handlers below
                    // see the action's own exception type.
                    throw e.InnerException;
                }

            }
            catch (ActionException)
            {
                // ActionException, including the entry-point and parameter errors raised here,
                // passes through unchanged.
                throw;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, whether from CreateInstance, reflection or the action itself,
                // is wrapped with its full ToString text as the detail.
                throw new ActionExecuteException("内部エラーが発生しました。", ex.ToString());
            }
            return returnObject;
        }

        /// <summary>
        /// エントリポイントを探す
        /// </summary>
        /// <param name="type">型</param>
        /// <returns>エントリポイント</returns>
        public MethodInfo GetActionStartMethod(Type type)
        {
            // Only public methods are searched, both instance and static, inherited ones included.
            // GetMethods returns them in no guaranteed order, so if several methods are marked,
            // which one is chosen is not fixed.
            foreach (var info in type.GetMethods())
            {
                foreach (var attribute in info.GetCustomAttributes(typeof(ActionStartAttribute), true))
                {
                    if (attribute is ActionStartAttribute)
                    {
                        return info;
                    }
                }
            }
            throw new ActionException("アクションのエントリポイントが見つかりません。", string.Empty);
        }

        /// <summary>
        /// アクションをインスタンス化する
        /// </summary>
        /// <param name="actionName">アクション名</param>
        /// <returns>作成されたアクション</returns>
        public ActionBase GetAction(string actionName)
        {
            // Uses the same cache and raises the same lookup errors as Execute, but the entry
            // method is not invoked and no exception is wrapped.
            var info = GetActionExecutorInfo(actionName);

            // ActionBaseのインスタンスを作成
            var action = info.CreateInstance();

            // actionを取得できるようにする
            action.ActionExecutor = this;

            return action;
        }
    }
}
