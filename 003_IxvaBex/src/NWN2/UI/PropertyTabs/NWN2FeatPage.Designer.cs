namespace IxvaBex.NWN2.UI.PropertyTabs
{
	partial class NWN2FeatPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel panelMaster;
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList gtlFeatList;
		private System.Windows.Forms.GroupBox gbFilters;
		private System.Windows.Forms.Label labelFilterAssigned;
		private System.Windows.Forms.ComboBox cbFilterAssigned;
		private System.Windows.Forms.Label labelFilterName;
		private System.Windows.Forms.Label labelFilterCategory;
		private System.Windows.Forms.TextBox tbFilterText;
		private System.Windows.Forms.ComboBox cbFilterCategory;
		private System.Windows.Forms.Button btnRemoveAll;
		private System.Windows.Forms.CheckBox chkAddPrereqs;
		private System.Windows.Forms.Button btnAddGrantedRace;
		private System.Windows.Forms.Button btnAddGrantedClass;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2FeatPage));
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.panelMaster = new System.Windows.Forms.Panel();
			this.gtlFeatList = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.gbFilters = new System.Windows.Forms.GroupBox();
			this.labelFilterAssigned = new System.Windows.Forms.Label();
			this.cbFilterAssigned = new System.Windows.Forms.ComboBox();
			this.labelFilterName = new System.Windows.Forms.Label();
			this.labelFilterCategory = new System.Windows.Forms.Label();
			this.tbFilterText = new System.Windows.Forms.TextBox();
			this.cbFilterCategory = new System.Windows.Forms.ComboBox();
			this.btnAddGrantedRace = new System.Windows.Forms.Button();
			this.chkAddPrereqs = new System.Windows.Forms.CheckBox();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.btnAddGrantedClass = new System.Windows.Forms.Button();
			this.panelMaster.SuspendLayout();
			this.gbFilters.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMaster
			// 
			resources.ApplyResources(this.panelMaster, "panelMaster");
			this.panelMaster.Controls.Add(this.gtlFeatList);
			this.panelMaster.Controls.Add(this.gbFilters);
			this.panelMaster.Controls.Add(this.btnAddGrantedRace);
			this.panelMaster.Controls.Add(this.chkAddPrereqs);
			this.panelMaster.Controls.Add(this.btnRemoveAll);
			this.panelMaster.Controls.Add(this.btnAddGrantedClass);
			this.panelMaster.Name = "panelMaster";
			// 
			// gtlFeatList
			// 
			resources.ApplyResources(this.gtlFeatList, "gtlFeatList");
			gtlColumn1.ImageIndex = -1;
			gtlColumn1.ItemComparerType = GlacialComponents.Controls.GTLCommon.ItemComparerTypes.Integer;
			gtlColumn1.Name = "ID";
			gtlColumn1.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.High;
			resources.ApplyResources(gtlColumn1, "gtlColumn1");
			gtlColumn1.Width = 60;
			gtlColumn2.ImageIndex = -1;
			gtlColumn2.Name = "Name";
			resources.ApplyResources(gtlColumn2, "gtlColumn2");
			gtlColumn2.Width = 160;
			gtlColumn3.ImageIndex = -1;
			gtlColumn3.Name = "Category";
			resources.ApplyResources(gtlColumn3, "gtlColumn3");
			gtlColumn3.Width = 120;
			gtlColumn4.CheckBoxes = true;
			gtlColumn4.ImageIndex = -1;
			gtlColumn4.Name = "Assigned";
			resources.ApplyResources(gtlColumn4, "gtlColumn4");
			gtlColumn4.Width = 60;
			this.gtlFeatList.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3,
            gtlColumn4});
			this.gtlFeatList.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.gtlFeatList.Name = "gtlFeatList";
			this.gtlFeatList.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.gtlFeatList.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.gtlFeatList.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.gtlFeatList.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.gtlFeatList_AfterCheck);
			this.gtlFeatList.Resize += new System.EventHandler(this.gtlFeatList_Resize);
			// 
			// gbFilters
			// 
			resources.ApplyResources(this.gbFilters, "gbFilters");
			this.gbFilters.Controls.Add(this.labelFilterAssigned);
			this.gbFilters.Controls.Add(this.cbFilterAssigned);
			this.gbFilters.Controls.Add(this.labelFilterName);
			this.gbFilters.Controls.Add(this.labelFilterCategory);
			this.gbFilters.Controls.Add(this.tbFilterText);
			this.gbFilters.Controls.Add(this.cbFilterCategory);
			this.gbFilters.Name = "gbFilters";
			this.gbFilters.TabStop = false;
			// 
			// labelFilterAssigned
			// 
			resources.ApplyResources(this.labelFilterAssigned, "labelFilterAssigned");
			this.labelFilterAssigned.Name = "labelFilterAssigned";
			// 
			// cbFilterAssigned
			// 
			this.cbFilterAssigned.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbFilterAssigned, "cbFilterAssigned");
			this.cbFilterAssigned.Name = "cbFilterAssigned";
			this.cbFilterAssigned.SelectedIndexChanged += new System.EventHandler(this.cbFilterAssigned_SelectedIndexChanged);
			// 
			// labelFilterName
			// 
			resources.ApplyResources(this.labelFilterName, "labelFilterName");
			this.labelFilterName.Name = "labelFilterName";
			// 
			// labelFilterCategory
			// 
			resources.ApplyResources(this.labelFilterCategory, "labelFilterCategory");
			this.labelFilterCategory.Name = "labelFilterCategory";
			// 
			// tbFilterText
			// 
			resources.ApplyResources(this.tbFilterText, "tbFilterText");
			this.tbFilterText.Name = "tbFilterText";
			this.tbFilterText.TextChanged += new System.EventHandler(this.tbFilterText_TextChanged);
			// 
			// cbFilterCategory
			// 
			this.cbFilterCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbFilterCategory, "cbFilterCategory");
			this.cbFilterCategory.Name = "cbFilterCategory";
			this.cbFilterCategory.SelectedIndexChanged += new System.EventHandler(this.cbFilterCategory_SelectedIndexChanged);
			// 
			// btnAddGrantedRace
			// 
			resources.ApplyResources(this.btnAddGrantedRace, "btnAddGrantedRace");
			this.btnAddGrantedRace.Name = "btnAddGrantedRace";
			this.btnAddGrantedRace.Click += new System.EventHandler(this.btnAddGrantedRace_Click);
			// 
			// chkAddPrereqs
			// 
			resources.ApplyResources(this.chkAddPrereqs, "chkAddPrereqs");
			this.chkAddPrereqs.Checked = true;
			this.chkAddPrereqs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAddPrereqs.Name = "chkAddPrereqs";
			// 
			// btnRemoveAll
			// 
			resources.ApplyResources(this.btnRemoveAll, "btnRemoveAll");
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// btnAddGrantedClass
			// 
			resources.ApplyResources(this.btnAddGrantedClass, "btnAddGrantedClass");
			this.btnAddGrantedClass.Name = "btnAddGrantedClass";
			this.btnAddGrantedClass.Click += new System.EventHandler(this.btnAddGrantedClass_Click);
			// 
			// NWN2FeatPage
			// 
			this.Controls.Add(this.panelMaster);
			this.Name = "NWN2FeatPage";
			resources.ApplyResources(this, "$this");
			this.VisibleChanged += new System.EventHandler(this.NWN2FeatPage_VisibleChanged);
			this.Load += new System.EventHandler(this.NWN2FeatPage_Load);
			this.panelMaster.ResumeLayout(false);
			this.panelMaster.PerformLayout();
			this.gbFilters.ResumeLayout(false);
			this.gbFilters.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
