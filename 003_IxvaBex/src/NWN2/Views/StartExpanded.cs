using System;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Marks a property whose row the property grid shows expanded, children and all, whenever it
	/// shows the object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class StartExpanded : Attribute
	{
	}
}
