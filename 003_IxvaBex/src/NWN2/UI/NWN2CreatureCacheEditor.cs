/*
 * A modal editor for an area's creature cache, a collection of creature blueprint resource
 * entries. The caller fills Collection, the Load handler shows each entry's blueprint name, and
 * Add/Remove keep the collection and the list box in step. NWN2CreatureCacheUITypeEditor opens the
 * editor from a property grid and writes the result back to the area only on OK.
 * NWN2CreatureCacheTypeConverter renders the same collection as a name list for display.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using DaltaVex.UI;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.UI
{
	public class NWN2CreatureCacheEditor : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private BlueprintResourceEntryEditControl blueprintResourceEntryEditControl1;
		private System.Windows.Forms.ListBox listBoxCache;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonClearAll;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.CheckBox checkBoxModule;
		private System.Windows.Forms.CheckBox checkBoxCampaign;
		private System.Windows.Forms.CheckBox checkBoxGlobal;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		
		/// <summary>
		/// This is the working set of entries. listBoxCache holds only display names, derived from
		/// the current-language localized name of each entry's creature blueprint.
		/// </summary>
		private ResourceEntryCollection m_cCollection = new ResourceEntryCollection();

		/// <summary>
		/// Load reads this, so it must be filled or set before the form is shown.
		/// </summary>
		public ResourceEntryCollection Collection
		{
			get { return m_cCollection; }
			set { m_cCollection = value; }
		}

		public NWN2CreatureCacheEditor()
		{
			InitializeComponent();
		}

		private void blueprintResourceEntryEditControl1_SelectionChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// These three handlers filter which blueprint sources the picker lists. All three boxes
		/// start checked.
		/// </summary>
		private void checkBoxModule_CheckedChanged(object sender, System.EventArgs e)
		{
			blueprintResourceEntryEditControl1.ShowModuleBlueprints = checkBoxModule.Checked;
		}

		private void checkBoxCampaign_CheckedChanged(object sender, System.EventArgs e)
		{
			blueprintResourceEntryEditControl1.ShowCampaignBlueprints = checkBoxCampaign.Checked;
		}

		private void checkBoxGlobal_CheckedChanged(object sender, System.EventArgs e)
		{
			blueprintResourceEntryEditControl1.ShowGlobalBlueprints = checkBoxGlobal.Checked;
		}

		/// <summary>
		/// Matching is by display name, not by entry. Every entry whose name equals any selected
		/// string is removed, so two entries sharing a name both go when that name is selected.
		/// Entries are gathered first because removing from m_cCollection during its own foreach
		/// would break the enumeration.
		/// </summary>
		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			ResourceEntryCollection removeCollection = new ResourceEntryCollection();
			foreach(IResourceEntry entry in m_cCollection)
			{
				NWN2CreatureBlueprint bp = NWN2GlobalBlueprintManager.FindBlueprint(entry) as NWN2CreatureBlueprint;
				string sBlueprintName = string.Empty;
				if (bp != null)
					sBlueprintName = bp.LocalizedName[BWLanguages.CurrentLanguage];
				foreach(string selectedString in listBoxCache.SelectedItems)
				{
					if (selectedString == sBlueprintName)
					{
						removeCollection.Add(entry);
						break;
					}
				}
			}

			foreach(IResourceEntry entry in removeCollection)
			{
				m_cCollection.Remove(entry);
				NWN2CreatureBlueprint bp = NWN2GlobalBlueprintManager.FindBlueprint(entry) as NWN2CreatureBlueprint;
				string sBlueprintName = string.Empty;
				if (bp != null)
					sBlueprintName = bp.LocalizedName[BWLanguages.CurrentLanguage];
				foreach(string existingString in listBoxCache.Items)
				{
					if (existingString == sBlueprintName)
					{
						// The break is needed because Items was just modified, and continuing the
						// foreach would use an invalidated enumerator.
						listBoxCache.Items.Remove(sBlueprintName);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Copies each picked entry not already in the collection and lists its name. The list box
		/// is sorted, so the new name's position may not match the collection order.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			foreach(IResourceEntry entry in blueprintResourceEntryEditControl1.ResourceCollection)
			{
				if (!m_cCollection.Contains(entry))
				{
					m_cCollection.Add(entry);
					NWN2CreatureBlueprint bp = NWN2GlobalBlueprintManager.FindBlueprint(entry) as NWN2CreatureBlueprint;
					string sBlueprintName = string.Empty;
					if (bp != null)
						sBlueprintName = bp.LocalizedName[BWLanguages.CurrentLanguage];
					listBoxCache.Items.Add(sBlueprintName);
				}
			}
		}

		/// <summary>
		/// Both must be cleared together, or names and entries fall out of step.
		/// </summary>
		private void buttonClearAll_Click(object sender, System.EventArgs e)
		{
			m_cCollection.Clear();
			listBoxCache.Items.Clear();
		}

		/// <summary>
		/// The property editor reads DialogResult after ShowDialog returns, so it must be set
		/// before Close.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// A double-click on either list acts as Remove or Add.
		/// </summary>
		private void listBoxCache_DoubleClick(object sender, System.EventArgs e)
		{
			buttonRemove_Click(sender, e);
		}

		private void blueprintResourceEntryEditControl1_DoubleClick(object sender, System.EventArgs e)
		{
			buttonAdd_Click(sender, e);
		}

		/// <summary>
		/// Fills the list box with the name of each entry in Collection.
		/// </summary>
		private void NWN2CreatureCacheEditor_Load(object sender, System.EventArgs e)
		{
			foreach(IResourceEntry entry in Collection)
			{
				if (!listBoxCache.Items.Contains(entry))
				{
					NWN2CreatureBlueprint bp = NWN2GlobalBlueprintManager.FindBlueprint(entry) as NWN2CreatureBlueprint;
					string sBlueprintName = string.Empty;
					if (bp != null)
						sBlueprintName = bp.LocalizedName[BWLanguages.CurrentLanguage];
					listBoxCache.Items.Add(sBlueprintName);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2CreatureCacheEditor));
            this.listBoxCache = new System.Windows.Forms.ListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonClearAll = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.checkBoxModule = new System.Windows.Forms.CheckBox();
            this.checkBoxCampaign = new System.Windows.Forms.CheckBox();
            this.checkBoxGlobal = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.blueprintResourceEntryEditControl1 = new IxvaBex.NWN2.UI.BlueprintResourceEntryEditControl();
            this.SuspendLayout();
            // 
            // listBoxCache
            // 
            this.listBoxCache.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxCache, "listBoxCache");
            this.listBoxCache.Name = "listBoxCache";
            this.listBoxCache.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxCache.Sorted = true;
            this.listBoxCache.DoubleClick += new System.EventHandler(this.listBoxCache_DoubleClick);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonClearAll
            // 
            resources.ApplyResources(this.buttonClearAll, "buttonClearAll");
            this.buttonClearAll.Name = "buttonClearAll";
            this.buttonClearAll.UseVisualStyleBackColor = true;
            this.buttonClearAll.Click += new System.EventHandler(this.buttonClearAll_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // checkBoxModule
            // 
            resources.ApplyResources(this.checkBoxModule, "checkBoxModule");
            this.checkBoxModule.Checked = true;
            this.checkBoxModule.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxModule.Name = "checkBoxModule";
            this.checkBoxModule.UseVisualStyleBackColor = true;
            this.checkBoxModule.CheckedChanged += new System.EventHandler(this.checkBoxModule_CheckedChanged);
            // 
            // checkBoxCampaign
            // 
            resources.ApplyResources(this.checkBoxCampaign, "checkBoxCampaign");
            this.checkBoxCampaign.Checked = true;
            this.checkBoxCampaign.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCampaign.Name = "checkBoxCampaign";
            this.checkBoxCampaign.UseVisualStyleBackColor = true;
            this.checkBoxCampaign.CheckedChanged += new System.EventHandler(this.checkBoxCampaign_CheckedChanged);
            // 
            // checkBoxGlobal
            // 
            resources.ApplyResources(this.checkBoxGlobal, "checkBoxGlobal");
            this.checkBoxGlobal.Checked = true;
            this.checkBoxGlobal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxGlobal.Name = "checkBoxGlobal";
            this.checkBoxGlobal.UseVisualStyleBackColor = true;
            this.checkBoxGlobal.CheckedChanged += new System.EventHandler(this.checkBoxGlobal_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // blueprintResourceEntryEditControl1
            // 
            resources.ApplyResources(this.blueprintResourceEntryEditControl1, "blueprintResourceEntryEditControl1");
            this.blueprintResourceEntryEditControl1.MultiSelect = true;
            this.blueprintResourceEntryEditControl1.Name = "blueprintResourceEntryEditControl1";
            this.blueprintResourceEntryEditControl1.ObjectType = IxvaBex.NWN2.Data.Templates.NWN2ObjectType.Creature;
            this.blueprintResourceEntryEditControl1.Resource = null;
            this.blueprintResourceEntryEditControl1.ResourceCollection = ((DaltaVex.IO.ResourceEntryCollection)(resources.GetObject("blueprintResourceEntryEditControl1.ResourceCollection")));
            this.blueprintResourceEntryEditControl1.ShowCampaignBlueprints = true;
            this.blueprintResourceEntryEditControl1.ShowGlobalBlueprints = true;
            this.blueprintResourceEntryEditControl1.ShowModuleBlueprints = true;
            this.blueprintResourceEntryEditControl1.DoubleClick += new System.EventHandler(this.blueprintResourceEntryEditControl1_DoubleClick);
            this.blueprintResourceEntryEditControl1.SelectionChanged += new System.EventHandler(this.blueprintResourceEntryEditControl1_SelectionChanged);
            // 
            // NWN2CreatureCacheEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxGlobal);
            this.Controls.Add(this.checkBoxCampaign);
            this.Controls.Add(this.checkBoxModule);
            this.Controls.Add(this.buttonClearAll);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listBoxCache);
            this.Controls.Add(this.blueprintResourceEntryEditControl1);
            this.Name = "NWN2CreatureCacheEditor";
            this.Load += new System.EventHandler(this.NWN2CreatureCacheEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}

	/// <summary>
	/// Renders a ResourceEntryCollection as names, each followed by ", ". For example, two entries
	/// named A and B give "A, B, ", and an empty collection gives "". If any entry lacks a
	/// blueprint, or its blueprint isn't an INWN2Object, the whole value falls back to the base
	/// conversion.
	/// </summary>
	class NWN2CreatureCacheTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if ( destinationType == typeof (string) )
				return true;
			else
				return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context,
				       System.Globalization.CultureInfo culture,
				       object value,
				       Type destinationType)
		{
			if ( destinationType == typeof (string) ) 
			{
				string sResult = "";
				ResourceEntryCollection rescol = value as ResourceEntryCollection;
				if ( rescol == null )
					return base.ConvertTo(context, culture, value, destinationType);

				foreach (IResourceEntry resentry in rescol)
				{
					INWN2Blueprint nwnblueprint = NWN2GlobalBlueprintManager.FindBlueprint(resentry);
					if (nwnblueprint == null)
						return base.ConvertTo(context, culture, value, destinationType);
						
					INWN2Object nwnobject = nwnblueprint as INWN2Object;
					if (nwnobject == null)
						return base.ConvertTo(context, culture, value, destinationType);

					sResult += nwnobject.LocalizedName[BWLanguages.CurrentLanguage] + ", ";
				}
				return sResult;
			}
			
			return base.ConvertTo (context, culture, value, destinationType);
		} // end ConvertTo()
	}

	public class NWN2CreatureCacheUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// The editor service is fetched again on every EditValue call.
		/// </summary>
		IWindowsFormsEditorService m_cService;
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Returns oValue unchanged unless context, provider and the editor service exist, the
		/// value's type is exactly ResourceEntryCollection, and the edited object resolves to an
		/// NWN2GameArea.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context,
		                                 IServiceProvider provider,
		                                 object oValue)
		{
			if ( context == null || provider == null || context.Instance == null )
				return oValue;

			// access the IwindowsFormsEditorService so we can display a
			// a UI control for editing the property value
			m_cService = (IWindowsFormsEditorService) provider.GetService
				( typeof ( IWindowsFormsEditorService ) );
			if ( m_cService == null )
				return oValue;
				
			if (oValue.GetType() != typeof(ResourceEntryCollection) )
				return oValue;

			// With several objects selected, the instance is an array and only its first element
			// is used. A surrogate is unwrapped to its OriginalObject, and otherwise the instance
			// itself is tried as an area.
			PropertyGridSurrogate surrogate = context.Instance as PropertyGridSurrogate;
			if (surrogate == null)
			{
				Array array = context.Instance as Array;
				if (array != null && array.Length > 0)
				{
					surrogate = array.GetValue(0) as PropertyGridSurrogate;
				}
			}
			
			NWN2GameArea area = null;
			
			if (surrogate != null)
				area = surrogate.OriginalObject as NWN2GameArea;

			if (area == null)
				area = context.Instance as NWN2GameArea;

			if(area == null)
				return oValue;

			// The editor gets a new collection holding the area's entries, so Cancel leaves
			// area.CreatureCache as it was.
			NWN2CreatureCacheEditor editor = new NWN2CreatureCacheEditor();
			foreach(IResourceEntry entry in area.CreatureCache)
			{
				editor.Collection.Add(entry);
			}
			// This blocks until the editor closes.
			m_cService.ShowDialog(editor);
		
			if(editor.DialogResult == DialogResult.OK)
			{
				// On OK, the editor's collection replaces the area's cache and is returned as the
				// new property value.
				area.CreatureCache = editor.Collection;

				return area.CreatureCache;
			}

			return oValue;
		}
	}
}
