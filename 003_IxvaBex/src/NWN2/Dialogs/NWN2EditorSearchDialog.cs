/*
 * A non-modal find-and-replace window for script editors, which searches the active editor's text
 * and can step on through other module scripts or scripts open in viewers. Every option change
 * runs paramsChanged, which rebinds to the active editor, restarts the scan at its top and
 * rebuilds pScripts through LoadScripts. FindNext selects the next hit in the unsearched tail
 * subText, whose editor offset is subPos, and when that runs out it moves cyclically through
 * pScripts until it gets back to startIndex. ReplaceNext edits the current selection and then
 * calls FindNext, while FindAll lists matching lines in the main form's search results. All
 * matching goes through IndexOfFindExpression, which also records the regex match length that
 * selection and replacement read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Data;

using OEILocalization;
using QWhale.Syntax;


namespace IxvaBex.NWN2.Dialogs
{
	public class NWN2EditorSearchDialog : System.Windows.Forms.Form
	{

		#region private fields

		/// <summary>
		/// Editor of the active script viewer, rebound by newScript, so matching and selection
		/// refer to whichever script is showing.
		/// </summary>
		private QWhale.Editor.SyntaxEdit editor;
		/// <summary>
		/// Scripts visited when a search runs past the end of the current one; emptied and refilled
		/// on each paramsChanged, and filled by FindNext when found empty.
		/// </summary>
		private ArrayList pScripts = new ArrayList();
		/// <summary>
		/// Compiled pattern, built once per search text and set back to null when that text
		/// changes.
		/// </summary>
		private Regex ms_cRegex = null;
		/// <summary>
		/// Part of the editor text not yet searched; subPos is the editor offset of its first
		/// character, so a match at i in subText lies at subPos + i in the editor.
		/// </summary>
		private string subText;
		private int subPos;

		/// <summary>
		/// Position in pScripts of the script being searched; startIndex marks where the search
		/// began, and wrapping back to it ends the search.
		/// </summary>
		private int sIndex;
		private int startIndex;
		/// <summary>
		/// Length of the most recent regex match, written by IndexOfFindExpression and read for the
		/// selection length and for replacing.
		/// </summary>
		private int reMatchLen;

		private SearchMode nSearchType;
		private Form MyOwner;

		#endregion


		#region enums

		/// <summary>
		/// Values follow the combo box item order, because comboBoxSearchIn.SelectedIndex is cast
		/// straight to this type.
		/// </summary>
		private enum SearchMode
		{
			CurrentScript = 0,
			OpenScripts = 1,
			AllScripts = 2
		}

		#endregion


		#region component stuff

		private System.Windows.Forms.CheckBox checkBoxWholeWords;
		private System.Windows.Forms.Button buttonSkip;
		private System.Windows.Forms.Button buttonDoAll;
		private System.Windows.Forms.TextBox textBoxReplace;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxReplace;
		private System.Windows.Forms.Button buttonDoNext;
		private System.Windows.Forms.CheckBox checkBoxRegularExpression;
		private System.Windows.Forms.CheckBox checkBoxCaseSensitive;
		private System.Windows.Forms.TextBox textBoxSearchTerm;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxSearchIn;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion



		public NWN2EditorSearchDialog()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Hooks the owner's Resize so the dialog hides and reappears with it; OnClose removes the
		/// handler again.
		/// </summary>
		public NWN2EditorSearchDialog(Form aParent)
		{
			MyOwner = aParent;
			MyOwner.Resize += new EventHandler(MyOwner_Resize);
			InitializeComponent();
		}


		/// <summary>
		/// Hides the dialog while the owner is minimized and shows it on any other resize.
		/// </summary>
		private void MyOwner_Resize(Object sender, EventArgs e)
		{
			Form cSend = sender as Form;
			
			if(cSend != null)
			{
				if (cSend.WindowState == FormWindowState.Minimized)
					this.Visible = false;
				else
					this.Visible = true;
			}
		}

		
		/// <summary>
		/// Sets the options first, since each change fires its handler, then shows the window
		/// non-modally and restarts the search from the top of the active editor.
		/// </summary>
		public void ShowDialog(bool replace, string searchFor)
		{
			checkBoxReplace.Checked = replace;
			textBoxSearchTerm.Text = searchFor;
			this.Show();
			this.BringToFront();
			paramsChanged();
		}

		/// <summary>
		/// Opens in find mode with an empty search term.
		/// </summary>
		public void ShowDialog(QWhale.Editor.SyntaxEdit myEditor)
		{
			ShowDialog(false, "");
		}


		#region UI element event handling

		private void checkBoxCaseSensitive_CheckedChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
		}

		/// <summary>
		/// Regex matching does not use the case option, so it is unchecked and disabled while regex
		/// is on.
		/// </summary>
		private void checkBoxRegularExpression_CheckedChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
			if (checkBoxRegularExpression.Checked)
			{
				checkBoxCaseSensitive.Checked = false;
			}
			checkBoxCaseSensitive.Enabled = !checkBoxRegularExpression.Checked;
		}

		
		private void checkBoxWholeWords_CheckedChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
		}

		
		/// <summary>
		/// Replace mode turns regex off, and the replacement label and text box are visible only
		/// while it is checked.
		/// </summary>
		private void checkBoxReplace_CheckedChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
			if (checkBoxReplace.Checked)
			{
				this.buttonDoNext.Text = RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text");
				this.buttonDoAll.Text = RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text");
				this.checkBoxRegularExpression.Checked = false;
			}
			else
			{
				this.buttonDoNext.Text = RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text");
				this.buttonDoAll.Text = RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text");
			}
			this.label2.Visible = checkBoxReplace.Checked;
			this.textBoxReplace.Visible = checkBoxReplace.Checked;
		}

		
		/// <summary>
		/// FindNext and ReplaceNext return true once nothing is left to find; the dialog then
		/// reports it, restarts from the top and hides Skip, which ReplaceNext shows.
		/// </summary>
		private void buttonDoNext_Click(object sender, System.EventArgs e)
		{
			if (!RegexIsValid())
			{
				return;
			}
			if (checkBoxReplace.Checked)
			{
				if (ReplaceNext())
				{
					MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_buttonDoNext_Click_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					paramsChanged();
					buttonSkip.Visible = false;
				 }
			}
			else
			{
				if (FindNext())
				{
					MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_buttonDoNext_Click_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					paramsChanged();
					buttonSkip.Visible = false;
				}
			}
		}

		
		/// <summary>
		/// Restarts from the top so Find All and Replace All cover the whole text, not just what
		/// follows the last hit.
		/// </summary>
		private void buttonDoAll_Click(object sender, System.EventArgs e)
		{
			if (!RegexIsValid())
			{
				return;
			}
			paramsChanged();
			if (!checkBoxReplace.Checked)
			{
				FindAll();
			}
			else
			{
				ReplaceAll();
			}
		}

		
		/// <summary>
		/// Moves on to the next match without replacing the selected one.
		/// </summary>
		private void buttonSkip_Click(object sender, System.EventArgs e)
		{
			if (!RegexIsValid())
			{
				return;
			}
			if (FindNext())
			{
				MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_buttonSkip_Click_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				paramsChanged();
				buttonSkip.Visible = false;
			}
		}

		/// <summary>
		/// Compiles the pattern on first use after the text changed; an invalid pattern's
		/// ArgumentException is shown and false stops the calling handler, leaving ms_cRegex null
		/// so the next click tries again.
		/// </summary>
		private bool RegexIsValid()
		{
			if (checkBoxRegularExpression.Checked && ms_cRegex == null)
			{
				try
				{
					ms_cRegex = new Regex(textBoxSearchTerm.Text);
				}
				catch (ArgumentException ex)
				{
					MessageBox.Show(ex.Message, RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		#endregion


		#region search handling (with events being private)

		/// <summary>
		/// Selects the next match and returns false, or returns true when the search is finished.
		/// Example: text 'abc foo def foo', term 'foo', subPos 0: the first call selects 4..7 and
		/// leaves subPos 7 and subText ' def foo'; the second selects 5 + 7 = 12, and because that
		/// match reaches the end of subText the script counts as finished.
		/// </summary>
		public bool FindNext()
		{
			// The script list is built on first use; if nothing can be added the search ends at
			// once.
			if ((pScripts.Count == 0) && (!LoadScripts()))
			{
				MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_findNext_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return true;
			}
			int matchIndex = SelectMatch(subText, subPos);
			bool ended = false;
			if (matchIndex >= 0)
			{
				int retVal = matchIndex;
				// Skips past the whole match so the next call starts after it; the length comes
				// from the term or, for a regex, from reMatchLen.
				if (!checkBoxRegularExpression.Checked)
				{
					retVal += textBoxSearchTerm.Text.Length;
				}
				else
				{
					retVal += reMatchLen;
				}
				
				subPos += retVal;
				// When the match ends at the last character there is no tail left, so the script
				// is finished.
				if (retVal < subText.Length)
				{
					subText = subText.Substring(retVal);
				}
				else
				{
					ended = true;
				}
			}
			else
			{
				ended = true;
			}

			if (ended)
			{
				ended = false;
				// Other modes move on through pScripts, wrapping from the end to index 0 and
				// stopping when the next index would be startIndex.
				if (nSearchType != SearchMode.CurrentScript)
				{
					do 
					{
						int prospect = sIndex + 1;
						if (prospect >= pScripts.Count)
						{
							prospect = 0;
						}
						if (prospect != startIndex)
						{
							sIndex++;
							if (sIndex >= pScripts.Count)
							{
								sIndex = 0;
							}
							bool FORCE = false;
							bool skip = false;
							// Unloaded scripts are skipped when searching open scripts only;
							// otherwise they are loaded with Demand and, via FORCE, released again
							// if they hold no match.
							if (!((NWN2GameScript)(pScripts[sIndex])).Loaded)
							{
								if (nSearchType == SearchMode.OpenScripts)
								{
									skip = true;
								}
								else
								{
									((NWN2GameScript)(pScripts[sIndex])).Demand();
									FORCE = true;
								}
							}
							if (!skip)
							{
								// A hit opens that script in the main form, rebinds the editor to
								// it and recurses to select its first match.
								if (MatchesFindExpression(((NWN2GameScript)(pScripts[sIndex])).Data))
								{
									IxvaBexMainForm.App.ShowResource(pScripts[sIndex]);
									this.Show();
									newScript();
									FindNext();
								}
								else
								{
									if (FORCE)
									{
										((NWN2GameScript)(pScripts[sIndex])).Release();
									}
								}
							}
						}
						else
						{
							ended = true;
						}
						// The loop stops at the first script whose text contains a match, or once
						// the wrap reaches startIndex.
						if (MatchesFindExpression(((NWN2GameScript)(pScripts[sIndex])).Data))
						{
							break;
						}
					} while (!ended);
				}
				else
				{
					ended = true;
				}
				
			}
			return ended;
		}


		/// <summary>
		/// Lists matching lines of the active editor and, outside current-script mode, of the other
		/// scripts in pScripts, with zero-based line indexes; lines of other scripts come from
		/// splitting their Data on carriage returns.
		/// </summary>
		private void FindAll()
		{
			bool found = false;
			IxvaBexMainForm.App.ScriptSearchResults.clear();
			List<string> allLines = new List<string>();
			NWN2ScriptViewer curScriptView = IxvaBexMainForm.App.GetActiveViewer() as NWN2ScriptViewer;
			NWN2GameScript curScript = curScriptView.Script;
			allLines.AddRange(curScriptView.Editor.Lines.ToStringArray());
			for (int k = 0; k < allLines.Count; k++)
			{
				if (MatchesFindExpression(allLines[k]))
				{
					IxvaBexMainForm.App.ScriptSearchResults.AddResult(curScript, allLines[k], k);
					found = true;
				}
			}
			if (nSearchType != SearchMode.CurrentScript)
			{
				foreach (NWN2GameScript script in pScripts)
				{
					if (script != curScript)
					{
						allLines.Clear();
						// Scripts loaded just for this scan are released afterwards, leaving their
						// load state as it was.
						bool wasLoaded = script.Loaded;
						if (!wasLoaded)
						{
							if (nSearchType == SearchMode.OpenScripts)
							{
								continue;
							}
							else
							{
								script.Demand();
							}
						}
						// The whole text is tested first, so only scripts with a hit are split
						// into lines.
						if (MatchesFindExpression(script.Data))
						{
							
							allLines.AddRange(script.Data.Split('\r'));
							for (int k = 0; k < allLines.Count; k++)
							{
								if (MatchesFindExpression(allLines[k]))
								{
									IxvaBexMainForm.App.ScriptSearchResults.AddResult(script, allLines[k], k);
									found = true;
								}
							}
						}
						if (!wasLoaded)
						{
							script.Release();
						}
					}
				}
			}
			// The dialog hides only when there are results to show.
			if (found)
			{
				IxvaBexMainForm.App.ShowScriptSearchResults();
				this.Hide();
			}
			else
			{
				MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2ConversationSearchDialog_SearchAllDialogues_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}


		#region Replacing


		/// <summary>
		/// Replaces the selected match, if there is one, then finds the next and returns its
		/// result, true meaning nothing further was found.
		/// </summary>
		private bool ReplaceNext()
		{
			buttonSkip.Visible = true;
			if (editor.Selection.SelectedText != "")
			{
				int selectionStart = editor.Selection.SelectionStart;
				editor.Source.BeginUpdate((UpdateReason)UpdateReason.Text);
				if (checkBoxRegularExpression.Checked)
				{
					editor.Source.DeleteRight(reMatchLen);
				}
				else
				{
					editor.Source.DeleteRight(textBoxSearchTerm.Text.Length);
				}
				editor.Source.Insert(textBoxReplace.Text);
				editor.Source.EndUpdate();
				// subText still holds the text from before the edit, so subPos moves by the length
				// change to stay aligned: a 3-character match at 4 leaves subPos 7, and replacing
				// it with 6 characters moves it to 10, just after the inserted text.
				if (checkBoxRegularExpression.Checked)
				{
					subPos +=  textBoxReplace.Text.Length - reMatchLen;
				}
				else
				{
					subPos += textBoxReplace.Text.Length - textBoxSearchTerm.Text.Length;
				}
			}
			bool retVal = FindNext();
			return retVal;
		}

		/// <summary>
		/// Each false from ReplaceNext means a new match was selected, which the next pass
		/// replaces; the first pass only selects, because the caller cleared the selection.
		/// </summary>
		private void ReplaceAll()
		{
			int replaceCount = 0;
			while(!ReplaceNext())
			{
				replaceCount++;
			}
			MessageBox.Show(String.Format(RMManager.GetString(this.GetType(), "ES_NWN2EditorSearchDialog_replaceAll_MessageBox"), replaceCount), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			paramsChanged();
		}

		#endregion


		/// <summary>
		/// Returns the match index relative to sText and selects the match in the editor at
		/// posInEditor plus that index; nothing is selected when the index is -1.
		/// </summary>
		private int SelectMatch(string sText, int posInEditor)
		{
			int matchIndex = IndexOfFindExpression(sText);
			if (matchIndex >= 0)
			{
				editor.Selection.Clear();
				editor.Selection.SelectionStart = matchIndex + posInEditor;
				if (checkBoxRegularExpression.Checked)
				{
					editor.Selection.SelectionLength = this.reMatchLen;
				}
				else
				{
					editor.Selection.SelectionLength = this.textBoxSearchTerm.Text.Length;
				}
			}
			return matchIndex;
		}


		/// <summary>
		/// Adds every module script in current-script and all-scripts modes but only loaded ones in
		/// open-scripts mode, plus scripts of viewers that are not module scripts (only the active
		/// viewer in current-script mode). Returns whether any module script was added.
		/// </summary>
		private bool LoadScripts()
		{
			bool loadedScript = false;
			foreach (DictionaryEntry entry in IxvaBexMainForm.App.Module.Scripts)
			{
				if ((comboBoxSearchIn.SelectedIndex == 0) || (comboBoxSearchIn.SelectedIndex == 2) || (((NWN2GameScript)(entry.Value)).Loaded))
				{
					pScripts.Add(entry.Value);
					loadedScript = true;
				}
			}
			List<INWN2Viewer> views = IxvaBexMainForm.App.GetAllViewers();
			if (comboBoxSearchIn.SelectedIndex == 0)
			{
				views.Clear();
				NWN2ScriptViewer currentView = IxvaBexMainForm.App.GetActiveViewer() as NWN2ScriptViewer;
				if (currentView != null)
				{
					views.Add(currentView);
				}
			}
			for (int k = 0; k < views.Count; k++)
			{
				if ((views[k] is NWN2ScriptViewer) && (IsGlobalScript((views[k] as NWN2ScriptViewer).Script)))
				{
					pScripts.Add((views[k] as NWN2ScriptViewer).Script);
				}
			}
			// The start position is the script named like the active viewer's resource; with
			// duplicate names the last one wins.
			for (int k = 0; k < pScripts.Count; k++)
			{
				if (((NWN2GameScript)(pScripts[k])).Name == ((NWN2GameScript)(IxvaBexMainForm.App.GetActiveViewer().ViewedResource)).Name)
				{
					sIndex = k;
					startIndex = k;
				}
			}
			return loadedScript;
		}


		/// <summary>
		/// True when the script is none of the module's scripts.
		/// </summary>
		private bool IsGlobalScript(NWN2GameScript pScript)
		{
			foreach (DictionaryEntry entry in IxvaBexMainForm.App.Module.Scripts)
			{
				if (entry.Value  as NWN2GameScript == pScript)
				{
					return false;
				}
			}
			return true;
		}


		private bool MatchesFindExpression(string sText)
		{
			if (IndexOfFindExpression(sText) >= 0)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Returns the first match position or -1. Whole-word mode is checked first and so takes
		/// precedence over regex; case-insensitive matching uppercases both texts, and a regex
		/// match also stores its length in reMatchLen.
		/// </summary>
		private int IndexOfFindExpression(string sText)
		{
			if (sText == null)
			{
				return -1;
			}
			if (checkBoxWholeWords.Checked)
			{
				if (!checkBoxCaseSensitive.Checked)
				{
					return getWordIndex(sText.ToUpper(), textBoxSearchTerm.Text.ToUpper());
				}
				else
				{
					return getWordIndex(sText, textBoxSearchTerm.Text);
				}
			}
			if (!(checkBoxRegularExpression.Checked))
			{
				if (checkBoxCaseSensitive.Checked)
				{
					return sText.IndexOf(textBoxSearchTerm.Text);
				}
			
				string cLwrText = sText.ToUpper();
				string strToSearch = textBoxSearchTerm.Text.ToUpper();
				
				return cLwrText.IndexOf(strToSearch);			
			}
			else
			{
				if (ms_cRegex == null)
				{
					ms_cRegex = new Regex(textBoxSearchTerm.Text);
				}

				Match cMatch = ms_cRegex.Match(sText);
				if(cMatch.Success)
				{
					reMatchLen = cMatch.Length;
					return cMatch.Index;
				}
				else
				{
					return -1;
				}
			}

		}

		#endregion


		/// <summary>
		/// Restarts from the top of the active editor and rebuilds the script list; run on every
		/// option change so no search continues with old positions.
		/// </summary>
		private void paramsChanged()
		{
			newScript();
			pScripts.Clear();
			sIndex = 0;
			LoadScripts();
			editor.Selection.Clear();
		}

		/// <summary>
		/// The cast needs the active viewer to be an NWN2ScriptViewer; the scan then starts at the
		/// editor's first character.
		/// </summary>
		private void newScript()
		{
			editor = ((NWN2ScriptViewer)IxvaBexMainForm.App.GetActiveViewer()).Editor;
			if (editor == null)
			{
				MessageBox.Show("Editor is null", "ERROR");
			}
			subText = editor.Text;
			subPos = 0;
		}


		#region string manipulation

		/// <summary>
		/// A term containing a space is matched as plain text; otherwise it must equal a whole
		/// token.
		/// </summary>
		private bool MatchesWholeWord(string line, string word)
		{
			if (word.Contains(" "))
			{
				return line.Contains(word);
			}
			else
			{
				if (getWordIndex(line, word) >= 0)
				{
					return true;
				}
			}
			return false;
		}



		/// <summary>
		/// Walks whitespace-separated tokens and returns the start of the first one equal to word,
		/// or -1; punctuation stays in a token, so 'foo;' is not 'foo'. Example: in 'a  foo' the
		/// token 'a' moves startIndex to 2, the space there is skipped, 'foo' matches and 3 is
		/// returned.
		/// </summary>
		private int getWordIndex(string line, string word)
		{
			int startIndex = 0;
			if (word.Contains(" "))
			{
				return line.IndexOf(word);
			}
			while (startIndex < line.Length)
			{
				string nextWord = getNextToken(line, startIndex);
				if (word == nextWord)
				{
					return (line[startIndex] == ' ') ? startIndex + 1 : startIndex;
				}
				startIndex += nextWord.Length + 1;
			}
			return -1;
		}



		/// <summary>
		/// Skips at most one leading space, then collects characters up to the next whitespace
		/// character or the end.
		/// </summary>
		private string getNextToken(string line, int startIndex)
		{
			string retVal = "";
			if (line[startIndex] == ' ')
			{
				startIndex++;
			}
			while ((startIndex < line.Length) && (line[startIndex] != ' ') && (line[startIndex] != '\n') && (line[startIndex] != '\r') && (line[startIndex] != '\t') && (line[startIndex] != '\v') && (line[startIndex] != '\f'))
			{
				retVal += line[startIndex++];
			}
			return retVal;
		}

		#endregion


		/// <summary>
		/// LoadScripts reads the combo box directly, so the rebuilt list already fits the new mode
		/// although nSearchType is set afterwards.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
			nSearchType = (SearchMode)comboBoxSearchIn.SelectedIndex;
		}

		/// <summary>
		/// The cached pattern is dropped so the next search compiles the new text.
		/// </summary>
		private void textBoxSearchTerm_TextChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
			ms_cRegex = null;
		}

		/// <summary>
		/// Selecting the first item fires the index change handler, so the dialog starts in
		/// current-script mode with a fresh search.
		/// </summary>
		private void NWN2EditorSearchDialog_Load(object sender, System.EventArgs e)
		{
			comboBoxSearchIn.SelectedIndex = 0;
		}

		#region generated code stuff

		/// <summary>
		/// Wired to Enter and Activated so typing goes straight into the search term.
		/// </summary>
		private void OnActivated(object sender, System.EventArgs e)
		{
			textBoxSearchTerm.Focus();
		}

		/// <summary>
		/// Removes the owner's Resize handler so the closed dialog is no longer shown or hidden by
		/// it.
		/// </summary>
		private void OnClose(object sender, FormClosedEventArgs e)
		{
			if(null != MyOwner)
			{
				MyOwner.Resize -= new EventHandler(MyOwner_Resize);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		private void ButtonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A function to process the Form's specific key messages
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F3 repeats Do Next and Escape closes; in both cases the key still goes on to the
			// base handling.
			if(keyData == Keys.F3)
			{
				buttonDoNext_Click(null, null);
			}
			if(keyData == Keys.Escape)
			{
				this.Close();
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region Windows Form Designer generated code
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
		}

		private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// Enter triggers Do Next and Escape triggers Close; the three search-in items are cast by
		/// index to SearchMode, so their order has to match it.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2EditorSearchDialog));
            this.checkBoxWholeWords = new System.Windows.Forms.CheckBox();
            this.buttonSkip = new System.Windows.Forms.Button();
            this.buttonDoAll = new System.Windows.Forms.Button();
            this.textBoxReplace = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxReplace = new System.Windows.Forms.CheckBox();
            this.buttonDoNext = new System.Windows.Forms.Button();
            this.checkBoxRegularExpression = new System.Windows.Forms.CheckBox();
            this.checkBoxCaseSensitive = new System.Windows.Forms.CheckBox();
            this.textBoxSearchTerm = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxSearchIn = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxWholeWords
            // 
            resources.ApplyResources(this.checkBoxWholeWords, "checkBoxWholeWords");
            this.checkBoxWholeWords.Name = "checkBoxWholeWords";
            this.checkBoxWholeWords.CheckedChanged += new System.EventHandler(this.checkBoxWholeWords_CheckedChanged);
            // 
            // buttonSkip
            // 
            resources.ApplyResources(this.buttonSkip, "buttonSkip");
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
            // 
            // buttonDoAll
            // 
            resources.ApplyResources(this.buttonDoAll, "buttonDoAll");
            this.buttonDoAll.Name = "buttonDoAll";
            this.buttonDoAll.Click += new System.EventHandler(this.buttonDoAll_Click);
            // 
            // textBoxReplace
            // 
            resources.ApplyResources(this.textBoxReplace, "textBoxReplace");
            this.textBoxReplace.Name = "textBoxReplace";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxReplace
            // 
            resources.ApplyResources(this.checkBoxReplace, "checkBoxReplace");
            this.checkBoxReplace.Name = "checkBoxReplace";
            this.checkBoxReplace.CheckedChanged += new System.EventHandler(this.checkBoxReplace_CheckedChanged);
            // 
            // buttonDoNext
            // 
            resources.ApplyResources(this.buttonDoNext, "buttonDoNext");
            this.buttonDoNext.Name = "buttonDoNext";
            this.buttonDoNext.Click += new System.EventHandler(this.buttonDoNext_Click);
            // 
            // checkBoxRegularExpression
            // 
            resources.ApplyResources(this.checkBoxRegularExpression, "checkBoxRegularExpression");
            this.checkBoxRegularExpression.Name = "checkBoxRegularExpression";
            this.checkBoxRegularExpression.CheckedChanged += new System.EventHandler(this.checkBoxRegularExpression_CheckedChanged);
            // 
            // checkBoxCaseSensitive
            // 
            resources.ApplyResources(this.checkBoxCaseSensitive, "checkBoxCaseSensitive");
            this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
            this.checkBoxCaseSensitive.CheckedChanged += new System.EventHandler(this.checkBoxCaseSensitive_CheckedChanged);
            // 
            // textBoxSearchTerm
            // 
            resources.ApplyResources(this.textBoxSearchTerm, "textBoxSearchTerm");
            this.textBoxSearchTerm.Name = "textBoxSearchTerm";
            this.textBoxSearchTerm.TextChanged += new System.EventHandler(this.textBoxSearchTerm_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxSearchIn
            // 
            this.comboBoxSearchIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSearchIn.FormattingEnabled = true;
            this.comboBoxSearchIn.Items.AddRange(new object[] {
            resources.GetString("comboBoxSearchIn.Items"),
            resources.GetString("comboBoxSearchIn.Items1"),
            resources.GetString("comboBoxSearchIn.Items2")});
            resources.ApplyResources(this.comboBoxSearchIn, "comboBoxSearchIn");
            this.comboBoxSearchIn.Name = "comboBoxSearchIn";
            this.comboBoxSearchIn.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            this.buttonClose.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // NWN2EditorSearchDialog
            // 
            this.AcceptButton = this.buttonDoNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxSearchIn);
            this.Controls.Add(this.checkBoxWholeWords);
            this.Controls.Add(this.buttonSkip);
            this.Controls.Add(this.buttonDoAll);
            this.Controls.Add(this.textBoxReplace);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxReplace);
            this.Controls.Add(this.buttonDoNext);
            this.Controls.Add(this.checkBoxRegularExpression);
            this.Controls.Add(this.checkBoxCaseSensitive);
            this.Controls.Add(this.textBoxSearchTerm);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NWN2EditorSearchDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClose);
            this.Enter += new System.EventHandler(this.OnActivated);
            this.Activated += new System.EventHandler(this.OnActivated);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.Load += new System.EventHandler(this.NWN2EditorSearchDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
