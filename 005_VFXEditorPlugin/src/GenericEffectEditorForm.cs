/*
 * Shows one NetDisplayObject effect in a 3D preview panel beside a property grid that edits it.
 * The constructor only stores the effect; electronPanel1_Load puts it into the panel's scene, sets
 * up the view and binds the grid, and the form's Load hands that scene to the toolbars. The reset
 * button swaps the effect for a copy with a new ID, placed at (100, 100, 0). Both the viewer Close
 * call and the form's Closing event close the render window, while the clipboard and save members
 * do no work.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxvaBex;
using IxvaBex.NWN2.Views;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.Utils;

namespace VFXEditorPlugin
{
    public partial class GenericEffectEditorForm : Form, INWN2Viewer, IDisposable, IClipboardSupport
    {
        /// <summary>
        /// The effect is only stored here; it reaches the scene later, in electronPanel1_Load.
        /// </summary>
        public GenericEffectEditorForm(NetDisplayObject cGenericEffect)
        {
            m_cGenericEffect = cGenericEffect;

            this.InitializeComponent();
        }

        /// <summary>
        /// The components container holds sandBarManager1, so it is disposed before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region INWN2Viewer Members



        public object ViewedResource
        {
            get { return m_cGenericEffect; }
        }

        /// <summary>
        /// The render window is closed and true is returned whatever bAttemptToSave says, since
        /// nothing is saved.
        /// </summary>
        bool IxvaBex.NWN2.Views.INWN2Viewer.Close(bool bAttemptToSave)
        {
            this.electronPanel1.CloseWindow();
            return true;
        }

        #endregion

        #region INWN2Viewer Members

        public void OnViewerFocused()
        {
        }

        #endregion

        #region INWN2Viewer Members

        /// <summary>
        /// The object we are editing.
        /// </summary>
        public object UndoAssociatedObject
        {
            get { return m_cGenericEffect; }
        }

        /// <summary>
        /// Save the contents of this editor
        /// </summary>
        /// <returns>The rolling result, unchanged</returns>
        public OEIMessageBoxResult SaveContents(bool bAutoSave, OEIMessageBoxResult rollingResult)
        {
            // Nothing is written, so the caller's result passes through unchanged for both auto
            // and manual saves.
            return rollingResult;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Routes the interface call to the same Dispose(true) path the form uses.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true);
        }

        #endregion

        #region IClipboardSupport Members

        /// <summary>
        /// Copy, cut and paste are all reported as unavailable, and their action methods below are
        /// empty.
        /// </summary>
        public bool CanCopy
        {
            get { return false; }
        }

        public void Copy()
        {
        }

        public bool CanPaste
        {
            get { return false; }
        }

        public void Paste()
        {
        }

        public bool CanCut
        {
            get { return false; }
        }

        public void Cut()
        {
        }

        #endregion

        #region private methods



        private void electronPanel1_Load(object sender, EventArgs e)
        {
            // Returns early under the designer so the render scene is never touched there.
            if (CommonUtils.DesignMode)
                return;

            try
            {
                // The finally block ends this transaction even if adding the effect or setting up
                // the view throws.
                NetDisplayManager.Instance.BeginTransaction();

                // The scene's object list is locked through its SyncRoot for every add or remove,
                // as in buttonReset_Activate.
                lock (this.electronPanel1.NDWindow.Scene.Objects.SyncRoot)
                {
                    this.electronPanel1.NDWindow.Scene.Objects.Add(m_cGenericEffect);
                }

                // The effect starts at the origin, so the camera looks there; a reset later moves
                // it to (100, 100, 0).
                this.electronPanel1.FocusOn(System.Numerics.Vector3.Zero);
                this.electronPanel1.NDWindow.Scene.ShowGroundPlane = false;
                this.electronPanel1.NDWindow.Scene.ShowSky = false;
                this.electronPanel1.NDWindow.Scene.BackdropColor = IxvaBexPreferences.Instance.Graphics.DefaultBackdropColor;
                this.electronPanel1.NDWindow.Scene.GroundPlaneColor = IxvaBexPreferences.Instance.Graphics.DefaultGroundPlaneColor;

                this.electronPanel1.NDWindow.ActiveWindow = true;

                this.propertyGridGenericEffect.SelectedObjects = new object[] { m_cGenericEffect };

                if (m_cGenericEffect != null)
                {
                    // Only effects that implement INetDisplayVisualEffect get their state pushed
                    // to the renderer; other objects are shown as they are.
                    if (m_cGenericEffect is INetDisplayVisualEffect)
                    {
                        (m_cGenericEffect as INetDisplayVisualEffect).RefreshStateToRenderer();
                    }
                }
            }
            finally
            {
                NetDisplayManager.Instance.EndTransaction();
            }
        }

        /// <summary>
        /// The scene only exists once the panel is built, so the toolbars are handed it here rather
        /// than in the constructor.
        /// </summary>
        private void GenericEffectEditorForm_Load(object sender, EventArgs e)
        {
            toolBar2.Scene = this.electronPanel1.NDWindow.Scene;
            toolBarAnimation.Selection = this.electronPanel1.NDWindow.Scene.Selection;
        }

        private void buttonReset_Activate(object sender, EventArgs e)
        {
            if (m_cGenericEffect != null)
            {
                // remove previous effect
                lock (this.electronPanel1.NDWindow.Scene.Objects.SyncRoot)
                {
                    // The old instance leaves the scene before it is copied, so only the new one
                    // stays shown.
                    this.electronPanel1.NDWindow.Scene.Objects.Remove(m_cGenericEffect);
                }

                // clone previous effect
                Type type = m_cGenericEffect.GetType();
                // Looks for a constructor taking one argument of the effect's own type; if there
                // is none, the same instance is reused with a new ID.
                System.Reflection.ConstructorInfo ci = type.GetConstructor(new Type[] { type });

                if (ci != null)
                {
                    m_cGenericEffect = ci.Invoke(new object[] { m_cGenericEffect }) as NetDisplayObject;
                }
            }

            // get new object id
            m_cGenericEffect.ID = NetDisplayManager.Instance.NextObjectID;

            // put the effect in the scene
            lock (this.electronPanel1.NDWindow.Scene.Objects.SyncRoot)
            {
                this.electronPanel1.NDWindow.Scene.Objects.Add(m_cGenericEffect);
            }

            // prepare view
            NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cGenericEffect), ChangeType.Absolute, false, new System.Numerics.Vector3(100, 100, 0));
            // Places the effect at (100, 100, 0) in absolute terms and aims the camera at that
            // same point.
            this.electronPanel1.FocusOn(new System.Numerics.Vector3(100, 100, 0));

            // update property grid
            this.propertyGridGenericEffect.SelectedObjects = new object[] { m_cGenericEffect };

            if (m_cGenericEffect != null)
            {
                if (m_cGenericEffect is INetDisplayVisualEffect)
                {
                    (m_cGenericEffect as INetDisplayVisualEffect).RefreshStateToRenderer();
                }
            }
        }

        private void GenericEffectEditorForm_Closing(object sender, CancelEventArgs e)
        {
            this.electronPanel1.CloseWindow();
        }

        /// <summary>
        /// Reloads textures for every object in the scene, not only the edited effect.
        /// </summary>
        private void buttonReloadTextures_Activate(object sender, EventArgs e)
        {
            foreach (NetDisplayObject ndObject in this.electronPanel1.NDWindow.Scene.Objects)
            {
                NetDisplayManager.Instance.ReloadTextures(ndObject);
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// Replaced by a copy on reset, so ViewedResource and UndoAssociatedObject return the new
        /// instance after that.
        /// </summary>
        private DaltaVex.NetDisplay.NetDisplayObject m_cGenericEffect;

        #endregion
    }
}
