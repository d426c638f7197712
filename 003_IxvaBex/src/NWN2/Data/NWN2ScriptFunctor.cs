using System;
using System.IO;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data
{
	//Represents a parsed script call in the form: ModuleCreated(0, OBJECT_SELF)
	[Serializable]
	public class NWN2ScriptFunctor
	{
		
		#region Public Properties

		//Script Entry resource containing the script
		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Script")]
		[ResourceEntryAttribute("NSS")]
		public IResourceEntry Script
		{
			get { return m_cScript; }
			set { m_cScript = value; }
		}

		//Parameters to the script
		public NWN2ScriptParameterCollection Parameters
		{
			get { return m_cParameters; }
			set { m_cParameters = value; }
		}

		#endregion

		#region Public Methods

		public override string ToString()
		{
			// The script's resref followed by the parameters in parentheses, for example
			// "ModuleCreated(0, OBJECT_SELF)".
			System.Text.StringBuilder cOut = new System.Text.StringBuilder(ResourceEntry.SafeResRef(m_cScript).Value);
			cOut.Append('(');
			for(int i = 0; i < m_cParameters.Count; ++i)
			{
				cOut.Append( m_cParameters[i].ToString() );

				if (i < m_cParameters.Count - 1)
				{
					cOut.Append( ", ");
				}
			}
			cOut.Append(')');
			return cOut.ToString();
		}

		//Makes a copy and Loads from the given Struct
		public static NWN2ScriptFunctor CreateFromStruct(GFFStruct cStruct)
		{
			NWN2ScriptFunctor cClone = new NWN2ScriptFunctor();
			cClone.LoadFromStruct(cStruct);
			return cClone;
		}

		//Load from the given Struct
		public void LoadFromStruct(GFFStruct cStruct)
		{	
			// The resref in the "Script" field is looked up as an NSS resource.
			m_cScript = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe( "Script" ), ObleLorTypes.GetResourceType("NSS"));

			GFFList cParamsList = cStruct.GetListSafe("Parameters");

			// Parameters are appended in list order after any already held.
			foreach(GFFStruct cParamStruct in cParamsList.StructList)
			{
				m_cParameters.Add(NWN2ScriptParameter.CreateFromStruct(cParamStruct));
			}
		}

		// Serialize a script functor as a combined list of parameters
		public virtual GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();			

			cStruct.Fields.Add(GFFField.CreateGFFField("Script", ResourceEntry.SafeResRef(m_cScript)));

			// Create the parameters
			GFFList cParams = new GFFList();

			for(int i = 0; i < m_cParameters.Count; ++i)
			{			
				GFFStruct cStructOfAParam = m_cParameters[i].SaveToStruct();
				// StructType carries the parameter's position, so the first parameter is 0, the
				// second 1, and so on.
				cStructOfAParam.StructType = (uint)i;
				cParams.StructList.Add(cStructOfAParam);
			}

			cStruct.Fields.Add(GFFField.CreateGFFField("Parameters", cParams));

			return cStruct;
		}	

		//Gets the types and number of parameters for the stored resref, using data from 2da and preserving any edited information
		//@return true if the Parameters collection was changed, false otherwise
		public bool UpdateTypeAndParams()
		{
			// With no script there are no parameters, and clearing counts as a change.
			if (this.Script == null) { this.Parameters.Clear();  return true; }
			// A missing resource reports a change but leaves the parameters as they are.
			if (this.Script is MissingResourceEntry) return true;
			
			bool wereChanged = false;

			NWN2ScriptParameterCollection found = IxvaBexMainForm.Compiler.GetParametersForScript(this.Script.ResRef.Value, Path.GetTempPath());
			// A null result from the compiler is treated as a script with no parameters.
			if (found == null)
				found = new NWN2ScriptParameterCollection();
			
			// Add any missing parameters
			for(int i = this.Parameters.Count; i < found.Count; ++i)
			{
				// Existing parameters keep their edited values. Only the ones past the current
				// count are cloned from the compiler's list, so 2 held and 4 found adds found[2]
				// and found[3].
				this.Parameters.Add( CommonUtils.SerializationClone(found[i]) as NWN2ScriptParameter ); 
				wereChanged = true;
			}
			
			// Remove any extra parameters
			if (this.Parameters.Count > found.Count)
			{
				wereChanged = true;
				// Trims from the end, so 5 held and 3 found drops the last two.
				for(int i = this.Parameters.Count; i > found.Count;  --i)
				{
					this.Parameters.Remove(this.Parameters.Count-1);
				}
			}
			
			//Check for any type mismatches
			bool typesMatch = false;
			for (int i = 0; i < found.Count; ++i)
			{
				if (this.Parameters[i].ParameterType != found[i].ParameterType)
				{
					typesMatch = true;
				}
			}
			
			if (typesMatch)
			{
				wereChanged = true;
				// If any type differs, every type is overwritten from the compiler's list. The
				// values stay as they are.
				for (int i = 0; i < found.Count; ++i)
				{
					this.Parameters[i].ParameterType = found[i].ParameterType;
				}
			}
			
			return wereChanged;
		}


		#endregion

		IResourceEntry m_cScript;
		NWN2ScriptParameterCollection m_cParameters = new NWN2ScriptParameterCollection();

	}
}
