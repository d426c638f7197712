/*
 * Wraps an object so that a PropertyGrid shows its properties through descriptors built here. Most
 * ICustomTypeDescriptor members forward to TypeDescriptor for the wrapped object, but
 * GetProperties builds the list by reflection. For each property it applies the attribute filters,
 * can take a DefaultValue from an optional default object, and in ReadOnly mode forces read-only
 * display. Each property becomes a TORMERENPropertyDescriptor with a localized name. The last list
 * built is kept, so GetOriginalPropertyDescriptor returns null until GetProperties has run.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using DaltaVex.Utils;
using OEILocalization;
using System.Collections.Generic;
using System.Drawing.Design;

namespace DaltaVex.UI
{
	/// <summary>
	/// Represents an object that will show its properties in a PropertyGrid.
	/// </summary>
    public class PropertyGridSurrogate : ICustomTypeDescriptor
    {
        /// <summary>
        /// The wrapped object; every property list is read from its runtime type.
        /// </summary>
        private object m_oObject;
        /// <summary>
        /// Optional object whose property values become each descriptor's DefaultValue; null skips
        /// that step.
        /// </summary>
        private object m_oDefault;
        /// <summary>
        /// Descriptors from the most recent GetProperties call, searched by
        /// GetOriginalPropertyDescriptor.
        /// </summary>
        private List<PropertyDescriptor> m_cDescriptors;

        /// <summary>
        /// Only read while descriptors are built, so a change takes effect the next time
        /// GetProperties runs.
        /// </summary>
        private bool m_bReadOnly = false;

        #region Properties
        [Browsable(false)]
        public object OriginalObject
        {
            get { return m_oObject; }
        }

        [Browsable(false)]
        public bool ReadOnly
        {
            get { return m_bReadOnly; }
            set { m_bReadOnly = value; }
        }
        #endregion

        /// <summary>
		/// Initializes a new instance of the <see cref="PropertyGridSurrogate"/> class.
		/// </summary>
		/// <param name="oObject">The object.</param>
		public PropertyGridSurrogate(object oObject)
		{
			m_oObject = oObject;
		}

        public PropertyGridSurrogate(object oObject, object oDefault)
        {
            m_oObject = oObject;
            m_oDefault = oDefault;
        }

		#region ICustomTypeDescriptor Members
		public TypeConverter GetConverter()
		{
			// Passing true asks TypeDescriptor to ignore any custom type description on the
			// wrapped object itself.
			return TypeDescriptor.GetConverter(m_oObject, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(m_oObject, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(m_oObject, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(m_oObject, true);
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor is owned by the wrapped object, so the grid reads and writes values
			// there rather than on this wrapper.
			return m_oObject;
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(m_oObject, true);
		}

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection cPropertyDescriptors;
            List<PropertyDescriptor> cPropertyList = new List<PropertyDescriptor>();

            // Reflect over the properties of the original object
            Type cOriginalType = m_oObject.GetType();
            // Type.GetProperties() returns all public properties of the runtime type, static ones
            // included.
            PropertyInfo[] cPropertyInfo = cOriginalType.GetProperties();
            foreach (PropertyInfo cProperty in cPropertyInfo)
            {
                // Obtain attributes for the property
                object[] oPropertyAttributes = cProperty.GetCustomAttributes(true);

                bool bMatches = true;
                // A property must pass every filter attribute; failing any one breaks out and
                // drops the property.
                foreach (Attribute cAttributeFilter in attributes)
                {
                    // Starts true only for a property with no attributes at all; otherwise a
                    // declared attribute of the filter's type must Match the filter.
                    bool bMatchingAtribute = oPropertyAttributes.Length == 0;

                    // 'browsable==true' only attribute will say "ignore other attributes if this property's attribute says browse=false"
                    if (cAttributeFilter is BrowsableAttribute)
                    {
                        // check the attributes on the found property here
                        object[] propertyTags = cProperty.GetCustomAttributes(typeof(BrowsableAttribute), false);
                        // A Browsable(false) on the property drops it whatever the other filters
                        // say. For example, with the filter Browsable(true), a property marked
                        // [Browsable(false)] is dropped here.
                        if (propertyTags.Length > 0)
                        {
                            BrowsableAttribute cBrowsableAttr = propertyTags[0] as BrowsableAttribute;
                            if (cBrowsableAttr == null)
                            {
                                continue;
                            }
                            if (!cBrowsableAttr.Browsable)
                            {
                                bMatches = false;
                                break;
                            }
                        }
                    }

                    // See if this property has the same attribute values
                    object[] propertyTags2 = cProperty.GetCustomAttributes(cAttributeFilter.GetType(), false);
                    // A property that does not declare the filter's attribute type passes that
                    // filter. For example, a property with only [Category] passes a
                    // Browsable(true) filter.
                    if (propertyTags2.Length > 0)
                    {
                        Attribute propertyAttr = propertyTags2[0] as Attribute;
                        if (propertyAttr != null && propertyAttr.Match(cAttributeFilter))
                        {
                            bMatchingAtribute = true;
                        }
                        if (!bMatchingAtribute)
                        {
                            bMatches = false;
                            break;
                        }
                    }
                }

                if (bMatches == false)
                {
                    continue;
                }

                if (m_oDefault != null)
                {
                    bool defaultMatches = false;
                    Type defaultType = m_oDefault.GetType();
                    // The default object gives a value only when it is an instance of the
                    // property's declaring type, and the property is readable and not indexed;
                    // that value replaces any declared DefaultValue.
                    if (cProperty.DeclaringType.IsInstanceOfType(m_oDefault) && cProperty.CanRead && cProperty.GetIndexParameters().Length == 0)
                    {
                        defaultMatches = true;
                    }
                    if (defaultMatches == true)
                    {
                        oPropertyAttributes = ReplaceAttributeOfTypeOrAddIt(oPropertyAttributes,
							new DefaultValueAttribute(cProperty.GetValue(m_oDefault, null)));
                    }
                }

                // Make read only
                if (ReadOnly)
                {
                    // In read-only mode the attributes are overridden so the grid shows each value
                    // as text and offers no edit. The base UITypeEditor provides no drop-down or
                    // dialog editor.
                    oPropertyAttributes = ReplaceAttributeOfTypeOrAddIt(oPropertyAttributes, new ReadOnlyAttribute(true));
                    oPropertyAttributes = ReplaceAttributeOfTypeOrAddIt(oPropertyAttributes, new TypeConverterAttribute(typeof(ToStringTypeConverter)));
                    oPropertyAttributes = ReplaceAttributeOfTypeOrAddIt(oPropertyAttributes, new EditorAttribute(typeof(UITypeEditor), typeof(UITypeEditor)));
                }

                // Create an array of all of the attributes now
                Attribute[] cFullAttributeArray = new Attribute[oPropertyAttributes.Length];
                // The descriptor needs an Attribute[], while reflection and
                // ReplaceAttributeOfTypeOrAddIt work with object[].
                oPropertyAttributes.CopyTo(cFullAttributeArray, 0);

                // The displayed name comes from RMManager, looked up by the wrapped object's type
                // and the property name.
                cPropertyList.Add(new TORMERENPropertyDescriptor(RMManager.GetLocalizedPropertyName(cOriginalType, cProperty.Name), m_oObject, cProperty, cFullAttributeArray));
            }

            m_cDescriptors = cPropertyList;
            cPropertyDescriptors = new PropertyDescriptorCollection(cPropertyList.ToArray());
            return cPropertyDescriptors;
        }

		/// <summary>
		/// Returns all the properties in the original object (including attributes)
		/// </summary>
		/// <returns></returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Filtering on Browsable(true) hides only properties marked Browsable(false).
            return GetProperties(new Attribute[] { new BrowsableAttribute(true) });
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(m_oObject, editorBaseType, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(m_oObject, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(m_oObject, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(m_oObject, true);
        }
        #endregion

        public PropertyDescriptor GetOriginalPropertyDescriptor(PropertyDescriptor cInfo)
        {
            if (m_cDescriptors == null)
            {
                return null;
            }

            foreach (PropertyDescriptor cDescriptor in m_cDescriptors)
            {
                // A descriptor matches only when both the property type and the name are equal;
                // the first match is returned.
                if (cDescriptor.PropertyType.Equals(cInfo.PropertyType) && cDescriptor.Name.Equals(cInfo.Name))
                {
                    return cDescriptor;
                }
            }//foreach property

            return null;

        }

        /// <summary>
        /// Replaces the first attribute of which the new one is an instance, changing the given
        /// array in place. Otherwise it returns a copy one element longer with the new attribute
        /// last. For example, two attributes without a ReadOnlyAttribute become three, with
        /// ReadOnly(true) at index 2.
        /// </summary>
        private object[] ReplaceAttributeOfTypeOrAddIt(object[] oAttributes, object cNewAttribute)
        {
            Type type = cNewAttribute.GetType();
            for (int i = 0; i < oAttributes.Length; i++)
            {
                if ((oAttributes[i] as Attribute).GetType().IsInstanceOfType(cNewAttribute))
                {
                    oAttributes[i] = cNewAttribute;
                    return oAttributes;
                }
            }
            object[] newObProps = new object[(int)(oAttributes.Length + 1)];
            oAttributes.CopyTo(newObProps, 0);
            newObProps[newObProps.Length - 1] = cNewAttribute;
            return newObProps;
        }
    }
}
