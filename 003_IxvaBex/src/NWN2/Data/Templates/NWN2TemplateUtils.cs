/*
 * Helpers that link hookable instances to hook-point containers and gather resource facts from
 * templates. The occupant searches scan every instance collection of the container's area for a
 * hookable whose HookedTo is this container and whose HookedToPoint equals the given point.
 * Default items are read from the DefaultDoor or DefaultAccessory 2DA column, added to the area's
 * Doors or Placeables, and then attached. Attaching records the link for non-accessory hooks and
 * places the instance using the container's scale, orientation and position. The template helpers
 * walk public properties by reflection to find script entries or collect resource dependencies,
 * and an item-property check matches a base item's PropColumn against the itemprops column titles.
 */
using System;
using System.Reflection;

using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.MDB;
using DaltaVex.IO.TwoDA;
using DaltaVex.TORMERENMath;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;

using Vector3 = System.Numerics.Vector3;

namespace IxvaBex.NWN2.Data.Templates
{
	public abstract class NWN2TemplateUtils
	{
		/// <summary>
		/// Returns the first hookable instance linked to this container at an equal hook point, or
		/// null if nothing matches or the container has no area. The container is cast to
		/// INWN2Instance and its Area is read directly, so it must be an instance.
		/// </summary>
		public static INWN2HookableInstance GetHookPointOccupant(INWN2HookPointContainer cContainer, OEIHookPoint cHookPoint)
		{
			NWN2GameArea cArea = (cContainer as INWN2Instance).Area;
			if (cArea == null)
				return null;

			foreach (NWN2InstanceCollection cCollection in cArea.AllInstances)
			{
				foreach (INWN2Instance cInstance in cCollection)
				{
					INWN2HookableInstance cHookableInstance = cInstance as INWN2HookableInstance;

					// HookedTo is compared by reference to the container first, so the hook
					// point's Equals runs only for instances attached to this container.
					if (cHookableInstance != null && cHookableInstance.HookedTo == cContainer)
					{
						if (cHookableInstance.HookedToPoint.Equals(cHookPoint))
							return cHookableInstance;
					}
				}
			}

			return null;
		}

		// Is there anything attached to this hook point?
		public static bool IsHookPointOccupied(INWN2HookPointContainer cContainer, OEIHookPoint cHookPoint)
		{
			NWN2GameArea cArea = (cContainer as INWN2Instance).Area;
			if (cArea == null)
				return false;

			bool bOccupied = false;

			foreach (NWN2InstanceCollection cCollection in cArea.AllInstances)
			{
				foreach (INWN2Instance cInstance in cCollection)
				{
					INWN2HookableInstance cHookableInstance = cInstance as INWN2HookableInstance;

					if (cHookableInstance != null && cHookableInstance.HookedTo == cContainer)
					{
						if (cHookableInstance.HookedToPoint.Equals(cHookPoint))
						{
							bOccupied = true;
							// The break leaves only the inner loop, so the outer loop still walks
							// the remaining collections, but bOccupied stays true.
							break;
						}
					}
				}
			}
			return bOccupied;
		}

		// iAppearance should be the current value of the container's Appearance_Type property
		public static void CreateDefaultHookedItems(INWN2HookPointContainer cContainer, TwoDAFile cFile, int iAppearance)
		{
			// Each hook point is handled in order, and each one can add a door or placeable to the
			// area.
			foreach (OEIHookPoint cHookPoint in cContainer.HookPoints)
			{
				CreateDefaultHookedItem(cContainer, cFile, iAppearance, cHookPoint);
			}
		}

