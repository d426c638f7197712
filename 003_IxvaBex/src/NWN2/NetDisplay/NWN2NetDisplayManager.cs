using System;
using System.Collections.Generic;
using DaltaVex.NetDisplay;
using IxvaBex.NWN2.Data.Instances;
using DaltaVex.TORMERENMath;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.NetDisplay
{
	public partial class NWN2NetDisplayManager : SynchronousNetDisplayManager, IDisposable
	{
		/// <summary>
		/// Renderer reference, declared internal so other types in the same assembly can reach it
		/// directly instead of through a property.
		/// </summary>
		internal IRenderer.INetDisplayRenderer m_cRenderer;
		/// <summary>
		/// Starts at All. Unlike InstanceFilter, the selection filter lives only in this field and
		/// is not read from preferences.
		/// </summary>
		NWN2InstanceFilter	m_eSelectionFilter = NWN2InstanceFilter.All;

		/// <summary>
		/// One key object can map to several display objects, so each value is a list rather than a
		/// single entry.
		/// </summary>
		Dictionary<object, List<NetDisplayObject>> m_cObjectToNetDisplayMapping = new Dictionary<object, List<NetDisplayObject>>();
		/// <summary>
		/// Keyed by int, each entry holding a collection of display objects. ShowHookPoints walks
		/// every collection in this dictionary to toggle hook point visibility.
		/// </summary>
		Dictionary<int, NetDisplayObjectCollection> m_cHookPointList = new Dictionary<int, NetDisplayObjectCollection>();
		Dictionary<int, NetDisplayObjectCollection> m_cSpawnPointList = new Dictionary<int, NetDisplayObjectCollection>();
		Dictionary<int, NetDisplayObjectCollection> m_cCreatureSEFList = new Dictionary<int, NetDisplayObjectCollection>();

		/// <summary>
		/// Returns the constant declared below, so each instance reports the same value.
		/// </summary>
		public override int MagicNumber { get { return ms_iMagicNumber; } }

		/// <summary>
		/// Always the main application form's window handle, read at each call.
		/// </summary>
		public override IntPtr FocusWindow { get { return IxvaBexMainForm.App.Handle; } }

		/// <summary>
		/// The getter reports the stored preference, not the objects' actual state. The setter
		/// first pushes the new visibility to every object in every hook point collection, then
		/// saves the preference. Objects created later are not touched by this loop.
		/// </summary>
		public bool ShowHookPoints { 
			get { return IxvaBexPreferences.Instance.Graphics.ShowHookPoints; }
			set {
				foreach ( NetDisplayObjectCollection cCollection in m_cHookPointList.Values )
				{
					foreach ( NetDisplayObject cObject in cCollection )
					{
						cObject.Visible = value;
					}
				}
				IxvaBexPreferences.Instance.Graphics.ShowHookPoints = value;	
			}
		}
		public bool ShowLightSpheres { 

			get { return IxvaBexPreferences.Instance.Graphics.ShowLightSpheres; }
			set {
				// Scans all display objects and changes only spheres whose Tag is a light
				// instance. Spheres tagged with anything else keep their visibility.
				foreach ( NetDisplayObject cObject in Objects )
				{			
					if ( cObject is NetDisplaySphere && cObject.Tag is NWN2LightInstance ) 						
						cObject.Visible = value;
				}

				// The preference is saved after the loop, so the getter returns the new value only
				// once every matching sphere has been updated.
				IxvaBexPreferences.Instance.Graphics.ShowLightSpheres = value;
			}
		}
		/// <summary>
		/// The getter reads the graphics preference directly. The setter does no work of its own
		/// and hands the value to SetInstanceFilter.
		/// </summary>
		public NWN2InstanceFilter InstanceFilter
		{
			get { return IxvaBexPreferences.Instance.Graphics.InstanceFilter; }
			set {
				SetInstanceFilter(value);
			}
		}
		
		/// <summary>
		/// The getter returns the local field. Assignments go through SetSelectionFilter rather
		/// than writing the field directly.
		/// </summary>
		public NWN2InstanceFilter SelectionFilter
		{
			get { return m_eSelectionFilter; }
			set {
				SetSelectionFilter(value);
			}
		}

		


		/// <summary>
		/// Backs the MagicNumber override above.
		/// </summary>
		const int ms_iMagicNumber = 0x4E574E32;   // 'NWN2'

		/// <summary>
		/// Holds HeldMove entries. It has no initializer here, so it is null until some other code
		/// assigns it.
		/// </summary>
		List<HeldMove>	m_cMoveBatch;

		

		/// <summary>
		/// Subscribes this instance to many static events. Because the events are static, their
		/// delegates keep a reference to this manager, so it stays reachable for as long as the
		/// subscriptions remain.
		/// </summary>
		public NWN2NetDisplayManager()
		{
			IxvaBexMainForm.ModuleChanged						+= new ModuleChangedEventHandler( HandleModuleChanged );
			// Appearance changes from fourteen template types all go to the one
			// HandleAppearanceChange handler, so that handler must cope with any of these template
			// kinds.
			NWN2CreatureTemplate.AppearanceChanged					+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2DoorTemplate.AppearanceChanged						+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2EncounterTemplate.AppearanceChanged					+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2EnvironmentTemplate.AppearanceChanged				+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2ItemTemplate.AppearanceChanged						+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2PlaceableTemplate.AppearanceChanged					+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2SoundTemplate.AppearanceChanged						+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2StaticCameraTemplate.AppearanceChanged				+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2StoreTemplate.AppearanceChanged						+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2TreeTemplate.AppearanceChanged						+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2TriggerTemplate.AppearanceChanged					+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2WaypointTemplate.AppearanceChanged					+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2LightTemplate.AppearanceChanged						+= new AppearanceChangedHandler( HandleAppearanceChange );
			NWN2PlacedEffectTemplate.AppearanceChanged				+= new AppearanceChangedHandler( HandleAppearanceChange );


			// Only door and placeable templates report animation changes here.
			NWN2DoorTemplate.AnimationChanged						+= new AnimationChangedHandler( HandleAnimationChange );
			NWN2PlaceableTemplate.AnimationChanged					+= new AnimationChangedHandler( HandleAnimationChange );

			// Position changes from instances, the encounter spawn point, lights and placed
			// effects all go to a single HandlePositionChanged handler.
			NWN2CreatureInstance.StaticPositionChanged				+= new PositionChangedHandler( HandlePositionChanged );
			NWN2DoorInstance.StaticPositionChanged					+= new PositionChangedHandler( HandlePositionChanged );
			NWN2EncounterInstance.StaticPositionChanged				+= new PositionChangedHandler( HandlePositionChanged );
			NWN2EnvironmentInstance.StaticPositionChanged			+= new PositionChangedHandler( HandlePositionChanged );
			NWN2ItemInstance.StaticPositionChanged					+= new PositionChangedHandler( HandlePositionChanged );
			NWN2PlaceableInstance.StaticPositionChanged				+= new PositionChangedHandler( HandlePositionChanged );
			NWN2SoundInstance.StaticPositionChanged					+= new PositionChangedHandler( HandlePositionChanged );
			NWN2StaticCameraInstance.StaticPositionChanged			+= new PositionChangedHandler( HandlePositionChanged );
			NWN2StoreInstance.StaticPositionChanged					+= new PositionChangedHandler( HandlePositionChanged );
			NWN2TreeInstance.StaticPositionChanged					+= new PositionChangedHandler( HandlePositionChanged );
			NWN2TriggerInstance.StaticPositionChanged				+= new PositionChangedHandler( HandlePositionChanged );
			NWN2WaypointInstance.StaticPositionChanged				+= new PositionChangedHandler( HandlePositionChanged );
			NWN2EncounterSpawnPoint.StaticPositionChanged			+= new PositionChangedHandler( HandlePositionChanged );
			NWN2LightInstance.StaticPositionChanged					+= new PositionChangedHandler( HandlePositionChanged );
			NWN2PlacedEffectInstance.StaticPositionChanged			+= new PositionChangedHandler( HandlePositionChanged );


			// Orientation changes from these types share one HandleOrientationChanged handler.
			// Tree instances are not in this list.
			NWN2CreatureInstance.StaticOrientationChanged			+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2DoorInstance.StaticOrientationChanged				+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2EncounterInstance.StaticOrientationChanged			+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2EnvironmentInstance.StaticOrientationChanged		+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2ItemInstance.StaticOrientationChanged				+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2PlaceableInstance.StaticOrientationChanged			+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2SoundInstance.StaticOrientationChanged				+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2StaticCameraInstance.StaticOrientationChanged		+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2StoreInstance.StaticOrientationChanged				+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2TriggerInstance.StaticOrientationChanged			+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2WaypointInstance.StaticOrientationChanged			+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2EncounterSpawnPoint.StaticOrientationChanged		+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2LightInstance.StaticOrientationChanged				+= new OrientationChangedHandler( HandleOrientationChanged );
			NWN2PlacedEffectInstance.StaticOrientationChanged		+= new OrientationChangedHandler( HandleOrientationChanged );

			// Lock property changes are wired for the same set of types as position changes,
			// including trees and spawn points.
			NWN2CreatureInstance.StaticLockPropertiesChanged		+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2DoorInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2EncounterInstance.StaticLockPropertiesChanged		+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2EnvironmentInstance.StaticLockPropertiesChanged		+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2ItemInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2PlaceableInstance.StaticLockPropertiesChanged		+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2SoundInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2StaticCameraInstance.StaticLockPropertiesChanged	+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2StoreInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2TreeInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2TriggerInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2WaypointInstance.StaticLockPropertiesChanged		+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2EncounterSpawnPoint.StaticLockPropertiesChanged		+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2LightInstance.StaticLockPropertiesChanged			+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );
			NWN2PlacedEffectInstance.StaticLockPropertiesChanged	+= new LockPropertiesChangedHandler( HandleLockPropertiesChanged );

			// Changes at area level and tile level use their own handlers. Tile position changes
			// go to HandleTilePositionChanged, not to the instance position handler.
			NWN2GameArea.AreaAppearanceChanged						+= new EventHandler( HandleAreaAppearanceChange );
			NWN2GameAreaTileData.AppearanceChanged					+= new NWN2GameAreaTileData.TileAppearanceChangedHandler( HandleTileAppearanceChange );
			NWN2GameAreaTileData.StaticPositionChanged				+= new PositionChangedHandler( HandleTilePositionChanged );

			// Reacts when any graphics preference changes, including changes that bypass the
			// ShowHookPoints and ShowLightSpheres setters.
			IxvaBexGraphicsPreferences.GraphicsPreferencesChanged += new EventHandler( HandleGraphicsPreferencesChanged );

			// HandlePositionSynchronization is shared by four acknowledgement or undo events, so
			// one handler resynchronizes positions after object moves, selection moves, terrain
			// edits and terrain undo.
			MoveObjectsAckMessageReceived	+= HandlePositionSynchronization;
			// Multicast delegates run in the order they were subscribed. For a selection move
			// acknowledgement, HandleSelectionMoving therefore runs before
			// HandlePositionSynchronization, and swapping these two lines would reverse that
			// order.
			MoveSelectionAckMessageReceived += HandleSelectionMoving;
			MoveSelectionAckMessageReceived += HandlePositionSynchronization;
			TerrainModifyAckMessageReceived += HandlePositionSynchronization;
			TerrainUndoMessageReceived += HandlePositionSynchronization;
		}

		/// <summary>
		/// Casts the base class singleton with 'as'. It returns null when no manager exists or when
		/// the registered manager is a different subclass, so callers should check the result
		/// before using it.
		/// </summary>
		static public NWN2NetDisplayManager Instance { get { return NetDisplayManager.Instance as NWN2NetDisplayManager; } }
	}
}
