/*
 * Stores a single-precision value and exposes it through the typed accessors of GFFField,
 * converting on each read or write so callers can treat the field as any numeric type or as text.
 * Integer reads go through Convert, which rounds to the nearest integer (halves to even) and
 * throws OverflowException when the result does not fit. Writes from any numeric type are
 * converted into the stored float. Resource, localized-string, binary, struct and list accessors
 * return null and ignore writes.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFFloatField : GFFField
	{
		private float m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.Float;
			}
		}

		[Browsable(false)]
		public override object Value
		{
			get
			{
				return this.m_Value;
			}
			set
			{
				// Only a boxed float is taken; a boxed double or int, or null, leaves the stored
				// value unchanged.
				if (value is float)
				{
					this.m_Value = (float)value;
				}
			}
		}

		public override byte ValueByte
		{
			get
			{
				// Example: 2.5f reads as 2 and 3.5f as 4, while -1f or 256f throws
				// OverflowException.
				return Convert.ToByte(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override sbyte ValueChar
		{
			get
			{
				return Convert.ToSByte(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override ushort ValueWord
		{
			get
			{
				return Convert.ToUInt16(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override short ValueShort
		{
			get
			{
				return Convert.ToInt16(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override uint ValueDword
		{
			get
			{
				return Convert.ToUInt32(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override int ValueInt
		{
			get
			{
				return Convert.ToInt32(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override ulong ValueDword64
		{
			get
			{
				return Convert.ToUInt64(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override long ValueInt64
		{
			get
			{
				return Convert.ToInt64(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override float ValueFloat
		{
			get
			{
				return this.m_Value;
			}
			set
			{
				this.m_Value = value;
			}
		}

		public override double ValueDouble
		{
			get
			{
				return Convert.ToDouble(this.m_Value);
			}
			set
			{
				// Doubles beyond float range become infinity rather than throwing, and any extra
				// precision is lost.
				this.m_Value = Convert.ToSingle(value);
			}
		}

		public override TORMERENExoString ValueCExoString
		{
			get
			{
				return new TORMERENExoString(this.m_Value.ToString());
			}
			set
			{
				// On text that does not parse, TryParse sets the value to 0; both this parse and
				// the getter's ToString use the current culture.
				float.TryParse(value.Value, out this.m_Value);
			}
		}

		public override OEIResRef ValueCResRef
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override OEIExoLocString ValueCExoLocString
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override byte[] ValueVoidData
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override GFFStruct ValueStruct
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override GFFList ValueList
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override bool IsComplex
		{
			get
			{
				return false;
			}
		}

		public override bool IsComposite
		{
			get
			{
				return false;
			}
		}
	}
}
