/*
 * Extends an armor piece with twenty-two named accessory slots, one property per body location,
 * plus a read-only list of accessories. The slots come in left/right pairs, except the front and
 * back hip slots. Implementers also carry every member of INWN2ArmorPiece: variation, tint, visual
 * type, Mandatory, the change handler, copying and GFF load and save.
 */
#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;


#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid show the piece as an expandable node of its
	/// own properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface INWN2ArmorPieceWithAccessories : INWN2ArmorPiece
	{
		#region Public Properties

		/// <summary>
		/// Get-only, so this interface cannot swap the list object, though List&lt;T&gt; itself
		/// allows its contents to change.
		/// </summary>
		List<NWN2ArmorAccessory> AllArmorAccessories
		{
			get;
		}

		NWN2ArmorAccessory AccessoryLeftShoulder
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightShoulder
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftBracer
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightBracer
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftElbow
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightElbow
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftArm
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightArm
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftHip
		{
			get;
			set;
		}		

		NWN2ArmorAccessory AccessoryRightHip
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryFrontHip
		{
			get;
			set;
		}		
		
		NWN2ArmorAccessory AccessoryBackHip
		{
			get;
			set;
		}
		
		NWN2ArmorAccessory AccessoryLeftLeg
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightLeg
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftShin
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightShin
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftKnee
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightKnee
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftFoot
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightFoot
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryLeftAnkle
		{
			get;
			set;
		}

		NWN2ArmorAccessory AccessoryRightAnkle
		{
			get;
			set;
		}
		
		#endregion
	}
}
