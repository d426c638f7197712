/*
 * Exposes rules constants and a few shared tables to managed code as static properties of the
 * partial NWN2RulesLib class, each forwarding to a matching accessor on NWN2RulesLibPINVOKE. No
 * value is cached here: every read calls the accessor again, so a property read inside a tight
 * loop costs one call per iteration, and copying it into a local first avoids that. Almost all
 * properties are read-only scalars, but the six attribute and gender tables also have setters that
 * hand a raw pointer back across the call. Pointer-valued getters turn IntPtr.Zero into null and
 * otherwise wrap the address in a new SWIGTYPE_p_p_char object on every read.
 */
namespace IxvaBex.NWN2.Rules {
using System;

public partial class NWN2RulesLib {
  /// <summary>
  /// Object IDs are typed uint here, so a signed int ID must be cast before it is compared with
  /// this sentinel; otherwise C# promotes both operands to long and the comparison can fail for
  /// values above int.MaxValue.
  /// </summary>
  public static uint INVALID_OBJECT_ID
	{
		get
		{
		return NWN2RulesLibPINVOKE.INVALID_OBJECT_ID_get();}
	}

  /// <summary>
  /// Player IDs have their own sentinel with its own accessor; nothing in this class ties it to
  /// INVALID_OBJECT_ID, so each kind of ID should be checked against its own property.
  /// </summary>
  public static uint INVALID_PLAYER_ID
	{
		get
		{
		return NWN2RulesLibPINVOKE.INVALID_PLAYER_ID_get();}
	}

  /// <summary>
  /// This bit count is an int, while every SPELL_METAMAGIC_ value below is a uint, so using it as a
  /// shift amount or loop bound against those values mixes signed and unsigned types and may need a
  /// cast.
  /// </summary>
  public static int METAMAGIC_NUM_BITS
	{
		get
		{
		return NWN2RulesLibPINVOKE.METAMAGIC_NUM_BITS_get();}
	}

