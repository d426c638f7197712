using System;
using System.Globalization;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// One parameter of a script call: its type and its value. A new parameter is a string.
	/// </summary>
	[Serializable]
	public class NWN2ScriptParameter
	{
		private NWN2ScriptParameterType m_eType = NWN2ScriptParameterType.String;
		private int m_iValue;
		private float m_fValue;
		private string m_sValue = string.Empty;

		public NWN2ScriptParameterType ParameterType
		{
			get { return m_eType; }
			set { m_eType = value; }
		}

		public int ValueInt
		{
			get { return m_iValue; }
			set { m_iValue = value; }
		}

		public float ValueFloat
		{
			get { return m_fValue; }
			set { m_fValue = value; }
		}

		/// <summary>
		/// The value of a string or tag parameter.
		/// </summary>
		public string ValueString
		{
			get { return m_sValue; }
			set { m_sValue = (value != null) ? value : string.Empty; }
		}

		/// <summary>
		/// The value that the type selects.
		/// </summary>
		public object Value
		{
			get
			{
				switch (m_eType)
				{
					case NWN2ScriptParameterType.Int:
						return m_iValue;
					case NWN2ScriptParameterType.Float:
						return m_fValue;
					default:
						return m_sValue;
				}
			}
		}

		/// <summary>
		/// The value as a script call writes it: a string in quotes, the others as they are.
		/// </summary>
		public override string ToString()
		{
			if (m_eType == NWN2ScriptParameterType.String)
				return "\"" + m_sValue + "\"";
			return ValueText();
		}

		private string ValueText()
		{
			switch (m_eType)
			{
				case NWN2ScriptParameterType.Int:
					return m_iValue.ToString(CultureInfo.InvariantCulture);
				case NWN2ScriptParameterType.Float:
					return m_fValue.ToString(CultureInfo.InvariantCulture);
				default:
					return m_sValue;
			}
		}

		public static NWN2ScriptParameter CreateFromStruct(GFFStruct cStruct)
		{
			NWN2ScriptParameter cParameter = new NWN2ScriptParameter();
			cParameter.LoadFromStruct(cStruct);
			return cParameter;
		}

		/// <summary>
		/// Reads the "Type" and "Value" fields; the value is kept as text in the file.
		/// </summary>
		public void LoadFromStruct(GFFStruct cStruct)
		{
			m_eType = (NWN2ScriptParameterType)cStruct.GetIntSafe("Type", (int)NWN2ScriptParameterType.String);
			string sValue = cStruct.GetStringSafe("Value");
			switch (m_eType)
			{
				case NWN2ScriptParameterType.Int:
					int.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out m_iValue);
					break;
				case NWN2ScriptParameterType.Float:
					float.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out m_fValue);
					break;
				default:
					ValueString = sValue;
					break;
			}
		}

		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add(GFFField.CreateGFFField("Type", (int)m_eType));
			cStruct.Fields.Add(GFFField.CreateGFFField("Value", ValueText()));
			return cStruct;
		}
	}
}
