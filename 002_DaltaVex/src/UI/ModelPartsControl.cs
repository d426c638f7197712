/*
 * Shows a checked list of the body-piece slot values 0 to 38, with a slot checked when it is in
 * the Parts list. Checking or unchecking an item, by hand or through the All and None buttons,
 * adds or removes that slot in the same ArrayList the Parts getter returns. The caller's list is
 * therefore edited in place.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DaltaVex.Utils;
using OEILocalization;

namespace DaltaVex.UI
{
	/// <summary>
	/// Summary description for ModelPartsControl.
	/// </summary>
	public class ModelPartsControl : System.Windows.Forms.UserControl
	{
		#region Property
		public ArrayList Parts
		{
			get { return m_cParts; }
			set 
			{ 
				m_cParts = value;
				if (m_bLoaded)
					RefreshParts();
			}
		}
		#endregion
		#region Member Variables
		/// <summary>
		/// Starts true, so assigning Parts before Load also refreshes the list at once.
		/// </summary>
		private bool m_bLoaded = true;
		private ArrayList m_cParts = new ArrayList();
		#endregion

		#region ctor/dtor
		public ModelPartsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelPartsControl));
			this.checkedListBox = new System.Windows.Forms.CheckedListBox();
			this.buttonAll = new System.Windows.Forms.Button();
			this.buttonNone = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkedListBox
			// 
			resources.ApplyResources(this.checkedListBox, "checkedListBox");
			this.checkedListBox.Name = "checkedListBox";
			this.checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_ItemCheck);
			// 
			// buttonAll
			// 
			resources.ApplyResources(this.buttonAll, "buttonAll");
			this.buttonAll.Name = "buttonAll";
			this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
			// 
			// buttonNone
			// 
			resources.ApplyResources(this.buttonNone, "buttonNone");
			this.buttonNone.Name = "buttonNone";
			this.buttonNone.Click += new System.EventHandler(this.buttonNone_Click);
			// 
			// ModelPartsControl
			// 
			this.Controls.Add(this.checkedListBox);
			this.Controls.Add(this.buttonNone);
			this.Controls.Add(this.buttonAll);
			this.Name = "ModelPartsControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ModelPartsControl_Load);
			this.ResumeLayout(false);

		}
		#endregion
		private System.Windows.Forms.CheckedListBox checkedListBox;
		private System.Windows.Forms.Button buttonAll;
		private System.Windows.Forms.Button buttonNone;

		private void ModelPartsControl_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;

			if (!CommonUtils.DesignMode)
				RefreshParts();
		}

		private void RefreshParts()
		{
			checkedListBox.Items.Clear();
			// Items are added in slot order from 0, so an item's index equals its slot value,
			// which checkedListBox_ItemCheck relies on.
			for (int i = 0; i < 39; i++)
			{
				checkedListBox.Items.Add((NWN2_GameModelEnums.NWN2_BodyPieceSlot)i, m_cParts.Contains((NWN2_GameModelEnums.NWN2_BodyPieceSlot)i));
			}
		}

		private void checkedListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			NWN2_GameModelEnums.NWN2_BodyPieceSlot cPart = (NWN2_GameModelEnums.NWN2_BodyPieceSlot)e.Index;

			if (e.NewValue == CheckState.Unchecked)
			{
				// The Contains checks keep each slot in the list at most once, whatever the order
				// of check events.
				if (m_cParts.Contains(cPart))
					m_cParts.Remove(cPart);
			}
			else
			{
				if (!m_cParts.Contains(cPart))
					m_cParts.Add(cPart);
			}
		}

		private void buttonNone_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < checkedListBox.Items.Count; ++i)
			{
				// SetItemChecked raises ItemCheck for each item, so the handler above updates
				// Parts.
				checkedListBox.SetItemChecked(i, false);
			}
		}

		private void buttonAll_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < checkedListBox.Items.Count; ++i)
			{
				checkedListBox.SetItemChecked(i, true);
			}
		}
	}
}
