using System;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// The script compiler the toolset uses: compiles a module's scripts and tells the parameters
	/// a script's entry point takes.
	/// </summary>
	public interface IScriptCompiler : IDisposable
	{
		/// <summary>
		/// Whether compiling also writes the debug information (.ndb) beside the compiled script.
		/// </summary>
		bool GenerateDebugInfo { get; set; }

		/// <summary>
		/// Compiles the script of that name in the directory into it; returns the compiler's
		/// messages, empty on success.
		/// </summary>
		string CompileFile(string sName, string sDirectory);

		/// <summary>
		/// The parameters the script's entry point takes, or null when they can't be told.
		/// </summary>
		NWN2ScriptParameterCollection GetParametersForScript(string sName, string sTempDirectory);
	}
}
