using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using DaltaVex.Utils;

using IxvaBex.NWN2.Data ;
using IxvaBex.NWN2.Data.TypedCollections ;

using IxvaBex.NWN2.Views ;
using IxvaBex.NWN2.UI ;

using OEILocalization;

namespace IxvaBex.NWN2.Dialogs
{
	/// <summary>
	/// Summary description for NWN2ConversationSearchDialog.
	/// </summary>
	public partial class NWN2ConversationSearchDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// This holds SearchResult values in search order. It is empty whenever no search has run
		/// since the last parameter change.
		/// </summary>
		ArrayList matchedConvos = new ArrayList();
			
		public NWN2ConversationSearchDialog(Form aOwner)
		{
			// Owner is set so this TopMost dialog stays tied to the main window.
			Owner = aOwner;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		private void buttonFindNext_Click(object sender, System.EventArgs e)
		{
			//if the active window is a conv editor
			NWN2ConversationViewer curConvo = IxvaBexMainForm.App.GetActiveViewer() as NWN2ConversationViewer ;
			if(curConvo == null)
			{
				MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message1"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// curConvoName decides when to switch the displayed conversation and where scope 0
			// stops scanning the module.
			curConvoName = ((NWN2GameConversation)curConvo.ViewedResource).Name;

			// The Skip button is offered only in replace mode.
			buttonSkip.Visible = checkBoxReplace.Checked;

			//if we're searching a different conversation than before, do a new search.
			if(m_cViewer != curConvo)
			{
				m_cViewer = curConvo;
				m_cLastFound = null;
			}

			if(checkBoxReplace.Checked)
			{
				ReplaceNext();
			}
			else
			{
				if(m_cViewer != curConvo)
				{
					m_cViewer = curConvo;
					m_cLastFound = null;
				}

				//look through the control entries for text matches
				if(!SearchConversation())
				{
					MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message2"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					paramsChanged();
				}
			}

			// Focus returns to Next, the AcceptButton, so pressing Enter repeats the step.
			Select();
			buttonDoNext.Select();
		}

		/// <summary>
		/// Searches a conversation for the given text
		/// </summary>
		bool SearchConversation()
		{
			if(matchedConvos.Count == 0)
			{
				if(!LoadMatches())
				{
					return false;
				}
			}

			// Matches are gathered once per parameter set. Each call after that advances by one
			// match.
			skipNext();

			return true;
		}

		/// <summary>
		/// Replaces all instances of the matched string with the replacement
		/// </summary>
		void replaceAll()
		{
			if(matchedConvos.Count == 0)
			{
				if(!LoadMatches())
				{
					MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_NotFound_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					paramsChanged();
					return;
				}
			}

			for (int i = 0; i < matchedConvos.Count; i++ )
			{
				SearchResult matched = (SearchResult)matchedConvos[i] ;
				// Switch the editor to the conversation being rewritten when it differs from the
				// current one.
				if (matched.Convo.Name != curConvoName)
				{
				    IxvaBexMainForm.App.ShowResource(matched.Convo);
				}

				string tmpString = "";
				if(!matched.isReply)
				{
					tmpString = matched.Convo.Entries[matched.matchLine].Text[BWLanguages.CurrentLanguage];
				}
				else
				{
					tmpString = matched.Convo.Replies[matched.matchLine].Text[BWLanguages.CurrentLanguage];
				}


				if(!checkBoxCaseSensitive.Checked)
				{
					int index = checkBoxWholeWords.Checked ? getWordIndex(tmpString.ToUpper(), textBoxSearchTerm.Text.ToUpper()) : tmpString.ToUpper().IndexOf(textBoxSearchTerm.Text.ToUpper());
					if(index < 0)
					{
						continue;
					}

					//remove the entry to be replaced
					tmpString = tmpString.Remove(index, textBoxSearchTerm.Text.Length);
					//Add the replacement where the orignal one was
					tmpString = tmpString.Insert(index, textBoxReplace.Text);

					//'increment' the index to start searching after the replacement text
					index += textBoxReplace.Text.Length;

					//handle remaining entries that match up to the next 
					// search start point based on the replaced text
					while(checkBoxWholeWords.Checked ? matchesWholeWord(tmpString.Substring(index).ToUpper(), textBoxSearchTerm.Text.ToUpper()) : tmpString.Substring(index).ToUpper().IndexOf(textBoxSearchTerm.Text.ToUpper()) >= 0)
					{
						string matchMe = tmpString.Substring(index);
						index += checkBoxWholeWords.Checked ? getWordIndex(matchMe.ToUpper(), textBoxSearchTerm.Text.ToUpper()) : matchMe.ToUpper().IndexOf(textBoxSearchTerm.Text.ToUpper());

						//remove the entry to be replaced
						tmpString = tmpString.Remove(index, textBoxSearchTerm.Text.Length);
						//Add the replacement where the orignal one was
						tmpString = tmpString.Insert(index, textBoxReplace.Text);

						//'increment' the index to start searching after the replacement text
						index += textBoxReplace.Text.Length;
					}
				}
				//case sensitive string switching
				else
				{
					if(!checkBoxWholeWords.Checked)
					{
						//just replace all the instances found in the matching string
						tmpString = tmpString.Replace(textBoxSearchTerm.Text, textBoxReplace.Text);
					}
					else
					{
						int index = 0;

						//handle remaining entries that match up to the next 
						// search start point based on the replaced text
						while(matchesWholeWord(tmpString.Substring(index), textBoxSearchTerm.Text))
						{
							//look for matching word and replace it
							string matchMe = tmpString.Substring(index);
							index += getWordIndex(matchMe, textBoxSearchTerm.Text);

							//remove the entry to be replaced
							tmpString = tmpString.Remove(index, textBoxSearchTerm.Text.Length);
							//Add the replacement where the orignal one was
							tmpString = tmpString.Insert(index, textBoxReplace.Text);

							//'increment' the index to start searching after the replacement text
							index += textBoxReplace.Text.Length;
						}
					}
				}

				//place the replaced string back in the gff
				if(matched.isReply)
				{
					// Only the text in the current language is written back. A match that came
					// from the speaker, an action script or a condition leaves those unchanged.
					matched.Convo.Replies[matched.matchLine].Text[BWLanguages.CurrentLanguage] = tmpString;
					m_cViewer.RefreshTreeItemForConnector(matched.Convo.Replies[matched.matchLine].OwningConnector);
				}
				else
				{
					matched.Convo.Entries[matched.matchLine].Text[BWLanguages.CurrentLanguage] = tmpString;
					m_cViewer.RefreshTreeItemForConnector(matched.Convo.Entries[matched.matchLine].OwningConnector);
				}
			}
		}

		/// <summary>
		/// Selects/Scrolls to the next node that matches the criteria
		/// </summary>
		void skipNext()
		{
			// When m_cIndex is past Count this returns silently. When it equals Count, it falls
			// through to the end-of-results message and a reset.
			if(m_cIndex > matchedConvos.Count)
			{
				buttonSkip.Visible = false;

				return ;
			}

			//deselect current nodes
			foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode curNode in m_cViewer.SelectedTreeNodes)
			{
				curNode.Selected = false ;
			}

			if(m_cIndex < matchedConvos.Count)
			{
				//SelectedNodes
				SearchResult curItem = (SearchResult)matchedConvos[m_cIndex];
			
				//switch convs if necessary
				if (curItem.Convo.Name != curConvoName)
				{
					IxvaBexMainForm.App.ShowResource(curItem.Convo); 
				}

				m_cViewer.Focus();

				//locate and select/scroll to the matched node (if available)
				try
				{
					if(!curItem.isReply)
					{
						curItem.Convo.Entries[curItem.matchLine].OwningConnector.TreeNode.Selected = true;
						curItem.Convo.Entries[curItem.matchLine].OwningConnector.TreeNode.EnsureVisible();
					}
					else
					{
						curItem.Convo.Replies[curItem.matchLine].OwningConnector.TreeNode.Selected = true;
						curItem.Convo.Replies[curItem.matchLine].OwningConnector.TreeNode.EnsureVisible();
					}
				}
				catch(Exception)
				{
					//error with setting display
				}
				finally
				{
					// This runs in finally so the index advances even when the tree node cannot be
					// selected. A match with no displayable node is skipped rather than shown
					// again on every click.
					m_cIndex++;
				}

				return;
			}

			MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message2"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			buttonSkip.Visible = false;
			paramsChanged();
		}

		/// <summary>
		/// Replaces the currently chosen item with the replacement and iterates the the next match
		/// </summary>
		void ReplaceNext()
		{
			if(matchedConvos.Count == 0)
			{
				if(!LoadMatches())
				{
					CommonUtils.ClearGlacialTreeListSelection(m_cViewer.TreeRootNode);
					MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_NotFound_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					paramsChanged();

					return ;
				}
			}

			// m_cIndex is one past the match currently selected, so matchedConvos[m_cIndex - 1] is
			// the one to rewrite. A value of 0 means nothing is selected yet, so the first click
			// only selects the first match. With 3 matches, click 1 selects match 0, clicks 2 to 4
			// replace matches 0 to 2, and click 4 then finds m_cIndex == 3 == Count and reports
			// the end.
			if(m_cIndex != 0)
			{
				//SelectedNodes
				SearchResult curItem = (SearchResult)matchedConvos[m_cIndex-1];
			
				//deselect current nodes
				foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode curNode in m_cViewer.SelectedTreeNodes)
				{
					curNode.Selected = false ;
				}
				
				string tmpString = "";
				if(!curItem.isReply)
				{
					tmpString = curItem.Convo.Entries[curItem.matchLine].Text[BWLanguages.CurrentLanguage];
				}
				else
				{
					tmpString = curItem.Convo.Replies[curItem.matchLine].Text[BWLanguages.CurrentLanguage];
				}

				//perform the specified find and replace
				if(!checkBoxCaseSensitive.Checked)
				{
					int index = checkBoxWholeWords.Checked ? getWordIndex(tmpString.ToUpper(), textBoxSearchTerm.Text.ToUpper()) : tmpString.ToUpper().IndexOf(textBoxSearchTerm.Text.ToUpper());
					if(index >= 0)
					{
						//remove the entry to be replaced
						tmpString = tmpString.Remove(index, textBoxSearchTerm.Text.Length);
						//Add the replacement where the orignal one was
						tmpString = tmpString.Insert(index, textBoxReplace.Text);

						//'increment' the index to start searching after the replacement text
						index += textBoxReplace.Text.Length;

						//handle remaining entries that match up to the next 
						// search start point based on the replaced text
						while(checkBoxWholeWords.Checked ? matchesWholeWord(tmpString.Substring(index).ToUpper(), textBoxSearchTerm.Text.ToUpper()) : tmpString.Substring(index).ToUpper().IndexOf(textBoxSearchTerm.Text.ToUpper()) >= 0)
						{
							string matchMe = tmpString.Substring(index);
							index += checkBoxWholeWords.Checked ? getWordIndex(matchMe.ToUpper(), textBoxSearchTerm.Text.ToUpper()) : matchMe.ToUpper().IndexOf(textBoxSearchTerm.Text.ToUpper());

							//remove the entry to be replaced
							tmpString = tmpString.Remove(index, textBoxSearchTerm.Text.Length);
							//Add the replacement where the orignal one was
							tmpString = tmpString.Insert(index, textBoxReplace.Text);

							//'increment' the index to start searching after the replacement text
							index += textBoxReplace.Text.Length;
						}
					}
				}
				else
				{
					if(!checkBoxWholeWords.Checked)
					{
						//just replace all the instances found in the matching string
						tmpString = tmpString.Replace(textBoxSearchTerm.Text, textBoxReplace.Text);
					}
					else
					{
						int index = 0;

						//handle remaining entries that match up to the next 
						// search start point based on the replaced text
						while(matchesWholeWord(tmpString.Substring(index), textBoxSearchTerm.Text))
						{
							//look for matching word and replace it
							string matchMe = tmpString.Substring(index);
							index += getWordIndex(matchMe, textBoxSearchTerm.Text);

							//remove the entry to be replaced
							tmpString = tmpString.Remove(index, textBoxSearchTerm.Text.Length);
							//Add the replacement where the orignal one was
							tmpString = tmpString.Insert(index, textBoxReplace.Text);

							//'increment' the index to start searching after the replacement text
							index += textBoxReplace.Text.Length;
						}
					}
				}

				//place the replaced string back in the gff
				if(curItem.isReply)
				{
					curItem.Convo.Replies[curItem.matchLine].Text[BWLanguages.CurrentLanguage] = tmpString;
					m_cViewer.RefreshTreeItemForConnector(curItem.Convo.Replies[curItem.matchLine].OwningConnector);
				}
				else
				{
					curItem.Convo.Entries[curItem.matchLine].Text[BWLanguages.CurrentLanguage] = tmpString;
					m_cViewer.RefreshTreeItemForConnector(curItem.Convo.Entries[curItem.matchLine].OwningConnector);
				}
			}

			if (m_cIndex < matchedConvos.Count)
			{
				//SelectedNodes
				SearchResult curItem = (SearchResult)matchedConvos[m_cIndex];
			
				//switch convs if necessary
				if (curItem.Convo.Name != curConvoName)
				{
					IxvaBexMainForm.App.ShowResource(curItem.Convo); 
				}

				//locate and select/scroll to the matched node (if available)
				if(curItem.isReply)
				{
					curItem.Convo.Replies[curItem.matchLine].OwningConnector.TreeNode.Selected = true;
					curItem.Convo.Replies[curItem.matchLine].OwningConnector.TreeNode.EnsureVisible();
				}
				else
				{
					curItem.Convo.Entries[curItem.matchLine].OwningConnector.TreeNode.Selected = true;
					curItem.Convo.Entries[curItem.matchLine].OwningConnector.TreeNode.EnsureVisible();
				}

				m_cIndex++;
				
				return;
			}

			MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message2"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			buttonSkip.Visible = false;
			paramsChanged();
		}

