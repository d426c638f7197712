/*
 * Builds a set of exportable module resources by moving entries between two list views.
 * listViewResources offers resources of the type picked in comboBoxType, and listViewExport holds
 * the chosen ones; each ListViewItem carries its INWN2Exportable in Tag. Exportables is the state
 * behind both lists. Adding moves items across directly, while removing drops them from the
 * collection and rebuilds the offered list through RefreshResources, which leaves out anything
 * already chosen. Nothing is listed until Load has run; Load fills the type combo and sets
 * m_bLoaded, so later FilterType changes refresh at once.
 */
namespace IxvaBex.NWN2.UI
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using IxvaBex.NWN2.Data;
    using IxvaBex.NWN2.Data.Campaign;
    using IxvaBex.NWN2.Data.Blueprints;
    using DaltaVex.Utils;

    public class ResourceSetBuilderControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.ListView listViewExport;
        private System.Windows.Forms.ListView listViewResources;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Button buttonAddAll;
        private System.Windows.Forms.Button buttonRemoveAll;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The objects picked for export, kept in step with listViewExport by the add and remove
        /// methods. Changes made to this collection from outside are not reflected in
        /// listViewExport.
        /// </summary>
        [Browsable(false)]
        public NWN2ExportableCollection Exportables
        {
            get
            {
                return m_cExportables;
            }
        }

        /// <summary>
        /// Created with the control and never replaced, so the reference returned by Exportables
        /// stays valid for the control's lifetime.
        /// </summary>
        private NWN2ExportableCollection m_cExportables = new NWN2ExportableCollection();

        /// <summary>
        /// Conversations is the type offered first unless FilterType is set before Load.
        /// </summary>
        private NWN2ExportFilterType m_eFilterType = NWN2ExportFilterType.Conversations;
        [Browsable(false)]
        public NWN2ExportFilterType FilterType
        {
            get
            {
                return m_eFilterType;
            }
            set
            {
                m_eFilterType = value;
                // Before Load the new type is only stored, and Load lists it. After Load the
                // offered list is rebuilt immediately, while the chosen list keeps items of every
                // type.
                if (m_bLoaded)
                    RefreshResources();
            }
        }

        public ResourceSetBuilderControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ResourceSetBuilderControl));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listViewExport = new System.Windows.Forms.ListView();
            this.listViewResources = new System.Windows.Forms.ListView();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.buttonAddAll = new System.Windows.Forms.Button();
            this.buttonRemoveAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listViewExport
            // 
            resources.ApplyResources(this.listViewExport, "listViewExport");
            this.listViewExport.HideSelection = false;
            this.listViewExport.Name = "listViewExport";
            this.listViewExport.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewExport.UseCompatibleStateImageBehavior = false;
            this.listViewExport.View = System.Windows.Forms.View.List;
            this.listViewExport.ItemActivate += new System.EventHandler(this.listViewExport_ItemActivate);
            this.listViewExport.SelectedIndexChanged += new System.EventHandler(this.listViewExport_SelectedIndexChanged);
            // 
            // listViewResources
            // 
            resources.ApplyResources(this.listViewResources, "listViewResources");
            this.listViewResources.HideSelection = false;
            this.listViewResources.Name = "listViewResources";
            this.listViewResources.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewResources.UseCompatibleStateImageBehavior = false;
            this.listViewResources.View = System.Windows.Forms.View.List;
            this.listViewResources.ItemActivate += new System.EventHandler(this.listViewResources_ItemActivate);
            this.listViewResources.SelectedIndexChanged += new System.EventHandler(this.listViewResources_SelectedIndexChanged);
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // buttonAddAll
            // 
            resources.ApplyResources(this.buttonAddAll, "buttonAddAll");
            this.buttonAddAll.Name = "buttonAddAll";
            this.buttonAddAll.Click += new System.EventHandler(this.buttonAddAll_Click);
            // 
            // buttonRemoveAll
            // 
            resources.ApplyResources(this.buttonRemoveAll, "buttonRemoveAll");
            this.buttonRemoveAll.Name = "buttonRemoveAll";
            this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
            // 
            // ResourceSetBuilderControl
            // 
            this.Controls.Add(this.buttonRemoveAll);
            this.Controls.Add(this.buttonAddAll);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listViewExport);
            this.Controls.Add(this.listViewResources);
            this.Controls.Add(this.comboBoxType);
            this.Name = "ResourceSetBuilderControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ResourceSetBuilderControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Set at the start of Load, even in design mode, and read by the FilterType setter.
        /// </summary>
        bool m_bLoaded;

        private void ResourceSetBuilderControl_Load(object sender, System.EventArgs e)
        {
            m_bLoaded = true;
            if (CommonUtils.DesignMode)
                return;

            // Fills the combo with every member of NWN2ExportFilterType by reflection. GetFields
            // returns one public static field per member plus the enum's instance value field,
            // which has a special name and is skipped. GetValue ignores its argument for static
            // fields and yields the boxed enum value, so the combo holds enum values rather than
            // strings.
            foreach (System.Reflection.FieldInfo fi in typeof(NWN2ExportFilterType).GetFields())
            {
                if (!fi.IsSpecialName)
                    comboBoxType.Items.Add(fi.GetValue(m_eFilterType));
            }

            // Fills the offered list for the starting type before the combo selection is made.
            RefreshResources();

            // Selecting the item raises SelectedIndexChanged, whose handler assigns FilterType
            // again. Because m_bLoaded is already true, the setter rebuilds the list a second
            // time.
            comboBoxType.SelectedItem = FilterType;
        }

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            AddResourceSelection(listViewResources.SelectedItems);
        }

        /// <summary>
        /// Moves items from the offered list to the chosen list and adds their tagged objects to
        /// Exportables. Items whose Tag is not an INWN2Exportable are skipped and stay where they
        /// are.
        /// </summary>
        private void AddResourceSelection(ICollection cItems)
        {
            ArrayList aryItemsToProcess = new ArrayList();

            // Items are gathered first and moved afterwards because cItems is either
            // listViewResources.Items or its SelectedItems. Removing from the list view while
            // enumerating either one would change the collection under the loop.
            foreach (ListViewItem item in cItems)
            {
                INWN2Exportable cExportable = item.Tag as INWN2Exportable;
                if (null != cExportable)
                {
                    // Exportables gains the object before its item moves, so the collection and
                    // the chosen list stay in step.
                    Exportables.Add(cExportable);
                    aryItemsToProcess.Add(item);
                }
            }

            // Only items that had an exportable tag are moved; the ascending sort on
            // listViewExport places them by text whatever order they arrive in.
            foreach (ListViewItem item in aryItemsToProcess)
            {
                // A ListViewItem can belong to only one ListView, so it must leave the offered
                // list before it is added to the chosen one. The same item object, with its Tag,
                // is reused.
                listViewResources.Items.Remove(item);
                listViewExport.Items.Add(item);
            }
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            RemoveResourceSelection(listViewExport.SelectedItems);
        }

        /// <summary>
        /// The reverse of AddResourceSelection, except that removed items are dropped instead of
        /// moved, and RefreshResources then recreates entries for them. An item of a type other
        /// than the current filter therefore vanishes from both lists until that type is chosen in
        /// the combo.
        /// </summary>
        private void RemoveResourceSelection(ICollection cItems)
        {
            ArrayList aryItemsToProcess = new ArrayList();

            foreach (ListViewItem item in cItems)
            {
                INWN2Exportable cExportable = item.Tag as INWN2Exportable;
                if (null != cExportable)
                {
                    Exportables.Remove(cExportable);
                    aryItemsToProcess.Add(item);
                }
            }

            // Done after the loop for the same reason as in AddResourceSelection, since cItems may
            // be listViewExport's own Items or its SelectedItems.
            foreach (ListViewItem item in aryItemsToProcess)
                listViewExport.Items.Remove(item);

            // Rebuilds from the module, so the offered list also picks up module changes made
            // since the last refresh.
            RefreshResources();
        }

        private void buttonAddAll_Click(object sender, System.EventArgs e)
        {
            AddResourceSelection(listViewResources.Items);
        }

        private void buttonRemoveAll_Click(object sender, System.EventArgs e)
        {
            RemoveResourceSelection(listViewExport.Items);
        }

        /// <summary>
        /// Activating an item acts like the Add button on the whole current selection.
        /// </summary>
        private void listViewResources_ItemActivate(object sender, System.EventArgs e)
        {
            buttonAdd_Click(sender, e);
        }

        /// <summary>
        /// The Add and Remove buttons are enabled only while their list has a selection; until the
        /// first selection change they keep their designed state.
        /// </summary>
        private void listViewResources_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            buttonAdd.Enabled = listViewResources.SelectedItems.Count > 0;
        }

        private void listViewExport_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            buttonRemove.Enabled = listViewExport.SelectedItems.Count > 0;
        }

        private void listViewExport_ItemActivate(object sender, System.EventArgs e)
        {
            buttonRemove_Click(sender, e);
        }

        /// <summary>
        /// SelectedItem holds a boxed NWN2ExportFilterType placed there by Load, so it unboxes
        /// directly, and assigning FilterType triggers the refresh.
        /// </summary>
        private void comboBoxType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            NWN2ExportFilterType eType = (NWN2ExportFilterType)comboBoxType.SelectedItem;
            FilterType = eType;
        }

        /// <summary>
        /// Rebuilds listViewResources for the current FilterType from the module returned by
        /// IxvaBexMainForm.App. It skips any object already in Exportables, so an object chosen for
        /// export is not offered again. BeginUpdate and EndUpdate keep the list view from redrawing
        /// after each Add, and the ascending sort orders the entries by text.
        /// </summary>
        private void RefreshResources()
        {
            listViewResources.BeginUpdate();

            // Clear current items
            listViewResources.Items.Clear();

            // Reload
            NWN2GameModule cModule = IxvaBexMainForm.App.Module;
            // Areas, conversations and scripts are enumerated through the Values of their module
            // collections and labelled by Name. Blueprint collections are enumerated directly and
            // labelled by ResourceName.Value.
            switch (FilterType)
            {
                case NWN2ExportFilterType.Areas:
                    foreach (NWN2GameArea cArea in cModule.Areas.Values)
                    {
                        if (!Exportables.Contains(cArea))
                        {
                            ListViewItem newItem = new ListViewItem(cArea.Name);
                            newItem.Tag = cArea;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.Conversations:
                    foreach (NWN2GameConversation cConversation in cModule.Conversations.Values)
                    {
                        if (!Exportables.Contains(cConversation))
                        {
                            ListViewItem newItem = new ListViewItem(cConversation.Name);
                            newItem.Tag = cConversation;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.Scripts:
                    foreach (NWN2GameScript cScript in cModule.Scripts.Values)
                    {
                        if (!Exportables.Contains(cScript))
                        {
                            ListViewItem newItem = new ListViewItem(cScript.Name);
                            newItem.Tag = cScript;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                // Each blueprint branch follows the same pattern with a different module
                // collection and blueprint type. The foreach cast throws if a collection holds an
                // object of another type.
                case NWN2ExportFilterType.CreatureBlueprints:
                    foreach (NWN2CreatureBlueprint cCreature in cModule.Creatures)
                    {
                        if (!Exportables.Contains(cCreature))
                        {
                            ListViewItem newItem = new ListViewItem(cCreature.ResourceName.Value);
                            newItem.Tag = cCreature;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.DoorBlueprints:
                    foreach (NWN2DoorBlueprint cDoor in cModule.Doors)
                    {
                        if (!Exportables.Contains(cDoor))
                        {
                            ListViewItem newItem = new ListViewItem(cDoor.ResourceName.Value);
                            newItem.Tag = cDoor;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.EncounterBlueprints:
                    foreach (NWN2EncounterBlueprint cEncounter in cModule.Encounters)
                    {
                        if (!Exportables.Contains(cEncounter))
                        {
                            ListViewItem newItem = new ListViewItem(cEncounter.ResourceName.Value);
                            newItem.Tag = cEncounter;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.ItemBlueprints:
                    foreach (NWN2ItemBlueprint cItem in cModule.Items)
                    {
                        if (!Exportables.Contains(cItem))
                        {
                            ListViewItem newItem = new ListViewItem(cItem.ResourceName.Value);
                            newItem.Tag = cItem;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.PlaceableBlueprints:
                    foreach (NWN2PlaceableBlueprint cPlaceable in cModule.Placeables)
                    {
                        if (!Exportables.Contains(cPlaceable))
                        {
                            ListViewItem newItem = new ListViewItem(cPlaceable.ResourceName.Value);
                            newItem.Tag = cPlaceable;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.SoundBlueprints:
                    foreach (NWN2SoundBlueprint cSound in cModule.Sounds)
                    {
                        if (!Exportables.Contains(cSound))
                        {
                            ListViewItem newItem = new ListViewItem(cSound.ResourceName.Value);
                            newItem.Tag = cSound;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.StaticCameraBlueprints:
                    foreach (NWN2StaticCameraBlueprint cStaticCamera in cModule.StaticCameras)
                    {
                        if (!Exportables.Contains(cStaticCamera))
                        {
                            ListViewItem newItem = new ListViewItem(cStaticCamera.ResourceName.Value);
                            newItem.Tag = cStaticCamera;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.StoreBlueprints:
                    foreach (NWN2StoreBlueprint cStore in cModule.Stores)
                    {
                        if (!Exportables.Contains(cStore))
                        {
                            ListViewItem newItem = new ListViewItem(cStore.ResourceName.Value);
                            newItem.Tag = cStore;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.TriggerBlueprints:
                    foreach (NWN2TriggerBlueprint cTrigger in cModule.Triggers)
                    {
                        if (!Exportables.Contains(cTrigger))
                        {
                            ListViewItem newItem = new ListViewItem(cTrigger.ResourceName.Value);
                            newItem.Tag = cTrigger;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.WaypointBlueprints:
                    foreach (NWN2WaypointBlueprint cWaypoint in cModule.Waypoints)
                    {
                        if (!Exportables.Contains(cWaypoint))
                        {
                            ListViewItem newItem = new ListViewItem(cWaypoint.ResourceName.Value);
                            newItem.Tag = cWaypoint;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.TreeBlueprints:
                    foreach (NWN2TreeBlueprint cTree in cModule.Trees)
                    {
                        if (!Exportables.Contains(cTree))
                        {
                            ListViewItem newItem = new ListViewItem(cTree.ResourceName.Value);
                            newItem.Tag = cTree;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.LightBlueprints:
                    foreach (NWN2LightBlueprint cLight in cModule.Lights)
                    {
                        if (!Exportables.Contains(cLight))
                        {
                            ListViewItem newItem = new ListViewItem(cLight.ResourceName.Value);
                            newItem.Tag = cLight;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.EnvironmentObjectBlueprints:
                    foreach (NWN2EnvironmentBlueprint cEnvironmentObject in cModule.EnvironmentObjects)
                    {
                        if (!Exportables.Contains(cEnvironmentObject))
                        {
                            ListViewItem newItem = new ListViewItem(cEnvironmentObject.ResourceName.Value);
                            newItem.Tag = cEnvironmentObject;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                case NWN2ExportFilterType.PlacedEffectBlueprints:
                    foreach (NWN2PlacedEffectBlueprint cPE in cModule.PlacedEffects)
                    {
                        if (!Exportables.Contains(cPE))
                        {
                            ListViewItem newItem = new ListViewItem(cPE.ResourceName.Value);
                            newItem.Tag = cPE;
                            listViewResources.Items.Add(newItem);
                        }
                    }
                    break;
                // Campaign conversations come from the active campaign rather than the module;
                // with no active campaign, the offered list stays empty.
                case NWN2ExportFilterType.CampaignConversations:
                    if (NWN2CampaignManager.Instance.ActiveCampaign != null)
                    {
                        foreach (NWN2GameConversation cConversation in NWN2CampaignManager.Instance.ActiveCampaign.Conversations.Values)
                        {
                            if (!Exportables.Contains(cConversation))
                            {
                                ListViewItem newItem = new ListViewItem(cConversation.Name);
                                newItem.Tag = cConversation;
                                listViewResources.Items.Add(newItem);
                            }
                        }
                    }
                    break;
                // Reached by any NWN2ExportFilterType value that has no case above.
                default:
                    throw (new Exception("Unknown export filter type"));
            }

            listViewResources.EndUpdate();
        }
    }
}