		// iAppearance should be the current value of the container's Appearance_Type property
		public static void CreateDefaultHookedItem(INWN2HookPointContainer cContainer, TwoDAFile cFile, int iAppearance, OEIHookPoint cHookPoint)
		{
			NWN2GameArea cArea;
			// The area comes from an instance or from tile data; any other container throws before
			// the 2DA is touched.
			if (cContainer is INWN2Instance)
				cArea = (cContainer as INWN2Instance).Area;
			else if (cContainer is NWN2GameAreaTileData)
				cArea = (cContainer as NWN2GameAreaTileData).Area;
			else
				throw new Exception("Unknown thing passed to CreateDefaultHookedItem");

			// Either column may be null, which is checked below; a null column means that hook
			// type gets no default item.
			TwoDAColumn cDoorColumn = cFile.Columns["DefaultDoor"];
			TwoDAColumn cAccessoryColumn = cFile.Columns["DefaultAccessory"];

			switch (cHookPoint.HookType)
			{
				case HookPointType.Door:
				{
					if (cDoorColumn == null)
						break;

					// The cell in the container's appearance row is turned into a template name by
					// the hook point; an empty name means this point has no default.
					string sDoorTemplate = cHookPoint.GetDefaultHookableThingNameForHookPoint(cDoorColumn[iAppearance]);

					if (sDoorTemplate == string.Empty)
						break;

					// If the lookup finds nothing, or finds a blueprint that is not a door
					// blueprint, the as cast yields null and nothing is created.
					NWN2DoorBlueprint cDoorTemplate = NWN2GlobalBlueprintManager.FindBlueprint(NWN2ObjectType.Door, new OEIResRef(sDoorTemplate)) as NWN2DoorBlueprint;
					if (cDoorTemplate == null)
						break;

					NWN2DoorInstance cNewDoor = NWN2DoorInstance.CreateFromBlueprint(cDoorTemplate);

					// The door goes into the area before it is attached, so it is already in
					// AllInstances when the link is set and the occupant searches can find it.
					cArea.Doors.Add(cNewDoor);

					AttachHookableInstanceToHookPointContainer(cNewDoor, cContainer, cHookPoint);

				} break;
				// Accessories follow the same steps, but the attach call does not set HookedTo for
				// them, so they are only positioned. Hook types other than Door and Accessory
				// create nothing.
				case HookPointType.Accessory:
				{
					if (cAccessoryColumn == null)
						break;

					string sAccessoryTemplate = cHookPoint.GetDefaultHookableThingNameForHookPoint(cAccessoryColumn[iAppearance]);

					if (sAccessoryTemplate == string.Empty)
						break;

					NWN2PlaceableBlueprint cAccessoryTemplate = NWN2GlobalBlueprintManager.FindBlueprint(NWN2ObjectType.Placeable, new OEIResRef(sAccessoryTemplate)) as NWN2PlaceableBlueprint;
					if (cAccessoryTemplate == null)
						break;

					NWN2PlaceableInstance cAccessory = NWN2PlaceableInstance.CreateFromBlueprint(cAccessoryTemplate);

					cArea.Placeables.Add(cAccessory);

					AttachHookableInstanceToHookPointContainer(cAccessory, cContainer, cHookPoint);

				} break;
			}
		}

		// attaches a hookable instance (same types as the hook point type) to the container at the specified point
		// Default: With the hookable point (0,0,0)
		public static void AttachHookableInstanceToHookPointContainer(INWN2HookableInstance cHookable, INWN2HookPointContainer cContainer, OEIHookPoint cHookPoint)
		{
			// Accessory hooks skip the link, so GetHookPointOccupant and IsHookPointOccupied never
			// report an accessory. The position is reset for every hook type.
			if (cHookPoint.HookType != HookPointType.Accessory)
			{
				cHookable.HookedTo = cContainer;
				cHookable.HookedToPoint = cHookPoint;
			}

			ResetHookableInstanceOnHookPointContainer(cHookable, cContainer, cHookPoint);
		}

		// Resets the position of the hookable instance on the hook point container at the specified point
		// Default: With the hookable at point (0,0,0)
		public static void ResetHookableInstanceOnHookPointContainer(INWN2HookableInstance cHookable, INWN2HookPointContainer cContainer, OEIHookPoint cHookPoint)
		{
			// Both the hookable and the container are used as situated instances; their position
			// and orientation are read and written below.
			INWN2SituatedInstance cSituated = cHookable as INWN2SituatedInstance;
			INWN2SituatedInstance cContainerSituated = cContainer as INWN2SituatedInstance;

			INWN2ScalableObject cScalable = cContainerSituated as INWN2ScalableObject;

			// A container that is not scalable is treated as unit scale.
			Vector3 scale = new Vector3(1, 1, 1);
			if (cScalable != null)
				scale = (Vector3)cScalable.Scale;

			// The hook point's local position is scaled per axis by the container scale. For
			// example, a point at (1,0,2) on a container of scale (2,2,1) becomes (2,0,2), and is
			// then rotated by the container orientation and offset by its position.
			Vector3 hookPos = (Vector3)cHookPoint.Position;
			hookPos.X *= scale.X;
			hookPos.Y *= scale.Y;
			hookPos.Z *= scale.Z;

			cSituated.PositionNoSnap = (Vector3Ser)(cContainerSituated.Orientation.TransformCoordinate(hookPos) + (Vector3)cContainerSituated.Position);

			// The hook point's local rotation and the container's orientation are combined into
			// one quaternion; the operand order matters because quaternion products do not
			// commute.
			cSituated.Orientation = RHQuaternion.Multiply(cHookPoint.Orientation, cContainerSituated.Orientation);
		}

