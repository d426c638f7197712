namespace DaltaVex.UI
{
	/// <summary>
	/// A view that does its own cut, copy and paste for the Edit menu.
	/// </summary>
	public interface IClipboardSupport
	{
		bool CanCut { get; }
		bool CanCopy { get; }
		bool CanPaste { get; }
		void Cut();
		void Copy();
		void Paste();
	}

	/// <summary>
	/// The way a FlowPanel lines up its controls.
	/// </summary>
	public enum FlowPanelDirection
	{
		LeftToRight,
		TopToBottom,
	}
}
