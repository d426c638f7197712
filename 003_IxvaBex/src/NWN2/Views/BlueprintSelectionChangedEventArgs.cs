/*
 * Holds the current and previous blueprint selections as object arrays for a selection-changed
 * event; both are stored as passed, and either can be replaced through its setter.
 */
using System;

namespace IxvaBex.NWN2.Views
{
	public class BlueprintSelectionChangedEventArgs : EventArgs
	{
		public object[] Selection
		{
			get { return this.m_oSelection; }
			set { this.m_oSelection = value; }
		}
		
		public object[] OldSelection
		{
			get { return this.m_oOldSelection; }
			set { this.m_oOldSelection = value; }
		}
		
		public BlueprintSelectionChangedEventArgs( object[] oSelection, object[] oOldSelection )
		{
			this.m_oSelection = oSelection;
			this.m_oOldSelection = oOldSelection;
		}
		
		private object[] m_oSelection;
		
		private object[] m_oOldSelection;
	}
}
