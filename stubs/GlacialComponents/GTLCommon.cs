// Stand-in for the GlacialComponents GTLCommon enums: the sort, embedded control and comparer choices a column takes.
namespace GlacialComponents.Controls.GTLCommon
{
	/// <summary>How a column sorts its nodes; every kind sorts by the sub-item text (Integer comparers by number).</summary>
	public enum SortTypes
	{
		None,
		InsertionSort,
		MergeSort,
		QuickSort,
		Text,
		Icon,
		AlphaNumeric,
		High
	}

	/// <summary>The direction a column is sorted in; the three "none" spellings the callers use are one value.</summary>
	public enum GSortDirectionTypes
	{
		NONE = 0,
		NoSort = 0,
		pSortNone = 0,
		Ascending = 1,
		Descending = 2
	}

	/// <summary>The control a column shows over a cell while it is edited or displayed.</summary>
	public enum GEmbeddedControlTypes
	{
		None,
		TextBox,
		ComboBox,
		NumericUpDown,
		Button,
		DateTimePicker,
		pECPictureBox,
		EmbeddedControl,
		Template
	}

	/// <summary>When a column's embedded control is shown.</summary>
	public enum GEmbeddedDisplayConditions
	{
		None,
		Always,
		All,
		SingleClick,
		DoubleClick,
		CurrentItemSelected,
		CurrentItemClick,
		OnSelected
	}

	/// <summary>How a column compares the text of two cells when it sorts.</summary>
	public enum ItemComparerTypes
	{
		String,
		Integer,
		Date
	}
}
