using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;


using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	// Description: A class to hold the information needed to export object properties
	abstract public class NWN2PropertyExporter
	{
		// Description: Export an object to an XML file
		public static void ExportProperties(string sFilePath, object oValue, NWN2ExportablePropertyType eTypes)
		{
			// Start the XML doc
			XmlDocument cXmlDoc = new XmlDocument();
			// This root name must match the first group ImportProperties enters.
			XmlElement cRootElement = cXmlDoc.CreateElement("ExportedProperties");
			cXmlDoc.AppendChild(cRootElement);
			// The file is opened before any property is read. Its content is written only when the
			// document is saved at the end.
			XmlTextWriter cWriter = new XmlTextWriter(sFilePath, null);
			cWriter.Formatting = Formatting.Indented;

			// Setup the arrays for the types
			ArrayList cScripts, cSpells, cVariables, cTints;

			// Collect properties
			CollectProperties(oValue, eTypes, out cScripts, out cSpells, out cVariables, out cTints);

			// Do script export
			if (cScripts.Count > 0)
			{
				// A group is written only when it has properties. ImportProperties skips any group
				// it cannot enter.
				XmlElement cScriptRoot = cXmlDoc.CreateElement("Scripts");
				cRootElement.AppendChild(cScriptRoot);
				
				foreach (PropertyInfo cScriptProp in cScripts)
				{
					// Write the value
					XmlUtils.WriteValue(cXmlDoc, cScriptRoot, cScriptProp.Name, cScriptProp.GetValue(oValue, null));
				}
			}

			// Do spell export
			if (cSpells.Count > 0)
			{
				// The Spells group is always written empty, so spell properties carry no values
				// into the file.
				XmlElement cSpellRoot = cXmlDoc.CreateElement("Spells");
				cRootElement.AppendChild(cSpellRoot);
			}

			// Do variable export
			if (cVariables.Count > 0)
			{
				XmlElement cVarRoot = cXmlDoc.CreateElement("Variables");
				cRootElement.AppendChild(cVarRoot);

				// Each variable table is XML-serialized with its own property type and stored as
				// text in one element. ImportProperty deserializes that text with a serializer for
				// the same type.
				foreach (PropertyInfo cVarProp in cVariables)
				{
					// Write the value
					XmlSerializer cSerializer = new XmlSerializer(cVarProp.PropertyType);
					MemoryStream cBuilder = new MemoryStream();
					cSerializer.Serialize(cBuilder, cVarProp.GetValue(oValue, null));
					// Rewind so the reader starts at the beginning of the serialized output.
					cBuilder.Seek(0, SeekOrigin.Begin);
					StreamReader cReader = new StreamReader(cBuilder);
					XmlUtils.WriteValue(cXmlDoc, cVarRoot, cVarProp.Name, cReader.ReadToEnd());
				}
			}

			// Do tint export
			if (cTints.Count > 0)
			{
				XmlElement cTintRoot = cXmlDoc.CreateElement("Tints");
				cRootElement.AppendChild(cTintRoot);

				// Tints are stored the same way as variables.
				foreach (PropertyInfo cTintProp in cTints)
				{
					// Write the value
					XmlSerializer cSerializer = new XmlSerializer(cTintProp.PropertyType);
					MemoryStream cBuilder = new MemoryStream();
					cSerializer.Serialize(cBuilder, cTintProp.GetValue(oValue, null));
					cBuilder.Seek(0, SeekOrigin.Begin);
					StreamReader cReader = new StreamReader(cBuilder);
					XmlUtils.WriteValue(cXmlDoc, cTintRoot, cTintProp.Name, cReader.ReadToEnd());
				}
			}

			// Get the output to the file
			cXmlDoc.Save(cWriter);
			cWriter.Close();
		}

		// Description: Collects properties to export from objects
		static private void CollectProperties(object oValue, NWN2ExportablePropertyType eTypes, out ArrayList cScripts, out ArrayList cSpells, out ArrayList cVariables, out ArrayList cTints)
		{
			// Get the type
			Type cValueType = (oValue as object).GetType();

			// Create arrays
			cScripts = new ArrayList();
			cSpells = new ArrayList();
			cVariables = new ArrayList();
			cTints = new ArrayList();

			// Iterate through the properties, and add them to the correct arrays
			PropertyInfo[] cProperties = cValueType.GetProperties();
			// Only public properties of the runtime type are examined. A null oValue throws when
			// its type is taken.
			foreach (PropertyInfo cProperty in cProperties)
			{
				// Get the atribute
				object[] oAttribute = cProperty.GetCustomAttributes(typeof(NWN2ExportablePropertyAttribute), true);
				// Properties without the attribute are never exported. When several attributes are
				// present, only the first counts.
				if (oAttribute == null || oAttribute.Length == 0)
				{
					continue;
				}

				// Get the attribute casted to an NWN2 exportable attribute
				NWN2ExportablePropertyAttribute cAttribute = oAttribute[0] as NWN2ExportablePropertyAttribute;

				// Check the desired value against the current attribute
				if ((cAttribute.PropertyType & eTypes) == 0)
				{
					continue;
				}

				// Add the property to array it belongs to
				switch (cAttribute.PropertyType)
				{
					// eTypes acts as bit flags: a property is kept when its type shares any bit
					// with eTypes. The switch accepts only exactly one of the four values, so an
					// attribute combining types throws.
					case NWN2ExportablePropertyType.Script:
						cScripts.Add(cProperty);
						break;
					case NWN2ExportablePropertyType.Spell:
						cSpells.Add(cProperty);
						break;
					case NWN2ExportablePropertyType.Variables:
						cVariables.Add(cProperty);
						break;
					case NWN2ExportablePropertyType.Tint:
						cTints.Add(cProperty);
						break;
					default:
						throw new Exception("Unknown exportable property type");
				}
			}
		}

		// Description: Imports an object from an XML file
		static public void ImportProperties(string sFilePath, object oValue, NWN2ExportablePropertyType eTypes)
		{
			// Load the document
			XmlTextReader cFile = new XmlTextReader(sFilePath);
			// With no resolver, the reader loads no external DTDs or entities referenced by the
			// file.
			cFile.XmlResolver = null;
			XmlDocument cXmlDoc = new XmlDocument();
			cXmlDoc.Load(cFile);
			TORMERENXmlReader cReader = new TORMERENXmlReader(cXmlDoc, cXmlDoc.DocumentElement);

			// Set reader to the correct spot
			cReader.EnterGroup("ExportedProperties");

			// Load scripts
			if ((eTypes & NWN2ExportablePropertyType.Script) != 0 && cReader.EnterGroup("Scripts"))
			{
				// Load every script
				foreach (XmlNode cNode in cReader.CurrentNode.ChildNodes)
				{
					// ImportProperty skips nodes whose name matches no property, including comment
					// nodes.
					ImportProperty(oValue, cNode, cReader, NWN2ExportablePropertyType.Script);
				}
				cReader.ExitGroup();
			}

			// Import spells
			if ((eTypes & NWN2ExportablePropertyType.Spell) != 0)
			{
				// Enter the spells group
				if (cReader.EnterGroup("Spells"))
				{
					cReader.ExitGroup();
				}
			}

			// Load variables
			if ((eTypes & NWN2ExportablePropertyType.Variables) != 0 && cReader.EnterGroup("Variables"))
			{
				// Load every variable
				foreach (XmlNode cNode in cReader.CurrentNode.ChildNodes)
				{
					ImportProperty(oValue, cNode, cReader, NWN2ExportablePropertyType.Variables);
				}
				cReader.ExitGroup();
			}

			// Load tints
			if ((eTypes & NWN2ExportablePropertyType.Tint) != 0 && cReader.EnterGroup("Tints"))
			{
				// Load every tint
				foreach (XmlNode cNode in cReader.CurrentNode.ChildNodes)
				{
					ImportProperty(oValue, cNode, cReader, NWN2ExportablePropertyType.Tint);
				}
				cReader.ExitGroup();
			}

			cReader.ExitGroup();
			cFile.Close();
		}

		// Description: Imports an individual object property from an XML file
		static private void ImportProperty(object oValue, XmlNode cNode, TORMERENXmlReader cReader, NWN2ExportablePropertyType eType)
		{
			// Get the right property
			PropertyInfo cProperty = oValue.GetType().GetProperty(cNode.Name);
			// Properties are looked up by element name, which is the property name written on
			// export.
			if (cProperty == null)
			{
				// The object has no such property, so there is nothing to import
				return;
			}

			// Act on the different types
			switch(eType)
			{
				case NWN2ExportablePropertyType.Script:
					// Check to see if we have the resource manager interface
					if (CommonUtils.ImplementsInterface(cProperty.PropertyType, (typeof(IResourceEntry))))
					{
						// Only properties whose type implements IResourceEntry are set. The stored
						// text is resolved as an NSS script.
						cProperty.SetValue(oValue, ResourceManager.Instance.GetEntry(new OEIResRef(cReader.ReadString(cNode.Name)), ObleLorTypes.GetResourceType("NSS")), null);
					}
					break;
				case NWN2ExportablePropertyType.Variables:
					// Create a temporary variable table
					NWN2ScriptVarTable cTempTable = new NWN2ScriptVarTable();
					#region Populate the temp variable table
					// Check for a table on the value
					if (oValue is INWN2Object)
					{
						// The current table is cloned before the deserialized one replaces it. For
						// any other object type the snapshot stays empty and nothing is merged
						// back.
						cTempTable = (NWN2ScriptVarTable)CommonUtils.SerializationClone((oValue as INWN2Object).Variables);
					}
					else if (oValue is NWN2GameArea)
					{
						cTempTable = (NWN2ScriptVarTable)CommonUtils.SerializationClone((oValue as NWN2GameArea).Variables);
					}
					else if (oValue is NWN2ModuleInformation)
					{
						cTempTable = (NWN2ScriptVarTable)CommonUtils.SerializationClone((oValue as NWN2ModuleInformation).Variables);
					}
					#endregion

					// Deserialize the variable table from the XML
					XmlSerializer cSerializer = new XmlSerializer(cProperty.PropertyType);
					// The serialized table is the element's text. An element with no child node
					// throws here.
					StringReader cSerializerReader = new StringReader(cNode.FirstChild.Value);
					cProperty.SetValue(oValue, cSerializer.Deserialize(cSerializerReader), null);
					#region Add back the previous entries
					// Get a reference to the variables
					NWN2ScriptVarTable cVarTable = null;
					if (oValue is INWN2Object)
					{
						cVarTable = (oValue as INWN2Object).Variables;
					}
					else if (oValue is NWN2GameArea)
					{
						cVarTable = (oValue as NWN2GameArea).Variables;
					}
					else if (oValue is NWN2ModuleInformation)
					{
						cVarTable = (oValue as NWN2ModuleInformation).Variables;
					}
					// Add only the previous script variables that are missing
					if (cVarTable != null)
					{
						// Imported variables take precedence. Old variables are added back only
						// when the new table does not already contain them.
						foreach (NWN2ScriptVariable cVar in cTempTable)
						{
							if (!cVarTable.Contains(cVar))
							{
								cVarTable.Add(cVar);
							}
						}
					}
					#endregion
					break;
				case NWN2ExportablePropertyType.Tint:
					// Deserialize the tint information from the XML
					XmlSerializer cTintSerializer = new XmlSerializer(cProperty.PropertyType);
					StringReader cTintSerializerReader = new StringReader(cNode.FirstChild.Value);
					cProperty.SetValue(oValue, cTintSerializer.Deserialize(cTintSerializerReader), null);
					break;
				case NWN2ExportablePropertyType.Spell:
					// Spells import nothing.
					break;
				default:
					throw new Exception("Unknown exportable property type");
			}
		}
	}
}
