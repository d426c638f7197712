/*
 * Shows and edits the basic fields of a single creature template: first and last name, tag, race
 * and subrace, appearance, gender, challenge rating, the two alignment axes, up to four class and
 * level rows, the starting package and the conversation-interruptible flag. Setting
 * SelectedObjects detaches the input handlers, refills or blanks the controls from the selection,
 * and then reattaches the handlers, so filling the controls does not write back into the template.
 * The lookup lists are read from 2DA tables only once, on the first refill that finds the 2DA and
 * resource managers available, and m_bLoaded records that the load finished. User edits reach
 * handlers that write straight into the selected template. Class changes then call
 * UpdateFromObject again, so the class rows and the package list match the new class list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Rules;
using IxvaBex.NWN2.Views;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public partial class NWN2CreatureBasics : UserControl, INWN2PropertyPage
	{
		/// <summary>
		/// InitializeComponent only builds and lays out the controls. The 2DA lists and the class
		/// control table are filled later by LoadControlsData, and the handlers in AddEventHandlers
		/// are first attached when SelectedObjects is set.
		/// </summary>
		public NWN2CreatureBasics()
		{
			InitializeComponent();
		}

		#region INWN2PropertyPage Members

		/// <summary>
		/// The grid is only stored here. After a class combo changes,
		/// cbClasses_SelectedIndexChanged assigns the grid's current SelectedObjects back to it.
		/// </summary>
		public NWN2PropertyGrid OwningPropertyGrid
		{
			get { return pOwningGrid; }
			set { pOwningGrid = value; }
		}

		/// <summary>
		/// The getter returns the array exactly as it was last assigned, which can be null or hold
		/// objects of any type. Only a single NWN2CreatureTemplate fills the page.
		/// </summary>
		[Browsable( false )]
		public object[] SelectedObjects
		{
			get { return m_oSelectedObjects; }
			set
			{
				try
				{
					// Handlers come off before any control is touched. Without this, the refill
					// would raise TextChanged and SelectedIndexChanged and write the values being
					// displayed back into the template. The finally block attaches them again even
					// if an update throws, and because removing a delegate that is not subscribed
					// does nothing, each set leaves each handler subscribed once.
					RemoveEventHandlers();

					// Arrays compare by reference here. A new array holding the same template
					// still counts as a change and blanks the controls first. The first
					// assignment, when the stored array is still null, skips the blanking.
					bool bGoingToNone = m_oSelectedObjects != null && !m_oSelectedObjects.Equals( value );

					m_oSelectedObjects = value;

					if ( bGoingToNone )
					{
						UpdateFromNone();
					}

					UpdateFromSelection();

				}
				finally
				{
					AddEventHandlers();
				}
			}
		}

		/// <summary>
		/// Always reports false and ignores assignments. Edits are written into the template by the
		/// handlers as they happen.
		/// </summary>
		public bool NeedsSaving
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// UpdateFromSelection sets this to whether the selection is exactly one creature template.
		/// Together with ReadOnly it decides the value passed to SetEnabledState.
		/// </summary>
		public bool IsTabVisible
		{
			get { return m_bIsTabVisible; }
			set { m_bIsTabVisible = value; }
		}

		/// <summary>
		/// Read-only takes effect through SetEnabledState, which disables the four group boxes and
		/// the appearance wizard button.
		/// </summary>
		[Browsable( false )]
		public bool ReadOnly
		{
			get
			{
				return m_bReadOnly;
			}
			set
			{
				m_bReadOnly = value;

				// Applies the enabled state only before the control data has loaded. After that,
				// UpdateFromSelection sets it from tab visibility and the read-only flag.
				if ( !m_bLoaded )
				{
					SetEnabledState( !m_bReadOnly );
				}
			}
		}

		/// <summary>
		/// PageGotFocus and the three empty members after it exist to satisfy INWN2PropertyPage.
		/// This page does nothing on focus changes, string reference updates or graphics shutdown.
		/// </summary>
		public void PageGotFocus()
		{
		}

		public void PageLostFocus()
		{
		}

		public void StringRefsUpdated()
		{
		}

		public void ShutdownGraphics()
		{
		}

		/// <summary>
		/// This list must stay in step with RemoveEventHandlers. A handler added here but not
		/// removed there would fire during refills, and one removed but not added would stop
		/// responding after the first selection. Each level spinner sends both ValueChanged and
		/// Leave to the same handler, so the row's class and level are written again when focus
		/// leaves the spinner.
		/// </summary>
		private void AddEventHandlers()
		{
			cbClassesPackage.SelectedIndexChanged += new EventHandler( cbClassesPackage_SelectedIndexChanged );
			cbClassesClass0.SelectedIndexChanged += new EventHandler( cbClasses_SelectedIndexChanged );
			nudClassesLevel1.ValueChanged += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel1.Leave += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel2.ValueChanged += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel2.Leave += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel3.ValueChanged += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel3.Leave += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel0.ValueChanged += new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel0.Leave += new EventHandler( nudClassesLevel_ValueChanged );
			cbClassesClass1.SelectedIndexChanged += new EventHandler( cbClasses_SelectedIndexChanged );
			cbClassesClass2.SelectedIndexChanged += new EventHandler( cbClasses_SelectedIndexChanged );
			cbClassesClass3.SelectedIndexChanged += new EventHandler( cbClasses_SelectedIndexChanged );
			sliderAlignmentEvilGood.ValueChanged += new EventHandler( sliderAlignmentEvilGood_ValueChanged );
			sliderAlignmentEvilGood.Scroll += new EventHandler( sliderAlignmentEvilGood_Scroll );
			sliderAlignmentChaoticLawful.ValueChanged += new EventHandler( sliderAlignmentChaoticLawful_ValueChanged );
			sliderAlignmentChaoticLawful.Scroll += new EventHandler( sliderAlignmentChaoticLawful_Scroll );
			numericUpDownCR.ValueChanged += new EventHandler( numericUpDownCR_ValueChanged );
			tbFirstName.TextChanged += new EventHandler( tbFirstName_TextChanged );
			cbGender.SelectedIndexChanged += new EventHandler( cbGender_SelectedIndexChanged );
			cbAppearance.SelectedIndexChanged += new EventHandler( cbAppearance_SelectedIndexChanged );
			cbSubRace.SelectedIndexChanged += new EventHandler( cbSubRace_SelectedIndexChanged );
			tbTag.TextChanged += new EventHandler( tbTag_TextChanged );
			tbLastName.TextChanged += new EventHandler( tbLastName_TextChanged );
		}
		/// <summary>
		/// Mirrors AddEventHandlers one for one, using new delegates that compare equal to the ones
		/// added.
		/// </summary>
		private void RemoveEventHandlers()
		{
			cbClassesPackage.SelectedIndexChanged -= new EventHandler( cbClassesPackage_SelectedIndexChanged );
			cbClassesClass0.SelectedIndexChanged -= new EventHandler( cbClasses_SelectedIndexChanged );
			nudClassesLevel1.ValueChanged -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel1.Leave -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel2.ValueChanged -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel2.Leave -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel3.ValueChanged -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel3.Leave -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel0.ValueChanged -= new EventHandler( nudClassesLevel_ValueChanged );
			nudClassesLevel0.Leave -= new EventHandler( nudClassesLevel_ValueChanged );
			cbClassesClass1.SelectedIndexChanged -= new EventHandler( cbClasses_SelectedIndexChanged );
			cbClassesClass2.SelectedIndexChanged -= new EventHandler( cbClasses_SelectedIndexChanged );
			cbClassesClass3.SelectedIndexChanged -= new EventHandler( cbClasses_SelectedIndexChanged );
			sliderAlignmentEvilGood.ValueChanged -= new EventHandler( sliderAlignmentEvilGood_ValueChanged );
			sliderAlignmentEvilGood.Scroll -= new EventHandler( sliderAlignmentEvilGood_Scroll );
			sliderAlignmentChaoticLawful.ValueChanged -= new EventHandler( sliderAlignmentChaoticLawful_ValueChanged );
			sliderAlignmentChaoticLawful.Scroll -= new EventHandler( sliderAlignmentChaoticLawful_Scroll );
			numericUpDownCR.ValueChanged -= new EventHandler( numericUpDownCR_ValueChanged );
			tbFirstName.TextChanged -= new EventHandler( tbFirstName_TextChanged );
			cbGender.SelectedIndexChanged -= new EventHandler( cbGender_SelectedIndexChanged );
			cbAppearance.SelectedIndexChanged -= new EventHandler( cbAppearance_SelectedIndexChanged );
			cbSubRace.SelectedIndexChanged -= new EventHandler( cbSubRace_SelectedIndexChanged );
			tbTag.TextChanged -= new EventHandler( tbTag_TextChanged );
			tbLastName.TextChanged -= new EventHandler( tbLastName_TextChanged );
		}
		/// <summary>
		/// The lookup data is loaded on demand. If the load still fails because a manager or a 2DA
		/// is missing, the controls are neither filled nor blanked. The enabled state is still
		/// applied, using whatever m_bIsTabVisible held before, which starts out false.
		/// </summary>
		private void UpdateFromSelection()
		{
			if ( !m_bLoaded )
			{
				LoadControlsData();
			}

			if ( m_bLoaded )
			{
				// Uses the same test as GetSelectedTemplate. An empty array, two templates, or any
				// other object type all take the blanking branch.
				if ( ( m_oSelectedObjects != null ) && ( m_oSelectedObjects.Length == 1 ) && ( m_oSelectedObjects[ 0 ] is NWN2CreatureTemplate ) )
				{
					IsTabVisible = true;
					// A hidden page is not filled. NWN2CreatureBasics_VisibleChanged calls this
					// method again once the control is both Visible and Enabled.
					if ( Visible )
					{
						UpdateFromObject( m_oSelectedObjects[ 0 ] as NWN2CreatureTemplate );
					}
				}
				else
				{
					IsTabVisible = false;
					UpdateFromNone();
				}
			}

			// The page is enabled only while exactly one creature template is selected, the
			// data has loaded and the page is not read-only.
			SetEnabledState( m_bIsTabVisible && !m_bReadOnly );
			// The sliders' ValueChanged handlers are off while the controls are refilled, so the
			// value labels are set here from the sliders as they now stand.
			labelEvilGoodValue.Text = sliderAlignmentEvilGood.Value.ToString();
			labelChaoticLawfulValue.Text = sliderAlignmentChaoticLawful.Value.ToString();
		}

		/// <summary>
		/// Empties and disables every input. Sliders go to 0, class rows lose their selection and
		/// return to level 1, and the conversation controls are cleared. It loads the lookup data
		/// first so the class control table exists before the loop below uses it.
		/// </summary>
		private void UpdateFromNone()
		{
			if ( !m_bLoaded )
			{
				LoadControlsData();
			}

			if ( m_bLoaded )
			{
                #region Creature Profile Group Controls
                tbFirstName.Enabled = false;
                tbFirstName.Text = "";

                tbLastName.Enabled = false;
                tbLastName.Text = "";

                tbTag.Enabled = false;
                tbTag.Text = "";
                btnTagUnique.Enabled = false;

                tbRace.Enabled = false;
                tbRace.Text = "";

                cbSubRace.Enabled = false;
                cbSubRace.SelectedIndex = -1;
                cbSubRace.Text = "";

                cbAppearance.Enabled = false;
                cbAppearance.SelectedIndex = -1;
                cbAppearance.Text = "";

                cbGender.Enabled = false;
                cbGender.SelectedIndex = -1;
                cbGender.Text = "";

                numericUpDownCR.Enabled = false;
                // The designer sets both Maximum and Minimum to 0, and UpdateFromObject only ever
                // raises Maximum, so 0 is always inside the allowed range.
                numericUpDownCR.Value = 0;
                #endregion

                #region Alignment GroupBox controls
                sliderAlignmentChaoticLawful.Enabled = false;
                sliderAlignmentChaoticLawful.Value = 0;
                sliderAlignmentEvilGood.Enabled = false;
                sliderAlignmentEvilGood.Value = 0;
                #endregion

                #region Classes GroupBox Controls
                // Level 1 is valid for every row, whether its Minimum is still the 1 set in
                // LoadControlsData or the 0 set in UpdateFromObject.
                for ( int i = 0; i < m_nNumClasses; i++ )
				{
					( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).Enabled = false;
					( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).SelectedIndex = -1;
					( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).Text = "";
					( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Enabled = false;
					( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Value = 1;
				}
				btnClassAdd.Enabled = false;
				btnClassRemove.Enabled = false;
				cbClassesPackage.Enabled = false;
                #endregion

                #region Conversation GroupBox Controls
                cbConversation.Enabled = false;
                cbConversation.SelectedIndex = -1;
                cbConversation.Text = "";
                btnConvoEdit.Enabled = false;
                chkConvoInterruptable.Enabled = false;
                chkConvoInterruptable.Checked = false;
                #endregion
            }
		}
		/// <summary>
		/// Copies one template into the controls and enables them. m_bInUpdate is true for the
		/// whole call and is cleared in finally, including on the early returns. When this runs
		/// from an input handler, the handlers are still attached, so assigning Text, SelectedIndex
		/// or Value here can raise them again. They then write back the values just read from the
		/// template.
		/// </summary>
		private void UpdateFromObject(NWN2CreatureTemplate oTemplate)
		{
			try
			{
				m_bInUpdate = true;

				if ( oTemplate == null )
				{
					// we shouldn't be here ;)
					return;
				}

				// If the stats core or the rules object is null, the method returns and leaves the
				// controls as they were. The stats core is disposed when the using block ends.
				using( IxvaBex.NWN2.Rules.NWN2_CreatureStatsCore oCreatureStatsCore = oTemplate.GetStatsCore() )
                {
                    CNWRules Rules = NWN2RulesMgr.GetRules();

                    //Check if stats was null 
                    if (oCreatureStatsCore == null || Rules == null)
                    {
                        return;
                    }

                    #region Creature Profile Group Controls
                    tbFirstName.Text = oTemplate.FirstName[ BWLanguages.CurrentLanguage ];
                    tbFirstName.Enabled = true;

                    tbLastName.Text = oTemplate.LastName[ BWLanguages.CurrentLanguage ];
                    tbLastName.Enabled = true;

                    tbTag.Text = oTemplate.Tag;
                    tbTag.Enabled = true;

                    //Take the base race from the row of the subrace
                    using (CNWSubRace oSubRace = Rules.GetSubRace(oTemplate.Subrace.RowWORD))
                    {
                        // Displaying also changes the template. When the subrace row names a known
                        // subrace, Race is overwritten with that subrace's base race, so the race
                        // text always follows the subrace.
                        if (oSubRace != null)
                        {
                            oTemplate.Race.Row = oSubRace.GetBaseRace();
                        }
                    }

                    tbRace.Text = oTemplate.Race.ToString();

                    // The selection depends on the template's reference comparing equal to one of
                    // the TwoDAReference items that PopulateComboBoxFromTwoDA created.
                    cbSubRace.SelectedItem = oTemplate.Subrace;
                    cbSubRace.Enabled = true;

                    cbAppearance.SelectedItem = oTemplate.AppearanceType;
                    cbAppearance.Enabled = true;

                    cbGender.SelectedItem = oTemplate.Gender2DA;
                    cbGender.Enabled = true;

                    // The upper limit is raised so the value fits. For example, with the designer
                    // Maximum of 0 and a challenge rating of 3.5, Maximum becomes 5003.5 and the
                    // Value assignment below stays in range. The spinner shows two decimal places.
                    if ( ( decimal ) oTemplate.ChallengeRating > numericUpDownCR.Maximum )
                        numericUpDownCR.Maximum = ( decimal ) oTemplate.ChallengeRating + 5000;

                    numericUpDownCR.Enabled = true;
                    numericUpDownCR.Value = ( decimal ) oTemplate.ChallengeRating;
                    #endregion

                    #region Alignment GroupBox controls
                    // TrackBar.Value throws outside Minimum..Maximum, which LoadControlsData sets
                    // to 0..100, so the stored value is clamped for display only. For example, a
                    // LawfulChaotic of 120 shows as 100, and the template keeps 120 until a scroll
                    // writes the slider value back.
                    if ( oTemplate.LawfulChaotic < sliderAlignmentChaoticLawful.Minimum )
                    {
                        sliderAlignmentChaoticLawful.Value = sliderAlignmentChaoticLawful.Minimum;
                    }
                    else if ( oTemplate.LawfulChaotic > sliderAlignmentChaoticLawful.Maximum )
                    {
                        sliderAlignmentChaoticLawful.Value = sliderAlignmentChaoticLawful.Maximum;
                    }
                    else
                    {
                        sliderAlignmentChaoticLawful.Value = oTemplate.LawfulChaotic;
                    }
                    sliderAlignmentChaoticLawful.Enabled = true;

                    // Clamped the same way as the law and chaos axis. Only the display is limited
                    // to 0..100.
                    if ( oTemplate.GoodEvil < sliderAlignmentEvilGood.Minimum )
                    {
                        sliderAlignmentEvilGood.Value = sliderAlignmentEvilGood.Minimum;
                    }
                    else if ( oTemplate.GoodEvil > sliderAlignmentEvilGood.Maximum )
                    {
                        sliderAlignmentEvilGood.Value = sliderAlignmentEvilGood.Maximum;
                    }
                    else
                    {
                        sliderAlignmentEvilGood.Value = oTemplate.GoodEvil;
                    }
                    sliderAlignmentEvilGood.Enabled = true;
                    #endregion

                    #region Classes GroupBox Controls
                    // Row i shows the template's i-th class when it exists. For example, a
                    // creature with two classes fills and enables rows 0 and 1 and blanks rows 2
                    // and 3. The class is found by display text through FindIndex, because skipped
                    // blank 2DA rows make combo indices differ from 2DA rows.
                    for ( int i = 0; i < m_nNumClasses; i++ )
					{
						// Minimum is lowered to 0 so a stored level of 0 can be shown without an
						// out-of-range exception. In the blanking branch, each row is disabled
						// before its selection is cleared, so the class handler, which skips
						// disabled rows, writes nothing back.
						if ( i < oTemplate.Classes.Count )
						{
							ComboBox cb = m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox;

							cb.SelectedIndex = FindIndex( cb, oTemplate.Classes[ i ].Class );
							( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Minimum = 0;
							( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Value = oTemplate.Classes[ i ].Level;
							( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).Enabled = true;
							( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Enabled = true;
						}
						else
						{
							( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).Enabled = false;
							( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Enabled = false;
							( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).SelectedIndex = -1;
							( m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox ).Text = "";
							( m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown ).Value = 1;
						}
					}

					// Runs after the class rows because the package list depends on which classes
					// the creature has.
					UpdateStartPackageFromSelection( oTemplate );

					btnClassAdd.Enabled = true;
					btnClassRemove.Enabled = true;
					cbClassesPackage.Enabled = true;
                    #endregion

                    #region Conversation GroupBox Controls
                    // Only the interruptible flag comes from the template. The conversation list
                    // is emptied and stays disabled, together with its edit button.
                    chkConvoInterruptable.Checked = oTemplate.ConversationInterruptible;
					chkConvoInterruptable.Enabled = true;
					cbConversation.Enabled = false;
					cbConversation.SelectedIndex = -1;
					cbConversation.Text = "";
					btnConvoEdit.Enabled = false;
					cbConversation.Items.Clear();
                    #endregion
                }
            }
			finally
			{
				m_bInUpdate = false;
			}
		}
		/// <summary>
		/// Returns the first item whose ToString equals the object's ToString, or -1 when nothing
		/// matches, which clears the combo's selection. If two items share a name, the lower index
		/// wins.
		/// </summary>
		private int FindIndex(
			ComboBox cb,
			object obj
		)
		{
			for ( int i = 0; i < cb.Items.Count; i++ )
			{
				if ( cb.Items[ i ].ToString() == obj.ToString() )
				{
					return i;
				}
			}

			return -1;
		}
		/// <summary>
		/// Rebuilds the package list with one TwoDAReference to the packages table for each package
		/// row i whose class the creature has, according to the stats core. The saved
		/// StartingPackage is selected when the list contains it. Otherwise the first entry is
		/// selected, or the combo is disabled when no package qualifies. When the handlers are
		/// attached, that fallback selection can reach cbClassesPackage_SelectedIndexChanged and
		/// store the first package as the template's StartingPackage.
		/// </summary>
		private void UpdateStartPackageFromSelection(NWN2CreatureTemplate oTemplate)
		{
            //Need to fill in the packages here and then make sure the saved package is valid
            using (NWN2_CreatureStatsCore oStatsCore = oTemplate.GetStatsCore())
            {
                CNWRules Rules = NWN2RulesMgr.GetRules();
                cbClassesPackage.Items.Clear();
                for (int i = 0; i < Rules.GetNumClassPackages(); i++)
                {
                    using (NWN2_ClassPackage oPackage = Rules.GetClassPackage(i))
                    {
                        if (oPackage != null)
                        {
                            //Check if this creature has the class for this package...
                            if (oStatsCore.GetHasClass(oPackage.GetClassID()) == NWN2RulesLib.TRUE)
                            {
                                //OK add it...
                                TwoDAReference oRef = new TwoDAReference("packages", "Name", true, i);
                                cbClassesPackage.Items.Add(oRef);
                            }
                        }
                    }
                }

                if (cbClassesPackage.Items.Contains(oTemplate.StartingPackage))
                {
                    cbClassesPackage.Enabled = true;
                    cbClassesPackage.SelectedItem = oTemplate.StartingPackage;
                }
                else if (cbClassesPackage.Items.Count > 0)
                {
                    cbClassesPackage.Enabled = true;
                    cbClassesPackage.SelectedIndex = 0;
                }
                else
                {
                    cbClassesPackage.Enabled = false;
                }
            }
		}
		/// <summary>
		/// Only the containers and the wizard button are switched. Each child control keeps its own
		/// Enabled flag, as set by UpdateFromObject or UpdateFromNone, but cannot be used while its
		/// group box is disabled.
		/// </summary>
		private void SetEnabledState(bool bEnable)
		{
			gbAlignment.Enabled = bEnable;
			gbClasses.Enabled = bEnable;
			gbConversation.Enabled = bEnable;
			gbProfile.Enabled = bEnable;
			btnAppearanceWizard.Enabled = bEnable;
		}
		/// <summary>
		/// Returns false, leaving the combo unchanged, when either manager is missing. It returns
		/// false with the combo emptied when the table or the column is missing. Every exit after
		/// BeginUpdate calls EndUpdate.
		/// </summary>
		private bool PopulateComboBoxFromTwoDA( ComboBox cbTarget, string sTwoDAName, string sColumnName, bool bIsStrRef )
		{
			if ( TwoDAManager.Instance == null )
			{
				return false;
			}

			if ( ResourceManager.Instance == null )
			{
				return false;
			}

			cbTarget.BeginUpdate();
			cbTarget.Items.Clear();

			TwoDAFile oTwoDA = TwoDAManager.Instance.Get( sTwoDAName );

			if ( oTwoDA == null )
			{
				cbTarget.EndUpdate();
				return false;
			}
			if ( oTwoDA.Columns[ sColumnName ] == null )
			{
				cbTarget.EndUpdate();
				return false;
			}
			for ( int i = 0; i < oTwoDA.RowCount; i++ )
			{
				TwoDAReference oRef = new TwoDAReference( sTwoDAName, sColumnName, bIsStrRef, i );

				// Rows whose display text is empty are left out, so an item's index can differ
				// from its 2DA row. For example, if row 3 is blank, row 4 sits at index 3. This is
				// why the class, gender and subrace handlers use TwoDAReference.Row rather than
				// the combo index.
				if ( oRef.ToString().Length > 0 )
				{
					cbTarget.Items.Add( oRef );
				}
			}

			cbTarget.EndUpdate();

			return true;
		}
		/// <summary>
		/// Builds the Class/Level by row table once. The first index is a ClassColumns value and
		/// the second is the row from 0 to 3, matching the designer controls with suffixes 0 to 3.
		/// </summary>
		private void InitControlsArrays()
		{
			if ( m_oClassControls == null )
			{
				m_oClassControls = new object[ ( int ) ClassColumns.Count, m_nNumClasses ];

				m_oClassControls[ ( int ) ClassColumns.Class, 0 ] = cbClassesClass0;
				m_oClassControls[ ( int ) ClassColumns.Level, 0 ] = nudClassesLevel0;
				m_oClassControls[ ( int ) ClassColumns.Class, 1 ] = cbClassesClass1;
				m_oClassControls[ ( int ) ClassColumns.Level, 1 ] = nudClassesLevel1;
				m_oClassControls[ ( int ) ClassColumns.Class, 2 ] = cbClassesClass2;
				m_oClassControls[ ( int ) ClassColumns.Level, 2 ] = nudClassesLevel2;
				m_oClassControls[ ( int ) ClassColumns.Class, 3 ] = cbClassesClass3;
				m_oClassControls[ ( int ) ClassColumns.Level, 3 ] = nudClassesLevel3;
			}
		}
		/// <summary>
		/// Any failed step returns with m_bLoaded still false. The next UpdateFromSelection or
		/// UpdateFromNone then repeats the whole load from the start, so the combos are cleared and
		/// refilled again.
		/// </summary>
		private void LoadControlsData()
		{
			if ( TwoDAManager.Instance == null )
			{
				return;
			}

			if ( ResourceManager.Instance == null )
			{
				return;
			}

			InitControlsArrays();

			if ( !PopulateComboBoxFromTwoDA( cbSubRace, "racialsubtypes", "Name", true ) )
			{
				return;
			}
			cbSubRace.SelectedItem = -1;

			if ( !PopulateComboBoxFromTwoDA( cbAppearance, "appearance", "STRING_REF", true ) )
			{
				return;
			}
			cbAppearance.SelectedItem = -1;

			if ( !PopulateComboBoxFromTwoDA( cbGender, "gender", "NAME", true ) )
			{
				return;
			}
			cbGender.SelectedItem = -1;

			// Matches the designer Maximum of 100. UpdateFromObject clamps alignment values to
			// this range.
			sliderAlignmentChaoticLawful.SetRange( 0, 100 );
			sliderAlignmentEvilGood.SetRange( 0, 100 );

			for ( int i = 0; i < m_nNumClasses; i++ )
			{
				ComboBox oClassesCB = m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox;

				oClassesCB.Enabled = false;
				// The classes table is read separately into each of the four row combos, so each
				// row holds its own TwoDAReference items.
				if ( !PopulateComboBoxFromTwoDA( oClassesCB, "classes", "NAME", true ) )
				{
					return;
				}
				oClassesCB.SelectedItem = 0;

				NumericUpDown oLevelUpDown = m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown;

				oLevelUpDown.Enabled = false;
				// New rows accept levels 1 to 30. UpdateFromObject lowers Minimum to 0 for rows it
				// fills.
				oLevelUpDown.Minimum = 1;
				oLevelUpDown.Maximum = 30; //Class levels above 20 are allowed here
				oLevelUpDown.Value = 1;
			}
			btnClassAdd.Enabled = false;
			btnClassRemove.Enabled = false;
			cbClassesPackage.Enabled = false;

			// Set only after every list and row has been prepared, and never cleared in this
			// class. The lookup tables are therefore read at most once after a successful load.
			m_bLoaded = true;
		}
		/// <summary>
		/// Returns null unless the selection is exactly one creature template. Every Assign method
		/// relies on this to do nothing otherwise.
		/// </summary>
		private NWN2CreatureTemplate GetSelectedTemplate()
		{
			if ( ( m_oSelectedObjects != null ) && ( m_oSelectedObjects.Length == 1 ) && ( m_oSelectedObjects[ 0 ] is NWN2CreatureTemplate ) )
			{
				return m_oSelectedObjects[ 0 ] as NWN2CreatureTemplate;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Changes only an existing class entry. An index at or past Classes.Count is ignored, so a
		/// row with no entry is never added through this path. After the change, the whole page is
		/// refilled so the package list follows the new class.
		/// </summary>
		private void AssignClassAndLevelToSelected(int nMultiClassIdx,int nClass, int nLevel)
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if (oTemplate == null)
			{
				return;
			}

			CNWRules Rules = NWN2RulesMgr.GetRules();

			using (IxvaBex.NWN2.Rules.NWN2_CreatureStatsCore oCreatureStatsCore = oTemplate.GetStatsCore()) 
			{
				if ( nMultiClassIdx < oTemplate.Classes.Count)
				{
					oTemplate.Classes[nMultiClassIdx].Class.Row = nClass;
					oTemplate.Classes[nMultiClassIdx].Level = (short)nLevel;

					UpdateFromObject(oTemplate);
				}
			}
		}
		/// <summary>
		/// Adds a class only while fewer than CNUMMULTICLASS entries exist. The loop picks the
		/// lowest class id for which GetClassIndex returns 255 and appends it at level 1. For
		/// example, if ids 0 and 1 do not return 255 and id 2 does, class 2 is added. If no id
		/// qualifies, nothing changes.
		/// </summary>
		private void AddClassToSelected() 
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( oTemplate == null )
			{
				return;
			}
			if ( oTemplate.Classes.Count < NWN2RulesLib.CNUMMULTICLASS )
			{
				using ( IxvaBex.NWN2.Rules.NWN2_CreatureStatsCore oCreatureStatsCore = oTemplate.GetStatsCore() )
                {
                    CNWRules Rules = NWN2RulesMgr.GetRules();

					for ( byte i = 0; i < Rules.GetNumClasses(); i++ )
					{
						if ( 255 == oCreatureStatsCore.GetClassIndex( i ) )
						{
							NWN2ClassInfo oInfo = new NWN2ClassInfo();
							oInfo.Class.Row = i;
							oInfo.Level = 1;
							oTemplate.Classes.Add( oInfo );
							UpdateFromObject( oTemplate );
							return;
						}
					}
				}
			}
		}
		private void RemoveClassFromSelected()
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			// Acts only when at least two class entries exist, then refreshes the page.
			if ( ( oTemplate != null ) && ( oTemplate.Classes.Count > 1 ) )
			{
				oTemplate.Classes.Remove( oTemplate.Classes.Count - 1 );
				UpdateFromObject( oTemplate );
			}
		}
		/// <summary>
		/// Stores the flag without refreshing, since no other control depends on it.
		/// </summary>
		private void SetConversationInterruptableOnSelected( bool bInterruptable )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( oTemplate != null )
			{
				oTemplate.ConversationInterruptible = bInterruptable;
			}
		}
		/// <summary>
		/// Keeps race tied to subrace in the same way UpdateFromObject does, but updates only the
		/// race text instead of refilling the whole page.
		/// </summary>
		private void AssignSubRaceToSelected( TwoDAReference SubRace2DA )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( ( oTemplate != null ) && ( SubRace2DA != null ) )
			{
				oTemplate.Subrace = SubRace2DA;

				CNWSubRace oSubRace = NWN2RulesMgr.GetRules().GetSubRace( oTemplate.Subrace.RowWORD );
				if ( oSubRace != null )
				{
					oTemplate.Race.Row = oSubRace.GetBaseRace();

					tbRace.Text = oTemplate.Race.ToString();
				}
			}
		}
		private void AssignAppearanceToSelected( TwoDAReference Appearance2DA )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( ( oTemplate != null ) && ( Appearance2DA != null ) )
			{
				oTemplate.AppearanceType = Appearance2DA;
			}
		}
		/// <summary>
		/// The gender 2DA row number is cast directly to CreatureGender. The display side reads
		/// Gender2DA.
		/// </summary>
		private void AssignGenderToSelected( TwoDAReference Gender2DA )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( ( oTemplate != null ) && ( Gender2DA != null ) )
			{
				oTemplate.Gender = ( CreatureGender ) Gender2DA.Row;
			}
		}
		/// <summary>
		/// Writes only the entry for the current language. Names in other languages stay as they
		/// are.
		/// </summary>
		private void AssignFirstNameToSelected(string strName)
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( ( oTemplate != null ) && ( strName != null ) )
			{
				oTemplate.FirstName[ BWLanguages.CurrentLanguage ] = strName;
			}
		}
		private void AssignLastNameToSelected( string strName )
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( ( oTemplate != null ) && ( strName != null ) )
			{
				oTemplate.LastName[ BWLanguages.CurrentLanguage ] = strName;
			}
		}
		private void AssignCRAdjustToSelected(float fCRAdjust)
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
		}
		/// <summary>
		/// The Yes/No prompt defaults to No. ResetFromPackage runs only on Yes, but the main form's
		/// default grid is reassigned either way.
		/// </summary>
		private void ResetToPackageForSelected()
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( oTemplate != null )
			{
				const string msg = "ES_NWN2CreatureBasics_ResetToPackageForSelected_Message";
				string ResetPackageConfirmation = OEILocalization.RMManager.GetString( GetType(), msg );
				string Caption = OEILocalization.RMManager.GetString( GetType(), "ES_Generic_MessageBox_Caption" );

				DialogResult oResult = MessageBox.Show(this,ResetPackageConfirmation,Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2); 
				if(oResult == DialogResult.Yes)
				{
					oTemplate.ResetFromPackage();
				}
				// We need to update the propertygrid because any changes will require the change of the icon next to the property label
				IxvaBexMainForm.App.DefaultPropertyGrid.SelectedObjects = m_oSelectedObjects;
			}
		}
		/// <summary>
		/// On Yes, the class list is replaced by a single level-1 entry of the subrace's favored
		/// class, but only when the subrace exists and the rules accept that class. Otherwise
		/// nothing changes and no message is shown. The refill goes through UpdateFromSelection, so
		/// the enabled state and the slider labels are applied as well.
		/// </summary>
		private void ResetClassToRaceFavoredForSelected()
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( oTemplate == null )
			{
				return;
			}

			string ResetClassRaceConfirmation = OEILocalization.RMManager.GetString( GetType(), "ES_NWN2CreatureBasics_ResetClassToRaceFavoredForSelected_Message" );
			string Caption = OEILocalization.RMManager.GetString( GetType(), "ES_Generic_MessageBox_Caption" );

			DialogResult oResult = MessageBox.Show( this, ResetClassRaceConfirmation, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );

			if ( oResult != DialogResult.Yes )
			{
				return;
			}

			using ( IxvaBex.NWN2.Rules.CNWSubRace oSubRace = NWN2RulesMgr.GetRules().GetSubRace( oTemplate.Subrace.RowWORD ) )
			{
				if ( ( oSubRace != null ) && ( NWN2RulesMgr.GetRules().GetIsClassValid( oSubRace.GetFavoredClass() ) == NWN2RulesLib.TRUE ) )
				{
					oTemplate.Classes.Clear();
					NWN2ClassInfo oInfo = new NWN2ClassInfo();
					oInfo.Level = 1;
					oInfo.Class.RowByte = oSubRace.GetFavoredClass();
					oTemplate.Classes.Add( oInfo );
					UpdateFromSelection();
				}
			}
		}
		/// <summary>
		/// Stores the combo's current item only when it is a TwoDAReference. The items come from
		/// UpdateStartPackageFromSelection, so each refers to a packages row.
		/// </summary>
		private void AssignClassPackageToSelected()
		{
			NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
			if ( oTemplate != null )
			{
                object o = cbClassesPackage.SelectedItem;

                if ( o != null )
                {
                    TwoDAReference oRef = o as TwoDAReference;

                    if ( oRef != null )
                    {
                        oTemplate.StartingPackage = oRef;
                    }
                }
            }
		}

		/// <summary>
		/// Common gate for the edit handlers: not in design mode, lookup data loaded, and the
		/// control itself Visible and Enabled. It tests this UserControl's Enabled, not the group
		/// boxes switched by SetEnabledState. cbClasses_SelectedIndexChanged, the add and remove
		/// buttons, and the slider handlers run without this check.
		/// </summary>
		private bool ShouldProcessInputEvents()
		{
			if ( CommonUtils.DesignMode )
			{
				return false;
			}
			if ( !m_bLoaded)
			{
				return false;
			}

			if ( !Visible )
			{
				return false;
			}

			if ( !Enabled )
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// First index of m_oClassControls. Count sizes that dimension, so a new column needs an
		/// entry before Count.
		/// </summary>
		private enum ClassColumns : int
		{
			Class = 0,
			Level = 1,
			Count = 2
		};

		#endregion


		// The selected version of this must be a NWN2CreatureTemplate
		private NWN2PropertyGrid pOwningGrid = null;
		/// <summary>
		/// The selection exactly as last assigned to SelectedObjects. GetSelectedTemplate and
		/// UpdateFromSelection both read it.
		/// </summary>
		private object[] m_oSelectedObjects = null;
		private bool m_bIsTabVisible = false;
		/// <summary>
		/// True only while UpdateFromObject is running.
		/// </summary>
		private bool m_bInUpdate = false;
		/// <summary>
		/// Becomes true once LoadControlsData has filled every list.
		/// </summary>
		private bool m_bLoaded = false;
		private bool m_bReadOnly = false;
		// Classes tab controls
		private object[,] m_oClassControls = null;

        /// <summary>
        /// Number of class rows. It must match the four designer combo and spinner pairs that
        /// InitControlsArrays stores.
        /// </summary>
        const int m_nNumClasses = 4;

		#region Event Handlers
		/// <summary>
		/// Finds the row whose combo raised the event and writes that row's class and current
		/// level, but only when both of the row's controls are enabled and the item is a
		/// TwoDAReference. The owning grid's SelectedObjects is reassigned even when no row
		/// matched.
		/// </summary>
		private void cbClasses_SelectedIndexChanged(object sender, EventArgs e)
		{
			for ( int i = 0; i < m_nNumClasses; i++ )
			{
				ComboBox cb = m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox;
				NumericUpDown nud = m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown;

				if ( cb == sender )
				{
					if ( nud.Enabled && cb.Enabled )
					{
						TwoDAReference twoDA = cb.SelectedItem as TwoDAReference;
						if ( twoDA != null )
						{
							AssignClassAndLevelToSelected( i, twoDA.Row, Decimal.ToInt32( nud.Value ) );
							break;
						}
					}
				}
			}
			if ( OwningPropertyGrid != null )
				OwningPropertyGrid.SelectedObjects = OwningPropertyGrid.SelectedObjects;
		}
		private void btnClassAdd_Click(object sender, EventArgs e)
		{
			AddClassToSelected();
		}
		private void btnClassRemove_Click(object sender, EventArgs e)
		{
			RemoveClassFromSelected();
		}
		/// <summary>
		/// Same row lookup as the class handler, keyed on the spinner instead. It also runs on
		/// Leave, which rewrites an unchanged value.
		/// </summary>
		private void nudClassesLevel_ValueChanged(object sender, EventArgs e)
		{
			if ( !ShouldProcessInputEvents() )
			{
				return;
			}

			for ( int i = 0; i < m_nNumClasses; i++ )
			{
				ComboBox cb = m_oClassControls[ ( int ) ClassColumns.Class, i ] as ComboBox;
				NumericUpDown nud = m_oClassControls[ ( int ) ClassColumns.Level, i ] as NumericUpDown;

				if ( nud == sender )
				{
					if ( nud.Enabled && cb.Enabled )
					{
						TwoDAReference twoDA = cb.SelectedItem as TwoDAReference;
						if ( twoDA != null )
						{
							AssignClassAndLevelToSelected( i, twoDA.Row, Decimal.ToInt32( nud.Value ) );
							break;
						}
					}
				}
			}
		}
		private void NWN2CreatureBasics_Load(object sender, EventArgs e)
		{
			if ( !CommonUtils.DesignMode )
			{
			}
		}
		/// <summary>
		/// Completes the refill deferred while the page was hidden. Unlike the SelectedObjects
		/// setter, this refill runs with the input handlers attached.
		/// </summary>
		private void NWN2CreatureBasics_VisibleChanged(object sender, EventArgs e)
		{
			if ( !CommonUtils.DesignMode )
			{
				if ( Visible && Enabled )
				{
					UpdateFromSelection();
				}
			}
		}
		/// <summary>
		/// Like the handlers that follow, it checks the common gate, then the sender, then the
		/// control's own Enabled flag before writing into the template.
		/// </summary>
		private void chkConvoInterruptable_Click(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == chkConvoInterruptable )
				{
					if ( chkConvoInterruptable.Enabled )
					{
						SetConversationInterruptableOnSelected(chkConvoInterruptable.Checked);
					}
				}
			}
		}
		private void cbSubRace_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == cbSubRace )
				{
					if ( cbSubRace.Enabled )
					{
						// A null or non-TwoDAReference item becomes null here, and
						// AssignSubRaceToSelected ignores null.
						AssignSubRaceToSelected( cbSubRace.SelectedItem as TwoDAReference );
					}
				}
			}
		}
		private void cbAppearance_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == cbAppearance )
				{
					if ( cbAppearance.Enabled )
					{
						AssignAppearanceToSelected( cbAppearance.SelectedItem as TwoDAReference );
					}
				}
			}
		}
		private void cbGender_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == cbGender )
				{
					if ( cbGender.Enabled )
					{
						AssignGenderToSelected( cbGender.SelectedItem as TwoDAReference );
					}
				}
			}
		}
		private void tbFirstName_TextChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == tbFirstName )
				{
					if ( tbFirstName.Enabled )
					{
						AssignFirstNameToSelected( tbFirstName.Text );
					}
				}
			}
		}
		private void tbLastName_TextChanged( object sender, EventArgs e )
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == tbLastName )
				{
					if ( tbLastName.Enabled )
					{
						AssignLastNameToSelected( tbLastName.Text );
					}
				}
			}
		}
		private void tbTag_TextChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() &&
				 ( sender == tbTag ) &&
				 ( tbTag.Enabled ) )
			{
				// The tag is written on every keystroke, with no uniqueness check here.
				NWN2CreatureTemplate oCreature = GetSelectedTemplate();

				if ( oCreature != null )
				{
					oCreature.Tag = tbTag.Text;
				}
			}
		}
		private void btnResetFromPackage_Click(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == btnResetFromPackage )
				{
					if ( btnResetFromPackage.Enabled )
					{
						ResetToPackageForSelected();
					}
				}
			}
		}
		private void cbClassesPackage_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == cbClassesPackage )
				{
					if ( cbClassesPackage.Enabled )
					{
						AssignClassPackageToSelected();
					}
				}
			}
		}
		private void btnResetFromRaceFavored_Click(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				if ( sender == btnResetFromRaceFavored )
				{
					if ( btnResetFromRaceFavored.Enabled )
					{
						ResetClassToRaceFavoredForSelected();
					}
				}
			}
		}
		/// <summary>
		/// The decimal spinner value is converted to float for the template.
		/// </summary>
		private void numericUpDownCR_ValueChanged(object sender, EventArgs e)
		{
			if ( ShouldProcessInputEvents() )
			{
				NWN2CreatureTemplate oTemplate = GetSelectedTemplate();
				if ( oTemplate != null )
				{
					oTemplate.ChallengeRating = (float)numericUpDownCR.Value;
				}
			}
		}
		/// <summary>
		/// Scroll fires only for user movement, so only user movement writes the alignment back.
		/// The 0..100 range fits a byte. ValueChanged, which also fires for programmatic changes
		/// such as the clamping in UpdateFromObject, updates only the label.
		/// </summary>
		private void sliderAlignmentEvilGood_Scroll( object sender, EventArgs e )
		{
			GetSelectedTemplate().GoodEvil = (byte) sliderAlignmentEvilGood.Value;
			labelEvilGoodValue.Text = sliderAlignmentEvilGood.Value.ToString();
		}
		private void sliderAlignmentChaoticLawful_Scroll( object sender, EventArgs e )
		{
			GetSelectedTemplate().LawfulChaotic = (byte) sliderAlignmentChaoticLawful.Value;
			labelChaoticLawfulValue.Text = sliderAlignmentChaoticLawful.Value.ToString();		
		}
		/// <summary>
		/// Keeps the number beside the slider in step with the slider, including changes made by
		/// code.
		/// </summary>
		private void sliderAlignmentChaoticLawful_ValueChanged( object sender, EventArgs e )
		{
			labelChaoticLawfulValue.Text = sliderAlignmentChaoticLawful.Value.ToString();		
		}
		private void sliderAlignmentEvilGood_ValueChanged( object sender, EventArgs e )
		{
			labelEvilGoodValue.Text = sliderAlignmentEvilGood.Value.ToString();
		}

		/// <summary>
		/// Opens the wizard as a modal dialog owned by the main form, then refills from the
		/// template so any edits the wizard made appear on the page.
		/// </summary>
		private void btnAppearanceWizard_Click( object sender, EventArgs e )
		{
			IxvaBex.NWN2.Wizards.NWN2AppearanceWizard wiz = new IxvaBex.NWN2.Wizards.NWN2AppearanceWizard(GetSelectedTemplate());
			wiz.ShowDialog(IxvaBexMainForm.App);

			UpdateFromObject(GetSelectedTemplate());
		}
		#endregion Event Handlers
	}
}
