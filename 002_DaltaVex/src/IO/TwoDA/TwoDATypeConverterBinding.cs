/*
 * Pairs a 2DA row index with the text shown for that row in the editor lists. ToString and
 * CompareTo use the text, so sorting bindings orders them alphabetically, while the IConvertible
 * members expose the row index.
 */
using System;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// Binds a row index to the string shown for that row in the editor lists.
	/// </summary>
	internal class TwoDATypeConverterBinding : System.IConvertible, System.IComparable 
	{
		public int Value;
		public string String = String.Empty;

		public TwoDATypeConverterBinding(int iValue, string sString)
		{
			Value = iValue;
			String = sString;
		}

		public override string ToString()
		{
			return String;
		}

		public UInt64 ToUInt64(IFormatProvider provider)
		{
			return (UInt64)Value;
		}

		public SByte ToSByte(IFormatProvider provider)
		{
			return (SByte)Value;
		}

		public double ToDouble(IFormatProvider provider)
		{
			return (double)Value;
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			throw new System.InvalidCastException();
		}

		public float ToSingle(IFormatProvider provider)
		{
			return (float)Value;
		}

		public Boolean ToBoolean(IFormatProvider provider)
		{
			throw new System.InvalidCastException();
		}

		public Int32 ToInt32(IFormatProvider provider)
		{
			return (Int32)Value;
		}

		public UInt16 ToUInt16(IFormatProvider provider)
		{
			return (UInt16)Value;
		}

		public Int16 ToInt16(IFormatProvider provider)
		{
			return (Int16)Value;
		}

		/// <summary>
		/// Explicit interface member, so a conversion through IConvertible yields the row number as
		/// text, while the public ToString returns the display string.
		/// </summary>
		String System.IConvertible.ToString(IFormatProvider provider)
		{
			return Value.ToString();
		}

		/// <summary>
		/// Plain cast of Value, so in an unchecked context a row of 300 wraps to 44; the other
		/// narrowing conversions wrap the same way.
		/// </summary>
		public Byte ToByte(IFormatProvider provider)
		{
			return (Byte)Value;
		}

		public Char ToChar(IFormatProvider provider)
		{
			return (Char)Value;
		}

		public Int64 ToInt64(IFormatProvider provider)
		{
			return (Int64)Value;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Empty;
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			return (decimal)Value;
		}

		public Object ToType(Type conversionType, IFormatProvider provider)
		{
			return null;
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			return (uint)Value;
		}

		public int CompareTo(object obj)
		{
			TwoDATypeConverterBinding cBinding = obj as TwoDATypeConverterBinding;
			// A null or non-binding argument makes this binding compare as less.
			if (cBinding == null)
				return -1;
			// Culture-sensitive comparison of display text only, so two rows with the same text
			// compare as equal.
			return String.CompareTo(cBinding.String);
		}
	}
}
