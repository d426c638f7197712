// Stand-in for the game's ManagedElectron renderer assembly: the renderer enums that the code names, with only the members it names.
namespace ManagedElectron
{
	/// <summary>
	/// An attachment point of a display model. NetDisplayModel holds one attachment list for each
	/// of the values 0 to 27; 0 is the model itself (no attachment point).
	/// </summary>
	public enum NWN2_Attach
	{
		None = 0,
		NONE = 0,
		ATTACH_NONE = 0,
		Invalid = 0,
		Root = 0,
		Attach_Root = 0,
		Attach_Weapon_R = 1,
		Attach_Weapon_L = 2,
		Attach_Quiver = 3,
		NW_ModelTag = 4,
		Full = 5
	}

	/// <summary>
	/// A blend factor, numbered as Direct3D numbers its blend factors.
	/// </summary>
	public enum NWN2_BLEND_MODE
	{
		NWN2_BLEND_MODE_ZERO = 1,
		NWN2_BLEND_MODE_ONE = 2,
		NWN2_BLEND_MODE_SRCCOLOR = 3,
		NWN2_BLEND_SRCALPHA = 5,
		SRC_ALPHA = 5,
		NWN2_BLEND_INVSRCALPHA = 6,
		INV_SRC_ALPHA = 6,
		NWN2_BLEND_MODE_DSTCOLOR = 9
	}

	public enum NWN2_TEXTURE_TYPE
	{
		DDS,
		CUBE
	}

	public enum NWN2_ORIENTATION_TYPE
	{
		ORIENTATION_TYPE_CAMERA,
		ORIENT_SCREENAXIS
	}

	public enum NWN2_CONTROL_TYPE
	{
		CONTROL_TYPE_DIRECTIONAL,
		FIXED_POINT
	}

	public enum NWN2_FLOW_TYPE
	{
		FLOW_TYPE_NONE
	}

	public enum NWN2_EXPLICIT_ORIENTATION_MODE
	{
	}

	public enum NWN2_ProjectionType
	{
	}

	public enum NWN2_LightFlickerType
	{
	}

	public enum NWN2_ProceduralPosition
	{
	}

	public enum NWN2_AnimationStance
	{
		NWN2_AnimationStance_Idle,
		NWN2_AnimationStance_Unarmed,
		NWN2_AnimationStance_Weapon_1,
		NWN2_AnimationStance_Weapon_2,
		NWN2_AnimationStance_Shield,
		NWN2_AnimationStance_Bow,
		NWN2_AnimationStance_XBow,
		NWN2_AnimationStance_Launcher,
		NWN2_AnimationStance_Spear,
		DualWield,
		kStanceRun
	}

	/// <summary>
	/// An animation; 0, the value of a conversation line with no animation set, is Anim_01_Hello.
	/// </summary>
	public enum NWN2_AnimType
	{
		Anim_01_Hello = 0
	}

	public enum NWN2_ConversationAnimType
	{
		ConversationFidget
	}

	public enum NWN2_AnimationEventType
	{
		LASER_ON,
		SWOOSH,
		DODGE,
		BLUNT_CONSTANT,
		BLUNT_START,
		BLUNT_END,
		BLUNT_OPTIONAL_END,
		CONJURE,
		HIT,
		BLOOD_SPURT
	}

	[System.Flags]
	public enum NWN2_AnimPlaybackFlags
	{
		NWN2ANIMFLAG_NONE = 0,
		Play = 0x1,
		Pause = 0x2,
		Resume = 0x4,
		Lock = 0x8,
		DeleteOnCompletion = 0x10,
		Loop = 0x20,
		Forward = 0x40,
		NotifyEvents = 0x80,
		UsePauser = 0x100,
		kAnimPlaybackFlags_Default = Play | Forward
	}
}

namespace ManagedElectron
{
	/// <summary>
	/// The renderer's option selectors, reached as GraphicsOptions.NWN2_GraphicsOptionsSelector and
	/// GraphicsOptions.NWN2_SceneOptionsSelector.
	/// </summary>
	public static class GraphicsOptions
	{
		public enum NWN2_GraphicsOptionsSelector
		{
			NWN2_DN_TIME_SCALE,
			NWN2_GFX_OT_DAY_NIGHT_VARIATION,
			NWN2_GFX_OT_DAY_NIGHT_CYCLE_SPEED,
			NWN2_GFX_OT_SHADOWS_ENABLE,
			NWN2_GFX_OT_WATER_ENABLE,
			NWN2_GFX_OT_DISPLAY_OBBS,
			NWN2_GFX_OT_DISPLAY_AABBS,
			NWN2_GFX_OT_DISPLAY_C2S,
			NWN2_GFX_OT_DISPLAY_C3S,
			NWN2_GFX_OT_DISPLAY_FRUSTA,
			NWN2_GFX_OT_DISPLAY_SKELETONS,
			NWN2_GFX_OT_DISPLAY_SURFACEMESH,
			NWN2_GFX_OT_DISPLAY_RENDERED_SURFACEMESH,
			NWN2_GFX_OT_DISPLAY_GRID,
			NWN2_GFX_OT_DISPLAY_OCCLUSION_GRID,
			NWN2_GFX_OT_WIREFRAME,
			NWN2_GFX_OT_RENDER_SIZE_X,
			NWN2_GFX_OT_RENDER_SIZE_Y,
			NWN2_GFX_OT_NEAR_PLANE,
			NWN2_GFX_OT_FAR_PLANE,
			NWN2_GFX_OT_AREA_FAR_PLANE,
			NWN2_GFX_OT_NORMAL_MAPPED_TERRAIN,
			NWN2_GFX_OT_SHOW_STATS,
			NWN2_GFX_OT_ENABLE_BLOOM,
			NWN2_GFX_OT_ENABLE_FOG,
			NWN2_GFX_OT_ENABLE_SKY,
			NWN2_GFX_OT_ENABLE_AMB_SOUND,
			NWN2_GFX_OT_ENABLE_SOUND_PLC_SND,
			NWN2_GFX_OT_ENABLE_MUSIC,
			NWN2_GFX_OT_ENABLE_TREELEAVES,
			NWN2_GFX_OT_DISPLAY_WAYPOINT_LINES,
			NWN2_GFX_OT_NET_OBJECTS_SPHERE,
			NWN2_GFX_OT_NET_OBJECTS_CONNECTOR,
			NWN2_GFX_OT_NET_OBJECTS_ORIENTATION_MODEL
		}

		/// <summary>
		/// A scene option. The names the senders use are the same options as the names the
		/// message writer (DaltaVex NetDisplayMessage.SceneOptions) knows, each pair taking one
		/// value of one type: a flag, a colour, a flag, a colour, a flag, a float.
		/// </summary>
		public enum NWN2_SceneOptionsSelector
		{
			BACKGROUND_COLOR,
			BACKGROUND_COLOR_VALUE,
			SELECTED_OBJECT_COLOR_VALUE,
			SELECTED_OBJECT_COLOR,
			MARQUEE_IS_ADDITIVE,
			WATER_OPACITY,
			NWN2_ShowGroundPlane = BACKGROUND_COLOR,
			NWN2_GroundPlaneColor = BACKGROUND_COLOR_VALUE,
			NWN2_ShowSky = SELECTED_OBJECT_COLOR,
			NWN2_SkyboxColor = SELECTED_OBJECT_COLOR_VALUE,
			NWN2_SO_TERRAIN_SHADOWED_DIRLIGHT = MARQUEE_IS_ADDITIVE,
			R_NSO_REAL_TIME_HOUR = WATER_OPACITY
		}
	}
}
