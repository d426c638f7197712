/*
 * Builds a toolbar row of an animation list, a loop toggle, a play button, a stance list and a
 * set-stance button. It sends the chosen animation or stance to NetDisplayManager for whatever
 * collection is assigned to Selection. The constructor creates the items and, outside design mode,
 * fills both lists from enum values and wires the three buttons. Loop and the loop button's
 * checked state are kept in step through UpdateLoopButton. The play and stance buttons are enabled
 * only while Selection holds at least one object, and this is rechecked whenever that collection
 * raises Inserted, Removed or Cleared.
 */
using System;
using System.ComponentModel;
using ManagedElectron;

using DaltaVex.NetDisplay;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
    /// <summary>
    /// Toolbar for playing animations and setting stances on the selected objects.
    /// </summary>
    public class AnimationToolbar : TD.SandBar.ToolBar
    {
        private System.ComponentModel.Container components;

        private TD.SandBar.ComboBoxItem m_cAnimationList;
        private TD.SandBar.ComboBoxItem m_cStanceList;
        private TD.SandBar.ButtonItem m_cLoopButton;
        private TD.SandBar.ButtonItem m_cAnimateButton;
        private TD.SandBar.ButtonItem m_cSetStanceButton;
        /// <summary>
        /// Becomes true at the end of the constructor, in design mode as well; until then the Loop
        /// and Selection setters change only their fields and leave the buttons alone.
        /// </summary>
        private bool m_bLoaded = false;
        /// <summary>
        /// Starts true, so the loop button is first shown checked and animations loop until the
        /// user toggles it.
        /// </summary>
        private bool m_bLoop = true;
        private NetDisplayObjectCollection m_cSelection = null;


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Loop
        {
            get { return m_bLoop; }
            set
            {
                m_bLoop = value;
                if (m_bLoaded)
                    UpdateLoopButton();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NetDisplayObjectCollection Selection
        {
            get { return m_cSelection; }
            set
            {
                // Unhooks from the old collection before the field changes, so the old collection
                // stops refreshing this toolbar; assigning the same collection again removes and
                // then re-adds the handlers, leaving one subscription rather than two.
                RemoveSelectionEventHandlers();
                m_cSelection = value;
                AddSelectionEventHandlers();

                // Assigning null or an empty collection disables the play and stance buttons.
                if (m_bLoaded)
                    UpdateButtonEnableStates();
            }
        }

        public AnimationToolbar()
        {
            InitializeComponent();

            m_cAnimationList = new TD.SandBar.ComboBoxItem();
            m_cAnimationList.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_AnimationToolbar_AnimationToolbar_m_cAnimationList_Text");
            m_cAnimationList.MinimumControlWidth = 200;
            m_cLoopButton = new TD.SandBar.ButtonItem();
            m_cLoopButton.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_AnimationToolbar_AnimationToolbar_m_cLoopButton_Text");
            m_cAnimateButton = new TD.SandBar.ButtonItem();
            m_cAnimateButton.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_AnimationToolbar_AnimationToolbar_m_cAnimateButton_Text");
            m_cStanceList = new TD.SandBar.ComboBoxItem();
            m_cStanceList.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_AnimationToolbar_AnimationToolbar_m_cStanceList_Text");
            m_cStanceList.BeginGroup = true;
            m_cStanceList.MinimumControlWidth = 200;
            m_cSetStanceButton = new TD.SandBar.ButtonItem();
            m_cSetStanceButton.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_AnimationToolbar_AnimationToolbar_m_cSetStanceButton_Text");

            this.Items.Add(m_cAnimationList);
            this.Items.Add(m_cLoopButton);
            this.Items.Add(m_cAnimateButton);
            this.Items.Add(m_cStanceList);
            this.Items.Add(m_cSetStanceButton);

            // In design mode the lists stay empty and no click handlers are attached.
            if (!CommonUtils.DesignMode)
            {
                // Sorting is switched on before items are added, so each list shows entries
                // alphabetically by the name their ToString returns, not in enum order; each entry
                // carries its enum value along with the name.
                m_cAnimationList.ComboBox.Sorted = true;
                m_cStanceList.ComboBox.Sorted = true;

                try
                {
                    // BeginUpdate and EndUpdate in try/finally suspend redrawing while the whole
                    // enum is added, and redrawing resumes even if an add throws.
                    m_cAnimationList.ComboBox.BeginUpdate();
                    foreach (NWN2_AnimType eType in Enum.GetValues(typeof(NWN2_AnimType)))
                    {
                        var cAnim = new AnimationTuple();
                        cAnim.Name = eType.ToString();
                        cAnim.Value = (int)eType;
                        m_cAnimationList.Items.Add(cAnim);
                    }
                }
                finally
                {
                    m_cAnimationList.ComboBox.EndUpdate();
                }

                try
                {
                    m_cStanceList.ComboBox.BeginUpdate();
                    foreach (NWN2_AnimationStance eType in Enum.GetValues(typeof(NWN2_AnimationStance)))
                    {
                        StanceTuple cStance = new StanceTuple();
                        cStance.Name = eType.ToString();
                        cStance.Value = (int)eType;
                        m_cStanceList.Items.Add(cStance);
                    }
                }
                finally
                {
                    m_cStanceList.ComboBox.EndUpdate();
                }

                m_cLoopButton.Activate += HandleLoopButton;
                m_cAnimateButton.Activate += HandleAnimateButton;
                m_cSetStanceButton.Activate += HandleSetStanceButton;

                // Pushes the initial Loop value into the button and, with no Selection assigned
                // yet, disables the play and stance buttons.
                UpdateLoopButton();
                UpdateButtonEnableStates();
            }

            m_bLoaded = true;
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
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AnimationToolbar
            // 
            this.ResumeLayout(false);

        }
        #endregion

        private void UpdateLoopButton()
        {
            m_cLoopButton.Checked = Loop;
        }

        private void UpdateButtonEnableStates()
        {
            // Disables both action buttons first, then enables them only when a collection is
            // assigned and its Count is above zero; for example, after Cleared an empty selection
            // leaves both disabled.
            m_cAnimateButton.Enabled = false;
            m_cSetStanceButton.Enabled = false;

            if (m_cSelection != null)
            {
                m_cAnimateButton.Enabled = m_cSelection.Count > 0;
                m_cSetStanceButton.Enabled = m_cSelection.Count > 0;
            }
        }

        private void HandleLoopButton(object sender, EventArgs e)
        {
            // Flipping through the Loop property rather than the field makes the setter re-check
            // the button to match.
            Loop = !Loop;
        }

        private void HandleAnimateButton(object sender, EventArgs e)
        {
            // Does nothing when no animation is chosen; otherwise plays the entry's enum value on
            // the current Selection, looping according to the loop button's checked state, which
            // UpdateLoopButton keeps equal to Loop.
            var cAnim = m_cAnimationList.ComboBox.SelectedItem as AnimationTuple;
            if (cAnim != null)
                NetDisplayManager.Instance.AnimateObjects(this.Selection, cAnim.Value, m_cLoopButton.Checked, NWN2_AnimPlaybackFlags.NWN2ANIMFLAG_NONE);
        }

        private void HandleSetStanceButton(object sender, EventArgs e)
        {
            // The stored int is cast back to NWN2_AnimationStance for the call; with nothing
            // chosen the click is ignored.
            var cStance = m_cStanceList.ComboBox.SelectedItem as StanceTuple;
            if (cStance != null)
                NetDisplayManager.Instance.SetAnimationStance(this.Selection, (NWN2_AnimationStance)cStance.Value);
        }

        private void AddSelectionEventHandlers()
        {
            if (Selection != null)
            {
                // Inserted and Removed share one handler and Cleared has its own because the
                // events pass different arguments; all of them just recompute the button states.
                Selection.Inserted += HandleSelectionChanged;
                Selection.Removed += HandleSelectionChanged;
                Selection.Cleared += HandleSelectionCleared;
            }
        }

        private void RemoveSelectionEventHandlers()
        {
            if (Selection != null)
            {
                Selection.Inserted -= HandleSelectionChanged;
                Selection.Removed -= HandleSelectionChanged;
                Selection.Cleared -= HandleSelectionCleared;
            }
        }

        private void HandleSelectionChanged(DaltaVex.Utils.OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            UpdateButtonEnableStates();
        }

        private void HandleSelectionCleared(DaltaVex.Utils.OEICollectionWithEvents cList)
        {
            UpdateButtonEnableStates();
        }
    }

    /// <summary>
    /// List entry pairing an enum value with its display name; ToString returns Name so the combo
    /// box shows that name while the click handlers read Value.
    /// </summary>
    internal class AnimationTuple
    {
        internal int Value;
        internal string Name = string.Empty;

        public override string ToString()
        {
            return Name;
        }
    }
}
