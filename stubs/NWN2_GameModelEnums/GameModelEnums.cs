// Stand-in for the game's NWN2_GameModelEnums assembly: the model enums that the toolset, DaltaVex and the plug-ins name.
namespace NWN2_GameModelEnums
{
	/// <summary>
	/// A body piece (model slot) of a game model. NetDisplayModel holds one slot for each of the
	/// values 0 to 38, so Count is 39; Cloth is filled at 5 and the tail at 6.
	/// </summary>
	public enum NWN2_BodyPieceSlot
	{
		Model_0 = 0,
		Model_1 = 1,
		NW_APPEAR_SLOT_HEAD_MODEL = 0,
		NW_APPEAR_SLOT_HEAD_BASE_SKIN = 1,
		NW_APPEAR_SLOT_HAIR_FRONT = 2,
		NW_APPEAR_SLOT_HAIR_BACK = 3,
		NW_APPEAR_SLOT_BODY_PART_CHEST = 4,
		NW_APPEAR_SLOT_BODY_PART_ROBE = 5,
		Tail = 6,
		TailB = 7,
		TailC = 8,
		NW_APPEAR_SLOT_BODY_PART_PANTS = 9,
		kBodyPieceSlot_Helm = 10,
		Count = 39,
		SIZE = 39,
		NW_NUM_APPEARANCE_SLOTS = 39
	}

	/// <summary>
	/// An animatable (skeleton) slot of a game model: NetDisplayModel holds 4 of them.
	/// </summary>
	public enum NWN2_AnimatableSlot
	{
		NONE = -1,
		NW_AS_INVALID = -1,
		Root = 0,
		ANIMATABLE_SLOT_ROOT = 0,
		Body = 1,
		SE_Body = 1,
		Cloth = 2,
		Tail = 3,
		Count = 4
	}

	/// <summary>
	/// A skeleton slot of a display model.
	/// </summary>
	public enum NWN2SkeletonSlot
	{
		SKELETON_SLOT_PRIMARY = 0,
		NW_SKELETON_SLOT_SIZE = 4
	}

	/// <summary>
	/// The number of skeleton slots of a display model.
	/// </summary>
	public enum NWN2_SkeletalSlot
	{
		NW_NUM_SKELETON_SLOTS = 4
	}

	/// <summary>
	/// The skeleton variant sent for a creature's wing and tail skeletons (a skeletal part);
	/// the renderer stand-in keeps it and reads nothing from it.
	/// </summary>
	public enum NWN2_AppearanceFileFormat
	{
		SkeletalPart
	}

	/// <summary>
	/// The kind of packet a model slot is loaded from.
	/// </summary>
	public enum ModelPacketType
	{
		NW_MODELPACKETTYPE_MDB,
		Rigid,
		Skin,
		Animation,
		Character,
		Placeable,
		BodyPart,
		GR2,
		LOD0,
		BUMPTEX
	}

	/// <summary>
	/// How a placeable's model is built (a column of placeables.2da).
	/// </summary>
	public enum NWN2_PlaceableModelType
	{
		NW_PLC_RIGID,
		NW_PLC_SKIN,
		NW_PLC_RIGID_SKELE
	}

	/// <summary>
	/// The kind of an event of a special effect (SEF). The value is stored in the effect file and
	/// read back by SEFGroup, so each event class's own name for its kind has its loader's value.
	/// </summary>
	public enum NWN2_SpecialEffectType
	{
		None = 0,
		ParticleSystem = 1,
		LineParticleSystem = 2,
		ParticleMesh = 3,
		Lightning = 4,
		Beam = 5,
		BillBoard = 6,
		Mesh = 7,
		Sound = 8,
		Trail = 9,
		ProjectedTexture = 10,
		Light = 11,
		GameModelEffect = 12,
		Particle = ParticleSystem,
		lineParticles = LineParticleSystem,
		lightning = Lightning,
		e_beam = Beam,
		SET_BILLBOARD = BillBoard,
		models = Mesh,
		NWN2_SpecialEffectType_SOUND = Sound,
		NWN2_SpecialEffectType_PROJECTED_TEXTURE = ProjectedTexture,
		SET_GAMEMODEL_EFFECT = GameModelEffect
	}

	/// <summary>
	/// A game model effect: the message kinds (GM_EFFECT_*) and the special effect kinds (SGME_*).
	/// </summary>
	public enum NWN2_GameModelEffectType
	{
		GM_EFFECT_INVALID = 0,
		GM_EFFECT_DISSOLVE,
		GM_EFFECT_ENERGY,
		GM_EFFECT_WATER,
		GM_EFFECT_COLOR_MULTIPLY,
		GM_EFFECT_COLOR_ADD,
		SGME_GLOW,
		SGME_NORMAL_TEXTURE_OVERRIDE,
		SGME_SPECULAR_TEXTURE_OVERRIDE,
		SGME_CUBE_MAP_OVERRIDE,
		SGME_ILLUMINATION_COLOR_TEXTURE_OVERRIDE,
		SGME_SKIN_TINT,
		SGME_TRANSPARENCY_LEVEL
	}
}
