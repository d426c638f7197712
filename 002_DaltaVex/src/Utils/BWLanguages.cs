/*
 * Holds the program-wide current language, the language and gender enums shown through localized
 * editors, and a test for whether a language is gendered. Setting CurrentLanguage notifies
 * anything attached to the static LanguageChanged handler.
 */
using System;
using System.ComponentModel;

namespace DaltaVex.Utils
{
	public class BWLanguages
	{
		#region BWLanguage enum

		[TypeConverter( typeof( OEILocalization.LocalizedEnumTypeConverter ) )]
		[Editor( typeof( OEILocalization.LocalizedEnumUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public enum BWLanguage
		{
			English = 0,
			French = 1,
			German = 2,
			Italian = 3,
			Spanish = 4,
			Polish = 5,
			Russian = 6,
			Korean = 128,
			ChineseTraditional = 129,
			ChineseSimplified = 130,
			Japanese = 131,
		}

		#endregion

		#region Gender enum

		[TypeConverter( typeof( OEILocalization.LocalizedEnumTypeConverter ) )]
		[Editor( typeof( OEILocalization.LocalizedEnumUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public enum Gender
		{
			Male = 0,
			Female = 1,
		}

		#endregion

		#region Static Language Events

		public static EventHandler LanguageChanged;

		#endregion

		#region Static Variables

		private static BWLanguage ms_eCurrentLanguage;

		#endregion

		#region Static Variable Accessors

		public static BWLanguage CurrentLanguage
		{
			get
			{
				return ms_eCurrentLanguage;
			}

			// Every assignment raises LanguageChanged with a null sender, even when the new value
			// equals the old one.
			set
			{
				ms_eCurrentLanguage = value;

				if( LanguageChanged != null )
				{
					LanguageChanged( null, EventArgs.Empty );
				}
			}
		}

		#endregion

		public static bool IsGendered( BWLanguage eLanguage )
		{
			// Only English counts as ungendered, so every other member, and any undefined value,
			// returns true.
			return !( eLanguage == BWLanguage.English );
		}
	}
}
