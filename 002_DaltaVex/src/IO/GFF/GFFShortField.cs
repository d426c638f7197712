/*
 * Stores a 16-bit signed integer and exposes it through the typed accessors of GFFField,
 * converting with Convert on each read or write. Writes from any wider type throw
 * OverflowException outside -32768 to 32767. Reads into byte throw outside 0 to 255, and other
 * unsigned reads throw for negative values. Float and double writes round halves to even.
 * Resource, localized-string, binary, struct and list accessors return null and ignore writes.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFShortField : GFFField
	{
		private short m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.Short;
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
				// Only a boxed short is taken; a literal such as 5 boxes as int and is ignored.
				if (value is short)
				{
					this.m_Value = (short)value;
				}
			}
		}

		public override byte ValueByte
		{
			get
			{
				// Example: -1 or 300 throws OverflowException, while 200 reads as 200.
				return Convert.ToByte(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToInt16(value);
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
				// A ushort above 32767, such as 40000, throws OverflowException.
				this.m_Value = Convert.ToInt16(value);
			}
		}

		public override short ValueShort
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

		public override uint ValueDword
		{
			get
			{
				return Convert.ToUInt32(this.m_Value);
			}
			set
			{
				this.m_Value = Convert.ToInt16(value);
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
				this.m_Value = Convert.ToInt16(value);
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
				this.m_Value = Convert.ToInt16(value);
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
				this.m_Value = Convert.ToInt16(value);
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
				// Example: 3.5f becomes 4, and 4.5f also becomes 4.
				this.m_Value = Convert.ToInt16(value);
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
				this.m_Value = Convert.ToInt16(value);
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
				// Text outside the short range, such as 40000, fails to parse and sets the value
				// to 0.
				short.TryParse(value.Value, out this.m_Value);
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