		/// <summary>
		/// Returns true if this matched any search results
		/// </summary>
		bool LoadMatches()
		{
			//did we load any conversations in this procedure?
			bool loadedConvos = false;

			foreach(DictionaryEntry conversationEntry in IxvaBexMainForm.App.Module.Conversations) 
			{
				bool loadConvo = false;

                IxvaBex.NWN2.Data.NWN2GameConversation tmpConv = conversationEntry.Value as IxvaBex.NWN2.Data.NWN2GameConversation;

				//load conversations when necessary
				if(!tmpConv.Loaded)
				{
					// Scope 2 demands every unloaded conversation. Scope 1 searches only
					// conversations that are already loaded. Scope 0 searches only the
					// conversation named curConvoName.
					if(comboBoxSearchIn.SelectedIndex == 2)
					{
						tmpConv.Demand();
						loadedConvos = true;
					}
					else
					{
						loadConvo = true;
					}
				}
				else
				{
					loadedConvos = false;

					if(comboBoxSearchIn.SelectedIndex == 0 && tmpConv.Name != curConvoName)
					{
						loadConvo = true;
					}
				}

				//if the combo box selection is the "All Loaded Files" and its been loaded or the
				// selection is the whole module, we'll search
				if(comboBoxSearchIn.SelectedIndex == 2 || !loadConvo)
				{
					//collect all the entries that match to redisplay
					for(int i = 0; i < tmpConv.Entries.Count; i++)
					{
						string matchMe = tmpConv.Entries[i].Text[BWLanguages.CurrentLanguage];

						// Nodes without an OwningConnector are skipped, because conditions are
						// read from the connector and selecting a match needs its tree node.
						if(tmpConv.Entries[i].OwningConnector != null)
						{
							// Entries are tested as "[speaker] text", so a search can hit the
							// speaker tag. Replies have no speaker prefix. The replace paths
							// rewrite only the text, not this combined string.
							if(MatchesFindExpression("[" + tmpConv.Entries[i].Speaker + "] " + matchMe) ||
								MatchesScripts(tmpConv.Entries[i].Actions) || MatchesConditions(tmpConv.Entries[i].OwningConnector.Conditions))
							{
								SearchResult newResult = new SearchResult();
								newResult.Convo = tmpConv;
								newResult.matchLine = i;
								newResult.isReply = false;

								matchedConvos.Add(newResult);
							}
						}
					}
					
					for(int i = 0; i < tmpConv.Replies.Count; i++)
					{
						string matchMe = tmpConv.Replies[i].Text[BWLanguages.CurrentLanguage];

						if(tmpConv.Replies[i].OwningConnector != null)
						{
							if(MatchesFindExpression(matchMe) ||
								MatchesScripts(tmpConv.Replies[i].Actions) || MatchesConditions(tmpConv.Replies[i].OwningConnector.Conditions))
							{
								SearchResult newResult = new SearchResult();
								newResult.Convo = tmpConv;
								newResult.matchLine = i;
								newResult.isReply = true;

								matchedConvos.Add(newResult);
							}
						}
					}
				}

				//Release the convo if it was loading during this procedure, but we aren't keeping anything from it.
				if(loadedConvos)
				{
					tmpConv.Release();
				}

				//exit the loop after searching the current conversation
				if(comboBoxSearchIn.SelectedIndex == 0 && tmpConv.Name == curConvoName)
				{
					return true;
				}
			}

			//show all results from opened dialogs and this procedure's loaded conversations
			LoadGlobalMatches();

			if(matchedConvos.Count == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns true if the script functor collection matches the search
		/// </summary>
		/// <param name="cScripts"></param>
		/// <returns></returns>
		bool MatchesScripts(NWN2ScriptFunctorCollection cScripts)
		{
			foreach(NWN2ScriptFunctor aScript in cScripts)
			{
				// The ".nss" suffix of the file name is stripped before comparing.
				if(MatchesFindExpression(aScript.Script.FullName.Replace(".nss", "")))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true if the conditional functor collection matches the search
		/// </summary>
		/// <param name="cConditions"></param>
		/// <returns></returns>
		bool MatchesConditions(NWN2ConditionalFunctorCollection cConditions)
		{
			foreach(NWN2ConditionalFunctor aCondition in cConditions)
			{
				if(MatchesFindExpression(aCondition.ToString()))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true if there were any matches found
		/// </summary>
		bool LoadGlobalMatches()
		{
			List<INWN2Viewer> openViewers = IxvaBexMainForm.App.GetAllViewers();
			List<NWN2GameConversation> convos = new List<NWN2GameConversation>();

			// With scope 0, only the active viewer is considered.
			if(comboBoxSearchIn.SelectedIndex == 0)
			{
				openViewers.Clear();
				openViewers.Add(m_cViewer);
			}

			//search global dialogs
			for(int i = 0; i < openViewers.Count; i++)
			{
				if(openViewers[i] is NWN2ConversationViewer &&
					IsGlobalEntry((openViewers[i] as NWN2ConversationViewer).Conversation))
				{
					convos.Add((openViewers[i] as NWN2ConversationViewer).Conversation);
				}
			}

			bool loadedConvos = false;

			foreach(NWN2GameConversation tmpConv in convos)
			{
				for(int i = 0; i < tmpConv.Entries.Count; i++)
				{
					string matchMe = tmpConv.Entries[i].Text[BWLanguages.CurrentLanguage];

					if(tmpConv.Entries[i].OwningConnector != null)
					{
						if(MatchesFindExpression("[" + tmpConv.Entries[i].Speaker + "] " + matchMe) ||
							MatchesScripts(tmpConv.Entries[i].Actions) || MatchesConditions(tmpConv.Entries[i].OwningConnector.Conditions))
						{
							SearchResult newResult = new SearchResult();
							newResult.Convo = tmpConv;
							newResult.matchLine = i;
							newResult.isReply = false;

							matchedConvos.Add(newResult);
						}
					}
				}
					
				for(int i = 0; i < tmpConv.Replies.Count; i++)
				{
					string matchMe = tmpConv.Replies[i].Text[BWLanguages.CurrentLanguage];

					if(tmpConv.Replies[i].OwningConnector != null)
					{
						if(MatchesFindExpression(matchMe) ||
							MatchesScripts(tmpConv.Replies[i].Actions) || MatchesConditions(tmpConv.Replies[i].OwningConnector.Conditions))
						{
							SearchResult newResult = new SearchResult();
							newResult.Convo = tmpConv;
							newResult.matchLine = i;
							newResult.isReply = true;

							matchedConvos.Add(newResult);
						}
					}
				}

				if(loadedConvos)
				{
					tmpConv.Release();
				}

				if(comboBoxSearchIn.SelectedIndex == 0 && tmpConv.Name == curConvoName)
				{
					return true;
				}
			}

			if(matchedConvos.Count == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns true if convo is a global dialog
		/// </summary>
		bool IsGlobalEntry(NWN2GameConversation convo)
		{
			foreach(DictionaryEntry conversationEntry in IxvaBexMainForm.App.Module.Conversations) 
			{
                IxvaBex.NWN2.Data.NWN2GameConversation tmpConv = conversationEntry.Value as IxvaBex.NWN2.Data.NWN2GameConversation;

				if(tmpConv == convo)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Creates a treeview that shows all conversations that match the search string
		/// </summary>
		void SearchAllDialogues()
		{
			List<NWN2GameConversation> loadedConvos = new List<NWN2GameConversation>();

			NWN2ConversationSearchResultsControl resultsControl = IxvaBexMainForm.App.ConversationSearchResults;
			resultsControl.clear();

			matchedConvos.Clear();

			LoadMatches();

			//show all results from opened dialogs and this procedure's loaded conversations
			foreach(SearchResult convoStuff in matchedConvos)
			{
				// Unloaded conversations are demanded before addResult and released only after
				// every result has been added.
				if(!convoStuff.Convo.Loaded)
				{
					convoStuff.Convo.Demand();
					loadedConvos.Add(convoStuff.Convo);
				}
				
				//add the result to the search results
				resultsControl.addResult(convoStuff.Convo, convoStuff.matchLine, convoStuff.isReply);
			}

			if(matchedConvos.Count > 0)
			{
				IxvaBexMainForm.App.ShowConversationSearchResults() ;
				this.Hide() ;
			}
			else
			{
				MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_SearchAllDialogues_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			for(int i = 0; i < loadedConvos.Count; i++)
			{
				loadedConvos[i].Release();
			}

			// The list is cleared so the next Find or Replace builds a fresh match list.
			matchedConvos.Clear();
		}

		/// <summary>
		/// Returns true if the text matches the current search parameters
		/// </summary>
		bool MatchesFindExpression(string sText)
		{
			//regexp only matches whole words when in reg expressions done the way this is implemented,
			// so we check hard coded regexps
			if(checkBoxWholeWords.Checked)
			{
				if(checkBoxRegularExpression.Checked)
				{
					return matchesWholeWord(sText.ToUpper(), textBoxSearchTerm.Text.ToUpper());
				}
				else
				{
					return matchesWholeWord(sText, textBoxSearchTerm.Text);
				}
			}

			//non-regex searching
			if(!checkBoxRegularExpression.Checked)
			{
				if(checkBoxCaseSensitive.Checked)
				{
					if(sText.IndexOf(textBoxSearchTerm.Text) >= 0)
					{
						return true;
					}
				}
				else
				{
					//non case sensitive match
					string matchMe = sText.ToUpper(), findMe = textBoxSearchTerm.Text.ToUpper();
						
					if(matchMe.IndexOf(findMe) >= 0)
					{
						return true;
					}
				}
			}
			else
			{
				//RegExp
				if(ms_cRegex == null)
				{
					return false;
				}

				if(checkBoxWholeWords.Checked)
				{
					sText.Insert(0,"[ .,;'\"!?:\t\n\f\r*]");
					sText.Insert(sText.Length-1, "[ .,;'\"!?:\t\n\f\r*]");
				}

				if(ms_cRegex.Match(sText).Success)
				{
					return true;
				}

			}

			return false;
		}

		/// <summary>
		/// Updates the regexp when the check state of this box changes
		/// </summary>
		private void checkBoxRegularExpression_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBoxRegularExpression.Checked)
			{
				try
				{
					// The regex is built with no options. Case is controlled by the pattern
					// itself, which is why the case box is disabled below.
					ms_cRegex = new System.Text.RegularExpressions.Regex(textBoxSearchTerm.Text);
				}
				catch(ArgumentException)
				{
					ms_cRegex = null;
				}
			}

			checkBoxCaseSensitive.Enabled = !checkBoxRegularExpression.Checked;
		}

		private void checkBoxReplace_CheckedChanged(object sender, System.EventArgs e)
		{
			//changes to the search param need to reset the search from the beginning
			paramsChanged();

			if(checkBoxReplace.Checked)
			{
				buttonDoNext.Text = RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text");

					buttonDoAll.Text = RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text");

				// Replace mode forces regex off and disables that box, so replacements always use
				// literal text.
				checkBoxRegularExpression.Checked = false;
			}
			else
			{
					buttonDoNext.Text = RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text");

					buttonDoAll.Text = RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text");
			}

			label2.Visible				= checkBoxReplace.Checked;
			textBoxReplace.Visible		= checkBoxReplace.Checked;
			checkBoxRegularExpression.Enabled = !checkBoxReplace.Checked;
		}

		/// <summary>
		/// Resets the positional index of the search
		/// </summary>
		private void NWN2ConversationSearchDialog_VisibleChanged(object sender, System.EventArgs e)
		{
			// Hiding or reshowing the dialog restarts the search from the first match.
			paramsChanged();
		}

		/// <summary>
		/// When the search text on the dialog changes, we should reset our search index
		/// and parameters
		/// </summary>
		private void textBoxSearchTerm_TextChanged(object sender, System.EventArgs e)
		{
			paramsChanged();

			if(checkBoxRegularExpression.Checked)
			{
				try
				{
					ms_cRegex = new System.Text.RegularExpressions.Regex(textBoxSearchTerm.Text);
				}
				catch(ArgumentException)
				{
					ms_cRegex = null;
				}
			}
		}

		/// <summary>
		/// Same as SearchTextChanged just a safeguard just in case
		/// </summary>
		private void textBoxReplace_TextChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
		}

		/// <summary>
		/// If the conversation search case-sensitivity changed, parameters have to be reset
		/// </summary>
		private void checkBoxCaseSensitive_CheckedChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
		}

		/// <summary>
		/// Common to all parameter changes, just reinitialize the index
		/// and performed matches
		/// </summary>
		private void paramsChanged()
		{
			// Clearing the list makes the next Find or Replace rerun LoadMatches with the current
			// settings and start from the first match.
			m_cIndex = 0;

			buttonSkip.Visible = false;
			matchedConvos.Clear();
		}

		/// <summary>
		/// Replaces ALL instanes of active text with the replacement text
		/// </summary>
		private void buttonReplaceAll_Click(object sender, System.EventArgs e)
		{
			//if the active window is a conv editor
			NWN2ConversationViewer curConvo = IxvaBexMainForm.App.GetActiveViewer() as NWN2ConversationViewer ;
			if(curConvo == null)
			{
				MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message1"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			curConvoName = ((NWN2GameConversation)curConvo.ViewedResource).Name;

			//if we're searching a different conversation than before, do a new search.
			if(m_cViewer != curConvo)
			{
				m_cViewer = curConvo;
				m_cLastFound = null;
			}

			if(checkBoxReplace.Checked)
			{
				//do a dialog search and replace all
				replaceAll();
			}
			else
			{
				//find and maintain results
				SearchAllDialogues();
			}

			//reset search
			paramsChanged();
		}

		/// <summary>
		/// Skip moves to the next match without rewriting the one currently selected, because
		/// ReplaceNext only rewrites matchedConvos[m_cIndex - 1].
		/// </summary>
		private void buttonSkip_Click(object sender, System.EventArgs e)
		{
			skipNext();
		}

		private void checkBoxWholeWords_CheckedChanged(object sender, System.EventArgs e)
		{
			paramsChanged();
		}

		/// <summary>
		/// Returns true if the haystack contains the needle with whitespace around it.
		/// </summary>
		bool matchesWholeWord(string line, string word)
		{
			//whole word matching is weird with spaces
			if(word.Contains(" "))
			{
				return line.Contains(word) ;
			}
		    
			if(getWordIndex(line, word) >= 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the index of word in line when there is whitespace around word
		/// used to correct set instanceIndex values.
		/// </summary>
		int getWordIndex(string line, string word)
		{
			//repeat this operation until the end of the string
			int index = 0;

			//this would take too long to try to make it work, so we just do normal
			// indexof with spaces
			if(word.Contains(" "))
			{
				return line.IndexOf(word);
			}
		    
			while(index < line.Length)
			{
				//get the next word to see if it matches word
				string nextToken = getNextToken(line, index);

				//return the index of the first instance of word whole word
				if(nextToken == word)
				{
					return (line[index] == ' ') ? index + 1 : index;
				}

				//increment index
				index += nextToken.Length + 1;
			}

			return -1;
		}

		/// <summary>
		/// Returns true if the test character is whitespace
		/// </summary>
		bool whiteSpace(char test)
		{
			// Punctuation counts as a delimiter too, so "Bob!" matches the whole word "Bob".
			switch (test)
			{
				case ' ':
				case '\t':
				case '\n':
				case '\f':
				case '\r':

				case ',':
				case '.':
				case ';':
				case '\'':
				case '"':
				case '!':
				case '?':
				case ':':
				case '*':
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the entire word starting at startindex, i.e., the first word
		/// or the word after a space
		/// </summary>
		string getNextToken(string line, int startIndex)
		{
			string nextToken = "" ;

			//strip space at start of word
			if(line[startIndex] == ' ')
			{
				startIndex++ ;
			}

			while((startIndex < line.Length) && !whiteSpace(line[startIndex]))
			{
				nextToken += line[startIndex++].ToString() ;
			}

			return nextToken;
		}

		private void comboBoxSearchIn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			paramsChanged();

			matchedConvos.Clear();
		}

		/// <summary>
		/// matchLine indexes Entries when isReply is false and Replies when it is true.
		/// </summary>
		struct SearchResult
		{
			public NWN2GameConversation Convo;
			public int matchLine;

			//just so we remember which one to search later on
			public bool isReply;
		}

		private void NWN2ConversationSearchDialog_Load(object sender, System.EventArgs e)
		{
			// Scope defaults to the current conversation. Setting it raises SelectedIndexChanged,
			// which resets the search.
			comboBoxSearchIn.SelectedIndex = 0;
		}
	}
}
