using System;
using System.Windows.Forms;

namespace IxvaBex
{
	/// <summary>
	/// Makes the drop-down lists of the combo boxes in a control as wide as their widest item when
	/// they open, so long entries can be read in narrow boxes.
	/// </summary>
	public static class LambComboLists
	{
		/// <summary>
		/// Applies to every combo box in the control and below it, and to those added later.
		/// </summary>
		public static void SizeWhenDropped(Control cControl)
		{
			ComboBox cCombo = cControl as ComboBox;
			if (cCombo != null)
			{
				cCombo.DropDown -= HandleDropDown;
				cCombo.DropDown += HandleDropDown;
			}
			cControl.ControlAdded -= HandleControlAdded;
			cControl.ControlAdded += HandleControlAdded;
			foreach (Control cChild in cControl.Controls)
			{
				SizeWhenDropped(cChild);
			}
		}

		private static void HandleControlAdded(object oSender, ControlEventArgs e)
		{
			SizeWhenDropped(e.Control);
		}

		private static void HandleDropDown(object oSender, EventArgs e)
		{
			ComboBox cCombo = (ComboBox)oSender;
			int iWidth = cCombo.Width;
			int iScroll = cCombo.Items.Count > cCombo.MaxDropDownItems ? SystemInformation.VerticalScrollBarWidth : 0;
			foreach (object oItem in cCombo.Items)
			{
				int iItem = TextRenderer.MeasureText(cCombo.GetItemText(oItem), cCombo.Font).Width + iScroll;
				iWidth = Math.Max(iWidth, iItem);
			}
			cCombo.DropDownWidth = iWidth;
		}
	}
}
