namespace DaltaVex.TORMERENMath
{
	/// <summary>
	/// Raised after an object moved.
	/// </summary>
	public delegate void PositionChangedHandler( object oSender, PositionChangedEventArgs eArgs );

	/// <summary>
	/// Raised after an object turned.
	/// </summary>
	public delegate void OrientationChangedHandler( object oSender, OrientationChangedEventArgs eArgs );
}
