/*
 * Hosts a skill editing control for the selected creature templates and shows the tab only when
 * one of them is a creature template. The control is docked and added in the Load handler, outside
 * design mode only, after which each SelectedObjects change re-runs UpdateForSelection. ReadOnly
 * and StringRefsUpdated are passed through to the control.
 */
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Views;
using DaltaVex.Utils;
using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	/// <summary>
	/// Summary description for NWN2SkillPage.
	/// </summary>
	internal class NWN2SkillPage : UserControl,INWN2PropertyPage
	{
		private bool m_bLoaded = false;

        private bool m_bReadOnly = false;

        private NWN2PropertyGrid pOwningGrid = null;
        private object[] m_oSelectedObjects = null;
        private bool m_bIsTabVisible = false;

        /// <summary>
        /// Created with the page but only added to Controls by the Load handler.
        /// </summary>
        private NWN2SkillCollectionEditControl m_pEditControl = new NWN2SkillCollectionEditControl();

		#region Properties
        public NWN2PropertyGrid OwningPropertyGrid
        {
            get { return pOwningGrid; }
            set { pOwningGrid = value; }
        }

        public object[] SelectedObjects
        {
            get { return m_oSelectedObjects; }
            set
            {
                if (m_oSelectedObjects != null)
                    m_oSelectedObjects.Equals(value);
                m_oSelectedObjects = value;
                if (m_bLoaded)
                    UpdateForSelection();
            }
        }

        public bool IsTabVisible
        {
            get { return m_bIsTabVisible; }
            set { m_bIsTabVisible = value; }
        }

        public bool NeedsSaving
        {
            set { }
            get { return false; }
        }

        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return m_bReadOnly;
            }
            set
            {
                m_bReadOnly = value;
                SetEnabledState(!m_bReadOnly);
            }
        }
        #endregion

		
		public NWN2SkillPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
        
		

		#region INWN2PropertyPage Members

		public void PageGotFocus()
		{

		}

        public void PageLostFocus()
		{

        }

        public void StringRefsUpdated()
        {
            m_pEditControl.UpdateControlText();
        }

        public void ShutdownGraphics()
		{
			
		}

        #endregion

        private void SetEnabledState(bool bEnable)
        {
            // Read-only maps to disabling the control's tree.
            m_pEditControl.SetTreeEnableState(bEnable);
        }

        private void UpdateForSelection()
        {
            // Clearing first means a selection without creature templates leaves Skills null and
            // hides the tab.
            m_pEditControl.Skills = null;
            // A null selection returns after clearing Skills, leaving visibility unchanged.
            if (m_oSelectedObjects == null) return;
            foreach (object o in m_oSelectedObjects)
            {
                NWN2CreatureTemplate c = o as NWN2CreatureTemplate;
                if (c != null)
                {
                    // Each creature template overwrites the previous one, so the last in the
                    // selection supplies the skills; for placeable, creatureA, creatureB it shows
                    // creatureB's.
                    m_pEditControl.Skills = c.Skills;
                }

            }

            if (m_pEditControl.Skills == null)
            {
                IsTabVisible = false;
                m_pEditControl.Visible = false;
                m_pEditControl.Hide();
            }
            else
            {
                IsTabVisible = true;
                m_pEditControl.Visible = true;
                m_pEditControl.Show();
            }
        }


		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2SkillPage));
			this.SuspendLayout();
			// 
			// NWN2SkillPage
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "NWN2SkillPage";
			this.Load += new System.EventHandler(this.NWN2SkillPage_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void NWN2SkillPage_Load(object sender, EventArgs e)
		{
			if(!CommonUtils.DesignMode)
			{
				this.m_pEditControl.Dock = DockStyle.Fill;
				this.Controls.Add(m_pEditControl);
				// Set only outside design mode, so in the designer selection changes never refresh
				// the page.
				m_bLoaded = true;
				UpdateForSelection();
			}
		}
	}
}
