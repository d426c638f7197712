/*
 * Defines the abstract base for one labeled value inside a GFF struct, plus static helpers that
 * classify field types and build the right subclass for a CLR value. Each field keeps a label
 * capped at LabelLength characters and a reference to the GFFStruct that holds it. Concrete
 * subclasses supply Type, Value and the typed Value* accessors. Renaming a field that has an owner
 * also re-keys it in the owner's Fields table, so the label and its table key stay in step.
 */
using System;
using System.ComponentModel;

using DaltaVex.UI;
using DaltaVex.Utils;

namespace DaltaVex.IO.GFF
{
	#region GroupEnabler enums

	// Each GroupEnabler attribute pairs one GFFFieldType of the Type property with the Value*
	// property of the same name; GFFStruct and GFFList have no pair here.
	[Serializable]
	[GroupEnabler("Type", true, GFFFieldType.Byte, "ValueByte")]
	[GroupEnabler("Type", true, GFFFieldType.Char, "ValueChar")]
	[GroupEnabler("Type", true, GFFFieldType.Word, "ValueWord")]
	[GroupEnabler("Type", true, GFFFieldType.Short, "ValueShort")]
	[GroupEnabler("Type", true, GFFFieldType.Dword, "ValueDword")]
	[GroupEnabler("Type", true, GFFFieldType.Int, "ValueInt")]
	[GroupEnabler("Type", true, GFFFieldType.Dword64, "ValueDword64")]
	[GroupEnabler("Type", true, GFFFieldType.Int64, "ValueInt64")]
	[GroupEnabler("Type", true, GFFFieldType.Float, "ValueFloat")]
	[GroupEnabler("Type", true, GFFFieldType.Double, "ValueDouble")]
	[GroupEnabler("Type", true, GFFFieldType.CExoString, "ValueCExoString")]
	[GroupEnabler("Type", true, GFFFieldType.CResRef, "ValueCResRef")]
	[GroupEnabler("Type", true, GFFFieldType.CExoLocString, "ValueCExoLocString")]
	[GroupEnabler("Type", true, GFFFieldType.VoidData, "ValueVoidData")]
	#endregion
	[TypeConverter(typeof(GroupEnablerTypeConverter))]
	public abstract class GFFField : IGFFField
	{
		public GFFField()
		{
		}

		/// <summary>
		/// The label is set before the value, so a label longer than LabelLength is cut first: a
		/// 20-character name keeps its first 16 characters.
		/// </summary>
		public GFFField(string sLabel, object oValue)
		{
			StringLabel = sLabel;
			Value = oValue;
		}

		#region Properties
		/// <summary>
		/// The field's label
		/// </summary>
		[Browsable(false)]
		public char[] Label
		{
			// Pads the stored label with '\0' to exactly LabelLength characters, so "Tag" becomes
			// "Tag" followed by 13 nulls, which fills a fixed 16-character slot.
			get { return m_sLabel.PadRight(LabelLength, '\0').ToCharArray(); }
			// Trailing nulls are trimmed, so a padded array turns back into the same string the
			// getter started from.
			set { StringLabel = new string(value).TrimEnd('\0'); }
		}

		/// <summary>
		/// String representation of the field's label
		/// </summary>
		public string StringLabel
		{
			get { return m_sLabel; }
			set
			{
				string sOld;
				// Labels longer than LabelLength are cut, so the 18-character "ABCDEFGHIJKLMNOPQR"
				// is stored as "ABCDEFGHIJKLMNOP".
				if (value.Length > LabelLength)
				{
					sOld = value.Substring(0, LabelLength);
				}
				else
				{
					sOld = value;
				}
				// The owner's Fields table is keyed by the old label, so the entry must be removed
				// under that key before the field is added back under the new one.
				string sCacheOldLabel = m_sLabel;
				m_sLabel = sOld;
				if (Owner != null)
				{
					// The owner is captured in a local because Owner is cleared below when the old
					// entry is removed, yet the field still has to be re-added to that same
					// struct.
					GFFStruct o = Owner;
					if (Owner.Fields.ContainsKey(sCacheOldLabel))
					{
						((System.Collections.Hashtable)Owner.Fields).Remove(sCacheOldLabel);
						Owner = null;
					}
					o.Fields.Add(this);
				}
			}
		}

