/*
 * Lets a type hide groups of its properties in a property grid depending on another property's
 * value. Each GroupEnablerAttribute on the type names an enabling property, a value, whether
 * equality or inequality keeps the group, and the properties in the group.
 * GroupEnablerTypeConverter collects these attributes from the object's type on its first
 * GetProperties call. On every call it tests each one against the current object and leaves out
 * the rows of every failing group.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using DaltaVex.Utils;
using DaltaVex.UI;

namespace DaltaVex.Utils
{
	#region GroupEnablerAttribute

	[AttributeUsage(AttributeTargets.All,AllowMultiple=true)]
	public class GroupEnablerAttribute : System.Attribute, IGroupEnablerAttribute
	{
		public static object NullValue;

		public string EnablingProperty;
		/// <summary>
		/// A GroupEnablerNull instance here is compared as null in TestObject.
		/// </summary>
		public object ValueThatShowsProperties;

		public string[] PropertiesToEnable
		{
			get { return m_sPropertyNames; }
			set { m_sPropertyNames = value; }
		}

		/// <summary>
		/// True keeps the listed properties when the enabling value equals
		/// ValueThatShowsProperties; false keeps them when it differs.
		/// </summary>
		public bool TestEquals = true;

		private string[] m_sPropertyNames;

		public GroupEnablerAttribute(string sEnablingProperty, bool bEquals, object oValueThatShowsProperties, params string[] sProperties)
		{
			this.EnablingProperty = sEnablingProperty;
			this.TestEquals = bEquals;
			this.ValueThatShowsProperties = oValueThatShowsProperties;
			m_sPropertyNames = sProperties;
		}

		/// <summary>
		/// Returns true (keep) for a null instance or when the enabling property is not found. With
		/// TestEquals true, an expected 3 and an actual 5, Equals is false, which differs from
		/// true, so the group is hidden.
		/// </summary>
		public bool TestObject( object oInstance, PropertyDescriptorCollection cAllProperties )
		{
			if( oInstance == null )
				return true;

			// The property is looked up by its own name, the name of its descriptor (the grid
			// shows its localized name). Find ignores case.
			PropertyDescriptor cPropertyToTestFor = cAllProperties.Find( EnablingProperty, true ); 
			if( cPropertyToTestFor != null )
			{
				object oValueToTestFor = this.ValueThatShowsProperties;
				if( oValueToTestFor is GroupEnablerNull )
					oValueToTestFor = null;

				// object.Equals handles null on either side and compares boxed values by type, so
				// an int 1 does not equal an enum member whose value is 1.
				if( ( object.Equals( cPropertyToTestFor.GetValue( oInstance ), oValueToTestFor ) != this.TestEquals ) )
					return false;
			}

			return true;
		}
	}
	
	#endregion
	#region GroupEnablerTypeConverter

	public class GroupEnablerTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Filled once from the first object's type and reused on later calls.
		/// </summary>
		private ArrayList m_cEnablerInfoList = new ArrayList();
		private bool m_bInitialized = false;

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Mono's property grid gives its top row a context with no Instance (and a tab's
			// two-argument GetProperties gives none): the object shown stands in for it.
			object oInstance = ( context != null ) ? context.Instance : null;
			if( oInstance == null )
				oInstance = value;

			if( !m_bInitialized )
				this.Initialize( oInstance );

			// These are the rows the grid would show under the caller's filter, usually Browsable.
			PropertyDescriptorCollection cAllProperties = base.GetProperties( context, value, attributes );

			// Sized to every shown row so it can hold them all; unused slots stay null.
			PropertyDescriptor[] cPropertiesToHide = new PropertyDescriptor[ cAllProperties.Count ];
			int iIndex = 0;

			// Tests and name lookups use the set without the Browsable filter, so a non-browsable
			// enabling property can still be read.
			PropertyDescriptorCollection cAllPropertiesWithEnablerAttributes = GetAllProperties( context, value, attributes );

			if( ( oInstance != null ) && oInstance.GetType().IsArray )
				oInstance = ( oInstance as Array ).GetValue(0);

			if( oInstance == null )
				return new PropertyDescriptorCollection( new PropertyDescriptor[0] );

			foreach( IGroupEnablerAttribute cEnabler in m_cEnablerInfoList )
			{
				if( !cEnabler.TestObject( oInstance, cAllPropertiesWithEnablerAttributes ) )
				{
					foreach( string sIter in cEnabler.PropertiesToEnable )
					{
						PropertyDescriptor cDescriptor = cAllPropertiesWithEnablerAttributes.Find( sIter, true );
						// Only a shown row, once: a hidden or twice-listed one would leave too
						// few places below.
						if( cDescriptor != null && cAllProperties.Contains( cDescriptor ) && Array.IndexOf( cPropertiesToHide, cDescriptor ) < 0 )
							cPropertiesToHide[ iIndex++ ] = cDescriptor;
					}
				}
			}

			PropertyDescriptorCollection cShownProperties = new PropertyDescriptorCollection( cPropertiesToHide ); 
			// The size is exact because each entry taken is a distinct shown row: 6 rows with 2
			// hidden leaves 4.
			PropertyDescriptor[] cFilteredProperties = new PropertyDescriptor[ cAllProperties.Count - iIndex ];

			int iFilteredIndex = 0;
			foreach( PropertyDescriptor cIter in cAllProperties )
			{
				if( !cShownProperties.Contains( cIter ) )
					cFilteredProperties[ iFilteredIndex++ ] = cIter;
			}

			return new PropertyDescriptorCollection( cFilteredProperties );
		}

		private PropertyDescriptorCollection GetAllProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			ArrayList cFilteredAttributes = new ArrayList();
			// Only BrowsableAttribute entries are removed; other filters still apply.
			for( int i = 0; i < attributes.Length; i++ )
			{
				if( !( attributes[i] is BrowsableAttribute ) )
					cFilteredAttributes.Add( attributes[i] );
			}

			Attribute[] cNewAttributes = new Attribute[ cFilteredAttributes.Count ];
			for( int i = 0; i < cFilteredAttributes.Count; i++ )
				cNewAttributes[i] = cFilteredAttributes[i] as Attribute;

			return base.GetProperties( context, value, cNewAttributes );
		}

		#region Constructors

		private void Initialize( object oInstance )
		{
			// Attributes are read from the wrapped object's type, not from the surrogate.
			if( oInstance is PropertyGridSurrogate )
				oInstance = ( oInstance as PropertyGridSurrogate ).OriginalObject;

			// Inherited attributes are included, and AllowMultiple lets one type carry several
			// enablers; a property is hidden if any failing enabler lists it.
			foreach( object cIter in oInstance.GetType().GetCustomAttributes( true ) )
			{
				IGroupEnablerAttribute cInfo = cIter as IGroupEnablerAttribute;
				if( cInfo != null )
					m_cEnablerInfoList.Add( cInfo );
			}

			m_bInitialized = true;
		}

		#endregion
	}

	#endregion
}
