/*
 * Edits one PropertyFilterExpression through three combo boxes: property, operator and value.
 * Setting Expression or ObjectType rebuilds all three lists through RefreshFilter. RefreshFilter
 * lists the public instance properties of ObjectType that are not marked Browsable(false). It then
 * picks the operators and value choices from the type of the expression's current property. Each
 * user pick is written straight into the shared expression object and raises ValueChanged, and a
 * property or operator pick also rebuilds the lists.
 */
using System;
using System.Windows.Forms;
using DaltaVex.Utils;
using DaltaVex.Utils.Filter;
using System.Reflection;
using System.ComponentModel;

namespace DaltaVex.UI
{
	public class PropertyFilterEdit : UserControl
	{
		private ComboBox comboBoxProperty;
		private ComboBox comboBoxOperator;
		private ComboBox comboBoxValue;
        private Container components;

        /// <summary>
        /// Starts with an empty expression so RefreshFilter and the event handlers have an object
        /// to read and write before a caller assigns one.
        /// </summary>
        private PropertyFilterExpression m_cExpression = new PropertyFilterExpression();
        private Type m_cObjectType;

        public PropertyFilterExpression Expression
        {
            get { return m_cExpression; }
            set 
            {
                // The caller's instance is kept by reference, so every later edit in this control
                // changes the caller's object directly.
                m_cExpression = value;
                RefreshFilter();
            }
        }

        public Type ObjectType
        {
            get { return m_cObjectType; }
            set
            {
                m_cObjectType = value;
                RefreshFilter();
            }
        }

        public event EventHandler ValueChanged;

