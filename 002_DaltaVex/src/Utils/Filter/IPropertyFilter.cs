namespace DaltaVex.Utils.Filter
{
	/// <summary>
	/// A condition on an object, joined to the one before it in a collection by AND or OR, and
	/// inverted when Not is set.
	/// </summary>
	public interface IPropertyFilter
	{
		bool And { get; set; }
		bool Not { get; set; }
		bool Evaluate( object oObject );
	}

	/// <summary>
	/// How a PropertyFilterExpression compares a property with its value.
	/// </summary>
	public enum PropertyFilterOperator
	{
		Equals,
		NotEquals,
		Contains,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
		Empty,
		NotEmpty,
	}
}
