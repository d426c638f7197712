/*
 * A list of game object instances built on the event-raising collection base. It adds typed
 * indexing, lookup by object GUID, and a clipboard format named after the type. Add skips null
 * entries.
 */
using System;
using IxvaBex.NWN2.Data.Instances;
using DaltaVex.Utils;
using System.Windows.Forms;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	[Serializable]
	public class NWN2InstanceCollection : OEICollectionWithEvents
	{
		public INWN2Instance this[int iIndex]
		{
			get
			{
				return List[iIndex] as INWN2Instance;
			}
		}

		/// <summary>
		/// Performs a linear scan and returns the first instance whose ObjectID matches, or null if
		/// none matches.
		/// </summary>
		public INWN2Instance this[Guid cGUID]
		{
			get
			{
				foreach (INWN2Instance cInstance in this)
				{
					if (cInstance.ObjectID == cGUID)
					{
						return cInstance;
					}
				}

				return null;
			}
		}

		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				// DataFormats.GetFormat registers the name on first use. The same full type name
				// therefore always maps to the same format.
				return DataFormats.GetFormat(typeof(NWN2InstanceCollection).FullName);
			}
		}

		public NWN2InstanceCollection()
		{
		}


		public NWN2InstanceCollection(params INWN2Instance[] cInstances)
		{
			foreach (INWN2Instance cInstance in cInstances)
			{
				Add(cInstance);
			}
		}

		public int Add(INWN2Instance cInstance)
		{
			// A null argument adds nothing and returns 0, which is also the index a first real
			// element gets. The return value cannot show whether anything was added.
			if (cInstance != null)
			{
				return (List.Add(cInstance));
			}
			else
				return 0;
		}

		public void Insert(int index, INWN2Instance cInstance)
		{
			List.Insert(index, cInstance);
		}


		/// <summary>
		/// Returns the argument whether or not it was in the list.
		/// </summary>
		public INWN2Instance Remove(INWN2Instance cInstance)
		{
			if (List.Contains(cInstance))
			{
				List.Remove(cInstance);
			}

			return cInstance;
		}

		public INWN2Instance Remove(int iIndex)
		{
			// The instance is read before removal so that it can be returned. An out-of-range
			// index throws.
			INWN2Instance cInstance = this[iIndex];

			List.RemoveAt(iIndex);

			return cInstance;
		}

		public bool Contains(INWN2Instance cInstance)
		{
			return List.Contains(cInstance);
		}
	}
}