		public PropertyFilterEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyFilterEdit));
			this.comboBoxProperty = new System.Windows.Forms.ComboBox();
			this.comboBoxOperator = new System.Windows.Forms.ComboBox();
			this.comboBoxValue = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBoxProperty
			// 
			resources.ApplyResources(this.comboBoxProperty, "comboBoxProperty");
			this.comboBoxProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProperty.Name = "comboBoxProperty";
			this.comboBoxProperty.Sorted = true;
			this.comboBoxProperty.SelectionChangeCommitted += new System.EventHandler(this.comboBoxProperty_SelectionChangeCommitted);
			// 
			// comboBoxOperator
			// 
			resources.ApplyResources(this.comboBoxOperator, "comboBoxOperator");
			this.comboBoxOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOperator.Name = "comboBoxOperator";
			this.comboBoxOperator.Sorted = true;
			this.comboBoxOperator.SelectionChangeCommitted += new System.EventHandler(this.comboBoxOperator_SelectionChangeCommitted);
			// 
			// comboBoxValue
			// 
			resources.ApplyResources(this.comboBoxValue, "comboBoxValue");
			this.comboBoxValue.Name = "comboBoxValue";
			this.comboBoxValue.Sorted = true;
			this.comboBoxValue.SelectionChangeCommitted += new System.EventHandler(this.comboBoxValue_SelectionChangeCommitted);
			this.comboBoxValue.TextChanged += new System.EventHandler(this.comboBoxValue_TextChanged);
			// 
			// PropertyFilterEdit
			// 
			this.Controls.Add(this.comboBoxValue);
			this.Controls.Add(this.comboBoxOperator);
			this.Controls.Add(this.comboBoxProperty);
			this.Name = "PropertyFilterEdit";
			resources.ApplyResources(this, "$this");
			this.Resize += new System.EventHandler(this.PropertyFilterEdit_Resize);
			this.ResumeLayout(false);

		}
		#endregion

        private void RefreshFilter()
        {
            // All three lists are cleared first so items from an earlier type or property never
            // remain; with no ObjectType the control is left empty.
            comboBoxProperty.Items.Clear();
            comboBoxOperator.Items.Clear();
            comboBoxValue.Items.Clear();

            if (m_cObjectType == null)
            {
                return;
            }

            PropertyInfo[] cPropertyInfo = m_cObjectType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            comboBoxProperty.DisplayMember = "Name";
            foreach (PropertyInfo cInfo in cPropertyInfo)
            {
                // Only attributes declared directly on the property are checked (inherit is
                // false); a property is listed when it has no BrowsableAttribute or has
                // Browsable(true).
                object[] propertyTags = cInfo.GetCustomAttributes(typeof(BrowsableAttribute), false);
                if (propertyTags.Length == 0 || (propertyTags[0] as BrowsableAttribute).Browsable)
                {
                    int iIndex = comboBoxProperty.Items.Add(cInfo);
                    // PropertyInfo equality picks out the expression's current property so it
                    // shows as selected after the rebuild.
                    if (cInfo.Equals(m_cExpression.Property))
                    {
                        comboBoxProperty.SelectedIndex = iIndex;
                    }
                }
            }

            // No need to continue if no property is selected
            if (m_cExpression.Property == null)
            {
                return;
            }

            // The operator set depends on the property type: bool and enums get only Equals and
            // NotEquals; text-like types add Contains to the six comparisons; ICollection types
            // get only Empty and NotEmpty; all others, for example an int, get the six comparisons
            // without Contains.
            if (m_cExpression.Property.PropertyType == typeof(bool) || m_cExpression.Property.PropertyType.IsEnum)
            {
                comboBoxOperator.Items.Add(PropertyFilterOperator.Equals);
                comboBoxOperator.Items.Add(PropertyFilterOperator.NotEquals);
            }
            else if (m_cExpression.Property.PropertyType == typeof(string) || 
                     m_cExpression.Property.PropertyType == typeof(OEIExoLocString) ||
                     m_cExpression.Property.PropertyType == typeof(TORMERENExoString) ||
                     m_cExpression.Property.PropertyType == typeof(OEIResRef))
            {
                comboBoxOperator.Items.Add(PropertyFilterOperator.Contains);
                comboBoxOperator.Items.Add(PropertyFilterOperator.Equals);
                comboBoxOperator.Items.Add(PropertyFilterOperator.GreaterThan);
                comboBoxOperator.Items.Add(PropertyFilterOperator.GreaterThanOrEqual);
                comboBoxOperator.Items.Add(PropertyFilterOperator.LessThan);
                comboBoxOperator.Items.Add(PropertyFilterOperator.LessThanOrEqual);
                comboBoxOperator.Items.Add(PropertyFilterOperator.NotEquals);
            }
            else if (m_cExpression.Property.PropertyType.GetInterface("ICollection") != null)
            {
                comboBoxOperator.Items.Add(PropertyFilterOperator.Empty);
                comboBoxOperator.Items.Add(PropertyFilterOperator.NotEmpty);
            }
            else
            {
                comboBoxOperator.Items.Add(PropertyFilterOperator.Equals);
                comboBoxOperator.Items.Add(PropertyFilterOperator.GreaterThan);
                comboBoxOperator.Items.Add(PropertyFilterOperator.GreaterThanOrEqual);
                comboBoxOperator.Items.Add(PropertyFilterOperator.LessThan);
                comboBoxOperator.Items.Add(PropertyFilterOperator.LessThanOrEqual);
                comboBoxOperator.Items.Add(PropertyFilterOperator.NotEquals);
            }

            // Shows the stored operator when it is among the items just added.
            comboBoxOperator.SelectedItem = m_cExpression.Operator;

            // Re-enabled on each refresh because an earlier ICollection property may have disabled
            // the value box.
            comboBoxValue.Enabled = true;

            if (m_cExpression.Property.PropertyType == typeof(bool))
            {
                comboBoxValue.Items.Add(true);
                comboBoxValue.Items.Add(false);
                comboBoxValue.SelectedItem = m_cExpression.Value;
            }
            else if (m_cExpression.Property.PropertyType.IsEnum)
            {
                // GetFields on an enum also returns its special-name instance field, so skipping
                // IsSpecialName leaves only the named constants.
                foreach (FieldInfo cInfo in m_cExpression.Property.PropertyType.GetFields())
                {
                    if (cInfo.IsSpecialName)
                    {
                        continue;
                    }
                    comboBoxValue.Items.Add(cInfo.Name);
                }
            }
            else if (m_cExpression.Property.PropertyType.GetInterface("ICollection") != null)
            {
                comboBoxValue.Enabled = false;
                // Assigning Text here runs comboBoxValue_TextChanged when the text changes, which
                // writes ValueString and raises ValueChanged during the refresh.
                comboBoxValue.Text = "";
            }
            else
            {
                if (m_cExpression.Value != null)
                {
                    comboBoxValue.Text = m_cExpression.Value.ToString();
                }
                else
                {
                    comboBoxValue.Text = "";
                }
            }
        }

        private void comboBoxProperty_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Stores the picked PropertyInfo and then rebuilds, so the operator and value lists
            // match the new property's type before listeners are told.
            m_cExpression.Property = comboBoxProperty.SelectedItem as PropertyInfo;
            RefreshFilter();
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void comboBoxOperator_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only after a user pick from the list, so SelectedItem
            // holds one of the boxed operators added in RefreshFilter.
            m_cExpression.Operator = (PropertyFilterOperator)comboBoxOperator.SelectedItem;
            RefreshFilter();
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void comboBoxValue_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The value is stored as text; picking false from a bool list, for example, stores
            // "False".
            m_cExpression.ValueString = comboBoxValue.SelectedItem.ToString();
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void comboBoxValue_TextChanged(object sender, EventArgs e)
        {
            // This runs for typed text and also for Text assignments made inside RefreshFilter.
            m_cExpression.ValueString = comboBoxValue.Text;
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void PropertyFilterEdit_Resize(object sender, EventArgs e)
        {
            // Integer division gives each box a third of the width; at a width of 301 each box
            // becomes 100 wide.
            comboBoxProperty.Width = this.Width / 3;
            comboBoxOperator.Width = this.Width / 3;
            comboBoxValue.Width = this.Width / 3;
        }
	}
}
