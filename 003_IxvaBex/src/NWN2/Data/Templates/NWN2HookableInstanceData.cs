/*
 * Records which hook point container an instance is attached to, either another instance or an
 * area tile, and at which hook point. Saving writes the container's object GUID and the point's
 * name. Loading only stores those two values, so FixupHookedTo must run afterward with the area's
 * instances and tiles to turn them back into an object and a point. Blueprints keep no hook link
 * on load.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	public class NWN2HookableInstanceData
	{
		public INWN2HookPointContainer HookedTo
		{
			get
			{
				return this.m_cHookedTo;
			}
			set
			{
				this.m_cHookedTo = value;
				// Clearing the container also resets the hook point to its default value.
				if (this.HookedTo == null)
				{
					this.HookedToPoint = default(OEIHookPoint);
				}
			}
		}
		
		public OEIHookPoint HookedToPoint
		{
			get
			{
				return this.m_cHookedToPoint;
			}
			set
			{
				this.m_cHookedToPoint = value;
			}
		}
		
		public void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// An unhooked instance writes no fields, so a later load finds no GUID and requests no
			// fixup.
			if (this.HookedTo == null)
			{
				return;
			}
			Guid hookedToGuid;
			IxvaBex.NWN2.Data.Instances.INWN2Instance cInstance = this.HookedTo as IxvaBex.NWN2.Data.Instances.INWN2Instance;
			if (cInstance != null)
			{
				hookedToGuid = cInstance.ObjectID;
			}
			else
			{
				if (!(this.HookedTo is NWN2GameAreaTileData))
				{
					throw new Exception("Unknown thing to which this is hooked!");
				}
				hookedToGuid = (this.HookedTo as NWN2GameAreaTileData).ObjectID;
			}

			cStruct.Fields.Add(GFFField.CreateGFFField("HookedToGUID", hookedToGuid.ToByteArray()));
			cStruct.Fields.Add(GFFField.CreateGFFField("HookedToPoint", this.HookedToPoint.Name));
		}

		public void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint, ushort usResourceType)
		{
			// Blueprint loads skip this entirely and leave any earlier pending fixup state as it
			// was.
			if (!bIsBlueprint)
			{
				this.m_bNeedToFixupHookedTo = false;
				GFFField field = cStruct.GetFieldSafe("HookedToGUID");
				// The GUID is taken, and a fixup requested, only when the field has type 13.
				// Otherwise the fixup flag stays false and FixupHookedTo does nothing.
				if (field.Type == (GFFFieldType)13)
				{
					this.m_cHookedToGuid = new Guid(field.Value as byte[]);
					this.m_bNeedToFixupHookedTo = true;
				}
				this.m_sHookedToPointName = cStruct.GetStringSafe("HookedToPoint");
			}
		}
		
		public void FixupHookedTo(NWN2InstanceCollection cInstances, NWN2GameAreaTileDataCollection cTiles)
		{
			if (this.m_bNeedToFixupHookedTo)
			{
				// Instances are searched before tiles. A GUID matching neither leaves HookedTo
				// null, and the setter then resets the point.
				this.HookedTo = (cInstances[this.m_cHookedToGuid] as INWN2HookPointContainer);
				if (this.HookedTo == null)
				{
					this.HookedTo = cTiles[this.m_cHookedToGuid];
				}
				if (this.HookedTo != null)
				{
					// The hook point is found by the name saved with it.
					this.HookedToPoint = this.HookedTo.HookPoints[this.m_sHookedToPointName];
				}
			}
		}
		
		/// <summary>
		/// NonSerialized means a serialization copy comes out with no container reference, though
		/// the point, GUID and name fields are still copied.
		/// </summary>
		[NonSerialized]
		private INWN2HookPointContainer m_cHookedTo;
		
		private OEIHookPoint m_cHookedToPoint;
		
		private Guid m_cHookedToGuid = new Guid(new byte[16]);
		
		private string m_sHookedToPointName = string.Empty;
		
		private bool m_bNeedToFixupHookedTo;
	}
}
