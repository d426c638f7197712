/*
 * Find window that searches module blueprints on the UI thread, then hands the module and campaign
 * files to a background FindRun. Results go into m_cRows, which backs a virtual ListView. A 100 ms
 * WinForms timer drains the run's queue into that list and updates the status line until the run
 * reports Done. When the user closes the window it is only hidden, so the last query and its rows
 * are still there when it is shown again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Search;

namespace IxvaBex.NWN2.Dialogs
{
	internal sealed class NWN2FindDialog : Form
	{
		public NWN2FindDialog()
		{
			Text = Say("Title");
			ClientSize = new Size(940, 480);
			MinimumSize = new Size(400, 200);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			// Enter in the text box presses Find.
			AcceptButton = m_cFind;
			BuildControls();
			m_cPoll.Interval = PollMs;
			// A System.Windows.Forms.Timer ticks on the UI thread, so Poll can touch the list and
			// label directly.
			m_cPoll.Tick += (oSender, eArgs) => Poll();
		}

		public bool Searching
		{
			get { return m_cRun != null; }
		}

		private void BuildControls()
		{
			Panel cBar = new Panel {
				Dock = DockStyle.Top,
				Height = 30,
				Padding = new Padding(4)
			};

			m_cFind.Name = "buttonFind";
			m_cFind.Text = Say("Find");
			m_cFind.Dock = DockStyle.Right;
			m_cFind.Click += (oSender, eArgs) => Find();

			m_cText.Name = "textFind";
			m_cText.Dock = DockStyle.Fill;

			// Docking handles controls in reverse order of adding, so each Fill control is added
			// first and takes the space the others leave.
			cBar.Controls.Add(m_cText);
			cBar.Controls.Add(m_cFind);

			m_cList.Name = "listResults";
			m_cList.Dock = DockStyle.Fill;
			m_cList.View = View.Details;
			m_cList.FullRowSelect = true;
			m_cList.HideSelection = false;
			m_cList.MultiSelect = false;
			m_cList.VirtualMode = true;
			// Items are built on demand from m_cRows by index, so m_cRows and VirtualListSize must
			// always change together.
			m_cList.RetrieveVirtualItem += (oSender, eArgs) => eArgs.Item = Row(m_cRows[eArgs.ItemIndex]);
			m_cList.ItemActivate += (oSender, eArgs) => OpenSelected();

			string[] asColumns = { Say("ColumnKind"), Say("ColumnName"), Say("ColumnWhere"), Say("ColumnMatch") };
			for (int nColumn = 0; nColumn < asColumns.Length; nColumn++)
			{
				m_cList.Columns.Add(asColumns[nColumn], ColumnWidths[nColumn]);
			}

			m_cStatus.Name = "labelStatus";
			m_cStatus.Dock = DockStyle.Bottom;
			m_cStatus.Height = 20;
			m_cStatus.Text = Say("Hint");

			Controls.Add(m_cList);
			Controls.Add(cBar);
			Controls.Add(m_cStatus);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			m_cText.Focus();
			// Selecting the old text lets a new query replace it just by typing.
			m_cText.SelectAll();
		}

		// One search is allowed at a time, so Enter cancels whatever is running
		// before starting over. The blueprint walk is synchronous and fast enough
		// on its own - it is the rest of the world that is searched in the background.
		private void Find()
		{
			Stop();
			// Zero the virtual size before clearing the rows so the list never asks for an index
			// that is gone.
			m_cList.VirtualListSize = 0;
			m_cRows.Clear();
			m_cQuery = new FindQuery(m_cText.Text);

			if (m_cQuery.IsEmpty)
			{
				m_cStatus.Text = Say("Hint");
				return;
			}

			m_cWatch.Restart();

			List<FoundItem> cFound = new List<FoundItem>();
			FindSources.Blueprints(m_cQuery, cFound);
			// Blueprint hits are capped at 2000; e.g. 2500 hits lose the last 500.
			if (cFound.Count > 2000)
			{
				cFound.RemoveRange(2000, cFound.Count - 2000);
			}

			AddRows(cFound);

			IxvaBexMainForm cMain = IxvaBexMainForm.App;
			// Along with the file list and query, the run is handed the number of blueprint rows
			// already listed.
			m_cRun = new FindRun(FindSources.Files(cMain.Module, NWN2CampaignManager.Instance.ActiveCampaign),
				m_cQuery, cFound.Count);
			m_cRun.Start();
			m_cPoll.Start();
		}

		private void Poll()
		{
			FindRun cRun = m_cRun;
			if (cRun == null)
			{
				m_cPoll.Stop();
				return;
			}

			// Read Done first: if it is true, everything the worker wrote is
			// already drained in this same pass and nothing is lost by stopping
			bool bDone = cRun.Done;
			List<FoundItem> cFound = new List<FoundItem>();
			FoundItem cItem;

			while (cRun.TryTake(out cItem))
			{
				cFound.Add(cItem);
			}

			AddRows(cFound);

			if (!bDone)
			{
				m_cStatus.Text = string.Format(Say("Searching"), cRun.Read, cRun.Files, m_cRows.Count);
				return;
			}

			m_cPoll.Stop();
			m_cRun = null;

			m_cStatus.Text = Summary(cRun);
		}

		private string Summary(FindRun cRun)
		{
			string sStatus = string.Format(Say("Done"), m_cRows.Count, cRun.Read, m_cWatch.Elapsed.TotalSeconds);

			if (cRun.Unread > 0)
			{
				sStatus += " " + string.Format(Say("Unread"), cRun.Unread);
			}

			// The 2000 cap is reported either when the run says it is full or when the row count
			// reached it.
			if (cRun.Full || m_cRows.Count >= 2000)
			{
				sStatus += " " + string.Format(Say("Full"), 2000);
			}

			return sStatus;
		}

		private void AddRows(List<FoundItem> cFound)
		{
			if (cFound.Count == 0)
			{
				return;
			}

			m_cRows.AddRange(cFound);
			m_cList.VirtualListSize = m_cRows.Count;
		}

		// Kind and match are computed when a row is drawn, so the Find stays
		// cheap even at thousands of results.
		private static ListViewItem Row(FoundItem cItem)
		{
			return new ListViewItem(new string[] { Kind(cItem), cItem.Name, cItem.Where, Match(cItem) });
		}

		private static string Kind(FoundItem cItem)
		{
			switch (cItem.Kind)
			{
				case FoundKind.Blueprint: return string.Format(Say("Blueprint"), cItem.What);
				case FoundKind.Placed: return string.Format(Say("Placed"), cItem.What);
				case FoundKind.Area: return Say("Area");
				case FoundKind.Script: return Say("Script");
				// Conversation is the fallback for any kind not listed above.
				default: return Say("Conversation");
			}
		}

		private static string Match(FoundItem cItem)
		{
			switch (cItem.Kind)
			{
				case FoundKind.Script: return string.Format(Say("Line"), cItem.Line, cItem.Match);
				case FoundKind.Conversation: return string.Format(Say(cItem.Reply ? "Reply" : "Entry"), cItem.Match);
				default: return cItem.Match;
			}
		}

		private void OpenSelected()
		{
			// Acts only on a single selection; a virtual list index is also the index into
			// m_cRows.
			if (m_cList.SelectedIndices.Count == 1)
			{
				FindOpen.Open(m_cRows[m_cList.SelectedIndices[0]], m_cQuery);
			}
		}

		private void Stop()
		{
			if (m_cRun != null)
			{
				m_cRun.Stop();
			}
			// With no run this only stops the timer, so Find and OnFormClosing can call it every
			// time.
			m_cRun = null;
			m_cPoll.Stop();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			Stop();

			// The instance outlives the Find so the search and its rows survive
			// being put away and worked with. Disposal is left to the toolset.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}

			base.OnFormClosing(e);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				// Escape goes through Close and so through OnFormClosing, taking the same path as
				// the window's close box.
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is not in Controls, so it is disposed here; the child controls are
				// disposed with the form.
				m_cPoll.Dispose();
			}
			base.Dispose(disposing);
		}

		private static string Say(string sName)
		{
			return OEILocalization.RMManager.GetString(typeof(NWN2FindDialog), "ES_NWN2FindDialog_" + sName);
		}

		private const int PollMs = 100;

		private static readonly int[] ColumnWidths = { 140, 200, 160, 420 };

		/// <summary>
		/// Null while idle; Searching reports whether it is set.
		/// </summary>
		private FindRun m_cRun;
		private FindQuery m_cQuery = new FindQuery("");

		private readonly TextBox m_cText = new TextBox();
		private readonly Button m_cFind = new Button();
		private readonly ListView m_cList = new ListView();
		private readonly List<FoundItem> m_cRows = new List<FoundItem>();
		private readonly Label m_cStatus = new Label();
		private readonly Timer m_cPoll = new Timer();
		private readonly Stopwatch m_cWatch = new Stopwatch();
	}
}
