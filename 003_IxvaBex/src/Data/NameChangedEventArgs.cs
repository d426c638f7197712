/*
 * Carries the item whose name changed, with its old and new names, to name-change event handlers.
 */
using System;

namespace IxvaBex.Data
{
	public class NameChangedEventArgs : EventArgs
	{
		public string OldName;
		public string NewName;
		/// <summary>
		/// The name changing item. 
		/// </summary>
		public object Item;

		public NameChangedEventArgs(object oItem, string sOldName, string sNewName)
		{
			Item = oItem;
			OldName = sOldName;
			NewName = sNewName;
		}
	}
}
