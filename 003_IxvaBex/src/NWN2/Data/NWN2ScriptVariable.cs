/*
 * Holds one named script variable: the value is kept as an object, and VariableType says how to
 * read it. Setting Value infers the type from the value's runtime type. Setting VariableType
 * converts the current value to that type, or resets it to a default if conversion throws. The
 * ValueInt, ValueFloat, ValueString, ValueUnsigned and ValueLocation properties are typed views
 * for the property grid, and the GroupEnabler attributes pair each of them with its VariableType
 * value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data
{
	[Serializable]
	[GroupEnablerAttribute("VariableType", true, NWN2ScriptVariableType.Int, new string[] { "ValueInt" } )]
	[GroupEnablerAttribute("VariableType", true, NWN2ScriptVariableType.Float, new string[] { "ValueFloat" } )]
	[GroupEnablerAttribute("VariableType", true, NWN2ScriptVariableType.String, new string[] { "ValueString" } )]
	[GroupEnablerAttribute("VariableType", true, NWN2ScriptVariableType.Unsigned, new string[] { "ValueUnsigned" } )]
	[GroupEnablerAttribute("VariableType", true, NWN2ScriptVariableType.Location, new string[] { "ValueLocation" } )]
	[TypeConverter( typeof( GroupEnablerTypeConverter ) )]
	public class NWN2ScriptVariable
	{
		#region Public Properties

		//Name of the variable, used it the Output property of NWN2ScriptExecute
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		//This determines the type of this variable, and what Value property is used
		[RefreshProperties(RefreshProperties.All)]
		public NWN2ScriptVariableType VariableType
		{
			get { return m_eType; }
			set
			{
				// The type is stored first, then the current value is converted in place; for
				// example, float 3.7 becomes int 4 and string "12" becomes int 12.
				m_eType = value;
				try
				{
					switch (m_eType)
					{
						case NWN2ScriptVariableType.None:
							m_oValue = null;
							break;

						case NWN2ScriptVariableType.Int:
							m_oValue = Convert.ToInt32( m_oValue );
							break;

						case NWN2ScriptVariableType.Float:
							m_oValue = Convert.ToSingle( m_oValue );
							break;

						case NWN2ScriptVariableType.String:
							// A null value throws here, and the catch sets String.Empty.
							m_oValue = m_oValue.ToString();
							break;

						case NWN2ScriptVariableType.Unsigned:
							m_oValue = Convert.ToUInt32( m_oValue );
							break;

						case NWN2ScriptVariableType.Location:
							// An existing location object is kept; any other value is replaced by
							// a new default location.
							m_oValue = m_oValue as NWN2ScriptVarLocation ?? new NWN2ScriptVarLocation();
							break;
					}
				}
				catch( Exception )
				{
					//Conversion failed, reset to "default" value
					switch (m_eType)
					{
						case NWN2ScriptVariableType.None:
							m_oValue = null;
							break;
						// For example, string "abc" switched to Int throws FormatException and
						// ends up as 0 here.
						case NWN2ScriptVariableType.Int:
							m_oValue = 0;
							break;
						case NWN2ScriptVariableType.Float:
							m_oValue = 0.0f;
							break;
						case NWN2ScriptVariableType.String:
							m_oValue = String.Empty;
							break;
						case NWN2ScriptVariableType.Unsigned:
							m_oValue = 0u;
							break;
						case NWN2ScriptVariableType.Location:
							m_oValue = new NWN2ScriptVarLocation();
							break;
					}
				}
			} //End setter
		}

		//This is the underlying command, and you should use the Value* variables instead
		[Browsable(false)]
		public object Value
		{
			get { return m_oValue; }
			set 
			{ 
				// The value is stored before the type is set, so the VariableType setter converts
				// this same value; for a matching type the conversion leaves it unchanged.
				m_oValue = value;
				// Only these five exact runtime types change VariableType; a double or long, for
				// example, is stored as it is and the previous type stays.
				if (m_oValue is int)
				{
					VariableType = NWN2ScriptVariableType.Int;
				}
				else if (m_oValue is float)
				{
					VariableType = NWN2ScriptVariableType.Float;
				}
				else if (m_oValue is string)
				{
					VariableType = NWN2ScriptVariableType.String;
				}
				else if (m_oValue is uint)
				{
					VariableType = NWN2ScriptVariableType.Unsigned;
				}
				else if (m_oValue is NWN2ScriptVarLocation )
				{
					VariableType = NWN2ScriptVariableType.Location;
				}
			}
		}

		//These are the individual Values that show up as Values in the PropertyGrid
		[XmlIgnore]
		public int ValueInt
		{
			// Each read converts the stored value and returns 0 when it can't, so a string "abc"
			// reads as 0 without changing what is stored.
			get { try{ return Convert.ToInt32( m_oValue ); } catch(Exception) { } return 0; }
			set { try {m_oValue = value; VariableType = NWN2ScriptVariableType.Int;} catch(Exception) { m_oValue = 0; } }
		}
		[XmlIgnore]
		public float ValueFloat
		{
			get { try{ return Convert.ToSingle( m_oValue ); } catch(Exception) { } return 0.0f; }
			set { try {m_oValue = value; VariableType = NWN2ScriptVariableType.Float;} catch(Exception) { m_oValue = 0.0f; } }
		}
		[XmlIgnore]
		public string ValueString
		{
			// A null value throws on ToString and is returned as String.Empty.
			get { try{ return m_oValue.ToString(); } catch(Exception) { } return String.Empty; }
			set { try {m_oValue = value; VariableType = NWN2ScriptVariableType.String;} catch(Exception) { m_oValue = String.Empty; } }
		}
		[XmlIgnore]
		public uint ValueUnsigned
		{
			get { try{ return Convert.ToUInt32( m_oValue ); } catch(Exception) { } return 0; }
			set { try {m_oValue = value; VariableType = NWN2ScriptVariableType.Unsigned;} catch(Exception) { m_oValue = 0u; } }
		}
		[XmlIgnore]
		public NWN2ScriptVarLocation ValueLocation
		{
			// Returns null when the stored value is not a location.
			get { try{ return m_oValue as NWN2ScriptVarLocation; } catch(Exception) { } return null; }
			set { m_oValue = value; VariableType = NWN2ScriptVariableType.Location; }
		}

		#endregion

		#region Public Methods

		//No parameters constructor for serialization
		public NWN2ScriptVariable()
		{
		}
		
		//Easy create with both values
		public NWN2ScriptVariable(string sName, object oValue)
		{
			Name = sName;
			// Goes through the Value setter, so the type is inferred from oValue.
			Value = oValue;
		}

		public override string ToString()
		{
			try
			{
				// A null Value throws here, and the catch returns "Name = ".
				return Name + " = " + Value.ToString();
			}
			catch (Exception)
			{
				return Name + " = " ;
			}
		}

		public override bool Equals(object obj)
		{
			NWN2ScriptVariable cComapre = obj as NWN2ScriptVariable;
			if (cComapre == null)
				return false;
			// Names compare case-sensitively here, unlike the table's case-insensitive lookup.
			// Values compare with Object.Equals, so boxed int 1 and uint 1 differ, and locations
			// compare by reference.
			if (String.Equals(cComapre.Name, this.Name))
			{
				return Object.Equals(cComapre.Value, this.Value);
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}




		#endregion

		#region Protected Operations

		private NWN2ScriptVariableType m_eType;
		private string m_sName = String.Empty;
		private object m_oValue = String.Empty;

		#endregion

	}
}
