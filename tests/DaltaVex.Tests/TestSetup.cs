using System;
using System.IO;
using DaltaVex.IO;
using Xunit;

// The library keeps process-wide singletons (ResourceManager, TalkTable, ActionManager).
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace DaltaVex.Tests
{
	/// <summary>
	/// The toolset hands DaltaVex its own ResourceManager; the tests hand in this one, which
	/// holds only the repositories a test adds.
	/// </summary>
	internal class ToolsetResourceManager : ResourceManager
	{
		public override void LoadStandardResources()
		{
		}

		public override void UnloadStandardResources()
		{
		}

		/// <summary>
		/// The one manager of the test run (a second one may not be made).
		/// </summary>
		public static ResourceManager Get()
		{
			return ResourceManager.Instance ?? new ToolsetResourceManager();
		}
	}

	/// <summary>
	/// A new empty folder under the temporary folder, deleted with the object.
	/// </summary>
	internal sealed class TempFolder : IDisposable
	{
		public readonly string Path = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "DaltaVexTests", Guid.NewGuid().ToString( "N" ) );

		public TempFolder()
		{
			Directory.CreateDirectory( Path );
		}

		public string File( string sName )
		{
			return System.IO.Path.Combine( Path, sName );
		}

		public void Dispose()
		{
			try { Directory.Delete( Path, true ); } catch( IOException ) { }
		}
	}
}
