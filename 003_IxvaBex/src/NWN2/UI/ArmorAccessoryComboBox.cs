/*
 * Offers a drop-down list of variant numbers for one accessory slot of a creature, and writes the
 * chosen number back into the bound accessory. Before Load, the Creature and Accessory setters
 * only store their values; after Load, each assignment rebuilds the list. SetupComboBox puts 0
 * first. It then builds a model-name prefix from the appearance 2DA's NWN2_AccessoryType column,
 * the creature's gender and the accessory type's name, and adds every variant number found after
 * that prefix in the model names. While the list is rebuilt, a flag stops the selection handler
 * from writing back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.Utils;
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// A combobox for armor accessory variants.  Binds to an NWN2ArmorAccessory.
	/// </summary>
	public partial class ArmorAccessoryComboBox : UserControl
	{
		public ArmorAccessoryComboBox()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Set by Load. Until then the setters only store their values, because the list cannot be
		/// built before the control has loaded.
		/// </summary>
		bool m_bLoaded = false;
		NWN2ArmorAccessory m_cAccessory = null;
		NWN2CreatureTemplate m_cCreature = null;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NWN2CreatureTemplate Creature
        {
            get { return m_cCreature; }
            set
            {
                // In design mode the assigned value is dropped rather than stored.
                if (CommonUtils.DesignMode)
                    return;
                m_cCreature = value;
                if (m_bLoaded)
                    SetupComboBox();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NWN2ArmorAccessory Accessory
        {
            get { return m_cAccessory; }
            set
            {
                if (CommonUtils.DesignMode)
                    return;
                m_cAccessory = value;
                if (m_bLoaded)
                    SetupComboBox();
            }
        }

        public event EventHandler AccessoryChanged;

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing and reselecting items in SetupComboBox raises SelectedIndexChanged. Without
            // this guard, a rebuild would overwrite Accessory.Accessory and raise
            // AccessoryChanged.
            if (m_bInSetupComboBox || CommonUtils.DesignMode)
                return;

            try
            {
                // Items are an int 0 or boxed bytes, and Convert.ToByte accepts both. With no
                // selection, SelectedItem is null and converts to 0. Any exception skips both the
                // write-back and the event.
                byte nValue = Convert.ToByte(comboBox1.SelectedItem);

                if (Accessory != null)
                    Accessory.Accessory = nValue;

                if (AccessoryChanged != null)
                    AccessoryChanged(this, EventArgs.Empty);
            }
            catch (Exception)
            {
            }
        }

        private void ArmorAccessoryComboBox_Load(object sender, EventArgs e)
        {
            // Set before the design-mode check, so m_bLoaded is true even in the designer.
            m_bLoaded = true;
            if (CommonUtils.DesignMode)
                return;

            SetupComboBox();
        }

        private static System.Text.RegularExpressions.Regex ms_cCheckNumber = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");

        private bool m_bInSetupComboBox = false;
        private void SetupComboBox()
        {
            try
            {
                m_bInSetupComboBox = true;
                comboBox1.BeginUpdate();
                comboBox1.Items.Clear();
                // 0 is added before any early return, so the list holds at least this one choice
                // when Creature, Accessory or the appearance label is missing.
                comboBox1.Items.Add(0);

                if (Creature == null || Accessory == null)
                    return;

                // Selected here because the function may return before reaching the selection step
                // at the end.
                if (Accessory.Accessory == 0)
                    comboBox1.SelectedIndex = 0;

                // The creature's appearance row selects a label. An empty label means the
                // appearance has no accessory models, so only 0 is offered.
                string sAppearanceLabel = TwoDAManager.Instance.Get("appearance")["NWN2_AccessoryType"][Creature.AppearanceType.Row];
                if (sAppearanceLabel == string.Empty)
                    return;

                // A '?' in the label becomes 'F' for female creatures and 'M' for all others. For
                // example, a label "X?" gives "XF", and the prefix becomes "A_XF_" followed by the
                // accessory type's name.
                string sGender = sAppearanceLabel.Replace('?', Creature.Gender == CreatureGender.Female ? 'F' : 'M');
                string sAccessory = NWN2Game.NWN2GameGlobals.g_pcAccessoryNames[(int)Accessory.AccessoryType];
                string sModelStart = "A_" + sGender + '_' + sAccessory;

                // This is ugly, but there doesn't seem to be any rhyme or reason for which ones are valid and which ones are not.

                System.Text.RegularExpressions.Regex cRegex = new System.Text.RegularExpressions.Regex(@"^(" + sModelStart + @")(?'VariantNumber'[0-9]+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                List<byte> cAccessories = new List<byte>();
                // The regex ignores case and matches only names that are the prefix followed by
                // digits alone. Each name is matched again here to read the digit group.
                foreach (string sAccessoryMdl in ArmorModelNames.Find(sModelStart, cRegex))
                {
                    System.Text.RegularExpressions.Match cMatch = cRegex.Match(sAccessoryMdl);
                    if (!cMatch.Success)
                        continue;

                    byte nValue;
                    // The digits must parse as a byte in the invariant culture. A variant such as
                    // 300 does not fit and is skipped.
                    if (!byte.TryParse(cMatch.Groups["VariantNumber"].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out nValue))
                        continue;

                    cAccessories.Add(nValue);
                }
                cAccessories.Sort();
                // Each sorted byte is boxed into an object array for AddRange.
                object[] oAccessories = new object[cAccessories.Count];
                for (int i = 0; i < cAccessories.Count; i++)
                    oAccessories[i] = cAccessories[i];

                comboBox1.Items.AddRange(oAccessories);

                // Inserting 0 makes positions in this list equal to combo item indices. For
                // example, found variants 3 and 1 sort to [1,3], the items become [0,1,3], and an
                // accessory value of 3 selects index 2.
                cAccessories.Insert(0, (byte)0);

                // If the current value is not among the items, nothing beyond the earlier 0 case
                // is selected.
                if (Accessory != null && cAccessories.Contains(Accessory.Accessory))
                    comboBox1.SelectedIndex = cAccessories.IndexOf(Accessory.Accessory);

            }
            finally
            {
                comboBox1.EndUpdate();
                // Runs on early returns too, so painting resumes and the guard flag is always
                // cleared.
                m_bInSetupComboBox = false;
            }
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

	}
}
