using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using Sano.PersonalProjects.ColorPicker.Controls;
using DaltaVex.UI;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.TORMERENMath;
using DaltaVex.UI.Input;
using DaltaVex.NetDisplay;
using System.Numerics;

namespace DaltaVex.UI
{
	/// <summary>
	/// Wrapper used to instantiate and control ND.
	/// Note that each instance of ElectronPanel uses some resources.  At most 30 panels can hold a window index at a time.
	/// ElectronPanel is sensitive to the order in which its methods are run.  If you change the order of a NetDisplay
	/// method in this class, be sure to test opening the layout after closing it.  Check for "object must be instantiated"
	/// errors in that case.
	/// </summary>
	public class ElectronPanel : UserControl
    {
        #region Property
        /// <summary>
        /// The setter discards its value. The index is fixed by the slot claimed in the
        /// constructor, and it is -1 when all kMaxWindow slots were taken.
        /// </summary>
        [Browsable(true)]
		public int WindowIndex
		{
			get { return windowIdx; }
			set { }
		}

		private int windowIdx = -1;

		/// <summary>
		/// The scene shown in the window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NetDisplayScene Scene
		{
			get
			{
				return m_cScene;
			}
			set
			{
				// While a window is open, it is closed first. The old scene is removed only if
				// this panel created it; then the window reopens with the new scene.
				if (m_bElectronInitialized)
				{
					NetDisplayManager.Instance.CloseWindow(m_cWindow);
					if (m_bOwnsScene)
					{
						NetDisplayManager.Instance.RemoveScene(m_cScene);
					}
				}
				// Assigning null hands ownership to the panel, which then creates its own scene in
				// OpenWindow.
				m_bOwnsScene = (value == null);
				m_cScene = value;

				if (m_bElectronInitialized)
				{
					// OpenWindow returns early while the flag is set, so it must be cleared to
					// reopen.
					m_bElectronInitialized = false;
					this.OpenWindow();
				}
			}
		}

		private bool m_bOwnsScene = true;

