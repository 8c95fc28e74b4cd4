/*
 * Bundles what one action needs between compiling and running: its source path, settings,
 * generated code and compiler results, then uses those results to reach the compiled class.
 */
using System;
using System.CodeDom.Compiler;

namespace EldeTor.Browser.Forms
{
    public class ActionExecutorInfo
    {
        private bool _isCompileDone;

        public string ActionFilePath { get; set; }
        public ActionSettings ActionSettings { get; set; }

        public bool IsCompileDone 
        {
            get
            {
                return _isCompileDone;
            }
            set
            {
                _isCompileDone = value;
            }
        }

        public string FullClassName { get; set; }
        public string CompileCode { get; set; }
        public CompilerResults CompilerResults { get; set; }

        /// <summary>
        /// Needs CompilerResults set first; looks FullClassName up in the compiled assembly,
        /// returning null when no type has that name.
        /// </summary>
        public Type GetClassType()
        {
            var assembly = CompilerResults.CompiledAssembly;
            return assembly.GetType(FullClassName);
        }

        /// <summary>
        /// Builds the class by its parameterless constructor and casts it, so the compiled class
        /// must derive from ActionBase.
        /// </summary>
        public ActionBase CreateInstance()
        {
            var assembly = CompilerResults.CompiledAssembly;
            return (ActionBase)assembly.CreateInstance(FullClassName);
        }
    }
}
