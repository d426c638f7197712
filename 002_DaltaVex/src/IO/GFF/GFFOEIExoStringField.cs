/*
 * Holds text as a TORMERENExoString and exposes it through the typed accessors by converting to
 * and from that text. Numeric setters store the number's ToString form, and numeric getters parse
 * the stored text with Convert. A value written as one type can therefore be read back as another
 * when its text parses, and the read throws FormatException or OverflowException when it does not.
 * Resource references are copied in and out by their text. Binary, struct and list accessors
 * return null and ignore writes.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFOEIExoStringField : GFFField
	{
		private TORMERENExoString m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.CExoString;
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
				// A plain string is wrapped, and any other type, including null, falls through to
				// a new default instance below.
				if (value is string)
				{
					this.m_Value = new TORMERENExoString((string)value);
					return;
				}
				if (value is TORMERENExoString)
				{
					this.m_Value = (TORMERENExoString)value;
					return;
				}
				this.m_Value = new TORMERENExoString();
			}
		}

		public override byte ValueByte
		{
			get
			{
				// m_Value must be assigned first, or this throws NullReferenceException. Example:
				// the text 300 throws OverflowException here, while ValueWord reads it as 300.
				return Convert.ToByte(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override sbyte ValueChar
		{
			get
			{
				return Convert.ToSByte(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override ushort ValueWord
		{
			get
			{
				return Convert.ToUInt16(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override short ValueShort
		{
			get
			{
				return Convert.ToInt16(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override uint ValueDword
		{
			get
			{
				return Convert.ToUInt32(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override int ValueInt
		{
			get
			{
				return Convert.ToInt32(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override ulong ValueDword64
		{
			get
			{
				return Convert.ToUInt64(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override long ValueInt64
		{
			get
			{
				return Convert.ToInt64(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override float ValueFloat
		{
			get
			{
				// Parsing uses the current culture, which matches the ToString used by the numeric
				// setters.
				return Convert.ToSingle(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override double ValueDouble
		{
			get
			{
				return Convert.ToDouble(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
			}
		}

		public override TORMERENExoString ValueCExoString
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

		public override OEIResRef ValueCResRef
		{
			get
			{
				return new OEIResRef(this.m_Value.Value);
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.Value);
			}
		}

		public override OEIExoLocString ValueCExoLocString
		{
			get
			{
				// Returns a new default instance on each call rather than the stored text, while
				// the setter below stores the localized string's ToString output.
				return new OEIExoLocString();
			}
			set
			{
				this.m_Value = new TORMERENExoString(value.ToString());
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
