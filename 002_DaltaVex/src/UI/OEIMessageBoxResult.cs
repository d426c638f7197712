namespace DaltaVex.UI
{
	/// <summary>
	/// The button a TORMERENMessageBox was closed with; Unknown before it is shown, None when
	/// the caller asked nothing.
	/// </summary>
	public enum OEIMessageBoxResult
	{
		Unknown,
		None,
		OK,
		Cancel,
		Yes,
		No,
		YesToAll,
		NoToAll,
	}
}
