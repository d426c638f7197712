/*
 * Property tab that shows one selected store's inventory in five read-only text boxes, one each
 * for armor, miscellaneous, potions, rings and weapons, filled from the collection's ToString. The
 * page works only when exactly one NWN2StoreTemplate is selected, and the store must be a
 * blueprint or an instance. Selection changes refresh the boxes only after the Load event has set
 * m_bLoaded. Before that, Load does the first refresh unless the designer is running. The Edit
 * button opens NWN2StoreInventoryEditor on serialized copies of the five collections. On OK, each
 * original collection is cleared and refilled from the edited copy, so Cancel leaves the store
 * unchanged.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Views;


#endregion

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public class NWN2StorePropertyPage : System.Windows.Forms.UserControl, INWN2PropertyPage
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonEdit;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabPageArmor;
		private System.Windows.Forms.TextBox textBoxArmor;
		private Crownwood.DotNetMagic.Controls.TabPage tabPageMiscellaneous;
		private System.Windows.Forms.TextBox textBoxMiscellaneous;
		private Crownwood.DotNetMagic.Controls.TabPage tabPagePotion;
		private System.Windows.Forms.TextBox textBoxPotion;
		private Crownwood.DotNetMagic.Controls.TabPage tabPageRing;
		private System.Windows.Forms.TextBox textBoxRing;
		private Crownwood.DotNetMagic.Controls.TabPage tabPageWeapon;
		private System.Windows.Forms.TextBox textBoxWeapon;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Public Members

		public NWN2PropertyGrid OwningPropertyGrid
		{ 
			set{ pOwningGrid = value;}
			get{ return pOwningGrid;}
		}

		public object[] SelectedObjects
		{
			set	
			{ 
				// Stored even before Load, so that Load can show it later.
				m_oSelectedObjects = value;

				if (m_bLoaded)
				{
					UpdateFromSelection();
				}
			}
			get { return m_oSelectedObjects; }
		}

		public bool IsTabVisible
		{
			// Also written by UpdateFromSelection, which makes the tab visible exactly when Edit
			// is enabled.
			set{m_bIsTabVisible = value;}
			get { return m_bIsTabVisible; }
		}

		public bool NeedsSaving
		{
			// Always reports false and ignores assignment.
			get{return false;}
			set{}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				return m_bReadOnly;
			}
			set
			{
				m_bReadOnly = value;
				
				// Re-checks the selection, so turning ReadOnly off enables Edit only if a single
				// store is selected.
				this.SetEnabledState(!m_bReadOnly && (GetTemplateToUse() != null));
			}
		}

		public NWN2StorePropertyPage()
		{
			InitializeComponent();
		}

		#endregion

		#region Protected Members

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Designer layout: each text and tab label comes from the resources, and the tabs are
		/// added in the order armor, miscellaneous, potion, ring, weapon.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2StorePropertyPage));
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.tabPageWeapon = new Crownwood.DotNetMagic.Controls.TabPage();
			this.textBoxWeapon = new System.Windows.Forms.TextBox();
			this.tabPageRing = new Crownwood.DotNetMagic.Controls.TabPage();
			this.textBoxRing = new System.Windows.Forms.TextBox();
			this.tabPagePotion = new Crownwood.DotNetMagic.Controls.TabPage();
			this.textBoxPotion = new System.Windows.Forms.TextBox();
			this.tabPageMiscellaneous = new Crownwood.DotNetMagic.Controls.TabPage();
			this.textBoxMiscellaneous = new System.Windows.Forms.TextBox();
			this.tabPageArmor = new Crownwood.DotNetMagic.Controls.TabPage();
			this.textBoxArmor = new System.Windows.Forms.TextBox();
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.panel1.SuspendLayout();
			this.tabPageWeapon.SuspendLayout();
			this.tabPageRing.SuspendLayout();
			this.tabPagePotion.SuspendLayout();
			this.tabPageMiscellaneous.SuspendLayout();
			this.tabPageArmor.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tabControl1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// tabPageWeapon
			// 
			this.tabPageWeapon.Controls.Add(this.textBoxWeapon);
			this.tabPageWeapon.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPageWeapon.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPageWeapon.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabPageWeapon, "tabPageWeapon");
			this.tabPageWeapon.Name = "tabPageWeapon";
			this.tabPageWeapon.PageDimmed = false;
			this.tabPageWeapon.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPageWeapon.Selected = false;
			this.tabPageWeapon.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPageWeapon.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// textBoxWeapon
			// 
			resources.ApplyResources(this.textBoxWeapon, "textBoxWeapon");
			this.textBoxWeapon.Name = "textBoxWeapon";
			this.textBoxWeapon.ReadOnly = true;
			// 
			// tabPageRing
			// 
			this.tabPageRing.Controls.Add(this.textBoxRing);
			this.tabPageRing.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPageRing.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPageRing.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabPageRing, "tabPageRing");
			this.tabPageRing.Name = "tabPageRing";
			this.tabPageRing.PageDimmed = false;
			this.tabPageRing.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPageRing.Selected = false;
			this.tabPageRing.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPageRing.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// textBoxRing
			// 
			resources.ApplyResources(this.textBoxRing, "textBoxRing");
			this.textBoxRing.Name = "textBoxRing";
			this.textBoxRing.ReadOnly = true;
			// 
			// tabPagePotion
			// 
			this.tabPagePotion.Controls.Add(this.textBoxPotion);
			this.tabPagePotion.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPagePotion.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPagePotion.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabPagePotion, "tabPagePotion");
			this.tabPagePotion.Name = "tabPagePotion";
			this.tabPagePotion.PageDimmed = false;
			this.tabPagePotion.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPagePotion.Selected = false;
			this.tabPagePotion.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPagePotion.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// textBoxPotion
			// 
			resources.ApplyResources(this.textBoxPotion, "textBoxPotion");
			this.textBoxPotion.Name = "textBoxPotion";
			this.textBoxPotion.ReadOnly = true;
			// 
			// tabPageMiscellaneous
			// 
			this.tabPageMiscellaneous.Controls.Add(this.textBoxMiscellaneous);
			this.tabPageMiscellaneous.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPageMiscellaneous.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPageMiscellaneous.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabPageMiscellaneous, "tabPageMiscellaneous");
			this.tabPageMiscellaneous.Name = "tabPageMiscellaneous";
			this.tabPageMiscellaneous.PageDimmed = false;
			this.tabPageMiscellaneous.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPageMiscellaneous.Selected = false;
			this.tabPageMiscellaneous.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPageMiscellaneous.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// textBoxMiscellaneous
			// 
			resources.ApplyResources(this.textBoxMiscellaneous, "textBoxMiscellaneous");
			this.textBoxMiscellaneous.Name = "textBoxMiscellaneous";
			this.textBoxMiscellaneous.ReadOnly = true;
			// 
			// tabPageArmor
			// 
			this.tabPageArmor.Controls.Add(this.textBoxArmor);
			this.tabPageArmor.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPageArmor.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPageArmor.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabPageArmor, "tabPageArmor");
			this.tabPageArmor.Name = "tabPageArmor";
			this.tabPageArmor.PageDimmed = false;
			this.tabPageArmor.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPageArmor.Selected = false;
			this.tabPageArmor.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPageArmor.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// textBoxArmor
			// 
			resources.ApplyResources(this.textBoxArmor, "textBoxArmor");
			this.textBoxArmor.Name = "textBoxArmor";
			this.textBoxArmor.ReadOnly = true;
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.OfficeDockSides = false;
			this.tabControl1.SelectedIndex = 6;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007Blue;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabPageArmor,
            this.tabPageMiscellaneous,
            this.tabPagePotion,
            this.tabPageRing,
            this.tabPageWeapon});
			this.tabControl1.TextTips = true;
			// 
			// NWN2StorePropertyPage
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonEdit);
			this.Name = "NWN2StorePropertyPage";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2StorePropertyPage_Load);
			this.panel1.ResumeLayout(false);
			this.tabPageWeapon.ResumeLayout(false);
			this.tabPageWeapon.PerformLayout();
			this.tabPageRing.ResumeLayout(false);
			this.tabPageRing.PerformLayout();
			this.tabPagePotion.ResumeLayout(false);
			this.tabPagePotion.PerformLayout();
			this.tabPageMiscellaneous.ResumeLayout(false);
			this.tabPageMiscellaneous.PerformLayout();
			this.tabPageArmor.ResumeLayout(false);
			this.tabPageArmor.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
		#region INWN2PropertyPage
		
		/// <summary>
		/// The focus, string and graphics callbacks of INWN2PropertyPage need no work on this page.
		/// </summary>
		public void PageGotFocus()
		{}
		public void PageLostFocus()
		{}
		public void StringRefsUpdated()
		{}
		public void ShutdownGraphics()
		{}

		#endregion

		#region Private Members

		NWN2PropertyGrid pOwningGrid;
		bool m_bIsTabVisible;
		object[] m_oSelectedObjects = null;
		/// <summary>
		/// Set once by the Load handler and never cleared; until then SelectedObjects only stores
		/// the selection.
		/// </summary>
		bool m_bLoaded = false;
		bool m_bReadOnly = false;
		private void SetEnabledState(bool bEnable)
		{
			this.buttonEdit.Enabled = bEnable;
		}

		private void NWN2StorePropertyPage_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;
			if (!CommonUtils.DesignMode)
			{
				UpdateFromSelection();
			}
		}

		private void UpdateFromSelection()
		{
			NWN2StoreTemplate cTemplate = GetTemplateToUse();

			// Boxes are cleared first, so an empty, multiple or non-store selection shows nothing.
			this.textBoxArmor.Text			= String.Empty;
			this.textBoxMiscellaneous.Text	= String.Empty;
			this.textBoxPotion.Text			= String.Empty;
			this.textBoxRing.Text			= String.Empty;
			this.textBoxWeapon.Text			= String.Empty;

			this.buttonEdit.Enabled			= (cTemplate != null) && !m_bReadOnly;
			this.IsTabVisible				= this.buttonEdit.Enabled;
			
			if (cTemplate != null)
			{
				this.textBoxArmor.Text			= this.CreateInventoryText(GetArmorCollection(cTemplate));
				this.textBoxMiscellaneous.Text	= this.CreateInventoryText(GetMiscellaneousCollection(cTemplate));
				this.textBoxPotion.Text			= this.CreateInventoryText(GetPotionCollection(cTemplate));
				this.textBoxRing.Text			= this.CreateInventoryText(GetRingCollection(cTemplate));
				this.textBoxWeapon.Text			= this.CreateInventoryText(GetWeaponCollection(cTemplate));
			}
		}

		/// <summary>
		/// Returns null for no selection, for more than one object, or for a single object that is
		/// not an NWN2StoreTemplate.
		/// </summary>
		private NWN2StoreTemplate GetTemplateToUse()
		{
			if (m_oSelectedObjects == null || m_oSelectedObjects.Length != 1)
			{
				return null;
			}

			return m_oSelectedObjects[0] as NWN2StoreTemplate;
		}

		/// <summary>
		/// Blueprints and instances expose the same item lists on separate types, so each getter
		/// tests both; any other template subclass throws.
		/// </summary>
		private OEICollectionWithEvents GetArmorCollection(NWN2StoreTemplate cTemplate)
		{
			if (cTemplate is NWN2StoreBlueprint)
			{
				return (cTemplate as NWN2StoreBlueprint).ArmorItems as OEICollectionWithEvents;
			}
			else if (cTemplate is NWN2StoreInstance)
			{
				return (cTemplate as NWN2StoreInstance).ArmorItems as OEICollectionWithEvents;
			}
			else
			{
				throw new Exception("Unknown item passed in to store property page");
			}
		}


		private OEICollectionWithEvents GetMiscellaneousCollection(NWN2StoreTemplate cTemplate)
		{
			if (cTemplate is NWN2StoreBlueprint)
			{
				return (cTemplate as NWN2StoreBlueprint).MiscellaneousItems as OEICollectionWithEvents;
			}
			else if (cTemplate is NWN2StoreInstance)
			{
				return (cTemplate as NWN2StoreInstance).MiscellaneousItems as OEICollectionWithEvents;
			}
			else
			{
				throw new Exception("Unknown item passed in to store property page");
			}
		}

		private OEICollectionWithEvents GetPotionCollection(NWN2StoreTemplate cTemplate)
		{
			if (cTemplate is NWN2StoreBlueprint)
			{
				return (cTemplate as NWN2StoreBlueprint).PotionItems as OEICollectionWithEvents;
			}
			else if (cTemplate is NWN2StoreInstance)
			{
				return (cTemplate as NWN2StoreInstance).PotionItems as OEICollectionWithEvents;
			}
			else
			{
				throw new Exception("Unknown item passed in to store property page");
			}
		}

		private OEICollectionWithEvents GetRingCollection(NWN2StoreTemplate cTemplate)
		{
			if (cTemplate is NWN2StoreBlueprint)
			{
				return (cTemplate as NWN2StoreBlueprint).RingItems as OEICollectionWithEvents;
			}
			else if (cTemplate is NWN2StoreInstance)
			{
				return (cTemplate as NWN2StoreInstance).RingItems as OEICollectionWithEvents;
			}
			else
			{
				throw new Exception("Unknown item passed in to store property page");
			}
		}

		private OEICollectionWithEvents GetWeaponCollection(NWN2StoreTemplate cTemplate)
		{
			if (cTemplate is NWN2StoreBlueprint)
			{
				return (cTemplate as NWN2StoreBlueprint).WeaponItems as OEICollectionWithEvents;
			}
			else if (cTemplate is NWN2StoreInstance)
			{
				return (cTemplate as NWN2StoreInstance).WeaponItems as OEICollectionWithEvents;
			}
			else
			{
				throw new Exception("Unknown item passed in to store property page");
			}
		}

		/// <summary>
		/// The text is whatever the collection's ToString returns.
		/// </summary>
		private string CreateInventoryText(OEICollectionWithEvents cCollection)
		{
			return cCollection.ToString();
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			NWN2StoreInventoryEditor cEditor = new NWN2StoreInventoryEditor();
			// Reads index 0 directly; the button is enabled only when GetTemplateToUse found
			// exactly one store.
			NWN2StoreTemplate cTemplate = m_oSelectedObjects[0] as NWN2StoreTemplate;
			
			cEditor.EditedObject	= cTemplate;
			// Each collection is deep-copied through serialization, so edits made in the dialog
			// touch only the copies until OK.
			cEditor.ArmorItems		= CommonUtils.SerializationClone(this.GetArmorCollection(cTemplate)) as OEICollectionWithEvents;
			cEditor.MiscellaneousItems= CommonUtils.SerializationClone(this.GetMiscellaneousCollection(cTemplate)) as OEICollectionWithEvents;
			cEditor.PotionItems		= CommonUtils.SerializationClone(this.GetPotionCollection(cTemplate)) as OEICollectionWithEvents;
			cEditor.RingItems		= CommonUtils.SerializationClone(this.GetRingCollection(cTemplate)) as OEICollectionWithEvents;
			cEditor.WeaponItems		= CommonUtils.SerializationClone(this.GetWeaponCollection(cTemplate)) as OEICollectionWithEvents;

			if (cEditor.ShowDialog() == DialogResult.OK)
			{
				this.CommitChange(cEditor.ArmorItems, this.GetArmorCollection(cTemplate));
				this.CommitChange(cEditor.MiscellaneousItems, this.GetMiscellaneousCollection(cTemplate));
				this.CommitChange(cEditor.PotionItems, this.GetPotionCollection(cTemplate));
				this.CommitChange(cEditor.RingItems, this.GetRingCollection(cTemplate));
				this.CommitChange(cEditor.WeaponItems, this.GetWeaponCollection(cTemplate));

				// Refreshes the five boxes from the collections just rewritten.
				UpdateFromSelection();
			}
		}

		private void CommitChange(OEICollectionWithEvents cModified, OEICollectionWithEvents cOriginal)
		{
			// Cleared before refilling, so the original ends up with exactly the edited items in
			// the editor's order.
			cOriginal.Clear();

			// The type of the edited copy decides whether items are added as blueprint or instance
			// store items.
			if (cModified is NWN2BlueprintStoreItemCollection)
			{
				foreach (NWN2BlueprintStoreItemInfo cItem in cModified)
				{
					(cOriginal as NWN2BlueprintStoreItemCollection).Add(cItem);
				}
			}
			else if (cModified is NWN2InstanceStoreItemCollection)
			{
				foreach (NWN2InstanceStoreItemInfo cItem in cModified)
				{
					(cOriginal as NWN2InstanceStoreItemCollection).Add(cItem);
				}
			}
		}
		#endregion
	}
}
