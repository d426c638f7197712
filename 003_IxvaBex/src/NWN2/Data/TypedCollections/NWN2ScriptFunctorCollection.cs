/*
 * A list of script functors on the event-raising collection base. It provides typed access, a
 * clipboard format named after the type, and a ToString that joins the items with commas.
 */
using System;
using System.Text;
using DaltaVex.Utils;
using System.Windows.Forms;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	[OEICollectionType(typeof(NWN2ScriptFunctor), null)]
	[Serializable]
	public class NWN2ScriptFunctorCollection : OEICollectionWithEvents
	{
		public NWN2ScriptFunctor this[int iIndex]
		{
			get
			{
				// The "as" cast returns null for an element that is not a script functor.
				return List[iIndex] as NWN2ScriptFunctor;
			}
		}

		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				return DataFormats.GetFormat(typeof(NWN2ScriptFunctorCollection).FullName);
			}
		}

		public override string ToString()
		{
			StringBuilder cBuilder = new StringBuilder();
			// The separator is added after every item except the last. Items "a" and "b" give "a,
			// b", and an empty collection gives an empty string.
			for (int i = 0; i < InnerList.Count; ++i)
			{
				cBuilder.Append(InnerList[i].ToString());
				if (i < InnerList.Count - 1)
				{
					cBuilder.Append(", ");
				}
			}
			return cBuilder.ToString();
		}

		public int Add(NWN2ScriptFunctor cFunctor)
		{
			return (List.Add(cFunctor));
		}

		/// <summary>
		/// Returns the index that was passed in, which is where the functor now sits.
		/// </summary>
		public int Insert(int iIndex, NWN2ScriptFunctor cFunctor)
		{
			List.Insert(iIndex, cFunctor);
			return (iIndex);
		}

		/// <summary>
		/// Returns the argument even when it was not in the list.
		/// </summary>
		public NWN2ScriptFunctor Remove(NWN2ScriptFunctor cFunctor)
		{
			if (List.Contains(cFunctor))
			{
				List.Remove(cFunctor);
			}

			return cFunctor;
		}

		public NWN2ScriptFunctor Remove(int iIndex)
		{
			// Reads the functor before removing it so that it can be returned. An out-of-range
			// index throws.
			NWN2ScriptFunctor cFunctor = this[iIndex];
			List.RemoveAt(iIndex);			
			return cFunctor;
		}

		public bool Contains(NWN2ScriptFunctor cFunctor)
		{
			return List.Contains(cFunctor);
		}
	}
}
