/*
 * Stores a 32-bit signed integer and exposes it through the typed accessors of GFFField,
 * converting with Convert on each read or write. Reads into narrower or unsigned types throw
 * OverflowException when the value does not fit; for example, -1 read through ValueDword throws.
 * Writes from wider types throw the same way when they fall outside the int range, and float or
 * double writes round halves to even. Resource, localized-string, binary, struct and list
 * accessors return null and ignore writes.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFIntField : GFFField
	{
		private int m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.Int;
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
				// Only a boxed int is taken; a boxed short or long, or null, leaves the value
				// unchanged.
				if (value is int)
				{
					this.m_Value = (int)value;
				}
			}
		}

		public override byte ValueByte
		{
			get
			{
				return Convert.ToByte(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToInt32(value);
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
				this.m_Value = Convert.ToInt16(value);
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
				this.m_Value = Convert.ToInt32(value);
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
				this.m_Value = Convert.ToInt32(value);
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
				// Values above int.MaxValue, such as 3000000000, throw OverflowException.
				this.m_Value = Convert.ToInt32(value);
			}
		}

		public override int ValueInt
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

		public override ulong ValueDword64
		{
			get
			{
				return Convert.ToUInt64(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToInt32(value);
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
				this.m_Value = Convert.ToInt32(value);
			}
		}

		public override float ValueFloat
		{
			get
			{
				return Convert.ToSingle(this.m_Value);
			}
			set
			{
				// Example: 1.5f becomes 2, and 2.5f also becomes 2.
				this.m_Value = Convert.ToInt32(value);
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
				this.m_Value = Convert.ToInt32(value);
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
				// Unparseable text sets the value to 0 through TryParse.
				int.TryParse(value.Value, out this.m_Value);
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
				// Unlike the 64-bit field, this type reports itself as not complex.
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