		/// <summary>
		/// Camera position.  Applied to the window when set and again
		///  after the window is opened.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Vector3 CameraPosition
		{
			get
			{
				return m_cCameraPosition;
			}
			set
			{
				m_cCameraPosition = value;
				// Before the window opens, only the field is stored. OpenWindow re-applies it
				// afterwards.
				if (m_bElectronInitialized)
				{
					NetDisplayManager.Instance.MoveCamera(m_cWindow, ChangeType.Absolute, m_cCameraPosition);
				}
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RHQuaternion CameraOrientation
		{
			get
			{
				return m_cCameraOrientation;
			}
			set
			{
				m_cCameraOrientation = value;
				if (m_bElectronInitialized)
				{
					NetDisplayManager.Instance.RotateCamera(m_cWindow, ChangeType.Absolute, m_cCameraOrientation);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool widescreenMode
		{
			// This is valid only while a window is open. m_cWindow is null before OpenWindow and
			// after CloseWindow.
			get { return m_cWindow.WidescreenMode; }
			set { m_cWindow.WidescreenMode = value; }
		}

		/// <summary>
		/// The ND window we're drawing into.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NetDisplayWindow NDWindow
		{
			get { return m_cWindow; }
		}

		/// <summary>
		/// The list of classes we hook into to receive input.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InputReceiverCollection Receivers
		{
			get { return m_cInputReceivers; }
		}
		/// <summary>
		/// The InputReceiver for moving the camera.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IElectronPanelInputReceiver CameraMovementReceiver
		{
			get { return m_cCameraMovementReceiver; }
			set
			{
				// A replacement takes the old receiver's position in the list, which keeps the
				// dispatch priority. With no previous receiver, it goes to the front.
				int iIndex = 0;
				if (m_cCameraMovementReceiver != null)
				{
					iIndex = RemoveInputReceiver(m_cCameraMovementReceiver);
				}

				m_cCameraMovementReceiver = value;
				if (m_cCameraMovementReceiver != null)
				{
					m_cInputReceivers.Insert(iIndex, m_cCameraMovementReceiver);
					m_cCameraMovementReceiver.Attach(this);
				}
			}
		}
		/// <summary>
		/// The InputReceiver for moving game objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IElectronPanelInputReceiver ObjectMovementReceiver
		{
			get { return m_cObjectMovementReceiver; }
			set
			{
				// This is the same position-keeping replacement as for CameraMovementReceiver.
				int iIndex = 0;
				if (m_cObjectMovementReceiver != null)
				{
					iIndex = RemoveInputReceiver(m_cObjectMovementReceiver);
				}

				m_cObjectMovementReceiver = value;
				if (m_cObjectMovementReceiver != null)
				{
					m_cInputReceivers.Insert(iIndex, m_cObjectMovementReceiver);
					m_cObjectMovementReceiver.Attach(this);
				}
			}
		}
		/// <summary>
		/// The InputReceiver for selecting game objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IElectronPanelInputReceiver ObjectSelectionReceiver
		{
			get { return m_cObjectSelectionReceiver; }
			set
			{
				// This is the same position-keeping replacement as for CameraMovementReceiver.
				int iIndex = 0;
				if (m_cObjectSelectionReceiver != null)
				{
					iIndex = RemoveInputReceiver(m_cObjectSelectionReceiver);
				}

				m_cObjectSelectionReceiver = value;
				if (m_cObjectSelectionReceiver != null)
				{
					m_cInputReceivers.Insert(iIndex, m_cObjectSelectionReceiver);
					m_cObjectSelectionReceiver.Attach(this);
				}
			}
		}
		/// <summary>
		/// Tells whether or not ElectronPanel owns the Scene it is connected to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool OwnsScene
		{
			get { return m_bOwnsScene; }
		}

		#endregion

		#region Events
		public NDOChangedHandler ObjectTransformChanged;
		public EventHandler SelectionChanged;
		public EventHandler DisplayContextMenu;
		#endregion

		/// <summary>
		/// The lowest free slot in the shared table is claimed under the lock. For example, with
		/// slots 0 and 1 taken it returns 2. It returns -1 when all 30 are in use.
		/// </summary>
		private int RequestFreeWindowIndex()
		{
			int idx = -1;

			lock (sLockObject)
			{
				for (int i = 0; i < sWindowStatus.Length; i++)
				{
					if (!sWindowStatus[i])
					{
						idx = i;
						sWindowStatus[i] = true;
						break;
					}
				}
			}
			return idx;
		}

		/// <summary>
		/// -1 means no slot was claimed, so there is nothing to free.
		/// </summary>
		private void ReturnWindowIndex()
		{
			if (windowIdx != -1)
				sWindowStatus[windowIdx] = false;
		}

		#region private members
		private const int kMaxWindow = 30;
		private NetDisplayScene m_cScene;
		private NetDisplayWindow m_cWindow;
		private bool m_bElectronInitialized;
		private IElectronPanelInputReceiver m_cObjectMovementReceiver;
		private IElectronPanelInputReceiver m_cCameraMovementReceiver;
		private IElectronPanelInputReceiver m_cObjectSelectionReceiver;
		private InputReceiverCollection m_cInputReceivers = new InputReceiverCollection();
		private Vector3 m_cCameraPosition = Vector3.Zero;
		private RHQuaternion m_cCameraOrientation = RHQuaternion.Identity;
		#endregion

		#region ctor/dtor
		public ElectronPanel()
		{
			// The slot is claimed even in design mode, and Dispose returns it in every mode.
			windowIdx = RequestFreeWindowIndex();
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// In design mode no receivers or ND window were created, so there is nothing here to
			// clean up.
			if((!CommonUtils.DesignMode))
			{
				foreach( IElectronPanelInputReceiver cReceiver in m_cInputReceivers )
				{
					IDisposable pkRecvr = cReceiver as IDisposable;
					if (pkRecvr != null)
						pkRecvr.Dispose();
				}
				// If panels aren't detached, OnLostFocus will throw exceptions while disposing.
				if (disposing)
					DetachKeyReceivers();
				CloseWindow();
			}

			if(disposing && components != null)
			{
				components.Dispose();
			}

			// This runs outside the design-mode check because the constructor always claims a
			// slot.
			ReturnWindowIndex();

			base.Dispose( disposing );
		}
		#endregion

		#region Hotkeys
		/// <summary>
		/// Detach key receivers since KeyHookReceiver will survive Electron Panel disposal.
		/// </summary>
		private void DetachKeyReceivers()
		{
			foreach( IElectronPanelInputReceiver cReceiver in m_cInputReceivers )
			{
				KeyInputReceiver cKeyReceiver = cReceiver as KeyInputReceiver;
				if (cKeyReceiver != null)
					cKeyReceiver.Detach();
			}
		}
		#endregion

		#region NetDisplay
		#region Component Designer generated code
		public MousePanel MousePanel;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectronPanel));
			this.MousePanel = new DaltaVex.UI.MousePanel();
			this.SuspendLayout();
			// 
			// MousePanel
			// 
			resources.ApplyResources(this.MousePanel, "MousePanel");
			this.MousePanel.Name = "MousePanel";
			this.MousePanel.ThrottleMouse = false;
			this.MousePanel.Load += new System.EventHandler(this.MousePanel_Load);
			this.MousePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MousePanel_MouseDown);
			this.MousePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MousePanel_MouseMove);
			this.MousePanel.MouseButtonHeld += new System.EventHandler(this.MousePanel_MouseButtonHeld);
			this.MousePanel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MousePanel_KeyUp);
			this.MousePanel.DragHandler += new DaltaVex.UI.MouseDragHandler(this.MousePanel_DragHandler);
			this.MousePanel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MousePanel_KeyPress);
			this.MousePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MousePanel_MouseUp);
			this.MousePanel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MousePanel_KeyDown);
			this.MousePanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.MousePanel_MouseWheel);
			this.MousePanel.LostFocus += new System.EventHandler(this.MousePanel_LostFocus);
			// 
			// ElectronPanel
			// 
			this.Controls.Add(this.MousePanel);
			this.Name = "ElectronPanel";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

		private void MousePanel_LostFocus(object sender, System.EventArgs e)
		{
			// Also check NDWindow to guard against any ND related calls after disposal.
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
				cReceiver.OnLostFocus(sender, e);
		}

		/// <summary>
		/// This does nothing if a window is already open or no manager instance exists. A scene is
		/// created only when the panel owns it and has none yet.
		/// </summary>
		public void OpenWindow()
		{
			// hack for handling NetDisplay not connecting
			if (!m_bElectronInitialized && NetDisplayManager.Instance != null)
			{
				// add the scene
				if (m_bOwnsScene && m_cScene == null)
					NetDisplayManager.Instance.AddScene(out m_cScene);

				NetDisplayManager.Instance.OpenWindow(MousePanel.Handle, m_cScene, windowIdx, out m_cWindow);
				// The flag must be set before the camera self-assignments below, or the setters
				// would not forward the values to the window.
				m_bElectronInitialized = true;

				// Set the camera position and rotation.
				CameraPosition = CameraPosition;
				CameraOrientation = CameraOrientation;
			}
		}

		/// <summary>
		/// This does nothing when no window is open. The scene reference is cleared even when the
		/// scene belongs to someone else.
		/// </summary>
		public void CloseWindow()
		{
			if (m_cWindow != null)
			{
				NetDisplayManager.Instance.CloseWindow(m_cWindow);
				if (m_bOwnsScene && m_cScene != null)
				{
					NetDisplayManager.Instance.RemoveScene(m_cScene);
				}
				m_cWindow = null;
				m_cScene = null;
				m_bElectronInitialized = false;
			}
		}

		private void MousePanel_Load(object sender, System.EventArgs e)
		{
			try
			{
				// hack for handling NetDisplay not connecting
				if ((!CommonUtils.DesignMode) && (NetDisplayManager.Instance != null))
				{
					// We don't want events sent too often... It's bad for performance.
					this.MousePanel.ThrottleMouse = true;

					// create input receivers to handle input for camera movement and object movement,
					// where the caller has not set its own
					m_cCameraMovementReceiver = m_cCameraMovementReceiver ?? new NWN1InputCameraReceiver();
					m_cObjectMovementReceiver = m_cObjectMovementReceiver ?? new NWN1InputGroundMovementReceiver();
					m_cObjectSelectionReceiver = m_cObjectSelectionReceiver ?? new NWN1InputSelectionReceiver();

					// AddInputReceiver inserts at the front, so after these calls the order is
					// ground movement, selection, then camera. Ground movement is asked first.
					AddInputReceiver(m_cCameraMovementReceiver);
					AddInputReceiver(m_cObjectSelectionReceiver);
					AddInputReceiver(m_cObjectMovementReceiver);

					// A scene may already have been assigned through Scene before Load.
					if (m_cScene == null && NetDisplayManager.Instance != null)
					{
						NetDisplayManager.Instance.AddScene(out m_cScene);
						m_bOwnsScene = true;
					}

					// open the window
					OpenWindow();
				}
			}
			catch (System.Exception f)
			{
				// A setup failure is shown to the user instead of escaping the Load event.
				MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_ElectronPanel_MousePanel_Load_MessageBox") + f.ToString());
			}
		}

		private void MousePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Guard against calls after Disposal
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPMouseEventArgs args = new EPMouseEventArgs(e);
			// Receivers are asked in list order, and the first one that sets Handled stops the
			// rest.
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnMouseDown(sender, args);
				if (args.Handled)
					break;
			}
		}

		private void MousePanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPMouseEventArgs args = new EPMouseEventArgs(e);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnMouseUp(sender, args);
				if (args.Handled)
					break;
			}
		}

		private void MousePanel_DragHandler(MousePanel cPanel, ref bool bCancel)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				// bCancel is passed back to MousePanel, and the first receiver that sets it stops
				// the rest.
				cReceiver.OnMouseDrag(cPanel, ref bCancel);
				if (bCancel)
					break;
			}
		}

		private void MousePanel_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPMouseEventArgs args = new EPMouseEventArgs(e);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnMouseWheel(sender, args);
				if (args.Handled)
					break;
			}
		}

		private void MousePanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPMouseEventArgs args = new EPMouseEventArgs(e);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnMouseMove(sender, args);
				if (args.Handled)
					break;
			}
		}

		private void MousePanel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPKeyEventArgs args = new EPKeyEventArgs(e);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnKeyDown(sender, args);
				if (args.Handled)
					break;
			}
		}

		private void MousePanel_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPKeyPressEventArgs args = new EPKeyPressEventArgs(e);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnKeyPress(sender, args);
				if (args.Handled)
					break;
			}
		}

		private void MousePanel_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			EPKeyEventArgs args = new EPKeyEventArgs(e);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				cReceiver.OnKeyUp(sender, args);
				if (args.Handled)
					break;
			}
		}

		// If mouse button is used for dragging
		private void MousePanel_MouseButtonHeld(object sender, System.EventArgs e)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return;
			InputReceiverCollection cReceiversCopy = GetReceivers();
			// This will prevent the mouse from being pegged with events while hanging around in IElectronPanelInputReceiver::OnMouseButtonHeld.
			// Specifically, dialogs would otherwise get pegged.
			bool Handled = false;
			foreach (IElectronPanelInputReceiver cReceiver in cReceiversCopy)
			{
				cReceiver.OnMouseButtonHeld(sender, ref Handled);
				if (Handled)
					break;
			}
		}

		/// <summary>
		/// Asks each input receiver in turn to focus on the position,
		/// stopping at the first one that does.
		/// </summary>
		public void FocusOn(Vector3 cPosition)
		{
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
				if (cReceiver.FocusOn(cPosition))
					break;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if ((CommonUtils.DesignMode) || (NDWindow == null))
				return base.ProcessDialogKey(keyData);
			foreach (IElectronPanelInputReceiver cReceiver in GetReceivers())
			{
				// A receiver returning false makes the panel return false at once. The base
				// dialog-key handling, such as Tab navigation, is skipped for that key.
				if (!cReceiver.ProcessDialogKey(keyData))
					return false;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Black is painted only in the designer, or when ND is disconnected or no window is
			// open. Otherwise the background is left for the renderer. Nothing is painted when no
			// manager instance exists.
			if ((CommonUtils.DesignMode)
			 || (NetDisplayManager.Instance != null && ((!NetDisplayManager.Instance.Connected) || !m_bElectronInitialized)))
				e.Graphics.FillRectangle(Brushes.Black, this.Bounds);
		}
		#region Input
		/// <summary>
		/// Add an input receiver.
		/// </summary>
		/// <param name="cReceiver">Input receiver.</param>
		public void AddInputReceiver(IElectronPanelInputReceiver cReceiver)
		{
			// Duplicates are ignored. A new receiver goes to the front, so the most recently added
			// one is asked first.
			if (!m_cInputReceivers.Contains(cReceiver))
			{
				m_cInputReceivers.Insert(0, cReceiver);
				cReceiver.Attach(this);
			}
		}

		/// <summary>
		/// Remove an input receiver, if it is in the collection.  Returns -1 if not in the collection...
		/// </summary>
		/// <param name="cReceiver">Input receiver.</param>
		public int RemoveInputReceiver(IElectronPanelInputReceiver cReceiver)
		{
			// The former position is returned so that the property setters can insert a
			// replacement at the same place.
			int iPos = m_cInputReceivers.IndexOf(cReceiver);
			if (iPos < 0)
				return (iPos);
			m_cInputReceivers.Remove(cReceiver);
			cReceiver.Detach();
			return (iPos);
		}

		/// <summary>
		/// Return a copy of the receivers list to protect against it being modified by OnLostFocus.
		/// </summary>
		private InputReceiverCollection GetReceivers()
		{
			InputReceiverCollection cReceiversCopy = new InputReceiverCollection();
			foreach (IElectronPanelInputReceiver cReceiver in m_cInputReceivers)
				cReceiversCopy.Add(cReceiver);
			return cReceiversCopy;
		}
		/// <summary>
		/// Object constant used for locking and unlocking object access
		/// </summary>
		private static object sLockObject = new object();
		/// <summary>
		/// This is shared by every panel in the process. true at index i means slot i is taken.
		/// </summary>
		private static bool[] sWindowStatus = new bool[kMaxWindow];
		#endregion
		#endregion
	}
}
