/*
 * Wraps a GFFList so that a list of structs can be held as a field. Value and ValueList both
 * return the same stored reference, so changes made to the returned list are changes to the field.
 * Each numeric accessor reads 0 and ignores writes. The string, resource and localized-string
 * getters return a new default instance on each call, so edits made to those are lost.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DaltaVex.IO.GFF
{
	public class GFFListField : GFFField
	{
		// Start of Variables //
		private GFFList m_Value;
		// End of Variables //

		// Start of Properties //
		public override GFFFieldType Type
		{
			get
			{
				return GFFFieldType.GFFList;
			}
		}

		[Browsable(false)]
		public override object Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				// Null or any non-GFFList value is ignored here, whereas the ValueList setter
				// stores null as given.
				if (value is GFFList)
				{
					m_Value = ((GFFList)value);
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
			{}
		}

		public override sbyte ValueChar
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override ushort ValueWord
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override short ValueShort
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override uint ValueDword
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override int ValueInt
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override ulong ValueDword64
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override long ValueInt64
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override float ValueFloat
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override double ValueDouble
		{
			get
			{
				return 0;
			}
			set
			{}
		}

		public override TORMERENExoString ValueCExoString
		{
			get
			{
				// A fresh instance is made on each call, and nothing written to it reaches this
				// field.
				return new TORMERENExoString();
			}
			set
			{}
		}

		public override OEIResRef ValueCResRef
		{
			get
			{
				return new OEIResRef();
			}
			set
			{}
		}

		public override OEIExoLocString ValueCExoLocString
		{
			get
			{
				return new OEIExoLocString();
			}
			set
			{}
		}

		public override byte[] ValueVoidData
		{
			get
			{
				// The binary and struct accessors give null rather than empty objects, unlike the
				// text accessors above.
				return null;
			}
			set
			{}
		}

		public override GFFStruct ValueStruct
		{
			get
			{
				return null;
			}
			set
			{}
		}

		public override GFFList ValueList
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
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
				return true;
			}
		}
		// End of Properties //
	}
}
