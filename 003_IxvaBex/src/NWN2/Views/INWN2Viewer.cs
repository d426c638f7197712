/*
 * A disposable viewer with clipboard support that exposes its viewed resource and undo object. It
 * can save, taking and returning a message-box result, and it can close.
 */
#region Using Directives

using System;


using DaltaVex.UI;

#endregion //Using Directives

namespace IxvaBex.NWN2.Views
{
	public interface INWN2Viewer: IDisposable, IClipboardSupport
	{
		Object UndoAssociatedObject
		{
			get;
		}

		Object ViewedResource
		{
			get;
		}

		void OnViewerFocused();
		OEIMessageBoxResult SaveContents(Boolean bAutoSave, OEIMessageBoxResult globalResult);
		bool Close(bool bAttemptToSave);
	}
}
