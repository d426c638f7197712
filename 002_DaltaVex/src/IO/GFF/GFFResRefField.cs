/*
 * Holds an OEIResRef and exposes it through Value, ValueCResRef and ValueCExoString; the last
 * converts by copying the reference's Value text into a new object. Numeric getters read 0, the
 * localized-string getter returns a new default instance, and the binary, struct and list getters
 * return null, while their setters ignore input. The reference stays null until a setter assigns
 * it.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFResRefField : GFFField
	{
		private OEIResRef m_Value;

		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.CResRef;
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
				// Only OEIResRef is accepted. Null or any other type keeps the current
				// reference.
				if (value is OEIResRef)
				{
					this.m_Value = (OEIResRef)value;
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
				// This needs a stored reference; with m_Value still null it throws
				// NullReferenceException.
				return new TORMERENExoString(this.m_Value.Value);
			}
			set
			{
				// Replaces the stored reference with a new one, so objects returned earlier by
				// ValueCResRef are not updated.
				this.m_Value = new OEIResRef(value.Value);
			}
		}

		public override OEIResRef ValueCResRef
		{
			get
			{
				return this.m_Value;
			}
			set
			{
				// Stores null as given, unlike the Value setter.
				this.m_Value = value;
			}
		}

		public override OEIExoLocString ValueCExoLocString
		{
			get
			{
				return new OEIExoLocString();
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
				// Reports itself as complex but not composite, like the other text-backed fields.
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
