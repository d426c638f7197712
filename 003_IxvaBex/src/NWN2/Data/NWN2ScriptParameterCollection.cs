/*
 * An ordered, typed list of NWN2ScriptParameter kept in the inherited List.
 */
using System;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// The parameters of a script call, in order.
	/// </summary>
	[Serializable]
	public class NWN2ScriptParameterCollection : OEICollectionWithEvents
	{
		public NWN2ScriptParameter this[int iIndex]
		{
			// An entry that is not an NWN2ScriptParameter comes back as null.
			get { return List[iIndex] as NWN2ScriptParameter; }
		}

		public int Add(NWN2ScriptParameter cParameter)
		{
			return List.Add(cParameter);
		}

		public NWN2ScriptParameter Remove(int iIndex)
		{
			// The parameter is read before removal so that it can be returned.
			NWN2ScriptParameter cParameter = this[iIndex];
			List.RemoveAt(iIndex);
			return cParameter;
		}
	}
}