		/// <summary>
		/// The field's value
		/// </summary>
		[Browsable(false)]
		public abstract object Value { get; set; }

		public abstract GFFFieldType Type { get; }
		public abstract Byte ValueByte { get; set; }
		public abstract SByte ValueChar { get; set; }
		public abstract UInt16 ValueWord { get; set; }
		public abstract Int16 ValueShort { get; set; }
		public abstract UInt32 ValueDword { get; set; }
		public abstract Int32 ValueInt { get; set; }
		public abstract UInt64 ValueDword64 { get; set; }
		public abstract Int64 ValueInt64 { get; set; }
		public abstract float ValueFloat { get; set; }
		public abstract double ValueDouble { get; set; }
		public abstract TORMERENExoString ValueCExoString { get; set; }
		public abstract OEIResRef ValueCResRef { get; set; }
		public abstract OEIExoLocString ValueCExoLocString { get; set; }
		public abstract byte[] ValueVoidData { get; set; }
		public abstract GFFStruct ValueStruct { get; set; }
		public abstract GFFList ValueList { get; set; }

		public abstract bool IsComplex { get; }
		public abstract bool IsComposite { get; }

		public const int LabelLength = 16;
		#endregion

		
		#region Variables/Instances

		private string m_sLabel;
		private object m_oValue;
		private GFFStruct m_cOwner;

		public GFFStruct Owner
		{
			get { return m_cOwner; }
			set { m_cOwner = value; }
		}

		#endregion

		
		#region Functions
		/// <summary>
		/// Returns true if the field's data type is complex
		/// </summary>
        public static bool IsComplexFieldType(GFFFieldType eType)
		{
            // Only the seven types whose value fits in a field's 32-bit slot return false. Every
            // other type counts as complex, including the 64-bit, string, resref, data, struct and
            // list types.
            return (eType != GFFFieldType.Byte && eType != GFFFieldType.Char
                 && eType != GFFFieldType.Word && eType != GFFFieldType.Short
                 && eType != GFFFieldType.Dword && eType != GFFFieldType.Int
                 && eType != GFFFieldType.Float);
		}

		/// <summary>
		/// Returns true if the field's data type is composite
		/// </summary>
        public static bool IsCompositeFieldType(GFFFieldType eType)
		{
			return (eType == GFFFieldType.GFFList || eType == GFFFieldType.GFFStruct);
		}
		
		/// <summary>
		/// Factory function that creates GFF fields from original values
		/// </summary>
		public static GFFField CreateGFFField(string sFieldName, object oValue)
		{
			// Types are tested in this order. Both a char and an sbyte give a Char field, and a
			// null value gives an ExoString field.
			GFFField cField = null;

			if (oValue is byte)
			{
				cField = new GFFByteField();
			}
			else if (oValue is sbyte || oValue is char)
			{
				cField = new GFFCharField();
			}
			else if (oValue is ushort)
			{
				cField = new GFFWordField();
			}
			else if (oValue is short)
			{
				cField = new GFFShortField();
			}
			else if (oValue is uint)
			{
				cField = new GFFDwordField();
			}
			else if (oValue is int)
			{
				cField = new GFFIntField();
			}
			else if (oValue is float)
			{
				cField = new GFFFloatField();
			}
			else if (oValue is GFFStruct)
			{
				cField = new GFFStructField();
			}
			else if (oValue is GFFList)
			{
				cField = new GFFListField();
			}
			else if (oValue is double)
			{
				cField = new GFFDoubleField();
			}
			else if (oValue is TORMERENExoString || oValue is string || oValue == null)
			{
				cField = new GFFOEIExoStringField();
			}
			else if (oValue is OEIExoLocString)
			{
				cField = new GFFOEIExoLocStringField();
			}
			else if (oValue is OEIResRef)
			{
				cField = new GFFResRefField();
			}
			else if (oValue is long)
			{
				cField = new GFFInt64Field();
			}
			else if (oValue is ulong)
			{
				cField = new GFFDword64Field();
			}
			else if (oValue is byte[])
			{
				cField = new GFFVoidDataField();
			}

			// A value of an unmatched type, such as a bool, yields null rather than an exception,
			// so callers must check the result.
			if (cField == null)
				return cField;

			cField.StringLabel = sFieldName;
			cField.Value = oValue;
			return cField;
		}
		#endregion
	}
}
