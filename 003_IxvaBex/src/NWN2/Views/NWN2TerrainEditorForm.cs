/*
 * Drives the terrain editing side panel. Four mode buttons (elevation, texture, grass, water)
 * choose which rollouts are shown and which brush type is active. The sliders and text boxes in
 * those rollouts become the brush radii, strength, height, grass and water settings, read through
 * the public properties. Slider changes go straight to the active area viewer's display scene
 * through NWN2NetDisplayManager. Replies from the display about a picked terrain tile or water
 * tile come back through HandleSelectTerrain and HandleSelectWater and fill the controls. Each
 * mode keeps its own saved slider positions, swapped on mode change, and edits that alter the
 * terrain are recorded as undo actions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using IxvaBex.NWN2.Views.Input;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO;
using OEILocalization;

using DaltaVex.Actions;
using IxvaBex.Actions;
using IxvaBex.NWN2.NetDisplay;
using System.Xml;

using System.Numerics;

namespace IxvaBex.NWN2.Views
{
    public partial class NWN2TerrainEditorForm : UserControl
    {
        /// <summary>
        /// The color button's back color packed as a 32-bit ARGB integer. buttonColor_Click changes
        /// it, and it is sent to the display as the brush color in every brush update.
        /// </summary>
        [Browsable(false)]
        public int TerrainBrushColor
        {
            get { return this.buttonColor.BackColor.ToArgb(); }
        }

        /// <summary>
        /// Image name of the texture the brush paints. It is set from the texture list, from a
        /// checked tile slot in SetBrushParameters, or in Initialize.
        /// </summary>
        [Browsable(false)]
        public string TerrainBrushTexture
        {
            get { return m_sBrushTexture; }
        }

        /// <summary>
        /// The cursor tint follows the back color the designer gives the active mode button: tomato
        /// for elevation, plum for texture, green for grass. Water mode has no branch here, so it
        /// falls through to WhiteSmoke, as does the case where no mode is checked.
        /// </summary>
        [Browsable(false)]
        public int CursorColor
        {
            get
            {
                if (radioButtonElevation.Checked)
                {
                    return radioButtonElevation.BackColor.ToArgb();
                }
                else if (radioButtonTexture.Checked)
                {
                    return radioButtonTexture.BackColor.ToArgb();
                }
                else if (radioButtonPaintGrass.Checked)
                {
                    return radioButtonPaintGrass.BackColor.ToArgb();
                }
                else
                {
                    return Color.WhiteSmoke.ToArgb();
                }
            }
        }

        /// <summary>
        /// Maps the checked mode button and its checked sub-option to the modification sent to the
        /// display. If the active mode has no sub-option checked, or no mode is checked, the result
        /// falls back to Raise. radioButtonTerrain_CheckedChanged relies on that fallback to detect
        /// the nothing-checked case.
        /// </summary>
        [Browsable(false)]
        public TerrainModificationType TerrainMode
        {
            get
            {
                if (radioButtonElevation.Checked)
                {
                    if (radioButtonRaise.Checked)
                    {
                        return TerrainModificationType.Raise;
                    }
                    else if (radioButtonLower.Checked)
                    {
                        return TerrainModificationType.Lower;
                    }
                    else if (radioButtonSmooth.Checked)
                    {
                        return TerrainModificationType.Smooth;
                    }
                    else if (radioButtonNoise.Checked)
                    {
                        return TerrainModificationType.Noise;
                    }
                    else if (radioButtonFlatten.Checked)
                    {
                        // The Flatten button maps to Height. IncreasePressure and DecreasePressure
                        // test for Height before moving the fourth slider.
                        return TerrainModificationType.Height;
                    }
                    else if (radioButtonWalk.Checked)
                    {
                        return TerrainModificationType.Passable;
                    }
                    else if (radioButtonNoWalk.Checked)
                    {
                        return TerrainModificationType.NotPassable;
                    }
                    else if (radioButtonColor.Checked)
                    {
                        return TerrainModificationType.Color;
                    }
                }
                else if (radioButtonTexture.Checked)
                {
                    // Texture mode has no sub-option; the chosen slot or brush texture decides
                    // what is painted.
                    return TerrainModificationType.Texture;
                }
                else if (radioButtonPaintGrass.Checked)
                {
                    if (radioButtonGrass.Checked)
                    {
                        return TerrainModificationType.Grass;
                    }
                    else if (radioButtonNoGrass.Checked)
                    {
                        return TerrainModificationType.NoGrass;
                    }
                }
                else if (radioButtonPaintWater.Checked)
                {
                    if (radioButtonWater.Checked)
                    {
                        return TerrainModificationType.Water;
                    }
                    else if (radioButtonNoWater.Checked)
                    {
                        return TerrainModificationType.NoWater;
                    }
                }

                return TerrainModificationType.Raise;
            }
        }

        /// <summary>
        /// Zero-based index, 0 to 5, of the checked tile texture slot. It is used to index
        /// m_sTexture. It is -1 when no slot is checked, and every caller tests for that before
        /// indexing.
        /// </summary>
        [Browsable(false)]
        public int TextureMode
        {
            get
            {
                if (radioButtonTexture1.Checked)
                {
                    return 0;
                }
                else if (radioButtonTexture2.Checked)
                {
                    return 1;
                }
                else if (radioButtonTexture3.Checked)
                {
                    return 2;
                }
                else if (radioButtonTexture4.Checked)
                {
                    return 3;
                }
                else if (radioButtonTexture5.Checked)
                {
                    return 4;
                }
                else if (radioButtonTexture6.Checked)
                {
                    return 5;
                }

                return -1;
            }
        }

        /// <summary>
        /// Slider positions below 20 map one to one to the radius. From 20 upward each step adds 4,
        /// so the 0 to 40 slider covers radii 0 to 100. For example, position 25 gives 4 × 5 + 20 =
        /// 40, and position 40 gives 100. ValidateInnerRadius holds the inverse mapping.
        /// </summary>
        [Browsable(false)]
        public float InnerRadius
        {
            get
            {
                if (trackBarInnerRadius.Value < 20)
                {
                    return trackBarInnerRadius.Value;
                }
                else
                {
                    return 4.0f * (((float)trackBarInnerRadius.Value) - 20f) + 20f;
                }
            }
        }

        /// <summary>
        /// Same piecewise mapping as InnerRadius. Position 30 gives 4 × 10 + 20 = 60, and position
        /// 6 stays 6. ValidateOuterRadius inverts it.
        /// </summary>
        [Browsable(false)]
        public float OuterRadius
        {
            get
            {
                if (trackBarOuterRadius.Value < 20)
                {
                    return trackBarOuterRadius.Value;
                }
                else
                {
                    return 4.0f * (((float)trackBarOuterRadius.Value) - 20f) + 20f;
                }
            }
        }

        /// <summary>
        /// For standard and grass brushes, the 0 to 10000 slider is a fraction from 0 to 1; 5000
        /// gives 0.5. For other brush types it is a height in three linear pieces. Positions 0 to
        /// 999 cover −100 to −50 at 20 steps per unit. Positions 1000 to 8999 cover −50 to 50 at 80
        /// steps per unit, giving finer steps near zero. Positions 9000 to 10000 cover 50 to 100.
        /// The default 5000 gives 4000 / 80 − 50 = 0. ValidateHeight holds the inverse.
        /// </summary>
        [Browsable(false)]
        public float TerrainValue
        {
            get
            {
                if (m_eBrushType == BrushType.StandardTerrain || m_eBrushType == BrushType.FloraGrass)
                {
                    return (float)trackBarValue.Value / 10000f;
                }
                else
                {
                    if (trackBarValue.Value < 1000)
                    {
                        return ((float)trackBarValue.Value / 20f) - 100f;
                    }
                    else if (trackBarValue.Value < 9000)
                    {
                        return (((float)trackBarValue.Value - 1000f) / 80f) - 50f;
                    }
                    else
                    {
                        return (((float)trackBarValue.Value - 9000f) / 20f) + 50f;
                    }
                }
            }
        }

        /// <summary>
        /// The fourth slider as a 0 to 1 fraction; 5000 gives 0.5. SetBrushType shows it only for
        /// the flatten brush outside water mode.
        /// </summary>
        public float TerrainValue2
        {
            get
            {
                return (float)trackBarFourth.Value / 10000f;
            }
        }

        /// <summary>
        /// A linear map of the 0 to 100 slider onto 0.2 to 3.0. The default 50 gives 50 × 0.028 +
        /// 0.2 = 1.6. ValidateGrassSize divides by the same slope to go back.
        /// </summary>
        [Browsable(false)]
        public float GrassSize
        {
            get
            {
                return ((float)trackBarGrassSize.Value * 0.028f) + 0.2f;
            }
        }

        /// <summary>
        /// The 0 to 100 slider mapped to 0 to 1 in hundredths, so 35 reads as 0.35.
        /// </summary>
        [Browsable(false)]
        public float GrassVariation
        {
            get
            {
                return ((float)trackBarGrassVariation.Value) * 0.01f;
            }
        }

        /// <summary>
        /// Each water value maps its 0 to 10000 slider linearly onto the range passed to
        /// GetScrollValue. The designer default of 5500 here gives 0.55 × 2 − 1 = 0.1.
        /// </summary>
        [Browsable(false)]
        public float RippleX
        {
            get { return GetScrollValue(trackBarRippleX, -1.0f, 1.0f); }
        }

        [Browsable(false)]
        public float RippleY
        {
            get { return GetScrollValue(trackBarRippleY, -1.0f, 1.0f); }
        }

        /// <summary>
        /// Range 0 to 1, so the designer default of 4710 reads as 0.471.
        /// </summary>
        [Browsable(false)]
        public float Smoothness
        {
            get { return GetScrollValue(trackBarSmoothness, 0.0f, 1.0f); }
        }

        [Browsable(false)]
        public float RefractBias
        {
            get { return GetScrollValue(trackBarRefractBias, 0.0f, 1.0f); }
        }

        /// <summary>
        /// Range 1 to 10, so slider position 0, its designer default, reads as 1.
        /// </summary>
        [Browsable(false)]
        public float RefractPower
        {
            get { return GetScrollValue(trackBarRefractPower, 1.0f, 10.0f); }
        }

        /// <summary>
        /// Direction components lie in −1 to 1. UpdateWaterSliders normalizes each layer's X and Y
        /// pair before sending, so only their ratio matters. The defaults of 8535 for X and Y give
        /// about 0.707 each.
        /// </summary>
        [Browsable(false)]
        public float ScrollDirX1
        {
            get { return GetScrollValue(trackBarScrollDirX1, -1.0f, 1.0f); }
        }

        [Browsable(false)]
        public float ScrollDirY1
        {
            get { return GetScrollValue(trackBarScrollDirY1, -1.0f, 1.0f); }
        }

        /// <summary>
        /// Range 0 to 5. The default 192 reads as 0.0192 × 5 = 0.096.
        /// </summary>
        [Browsable(false)]
        public float ScrollRate1
        {
            get { return GetScrollValue(trackBarScrollRate1, 0.0f, 5.0f); }
        }

        /// <summary>
        /// Range 0 to 360, at 0.036 units per slider step.
        /// </summary>
        [Browsable(false)]
        public float ScrollAngle1
        {
            get { return GetScrollValue(trackBarScrollAngle1, 0.0f, 360.0f); }
        }

        [Browsable(false)]
        public float ScrollDirX2
        {
            get { return GetScrollValue(trackBarScrollDirX2, -1.0f, 1.0f); }
        }

        [Browsable(false)]
        public float ScrollDirY2
        {
            get { return GetScrollValue(trackBarScrollDirY2, -1.0f, 1.0f); }
        }

        [Browsable(false)]
        public float ScrollRate2
        {
            get { return GetScrollValue(trackBarScrollRate2, 0.0f, 5.0f); }
        }

        [Browsable(false)]
        public float ScrollAngle2
        {
            get { return GetScrollValue(trackBarScrollAngle2, 0.0f, 360.0f); }
        }

        [Browsable(false)]
        public float ScrollDirX3
        {
            get { return GetScrollValue(trackBarScrollDirX3, -1.0f, 1.0f); }
        }

        [Browsable(false)]
        public float ScrollDirY3
        {
            get { return GetScrollValue(trackBarScrollDirY3, -1.0f, 1.0f); }
        }

        [Browsable(false)]
        public float ScrollRate3
        {
            get { return GetScrollValue(trackBarScrollRate3, 0.0f, 5.0f); }
        }

        [Browsable(false)]
        public float ScrollAngle3
        {
            get { return GetScrollValue(trackBarScrollAngle3, 0.0f, 360.0f); }
        }

        /// <summary>
        /// The water color button as ARGB. UpdateWaterSliders sends the same color split into 0 to
        /// 1 channels.
        /// </summary>
        [Browsable(false)]
        public int WaterColor
        {
            get { return this.buttonWaterColor.BackColor.ToArgb(); }
        }

        /// <summary>
        /// Slider snapshots, one per mode, written when a mode button is unchecked and read back
        /// when it is checked, so each mode keeps its own radii and strength. Each starts with
        /// inner 6, outer 6 and both values at 5000, matching the designer's slider defaults.
        /// </summary>
        EnvironmentBrush terrainSettings = new EnvironmentBrush(6, 6, 5000, 5000);
        EnvironmentBrush textureSettings = new EnvironmentBrush(6, 6, 5000, 5000);
        EnvironmentBrush grassSettings = new EnvironmentBrush(6, 6, 5000, 5000);
        EnvironmentBrush waterSettings = new EnvironmentBrush(6, 6, 5000, 5000);

        /// <summary>
        /// Holds raw slider positions for one brush, not converted values. Inner and Outer are 0 to
        /// 40 radius positions; Value and Value2 are 0 to 10000. Because this is a struct, writes
        /// through a field or array element such as terrainSettings.Inner change the stored copy. A
        /// write to a copy held in a local variable would be lost.
        /// </summary>
        public struct EnvironmentBrush
        {
            public int Outer
            {
                get { return m_iOuter; }
                set { m_iOuter = value; }
            }

            public int Inner
            {
                get { return m_iInner; }
                set { m_iInner = value; }
            }
            public int Value
            {
                get { return m_iValue; }
                set { m_iValue = value; }
            }
            public int Value2
            {
                get { return m_iValue2; }
                set { m_iValue2 = value; }
            }

            private int m_iOuter;
            private int m_iInner;
            private int m_iValue;
            private int m_iValue2;

            /// <summary>
            /// Arguments go in inner, outer, value, value2 order, as the presets and settings
            /// fields use them.
            /// </summary>
            public EnvironmentBrush(int iInner, int iOuter, int iValue, int iValue2)
            {
                m_iInner = iInner;
                m_iOuter = iOuter;
                m_iValue = iValue;
                m_iValue2 = iValue2;
            }
        }

        /// <summary>
        /// Radius presets for the small, medium, large and giant buttons, at indexes 0 to 3. Only
        /// Inner and Outer are read from them.
        /// </summary>
        EnvironmentBrush[] m_cBrushPresets = new EnvironmentBrush[4];
        /// <summary>
        /// Per-sub-mode slider saves. Elevation sub-modes use the slot at their TerrainMode integer
        /// value, and slot 10 holds the texture brush. SaveBrushParameters writes these slots and
        /// SetBrushParameters reads them back.
        /// </summary>
        EnvironmentBrush[] m_cBrushSaves = new EnvironmentBrush[11];

        /// <summary>
        /// Texture names for the six layers of the last selected tile. HandleSelectTerrain fills
        /// them, the texture list can replace one, and TextureMode indexes them.
        /// </summary>
        string[] m_sTexture = new string[6];
        /// <summary>
        /// Starts empty, so TerrainBrushTexture has no texture until Initialize or a list selection
        /// sets one.
        /// </summary>
        string m_sBrushTexture = string.Empty;
        /// <summary>
        /// Normal map names for the three water layers. They are sent by UpdateWaterSliders and
        /// written to water files.
        /// </summary>
        string[] m_sWaterTextures = new string[3];
        /// <summary>
        /// Names of up to three grass types chosen in listBoxGrass. Only the first m_iGrassCount
        /// entries are current.
        /// </summary>
        string[] m_sGrassNames = new string[3];

        /// <summary>
        /// Tile coordinates of the current selection. A value of −1 in either means no tile is
        /// selected, which keeps the texture list from writing into a slot.
        /// </summary>
        int m_iTileSelectedX = -1;
        int m_iTileSelectedY = -1;
        /// <summary>
        /// The current brush kind, recorded by SetBrushType. It decides how TerrainValue reads the
        /// value slider and whether the value box is validated as a height or a percent.
        /// </summary>
        BrushType m_eBrushType;
        /// <summary>
        /// Set by the UncheckAll helpers. CheckedChanged handlers raised while those helpers clear
        /// buttons then skip clearing the other groups again. Each handler resets it to false.
        /// </summary>
        bool m_bDirtyUpdate;
        /// <summary>
        /// The TerrainMode integer of the elevation sub-mode whose sliders are live.
        /// SaveBrushParameters uses it to write them back to the right m_cBrushSaves slot.
        /// </summary>
        int m_iPrevElevationMode;
        /// <summary>
        /// The number of grass names in m_sGrassNames that are currently selected; at most three
        /// are kept.
        /// </summary>
        int m_iGrassCount;

        public NWN2TerrainEditorForm()
        {
            // Builds the controls, blanks the name arrays, seeds the brush saves and presets, and
            // links each texture slot button to its label.
            InitializeComponent();

            // Slot names start as empty strings rather than null, so name lookups and comparisons
            // can run before any tile is picked.
            for (int i = 0; i < 6; i++)
            {
                m_sTexture[i] = String.Empty;
            }

            for (int i = 0; i < 2; i++)
            {
                m_sGrassNames[i] = String.Empty;
            }

            for (int i = 0; i < 2; i++)
            {
                m_sWaterTextures[i] = "WT_LAKE01_n";
            }

            // Every save slot starts at inner 6, outer 6 and value 5000, the same as the
            // designer's slider defaults.
            for (int i = 0; i < 11; i++)
            {
                m_cBrushSaves[i].Inner = 6;
                m_cBrushSaves[i].Outer = 6;
                m_cBrushSaves[i].Value = 5000;
            }

            // The radius sliders are set again here. UpdateSliders then pushes the brush to the
            // display if an area viewer is already active.
            trackBarInnerRadius.Value = 6;
            trackBarOuterRadius.Value = 6;
            UpdateSliders();

            // Small uses inner 1 and outer 2. Medium, large and giant use equal inner and outer
            // radii of 6, 10 and 15. All are below 20, so the slider position equals the radius.
            m_cBrushPresets[0] = new EnvironmentBrush(1, 2, 5000, 5000);
            m_cBrushPresets[1] = new EnvironmentBrush(6, 6, 5000, 5000);
            m_cBrushPresets[2] = new EnvironmentBrush(10, 10, 5000, 5000);
            m_cBrushPresets[3] = new EnvironmentBrush(15, 15, 5000, 5000);

            // The Tag link lets radioButtonTexture_MouseUp highlight the matching label straight
            // from the clicked button.
            radioButtonTexture1.Tag = labelRadioButtonTexture1;
            radioButtonTexture2.Tag = labelRadioButtonTexture2;
            radioButtonTexture3.Tag = labelRadioButtonTexture3;
            radioButtonTexture4.Tag = labelRadioButtonTexture4;
            radioButtonTexture5.Tag = labelRadioButtonTexture5;
            radioButtonTexture6.Tag = labelRadioButtonTexture6;
        }

        #region Texture Stuff

        /// <summary>
        /// This function updates every time the mouse has been clicked
        /// </summary>
        private void radioButtonGrass_CheckedChanged(object sender, EventArgs e)
        {
            // Raised for both the grass and no-grass buttons, whether they are being checked or
            // cleared. Outside an UncheckAll pass, it clears the texture slots and elevation
            // sub-modes so that only one sub-mode stays checked across the groups.
            if (m_bDirtyUpdate == false)
            {
                UncheckAllTextures();
                UncheckAllElevation();
            }

            // Sliders are saved under the old mode before the mode button changes, so
            // SaveBrushParameters still sees the previous mode.
            SaveBrushParameters();
            // Checking the grass mode button raises radioButtonPaintGrass_CheckedChanged, which
            // loads the grass settings and shows the grass rollouts.
            radioButtonPaintGrass.Checked = true;

            if (IxvaBexMainForm.App.TerrainEditor.GetBrushType() != BrushType.FloraGrass)
            {
                IxvaBexMainForm.App.TerrainEditor.SetBrushType(BrushType.FloraGrass);
            }

            // Cleared before SetBrushParameters, so the handlers raised afterwards act normally.
            m_bDirtyUpdate = false;
            SetBrushParameters();
            ChangeToTerrainBrushMouseMode();
        }

        /// <summary>
        /// Uncheck grass so that only one is checked
        /// </summary>
        private void UncheckAllGrass()
        {
            // Leaves m_bDirtyUpdate true. The handlers these two assignments raise see the flag
            // and skip their own clearing; the calling handler resets it.
            m_bDirtyUpdate = true;
            radioButtonGrass.Checked = false;
            radioButtonNoGrass.Checked = false;
        }

        /// <summary>
        /// This function updates every time the mouse has been clicked
        /// </summary>
        private void radioButtonTexture_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by the six tile slot buttons and the texture brush button. It clears the
            // elevation and grass sub-modes, saves the old sliders, then selects texture mode and
            // the standard brush.
            if (m_bDirtyUpdate == false)
            {
                UncheckAllElevation();
                UncheckAllGrass();
            }

            SaveBrushParameters();
            radioButtonTexture.Checked = true;

            if (IxvaBexMainForm.App.TerrainEditor.GetBrushType() != BrushType.StandardTerrain)
            {
                IxvaBexMainForm.App.TerrainEditor.SetBrushType(BrushType.StandardTerrain);
            }

            m_bDirtyUpdate = false;

            // Restores slot 10's sliders. If a tile slot is checked, that slot's texture also
            // becomes the brush texture.
            SetBrushParameters();
            ChangeToTerrainBrushMouseMode();
        }

        /// <summary>
        /// Uncheck textures so that only one is checked
        /// </summary>
        private void UncheckAllTextures()
        {
            // Clearing a checked slot raises radioButtonTexture_CheckedChanged. The flag set first
            // stops that handler from clearing other groups.
            m_bDirtyUpdate = true;
            radioButtonTexture1.Checked = false;
            radioButtonTexture2.Checked = false;
            radioButtonTexture3.Checked = false;
            radioButtonTexture4.Checked = false;
            radioButtonTexture5.Checked = false;
            radioButtonTexture6.Checked = false;
        }

        /// <summary>
        /// Select the current brush texture in the list box
        /// </summary>
        private void comboBoxTextures_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reselects the list entry whose display text matches the current brush texture.
            UpdateTextureListBox();
        }

        /// <summary>
        /// Set a new texture with the texture picker
        /// </summary>
        private void listBoxTextureNames_SelectedIndexChanged(object sender, EventArgs e)
        {   
            // The chosen entry always becomes the brush texture and the brush button's picture,
            // whatever happens next.
            m_sBrushTexture = (listBoxTextureNames.SelectedItem as TextureListItem).GetImageName();
            radioButtonTextureBrush.BackgroundImage = GetTextureFromListBox(m_sBrushTexture);

            NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

            if (pViewer != null)
            {
                // With a tile selected and a slot checked, the choice replaces that tile layer.
                // The slot name changes, the brush and all six tile names go to the display, the
                // slot pictures refresh and an undo action is recorded. Otherwise only the brush
                // is updated.
                if (m_iTileSelectedX != -1 && m_iTileSelectedY != -1 && TextureMode != -1)
                {
                    m_sTexture[TextureMode] = (listBoxTextureNames.SelectedItem as TextureListItem).GetImageName();

                    m_sBrushTexture = (listBoxTextureNames.SelectedItem as TextureListItem).GetImageName();
                    // The second argument is 1 in paint-terrain mouse mode and 0 otherwise. The
                    // position is Vector3.Zero, and the radii and values come from the app's
                    // terrain editor instance.
                    NWN2NetDisplayManager.Instance.TerrainBrush(pViewer.AreaNetDisplayWindow.Scene, (NWN2AreaViewer.MouseMode == MouseMode.PaintTerrain) ? 1 : 0, 1, Vector3.Zero, IxvaBexMainForm.App.TerrainEditor.InnerRadius, IxvaBexMainForm.App.TerrainEditor.OuterRadius, IxvaBexMainForm.App.TerrainEditor.TerrainValue, IxvaBexMainForm.App.TerrainEditor.TerrainValue2, TerrainBrushColor, CursorColor, TerrainBrushTexture, TerrainMode);
                    // All six layer names are sent, not just the one that changed.
                    NWN2NetDisplayManager.Instance.TerrainTexture(pViewer.AreaNetDisplayWindow.Scene, m_iTileSelectedX, m_iTileSelectedY, m_sTexture[0], m_sTexture[1], m_sTexture[2], m_sTexture[3], m_sTexture[4], m_sTexture[5]);
                    radioButtonTexture1.BackgroundImage = GetTextureFromListBox(m_sTexture[0]);
                    radioButtonTexture2.BackgroundImage = GetTextureFromListBox(m_sTexture[1]);
                    radioButtonTexture3.BackgroundImage = GetTextureFromListBox(m_sTexture[2]);
                    radioButtonTexture4.BackgroundImage = GetTextureFromListBox(m_sTexture[3]);
                    radioButtonTexture5.BackgroundImage = GetTextureFromListBox(m_sTexture[4]);
                    radioButtonTexture6.BackgroundImage = GetTextureFromListBox(m_sTexture[5]);

                    // The action is created after the display has been told of the change.
                    // RecordModifiedState is called before the action is added to the manager.
                    NWN2TerrainAction pAction = new NWN2TerrainAction(pViewer.AreaNetDisplayWindow.Scene);

                    pAction.RecordModifiedState();
                    ActionManager.Manager.AddAction(pAction);
                }
                else
                {
                    // Without a tile slot target, the new texture only changes the brush preview.
                    NWN2NetDisplayManager.Instance.TerrainBrush(pViewer.AreaNetDisplayWindow.Scene, (NWN2AreaViewer.MouseMode == MouseMode.PaintTerrain) ? 1 : 0, 1, Vector3.Zero, IxvaBexMainForm.App.TerrainEditor.InnerRadius, IxvaBexMainForm.App.TerrainEditor.OuterRadius, IxvaBexMainForm.App.TerrainEditor.TerrainValue, IxvaBexMainForm.App.TerrainEditor.TerrainValue2, TerrainBrushColor, CursorColor, TerrainBrushTexture, TerrainMode);
                }

                // Returns the viewer to terrain painting so the new texture can be used at once.
                ChangeToTerrainBrushMouseMode();
            }
        }
       
        /// <summary>
        /// Update the list box with the current texture selected
        /// </summary>
        private void UpdateTextureListBox()
        {
            // Matching uses item.ToString(), the display text. Assigning SelectedItem raises
            // SelectedIndexChanged when the selection actually changes, which runs
            // listBoxTextureNames_SelectedIndexChanged.
            string sName = TerrainBrushTexture;

            if (sName == null)
            {
                return;
            }

            foreach (TextureListItem item in listBoxTextureNames.Items)
            {
                if (item.ToString() == sName)
                {
                    listBoxTextureNames.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Find the item from the list box using the name
        /// </summary>
        private Bitmap GetTextureFromListBox(string sName)
        {
            // A linear search by image name that returns null when no entry matches. Assigning
            // that null to a BackgroundImage clears the picture.
            foreach (TextureListItem item in listBoxTextureNames.Items)
            {
                if (item.GetImageName() == sName)
                {
                    return item.Image as Bitmap;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the display name of a texture from the list box.
        /// </summary>
        private string GetTextureNameFromListBox(string sName)
        {
            // The same search, returning the display text or null. A null Text on a label shows as
            // empty.
            foreach (TextureListItem item in listBoxTextureNames.Items)
            {
                if (item.GetImageName() == sName)
                {
                    return item.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Get the texture at an index
        /// </summary>
        public string GetTexture(int iIndex)
        {
            // The index must be 0 to 5; any other value throws IndexOutOfRangeException.
            return m_sTexture[iIndex];
        }

            #endregion

        #region Elevation Stuff

        /// <summary>
        /// This function updates every time the mouse has been clicked
        /// </summary>
        private void radioButtonElevation_CheckedChanged(object sender, EventArgs e)
        {
            // Wired to every elevation sub-mode button except Flatten, and raised both when one is
            // checked and when one is cleared.
            if (m_bDirtyUpdate == false)
            {
                UncheckAllTextures();
                UncheckAllGrass();  
            }

            SaveBrushParameters();

            // Only a newly checked button switches on elevation mode. The button cleared in the
            // same change leaves the mode alone.
            if ((sender as RadioButton).Checked)
            {
                radioButtonElevation.Checked = true;
            }

            m_bDirtyUpdate = false;

            SetBrushParameters();
            ChangeToTerrainBrushMouseMode();

            // The walk and no-walk modes switch the surface mesh display on. Leaving them does not
            // switch it off here.
            if (sender == radioButtonNoWalk || sender == radioButtonWalk)
            {
                IxvaBexMainForm.App.SurfaceMeshVisible = true;
            }
       }

        /// <summary>
        /// This function updates every time the mouse has been clicked
        /// </summary>
        private void radioButtonElevationFlatten_CheckedChanged(object sender, EventArgs e)
        {
            // Works like the elevation handler but also swaps the brush type. A checked Flatten
            // switches to the flatten brush and shows the value as a height. A cleared Flatten
            // returns to the standard brush and a percentage.
            if (m_bDirtyUpdate == false)
            {
                UncheckAllTextures();
                UncheckAllGrass();
            }

            SaveBrushParameters();

            if ((sender as RadioButton).Checked)
            {
                radioButtonElevation.Checked = true;
            }

            if (radioButtonFlatten.Checked)
            {
                IxvaBexMainForm.App.TerrainEditor.SetBrushType(BrushType.FlattenTerrain);
                SetBrushParameters();
                // The text is written before ValidateHeight so that the height is parsed back into
                // the slider, snapping to a valid position.
                textBoxValue.Text = TerrainValue.ToString();
                ValidateHeight();
                UpdateSliders();
            }
            else
            {
                IxvaBexMainForm.App.TerrainEditor.SetBrushType(BrushType.StandardTerrain);
                SetBrushParameters();
                // Slider 5000 shows as 50 here; ValidatePressure then appends the percent sign.
                textBoxValue.Text = ((float)trackBarValue.Value / 100f).ToString();
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
                UpdateSliders();
            }

            ChangeToTerrainBrushMouseMode();
            m_bDirtyUpdate = false;
        }

        /// <summary>
        /// Uncheck elevations so that only one is checked
        /// </summary>
        private void UncheckAllElevation()
        {
            // Clearing the currently checked sub-mode raises its handler, which sees the flag and
            // does not clear the other groups.
            m_bDirtyUpdate = true;
            radioButtonRaise.Checked = false;
            radioButtonLower.Checked = false;
            radioButtonSmooth.Checked = false;
            radioButtonNoise.Checked = false;
            radioButtonFlatten.Checked = false;
            radioButtonWalk.Checked = false;
            radioButtonNoWalk.Checked = false;
            radioButtonColor.Checked = false;
        }
        #endregion

        /// <summary>
        /// Callback for when we get a "select terrain" message. Here it
        /// is possible to get the 1x1 tile and it's texture names
        /// </summary>
        public void HandleSelectTerrain(byte[] cMessage, ref bool bCancel)
        {
            // Cancelled messages are ignored, and so are messages that arrive when the active
            // viewer is not an area viewer.
            if (!bCancel)
            {
                NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
                if (pViewer != null)
                {
                    // The message is read in this order: scene ID as Int32, tile X and Y as Int32,
                    // then six length-prefixed strings for the tile's texture layers.
                    BinaryReader cReader = new BinaryReader ( new System.IO.MemoryStream (cMessage));

                    // A reply for a different scene throws instead of updating the panel.
                    if( cReader.ReadInt32() != pViewer.AreaNetDisplayWindow.Scene.ID )
                    {
                        throw new Exception( "Got set start location back for the wrong scene" );
                    }

                    m_iTileSelectedX = cReader.ReadInt32 ();
                    m_iTileSelectedY = cReader.ReadInt32 ();
                    m_sTexture[0] = cReader.ReadString();
                    m_sTexture[1] = cReader.ReadString();
                    m_sTexture[2] = cReader.ReadString();
                    m_sTexture[3] = cReader.ReadString();
                    m_sTexture[4] = cReader.ReadString();
                    m_sTexture[5] = cReader.ReadString();
                    
                    // Each slot picture is assigned only when it differs from the current one.
                    Image pTexture0 = GetTextureFromListBox(m_sTexture[0]);

                    if (radioButtonTexture1.BackgroundImage != pTexture0)
                    {
                        radioButtonTexture1.BackgroundImage = pTexture0;
                    }

                    Image pTexture1 = GetTextureFromListBox(m_sTexture[1]);

                    if (radioButtonTexture2.BackgroundImage != pTexture1)
                    {
                        radioButtonTexture2.BackgroundImage = pTexture1;
                    }

                    Image pTexture2 = GetTextureFromListBox(m_sTexture[2]);

                    if (radioButtonTexture3.BackgroundImage != pTexture2)
                    {
                        radioButtonTexture3.BackgroundImage = pTexture2;
                    }

                    Image pTexture3 = GetTextureFromListBox(m_sTexture[3]);

                    if (radioButtonTexture4.BackgroundImage != pTexture3)
                    {
                        radioButtonTexture4.BackgroundImage = pTexture3;
                    }

                    Image pTexture4 = GetTextureFromListBox(m_sTexture[4]);

                    if (radioButtonTexture5.BackgroundImage != pTexture4)
                    {
                        radioButtonTexture5.BackgroundImage = pTexture4;
                    }

                    Image pTexture5 = GetTextureFromListBox(m_sTexture[5]);

                    if (radioButtonTexture6.BackgroundImage != pTexture5)
                    {
                        radioButtonTexture6.BackgroundImage = pTexture5;
                    }

                    // Labels show the display text of each layer's texture, or nothing when the
                    // name is not in the list.
                    labelRadioButtonTexture1.Text = GetTextureNameFromListBox(m_sTexture[0]);
                    labelRadioButtonTexture2.Text = GetTextureNameFromListBox(m_sTexture[1]);
                    labelRadioButtonTexture3.Text = GetTextureNameFromListBox(m_sTexture[2]);
                    labelRadioButtonTexture4.Text = GetTextureNameFromListBox(m_sTexture[3]);
                    labelRadioButtonTexture5.Text = GetTextureNameFromListBox(m_sTexture[4]);
                    labelRadioButtonTexture6.Text = GetTextureNameFromListBox(m_sTexture[5]);

                    // Slot 0 always stays enabled. Later slots with an empty name are unchecked
                    // and disabled.
                    bool[] bEnableButtons = new bool[6] { true, true, true, true, true, true };
                    RadioButton[] pButtons = new RadioButton[6] { this.radioButtonTexture1, this.radioButtonTexture2, this.radioButtonTexture3, this.radioButtonTexture4, this.radioButtonTexture5, this.radioButtonTexture6 };                    

                    // fix up texture check state
                    for (int i = 0; i < 6; i++)
                    {
                        if (m_sTexture[i] == string.Empty && i > 0)
                        {
                            pButtons[i].Checked = false;
                            bEnableButtons[i] = false;
                        }
                    }                    

                    for (int i = 0; i < 6; i++)
                    {
                        pButtons[i].Enabled = bEnableButtons[i];
                    }

                    // The label shows, for example, "x: 12 y: 7".
                    labelSelectedTerrainPosition.Text = string.Format ("x: {0} y: {1}", m_iTileSelectedX, m_iTileSelectedY);

                    // The parent is the group box that holds the six slots.
                    radioButtonTexture6.Parent.ResumeLayout();

                    // Moves the list selection to the current brush texture and returns the viewer
                    // to terrain painting.
                    UpdateTextureListBox();
                    ChangeToTerrainBrushMouseMode();
                }
            }
        }

        /// <summary>
        /// Setup the combo box and list boxes
        /// </summary>
        public void Initialize()
        {
            // Rebuilds all three kinds of list from 2DA tables: terrain from the terrainmaterials
            // Terrain column, grass from the grass Texture column, water from the water Water
            // column. Each populated row gets a bitmap found by its name.
            TwoDAColumn cTile = TwoDAManager.Instance.Get("terrainmaterials").Columns["Terrain"];
            
            // A per-user override folder under the Personal folder. The trailing slash matters,
            // because the subfolder name is added later by string concatenation.
            string sUserDir = Path.Combine ( Environment.GetFolderPath ( Environment.SpecialFolder.Personal ), "Neverwinter Nights 2/IxvaBex/" );
            
            // Lists are cleared first, so calling Initialize again does not duplicate entries.
            listBoxTextureNames.Items.Clear();
            listBoxGrass.Items.Clear();
            listBoxWater1.Items.Clear();
            listBoxWater2.Items.Clear();
            listBoxWater3.Items.Clear();

            for (int i = 0; i < cTile.Count; i++)
            {
                Bitmap pBitMap = null;

                if(cTile.IsPopulatedValue(i))
                {
                    // Candidate files in the base folder, the first and second expansion folders,
                    // and the user folder.
                    string sPath = Path.Combine( ResourceManager.Instance.BaseDirectory, "IxvaBex/Terrain/" + cTile[i] + ".bmp");
                      string sPathX1 = Path.Combine ( ResourceManager.Instance.BaseDirectory, "IxvaBex_X1/Terrain/" + cTile[i] + ".bmp" );
                       string sPathX2 = Path.Combine ( ResourceManager.Instance.BaseDirectory, "IxvaBex_X2/Terrain/" + cTile[i] + ".bmp" );
                    string sUserPath = Path.Combine ( sUserDir + "Terrain", cTile[i] + ".bmp");

                    // Check user path first
                    if (!File.Exists(sUserPath))
                    {
                        // The lookup order is user folder, second expansion, first expansion, then
                        // base. The last step assigns the base path even if that file does not
                        // exist, leaving the load below to fail.
                        sUserPath = sPathX2;
                    }

                    // Then check expansion path
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPathX1;
                    }                    

                    // Then check base path
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPath;
                    }

                    // A failed load shows a message and skips the row, so the list can hold fewer
                    // entries than the table.
                    try
                    {
                        // Clone from the loaded bitmap so we don't throw a gdi+ error
                        Bitmap pBitMapOld = new Bitmap(sUserPath);
                        pBitMap = pBitMapOld.Clone() as Bitmap;
                        // Disposing the original releases the file that GDI+ keeps open for a
                        // bitmap loaded from a path; the clone keeps the pixels.
                        pBitMapOld.Dispose();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(string.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2TerrainEditorForm_ErrorTerrainIconNotFound_MessageBox"), cTile[i],sPath, sPathX1));
                        continue;
                    }

                    // The 2DA reference names the table, its STR_REF column and row i.
                    TextureListItem pItem = new TextureListItem(pBitMap, cTile.LiteralValue(i), new TwoDAReference("terrainmaterials", "STR_REF", true, i));

                    listBoxTextureNames.Items.Add(pItem);
                }
            }
            
            // Select something already
            if (listBoxTextureNames.Items.Count > 0)
            {
                // Selecting the first entry raises SelectedIndexChanged, which sets
                // m_sBrushTexture and may push the brush to the display. The next line then
                // overwrites m_sBrushTexture with the entry's display text.
                listBoxTextureNames.SelectedItem = listBoxTextureNames.Items[0];
            }

            m_sBrushTexture = listBoxTextureNames.SelectedItem.ToString();

            cTile = TwoDAManager.Instance.Get("grass").Columns["Texture"];

            for (int i = 0; i < cTile.Count; i++)
            {
                Bitmap pBitMap = null;

                if (cTile.IsPopulatedValue(i))
                {
                    // Grass and water paths are built by concatenation rather than Path.Combine,
                    // with the same search order as terrain.
                    string sPath = ResourceManager.Instance.BaseDirectory + "/IxvaBex/Grass/" + cTile[i] + ".bmp";
                      string sPathX1 = ResourceManager.Instance.BaseDirectory + "/IxvaBex_X1/Grass/" + cTile[i] + ".bmp";
                       string sPathX2 = ResourceManager.Instance.BaseDirectory + "/IxvaBex_X2/Grass/" + cTile[i] + ".bmp";
                    string sUserPath = Path.Combine(sUserDir + "Grass", cTile[i] + ".bmp");

                    // Check user path first
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPathX2;
                    }

                    // Then check expansion path
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPathX1;
                    }

                    // Then check base path
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPath;
                    }

                    try
                    {
                        // Clone from the loaded bitmap so we don't throw a gdi+ error
                        Bitmap pBitMapOld = new Bitmap(sUserPath);
                        pBitMap = pBitMapOld.Clone() as Bitmap;
                        pBitMapOld.Dispose();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(string.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2TerrainEditorForm_ErrorTerrainIconNotFound_MessageBox"), cTile[i], sPath, sPathX1));
                        continue;
                    }

                    TextureListItem pItem = new TextureListItem(pBitMap, cTile[i], new TwoDAReference("grass", "STR_REF", true, i));

                    listBoxGrass.Items.Add(pItem);
                }
            }

            // Sorting is applied again and the selection cleared, so no grass type starts chosen.
            listBoxGrass.Sorted = true;
            listBoxGrass.SelectedItem = null;

            cTile = TwoDAManager.Instance.Get("water").Columns["Water"];

            for (int i = 0; i < cTile.Count; i++)
            { 
                Bitmap pBitMap = null;

                if (cTile.IsPopulatedValue(i))
                {
                    string sPath = ResourceManager.Instance.BaseDirectory + "/IxvaBex/Water/" + cTile[i] + ".bmp";
                      string sPathX1 = ResourceManager.Instance.BaseDirectory + "/IxvaBex_X1/Water/" + cTile[i] + ".bmp";
                       string sPathX2 = ResourceManager.Instance.BaseDirectory + "/IxvaBex_X2/Water/" + cTile[i] + ".bmp";
                    string sUserPath = Path.Combine(sUserDir + "Water", cTile[i] + ".bmp");

                    // Check user path first
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPathX2;
                    }

                    // Then check expansion path
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPathX1;
                    }

                    // Then check base path
                    if (!File.Exists(sUserPath))
                    {
                        sUserPath = sPath;
                    }

                    // Water differs from the other lists: a missing file shows the message, but
                    // the row is still added with a null picture, which the draw handlers skip.
                    if (File.Exists(sUserPath))
                    {
                        // Clone from the loaded bitmap so we don't throw a gdi+ error
                        Bitmap pBitMapOld = new Bitmap(sUserPath);
                        pBitMap = pBitMapOld.Clone() as Bitmap;
                        pBitMapOld.Dispose();
                    }
                    else
                    {
                        MessageBox.Show(string.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2TerrainEditorForm_ErrorTerrainIconNotFound_MessageBox"), cTile[i], sPath, sPathX1));
                    }

                    // The same item instance is added to all three layer lists.
                    TextureListItem pItem = new TextureListItem(pBitMap, cTile[i], new TwoDAReference("water", "STR_REF", true, i));

                    listBoxWater1.Items.Add(pItem);
                    listBoxWater2.Items.Add(pItem);
                    listBoxWater3.Items.Add(pItem);
                }
            }

            // Select something already
            if (listBoxWater1.Items.Count > 0)
            {
                // Each selection raises that list's handler, which stores the layer's normal map
                // and pushes the water properties.
                listBoxWater1.SelectedItem = listBoxWater1.Items[0];
                listBoxWater2.SelectedItem = listBoxWater2.Items[0];
                listBoxWater3.SelectedItem = listBoxWater3.Items[0];
            }
        }

        public void saveTerrainSettings()
        {
            // Only the terrain snapshot records the fourth slider. The texture, grass and water
            // snapshots keep Value2 at its constructed 5000.
            terrainSettings.Inner = trackBarInnerRadius.Value;
            terrainSettings.Outer = trackBarOuterRadius.Value;
            terrainSettings.Value = trackBarValue.Value;
            terrainSettings.Value2 = trackBarFourth.Value;
        }

        public void saveTextureSettings()
        {
            textureSettings.Inner = trackBarInnerRadius.Value;
            textureSettings.Outer = trackBarOuterRadius.Value;
            textureSettings.Value = trackBarValue.Value;
        }

        public void saveGrassSettings()
        {
            grassSettings.Inner = trackBarInnerRadius.Value;
            grassSettings.Outer = trackBarOuterRadius.Value;
            grassSettings.Value = trackBarValue.Value;
        }

        public void saveWaterSettings()
        {
            waterSettings.Inner = trackBarInnerRadius.Value;
            waterSettings.Outer = trackBarOuterRadius.Value;
            waterSettings.Value = trackBarValue.Value;
        }

        public void loadTerrainSettings()
        {
            // Assigning slider values raises their ValueChanged handlers, which already refresh
            // the text boxes. The text is then rewritten to match the brush type.
            trackBarInnerRadius.Value = terrainSettings.Inner;
            trackBarOuterRadius.Value = terrainSettings.Outer;
            trackBarValue.Value = terrainSettings.Value;
            trackBarFourth.Value = terrainSettings.Value2;
            // For the flatten brush, the value box shows a height and the fourth slider is
            // revalidated. Otherwise a saved 5000 becomes "50%", using the current culture's
            // percent symbol.
            if (m_eBrushType == BrushType.FlattenTerrain)
            {
                textBoxValue.Text = TerrainValue.ToString();
                ValidateHeight();
                ValidatePressure(trackBarFourth, textBoxFourth, TerrainValue2);
            }
            else
            {
                textBoxValue.Text = ((float)terrainSettings.Value / 100f).ToString() + NumberFormatInfo.CurrentInfo.PercentSymbol;
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
            }
            UpdateSliders();
        }

        public void loadTextureSettings()
        {
            trackBarInnerRadius.Value = textureSettings.Inner;
            trackBarOuterRadius.Value = textureSettings.Outer;
            trackBarValue.Value = textureSettings.Value;
            trackBarFourth.Value = textureSettings.Value2;
            // Both boxes first get plain percentages, such as 50 for 5000. The branch below then
            // adds the sign or treats the value as a height.
            textBoxValue.Text = ((float)textureSettings.Value / 100f).ToString();
            textBoxFourth.Text = ((float)textureSettings.Value2 / 100f).ToString();
            if (m_eBrushType == BrushType.FlattenTerrain)
            {
                ValidateHeight();
            }
            else
            {
                textBoxValue.Text = ((float)textureSettings.Value / 100f).ToString() + NumberFormatInfo.CurrentInfo.PercentSymbol;
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
            }
            UpdateSliders();
        }

        public void loadGrassSettings()
        {
            trackBarInnerRadius.Value = grassSettings.Inner;
            trackBarOuterRadius.Value = grassSettings.Outer;
            trackBarValue.Value = grassSettings.Value;
            // Grass uses the FloraGrass brush, so when this runs from
            // radioButtonPaintGrass_CheckedChanged the percent branch applies.
            textBoxValue.Text = ((float)grassSettings.Value / 100f).ToString();
            if (m_eBrushType == BrushType.FlattenTerrain)
            {
                ValidateHeight();
            }
            else
            {
                textBoxValue.Text = ((float)grassSettings.Value / 100f).ToString() + NumberFormatInfo.CurrentInfo.PercentSymbol;
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
            }
            UpdateSliders();
        }

        public void loadWaterSettings()
        {
            trackBarInnerRadius.Value = waterSettings.Inner;
            trackBarOuterRadius.Value = waterSettings.Outer;
            trackBarValue.Value = waterSettings.Value;
            // Water uses the flatten brush. When this runs from
            // radioButtonPaintWater_CheckedChanged, the value box holds a height and
            // ValidateHeight applies.
            textBoxValue.Text = TerrainValue.ToString();
            if (m_eBrushType == BrushType.FlattenTerrain)
            {
                ValidateHeight();
            }
            else
            {
                textBoxValue.Text += NumberFormatInfo.CurrentInfo.PercentSymbol;
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
            }
            UpdateSliders();
        }

        /// <summary>
        /// Flatten the terrain under this point
        /// </summary>
        private void buttonFlattenUnder_Click(object sender, EventArgs e)
        {
            // Sends a flatten request for the scene and records it as an undo action. Nothing
            // happens when no area viewer is active.
            NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (pViewer != null)
            {
                NWN2NetDisplayManager.Instance.TerrainFlatten(pViewer.AreaNetDisplayWindow.Scene);
                NWN2TerrainAction pAction = new NWN2TerrainAction(pViewer.AreaNetDisplayWindow.Scene);

                pAction.RecordModifiedState();
                ActionManager.Manager.AddAction(pAction);
            }
        }

        /// <summary>
        /// Draw the image and name of a texture
        /// </summary>
        private void listBoxTextureNames_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Items are drawn as a 64×64 picture at the left, with the name along the bottom edge
            // to its right. A null picture leaves only the name. Index -1, drawn when an empty
            // list takes the focus, leaves only the background.
            e.DrawBackground();
            if (e.Index < 0)
                return;
            
            TextureListItem pItem = listBoxTextureNames.Items[e.Index] as TextureListItem;
            
            if (pItem.Image != null)
            {
                e.Graphics.DrawImage(pItem.Image, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 64, 64));
            }

            e.Graphics.DrawString(pItem.ToString(), Font, SystemBrushes.WindowText, new Rectangle(e.Bounds.Left + 68, e.Bounds.Bottom - 16, e.Bounds.Width - 68, e.Bounds.Height), StringFormat.GenericDefault);

            e.DrawFocusRectangle();
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            // Opens the color editor at the current brush color as a modal dialog owned by the
            // main form.
            Sano.PersonalProjects.ColorPicker.Controls.ColorEditForm cColorEdit = new Sano.PersonalProjects.ColorPicker.Controls.ColorEditForm();

            cColorEdit.colorPanel.SelectedColor = this.buttonColor.BackColor;

            Color original = this.buttonColor.BackColor;

            // OK keeps the choice and switches to painting; any other result restores the original
            // color.
            if (cColorEdit.ShowDialog(IxvaBexMainForm.App) == DialogResult.OK)
            {
                this.buttonColor.BackColor = cColorEdit.colorPanel.SelectedColor;
                ChangeToTerrainBrushMouseMode();
            }
            else
            {
                this.buttonColor.BackColor = original;
            }
        }

        private void buttonTextureFill_Click(object sender, EventArgs e)
        {
            // Asks for confirmation first. Any answer other than Cancel fills the scene's texture,
            // records an undo action and clears the slot buttons.
            NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (pViewer != null)
            {
                if (MessageBox.Show(this, RMManager.GetString(this.GetType(), "ES_NWN2TerrainEditorForm_buttonTextureFill_Click_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OKCancel) != DialogResult.Cancel)
                {
                    NWN2NetDisplayManager.Instance.TerrainModify(pViewer.AreaNetDisplayWindow.Scene, TerrainModificationType.FillTexture, 0);
                    NWN2TerrainAction pAction = new NWN2TerrainAction(pViewer.AreaNetDisplayWindow.Scene);

                    pAction.RecordModifiedState();
                    ActionManager.Manager.AddAction(pAction);
                    UncheckAllTextures();
                }
            }
        }

        /// <summary>
        /// Reset the selected tile
        /// </summary>
        public void ResetSelectedTile()
        {
            // Back to the no-selection state. The texture list then only changes the brush, and
            // the position label is blanked.
            m_iTileSelectedX = m_iTileSelectedY = -1;
            labelSelectedTerrainPosition.Text = "x: y: ";
        }

        private void radioButtonTerrain_CheckedChanged(object sender, EventArgs e)
        {
            // Raised when the elevation mode button is checked or cleared. When checked, it
            // chooses the flatten or standard brush from the Flatten sub-mode, restores the
            // terrain sliders and shows only the brush and terrain rollouts. When cleared, it
            // saves the sliders into terrainSettings.
            if (radioButtonElevation.Checked)
            {
                SetBrushType(radioButtonFlatten.Checked ? BrushType.FlattenTerrain : BrushType.StandardTerrain); 
                loadTerrainSettings();

                SuspendLayouts();
                HideAllRollouts();

                expandoBrush.Visible = true;
                expandoTerrain.Visible = true;

                // TerrainMode returns Raise as a fallback, so this catches the case where no
                // sub-mode is checked and checks Raise.
                if (TerrainMode == TerrainModificationType.Raise && radioButtonRaise.Checked == false)
                {
                    radioButtonRaise.Checked = true;
                }

                ResumeLayouts();
            }
            else
            {
                saveTerrainSettings();
            }
            ChangeToTerrainBrushMouseMode();
        }

        private void radioButtonTexturing_CheckedChanged(object sender, EventArgs e)
        {
            // Texture mode uses the standard brush and shows the brush, texture and selection
            // rollouts.
            if (radioButtonTexture.Checked)
            {
                SetBrushType(BrushType.StandardTerrain);
                loadTextureSettings();

                SuspendLayouts();

                HideAllRollouts();
                
                expandoBrush.Visible = true;
                expandoTexture.Visible = true;
                expandoSelection.Visible = true;

                ResumeLayouts();
            }
            else
            {
                saveTextureSettings();
            }

            ChangeToTerrainBrushMouseMode();
        }

        private void radioButtonPaintGrass_CheckedChanged(object sender, EventArgs e)
        {
            // Grass mode shows the brush, tools and grass rollouts. It then checks the grass
            // sub-mode, which raises radioButtonGrass_CheckedChanged.
            if (radioButtonPaintGrass.Checked)
            {
                SetBrushType(BrushType.FloraGrass);
                loadGrassSettings();

                SuspendLayouts();

                HideAllRollouts();
                expandoBrush.Visible = true;
                expandoTools.Visible = true;
                expandoGrass.Visible = true;

                ResumeLayouts();

                radioButtonGrass.Checked = true;
            }
            else
            {
                saveGrassSettings();
            }

            ChangeToTerrainBrushMouseMode();
        }

        /// <summary>
        /// Paired with ResumeLayouts around changes to rollout visibility, so layout runs once on
        /// resume rather than after each change.
        /// </summary>
        private void SuspendLayouts()
        {
            this.SuspendLayout();
            taskPane1.SuspendLayout();
            expandoTexture.SuspendLayout();
            expandoSelection.SuspendLayout();
            expandoGrass.SuspendLayout();
            expandoBrush.SuspendLayout();
            expandoTools.SuspendLayout();
            expandoTerrain.SuspendLayout();
            expandoWater.SuspendLayout();
        }

        /// <summary>
        /// Calling ResumeLayout with true performs the pending layout at once.
        /// </summary>
        private void ResumeLayouts()
        {            
            expandoTexture.ResumeLayout(true);
            expandoSelection.ResumeLayout(true);
            expandoGrass.ResumeLayout(true);
            expandoBrush.ResumeLayout(true);
            expandoTools.ResumeLayout(true);
            expandoTerrain.ResumeLayout(true);
            taskPane1.ResumeLayout(true);
            expandoWater.ResumeLayout(true);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Hides all ten rollouts except expandoButtons; each mode handler then shows its own set.
        /// </summary>
        private void HideAllRollouts()
        {
            expandoTexture.Visible = false;
            expandoSelection.Visible = false;
            expandoGrass.Visible = false;
            expandoBrush.Visible = false;
            expandoTools.Visible = false;
            expandoTerrain.Visible = false;
            expandoWater.Visible = false;
            expandoWaterLayerOne.Visible = false;
            expandoWaterLayerTwo.Visible = false;
            expandoWaterLayerThree.Visible = false;
        }

        /// <summary>
        /// Only elevation and texture have slots here. Grass and water sliders are kept through
        /// their save and load settings methods instead. Value2 is not saved here.
        /// </summary>
        private void SaveBrushParameters()
        {
            if (radioButtonElevation.Checked)
            {
                m_cBrushSaves[m_iPrevElevationMode].Inner = trackBarInnerRadius.Value;
                m_cBrushSaves[m_iPrevElevationMode].Outer = trackBarOuterRadius.Value;
                m_cBrushSaves[m_iPrevElevationMode].Value = trackBarValue.Value;
            }
            else if (radioButtonTexture.Checked)
            {
                m_cBrushSaves[10].Inner = trackBarInnerRadius.Value;
                m_cBrushSaves[10].Outer = trackBarOuterRadius.Value;
                m_cBrushSaves[10].Value = trackBarValue.Value;
            }
        }

        /// <summary>
        /// The elevation slot index is refreshed from TerrainMode before loading, so a later
        /// SaveBrushParameters writes back to the same slot.
        /// </summary>
        private void SetBrushParameters()
        {
            if (radioButtonElevation.Checked)
            {
                m_iPrevElevationMode = (int)TerrainMode;
                SetTerrainBrush (m_cBrushSaves[m_iPrevElevationMode].Inner, m_cBrushSaves[m_iPrevElevationMode].Outer, m_cBrushSaves[m_iPrevElevationMode].Value );
            }
            else if (radioButtonTexture.Checked)
            {
                SetTerrainBrush(m_cBrushSaves[10].Inner, m_cBrushSaves[10].Outer, m_cBrushSaves[10].Value);

                // Set up texture
                if (TextureMode != -1)
                {
                    m_sBrushTexture = m_sTexture[TextureMode];
                    radioButtonTextureBrush.BackgroundImage = GetTextureFromListBox(m_sTexture[TextureMode]);
                    UpdateTextureListBox();
                }
            }
        }

        #region BrushWheel
        /// <summary>
        /// Wired to ValueChanged despite its name, so it also runs when code sets the slider. It
        /// shows the converted radius, for example position 25 as 40.
        /// </summary>
        private void trackBarInnerRadius_Scroll(object sender, EventArgs e)
        {
            textBoxInnerRadius.Text = InnerRadius.ToString();
            UpdateSliders();
        }

        /// <summary>
        /// Also wired to ValueChanged, so presets, keys and the wheel all update the text and the
        /// display brush.
        /// </summary>
        private void trackBarOuterRadius_Scroll(object sender, EventArgs e)
        {
            textBoxOuterRadius.Text = OuterRadius.ToString();
            UpdateSliders();
        }

        /// <summary>
        /// Shared by the value slider and the fourth slider. ValueChanged sets it, and the next
        /// Scroll event on either slider clears it and returns without rounding.
        /// </summary>
        private bool SkipScrollUpdate = false;

        /// <summary>
        /// When it does not skip, integer division snaps the value down to a multiple of 100, so
        /// 5437 becomes 5400. Assigning that value raises ValueChanged, which updates the text and
        /// sets the skip flag again.
        /// </summary>
        private void trackBarValue_Scroll(object sender, EventArgs e)
        {
            if (SkipScrollUpdate)
            {
                SkipScrollUpdate = false;
                return;
            }

            // Fix the stepping... :(
            trackBarValue.Value = (trackBarValue.Value / 100) * 100;
            trackBarValue_Update();
        }

        /// <summary>
        /// Every value change, from code or from the user, refreshes the text box and the display
        /// brush.
        /// </summary>
        private void trackBarValue_ValueChanged(object sender, EventArgs e)
        {
            SkipScrollUpdate = true;
            trackBarValue_Update();
        }

        /// <summary>
        /// Brushes other than flatten show a percent: TerrainValue 0.5 becomes "50", then "50%".
        /// The flatten brush shows the height with no sign.
        /// </summary>
        private void trackBarValue_Update()
        {
            if (m_eBrushType != BrushType.FlattenTerrain)
            {
                textBoxValue.Text = (TerrainValue * 100.0f).ToString();
            }
            else
            {
                textBoxValue.Text = TerrainValue.ToString();
            }
            UpdateSliders();

            if (textBoxValue.Text.IndexOf('%') < 0 && m_eBrushType != BrushType.FlattenTerrain)
            {
                textBoxValue.Text += "%"; // if there's not a % symbol, then add one
            }

            // In water mode a change also pushes the water properties.
            if (TerrainMode == TerrainModificationType.Water)
            {
                UpdateWaterSliders();
            }
        }

        /// <summary>
        /// The same rounding and skip logic as trackBarValue_Scroll, applied to the fourth slider.
        /// </summary>
        private void trackBarFourth_Scroll(object sender, EventArgs e)
        {
            if (SkipScrollUpdate)
            {
                SkipScrollUpdate = false;
                return;
            }

            // Fix the stepping... :(
            trackBarFourth.Value = (trackBarFourth.Value / 100) * 100;
            trackBarFourth_Update();
        }

        /// <summary>
        /// The fourth slider always shows a percent, so 5000 gives "50%".
        /// </summary>
        private void trackBarFourth_Update()
        {
            textBoxFourth.Text = (TerrainValue2 * 100.0f).ToString();
            UpdateSliders();

            if (textBoxFourth.Text.IndexOf('%') < 0)
            {
                textBoxFourth.Text += "%"; // if there's not a % symbol, then add one
            }

            if (TerrainMode == TerrainModificationType.Water)
            {
                UpdateWaterSliders();
            }
        }

        private void trackBarFourth_ValueChanged(object sender, EventArgs e)
        {
            SkipScrollUpdate = true;
            trackBarFourth_Update();
        }

        private void textBoxFourth_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Return, like leaving the box, parses the text as a percent back into the fourth slider.
        /// </summary>
        private void textBoxFourth_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValidatePressure(trackBarFourth, textBoxFourth, TerrainValue2);
            }
        }

        private void textBoxFourth_Leave(object sender, EventArgs e)
        {
            ValidatePressure(trackBarFourth, textBoxFourth, TerrainValue2);
        }
    
        /// <summary>
        /// Sends the current brush shape, values, colors, texture and mode to the display. Radii
        /// and TerrainValue come from this form; the other values come from the app's terrain
        /// editor instance. Nothing is sent when no area viewer is active.
        /// </summary>
        private void UpdateSliders()
        {
            NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

            if (pViewer != null)
            {
                NWN2NetDisplayManager.Instance.TerrainBrushKeepPrevPosition(pViewer.AreaNetDisplayWindow.Scene, (NWN2AreaViewer.MouseMode == MouseMode.PaintTerrain) ? 1 : 0, 1, InnerRadius, OuterRadius, TerrainValue, IxvaBexMainForm.App.TerrainEditor.TerrainValue2, IxvaBexMainForm.App.TerrainEditor.TerrainBrushColor, IxvaBexMainForm.App.TerrainEditor.CursorColor, IxvaBexMainForm.App.TerrainEditor.TerrainBrushTexture, TerrainMode);
            }
        }

        private void AddWaterUndoAction()
        {
            IxvaBexMainForm.App.GetActiveViewer();
        }

        /// <summary>
        /// Parses the box and ignores a percent sign. On failure the text resets to "6" and the
        /// slider does not move.
        /// </summary>
        private void ValidateInnerRadius()
        {
            float fValue = 6;

            if (float.TryParse(this.textBoxInnerRadius.Text.Trim().Replace(NumberFormatInfo.CurrentInfo.PercentSymbol.ToString(), string.Empty), out fValue))
            {
                ValidateInnerRadius(fValue);
            }
            else
            {
                textBoxInnerRadius.Text = "6";
            }
        }

        /// <summary>
        /// The inverse of InnerRadius. Values from 20 up map back at 4 per step, truncated, so 40
        /// gives (40 − 20) / 4 + 20 = 25, and 42 also gives 25. Out-of-range results clamp to the
        /// slider ends and rewrite the text, because TrackBar.Value throws outside Minimum to
        /// Maximum. For example, 500 gives 140, clamped to 40, which shows as radius 100.
        /// </summary>
        private void ValidateInnerRadius(float fValue)
        {
            int n = 0;

            if (fValue >= 20)
            {
                n = (int)((fValue - 20f) / 4f) + 20;
            }
            else
            {
                n = (int)fValue;
            }

            if (n > trackBarInnerRadius.Maximum)
            {
                trackBarInnerRadius.Value = trackBarInnerRadius.Maximum;
                textBoxInnerRadius.Text = InnerRadius.ToString();
            }
            else if (n < trackBarInnerRadius.Minimum)
            {
                trackBarInnerRadius.Value = trackBarInnerRadius.Minimum;
                textBoxInnerRadius.Text = InnerRadius.ToString();
            }
            else
            {
                trackBarInnerRadius.Value = n;
            }
        }

        /// <summary>
        /// Works like ValidateInnerRadius, but a parse failure resets the text to "0".
        /// </summary>
        private void ValidateOuterRadius()
        {
            float fValue = 0;

            if (float.TryParse(this.textBoxOuterRadius.Text.Trim().Replace(NumberFormatInfo.CurrentInfo.PercentSymbol.ToString(), string.Empty), out fValue))
            {
                ValidateOuterRadius(fValue);
            }
            else
            {
                textBoxOuterRadius.Text = "0";
            }
        }

        /// <summary>
        /// The same inverse mapping as ValidateInnerRadius(float): 60 gives (60 − 20) / 4 + 20 =
        /// 30, and 19.9 truncates to 19.
        /// </summary>
        private void ValidateOuterRadius(float n)
        {
            int newScroll = 0;

            if (n >= 20f)
            {
                newScroll = ((int)((n - 20f) / 4f)) + 20;
            }
            else
            {
                newScroll = (int)n;
            }

            if (newScroll > trackBarOuterRadius.Maximum)
            {
                trackBarOuterRadius.Value = trackBarOuterRadius.Maximum;
                textBoxOuterRadius.Text = OuterRadius.ToString();
            }
            else if (newScroll < trackBarOuterRadius.Minimum)
            {
                trackBarOuterRadius.Value = trackBarOuterRadius.Minimum;
                textBoxOuterRadius.Text = OuterRadius.ToString();
            }
            else
            {
                trackBarOuterRadius.Value = newScroll;
            }
        }

        /// <summary>
        /// Parses percent text such as "75%" and multiplies by 100 to get slider units, here 7500.
        /// Unparsable text becomes "50%" and the slider does not move.
        /// </summary>
        private void ValidatePressure(TrackBar trackBar, TextBox valueBox, float fTerrainValue)
        {
            // % sign is optional and should be removed from input if it exists
            float fValue = 50.0f;

            if (float.TryParse(valueBox.Text.Trim().Replace(NumberFormatInfo.CurrentInfo.PercentSymbol.ToString(), string.Empty), out fValue))
            {
                ValidatePressure(trackBar, valueBox, fTerrainValue, fValue * 100.0f);
            }
            else
            {
                valueBox.Text = "50%";
            }
        }

        /// <summary>
        /// n is already in slider units. It is truncated and clamped to the slider range, and the
        /// box is made to end with a percent sign. When the value changes within range, the
        /// slider's ValueChanged handler rewrites the text.
        /// </summary>
        private void ValidatePressure(TrackBar trackBar, TextBox valueBox, float fTerrainValue, float n)
        {
            int intN = (int)n;

            if (intN > trackBar.Maximum)
            {
                trackBar.Value = trackBar.Maximum;
                valueBox.Text = ((int)fTerrainValue * 100).ToString() + "%";
            }
            else if (intN < trackBar.Minimum)
            {
                trackBar.Value = trackBar.Minimum;
                valueBox.Text = ((int)fTerrainValue * 100).ToString() + "%";
            }
            else
            {
                trackBar.Value = intN;
            }

            if (valueBox.Text.IndexOf('%') < 0)
            {
                valueBox.Text += "%"; // if there's not a % symbol, then add one
            }
        }

        /// <summary>
        /// The inverse of the flatten TerrainValue mapping, in three pieces. Below −50 it uses 20
        /// steps per unit from 0. From −50 to 50 it uses 80 steps per unit from 1000. Above 50 it
        /// uses 20 steps per unit from 9000. For example, 10 gives 60 × 80 + 1000 = 5800, and −75
        /// gives 25 × 20 = 500. Unparsable text resets to "0" without moving the slider.
        /// </summary>
        private void ValidateHeight()
        {
            float fValue = 0.0f;

            bool success = float.TryParse(textBoxValue.Text.Trim().Replace(NumberFormatInfo.CurrentInfo.PercentSymbol.ToString(), string.Empty), out fValue);

            if (success == false)
            {
                textBoxValue.Text = "0";
                return;
            }

            int tempN;

            if (fValue < -50f)
            {
                tempN = (int)((fValue + 100f) * 20f);
            }
            else if (fValue < 50f)
            {
                tempN = (int)((fValue + 50f) * 80f + 1000f);
            }
            else
            {
                tempN = (int)((fValue - 50f) * 20f + 9000f);
            }

            // Heights beyond ±100 clamp, and the box then shows the end height.
            if (tempN > trackBarValue.Maximum)
            {
                trackBarValue.Value = trackBarValue.Maximum;
                textBoxValue.Text = TerrainValue.ToString();
            }
            else if (tempN < trackBarValue.Minimum)
            {
                trackBarValue.Value = trackBarValue.Minimum;
                textBoxValue.Text = TerrainValue.ToString();
            }
            else
            {
                trackBarValue.Value = tempN;
            }
        }
        #endregion

        #region Brush sizes

        /// <summary>
        /// Presets set only the radii and keep the pressure. Each radius change pushes the brush
        /// through the slider's handler.
        /// </summary>
        private void buttonSmall_Click(object sender, EventArgs e)
        {
            trackBarInnerRadius.Value = m_cBrushPresets[0].Inner;
            trackBarOuterRadius.Value = m_cBrushPresets[0].Outer;
            ChangeToTerrainBrushMouseMode();
        }

        private void buttonMedium_Click(object sender, EventArgs e)
        {
            trackBarInnerRadius.Value = m_cBrushPresets[1].Inner;
            trackBarOuterRadius.Value = m_cBrushPresets[1].Outer;
            ChangeToTerrainBrushMouseMode();
        }

        private void buttonLarge_Click(object sender, EventArgs e)
        {
            trackBarInnerRadius.Value = m_cBrushPresets[2].Inner;
            trackBarOuterRadius.Value = m_cBrushPresets[2].Outer;
            ChangeToTerrainBrushMouseMode();
        }

        private void buttonGiant_Click(object sender, EventArgs e)
        {
            trackBarInnerRadius.Value = m_cBrushPresets[3].Inner;
            trackBarOuterRadius.Value = m_cBrushPresets[3].Outer;
            ChangeToTerrainBrushMouseMode();
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// FloraTrees has no case in SetBrushType, so choosing it only records the type.
        /// </summary>
        public enum BrushType
        {
            StandardTerrain,
            FlattenTerrain,
            FloraGrass,
            FloraTrees
        }

        /// <summary>
        /// Shows the label that names the value slider: pressure, height or density. The fourth
        /// slider appears only for the flatten brush outside water mode, and the grass options only
        /// for the grass brush.
        /// </summary>
        public void SetBrushType(BrushType eBrushType)
        {
            switch (eBrushType)
            {
                case BrushType.StandardTerrain:
                    labelPressure.Visible = true;
                    labelDensity.Visible = false;
                    labelHeight.Visible = false;
                    groupBoxGrassOptions.Visible = false;
                    textBoxFourth.Visible = false;
                    labelFourth.Visible = false;
                    trackBarFourth.Visible = false;
                    break;
                case BrushType.FlattenTerrain:
                    labelPressure.Visible = false;
                    labelDensity.Visible = false;
                    labelHeight.Visible = true;
                    textBoxFourth.Visible = radioButtonPaintWater.Checked == false;
                    labelFourth.Visible = radioButtonPaintWater.Checked == false;
                    trackBarFourth.Visible = radioButtonPaintWater.Checked == false;
                    groupBoxGrassOptions.Visible = false;
                    break;
                case BrushType.FloraGrass:
                    labelPressure.Visible = false;
                    labelDensity.Visible = true;
                    labelHeight.Visible = false;
                    groupBoxGrassOptions.Visible = true;
                    textBoxFourth.Visible = false;
                    labelFourth.Visible = false;
                    trackBarFourth.Visible = false;
                    break;
                default:
                    break;
            }
            // Recorded after the visibility changes and read later by TerrainValue and the
            // validation handlers.
            m_eBrushType = eBrushType;
        }

        public BrushType GetBrushType()
        {
            return m_eBrushType;
        }

        /// <summary>
        /// Values must already lie within the sliders' ranges, 0 to 40 for the radii and 0 to 10000
        /// for the value, or the assignment throws.
        /// </summary>
        public void SetTerrainBrush(int iInner, int iOuter, int iValue)
        {
            trackBarInnerRadius.Value = iInner;
            trackBarOuterRadius.Value = iOuter;
            trackBarValue.Value = iValue;
        }

        /// <summary>
        /// Changes mouse mode to paint terrain, but only if the user is in select terrain or paint terrain mode
        /// This is useful while painting textures back and forth to make sure the user does not see DTM data painted on the terrain at that scene
        /// </summary>
        public void ChangeToTerrainBrushMouseMode()
        {
            if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer)
            {
                if (NWN2AreaViewer.MouseMode != MouseMode.PaintTerrain && NWN2AreaViewer.MouseMode != MouseMode.SelectTerrain)
                {
                    NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
                }
            }
        }


        #endregion

        #region Grass modification

        /// <summary>
        /// Shows the converted size, for example slider 50 as 1.6, and sends the grass settings.
        /// </summary>
        private void trackBarGrassSize_ValueChanged(object sender, EventArgs e)
        {
            textBoxGrassSize.Text = GrassSize.ToString();
            UpdateGrassParameters();
        }

        /// <summary>
        /// Shows the variation in hundredths and sends the grass settings.
        /// </summary>
        private void trackBarGrassVariation_ValueChanged(object sender, EventArgs e)
        {
            textBoxGrassVariation.Text = GrassVariation.ToString();
            UpdateGrassParameters();
        }

        /// <summary>
        /// A parse failure resets the text to "1.5" and leaves the slider alone. Otherwise
        /// 35.714287 is about 1 / 0.028, which inverts GrassSize, so 1.6 maps to about 50 before
        /// truncation. Values outside 0.2 to 3.0 clamp and rewrite the text.
        /// </summary>
        private void ValidateGrassSize()
        {
            float fValue = 1.5f;

            try
            {
                fValue = float.Parse(textBoxGrassSize.Text);
            }
            catch (FormatException)
            {
                textBoxGrassSize.Text = "1.5";
                return;
            }

            int n = (int)((fValue - .2f) * 35.714287f); // 35.714 conversion factor from track to actual value

            if (n > trackBarGrassSize.Maximum)
            {
                trackBarGrassSize.Value = trackBarGrassSize.Maximum;
                textBoxGrassSize.Text = GrassSize.ToString();
            }
            else if (n < trackBarGrassSize.Minimum)
            {
                trackBarGrassSize.Value = trackBarGrassSize.Minimum;
                textBoxGrassSize.Text = GrassSize.ToString();
            }
            else
            {
                trackBarGrassSize.Value = n;
            }
        }

        /// <summary>
        /// Unlike grass size, a parse failure rewrites the text to "0.0" and carries on with 0,
        /// moving the slider to 0. Values are in hundredths, so 0.35 gives 35; values outside 0 to
        /// 1 clamp.
        /// </summary>
        private void ValidateGrassVariation()
        {
            float fValue = 0.0f;

            try
            {
                fValue = float.Parse(textBoxGrassVariation.Text);
            }
            catch (FormatException)
            {
                textBoxGrassVariation.Text = "0.0";
            }

            int n = (int)(fValue * 100);

            if (n > trackBarGrassVariation.Maximum)
            {
                trackBarGrassVariation.Value = trackBarGrassVariation.Maximum;
                textBoxGrassVariation.Text = GrassVariation.ToString();
            }
            else if (n < trackBarGrassVariation.Minimum)
            {
                trackBarGrassVariation.Value = trackBarGrassVariation.Minimum;
                textBoxGrassVariation.Text = GrassVariation.ToString();
            }
            else
            {
                trackBarGrassVariation.Value = n;
            }
        }

        private void textBoxGrassSize_Leave(object sender, EventArgs e)
        {
            ValidateGrassSize();
        }

        private void textBoxGrassVariation_Leave(object sender, EventArgs e)
        {
            ValidateGrassVariation();
        }

        /// <summary>
        /// Return validates the same way as leaving the box.
        /// </summary>
        private void textBoxGrassSize_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValidateGrassSize();
            }
        }

        private void textBoxGrassVariation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValidateGrassVariation();
            }
        }
        #endregion

        #region Height/Pressure textBoxes
        /// <summary>
        /// Return validates as a height for the flatten brush and as a percent otherwise, matching
        /// how TerrainValue reads the slider.
        /// </summary>
        private void textBoxValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (m_eBrushType == BrushType.FlattenTerrain)
                {
                    ValidateHeight();
                }
                else
                {
                    ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
                }
            }
        }

        private void textBoxValue_Leave(object sender, EventArgs e)
        {
            if (m_eBrushType == BrushType.FlattenTerrain)
            {
                ValidateHeight();
            }
            else
            {
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue);
            }
        }

        /// <summary>
        /// Leaving a radius box turns the typed radius back into a slider position.
        /// </summary>
        private void textBoxInnerRadius_Leave(object sender, EventArgs e)
        {
            ValidateInnerRadius();
        }

        private void textBoxOuterRadius_Leave(object sender, EventArgs e)
        {
            ValidateOuterRadius();
        }

        private void textBoxInnerRadius_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValidateInnerRadius();
            }
        }

        private void textBoxOuterRadius_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ValidateOuterRadius();
            }
        }
        #endregion

        /// <summary>
        /// Limits the multi-select list to three grass types. With more than three selected, each
        /// selected entry not among the remembered names is deselected, which raises this handler
        /// again with the count back at three. With three or fewer, the names are stored, joined
        /// for the label, and sent to the display.
        /// </summary>
        private void listBoxGrass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxGrass.SelectedItems.Count > 3)
            {
                // Remove any that don't belong to that group
                for (int t = 0; t < listBoxGrass.SelectedIndices.Count; t++)
                {
                    bool bFound = false;

                    // Only the first m_iGrassCount names count as remembered; older entries
                    // further on are ignored.
                    for (int iGrass = 0; iGrass < m_iGrassCount; iGrass++)
                    {
                        TextureListItem item = listBoxGrass.Items[listBoxGrass.SelectedIndices[t]] as TextureListItem;

                        if (m_sGrassNames[iGrass] == item.ToString())
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        listBoxGrass.SetSelected(listBoxGrass.SelectedIndices[t], false);
                    }
                }
            }
            else
            {
                string sTemp = "";

                // For example, selecting A and then B gives the label "A,B," and a count of 2.
                for (int i = 0; i < listBoxGrass.SelectedItems.Count; i++)
                {
                    TextureListItem item = listBoxGrass.SelectedItems[i] as TextureListItem;
                    sTemp += item.ToString() + ",";

                    // Names beyond the current count keep their old values. m_iGrassCount and the
                    // count passed to the display tell which names are live.
                    m_sGrassNames[i] = item.ToString();
                }

                labelSelectedGrass.Text = sTemp;
                m_iGrassCount = listBoxGrass.SelectedItems.Count;
                UpdateGrassParameters();
            }
        }

        private void listBoxGrass_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Same layout as the texture list: a 64 by 64 picture 2 pixels in, and the name from
            // 68 pixels in and 16 pixels above the bottom.
            e.DrawBackground();

            TextureListItem pItem = listBoxGrass.Items[e.Index] as TextureListItem;

            if (pItem.Image != null)
            {
                e.Graphics.DrawImage(pItem.Image, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 64, 64));
            }

            e.Graphics.DrawString(pItem.ToString(), Font, SystemBrushes.WindowText, new Rectangle(e.Bounds.Left + 68, e.Bounds.Bottom - 16, e.Bounds.Width - 68, e.Bounds.Height));

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Call this function to update the grass parameters in the terrain
        /// </summary>
        private void UpdateGrassParameters()
        {
            // Sends size, variation, the selected count and all three name slots to the display
            // when an area viewer is active.
            NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

            if (pViewer != null)
            {
                NWN2NetDisplayManager.Instance.GrassParameters(pViewer.AreaNetDisplayWindow.Scene, GrassSize, GrassVariation, listBoxGrass.SelectedItems.Count, m_sGrassNames);
            }
        }

        private void buttonTextureSwapper_Click(object sender, EventArgs e)
        {
            // Opens a modeless swap window starting at the texture selected in the list, or −1
            // when none is selected.
            NWN2TerrainTextureSwap cTextureSwap = new NWN2TerrainTextureSwap();
            cTextureSwap.SelectedIndex = listBoxTextureNames.SelectedIndex;
            cTextureSwap.Show();
        }

        /// <summary>
        /// Reset all buttons
        /// </summary>
        public void ResetAllTextureButtons()
        {
            // Clearing Checked raises radioButtonTexture_CheckedChanged for any slot that was
            // checked. The labels return to the panel color 240, 241, 245, and the buttons to
            // WhiteSmoke.
            this.radioButtonTexture1.Checked = false;
            this.radioButtonTexture2.Checked = false;
            this.radioButtonTexture3.Checked = false;
            this.radioButtonTexture4.Checked = false;
            this.radioButtonTexture5.Checked = false;
            this.radioButtonTexture6.Checked = false;

            this.labelRadioButtonTexture1.BackColor = Color.FromArgb(240, 241, 245);
            this.labelRadioButtonTexture2.BackColor = Color.FromArgb(240, 241, 245);
            this.labelRadioButtonTexture3.BackColor = Color.FromArgb(240, 241, 245);
            this.labelRadioButtonTexture4.BackColor = Color.FromArgb(240, 241, 245);
            this.labelRadioButtonTexture5.BackColor = Color.FromArgb(240, 241, 245);
            this.labelRadioButtonTexture6.BackColor = Color.FromArgb(240, 241, 245);

            this.radioButtonTexture1.BackColor = Color.WhiteSmoke;
            this.radioButtonTexture2.BackColor = Color.WhiteSmoke;
            this.radioButtonTexture3.BackColor = Color.WhiteSmoke;
            this.radioButtonTexture4.BackColor = Color.WhiteSmoke;
            this.radioButtonTexture5.BackColor = Color.WhiteSmoke;
            this.radioButtonTexture6.BackColor = Color.WhiteSmoke;
        }

        private void textBoxValue_Enter(object sender, EventArgs e)
        {           
        }

        private void radioButtonPaintWater_CheckedChanged(object sender, EventArgs e)
        {
            // Water mode uses the flatten brush, so the value slider is a water height. It shows
            // the brush, water and all three layer rollouts, then checks the water sub-mode.
            if (radioButtonPaintWater.Checked)
            {
                SetBrushType(BrushType.FlattenTerrain);
                loadWaterSettings();

                SuspendLayouts();
                HideAllRollouts();

                expandoBrush.Visible = true;
                expandoWater.Visible = true;
                expandoWaterLayerOne.Visible = true;
                expandoWaterLayerTwo.Visible = true;
                expandoWaterLayerThree.Visible = true;

                ResumeLayouts();

                radioButtonWater.Checked = true;
            }
            else
            {
                saveWaterSettings();
            }

            ChangeToTerrainBrushMouseMode();
        }

        private void buttonPicker_Click(object sender, EventArgs e)
        {
            // Shared by the terrain picker button and the water eyedropper button. It enters
            // eyedrop mode only from paint or select terrain mode.
            if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer)
            {
                if (NWN2AreaViewer.MouseMode == MouseMode.PaintTerrain || NWN2AreaViewer.MouseMode == MouseMode.SelectTerrain)
                {
                    NWN2AreaViewer.MouseMode = MouseMode.EyeDropTerrain;
                }
            }
        }

        public void SetEyedropedHeightValue(float fHeight)
        {
            // A sampled height is applied only when the flatten brush is active. It goes through
            // ValidateHeight so it snaps to a slider position.
            if (GetBrushType() == BrushType.FlattenTerrain)
            {
                textBoxValue.Text = fHeight.ToString();
                ValidateHeight();
                UpdateSliders();
            }
        }

        #region Water Handler Code

        private void buttonWaterColor_Click(object sender, EventArgs e)
        {
            // Color edits preview live through HandleColorChangeEvent. OK keeps the choice;
            // otherwise the original is restored. UpdateWaterSliders runs either way, so the
            // display matches the button.
            Sano.PersonalProjects.ColorPicker.Controls.ColorEditForm cColorEdit = new Sano.PersonalProjects.ColorPicker.Controls.ColorEditForm();

            cColorEdit.colorPanel.SelectedColor = this.buttonWaterColor.BackColor;
            cColorEdit.colorPanel.ColorValueChanged += new EventHandler(HandleColorChangeEvent);

            Color original = this.buttonWaterColor.BackColor;

            if (cColorEdit.ShowDialog(IxvaBexMainForm.App) == DialogResult.OK)
            {
                this.buttonWaterColor.BackColor = cColorEdit.colorPanel.SelectedColor;
                ChangeToTerrainBrushMouseMode();
            }
            else
            {
                this.buttonWaterColor.BackColor = original;
            }

            UpdateWaterSliders();
        }

        private void HandleColorChangeEvent(object sender, EventArgs e)
        {
            // Runs on each color change inside the open dialog, updating the button and the
            // display before OK or Cancel.
            Sano.PersonalProjects.ColorPicker.Controls.ColorPanel pSender = sender as Sano.PersonalProjects.ColorPicker.Controls.ColorPanel;
            this.buttonWaterColor.BackColor = pSender.SelectedColor;

            UpdateWaterSliders();
        }

        /// <summary>
        /// Each water slider shows its converted value and pushes all water properties. During
        /// batch loads, m_bUpdateWater stops the pushes.
        /// </summary>
        private void trackBarRippleX_ValueChanged(object sender, EventArgs e)
        {
            textBoxRippleX.Text = RippleX.ToString();
            UpdateWaterSliders();
        }

        private void trackBarRippleY_ValueChanged(object sender, EventArgs e)
        {
            textBoxRippleY.Text = RippleY.ToString();
            UpdateWaterSliders();
        }

        private void trackBarSmoothness_ValueChanged(object sender, EventArgs e)
        {
            textBoxSmoothness.Text = Smoothness.ToString();
            UpdateWaterSliders();
        }

        private void trackBarRefractBias_ValueChanged(object sender, EventArgs e)
        {
            textBoxRefractBias.Text = RefractBias.ToString();
            UpdateWaterSliders();
        }

        private void trackBarRefractPower_ValueChanged(object sender, EventArgs e)
        {
            textBoxRefractPower.Text = RefractPower.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollDirX1_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollDirX1.Text = ScrollDirX1.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollDirY1_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollDirY1.Text = ScrollDirY1.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollRate1_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollRate1.Text = ScrollRate1.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollAngle1_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollAngle1.Text = ScrollAngle1.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollDirX2_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollDirX2.Text = ScrollDirX2.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollDirY2_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollDirY2.Text = ScrollDirY2.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollRate2_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollRate2.Text = ScrollRate2.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollAngle2_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollAngle2.Text = ScrollAngle2.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollDirX3_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollDirX3.Text = ScrollDirX3.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollDirY3_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollDirY3.Text = ScrollDirY3.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollRate3_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollRate3.Text = ScrollRate3.ToString();
            UpdateWaterSliders();
        }

        private void trackBarScrollAngle3_ValueChanged(object sender, EventArgs e)
        {
            textBoxScrollAngle3.Text = ScrollAngle3.ToString();
            UpdateWaterSliders();
        }

        private void textBoxRippleX_Leave(object sender, EventArgs e)
        {
            // The text is parsed against the given range; the last argument is the value shown
            // when parsing fails.
            ValidateScrollValue(trackBarRippleX, textBoxRippleX, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxRippleY_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarRippleY, textBoxRippleY, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxSmoothness_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarSmoothness, textBoxSmoothness, 0.0f, 1.0f, 0.5f);
        }

        private void textBoxRefractBias_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarRefractBias, textBoxRefractBias, 0.0f, 1.0f, 0.5f);
        }

        private void textBoxRefractPower_Leave(object sender, EventArgs e)
        {
            // The fallback is 1, the bottom of the refraction power range.
            ValidateScrollValue(trackBarRefractPower, textBoxRefractPower, 1.0f, 10.0f, 1.0f);
        }

        private void textBoxScrollDirX1_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollDirX1, textBoxScrollDirX1, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxScrollDirY1_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollDirY1, textBoxScrollDirY1, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxScrollRate1_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollRate1, textBoxScrollRate1, 0.0f, 5.0f, 1.0f);
        }

        private void textBoxScrollAngle1_Leave(object sender, EventArgs e)
        {
            // Angles fall back to 0 on unparsable text.
            ValidateScrollValue(trackBarScrollAngle1, textBoxScrollAngle1, 0.0f, 360.0f, 0.0f);
        }

        private void textBoxScrollDirX2_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollDirX2, textBoxScrollDirX2, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxScrollDirY2_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollDirY2, textBoxScrollDirY2, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxScrollRate2_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollRate2, textBoxScrollRate2, 0.0f, 5.0f, 1.0f);
        }

        private void textBoxScrollAngle2_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollAngle2, textBoxScrollAngle2, 0.0f, 360.0f, 0.0f);
        }

        private void textBoxScrollDirX3_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollDirX3, textBoxScrollDirX3, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxScrollDirY3_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollDirY3, textBoxScrollDirY3, -1.0f, 1.0f, 0.5f);
        }

        private void textBoxScrollRate3_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollRate3, textBoxScrollRate3, 0.0f, 5.0f, 1.0f);
        }

        private void textBoxScrollAngle3_Leave(object sender, EventArgs e)
        {
            ValidateScrollValue(trackBarScrollAngle3, textBoxScrollAngle3, 0.0f, 360.0f, 0.0f);
        }

        private void textBoxRippleX_KeyDown(object sender, KeyEventArgs e)
        {
            // Return handles the box as if it had lost focus.
            if (e.KeyCode == Keys.Return)
            {
                textBoxRippleX_Leave(sender, e);
            }
        }

        private void textBoxRippleY_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxRippleY_Leave(sender, e);
            }
        }

        private void textBoxSmoothness_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxSmoothness_Leave(sender, e);
            }
        }

        private void textBoxRefractBias_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxRefractBias_Leave(sender, e);
            }
        }

        private void textBoxRefractPower_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxRefractPower_Leave(sender, e);
            }
        }

        private void textBoxScrollDirX1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollDirX1_Leave(sender, e);
            }
        }

        private void textBoxScrollDirY1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollDirY1_Leave(sender, e);
            }
        }

        private void textBoxScrollRate1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollRate1_Leave(sender, e);
            }
        }

        private void textBoxScrollAngle1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollAngle1_Leave(sender, e);
            }
        }

        private void textBoxScrollDirX2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollDirX2_Leave(sender, e);
            }
        }

        private void textBoxScrollDirY2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollDirY2_Leave(sender, e);
            }
        }

        private void textBoxScrollRate2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollRate2_Leave(sender, e);
            }
        }

        private void textBoxScrollAngle2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollAngle2_Leave(sender, e);
            }
        }

        private void textBoxScrollDirX3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollDirX3_Leave(sender, e);
            }
        }

        private void textBoxScrollDirY3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollDirY3_Leave(sender, e);
            }
        }

        private void textBoxScrollRate3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollRate3_Leave(sender, e);
            }
        }

        private void textBoxScrollAngle3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBoxScrollAngle3_Leave(sender, e);
            }
        }

        /// <summary>
        /// True while HandleSelectWater or buttonLoadWater_Click set many sliders, so their
        /// ValueChanged handlers do not send a message for each slider.
        /// </summary>
        private bool m_bUpdateWater = false;

        public void UpdateWaterSliders()
        {
            // Builds the full water property set from the controls and sends it in one message.
            // The color's bytes become 0 to 1 floats, so red 193 becomes about 0.757.
            NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

            if (pViewer != null && m_bUpdateWater == false)
            {
                NetDisplayWaterProperties cProperties = new NetDisplayWaterProperties();

                cProperties.m_Color.X = this.buttonWaterColor.BackColor.R / 255.0f;
                cProperties.m_Color.Y = this.buttonWaterColor.BackColor.G / 255.0f;
                cProperties.m_Color.Z = this.buttonWaterColor.BackColor.B / 255.0f;
                cProperties.m_Ripple.X = RippleX;
                cProperties.m_Ripple.Y = RippleY;
                cProperties.m_fSmoothness = Smoothness;
                cProperties.m_fRefractBias = RefractBias;
                cProperties.m_fRefractPower = RefractPower;

                cProperties.m_TextureProperties[0].m_sNormalMapName = m_sWaterTextures[0];
                cProperties.m_TextureProperties[0].m_fScrollDirection.X = ScrollDirX1;
                cProperties.m_TextureProperties[0].m_fScrollDirection.Y = ScrollDirY1;
                cProperties.m_TextureProperties[0].m_fScrollRate = ScrollRate1;
                cProperties.m_TextureProperties[0].m_fAngle = ScrollAngle1;
                // The direction is normalized after both components are set. Slider values of 8535
                // and 8535, about 0.707 each, stay about (0.707, 0.707), while (0.5, 0) becomes
                // (1, 0).
                cProperties.m_TextureProperties[0].m_fScrollDirection = Vector2.Normalize(cProperties.m_TextureProperties[0].m_fScrollDirection);

                cProperties.m_TextureProperties[1].m_sNormalMapName = m_sWaterTextures[1];
                cProperties.m_TextureProperties[1].m_fScrollDirection.X = ScrollDirX2;
                cProperties.m_TextureProperties[1].m_fScrollDirection.Y = ScrollDirY2;
                cProperties.m_TextureProperties[1].m_fScrollRate = ScrollRate2;
                cProperties.m_TextureProperties[1].m_fAngle = ScrollAngle2;
                cProperties.m_TextureProperties[1].m_fScrollDirection = Vector2.Normalize(cProperties.m_TextureProperties[1].m_fScrollDirection);

                cProperties.m_TextureProperties[2].m_sNormalMapName = m_sWaterTextures[2];
                cProperties.m_TextureProperties[2].m_fScrollDirection.X = ScrollDirX3;
                cProperties.m_TextureProperties[2].m_fScrollDirection.Y = ScrollDirY3;
                cProperties.m_TextureProperties[2].m_fScrollRate = ScrollRate3;
                cProperties.m_TextureProperties[2].m_fAngle = ScrollAngle3;
                cProperties.m_TextureProperties[2].m_fScrollDirection = Vector2.Normalize(cProperties.m_TextureProperties[2].m_fScrollDirection);

                NWN2NetDisplayManager.Instance.WaterProperties(pViewer.AreaNetDisplayWindow.Scene, cProperties);
            }
        }

        /// <summary>
        /// Callback for when we get a "select water" message. Here it
        /// is possible to get the 1x1 tile and it's properties
        /// </summary>
        public void HandleSelectWater(byte[] cMessage, ref bool bCancel)
        {
            // The message holds an Int32 height mode, an Int32 scene ID and Int32 tile X and Y.
            // When the mode is not 1, these follow: height, refraction bias, refraction power,
            // smoothness, red, green, blue, ripple X and Y, three angles, three rates, X and Y
            // directions for layers one to three, then three normal map names.
            if (!bCancel)
            {
                NWN2AreaViewer pViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
                if (pViewer != null)
                {
                    BinaryReader cReader = new BinaryReader(new System.IO.MemoryStream(cMessage));
                    int iHeightMode = cReader.ReadInt32();

                    // A reply for another scene throws instead of touching the controls.
                    if (cReader.ReadInt32() != pViewer.AreaNetDisplayWindow.Scene.ID)
                    {
                        throw new Exception("Got set start location back for the wrong scene");
                    }

                    m_iTileSelectedX = cReader.ReadInt32();
                    m_iTileSelectedY = cReader.ReadInt32();

                    // Found a valid tile
                    if (iHeightMode != 1)
                    {
                        // With a mode of 1 reply, only the tile coordinates are kept.
                        m_bUpdateWater = true;
                        
                        // The height is read even when the brush is not flatten, which keeps the
                        // reader in step with the message.
                        SetEyedropedHeightValue(cReader.ReadSingle());

                        // Render properties
                        SetScrollValue(trackBarRefractBias, textBoxRefractBias, 0.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarRefractPower, textBoxRefractPower, 1.0f, 10.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarSmoothness, textBoxSmoothness, 0.0f, 1.0f, cReader.ReadSingle());
                        // C# evaluates the three reads left to right, giving red, green and blue
                        // in order. The 0 to 1 floats are scaled to 0 to 255.
                        this.buttonWaterColor.BackColor = Color.FromArgb((int)(cReader.ReadSingle() * 255.0f), (int)(cReader.ReadSingle() * 255.0f), (int)(cReader.ReadSingle() * 255.0f));

                        SetScrollValue(trackBarRippleX, textBoxRippleX, -1.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarRippleY, textBoxRippleY, -1.0f, 1.0f, cReader.ReadSingle());

                        SetScrollValue(trackBarScrollAngle1, textBoxScrollAngle1, 0.0f, 360.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollAngle2, textBoxScrollAngle2, 0.0f, 360.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollAngle3, textBoxScrollAngle3, 0.0f, 360.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollRate1, textBoxScrollRate1, 0.0f, 5.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollRate2, textBoxScrollRate2, 0.0f, 5.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollRate3, textBoxScrollRate3, 0.0f, 5.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollDirX1, textBoxScrollDirX1, -1.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollDirY1, textBoxScrollDirY1, -1.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollDirX2, textBoxScrollDirX2, -1.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollDirY2, textBoxScrollDirY2, -1.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollDirX3, textBoxScrollDirX3, -1.0f, 1.0f, cReader.ReadSingle());
                        SetScrollValue(trackBarScrollDirY3, textBoxScrollDirY3, -1.0f, 1.0f, cReader.ReadSingle());
                        
                        // The normal map names come last and are stored without changing the list
                        // selections.
                        m_sWaterTextures[0] = cReader.ReadString();
                        m_sWaterTextures[1] = cReader.ReadString();
                        m_sWaterTextures[2] = cReader.ReadString();

                        // Water properties are not sent again here; the controls now mirror the
                        // tile.
                        m_bUpdateWater = false;
                        ChangeToTerrainBrushMouseMode();
                    }
                }
            }
        }

        private void listBoxWater1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();

            TextureListItem pItem = listBoxWater1.Items[e.Index] as TextureListItem;

            if (pItem.Image != null)
            {
                e.Graphics.DrawImage(pItem.Image, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 64, 64));
            }

            e.Graphics.DrawString(pItem.ToString(), Font, SystemBrushes.WindowText, new Rectangle(e.Bounds.Left + 68, e.Bounds.Bottom - 16, e.Bounds.Width - 68, e.Bounds.Height));

            e.DrawFocusRectangle();
        }

        private void listBoxWater1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores layer one's normal map name and pushes the water properties.
            m_sWaterTextures[0] = (listBoxWater1.SelectedItem as TextureListItem).GetImageName();
            UpdateWaterSliders();
            AddWaterUndoAction();
        }

        private void listBoxWater2_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();

            TextureListItem pItem = listBoxWater2.Items[e.Index] as TextureListItem;

            if (pItem.Image != null)
            {
                e.Graphics.DrawImage(pItem.Image, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 64, 64));
            }

            e.Graphics.DrawString(pItem.ToString(), Font, SystemBrushes.WindowText, new Rectangle(e.Bounds.Left + 68, e.Bounds.Bottom - 16, e.Bounds.Width - 68, e.Bounds.Height));

            e.DrawFocusRectangle();
        }

        private void listBoxWater2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same as layer one, for the second normal map slot.
            m_sWaterTextures[1] = (listBoxWater2.SelectedItem as TextureListItem).GetImageName();
            UpdateWaterSliders();
            AddWaterUndoAction();
        }

        private void listBoxWater3_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();

            TextureListItem pItem = listBoxWater3.Items[e.Index] as TextureListItem;

            if (pItem.Image != null)
            {
                e.Graphics.DrawImage(pItem.Image, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 64, 64));
            }

            e.Graphics.DrawString(pItem.ToString(), Font, SystemBrushes.WindowText, new Rectangle(e.Bounds.Left + 68, e.Bounds.Bottom - 16, e.Bounds.Width - 68, e.Bounds.Height));

            e.DrawFocusRectangle();
        }

        private void listBoxWater3_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same as layer one, for the third normal map slot.
            m_sWaterTextures[2] = (listBoxWater3.SelectedItem as TextureListItem).GetImageName();
            UpdateWaterSliders();
            AddWaterUndoAction();
        }

        private void SetScrollValue(TrackBar cTrackBar, TextBox cTextBox, float fMin, float fMax, float fValue)
        {
            // Converts a real value to a slider position, clamps it, and writes back the value the
            // slider can actually represent. For example, ripple 0.1 in −1 to 1 gives 5500 and the
            // text 0.1.
            int iScrollValue = GetTrackValue(cTrackBar, fMin, fMax, fValue);

            if (iScrollValue > cTrackBar.Maximum)
            {
                iScrollValue = cTrackBar.Maximum;
            }
            else if (iScrollValue < cTrackBar.Minimum)
            {
                iScrollValue = cTrackBar.Minimum;
            }

            cTrackBar.Value = iScrollValue;
            cTextBox.Text = GetScrollValue(cTrackBar, fMin, fMax).ToString();
        }

        private float GetScrollValue(TrackBar cTrackBar, float fMin, float fMax)
        {
            // Value divided by the span gives the ratio. This equals the position fraction because
            // these sliders keep the default Minimum of 0.
            float fRatio = (float)cTrackBar.Value / (float)(cTrackBar.Maximum - cTrackBar.Minimum);

            return fRatio * (fMax - fMin) + fMin;
        }

        private int GetTrackValue(TrackBar cTrackBar, float fMin, float fMax, float fValue)
        {
            // Truncates toward zero, so 0.05 in a 0 to 1 range gives 500. Values outside the range
            // give positions outside the slider, which callers clamp.
            float fRatio = (fValue - fMin) / (fMax - fMin);

            return (int)(fRatio * (cTrackBar.Maximum - cTrackBar.Minimum));
        }

        private void ValidateScrollValue(TrackBar cTrackBar, TextBox cTextBox, float fMin, float fMax, float fDefault)
        {
            // Unlike SetScrollValue, this parses text. A parse failure shows the fallback without
            // moving the slider. Clamped results are written back, so typing 2 for a −1 to 1 value
            // shows 1.
            float fValue = fDefault;

            try
            {
                fValue = float.Parse(cTextBox.Text);
            }
            catch (FormatException)
            {
                cTextBox.Text = fDefault.ToString();
                return;
            }

            int iScrollValue = GetTrackValue(cTrackBar, fMin, fMax, fValue);

            if (iScrollValue > cTrackBar.Maximum)
            {
                iScrollValue = cTrackBar.Maximum;
            }
            else if (iScrollValue < cTrackBar.Minimum)
            {
                iScrollValue = cTrackBar.Minimum;
            }

            cTrackBar.Value = iScrollValue;
            cTextBox.Text = GetScrollValue(cTrackBar, fMin, fMax).ToString();
        }

        private void buttonLoadWater_Click(object sender, EventArgs e)
        {
            // Reads a water file written by buttonSaveWater_Click; the group and field names must
            // match those written there. A missing group leaves its controls unchanged.
            OpenFileDialog cOpenDialog = new OpenFileDialog();

            cOpenDialog.Filter = "Water Files (*.Water)|*.Water";

            if (cOpenDialog.ShowDialog() == DialogResult.OK)
            {
                m_bUpdateWater = true;

                XmlDocument cXMLDoc = new XmlDocument();
                // Without a resolver, loading does not fetch external resources such as DTDs.
                cXMLDoc.XmlResolver = null;
                cXMLDoc.Load(cOpenDialog.FileName);

                TORMERENXmlReader pReader = new TORMERENXmlReader(cXMLDoc, cXMLDoc.DocumentElement);

                if (pReader.EnterGroup("General"))
                {
                    SetScrollValue(trackBarRefractBias, textBoxRefractBias, 0.0f, 1.0f, pReader.ReadFloat("Bias"));
                    SetScrollValue(trackBarRefractPower, textBoxRefractPower, 1.0f, 10.0f, pReader.ReadFloat("Power"));
                    SetScrollValue(trackBarSmoothness, textBoxSmoothness, 0.0f, 1.0f, pReader.ReadFloat("Smoothness"));

                    this.buttonWaterColor.BackColor = pReader.ReadColor("Color");

                    SetScrollValue(trackBarRippleX, textBoxRippleX, -1.0f, 1.0f, pReader.ReadFloat("RippleX"));
                    SetScrollValue(trackBarRippleY, textBoxRippleY, -1.0f, 1.0f, pReader.ReadFloat("RippleY"));
                    
                    pReader.ExitGroup();
                }

                if (pReader.EnterGroup("LayerOne"))
                {
                    SetScrollValue(trackBarScrollAngle1, textBoxScrollAngle1, 0.0f, 360.0f, pReader.ReadFloat("ScrollAngle"));
                    SetScrollValue(trackBarScrollRate1, textBoxScrollRate1, 0.0f, 5.0f, pReader.ReadFloat("ScrollRate"));
                    SetScrollValue(trackBarScrollDirX1, textBoxScrollDirX1, -1.0f, 1.0f, pReader.ReadFloat("ScrollX"));
                    SetScrollValue(trackBarScrollDirY1, textBoxScrollDirY1, -1.0f, 1.0f, pReader.ReadFloat("ScrollY"));

                    m_sWaterTextures[0] = pReader.ReadString("NormalMap");   
                    
                    pReader.ExitGroup();
                }

                if (pReader.EnterGroup("LayerTwo"))
                {
                    SetScrollValue(trackBarScrollAngle2, textBoxScrollAngle2, 0.0f, 360.0f, pReader.ReadFloat("ScrollAngle"));
                    SetScrollValue(trackBarScrollRate2, textBoxScrollRate2, 0.0f, 5.0f, pReader.ReadFloat("ScrollRate"));
                    SetScrollValue(trackBarScrollDirX2, textBoxScrollDirX2, -1.0f, 1.0f, pReader.ReadFloat("ScrollX"));
                    SetScrollValue(trackBarScrollDirY2, textBoxScrollDirY2, -1.0f, 1.0f, pReader.ReadFloat("ScrollY"));

                    m_sWaterTextures[1] = pReader.ReadString("NormalMap");

                    pReader.ExitGroup();
                }     

                if (pReader.EnterGroup("LayerThree"))
                {
                    SetScrollValue(trackBarScrollAngle3, textBoxScrollAngle3, 0.0f, 360.0f, pReader.ReadFloat("ScrollAngle"));
                    SetScrollValue(trackBarScrollRate3, textBoxScrollRate3, 0.0f, 5.0f, pReader.ReadFloat("ScrollRate"));
                    SetScrollValue(trackBarScrollDirX3, textBoxScrollDirX3, -1.0f, 1.0f, pReader.ReadFloat("ScrollX"));
                    SetScrollValue(trackBarScrollDirY3, textBoxScrollDirY3, -1.0f, 1.0f, pReader.ReadFloat("ScrollY"));

                    m_sWaterTextures[2] = pReader.ReadString("NormalMap");
                    
                    pReader.ExitGroup();
                }

                // One push once every slider has been set.
                m_bUpdateWater = false;
                UpdateWaterSliders();
            }
        }

        private void buttonSaveWater_Click(object sender, EventArgs e)
        {
            // Writes a Water root with a General element and three layer elements. Values are the
            // converted ones, such as ripple in −1 to 1, not slider positions;
            // buttonLoadWater_Click turns them back with SetScrollValue.
            SaveFileDialog cSaveDialog = new SaveFileDialog();

            cSaveDialog.Filter = "Water Files (*.Water)|*.Water";
            cSaveDialog.OverwritePrompt = true;
            cSaveDialog.CheckPathExists = true;

            if (cSaveDialog.ShowDialog() == DialogResult.OK)
            {
                XmlDocument cXMLDoc = new XmlDocument();

                cXMLDoc.AppendChild(cXMLDoc.CreateElement("Water"));

                XmlElement cRoot = cXMLDoc.DocumentElement;

                if (cRoot == null)
                {
                    cXMLDoc.AppendChild(cXMLDoc.CreateElement("Water"));
                    cRoot = cXMLDoc.DocumentElement;
                }

                XmlElement cGeneral = cXMLDoc.CreateElement("General");
                XmlUtils.WriteColor(cXMLDoc, cGeneral, "Color", this.buttonWaterColor.BackColor);
                XmlUtils.WriteValue(cXMLDoc, cGeneral, "RippleX", RippleX);
                XmlUtils.WriteValue(cXMLDoc, cGeneral, "RippleY", RippleY);
                XmlUtils.WriteValue(cXMLDoc, cGeneral, "Smoothness", Smoothness);
                XmlUtils.WriteValue(cXMLDoc, cGeneral, "Bias", RefractBias);
                XmlUtils.WriteValue(cXMLDoc, cGeneral, "Power", RefractPower);

                XmlElement cLayerOne = cXMLDoc.CreateElement("LayerOne");
                XmlUtils.WriteValue(cXMLDoc, cLayerOne, "ScrollX", ScrollDirX1);
                XmlUtils.WriteValue(cXMLDoc, cLayerOne, "ScrollY", ScrollDirY1);
                XmlUtils.WriteValue(cXMLDoc, cLayerOne, "ScrollRate", ScrollRate1);
                XmlUtils.WriteValue(cXMLDoc, cLayerOne, "ScrollAngle", ScrollAngle1);
                XmlUtils.WriteValue(cXMLDoc, cLayerOne, "NormalMap", m_sWaterTextures[0]);

                XmlElement cLayerTwo = cXMLDoc.CreateElement("LayerTwo");
                XmlUtils.WriteValue(cXMLDoc, cLayerTwo, "ScrollX", ScrollDirX2);
                XmlUtils.WriteValue(cXMLDoc, cLayerTwo, "ScrollY", ScrollDirY2);
                XmlUtils.WriteValue(cXMLDoc, cLayerTwo, "ScrollRate", ScrollRate2);
                XmlUtils.WriteValue(cXMLDoc, cLayerTwo, "ScrollAngle", ScrollAngle2);
                XmlUtils.WriteValue(cXMLDoc, cLayerTwo, "NormalMap", m_sWaterTextures[1]);

                XmlElement cLayerThree = cXMLDoc.CreateElement("LayerThree");
                XmlUtils.WriteValue(cXMLDoc, cLayerThree, "ScrollX", ScrollDirX3);
                XmlUtils.WriteValue(cXMLDoc, cLayerThree, "ScrollY", ScrollDirY3);
                XmlUtils.WriteValue(cXMLDoc, cLayerThree, "ScrollRate", ScrollRate3);
                XmlUtils.WriteValue(cXMLDoc, cLayerThree, "ScrollAngle", ScrollAngle3);
                XmlUtils.WriteValue(cXMLDoc, cLayerThree, "NormalMap", m_sWaterTextures[2]);
              
                // Children are attached after they are filled; their order does not matter to the
                // loader, which finds groups by name.
                cRoot.AppendChild(cGeneral);
                cRoot.AppendChild(cLayerOne);
                cRoot.AppendChild(cLayerTwo);
                cRoot.AppendChild(cLayerThree);

                cXMLDoc.Save(cSaveDialog.FileName);
            }
        }

        #endregion

        private void radioButtonTexture_MouseUp(object sender, MouseEventArgs e)
        {
            // The slot buttons have AutoCheck off, so this handler does the checking, and a second
            // click on a checked slot unchecks it. It reads the old state, clears every slot, then
            // checks and highlights the clicked slot only if it was unchecked.
            RadioButton pSender = sender as RadioButton;

            bool bChecked = pSender.Checked;

            ResetAllTextureButtons();

            Label pLabel = pSender.Tag as Label;

            if (bChecked == false)
            {
                // Checking raises radioButtonTexture_CheckedChanged, which makes this slot's
                // texture the brush texture.
                pSender.Checked = true;
                pSender.BackColor = SystemColors.Highlight;
                
                if (pLabel != null)
                {
                    pLabel.BackColor = SystemColors.Highlight;
                }
            }
            else
            {
                if (pLabel != null)
                {
                    pLabel.BackColor = Color.FromArgb(240,241,245);
                }
            }
        }

        public void IncreaseInnerBrushSize()
        {
            // Steps the slider by one position, so the radius grows by 1 below 20 and by 4 above.
            // The bound is checked first because setting Value out of range throws.
            if (trackBarInnerRadius.Value < trackBarInnerRadius.Maximum)
            {
                trackBarInnerRadius.Value = trackBarInnerRadius.Value + 1;
            }
        }

        public void DecreaseInnerBrushSize()
        {
            // Steps down by one position, stopping at the slider minimum.
            if (trackBarInnerRadius.Value > trackBarInnerRadius.Minimum)
            {
                trackBarInnerRadius.Value = trackBarInnerRadius.Value - 1;
            }
        }

        public void IncreaseOuterBrushSize()
        {
            // The same one-position step for the outer radius.
            if (trackBarOuterRadius.Value < trackBarOuterRadius.Maximum)
            {
                trackBarOuterRadius.Value = trackBarOuterRadius.Value + 1;
            }
        }

        public void DecreaseOuterBrushSize()
        {
            if (trackBarOuterRadius.Value > trackBarOuterRadius.Minimum)
            {
                trackBarOuterRadius.Value = trackBarOuterRadius.Value - 1;
            }
        }

        public void IncreasePressure(float fValue)
        {
            // fValue is a fraction. For standard and grass brushes, 0.10 raises 0.5 to 0.6, which
            // is slider 6000, clamped at 10000. With the flatten brush in Height mode, the fourth
            // slider moves instead. In water mode nothing changes.
            if (m_eBrushType == BrushType.StandardTerrain || m_eBrushType == BrushType.FloraGrass)
            {
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue, (TerrainValue + fValue) * 10000.0f);
            }
            else if (TerrainMode == TerrainModificationType.Height)
            {
                ValidatePressure(trackBarFourth, textBoxFourth, TerrainValue2, (TerrainValue2 + fValue) * 10000.0f);
            }
        }

        public void DecreasePressure(float fValue)
        {
            // The mirror of IncreasePressure: 0.5 less 0.25 gives slider 2500, clamped at 0.
            if (m_eBrushType == BrushType.StandardTerrain || m_eBrushType == BrushType.FloraGrass)
            {
                ValidatePressure(trackBarValue, textBoxValue, TerrainValue, (TerrainValue - fValue) * 10000.0f);
            }
            else if (TerrainMode == TerrainModificationType.Height)
            {
                ValidatePressure(trackBarFourth, textBoxFourth, TerrainValue2, (TerrainValue2 - fValue) * 10000.0f);
            }
        }

        /// <summary>
        /// Simulate turning a brush wheel.
        /// </summary>
        /// <param name="eTarget">Which bit of state to target.</param>
        /// <param name="iNotches">The number of simulated notches to turn.</param>
        /// <seealso cref="LambWheel.Stepped(int, int, int, int)"/>
        /// <seealso cref="LambWheel.UnitsPerNotch(LambWheel.Target, BrushType)"/>
        public void TurnBrushWheel(LambWheel.Target eTarget, int iNotches)
        {
            // OuterSize and InnerSize pick the radius sliders; any other target picks the value
            // slider.
            TrackBar tb =
                eTarget == LambWheel.Target.OuterSize ? trackBarOuterRadius :
                eTarget == LambWheel.Target.InnerSize ? trackBarInnerRadius :
                trackBarValue;

            // The per-notch unit depends on the target and the current brush type. The result goes
            // to Stepped together with the slider's bounds.
            int units = iNotches * LambWheel.UnitsPerNotch(eTarget, m_eBrushType);
            tb.Value = LambWheel.Stepped(tb.Value, units, tb.Minimum, tb.Maximum);
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // The key comes from WParam without modifiers; Shift is read from keyData.
            Keys keyCode = (Keys)(int)msg.WParam;
            bool shiftKeyPressed = (keyData & Keys.Shift) != 0;
            // Brush keys are skipped when the message is for a text box, so typing minus, plus or
            // brackets edits the text.
            if (!(Control.FromHandle(msg.HWnd) is TextBoxBase))
            {
                ProcessTerrainKeys(keyCode, shiftKeyPressed);
            }
            // The base call always runs, so keys are never consumed here, whatever
            // ProcessTerrainKeys returns.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public bool ProcessTerrainKeys(Keys keyCode, bool bShift)
        {
            // Minus and plus change the inner radius, or the outer radius with Shift. Open and
            // close brackets lower and raise pressure by 0.10, or by 0.25 with Shift. Returns true
            // for these four keys and false for any other.
            switch (keyCode)
            {
                case Keys.OemMinus:
                    {
                        if (bShift)
                        {
                            this.DecreaseOuterBrushSize();
                        }
                        else
                        {
                            this.DecreaseInnerBrushSize();
                        }
                        return true;
                    }
                case Keys.Oemplus:
                    {
                        if (bShift)
                        {
                            this.IncreaseOuterBrushSize();
                        }
                        else
                        {
                            this.IncreaseInnerBrushSize();
                        }
                        return true;
                    }
                case Keys.OemOpenBrackets:
                    {
                        if (bShift)
                        {
                            this.DecreasePressure(.25f);
                        }
                        else
                        {
                            this.DecreasePressure(.10f);
                        }
                        return true;
                    }
                case Keys.OemCloseBrackets:
                    {
                        if (bShift)
                        {
                            this.IncreasePressure(.25f);
                        }
                        else
                        {
                            this.IncreasePressure(.10f);
                        }
                        return true;
                    }
            }
            return false;
        }
    }
}
