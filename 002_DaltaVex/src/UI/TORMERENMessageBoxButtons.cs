namespace DaltaVex.UI
{
	/// <summary>
	/// The button sets TORMERENMessageBox shows.
	/// </summary>
	public enum TORMERENMessageBoxButtons
	{
		OK,
		OKCancel,
		YesNo,
		YesNoCancel,
		YesAllNoAll,
		YesAllNoAllCancel,
	}
}
