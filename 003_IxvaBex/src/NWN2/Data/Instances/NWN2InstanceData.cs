/*
 * Holds the per-instance data of a placed object: its template resource, a comment, a GUID and
 * non-serialized area and debug references. The save step writes the template resref and GUID into
 * a GFF struct, and the load step reads back the comment, template and GUID.
 */
using System;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;




namespace IxvaBex.NWN2.Data.Instances
{
	[Serializable]
	public class NWN2InstanceData
	{
		// Instance variables

		// Template resref as an exportable.
		public IResourceEntry	Template;
		[NonSerialized]
		public NWN2GameArea		Area;
		[NonSerialized]
		public GFFStruct		DebugStruct;

		// Static variables
		public static bool		UseDebugStruct = false;

		// GFF the part of SaveLoad pipelie.
		public void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			cStruct.Fields.Add( GFFField.CreateGFFField( "TemplateResRef", DaltaVex.IO.ResourceEntry.SafeResRef( Template ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "GUID", ObjectID.ToByteArray() ) );
		}

		public void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint, ushort usResourceType )
		{
			Comment = cStruct.GetStringSafe( "Comment" );

			// TemplateResRef
			OEIResRef sTemplateResRef = cStruct.GetResRefSafe( "TemplateResRef" );
			// An empty resref sets Template to null rather than keeping any earlier value.
			if ( sTemplateResRef.IsEmpty() == false )
			{
				Template = ResourceManager.Instance.GetEntry( sTemplateResRef, usResourceType );
			}
			else
			{
				Template = null;
			}

			// GUID
			byte[] aGUID = cStruct.GetVoidDataSafe( "GUID", null );
			// The System.Guid byte-array constructor needs exactly 16 bytes, so a missing or
			// wrongly sized field leaves the GUID created at construction.
			if ( aGUID != null && aGUID.Length == 16 )
			{
				ObjectID = new System.Guid( aGUID );
			}
		}

		/// <summary>Accessors</summary>
		public string Comment = string.Empty;
		public System.Guid ObjectID = System.Guid.NewGuid();
	}
}
