using System.ComponentModel;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A class attribute that hides some properties in the property grid depending on the
	/// object's state (read by GroupEnablerTypeConverter).
	/// </summary>
	public interface IGroupEnablerAttribute
	{
		/// <summary>
		/// The properties shown only while TestObject is true.
		/// </summary>
		string[] PropertiesToEnable { get; }

		bool TestObject( object oInstance, PropertyDescriptorCollection cAllProperties );
	}

	/// <summary>
	/// Stands for null where an enabler's value must be an object.
	/// </summary>
	public sealed class GroupEnablerNull
	{
	}

	/// <summary>
	/// How ChangeProcessor carries a property change from a template to an object.
	/// </summary>
	public enum ChangeProcessorChangeType
	{
		None,
		Overwrite,
		Merge,
		Pristine,
	}
}
