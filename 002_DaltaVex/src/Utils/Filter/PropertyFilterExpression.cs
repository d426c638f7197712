using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using ManagedElectron;

namespace DaltaVex.Utils.Filter
{
    /// <summary>
    /// A single condition that compares one reflected property of an object with a stored value
    /// using an operator.
    /// </summary>
    public class PropertyFilterExpression : IPropertyFilter
    {
        #region Private Fields
        private bool m_bAnd = true;
        private bool m_bNot;

        private PropertyFilterOperator m_eOperator = PropertyFilterOperator.Equals;
        private PropertyInfo m_cProperty;
        private object m_oValue;
        #endregion

        #region Conctructor/Destructor
        public PropertyFilterExpression()
        {
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Returns "" when Property or Value is null, because the exception is caught. Example
        /// output: "Name Equals Bob".
        /// </summary>
        public override string ToString()
        {
            try
            {
                return Property.Name + ' ' + Operator.ToString() + ' ' + Value.ToString();
            }
            catch (Exception)
            {
            }

            return "";
        }
        #endregion

        #region IPropertyFilter Public Properties
        /// <summary>
        /// Indicates whether this filter must be "and'd" with the previous
        /// filter in a collection.  This property is ignored if this
        /// collection is empty.
        /// </summary>
        public bool And
        {
            get { return m_bAnd; }
            set { m_bAnd = value; }
        }

        /// <summary>
        /// Indicates whether this filter must be "not'd".
        /// </summary>
        public bool Not
        {
            get { return m_bNot; }
            set { m_bNot = value; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the comparison operator
        /// </summary>
        public PropertyFilterOperator Operator
        {
            get { return m_eOperator; }
            // Each setter raises Changed after storing, even when the value is unchanged.
            set
            {
                m_eOperator = value;

                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the property in the object we're using to filter
        /// </summary>
        public PropertyInfo Property
        {
            get { return m_cProperty; }
            set
            {
                m_cProperty = value;

                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the value that we should use in our comparison
        /// </summary>
        public object Value
        {
            get { return m_oValue; }
            set
            {
                m_oValue = value;

                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Property must be set before assigning, because the setter reads its type. Text is
        /// converted to the property's own type, which keeps the CompareTo calls in Evaluate from
        /// seeing mixed types.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (m_oValue != null)
                    return m_oValue.ToString();
                return ("");
            }

            set
            {
                if (m_cProperty.PropertyType == typeof(string))
                {
                    m_oValue = value;
                    if (Changed != null)
                        Changed(this, EventArgs.Empty);
                    return;
                }

                if (m_cProperty.PropertyType.IsEnum)
                {
                    try
                    {
                        // The match is case-insensitive and also accepts numeric text. Text that
                        // fails to parse clears the value to null.
                        m_oValue = Enum.Parse(m_cProperty.PropertyType, value, true);
                    }
                    catch (Exception)
                    {
                        m_oValue = null;
                    }
                    if (Changed != null)
                        Changed(this, EventArgs.Empty);
                    return;
                }
                // try to find the parse method
                Type[] tArgs = new Type[] { typeof(string) };
                // Only a public static Parse(string) overload is found, so parsing uses the
                // current culture. Example: "42" for an int property stores 42.
                MethodInfo mParse = m_cProperty.PropertyType.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public, null, tArgs, null);

                if (mParse != null)
                {
                    object[] args = new object[] { value };
                    try
                    {
                        // A parse failure surfaces as a caught exception. The previous value is
                        // kept, and Changed is still raised.
                        m_oValue = mParse.Invoke(null, args);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // With no Parse method the raw string is stored, so Equals then compares the
                    // property against a string.
                    m_oValue = value;
                }

                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Events
        public event EventHandler Changed;
        #endregion

        #region IPropertyFilter Public Methods
        /// <summary>
        /// m_bNot is applied per operator, and every operator's result is negated when it
        /// is set.
        /// </summary>
        public bool Evaluate(object oObject)
        {
            object oProperty = m_cProperty.GetValue(oObject, null);
            IComparable cComparable = m_oValue as IComparable;
            IComparable cPropertyValue = oProperty as IComparable;
            ICollection cCollection = oProperty as ICollection;

            switch (m_eOperator)
            {
                case PropertyFilterOperator.Contains:
                    {
                        if (FilterStringContains(oProperty) != m_bNot)
                            return true;
                        break;
                    }
                case PropertyFilterOperator.Equals:
                    {
                        // A null property value is handled by object.Equals here and in NotEquals.
                        if (object.Equals(oProperty, m_oValue) != m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.NotEquals:
                    {
                        if (object.Equals(oProperty, m_oValue) == m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.GreaterThan:
                    {
                        // Both sides must be IComparable. CompareTo between different types, such
                        // as an Int32 compared with an Int64, throws ArgumentException.
                        if (cComparable == null || cPropertyValue == null)
                            throw new Exception("Trying to compare things that are not IComparable");

                        // (Property > Value) will always happen if not m_bNot == true, since m_bNot
                        // would just negate whatever we find
                        if ((cPropertyValue.CompareTo(cComparable) > 0) != m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.GreaterThanOrEqual:
                    {
                        if (cComparable == null || cPropertyValue == null)
                            throw new Exception("Trying to compare things that are not IComparable");

                        // (Property >= Value) will always happen if not m_bNot == true, since m_bNot
                        // would just negate whatever we find
                        if ((cPropertyValue.CompareTo(cComparable) >= 0) != m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.LessThan:
                    {
                        if (cComparable == null || cPropertyValue == null)
                            throw new Exception("Trying to compare things that are not IComparable");

                        // (Property < Value) will always happen if not m_bNot == true, since m_bNot
                        // would just negate whatever we find
                        if ((cPropertyValue.CompareTo(cComparable) < 0) != m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.LessThanOrEqual:
                    {
                        if (cComparable == null || cPropertyValue == null)
                            throw new Exception("Trying to compare things that are not IComparable");

                        // (Property <= Value) will always happen if not m_bNot == true, since m_bNot
                        // would just negate whatever we find
                        if ((cPropertyValue.CompareTo(cComparable) <= 0) != m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.Empty:
                    {
                        // The property value must be an ICollection. A null property value also
                        // throws here.
                        if (cCollection == null)
                            throw new Exception("Trying to filter something that is not a collection");

                        // if it's empty, we like it.
                        if ((cCollection.Count == 0) != m_bNot)
                            return (true);
                        break;
                    }
                case PropertyFilterOperator.NotEmpty:
                    {
                        if (cCollection == null)
                            throw new Exception("Trying to filter something that is not a collection");

                        // if it's not empty, we like it.
                        if ((cCollection.Count != 0) != m_bNot)
                            return (true);
                        break;
                    }
                default:
                    {
                        throw new Exception("Unknown filter operator");
                    }
            }
            return (false);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Case-insensitive substring match using ToLower under the current culture. It handles
        /// strings, OEIResRef, TORMERENExoString and OEIExoLocString in the current
        /// language, and any other type never matches. m_oValue must be a string, or the ToLower
        /// call on it throws.
        /// </summary>
        private bool FilterStringContains(object oValue)
        {
            if (oValue is string)
            {
                string sString = (string)oValue;
                string sComparison = m_oValue as string;
                if (sString.ToLower().IndexOf(sComparison.ToLower()) >= 0)
                    return (true);
            }
            else
            {
                if (oValue is OEIResRef)
                {
                    string sString = ((OEIResRef)oValue).Value;
                    string sComparison = m_oValue as string;
                    if (sString.ToLower().IndexOf(sComparison.ToLower()) >= 0)
                        return (true);
                }
                else
                {
                    if (oValue is TORMERENExoString)
                    {
                        string sString = ((TORMERENExoString)oValue).Value;
                        string sComparison = m_oValue as string;
                        if (sString.ToLower().IndexOf(sComparison.ToLower()) >= 0)
                            return (true);
                    }
                    else
                    {
                        if (oValue is OEIExoLocString)
                        {
                            string sString = ((OEIExoLocString)oValue)[BWLanguages.CurrentLanguage];
                            string sComparison = m_oValue as string;
                            if (sString.ToLower().IndexOf(sComparison.ToLower()) >= 0)
                                return (true);
                        }
                    }
                }
            }
            return (false);
        }
        #endregion
    }
}
