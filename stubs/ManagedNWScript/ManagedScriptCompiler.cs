// Stand-in for the game's ManagedNWScript script compiler: holds its settings and answers that it compiles nothing.
// It implements the toolset's IScriptCompiler, so it has no project of its own: the toolset's project compiles this file.
using System;
using System.IO;
using IxvaBex.NWN2.Data;

namespace ManagedNWScript
{
	/// <summary>
	/// The game's NWScript compiler is not rebuilt: this stand-in finds the script it is asked to
	/// compile and reports, as a compiler message, that it was not compiled.
	/// </summary>
	public class ManagedScriptCompiler : IScriptCompiler
	{
		private bool m_bDisposed;

		public bool GenerateDebugInfo { get; set; }

		/// <summary>
		/// Returns the compiler's messages for the script sName (.nss) in sDirectory: a missing
		/// script, or that the stand-in compiles nothing. An empty answer would mean success.
		/// </summary>
		public string CompileFile(string sName, string sDirectory)
		{
			if (m_bDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
			// The script is looked for as a Windows file system finds it: whatever the case of its name.
			string sFile = Path.Combine(sDirectory ?? string.Empty, sName + ".nss");
			if (!File.Exists(sFile) && (!Directory.Exists(sDirectory) || !Array.Exists(Directory.GetFiles(sDirectory),
				f => string.Equals(Path.GetFileName(f), sName + ".nss", StringComparison.OrdinalIgnoreCase))))
			{
				return sName + ".nss: file not found in " + sDirectory;
			}
			return sName + ".nss: not compiled, no NWScript compiler is installed";
		}

		/// <summary>
		/// The parameters of the script's entry point cannot be told without compiling it: null.
		/// </summary>
		public NWN2ScriptParameterCollection GetParametersForScript(string sName, string sTempDirectory)
		{
			return null;
		}

		public void Dispose()
		{
			m_bDisposed = true;
		}
	}
}
