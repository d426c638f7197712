/*
 * Exposes one reflected property to a PropertyGrid under a given display name. GetValue and
 * SetValue pass through Target, which unwraps a PropertyGridSurrogate to its original object. When
 * the grid passes null, Target falls back to the object given at construction, so edits always
 * land on the real object. Whether the property is read-only and whether it can be reset come from
 * its setter and from the ReadOnly and DefaultValue attributes passed in.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DaltaVex.UI
{
	/// <summary>
	/// Describes a property of one object by its PropertyInfo, shown under a localized name.
	/// The descriptor's Name stays the property's own name.
	/// </summary>
	public class TORMERENPropertyDescriptor : PropertyDescriptor
	{
		private readonly string m_sDisplayName;
		/// <summary>
		/// The object used when the grid passes no component.
		/// </summary>
		private readonly object m_oObject;
		private readonly PropertyInfo m_cProperty;

		public TORMERENPropertyDescriptor( string sDisplayName, object oObject, PropertyInfo cProperty, Attribute[] cAttributes )
			: base( cProperty.Name, cAttributes )
		{
			m_sDisplayName = sDisplayName;
			m_oObject = oObject;
			m_cProperty = cProperty;
		}

		public override string DisplayName
		{
			get { return m_sDisplayName; }
		}

		public override Type ComponentType
		{
			get { return m_cProperty.DeclaringType; }
		}

		public override bool IsReadOnly
		{
			get
			{
				ReadOnlyAttribute cReadOnly = Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
				// A setter that is missing or not public makes the property read-only, as does a
				// ReadOnlyAttribute set to true.
				return !m_cProperty.CanWrite || m_cProperty.GetSetMethod() == null || ( cReadOnly != null && cReadOnly.IsReadOnly );
			}
		}

		public override Type PropertyType
		{
			get { return m_cProperty.PropertyType; }
		}

		public override object GetValue( object component )
		{
			return m_cProperty.GetValue( Target( component ), null );
		}

		public override void SetValue( object component, object value )
		{
			object oTarget = Target( component );
			m_cProperty.SetValue( oTarget, value, null );
			// Listeners registered for the target object are told of the change, not those
			// registered for the surrogate.
			OnValueChanged( oTarget, EventArgs.Empty );
		}

		public override bool CanResetValue( object component )
		{
			DefaultValueAttribute cDefault = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
			// Reset is offered only when a DefaultValue exists, the property is writable, and the
			// current value differs: with a default of 10, a value of 10 gives false and 12 gives
			// true. The static Equals also handles null on either side.
			return cDefault != null && !IsReadOnly && !Equals( cDefault.Value, GetValue( component ) );
		}

		public override void ResetValue( object component )
		{
			DefaultValueAttribute cDefault = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
			if( cDefault != null )
				SetValue( component, cDefault.Value );
		}

		public override bool ShouldSerializeValue( object component )
		{
			// Tying this to CanResetValue makes the grid mark exactly the values that differ from
			// their defaults.
			return CanResetValue( component );
		}

		/// <summary>
		/// The grid hands in the surrogate or the object itself; the value lives on the object.
		/// </summary>
		private object Target( object component )
		{
			PropertyGridSurrogate cSurrogate = component as PropertyGridSurrogate;
			if( cSurrogate != null )
				return cSurrogate.OriginalObject;
			// A null component falls back to the bound object.
			return component ?? m_oObject;
		}
	}
}
