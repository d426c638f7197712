/*
 * Holds the inventory flags and grid position shared by item templates. It compares two items
 * field by field and converts them to and from a GFF struct. The virtual load and save methods use
 * the same four keys, so subclasses can extend both. InInventory is compared in Equals but never
 * saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DaltaVex.IO.GFF;
using OEILocalization;



namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public abstract class NWN2InventoryItem
	{
		public NWN2InventoryItem()
		{			
		}

		#region Properties

		/// <summary>
		/// Abstract, so each concrete subclass decides what counts as a valid item. It is also
		/// hidden from property grids.
		/// </summary>
		[Browsable(false)]
		public abstract bool ValidItem { get; }

		private bool			m_bDroppable = false;
		public bool				Droppable
		{
			get { return m_bDroppable; }
			set { m_bDroppable = value; }
		}

		private bool			m_bPickpocketable = false;
		public bool				Pickpocketable
		{
			get { return m_bPickpocketable; }
			set { m_bPickpocketable = value; }
		}

		/// <summary>
		/// Point is a struct, so the loader sets X and Y on this field directly. Setting them
		/// through InventoryPosition would change only a copy.
		/// </summary>
		private Point			m_cInventoryPosition	= new Point(0, 0);
		public Point				InventoryPosition
		{
			get { return m_cInventoryPosition;}
			set { m_cInventoryPosition = value; }
		}

		private bool			m_bInInventory			= false;
		[Browsable(false)]
		public bool				InInventory
		{
			get { return m_bInInventory; }
			set { m_bInInventory = value; }
		}

		#endregion

		public override bool Equals(object obj)
		{
			// Only the four base fields are compared, so instances of different subclasses with
			// equal flags and position compare equal.
			NWN2InventoryItem cItem = obj as NWN2InventoryItem;

			if ( cItem == null )
			{
				return false;
			}

			if (cItem.Droppable != Droppable)
			{
				return false;
			}

			if (cItem.Pickpocketable != Pickpocketable)
			{
				return false;
			}

			if (cItem.InventoryPosition != InventoryPosition)
			{
				return false;
			}

			if (cItem.InInventory != InInventory)
			{
				return false;
			}

			return true;
		}

		#region Internal Functions

		public override string ToString()
		{
			string s = string.Empty;
			// Droppable assigns rather than appends. The two localized strings are joined with no
			// separator added here.
			if( Droppable )
				s = RMManager.GetString( this.GetType(), "ES_Nwn2TemplateInfoClasses_ToString_Droppable" ); 
			if( Pickpocketable )
				s = s + RMManager.GetString( this.GetType(), "ES_Nwn2TemplateInfoClasses_ToString_Pickpocketable" );
			return s; 
		}

		public virtual void LoadFromGFFStruct( GFFStruct cStruct )
		{
			m_bPickpocketable		= cStruct.GetByteSafe("Pickpocketable", 0) != 0;
			m_bDroppable			= cStruct.GetByteSafe("Dropable", 0) != 0;
			m_cInventoryPosition.X	= cStruct.GetWordSafe("Repos_PosX", 0);
			m_cInventoryPosition.Y	= cStruct.GetWordSafe("Repos_PosY", 0);
		}

		public virtual void	SaveToStruct( GFFStruct cStruct  )
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("Dropable", (byte)(m_bDroppable ? 1 : 0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Pickpocketable", (byte)(m_bPickpocketable ? 1 : 0)));
			// The ushort casts mean that only coordinates from 0 to 65535 survive a save and
			// reload.
			cStruct.Fields.Add(GFFField.CreateGFFField("Repos_PosX", (ushort)m_cInventoryPosition.X));
			cStruct.Fields.Add(GFFField.CreateGFFField("Repos_PosY", (ushort)m_cInventoryPosition.Y));
		}

		#endregion

	}
}
