/*
 * Provides a property-page control that edits the armor appearance of one selected creature
 * template or one wearable item template, and shows the result on a 3D model. Assigning
 * SelectedObjects sets ArmorSet and Creature inside a Begin/EndArmorUpdate batch. The end of that
 * batch calls SetupCreatureAndAccessories to fill the accessory rows, tint buttons and
 * type/variation combo boxes, then CreateCreatureModel to draw a stripped working creature wearing
 * the armor in the electron panel's scene. That working creature is kept in m_cDummyInstance;
 * later edits from combo boxes, checkboxes, tint buttons and accessory rows write into ArmorSet
 * and then refresh it through UpdateAppearanceForArmorSet. A rebuild requested while the control
 * is hidden only sets m_bUpdateQueuedForWhenVisible, which VisibleChanged consumes, and edit
 * handlers detach the static AppearanceChanged listener while they run so events caused by their
 * own writes do not rebuild this tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;
using DaltaVex.Utils;
using DaltaVex.IO.TwoDA;
using DaltaVex.NetDisplay;

using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public partial class NWN2ArmorSetAppearanceTab : UserControl, INWN2PropertyPage, IDisposable
	{
		/// <summary>
		/// Stays true until TryFirstPaint manages to obtain a render window; while it is true,
		/// every paint and every rebuild retries the window setup.
		/// </summary>
		private bool m_bFirstPaint = true;

		private NWN2PropertyGrid pOwningGrid;
		public NWN2PropertyGrid OwningPropertyGrid
		{
			get { return pOwningGrid; }
			set { pOwningGrid = value; }
		}

		/// <summary>
		/// SelectedObjects sets this to true only for a single creature template or a single item
		/// of one of the six wearable base types; this class never reads it itself.
		/// </summary>
		private bool m_bIsTabVisible;
		public bool IsTabVisible
		{
			get { return m_bIsTabVisible; }
			set { m_bIsTabVisible = value; }
		}

		/// <summary>
		/// Always reports false and ignores writes; the edit handlers write straight into the
		/// selected object's armor data instead of holding changes for a save.
		/// </summary>
		public bool NeedsSaving
		{
			set { }
			get { return false; }
		}

		/// <summary>
		/// Supplies the body and helm model names and, when it is a creature instance or blueprint,
		/// the body drawn in the preview. SetupCreatureAndAccessories replaces a null value with a
		/// placeholder through the field, bypassing this setter.
		/// </summary>
		private NWN2CreatureTemplate m_cCreature = null;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NWN2CreatureTemplate Creature
		{
			set
			{
				if (DaltaVex.Utils.CommonUtils.DesignMode)
					return;

				m_cCreature = value;

				// Inside a SelectedObjects batch or before Load the value is only stored; the
				// batch end rebuilds once instead of once per property.
				if (m_bLoaded && !m_bInUpdate)
				{
					if (Visible)
					{
						SetupCreatureAndAccessories();
						CreateCreatureModel();
					}
					else
					{
						m_bUpdateQueuedForWhenVisible = true;
					}
				}
			}
			get { return m_cCreature; }
		}

		/// <summary>
		/// Working creature drawn in the preview, produced by CreateCreatureModel (null when
		/// Creature is neither a creature instance nor a blueprint) and changed by the edit
		/// handlers.
		/// </summary>
		NWN2CreatureInstance m_cDummyInstance = null;
		private object[] m_oSelectedObjects = null;

		/// <summary>
		/// Armor data being edited: for a creature it is the creature itself, for an item it is the
		/// item template. All combo box, checkbox and accessory edits are written into it.
		/// </summary>
		private INWN2ArmorAccessorySet m_cArmorSet = null;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public INWN2ArmorAccessorySet ArmorSet
		{
			set
			{
				if (DaltaVex.Utils.CommonUtils.DesignMode)
					return;

				m_cArmorSet = value;

				if (m_bLoaded && !m_bInUpdate)
				{
					if (Visible)
					{
						SetupCreatureAndAccessories();
						CreateCreatureModel();
					}
					else
					{
						m_bUpdateQueuedForWhenVisible = true;
					}
				}
			}
			get { return m_cArmorSet; }
		}

		/// <summary>
		/// Only a one-element selection can be edited. The whole assignment runs between
		/// BeginArmorUpdate and EndArmorUpdate, so the Creature and ArmorSet setters skip their own
		/// rebuilds and the finally block does a single rebuild, or queues it when hidden.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] SelectedObjects
		{
			get { return m_oSelectedObjects; }
			set
			{
				try
				{
					BeginArmorUpdate();

					// Returning here in the designer still runs EndArmorUpdate through the finally
					// block.
					if (DaltaVex.Utils.CommonUtils.DesignMode)
						return;

					m_oSelectedObjects = value;

					if (m_oSelectedObjects != null && m_oSelectedObjects.Length == 1)
					{
						IsTabVisible = true;

						if (m_oSelectedObjects[0] is NWN2CreatureTemplate)
						{
							// A creature template carries its own armor, so the same object serves
							// as both Creature and ArmorSet.
							Creature = m_oSelectedObjects[0] as NWN2CreatureTemplate;
							ArmorSet = m_oSelectedObjects[0] as INWN2ArmorAccessorySet;
						}
						else if (m_oSelectedObjects[0] is NWN2ItemTemplate)
						{
							// Only the six wearable base types are accepted; the item becomes the
							// ArmorSet and the preview uses the placeholder body created in
							// SetupCreatureAndAccessories.
							IxvaBex.NWN2.Rules.CNWItem.BaseItemType eItemType = (m_oSelectedObjects[0] as NWN2ItemTemplate).GetBaseItemType();

							if (eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_ARMOR ||
								eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_BELT ||
								eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_BOOTS ||
								eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_CLOAK ||
								eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_GLOVES ||
								eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_HELMET)
							{
								ArmorSet = m_oSelectedObjects[0] as INWN2ArmorAccessorySet;
								Creature = null;
							}
							else
							{
								ArmorSet = null;
								Creature = null;
								IsTabVisible = false;
							}
						}
						else
						{
							IsTabVisible = false;
							ArmorSet = null;
							Creature = null;
						}
					}
					else
					{
						// With zero or several objects selected ArmorSet is cleared, so the
						// rebuild disables both editing areas; Creature keeps its previous value.
						IsTabVisible = false;
						ArmorSet = null;
					}
				}
				finally
				{
					EndArmorUpdate();
				}
			}
		}

		/// <summary>
		/// Set by the Load event; before that, the property setters, HandleAppearanceChange and
		/// VisibleChanged do not rebuild.
		/// </summary>
		private bool m_bLoaded = false;
		/// <summary>
		/// True while combo box items are being refilled, so the SelectedIndexChanged handlers
		/// ignore selections made by code and do not write them back to the armor piece.
		/// </summary>
		private bool m_bInSetupArmorTypeAndVariationComboBoxes = false;

		/// <summary>
		/// Setting it switches every editing control through SetEnabledState.
		/// SetupAllArmorTypeAndVariationComboBoxes applies it again after its own Enabled
		/// assignments, which would otherwise re-enable controls.
		/// </summary>
		private bool m_bReadOnly = false;
		[Browsable(false)]
		public bool ReadOnly
		{
			set
			{
				m_bReadOnly = value;
				SetEnabledState(!m_bReadOnly);
			}
			get
			{
				return m_bReadOnly;
			}
		}

		/// <summary>
		/// The accessory rows start hidden and are revealed by ShowRowsOnce the first time the
		/// control becomes visible.
		/// </summary>
		public NWN2ArmorSetAppearanceTab()
		{
			InitializeComponent();

			panelRight.Visible = false;
		}

		bool m_bRowsShown = false;
		/// <summary>
		/// Runs its body at most once, and only while Visible. It also queues a rebuild, so the
		/// VisibleChanged handler that called it fills the newly shown rows straight away.
		/// </summary>
		private void ShowRowsOnce()
		{
			if (m_bRowsShown || !Visible)
				return;

			m_bRowsShown = true;
			panelRight.Visible = true;
			m_bUpdateQueuedForWhenVisible = true;
		}

		/// <summary>
		/// Marks the control as loaded, after which property setters may rebuild, and starts
		/// listening for appearance changes made elsewhere.
		/// </summary>
		private void NWN2ArmorSetAppearanceTab_Load(object sender, EventArgs e)
		{
			m_bLoaded = true;

			AddExternalAppearanceChangeHandler();
		}

		/// <summary>
		/// Subscribes only when the static event has no handlers at all, so the repeated Remove/Add
		/// pairs in the edit handlers never stack duplicate subscriptions of this tab. If another
		/// handler is already attached, this tab is not added.
		/// </summary>
		private void AddExternalAppearanceChangeHandler()
		{
			if (Data.Templates.NWN2CreatureTemplate.AppearanceChanged == null)
			{
				Data.Templates.NWN2CreatureTemplate.AppearanceChanged += new Data.Templates.AppearanceChangedHandler(HandleAppearanceChange);
			}
		}

		/// <summary>
		/// Removing with a new delegate works because delegates for the same method on the same
		/// target compare equal; removing when not subscribed does nothing.
		/// </summary>
		private void RemoveExternalAppearanceChangeHandler()
		{
			Data.Templates.NWN2CreatureTemplate.AppearanceChanged -= new Data.Templates.AppearanceChangedHandler(HandleAppearanceChange);
		}

		#region IDisposable Members
		/// <summary>
		/// Routes to the designer's Dispose(bool), which disposes components and detaches the
		/// static appearance handler so the static event no longer references this control.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
		}

		#endregion

		/// <summary>
		/// Reacts only to changes on the very object shown as Creature, compared by reference
		/// through the object casts, and only when its CanUpdateAppearance allows it. While hidden
		/// the change is just queued, even before Load; otherwise a loaded control outside a
		/// SelectedObjects batch rebuilds the rows and the preview.
		/// </summary>
		public void HandleAppearanceChange(Data.Templates.INWN2Template cTemplate, Data.Templates.AppearanceChangeType eType)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && cTemplate.CanUpdateAppearance() && Creature != null && (object)cTemplate == (object)Creature)
			{
				if (!Visible)
				{
					m_bUpdateQueuedForWhenVisible = true;
					return;
				}

				if (m_bLoaded && !m_bInUpdate)
				{
					SetupCreatureAndAccessories();
					CreateCreatureModel();
				}
			}
		}

		/// <summary>
		/// Set whenever a rebuild is wanted while the control is hidden, and by ShowRowsOnce;
		/// cleared by VisibleChanged when it performs the rebuild.
		/// </summary>
		private bool m_bUpdateQueuedForWhenVisible = false;

		/// <summary>
		/// ShowRowsOnce runs first, so on the first visibility its queued flag is handled in this
		/// same call. TryFirstPaint runs before the rebuild so the render window exists before the
		/// model is created.
		/// </summary>
		private void NWN2ArmorSetAppearanceTab_VisibleChanged(object sender, EventArgs e)
		{
			ShowRowsOnce();

			if (Visible && m_bUpdateQueuedForWhenVisible)
			{
				m_bUpdateQueuedForWhenVisible = false;

				if (!DaltaVex.Utils.CommonUtils.DesignMode && m_bLoaded && !m_bInUpdate)
				{
					TryFirstPaint();
					SetupCreatureAndAccessories();
					CreateCreatureModel();
				}
			}
		}

		/// <summary>
		/// Painting is the point where the render window can usually be opened; after the first
		/// success, TryFirstPaint returns at once.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			TryFirstPaint();
		}

		/// <summary>
		/// Opens the render window if needed and, only once a window exists, wires the edit
		/// handlers, sets up the camera and sun direction and draws the model. If the window cannot
		/// be opened, m_bFirstPaint stays true and the next paint or rebuild retries; because the
		/// flag is cleared only on success, AddEventHandlers runs at most once.
		/// </summary>
		private void TryFirstPaint()
		{
			if (DaltaVex.Utils.CommonUtils.DesignMode || !m_bFirstPaint)
				return;

			//force the visibility, in order to create the window		
			electronPanel.Visible = true;

			if (electronPanel.NDWindow == null)
			{
				electronPanel.OpenWindow();
			}

			if (electronPanel.NDWindow != null)
			{
				AddEventHandlers();

				// Cleared before the rebuild below because CreateCreatureModel calls back into
				// this method, which would otherwise repeat this block and subscribe the handlers
				// again.
				m_bFirstPaint = false;

				//set up the panel to use controlled camera movement
				electronPanel.CameraMovementReceiver = new DaltaVex.UI.Input.ModelViewerInputCameraReceiver();

				//sun is off to one side
				if (electronPanel.NDWindow.Scene != null && electronPanel.NDWindow.Scene.DayNightCycleStages[7] != null)
				{
					// Stage 7 is the same day/night stage whose shadow intensity
					// CreateCreatureModel sets to zero; the direction is set only when the scene
					// and that stage exist.
					electronPanel.NDWindow.Scene.DayNightCycleStages[7].SunMoonDirection = new System.Numerics.Vector3(-.33f, -.67f, -.67f);
				}

				//get things drawn
				SetupCreatureAndAccessories();
				CreateCreatureModel();
			}
		}

		/// <summary>
		/// Removes every object in the panel's scene through the display manager, including the
		/// light added by CreateCreatureModel. The objects are first copied into a separate
		/// collection so the removal does not act on the collection being enumerated. Does nothing
		/// while the panel has no scene.
		/// </summary>
		private void ClearScene()
		{
			if (electronPanel.Scene == null)
				return;

			NetDisplayObjectCollection removed_objects = new NetDisplayObjectCollection();

			foreach (NetDisplayObject obj in electronPanel.Scene.Objects)
				removed_objects.Add(obj);

			NWN2NetDisplayManager.Instance.RemoveObjects(removed_objects);
		}

		/// <summary>
		/// Every accessory row and all six tint button sets report through the same two handlers,
		/// which refresh the preview and raise AppearanceChanged. This is called only from the one
		/// successful pass of TryFirstPaint, so each subscription is made once.
		/// </summary>
		private void AddEventHandlers()
		{
			foreach (Control ctrl in panelRight.Controls)
			{
				if (ctrl is ArmorAccessoryEditControl)
				{
					(ctrl as ArmorAccessoryEditControl).AccessoryChanged += new EventHandler(HandleAccessoryChanged);
					(ctrl as ArmorAccessoryEditControl).TintChanged += new EventHandler(HandleTintChanged);
				}
			}

			buttonBaseTint.TintChanged += new EventHandler(HandleTintChanged);
			buttonHelmTint.TintChanged += new EventHandler(HandleTintChanged);
			buttonBootsTint.TintChanged += new EventHandler(HandleTintChanged);
			buttonGlovesTint.TintChanged += new EventHandler(HandleTintChanged);
			buttonBeltTint.TintChanged += new EventHandler(HandleTintChanged);
			buttonCloakTint.TintChanged += new EventHandler(HandleTintChanged);

			buttonApplyToAll.Click += new EventHandler(HandleApplyTintToAll);
		}

		/// <summary>
		/// Rebuilds all editing controls from ArmorSet and Creature inside an ArmorModelNames setup
		/// scope. It clears the scene first, so CreateCreatureModel must follow to draw the model
		/// again. With no ArmorSet both editing areas are disabled and the controls keep whatever
		/// values they last showed.
		/// </summary>
		private void SetupCreatureAndAccessories()
		{
			using (var disposable = ArmorModelNames.ForSetup())
			{
				ClearScene();

				if (ArmorSet == null)
				{
					panelRight.Enabled = false;
					splitContainer2.Panel1.Enabled = false;
					return;
				}


				if (Creature == null)
				{
					// With an item selected there is no creature, so a placeholder instance with a
					// fixed head and appearance row supplies the model names and preview body. It
					// is stored in the field rather than through the Creature setter, which can
					// start another rebuild; from here on Creature is not null.
					NWN2CreatureInstance cPlaceholder = new NWN2CreatureInstance();
					cPlaceholder.AppearanceHead = 1;
					cPlaceholder.AppearanceType.Row = 6;
					m_cCreature = cPlaceholder;
				}

				panelRight.Enabled = true;
				splitContainer2.Panel1.Enabled = true;

				foreach (Control ctrl in panelRight.Controls)
				{
					if (ctrl is ArmorAccessoryEditControl)
					{
						(ctrl as ArmorAccessoryEditControl).Creature = Creature;
					}
				}

				// Rows 1 to 22 map to chest accessory indexes 0 to 21, so
				// Chest.AllArmorAccessories must hold at least 22 entries. Only the chest piece
				// has accessory rows.
				armorAccessoryEditControl1.Accessory = ArmorSet.Chest.AllArmorAccessories[0]; // 0
				armorAccessoryEditControl2.Accessory = ArmorSet.Chest.AllArmorAccessories[1]; // 01
				armorAccessoryEditControl3.Accessory = ArmorSet.Chest.AllArmorAccessories[2]; // 02
				armorAccessoryEditControl4.Accessory = ArmorSet.Chest.AllArmorAccessories[3]; // 03
				armorAccessoryEditControl5.Accessory = ArmorSet.Chest.AllArmorAccessories[4]; // 04
				armorAccessoryEditControl6.Accessory = ArmorSet.Chest.AllArmorAccessories[5]; // 05
				armorAccessoryEditControl7.Accessory = ArmorSet.Chest.AllArmorAccessories[6]; // 06
				armorAccessoryEditControl8.Accessory = ArmorSet.Chest.AllArmorAccessories[7]; // 07
				armorAccessoryEditControl9.Accessory = ArmorSet.Chest.AllArmorAccessories[8]; // 08
				armorAccessoryEditControl10.Accessory = ArmorSet.Chest.AllArmorAccessories[9]; // 09
				armorAccessoryEditControl11.Accessory = ArmorSet.Chest.AllArmorAccessories[10]; // 10
				armorAccessoryEditControl12.Accessory = ArmorSet.Chest.AllArmorAccessories[11]; // 11
				armorAccessoryEditControl13.Accessory = ArmorSet.Chest.AllArmorAccessories[12]; // 12
				armorAccessoryEditControl14.Accessory = ArmorSet.Chest.AllArmorAccessories[13]; // 13
				armorAccessoryEditControl15.Accessory = ArmorSet.Chest.AllArmorAccessories[14]; // 14
				armorAccessoryEditControl16.Accessory = ArmorSet.Chest.AllArmorAccessories[15]; // 15
				armorAccessoryEditControl17.Accessory = ArmorSet.Chest.AllArmorAccessories[16]; // 16
				armorAccessoryEditControl18.Accessory = ArmorSet.Chest.AllArmorAccessories[17]; // 17
				armorAccessoryEditControl19.Accessory = ArmorSet.Chest.AllArmorAccessories[18]; // 18
				armorAccessoryEditControl20.Accessory = ArmorSet.Chest.AllArmorAccessories[19]; // 19
				armorAccessoryEditControl21.Accessory = ArmorSet.Chest.AllArmorAccessories[20]; // 20
				armorAccessoryEditControl22.Accessory = ArmorSet.Chest.AllArmorAccessories[21]; // 21

				// The base button takes the whole set's tint, and the other five take each
				// sub-piece's BaseTint. UpdateAppearanceForArmorSet and HandleApplyTintToAll later
				// read these buttons back.
				buttonBaseTint.Tint = ArmorSet.BaseTint;
				buttonHelmTint.Tint = ArmorSet.Helm.BaseTint;
				buttonBootsTint.Tint = ArmorSet.Boots.BaseTint;
				buttonGlovesTint.Tint = ArmorSet.Gloves.BaseTint;
				buttonBeltTint.Tint = ArmorSet.Belt.BaseTint;
				buttonCloakTint.Tint = ArmorSet.Cloak.BaseTint;

				buttonBaseTint.ResetTintButtons();
				buttonHelmTint.ResetTintButtons();
				buttonBootsTint.ResetTintButtons();
				buttonGlovesTint.ResetTintButtons();
				buttonBeltTint.ResetTintButtons();
				buttonCloakTint.ResetTintButtons();

				SetupAllArmorTypeAndVariationComboBoxes();
			}
		}

		/// <summary>
		/// Refreshes the five has-piece checkboxes and all six type/variation pairs from ArmorSet
		/// and decides which may be edited. It runs on every full rebuild and again after type and
		/// has-piece edits, because the available variations depend on the chosen type.
		/// </summary>
		private void SetupAllArmorTypeAndVariationComboBoxes() 
		{
			using (var disposable = ArmorModelNames.ForSetup()) 
			{
				if (ArmorSet == null)
					return;

				// Assigning Checked raises CheckedChanged only when the value changes. The handler
				// then writes the same flag back, refreshes the preview and calls this method
				// again, where the checkboxes already match and no further event fires.
				checkBoxHasHelm.Checked = ArmorSet.HasHelm;
				checkBoxHasBoots.Checked = ArmorSet.HasBoots;
				checkBoxHasGloves.Checked = ArmorSet.HasGloves;
				checkBoxHasBelt.Checked = ArmorSet.HasBelt;
				checkBoxHasCloak.Checked = ArmorSet.HasCloak;

				// The chest pair normally lists Body models. For a belt, boots, cloak, gloves or
				// helmet item, the switch below makes it search that piece's model names instead;
				// for example, a boots item lists Boots models for ArmorSet.Chest.
				String sChestPieceName = "Body";

				SetupArmorTypeAndVariationComboBoxes(ArmorSet.Helm, comboBoxArmorTypeHelm, comboBoxArmorVariationHelm, "Helm");
				SetupArmorTypeAndVariationComboBoxes(ArmorSet.Boots, comboBoxArmorTypeBoots, comboBoxArmorVariationBoots, "Boots");
				SetupArmorTypeAndVariationComboBoxes(ArmorSet.Gloves, comboBoxArmorTypeGloves, comboBoxArmorVariationGloves, "Gloves");
				SetupArmorTypeAndVariationComboBoxes(ArmorSet.Belt, comboBoxArmorTypeBelt, comboBoxArmorVariationBelt, "Belt");
				SetupArmorTypeAndVariationComboBoxes(ArmorSet.Cloak, comboBoxArmorTypeCloak, comboBoxArmorVariationCloak, "Cloak");

				if (ArmorSet is NWN2ItemTemplate)
				{
					NWN2ItemTemplate cItemTemplate = (ArmorSet as NWN2ItemTemplate);

					IxvaBex.NWN2.Rules.CNWItem.BaseItemType eItemType = cItemTemplate.GetBaseItemType();

					// The chest pair stays editable for the six wearable types. The sub-piece
					// pairs, has-piece checkboxes and accessory rows are editable only when the
					// item is full armor.
					bool bChestEditable = (eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_ARMOR ||
						eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_BELT ||
						eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_BOOTS ||
						eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_CLOAK ||
						eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_GLOVES ||
						eItemType == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_HELMET);

					switch (eItemType)
					{
						case Rules.CNWItem.BaseItemType.BIT_BELT:
							sChestPieceName = "Belt";
							break;
						case Rules.CNWItem.BaseItemType.BIT_BOOTS:
							sChestPieceName = "Boots";
							break;
						case Rules.CNWItem.BaseItemType.BIT_CLOAK:
							sChestPieceName = "Cloak";
							break;
						case Rules.CNWItem.BaseItemType.BIT_GLOVES:
							sChestPieceName = "Gloves";
							break;
						case Rules.CNWItem.BaseItemType.BIT_HELMET:
							sChestPieceName = "Helm";
							break;
					}

					bool bSubComponentEditable = (cItemTemplate.GetBaseItemType() == IxvaBex.NWN2.Rules.CNWItem.BaseItemType.BIT_ARMOR);

					comboBoxArmorTypeChest.Enabled = bChestEditable;
					comboBoxArmorVariationChest.Enabled = bChestEditable;

					comboBoxArmorTypeHelm.Enabled = bSubComponentEditable;
					comboBoxArmorTypeBoots.Enabled = bSubComponentEditable;
					comboBoxArmorTypeGloves.Enabled = bSubComponentEditable;
					comboBoxArmorTypeBelt.Enabled = bSubComponentEditable;
					comboBoxArmorTypeCloak.Enabled = bSubComponentEditable;

					comboBoxArmorVariationHelm.Enabled = bSubComponentEditable;
					comboBoxArmorVariationBoots.Enabled = bSubComponentEditable;
					comboBoxArmorVariationGloves.Enabled = bSubComponentEditable;
					comboBoxArmorVariationBelt.Enabled = bSubComponentEditable;
					comboBoxArmorVariationCloak.Enabled = bSubComponentEditable;

					checkBoxHasBelt.Enabled = bSubComponentEditable;
					checkBoxHasBoots.Enabled = bSubComponentEditable;
					checkBoxHasGloves.Enabled = bSubComponentEditable;
					checkBoxHasHelm.Enabled = bSubComponentEditable;
					checkBoxHasCloak.Enabled = bSubComponentEditable;

					panelRight.Enabled = bSubComponentEditable;
				}
				else
				{
					// Creature templates get every control enabled.
					comboBoxArmorTypeChest.Enabled = true;
					comboBoxArmorVariationChest.Enabled = true;

					comboBoxArmorTypeHelm.Enabled = true;
					comboBoxArmorTypeBoots.Enabled = true;
					comboBoxArmorTypeGloves.Enabled = true;
					comboBoxArmorTypeBelt.Enabled = true;
					comboBoxArmorTypeCloak.Enabled = true;

					comboBoxArmorVariationHelm.Enabled = true;
					comboBoxArmorVariationBoots.Enabled = true;
					comboBoxArmorVariationGloves.Enabled = true;
					comboBoxArmorVariationBelt.Enabled = true;
					comboBoxArmorVariationCloak.Enabled = true;

					checkBoxHasBelt.Enabled = true;
					checkBoxHasBoots.Enabled = true;
					checkBoxHasGloves.Enabled = true;
					checkBoxHasHelm.Enabled = true;
					checkBoxHasCloak.Enabled = true;

					panelRight.Enabled = true;
				}

				// Read-only mode overrides the choices above after they are made.
				if (m_bReadOnly)
					SetEnabledState(false);

				// The chest pair is filled last, using the piece name chosen above.
				SetupArmorTypeAndVariationComboBoxes(ArmorSet.Chest, comboBoxArmorTypeChest, comboBoxArmorVariationChest, sChestPieceName);
			}
		}

		/// <summary>
		/// Fills cbType with every armorvisualdata row that has at least one model for this
		/// creature's base name and piece key, and fills cbVariation only for the row currently set
		/// on cPiece. Rows without models are skipped, so combo index and 2DA row differ, which is
		/// why each tuple carries the row. If the piece's current type has no models, neither box
		/// gets a selection and the variation list stays empty.
		/// </summary>
		private void SetupArmorTypeAndVariationComboBoxes(INWN2ArmorPiece cPiece, ComboBox cbType, ComboBox cbVariation, string sKey) 
		{
			try
			{
				// Set before any item is added or selected; the finally block clears it even on an
				// early return or a failed table lookup.
				m_bInSetupArmorTypeAndVariationComboBoxes = true;

				cbType.Items.Clear();
				cbVariation.Items.Clear();

				TwoDAFile avdTable = TwoDAManager.Instance.Get("armorvisualdata");
				TwoDAColumn cArmorNameColumn = avdTable["ToolsetName"];
				TwoDAColumn cPrefixColumn = avdTable["Prefix"];

				TwoDAFile appTable = TwoDAManager.Instance.Get("appearance");
				TwoDAColumn cBodyModelColumn = appTable["NWN2_Model_Body"];
				TwoDAColumn cHelmModelColumn = appTable["NWN2_Model_Helm"];

				// Every piece except the helm uses the body model column, and the helm has its own
				// column; both are read at the creature's appearance row. This relies on the
				// placeholder that SetupCreatureAndAccessories supplies when no creature is
				// selected.
				string sBaseName = cBodyModelColumn[Creature.AppearanceType.Row];
				if (sKey.Equals("Helm", StringComparison.InvariantCultureIgnoreCase))
					sBaseName = cHelmModelColumn[Creature.AppearanceType.Row];

				// An appearance row without a model name leaves both boxes empty, since they were
				// cleared above.
				if (sBaseName == String.Empty)
				{
					return;
				}

				// A '?' is replaced according to Creature.Gender, not the female checkbox; for
				// example, a base name ABC_? becomes ABC_F for a female creature and ABC_M
				// otherwise.
				sBaseName = sBaseName.Replace('?', Creature.Gender == Data.Templates.CreatureGender.Female ? 'F' : 'M');

				cbType.Items.Clear();
				for (int i = 0; i < cArmorNameColumn.Count; ++i)
				{
					// cPrefixColumn[i] is the type part of the model name, and cArmorNameColumn[i]
					// is the text shown in the box.
					List<int> liVariations = GetArmorVariations(sBaseName, cPrefixColumn[i], sKey);
					if (liVariations.Count != 0)
					{
						int iIndex = 0;
						iIndex = cbType.Items.Add(new NWN2ArmorSetAppearanceTabArmorTypeTuple(cArmorNameColumn[i], i));

						// Only the piece's current type gets its variations listed. Variation
						// items are plain ints, which the variation handlers convert back with
						// Convert.ToByte.
						if (i == cPiece.ArmorVisualType.Row)
						{
							cbType.SelectedIndex = iIndex;

							for (int j = 0; j < liVariations.Count; ++j)
							{
								int iVariationIndex = cbVariation.Items.Add(liVariations[j]);

								// When the stored variation has no matching model, the list is
								// filled but nothing is selected.
								if (liVariations[j] == cPiece.ArmorVariation)
								{
									cbVariation.SelectedIndex = iVariationIndex;
								}
							}
						}
					}
				}

			}
			finally
			{
				m_bInSetupArmorTypeAndVariationComboBoxes = false;
			}
		}

		/// <summary>
		/// Returns the distinct zero-based variation numbers of model names shaped as
		/// base_type_piece followed by digits, matched case-insensitively and sorted ascending.
		/// Model numbers are one-based: for example, names ending Body01, body01 and Body03 give
		/// [0, 2]. An empty list means the type has no model for this piece and is left out of the
		/// type box.
		/// </summary>
		private List<int> GetArmorVariations(string sBaseName, string sArmorTypeName, string sArmorPieceName)
		{
			List<int> liVariations = new List<int>();

			Regex rArmorModelNameMatch = new Regex("^(" + sBaseName + "_" + sArmorTypeName + "_" + sArmorPieceName + ")(?'VariantNumber'[0-9]+)$", RegexOptions.IgnoreCase);

			// Each name returned by ArmorModelNames.Find is matched again here to extract the
			// VariantNumber group; names that do not match are skipped.
			foreach (string sModel in ArmorModelNames.Find(sBaseName + "_" + sArmorTypeName + "_" + sArmorPieceName, rArmorModelNameMatch))
			{
				Match m = rArmorModelNameMatch.Match(sModel);

				if (m.Success)
				{
					int iVariation = 0;

					// Leading zeros parse normally, so "07" gives 7 and is stored as 6. Digit runs
					// too long for Int32 fail TryParse and are skipped.
					if (Int32.TryParse(m.Groups["VariantNumber"].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out iVariation))
					{
						// Keeps out duplicates from names that differ only in case or zero
						// padding, such as 1 and 01.
						if(!liVariations.Contains(iVariation - 1))
							liVariations.Add(iVariation - 1);
					}
				}
			}

			liVariations.Sort();

			return liVariations;
		}

		#region UI Handlers

		/// <summary>
		/// Ignores selections made by SetupArmorTypeAndVariationComboBoxes. The selected tuple's
		/// Value is the 2DA row, not the combo index. The chest is always redrawn; the other pieces
		/// are redrawn only while switched on (HasHelm and so on), though the new type is stored
		/// either way.
		/// </summary>
		private void comboBoxArmorTypeChest_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				NWN2ArmorSetAppearanceTabArmorTypeTuple cTuple = (NWN2ArmorSetAppearanceTabArmorTypeTuple)(sender as ComboBox).SelectedItem;
				HandleArmorTypeForPieceChanged(ArmorSet.Chest, cTuple.Value, true);
			}
		}

		private void comboBoxArmorTypeHelm_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				NWN2ArmorSetAppearanceTabArmorTypeTuple cTuple = (NWN2ArmorSetAppearanceTabArmorTypeTuple)(sender as ComboBox).SelectedItem;
				HandleArmorTypeForPieceChanged(ArmorSet.Helm, cTuple.Value, ArmorSet.HasHelm);
			}
		}

		private void comboBoxArmorTypeBoots_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				NWN2ArmorSetAppearanceTabArmorTypeTuple cTuple = (NWN2ArmorSetAppearanceTabArmorTypeTuple)(sender as ComboBox).SelectedItem;
				HandleArmorTypeForPieceChanged(ArmorSet.Boots, cTuple.Value, ArmorSet.HasBoots);
			}
		}

		private void comboBoxArmorTypeGloves_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				NWN2ArmorSetAppearanceTabArmorTypeTuple cTuple = (NWN2ArmorSetAppearanceTabArmorTypeTuple)(sender as ComboBox).SelectedItem;
				HandleArmorTypeForPieceChanged(ArmorSet.Gloves, cTuple.Value, ArmorSet.HasGloves);
			}
		}

		private void comboBoxArmorTypeBelt_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				NWN2ArmorSetAppearanceTabArmorTypeTuple cTuple = (NWN2ArmorSetAppearanceTabArmorTypeTuple)(sender as ComboBox).SelectedItem;
				HandleArmorTypeForPieceChanged(ArmorSet.Belt, cTuple.Value, ArmorSet.HasBelt);
			}
		}

		private void comboBoxArmorTypeCloak_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				NWN2ArmorSetAppearanceTabArmorTypeTuple cTuple = (NWN2ArmorSetAppearanceTabArmorTypeTuple)(sender as ComboBox).SelectedItem;
				HandleArmorTypeForPieceChanged(ArmorSet.Cloak, cTuple.Value, ArmorSet.HasCloak);
			}
		}

		/// <summary>
		/// Variation items are ints, and Convert.ToByte throws OverflowException for values outside
		/// 0 to 255, such as -1 from a model numbered 00.
		/// </summary>
		private void comboBoxArmorVariationChest_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && !m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				HandleArmorVariationForPieceChanged(ArmorSet.Chest, Convert.ToByte((sender as ComboBox).SelectedItem), true);
			}
		}

		private void comboBoxArmorVariationHelm_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && !m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				HandleArmorVariationForPieceChanged(ArmorSet.Helm, Convert.ToByte((sender as ComboBox).SelectedItem), ArmorSet.HasHelm);
			}
		}

		private void comboBoxArmorVariationBoots_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && !m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				HandleArmorVariationForPieceChanged(ArmorSet.Boots, Convert.ToByte((sender as ComboBox).SelectedItem), ArmorSet.HasBoots);
			}
		}

		private void comboBoxArmorVariationGloves_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && !m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				HandleArmorVariationForPieceChanged(ArmorSet.Gloves, Convert.ToByte((sender as ComboBox).SelectedItem), ArmorSet.HasGloves);
			}
		}

		private void comboBoxArmorVariationBelt_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && !m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				HandleArmorVariationForPieceChanged(ArmorSet.Belt, Convert.ToByte((sender as ComboBox).SelectedItem), ArmorSet.HasBelt);
			}
		}

		private void comboBoxArmorVariationCloak_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!DaltaVex.Utils.CommonUtils.DesignMode && !m_bInSetupArmorTypeAndVariationComboBoxes && ArmorSet != null)
			{
				HandleArmorVariationForPieceChanged(ArmorSet.Cloak, Convert.ToByte((sender as ComboBox).SelectedItem), ArmorSet.HasCloak);
			}
		}

		/// <summary>
		/// Writes the new row to the piece, redraws when asked, then rebuilds every combo pair
		/// because the variation list belongs to the chosen type. ArmorVariation is left unchanged,
		/// so if the new type lacks that variation the variation box shows no selection.
		/// </summary>
		private void HandleArmorTypeForPieceChanged(INWN2ArmorPiece cPiece, int iValue, bool bVisualUpdateRequired)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			cPiece.ArmorVisualType.Row = iValue;

			if (bVisualUpdateRequired)
			{
				UpdateAppearanceForArmorSet();
			}

			SetupAllArmorTypeAndVariationComboBoxes();

			AddExternalAppearanceChangeHandler();
		}

		/// <summary>
		/// Unlike a type change, the combo boxes are not rebuilt here, because the variation list
		/// stays the same.
		/// </summary>
		private void HandleArmorVariationForPieceChanged(INWN2ArmorPiece cPiece, byte bValue, bool bVisualUpdateRequired)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			cPiece.ArmorVariation = bValue;

			if (bVisualUpdateRequired)
			{
				UpdateAppearanceForArmorSet();
			}

			AddExternalAppearanceChangeHandler();
		}

		/// <summary>
		/// Changes only the preview creature's gender and redraws the armor; the combo lists are
		/// built from Creature.Gender, so they are not refilled. Without a preview creature the
		/// checkbox has no effect.
		/// </summary>
		private void checkBoxFemale_CheckedChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				if (checkBoxFemale.Checked)
					m_cDummyInstance.Gender = CreatureGender.Female;
				else
					m_cDummyInstance.Gender = CreatureGender.Male;

				m_cDummyInstance.EndAppearanceUpdate();

				UpdateAppearanceForArmorSet();
			}

			AddExternalAppearanceChangeHandler();
		}

		/// <summary>
		/// Stores the flag on ArmorSet and copies the armor onto the preview creature; for items it
		/// also equips a fresh item copy through UpdateAppearanceForArmorSet. The combos are
		/// rebuilt afterwards, and the same sequence repeats for boots, gloves, belt and cloak
		/// below.
		/// </summary>
		private void checkBoxHasHelm_CheckedChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			if (ArmorSet != null)
			{
				ArmorSet.HasHelm = checkBoxHasHelm.Checked;
			}

			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				m_cDummyInstance.CopyArmorFrom(ArmorSet);

				m_cDummyInstance.EndAppearanceUpdate();

				if (ArmorSet is NWN2ItemTemplate)
				{
					UpdateAppearanceForArmorSet();
				}
			}

			SetupAllArmorTypeAndVariationComboBoxes();

			AddExternalAppearanceChangeHandler();
		}

		private void checkBoxHasBoots_CheckedChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			if (ArmorSet != null)
			{
				ArmorSet.HasBoots = checkBoxHasBoots.Checked;
			}

			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				m_cDummyInstance.CopyArmorFrom(ArmorSet);

				m_cDummyInstance.EndAppearanceUpdate();

				if (ArmorSet is NWN2ItemTemplate)
				{
					UpdateAppearanceForArmorSet();
				}
			}

			SetupAllArmorTypeAndVariationComboBoxes();

			AddExternalAppearanceChangeHandler();
		}

		private void checkBoxHasGloves_CheckedChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			if (ArmorSet != null)
			{
				ArmorSet.HasGloves = checkBoxHasGloves.Checked;
			}

			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				m_cDummyInstance.CopyArmorFrom(ArmorSet);

				m_cDummyInstance.EndAppearanceUpdate();

				if (ArmorSet is NWN2ItemTemplate)
				{
					UpdateAppearanceForArmorSet();
				}
			}

			SetupAllArmorTypeAndVariationComboBoxes();

			AddExternalAppearanceChangeHandler();
		}

		private void checkBoxHasBelt_CheckedChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			if (ArmorSet != null)
			{
				ArmorSet.HasBelt = checkBoxHasBelt.Checked;
			}

			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				m_cDummyInstance.CopyArmorFrom(ArmorSet);

				m_cDummyInstance.EndAppearanceUpdate();

				if (ArmorSet is NWN2ItemTemplate)
				{
					UpdateAppearanceForArmorSet();
				}
			}

			SetupAllArmorTypeAndVariationComboBoxes();

			AddExternalAppearanceChangeHandler();
		}

		private void checkBoxHasCloak_CheckedChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			if (ArmorSet != null)
			{
				ArmorSet.HasCloak = checkBoxHasCloak.Checked;
			}

			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				m_cDummyInstance.CopyArmorFrom(ArmorSet);

				m_cDummyInstance.EndAppearanceUpdate();

				if (ArmorSet is NWN2ItemTemplate)
				{
					UpdateAppearanceForArmorSet();
				}
			}

			SetupAllArmorTypeAndVariationComboBoxes();

			AddExternalAppearanceChangeHandler();
		}

		#endregion

		/// <summary>
		/// Builds the preview: it makes sure the render window exists, clears the scene, makes a
		/// working creature from Creature, strips its equipment and dresses it in ArmorSet. It then
		/// adds the creature to the scene with a camera setting and one point light, and keeps it
		/// as m_cDummyInstance. A Creature that is neither a creature instance nor a creature
		/// blueprint yields nothing to draw and sets m_cDummyInstance to null, which makes later
		/// edit handlers skip the preview.
		/// </summary>
		private void CreateCreatureModel()
		{
			TryFirstPaint();

			ClearScene();

			NWN2CreatureInstance cCreatureInstance = Creature as NWN2CreatureInstance;

			if (cCreatureInstance != null)
			{
				//create a temporary creature with which to work
				cCreatureInstance = CommonUtils.SerializationClone(cCreatureInstance) as NWN2CreatureInstance;
			}
			else
			{
				NWN2CreatureBlueprint cCreatureBlueprint = Creature as NWN2CreatureBlueprint;

				if (cCreatureBlueprint != null)
				{
					// A blueprint is turned into an instance so there is something that can be
					// equipped and drawn.
					cCreatureInstance = NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cCreatureBlueprint) as NWN2CreatureInstance;
				}
			}

			if (cCreatureInstance != null)
			{
				// Begin/EndAppearanceUpdate bracket all equipment changes; EndAppearanceUpdate is
				// called only after the display object has been created and positioned.
				cCreatureInstance.BeginAppearanceUpdate();

				//blank out the existing things
				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Chest].Item != null)
				{
					// All eight slots, both hands included, are emptied so only the edited armor
					// appears on the model.
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Chest].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Head].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Head].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Boots].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Boots].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Arms].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Arms].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Belt].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Belt].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Cloak].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.Cloak].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.LeftHand].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.LeftHand].Item = null;
				}

				if (cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.RightHand].Item != null)
				{
					cCreatureInstance.EquippedItems[NWN2Game.InventorySlot.RightHand].Item = null;
				}

				//put in the armor that we're supposed to have
				NetDisplayObject cCreatureObject = null;

				// An item is copied, from its blueprint or by cloning when it is already an
				// instance, and placed into the first slot that accepts it. A creature's armor set
				// is copied onto the creature as a whole.
				if (ArmorSet is NWN2ItemTemplate)
				{
					NWN2ItemInstance cArmorInstance = null;

					if (!(ArmorSet is NWN2ItemInstance))
					{
						cArmorInstance = NWN2ItemInstance.CreateFromBlueprint(ArmorSet as NWN2ItemBlueprint);
					}
					else
					{
						cArmorInstance = CommonUtils.SerializationClone(ArmorSet) as NWN2ItemInstance;
					}

					NWN2InstanceInventoryItem cInventoryItem = new NWN2InstanceInventoryItem();
					cInventoryItem.Item = cArmorInstance;

					// The loop stops at the first accepting slot; if no slot accepts the item, it
					// is not shown.
					foreach (NWN2EquipmentSlot cSlot in cCreatureInstance.EquippedItems)
					{
						if (cSlot.AcceptsItem(cInventoryItem))
						{
							cSlot.Item = cInventoryItem;
							break;
						}
					}
				}
				else if (ArmorSet != null)
				{
					cCreatureInstance.CopyArmorFrom(ArmorSet);
				}

				//create the object
				cCreatureObject = NWN2NetDisplayManager.Instance.CreateNDOForInstance(cCreatureInstance, electronPanel.NDWindow.Scene, 0);

				NetDisplayObjectCollection additions = new NetDisplayObjectCollection();
				additions.Add(cCreatureObject);
				// The object is placed at the origin turned half a turn (π) about Z, then moved
				// and rotated through the display manager with absolute values.
				cCreatureObject.Position = new System.Numerics.Vector3(0f, 0f, 0f);
				cCreatureObject.Orientation = DaltaVex.TORMERENMath.RHQuaternion.RotationZ((float)Math.PI);

				//put it in the scene
				NWN2NetDisplayManager.Instance.MoveObjects(additions, DaltaVex.NetDisplay.ChangeType.Absolute, false, System.Numerics.Vector3.Zero);
				NWN2NetDisplayManager.Instance.RotateObject(cCreatureObject, DaltaVex.NetDisplay.ChangeType.Absolute, DaltaVex.TORMERENMath.RHQuaternion.Identity);

				//focus the camera on it
				electronPanel.FocusOn(new System.Numerics.Vector3(0, 0, 1f));

				// Puts the camera 2 units from the focus point at (0, 0, 1) with a zero YZ angle;
				// this applies only when TryFirstPaint installed the model-viewer receiver.
				if (electronPanel.CameraMovementReceiver is DaltaVex.UI.Input.ModelViewerInputCameraReceiver)
				{
					(electronPanel.CameraMovementReceiver as DaltaVex.UI.Input.ModelViewerInputCameraReceiver).Distance = 2.0f;
					(electronPanel.CameraMovementReceiver as DaltaVex.UI.Input.ModelViewerInputCameraReceiver).CameraAngleYZ = 0.0f;
				}

				cCreatureInstance.EndAppearanceUpdate();

				// One non-shadowing point light, 4 units along -Y and 1 unit up with range 50,
				// lights the model. It is registered in both the scene's and the manager's object
				// lists under their SyncRoot locks before its parameters are sent, and ClearScene
				// removes it with the rest on the next rebuild.
				NetDisplayLightPoint light = new NetDisplayLightPoint();
				light.CastsShadow = false;
				light.Position = new System.Numerics.Vector3(0f, -4f, 1f);
				light.ID = DaltaVex.NetDisplay.NetDisplayManager.Instance.NextObjectID;
				light.Tag = light;
				light.Range = 50;
				light.Color.Intensity = 1.0f;

				electronPanel.NDWindow.Scene.DayNightCycleStages[7].ShadowIntensity = 0.0f;

				lock (electronPanel.NDWindow.Scene.Objects.SyncRoot)
				{
					electronPanel.NDWindow.Scene.Objects.Add(light);
				}

				lock (NWN2NetDisplayManager.Instance.Objects.SyncRoot)
				{
					NWN2NetDisplayManager.Instance.Objects.Add(light);
				}

				NWN2NetDisplayManager.Instance.LightParameters(light.Scene, light);
			}

			// Stored even when null, replacing the previous preview creature.
			m_cDummyInstance = cCreatureInstance;
		}

		/// <summary>
		/// Redraws the preview, then tells other listeners that the creature's appearance changed.
		/// This tab's handler is detached meanwhile, so the event it raises does not rebuild this
		/// tab; with an item selected, the event carries the placeholder creature.
		/// </summary>
		private void HandleAccessoryChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			UpdateAppearanceForArmorSet();

			if (Creature != null && Data.Templates.NWN2CreatureTemplate.AppearanceChanged != null)
			{
				Data.Templates.NWN2CreatureTemplate.AppearanceChanged(Creature, Data.Templates.AppearanceChangeType.Appearance);
			}

			AddExternalAppearanceChangeHandler();
		}

		/// <summary>
		/// Same sequence as HandleAccessoryChanged, reported as a Tint change.
		/// </summary>
		private void HandleTintChanged(object sender, EventArgs e)
		{
			//the events from this will bubble up to us, so pause our event tracker
			RemoveExternalAppearanceChangeHandler();

			UpdateAppearanceForArmorSet();

			if (Creature != null && Data.Templates.NWN2CreatureTemplate.AppearanceChanged != null)
			{
				Data.Templates.NWN2CreatureTemplate.AppearanceChanged(Creature, Data.Templates.AppearanceChangeType.Tint);
			}

			AddExternalAppearanceChangeHandler();
		}

		/// <summary>
		/// Applies the current ArmorSet to the preview creature. For an item, a fresh copy is
		/// equipped in the first accepting slot, gets the set's armor copied on, and takes the
		/// set's base tint. For a creature, the armor is copied and then every tint is taken from
		/// the six tint buttons. Does nothing before CreateCreatureModel has produced a preview
		/// creature.
		/// </summary>
		private void UpdateAppearanceForArmorSet() 
		{
			if (m_cDummyInstance == null)
				return;

			m_cDummyInstance.BeginAppearanceUpdate();

			if (ArmorSet is NWN2ItemTemplate)
			{
				NWN2InstanceInventoryItem cInventoryItem = new NWN2InstanceInventoryItem();
				NWN2ItemInstance cItemInstance = null;

				if (!(ArmorSet is NWN2ItemInstance))
				{
					cItemInstance = NWN2ItemInstance.CreateFromBlueprint(ArmorSet as NWN2ItemBlueprint);
				}
				else
				{
					cItemInstance = CommonUtils.SerializationClone(ArmorSet) as NWN2ItemInstance;
				}

				cInventoryItem.Item = cItemInstance;

				foreach (NWN2EquipmentSlot cSlot in m_cDummyInstance.EquippedItems)
				{
					if (cSlot.AcceptsItem(cInventoryItem))
					{
						cSlot.Item = cInventoryItem;
						(cSlot.Item as NWN2InstanceInventoryItem).Item.CopyArmorFrom(ArmorSet);
						break;
					}
				}

				cItemInstance.Tint = ArmorSet.BaseTint;
			}
			else
			{
				m_cDummyInstance.CopyArmorFrom(ArmorSet);
				m_cDummyInstance.Tint.CopyFrom(buttonBaseTint.Tint);
				m_cDummyInstance.Helm.BaseTint.CopyFrom(buttonHelmTint.Tint);
				m_cDummyInstance.Boots.BaseTint.CopyFrom(buttonBootsTint.Tint);
				m_cDummyInstance.Gloves.BaseTint.CopyFrom(buttonGlovesTint.Tint);
				m_cDummyInstance.Belt.BaseTint.CopyFrom(buttonBeltTint.Tint);
				m_cDummyInstance.Cloak.BaseTint.CopyFrom(buttonCloakTint.Tint);
			}

			m_cDummyInstance.EndAppearanceUpdate();
		}

		/// <summary>
		/// Copies the three colors of the base tint button into every chest accessory's tint, which
		/// belongs to ArmorSet, refreshes each row's buttons, then redresses the preview. The whole
		/// step is wrapped in Creature's Begin/EndAppearanceUpdate; with no preview creature, only
		/// that empty bracket runs, and unlike the other edit handlers the external listener stays
		/// attached.
		/// </summary>
		private void HandleApplyTintToAll(object sender, EventArgs e)
		{
			if (Creature != null)
			{
				Creature.BeginAppearanceUpdate();
			}
			if (m_cDummyInstance != null)
			{
				m_cDummyInstance.BeginAppearanceUpdate();

				foreach (Control ctrl in panelRight.Controls)
				{
					if (ctrl is ArmorAccessoryEditControl)
					{
						var ctrlAAEC = (ArmorAccessoryEditControl)ctrl;
						ctrlAAEC.Accessory.Tint.Color1 = buttonBaseTint.Tint.Color1;
						ctrlAAEC.Accessory.Tint.Color2 = buttonBaseTint.Tint.Color2;
						ctrlAAEC.Accessory.Tint.Color3 = buttonBaseTint.Tint.Color3;
						ctrlAAEC.ResetTintButtons();
					}
				}

				m_cDummyInstance.CopyArmorFrom(ArmorSet);
				m_cDummyInstance.Tint.CopyFrom(buttonBaseTint.Tint);
				m_cDummyInstance.Helm.BaseTint.CopyFrom(buttonHelmTint.Tint);
				m_cDummyInstance.Boots.BaseTint.CopyFrom(buttonBootsTint.Tint);
				m_cDummyInstance.Gloves.BaseTint.CopyFrom(buttonGlovesTint.Tint);
				m_cDummyInstance.Belt.BaseTint.CopyFrom(buttonBeltTint.Tint);
				m_cDummyInstance.Cloak.BaseTint.CopyFrom(buttonCloakTint.Tint);
				m_cDummyInstance.EndAppearanceUpdate();
			}
			if (Creature != null)
			{
				Creature.EndAppearanceUpdate();
			}
		}

		#region INWN2PropertyPage Members

		public void PageGotFocus()
		{
		}

		public void PageLostFocus()
		{
		}

		public void StringRefsUpdated()
		{ }

		#endregion

		#region INWN2SmartPropertyHandler Members


		/// <summary>
		/// Closes the panel's render window; a later paint does not reopen it, since m_bFirstPaint
		/// is already false once a window was obtained.
		/// </summary>
		public void ShutdownGraphics()
		{
			electronPanel.CloseWindow();
		}

		#endregion


		/// <summary>
		/// Sets Enabled on the 22 rows, 12 combo boxes, five has-piece checkboxes, six tint sets
		/// and the apply button; the female checkbox and the surrounding panels are left alone.
		/// </summary>
		private void SetEnabledState(bool bEnableState)
		{
			armorAccessoryEditControl1.Enabled = bEnableState;
			armorAccessoryEditControl2.Enabled = bEnableState;
			armorAccessoryEditControl3.Enabled = bEnableState;
			armorAccessoryEditControl4.Enabled = bEnableState;
			armorAccessoryEditControl5.Enabled = bEnableState;
			armorAccessoryEditControl6.Enabled = bEnableState;
			armorAccessoryEditControl7.Enabled = bEnableState;
			armorAccessoryEditControl8.Enabled = bEnableState;
			armorAccessoryEditControl9.Enabled = bEnableState;
			armorAccessoryEditControl10.Enabled = bEnableState;
			armorAccessoryEditControl11.Enabled = bEnableState;
			armorAccessoryEditControl12.Enabled = bEnableState;
			armorAccessoryEditControl13.Enabled = bEnableState;
			armorAccessoryEditControl14.Enabled = bEnableState;
			armorAccessoryEditControl15.Enabled = bEnableState;
			armorAccessoryEditControl16.Enabled = bEnableState;
			armorAccessoryEditControl17.Enabled = bEnableState;
			armorAccessoryEditControl18.Enabled = bEnableState;
			armorAccessoryEditControl19.Enabled = bEnableState;
			armorAccessoryEditControl20.Enabled = bEnableState;
			armorAccessoryEditControl21.Enabled = bEnableState;
			armorAccessoryEditControl22.Enabled = bEnableState;

			comboBoxArmorTypeChest.Enabled = bEnableState;
			comboBoxArmorVariationChest.Enabled = bEnableState;

			comboBoxArmorTypeHelm.Enabled = bEnableState;
			comboBoxArmorVariationHelm.Enabled = bEnableState;
			comboBoxArmorTypeBoots.Enabled = bEnableState;
			comboBoxArmorVariationBoots.Enabled = bEnableState;
			comboBoxArmorTypeGloves.Enabled = bEnableState;
			comboBoxArmorVariationGloves.Enabled = bEnableState;
			comboBoxArmorTypeBelt.Enabled = bEnableState;
			comboBoxArmorVariationBelt.Enabled = bEnableState;
			comboBoxArmorTypeCloak.Enabled = bEnableState;
			comboBoxArmorVariationCloak.Enabled = bEnableState;
			checkBoxHasBelt.Enabled = bEnableState;
			checkBoxHasBoots.Enabled = bEnableState;
			checkBoxHasGloves.Enabled = bEnableState;
			checkBoxHasHelm.Enabled = bEnableState;
			checkBoxHasCloak.Enabled = bEnableState;

			buttonBaseTint.Enabled = bEnableState;
			buttonHelmTint.Enabled = bEnableState;
			buttonBootsTint.Enabled = bEnableState;
			buttonGlovesTint.Enabled = bEnableState;
			buttonBeltTint.Enabled = bEnableState;
			buttonCloakTint.Enabled = bEnableState;

			buttonApplyToAll.Enabled = bEnableState;
		}

		/// <summary>
		/// True only during a SelectedObjects assignment; it suppresses the per-property rebuilds.
		/// </summary>
		private bool m_bInUpdate = false;

		private void BeginArmorUpdate()
		{
			m_bInUpdate = true;
		}

		/// <summary>
		/// Does the single rebuild for the batch right away when visible, otherwise queues it for
		/// VisibleChanged; unlike the property setters it does not check m_bLoaded.
		/// </summary>
		private void EndArmorUpdate()
		{
			m_bInUpdate = false;

			if (Visible)
			{
				SetupCreatureAndAccessories();
				CreateCreatureModel();
			}
			else
			{
				m_bUpdateQueuedForWhenVisible = true;
			}
		}

	}
}
