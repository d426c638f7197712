using System;

namespace DaltaVex.Utils
{
	/// <summary>
	/// An object that stands for its resource as a stub and loads its contents only on demand.
	/// </summary>
	public interface IStubEditable
	{
		/// <summary>
		/// Whether the contents are loaded.
		/// </summary>
		bool Loaded { get; }

		/// <summary>
		/// Loads the contents if they are not loaded.
		/// </summary>
		void Demand();

		/// <summary>
		/// Drops the loaded contents, leaving the stub.
		/// </summary>
		void Release();
	}
}
