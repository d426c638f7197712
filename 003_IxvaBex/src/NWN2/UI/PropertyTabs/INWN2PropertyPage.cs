/*
 * A property page bound to the selected objects and an owning NWN2PropertyGrid. It has save,
 * visibility and read-only flags, and calls for gaining and losing focus, string reference updates
 * and graphics shutdown.
 */
#region Using Directives


using IxvaBex.NWN2.Views;

#endregion //Using Directives

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public interface INWN2PropertyPage
	{
		object[] SelectedObjects
		{
			get;
			set;
		}

		bool NeedsSaving
		{
			get;
			set;
		}

   		bool IsTabVisible
		{
			get;
			set;
		}

		bool ReadOnly
		{
			get;
			set;
		}

		NWN2PropertyGrid OwningPropertyGrid
		{
			get;
			set;
		}

   		void ShutdownGraphics();
		void PageGotFocus();
		void PageLostFocus();
		void StringRefsUpdated();
	}
}
