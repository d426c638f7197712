/*
 * Shows and edits the statistics of one selected creature template: ability scores, saving-throw
 * bonuses, base and current hit points and natural AC, plus read-only derived columns for ability
 * totals, saves, hit points, armor class and attacks. The Load handler builds three control tables
 * and sets m_bLoaded, then calls UpdateFromSelection. That method is also called by the
 * SelectedObjects setter and by VisibleChanged. It either fills the panel from the template
 * (InitializeBaseStats, then UpdateDerivedStats) or zeroes and disables it (UpdateFromNone). Each
 * edit handler writes its value into the template through an Assign helper, which then recomputes
 * the derived text. m_bInUpdate and the Enabled state of each box keep the panel's own writes to
 * its editable boxes from being treated as user edits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Rules;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	/// <summary>
	/// NWN2CreatureStatistics is a tab page that is created to replace the default property
	/// grid used by the PropertyInspectorWindow. It is responsible for detecting the
	/// currently selected object, determining whether or not it supports this panel, and
	/// create an editor for that object.
	/// </summary>
	
	public class NWN2CreatureStatistics : System.Windows.Forms.UserControl, INWN2PropertyPage
	{
		/// <summary>
		/// Designer-created controls. InitializeComponent builds and lays them out, and the Load
		/// handler indexes many of them into the grid tables declared further down.
		/// </summary>
		private System.Windows.Forms.GroupBox groupboxAbilityScores;
		private System.Windows.Forms.Label labelScoresStrength;
		private System.Windows.Forms.Label labelDexterity;
		private System.Windows.Forms.Label labelConstitution;
		private System.Windows.Forms.Label labelIntelligence;
		private System.Windows.Forms.Label labelWisdom;
		private System.Windows.Forms.Label labelCharisma;
		/// <summary>
		/// The six ability-score boxes have a Maximum of 50 set in InitializeComponent. They form
		/// column 0 of m_oStatControls in the order Strength, Dexterity, Constitution,
		/// Intelligence, Wisdom, Charisma, and the loops cast that index straight to ATTRIBUTE, so
		/// the two orders must match.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudScoreStrength;
		private System.Windows.Forms.Label labelScoresScore;
		private System.Windows.Forms.NumericUpDown nudScoreIntelligence;
		private System.Windows.Forms.NumericUpDown nudScoreWisdom;
		private System.Windows.Forms.NumericUpDown nudScoreCharisma;
		private System.Windows.Forms.Label labelScoresRacialMod;
		/// <summary>
		/// Read-only text boxes. UpdateDerivedStats fills them and UpdateFromNone resets them to
		/// "0"; the user never types into them.
		/// </summary>
		private System.Windows.Forms.TextBox tbRacialModStrength;
		private System.Windows.Forms.TextBox tbRacialModDexterity;
		private System.Windows.Forms.TextBox tbRacialModConstitution;
		private System.Windows.Forms.TextBox tbRacialModIntelligence;
		private System.Windows.Forms.TextBox tbRacialModWisdom;
		private System.Windows.Forms.TextBox tbRacialModCharisma;
		private System.Windows.Forms.Label labelScoreTotal;
		private System.Windows.Forms.TextBox tbTotalStrength;
		private System.Windows.Forms.TextBox tbTotalDexterity;
		private System.Windows.Forms.TextBox tbTotalConstitution;
		private System.Windows.Forms.TextBox tbTotalIntelligence;
		private System.Windows.Forms.TextBox tbTotalWisdom;
		private System.Windows.Forms.TextBox tbTotalCharisma;
		private System.Windows.Forms.Label labelScoresBonus;
		private System.Windows.Forms.TextBox tbBonusStrength;
		private System.Windows.Forms.TextBox tbBonusDexterity;
		private System.Windows.Forms.TextBox tbBonusConstitution;
		private System.Windows.Forms.TextBox tbBonusIntelligence;
		private System.Windows.Forms.TextBox tbBonusWisdom;
		private System.Windows.Forms.TextBox tbBonusCharisma;
		private System.Windows.Forms.NumericUpDown nudScoreConsititution;
		private System.Windows.Forms.NumericUpDown nudScoreDexterity;
		private System.Windows.Forms.GroupBox gbSavingThrows;
		private System.Windows.Forms.Label labelFortitude;
		private System.Windows.Forms.Label labelReflex;
		private System.Windows.Forms.Label labelWill;
		private System.Windows.Forms.Label labelSaveBase;
		private System.Windows.Forms.Label labelSaveAbilityModifier;
		private System.Windows.Forms.Label labelSaveTotal;
		/// <summary>
		/// Save rows are indexed 1 to 3 in m_oSaveControls as Fortitude, Reflex and Will. Each row
		/// has a class-level box, an ability box, a user bonus box, an other-modifier box and a
		/// total box.
		/// </summary>
		private System.Windows.Forms.TextBox tbSaveTotalForitude;
		private System.Windows.Forms.TextBox tbSaveTotalReflex;
		private System.Windows.Forms.TextBox tbSaveTotalWill;
		private System.Windows.Forms.TextBox tbSaveBaseFortitude;
		private System.Windows.Forms.TextBox tbSaveBaseReflex;
		private System.Windows.Forms.TextBox tbSaveBaseWill;
		/// <summary>
		/// User-entered save bonuses, the only editable save column; their Minimum is set in
		/// InitializeComponent.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudSaveBonusReflex;
		private System.Windows.Forms.NumericUpDown nudSaveBonusWill;
		private System.Windows.Forms.Panel panelCreatureStats;
		private System.Windows.Forms.TextBox tbSaveOtherModFortitude;
		private System.Windows.Forms.TextBox tbSaveOtherModReflex;
		private System.Windows.Forms.TextBox tbSaveOtherModWill;
		private System.Windows.Forms.Label labalOtherMod;
		private System.Windows.Forms.TextBox tbSaveAbilityModReflex;
		private System.Windows.Forms.TextBox tbSaveAbilityModFortitude;
		private System.Windows.Forms.TextBox tbSaveAbilityModWill;
		private System.Windows.Forms.NumericUpDown nudSaveBonusFortitude;
		private System.Windows.Forms.Label labelSaveUserModifier;
		private System.Windows.Forms.GroupBox gbHitPoints;
		private System.Windows.Forms.Label labelHitpointOtherBonus;
		/// <summary>
		/// Base and current hit point boxes have a Maximum of 9999, which fits the short casts made
		/// when their values are stored.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudHitpointBase;
		private System.Windows.Forms.Label labelHitpointBase;
		private System.Windows.Forms.Label labelHitpointClassLevelBonuses;
		private System.Windows.Forms.TextBox tbHitpointClassLevelBonuses;
		private System.Windows.Forms.TextBox tbHitpointOtherBonuses;
		private System.Windows.Forms.Label labelHitpointTotal;
		private System.Windows.Forms.TextBox tbHitpointTotal;
		private System.Windows.Forms.Label labelHitpointCurrent;
		private System.Windows.Forms.NumericUpDown nudHitpointCurrent;
		private System.Windows.Forms.GroupBox gbArmorClass;
		private System.Windows.Forms.Label labelACNatural;
		private System.Windows.Forms.Label labelACBase;
		private System.Windows.Forms.Label labelACDexBonus;
		private System.Windows.Forms.Label labelACSizeMod;
		private System.Windows.Forms.Label labelACEquiptmentBonus;
		private System.Windows.Forms.Label labelACTotal;
		private System.Windows.Forms.TextBox tbACBase;
		private System.Windows.Forms.TextBox tbACDexBonus;
		private System.Windows.Forms.TextBox tbACSizeMod;
		private System.Windows.Forms.TextBox tbACEquipBonus;
		private System.Windows.Forms.TextBox tbACTotal;
		/// <summary>
		/// Natural AC is the only editable armor class value; the other AC boxes are computed.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudACNatural;
		private System.Windows.Forms.GroupBox groupboxAttacks;
		private Label labelAttackRanged;
		private TextBox tbAttackRangedBase;
		private TextBox tbAttackRangedStatMod;
		private TextBox tbAttackRangedSizeMod;
		private TextBox tbAttackRangedOtherMod;
		private TextBox tbAttackRangedTotal;
		private Label labelAttackBase;
		private Label labelAttackStatMod;
		private Label labelAttackSizeMod;
		private Label labelOtherMod;
		private Label labelTotalBonus;
		private TextBox tbAttackMeleeOffhandTotal;
		private TextBox tbAttackMeleeOffhandSizeMod;
		private TextBox tbAttackMeleeOffhandOtherMod;
		private TextBox tbAttackMeleeOffhandStatMod;
		private Label labelAttackMeleeOffhand;
		private TextBox tbAttackMeleePrimarySizeMod;
		private TextBox tbAttackMeleePrimaryBase;
		private TextBox tbAttackMeleePrimaryOtherMod;
		private TextBox tbAttackMeleePrimaryTotal;
		private TextBox tbAttackMeleePrimaryStatMod;
		private Label labelAttackMeleePrimary;
		private Label labelAttacksPerRound;
		private TextBox tbAttacksPerRound;
		private TextBox tbAttackMeleeOffhandBase;
		/// <summary>
		/// Hit point reset buttons. The Max button recomputes base hit points from the maximum hit
		/// dice and the Half button from half, and both then set current hit points to the new
		/// total.
		/// </summary>
		private Button buttonHitpointsResetMax;
		private Button buttonHitpointsResetHalf;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// True while the panel writes its own values into its controls. Only
		/// nudHitpointBase_ValueChanged checks this flag; the other edit handlers rely on their
		/// box's Enabled state instead.
		/// </summary>
		private bool m_bInUpdate;
		/// <summary>
		/// The current selection as handed in by the host. The panel acts only when this holds
		/// exactly one NWN2CreatureTemplate.
		/// </summary>
		private object[] m_oSelectedObjects = null;
		/// <summary>
		/// Set at the end of the Load handler, after the control tables exist. Until then, setting
		/// the selection only stores it, because UpdateFromNone and UpdateDerivedStats index the
		/// still-null tables.
		/// </summary>
		private bool m_bLoaded = false;
		private bool m_bReadOnly = false;
		/// <summary>
		/// Indexed [StatColumns, ability 0..5]. Column Base holds NumericUpDowns and the other
		/// three columns hold TextBoxes, and the casts in the update loops depend on that split.
		/// </summary>
		private object[,] m_oStatControls = null;
		/// <summary>
		/// Indexed [SaveColumns, save 1..3]. Index i is passed as (SAVING_THROW)i, so rows 1 to 3
		/// must follow that enum's values; row 0 holds no control.
		/// </summary>
		private object[,] m_oSaveControls = null;
		/// <summary>
		/// Indexed [AttackRows, AttackColumns], with the row first. This is the reverse of the
		/// column-first order used by the stat and save tables.
		/// </summary>
		private object[,] m_oAttackControls = null;

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		public NWN2CreatureStatistics()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private IxvaBex.NWN2.Views.NWN2PropertyGrid pOwningGrid = null;
		public IxvaBex.NWN2.Views.NWN2PropertyGrid OwningPropertyGrid 
		{
			get { return pOwningGrid; }
			set { pOwningGrid = value; }
		}
		
		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		public object[] SelectedObjects
		{
			get {	return m_oSelectedObjects;	}
			// bSelectedChanged is true only when an earlier selection existed and the new array is
			// a different instance, since array Equals compares references. In that case the old
			// values are cleared first, so they do not linger if the new selection cannot be
			// shown. The first assignment after a null selection skips the clear, and so does
			// re-assigning the same array.
			set 
			{ 
				bool bSelectedChanged = ( (m_oSelectedObjects != null) && (m_oSelectedObjects.Equals(value)) == false);
				m_oSelectedObjects = value;

				if( m_bLoaded )
				{
					if( bSelectedChanged )
					{
						UpdateFromNone();
					}				
					UpdateFromSelection();
				}
			}
		}

		//-------------------------------------------------------------------------
		// Whether or not this tab is supposed to be shown.
		//-------------------------------------------------------------------------
		private bool m_bIsTabVisible = false;
		/// <summary>
		/// Set by UpdateFromSelection to whether the selection is exactly one creature template. It
		/// also gates the enabled state of the group boxes.
		/// </summary>
		public bool IsTabVisible
		{
			get { return m_bIsTabVisible;	}
			set { m_bIsTabVisible = value;	}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		public bool NeedsSaving
		{
			// Always reports false and ignores writes. Every edit is stored in the template at
			// once by the Assign helpers, so the page never holds pending changes.
			get {	return false;	}
			set {	}
		}

		//-------------------------------------------------------------------------
		// If true the page doesn't allow editing.
		//-------------------------------------------------------------------------
		[Browsable(false)]
		public bool ReadOnly
		{
			get { return m_bReadOnly;	}
			set
			{
				m_bReadOnly = value;
				// Applies the enabled state directly only while the page is not yet loaded. After
				// loading, UpdateFromSelection sets the enabled state from IsTabVisible and ReadOnly.
				if( false == m_bLoaded )
				{
					SetEnabledState( false == m_bReadOnly );
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		enum AttackColumns
		{
			/// <summary>
			/// Column indexes for m_oAttackControls and the cases of GetAttackModifier. Count sizes
			/// the table and bounds the fill loop, so a new column must be added before Count,
			/// given a control in the Load handler and handled in the switch.
			/// </summary>
			Base = 0,
			Stat,
			Size,
			Other,
			Total,
			Count
		};
		/// <summary>
		/// Row indexes for m_oAttackControls. Melee_Primary and Melee_Offhand use the melee rules
		/// and Ranged uses the ranged rules.
		/// </summary>
		enum AttackRows
		{
			Melee_Primary = 0,
			Melee_Offhand,
			Ranged,
			Count,
		};
		/// <summary>
		/// First index of m_oSaveControls. UserBonus holds NumericUpDowns and every other column
		/// holds TextBoxes.
		/// </summary>
		enum SaveColumns
		{
			ClassBonus = 0,
			AbilityMod,
			UserBonus,
			OtherMod,
			Total,
			Count,
		};
		/// <summary>
		/// First index of m_oStatControls; Count (4) matches the table's first dimension.
		/// </summary>
		enum StatColumns
		{
			Base = 0,
			RacialMod,
			Total,
			Bonus,
			Count,
		};

		//-------------------------------------------------------------------------
		// Refreshes all fields of this panel based on the currently selected 
		// object(s)
		//-------------------------------------------------------------------------

		private void UpdateFromSelection()
		{
			// Before loading finishes, this only applies the enabled state at the bottom.
			if( m_bLoaded )
			{
				// Multi-selection and non-creature selections are treated the same as no
				// selection.
				if( ( m_oSelectedObjects != null )
					&& ( 1 == m_oSelectedObjects.Length )
					&& ( m_oSelectedObjects[0] is NWN2CreatureTemplate ) 	)
				{		
					IsTabVisible = true;
					// A hidden panel is not refilled here. VisibleChanged calls this method again
					// when the panel is shown.
					if( this.Visible )
					{
						UpdateFromObject( m_oSelectedObjects[0] );
					}
				}				
				else
				{
					IsTabVisible = false;
					// Zeroes every field and disables the editable boxes.
					UpdateFromNone();
				}			
			}

			// Editing is allowed only for a shown creature when ReadOnly is off. For example, a
			// single template with ReadOnly set stays visible but disabled.
			SetEnabledState( IsTabVisible && false == m_bReadOnly ) ;
		}
		
		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void UpdateFromNone()
		{      
			// Each editable box is disabled before it is zeroed. Its ValueChanged handler requires
			// Enabled, so the 0 is not written into the selection. By this point the
			// SelectedObjects setter has already stored the new selection, so that write would
			// reach the new object.
			for( int i = 0; i < 6; ++i )
			{
				(m_oStatControls[(int) StatColumns.Base, i] as NumericUpDown).Enabled = false;
				(m_oStatControls[(int) StatColumns.Base, i] as NumericUpDown).Value = 0;

				(m_oStatControls[(int) StatColumns.RacialMod, i] as TextBox).Text = "0";
				(m_oStatControls[(int) StatColumns.Total, i] as TextBox).Text = "0";
				(m_oStatControls[(int) StatColumns.Bonus, i] as TextBox).Text = "0";
			}

			// Save rows start at 1 because row 0 of the table holds no control.
			for( int i = 1; i < 4; ++i )
			{
				(m_oSaveControls[(int) SaveColumns.UserBonus, i] as NumericUpDown).Enabled = false;
				(m_oSaveControls[(int) SaveColumns.UserBonus, i] as NumericUpDown).Value = 0;

				(m_oSaveControls[(int) SaveColumns.ClassBonus, i] as TextBox).Text = "0";
				(m_oSaveControls[(int) SaveColumns.AbilityMod, i] as TextBox).Text = "0";
				(m_oSaveControls[(int) SaveColumns.OtherMod, i] as TextBox).Text = "0";
				(m_oSaveControls[(int) SaveColumns.Total, i] as TextBox).Text = "0";

			}

			// Same disable-then-zero order as above. nudHitpointBase_ValueChanged also checks
			// m_bInUpdate, but that flag is not set here, so the disabled state is what blocks it.
			buttonHitpointsResetMax.Enabled = false;
			buttonHitpointsResetHalf.Enabled = false;
			nudHitpointBase.Enabled = false;
			nudHitpointCurrent.Enabled = false;
			nudHitpointBase.Value = 0;
			nudHitpointCurrent.Value = 0;
			tbHitpointClassLevelBonuses.Text = "0";
			tbHitpointOtherBonuses.Text = "0";
			tbHitpointTotal.Text = "0";

			// Natural AC uses the same disable-then-zero order as the other editable boxes.
			nudACNatural.Enabled = false;
			nudACNatural.Value = 0;
			tbACBase.Text = "0";
			tbACDexBonus.Text = "0";
			tbACSizeMod.Text = "0";
			tbACEquipBonus.Text = "0";			
			tbACTotal.Text = "0";
		}

		//-------------------------------------------------------------------------
		// Refreshes all fields of this panel based on the currently selected 
		// object(s)
		//-------------------------------------------------------------------------
		private void UpdateFromObject( object oObject )
		{
			// Reads the template from m_oSelectedObjects[0]. Each caller passes that same element,
			// so the result matches oObject.
			NWN2CreatureTemplate oTemplate = m_oSelectedObjects[0] as NWN2CreatureTemplate;			
			if(oTemplate != null) 
			{
				// The editable boxes are filled first and the derived columns second; both read
				// directly from the template.
				InitializeBaseStats( oTemplate );
				UpdateDerivedStats( oTemplate );
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void InitializeBaseStats( NWN2CreatureTemplate oTemplate )
		{
			// Guards the hit point base handler while this method writes nudHitpointBase, so
			// filling the box is not taken as a user change that would also sync current hit
			// points.
			m_bInUpdate = true;

			// Initialize the editable primary stats
			for( int i = 0; i < 6; ++i )
			{
				// The loop index is cast straight to ATTRIBUTE, which ties index i to row i of
				// m_oStatControls.
				int nValue = oTemplate.GetAttribute( (ATTRIBUTE)i );
				NumericUpDown nud = m_oStatControls[0, i] as NumericUpDown;
				// Clamps into the box's range, because assigning a Value outside Minimum to
				// Maximum throws ArgumentOutOfRangeException. For example, a stored 60 shows as
				// 50.
				nud.Value = Math.Max( nud.Minimum, Math.Min( nud.Maximum, nValue ) );
				// Enabled is set after Value. A box left disabled by UpdateFromNone therefore
				// fails its handler's Enabled check during this assignment.
				nud.Enabled = true;
			}

			// Initialize the editable save bonuses
			for( int i = 1; i < 4; ++i )
			{
				// Only the user-entered part of each save is read here; the class, ability and
				// feat parts are computed in UpdateDerivedStats.
				int nValue = oTemplate.GetSavingThrowBonus( (SAVING_THROW)i);

				NumericUpDown nud = m_oSaveControls[(int) SaveColumns.UserBonus, i] as NumericUpDown;
				nud.Value = Math.Max( nud.Minimum, Math.Min( nud.Maximum, nValue ) );
				nud.Enabled = true;
			}

			// Intialize the hitpoints
			nudHitpointBase.Value = Math.Max( nudHitpointBase.Minimum, Math.Min( nudHitpointBase.Maximum, oTemplate.BaseHitPoints) );
			// Current hit points are clamped the same way. Their handler has no m_bInUpdate check,
			// only the Enabled guard.
			nudHitpointCurrent.Value = Math.Max( nudHitpointCurrent.Minimum, Math.Min( nudHitpointCurrent.Maximum, oTemplate.CurrentHitPoints ));
		
			nudHitpointBase.Enabled = true;
			nudHitpointCurrent.Enabled = true;
			buttonHitpointsResetMax.Enabled = true;
			buttonHitpointsResetHalf.Enabled = true;

			// Initialize AC!
			nudACNatural.Value = Math.Max( nudACNatural.Minimum, Math.Min( nudACNatural.Maximum, oTemplate.NaturalAC ));
			// The natural AC value is clamped into the box's range before it is enabled.
			nudACNatural.Enabled = true;

			// This flag is reset without a finally block, unlike in UpdateDerivedStats.
			m_bInUpdate = false;
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private int GetAttackModifier( NWN2CreatureTemplate oTemplate, NWN2_CreatureStatsCore oStatsCore, AttackRows eRow, AttackColumns eColumn )
		{
			// Computes one cell of the attack grid. The melee rows read hand-slot items, and the
			// offhand row differs from the primary row only in its Stat and Other columns.
			bool bMelee = eRow == AttackRows.Melee_Primary || eRow == AttackRows.Melee_Offhand;
			bool bOffhand = eRow == AttackRows.Melee_Offhand;

			// count up the adjustments
			int AttackRoll = 0;
			// Every stats-core call below receives FALSE for the isolated-ability argument.
			int IsolatedAbility = NWN2RulesLib.FALSE;
			int IsOffHand = bOffhand ? NWN2RulesLib.TRUE : NWN2RulesLib.FALSE;
			switch( eColumn )
			{
				// The base attack bonus is the same in all three rows.
				case AttackColumns.Base:
				{
					AttackRoll += oStatsCore.CalcBaseAttackBonus();
					break;
				}
				// The size modifier depends only on the creature's size, so all rows show the same
				// value.
				case AttackColumns.Size:
				{
					// Apply the size modifier to the attack roll.
					int nCreatureSize = oTemplate.LookupCreatureSize();
					AttackRoll += NWN2RulesMgr.GetRules().GetAttackModForCreatureSize( nCreatureSize );
					break;
				}
				// The melee Stat value uses the weapon in the row's own hand: LEFTHAND for
				// offhand, RIGHTHAND for primary. An empty slot passes a null item to the stats
				// core. The ranged Stat value takes no item.
				case AttackColumns.Stat:
				{
					if( bMelee )
					{
						int anCreatureSize = oTemplate.LookupCreatureSize();
						CNWItem cWeaponItem = null;
						if( bOffhand )
						{
							// Get Offhand weapon here
							NWN2ItemTemplate weaponItem = oTemplate.GetItemTemplateAtSlot( NWN2Game.InventorySlot.LEFTHAND );
							if( weaponItem != null )
							{
								cWeaponItem = weaponItem.GetCNWItem();
							}
						}
						else
						{
							// Get Primary weapon here
							NWN2ItemTemplate weaponItem = oTemplate.GetItemTemplateAtSlot( NWN2Game.InventorySlot.RIGHTHAND );
							if( weaponItem != null )
							{
								cWeaponItem = weaponItem.GetCNWItem();
							}
						}

						// Apply stat modifiers to the attack roll.
						AttackRoll += oStatsCore.CalcMeleeAttackStatMod( cWeaponItem, IsolatedAbility, anCreatureSize );
					}
					else
					{
						AttackRoll += oStatsCore.CalcRangedAttackStatMod( IsolatedAbility );
					}
					break;
				}
				// The melee Other value sums the two-weapon modifier and the feat modifier. Both
				// hands' items are always passed, and IsOffHand tells the stats core which row is
				// being computed.
				case AttackColumns.Other:
				{
					if( bMelee )
					{
						CNWItem cWeaponPrimaryItem = null;
						CNWItem cWeaponOffhandItem = null;
						NWN2ItemTemplate weaponItem = oTemplate.GetItemTemplateAtSlot( NWN2Game.InventorySlot.LEFTHAND );
						if( weaponItem != null )
						{
							cWeaponOffhandItem = weaponItem.GetCNWItem();
						}

						weaponItem = oTemplate.GetItemTemplateAtSlot( NWN2Game.InventorySlot.RIGHTHAND );
						if( weaponItem != null )
						{
							cWeaponPrimaryItem = weaponItem.GetCNWItem();
						}

						UInt32 dwFlags = 0;
						int nCreatureSize = oTemplate.LookupCreatureSize();
						AttackRoll += oStatsCore.CalcMeleeAttackTwoWeaponMod( cWeaponPrimaryItem, cWeaponOffhandItem, IsolatedAbility, nCreatureSize );			
						AttackRoll += oStatsCore.CalcMeleeAttackFeatMod( cWeaponPrimaryItem, cWeaponOffhandItem, IsOffHand, IsolatedAbility, dwFlags );
					}
					else
					{
						// The ranged Other value uses the RIGHTHAND item for both the feat
						// modifier and the class/race modifier.
						CNWItem cWeaponItem = null;
						NWN2ItemTemplate weaponItem = oTemplate.GetItemTemplateAtSlot( NWN2Game.InventorySlot.RIGHTHAND );
						if( weaponItem != null )
						{
							cWeaponItem = weaponItem.GetCNWItem();
						}
						
						int nRangedFeatMod = oStatsCore.CalcRangedAttackFeatMod( cWeaponItem, IsolatedAbility );
						AttackRoll += nRangedFeatMod;
					
						int nRangedRaceClassMod = oStatsCore.CalcRangedAttackClassRaceMod( cWeaponItem );
						AttackRoll += nRangedRaceClassMod;
					}
					break;
				}
				// Adds the four other columns by calling itself; it never asks for Total, so the
				// recursion ends. For example, Base 5, Size 1, Stat 3 and Other -2 give 7.
				case AttackColumns.Total:
				{
					AttackRoll += GetAttackModifier( oTemplate, oStatsCore, eRow, AttackColumns.Base );
					AttackRoll += GetAttackModifier( oTemplate, oStatsCore, eRow, AttackColumns.Size );
					AttackRoll += GetAttackModifier( oTemplate, oStatsCore, eRow, AttackColumns.Stat );
					AttackRoll += GetAttackModifier( oTemplate, oStatsCore, eRow, AttackColumns.Other );
					break;
				}
			}

			return AttackRoll;
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void UpdateDerivedStats( NWN2CreatureTemplate oTemplate )
		{
			// Writes only to read-only text boxes, so it fires no ValueChanged handler and can
			// safely be called from those handlers. The finally block clears m_bInUpdate even if a
			// rules call throws.
			try
			{
				m_bInUpdate = true;

				// Several things we need to work with.
				CNWRules cRules = NWN2RulesMgr.GetRules();

				// Stats core!
				using( NWN2_CreatureStatsCore oStatsCore = oTemplate.GetStatsCore() )
				{
					//=========================================================================
					// Ability Scores
					//=========================================================================

					int nTotal, nMod, nBonus, nBaseHitpoints, nCurrentHitpoints;

					// Total equals base plus racial adjustment, and Bonus is the rules' modifier
					// for that total. For example, a base of 14 with +2 racial gives a total of
					// 16, and the Bonus box shows GetAttributeModifier(16).
					for( int i = 0; i < 6; ++i )
					{
						byte nBase = oTemplate.GetAttribute( (ATTRIBUTE)i );
						int nRacialModifier = oStatsCore.GetAttributeRaceAdj( (ATTRIBUTE)i );
						int nAdjusted = nBase + nRacialModifier;
						int nModifier = cRules.GetAttributeModifier( (sbyte)nAdjusted );

						(m_oStatControls[(int) StatColumns.RacialMod, i] as TextBox).Text = nRacialModifier.ToString();
						(m_oStatControls[(int) StatColumns.Total, i] as TextBox).Text = nAdjusted.ToString();
						(m_oStatControls[(int) StatColumns.Bonus, i] as TextBox).Text = nModifier.ToString();
						
					}

					//=========================================================================
					// Saving throws
					//=========================================================================
					for( int i = 1; i < 4; ++i )
					{
						// Save total is user bonus + class-level mod + ability mod + feat mod. For
						// example, 2 + 3 + 1 + 0 shows 6, and the feat part is displayed in the
						// Other column.
						short nUserBonus = oTemplate.GetSavingThrowBonus((SAVING_THROW)i);
						int nClassLevelMod = oStatsCore.CalcSavingThrowClassLevelMod((SAVING_THROW)i);
						int nAbilityMod = oStatsCore.GetSavingThrowAbilityMod((SAVING_THROW)i);
						int nFeatMod = oStatsCore.CalcSavingThrowFeatMod((SAVING_THROW)i);
						int nTotalMod = (int)(nUserBonus + nClassLevelMod + nAbilityMod + nFeatMod);
						
						(m_oSaveControls[(int) SaveColumns.ClassBonus, i] as TextBox).Text = nClassLevelMod.ToString();
						(m_oSaveControls[(int) SaveColumns.AbilityMod, i] as TextBox).Text = nAbilityMod.ToString();
						(m_oSaveControls[(int) SaveColumns.OtherMod, i] as TextBox).Text = nFeatMod.ToString();
						(m_oSaveControls[(int) SaveColumns.Total, i] as TextBox).Text = nTotalMod.ToString();
					}

					//=========================================================================
					// Hitpoints
					//=========================================================================
					nBaseHitpoints = oTemplate.BaseHitPoints;
					nCurrentHitpoints = oTemplate.CurrentHitPoints;

					nMod = oStatsCore.CalcHitPointModsFromStats();
					nBonus = oStatsCore.CalcHitPointModsFromFeats( NWN2RulesLib.TRUE );
					// Hit point total is base + stat mods + feat mods. For example, base 20, stat
					// mod 4 and feat bonus 3 give 27. SyncCurrentHitpointsToMax uses the same
					// formula, so the two must be kept in step.
					nTotal = nBaseHitpoints + nMod + nBonus;

					tbHitpointClassLevelBonuses.Text = nMod.ToString();
					tbHitpointOtherBonuses.Text = nBonus.ToString();
					tbHitpointTotal.Text = nTotal.ToString();

					//=========================================================================
					// AC.
					//=========================================================================
					int nCreatureNaturalAC = oTemplate.NaturalAC;
					// The AC base is a fixed rules constant, not read from the template.
					int nCreatureBaseAC = NWN2RulesLib.CRULES_ARMOR_CLASS_BASE;
					// Stat, feat, skill and class/race AC contributions are shown as one figure in
					// the Dex bonus box. Zero and null arguments are passed for the items and
					// flags.
					int nCreatureFeatsAndSkillsMod = oStatsCore.CalcACStatMods()
						+ oStatsCore.CalcACFeatBonuses( 0 )
						+ oStatsCore.CalcACSkillMod() 
						+ oStatsCore.CalcACClassRaceBonuses( null, null );

					// Apply the size modifier to the character's armor class.
					int nCreatureSize = oTemplate.LookupCreatureSize();
					// The AC size modifier comes from the same creature size lookup that the
					// attack Size column uses.
					int nCreatureSizeModifier = cRules.GetACModForCreatureSize( nCreatureSize );

					int nCreatureEquipmentBonus = oTemplate.CalculateEquipmentACModifiers();

					// AC total is natural + base + combined mods + size + equipment. For example,
					// 2 + 10 + 3 + 1 + 4 gives 20.
					nTotal = nCreatureNaturalAC +
						nCreatureBaseAC + 
						nCreatureFeatsAndSkillsMod +
						nCreatureSizeModifier +
						nCreatureEquipmentBonus;

					tbACBase.Text = nCreatureBaseAC.ToString();
					tbACDexBonus.Text = nCreatureFeatsAndSkillsMod.ToString();
					tbACSizeMod.Text = nCreatureSizeModifier.ToString();
					tbACEquipBonus.Text = nCreatureEquipmentBonus.ToString();
					tbACTotal.Text = nTotal.ToString();

					//=========================================================================
					// Attacks!
					//=========================================================================
					for( int nToggleRow = 0; nToggleRow < (int) AttackRows.Count; ++nToggleRow )
					{
						for( int nToggleColumn = 0; nToggleColumn < (int) AttackColumns.Count; ++nToggleColumn )
						{
							int nAttack = GetAttackModifier( oTemplate, oStatsCore, (AttackRows)nToggleRow, (AttackColumns)nToggleColumn );
							(m_oAttackControls[nToggleRow, nToggleColumn] as TextBox).Text = nAttack.ToString();
						}
					}

					// Whether the template can use monk attacks is passed to the attacks-per-round
					// calculation as TRUE or FALSE.
					int nMonkHand = oTemplate.CanUseMonkAttacks() ? NWN2RulesLib.TRUE : NWN2RulesLib.FALSE;
					int nAttacks = oStatsCore.CalcAttacksPerRound( nMonkHand );
					tbAttacksPerRound.Text = nAttacks.ToString();
				}
			}
			finally
			{
				m_bInUpdate = false;
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		public void PageGotFocus() {}
		/// <summary>
		/// These interface notifications need no action on this page.
		/// </summary>
		public void PageLostFocus() {}
		public void StringRefsUpdated() {}
		public void ShutdownGraphics() {}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2CreatureStatistics));
			this.groupboxAbilityScores = new System.Windows.Forms.GroupBox();
			this.tbBonusDexterity = new System.Windows.Forms.TextBox();
			this.tbBonusStrength = new System.Windows.Forms.TextBox();
			this.tbTotalConstitution = new System.Windows.Forms.TextBox();
			this.tbTotalDexterity = new System.Windows.Forms.TextBox();
			this.tbTotalStrength = new System.Windows.Forms.TextBox();
			this.labelScoreTotal = new System.Windows.Forms.Label();
			this.tbRacialModIntelligence = new System.Windows.Forms.TextBox();
			this.tbRacialModConstitution = new System.Windows.Forms.TextBox();
			this.tbRacialModDexterity = new System.Windows.Forms.TextBox();
			this.tbRacialModStrength = new System.Windows.Forms.TextBox();
			this.labelScoresRacialMod = new System.Windows.Forms.Label();
			this.nudScoreIntelligence = new System.Windows.Forms.NumericUpDown();
			this.nudScoreConsititution = new System.Windows.Forms.NumericUpDown();
			this.nudScoreDexterity = new System.Windows.Forms.NumericUpDown();
			this.labelScoresScore = new System.Windows.Forms.Label();
			this.nudScoreStrength = new System.Windows.Forms.NumericUpDown();
			this.labelCharisma = new System.Windows.Forms.Label();
			this.labelWisdom = new System.Windows.Forms.Label();
			this.labelIntelligence = new System.Windows.Forms.Label();
			this.labelConstitution = new System.Windows.Forms.Label();
			this.labelDexterity = new System.Windows.Forms.Label();
			this.labelScoresStrength = new System.Windows.Forms.Label();
			this.nudScoreWisdom = new System.Windows.Forms.NumericUpDown();
			this.nudScoreCharisma = new System.Windows.Forms.NumericUpDown();
			this.tbRacialModWisdom = new System.Windows.Forms.TextBox();
			this.tbRacialModCharisma = new System.Windows.Forms.TextBox();
			this.tbTotalIntelligence = new System.Windows.Forms.TextBox();
			this.tbTotalWisdom = new System.Windows.Forms.TextBox();
			this.tbTotalCharisma = new System.Windows.Forms.TextBox();
			this.labelScoresBonus = new System.Windows.Forms.Label();
			this.tbBonusConstitution = new System.Windows.Forms.TextBox();
			this.tbBonusIntelligence = new System.Windows.Forms.TextBox();
			this.tbBonusWisdom = new System.Windows.Forms.TextBox();
			this.tbBonusCharisma = new System.Windows.Forms.TextBox();
			this.gbSavingThrows = new System.Windows.Forms.GroupBox();
			this.labalOtherMod = new System.Windows.Forms.Label();
			this.tbSaveOtherModWill = new System.Windows.Forms.TextBox();
			this.tbSaveOtherModReflex = new System.Windows.Forms.TextBox();
			this.tbSaveOtherModFortitude = new System.Windows.Forms.TextBox();
			this.nudSaveBonusFortitude = new System.Windows.Forms.NumericUpDown();
			this.tbSaveAbilityModReflex = new System.Windows.Forms.TextBox();
			this.tbSaveAbilityModFortitude = new System.Windows.Forms.TextBox();
			this.tbSaveBaseWill = new System.Windows.Forms.TextBox();
			this.tbSaveBaseReflex = new System.Windows.Forms.TextBox();
			this.tbSaveBaseFortitude = new System.Windows.Forms.TextBox();
			this.tbSaveTotalReflex = new System.Windows.Forms.TextBox();
			this.tbSaveTotalForitude = new System.Windows.Forms.TextBox();
			this.labelSaveTotal = new System.Windows.Forms.Label();
			this.labelSaveAbilityModifier = new System.Windows.Forms.Label();
			this.labelSaveUserModifier = new System.Windows.Forms.Label();
			this.labelSaveBase = new System.Windows.Forms.Label();
			this.labelWill = new System.Windows.Forms.Label();
			this.labelReflex = new System.Windows.Forms.Label();
			this.labelFortitude = new System.Windows.Forms.Label();
			this.tbSaveTotalWill = new System.Windows.Forms.TextBox();
			this.tbSaveAbilityModWill = new System.Windows.Forms.TextBox();
			this.nudSaveBonusReflex = new System.Windows.Forms.NumericUpDown();
			this.nudSaveBonusWill = new System.Windows.Forms.NumericUpDown();
			this.panelCreatureStats = new System.Windows.Forms.Panel();
			this.groupboxAttacks = new System.Windows.Forms.GroupBox();
			this.tbAttacksPerRound = new System.Windows.Forms.TextBox();
			this.labelAttacksPerRound = new System.Windows.Forms.Label();
			this.labelTotalBonus = new System.Windows.Forms.Label();
			this.labelOtherMod = new System.Windows.Forms.Label();
			this.labelAttackSizeMod = new System.Windows.Forms.Label();
			this.labelAttackStatMod = new System.Windows.Forms.Label();
			this.labelAttackBase = new System.Windows.Forms.Label();
			this.tbAttackRangedTotal = new System.Windows.Forms.TextBox();
			this.tbAttackRangedOtherMod = new System.Windows.Forms.TextBox();
			this.tbAttackRangedSizeMod = new System.Windows.Forms.TextBox();
			this.tbAttackRangedStatMod = new System.Windows.Forms.TextBox();
			this.tbAttackRangedBase = new System.Windows.Forms.TextBox();
			this.tbAttackMeleeOffhandTotal = new System.Windows.Forms.TextBox();
			this.tbAttackMeleeOffhandSizeMod = new System.Windows.Forms.TextBox();
			this.tbAttackMeleeOffhandOtherMod = new System.Windows.Forms.TextBox();
			this.tbAttackMeleeOffhandStatMod = new System.Windows.Forms.TextBox();
			this.tbAttackMeleeOffhandBase = new System.Windows.Forms.TextBox();
			this.labelAttackRanged = new System.Windows.Forms.Label();
			this.labelAttackMeleeOffhand = new System.Windows.Forms.Label();
			this.tbAttackMeleePrimarySizeMod = new System.Windows.Forms.TextBox();
			this.tbAttackMeleePrimaryBase = new System.Windows.Forms.TextBox();
			this.tbAttackMeleePrimaryOtherMod = new System.Windows.Forms.TextBox();
			this.tbAttackMeleePrimaryTotal = new System.Windows.Forms.TextBox();
			this.tbAttackMeleePrimaryStatMod = new System.Windows.Forms.TextBox();
			this.labelAttackMeleePrimary = new System.Windows.Forms.Label();
			this.gbArmorClass = new System.Windows.Forms.GroupBox();
			this.nudACNatural = new System.Windows.Forms.NumericUpDown();
			this.tbACTotal = new System.Windows.Forms.TextBox();
			this.tbACEquipBonus = new System.Windows.Forms.TextBox();
			this.tbACSizeMod = new System.Windows.Forms.TextBox();
			this.tbACDexBonus = new System.Windows.Forms.TextBox();
			this.tbACBase = new System.Windows.Forms.TextBox();
			this.labelACTotal = new System.Windows.Forms.Label();
			this.labelACEquiptmentBonus = new System.Windows.Forms.Label();
			this.labelACSizeMod = new System.Windows.Forms.Label();
			this.labelACDexBonus = new System.Windows.Forms.Label();
			this.labelACBase = new System.Windows.Forms.Label();
			this.labelACNatural = new System.Windows.Forms.Label();
			this.gbHitPoints = new System.Windows.Forms.GroupBox();
			this.buttonHitpointsResetHalf = new System.Windows.Forms.Button();
			this.buttonHitpointsResetMax = new System.Windows.Forms.Button();
			this.nudHitpointCurrent = new System.Windows.Forms.NumericUpDown();
			this.labelHitpointCurrent = new System.Windows.Forms.Label();
			this.tbHitpointTotal = new System.Windows.Forms.TextBox();
			this.labelHitpointTotal = new System.Windows.Forms.Label();
			this.labelHitpointOtherBonus = new System.Windows.Forms.Label();
			this.tbHitpointOtherBonuses = new System.Windows.Forms.TextBox();
			this.tbHitpointClassLevelBonuses = new System.Windows.Forms.TextBox();
			this.labelHitpointClassLevelBonuses = new System.Windows.Forms.Label();
			this.labelHitpointBase = new System.Windows.Forms.Label();
			this.nudHitpointBase = new System.Windows.Forms.NumericUpDown();
			this.groupboxAbilityScores.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreIntelligence)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreConsititution)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreDexterity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreStrength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreWisdom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreCharisma)).BeginInit();
			this.gbSavingThrows.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSaveBonusFortitude)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSaveBonusReflex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSaveBonusWill)).BeginInit();
			this.panelCreatureStats.SuspendLayout();
			this.groupboxAttacks.SuspendLayout();
			this.gbArmorClass.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudACNatural)).BeginInit();
			this.gbHitPoints.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHitpointCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHitpointBase)).BeginInit();
			this.SuspendLayout();
			// 
			// groupboxAbilityScores
			// 
			this.groupboxAbilityScores.Controls.Add(this.tbBonusDexterity);
			this.groupboxAbilityScores.Controls.Add(this.tbBonusStrength);
			this.groupboxAbilityScores.Controls.Add(this.tbTotalConstitution);
			this.groupboxAbilityScores.Controls.Add(this.tbTotalDexterity);
			this.groupboxAbilityScores.Controls.Add(this.tbTotalStrength);
			this.groupboxAbilityScores.Controls.Add(this.labelScoreTotal);
			this.groupboxAbilityScores.Controls.Add(this.tbRacialModIntelligence);
			this.groupboxAbilityScores.Controls.Add(this.tbRacialModConstitution);
			this.groupboxAbilityScores.Controls.Add(this.tbRacialModDexterity);
			this.groupboxAbilityScores.Controls.Add(this.tbRacialModStrength);
			this.groupboxAbilityScores.Controls.Add(this.labelScoresRacialMod);
			this.groupboxAbilityScores.Controls.Add(this.nudScoreIntelligence);
			this.groupboxAbilityScores.Controls.Add(this.nudScoreConsititution);
			this.groupboxAbilityScores.Controls.Add(this.nudScoreDexterity);
			this.groupboxAbilityScores.Controls.Add(this.labelScoresScore);
			this.groupboxAbilityScores.Controls.Add(this.nudScoreStrength);
			this.groupboxAbilityScores.Controls.Add(this.labelCharisma);
			this.groupboxAbilityScores.Controls.Add(this.labelWisdom);
			this.groupboxAbilityScores.Controls.Add(this.labelIntelligence);
			this.groupboxAbilityScores.Controls.Add(this.labelConstitution);
			this.groupboxAbilityScores.Controls.Add(this.labelDexterity);
			this.groupboxAbilityScores.Controls.Add(this.labelScoresStrength);
			this.groupboxAbilityScores.Controls.Add(this.nudScoreWisdom);
			this.groupboxAbilityScores.Controls.Add(this.nudScoreCharisma);
			this.groupboxAbilityScores.Controls.Add(this.tbRacialModWisdom);
			this.groupboxAbilityScores.Controls.Add(this.tbRacialModCharisma);
			this.groupboxAbilityScores.Controls.Add(this.tbTotalIntelligence);
			this.groupboxAbilityScores.Controls.Add(this.tbTotalWisdom);
			this.groupboxAbilityScores.Controls.Add(this.tbTotalCharisma);
			this.groupboxAbilityScores.Controls.Add(this.labelScoresBonus);
			this.groupboxAbilityScores.Controls.Add(this.tbBonusConstitution);
			this.groupboxAbilityScores.Controls.Add(this.tbBonusIntelligence);
			this.groupboxAbilityScores.Controls.Add(this.tbBonusWisdom);
			this.groupboxAbilityScores.Controls.Add(this.tbBonusCharisma);
			resources.ApplyResources(this.groupboxAbilityScores, "groupboxAbilityScores");
			this.groupboxAbilityScores.Name = "groupboxAbilityScores";
			this.groupboxAbilityScores.TabStop = false;
			// 
			// tbBonusDexterity
			// 
			resources.ApplyResources(this.tbBonusDexterity, "tbBonusDexterity");
			this.tbBonusDexterity.Name = "tbBonusDexterity";
			this.tbBonusDexterity.ReadOnly = true;
			// 
			// tbBonusStrength
			// 
			resources.ApplyResources(this.tbBonusStrength, "tbBonusStrength");
			this.tbBonusStrength.Name = "tbBonusStrength";
			this.tbBonusStrength.ReadOnly = true;
			// 
			// tbTotalConstitution
			// 
			resources.ApplyResources(this.tbTotalConstitution, "tbTotalConstitution");
			this.tbTotalConstitution.Name = "tbTotalConstitution";
			this.tbTotalConstitution.ReadOnly = true;
			// 
			// tbTotalDexterity
			// 
			resources.ApplyResources(this.tbTotalDexterity, "tbTotalDexterity");
			this.tbTotalDexterity.Name = "tbTotalDexterity";
			this.tbTotalDexterity.ReadOnly = true;
			// 
			// tbTotalStrength
			// 
			resources.ApplyResources(this.tbTotalStrength, "tbTotalStrength");
			this.tbTotalStrength.Name = "tbTotalStrength";
			this.tbTotalStrength.ReadOnly = true;
			// 
			// labelScoreTotal
			// 
			resources.ApplyResources(this.labelScoreTotal, "labelScoreTotal");
			this.labelScoreTotal.Name = "labelScoreTotal";
			// 
			// tbRacialModIntelligence
			// 
			resources.ApplyResources(this.tbRacialModIntelligence, "tbRacialModIntelligence");
			this.tbRacialModIntelligence.Name = "tbRacialModIntelligence";
			this.tbRacialModIntelligence.ReadOnly = true;
			// 
			// tbRacialModConstitution
			// 
			resources.ApplyResources(this.tbRacialModConstitution, "tbRacialModConstitution");
			this.tbRacialModConstitution.Name = "tbRacialModConstitution";
			this.tbRacialModConstitution.ReadOnly = true;
			// 
			// tbRacialModDexterity
			// 
			resources.ApplyResources(this.tbRacialModDexterity, "tbRacialModDexterity");
			this.tbRacialModDexterity.Name = "tbRacialModDexterity";
			this.tbRacialModDexterity.ReadOnly = true;
			// 
			// tbRacialModStrength
			// 
			resources.ApplyResources(this.tbRacialModStrength, "tbRacialModStrength");
			this.tbRacialModStrength.Name = "tbRacialModStrength";
			this.tbRacialModStrength.ReadOnly = true;
			// 
			// labelScoresRacialMod
			// 
			resources.ApplyResources(this.labelScoresRacialMod, "labelScoresRacialMod");
			this.labelScoresRacialMod.Name = "labelScoresRacialMod";
			// 
			// nudScoreIntelligence
			// 
			resources.ApplyResources(this.nudScoreIntelligence, "nudScoreIntelligence");
			this.nudScoreIntelligence.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudScoreIntelligence.Name = "nudScoreIntelligence";
			this.nudScoreIntelligence.ValueChanged += new System.EventHandler(this.nudScore_ValueChanged);
			this.nudScoreIntelligence.Leave += new System.EventHandler(this.nudScore_ValueChanged);
			// 
			// nudScoreConsititution
			// 
			resources.ApplyResources(this.nudScoreConsititution, "nudScoreConsititution");
			this.nudScoreConsititution.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudScoreConsititution.Name = "nudScoreConsititution";
			this.nudScoreConsititution.ValueChanged += new System.EventHandler(this.nudScore_ValueChanged);
			this.nudScoreConsititution.Leave += new System.EventHandler(this.nudScore_ValueChanged);
			// 
			// nudScoreDexterity
			// 
			resources.ApplyResources(this.nudScoreDexterity, "nudScoreDexterity");
			this.nudScoreDexterity.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudScoreDexterity.Name = "nudScoreDexterity";
			this.nudScoreDexterity.ValueChanged += new System.EventHandler(this.nudScore_ValueChanged);
			this.nudScoreDexterity.Leave += new System.EventHandler(this.nudScore_ValueChanged);
			// 
			// labelScoresScore
			// 
			resources.ApplyResources(this.labelScoresScore, "labelScoresScore");
			this.labelScoresScore.Name = "labelScoresScore";
			// 
			// nudScoreStrength
			// 
			resources.ApplyResources(this.nudScoreStrength, "nudScoreStrength");
			this.nudScoreStrength.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudScoreStrength.Name = "nudScoreStrength";
			this.nudScoreStrength.ValueChanged += new System.EventHandler(this.nudScore_ValueChanged);
			this.nudScoreStrength.Leave += new System.EventHandler(this.nudScore_ValueChanged);
			// 
			// labelCharisma
			// 
			resources.ApplyResources(this.labelCharisma, "labelCharisma");
			this.labelCharisma.Name = "labelCharisma";
			// 
			// labelWisdom
			// 
			resources.ApplyResources(this.labelWisdom, "labelWisdom");
			this.labelWisdom.Name = "labelWisdom";
			// 
			// labelIntelligence
			// 
			resources.ApplyResources(this.labelIntelligence, "labelIntelligence");
			this.labelIntelligence.Name = "labelIntelligence";
			// 
			// labelConstitution
			// 
			resources.ApplyResources(this.labelConstitution, "labelConstitution");
			this.labelConstitution.Name = "labelConstitution";
			// 
			// labelDexterity
			// 
			resources.ApplyResources(this.labelDexterity, "labelDexterity");
			this.labelDexterity.Name = "labelDexterity";
			// 
			// labelScoresStrength
			// 
			resources.ApplyResources(this.labelScoresStrength, "labelScoresStrength");
			this.labelScoresStrength.Name = "labelScoresStrength";
			// 
			// nudScoreWisdom
			// 
			resources.ApplyResources(this.nudScoreWisdom, "nudScoreWisdom");
			this.nudScoreWisdom.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudScoreWisdom.Name = "nudScoreWisdom";
			this.nudScoreWisdom.ValueChanged += new System.EventHandler(this.nudScore_ValueChanged);
			this.nudScoreWisdom.Leave += new System.EventHandler(this.nudScore_ValueChanged);
			// 
			// nudScoreCharisma
			// 
			resources.ApplyResources(this.nudScoreCharisma, "nudScoreCharisma");
			this.nudScoreCharisma.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.nudScoreCharisma.Name = "nudScoreCharisma";
			this.nudScoreCharisma.ValueChanged += new System.EventHandler(this.nudScore_ValueChanged);
			this.nudScoreCharisma.Leave += new System.EventHandler(this.nudScore_ValueChanged);
			// 
			// tbRacialModWisdom
			// 
			resources.ApplyResources(this.tbRacialModWisdom, "tbRacialModWisdom");
			this.tbRacialModWisdom.Name = "tbRacialModWisdom";
			this.tbRacialModWisdom.ReadOnly = true;
			// 
			// tbRacialModCharisma
			// 
			resources.ApplyResources(this.tbRacialModCharisma, "tbRacialModCharisma");
			this.tbRacialModCharisma.Name = "tbRacialModCharisma";
			this.tbRacialModCharisma.ReadOnly = true;
			// 
			// tbTotalIntelligence
			// 
			resources.ApplyResources(this.tbTotalIntelligence, "tbTotalIntelligence");
			this.tbTotalIntelligence.Name = "tbTotalIntelligence";
			this.tbTotalIntelligence.ReadOnly = true;
			// 
			// tbTotalWisdom
			// 
			resources.ApplyResources(this.tbTotalWisdom, "tbTotalWisdom");
			this.tbTotalWisdom.Name = "tbTotalWisdom";
			this.tbTotalWisdom.ReadOnly = true;
			// 
			// tbTotalCharisma
			// 
			resources.ApplyResources(this.tbTotalCharisma, "tbTotalCharisma");
			this.tbTotalCharisma.Name = "tbTotalCharisma";
			this.tbTotalCharisma.ReadOnly = true;
			// 
			// labelScoresBonus
			// 
			resources.ApplyResources(this.labelScoresBonus, "labelScoresBonus");
			this.labelScoresBonus.Name = "labelScoresBonus";
			// 
			// tbBonusConstitution
			// 
			resources.ApplyResources(this.tbBonusConstitution, "tbBonusConstitution");
			this.tbBonusConstitution.Name = "tbBonusConstitution";
			this.tbBonusConstitution.ReadOnly = true;
			// 
			// tbBonusIntelligence
			// 
			resources.ApplyResources(this.tbBonusIntelligence, "tbBonusIntelligence");
			this.tbBonusIntelligence.Name = "tbBonusIntelligence";
			this.tbBonusIntelligence.ReadOnly = true;
			// 
			// tbBonusWisdom
			// 
			resources.ApplyResources(this.tbBonusWisdom, "tbBonusWisdom");
			this.tbBonusWisdom.Name = "tbBonusWisdom";
			this.tbBonusWisdom.ReadOnly = true;
			// 
			// tbBonusCharisma
			// 
			resources.ApplyResources(this.tbBonusCharisma, "tbBonusCharisma");
			this.tbBonusCharisma.Name = "tbBonusCharisma";
			this.tbBonusCharisma.ReadOnly = true;
			// 
			// gbSavingThrows
			// 
			this.gbSavingThrows.Controls.Add(this.labalOtherMod);
			this.gbSavingThrows.Controls.Add(this.tbSaveOtherModWill);
			this.gbSavingThrows.Controls.Add(this.tbSaveOtherModReflex);
			this.gbSavingThrows.Controls.Add(this.tbSaveOtherModFortitude);
			this.gbSavingThrows.Controls.Add(this.nudSaveBonusFortitude);
			this.gbSavingThrows.Controls.Add(this.tbSaveAbilityModReflex);
			this.gbSavingThrows.Controls.Add(this.tbSaveAbilityModFortitude);
			this.gbSavingThrows.Controls.Add(this.tbSaveBaseWill);
			this.gbSavingThrows.Controls.Add(this.tbSaveBaseReflex);
			this.gbSavingThrows.Controls.Add(this.tbSaveBaseFortitude);
			this.gbSavingThrows.Controls.Add(this.tbSaveTotalReflex);
			this.gbSavingThrows.Controls.Add(this.tbSaveTotalForitude);
			this.gbSavingThrows.Controls.Add(this.labelSaveTotal);
			this.gbSavingThrows.Controls.Add(this.labelSaveAbilityModifier);
			this.gbSavingThrows.Controls.Add(this.labelSaveUserModifier);
			this.gbSavingThrows.Controls.Add(this.labelSaveBase);
			this.gbSavingThrows.Controls.Add(this.labelWill);
			this.gbSavingThrows.Controls.Add(this.labelReflex);
			this.gbSavingThrows.Controls.Add(this.labelFortitude);
			this.gbSavingThrows.Controls.Add(this.tbSaveTotalWill);
			this.gbSavingThrows.Controls.Add(this.tbSaveAbilityModWill);
			this.gbSavingThrows.Controls.Add(this.nudSaveBonusReflex);
			this.gbSavingThrows.Controls.Add(this.nudSaveBonusWill);
			resources.ApplyResources(this.gbSavingThrows, "gbSavingThrows");
			this.gbSavingThrows.Name = "gbSavingThrows";
			this.gbSavingThrows.TabStop = false;
			// 
			// labalOtherMod
			// 
			resources.ApplyResources(this.labalOtherMod, "labalOtherMod");
			this.labalOtherMod.Name = "labalOtherMod";
			// 
			// tbSaveOtherModWill
			// 
			resources.ApplyResources(this.tbSaveOtherModWill, "tbSaveOtherModWill");
			this.tbSaveOtherModWill.Name = "tbSaveOtherModWill";
			this.tbSaveOtherModWill.ReadOnly = true;
			// 
			// tbSaveOtherModReflex
			// 
			resources.ApplyResources(this.tbSaveOtherModReflex, "tbSaveOtherModReflex");
			this.tbSaveOtherModReflex.Name = "tbSaveOtherModReflex";
			this.tbSaveOtherModReflex.ReadOnly = true;
			// 
			// tbSaveOtherModFortitude
			// 
			resources.ApplyResources(this.tbSaveOtherModFortitude, "tbSaveOtherModFortitude");
			this.tbSaveOtherModFortitude.Name = "tbSaveOtherModFortitude";
			this.tbSaveOtherModFortitude.ReadOnly = true;
			// 
			// nudSaveBonusFortitude
			// 
			resources.ApplyResources(this.nudSaveBonusFortitude, "nudSaveBonusFortitude");
			this.nudSaveBonusFortitude.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
			this.nudSaveBonusFortitude.Name = "nudSaveBonusFortitude";
			this.nudSaveBonusFortitude.ValueChanged += new System.EventHandler(this.nudSave_ValueChanged);
			this.nudSaveBonusFortitude.Leave += new System.EventHandler(this.nudSave_ValueChanged);
			// 
			// tbSaveAbilityModReflex
			// 
			resources.ApplyResources(this.tbSaveAbilityModReflex, "tbSaveAbilityModReflex");
			this.tbSaveAbilityModReflex.Name = "tbSaveAbilityModReflex";
			this.tbSaveAbilityModReflex.ReadOnly = true;
			// 
			// tbSaveAbilityModFortitude
			// 
			resources.ApplyResources(this.tbSaveAbilityModFortitude, "tbSaveAbilityModFortitude");
			this.tbSaveAbilityModFortitude.Name = "tbSaveAbilityModFortitude";
			this.tbSaveAbilityModFortitude.ReadOnly = true;
			// 
			// tbSaveBaseWill
			// 
			resources.ApplyResources(this.tbSaveBaseWill, "tbSaveBaseWill");
			this.tbSaveBaseWill.Name = "tbSaveBaseWill";
			this.tbSaveBaseWill.ReadOnly = true;
			// 
			// tbSaveBaseReflex
			// 
			resources.ApplyResources(this.tbSaveBaseReflex, "tbSaveBaseReflex");
			this.tbSaveBaseReflex.Name = "tbSaveBaseReflex";
			this.tbSaveBaseReflex.ReadOnly = true;
			// 
			// tbSaveBaseFortitude
			// 
			resources.ApplyResources(this.tbSaveBaseFortitude, "tbSaveBaseFortitude");
			this.tbSaveBaseFortitude.Name = "tbSaveBaseFortitude";
			this.tbSaveBaseFortitude.ReadOnly = true;
			// 
			// tbSaveTotalReflex
			// 
			resources.ApplyResources(this.tbSaveTotalReflex, "tbSaveTotalReflex");
			this.tbSaveTotalReflex.Name = "tbSaveTotalReflex";
			this.tbSaveTotalReflex.ReadOnly = true;
			// 
			// tbSaveTotalForitude
			// 
			resources.ApplyResources(this.tbSaveTotalForitude, "tbSaveTotalForitude");
			this.tbSaveTotalForitude.Name = "tbSaveTotalForitude";
			this.tbSaveTotalForitude.ReadOnly = true;
			// 
			// labelSaveTotal
			// 
			resources.ApplyResources(this.labelSaveTotal, "labelSaveTotal");
			this.labelSaveTotal.Name = "labelSaveTotal";
			// 
			// labelSaveAbilityModifier
			// 
			resources.ApplyResources(this.labelSaveAbilityModifier, "labelSaveAbilityModifier");
			this.labelSaveAbilityModifier.Name = "labelSaveAbilityModifier";
			// 
			// labelSaveUserModifier
			// 
			resources.ApplyResources(this.labelSaveUserModifier, "labelSaveUserModifier");
			this.labelSaveUserModifier.Name = "labelSaveUserModifier";
			// 
			// labelSaveBase
			// 
			resources.ApplyResources(this.labelSaveBase, "labelSaveBase");
			this.labelSaveBase.Name = "labelSaveBase";
			// 
			// labelWill
			// 
			resources.ApplyResources(this.labelWill, "labelWill");
			this.labelWill.Name = "labelWill";
			// 
			// labelReflex
			// 
			resources.ApplyResources(this.labelReflex, "labelReflex");
			this.labelReflex.Name = "labelReflex";
			// 
			// labelFortitude
			// 
			resources.ApplyResources(this.labelFortitude, "labelFortitude");
			this.labelFortitude.Name = "labelFortitude";
			// 
			// tbSaveTotalWill
			// 
			resources.ApplyResources(this.tbSaveTotalWill, "tbSaveTotalWill");
			this.tbSaveTotalWill.Name = "tbSaveTotalWill";
			this.tbSaveTotalWill.ReadOnly = true;
			// 
			// tbSaveAbilityModWill
			// 
			resources.ApplyResources(this.tbSaveAbilityModWill, "tbSaveAbilityModWill");
			this.tbSaveAbilityModWill.Name = "tbSaveAbilityModWill";
			this.tbSaveAbilityModWill.ReadOnly = true;
			// 
			// nudSaveBonusReflex
			// 
			resources.ApplyResources(this.nudSaveBonusReflex, "nudSaveBonusReflex");
			this.nudSaveBonusReflex.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
			this.nudSaveBonusReflex.Name = "nudSaveBonusReflex";
			this.nudSaveBonusReflex.ValueChanged += new System.EventHandler(this.nudSave_ValueChanged);
			this.nudSaveBonusReflex.Leave += new System.EventHandler(this.nudSave_ValueChanged);
			// 
			// nudSaveBonusWill
			// 
			resources.ApplyResources(this.nudSaveBonusWill, "nudSaveBonusWill");
			this.nudSaveBonusWill.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
			this.nudSaveBonusWill.Name = "nudSaveBonusWill";
			this.nudSaveBonusWill.ValueChanged += new System.EventHandler(this.nudSave_ValueChanged);
			this.nudSaveBonusWill.Leave += new System.EventHandler(this.nudSave_ValueChanged);
			// 
			// panelCreatureStats
			// 
			resources.ApplyResources(this.panelCreatureStats, "panelCreatureStats");
			this.panelCreatureStats.Controls.Add(this.groupboxAttacks);
			this.panelCreatureStats.Controls.Add(this.gbArmorClass);
			this.panelCreatureStats.Controls.Add(this.gbHitPoints);
			this.panelCreatureStats.Controls.Add(this.gbSavingThrows);
			this.panelCreatureStats.Controls.Add(this.groupboxAbilityScores);
			this.panelCreatureStats.Name = "panelCreatureStats";
			// 
			// groupboxAttacks
			// 
			this.groupboxAttacks.Controls.Add(this.tbAttacksPerRound);
			this.groupboxAttacks.Controls.Add(this.labelAttacksPerRound);
			this.groupboxAttacks.Controls.Add(this.labelTotalBonus);
			this.groupboxAttacks.Controls.Add(this.labelOtherMod);
			this.groupboxAttacks.Controls.Add(this.labelAttackSizeMod);
			this.groupboxAttacks.Controls.Add(this.labelAttackStatMod);
			this.groupboxAttacks.Controls.Add(this.labelAttackBase);
			this.groupboxAttacks.Controls.Add(this.tbAttackRangedTotal);
			this.groupboxAttacks.Controls.Add(this.tbAttackRangedOtherMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackRangedSizeMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackRangedStatMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackRangedBase);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleeOffhandTotal);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleeOffhandSizeMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleeOffhandOtherMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleeOffhandStatMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleeOffhandBase);
			this.groupboxAttacks.Controls.Add(this.labelAttackRanged);
			this.groupboxAttacks.Controls.Add(this.labelAttackMeleeOffhand);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleePrimarySizeMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleePrimaryBase);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleePrimaryOtherMod);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleePrimaryTotal);
			this.groupboxAttacks.Controls.Add(this.tbAttackMeleePrimaryStatMod);
			this.groupboxAttacks.Controls.Add(this.labelAttackMeleePrimary);
			resources.ApplyResources(this.groupboxAttacks, "groupboxAttacks");
			this.groupboxAttacks.Name = "groupboxAttacks";
			this.groupboxAttacks.TabStop = false;
			// 
			// tbAttacksPerRound
			// 
			resources.ApplyResources(this.tbAttacksPerRound, "tbAttacksPerRound");
			this.tbAttacksPerRound.Name = "tbAttacksPerRound";
			this.tbAttacksPerRound.ReadOnly = true;
			// 
			// labelAttacksPerRound
			// 
			resources.ApplyResources(this.labelAttacksPerRound, "labelAttacksPerRound");
			this.labelAttacksPerRound.Name = "labelAttacksPerRound";
			// 
			// labelTotalBonus
			// 
			resources.ApplyResources(this.labelTotalBonus, "labelTotalBonus");
			this.labelTotalBonus.Name = "labelTotalBonus";
			// 
			// labelOtherMod
			// 
			resources.ApplyResources(this.labelOtherMod, "labelOtherMod");
			this.labelOtherMod.Name = "labelOtherMod";
			// 
			// labelAttackSizeMod
			// 
			resources.ApplyResources(this.labelAttackSizeMod, "labelAttackSizeMod");
			this.labelAttackSizeMod.Name = "labelAttackSizeMod";
			// 
			// labelAttackStatMod
			// 
			resources.ApplyResources(this.labelAttackStatMod, "labelAttackStatMod");
			this.labelAttackStatMod.Name = "labelAttackStatMod";
			// 
			// labelAttackBase
			// 
			resources.ApplyResources(this.labelAttackBase, "labelAttackBase");
			this.labelAttackBase.Name = "labelAttackBase";
			// 
			// tbAttackRangedTotal
			// 
			resources.ApplyResources(this.tbAttackRangedTotal, "tbAttackRangedTotal");
			this.tbAttackRangedTotal.Name = "tbAttackRangedTotal";
			this.tbAttackRangedTotal.ReadOnly = true;
			// 
			// tbAttackRangedOtherMod
			// 
			resources.ApplyResources(this.tbAttackRangedOtherMod, "tbAttackRangedOtherMod");
			this.tbAttackRangedOtherMod.Name = "tbAttackRangedOtherMod";
			this.tbAttackRangedOtherMod.ReadOnly = true;
			// 
			// tbAttackRangedSizeMod
			// 
			resources.ApplyResources(this.tbAttackRangedSizeMod, "tbAttackRangedSizeMod");
			this.tbAttackRangedSizeMod.Name = "tbAttackRangedSizeMod";
			this.tbAttackRangedSizeMod.ReadOnly = true;
			// 
			// tbAttackRangedStatMod
			// 
			resources.ApplyResources(this.tbAttackRangedStatMod, "tbAttackRangedStatMod");
			this.tbAttackRangedStatMod.Name = "tbAttackRangedStatMod";
			this.tbAttackRangedStatMod.ReadOnly = true;
			// 
			// tbAttackRangedBase
			// 
			resources.ApplyResources(this.tbAttackRangedBase, "tbAttackRangedBase");
			this.tbAttackRangedBase.Name = "tbAttackRangedBase";
			this.tbAttackRangedBase.ReadOnly = true;
			// 
			// tbAttackMeleeOffhandTotal
			// 
			resources.ApplyResources(this.tbAttackMeleeOffhandTotal, "tbAttackMeleeOffhandTotal");
			this.tbAttackMeleeOffhandTotal.Name = "tbAttackMeleeOffhandTotal";
			this.tbAttackMeleeOffhandTotal.ReadOnly = true;
			// 
			// tbAttackMeleeOffhandSizeMod
			// 
			resources.ApplyResources(this.tbAttackMeleeOffhandSizeMod, "tbAttackMeleeOffhandSizeMod");
			this.tbAttackMeleeOffhandSizeMod.Name = "tbAttackMeleeOffhandSizeMod";
			this.tbAttackMeleeOffhandSizeMod.ReadOnly = true;
			// 
			// tbAttackMeleeOffhandOtherMod
			// 
			resources.ApplyResources(this.tbAttackMeleeOffhandOtherMod, "tbAttackMeleeOffhandOtherMod");
			this.tbAttackMeleeOffhandOtherMod.Name = "tbAttackMeleeOffhandOtherMod";
			this.tbAttackMeleeOffhandOtherMod.ReadOnly = true;
			// 
			// tbAttackMeleeOffhandStatMod
			// 
			resources.ApplyResources(this.tbAttackMeleeOffhandStatMod, "tbAttackMeleeOffhandStatMod");
			this.tbAttackMeleeOffhandStatMod.Name = "tbAttackMeleeOffhandStatMod";
			this.tbAttackMeleeOffhandStatMod.ReadOnly = true;
			// 
			// tbAttackMeleeOffhandBase
			// 
			resources.ApplyResources(this.tbAttackMeleeOffhandBase, "tbAttackMeleeOffhandBase");
			this.tbAttackMeleeOffhandBase.Name = "tbAttackMeleeOffhandBase";
			this.tbAttackMeleeOffhandBase.ReadOnly = true;
			// 
			// labelAttackRanged
			// 
			resources.ApplyResources(this.labelAttackRanged, "labelAttackRanged");
			this.labelAttackRanged.Name = "labelAttackRanged";
			// 
			// labelAttackMeleeOffhand
			// 
			resources.ApplyResources(this.labelAttackMeleeOffhand, "labelAttackMeleeOffhand");
			this.labelAttackMeleeOffhand.Name = "labelAttackMeleeOffhand";
			// 
			// tbAttackMeleePrimarySizeMod
			// 
			resources.ApplyResources(this.tbAttackMeleePrimarySizeMod, "tbAttackMeleePrimarySizeMod");
			this.tbAttackMeleePrimarySizeMod.Name = "tbAttackMeleePrimarySizeMod";
			this.tbAttackMeleePrimarySizeMod.ReadOnly = true;
			// 
			// tbAttackMeleePrimaryBase
			// 
			resources.ApplyResources(this.tbAttackMeleePrimaryBase, "tbAttackMeleePrimaryBase");
			this.tbAttackMeleePrimaryBase.Name = "tbAttackMeleePrimaryBase";
			this.tbAttackMeleePrimaryBase.ReadOnly = true;
			// 
			// tbAttackMeleePrimaryOtherMod
			// 
			resources.ApplyResources(this.tbAttackMeleePrimaryOtherMod, "tbAttackMeleePrimaryOtherMod");
			this.tbAttackMeleePrimaryOtherMod.Name = "tbAttackMeleePrimaryOtherMod";
			this.tbAttackMeleePrimaryOtherMod.ReadOnly = true;
			// 
			// tbAttackMeleePrimaryTotal
			// 
			resources.ApplyResources(this.tbAttackMeleePrimaryTotal, "tbAttackMeleePrimaryTotal");
			this.tbAttackMeleePrimaryTotal.Name = "tbAttackMeleePrimaryTotal";
			this.tbAttackMeleePrimaryTotal.ReadOnly = true;
			// 
			// tbAttackMeleePrimaryStatMod
			// 
			resources.ApplyResources(this.tbAttackMeleePrimaryStatMod, "tbAttackMeleePrimaryStatMod");
			this.tbAttackMeleePrimaryStatMod.Name = "tbAttackMeleePrimaryStatMod";
			this.tbAttackMeleePrimaryStatMod.ReadOnly = true;
			// 
			// labelAttackMeleePrimary
			// 
			resources.ApplyResources(this.labelAttackMeleePrimary, "labelAttackMeleePrimary");
			this.labelAttackMeleePrimary.Name = "labelAttackMeleePrimary";
			// 
			// gbArmorClass
			// 
			this.gbArmorClass.Controls.Add(this.nudACNatural);
			this.gbArmorClass.Controls.Add(this.tbACTotal);
			this.gbArmorClass.Controls.Add(this.tbACEquipBonus);
			this.gbArmorClass.Controls.Add(this.tbACSizeMod);
			this.gbArmorClass.Controls.Add(this.tbACDexBonus);
			this.gbArmorClass.Controls.Add(this.tbACBase);
			this.gbArmorClass.Controls.Add(this.labelACTotal);
			this.gbArmorClass.Controls.Add(this.labelACEquiptmentBonus);
			this.gbArmorClass.Controls.Add(this.labelACSizeMod);
			this.gbArmorClass.Controls.Add(this.labelACDexBonus);
			this.gbArmorClass.Controls.Add(this.labelACBase);
			this.gbArmorClass.Controls.Add(this.labelACNatural);
			resources.ApplyResources(this.gbArmorClass, "gbArmorClass");
			this.gbArmorClass.Name = "gbArmorClass";
			this.gbArmorClass.TabStop = false;
			// 
			// nudACNatural
			// 
			resources.ApplyResources(this.nudACNatural, "nudACNatural");
			this.nudACNatural.Name = "nudACNatural";
			this.nudACNatural.ValueChanged += new System.EventHandler(this.nudACNatural_ValueChanged);
			this.nudACNatural.Leave += new System.EventHandler(this.nudACNatural_ValueChanged);
			// 
			// tbACTotal
			// 
			resources.ApplyResources(this.tbACTotal, "tbACTotal");
			this.tbACTotal.Name = "tbACTotal";
			this.tbACTotal.ReadOnly = true;
			// 
			// tbACEquipBonus
			// 
			resources.ApplyResources(this.tbACEquipBonus, "tbACEquipBonus");
			this.tbACEquipBonus.Name = "tbACEquipBonus";
			this.tbACEquipBonus.ReadOnly = true;
			// 
			// tbACSizeMod
			// 
			resources.ApplyResources(this.tbACSizeMod, "tbACSizeMod");
			this.tbACSizeMod.Name = "tbACSizeMod";
			this.tbACSizeMod.ReadOnly = true;
			// 
			// tbACDexBonus
			// 
			resources.ApplyResources(this.tbACDexBonus, "tbACDexBonus");
			this.tbACDexBonus.Name = "tbACDexBonus";
			this.tbACDexBonus.ReadOnly = true;
			// 
			// tbACBase
			// 
			resources.ApplyResources(this.tbACBase, "tbACBase");
			this.tbACBase.Name = "tbACBase";
			this.tbACBase.ReadOnly = true;
			// 
			// labelACTotal
			// 
			resources.ApplyResources(this.labelACTotal, "labelACTotal");
			this.labelACTotal.Name = "labelACTotal";
			// 
			// labelACEquiptmentBonus
			// 
			resources.ApplyResources(this.labelACEquiptmentBonus, "labelACEquiptmentBonus");
			this.labelACEquiptmentBonus.Name = "labelACEquiptmentBonus";
			// 
			// labelACSizeMod
			// 
			resources.ApplyResources(this.labelACSizeMod, "labelACSizeMod");
			this.labelACSizeMod.Name = "labelACSizeMod";
			// 
			// labelACDexBonus
			// 
			resources.ApplyResources(this.labelACDexBonus, "labelACDexBonus");
			this.labelACDexBonus.Name = "labelACDexBonus";
			// 
			// labelACBase
			// 
			resources.ApplyResources(this.labelACBase, "labelACBase");
			this.labelACBase.Name = "labelACBase";
			// 
			// labelACNatural
			// 
			resources.ApplyResources(this.labelACNatural, "labelACNatural");
			this.labelACNatural.Name = "labelACNatural";
			// 
			// gbHitPoints
			// 
			this.gbHitPoints.Controls.Add(this.buttonHitpointsResetHalf);
			this.gbHitPoints.Controls.Add(this.buttonHitpointsResetMax);
			this.gbHitPoints.Controls.Add(this.nudHitpointCurrent);
			this.gbHitPoints.Controls.Add(this.labelHitpointCurrent);
			this.gbHitPoints.Controls.Add(this.tbHitpointTotal);
			this.gbHitPoints.Controls.Add(this.labelHitpointTotal);
			this.gbHitPoints.Controls.Add(this.labelHitpointOtherBonus);
			this.gbHitPoints.Controls.Add(this.tbHitpointOtherBonuses);
			this.gbHitPoints.Controls.Add(this.tbHitpointClassLevelBonuses);
			this.gbHitPoints.Controls.Add(this.labelHitpointClassLevelBonuses);
			this.gbHitPoints.Controls.Add(this.labelHitpointBase);
			this.gbHitPoints.Controls.Add(this.nudHitpointBase);
			resources.ApplyResources(this.gbHitPoints, "gbHitPoints");
			this.gbHitPoints.Name = "gbHitPoints";
			this.gbHitPoints.TabStop = false;
			// 
			// buttonHitpointsResetHalf
			// 
			resources.ApplyResources(this.buttonHitpointsResetHalf, "buttonHitpointsResetHalf");
			this.buttonHitpointsResetHalf.Name = "buttonHitpointsResetHalf";
			this.buttonHitpointsResetHalf.Click += new System.EventHandler(this.buttonHitpointsResetHalf_Click);
			// 
			// buttonHitpointsResetMax
			// 
			resources.ApplyResources(this.buttonHitpointsResetMax, "buttonHitpointsResetMax");
			this.buttonHitpointsResetMax.Name = "buttonHitpointsResetMax";
			this.buttonHitpointsResetMax.Click += new System.EventHandler(this.buttonHitpointsReset_Click);
			// 
			// nudHitpointCurrent
			// 
			resources.ApplyResources(this.nudHitpointCurrent, "nudHitpointCurrent");
			this.nudHitpointCurrent.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.nudHitpointCurrent.Name = "nudHitpointCurrent";
			this.nudHitpointCurrent.ValueChanged += new System.EventHandler(this.nudHitpointCurrent_ValueChanged);
			// 
			// labelHitpointCurrent
			// 
			resources.ApplyResources(this.labelHitpointCurrent, "labelHitpointCurrent");
			this.labelHitpointCurrent.Name = "labelHitpointCurrent";
			// 
			// tbHitpointTotal
			// 
			resources.ApplyResources(this.tbHitpointTotal, "tbHitpointTotal");
			this.tbHitpointTotal.Name = "tbHitpointTotal";
			this.tbHitpointTotal.ReadOnly = true;
			// 
			// labelHitpointTotal
			// 
			resources.ApplyResources(this.labelHitpointTotal, "labelHitpointTotal");
			this.labelHitpointTotal.Name = "labelHitpointTotal";
			// 
			// labelHitpointOtherBonus
			// 
			resources.ApplyResources(this.labelHitpointOtherBonus, "labelHitpointOtherBonus");
			this.labelHitpointOtherBonus.Name = "labelHitpointOtherBonus";
			// 
			// tbHitpointOtherBonuses
			// 
			resources.ApplyResources(this.tbHitpointOtherBonuses, "tbHitpointOtherBonuses");
			this.tbHitpointOtherBonuses.Name = "tbHitpointOtherBonuses";
			this.tbHitpointOtherBonuses.ReadOnly = true;
			// 
			// tbHitpointClassLevelBonuses
			// 
			resources.ApplyResources(this.tbHitpointClassLevelBonuses, "tbHitpointClassLevelBonuses");
			this.tbHitpointClassLevelBonuses.Name = "tbHitpointClassLevelBonuses";
			this.tbHitpointClassLevelBonuses.ReadOnly = true;
			// 
			// labelHitpointClassLevelBonuses
			// 
			resources.ApplyResources(this.labelHitpointClassLevelBonuses, "labelHitpointClassLevelBonuses");
			this.labelHitpointClassLevelBonuses.Name = "labelHitpointClassLevelBonuses";
			// 
			// labelHitpointBase
			// 
			resources.ApplyResources(this.labelHitpointBase, "labelHitpointBase");
			this.labelHitpointBase.Name = "labelHitpointBase";
			// 
			// nudHitpointBase
			// 
			resources.ApplyResources(this.nudHitpointBase, "nudHitpointBase");
			this.nudHitpointBase.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.nudHitpointBase.Name = "nudHitpointBase";
			this.nudHitpointBase.ValueChanged += new System.EventHandler(this.nudHitpointBase_ValueChanged);
			this.nudHitpointBase.Leave += new System.EventHandler(this.nudHitpointBase_ValueChanged);
			// 
			// NWN2CreatureStatistics
			// 
			this.Controls.Add(this.panelCreatureStats);
			this.Name = "NWN2CreatureStatistics";
			resources.ApplyResources(this, "$this");
			this.VisibleChanged += new System.EventHandler(this.NWN2CreatureStatistics_VisibleChanged);
			this.Load += new System.EventHandler(this.NWN2CreatureStatistics_Load);
			this.groupboxAbilityScores.ResumeLayout(false);
			this.groupboxAbilityScores.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreIntelligence)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreConsititution)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreDexterity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreStrength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreWisdom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudScoreCharisma)).EndInit();
			this.gbSavingThrows.ResumeLayout(false);
			this.gbSavingThrows.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSaveBonusFortitude)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSaveBonusReflex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSaveBonusWill)).EndInit();
			this.panelCreatureStats.ResumeLayout(false);
			this.groupboxAttacks.ResumeLayout(false);
			this.groupboxAttacks.PerformLayout();
			this.gbArmorClass.ResumeLayout(false);
			this.gbArmorClass.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudACNatural)).EndInit();
			this.gbHitPoints.ResumeLayout(false);
			this.gbHitPoints.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHitpointCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHitpointBase)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		
		#region SetEnabledState
		/// <summary>
		/// Enables or disables the controls on the panel
		/// </summary>
		/// <param name="bEnable">True to enable the controls, false to disable them.</param>
		private void SetEnabledState( bool bEnable )
		{
			// In Windows Forms a disabled group box also makes each contained control report
			// Enabled as false. The edit handlers' Enabled checks therefore fail for the whole
			// panel while it is disabled.
			groupboxAbilityScores.Enabled = bEnable;
			groupboxAttacks.Enabled = bEnable;
			gbArmorClass.Enabled = bEnable;
			gbHitPoints.Enabled = bEnable;
			gbSavingThrows.Enabled = bEnable;
		}
		#endregion

		#region Utility Functions
		
		/// <summary>
		/// Every Assign helper follows this pattern. It writes to the template only when exactly
		/// one creature template is selected, and does nothing otherwise, then refreshes the
		/// derived text from the updated template.
		/// </summary>
		private void AssignAttributeToSelected( ATTRIBUTE eAttribute, byte uValue )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null != oTemplate )
			{
				oTemplate.SetAttribute( eAttribute, uValue );
				UpdateDerivedStats( oTemplate );
			}
		}

		private void AssignSaveBonusToSelected( SAVING_THROW eSavingThrow, short nValue )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null != oTemplate )
			{
				oTemplate.SetSavingThrowBonus( eSavingThrow, nValue );
				UpdateDerivedStats( oTemplate );
			}
		}

		private void AssignBaseHitpointsToSelected( int nValue )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null != oTemplate)
			{
				// The box Maximum of 9999 keeps this cast to short in range.
				oTemplate.BaseHitPoints = (short)nValue;
				UpdateDerivedStats( oTemplate );
			}
		}

		private void AssignCurrentHitpointsToSelected( int nValue )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null != oTemplate )
			{
				oTemplate.CurrentHitPoints = (short)nValue;
				UpdateDerivedStats( oTemplate );
			}
		}

		private void AssignNaturalACToSelected( int nValue )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null != oTemplate )
			{
				// Natural AC is stored as a byte, so the box's range must stay within 0 to 255.
				oTemplate.NaturalAC = (byte)nValue;
				UpdateDerivedStats( oTemplate );
			}
		}

		/// <summary>
		/// Replaces base hit points with a value computed from the creature's hit dice, maximum or
		/// half depending on bMax. SyncCurrentHitpointsToMax then sets current hit points to the
		/// new total and refreshes the panel.
		/// </summary>
		private void ResetHitpointsForSelected( bool bMax )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null == oTemplate )
			{
				return;
			}
			
			using( NWN2_CreatureStatsCore rCoreStats = oTemplate.m_cCreatureData.GetStatsCore() )
			{
				int nInitialHitpoints = 1;
				if( bMax )
				{
					nInitialHitpoints = rCoreStats.CalcMaxHitpointsFromHitDice();
				}
				else
				{
					nInitialHitpoints = rCoreStats.CalcHalfHitpointsFromHitDice();
				}

				// The base box is not written directly; it is refilled through UpdateFromObject
				// inside SyncCurrentHitpointsToMax.
				oTemplate.BaseHitPoints = (short)nInitialHitpoints;

				// Called while this stats core is still open; SyncCurrentHitpointsToMax opens its
				// own.
				SyncCurrentHitpointsToMax();
			}
		}

		/// <summary>
		/// Sets both current and charsheet hit points to base + stat mods + feat mods. For example,
		/// base 20, stat mod 4 and feat bonus 3 set both to 27.
		/// </summary>
		private void SyncCurrentHitpointsToMax()
		{
			NWN2CreatureTemplate oTemplate = GetSelectedCreatureTemplate();
			if( null == oTemplate )
			{
				return;
			}

			// Stats core!
			using( NWN2_CreatureStatsCore oStatsCore = oTemplate.m_cCreatureData.GetStatsCore() )
			{
				short nBaseHitpoints = oTemplate.BaseHitPoints;
				int nMod = oStatsCore.CalcHitPointModsFromStats();
				int nBonus = oStatsCore.CalcHitPointModsFromFeats( NWN2RulesLib.TRUE );
				int nTotal = nBaseHitpoints + nMod + nBonus;

				oTemplate.CurrentHitPoints = (short)nTotal;
				oTemplate.CharsheetHitPoints = (short)nTotal;

				// Rereading the boxes runs with m_bInUpdate set, so nudHitpointBase_ValueChanged
				// neither stores the base nor syncs again.
				UpdateFromObject( oTemplate );
			}
		}

		/// <summary>
		/// Returns null for no selection, a multi-selection or a non-creature object, and every
		/// Assign helper treats null as nothing to do.
		/// </summary>
		private NWN2CreatureTemplate GetSelectedCreatureTemplate()
		{
			if( null != m_oSelectedObjects && 1 == m_oSelectedObjects.Length )
			{
				return m_oSelectedObjects[0] as NWN2CreatureTemplate;
			}

			return null;
		}

		#endregion

		#region Events

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void NWN2CreatureStatistics_Load( object sender, EventArgs e )
		{
			// At design time the tables are never built and m_bLoaded stays false, so every
			// handler and update is skipped.
			if( false == CommonUtils.DesignMode )
			{
				// Column order follows StatColumns: score, racial mod, total, bonus. Row order
				// follows the ability index 0 to 5.
				m_oStatControls = new object[4,6];
				m_oStatControls[0, 0] = nudScoreStrength;
				m_oStatControls[0, 1] = nudScoreDexterity;
				m_oStatControls[0, 2] = nudScoreConsititution;
				m_oStatControls[0, 3] = nudScoreIntelligence;
				m_oStatControls[0, 4] = nudScoreWisdom;
				m_oStatControls[0, 5] = nudScoreCharisma;
				m_oStatControls[1, 0] =	tbRacialModStrength;
				m_oStatControls[1, 1] =	tbRacialModDexterity;
				m_oStatControls[1, 2] =	tbRacialModConstitution;
				m_oStatControls[1, 3] =	tbRacialModIntelligence;
				m_oStatControls[1, 4] =	tbRacialModWisdom;
				m_oStatControls[1, 5] =	tbRacialModCharisma;
				m_oStatControls[2, 0] =	tbTotalStrength;
				m_oStatControls[2, 1] =	tbTotalDexterity;
				m_oStatControls[2, 2] =	tbTotalConstitution;
				m_oStatControls[2, 3] =	tbTotalIntelligence;
				m_oStatControls[2, 4] =	tbTotalWisdom;
				m_oStatControls[2, 5] =	tbTotalCharisma;
				m_oStatControls[3, 0] =	tbBonusStrength;
				m_oStatControls[3, 1] =	tbBonusDexterity;
				m_oStatControls[3, 2] =	tbBonusConstitution;
				m_oStatControls[3, 3] =	tbBonusIntelligence;
				m_oStatControls[3, 4] =	tbBonusWisdom;
				m_oStatControls[3, 5] =	tbBonusCharisma;
				m_oStatControls[3, 0] = tbBonusStrength;
				m_oStatControls[3, 1] = tbBonusDexterity;
				m_oStatControls[3, 2] = tbBonusConstitution;
				m_oStatControls[3, 3] = tbBonusIntelligence;
				m_oStatControls[3, 4] = tbBonusWisdom;
				m_oStatControls[3, 5] = tbBonusCharisma;				
				
				// Four save slots are allocated so that index 1 to 3 can match SAVING_THROW
				// values, while slot 0 of each column stays null.
				m_oSaveControls = new object[(int)SaveColumns.Count, 4];
				for( int i = 0; i < (int) SaveColumns.Count; ++i ){ m_oSaveControls[i, 0] = null; };
				m_oSaveControls[(int) SaveColumns.ClassBonus, 1] =	tbSaveBaseFortitude;
				m_oSaveControls[(int) SaveColumns.ClassBonus, 2] =	tbSaveBaseReflex;
				m_oSaveControls[(int) SaveColumns.ClassBonus, 3] =	tbSaveBaseWill;
				m_oSaveControls[(int) SaveColumns.AbilityMod, 1] =	tbSaveAbilityModFortitude;
				m_oSaveControls[(int) SaveColumns.AbilityMod, 2] =	tbSaveAbilityModReflex;
				m_oSaveControls[(int) SaveColumns.AbilityMod, 3] =	tbSaveAbilityModWill;
				m_oSaveControls[(int) SaveColumns.OtherMod, 1] =	tbSaveOtherModFortitude;
				m_oSaveControls[(int) SaveColumns.OtherMod, 2] =	tbSaveOtherModReflex;
				m_oSaveControls[(int) SaveColumns.OtherMod, 3] =	tbSaveOtherModWill;
				m_oSaveControls[(int) SaveColumns.UserBonus, 1] =	nudSaveBonusFortitude;
				m_oSaveControls[(int) SaveColumns.UserBonus, 2] =	nudSaveBonusReflex;
				m_oSaveControls[(int) SaveColumns.UserBonus, 3] =	nudSaveBonusWill;
				m_oSaveControls[(int) SaveColumns.Total, 1] =		tbSaveTotalForitude;
				m_oSaveControls[(int) SaveColumns.Total, 2] =		tbSaveTotalReflex;
				m_oSaveControls[(int) SaveColumns.Total, 3] =		tbSaveTotalWill;

				// Each row gets its five column boxes, matching the fill loop in
				// UpdateDerivedStats.
				m_oAttackControls = new object[(int)AttackRows.Count, (int)AttackColumns.Count];
				m_oAttackControls[(int) AttackRows.Melee_Primary, (int) AttackColumns.Base] = tbAttackMeleePrimaryBase;
				m_oAttackControls[(int) AttackRows.Melee_Primary, (int) AttackColumns.Stat] = tbAttackMeleePrimaryStatMod;
				m_oAttackControls[(int) AttackRows.Melee_Primary, (int) AttackColumns.Size] = tbAttackMeleePrimarySizeMod;
				m_oAttackControls[(int) AttackRows.Melee_Primary, (int) AttackColumns.Other] = tbAttackMeleePrimaryOtherMod;
				m_oAttackControls[(int) AttackRows.Melee_Primary, (int) AttackColumns.Total] = tbAttackMeleePrimaryTotal;
				m_oAttackControls[(int) AttackRows.Melee_Offhand, (int) AttackColumns.Base] = tbAttackMeleeOffhandBase;
				m_oAttackControls[(int) AttackRows.Melee_Offhand, (int) AttackColumns.Stat] = tbAttackMeleeOffhandStatMod;
				m_oAttackControls[(int) AttackRows.Melee_Offhand, (int) AttackColumns.Size] = tbAttackMeleeOffhandSizeMod;
				m_oAttackControls[(int) AttackRows.Melee_Offhand, (int) AttackColumns.Other] = tbAttackMeleeOffhandOtherMod;
				m_oAttackControls[(int) AttackRows.Melee_Offhand, (int) AttackColumns.Total] = tbAttackMeleeOffhandTotal;
				m_oAttackControls[(int) AttackRows.Ranged, (int) AttackColumns.Base] = tbAttackRangedBase;
				m_oAttackControls[(int) AttackRows.Ranged, (int) AttackColumns.Stat] = tbAttackRangedStatMod;
				m_oAttackControls[(int) AttackRows.Ranged, (int) AttackColumns.Size] = tbAttackRangedSizeMod;
				m_oAttackControls[(int) AttackRows.Ranged, (int) AttackColumns.Other] = tbAttackRangedOtherMod;
				m_oAttackControls[(int) AttackRows.Ranged, (int) AttackColumns.Total] = tbAttackRangedTotal;

				// Set only after all three tables are filled, because the first
				// UpdateFromSelection may call UpdateFromNone or UpdateDerivedStats, which index
				// them.
				m_bLoaded = true;
				UpdateFromSelection();
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void nudScore_ValueChanged(object sender, EventArgs e)
		{
			// This handler is wired to both ValueChanged and Leave, so leaving a box stores its
			// value again even when it did not change.
			if( false == CommonUtils.DesignMode )
			{
				if( Visible && m_bLoaded )
				{
					NumericUpDown nud = sender as NumericUpDown;
					if( null != nud && nud.Enabled )
					{
						// The Maximum of 50 keeps the byte cast in range. The sender picks which
						// ATTRIBUTE is written.
						if( sender == nudScoreStrength ){ AssignAttributeToSelected( ATTRIBUTE.STRENGTH, (byte)nud.Value ); }
						else if( sender == nudScoreDexterity ){ AssignAttributeToSelected( ATTRIBUTE.DEXTERITY, (byte)nud.Value ); }
						else if( sender == nudScoreConsititution ){ AssignAttributeToSelected( ATTRIBUTE.CONSTITUTION, (byte)nud.Value ); }
						else if( sender == nudScoreIntelligence ){ AssignAttributeToSelected( ATTRIBUTE.INTELLIGENCE, (byte)nud.Value ); }
						else if( sender == nudScoreWisdom ){ AssignAttributeToSelected( ATTRIBUTE.WISDOM, (byte)nud.Value ); }
						else if( sender == nudScoreCharisma ){ AssignAttributeToSelected( ATTRIBUTE.CHARISMA, (byte)nud.Value ); }
					}
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void nudSave_ValueChanged(object sender, EventArgs e)
		{
			if( false == CommonUtils.DesignMode )
			{
				if( Visible && m_bLoaded )
				{
					NumericUpDown nud = sender as NumericUpDown;
					if( null != nud && nud.Enabled )
					{
						// The decimal value is truncated to short before it is stored as the user
						// save bonus.
						if( sender == nudSaveBonusFortitude ){ AssignSaveBonusToSelected( SAVING_THROW.SAVING_THROW_FORTITUDE, (short)nud.Value ); }
						else if( sender == nudSaveBonusReflex ){ AssignSaveBonusToSelected( SAVING_THROW.SAVING_THROW_REFLEX, (short)nud.Value ); }
						else if( sender == nudSaveBonusWill ){ AssignSaveBonusToSelected( SAVING_THROW.SAVING_THROW_WILL, (short)nud.Value ); }
					}
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void NWN2CreatureStatistics_VisibleChanged(object sender, EventArgs e)
		{
			// Refreshes when the panel is shown, since UpdateFromSelection skips filling a hidden
			// panel.
			if( Visible && Enabled && m_bLoaded )
			{
				UpdateFromSelection();
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void nudHitpointBase_ValueChanged(object sender, EventArgs e)
		{
			if( false == CommonUtils.DesignMode )
			{
				// The m_bInUpdate check stops the panel's own writes to this box from storing a
				// base value and syncing. A user edit stores the base and then resets current hit
				// points to the new total; for example, a base of 30 with mods of 4 and 3 makes
				// current 37.
				if( Visible && m_bLoaded && sender == nudHitpointBase && nudHitpointBase.Enabled && false == m_bInUpdate )
				{
					AssignBaseHitpointsToSelected( (int)nudHitpointBase.Value );
					// The refresh inside this call runs InitializeBaseStats with m_bInUpdate set,
					// so rewriting nudHitpointBase does not call this handler's work again.
					SyncCurrentHitpointsToMax();
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void nudHitpointCurrent_ValueChanged(object sender, EventArgs e)
		{
			if( false == CommonUtils.DesignMode )
			{
				// Wired only to ValueChanged, not Leave. The value is stored without touching the
				// base or charsheet hit points.
				if( Visible && m_bLoaded && sender == nudHitpointCurrent && nudHitpointCurrent.Enabled )
				{
					AssignCurrentHitpointsToSelected( (int)nudHitpointCurrent.Value );
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void nudACNatural_ValueChanged(object sender, EventArgs e)
		{
			if( false == CommonUtils.DesignMode )
			{
				if( Visible && m_bLoaded && sender == nudACNatural && nudACNatural.Enabled )
				{
					// Natural AC is stored as entered, and the derived AC total is refreshed by
					// the Assign helper.
					AssignNaturalACToSelected( (int) nudACNatural.Value );
				}
			}
		}

		//-------------------------------------------------------------------------
		//-------------------------------------------------------------------------
		private void buttonHitpointsReset_Click(object sender, EventArgs e)
		{
			if( false == CommonUtils.DesignMode )
			{
				// The Max button resets base hit points from the maximum of the hit dice.
				if( Visible && m_bLoaded && sender == buttonHitpointsResetMax && buttonHitpointsResetMax.Enabled )
				{
					ResetHitpointsForSelected( true );
				}
			}
		}

		private void buttonHitpointsResetHalf_Click(object sender, EventArgs e)
		{
			if( false == CommonUtils.DesignMode )
			{
				// The Half button resets base hit points from half of the hit dice; current hit
				// points then follow the new total.
				if( Visible && m_bLoaded && sender == buttonHitpointsResetHalf && buttonHitpointsResetHalf.Enabled )
				{
					ResetHitpointsForSelected( false );
				}
			}
		}

		#endregion
	}
}
