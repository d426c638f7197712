/*
 * Stores a 64-bit signed integer and exposes it through the typed accessors of GFFField,
 * converting with Convert on each read or write. Reads into narrower types throw OverflowException
 * when the value does not fit. Float or double writes are rounded to the nearest integer, with
 * halves going to even. The field reports itself as complex but not composite. Resource,
 * localized-string, binary, struct and list accessors return null and ignore writes.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFInt64Field : GFFField
	{
		private long m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.Int64;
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
				// Only a boxed long is taken; a boxed int such as 5 does not match and is ignored,
				// as is null.
				if (value is long)
				{
					this.m_Value = (long)value;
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
				this.m_Value = Convert.ToInt64(value);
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
				this.m_Value = Convert.ToInt64(value);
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
				this.m_Value = Convert.ToInt64(value);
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
				this.m_Value = Convert.ToInt64(value);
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
				this.m_Value = Convert.ToInt64(value);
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
				this.m_Value = Convert.ToInt64(value);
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
				// A ulong above long.MaxValue throws OverflowException instead of wrapping.
				this.m_Value = Convert.ToInt64(value);
			}
		}

		public override long ValueInt64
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

		public override float ValueFloat
		{
			get
			{
				// Values beyond 2^24 in magnitude may not be represented exactly; for example,
				// 16777217 reads back as 16777216.
				return Convert.ToSingle(this.m_Value);
			}
			set
			{
				// Example: 2.5f becomes 2 and -2.5f becomes -2.
				this.m_Value = Convert.ToInt64(value);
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
				this.m_Value = Convert.ToInt64(value);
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
				long.TryParse(value.Value, out this.m_Value);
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
				return true;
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
