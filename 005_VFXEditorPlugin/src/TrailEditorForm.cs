/*
 * Shows one trail visual effect in a 3D preview next to a property grid, with a dummy running
 * creature holding an item for the trail to follow. When the preview panel loads, the trail is
 * added to the panel's scene inside a display-manager transaction, the grid is pointed at it, and
 * the dummy is built and animated. The reset button puts a new instance of the trail's type into
 * the scene in place of the old one. ViewedResource, UndoAssociatedObject and every handler read
 * the shared m_cTrail field, so after a reset they all see the new object.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using DaltaVex.TORMERENMath;
using DaltaVex.NetDisplay;
using DaltaVex.UI;

using IxvaBex;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.NetDisplay;

namespace VFXEditorPlugin
{
	public class TrailEditorForm : System.Windows.Forms.Form, INWN2Viewer, IDisposable, IClipboardSupport
	{
		Splitter splitter1;
		NWN2PropertyGrid propertyGridTrail;
		private System.ComponentModel.Container components = null;
		private Panel panelRight;
		private TD.SandBar.ToolBar toolBar1;
		private TD.SandBar.ButtonItem buttonReset;
		DaltaVex.UI.ElectronPanel electronPanel1;
		private TD.SandBar.ButtonItem buttonReloadTextures;
		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.StatusBar statusBar1;
		TD.SandBar.StatusBarItem statusBarItem1;
		private ScenePreferencesToolBar toolBar2;
		DaltaVex.UI.AnimationToolbar toolBarAnimation;
		private TD.SandBar.ComboBoxItem comboBoxItem1;
		private TD.SandBar.ComboBoxItem comboBoxItem2;
		private TD.SandBar.ComboBoxItem comboBoxItem3;
		private TD.SandBar.ComboBoxItem comboBoxItem4;
		private TD.SandBar.ToolBar toolBarTrail;
		TD.SandBar.ComboBoxItem comboBoxTrailPiece;
		private TD.SandBar.ButtonItem buttonSetTrailInstance;
		/// <summary>
		/// Returns whichever trail is current, so the value changes after a reset.
		/// </summary>
		public object ViewedResource
		{
			get { return m_cTrail; }
		}
		/// <summary>
		/// The trail being edited; the reset handler replaces it, so references taken earlier point
		/// at the object that was removed.
		/// </summary>
		NetDisplayObject m_cTrail = null;
		/// <summary>
		/// The dummy creature, its held item and their display objects stay null until
		/// CreateDummyCreature runs from the panel's Load handler.
		/// </summary>
		NetDisplayObject m_cDummyCreatureNDO = null;
		INWN2Instance m_cDummyCreature = null;
		INWN2Instance m_cDummyItem = null;
		private TD.SandBar.ComboBoxItem comboBoxItem5;
		private TD.SandBar.ComboBoxItem comboBoxItem6;
		NetDisplayObject m_cDummyItemNDO = null;		

		/// <summary>
		/// The trail is stored before the controls are built, and Minimal is set after
		/// InitializeComponent because the grid does not exist until then.
		/// </summary>
		public TrailEditorForm(NetDisplayObject cTrail)
		{
			m_cTrail = cTrail;

			InitializeComponent();

			propertyGridTrail.Minimal = true;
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
			base.Dispose(disposing);
		}

		/// <summary>
		/// The save flag is ignored; closing only shuts the render window and never refuses.
		/// </summary>
		bool INWN2Viewer.Close(bool bAttemptToSave)
		{
			electronPanel1.CloseWindow();
			return true;
		}
		public void OnViewerFocused()
		{
			// Do nothing.
		}
		/// <summary>
		/// Nothing is saved; the caller's running result is passed back unchanged.
		/// </summary>
		public OEIMessageBoxResult SaveContents(bool bAutoSave, OEIMessageBoxResult rollingResult)
		{
			return rollingResult;
		}
		void IDisposable.Dispose()
		{
			Dispose(true);
		}
		public object UndoAssociatedObject { get { return m_cTrail; } }
		/// <summary>
		/// All clipboard operations are disabled and the matching methods do nothing.
		/// </summary>
		public bool CanCopy { get { return false; } }
		public bool CanPaste { get { return false; } }
		public bool CanCut { get { return false; } }
		public void Copy() { }
		public void Cut() { }
		public void Paste() { }
		
        ////////////////

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrailEditorForm));
            this.comboBoxItem5 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem6 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem3 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem4 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem1 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem2 = new TD.SandBar.ComboBoxItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.propertyGridTrail = new IxvaBex.NWN2.Views.NWN2PropertyGrid();
            this.panelRight = new System.Windows.Forms.Panel();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonReset = new TD.SandBar.ButtonItem();
            this.buttonReloadTextures = new TD.SandBar.ButtonItem();
            this.electronPanel1 = new DaltaVex.UI.ElectronPanel();
            this.sandBarManager1 = new TD.SandBar.SandBarManager();
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.toolBar2 = new IxvaBex.NWN2.UI.ScenePreferencesToolBar();
            this.toolBarAnimation = new DaltaVex.UI.AnimationToolbar();
            this.toolBarTrail = new TD.SandBar.ToolBar();
            this.comboBoxTrailPiece = new TD.SandBar.ComboBoxItem();
            this.buttonSetTrailInstance = new TD.SandBar.ButtonItem();
            this.statusBar1 = new TD.SandBar.StatusBar();
            this.statusBarItem1 = new TD.SandBar.StatusBarItem();
            this.panelRight.SuspendLayout();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxItem5
            // 
            this.comboBoxItem5.ControlHeight = 21;
            this.comboBoxItem5.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem5, "comboBoxItem5");
            // 
            // comboBoxItem6
            // 
            this.comboBoxItem6.BeginGroup = true;
            this.comboBoxItem6.ControlHeight = 21;
            this.comboBoxItem6.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem6, "comboBoxItem6");
            // 
            // comboBoxItem3
            // 
            this.comboBoxItem3.ControlHeight = 21;
            this.comboBoxItem3.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem3, "comboBoxItem3");
            // 
            // comboBoxItem4
            // 
            this.comboBoxItem4.BeginGroup = true;
            this.comboBoxItem4.ControlHeight = 21;
            this.comboBoxItem4.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem4, "comboBoxItem4");
            // 
            // comboBoxItem1
            // 
            this.comboBoxItem1.ControlHeight = 21;
            this.comboBoxItem1.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem1, "comboBoxItem1");
            // 
            // comboBoxItem2
            // 
            this.comboBoxItem2.BeginGroup = true;
            this.comboBoxItem2.ControlHeight = 21;
            this.comboBoxItem2.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem2, "comboBoxItem2");
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // propertyGridTrail
            // 
            resources.ApplyResources(this.propertyGridTrail, "propertyGridTrail");
            this.propertyGridTrail.Name = "propertyGridTrail";
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.propertyGridTrail);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // toolBar1
            // 
            this.toolBar1.DockLine = 1;
            this.toolBar1.Guid = new System.Guid("3bd893df-c454-44d8-8a2a-da7b8b9e3c53");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonReset,
            this.buttonReloadTextures});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Name = "toolBar1";
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Activate += new System.EventHandler(this.buttonReset_Activate);
            // 
            // buttonReloadTextures
            // 
            resources.ApplyResources(this.buttonReloadTextures, "buttonReloadTextures");
            this.buttonReloadTextures.Activate += new System.EventHandler(this.buttonReloadTextures_Activate);
            // 
            // electronPanel1
            // 
            resources.ApplyResources(this.electronPanel1, "electronPanel1");
            this.electronPanel1.Name = "electronPanel1";
            this.electronPanel1.Load += new System.EventHandler(this.electronPanel1_Load);
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = this;
            // 
            // leftSandBarDock
            // 
            resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
            this.leftSandBarDock.Guid = new System.Guid("2184f8c0-1b00-44e0-bd79-e30a86e6bc81");
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            // 
            // rightSandBarDock
            // 
            resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
            this.rightSandBarDock.Guid = new System.Guid("bfb157b0-6757-4a13-930e-1cde8792d28a");
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            // 
            // bottomSandBarDock
            // 
            resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
            this.bottomSandBarDock.Guid = new System.Guid("8cef2dc9-f3c5-4b1e-86e9-9fb725976b44");
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.toolBar2);
            this.topSandBarDock.Controls.Add(this.toolBar1);
            this.topSandBarDock.Controls.Add(this.toolBarAnimation);
            this.topSandBarDock.Controls.Add(this.toolBarTrail);
            resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
            this.topSandBarDock.Guid = new System.Guid("5b95732f-f622-45d6-99f7-ddf74ac1338f");
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            // 
            // toolBar2
            // 
            this.toolBar2.DockLine = 1;
            this.toolBar2.Guid = new System.Guid("914656ac-4c7f-4367-bae3-f40760ab8694");
            resources.ApplyResources(this.toolBar2, "toolBar2");
            this.toolBar2.Name = "toolBar2";
            this.toolBar2.Scene = null;
            // 
            // toolBarAnimation
            // 
            this.toolBarAnimation.Guid = new System.Guid("88d6db36-90d3-4829-b682-164fb9e3f65d");
            this.toolBarAnimation.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.comboBoxItem5,
            this.comboBoxItem6,
            this.comboBoxItem3,
            this.comboBoxItem4,
            this.comboBoxItem1,
            this.comboBoxItem2});
            resources.ApplyResources(this.toolBarAnimation, "toolBarAnimation");
            this.toolBarAnimation.Loop = true;
            this.toolBarAnimation.Name = "toolBarAnimation";
            this.toolBarAnimation.Selection = null;
            // 
            // toolBarTrail
            // 
            this.toolBarTrail.DockLine = 2;
            this.toolBarTrail.Guid = new System.Guid("490064f5-6a60-4872-8bf3-37f2b8fd9f23");
            this.toolBarTrail.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.comboBoxTrailPiece,
            this.buttonSetTrailInstance});
            resources.ApplyResources(this.toolBarTrail, "toolBarTrail");
            this.toolBarTrail.Name = "toolBarTrail";
            // 
            // comboBoxTrailPiece
            // 
            this.comboBoxTrailPiece.ControlHeight = 21;
            this.comboBoxTrailPiece.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxTrailPiece, "comboBoxTrailPiece");
            // 
            // buttonSetTrailInstance
            // 
            resources.ApplyResources(this.buttonSetTrailInstance, "buttonSetTrailInstance");
            this.buttonSetTrailInstance.Activate += new System.EventHandler(this.buttonSetTrailInstance_Activate);
            // 
            // statusBar1
            // 
            resources.ApplyResources(this.statusBar1, "statusBar1");
            this.statusBar1.Guid = new System.Guid("388e0bbb-c3f3-4fcc-8f3c-4ac3b0779ffa");
            this.statusBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.statusBarItem1});
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.OwnerForm = this;
            // 
            // statusBarItem1
            // 
            this.statusBarItem1.Stretch = true;
            // 
            // TrailEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.electronPanel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Controls.Add(this.statusBar1);
            this.Name = "TrailEditorForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TrailEditorForm_Closing);
            this.Load += new System.EventHandler(this.TrailEditorForm_Load);
            this.panelRight.ResumeLayout(false);
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		private void electronPanel1_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Paired with EndTransaction in the finally block, so the transaction is closed
				// even if setup throws.
				NetDisplayManager.Instance.BeginTransaction();

				// Setup objects
				lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
				{
					// The scene's object list is changed only under its SyncRoot lock, here and in
					// the reset handler.
					electronPanel1.NDWindow.Scene.Objects.Add(m_cTrail);
				}
				electronPanel1.FocusOn(System.Numerics.Vector3.Zero);

				// Hide the ground plane and sky
				electronPanel1.NDWindow.Scene.ShowGroundPlane = false;
				electronPanel1.NDWindow.Scene.ShowSky = false;

				// Use the backdrop and ground plane color from the preferences
				electronPanel1.NDWindow.Scene.BackdropColor = IxvaBexPreferences.Instance.Graphics.DefaultBackdropColor;
				electronPanel1.NDWindow.Scene.GroundPlaneColor = IxvaBexPreferences.Instance.Graphics.DefaultGroundPlaneColor;

				propertyGridTrail.SelectedObjects = new object[] { m_cTrail };

				if ((m_cTrail!=null) && (m_cTrail is INetDisplayVisualEffect))
				{
					(m_cTrail as INetDisplayVisualEffect).RefreshStateToRenderer();
				}

				// Must run before the animation calls, which read m_cDummyCreatureNDO.
				CreateDummyCreature();
				
				NetDisplayManager.Instance.SetAnimationStance(new NetDisplayObjectCollection(m_cDummyCreatureNDO), ManagedElectron.NWN2_AnimationStance.kStanceRun);
				NetDisplayManager.Instance.AnimateObjects(new NetDisplayObjectCollection(m_cDummyCreatureNDO), 3, true, ManagedElectron.NWN2_AnimPlaybackFlags.kAnimPlaybackFlags_Default);

				NetDisplayTrail cTrail = m_cTrail as NetDisplayTrail;
				// The trail is attached to the dummy item's display object and the helm body-piece
				// slot, so it moves with the running creature.
				cTrail.InstanceToFollow = m_cDummyItemNDO as NetDisplayModel;
				cTrail.ModelToFollow = NWN2_GameModelEnums.NWN2_BodyPieceSlot.kBodyPieceSlot_Helm;
			}
			finally
			{
				NetDisplayManager.Instance.EndTransaction();
			}
		}
		/// <summary>
		/// Links the scene-preferences and animation toolbars to the preview scene and its
		/// selection.
		/// </summary>
		private void TrailEditorForm_Load(object sender, System.EventArgs e)
		{
			this.toolBar2.Scene = electronPanel1.NDWindow.Scene;
			this.toolBarAnimation.Selection = electronPanel1.NDWindow.Scene.Selection;
		}
		/// <summary>
		/// Paints the panel black while the display manager has no connection.
		/// </summary>
		private void panel1_Paint(object sender, PaintEventArgs e)
		{
			if (NWN2NetDisplayManager.Instance.Connected == false)
			{
				e.Graphics.Clear(System.Drawing.Color.Black);
			}
		}
		/// <summary>
		/// Removes the trail from the scene and, if its type has a constructor that takes an
		/// instance of that same type, builds a new trail from the old one. If the type has no such
		/// constructor, the same object is added back.
		/// </summary>
		private void buttonReset_Activate(object sender, System.EventArgs e)
		{
			// Delete the current trail.
			if (m_cTrail != null)
			{
				lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
				{
					electronPanel1.NDWindow.Scene.Objects.Remove(m_cTrail);
				}

				Type cType = m_cTrail.GetType();
				ConstructorInfo cConstructorInfo = cType.GetConstructor(new Type[] { cType });
				if (cConstructorInfo != null)
				{
					m_cTrail = cConstructorInfo.Invoke(new object[] { m_cTrail }) as NetDisplayObject;
				}
			}

			// Setup objects
			m_cTrail.ID = NetDisplayManager.Instance.NextObjectID;
			// The trail gets a fresh ID from NextObjectID before it is added back to the scene.
			lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
			{
				electronPanel1.NDWindow.Scene.Objects.Add(m_cTrail);
			}

			propertyGridTrail.SelectedObjects = new object[] { m_cTrail };
			if ((m_cTrail!=null) && (m_cTrail is INetDisplayVisualEffect))
			{
				(m_cTrail as INetDisplayVisualEffect).RefreshStateToRenderer();
			}
		}
		private void buttonSetTrailInstance_Activate(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Shuts the render window whenever the form closes, including closes that do not go
		/// through INWN2Viewer.Close.
		/// </summary>
		private void TrailEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			electronPanel1.CloseWindow();
		}
		/// <summary>
		/// Reloads textures for every object in the scene, the dummy creature included.
		/// </summary>
		private void buttonReloadTextures_Activate(object sender, System.EventArgs e)
		{
			foreach (NetDisplayObject cNDO in electronPanel1.NDWindow.Scene.Objects)
			{
				NetDisplayManager.Instance.ReloadTextures(cNDO);
			}
		}
		/// <summary>
		/// Builds a creature instance and wraps the item instance in an instance inventory item
		/// placed in the creature's right-hand slot. It then creates the creature's display object
		/// in the preview scene and places it at the origin.
		/// </summary>
		void CreateDummyCreature()
		{
			// Create Dummy Creature Instance
			NWN2CreatureInstance cDummyCreature = new NWN2CreatureInstance();
			cDummyCreature.AppearanceType.Row = 6;
			NWN2ItemInstance cDummyItem = new NWN2ItemInstance();
			cDummyItem.BaseItem.Row = 1;
			cDummyItem.ModelPart1 = 1;
			cDummyItem.ModelPart2 = 1;
			cDummyItem.ModelPart3 = 1;
			
			m_cDummyItem = cDummyItem;			
			cDummyCreature.EquippedItems[NWN2Game.InventorySlot.RightHand].Item = new NWN2InstanceInventoryItem() as NWN2InventoryItem;
			(cDummyCreature.EquippedItems[NWN2Game.InventorySlot.RightHand].Item as NWN2InstanceInventoryItem).Item = cDummyItem;
			m_cDummyCreature = cDummyCreature;


			// Create Creature NDO
			m_cDummyCreatureNDO = NWN2NetDisplayManager.Instance.CreateNDOForInstance(cDummyCreature, electronPanel1.NDWindow.Scene, 0) as NetDisplayObject;
			NWN2NetDisplayManager.Instance.HandleAppearanceChange(cDummyCreature, AppearanceChangeType.Appearance);
			// The item's display object is looked up by using the item instance itself as the tag,
			// after the appearance change has been handled.
			m_cDummyItemNDO = NetDisplayManager.Instance.Objects.GetObjectByTag(m_cDummyItem);

			// Put it in the Scene
			m_cDummyCreatureNDO.Position = new System.Numerics.Vector3(0, 0, 0);
			// Turns the creature a half turn (pi radians) about the Z axis.
			m_cDummyCreatureNDO.Orientation = RHQuaternion.RotationZ((float)System.Math.PI);
			// Position and orientation are set on the object first, then pushed with
			// ChangeType.Absolute so the manager applies them.
			NWN2NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cDummyCreatureNDO), DaltaVex.NetDisplay.ChangeType.Absolute, false, m_cDummyCreatureNDO.Position);
			NWN2NetDisplayManager.Instance.RotateObjects(new NetDisplayObjectCollection(m_cDummyCreatureNDO), DaltaVex.NetDisplay.ChangeType.Absolute, m_cDummyCreatureNDO.Orientation);
		}
	}
}
