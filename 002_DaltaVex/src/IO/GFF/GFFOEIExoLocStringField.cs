/*
 * Holds an OEIExoLocString and exposes it only through Value and ValueCExoLocString, with no
 * conversion to or from other types. Numeric getters read 0 and the plain-string and resource
 * getters return new default instances on each call. Binary, struct and list getters return null.
 * All of these setters ignore their input. The stored value stays null until one of the two
 * accepting setters assigns it.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFOEIExoLocStringField : GFFField
	{
		private OEIExoLocString m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.CExoLocString;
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
				// Only OEIExoLocString is accepted. Null or any other type keeps the current
				// value.
				if (value is OEIExoLocString)
				{
					this.m_Value = (OEIExoLocString)value;
				}
			}
		}

		public override byte ValueByte
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override sbyte ValueChar
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override ushort ValueWord
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override short ValueShort
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override uint ValueDword
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override int ValueInt
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override ulong ValueDword64
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override long ValueInt64
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override float ValueFloat
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override double ValueDouble
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public override TORMERENExoString ValueCExoString
		{
			get
			{
				// A new instance is made on each call, so edits to it do not change this field.
				return new TORMERENExoString();
			}
			set
			{
			}
		}

		public override OEIResRef ValueCResRef
		{
			get
			{
				return new OEIResRef();
			}
			set
			{
			}
		}

		public override OEIExoLocString ValueCExoLocString
		{
			get
			{
				return this.m_Value;
			}
			set
			{
				// Unlike the Value setter, this stores null as given.
				this.m_Value = value;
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
				// Reports itself as complex but not composite, like the plain-string and resource
				// fields.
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