		// attaches a hookable instance (same types as the hook point type) to the container at the specified point
		// Useful for placing things like doors that don't fit exactly
		public static void AttachHookableInstanceToHookPointContainerAtPoint(INWN2HookableInstance cHookable, INWN2HookPointContainer cContainer, OEIHookPoint cHookPoint, OEIHookPoint cHookablePoint)
		{
			if (cHookPoint.HookType != HookPointType.Accessory)
			{
				cHookable.HookedTo = cContainer;
				cHookable.HookedToPoint = cHookPoint;
			}

			ResetHookableInstanceOnHookPointContainerAtPoint(cHookable, cContainer, cHookPoint, cHookablePoint);
		}

		// Resets the position at a point of the hookable instance on the hook point
		// container at the specified hook point (see above)
		public static void ResetHookableInstanceOnHookPointContainerAtPoint(INWN2HookableInstance cHookable, INWN2HookPointContainer cContainer, OEIHookPoint cHookPoint, OEIHookPoint cHookablePoint)
		{
			// This works like the plain reset, but also offsets the hookable by its own hook point
			// so that the two points meet.
			INWN2SituatedInstance cSituated = cHookable as INWN2SituatedInstance;
			INWN2SituatedInstance cContainerSituated = cContainer as INWN2SituatedInstance;

			INWN2ScalableObject cScalable = cContainerSituated as INWN2ScalableObject;
			INWN2ScalableObject cScalableHookable = cHookable as INWN2ScalableObject;

			Vector3 scale = new Vector3(1, 1, 1);
			if (cScalable != null)
				scale = (Vector3)cScalable.Scale;

			Vector3 hookPos = (Vector3)cHookPoint.Position;
			hookPos.X *= scale.X;
			hookPos.Y *= scale.Y;
			hookPos.Z *= scale.Z;

			// The scale is reset so that a hookable that is not scalable uses unit scale, not the
			// container's scale.
			scale = new Vector3(1, 1, 1);
			if (cScalableHookable != null)
				scale = (Vector3)cScalableHookable.Scale;

			// The hookable's point is scaled by the hookable's own scale. For example, (0.5,0,0)
			// with hookable scale (2,1,1) becomes (1,0,0).
			Vector3 hookablePos = (Vector3)cHookablePoint.Position;
			hookablePos.X *= scale.X;
			hookablePos.Y *= scale.Y;
			hookablePos.Z *= scale.Z;

			// The orientation must be set before the position, because the next line rotates
			// hookablePos by cSituated.Orientation; swapping them would use the old orientation.
			cSituated.Orientation = RHQuaternion.Multiply(cHookPoint.Orientation, cContainerSituated.Orientation);

			// The hookable's point is rotated by the orientation it has just been given, so that
			// point lands on the hook point.
			cSituated.PositionNoSnap = (Vector3Ser)(cContainerSituated.Orientation.TransformCoordinate(hookPos) + (Vector3)cContainerSituated.Position - cSituated.Orientation.TransformCoordinate(hookablePos));
		}

