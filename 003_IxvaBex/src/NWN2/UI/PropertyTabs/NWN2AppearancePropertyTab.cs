/*
 * Defines the appearance property tab, whose title is localized and whose category name is fixed.
 */
using DaltaVex.UI;
using OEILocalization;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public class NWN2AppearancePropertyTab : CategoryTabPage
	{
		#region Public properties

		public override string TabName
		{
			get { return RMManager.GetString(GetType(), "ES_NWN2AppearancePropertyTab_TabName_Appearance"); }
		}

		public override string CategoryName
		{
			// Returned as a literal, not looked up through the resource manager like TabName.
			get { return "Appearance"; }
		}

		#endregion
	}
}
