/*
 * A Windows Forms control for picking a tag from the objects placed in the current module's areas,
 * or for typing one in. On load it lists each area as a top-level node with one empty child node,
 * so the tree shows an expand button without reading the area yet. Expanding an area loads it if
 * needed and replaces that child with one row per instance that has a tag. Collapsing puts the
 * empty child back, so the rows are rebuilt on every expand. Double-clicking an instance row or
 * pressing Enter in the text box raises TagChosen, and the host then reads OEITag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using GlacialComponents.Controls.GTLCommon;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.UI
{
    public class NWN2TagEditControl : System.Windows.Forms.UserControl, DaltaVex.UI.IOEITagEditControl
    {
        private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList treeListAreas;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the chosen tag. Before the control has loaded, only the field is set, and the Load
        /// handler copies it into the text box. After load the setter also writes the text box,
        /// whose TextChanged handler stores the same value back into the field.
        /// </summary>
        public string OEITag
        {
            get
            {
                return m_sTag;
            }
            set
            {
                m_sTag = value;
                if( m_bLoaded )
                {
                    this.textBoxTag.Text = value;
                }
            }
        }
        private string m_sTag = string.Empty;

        #region Filtering
        /// <summary>
        /// This appears on the off chance that your object will have nodes with certain types that you want to exclude
        /// </summary>
        [Browsable( false )]
        public bool FilterByType
        {
            get
            {
                return m_bFilterByType;
            }
            set
            {
                m_bFilterByType = value;
            }
        }

        /// <summary>
        /// This appears on the off chance that your object will have nodes with certain types that you want to exclude
        /// </summary>
        [Browsable( false )]
        public object FilterType
        {
            get
            {
                return this.m_eFilterType;
            }
            set
            {
                // Unboxes the value, so anything other than a boxed NWN2ObjectType throws instead
                // of being stored.
                this.m_eFilterType = (NWN2ObjectType)value;
            }
        }

        #endregion

        #region Initialization
        /// <summary>
        /// Raised both on a double-click of an instance row and on Enter in the text box, with
        /// empty event args, so handlers should read OEITag to get the result.
        /// </summary>
        public event EventHandler TagChosen;
        /// <summary>
        /// Set only at the end of a successful Load, and tells the OEITag setter whether the text
        /// box exists yet.
        /// </summary>
        private bool m_bLoaded = false;
        private bool m_bFilterByType = false;
        private NWN2ObjectType m_eFilterType = default(NWN2ObjectType);
        private System.Windows.Forms.Panel panel1;
        private TextBox textBoxTag;
            #endregion

        #region Designer stuff
        public NWN2TagEditControl()
        {
            InitializeComponent();
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2TagEditControl));
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.treeListAreas = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.textBoxTag = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gtlColumn1
            // 
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "Tag";
            resources.ApplyResources( gtlColumn1, "gtlColumn1" );
            gtlColumn1.Width = 150;
            // 
            // gtlColumn2
            // 
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "Name";
            resources.ApplyResources( gtlColumn2, "gtlColumn2" );
            gtlColumn2.Width = 150;
            // 
            // gtlColumn3
            // 
            gtlColumn3.ImageIndex = -1;
            gtlColumn3.Name = "Resref";
            resources.ApplyResources( gtlColumn3, "gtlColumn3" );
            gtlColumn3.Width = 150;
            // 
            // treeListAreas
            // 
            this.treeListAreas.Columns.AddRange( new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3} );
            resources.ApplyResources( this.treeListAreas, "treeListAreas" );
            this.treeListAreas.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.treeListAreas.Name = "treeListAreas";
            this.treeListAreas.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.treeListAreas.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeListAreas.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeListAreas.BeforeExpand += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler( this.treeListAreas_BeforeExpand );
            this.treeListAreas.DoubleClick += new System.EventHandler( this.treeListAreas_DoubleClick );
            this.treeListAreas.BeforeCollapse += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler( this.treeListAreas_BeforeCollapse );
            // 
            // textBoxTag
            // 
            resources.ApplyResources( this.textBoxTag, "textBoxTag" );
            this.textBoxTag.Name = "textBoxTag";
            this.textBoxTag.TextChanged += new System.EventHandler( this.textBoxTag_TextChanged );
            this.textBoxTag.KeyDown += new System.Windows.Forms.KeyEventHandler( this.textBoxTag_KeyDown );
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.textBoxTag );
            resources.ApplyResources( this.panel1, "panel1" );
            this.panel1.Name = "panel1";
            // 
            // NWN2TagEditControl
            // 
            this.Controls.Add( this.treeListAreas );
            this.Controls.Add( this.panel1 );
            this.Name = "NWN2TagEditControl";
            resources.ApplyResources( this, "$this" );
            this.Load += new System.EventHandler( this.OEITagEditControl_Load );
            this.panel1.ResumeLayout( false );
            this.panel1.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion
        #endregion

        #region Event handlers
        /// <summary>
        /// Rebuilds the area list from the application's current module. EndUpdate runs in the
        /// finally block so the tree is not left frozen if building fails.
        /// </summary>
        private void OEITagEditControl_Load( object sender, System.EventArgs e )
        {
            if( DaltaVex.Utils.CommonUtils.DesignMode )
                return;
            NWN2GameModule module = IxvaBexMainForm.App.Module;

            try
            {
                this.treeListAreas.BeginUpdate();
                this.treeListAreas.Nodes.Clear();
                // Shows any tag set before load, which the OEITag setter could not yet push into
                // the text box.
                this.textBoxTag.Text = this.OEITag;

                // Add the areas
                foreach( NWN2GameArea area in module.Areas.Values )
                {
                    GTLTreeNode node = new GlacialComponents.Controls.GlacialTreeList.GTLTreeNode();
                    // BeforeExpand reads the area back from this Tag, so area nodes must keep it.
                    node.Tag = area;
                    this.treeListAreas.Nodes.Add( node );//Areas

                    node.Collapse();
                    CommonUtils.CreateSubItemsForTreeItem( node, this.treeListAreas );
                    node.SubItems[ "Tag" ].Text = area.Name;
                    // Empty placeholder child that makes the node expandable. BeforeExpand clears
                    // it and BeforeCollapse restores it.
                    node.Nodes.Add( new GTLTreeNode() );//Instances
                }

                // Sorts the top-level area nodes by the Tag column, which holds the area name
                // here.
                this.treeListAreas.Columns[ "Tag" ].SortDirection = GSortDirectionTypes.NONE;
                this.treeListAreas.Columns[ "Tag" ].Sort( this.treeListAreas.Nodes );

                m_bLoaded = true;
            }
            finally
            {
                this.treeListAreas.EndUpdate();
            }
        }

        /// <summary>
        /// Fills an area node's children when it is expanded. Nodes whose Tag is not an area are
        /// cleared and left empty.
        /// </summary>
        private void treeListAreas_BeforeExpand( object sender, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args )
        {
            if( DaltaVex.Utils.CommonUtils.DesignMode )
                return;

            try
            {
                this.treeListAreas.BeginUpdate();

                // Drops the placeholder or any earlier rows before listing instances again.
                args.TreeNode.Nodes.Clear();

                NWN2GameArea area = args.TreeNode.Tag as NWN2GameArea; //- depends being the game area from previous function
                if( area == null )
                {
                    return;
                }

                // Remembers whether the area was already loaded, so that only an area loaded here
                // with Demand is released again at the end.
                bool wasLoaded = area.Loaded;
                if( !area.Loaded )
                    area.Demand();

                foreach( NWN2InstanceCollection instCollection in area.AllInstances )
                {
                    foreach( INWN2Template node in instCollection )
                    {
                        INWN2Instance inst = node as INWN2Instance;
                        INWN2Object obj = node as INWN2Object;

                        // When type filtering is on, the first instance of another type ends the
                        // loop over the rest of that collection, and the next collection follows.
                        // Instances with an empty tag get no row.
                        if( this.FilterByType && inst.ObjectType != (NWN2ObjectType)this.FilterType )
                        {
                            break;
                        }
                        else if( obj.Tag != string.Empty )
                        {
                            GTLTreeNode gtlInst = new GlacialComponents.Controls.GlacialTreeList.GTLTreeNode();
                            // The double-click handler reads the instance back from this Tag to
                            // get its tag.
                            gtlInst.Tag = inst;
                            args.TreeNode.Nodes.Add( gtlInst );
                            CommonUtils.CreateSubItemsForTreeItem( gtlInst, this.treeListAreas );
                            gtlInst.SubItems[ "Tag" ].Text = obj.Tag;
                            gtlInst.SubItems[ "Name" ].Text = obj.LocalizedName[ BWLanguages.CurrentLanguage ];
                            // The Resref column shows the instance's template resref, passed
                            // through ResourceEntry.SafeResRef.
                            gtlInst.SubItems[ "Resref" ].Text = ResourceEntry.SafeResRef( inst.Template ).Value;
                        }
                    }
                }

                if( !wasLoaded )    
                    area.Release();

                this.treeListAreas.Columns[ "Tag" ].SortDirection = GSortDirectionTypes.NONE;
                this.treeListAreas.Columns[ "Tag" ].Sort( this.treeListAreas.Nodes );
            }
            finally
            {
                this.treeListAreas.EndUpdate();
            }
        }
        /// <summary>
        /// Swaps the instance rows for a single placeholder, so the area stays expandable and the
        /// next expand lists its instances again.
        /// </summary>
        private void treeListAreas_BeforeCollapse( object sender, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args )
        {
            if( DaltaVex.Utils.CommonUtils.DesignMode )
                return;

            try
            {
                this.treeListAreas.BeginUpdate();

                args.TreeNode.Nodes.Clear();
                args.TreeNode.Nodes.Add( new GTLTreeNode() );//Instances
            }
            finally
            {
                this.treeListAreas.EndUpdate();
            }
        }

        /// <summary>
        /// Takes the first selected node. Area rows and placeholders carry no instance and are
        /// ignored, so only instance rows set the tag and raise TagChosen.
        /// </summary>
        private void treeListAreas_DoubleClick( object sender, System.EventArgs e )
        {
            if( DaltaVex.Utils.CommonUtils.DesignMode )
                return;

            if( treeListAreas.SelectedNodes.Count == 0 )
            {
                return;
            }

            INWN2Instance inst = ( treeListAreas.SelectedNodes[ 0 ] as GTLTreeNode ).Tag as INWN2Instance;
            if( inst == null )
            {
                return;
            }
            INWN2Object obj = inst as INWN2Object;

            // Runs after load, so it also puts the tag into the text box.
            this.OEITag = obj.Tag;

            if( this.TagChosen != null )
            {
                this.TagChosen( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Enter confirms whatever is in the text box, which TextChanged has already copied into
        /// the tag.
        /// </summary>
        private void textBoxTag_KeyDown( object sender, KeyEventArgs e )
        {
            if( DaltaVex.Utils.CommonUtils.DesignMode )
                return;
            else if( e.KeyCode == Keys.Return )
            {
                if( this.TagChosen != null )
                {
                    this.TagChosen( this, EventArgs.Empty );
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the tag in step with typing, so OEITag always returns the current text once the
        /// control has loaded.
        /// </summary>
        private void textBoxTag_TextChanged( object sender, EventArgs e )
        {
            if( DaltaVex.Utils.CommonUtils.DesignMode )
                return;
            this.m_sTag = this.textBoxTag.Text;
        }
    }
}