		// Returns true if the given file has a script reference
		public static bool HasScript(INWN2Template cTemplate)
		{
			// True as soon as any public property typed as IResourceEntry has a
			// ResourceEntryAttribute whose extension maps to the NSS resource type and holds an
			// entry with a non-empty ResRef. Otherwise false, including when no such property
			// exists.
			PropertyInfo[] cProperties = cTemplate.GetType().GetProperties();
			Type cResourceEntryInterface = typeof(IResourceEntry);

			foreach(PropertyInfo cInfo in cProperties)
			{
				if (cResourceEntryInterface.IsAssignableFrom(cInfo.PropertyType))
				{
					foreach(object oAttribute in cInfo.GetCustomAttributes(true))
					{
						ResourceEntryAttribute cAttribute = oAttribute as ResourceEntryAttribute;
						if (cAttribute == null)
							continue;

						// The resource type codes that the extensions map to are compared, not the
						// extension strings.
						if (ObleLorTypes.GetResourceType(cAttribute.Extension) != ObleLorTypes.GetResourceType("NSS"))
							continue;

						// The property getter runs once for each matching attribute; a null value
						// is skipped, not treated as a script.
						IResourceEntry cEntry = cInfo.GetValue(cTemplate, null) as IResourceEntry;
						if (cEntry == null)
							continue;

						if (!cEntry.ResRef.IsEmpty())
							return true;
					}
				}
			}

			return false;
		}

		// Returns true if the given item property can be given to the given base item type
		public static bool IsItemPropertyAllowed(int iPropertyRow, int iBaseItemType)
		{
			// The base item's PropColumn cell picks which itemprops column applies. The property
			// row is allowed only if that column holds a valid literal at that row.
			TwoDAColumn	cColumn = TwoDAManager.Instance.Get("baseitems")["PropColumn"];

			TwoDAFile cFile = TwoDAManager.Instance.Get("itemprops");
			TwoDAColumn cInternalColumn = null;

			// The underscore keeps a prefix such as "1" from matching a column titled "10_...";
			// for example, a cell value of 3 takes the first column whose title starts with "3_".
			string sColumnPrefix = cColumn[iBaseItemType] + "_";

			foreach ( TwoDAColumn cLoopColumn in cFile.Columns )
			{
				if ( cLoopColumn.Title.StartsWith( sColumnPrefix ) )
				{
					cInternalColumn = cLoopColumn;
					break;
				}
			}

			// If no itemprops column matches the prefix, no property is allowed for that base
			// item.
			if (cInternalColumn == null)
				return false;

			return cInternalColumn.IsLiteralValueValid(iPropertyRow);
		}

		/// <summary>
		/// Collects every IResourceEntry found in the object's public properties, whether held
		/// directly or inside a ResourceEntryCollection. For each newly added entry, the module's
		/// exportable for that resource adds its own dependencies and export list through Merge, so
		/// results can chain through exportables.
		/// </summary>
		public static ResourceEntryCollection GetBasicDependencies(object oObject)
		{
			ResourceEntryCollection cDependencies = new ResourceEntryCollection();

			PropertyInfo[] cProperties = oObject.GetType().GetProperties();

			foreach(PropertyInfo cInfo in cProperties)
			{
				object oValue = cInfo.GetValue(oObject, null);

				// A property that returns the object itself is skipped, so the object is not
				// treated as its own dependency.
				if (oValue == oObject)
					continue;

				if (oValue is IResourceEntry)
				{
					IResourceEntry cEntry = oValue as IResourceEntry;
					if (cEntry != null)
					{
						// The Contains check keeps each entry once and asks the module for its
						// exportable only the first time.
						if (!cDependencies.Contains(cEntry))
						{
							cDependencies.Add(cEntry);

							INWN2Exportable cExportable = IxvaBexMainForm.App.Module.GetExportableForResource(cEntry);
							// The object's own exportable is excluded because callers such as
							// NWN2TreeTemplate.GetResourceDependencies call this with themselves,
							// and expanding them here would call back into this method.
							if (cExportable != null && cExportable != oObject)
							{
								cDependencies.Merge(cExportable.GetResourceDependencies());
								cDependencies.Merge(cExportable.GetResourcesToExport());
							}
						}
					}
				}

				if (oValue is ResourceEntryCollection)
				{
					// Entries inside a collection property are each added once and expanded
					// through their exportable, as single entries are.
					foreach(IResourceEntry cEntry in oValue as ResourceEntryCollection)
					{
						if (!cDependencies.Contains(cEntry))
						{
							cDependencies.Add(cEntry);

							INWN2Exportable cExportable = IxvaBexMainForm.App.Module.GetExportableForResource(cEntry);
							if (cExportable != null)
							{
								cDependencies.Merge(cExportable.GetResourceDependencies());
								cDependencies.Merge(cExportable.GetResourcesToExport());
							}
						}
					}
				}
			}

			return cDependencies;
		}
	}
}
