/*
 * Provides a toolbar that shows and edits display options of a NetDisplayScene. Two toggle buttons
 * switch the ground plane and the sky on and off, and two other buttons open a color dialog for
 * the ground-plane and backdrop colors. The Scene property also moves the SceneOptionsChanged
 * subscription, so the toggles' checked state follows changes made elsewhere. Color edits reach
 * the scene live while the dialog is open and are rolled back unless the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Sano.PersonalProjects.ColorPicker.Controls;
using TD.SandBar;

using DaltaVex.NetDisplay;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
	public class ScenePreferencesToolBar : TD.SandBar.ToolBar
	{
		public ScenePreferencesToolBar()
		{
			m_cGroundPlane = new ButtonItem();
			m_cGroundPlaneColor = new ButtonItem();
			m_cSky = new ButtonItem();
			m_cBackdropColor = new ButtonItem();

			m_cGroundPlane.Text = OEILocalization.RMManager.GetString( GetType(), "ES_ScenePreferencesToolBar_ScenePreferencesToolBar_m_cGroundPlane_Text" );
			m_cGroundPlaneColor.Text = OEILocalization.RMManager.GetString( GetType(), "ES_ScenePreferencesToolBar_ScenePreferencesToolBar_m_cGroundPlaneColor_Text" );
			m_cSky.Text = OEILocalization.RMManager.GetString( GetType(), "ES_ScenePreferencesToolBar_ScenePreferencesToolBar_m_cSky_Text" );
			m_cBackdropColor.Text = OEILocalization.RMManager.GetString( GetType(), "ES_ScenePreferencesToolBar_ScenePreferencesToolBar_m_cBackdropColor_Text" );

			// Sky and backdrop color each begin a new toolbar group, which leaves the two
			// ground-plane buttons as the first group.
			m_cSky.BeginGroup = true;
			m_cBackdropColor.BeginGroup = true;

			Items.Add( m_cGroundPlane );
			Items.Add( m_cGroundPlaneColor );
			Items.Add( m_cSky );
			Items.Add( m_cBackdropColor );

			// In the designer no handlers are wired and no scene state is read.
			if ( !CommonUtils.DesignMode )
			{
				m_cGroundPlane.Activate += HandlePreferencesButton;
				m_cGroundPlaneColor.Activate += HandleGroundPlaneColorButton;
				m_cSky.Activate += HandlePreferencesButton;
				m_cBackdropColor.Activate += HandleBackdropColorButton;

				RefreshButtonState();
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// The ground-plane and sky buttons share this handler: the sender decides which flag is
		/// flipped, and then the checked marks are read back from the scene.
		/// </summary>
		private void HandlePreferencesButton(object sender, EventArgs e)
		{
			if ( m_cScene != null )
			{
				if ( sender == m_cGroundPlane )
				{
					Scene.ShowGroundPlane = !Scene.ShowGroundPlane;
				}
				else if ( sender == m_cSky )
				{
					Scene.ShowSky = !Scene.ShowSky;
				}
				RefreshButtonState();
			}
		}

		#region Ground Plane
		private void HandleGroundPlaneColorButton(object sender, EventArgs e)
		{
			if ( m_cScene != null )
			{
				// Kept so a cancelled dialog can restore it, since the change handler below writes
				// every intermediate pick straight to the scene.
				Color oOldColor = m_cScene.GroundPlaneColor;

				ColorEditForm cForm = new ColorEditForm();
				cForm.colorPanel.SelectedColor = m_cScene.GroundPlaneColor;
				cForm.colorPanel.ColorValueChanged += HandleGroundPlaneColorChanged;

				// Any result other than OK, including closing the window, counts as a cancel.
				if ( cForm.ShowDialog() != DialogResult.OK )
				{
					//Revert to our previous color
					m_cScene.GroundPlaneColor = oOldColor;
				}
			}
		}

		/// <summary>
		/// The dialog's panel raises this for each color change, so the scene previews the pick
		/// before the dialog closes.
		/// </summary>
		private void HandleGroundPlaneColorChanged( object sender, EventArgs e )
		{
			Sano.PersonalProjects.ColorPicker.Controls.ColorPanel cColorPanel = sender as Sano.PersonalProjects.ColorPicker.Controls.ColorPanel;
			m_cScene.GroundPlaneColor = cColorPanel.SelectedColor;
		}
		#endregion

		#region Backdrop Color
		private void HandleBackdropColorButton(object sender, EventArgs e)
		{
			if ( m_cScene != null )
			{
				Color oOldColor = m_cScene.BackdropColor;

				ColorEditForm cForm = new ColorEditForm();
				cForm.colorPanel.SelectedColor = m_cScene.BackdropColor;
				cForm.colorPanel.ColorValueChanged += HandleBackdropColorChanged;

				if ( cForm.ShowDialog() != DialogResult.OK )
				{
					//Revert to our previous color
					m_cScene.BackdropColor = oOldColor;
				}
			}
		}

		/// <summary>
		/// Gives the backdrop color the same live preview as the ground-plane handler.
		/// </summary>
		private void HandleBackdropColorChanged( object sender, EventArgs e )
		{
			Sano.PersonalProjects.ColorPicker.Controls.ColorPanel cColorPanel = sender as Sano.PersonalProjects.ColorPicker.Controls.ColorPanel;
			m_cScene.BackdropColor = cColorPanel.SelectedColor;
		}
		#endregion

		private void HandlePreferencesChanged(object sender, EventArgs args)
		{
			RefreshButtonState();
		}

		private void InitializeComponent()
		{
			SuspendLayout();

			ResumeLayout( false );
		}

		/// <summary>
		/// Both toggles are reset first, so with no scene they end unchecked and disabled, and with
		/// a scene their checks mirror ShowGroundPlane and ShowSky. The two color buttons are not
		/// touched here.
		/// </summary>
		private void RefreshButtonState()
		{
			foreach ( ButtonItem cButton in new ButtonItem[] { m_cGroundPlane, m_cSky } )
			{
				cButton.Checked = false;
				cButton.Enabled = m_cScene != null;
			}


			if ( m_cScene != null )
			{
				m_cGroundPlane.Checked = Scene.ShowGroundPlane;
				m_cSky.Checked = Scene.ShowSky;
			}
		}

		private void HandleSceneOptionsChanged(object sender, EventArgs e)
		{
			RefreshButtonState();
		}

		#region Properties
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public NetDisplayScene Scene
		{
			get { return m_cScene; }
			set {
				// Unhook from the old scene before switching so that it no longer refreshes this
				// toolbar; assigning null just disables the toggles.
				if ( m_cScene != null )
				{
					m_cScene.SceneOptionsChanged -= new EventHandler( HandleSceneOptionsChanged );
				}
				m_cScene = value;
				if ( m_cScene != null )
				{
					m_cScene.SceneOptionsChanged += new EventHandler( HandleSceneOptionsChanged );
				}
				RefreshButtonState();
			}
		}
		#endregion

		private ButtonItem m_cGroundPlane;
		private ButtonItem m_cGroundPlaneColor;
		private ButtonItem m_cSky;
		private ButtonItem m_cBackdropColor;
		private NetDisplayScene m_cScene;
	}
}
