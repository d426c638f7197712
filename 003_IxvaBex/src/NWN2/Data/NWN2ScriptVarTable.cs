/*
 * Keeps an ordered, editable list of named script variables and moves it to and from a GFF list of
 * structs. Each struct holds a Name, a Dword Type code and a Value whose field type follows that
 * code. LoadFromGFFList and SaveToGFFList use the same codes. Lookups by name, through GetVariable
 * and the string indexer, ignore case and take the first match.
 */
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using System;

namespace IxvaBex.NWN2.Data
{
	[Serializable]
	[OEICollectionTypeAttribute(typeof( NWN2ScriptVariable ), null)]
	public class NWN2ScriptVarTable : OEICollectionWithEvents
	{
		// Declared first: Mono's collection editor takes its items' type from the first indexer.
		new public NWN2ScriptVariable this[int iIndex]
		{
			get { return this.List[iIndex] as NWN2ScriptVariable; }
		}

		/// <summary>
		/// Reading an unknown name yields null. Writing an unknown name appends a new variable, and
		/// the NWN2ScriptVariable constructor infers its type from the value.
		/// </summary>
		public object this[string sName]
		{
			get
			{
				NWN2ScriptVariable cVar = GetVariable(sName);
				if (cVar != null)
					return cVar.Value;
				else
					return null;
			}
			set
			{
				NWN2ScriptVariable cVar = GetVariable(sName);
				if (cVar != null)
					cVar.Value = value;
				else
					Add(new NWN2ScriptVariable(sName, value));
			}
		}


		public int Add(NWN2ScriptVariable cVar)
		{
			return List.Add(cVar);
		}
		
		/// <summary>
		/// The argument is returned whether or not anything was removed.
		/// </summary>
		public NWN2ScriptVariable Remove(NWN2ScriptVariable cVar)
		{
			if (List.Contains(cVar))
				List.Remove(cVar);
			return cVar;
		}
		
		public NWN2ScriptVariable Remove(int iIndex)
		{
			// Read before RemoveAt so the removed variable can still be returned.
			NWN2ScriptVariable cVar = this[iIndex];
			List.RemoveAt(iIndex);
			return cVar;
		}
		
		public bool Contains(NWN2ScriptVariable cVar)
		{
			return List.Contains(cVar);
		}

		public void LoadFromGFFList(GFFList cList)
		{
			//GFF List Dword type
			//integer = 1
			//float = 2
			//string = 3
			//unsigned = 4
			//location = 5
			//Entries of any other type are thrown away.
			this.Clear();

			for (int i = 0; i < cList.StructList.Count; ++i)
			{
				GFFStruct cListEntry = cList.StructList[i];
				string sName = cListEntry.GetStringSafe("Name");
				// Field gives null for a missing or mistyped Type, so ?? turns it into 0, which
				// falls to default and drops the entry.
				switch (Field(cListEntry, "Type", GFFFieldType.Dword)?.ValueDword ?? 0)
				{
					case 1:
						// A missing Value, or one stored with another field type, still adds the
						// variable, holding 0.
						Add(new NWN2ScriptVariable(sName, Field(cListEntry, "Value", GFFFieldType.Int)?.ValueInt ?? 0));
						break;
					case 2:
						Add(new NWN2ScriptVariable(sName, Field(cListEntry, "Value", GFFFieldType.Float)?.ValueFloat ?? 0f));
						break;
					case 3:
						Add(new NWN2ScriptVariable(sName, cListEntry.GetStringSafe("Value")));
						break;
					case 4:
						Add(new NWN2ScriptVariable(sName, Field(cListEntry, "Value", GFFFieldType.Dword)?.ValueDword ?? 0));
						break;
					case 5:
						// Location values are nested structs in the layout
						// NWN2ScriptVarLocation.SaveToStruct writes.
						Add(new NWN2ScriptVariable(sName, NWN2ScriptVarLocation.CreateFromStruct(cListEntry.GetStructSafe("Value"))));
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Returns the labelled field only when it exists with exactly the requested type,
		/// otherwise null; for example, an Int field asked for as Dword gives null.
		/// </summary>
		private static GFFField Field(GFFStruct cStruct, string sLabel, GFFFieldType eType)
		{
			GFFField cField = cStruct[sLabel];
			if (cField == null || cField.Type != eType)
				return null;
			return cField;
		}
		
		public GFFList SaveToGFFList()
		{
			GFFList cList = new GFFList();
			foreach (NWN2ScriptVariable iter in this.InnerList)
			{
				GFFStruct cVariableStruct = new GFFStruct();
				cVariableStruct.Fields.Add(GFFField.CreateGFFField( "Name", iter.Name));
				
				//Setup some proper value saving
				uint uiType = 0;
				object oValue = iter.Value;
				switch (iter.VariableType)
				{
					case NWN2ScriptVariableType.Int:
						uiType = 1;
						break;
					case NWN2ScriptVariableType.Float:
						uiType = 2;
						break;
					case NWN2ScriptVariableType.String:
						uiType = 3;
						break;
					case NWN2ScriptVariableType.Unsigned:
						uiType = 4;
						break;
					case NWN2ScriptVariableType.Location:
						uiType = 5;
						break;
					default:
						break;
				}
				cVariableStruct.Fields.Add(GFFField.CreateGFFField("Type", uiType));
				// Strings and locations get their own overloads; every other type passes the boxed
				// value as it is.
				if (iter.VariableType == NWN2ScriptVariableType.String)
					cVariableStruct.Fields.Add(GFFField.CreateGFFField("Value", oValue as string));
				else if (iter.VariableType == NWN2ScriptVariableType.Location)
					cVariableStruct.Fields.Add(GFFField.CreateGFFField("Value", iter.ValueLocation.SaveToStruct()));
				else
					cVariableStruct.Fields.Add(GFFField.CreateGFFField("Value", oValue));
				cList.StructList.Add(cVariableStruct);
			}
			return cList;
		}

		public NWN2ScriptVariable GetVariable(string sName)
		{
			foreach (NWN2ScriptVariable cVar in this.InnerList)
			{
				// The compare ignores case, so "Foo" finds a variable named "foo"; with duplicate
				// names the earlier one wins.
				if (String.Compare(sName, cVar.Name, true) == 0)
				{
					return cVar;
				}
			}
			return null;
		}
	}
}
