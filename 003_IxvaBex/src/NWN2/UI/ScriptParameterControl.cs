/*
 * Shows a label and a text box for each parameter in a NWN2ScriptParameterCollection and writes
 * typed values back as the user types. Setting Parameters or ParameterNames, loading the control,
 * or any insert or remove in the collection rebuilds every row from scratch through
 * UpdateParameters. Each text box carries its parameter in Tag. The TextChanged handler uses it to
 * parse the text into the parameter's type, then raises ParameterChanged and widens the box to fit
 * the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;

using DaltaVex.UI;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;


namespace IxvaBex.NWN2.UI
{
    public class ScriptParameterControl : System.Windows.Forms.UserControl
    {
        public ScriptParameterControl()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptParameterControl));
            this.flowPanel1 = new DaltaVex.UI.FlowPanel();
            this.SuspendLayout();
            // 
            // flowPanel1
            // 
            this.flowPanel1.FlowDirection = DaltaVex.UI.FlowPanelDirection.TopToBottom;
            resources.ApplyResources(this.flowPanel1, "flowPanel1");
            this.flowPanel1.Name = "flowPanel1";
            this.flowPanel1.Spacing = 2;
            // 
            // ScriptParameterControl
            // 
            this.Controls.Add(this.flowPanel1);
            this.Name = "ScriptParameterControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ScriptParameterControl_Load);
            this.SizeChanged += new System.EventHandler(this.ScriptParameterControl_SizeChanged);
            this.ResumeLayout(false);
        }
        #region Members
        private System.ComponentModel.Container components;
        private NWN2ScriptParameterCollection m_cParameters;
        #endregion

        #region Properties
        /// <summary>
        /// The setter moves the Inserted and Removed subscriptions from the old collection to the
        /// new one, so only the current collection triggers rebuilds.
        /// </summary>
        public NWN2ScriptParameterCollection Parameters
        {
            get { return m_cParameters; }
            set
            {
                if ( m_cParameters != null )
                {
                    m_cParameters.Inserted -= HandleParameterInserted;
                    m_cParameters.Removed -= HandleParameterRemoved;
                }
                m_cParameters = value;
                if ( m_cParameters != null )
                {
                    m_cParameters.Inserted += HandleParameterInserted;
                    m_cParameters.Removed += HandleParameterRemoved;
                }

                UpdateParameters();
            }
        }

        private StringCollection m_cParameterNames = new StringCollection();
        /// <summary>
        /// Names are matched to parameters by index, so a shorter list leaves the later labels with
        /// only the type suffix.
        /// </summary>
        public StringCollection ParameterNames
        {
            get { return m_cParameterNames; }
            set
            {
                m_cParameterNames = value;
                UpdateParameters();
            }
        }
        #endregion

        public event EventHandler ParameterChanged;

        #region IMembers
        /// <summary>
        /// These lists record exactly the controls this class added, so clearing removes them
        /// without touching anything else in the flow panel.
        /// </summary>
        private ArrayList m_cParameterLabels = new ArrayList();
        private ArrayList m_cParameterTextBoxes = new ArrayList();
        private FlowPanel flowPanel1;
        #endregion

        private void UpdateParameters()
        {
            // Old rows are removed even when the new collection is null, which leaves the panel
            // empty.
            ClearParameterControls();
            if (m_cParameters == null)
            {
                return;
            }

            for(int i = 0; i < m_cParameters.Count; i++)
            {
                NWN2ScriptParameter param = m_cParameters[i];
                string sText = string.Empty;
                Label paramLabel = new Label();

                if ( m_cParameterNames != null && i < m_cParameterNames.Count )
                {
                    sText = m_cParameterNames[i];
                }

                // Example: the name Count on an Int parameter gives the label Count (Int), and a
                // String parameter with no name gives just (String) with a leading space. Any
                // other type throws.
                switch ( param.ParameterType )
                {
                    case NWN2ScriptParameterType.Float:
                        sText += " (Float)";
                        break;
                    case NWN2ScriptParameterType.Int:
                        sText += " (Int)";
                        break;
                    case NWN2ScriptParameterType.String:
                        sText += " (String)";
                        break;
                    case NWN2ScriptParameterType.Tag:
                        sText += " (Tag)";
                        break;
                    default:
                        throw new Exception( "Unknown parameter type" );
                }

                paramLabel.Text = sText;
                paramLabel.AutoSize = true;
                this.flowPanel1.Controls.Add(paramLabel);
                m_cParameterLabels.Add(paramLabel);

                TextBox valueTB = new TextBox();
                valueTB.Bounds = new System.Drawing.Rectangle(valueTB.Bounds.Left, valueTB.Bounds.Top, 350, this.flowPanel1.Height);
                valueTB.Text = param.Value.ToString();
                valueTB.TextChanged += HandleParameterValueChanged;
                // Tag links the box back to its parameter for HandleParameterValueChanged.
                valueTB.Tag = param;
                this.flowPanel1.Controls.Add(valueTB);
                m_cParameterTextBoxes.Add(valueTB);
                valueTB.Width = 90;
            }

            // The control takes the flow panel's size so that it fits the rows just added.
            this.Bounds = new Rectangle(this.Bounds.Location, this.flowPanel1.Bounds.Size);
        }

        private void ClearParameterControls()
        {
            foreach( Control c in m_cParameterLabels )
            {
               this.flowPanel1.Controls.Remove(c);
            }
            foreach( Control c in m_cParameterTextBoxes )
            {
                this.flowPanel1.Controls.Remove(c);
            }
            m_cParameterLabels.Clear();
            m_cParameterTextBoxes.Clear();
        }

        private void ScriptParameterControl_Load(object sender, EventArgs e)
        {
            UpdateParameters();
        }

        private void ScriptParameterControl_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the flow panel as tall as the control and leaves its width alone.
            this.flowPanel1.Size = new Size(this.flowPanel1.Width, this.Height);
        }

        /// <summary>
        /// Any insert or remove rebuilds all rows rather than patching one, so every text box is
        /// recreated at width 90.
        /// </summary>
        private void HandleParameterInserted( OEICollectionWithEvents cList, int iIndex, Object oValue )
        {
            UpdateParameters();
        }

        private void HandleParameterRemoved( OEICollectionWithEvents cList, int iIndex, Object oValue )
        {
            UpdateParameters();
        }

        private void HandleParameterValueChanged( object sender, EventArgs e)
        {
            TextBox editor = sender as TextBox;
            NWN2ScriptParameter param = editor.Tag as NWN2ScriptParameter;
            switch ( param.ParameterType )
            {
                case NWN2ScriptParameterType.Int:
                    try
                    {
                        // Text that is not a valid integer, including an empty box, stores 0; for
                        // example, 12a becomes 0.
                        param.ValueInt = Convert.ToInt32( editor.Text );
                    }
                    catch( Exception )
                    {
                        param.ValueInt = 0;
                    }
                    break;
                case NWN2ScriptParameterType.Float:
                    try
                    {
                        // The text is parsed with the current culture, and invalid text stores 0.
                        param.ValueFloat = Convert.ToSingle( editor.Text );
                    }
                    catch( Exception )
                    {
                        param.ValueFloat = 0;
                    }
                    break;
                case NWN2ScriptParameterType.String:
                    try
                    {
                        param.ValueString = editor.Text;
                    }
                    catch( Exception )
                    {
                        param.ValueString = string.Empty;
                    }
                    break;
                case NWN2ScriptParameterType.Tag:
                    try
                    {
                        param.ValueString = editor.Text;
                    }
                    catch( Exception )
                    {
                        param.ValueString = string.Empty;
                    }
                    break;
                default:
                    throw new Exception( "Unknown parameter type" );
            }

            // Raised on every keystroke, after the parameter already holds the new value.
            if ( ParameterChanged != null )
            {
                ParameterChanged( this, EventArgs.Empty );
            }

            // The width is the text length times the font's point size, with 8 used if that lookup
            // throws, and never less than 90. For example, 20 characters at 8 points gives 160,
            // while 5 characters gives 40, which is raised to 90.
            int iSize = 0;
            try
            {
                iSize = (int) Font.FromHdc( IxvaBexMainForm.App.Handle ).SizeInPoints;
            }
            catch( Exception )
            {
                iSize = 8;
            }
            int iWidth = editor.Text.Length * iSize;
            if( iWidth < 90 )
            {
                iWidth = 90;
            }
            editor.Width = iWidth;
        }
    }
}
