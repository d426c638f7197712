/*
 * A Windows Forms control that lists numbered model part variations and lets the user choose one.
 * Each list item shows a variation number and keeps that number in its Tag. Selecting an item
 * copies the number into SelectedPart, and activating an item raises PartSelected. The list comes
 * from MDBUtils.GetNumPartVariations, called with the prefix pair, model part, both format strings
 * and the separate-files flag. It is rebuilt on Load and again on each later change to any of
 * those properties, outside design mode, so setting several of them after load rebuilds the list
 * once per property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DaltaVex.Utils;
using DaltaVex.IO.MDB;

namespace IxvaBex.NWN2.UI
{
	public class PartSelectorControl : System.Windows.Forms.UserControl
	{
        #region Properties
        /// <summary>
        /// Setting this does not rebuild the list, so the matching row is only highlighted at the
        /// next refresh.
        /// </summary>
        [Browsable( false )]
        public int SelectedPart
        {
            get
            {
                return this.m_iSelectedPart;
            }
            set
            {
                this.m_iSelectedPart = value;
            }
        }
        private int m_iSelectedPart = 0;

        [Browsable( false )]
        public string ModelPartPrefix
        {
            get
            {
                return this.m_sModelPartPrefix;
            }
            set
            {
                this.m_sModelPartPrefix = value;
                // Rebuilds only after Load, because the list is first filled in the Load handler.
                if( !CommonUtils.DesignMode && m_bLoaded )
                {
                    this.RefreshAvailableParts();
                }
            }
        }
        private string m_sModelPartPrefix = string.Empty;

        [Browsable( false )]
        public string ModelPartPrefixSecondPart
        {
            // Appended to ModelPartPrefix when the variations are looked up, so the two together
            // form one prefix.
            get
            {
                return this.m_sModelPartPrefixSecondPart;
            }
            set
            {
                this.m_sModelPartPrefixSecondPart = value;
                if( !CommonUtils.DesignMode && m_bLoaded )
                {
                    this.RefreshAvailableParts();
                }
            }
        }
        private string m_sModelPartPrefixSecondPart = string.Empty;

        [Browsable( false )]
        public string ModelPart
        {
            get
            {
                return this.m_sModelPart;
            }
            set
            {
                this.m_sModelPart = value;
                if( !CommonUtils.DesignMode && m_bLoaded )
                {
                    this.RefreshAvailableParts();
                }
            }
        }
        private string m_sModelPart = string.Empty;

        [Browsable( false )]
        public string FileFormatString
        {
            get
            {
                return this.m_sFileFormatString;
            }
            set
            {
                m_sFileFormatString = value;
                if( !CommonUtils.DesignMode && m_bLoaded )
                {
                    this.RefreshAvailableParts();
                }
            }
        }
        private string m_sFileFormatString = string.Empty;

        [Browsable( false )]
        public string PacketFormatString
        {
            get
            {
                return this.m_sPacketFormatString;
            }
            set
            {
                m_sPacketFormatString = value;
                if( !CommonUtils.DesignMode && m_bLoaded )
                {
                    this.RefreshAvailableParts();
                }
            }
        }
        private string m_sPacketFormatString = string.Empty;

        [Browsable(false)]
        public bool UseSeparateFiles
        {
            get
            {
                return this.m_bUseSeparateFiles;
            }
            set
            {
                this.m_bUseSeparateFiles = value;
                if( !CommonUtils.DesignMode && m_bLoaded )
                {
                    this.RefreshAvailableParts();
                }
            }
        }
        private bool m_bUseSeparateFiles = false;

        [Browsable( false )]
        public int PartCount
        {
            get
            {
                // Returns 0 in design mode and before load, when the list has not been filled yet.
                if( CommonUtils.DesignMode || !m_bLoaded )
                    return 0;
                else
                    return listView1.Items.Count;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when a list item is activated, without arguments, so handlers read SelectedPart.
        /// </summary>
        public event EventHandler PartSelected;
        #endregion

        #region Initialization
        private bool m_bLoaded = false;

		public PartSelectorControl()
		{
			InitializeComponent();
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartSelectorControl));
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // PartSelectorControl
            // 
            this.Controls.Add(this.listView1);
            this.Name = "PartSelectorControl";
            this.Load += new System.EventHandler(this.PartSelectorControl_Load);
            this.ResumeLayout(false);

		}
		#endregion
		
        private void PartSelectorControl_Load( object sender, System.EventArgs e )
        {
            // Set before the design-mode check, so the property setters still skip refreshing at
            // design time through their own DesignMode test.
            m_bLoaded = true;
            if( CommonUtils.DesignMode ) return;
            RefreshAvailableParts();
        }

        #endregion

		private System.Windows.Forms.ListView listView1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


        private void listView1_SelectedIndexChanged( object sender, System.EventArgs e )
        {
            if( CommonUtils.DesignMode )
                return;
            int iPart = 0;
            try
            {
                // With no selected item, indexing SelectedItems throws and the catch keeps the
                // part at 0.
                iPart = (int)listView1.SelectedItems[0].Tag;
            }
            catch( System.Exception )
            {
            }
            SelectedPart = iPart;
        }

        private void listView1_ItemActivate( object sender, System.EventArgs e )
        {
            if( CommonUtils.DesignMode )
                return;
            if( PartSelected != null )
                PartSelected( this, EventArgs.Empty );
        }

        #region Part Management
        /// <summary>
        /// Refills the list from the current property values. EndUpdate runs in the finally block
        /// even if the lookup throws, so the list is not left frozen.
        /// </summary>
        private void RefreshAvailableParts()
        {
            try
            {
                listView1.BeginUpdate();
                listView1.Items.Clear();

                // The prefix and its second part are joined directly. For example, "a" and "b" are
                // passed as "ab".
                System.Collections.Generic.List<int> listNumVariations = MDBUtils.GetNumPartVariations( ModelPartPrefix+ModelPartPrefixSecondPart, 
                    ModelPart, FileFormatString, PacketFormatString, UseSeparateFiles );

                for( int i = 0; i < listNumVariations.Count; i++ )
                {
                    ListViewItem item = listView1.Items.Add( listNumVariations[i].ToString() );
                    // The number is stored boxed as an int, which the selection handler unboxes
                    // back.
                    item.Tag = listNumVariations[i];
                    // Re-selects the row whose number equals the current SelectedPart. If none
                    // matches, no row is selected.
                    if( SelectedPart == listNumVariations[i] )
                    {
                        item.Selected = true;
                    }
                }
            }
            finally
            {
                listView1.EndUpdate();
            }
        }
        #endregion
	}
}
