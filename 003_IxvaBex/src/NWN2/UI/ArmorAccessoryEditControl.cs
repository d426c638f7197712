/*
 * Edits one creature accessory with three parts: a label showing the localized accessory type, a
 * tint button set, and an ArmorAccessoryComboBox created at Load and docked in panel1. Creature
 * and Accessory are stored until Load, then forwarded to the child controls. Load reapplies
 * Accessory through its own setter so that the combo box, tint and label are all filled. Changes
 * in the combo box and the tints are re-raised as this control's AccessoryChanged and TintChanged,
 * with this control as sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	/// <summary>
	/// A control for editing creature accessories.
	/// </summary>
	public partial class ArmorAccessoryEditControl : UserControl
	{
		/// <summary>
		/// These are public delegate fields, not events, so outside code can assign or invoke them
		/// directly.
		/// </summary>
		public EventHandler AccessoryChanged;
		public EventHandler TintChanged;

		NWN2ArmorAccessory m_cAccessory = null;
		NWN2CreatureTemplate m_cCreature = null;
		bool m_bLoaded = false;

		ArmorAccessoryComboBox m_cAccessoryBox;

        [Browsable(false)]
        public NWN2CreatureTemplate Creature
        {
            get { return m_cCreature; }
            set
            {
                if (CommonUtils.DesignMode)
                    return;

                m_cCreature = value;
                // m_cAccessoryBox exists only after Load, so before then the value is just stored.
                if (m_bLoaded)
                    m_cAccessoryBox.Creature = Creature;
            }
        }


        [Browsable(false)]
        public NWN2ArmorAccessory Accessory
        {
            get { return m_cAccessory; }
            set
            {
                if (CommonUtils.DesignMode)
                    return;

                m_cAccessory = value;
                if (m_bLoaded)
                {
                    m_cAccessoryBox.Accessory = Accessory;
                    // Once the control has loaded, Accessory must be non-null, because its Tint
                    // and AccessoryType are read directly here.
                    tintButtonSet1.Tint = Accessory.Tint;
                    label1.Text = OEILocalization.LocalizedEnumTypeConverter.GetLocalizedEnumString(Accessory.AccessoryType);
                }
            }
        }


        public ArmorAccessoryEditControl()
		{
			InitializeComponent();
            if (!CommonUtils.DesignMode)
            {
                // The starting tint is taken from this control's resource entry
                // "tintButtonSet1.Tint".
                ComponentResourceManager resources = new ComponentResourceManager(typeof(ArmorAccessoryEditControl));
                tintButtonSet1.Tint = (OEITintSet)resources.GetObject("tintButtonSet1.Tint");
            }
		}

        private void ArmorAccessoryEditControl_Load(object sender, EventArgs e)
        {
            m_bLoaded = true;
            if (CommonUtils.DesignMode)
                return;

            m_cAccessoryBox = new ArmorAccessoryComboBox();
            // The new combo box has not loaded yet, so these assignments only store values. It
            // builds its list when its own Load runs after being added to panel1.
            m_cAccessoryBox.Creature = m_cCreature;
            // Goes through the setter, which now sees m_bLoaded as true and fills the combo box,
            // tint and label.
            if (m_cAccessory != null)
                Accessory = m_cAccessory;
            m_cAccessoryBox.AccessoryChanged += HandleAccessoryValueChanged;
            m_cAccessoryBox.Dock = DockStyle.Fill;
            panel1.Controls.Add(m_cAccessoryBox);

            LambComboLists.SizeWhenDropped(m_cAccessoryBox);

            tintButtonSet1.TintChanged += HandleTintChanged;
        }


        private void HandleAccessoryValueChanged(object sender, EventArgs e)
        {
            if (AccessoryChanged != null)
                AccessoryChanged(this, EventArgs.Empty);
        }

        private void HandleTintChanged(object sender, EventArgs e)
        {
            if (TintChanged != null)
                TintChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Resets the custom tints to default values.
        /// </summary>
        public void ResetTintButtons()
        {
            tintButtonSet1.ResetTintButtons();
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
