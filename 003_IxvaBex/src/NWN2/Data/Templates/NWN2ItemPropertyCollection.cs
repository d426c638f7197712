/*
 * A typed list of item property entries built on an event-raising collection. It also offers a
 * clipboard format keyed by this type's full name.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[OEICollectionTypeAttribute(typeof(NWN2ItemPropertyInfo))]
	[System.ComponentModel.Editor(typeof(global::IxvaBex.NWN2.UI.NWN2ItemPropertyCollectionUITypeEditor),typeof(UITypeEditor))]
	[Serializable]
	public class NWN2ItemPropertyCollection : DaltaVex.Utils.OEICollectionWithEvents
	{
		public int Add( NWN2ItemPropertyInfo cItemPropertyItem )
		{
			return List.Add(cItemPropertyItem);
		}

		public NWN2ItemPropertyInfo Remove(NWN2ItemPropertyInfo cItemPropertyItem)
		{
			// Removing an entry that is not in the list does nothing, and the argument is returned
			// either way.
			if (List.Contains(cItemPropertyItem))
				List.Remove(cItemPropertyItem);
			return cItemPropertyItem;
		}

		public NWN2ItemPropertyInfo	Remove(int iIndex)
		{
			// The entry is read before RemoveAt so that it can be returned.
			NWN2ItemPropertyInfo	cInfo = this[iIndex];
			List.RemoveAt(iIndex);
			return cInfo;
		}

		public bool Contains( NWN2ItemPropertyInfo cItemPropertyItem )
		{
			return List.Contains( cItemPropertyItem );
		}

		public NWN2ItemPropertyInfo this[int iIndex] 
		{ 
			// The as cast yields null for any stored object that is not an NWN2ItemPropertyInfo.
			get { return List[iIndex] as NWN2ItemPropertyInfo; }
		}

		public static DataFormats.Format ClipboardFormat
		{
			get { return DataFormats.GetFormat(typeof(NWN2ItemPropertyCollection).FullName); }
		}
	}
}
