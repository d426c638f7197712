/*
 * Lets the user choose one IResourceEntry of ResourceType, either by typing its name or through a
 * popup picker. Typed text is looked up in ResourceManager. The button opens a
 * ResourceEntryEditControl listing entries of that type, with a previewer when
 * ResourceEntryUITypeEditor maps one to the type, and closing the popup without cancelling takes
 * its selection. Both paths go through the Resource setter, which raises ResourceChanged and
 * rewrites the text box. A reentrancy flag stops that rewrite from starting another lookup.
 */
using System;
using System.Windows.Forms;
using DaltaVex.IO;
using DaltaVex.Utils;
using System.Reflection;

namespace DaltaVex.UI
{
	public class ResourceEntryUIControl : System.Windows.Forms.UserControl
	{
		private TextBox textBox;
        private System.Windows.Forms.Button buttonOpenPicker;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private IResourceEntry m_cResource;
        public event EventHandler ResourceChanged;

        private ushort m_usResourceType;
        private ResourceSearchRestriction m_eSearchRestriction = ResourceSearchRestriction.All;

        public IResourceEntry Resource
        {
            get { return m_cResource; }
            set
            {
                m_cResource = value;

                // In design mode the value is only stored: no event is raised and the text box is
                // left alone.
                if (!CommonUtils.DesignMode)
                {
                    if (ResourceChanged != null)
                    {
                        ResourceChanged(this, EventArgs.Empty);
                    }
                    // Set textbox
                    if (m_cResource != null)
                    {
                        // Setting the text runs textBox_TextChanged, which looks the text up again
                        // unless this assignment came from that handler.
                        textBox.Text = m_cResource.ToString();
                    }
					else
					{
						// Empty text is what the TextChanged handler reads back as no resource.
						textBox.Text = "";
					}
                }
            }
        }

        public ushort ResourceType
        {
            get { return m_usResourceType; }
            set { m_usResourceType = value; }
        }

        public ResourceSearchRestriction ResourceRestriction
        {
            get { return m_eSearchRestriction; }
            set { m_eSearchRestriction = value; }
        }

        /// <summary>
        /// Passed to the picker's SetFilter each time the popup opens.
        /// </summary>
        public string FilterString = string.Empty;

        /// <summary>
        /// Optional factory called on each open; when it is null the picker's Grouping is set to
        /// null.
        /// </summary>
        public Func<ResourcePickGrouping> MakeGrouping;

		public ResourceEntryUIControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceEntryUIControl));
			this.textBox = new System.Windows.Forms.TextBox();
			this.buttonOpenPicker = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBox
			// 
			resources.ApplyResources(this.textBox, "textBox");
			this.textBox.Name = "textBox";
			this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// buttonOpenPicker
			// 
			resources.ApplyResources(this.buttonOpenPicker, "buttonOpenPicker");
			this.buttonOpenPicker.Name = "buttonOpenPicker";
			this.buttonOpenPicker.Click += new System.EventHandler(this.buttonOpenPicker_Click);
			// 
			// ResourceEntryUIControl
			// 
			this.Controls.Add(this.buttonOpenPicker);
			this.Controls.Add(this.textBox);
			this.Name = "ResourceEntryUIControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

        /// <summary>
        /// The currently open popup; a new click closes it before replacing it, and the Closing
        /// handler reads the selection from it.
        /// </summary>
        private PopupHelper m_cPopupHelper;

        private void buttonOpenPicker_Click(object sender, EventArgs e)
        {
            ResourceEntryEditControl cResControl = new ResourceEntryEditControl();
            cResControl.SetFilter(FilterString);
            cResControl.ResourceSelected += new EventHandler(HandlePickerResourceSelected);
            cResControl.Grouping = MakeGrouping?.Invoke();
            // The picker lists every entry of ResourceType allowed by ResourceRestriction, with
            // the current resource preselected.
            cResControl.Items = ResourceManager.Instance.FindEntriesByType(ResourceType, ResourceRestriction);
            cResControl.SelectedResource = m_cResource;

            // Create the previewer only if something is available
            if (ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Contains(ResourceType))
            {
                Type eType = ResourceEntryUITypeEditor.ResourceTypeToEditorMapping[ResourceType] as Type;
                if (eType != null)
                {
                    ConstructorInfo cConstructor = eType.GetConstructor(Type.EmptyTypes);
                    if (cConstructor != null)
                    {
                        object oPreviewerObj = cConstructor.Invoke(new object[] { });
                        cResControl.Previewer = oPreviewerObj as IResourcePreviewer;
                    }
                }
            }

            if (m_cPopupHelper != null)
            {
                m_cPopupHelper.Close();
            }

            cResControl.PreviewerSizePercentage = 0.5f;
            PopupHelper cPopupHelper = new PopupHelper();
            // Converts the client point (0, Bounds.Height) to screen coordinates, so the 600 by
            // 800 popup opens just below this control.
            cPopupHelper.Location = PointToScreen(new System.Drawing.Point(0, Bounds.Height));
            cPopupHelper.DesiredBounds = new System.Drawing.Rectangle(PointToScreen(new System.Drawing.Point(0, Bounds.Height)), new System.Drawing.Size(600, 800));
            // HandlePickerClosing reads Controls[0], so the picker must be the popup's first
            // child.
            cResControl.Parent = cPopupHelper;
            cPopupHelper.Closing += new System.ComponentModel.CancelEventHandler(this.HandlePickerClosing);
            cPopupHelper.Show();
            m_cPopupHelper = cPopupHelper;
        }

		/// <summary>
		/// True while textBox_TextChanged runs, so the Resource setter's own text rewrite does not
		/// trigger a second lookup.
		/// </summary>
		bool m_bInsideTextBoxChange;

		private void textBox_TextChanged(object sender, System.EventArgs e)
		{
            if(CommonUtils.DesignMode)
            {
                return; 
            }
            
            // Don't run if an infinite loop will be started
			if (m_bInsideTextBoxChange == true)
			{
				return;
			}
			try
			{
				m_bInsideTextBoxChange = true;

				#region Handle Null Case
				if (textBox.Text == string.Empty)
				{
					// Clearing the text clears the selected resource.
					Resource = null;
				}
				#endregion
				#region Handle Set Case
				else
				{
					// Find the item
					IResourceEntry cEntry = ResourceManager.Instance.GetEntry(new OEIResRef(textBox.Text), ResourceType);
					// A null result or a MissingResourceEntry leaves Resource unchanged, so a
					// partly typed name does not clear the current choice.
					if (cEntry != null && !(cEntry is MissingResourceEntry))
					{
						Resource = cEntry;
					}
				}
				#endregion
			}
			finally
			{
				// Reset in finally so a failing lookup does not leave text changes ignored for
				// good.
				m_bInsideTextBoxChange = false;
			}
		}

        private void HandlePickerResourceSelected(object sender, EventArgs e)
        {
            // Picking only closes the popup; the selection is taken in HandlePickerClosing.
            if (m_cPopupHelper != null)
            {
                m_cPopupHelper.Close();
            }
        }

        private void HandlePickerClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_cPopupHelper != null)
            {
                ResourceEntryEditControl cControl = m_cPopupHelper.Controls[0] as ResourceEntryEditControl;
                if (!CommonUtils.DesignMode)
                {
                    // A cancelled popup leaves Resource unchanged; otherwise the picker's
                    // selection, possibly null, is assigned.
                    if (!m_cPopupHelper.Cancelled)
                        Resource = cControl.SelectedResource;
                }
            }
        }
    }
}
