/*
 * Hosts a property page for editing the spells a creature template knows, with one toolbar button
 * per spell-casting class in the creature's class list. On load it builds a sorted list of every
 * valid spell from the rules. For each selection it rebuilds the class buttons and fills a
 * per-button node collection from the template's known spells. The visible tree holds the selected
 * class's nodes, and the other classes' nodes wait in a hashtable keyed by button index. Each add,
 * remove, count or property edit rewrites the template's whole spell list from the tree plus the
 * stored collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using DaltaVex.Utils;

using GlacialComponents.Controls.GlacialTreeList;

using DaltaVex.IO.TalkTable;
using IxvaBex.NWN2.Rules;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public class NWN2CreatureSpellsPage : System.Windows.Forms.UserControl, INWN2PropertyPage
	{
		private System.Windows.Forms.Panel panelSpellTab;
		private System.Windows.Forms.NumericUpDown numericUpDownLevel;
		private System.Windows.Forms.Label labelSpellLevel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PropertyGrid propertyGridSpell;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.ListView listViewAvailableSpells;
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList treeListKnownSpells;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Valid spells from the rules, filled by the Load handler; both the available list and the
		/// known-spell rebuild iterate over it.
		/// </summary>
		private List<SpellRules> m_lSpellList = new List<SpellRules>();
		/// <summary>
		/// Class ID of the active button, used to look up each spell's level for that class when
		/// filling the available list.
		/// </summary>
		private byte				m_nCurrentClass = 0;
		/// <summary>
		/// Maps a toolbar button index to the GTLTreeNodeCollection for that class; keys are
		/// assigned in the same order buttons are added, so key i matches toolbar item i.
		/// </summary>
		private Hashtable m_lKnownSpellNodes = new Hashtable();
		private NWN2.Rules.CNWRules m_cRules;
		private System.Windows.Forms.CheckBox checkBoxFilterByLevel;
		private NWN2.Data.Templates.NWN2CreatureTemplate m_cTemplate = null;
		private System.Windows.Forms.Button buttonSetToPackage;
		private bool m_bDirty = false;
		/// <summary>
		/// Position i holds the class slot index (within the creature's class list) for toolbar
		/// button i; slot indices count non-casting classes too.
		/// </summary>
		private List<int> m_lSpellCasterClasses = new List<int>();
		/// <summary>
		/// Whether the active class memorizes spells; this decides if the count control in the
		/// known-spells tree can be edited.
		/// </summary>
		private bool m_bSpellCanBeMemorized = true;
		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.ToolBar toolBarClasses;


		public NWN2.Views.NWN2PropertyGrid OwningPropertyGrid
		{
			get { return pOwningGrid; }
			set { pOwningGrid = value; }
		}
		
		public object[] SelectedObjects
		{
			get { return m_oSelectedObjects; }
			// An empty array arriving while a template is loaded is taken as deselection, so
			// pending edits are written to the template before the reference is dropped.
			set
			{
				if (m_oSelectedObjects != null)
				{
					m_oSelectedObjects.Equals(value);
				}

				if (value != null && value.Length == 0 && m_cTemplate != null)
				{
					this.ApplyChangesToTemplate();
				}

				m_oSelectedObjects = value;
				
				// Before the Load handler runs, the rules and spell list are not ready, so the
				// refresh waits until Load calls it.
				if (m_bLoaded)
				{
					this.UpdateForSelection();
				}
			}
		}
		
		public bool NeedsSaving
		{
			get { return m_bDirty; }
			set { m_bDirty = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				return (this.m_bReadOnly);
			}
			// Setting this also enables or disables the editing buttons and every embedded count
			// control.
			set
			{
				this.m_bReadOnly = value;
				this.SetEnabledState(!this.m_bReadOnly);
			}
		}

		public bool IsTabVisible
		{
			get { return m_bIsTabVisible; }
			set { m_bIsTabVisible = value; }
		}

		private bool					m_bReadOnly = false;
		private NWN2.Views.NWN2PropertyGrid pOwningGrid;
		private object[]				m_oSelectedObjects = null;
		private bool					m_bLoaded = false;
		private bool					m_bIsTabVisible = false;

		public NWN2CreatureSpellsPage()
		{
			InitializeComponent();
			this.treeListKnownSpells.MinimumItemHeight =     22;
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

		public void PageGotFocus()
		{
		}

		public void PageLostFocus()
		{
		}

		/// <summary>
		/// Display strings may have changed, so the spell list is rebuilt from scratch by rerunning
		/// the Load handler, which also refreshes the current selection.
		/// </summary>
		public void StringRefsUpdated()
		{
			m_lSpellList.Clear();
			NWN2CreatureSpellsPage_Load(this, new EventArgs());
		}
		public void ShutdownGraphics()
		{
		}


		private void SetEnabledState(bool bEnable)
		{
			this.buttonAdd.Enabled = bEnable;
			this.buttonRemove.Enabled = bEnable;
			this.buttonSetToPackage.Enabled = bEnable;
			this.propertyGridSpell.Enabled = bEnable;

			// The embedded NumericUpDown controls live in the "ColumnMemorized" column; with no
			// such column there are no per-node controls to toggle.
			int nColumnIndex = treeListKnownSpells.Columns.GetColumnIndex("ColumnMemorized");

			if (nColumnIndex < 0)
			{
				return;
			}

			foreach (GTLTreeNode node in treeListKnownSpells.Nodes)
			{
				GTLSubItem subItem = node.SubItems[nColumnIndex];
				if (subItem != null && subItem.Control != null)
				{
					subItem.Control.Enabled = bEnable;
				}
			}
		}

		/// <summary>
		/// Returns a creature template only when exactly one object is selected; multiple or
		/// non-template selections yield null, which leaves the page empty.
		/// </summary>
		private NWN2.Data.Templates.NWN2CreatureTemplate GetSelectedTemplate()
		{
			if (m_oSelectedObjects == null || m_oSelectedObjects.Length != 1)
			{
				return null;
			}

			return m_oSelectedObjects[0] as NWN2.Data.Templates.NWN2CreatureTemplate;
		}

		/// <summary>
		/// Returns the index of the first checked class button, or -1 when none is checked.
		/// </summary>
		private int GetSelectedTab()
		{
			for (int i = 0; i < this.toolBarClasses.Items.Count; i++)
			{
				TD.SandBar.ButtonItem btnItem = this.toolBarClasses.Items[i] as TD.SandBar.ButtonItem;
				if (btnItem.Checked)
				{
					return i;
				}
			}

			return -1;
		}

		private void HandleTabActivated(object sender, EventArgs e)
		{
			//save off the nodes from the old tab
			int nSelectedTab = -1;
			NWN2.Rules.CNWClass selClass = null;
			// The previous tab must be read before the loop below rechecks the buttons, because
			// afterwards only the new one is checked.
			int iLastEnum = GetSelectedTab();
			for (int i = 0; i < this.toolBarClasses.Items.Count; i++)
			{
				TD.SandBar.ButtonItem btnItem = this.toolBarClasses.Items[i] as TD.SandBar.ButtonItem;

				btnItem.Checked = (sender == btnItem);

				//find the selected tab
				if (btnItem.Checked)
				{
					nSelectedTab = i;
					selClass = btnItem.Tag as NWN2.Rules.CNWClass;
				}
			}

			if (nSelectedTab == -1)
			{
				return;
			}

			//save off all the old nodes
			if (iLastEnum != -1)
			{
				GlacialComponents.Controls.GlacialTreeList.GTLTreeNodeCollection lNode = new GTLTreeNodeCollection(null);

				foreach (GTLTreeNode node in treeListKnownSpells.Nodes)
				{
					if (node.SubItems[0].Control != null)
					{
						// The embedded count control holds the live value, so it is copied into
						// the subitem tag before the node is stored, where it is read back later.
						node.SubItems[0].Tag = (int)((NumericUpDown)node.SubItems[0].Control).Value;
					}
					lNode.Add(node);
				}

				if (!this.m_lKnownSpellNodes.ContainsKey(iLastEnum))
				{
					this.m_lKnownSpellNodes.Add(iLastEnum, lNode);
				}
				else
				{
					this.m_lKnownSpellNodes[iLastEnum] = lNode;
				}
			}
			
			
			//load up the new nodes
			this.treeListKnownSpells.Nodes.Clear();
			if (this.m_lKnownSpellNodes.ContainsKey(nSelectedTab))
			{
				foreach (GTLTreeNode node in (GTLTreeNodeCollection)this.m_lKnownSpellNodes[nSelectedTab])
				{
					this.treeListKnownSpells.Nodes.Add(node);
				}
			}
			NWN2.Rules.CNWClass cnwClass = selClass;
			if (cnwClass != null)
			{
				if (cnwClass.GetHasMemorizedSpells() == 1)
				{
					m_bSpellCanBeMemorized = true;
				}
				else
				{
					m_bSpellCanBeMemorized = false;
				}

				// Updating the class ID before refilling makes the available list show spell
				// levels for the newly chosen class.
				m_nCurrentClass = (byte)cnwClass.GetClassID();
				FillAvailableSpellsBox();
			}
		}


		/// <summary>
		/// The new collection's key is the current count, so keys stay 0..n-1 in step with toolbar
		/// items. When no button is checked yet, the new one is checked and activated at once,
		/// making the first caster class the initial tab.
		/// </summary>
		private void AddTab(string sTitle, object oTag)
		{
			TD.SandBar.ButtonItem spellClassTabPage = new TD.SandBar.ButtonItem();
			spellClassTabPage.Text = sTitle;
			spellClassTabPage.Tag = oTag;
			spellClassTabPage.Activate += new EventHandler(HandleTabActivated);
			this.toolBarClasses.Items.Add(spellClassTabPage);

			//record this so we can populate the tabs
			m_lKnownSpellNodes.Add(m_lKnownSpellNodes.Count, new GlacialComponents.Controls.GlacialTreeList.GTLTreeNodeCollection(null));

			panelSpellTab.Visible = true;

			if (GetSelectedTab() == -1)
			{
				spellClassTabPage.Checked = true;
				HandleTabActivated(spellClassTabPage, EventArgs.Empty);
			}
		}

		private void ClearTabs()
		{
			this.toolBarClasses.Items.Clear();
			m_lKnownSpellNodes.Clear();	
			treeListKnownSpells.Nodes.Clear();
			panelSpellTab.Visible = false;
		}

		
		/// <summary>
		/// Asks whether to keep unsaved edits; the dirty flag is cleared whether the answer is yes
		/// or no.
		/// </summary>
		public void PromptToSave()
		{
			if (m_bDirty && m_cTemplate != null)
			{
				if (System.Windows.Forms.MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2CreatureSpecialAbilitiesPage_PromptToSave_MessageBox"), m_cTemplate.Name)
					, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ApplyChangesToTemplate();
				}
				m_bDirty = false;
			}
		}

		/// <summary>
		/// Rebuilds the whole page from the selected template: buttons, stored node collections and
		/// the available list. With no template it stops after clearing, leaving the tab hidden.
		/// </summary>
		private void UpdateForSelection()
		{
			m_cTemplate = GetSelectedTemplate();
			ClearTabs();
			
			m_lSpellCasterClasses.Clear();

			IsTabVisible = false;

			if (m_cTemplate == null)
			{
				return;
			}

			if (treeListKnownSpells.SelectedNodes.Count == 0)
			{
				propertyGridSpell.SelectedObjects = null;
			}

			m_nCurrentClass = 0;
			using (NWN2.Rules.NWN2_CreatureStatsCore core = m_cTemplate.GetStatsCore())
			{
				int nSpellCasterClassIndex = 0;
				using (new DaltaVex.UI.OEIWaitCursor())
				{
					// Walks the creature's class slots, capped at CNUMMULTICLASS; only caster
					// classes get a button, but every slot advances nSpellCasterClassIndex.
					for (byte n = 0; n < core.GetNumClasses() && n < (byte)NWN2.Rules.NWN2RulesLib.CNUMMULTICLASS; n++)
					{
						//get the cnwclass objects for
						byte classId = core.GetClass(n);
						NWN2.Rules.CNWClass cnwClass = m_cRules.GetClass(classId);

						//for each represented class in this creature, create a tab with a listview
						if (cnwClass.IsSpellCasterClass() == IxvaBex.NWN2.Rules.NWN2RulesLib.TRUE)
						{
							IsTabVisible = true;
							if (m_nCurrentClass == 0)
							{
								m_nCurrentClass = classId;
							}

							string sClassName = TalkTable.Instance[cnwClass.GetName()].String;
							AddTab(sClassName + " (" + core.GetClassLevel(n, 0) + ")", cnwClass);

							//remember which tabs correspond to spell casting classes
							m_lSpellCasterClasses.Add(nSpellCasterClassIndex);

							// The memorization flag is seeded only from the class in slot 0; later
							// changes come from HandleTabActivated.
							if (n == 0)
							{
								if (cnwClass.GetHasMemorizedSpells() == 1)
								{
									m_bSpellCanBeMemorized = true;
								}
								else
								{
									m_bSpellCanBeMemorized = false;
								}
							}

							// For each spell level and each valid spell the template is asked
							// whether this class slot knows it, and at what count; the cost grows
							// with levels times spell count.
							for (byte spellLevel = 0; spellLevel < NWN2RulesLib.CNWSPELL_NUM_LEVELS ; ++spellLevel)
							{
								for (int iSpell = 0; iSpell < m_lSpellList.Count; iSpell++)
								{
									//get the creatures known spells
									bool hasSpell;
									int memorizations;
									m_cTemplate.GetHasSpell(n, spellLevel, m_lSpellList[iSpell].Row,  out hasSpell, out memorizations);
									if (hasSpell)
									{
										AddKnownSpellToList(m_lSpellList[iSpell], spellLevel, nSpellCasterClassIndex, memorizations);
									}
								}
							}
						}

						//increment class index, this value represents the indexs of everything (even non spellcasting) classes
						//and is finally used to look up the offset to put the node into
						nSpellCasterClassIndex++;
					}
				}
			}

			// Filled once at the end, using whichever class ID was set while the buttons were
			// being added.
			FillAvailableSpellsBox();
		}

		/// <summary>
		/// Lists spells whose level for the current class equals the level box. With the level
		/// filter off, spells at other levels are added too, coloured red. Each item's tag is a
		/// KnownSpell holding row, level and name.
		/// </summary>
		private void FillAvailableSpellsBox()
		{
			using (new DaltaVex.UI.OEIWaitCursor())
			{
				try
				{
					listViewAvailableSpells.BeginUpdate();
					listViewAvailableSpells.Clear();

					// The return inside the try still reaches EndUpdate in the finally block.
					if (m_lSpellList.Count == 0)
					{
						return;
					}

					foreach (SpellRules sr in m_lSpellList)
					{
						if (sr.Spell.GetSpellLevel(m_nCurrentClass) == numericUpDownLevel.Value)
						{
							ListViewItem item = new ListViewItem();
							KnownSpell spellStruct = new KnownSpell();
							spellStruct.SpellID = sr.Row;
							spellStruct.Spell = new DaltaVex.IO.TwoDA.TwoDAReference("spells", "Name", true, spellStruct.SpellID);
							spellStruct.SpellName = spellStruct.Spell.ToString();
							spellStruct.SpellLevel = sr.Spell.GetSpellLevel(m_nCurrentClass);
							item.Tag = spellStruct;

							item.Text = StripTags(spellStruct.Spell.ToString());
							listViewAvailableSpells.Items.Add(item);
						}
						else
						{
							if (checkBoxFilterByLevel.Checked == false)
							{
								ListViewItem item = new ListViewItem();
								item.ForeColor = System.Drawing.Color.Red;
								KnownSpell spellStruct = new KnownSpell();
								spellStruct.SpellID = sr.Row;
								spellStruct.Spell = new DaltaVex.IO.TwoDA.TwoDAReference("spells", "Name", true, spellStruct.SpellID);
								spellStruct.SpellLevel = sr.Spell.GetSpellLevel(m_nCurrentClass);
								spellStruct.SpellName = spellStruct.Spell.ToString();
								item.Text = StripTags(spellStruct.Spell.ToString());
								item.Tag = spellStruct;
								listViewAvailableSpells.Items.Add(item);
							}
						}
					}
				}
				finally
				{
					listViewAvailableSpells.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Builds one tree node per spell-info entry the template holds for this spell row, so a
		/// spell known with different metamagic or options shows as several nodes.
		/// </summary>
		private void AddKnownSpellToList(SpellRules spell, int iSpellLevel, int iClassIndex, int memorizations)
		{
			//filter to the castable amount for this class
			if (m_lSpellCasterClasses.IndexOf(iClassIndex) >= m_lKnownSpellNodes.Count)
			{
				return;
			}

			//get the creatures spell object
			System.Collections.Generic.List<NWN2.Data.Templates.NWN2SpellInfo> creatureSpells = m_cTemplate.GetSpells(spell.Row);
			
			//add all the spells to the list
			foreach (NWN2.Data.Templates.NWN2SpellInfo creatureSpell in creatureSpells)
			{
				GTLTreeNode node = new GTLTreeNode();
				GTLSubItem qtyItem = new GTLSubItem();
                GTLSubItem nameItem = new GTLSubItem();
				
				//create the spell structure to hold on to 
				KnownSpell spellStruct = new KnownSpell();
				spellStruct.SpellID = spell.Row;
				spellStruct.SpellLevel = iSpellLevel;
				spellStruct.Spell = new DaltaVex.IO.TwoDA.TwoDAReference("spells", "name", true, spellStruct.SpellID);
				spellStruct.SpellName = StripTags( spellStruct.Spell.ToString() );

				//only set these if the spell is real
				if (creatureSpell != null)
				{
					spellStruct.Metamagic = creatureSpell.Metamagic;
					spellStruct.Readied = creatureSpell.Readied;
					spellStruct.Spontaneous = creatureSpell.Spontaneous;
					spellStruct.Unlimited = creatureSpell.Unlimited;
				}

				//create the node and add it to the list
				nameItem.Text = this.GetFullSpellName(spellStruct);
				// Subitem 1's tag carries the class slot index and subitem 0's tag the
				// memorization count; ApplyChangesToTemplate reads both back when writing the
				// template.
				nameItem.Tag = iClassIndex;

				qtyItem.Tag = (int)memorizations;

				node.Tag = spellStruct;
				nameItem.Text = this.GetFullSpellName(spellStruct);

				node.SubItems.Add(qtyItem);
				node.SubItems.Add(nameItem);
				((GTLTreeNodeCollection)this.m_lKnownSpellNodes[m_lSpellCasterClasses.IndexOf(iClassIndex)]).Add(node);

				// A node for the visible tab goes into both the stored collection and the tree, so
				// the two share the same object.
				if (m_lSpellCasterClasses.IndexOf(iClassIndex) == GetSelectedTab())
				{
					treeListKnownSpells.Nodes.Add(node);
				}
			}
		}

		/// <summary>
		/// Matches against the full display text (level prefix, metamagic and options), not the
		/// bare spell name.
		/// </summary>
		private bool IsKnownSpell(string sSpellName)
		{
			for (int i = 0; i < treeListKnownSpells.Nodes.Count; i++)
			{
				if (treeListKnownSpells.Nodes[i].SubItems[1].Text == sSpellName)
				{
					return true;
				}
			}

			return false;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2CreatureSpellsPage));
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumnAvailability = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumnName = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.panelSpellTab = new System.Windows.Forms.Panel();
			this.buttonSetToPackage = new System.Windows.Forms.Button();
			this.labelSpellLevel = new System.Windows.Forms.Label();
			this.checkBoxFilterByLevel = new System.Windows.Forms.CheckBox();
			this.treeListKnownSpells = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.numericUpDownLevel = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.propertyGridSpell = new System.Windows.Forms.PropertyGrid();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.listViewAvailableSpells = new System.Windows.Forms.ListView();
			this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.toolBarClasses = new TD.SandBar.ToolBar();
			this.panelSpellTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevel)).BeginInit();
			this.topSandBarDock.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSpellTab
			// 
			this.panelSpellTab.Controls.Add(this.buttonSetToPackage);
			this.panelSpellTab.Controls.Add(this.labelSpellLevel);
			this.panelSpellTab.Controls.Add(this.checkBoxFilterByLevel);
			this.panelSpellTab.Controls.Add(this.treeListKnownSpells);
			this.panelSpellTab.Controls.Add(this.numericUpDownLevel);
			this.panelSpellTab.Controls.Add(this.label2);
			this.panelSpellTab.Controls.Add(this.label1);
			this.panelSpellTab.Controls.Add(this.propertyGridSpell);
			this.panelSpellTab.Controls.Add(this.buttonRemove);
			this.panelSpellTab.Controls.Add(this.buttonAdd);
			this.panelSpellTab.Controls.Add(this.listViewAvailableSpells);
			resources.ApplyResources(this.panelSpellTab, "panelSpellTab");
			this.panelSpellTab.Name = "panelSpellTab";
			this.panelSpellTab.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// buttonSetToPackage
			// 
			resources.ApplyResources(this.buttonSetToPackage, "buttonSetToPackage");
			this.buttonSetToPackage.Name = "buttonSetToPackage";
			this.buttonSetToPackage.UseVisualStyleBackColor = true;
			this.buttonSetToPackage.Click += new System.EventHandler(this.buttonSetToPackage_Click);
			// 
			// labelSpellLevel
			// 
			resources.ApplyResources(this.labelSpellLevel, "labelSpellLevel");
			this.labelSpellLevel.Name = "labelSpellLevel";
			this.labelSpellLevel.Click += new System.EventHandler(this.label3_Click);
			// 
			// checkBoxFilterByLevel
			// 
			resources.ApplyResources(this.checkBoxFilterByLevel, "checkBoxFilterByLevel");
			this.checkBoxFilterByLevel.Checked = true;
			this.checkBoxFilterByLevel.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFilterByLevel.Name = "checkBoxFilterByLevel";
			this.checkBoxFilterByLevel.UseVisualStyleBackColor = true;
			this.checkBoxFilterByLevel.CheckedChanged += new System.EventHandler(this.checkBoxFilterByLevel_CheckedChanged);
			// 
			// treeListKnownSpells
			// 
			this.treeListKnownSpells.AllowColumnReorder = true;
			this.treeListKnownSpells.AllowDrop = true;
			resources.ApplyResources(this.treeListKnownSpells, "treeListKnownSpells");
			this.treeListKnownSpells.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			gtlColumnAvailability.BackColor = System.Drawing.Color.White;
			gtlColumnAvailability.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.NumericUpDown;
			gtlColumnAvailability.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.OnSelected;
			gtlColumnAvailability.ForeColor = System.Drawing.Color.Black;
			gtlColumnAvailability.ImageIndex = -1;
			gtlColumnAvailability.Name = "ColumnMemorized";
			resources.ApplyResources(gtlColumnAvailability, "gtlColumn1");
			gtlColumnAvailability.Width = 70;
			gtlColumnName.BackColor = System.Drawing.Color.White;
			gtlColumnName.ForeColor = System.Drawing.Color.Black;
			gtlColumnName.ImageIndex = -1;
			gtlColumnName.Name = "ColumnName";
			resources.ApplyResources(gtlColumnName, "gtlColumn2");
			gtlColumnName.Width = 190;
			this.treeListKnownSpells.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumnAvailability,
            gtlColumnName});
			this.treeListKnownSpells.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.treeListKnownSpells.Indent = 0;
			this.treeListKnownSpells.MultiSelect = true;
			this.treeListKnownSpells.Name = "treeListKnownSpells";
			this.treeListKnownSpells.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.treeListKnownSpells.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListKnownSpells.ShowPlusMinus = false;
			this.treeListKnownSpells.ShowRootLines = false;
			this.treeListKnownSpells.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListKnownSpells.Click += new System.EventHandler(this.treeListResults_Click);
			this.treeListKnownSpells.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeListKnownSpells_KeyDown);
			this.treeListKnownSpells.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeListKnownSpells_SelectedIndexChanged);
			this.treeListKnownSpells.EmbeddedControlHide += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.treeListKnownSpells_EmbeddedControlHide);
			this.treeListKnownSpells.EmbeddedControlShow += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.treeListKnownSpells_EmbeddedControlShow);
			// 
			// numericUpDownLevel
			// 
			this.numericUpDownLevel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.numericUpDownLevel, "numericUpDownLevel");
			this.numericUpDownLevel.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
			this.numericUpDownLevel.Name = "numericUpDownLevel";
			this.numericUpDownLevel.ReadOnly = true;
			this.numericUpDownLevel.ValueChanged += new System.EventHandler(this.numericUpDownLevel_ValueChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// propertyGridSpell
			// 
			resources.ApplyResources(this.propertyGridSpell, "propertyGridSpell");
			this.propertyGridSpell.Name = "propertyGridSpell";
			this.propertyGridSpell.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridSpell_PropertyValueChanged);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.button1_Click);
			// 
			// listViewAvailableSpells
			// 
			resources.ApplyResources(this.listViewAvailableSpells, "listViewAvailableSpells");
			this.listViewAvailableSpells.Name = "listViewAvailableSpells";
			this.listViewAvailableSpells.UseCompatibleStateImageBehavior = false;
			this.listViewAvailableSpells.View = System.Windows.Forms.View.List;
			this.listViewAvailableSpells.ItemActivate += new System.EventHandler(this.listViewAvailableSpells_ItemActivate);
			this.listViewAvailableSpells.SelectedIndexChanged += new System.EventHandler(this.listViewAvailableSpells_SelectedIndexChanged);
			// 
			// sandBarManager1
			// 
			this.sandBarManager1.OwnerForm = null;
			// 
			// leftSandBarDock
			// 
			resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
			this.leftSandBarDock.Guid = new System.Guid("c26cea5e-8e3f-4295-857b-1967d639f34c");
			this.leftSandBarDock.Manager = this.sandBarManager1;
			this.leftSandBarDock.Name = "leftSandBarDock";
			// 
			// rightSandBarDock
			// 
			resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
			this.rightSandBarDock.Guid = new System.Guid("f18d861a-55cb-446b-be48-29ae15d23ee4");
			this.rightSandBarDock.Manager = this.sandBarManager1;
			this.rightSandBarDock.Name = "rightSandBarDock";
			// 
			// bottomSandBarDock
			// 
			resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
			this.bottomSandBarDock.Guid = new System.Guid("6f0c902f-668e-4427-8eaf-3749cb4feafb");
			this.bottomSandBarDock.Manager = this.sandBarManager1;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Controls.Add(this.toolBarClasses);
			resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
			this.topSandBarDock.Guid = new System.Guid("14714c9c-adc1-46b4-b564-f1824a4e9cee");
			this.topSandBarDock.Manager = this.sandBarManager1;
			this.topSandBarDock.Name = "topSandBarDock";
			// 
			// toolBarClasses
			// 
			this.toolBarClasses.Closable = false;
			this.toolBarClasses.DockLine = 1;
			this.toolBarClasses.Guid = new System.Guid("395b7bff-69e8-432e-b3ed-ad2d8684fd8e");
			resources.ApplyResources(this.toolBarClasses, "toolBarClasses");
			this.toolBarClasses.Movable = false;
			this.toolBarClasses.Name = "toolBarClasses";
			this.toolBarClasses.Resizable = false;
			this.toolBarClasses.Stretch = true;
			this.toolBarClasses.Tearable = false;
			// 
			// NWN2CreatureSpellsPage
			// 
			this.Controls.Add(this.panelSpellTab);
			this.Controls.Add(this.leftSandBarDock);
			this.Controls.Add(this.rightSandBarDock);
			this.Controls.Add(this.bottomSandBarDock);
			this.Controls.Add(this.topSandBarDock);
			this.Name = "NWN2CreatureSpellsPage";
			resources.ApplyResources(this, "$this");
			this.VisibleChanged += new System.EventHandler(this.NWN2CreatureSpellsPage_VisibleChanged);
			this.Load += new System.EventHandler(this.NWN2CreatureSpellsPage_Load);
			this.panelSpellTab.ResumeLayout(false);
			this.panelSpellTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevel)).EndInit();
			this.topSandBarDock.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Re-reads the template each time the page becomes visible after loading, so edits made
		/// elsewhere show up.
		/// </summary>
		private void NWN2CreatureSpellsPage_VisibleChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode
				&& m_bLoaded
				&& this.Visible)
			{
				UpdateForSelection();
			}
		}

		private void NWN2CreatureSpellsPage_Load(object sender, System.EventArgs e)
		{
			if (DaltaVex.Utils.CommonUtils.DesignMode)
				return;

			m_bLoaded = true;

			//bug requiring this workaround!
			treeListKnownSpells.Columns["ColumnMemorized"].EmbeddedControlTemplateType = typeof(System.Windows.Forms.NumericUpDown);

			// The rules object must be set before UpdateForSelection, which looks up classes
			// through it.
			m_cRules = NWN2.Rules.NWN2RulesMgr.GetRules();

			//build list of legal spells for each class, add to list collection
			try
			{
				for (UInt32 n = 0; n < m_cRules.GetNumSpells(); n++)
				{
					NWN2.Rules.CNWSpell cnwSpell = m_cRules.GetSpell(n);
					if (cnwSpell != null && cnwSpell.IsValid() == 1)
					{
						SpellRules s = new SpellRules();
						s.Row = (int)n;
						s.Spell = cnwSpell;

						m_lSpellList.Add(s);
					}
				}

				// Ordering is decided by CompareSR; any exception while reading spells is
				// swallowed, leaving whatever was gathered so far.
				m_lSpellList.Sort(new CompareSR());
			}
			catch (Exception)
			{

			}

			UpdateForSelection();
		}
	
		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// Adds each selected available spell to the visible tree under the active class, with a
		/// count of 0, then rewrites the template whether or not anything was selected.
		/// </summary>
		private void AddSelectedSpellsToKnownList()
		{
			if (listViewAvailableSpells.SelectedItems.Count > 0)
			{
				foreach (ListViewItem item in listViewAvailableSpells.SelectedItems)
				{
					GTLTreeNode newNode = new GTLTreeNode();
					GTLSubItem qtyItem = new GTLSubItem();
                    GTLSubItem nameItem = new GTLSubItem();

					nameItem.Text = this.GetFullSpellName((KnownSpell)item.Tag);
					// Stores the class slot index mapped from the active button, matching what
					// AddKnownSpellToList puts in this tag.
					nameItem.Tag = (int)m_lSpellCasterClasses[GetSelectedTab()];
					// association of node tags is unreliable without a clone
					newNode.Tag = CommonUtils.SerializationClone(item.Tag);

					qtyItem.Tag = (int)0;
	
					newNode.SubItems.Add(qtyItem);
					newNode.SubItems.Add(nameItem);
					treeListKnownSpells.Nodes.Add(newNode);
				}
				m_bDirty = true;
			}
			this.ApplyChangesToTemplate();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			AddSelectedSpellsToKnownList();	
		}

		/// <summary>
		/// Builds the display name as "[level] name", then any metamagic suffix, then options in
		/// parentheses. Example: level 3 "Fireball", Empower, Readied and Unlimited gives " [3]
		/// Fireball (Empowered)(Readied/Unlimited)", with a leading space only when options exist.
		/// </summary>
		private string GetFullSpellName(KnownSpell spellStruct)
		{
			string sSpellName = "[" + spellStruct.SpellLevel + "] " + spellStruct.SpellName;

			string sOptions = "";
			string sMetamagic = "";
			if (spellStruct.Readied)
			{
				sOptions = "Readied";
			}
			if (spellStruct.Spontaneous)
			{
				sOptions = (sOptions != "") ? sOptions + "/Spontaneous" : "Spontaneous";
			}
			if (spellStruct.Unlimited)
			{
				sOptions = (sOptions != "") ? sOptions + "/Unlimited" : "Unlimited";
			}
			switch (spellStruct.Metamagic)
			{
				case NWN2.Data.Templates.NWN2MetamagicType.Empower:  sMetamagic = " (Empowered)";break;
				case NWN2.Data.Templates.NWN2MetamagicType.Extend:   sMetamagic = " (Extended)";break;
				case NWN2.Data.Templates.NWN2MetamagicType.Maximize: sMetamagic = " (Maximized)";break;
				case NWN2.Data.Templates.NWN2MetamagicType.Quicken:  sMetamagic = " (Quickened)";break;
				case NWN2.Data.Templates.NWN2MetamagicType.Silent:   sMetamagic = " (Silent)";break;
				case NWN2.Data.Templates.NWN2MetamagicType.Still:    sMetamagic = " (Still)";break;
				default: sMetamagic = "";break;
			}

			if (sOptions != "")
			{
				return " " + sSpellName + sMetamagic + "(" + sOptions + ")";
			}
			else
			{
				return sSpellName + sMetamagic;
			}
		}

		/// <summary>
		/// Removes the selected nodes from the visible tree only, then rewrites the template from
		/// the tree and the other tabs' collections.
		/// </summary>
		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			//make sure someone is selected
			if (treeListKnownSpells.SelectedNodes.Count == 0)
			{
				return;
			}
			m_bDirty = true;
			foreach (GTLTreeNode node in treeListKnownSpells.SelectedNodes)
			{
				treeListKnownSpells.Nodes.Remove(node);
			}
			this.ApplyChangesToTemplate();
		}

		private void treeListResults_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Seeds the embedded count control from subitem 0's tag. It is editable only for
		/// memorizing classes when not read-only. Each value change then rewrites the template.
		/// </summary>
		private void treeListKnownSpells_EmbeddedControlShow(object source, GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventArgs args)
		{
			NumericUpDown nud = args.Control as NumericUpDown;
			nud.Increment = 1.0m;
			nud.Value = (int)args.TreeNode.SubItems[0].Tag;
			nud.Enabled = m_bSpellCanBeMemorized && !m_bReadOnly;

			nud.ValueChanged += new EventHandler(nud_ValueChanged);

			args.TransferHandled = true;
		}

		/// <summary>
		/// Saves the control's final value into the tag and unhooks the handler so a reused control
		/// does not fire for the wrong node.
		/// </summary>
		private void treeListKnownSpells_EmbeddedControlHide(object source, GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventArgs args)
		{
			NumericUpDown nud = args.Control as NumericUpDown;
			args.TreeNode.SubItems[0].Tag = (int)nud.Value;
			nud.ValueChanged -= new System.EventHandler(this.nud_ValueChanged);
		}

		private void nud_ValueChanged(object sender, EventArgs e)
		{
			this.ApplyChangesToTemplate();
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void numericUpDownLevel_ValueChanged(object sender, System.EventArgs e)
		{
			FillAvailableSpellsBox();
		}

		/// <summary>
		/// Turning the filter off also disables the level box, since every spell is then listed
		/// regardless of level.
		/// </summary>
		private void checkBoxFilterByLevel_CheckedChanged(object sender, System.EventArgs e)
		{
			labelSpellLevel.Enabled = checkBoxFilterByLevel.Checked;
			numericUpDownLevel.Enabled = checkBoxFilterByLevel.Checked;

			FillAvailableSpellsBox();
		}

		/// <summary>
		/// Collects the tags of all selected nodes so the property grid can edit several known
		/// spells together.
		/// </summary>
		private void treeListKnownSpells_SelectedIndexChanged(object source, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs e)
		{
			this.propertyGridSpell.SelectedObject = null;
			if (treeListKnownSpells.SelectedNodes.Count == 0)
			{
				return;
			}

			object[] objArray = new object[treeListKnownSpells.SelectedNodes.Count];
			int i = 0;
			foreach (GTLTreeNode node in treeListKnownSpells.SelectedNodes)
			{
				objArray[i] = node.Tag; i++;
			}

			this.propertyGridSpell.SelectedObjects = objArray;
		}

		/// <summary>
		/// After confirmation, drops all stored collections and rebuilds them from the template,
		/// discarding edits not yet written.
		/// </summary>
		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2CreatureSpecialAbilitiesPage_ButtonReset_Click_MessageBox")
				, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				this.m_lKnownSpellNodes.Clear();
				treeListKnownSpells.Nodes.Clear();
				UpdateForSelection();
			}
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			ApplyChangesToTemplate();
		}

		/// <summary>
		/// Needs a loaded template. It clears all spells on the template, then re-adds nodes from
		/// the visible tree, then from every stored collection except the selected tab's, which the
		/// tree already covers. Counts come from subitem 0 and class slots from subitem 1.
		/// </summary>
		private void ApplyChangesToTemplate()
		{
			this.m_bDirty = false;

			m_cTemplate.ClearSpells();

			//spells for current class tab
			foreach (GTLTreeNode node in treeListKnownSpells.Nodes)
			{
				// An open count control may hold a newer value than its tag, so the tag is synced
				// before being written.
				if (node.SubItems[0].Control != null)
				{
					node.SubItems[0].Tag = (int)((NumericUpDown)node.SubItems[0].Control).Value;
				}
				m_cTemplate.AddSpell((int)node.SubItems[1].Tag, ((KnownSpell)node.Tag).SpellLevel, (NWN2.Data.Templates.NWN2SpellInfo)node.Tag, (int)node.SubItems[0].Tag);
			}

			for (int i = 0; i < m_lKnownSpellNodes.Count; i++)
			{
				if (i != GetSelectedTab())
				{
					foreach (GTLTreeNode node in (GTLTreeNodeCollection)this.m_lKnownSpellNodes[i])
					{
						m_cTemplate.AddSpell((int)node.SubItems[1].Tag, ((KnownSpell)node.Tag).SpellLevel, (NWN2.Data.Templates.NWN2SpellInfo)node.Tag, (int)node.SubItems[0].Tag);
					}
				}
			}
		}

		/// <summary>
		/// The grid edits the node tags directly, so only the display names need refreshing before
		/// the template is rewritten.
		/// </summary>
		private void propertyGridSpell_PropertyValueChanged(object s,  System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (treeListKnownSpells.SelectedNodes.Count == 0)
			{
				return;
			}

			foreach (GTLTreeNode node in treeListKnownSpells.SelectedNodes)
			{
				//refresh the displayed spell name
				node.SubItems[1].Text = this.GetFullSpellName((KnownSpell)node.Tag);
			}

			this.ApplyChangesToTemplate();
		}

		/// <summary>
		/// Activating an item (for example by double-click) adds the selection, unless the page is
		/// read-only.
		/// </summary>
		private void listViewAvailableSpells_ItemActivate(object sender, System.EventArgs e)
		{
			if (m_bReadOnly)
			{
				return;
			}
			AddSelectedSpellsToKnownList();
		}

		/// <summary>
		/// Resets the active class's spells from its package, asking first only if there are
		/// unsaved edits, then rebuilds the page from the template.
		/// </summary>
		private void buttonSetToPackage_Click(object sender, System.EventArgs e)
		{
			if (m_bDirty)
			{
				if (System.Windows.Forms.MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2CreatureSpecialAbilitiesPage_ButtonReset_Click_MessageBox")
					, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					treeListKnownSpells.Nodes.Clear();
					m_cTemplate.ResetSpellsFromPackage((byte)m_lSpellCasterClasses[GetSelectedTab()]);
					UpdateForSelection();
				}
			}
			else
			{
				treeListKnownSpells.Nodes.Clear();
				m_cTemplate.ResetSpellsFromPackage((byte)m_lSpellCasterClasses[GetSelectedTab()]);
				UpdateForSelection();
			}
		}
		
		/// <summary>
		/// Delete works like the Remove button but checks read-only itself, since the key is not
		/// covered by the disabled buttons.
		/// </summary>
		private void treeListKnownSpells_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Delete || treeListKnownSpells.SelectedNodes.Count == 0 || m_bReadOnly)
			{
			return;
			}
			m_bDirty = true;
			foreach (GTLTreeNode node in treeListKnownSpells.SelectedNodes)
			{
			treeListKnownSpells.Nodes.Remove(node);
			}
			ApplyChangesToTemplate();
		}

		/// <summary>
		/// Strips every "&lt;...&gt;" span from the text. Example: "a&lt;b&gt;c" gives "ac". If a
		/// "&gt;" comes before the next "&lt;", the exception is logged and the input is returned
		/// unchanged.
		/// </summary>
		public static string StripTags(string sText)
		{
			try
			{
				string newText = sText;
				while (newText.Contains("<") && newText.Contains(">"))
				{
					int startIndex = newText.IndexOf("<");
					if (newText.IndexOf(">") < startIndex)
					{
						throw new ArgumentOutOfRangeException("sText");
					}
					// The removal length is the closing index minus the opening index plus one, so
					// both brackets go; for "a<b>c" that is 3 - 1 + 1 = 3 characters.
					newText = newText.Remove(startIndex, newText.IndexOf(">") - (startIndex - 1));
				}
				return newText;
			}
			catch (Exception ex)
			{
				DaltaVex.IO.TORMERENExceptionLogger.LogException(ex);
				return sText;
			}
		}

		/// <summary>
		/// Clearing the grid keeps it from showing a known spell while the user is picking from the
		/// available list.
		/// </summary>
		private void listViewAvailableSpells_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.propertyGridSpell.SelectedObject = null;
		}
	}
}
