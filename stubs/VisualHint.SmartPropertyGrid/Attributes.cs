// Stand-in for the SmartPropertyGrid property attributes: a value validator (min/max) and the editing "feel" a property asks for.
using System;

namespace VisualHint.SmartPropertyGrid
{
	/// <summary>Checks a value a property is given.</summary>
	public abstract class PropertyValidatorBase
	{
		/// <summary>True when the value is allowed.</summary>
		public abstract bool Check(object oValue);

		/// <summary>The nearest allowed value.</summary>
		public abstract object Correct(object oValue);
	}

	/// <summary>Allows numbers from a minimum to a maximum, both included.</summary>
	public class PropertyValidatorMinMax : PropertyValidatorBase
	{
		private readonly object m_oMin;
		private readonly object m_oMax;

		public PropertyValidatorMinMax(object oMin, object oMax)
		{
			m_oMin = oMin;
			m_oMax = oMax;
		}

		public object Min { get { return m_oMin; } }
		public object Max { get { return m_oMax; } }

		public override bool Check(object oValue)
		{
			if (!(oValue is IConvertible))
				return true;
			double d = Convert.ToDouble(oValue);
			return d >= Convert.ToDouble(m_oMin) && d <= Convert.ToDouble(m_oMax);
		}

		public override object Correct(object oValue)
		{
			if (Check(oValue))
				return oValue;
			object oBound = Convert.ToDouble(oValue) < Convert.ToDouble(m_oMin) ? m_oMin : m_oMax;
			return Convert.ChangeType(oBound, oValue.GetType());
		}
	}

	/// <summary>Names the validator type (and its constructor arguments) that checks a property's values.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class PropertyValidatorAttribute : Attribute
	{
		public PropertyValidatorAttribute(Type cValidatorType, params object[] aoArguments)
		{
			ValidatorType = cValidatorType;
			Arguments = aoArguments ?? new object[0];
		}

		public Type ValidatorType { get; private set; }
		public object[] Arguments { get; private set; }

		/// <summary>A new validator of ValidatorType made with Arguments.</summary>
		public PropertyValidatorBase CreateValidator()
		{
			return (PropertyValidatorBase)Activator.CreateInstance(ValidatorType, Arguments);
		}
	}

	/// <summary>Names the editing feel (e.g. "trackbaredit", "checkbox", "editupdown") a property is edited with.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class PropertyFeelAttribute : Attribute
	{
		public PropertyFeelAttribute(string sFeelName)
		{
			FeelName = sFeelName;
		}

		public string FeelName { get; private set; }
	}

	/// <summary>The look that shows a bool as a check box.</summary>
	public class PropertyCheckboxLook
	{
	}
}
