using System;

namespace DaltaVex.Utils
{
	/// <summary>
	/// An object that sets up, after CommonUtils.SerializationClone, what its constructor would
	/// have set up: deserialization runs no constructor.
	/// </summary>
	public interface IRunOnSerializationClone
	{
		void InitCtorData();
	}
}
