/*
 * Lets a property grid pick a faction from a drop-down filled from
 * NWN2FactionTypeConverter.CurrentFactions. EditValue reads the current value as a faction ID and
 * preselects the matching row. It then shows the list through the grid's editor service and, once
 * the drop-down closes, turns the picked ID back into the property's type with
 * NWN2FactionTypeConverter.ToPropertyType.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using IxvaBex.NWN2.Data.Factions;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// Drops down the factions of the open module under a faction ID property; a click picks
	/// one. Without an open module the value stays as it is.
	/// </summary>
	public class NWN2FactionUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null)
				return value;
			IWindowsFormsEditorService cService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			NWN2FactionData cFactions = NWN2FactionTypeConverter.CurrentFactions;
			if (cService == null || cFactions == null)
				return value;

			// Stays at uint.MaxValue when the value is null or won't convert, so no row is
			// preselected unless a faction has that ID.
			uint uCurrent = uint.MaxValue;
			if (value != null)
			{
				try { uCurrent = Convert.ToUInt32(value); }
				catch (Exception) { }
			}

			ListBox cList = new ListBox();
			cList.BorderStyle = BorderStyle.None;
			cList.IntegralHeight = false;
			foreach (NWN2Faction cFaction in cFactions.Factions)
			{
				int iIndex = cList.Items.Add(new FactionItem(cFaction));
				if (cFaction.ID == uCurrent)
					cList.SelectedIndex = iIndex;
			}
			// Shows 1 to 12 rows plus 4 pixels: 30 factions with 13-pixel items give 12 * 13 + 4 =
			// 160.
			cList.Height = Math.Min(Math.Max(cList.Items.Count, 1), 12) * cList.ItemHeight + 4;

			// Set only by a click or Enter with a row selected; Escape or closing the drop-down
			// any other way keeps the old value.
			bool bPicked = false;
			cList.Click += delegate { bPicked = cList.SelectedItem != null; cService.CloseDropDown(); };
			cList.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
				{
					bPicked = cList.SelectedItem != null;
					cService.CloseDropDown();
				}
				else if (e.KeyCode == Keys.Escape)
				{
					cService.CloseDropDown();
				}
			};

			// Blocks until CloseDropDown or dismissal, so bPicked is final on the next line.
			cService.DropDownControl(cList);
			object cResult = value;
			if (bPicked)
				cResult = NWN2FactionTypeConverter.ToPropertyType(context, ((FactionItem)cList.SelectedItem).Faction.ID);
			cList.Dispose();
			return cResult;
		}

		private class FactionItem
		{
			public readonly NWN2Faction Faction;
			public FactionItem(NWN2Faction cFaction) { Faction = cFaction; }
			public override string ToString() { return Faction.Name; }
		}
	}
}