  /// <summary>
  /// Every SPELL_METAMAGIC_ property from here through SPELL_METAMAGIC_INVALID is a uint fetched by
  /// its own accessor call. This class does not combine them or define how they relate, so any bit
  /// layout is decided by the values the accessors return.
  /// </summary>
  public static uint SPELL_METAMAGIC_NONE
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_NONE_get();}
	}

  public static uint SPELL_METAMAGIC_ANY
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_ANY_get();}
	}

  /// <summary>
  /// Empower, extend, maximize, quicken, silent, still, persistent and permanent each come from a
  /// separate accessor, and all share the uint type, so they can be held in the same uint variable
  /// or field as the other metamagic values.
  /// </summary>
  public static uint SPELL_METAMAGIC_EMPOWER
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_EMPOWER_get();}
	}

  public static uint SPELL_METAMAGIC_EXTEND
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_EXTEND_get();}
	}

  public static uint SPELL_METAMAGIC_MAXIMIZE
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_MAXIMIZE_get();}
	}

  public static uint SPELL_METAMAGIC_QUICKEN
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_QUICKEN_get();}
	}

  public static uint SPELL_METAMAGIC_SILENT
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_SILENT_get();}
	}

  public static uint SPELL_METAMAGIC_STILL
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_STILL_get();}
	}

  public static uint SPELL_METAMAGIC_PERSISTENT
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_PERSISTENT_get();}
	}

  public static uint SPELL_METAMAGIC_PERMANENT
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_PERMANENT_get();}
	}

  /// <summary>
  /// The SPELL_METAMAGIC_INVOC_ values use the same uint type and accessor pattern as the standard
  /// metamagic values above, so code can store or compare them alongside those without conversion.
  /// </summary>
  public static uint SPELL_METAMAGIC_INVOC_DRAINING_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_DRAINING_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_SPEAR
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_ELDRITCH_SPEAR_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_FRIGHTFUL_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_FRIGHTFUL_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_HIDEOUS_BLOW
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_HIDEOUS_BLOW_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_BESHADOWED_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_BESHADOWED_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_BRIMSTONE_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_BRIMSTONE_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_CHAIN
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_ELDRITCH_CHAIN_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_HELLRIME_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_HELLRIME_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_BEWITCHING_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_BEWITCHING_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_CONE
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_ELDRITCH_CONE_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_NOXIOUS_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_NOXIOUS_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_VITRIOLIC_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_VITRIOLIC_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_DOOM
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_ELDRITCH_DOOM_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_UTTERDARK_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_UTTERDARK_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_HINDERING_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_HINDERING_BLAST_get();}
	}

  public static uint SPELL_METAMAGIC_INVOC_BINDING_BLAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVOC_BINDING_BLAST_get();}
	}

  /// <summary>
  /// The FEATS value and the three ELDRITCH properties after it are read like any single value;
  /// nothing here builds them from the individual properties above.
  /// </summary>
  public static uint SPELL_METAMAGIC_FEATS
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_FEATS_get();}
	}

  public static uint SPELL_METAMAGIC_ELDRITCH_ESSENCES
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_ELDRITCH_ESSENCES_get();}
	}

  public static uint SPELL_METAMAGIC_ELDRITCH_SHAPES
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_ELDRITCH_SHAPES_get();}
	}

  public static uint SPELL_METAMAGIC_ELDRITCH_MODIFIERS
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_ELDRITCH_MODIFIERS_get();}
	}

  /// <summary>
  /// The valid-flags value and the invalid marker are fetched independently, so validating a value
  /// against both of them costs two separate accessor calls unless the results are kept in locals.
  /// </summary>
  public static uint SPELL_METAMAGIC_VALID_FLAGS
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_VALID_FLAGS_get();}
	}

  public static uint SPELL_METAMAGIC_INVALID
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_INVALID_get();}
	}

  /// <summary>
  /// The metamagic count is an int rather than a uint like the flags above, so a loop from zero to
  /// this count uses signed arithmetic.
  /// </summary>
  public static int SPELL_METAMAGIC_NUM
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_METAMAGIC_NUM_get();}
	}

  /// <summary>
  /// Returned as a signed int; callers comparing it against cast counts should compare against
  /// exactly this value rather than assume a sign.
  /// </summary>
  public static int SPELL_INFINITE_CAST_MAGIC_NUMBER
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_INFINITE_CAST_MAGIC_NUMBER_get();}
	}

  /// <summary>
  /// Returns null when the accessor yields IntPtr.Zero; otherwise a new SWIGTYPE_p_p_char wraps the
  /// address. Because each read allocates a fresh wrapper, two reads give distinct objects, and
  /// reference equality between them is false even when they point to the same place.
  /// </summary>
  public static SWIGTYPE_p_p_char m_AttributeValue
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.m_AttributeValue_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
		// The setter passes whatever SWIGTYPE_p_p_char.getCPtr returns for the given wrapper to
		// the accessor, so every later read of this property sees that pointer.
		set
		{
		NWN2RulesLibPINVOKE.m_AttributeValue_set(SWIGTYPE_p_p_char.getCPtr(value));}
	}

  /// <summary>
  /// Same null-or-new-wrapper read and getCPtr write as m_AttributeValue, backed by its own pair of
  /// accessors, so changing one table leaves the other untouched.
  /// </summary>
  public static SWIGTYPE_p_p_char m_PrePolyAttributeValue
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.m_PrePolyAttributeValue_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
		set
		{
		NWN2RulesLibPINVOKE.m_PrePolyAttributeValue_set(SWIGTYPE_p_p_char.getCPtr(value));}
	}

  /// <summary>
  /// Follows the same read and write pattern as the two tables above, with a separate accessor
  /// pair.
  /// </summary>
  public static SWIGTYPE_p_p_char m_AttributeAdjustValue
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.m_AttributeAdjustValue_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
		set
		{
		NWN2RulesLibPINVOKE.m_AttributeAdjustValue_set(SWIGTYPE_p_p_char.getCPtr(value));}
	}

  /// <summary>
  /// The minimum and maximum attribute tables are separate properties; nothing here checks that a
  /// value lies between them, so any such range check belongs to the caller or the accessor side.
  /// </summary>
  public static SWIGTYPE_p_p_char m_MinAttributeValue
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.m_MinAttributeValue_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
		set
		{
		NWN2RulesLibPINVOKE.m_MinAttributeValue_set(SWIGTYPE_p_p_char.getCPtr(value));}
	}

  public static SWIGTYPE_p_p_char m_MaxAttributeValue
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.m_MaxAttributeValue_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
		set
		{
		NWN2RulesLibPINVOKE.m_MaxAttributeValue_set(SWIGTYPE_p_p_char.getCPtr(value));}
	}

  /// <summary>
  /// Same pointer wrapping as the attribute tables: null on IntPtr.Zero, a fresh wrapper otherwise,
  /// and the setter stores the wrapped pointer through its own accessor.
  /// </summary>
  public static SWIGTYPE_p_p_char m_GenderValue
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.m_GenderValue_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
		set
		{
		NWN2RulesLibPINVOKE.m_GenderValue_set(SWIGTYPE_p_p_char.getCPtr(value));}
	}

  /// <summary>
  /// INVALID_FEAT_ID and FEAT_INVALID come from two different accessors; this class does not show
  /// that they return the same number, so code should compare against the one its matching API
  /// uses. Feat IDs are ushort here, limited to 0 through 65535.
  /// </summary>
  public static ushort INVALID_FEAT_ID
	{
		get
		{
		return NWN2RulesLibPINVOKE.INVALID_FEAT_ID_get();}
	}

  public static ushort FEAT_INVALID
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_INVALID_get();}
	}

  /// <summary>
  /// As with feats, INVALID_SPELL_ID and SPELL_INVALID are separate accessors over ushort spell
  /// IDs, and this class does not relate their values.
  /// </summary>
  public static ushort INVALID_SPELL_ID
	{
		get
		{
		return NWN2RulesLibPINVOKE.INVALID_SPELL_ID_get();}
	}

  public static ushort SPELL_INVALID
	{
		get
		{
		return NWN2RulesLibPINVOKE.SPELL_INVALID_get();}
	}

  /// <summary>
  /// The DAMAGE_TYPE_ properties are ints read one accessor each; the DAMAGE_FLAG_ properties
  /// further down are a separate set, and nothing in this class converts a type into a flag or the
  /// reverse.
  /// </summary>
  public static int DAMAGE_TYPE_ALL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_ALL_get();}
	}

  public static int DAMAGE_TYPE_BLUDGEONING
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_BLUDGEONING_get();}
	}

  public static int DAMAGE_TYPE_PIERCING
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_PIERCING_get();}
	}

  public static int DAMAGE_TYPE_SLASHING
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_SLASHING_get();}
	}

  public static int DAMAGE_TYPE_MAGICAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_MAGICAL_get();}
	}

  public static int DAMAGE_TYPE_ACID
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_ACID_get();}
	}

  public static int DAMAGE_TYPE_COLD
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_COLD_get();}
	}

  public static int DAMAGE_TYPE_DIVINE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_DIVINE_get();}
	}

  public static int DAMAGE_TYPE_ELECTRICAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_ELECTRICAL_get();}
	}

  public static int DAMAGE_TYPE_FIRE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_FIRE_get();}
	}

  public static int DAMAGE_TYPE_NEGATIVE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_NEGATIVE_get();}
	}

  public static int DAMAGE_TYPE_POSITIVE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_POSITIVE_get();}
	}

  public static int DAMAGE_TYPE_SONIC
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_SONIC_get();}
	}

  public static int DAMAGE_TYPE_BASE_DAMAGE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_BASE_DAMAGE_get();}
	}

  /// <summary>
  /// Read like the damage types above; if it is used as an array size or loop bound over them, that
  /// use depends entirely on the number the accessor returns.
  /// </summary>
  public static int DAMAGE_TYPE_MAX
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_TYPE_MAX_get();}
	}

  /// <summary>
  /// The DAMAGE_FLAG_ properties are also ints and are fetched independently of the matching
  /// DAMAGE_TYPE_ entries, so a caller holding a type must pick the flag by name.
  /// </summary>
  public static int DAMAGE_FLAG_BLUDGEONING
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_BLUDGEONING_get();}
	}

  public static int DAMAGE_FLAG_PIERCING
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_PIERCING_get();}
	}

  public static int DAMAGE_FLAG_SLASHING
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_SLASHING_get();}
	}

  public static int DAMAGE_FLAG_MAGICAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_MAGICAL_get();}
	}

  public static int DAMAGE_FLAG_ACID
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_ACID_get();}
	}

  public static int DAMAGE_FLAG_COLD
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_COLD_get();}
	}

  public static int DAMAGE_FLAG_DIVINE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_DIVINE_get();}
	}

  public static int DAMAGE_FLAG_ELECTRICAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_ELECTRICAL_get();}
	}

  public static int DAMAGE_FLAG_FIRE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_FIRE_get();}
	}

  public static int DAMAGE_FLAG_NEGATIVE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_NEGATIVE_get();}
	}

  public static int DAMAGE_FLAG_POSITIVE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_POSITIVE_get();}
	}

  public static int DAMAGE_FLAG_SONIC
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_SONIC_get();}
	}

  public static int DAMAGE_FLAG_BASE_DAMAGE
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_BASE_DAMAGE_get();}
	}

  /// <summary>
  /// The physical and all-damage flags are read as single values like the rest; this class does not
  /// compute them from the individual flags above.
  /// </summary>
  public static int DAMAGE_FLAG_PHYSICAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_PHYSICAL_get();}
	}

  public static int DAMAGE_FLAG_ALL
	{
		get
		{
		return NWN2RulesLibPINVOKE.DAMAGE_FLAG_ALL_get();}
	}

  /// <summary>
  /// Spell ranges are bytes, limited to 0 through 255, so arithmetic on them in C# promotes to int
  /// and needs a cast back to byte when stored.
  /// </summary>
  public static byte CRULES_SPELL_RANGE_PERSONAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_PERSONAL_get();}
	}

  public static byte CRULES_SPELL_RANGE_TOUCH
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_TOUCH_get();}
	}

  public static byte CRULES_SPELL_RANGE_SHORT
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_SHORT_get();}
	}

  public static byte CRULES_SPELL_RANGE_MEDIUM
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_MEDIUM_get();}
	}

  public static byte CRULES_SPELL_RANGE_LONG
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_LONG_get();}
	}

  public static byte CRULES_SPELL_RANGE_INFINITE
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_INFINITE_get();}
	}

  /// <summary>
  /// The count, invalid, first and last range values are all separate accessors; a loop over ranges
  /// should take its bounds from FIRST and LAST rather than assume the personal entry starts the
  /// sequence.
  /// </summary>
  public static byte CRULES_SPELL_RANGE_MAX_RANGES
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_MAX_RANGES_get();}
	}

  public static byte CRULES_SPELL_RANGE_INVALID
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_INVALID_get();}
	}

  public static byte CRULES_SPELL_RANGE_FIRST
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_FIRST_get();}
	}

  public static byte CRULES_SPELL_RANGE_LAST
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SPELL_RANGE_LAST_get();}
	}

  /// <summary>
  /// Each spell level has its own string-reference property and there is no indexed accessor, so
  /// mapping a level number to its string needs a caller-side switch, for example level 3 selecting
  /// STRREF_SPELLLEVEL_3.
  /// </summary>
  public static uint STRREF_SPELLLEVEL_0
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_0_get();}
	}

  public static uint STRREF_SPELLLEVEL_1
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_1_get();}
	}

  public static uint STRREF_SPELLLEVEL_2
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_2_get();}
	}

  public static uint STRREF_SPELLLEVEL_3
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_3_get();}
	}

  public static uint STRREF_SPELLLEVEL_4
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_4_get();}
	}

  public static uint STRREF_SPELLLEVEL_5
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_5_get();}
	}

  public static uint STRREF_SPELLLEVEL_6
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_6_get();}
	}

  public static uint STRREF_SPELLLEVEL_7
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_7_get();}
	}

  public static uint STRREF_SPELLLEVEL_8
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_8_get();}
	}

  public static uint STRREF_SPELLLEVEL_9
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SPELLLEVEL_9_get();}
	}

  /// <summary>
  /// The metamagic and eldritch tag string references are individual uint properties; no lookup
  /// from a metamagic value to its tag is provided here.
  /// </summary>
  public static uint STRREF_NORMAL_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_NORMAL_TAG_get();}
	}

  public static uint STRREF_EMPOWER_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_EMPOWER_TAG_get();}
	}

  public static uint STRREF_EXTEND_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_EXTEND_TAG_get();}
	}

  public static uint STRREF_MAXIMIZE_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_MAXIMIZE_TAG_get();}
	}

  public static uint STRREF_QUICKEN_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_QUICKEN_TAG_get();}
	}

  public static uint STRREF_SILENT_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_SILENT_TAG_get();}
	}

  public static uint STRREF_STILL_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_STILL_TAG_get();}
	}

  public static uint STRREF_PERSISTENT_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_PERSISTENT_TAG_get();}
	}

  public static uint STRREF_PERMANENT_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_PERMANENT_TAG_get();}
	}

  public static uint STRREF_ELDRITCH_ESSENCE_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_ELDRITCH_ESSENCE_TAG_get();}
	}

  public static uint STRREF_ELDRITCH_SHAPE_TAG
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_ELDRITCH_SHAPE_TAG_get();}
	}

  /// <summary>
  /// Feat filter values are ints fetched one at a time; any combination of several filters is left
  /// to the caller and the code that receives it.
  /// </summary>
  public static int FEATFILTER_EXCLUDE_NONE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEATFILTER_EXCLUDE_NONE_get();}
	}

  public static int FEATFILTER_EXCLUDE_PASSIVE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEATFILTER_EXCLUDE_PASSIVE_get();}
	}

  public static int FEATFILTER_EXCLUDE_HOSTILE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEATFILTER_EXCLUDE_HOSTILE_get();}
	}

  public static int FEATFILTER_EXCLUDE_NONHOSTILE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEATFILTER_EXCLUDE_NONHOSTILE_get();}
	}

  public static int FEATFILTER_EXCLUDE_TOGGLEMODE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEATFILTER_EXCLUDE_TOGGLEMODE_get();}
	}

  /// <summary>
  /// Feat category string references are uint, matching the other STRREF_ properties, and each one
  /// is its own accessor call.
  /// </summary>
  public static uint FEAT_CATEGORY_STRREF_MISC
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_MISC_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_GENERAL
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_GENERAL_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_PROFICIENCY
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_PROFICIENCY_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_SPELLCASTING
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_SPELLCASTING_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_METAMAGIC
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_METAMAGIC_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_ITEMCREATION
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_ITEMCREATION_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_DIVINE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_DIVINE_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_SKILLNSAVE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_SKILLNSAVE_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_HISTORY
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_HISTORY_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_BACKGROUND
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_BACKGROUND_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_RACIALABILITY
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_RACIALABILITY_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_CLASSABILITY
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_CLASSABILITY_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_EPIC
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_EPIC_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_HERITAGE
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_HERITAGE_get();}
	}

  public static uint FEAT_CATEGORY_STRREF_TEAMWORK
	{
		get
		{
		return NWN2RulesLibPINVOKE.FEAT_CATEGORY_STRREF_TEAMWORK_get();}
	}

  /// <summary>
  /// Skill bounds are sbyte, so they fit in -128 through 127. In C#, adding two sbyte values yields
  /// an int, so for example 100 + 100 gives 200, which must be clamped to these bounds before being
  /// cast back to sbyte.
  /// </summary>
  public static sbyte SKILL_VALUE_MIN
	{
		get
		{
		return NWN2RulesLibPINVOKE.SKILL_VALUE_MIN_get();}
	}

  public static sbyte SKILL_VALUE_MAX
	{
		get
		{
		return NWN2RulesLibPINVOKE.SKILL_VALUE_MAX_get();}
	}

  /// <summary>
  /// String references for the tool and kit items are uint like the other STRREF_ properties and
  /// are read on each access.
  /// </summary>
  public static uint STRREF_THIEVES_TOOLS
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_THIEVES_TOOLS_get();}
	}

  public static uint STRREF_TRAP_KIT
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_TRAP_KIT_get();}
	}

  public static uint STRREF_HEALERS_KIT
	{
		get
		{
		return NWN2RulesLibPINVOKE.STRREF_HEALERS_KIT_get();}
	}

  /// <summary>
  /// Repository positions are ints. The invalid marker and the three per-container maximums come
  /// from separate accessors, so the item, player and store limits can differ.
  /// </summary>
  public static int INVALID_REPOSITORY_POSITION
	{
		get
		{
		return NWN2RulesLibPINVOKE.INVALID_REPOSITORY_POSITION_get();}
	}

  public static int MAX_ITEM_REPOSITORY_POSITION
	{
		get
		{
		return NWN2RulesLibPINVOKE.MAX_ITEM_REPOSITORY_POSITION_get();}
	}

  public static int MAX_PLAYER_REPOSITORY_POSITION
	{
		get
		{
		return NWN2RulesLibPINVOKE.MAX_PLAYER_REPOSITORY_POSITION_get();}
	}

  public static int MAX_STORE_REPOSITORY_POSITION
	{
		get
		{
		return NWN2RulesLibPINVOKE.MAX_STORE_REPOSITORY_POSITION_get();}
	}

  /// <summary>
  /// The two mesmerize break conditions are separate int values; this class does not combine them.
  /// </summary>
  public static int MESMERIZE_BREAK_ON_ATTACKED
	{
		get
		{
		return NWN2RulesLibPINVOKE.MESMERIZE_BREAK_ON_ATTACKED_get();}
	}

  public static int MESMERIZE_BREAK_ON_NEARBY_COMBAT
	{
		get
		{
		return NWN2RulesLibPINVOKE.MESMERIZE_BREAK_ON_NEARBY_COMBAT_get();}
	}

  /// <summary>
  /// Read-only, unlike the attribute tables: it has a getter that wraps the pointer or returns null
  /// on IntPtr.Zero, and no setter.
  /// </summary>
  public static SWIGTYPE_p_p_char s_pszATTACKRESULTLABELS
	{
		get
		{
		IntPtr cPtr = NWN2RulesLibPINVOKE.s_pszATTACKRESULTLABELS_get();
		return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_char(cPtr, false);}
	}

  /// <summary>
  /// The tracking and detection distances are floats read on each access; no unit conversion is
  /// done here.
  /// </summary>
  public static float CRULES_TRACKING_BASE_RADIUS
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_TRACKING_BASE_RADIUS_get();}
	}

  public static float CRULES_TRACKING_SURVIVAL_RANK_DIST
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_TRACKING_SURVIVAL_RANK_DIST_get();}
	}

  public static float CRULES_DETECT_UNDEAD_RADIUS
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_DETECT_UNDEAD_RADIUS_get();}
	}

  public static float CRULES_DETECT_SPIRITS_RADIUS
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_DETECT_SPIRITS_RADIUS_get();}
	}

  /// <summary>
  /// The two merchant discounts and the save bonus are ints, while the light penalties and the
  /// reputation discount below are sbyte, so mixing them in one expression promotes to int.
  /// </summary>
  public static int CRULES_EPITHET_MERCHANTS_FRIEND_DISCOUNT
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_EPITHET_MERCHANTS_FRIEND_DISCOUNT_get();}
	}

  public static int CRULES_NW9_MERCHANT_DISCOUNT
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_NW9_MERCHANT_DISCOUNT_get();}
	}

  public static int CRULES_BLESSED_OF_WAUKEEN_SAVE_BONUS
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_BLESSED_OF_WAUKEEN_SAVE_BONUS_get();}
	}

  public static sbyte CRULES_RACIAL_LIGHT_BLINDNESS_PENALTY
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_RACIAL_LIGHT_BLINDNESS_PENALTY_get();}
	}

  public static sbyte CRULES_RACIAL_LIGHT_SENSITIVITY_PENALTY
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_RACIAL_LIGHT_SENSITIVITY_PENALTY_get();}
	}

  public static sbyte CRULES_SHADOWTHIEFAMN_REPUTATION_DISCOUNT
	{
		get
		{
		return NWN2RulesLibPINVOKE.CRULES_SHADOWTHIEFAMN_REPUTATION_DISCOUNT_get();}
	}

  /// <summary>
  /// Projectile gravity and distances are floats, while the two travel times are uint; a formula
  /// mixing them converts the uint to float, and a negative result cannot be stored back into a
  /// travel-time value without a cast.
  /// </summary>
  public static float PROJECTILE_DEFAULT_GRAVITY_ACCEL
	{
		get
		{
		return NWN2RulesLibPINVOKE.PROJECTILE_DEFAULT_GRAVITY_ACCEL_get();}
	}

  public static uint PROJECTILE_PATH_HIGH_BALLISTIC_TRAVEL_TIME
	{
		get
		{
		return NWN2RulesLibPINVOKE.PROJECTILE_PATH_HIGH_BALLISTIC_TRAVEL_TIME_get();}
	}

  public static uint PROJECTILE_PATH_LOW_ORBIT_TRAVEL_TIME
	{
		get
		{
		return NWN2RulesLibPINVOKE.PROJECTILE_PATH_LOW_ORBIT_TRAVEL_TIME_get();}
	}

  public static float PROJECTILE_PATH_LOW_ORBIT_INITIAL_DIST
	{
		get
		{
		return NWN2RulesLibPINVOKE.PROJECTILE_PATH_LOW_ORBIT_INITIAL_DIST_get();}
	}

  public static float PROJECTILE_PATH_LOW_ORBIT_GRAVITY_ACCEL
	{
		get
		{
		return NWN2RulesLibPINVOKE.PROJECTILE_PATH_LOW_ORBIT_GRAVITY_ACCEL_get();}
	}

}

}
