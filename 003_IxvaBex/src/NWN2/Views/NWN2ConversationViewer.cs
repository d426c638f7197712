/*
 * Edits one game conversation: a tree list shows each connector as a row under a root row, with
 * link rows as leaves, and the bottom tabs edit the selected connectors' text, conditions,
 * actions, properties and per-tag animations. Structural edits go through the conversation's own
 * methods. Its ConnectorAdded and ConnectorRemoved events then add or remove the matching tree
 * rows. Most edits take m_oWordCountMonitor, snapshot the conversation in an undo action before
 * changing it and record it afterwards; undo and redo rebuild the whole tree. A background thread
 * recounts words under the same lock whenever RestartWordCount signals it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using ManagedElectron;
using IxvaBex.Actions;
using IxvaBex.Data;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.ConversationData;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Dialogs;
using IxvaBex.NWN2.UI;
using OEILocalization;
using DaltaVex.Actions;
using DaltaVex.IO;
using DaltaVex.IO.TalkTable;
using DaltaVex.UI;
using DaltaVex.Utils;
using WMPLib;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Outside code uses the public members: clipboard queries and commands that route by keyboard
	/// focus, SaveContents and Close for saving, and TreeRootNode, SelectedTreeNodes,
	/// CreateTreeNodeForConnector and RefreshTreeItemForConnector for reaching the tree. Everything
	/// else reacts to events of the child controls or of the conversation.
	/// </summary>
	public class NWN2ConversationViewer : UserControl, INWN2Viewer, IDisposable, IClipboardSupport
	{
		/// <summary>
		/// Lets the word counter thread pass its total to UpdateWordCountText through BeginInvoke,
		/// so the status bar is only written on the UI thread.
		/// </summary>
		private delegate void WordCounterTextUpdateDelegate(int iWords);

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Holds the same figure as the literal 400 passed to SnapColumnToMaxWidth on the first
		/// paint of the tree.
		/// </summary>
		internal const int MIN_TEXTWIDTH = 400;

		/// <summary>
		/// Raised while code changes the selection in the animation list views, so their
		/// SelectedIndexChanged handlers do not write animation data or push undo actions for
		/// changes the user did not make.
		/// </summary>
		private bool bIgnoreAnimSelections;

		/// <summary>
		/// Set and demanded only outside design mode; Dispose releases it and sets it to null, so
		/// members that read Conversation after Dispose see null.
		/// </summary>
		private NWN2GameConversation m_cConversation;

		private Crownwood.DotNetMagic.Controls.TabControl tabControlBottom;

		private GlacialTreeList treeListResults;

		private Crownwood.DotNetMagic.Controls.TabPage tabPageNode;

		private NWN2PropertyGrid propertyGridNodeProperties;

		private Splitter splitterResultsTabs;

		private Panel panelBottomPanel;

		private Panel panelTextArea;

		private Splitter splitterBottomTabsText;

		private ContextMenu contextMenuResults;

		private MenuItem menuItemResultsFollowLink;

		private OEIExoLocStringEditControl textEdit;

		public Crownwood.DotNetMagic.Controls.TabPage TabPage;

		/// <summary>
		/// Rebuilt by every RefreshResults call, so a reference kept across a refresh points at a
		/// row no longer in the tree. Its Tag is never set, which is how the rest of the code tells
		/// it apart from connector rows.
		/// </summary>
		private GTLTreeNode m_cRootNode;

		/// <summary>
		/// When false, ProcessComments passes each line's text through
		/// CommonUtils.ProcessDialogueComments before it is shown; the stored text is unchanged
		/// either way.
		/// </summary>
		private bool m_bShowComments = true;

		private MenuItem menuItemSetLinkDestination;

		private MenuItem menuItemInsertLink;

		private MenuItem menuItem1;

		private MenuItem menuItemAnimation;

		private MenuItem menuItemSound;

		private MenuItem menuItemActions;

		private MenuItem menuItemConditions;

		private MenuItem menuItemColumns;

		private MenuItem menuItemCamera;

		private MenuItem menuItemDelay;

		private MenuItem menuItemCommented;

		private MenuItem menuItemQuest;

		private MenuItem menuItemShowOnce;

		private MenuItem menuItemSpeaker;

		private TD.SandBar.ToolBar toolBar1;

		private TD.SandBar.ButtonItem buttonExpandAll;

		private TD.SandBar.ButtonItem buttonCollapseAll;

		private TD.SandBar.ButtonItem buttonExpandFromHere;

		private TD.SandBar.ButtonItem buttonCollapseFromHere;

		private TD.SandBar.ButtonItem buttonAdd;

		private TD.SandBar.ButtonItem buttonRemove;

		private TD.SandBar.ButtonItem buttonMoveUp;

		private TD.SandBar.ButtonItem buttonMoveDown;

		private TD.SandBar.DropDownMenuItem toolBarMenuColumns;

		private TD.SandBar.MenuButtonItem menuColumnsAnimation;

		private TD.SandBar.MenuButtonItem menuColumnsSound;

		private TD.SandBar.MenuButtonItem menuColumnsConditions;

		private TD.SandBar.MenuButtonItem menuColumnsCamera;

		private TD.SandBar.MenuButtonItem menuColumnsDelay;

		private TD.SandBar.MenuButtonItem menuColumnsCommented;

		private TD.SandBar.MenuButtonItem menuColumnsQuest;

		private TD.SandBar.MenuButtonItem menuColumnsShowOnce;

		private TD.SandBar.MenuButtonItem menuColumnsSpeaker;

		private TD.SandBar.MenuButtonItem menuColumnsActions;

		private MenuItem menuAddNode;

		private MenuItem menuRemoveNode;

		private MenuItem menuInsertLinkToMQN;

		private MenuItem menuClearLinkToMQN;

		private TD.SandBar.ButtonItem buttonSetLinkDestination;

		private TD.SandBar.ButtonItem buttonInsertLink;

		/// <summary>
		/// Line picked with Set Link Destination; Insert Link and Insert Link To MQN both read it,
		/// and RemoveNode clears it when the connector that owns this line is removed.
		/// </summary>
		private NWN2ConversationLine m_cLinkDestination;

		private TD.SandBar.ButtonItem buttonShowComments;

		private TD.SandBar.ButtonItem buttonPlayNodeSound;

		private StatusBar statusBarWordCount;

		private StatusBarPanel statusBarPanelWordCount;

		/// <summary>
		/// Tree rows being dragged out of this viewer, set only while treeListResults_NodeDrag is
		/// inside DoDragDrop; DragOver uses them to refuse drops onto a dragged row or its
		/// descendants, and treats null as a drag from elsewhere.
		/// </summary>
		private ArrayList m_cDragDropOriginalNodes;

		private Panel panelResults;

		/// <summary>
		/// Shared lock: the word counter thread holds it while counting, and the edit handlers hold
		/// it while changing the conversation, so a count never runs in the middle of an edit.
		/// </summary>
		private object m_oWordCountMonitor = new object();

		private Thread m_cWordCounterThread;

		/// <summary>
		/// Manual-reset event that wakes the word counter thread. The thread resets it before each
		/// count, so a Set that arrives while a count is running leaves it signalled and causes one
		/// more count.
		/// </summary>
		private System.Threading.ManualResetEvent m_cRestartWordCountEvent = new System.Threading.ManualResetEvent(initialState: false);

		/// <summary>
		/// Set by treeListResults_DragDrop when the drop was a move inside this same conversation,
		/// which it has already carried out; NodeDrag then skips removing the original connectors.
		/// </summary>
		private bool m_bDragDropWasIntoSameConversation;

		/// <summary>
		/// Connectors that were selected when the drag started, kept so a move can reparent them in
		/// place or remove them once a move into another conversation succeeds.
		/// </summary>
		private NWN2ConversationConnectorCollection m_cDragDropOriginalConnectorCollection;

		private MenuItem menuCut;

		private MenuItem menuCopy;

		private MenuItem menuPaste;

		private MenuItem menuItem2;

		private Crownwood.DotNetMagic.Controls.TabPage tabPageConditions;

		private Crownwood.DotNetMagic.Controls.TabPage tabPageActions;

		private TD.SandBar.ButtonItem buttonFind;

		private TD.SandBar.MenuButtonItem menuColumnsListener;

		private TD.SandBar.ButtonItem buttonInsertLinkToMQN;

		private MenuItem menuItemResultsGoToMQN;

		private TD.SandBar.ButtonItem buttonClearLinkToMQN;

		private MenuItem menuItemListener;

		private NWN2ScriptFunctorCollectionControl listConditions;

		private NWN2ScriptFunctorCollectionControl listActions;

		private MenuItem menuMakeBarkCycle;

		private MenuItem menuItemNeedsVO;

		private MenuItem menuItemVONeedsToBeRecorded;

		private TD.SandBar.MenuButtonItem menuColumnsNeedsVO;

		private TD.SandBar.MenuButtonItem menuColumnsVONeedsToBeRecorded;

		/// <summary>
		/// Becomes true after the first paint, so the Text column is snapped only once and the
		/// user's later width changes are left alone.
		/// </summary>
		private bool m_bFirstPaint;

		private MenuItem menuMarkSubtree;

		private MenuItem menuMarkSubtreeNeedsVO;

		private MenuItem menuMarkSubtreeVONeedsToBeRecorded;

		private Crownwood.DotNetMagic.Controls.TabPage tabPageAnimations;

		private Button bAddAnimTag;

		private TextBox textBoxCreatureTag;

		private Label label1;

		private Label label2;

		private Button bRemoveAnimTag;

		private Label label3;

		private Label label4;

		private ListView listViewAnimTags;

		private ColumnHeader columnHeader1;

		private ListView listViewFacialAnims;

		private ColumnHeader columnHeader3;

		private ListView listViewBodyAnims;

		private ColumnHeader columnHeader2;

		private Button buttonClearFacialAnim;

		private Button buttonClearBodyAnim;

		/// <summary>
		/// Stops treeListResults_AfterCheck from running again while it is already handling a check
		/// change.
		/// </summary>
		private bool m_bInCheckUpdate;

		/// <summary>
		/// A new dialog is created on each Find; the field only keeps the latest one.
		/// </summary>
		private NWN2ConversationSearchDialog cSearchDialog;

		/// <summary>
		/// Created on the first play request and closed in Dispose; it stays null if creation
		/// failed, so the next play request tries again.
		/// </summary>
		private WindowsMediaPlayer m_cAudioPlayer;

		/// <summary>
		/// Sound resource whose bytes are in m_sTempFilename; playing the same resource again
		/// reuses that file instead of copying it.
		/// </summary>
		private IResourceEntry m_SoundResource;

		/// <summary>
		/// Empty means no temporary sound file exists; StopAndCleanupSound deletes the file and
		/// resets this to empty.
		/// </summary>
		private string m_sTempFilename = string.Empty;

		private MP3Header mp3 = new MP3Header();

		private WAVHeader wav = new WAVHeader();

		public NWN2GameConversation Conversation => m_cConversation;

		/// <summary>
		/// With the tree focused, any selection that does not include the root row may be cut;
		/// otherwise the first script functor list found in the focus chain decides, and with
		/// neither the answer is false. CanCopy follows exactly the same rules.
		/// </summary>
		public bool CanCut
		{
			get
			{
				Control ctrl = null;
				if (treeListResults.Focused)
				{
					return IsRealNodeSelected;
				}
				if (CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
				{
					return (ctrl as NWN2ScriptFunctorCollectionControl).CanCut;
				}
				return false;
			}
		}

		public bool CanCopy => CanCut;

		/// <summary>
		/// With the tree focused, only the clipboard format is checked; whether each pasted
		/// connector suits the selected row is decided later, item by item, in PasteConversation.
		/// </summary>
		public bool CanPaste
		{
			get
			{
				Control ctrl = null;
				if (treeListResults.Focused)
				{
					IDataObject cData = Clipboard.GetDataObject();
					if (cData != null)
					{
						return cData.GetDataPresent(NWN2ConversationConnectorCollection.ClipboardFormat.Name);
					}
					return false;
				}
				if (CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
				{
					return (ctrl as NWN2ScriptFunctorCollectionControl).CanPaste;
				}
				return false;
			}
		}

		/// <summary>
		/// Both properties hand back the conversation itself, so the undo history and version
		/// control work on the conversation rather than on this control.
		/// </summary>
		public object UndoAssociatedObject => Conversation;

		public object ViewedResource => Conversation;

		/// <summary>
		/// False on an empty selection and also on any selection that includes the root row, even
		/// when real rows are selected alongside it.
		/// </summary>
		public bool IsRealNodeSelected
		{
			get
			{
				if (treeListResults.SelectedNodes.Count > 0)
				{
					return !treeListResults.SelectedNodes.Contains(m_cRootNode);
				}
				return false;
			}
		}

		/// <summary>
		/// True only when exactly one row is selected and it is not the root row.
		/// </summary>
		public bool IsOneRealNodeSelected
		{
			get
			{
				if (treeListResults.SelectedNodes.Count == 1)
				{
					return treeListResults.SelectedNodes[0] != m_cRootNode;
				}
				return false;
			}
		}

		public ArrayList SelectedTreeNodes => treeListResults.SelectedNodes;

		public GTLTreeNode TreeRootNode => m_cRootNode;

		/// <summary>
		/// Setting the value redraws every row, because the displayed text of each row depends on
		/// it.
		/// </summary>
		public bool ShowComments
		{
			get
			{
				return m_bShowComments;
			}
			set
			{
				m_bShowComments = value;
				RefreshTreeItemsRecursive(m_cRootNode);
			}
		}

		/// <summary>
		/// Demand runs before InitializeComponent, and the conversation event handlers are attached
		/// here; Close detaches them again, Dispose does not.
		/// </summary>
		public NWN2ConversationViewer(NWN2GameConversation cConversation)
		{
			if (!DesignMode)
			{
				m_cConversation = cConversation;
				// Paired with the Release call in Dispose.
				m_cConversation.Demand();
			}
			InitializeComponent();
			// Set after InitializeComponent, which gives both lists a white background.
			listConditions.ListBackColor = Color.LightGreen;
			listActions.ListBackColor = Color.LightPink;
			if (!DesignMode)
			{
				// NameChanged is a delegate member rather than an event, so the handler is
				// combined by hand; Close takes it out with Delegate.Remove.
				m_cConversation.NameChanged = (NameChangedEventHandler)Delegate.Combine(m_cConversation.NameChanged, new NameChangedEventHandler(HandleConversationNameChanged));
				m_cConversation.ConnectorAdded += HandleConnectorAddedToConversation;
				m_cConversation.ConnectorRemoved += HandleConnectorRemovedFromConversation;
				bIgnoreAnimSelections = false;
				// The line pane edits the conversation: focusing it keeps the conversation's undo history.
				propertyGridNodeProperties.UndoObject = m_cConversation;
			}
		}

		/// <summary>
		/// Applies the saved column layout and font, builds the tree, listens for preference
		/// changes, starts the word counter thread and fills the animation lists, leaving the
		/// animation tab disabled until a row is selected. Any exception stops the remaining steps
		/// and is shown in a message box.
		/// </summary>
		private void NWN2ConversationViewer_Load(object sender, EventArgs e)
		{
			try
			{
				// Preferences are stored as boxed values keyed by column name, so a missing key or
				// a value of the wrong type throws here, and everything after this point, the tree
				// and the word counter included, is skipped.
				treeListResults.Columns["Animation"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Animation"];
				treeListResults.Columns["Sound"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Sound"];
				treeListResults.Columns["Actions"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Actions"];
				treeListResults.Columns["Conditions"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Conditions"];
				treeListResults.Columns["CameraInfo"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["CameraInfo"];
				treeListResults.Columns["Delay"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Delay"];
				treeListResults.Columns["Commented"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Commented"];
				treeListResults.Columns["Quest"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Quest"];
				treeListResults.Columns["ShowOnce"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["ShowOnce"];
				treeListResults.Columns["Speaker"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Speaker"];
				treeListResults.Columns["Listener"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["Listener"];
				treeListResults.Columns["NeedsVO"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["NeedsVO"];
				treeListResults.Columns["VONeedsToBeRecorded"].Visible = (bool)IxvaBexPreferences.Instance.Conversation.ColumnVisible["VONeedsToBeRecorded"];
				treeListResults.Columns["Animation"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Animation"];
				treeListResults.Columns["Sound"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Sound"];
				treeListResults.Columns["Actions"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Actions"];
				treeListResults.Columns["Conditions"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Conditions"];
				treeListResults.Columns["CameraInfo"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["CameraInfo"];
				treeListResults.Columns["Delay"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Delay"];
				treeListResults.Columns["Commented"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Commented"];
				treeListResults.Columns["Quest"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Quest"];
				treeListResults.Columns["ShowOnce"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["ShowOnce"];
				treeListResults.Columns["Speaker"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Speaker"];
				treeListResults.Columns["Listener"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["Listener"];
				treeListResults.Columns["NeedsVO"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["NeedsVO"];
				treeListResults.Columns["VONeedsToBeRecorded"].Width = (int)IxvaBexPreferences.Instance.Conversation.ColumnWidth["VONeedsToBeRecorded"];
				treeListResults.Font = IxvaBexPreferences.Instance.Conversation.Font;
				treeListResults.ExpandAll();
				RefreshResults();
				IxvaBexConversationPreferences.ConversationViewerPreferencesChanged += HandlePreferencesChanged;
				// A background thread does not keep the process alive; it starts only after
				// RefreshResults, so its first count sees a built tree.
				m_cWordCounterThread = new Thread(WordCounterThread);
				m_cWordCounterThread.IsBackground = true;
				m_cWordCounterThread.Start();
				PopulateAnimTagList(null);
				PopulateAnimEnumLists();
				tabPageAnimations.Enabled = false;
				// Clears the animation selections with the flag raised, so the list handlers do
				// not write anything for these changes.
				bIgnoreAnimSelections = true;
				listViewAnimTags.SelectedIndices.Clear();
				listViewBodyAnims.SelectedItems.Clear();
				listViewFacialAnims.SelectedItems.Clear();
				bIgnoreAnimSelections = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_NWN2ConversationViewer_Load_MessageBox") + ex);
			}
		}

		/// <summary>
		/// Runs on every paint of the tree but acts only the first time.
		/// </summary>
		private void treeListResults_Paint(object sender, PaintEventArgs e)
		{
			if (!m_bFirstPaint)
			{
				treeListResults.SnapColumnToMaxWidth(treeListResults.Columns.GetColumnIndex("Text"), 400);
			}
			m_bFirstPaint = true;
		}

		/// <summary>
		/// The sound cleanup, player close and thread abort run on both the Dispose and finalizer
		/// paths; the component container and the conversation are released only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			StopAndCleanupSound();
			if (m_cAudioPlayer != null)
			{
				m_cAudioPlayer.close();
				m_cAudioPlayer = null;
			}
			if (m_cWordCounterThread != null)
			{
				// Aborting raises ThreadAbortException inside WordCounterThread, whose catch ends
				// the loop.
				m_cWordCounterThread.Abort();
				m_cWordCounterThread = null;
			}
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (m_cConversation != null)
				{
					m_cConversation.Release();
				}
				m_cConversation = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child controls and wires their handlers. Every column toggle item, in both
		/// the context menu and the toolbar drop-down, goes to menuItemColumnToggle_Click, which
		/// tells them apart by sender. The tree column names set here are the keys that
		/// GetColumnIndex and the saved preferences use, and Commented, NeedsVO and
		/// VONeedsToBeRecorded are check-box columns.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ConversationViewer));
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn5 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn6 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn7 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn8 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn9 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn10 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn11 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn12 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn13 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn14 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.contextMenuResults = new System.Windows.Forms.ContextMenu();
			this.menuCut = new System.Windows.Forms.MenuItem();
			this.menuCopy = new System.Windows.Forms.MenuItem();
			this.menuPaste = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemSetLinkDestination = new System.Windows.Forms.MenuItem();
			this.menuItemInsertLink = new System.Windows.Forms.MenuItem();
			this.menuItemResultsFollowLink = new System.Windows.Forms.MenuItem();
			this.menuItemResultsGoToMQN = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemColumns = new System.Windows.Forms.MenuItem();
			this.menuItemAnimation = new System.Windows.Forms.MenuItem();
			this.menuItemSound = new System.Windows.Forms.MenuItem();
			this.menuItemActions = new System.Windows.Forms.MenuItem();
			this.menuItemConditions = new System.Windows.Forms.MenuItem();
			this.menuItemCamera = new System.Windows.Forms.MenuItem();
			this.menuItemDelay = new System.Windows.Forms.MenuItem();
			this.menuItemCommented = new System.Windows.Forms.MenuItem();
			this.menuItemQuest = new System.Windows.Forms.MenuItem();
			this.menuItemShowOnce = new System.Windows.Forms.MenuItem();
			this.menuItemSpeaker = new System.Windows.Forms.MenuItem();
			this.menuItemListener = new System.Windows.Forms.MenuItem();
			this.menuItemNeedsVO = new System.Windows.Forms.MenuItem();
			this.menuItemVONeedsToBeRecorded = new System.Windows.Forms.MenuItem();
			this.menuAddNode = new System.Windows.Forms.MenuItem();
			this.menuRemoveNode = new System.Windows.Forms.MenuItem();
			this.menuInsertLinkToMQN = new System.Windows.Forms.MenuItem();
			this.menuClearLinkToMQN = new System.Windows.Forms.MenuItem();
			this.menuMakeBarkCycle = new System.Windows.Forms.MenuItem();
			this.menuMarkSubtree = new System.Windows.Forms.MenuItem();
			this.menuMarkSubtreeNeedsVO = new System.Windows.Forms.MenuItem();
			this.menuMarkSubtreeVONeedsToBeRecorded = new System.Windows.Forms.MenuItem();
			this.tabControlBottom = new Crownwood.DotNetMagic.Controls.TabControl();
			this.tabPageConditions = new Crownwood.DotNetMagic.Controls.TabPage();
			this.listConditions = new IxvaBex.NWN2.UI.NWN2ScriptFunctorCollectionControl();
			this.tabPageActions = new Crownwood.DotNetMagic.Controls.TabPage();
			this.listActions = new IxvaBex.NWN2.UI.NWN2ScriptFunctorCollectionControl();
			this.tabPageNode = new Crownwood.DotNetMagic.Controls.TabPage();
			this.propertyGridNodeProperties = new NWN2PropertyGrid();
			this.tabPageAnimations = new Crownwood.DotNetMagic.Controls.TabPage();
			this.buttonClearFacialAnim = new System.Windows.Forms.Button();
			this.buttonClearBodyAnim = new System.Windows.Forms.Button();
			this.listViewFacialAnims = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.listViewBodyAnims = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.listViewAnimTags = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.bRemoveAnimTag = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.bAddAnimTag = new System.Windows.Forms.Button();
			this.textBoxCreatureTag = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.splitterResultsTabs = new System.Windows.Forms.Splitter();
			this.panelBottomPanel = new System.Windows.Forms.Panel();
			this.splitterBottomTabsText = new System.Windows.Forms.Splitter();
			this.panelTextArea = new System.Windows.Forms.Panel();
			this.textEdit = new DaltaVex.Utils.OEIExoLocStringEditControl();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.buttonExpandAll = new TD.SandBar.ButtonItem();
			this.buttonCollapseAll = new TD.SandBar.ButtonItem();
			this.buttonExpandFromHere = new TD.SandBar.ButtonItem();
			this.buttonCollapseFromHere = new TD.SandBar.ButtonItem();
			this.buttonAdd = new TD.SandBar.ButtonItem();
			this.buttonRemove = new TD.SandBar.ButtonItem();
			this.buttonMoveUp = new TD.SandBar.ButtonItem();
			this.buttonMoveDown = new TD.SandBar.ButtonItem();
			this.toolBarMenuColumns = new TD.SandBar.DropDownMenuItem();
			this.menuColumnsAnimation = new TD.SandBar.MenuButtonItem();
			this.menuColumnsSound = new TD.SandBar.MenuButtonItem();
			this.menuColumnsActions = new TD.SandBar.MenuButtonItem();
			this.menuColumnsConditions = new TD.SandBar.MenuButtonItem();
			this.menuColumnsCamera = new TD.SandBar.MenuButtonItem();
			this.menuColumnsDelay = new TD.SandBar.MenuButtonItem();
			this.menuColumnsCommented = new TD.SandBar.MenuButtonItem();
			this.menuColumnsQuest = new TD.SandBar.MenuButtonItem();
			this.menuColumnsShowOnce = new TD.SandBar.MenuButtonItem();
			this.menuColumnsSpeaker = new TD.SandBar.MenuButtonItem();
			this.menuColumnsListener = new TD.SandBar.MenuButtonItem();
			this.menuColumnsNeedsVO = new TD.SandBar.MenuButtonItem();
			this.menuColumnsVONeedsToBeRecorded = new TD.SandBar.MenuButtonItem();
			this.buttonSetLinkDestination = new TD.SandBar.ButtonItem();
			this.buttonInsertLink = new TD.SandBar.ButtonItem();
			this.buttonShowComments = new TD.SandBar.ButtonItem();
			this.buttonPlayNodeSound = new TD.SandBar.ButtonItem();
			this.buttonFind = new TD.SandBar.ButtonItem();
			this.buttonInsertLinkToMQN = new TD.SandBar.ButtonItem();
			this.buttonClearLinkToMQN = new TD.SandBar.ButtonItem();
			this.statusBarWordCount = new System.Windows.Forms.StatusBar();
			this.statusBarPanelWordCount = new System.Windows.Forms.StatusBarPanel();
			this.panelResults = new System.Windows.Forms.Panel();
			this.treeListResults = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.tabControlBottom.SuspendLayout();
			this.tabPageConditions.SuspendLayout();
			this.tabPageActions.SuspendLayout();
			this.tabPageNode.SuspendLayout();
			this.tabPageAnimations.SuspendLayout();
			this.panelBottomPanel.SuspendLayout();
			this.panelTextArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelWordCount)).BeginInit();
			this.panelResults.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuResults
			// 
			this.contextMenuResults.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuCut,
            this.menuCopy,
            this.menuPaste,
            this.menuItem2,
            this.menuItemSetLinkDestination,
            this.menuItemInsertLink,
            this.menuItemResultsFollowLink,
            this.menuItemResultsGoToMQN,
            this.menuItem1,
            this.menuItemColumns,
            this.menuAddNode,
            this.menuRemoveNode,
            this.menuInsertLinkToMQN,
            this.menuClearLinkToMQN,
            this.menuMakeBarkCycle,
            this.menuMarkSubtree});
            this.contextMenuResults.Popup += new System.EventHandler(this.contextMenuResults_Popup);
            // 
            // menuCut
            // 
            this.menuCut.Index = 0;
            resources.ApplyResources(this.menuCut, "menuCut");
            this.menuCut.Click += new System.EventHandler(this.menuCut_Click);
            // 
            // menuCopy
            // 
            this.menuCopy.Index = 1;
            resources.ApplyResources(this.menuCopy, "menuCopy");
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuPaste
            // 
            this.menuPaste.Index = 2;
            resources.ApplyResources(this.menuPaste, "menuPaste");
            this.menuPaste.Click += new System.EventHandler(this.menuPaste_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 3;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuItemSetLinkDestination
            // 
            this.menuItemSetLinkDestination.Index = 4;
            resources.ApplyResources(this.menuItemSetLinkDestination, "menuItemSetLinkDestination");
            this.menuItemSetLinkDestination.Click += new System.EventHandler(this.menuItemSetLinkDestination_Click);
            // 
            // menuItemInsertLink
            // 
            this.menuItemInsertLink.Index = 5;
            resources.ApplyResources(this.menuItemInsertLink, "menuItemInsertLink");
            this.menuItemInsertLink.Click += new System.EventHandler(this.menuItemInsertLink_Click);
            // 
            // menuItemResultsFollowLink
            // 
            this.menuItemResultsFollowLink.Index = 6;
            resources.ApplyResources(this.menuItemResultsFollowLink, "menuItemResultsFollowLink");
            this.menuItemResultsFollowLink.Click += new System.EventHandler(this.menuItemResultsFollowLink_Click);
            // 
            // menuItemResultsGoToMQN
            // 
            this.menuItemResultsGoToMQN.Index = 7;
            resources.ApplyResources(this.menuItemResultsGoToMQN, "menuItemResultsGoToMQN");
            this.menuItemResultsGoToMQN.Click += new System.EventHandler(this.menuItemResultsGoToMQN_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 8;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemColumns
            // 
            this.menuItemColumns.Index = 9;
            this.menuItemColumns.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAnimation,
            this.menuItemSound,
            this.menuItemActions,
            this.menuItemConditions,
            this.menuItemCamera,
            this.menuItemDelay,
            this.menuItemCommented,
            this.menuItemQuest,
            this.menuItemShowOnce,
            this.menuItemSpeaker,
            this.menuItemListener,
            this.menuItemNeedsVO,
            this.menuItemVONeedsToBeRecorded});
            resources.ApplyResources(this.menuItemColumns, "menuItemColumns");
            this.menuItemColumns.Popup += new System.EventHandler(this.menuItemColumns_Popup);
            // 
            // menuItemAnimation
            // 
            this.menuItemAnimation.Index = 0;
            resources.ApplyResources(this.menuItemAnimation, "menuItemAnimation");
            this.menuItemAnimation.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemSound
            // 
            this.menuItemSound.Index = 1;
            resources.ApplyResources(this.menuItemSound, "menuItemSound");
            this.menuItemSound.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemActions
            // 
            this.menuItemActions.Index = 2;
            resources.ApplyResources(this.menuItemActions, "menuItemActions");
            this.menuItemActions.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemConditions
            // 
            this.menuItemConditions.Index = 3;
            resources.ApplyResources(this.menuItemConditions, "menuItemConditions");
            this.menuItemConditions.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemCamera
            // 
            this.menuItemCamera.Index = 4;
            resources.ApplyResources(this.menuItemCamera, "menuItemCamera");
            this.menuItemCamera.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemDelay
            // 
            this.menuItemDelay.Index = 5;
            resources.ApplyResources(this.menuItemDelay, "menuItemDelay");
            this.menuItemDelay.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemCommented
            // 
            this.menuItemCommented.Index = 6;
            resources.ApplyResources(this.menuItemCommented, "menuItemCommented");
            this.menuItemCommented.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemQuest
            // 
            this.menuItemQuest.Index = 7;
            resources.ApplyResources(this.menuItemQuest, "menuItemQuest");
            this.menuItemQuest.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemShowOnce
            // 
            this.menuItemShowOnce.Index = 8;
            resources.ApplyResources(this.menuItemShowOnce, "menuItemShowOnce");
            this.menuItemShowOnce.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemSpeaker
            // 
            this.menuItemSpeaker.Index = 9;
            resources.ApplyResources(this.menuItemSpeaker, "menuItemSpeaker");
            this.menuItemSpeaker.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemListener
            // 
            this.menuItemListener.Index = 10;
            resources.ApplyResources(this.menuItemListener, "menuItemListener");
            this.menuItemListener.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemNeedsVO
            // 
            this.menuItemNeedsVO.Index = 11;
            resources.ApplyResources(this.menuItemNeedsVO, "menuItemNeedsVO");
            this.menuItemNeedsVO.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuItemVONeedsToBeRecorded
            // 
            this.menuItemVONeedsToBeRecorded.Index = 12;
            resources.ApplyResources(this.menuItemVONeedsToBeRecorded, "menuItemVONeedsToBeRecorded");
            this.menuItemVONeedsToBeRecorded.Click += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuAddNode
            // 
            this.menuAddNode.Index = 10;
            resources.ApplyResources(this.menuAddNode, "menuAddNode");
            this.menuAddNode.Click += new System.EventHandler(this.HandleAddChild);
            // 
            // menuRemoveNode
            // 
            this.menuRemoveNode.Index = 11;
            resources.ApplyResources(this.menuRemoveNode, "menuRemoveNode");
            this.menuRemoveNode.Click += new System.EventHandler(this.HandleRemoveNode);
            // 
            // menuInsertLinkToMQN
            // 
            this.menuInsertLinkToMQN.Index = 12;
            resources.ApplyResources(this.menuInsertLinkToMQN, "menuInsertLinkToMQN");
            this.menuInsertLinkToMQN.Click += new System.EventHandler(this.HandleInsertLinkToMQN);
            // 
            // menuClearLinkToMQN
            // 
            this.menuClearLinkToMQN.Index = 13;
            resources.ApplyResources(this.menuClearLinkToMQN, "menuClearLinkToMQN");
            this.menuClearLinkToMQN.Click += new System.EventHandler(this.HandleClearLinkToMQN);
            // 
            // menuMakeBarkCycle
            // 
            this.menuMakeBarkCycle.Index = 14;
            resources.ApplyResources(this.menuMakeBarkCycle, "menuMakeBarkCycle");
            this.menuMakeBarkCycle.Click += new System.EventHandler(this.menuMakeBarkCycle_Click);
            // 
            // menuMarkSubtree
            // 
            this.menuMarkSubtree.Index = 15;
            this.menuMarkSubtree.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuMarkSubtreeNeedsVO,
            this.menuMarkSubtreeVONeedsToBeRecorded});
            resources.ApplyResources(this.menuMarkSubtree, "menuMarkSubtree");
            this.menuMarkSubtree.Popup += new System.EventHandler(this.menuMarkSubtree_Popup);
            // 
            // menuMarkSubtreeNeedsVO
            // 
            this.menuMarkSubtreeNeedsVO.Index = 0;
            resources.ApplyResources(this.menuMarkSubtreeNeedsVO, "menuMarkSubtreeNeedsVO");
            this.menuMarkSubtreeNeedsVO.Click += new System.EventHandler(this.menuMarkSubtreeNeedsVO_Click);
            // 
            // menuMarkSubtreeVONeedsToBeRecorded
            // 
            this.menuMarkSubtreeVONeedsToBeRecorded.Index = 1;
            resources.ApplyResources(this.menuMarkSubtreeVONeedsToBeRecorded, "menuMarkSubtreeVONeedsToBeRecorded");
            this.menuMarkSubtreeVONeedsToBeRecorded.Click += new System.EventHandler(this.menuMarkSubtreeVONeedsToBeRecorded_Click);
            // 
            // tabControlBottom
            // 
            resources.ApplyResources(this.tabControlBottom, "tabControlBottom");
            this.tabControlBottom.Name = "tabControlBottom";
            this.tabControlBottom.OfficeDockSides = false;
            this.tabControlBottom.SelectedIndex = 3;
            this.tabControlBottom.ShowDropSelect = false;
            this.tabControlBottom.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.tabControlBottom.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabPageConditions,
            this.tabPageActions,
            this.tabPageNode,
            this.tabPageAnimations});
            this.tabControlBottom.TextTips = true;
            // 
            // tabPageConditions
            // 
            this.tabPageConditions.Controls.Add(this.listConditions);
            this.tabPageConditions.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageConditions.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageConditions.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabPageConditions, "tabPageConditions");
            this.tabPageConditions.Name = "tabPageConditions";
            this.tabPageConditions.PageDimmed = false;
            this.tabPageConditions.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageConditions.Selected = false;
            this.tabPageConditions.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageConditions.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // listConditions
            // 
            resources.ApplyResources(this.listConditions, "listConditions");
            this.listConditions.ListBackColor = System.Drawing.Color.White;
            this.listConditions.Name = "listConditions";
            this.listConditions.FunctorChanged += new System.EventHandler(this.HandleConditionsOrActionsChanged);
            // 
            // tabPageActions
            // 
            this.tabPageActions.Controls.Add(this.listActions);
            this.tabPageActions.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageActions.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageActions.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabPageActions, "tabPageActions");
            this.tabPageActions.Name = "tabPageActions";
            this.tabPageActions.PageDimmed = false;
            this.tabPageActions.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageActions.Selected = false;
            this.tabPageActions.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageActions.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // listActions
            // 
            resources.ApplyResources(this.listActions, "listActions");
            this.listActions.ListBackColor = System.Drawing.Color.White;
            this.listActions.Name = "listActions";
            this.listActions.FunctorChanged += new System.EventHandler(this.HandleConditionsOrActionsChanged);
            // 
            // tabPageNode
            // 
            this.tabPageNode.Controls.Add(this.propertyGridNodeProperties);
            this.tabPageNode.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageNode.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageNode.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabPageNode, "tabPageNode");
            this.tabPageNode.Name = "tabPageNode";
            this.tabPageNode.PageDimmed = false;
            this.tabPageNode.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageNode.Selected = false;
            this.tabPageNode.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageNode.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // propertyGridNodeProperties
            // 
            resources.ApplyResources(this.propertyGridNodeProperties, "propertyGridNodeProperties");
            this.propertyGridNodeProperties.Minimal = true;
            this.propertyGridNodeProperties.Name = "propertyGridNodeProperties";
            this.propertyGridNodeProperties.ShowBlueprintChangeToolbarButtons = true;
            this.propertyGridNodeProperties.ShowPreview = true;
            this.propertyGridNodeProperties.UndoObject = null;
            this.propertyGridNodeProperties.ValueChanged += new NWN2PropertyGrid.NWN2PropertyValueChangedHandler(this.propertyGridNodeProperties_PropertyValueChanged);
            // 
            // tabPageAnimations
            // 
            this.tabPageAnimations.Controls.Add(this.buttonClearFacialAnim);
            this.tabPageAnimations.Controls.Add(this.buttonClearBodyAnim);
            this.tabPageAnimations.Controls.Add(this.listViewFacialAnims);
            this.tabPageAnimations.Controls.Add(this.listViewBodyAnims);
            this.tabPageAnimations.Controls.Add(this.listViewAnimTags);
            this.tabPageAnimations.Controls.Add(this.label4);
            this.tabPageAnimations.Controls.Add(this.label3);
            this.tabPageAnimations.Controls.Add(this.bRemoveAnimTag);
            this.tabPageAnimations.Controls.Add(this.label2);
            this.tabPageAnimations.Controls.Add(this.bAddAnimTag);
            this.tabPageAnimations.Controls.Add(this.textBoxCreatureTag);
            this.tabPageAnimations.Controls.Add(this.label1);
            this.tabPageAnimations.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabPageAnimations.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabPageAnimations.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabPageAnimations, "tabPageAnimations");
            this.tabPageAnimations.Name = "tabPageAnimations";
            this.tabPageAnimations.PageDimmed = false;
            this.tabPageAnimations.SelectBackColor = System.Drawing.Color.Empty;
            this.tabPageAnimations.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabPageAnimations.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // buttonClearFacialAnim
            // 
            resources.ApplyResources(this.buttonClearFacialAnim, "buttonClearFacialAnim");
            this.buttonClearFacialAnim.Name = "buttonClearFacialAnim";
            this.buttonClearFacialAnim.UseVisualStyleBackColor = true;
            this.buttonClearFacialAnim.Click += new System.EventHandler(this.buttonClearFacialAnim_Click);
            // 
            // buttonClearBodyAnim
            // 
            resources.ApplyResources(this.buttonClearBodyAnim, "buttonClearBodyAnim");
            this.buttonClearBodyAnim.Name = "buttonClearBodyAnim";
            this.buttonClearBodyAnim.UseVisualStyleBackColor = true;
            this.buttonClearBodyAnim.Click += new System.EventHandler(this.buttonClearBodyAnim_Click);
            // 
            // listViewFacialAnims
            // 
            resources.ApplyResources(this.listViewFacialAnims, "listViewFacialAnims");
            this.listViewFacialAnims.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.listViewFacialAnims.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewFacialAnims.HideSelection = false;
            this.listViewFacialAnims.MultiSelect = false;
            this.listViewFacialAnims.Name = "listViewFacialAnims";
            this.listViewFacialAnims.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewFacialAnims.UseCompatibleStateImageBehavior = false;
            this.listViewFacialAnims.View = System.Windows.Forms.View.Details;
            this.listViewFacialAnims.SelectedIndexChanged += new System.EventHandler(this.listViewFacialAnims_SelectedIndexChanged);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // listViewBodyAnims
            // 
            resources.ApplyResources(this.listViewBodyAnims, "listViewBodyAnims");
            this.listViewBodyAnims.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listViewBodyAnims.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewBodyAnims.HideSelection = false;
            this.listViewBodyAnims.MultiSelect = false;
            this.listViewBodyAnims.Name = "listViewBodyAnims";
            this.listViewBodyAnims.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewBodyAnims.UseCompatibleStateImageBehavior = false;
            this.listViewBodyAnims.View = System.Windows.Forms.View.Details;
            this.listViewBodyAnims.SelectedIndexChanged += new System.EventHandler(this.listViewBodyAnims_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // listViewAnimTags
            // 
            resources.ApplyResources(this.listViewAnimTags, "listViewAnimTags");
            this.listViewAnimTags.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewAnimTags.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewAnimTags.HideSelection = false;
            this.listViewAnimTags.Name = "listViewAnimTags";
            this.listViewAnimTags.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAnimTags.UseCompatibleStateImageBehavior = false;
            this.listViewAnimTags.View = System.Windows.Forms.View.Details;
            this.listViewAnimTags.SelectedIndexChanged += new System.EventHandler(this.listViewAnimTags_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // bRemoveAnimTag
            // 
            resources.ApplyResources(this.bRemoveAnimTag, "bRemoveAnimTag");
            this.bRemoveAnimTag.Name = "bRemoveAnimTag";
            this.bRemoveAnimTag.UseVisualStyleBackColor = true;
            this.bRemoveAnimTag.Click += new System.EventHandler(this.bRemoveAnimTag_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bAddAnimTag
            // 
            resources.ApplyResources(this.bAddAnimTag, "bAddAnimTag");
            this.bAddAnimTag.Name = "bAddAnimTag";
            this.bAddAnimTag.UseVisualStyleBackColor = true;
            this.bAddAnimTag.Click += new System.EventHandler(this.bAddAnimTag_Click);
            // 
            // textBoxCreatureTag
            // 
            resources.ApplyResources(this.textBoxCreatureTag, "textBoxCreatureTag");
            this.textBoxCreatureTag.Name = "textBoxCreatureTag";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // splitterResultsTabs
            // 
            resources.ApplyResources(this.splitterResultsTabs, "splitterResultsTabs");
            this.splitterResultsTabs.Name = "splitterResultsTabs";
            this.splitterResultsTabs.TabStop = false;
            // 
            // panelBottomPanel
            // 
            this.panelBottomPanel.Controls.Add(this.tabControlBottom);
            this.panelBottomPanel.Controls.Add(this.splitterBottomTabsText);
            this.panelBottomPanel.Controls.Add(this.panelTextArea);
            resources.ApplyResources(this.panelBottomPanel, "panelBottomPanel");
            this.panelBottomPanel.Name = "panelBottomPanel";
            // 
            // splitterBottomTabsText
            // 
            resources.ApplyResources(this.splitterBottomTabsText, "splitterBottomTabsText");
            this.splitterBottomTabsText.Name = "splitterBottomTabsText";
            this.splitterBottomTabsText.TabStop = false;
            // 
            // panelTextArea
            // 
            this.panelTextArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTextArea.Controls.Add(this.textEdit);
            resources.ApplyResources(this.panelTextArea, "panelTextArea");
            this.panelTextArea.Name = "panelTextArea";
            // 
            // textEdit
            // 
            resources.ApplyResources(this.textEdit, "textEdit");
            this.textEdit.GenderType = DaltaVex.Utils.BWLanguages.Gender.Male;
            this.textEdit.LocalizedText = null;
            this.textEdit.Multiline = true;
            this.textEdit.Name = "textEdit";
            this.textEdit.PassThroughEnterAndEscape = false;
            this.textEdit.LocalizedTextChanged += new System.EventHandler(this.textEdit_LocalizedTextChanged);
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("eb6768de-8714-4577-b9b7-facfb7417bcb");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonExpandAll,
            this.buttonCollapseAll,
            this.buttonExpandFromHere,
            this.buttonCollapseFromHere,
            this.buttonAdd,
            this.buttonRemove,
            this.buttonMoveUp,
            this.buttonMoveDown,
            this.toolBarMenuColumns,
            this.buttonSetLinkDestination,
            this.buttonInsertLink,
            this.buttonShowComments,
            this.buttonFind,
            this.buttonInsertLinkToMQN,
            this.buttonClearLinkToMQN,
            this.buttonPlayNodeSound});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Overflow = TD.SandBar.ToolBarOverflow.CrossAxis;
            // 
            // buttonExpandAll
            // 
            this.buttonExpandAll.BeginGroup = true;
            resources.ApplyResources(this.buttonExpandAll, "buttonExpandAll");
            this.buttonExpandAll.Activate += new System.EventHandler(this.HandleExpandAll);
            // 
            // buttonCollapseAll
            // 
            resources.ApplyResources(this.buttonCollapseAll, "buttonCollapseAll");
            this.buttonCollapseAll.Activate += new System.EventHandler(this.HandleCollapseAll);
            // 
            // buttonExpandFromHere
            // 
            this.buttonExpandFromHere.BeginGroup = true;
            resources.ApplyResources(this.buttonExpandFromHere, "buttonExpandFromHere");
            this.buttonExpandFromHere.Activate += new System.EventHandler(this.HandleExpandFromHere);
            // 
            // buttonCollapseFromHere
            // 
            resources.ApplyResources(this.buttonCollapseFromHere, "buttonCollapseFromHere");
            this.buttonCollapseFromHere.Activate += new System.EventHandler(this.HandleCollapseFromHere);
            // 
            // buttonAdd
            // 
            this.buttonAdd.BeginGroup = true;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Activate += new System.EventHandler(this.HandleAddChild);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Activate += new System.EventHandler(this.HandleRemoveNode);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.BeginGroup = true;
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Activate += new System.EventHandler(this.HandleMoveUp);
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Activate += new System.EventHandler(this.HandleMoveDown);
            // 
            // toolBarMenuColumns
            // 
            this.toolBarMenuColumns.BeginGroup = true;
            this.toolBarMenuColumns.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuColumnsAnimation,
            this.menuColumnsSound,
            this.menuColumnsActions,
            this.menuColumnsConditions,
            this.menuColumnsCamera,
            this.menuColumnsDelay,
            this.menuColumnsCommented,
            this.menuColumnsQuest,
            this.menuColumnsShowOnce,
            this.menuColumnsSpeaker,
            this.menuColumnsListener,
            this.menuColumnsNeedsVO,
            this.menuColumnsVONeedsToBeRecorded});
            resources.ApplyResources(this.toolBarMenuColumns, "toolBarMenuColumns");
            this.toolBarMenuColumns.Activate += new System.EventHandler(this.toolBarMenuColumns_Activate);
            this.toolBarMenuColumns.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.toolBarMenuColumns_BeforePopup);
            // 
            // menuColumnsAnimation
            // 
            resources.ApplyResources(this.menuColumnsAnimation, "menuColumnsAnimation");
            this.menuColumnsAnimation.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsSound
            // 
            resources.ApplyResources(this.menuColumnsSound, "menuColumnsSound");
            this.menuColumnsSound.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsActions
            // 
            resources.ApplyResources(this.menuColumnsActions, "menuColumnsActions");
            this.menuColumnsActions.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsConditions
            // 
            resources.ApplyResources(this.menuColumnsConditions, "menuColumnsConditions");
            this.menuColumnsConditions.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsCamera
            // 
            resources.ApplyResources(this.menuColumnsCamera, "menuColumnsCamera");
            this.menuColumnsCamera.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsDelay
            // 
            resources.ApplyResources(this.menuColumnsDelay, "menuColumnsDelay");
            this.menuColumnsDelay.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsCommented
            // 
            resources.ApplyResources(this.menuColumnsCommented, "menuColumnsCommented");
            this.menuColumnsCommented.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsQuest
            // 
            resources.ApplyResources(this.menuColumnsQuest, "menuColumnsQuest");
            this.menuColumnsQuest.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsShowOnce
            // 
            resources.ApplyResources(this.menuColumnsShowOnce, "menuColumnsShowOnce");
            this.menuColumnsShowOnce.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsSpeaker
            // 
            resources.ApplyResources(this.menuColumnsSpeaker, "menuColumnsSpeaker");
            this.menuColumnsSpeaker.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsListener
            // 
            resources.ApplyResources(this.menuColumnsListener, "menuColumnsListener");
            this.menuColumnsListener.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsNeedsVO
            // 
            resources.ApplyResources(this.menuColumnsNeedsVO, "menuColumnsNeedsVO");
            this.menuColumnsNeedsVO.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // menuColumnsVONeedsToBeRecorded
            // 
            resources.ApplyResources(this.menuColumnsVONeedsToBeRecorded, "menuColumnsVONeedsToBeRecorded");
            this.menuColumnsVONeedsToBeRecorded.Activate += new System.EventHandler(this.menuItemColumnToggle_Click);
            // 
            // buttonSetLinkDestination
            // 
            resources.ApplyResources(this.buttonSetLinkDestination, "buttonSetLinkDestination");
            this.buttonSetLinkDestination.Activate += new System.EventHandler(this.buttonSetLinkDestination_Activate);
            // 
            // buttonInsertLink
            // 
            resources.ApplyResources(this.buttonInsertLink, "buttonInsertLink");
            this.buttonInsertLink.Activate += new System.EventHandler(this.buttonInsertLink_Activate);
            // 
            // buttonPlayNodeSound
            // 
            resources.ApplyResources(this.buttonPlayNodeSound, "buttonPlayNodeSound");
            this.buttonPlayNodeSound.Activate += new System.EventHandler(this.buttonPlayNodeSound_Activate);
            // 
            // buttonShowComments
            // 
            this.buttonShowComments.Checked = true;
            resources.ApplyResources(this.buttonShowComments, "buttonShowComments");
            this.buttonShowComments.Activate += new System.EventHandler(this.buttonShowComments_Activate);
            // 
            // buttonFind
            // 
            this.buttonFind.BeginGroup = true;
            resources.ApplyResources(this.buttonFind, "buttonFind");
            this.buttonFind.Activate += new System.EventHandler(this.buttonFind_Activate);
            // 
            // buttonInsertLinkToMQN
            // 
            this.buttonInsertLinkToMQN.BeginGroup = true;
            resources.ApplyResources(this.buttonInsertLinkToMQN, "buttonInsertLinkToMQN");
            this.buttonInsertLinkToMQN.Activate += new System.EventHandler(this.buttonInsertLinkToMQN_Activate);
            // 
            // buttonClearLinkToMQN
            // 
            resources.ApplyResources(this.buttonClearLinkToMQN, "buttonClearLinkToMQN");
            this.buttonClearLinkToMQN.Activate += new System.EventHandler(this.buttonClearLinkToMQN_Activate);
            // 
            // statusBarWordCount
            // 
            resources.ApplyResources(this.statusBarWordCount, "statusBarWordCount");
            this.statusBarWordCount.Name = "statusBarWordCount";
            this.statusBarWordCount.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelWordCount});
            this.statusBarWordCount.ShowPanels = true;
            this.statusBarWordCount.SizingGrip = false;
            // 
            // statusBarPanelWordCount
            // 
            resources.ApplyResources(this.statusBarPanelWordCount, "statusBarPanelWordCount");
            // 
            // panelResults
            // 
            this.panelResults.Controls.Add(this.treeListResults);
            this.panelResults.Controls.Add(this.statusBarWordCount);
            resources.ApplyResources(this.panelResults, "panelResults");
            this.panelResults.Name = "panelResults";
            // 
            // treeListResults
            // 
            this.treeListResults.AllowColumnReorder = true;
            this.treeListResults.AllowDrop = true;
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "Text";
            gtlColumn1.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 900;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "Animation";
            gtlColumn2.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn2, "gtlColumn2");
            gtlColumn3.ImageIndex = -1;
            gtlColumn3.Name = "Sound";
            gtlColumn3.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn3, "gtlColumn3");
            gtlColumn4.ImageIndex = -1;
            gtlColumn4.Name = "Actions";
            gtlColumn4.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn4, "gtlColumn4");
            gtlColumn5.ImageIndex = -1;
            gtlColumn5.Name = "Conditions";
            gtlColumn5.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn5, "gtlColumn5");
            gtlColumn6.ImageIndex = -1;
            gtlColumn6.Name = "CameraInfo";
            gtlColumn6.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn6, "gtlColumn6");
            gtlColumn7.ImageIndex = -1;
            gtlColumn7.Name = "Delay";
            gtlColumn7.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn7, "gtlColumn7");
            gtlColumn8.CheckBoxes = true;
            gtlColumn8.ImageIndex = -1;
            gtlColumn8.Name = "Commented";
            gtlColumn8.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn8, "gtlColumn8");
            gtlColumn9.ImageIndex = -1;
            gtlColumn9.Name = "Quest";
            gtlColumn9.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn9, "gtlColumn9");
            gtlColumn10.ImageIndex = -1;
            gtlColumn10.Name = "ShowOnce";
            gtlColumn10.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn10, "gtlColumn10");
            gtlColumn11.ImageIndex = -1;
            gtlColumn11.Name = "Speaker";
            gtlColumn11.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn11, "gtlColumn11");
            gtlColumn12.ImageIndex = -1;
            gtlColumn12.Name = "Listener";
            gtlColumn12.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn12, "gtlColumn12");
            gtlColumn13.CheckBoxes = true;
            gtlColumn13.ImageIndex = -1;
            gtlColumn13.Name = "NeedsVO";
            resources.ApplyResources(gtlColumn13, "gtlColumn13");
            gtlColumn14.CheckBoxes = true;
            gtlColumn14.ImageIndex = -1;
            gtlColumn14.Name = "VONeedsToBeRecorded";
            resources.ApplyResources(gtlColumn14, "gtlColumn14");
            this.treeListResults.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3,
            gtlColumn4,
            gtlColumn5,
            gtlColumn6,
            gtlColumn7,
            gtlColumn8,
            gtlColumn9,
            gtlColumn10,
            gtlColumn11,
            gtlColumn12,
            gtlColumn13,
            gtlColumn14});
            this.treeListResults.ContextMenu = this.contextMenuResults;
            resources.ApplyResources(this.treeListResults, "treeListResults");
            this.treeListResults.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.treeListResults.Indent = 0;
            this.treeListResults.MultiSelect = true;
            this.treeListResults.Name = "treeListResults";
            this.treeListResults.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.treeListResults.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeListResults.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeListResults.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treeListResults_NodeDrag);
            this.treeListResults.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.treeListResults_GiveFeedback);
            this.treeListResults.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeListResults_DragDrop);
            this.treeListResults.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeListResults_KeyDown);
            this.treeListResults.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeListResults_DragEnter);
            this.treeListResults.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treeListResults_AfterCheck);
            this.treeListResults.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeListResults_AfterSelect);
            this.treeListResults.DoubleClick += new System.EventHandler(this.treeListResults_DoubleClick);
            this.treeListResults.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeListResults_KeyUp);
            this.treeListResults.Paint += new System.Windows.Forms.PaintEventHandler(this.treeListResults_Paint);
            this.treeListResults.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.treeListResults_QueryContinueDrag);
            this.treeListResults.DragOver += new System.Windows.Forms.DragEventHandler(this.treeListResults_DragOver);
            // 
            // NWN2ConversationViewer
            // 
            this.Controls.Add(this.panelResults);
            this.Controls.Add(this.splitterResultsTabs);
            this.Controls.Add(this.panelBottomPanel);
            this.Controls.Add(this.toolBar1);
            this.Name = "NWN2ConversationViewer";
            resources.ApplyResources(this, "$this");
            this.Enter += new System.EventHandler(this.NWN2ConversationViewer_Focus);
            this.Load += new System.EventHandler(this.NWN2ConversationViewer_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NWN2ConversationViewer_KeyDown);
            this.tabControlBottom.ResumeLayout(false);
            this.tabPageConditions.ResumeLayout(false);
            this.tabPageActions.ResumeLayout(false);
            this.tabPageNode.ResumeLayout(false);
            this.tabPageAnimations.ResumeLayout(false);
            this.tabPageAnimations.PerformLayout();
            this.panelBottomPanel.ResumeLayout(false);
            this.panelTextArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelWordCount)).EndInit();
            this.panelResults.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public void OnViewerFocused()
		{
		}

		/// <summary>
		/// Serialises the conversation and returns the combined answer for a batch of saves;
		/// exceptions are shown and the incoming answer is returned unchanged.
		/// </summary>
		public OEIMessageBoxResult SaveContents(bool bAutoSave, OEIMessageBoxResult globalResult)
		{
			try
			{
				// Only a manual save asks version control first; if it declines, nothing is
				// written and globalResult passes through as given.
				if(!bAutoSave && !IxvaBexMainForm.VersionControlManager.OnResourceSaving(ViewedResource))
				{
					return globalResult;
				}

				Conversation.OEISerialize(bAutoSave);

				// Autosaves skip the version control notice both before and after writing.
				if(!bAutoSave)
				{
					globalResult = IxvaBexMainForm.VersionControlManager.OnResourceSaved(ViewedResource, globalResult);
				}
			}
			catch(Exception eException)
			{
				MessageBox.Show(eException.ToString());
			}
			return globalResult;
		}

		/// <summary>
		/// Writes back the same thirteen visibility and width entries that
		/// NWN2ConversationViewer_Load reads; the Text column is not stored. Close, the column
		/// toggle handler and ResizeTextColumn call it.
		/// </summary>
		private void SaveColumnPrefs()
		{
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Animation"] = treeListResults.Columns["Animation"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Sound"] = treeListResults.Columns["Sound"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Actions"] = treeListResults.Columns["Actions"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Conditions"] = treeListResults.Columns["Conditions"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["CameraInfo"] = treeListResults.Columns["CameraInfo"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Delay"] = treeListResults.Columns["Delay"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Commented"] = treeListResults.Columns["Commented"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Quest"] = treeListResults.Columns["Quest"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["ShowOnce"] = treeListResults.Columns["ShowOnce"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Speaker"] = treeListResults.Columns["Speaker"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["Listener"] = treeListResults.Columns["Listener"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["NeedsVO"] = treeListResults.Columns["NeedsVO"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnVisible["VONeedsToBeRecorded"] = treeListResults.Columns["VONeedsToBeRecorded"].Visible;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Animation"] = treeListResults.Columns["Animation"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Sound"] = treeListResults.Columns["Sound"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Actions"] = treeListResults.Columns["Actions"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Conditions"] = treeListResults.Columns["Conditions"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["CameraInfo"] = treeListResults.Columns["CameraInfo"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Delay"] = treeListResults.Columns["Delay"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Commented"] = treeListResults.Columns["Commented"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Quest"] = treeListResults.Columns["Quest"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["ShowOnce"] = treeListResults.Columns["ShowOnce"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Speaker"] = treeListResults.Columns["Speaker"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["Listener"] = treeListResults.Columns["Listener"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["NeedsVO"] = treeListResults.Columns["NeedsVO"].Width;
			IxvaBexPreferences.Instance.Conversation.ColumnWidth["VONeedsToBeRecorded"] = treeListResults.Columns["VONeedsToBeRecorded"].Width;
		}

		/// <summary>
		/// Column preferences are saved first, whatever the user answers. Cancel returns false and
		/// leaves the viewer running, Yes saves with NoToAll, and No closes without saving.
		/// </summary>
		public bool Close(bool bAttemptToSave)
		{
			bool bClose = true;
			try
			{
				SaveColumnPrefs();
				if(bAttemptToSave && Conversation.HasChanged)
				{
					DialogResult cResult = MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_Close_cResult"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if(cResult == DialogResult.Cancel)
					{
						bClose = false;
					}
					else
					{
						if(cResult == DialogResult.Yes)
						{
							SaveContents(false, OEIMessageBoxResult.NoToAll);
						}
					}
				}

				// Reached only when the close goes ahead, so a cancelled close keeps the word
				// counter running.
				if(bClose && m_cWordCounterThread != null)
				{
					m_cWordCounterThread.Abort();
					m_cWordCounterThread = null;
				}

				// Detaching the handlers here, and only when closing, means a viewer whose Close
				// returned false still receives conversation and preference events.
				if(bClose && !CommonUtils.DesignMode)
				{
					IxvaBexConversationPreferences.ConversationViewerPreferencesChanged -= HandlePreferencesChanged;
					m_cConversation.NameChanged = (NameChangedEventHandler)Delegate.Remove(m_cConversation.NameChanged, new NameChangedEventHandler(HandleConversationNameChanged));
					m_cConversation.ConnectorAdded -= HandleConnectorAddedToConversation;
					m_cConversation.ConnectorRemoved -= HandleConnectorRemovedFromConversation;
				}
			}
			catch(Exception eException)
			{
				MessageBox.Show(eException.ToString());
			}
			return bClose;
		}

		/// <summary>
		/// Builds three lists in step from the selection, skipping the root row: replicas of each
		/// connector made with Replicate, the original connectors, and their tree rows. Copy asks
		/// Replicate for link fixups, a drag does not.
		/// </summary>
		private ArrayList CreateSelectionCollection(out NWN2ConversationConnectorCollection cCopies, out NWN2ConversationConnectorCollection cOriginals, bool bFixupLinks)
		{
			cCopies = new NWN2ConversationConnectorCollection();
			cOriginals = new NWN2ConversationConnectorCollection();
			ArrayList cResults = new ArrayList();

			foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
			{
				if(cNode != m_cRootNode)
				{
					NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
					cCopies.Add(NWN2ConversationConnector.Replicate(cConnector, Conversation, bFixupLinks));
					cOriginals.Add(cConnector);
					cResults.Add(cNode);
				}
			}
			return cResults;
		}

		/// <summary>
		/// The undo action snapshots the conversation before any change and records the new state
		/// afterwards; with neither the tree nor a functor list focused nothing is cut and nothing
		/// is recorded.
		/// </summary>
		public void Cut()
		{
			lock(m_oWordCountMonitor)
			{
				using(new OEIWaitCursor())
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
					if(treeListResults.ContainsFocus)
					{
						CutConversation();
						cAction.RecordModifiedState();
						cAction.OnRedo += HandleActionRedo;
						cAction.OnUndo += HandleActionUndo;
						ActionManager.Manager.AddAction(cAction);
					}
					else
					{
						Control ctrl = null;
						if(CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
						{
							CutFunctors();
							cAction.RecordModifiedState();
							cAction.OnRedo += HandleActionRedo;
							cAction.OnUndo += HandleActionUndo;
							ActionManager.Manager.AddAction(cAction);
						}
					}
				}
			}
		}

		/// <summary>
		/// Puts the selection on the clipboard and then removes each selected connector from the
		/// conversation; a No to the link-breaking question cancels everything. The root row has no
		/// connector, so it is passed over.
		/// </summary>
		private void CutConversation()
		{
			if(!ConfirmLinkBreaking())
			{
				return;
			}

			// Must come before the removals, because Copy reads the selected rows, and removal
			// detaches them.
			Copy();
			try
			{
				treeListResults.BeginUpdate();
				// A copy of the selection, as in HandleRemoveNode: each removal raises
				// ConnectorRemoved, whose handler deselects and detaches tree nodes.
				foreach(GTLTreeNode cNode in new ArrayList(treeListResults.SelectedNodes))
				{
					NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
					if(cConnector != null)
					{
						m_cConversation.RemoveNode(cConnector);
					}
				}
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		private void CutFunctors()
		{
			Control ctrl = null;
			if(CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
			{
				(ctrl as NWN2ScriptFunctorCollectionControl).Cut();
			}
		}

		/// <summary>
		/// Takes no lock and records no undo action, since copying does not change the
		/// conversation.
		/// </summary>
		public void Copy()
		{
			using(new OEIWaitCursor())
			{
				if(treeListResults.ContainsFocus)
				{
					CopyConversation();
				}
				else
				{
					Control ctrl = null;
					if(CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
					{
						CopyFunctors();
					}
				}
			}
		}

		private void CopyConversation()
		{
			NWN2ConversationConnectorCollection cCopies;
			NWN2ConversationConnectorCollection cOriginals;
			CreateSelectionCollection(out cCopies, out cOriginals, true);
			// Passing true to SetDataObject keeps the data on the clipboard after the application
			// exits.
			Clipboard.SetDataObject(new DataObject(NWN2ConversationConnectorCollection.ClipboardFormat.Name, cCopies), true);
		}

		private void CopyFunctors()
		{
			Control ctrl = null;
			if(CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
			{
				(ctrl as NWN2ScriptFunctorCollectionControl).Copy();
			}
		}

		public void Paste()
		{
			lock(m_oWordCountMonitor)
			{
				using(new OEIWaitCursor())
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
					if(treeListResults.ContainsFocus)
					{
						PasteConversation();
						cAction.RecordModifiedState();
						cAction.OnRedo += HandleActionRedo;
						cAction.OnUndo += HandleActionUndo;
						ActionManager.Manager.AddAction(cAction);
					}
					else
					{
						Control ctrl = null;
						if(CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
						{
							PasteFunctors();
							cAction.RecordModifiedState();
							cAction.OnRedo += HandleActionRedo;
							cAction.OnUndo += HandleActionUndo;
							ActionManager.Manager.AddAction(cAction);
						}
					}
				}
			}
		}

		/// <summary>
		/// Pastes clipboard connectors under the first selected row, or at the top level when
		/// nothing or the root row is selected. The pass order matters: links are fixed and GUIDs
		/// replaced first, then connectors are renumbered and inserted, and main question nodes are
		/// set up only after every insertion.
		/// </summary>
		private void PasteConversation()
		{
			IDataObject cData = Clipboard.GetDataObject();
			if(cData == null || !cData.GetDataPresent(NWN2ConversationConnectorCollection.ClipboardFormat.Name))
			{
				return;
			}

			NWN2ConversationConnectorCollection cClipboardCollection = cData.GetData(NWN2ConversationConnectorCollection.ClipboardFormat.Name) as NWN2ConversationConnectorCollection;
			GTLTreeNode cParent = null;
			// Only the first selected row is used as the paste target, however many rows are
			// selected.
			if(treeListResults.SelectedNodes.Count > 0)
			{
				cParent = treeListResults.SelectedNodes[0] as GTLTreeNode;
			}

			try
			{
				treeListResults.BeginUpdate();

				ArrayList cOldNodes = new ArrayList();
				// For each non-link connector GenerateNewGUIDsRecursive fills cOldNodes, which
				// FixupGUIDsAndMQNRecursive reads in the later passes.
				foreach(NWN2ConversationConnector cConnector in cClipboardCollection)
				{
					cConnector.FixupLinkRecursive(Conversation, NWN2ConversationConnectorCollection.FromSubtrees(cClipboardCollection));
					if(!cConnector.Link)
					{
						cConnector.Line.GenerateNewGUIDsRecursive(cOldNodes);
					}
				}

				// At the top level, Reply connectors are left out and every other type is
				// inserted.
				if(cParent == m_cRootNode || cParent == null)
				{
					foreach(NWN2ConversationConnector cConnector in cClipboardCollection)
					{
						if(cConnector.Type != NWN2ConversationConnectorType.Reply)
						{
							cConnector.RenumberIDsRecursive(Conversation);
							if(!cConnector.Link)
							{
								cConnector.Line.FixupGUIDsAndMQNRecursive(cOldNodes);
							}
							Conversation.InsertChild(null, cConnector);
						}
					}
					// Runs after all insertions, so each line pasted in this batch is already part
					// of the conversation when its main question node is set up.
					foreach(NWN2ConversationConnector cConnector in cClipboardCollection)
					{
						if(!cConnector.Link)
						{
							Conversation.SetupMainQuestionNodeRecursive(cConnector.Line);
						}
					}
				}
				else
				{
					NWN2ConversationConnector cConnector = cParent.Tag as NWN2ConversationConnector;

					// Under a real row, connectors that IsCompatibleChild rejects for that parent
					// are skipped silently.
					foreach(NWN2ConversationConnector cNewConnector in cClipboardCollection)
					{
						if(cConnector.IsCompatibleChild(cNewConnector))
						{
							cNewConnector.RenumberIDsRecursive(Conversation);
							if(!cNewConnector.Link)
							{
								cNewConnector.Line.FixupGUIDsAndMQNRecursive(cOldNodes);
							}
							Conversation.InsertChild(cConnector, cNewConnector);
						}
					}
					foreach(NWN2ConversationConnector cNewConnector in cClipboardCollection)
					{
						if(!cNewConnector.Link)
						{
							Conversation.SetupMainQuestionNodeRecursive(cNewConnector.Line);
						}
					}
				}
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		private void PasteFunctors()
		{
			Control ctrl = null;
			if(CommonUtils.DoesFocusChainContainTypes(this, ref ctrl, typeof(NWN2ScriptFunctorCollectionControl)))
			{
				(ctrl as NWN2ScriptFunctorCollectionControl).Paste();
			}
		}

		/// <summary>
		/// Loops for the viewer's lifetime: reset the event, count under the lock, post the total
		/// to the UI thread, release the lock and wait. ThreadAbortException ends the loop; any
		/// other exception is swallowed and the loop counts again at once, without waiting.
		/// </summary>
		private void WordCounterThread()
		{
			while(true)
			{
				try
				{
					// Resetting before the count rather than after it keeps any edit that signals
					// during the count from being lost.
					m_cRestartWordCountEvent.Reset();
					lock(m_oWordCountMonitor)
					{
						int iWords = Conversation.GetWordCount();
						// Controls belong to the UI thread, so the total is passed through BeginInvoke
						// rather than written from this thread; an Invoke would wait for the UI thread
						// while holding the lock that the UI thread's edits take.
						statusBarWordCount.BeginInvoke(new WordCounterTextUpdateDelegate(UpdateWordCountText), new object[] { iWords });
					}
					// Blocks until RestartWordCount sets the event.
					m_cRestartWordCountEvent.WaitOne();
				}
				catch(ThreadAbortException)
				{
					break;
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread; the total is not shown until RefreshResults has created the root
		/// row.
		/// </summary>
		private void UpdateWordCountText(int iWords)
		{
			try
			{
				if(m_cRootNode != null)
				{
					statusBarPanelWordCount.Text = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_UpdateWordCountText_statusBarPanelWordCount") + iWords.ToString();
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Does nothing before Load starts the thread or after Close or Dispose has cleared it.
		/// </summary>
		private void RestartWordCount()
		{
			if(m_cWordCounterThread != null)
			{
				m_cRestartWordCountEvent.Set();
			}
		}

		/// <summary>
		/// Applies the new font and rebuilds every row.
		/// </summary>
		private void HandlePreferencesChanged(object oSender, EventArgs eArgs)
		{
			IxvaBexConversationPreferences cPrefs = oSender as IxvaBexConversationPreferences;
			treeListResults.Font = cPrefs.Font;
			RefreshResults();
		}

		/// <summary>
		/// The host sets TabPage; until it does, renames are not reflected anywhere.
		/// </summary>
		private void HandleConversationNameChanged(object oSender, NameChangedEventArgs eArgs)
		{
			if(TabPage != null)
			{
				TabPage.Title = eArgs.NewName;
			}
		}

		/// <summary>
		/// Throws the tree away and rebuilds it from the conversation: a new root row with a
		/// sub-item for every column, then each connector in the starting list with its
		/// descendants. Rows selected before are gone afterwards.
		/// </summary>
		public void RefreshResults()
		{
			try
			{
				treeListResults.BeginUpdate();
				treeListResults.Nodes.Clear();
				int iTextColumn = treeListResults.Columns.GetColumnIndex("Text");
				m_cRootNode = new GTLTreeNode();
				CommonUtils.CreateSubItemsForTreeItem(m_cRootNode, treeListResults);
				m_cRootNode.SubItems[iTextColumn].Text = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_RefreshResults_m_cRootNode_SubItems_Text");
				treeListResults.Nodes.Add(m_cRootNode);
				// In design mode there is no conversation, so only the root row is shown.
				if(m_cConversation == null)
				{
					return;
				}

				foreach(NWN2ConversationConnector cConnector in Conversation.StartingList)
				{
					CreateConversationConnector(cConnector, m_cRootNode);
				}
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		/// <summary>
		/// Appends the new row after its existing siblings.
		/// </summary>
		public GTLTreeNode CreateTreeNodeForConnector(NWN2ConversationConnector cConnector, GTLTreeNode cParentTreeNode, bool bRecursive)
		{
			return CreateTreeNodeForConnector(cConnector, cParentTreeNode, bRecursive, -1);
		}

		/// <summary>
		/// Links connector and row both ways, through connector.TreeNode and node.Tag, and places
		/// the row at iIndex among its siblings. The row text is not filled in here, so callers
		/// refresh it afterwards, and a null parent throws.
		/// </summary>
		private GTLTreeNode CreateTreeNodeForConnector(NWN2ConversationConnector cConnector, GTLTreeNode cParentTreeNode, bool bRecursive, int iIndex)
		{
			GTLTreeNode cNode = new GTLTreeNode();
			CommonUtils.CreateSubItemsForTreeItem(cNode, treeListResults);
			cConnector.TreeNode = cNode;
			cNode.Tag = cConnector;
			if(cParentTreeNode != null)
			{
				// An index of -1, or one past the end, appends; for example with three children, 1
				// inserts as the second row and 5 appends as the fourth.
				if(iIndex < 0 || iIndex >= cParentTreeNode.Nodes.Count)
				{
					cParentTreeNode.Nodes.Add(cNode);
				}
				else
				{
					cParentTreeNode.Nodes.Insert(iIndex, cNode);
				}

				// A link row never gets children, since the link's line belongs to its target and
				// those children appear under the target row.
				if(bRecursive && !cConnector.Link)
				{
					foreach(NWN2ConversationConnector cChild in cConnector.Line.Children)
					{
						CreateTreeNodeForConnector(cChild, cNode, bRecursive);
					}
				}
			}
			else
			{
				throw new ArgumentException("CreateTreeNodeForConnector called with a null parent tree node");
			}
			return cNode;
		}

		/// <summary>
		/// Used for the full rebuild: each row is created and drawn before its children, and the
		/// recursion stops at links.
		/// </summary>
		private void CreateConversationConnector(NWN2ConversationConnector cConnector, GTLTreeNode cParentNode)
		{
			GTLTreeNode cNode = CreateTreeNodeForConnector(cConnector, cParentNode, false);
			RefreshTreeItemForConnector(cConnector);
			if(cConnector.Link)
			{
				return;
			}

			foreach(NWN2ConversationConnector cConnect in cConnector.Line.Children)
			{
				CreateConversationConnector(cConnect, cNode);
			}
		}

		/// <summary>
		/// Redraws one row from its connector: the text column with speaker and listener, a leaf or
		/// empty marker, underline for main question links, colour by type, then every other
		/// column. Links show their target line's text.
		/// </summary>
		public void RefreshTreeItemForConnector(NWN2ConversationConnector cConnector)
		{
			GTLTreeNode cNode = cConnector.TreeNode;
			int iTextColumn = treeListResults.Columns.GetColumnIndex("Text");
			cNode.SubItems[iTextColumn].Text = ProcessComments(cConnector.Line.Text.GetSafeString(BWLanguages.CurrentLanguage).Value);

			// Speaker "Guard" with listener "Player" gives "(Guard -> Player) Halt."; with only
			// the listener it gives "(->Player) Halt."; with neither the text is unchanged.
			string sSpeakerListener = "";
			if(cConnector.Speaker != "")
			{
				sSpeakerListener = "(" + cConnector.Speaker;
			}
			if(cConnector.Listener != "")
			{
				if(sSpeakerListener == "")
				{
					sSpeakerListener = "(->" + cConnector.Listener;
				}
				else
				{
					sSpeakerListener = sSpeakerListener + " -> " + cConnector.Listener;
				}
			}
			if(sSpeakerListener != "")
			{
				sSpeakerListener = sSpeakerListener + ") ";
			}

			cNode.SubItems[iTextColumn].Text = sSpeakerListener + cNode.SubItems[iTextColumn].Text;

			// A line with no children gets the first resource format; a line with children but
			// empty text gets the second one; otherwise the text stays as built.
			if(cConnector.Line.Children.Count == 0)
			{
				cNode.SubItems[iTextColumn].Text = String.Format(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_RefreshTreeItemForConnector_cNode_SubItems_Text2"), cNode.SubItems[iTextColumn].Text);
			}
			else
			{
				if(cConnector.Line.Text.Empty)
				{
					cNode.SubItems[iTextColumn].Text = String.Format(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_RefreshTreeItemForConnector_cNode_SubItems_Text3"), cNode.SubItems[iTextColumn].Text);
				}
			}

			// The && binds tighter than ||, so the underline shows for a non-link line with a main
			// question node or for a link that was created automatically.
			if(!cConnector.Link && cConnector.Line.MainQuestionNodeLink != Guid.Empty || cConnector.Link && cConnector.AutomaticallyCreated)
			{
				cNode.SubItems[iTextColumn].Font = new Font(treeListResults.Font, FontStyle.Underline);
			}
			else
			{
				cNode.SubItems[iTextColumn].Font = treeListResults.Font;
			}

			// Non-link Reply rows are blue, other non-link rows red, and link rows grey.
			if(!cConnector.Link)
			{
				if(cConnector.Type == NWN2ConversationConnectorType.Reply)
				{
					cNode.ForeColor = Color.Blue;
				}
				else
				{
					cNode.ForeColor = Color.Red;
				}
			}
			else
			{
				cNode.ForeColor = Color.Gray;
			}

			int iAnimationColumn = treeListResults.Columns.GetColumnIndex("Animation");
			int iSoundColumn = treeListResults.Columns.GetColumnIndex("Sound");
			int iActionColumn = treeListResults.Columns.GetColumnIndex("Actions");
			int iConditionColumn = treeListResults.Columns.GetColumnIndex("Conditions");
			int iCameraColumn = treeListResults.Columns.GetColumnIndex("CameraInfo");
			int iDelayColumn = treeListResults.Columns.GetColumnIndex("Delay");
			int iCommentedColumn = treeListResults.Columns.GetColumnIndex("Commented");
			int iQuestColumn = treeListResults.Columns.GetColumnIndex("Quest");
			int iShowOnceColumn = treeListResults.Columns.GetColumnIndex("ShowOnce");
			int iSpeakerColumn = treeListResults.Columns.GetColumnIndex("Speaker");
			int iListenerColumn = treeListResults.Columns.GetColumnIndex("Listener");
			int iNeedsVOColumn = treeListResults.Columns.GetColumnIndex("NeedsVO");
			int iVONeedsToBeRecordedColumn = treeListResults.Columns.GetColumnIndex("VONeedsToBeRecorded");

			string sYes = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_RefreshTreeItemForConnector_sYes");
			bool doesConnectorHaveAnimData = false;

			// The Animation column shows the resource yes string when the line's animation differs
			// from Anim_01_Hello or when per-tag animation data exists; otherwise it is blank.
			if(cConnector.Line.Animation != NWN2_AnimType.Anim_01_Hello || cConnector.Line.IsAnimDataPresent())
			{
				doesConnectorHaveAnimData = true;
			}

			if(doesConnectorHaveAnimData)
			{
				cNode.SubItems[iAnimationColumn].Text = sYes;
			}
			else
			{
				cNode.SubItems[iAnimationColumn].Text = "";
			}

			cNode.SubItems[iSoundColumn].Text = ResourceEntry.SafeResRef(cConnector.Line.Sound).Value;
			cNode.SubItems[iActionColumn].Text = cConnector.Line.Actions.ToString();
			cNode.SubItems[iConditionColumn].Text = cConnector.Conditions.ToString();
			cNode.SubItems[iCameraColumn].Text = cConnector.CameraInfo.ToString();
			cNode.SubItems[iDelayColumn].Text = cConnector.Delay.ToString();
			// The Commented box reflects only whether the comment is non-empty.
			if(cConnector.Comment.Length > 0)
			{
				cNode.SubItems[iCommentedColumn].CheckState = System.Windows.Forms.CheckState.Checked;
			}
			else
			{
				cNode.SubItems[iCommentedColumn].CheckState = System.Windows.Forms.CheckState.Unchecked;
			}

			cNode.SubItems[iQuestColumn].Text = cConnector.Quest.ToString();
			cNode.SubItems[iShowOnceColumn].Text = cConnector.ShowOnce.ToString();
			cNode.SubItems[iSpeakerColumn].Text = cConnector.Speaker;
			cNode.SubItems[iListenerColumn].Text = cConnector.Listener;

			// The AfterCheck handler toggles the flag rather than reading the box, so it is
			// detached while the boxes are set from the model; otherwise each redraw would flip
			// the value.
			treeListResults.AfterCheck -= new GTLEventHandler(treeListResults_AfterCheck);
			cNode.SubItems[iNeedsVOColumn].Checked = cConnector.NeedsVO;
			cNode.SubItems[iVONeedsToBeRecordedColumn].Checked = cConnector.VONeedsToBeRecorded;
			treeListResults.AfterCheck += new GTLEventHandler(treeListResults_AfterCheck);
		}

		/// <summary>
		/// Redraws a row and all its descendants; the root row itself is skipped because it has no
		/// connector.
		/// </summary>
		private void RefreshTreeItemsRecursive(GTLTreeNode cTreeNode)
		{
			if(cTreeNode != m_cRootNode)
			{
				RefreshTreeItemForConnector(cTreeNode.Tag as NWN2ConversationConnector);
			}

			foreach(GTLTreeNode cChild in cTreeNode.Nodes)
			{
				RefreshTreeItemsRecursive(cChild);
			}
		}

		/// <summary>
		/// Newlines are always removed so each line fits on one row; comment processing runs only
		/// when comments are hidden.
		/// </summary>
		private string ProcessComments(string sValue)
		{
			string sResult = sValue.Replace(Environment.NewLine, "");

			if(m_bShowComments)
				return sResult;

			return CommonUtils.ProcessDialogueComments(sResult, null, null, false, false);
		}

		/// <summary>
		/// Asks for the new line's text and adds it under cParent, or at the top level when cParent
		/// is null; Cancel returns null with nothing changed. Callers own the lock and the undo
		/// action around it.
		/// </summary>
		private NWN2ConversationConnector InsertChild(NWN2ConversationConnector cParent)
		{
			NWN2ConversationNewLineDialog cDialog = new NWN2ConversationNewLineDialog();

			OEIExoLocString cLocString = new OEIExoLocString();
			// The dialog starts with this default text in the current language, male form.
			string sDefaultText = TalkTable.Instance[10336].String;
			cLocString.Add(BWLanguages.CurrentLanguage, BWLanguages.Gender.Male).Value = sDefaultText;
			cDialog.LocalizedText = cLocString;

			if(cParent == null)
			{
				cDialog.labelPrompt.Text = TalkTable.Instance[67058].String;
			}
			else
			{
				// The prompt text depends on where the line goes: the top level, under an Entry or
				// StartingEntry connector, or under anything else.
				if(cParent.Type == NWN2ConversationConnectorType.Entry || cParent.Type == NWN2ConversationConnectorType.StartingEntry)
				{
					cDialog.labelPrompt.Text = TalkTable.Instance[67056].String;
				}
				else
				{
					cDialog.labelPrompt.Text = TalkTable.Instance[67057].String;
				}
			}
			// Shown modally; nothing is inserted until the user confirms.
			if(cDialog.ShowDialog() == DialogResult.Cancel)
			{
				return null;
			}

			NWN2ConversationConnector cNewConnector = Conversation.InsertChild(cParent);
			GTLTreeNode cNode = cNewConnector.TreeNode;

			// Text left equal to the default is saved as an empty string, so the default is never
			// stored as real dialogue. Otherwise the line gets a serialization clone of the
			// dialog's string rather than the dialog's own object.
			if(cDialog.LocalizedText[BWLanguages.CurrentLanguage] != sDefaultText)
			{
				cNewConnector.Line.Text = CommonUtils.SerializationClone(cDialog.LocalizedText) as OEIExoLocString;
			}
			else
			{
				cNewConnector.Line.Text = new OEIExoLocString();
			}

			// Every row is redrawn, since the parent row's leaf marker changes when it gains a
			// child.
			RefreshTreeItemsRecursive(m_cRootNode);
			cNode.EnsureVisible();
			treeListResults.ClearSelection();
			cNode.Selected = true;
			treeListResults.FocusedNode = cNode;
			treeListResults.Focus();
			UpdateSelection();
			RestartWordCount();
			return cNewConnector;
		}

		/// <summary>
		/// Adds a link to cLinkDestination under cParent, or at the top level when cParent is null,
		/// then selects and reveals the new row. A null destination does nothing.
		/// </summary>
		private void InsertLink(NWN2ConversationConnector cParent, NWN2ConversationLine cLinkDestination)
		{
			if(cLinkDestination == null)
			{
				return;
			}

			// The type checks apply only under a real parent; a top-level link is not checked.
			if(cParent != null)
			{
				if(cParent.Link)
				{
					MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_InsertLink_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				// Rejected pairs are: parent and destination of the same type; an Entry or
				// StartingEntry parent with a StartingEntry destination; a StartingEntry parent
				// with an Entry or StartingEntry destination. For example, a Reply parent may link
				// to an Entry line but not to another Reply.
				if(cParent.Type == cLinkDestination.OwningConnector.Type || ((cParent.Type == NWN2ConversationConnectorType.Entry || cParent.Type == NWN2ConversationConnectorType.StartingEntry) && cLinkDestination.OwningConnector.Type == NWN2ConversationConnectorType.StartingEntry) || ((cLinkDestination.OwningConnector.Type == NWN2ConversationConnectorType.Entry || cLinkDestination.OwningConnector.Type == NWN2ConversationConnectorType.StartingEntry) && cParent.Type == NWN2ConversationConnectorType.StartingEntry))
				{
					MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_InsertLink_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
			}

			NWN2ConversationConnector cNewConnector = Conversation.InsertLink(cParent, cLinkDestination);
			GTLTreeNode cNode = cNewConnector.TreeNode;
			RefreshTreeItemForConnector(cNewConnector);
			RefreshTreeItemsRecursive(m_cRootNode);
			cNode.EnsureVisible();
			treeListResults.FocusedNode = cNode;
			treeListResults.ClearSelection();
			cNode.Selected = true;
			treeListResults.Focus();
			UpdateSelection();
		}

		/// <summary>
		/// Automatically created connectors are never removed. Clearing the link destination first
		/// keeps Insert Link from pointing at a removed line.
		/// </summary>
		private void RemoveNode(NWN2ConversationConnector cNode)
		{
			if(!cNode.AutomaticallyCreated)
			{
				if(cNode.Line == m_cLinkDestination)
				{
					m_cLinkDestination = null;
				}
				m_cConversation.RemoveNode(cNode);
			}
		}

		/// <summary>
		/// Acts only when the Text column is the only visible one; it widens the column to the
		/// widest recorded text and never narrows it, then saves the column preferences.
		/// </summary>
		private void ResizeTextColumn()
		{
			if(treeListResults.Columns.VisibleColumns.Count == 1)
			{
				int iTextColumn = treeListResults.Columns.GetColumnIndex("Text");
				int iMaximum = Math.Max(treeListResults.Columns[iTextColumn].Width, GetMaximumTextWidthRecursive(treeListResults.Nodes, iTextColumn));
				try
				{
					treeListResults.BeginUpdate();
					treeListResults.Columns[iTextColumn].Width = iMaximum;
				}
				finally
				{
					treeListResults.EndUpdate();
					treeListResults.Invalidate();
				}
				SaveColumnPrefs();
			}
		}

		/// <summary>
		/// Gives 0 for an empty collection; otherwise the largest LastMaxWidth of any row at any
		/// depth.
		/// </summary>
		private int GetMaximumTextWidthRecursive(GTLTreeNodeCollection cNodes, int iTextColumn)
		{
			int iMaximum = 0;
			foreach(GTLTreeNode cNode in cNodes)
			{
				iMaximum = Math.Max(cNode.SubItems[iTextColumn].LastMaxWidth, iMaximum);
				iMaximum = Math.Max(GetMaximumTextWidthRecursive(cNode.Nodes, iTextColumn), iMaximum);
			}
			return iMaximum;
		}

		/// <summary>
		/// Focus goes back to the tree, because the clipboard members and the key handlers decide
		/// what to act on from the tree's focus.
		/// </summary>
		private void treeListResults_AfterSelect(object source, GTSelectionChangedEventArgs args)
		{
			UpdateSelection();
			treeListResults.Focus();
		}

		/// <summary>
		/// Loads the selection into the side panes. The property grid gets every selected
		/// connector, the text editor the first one's text when it is not a link, and the functor
		/// lists only a single connector. The animation tab shows the first connector's tags and is
		/// disabled when every selected row is a link.
		/// </summary>
		private void UpdateSelection()
		{
			// if no nodes are selected OR 1 node is selected and it happens to be the root node
			if(treeListResults.SelectedNodes.Count == 0 || (treeListResults.SelectedNodes.Count == 1 && (GTLTreeNode)this.treeListResults.SelectedNodes[0] == m_cRootNode))
			{
				textEdit.Enabled = false;
				textEdit.LocalizedText = null;
				propertyGridNodeProperties.SelectedObjects = null;

				listActions.Functors = null;
				listConditions.Functors = null;
				listActions.Enabled = false;
				listConditions.Enabled = false;
			}
			else
			{
				object[] aoSelectedNodes = new object[this.treeListResults.SelectedNodes.Count];
				for(int i = 0; i < this.treeListResults.SelectedNodes.Count; i++)
				{
					aoSelectedNodes[i] = this.treeListResults.SelectedNodes[i];
				}

				// Rows with a null Tag, which means only the root row, are left out, so selecting
				// the root with two real rows yields two objects.
				int iValid = 0;
				for(int i = 0; i < aoSelectedNodes.Length; i++)
				{
					if((aoSelectedNodes[i] as GTLTreeNode).Tag != null)
					{
						iValid++;
					}
				}

				object[] oSelectedObjects = new object[iValid];
				int iIndex = 0;

				for(int i = 0; i < aoSelectedNodes.Length; i++)
				{
					if((aoSelectedNodes[i] as GTLTreeNode).Tag != null)
					{
						oSelectedObjects[iIndex++] = (aoSelectedNodes[i] as GTLTreeNode).Tag;
					}
				}


				propertyGridNodeProperties.SelectedObjects = oSelectedObjects;

				textEdit.Enabled = true;

				// The root row is filtered out above, so the first object is the first selected
				// real connector.
				NWN2ConversationConnector checkedConnector = oSelectedObjects[0] as NWN2ConversationConnector;
				if(checkedConnector != null && !checkedConnector.Link)
				{
					this.textEdit.LocalizedText = (oSelectedObjects[0] as NWN2ConversationConnector).Text;
				}

				// With the root row and one real row selected, the selection count is 2, so the
				// functor lists are disabled.
				if((treeListResults.SelectedNodes.Count > 1) || (checkedConnector == null))
				{
					// Nothing (or more than 1) selected.
					listActions.Functors = null;
					listConditions.Functors = null;
					listActions.Enabled = false;
					listConditions.Enabled = false;
				}
				else
				{
					listActions.Functors = (checkedConnector as NWN2ConversationConnector).Actions;
					listConditions.Functors = (checkedConnector as NWN2ConversationConnector).Conditions;
					listActions.Enabled = !checkedConnector.Link;
					listConditions.Enabled = !checkedConnector.Link;
				}

				//
				// Handle the animation tab
				//

				if(checkedConnector == null)
				{
					tabPageAnimations.Enabled = false;
				}
				else if(treeListResults.SelectedNodes.Count > 1)
				{
					// more than 1 node is selected, we need to examine
					// each checked node to see if they are links.
					int iLinkCount = 0;
					// For example, with three rows selected of which two are links, the count is
					// 2, not 3, so the animation tab stays enabled.
					foreach(GTLTreeNode cSelectedNode in treeListResults.SelectedNodes)
					{
						NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
						if(cConnector != null)
						{
							if(cConnector.Link)
							{
								iLinkCount++;
							}
						}
					}

					// if all the selected nodes are links, turn off the anim tab
					// otherwise enable it and ignore the links
					if(iLinkCount == treeListResults.SelectedNodes.Count)
					{
						this.tabPageAnimations.Enabled = false;
					}
					else
					{
						this.tabPageAnimations.Enabled = true;
					}
					PopulateAnimTagList(checkedConnector.Line);
				}
				else
				{
					tabPageAnimations.Enabled = !checkedConnector.Link;
					PopulateAnimTagList(checkedConnector.Line);
				}

				// New selection means the animation list selections no longer apply; they are
				// cleared with the flag raised so no data is written.
				bIgnoreAnimSelections = true;
				listViewAnimTags.SelectedIndices.Clear();
				listViewBodyAnims.SelectedItems.Clear();
				listViewFacialAnims.SelectedItems.Clear();
				bIgnoreAnimSelections = false;
			}
		}

		/// <summary>
		/// With the confirmation preference off it returns true without asking.
		/// </summary>
		private bool ConfirmDeletion()
		{
			if(!IxvaBexPreferences.Instance.Conversation.ConfirmDeletion || MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_ConfirmDeletion_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Collects every connector in all selected subtrees, then asks once, defaulting to No, if
		/// any selected non-link connector is linked from anywhere according to
		/// IsNodeLinkedFromAnywhere given that collection. No returns false; Yes, or no link found,
		/// returns true.
		/// </summary>
		private bool ConfirmLinkBreaking()
		{
			NWN2ConversationConnectorCollection cSubtree = new NWN2ConversationConnectorCollection();
			foreach(GTLTreeNode cSelectedNode in treeListResults.SelectedNodes)
			{
				NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					cSubtree.AddRange(NWN2ConversationConnectorCollection.FromSubtree(cConnector));
				}
			}

			// The loop breaks after the first Yes, so the user is asked at most once.
			foreach(GTLTreeNode cSelectedNode in treeListResults.SelectedNodes)
			{
				NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
				if(cConnector != null && !cConnector.Link && m_cConversation.IsNodeLinkedFromAnywhere(cConnector, cSubtree))
				{
					if(MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_ConfirmLinkBreaking_cResult"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						return false;
					}
					break;
				}
			}

			return true;
		}

		private void HandleExpandAll(object sender, EventArgs args)
		{
			treeListResults.ExpandAll();
		}

		private void HandleCollapseAll(object sender, EventArgs args)
		{
			treeListResults.CollapseAll();
		}

		/// <summary>
		/// Expands each selected row with all its descendants; the collapse handler below mirrors
		/// it.
		/// </summary>
		private void HandleExpandFromHere(object sender, EventArgs args)
		{
			foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
			{
				cNode.ExpandAll();
			}
		}

		private void HandleCollapseFromHere(object sender, EventArgs args)
		{
			foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
			{
				cNode.CollapseAll();
			}
		}

		/// <summary>
		/// Opens one new-line dialog per selected row; the root row has no connector, so it adds at
		/// the top level. All the insertions share one undo action.
		/// </summary>
		private void HandleAddChild(object sender, EventArgs args)
		{
			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

				// Each new connector's parent row is redrawn so its leaf marker goes away.
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					NWN2ConversationConnector cNewConnector = InsertChild(cNode.Tag as NWN2ConversationConnector);
					if(cNewConnector != null)
					{
						if(cNewConnector.Parent != null)
						{
							RefreshTreeItemForConnector(cNewConnector.Parent);
						}
					}
				}

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		/// <summary>
		/// Asks for deletion and link-breaking confirmation only when something is selected, then
		/// removes each selected connector under one undo action; automatically created connectors
		/// stay.
		/// </summary>
		private void HandleRemoveNode(object sender, EventArgs args)
		{
			if(treeListResults.SelectedNodes.Count > 0)
			{
				if(!ConfirmDeletion() || !ConfirmLinkBreaking())
				{
					return;
				}
			}

			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

				// The loop below must not walk SelectedNodes itself, because the removals change
				// it.
				List<GTLTreeNode> cSelectedNodes = new List<GTLTreeNode>();
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					cSelectedNodes.Add(cNode);
				}

				foreach(GTLTreeNode cNode in cSelectedNodes)
				{
					if(cNode.Tag != null)
					{
						NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
						if(cConnector != null)
						{
							// Read before RemoveNode so the parent row can be redrawn afterwards;
							// it may have become a leaf.
							NWN2ConversationConnector cParent = cConnector.Parent;

							if(!cConnector.AutomaticallyCreated)
							{
								RemoveNode(cConnector);
								if(cParent != null)
								{
									RefreshTreeItemForConnector(cParent);
								}
							}
						}
					}
				}

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		/// <summary>
		/// Moves each selected connector up in the conversation, then moves its row to match; the
		/// first row among its siblings stays where it is. For example, a row at index 2 is removed
		/// and reinserted at 1.
		/// </summary>
		private void HandleMoveUp(object sender, EventArgs args)
		{
			try
			{
				treeListResults.BeginUpdate();
				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

					foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
					{
						NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
						if(cConnector != null)
						{
							Conversation.MoveUp(cConnector);
							GTLTreeNode cParent = cConnector.TreeNode.Parent;
							int iIndex = cParent.Nodes.IndexOf(cConnector.TreeNode);

							// Only the tree row is guarded here; Conversation.MoveUp has already
							// run for the connector.
							if(iIndex > 0)
							{
								cConnector.TreeNode.Remove();
								iIndex--;
								cParent.Nodes.Insert(iIndex, cConnector.TreeNode);
							}
						}
					}
					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		/// <summary>
		/// Mirror of HandleMoveUp; with three siblings, a row at index 1 moves to 2, and the row at
		/// index 2 stays.
		/// </summary>
		private void HandleMoveDown(object sender, EventArgs args)
		{
			try
			{
				treeListResults.BeginUpdate();
				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

					foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
					{
						NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
						if(cConnector != null)
						{
							Conversation.MoveDown(cConnector);
							GTLTreeNode cParent = cConnector.TreeNode.Parent;
							int iIndex = cParent.Nodes.IndexOf(cConnector.TreeNode);

							if(iIndex < cParent.Nodes.Count - 1)
							{
								cConnector.TreeNode.Remove();
								iIndex++;
								cParent.Nodes.Insert(iIndex, cConnector.TreeNode);
							}
						}
					}

					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		/// <summary>
		/// Redraws every connector the grid edited, together with every link that points at its
		/// line, because link rows show their target line's text.
		/// </summary>
		private void propertyGridNodeProperties_PropertyValueChanged(object s, NWN2PropertyValueChangedEventArgs e)
		{
			NWN2PropertyGrid cGrid = s as NWN2PropertyGrid;

			foreach(NWN2ConversationConnector cConnector in cGrid.SelectedObjects)
			{
				RefreshTreeItemForConnector(cConnector);

				// GetLinksToNode returns the links whose target is this line.
				foreach(NWN2ConversationConnector cLink in Conversation.GetLinksToNode(cConnector.Line))
				{
					RefreshTreeItemForConnector(cLink);
				}
			}
		}

		/// <summary>
		/// Applies to every connector selected in the property grid, though the editor shows only
		/// the first one's text: each is notified, flagged as changed since export and redrawn with
		/// its links, and the word count restarts.
		/// </summary>
		private void textEdit_LocalizedTextChanged(object sender, EventArgs e)
		{
			foreach(object oObject in this.propertyGridNodeProperties.SelectedObjects)
			{
				NWN2ConversationConnector cObject = oObject as NWN2ConversationConnector;
				if(cObject != null)
				{
					if(cObject.OnChanged != null)
					{
						cObject.OnChanged();
					}

					// Flags the line as changed since its last export.
					cObject.Line.HasTextChangedSinceExport = true;

					RefreshTreeItemForConnector(cObject);

					foreach(NWN2ConversationConnector cLink in Conversation.GetLinksToNode(cObject.Line))
					{
						RefreshTreeItemForConnector(cLink);
					}
				}
			}
			RestartWordCount();
		}

		/// <summary>
		/// Sets the enabled state of each context menu item just before the menu opens, from the
		/// current selection and clipboard.
		/// </summary>
		private void contextMenuResults_Popup(object sender, EventArgs e)
		{
			menuItemResultsFollowLink.Enabled = false;
			menuItemResultsGoToMQN.Enabled = false;
			menuInsertLinkToMQN.Enabled = m_cLinkDestination != null;
			menuClearLinkToMQN.Enabled = treeListResults.SelectedNodes.Count > 0;
			menuRemoveNode.Enabled = IsRealNodeSelected;
			if(treeListResults.SelectedNodes.Count == 1)
			{
				NWN2ConversationConnector cConnector = (treeListResults.SelectedNodes[0] as GTLTreeNode).Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					if(cConnector.Link)
					{
						menuItemResultsFollowLink.Enabled = true;
					}
					else if(cConnector.Line.MainQuestionNodeLink != Guid.Empty)
					{
						menuItemResultsGoToMQN.Enabled = true;
					}
				}
			}

			// Cut and copy also need CanCut, so with a functor list focused they follow that
			// list's state and need a real row too.
			menuCut.Enabled = (IsRealNodeSelected && CanCut);
			menuCopy.Enabled = (IsRealNodeSelected && CanCopy);
			menuPaste.Enabled = CanPaste;
			menuMakeBarkCycle.Enabled = treeListResults.SelectedNodes.Count > 1;
			this.menuMarkSubtree.Enabled = treeListResults.SelectedNodes.Count > 0;
		}

		/// <summary>
		/// Check marks are read from the columns each time the menu opens, because columns can be
		/// toggled from either menu; menuItemColumns_Popup does the same for the context menu.
		/// </summary>
		private void toolBarMenuColumns_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
		{
			this.menuColumnsAnimation.Checked = treeListResults.Columns["Animation"].Visible;
			this.menuColumnsSound.Checked = treeListResults.Columns["Sound"].Visible;
			this.menuColumnsActions.Checked = treeListResults.Columns["Actions"].Visible;
			this.menuColumnsConditions.Checked = treeListResults.Columns["Conditions"].Visible;
			this.menuColumnsCamera.Checked = treeListResults.Columns["CameraInfo"].Visible;
			this.menuColumnsDelay.Checked = treeListResults.Columns["Delay"].Visible;
			this.menuColumnsCommented.Checked = treeListResults.Columns["Commented"].Visible;
			this.menuColumnsQuest.Checked = treeListResults.Columns["Quest"].Visible;
			this.menuColumnsShowOnce.Checked = treeListResults.Columns["ShowOnce"].Visible;
			this.menuColumnsSpeaker.Checked = treeListResults.Columns["Speaker"].Visible;
			this.menuColumnsListener.Checked = treeListResults.Columns["Listener"].Visible;
			this.menuColumnsNeedsVO.Checked = treeListResults.Columns["NeedsVO"].Visible;
			this.menuColumnsVONeedsToBeRecorded.Checked = treeListResults.Columns["VONeedsToBeRecorded"].Visible;
		}

		private void menuItemColumns_Popup(object sender, EventArgs e)
		{
			this.menuItemAnimation.Checked = treeListResults.Columns["Animation"].Visible;
			this.menuItemSound.Checked = treeListResults.Columns["Sound"].Visible;
			this.menuItemActions.Checked = treeListResults.Columns["Actions"].Visible;
			this.menuItemConditions.Checked = treeListResults.Columns["Conditions"].Visible;
			this.menuItemCamera.Checked = treeListResults.Columns["CameraInfo"].Visible;
			this.menuItemDelay.Checked = treeListResults.Columns["Delay"].Visible;
			this.menuItemCommented.Checked = treeListResults.Columns["Commented"].Visible;
			this.menuItemQuest.Checked = treeListResults.Columns["Quest"].Visible;
			this.menuItemShowOnce.Checked = treeListResults.Columns["ShowOnce"].Visible;
			this.menuItemSpeaker.Checked = treeListResults.Columns["Speaker"].Visible;
			this.menuItemListener.Checked = treeListResults.Columns["Listener"].Visible;
			this.menuItemNeedsVO.Checked = treeListResults.Columns["NeedsVO"].Visible;
			this.menuItemVONeedsToBeRecorded.Checked = treeListResults.Columns["VONeedsToBeRecorded"].Visible;
		}

		/// <summary>
		/// Acts only on a single selected row; FollowLink ignores non-links.
		/// </summary>
		private void menuItemResultsFollowLink_Click(object sender, EventArgs e)
		{
			if(treeListResults.SelectedNodes.Count == 1)
			{
				GTLTreeNode cNode = treeListResults.SelectedNodes[0] as GTLTreeNode;
				FollowLink(cNode.Tag as NWN2ConversationConnector);
			}
		}

		/// <summary>
		/// Uses the first selected row; choosing the root row clears the destination.
		/// </summary>
		private void menuItemSetLinkDestination_Click(object sender, EventArgs e)
		{
			if(treeListResults.SelectedNodes.Count > 0)
			{
				m_cLinkDestination = null;
				NWN2ConversationConnector cConnector = (treeListResults.SelectedNodes[0] as GTLTreeNode).Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					m_cLinkDestination = cConnector.Line;
				}
				else
				{
					m_cLinkDestination = null;
				}
			}
		}

		/// <summary>
		/// Inserts a link under each selected row, at the top level for the root row; an undo
		/// action is recorded even when no destination is set.
		/// </summary>
		private void menuItemInsertLink_Click(object sender, EventArgs e)
		{
			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				if(m_cLinkDestination != null)
				{
					foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
					{
						InsertLink(cNode.Tag as NWN2ConversationConnector, m_cLinkDestination);
					}
				}
				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		private void menuCut_Click(object sender, EventArgs e)
		{
			Cut();
		}

		private void menuCopy_Click(object sender, EventArgs e)
		{
			Copy();
		}

		private void menuPaste_Click(object sender, EventArgs e)
		{
			Paste();
		}

		/// <summary>
		/// Looks up the first selected line's main question node by GUID and selects and reveals
		/// the row of the connector that owns it; any missing step stops quietly.
		/// </summary>
		private void menuItemResultsGoToMQN_Click(object sender, EventArgs e)
		{
			if(treeListResults.SelectedNodes.Count != 0)
			{
				NWN2ConversationConnector cConnector = (treeListResults.SelectedNodes[0] as GTLTreeNode).Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					if(!cConnector.Link)
					{
						NWN2ConversationLine cLine = Conversation.GetLineFromGUID(cConnector.Line.MainQuestionNodeLink);
						if(cLine != null)
						{
							if(cLine.OwningConnector != null)
							{
								if(cLine.OwningConnector.TreeNode != null)
								{
									treeListResults.ClearSelection();
									cLine.OwningConnector.TreeNode.Selected = true;
									treeListResults.FocusedNode = cLine.OwningConnector.TreeNode;
									cLine.OwningConnector.TreeNode.EnsureVisible();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Links the selected lines into a rotating cycle, in selection order. First it removes
		/// earlier cycle scripts from every selected connector, then gives each connector a
		/// condition checking its turn and an action advancing the turn. For lines A, B and C, A
		/// checks 0 and sets 1, B checks 1 and sets 2, and C checks 2 and sets 0.
		/// </summary>
		private void menuMakeBarkCycle_Click(object sender, EventArgs e)
		{
			if(treeListResults.SelectedNodes.Count < 2)
			{
				return;
			}
			// When the first selected row is the root, nothing is done.
			NWN2ConversationConnector firstConnector = (treeListResults.SelectedNodes[0] as GTLTreeNode).Tag as NWN2ConversationConnector;
			if(firstConnector == null)
			{
				return;
			}

			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				foreach(GTLTreeNode node in treeListResults.SelectedNodes)
				{
					NWN2ConversationConnector nodeConnector = node.Tag as NWN2ConversationConnector;
					if(nodeConnector != null)
					{
						// A condition counts as an earlier cycle entry when it calls gc_local_int
						// with three parameters, the first a string starting with NWN2BARK;
						// actions are matched the same way with ga_local_int.
						NWN2ConditionalFunctorCollection cRemoveConditions = new NWN2ConditionalFunctorCollection();
						foreach(NWN2ConditionalFunctor cConditional in nodeConnector.Conditions)
						{
							if(cConditional.Script != null && String.Compare(cConditional.Script.ResRef.Value, "gc_local_int", true) == 0 && cConditional.Parameters.Count == 3 && cConditional.Parameters[0].ParameterType == NWN2ScriptParameterType.String && cConditional.Parameters[0].ValueString.StartsWith("NWN2BARK"))
							{
								cRemoveConditions.Add(cConditional);
							}
						}
						foreach(NWN2ConditionalFunctor cFunctor in cRemoveConditions)
						{
							nodeConnector.Conditions.Remove(cFunctor);
						}

						NWN2ScriptFunctorCollection cRemoveActions = new NWN2ScriptFunctorCollection();
						foreach(NWN2ScriptFunctor cFunctor in nodeConnector.Actions)
						{
							if(cFunctor.Script != null && String.Compare(cFunctor.Script.ResRef.Value, "ga_local_int", true) == 0 && cFunctor.Parameters.Count == 3 && cFunctor.Parameters[0].ParameterType == NWN2ScriptParameterType.String && cFunctor.Parameters[0].ValueString.StartsWith("NWN2BARK"))
							{
								cRemoveActions.Add(cFunctor);
							}
						}
						foreach(NWN2ScriptFunctor cFunctor in cRemoveActions)
						{
							nodeConnector.Actions.Remove(cFunctor);
						}
					}
				}

				// iOrder counts only rows that carry a connector, so the root row does not take a
				// turn number.
				int iOrder = 0;
				NWN2ScriptFunctor cLast = null;
				string sFirstCheckString = String.Empty;
				for(int i = 0;i < treeListResults.SelectedNodes.Count;i++)
				{
					NWN2ConversationConnector nodeConnector = (treeListResults.SelectedNodes[i] as GTLTreeNode).Tag as NWN2ConversationConnector;
					if(nodeConnector != null)
					{
						if(sFirstCheckString == String.Empty)
						{
							// The variable name comes from the first connector's line GUID, so
							// cycles built from different first lines get different names. The
							// string stays empty until the first connector is met.
							sFirstCheckString = "NWN2BARK" + Convert.ToBase64String(nodeConnector.Line.LineGuid.ToByteArray());
						}
						NWN2ConditionalFunctor cNewCondition = new NWN2ConditionalFunctor();
						cNewCondition.Script = ResourceManager.Instance.GetEntry(new OEIResRef("gc_local_int"), ObleLorTypes.GetResourceType("NSS"));
						NWN2ScriptParameter param1 = new NWN2ScriptParameter();
						param1.ValueString = sFirstCheckString;
						NWN2ScriptParameter param3 = new NWN2ScriptParameter();
						param3.ValueString = String.Empty;
						NWN2ScriptParameter param2 = new NWN2ScriptParameter();
						param2.ValueString = iOrder.ToString();
						cNewCondition.Parameters.Add(param1);
						cNewCondition.Parameters.Add(param2);
						cNewCondition.Parameters.Add(param3);
						nodeConnector.Conditions.Add(cNewCondition);

						NWN2ScriptFunctor cNewAction = new NWN2ScriptFunctor();
						cNewAction.Script = ResourceManager.Instance.GetEntry(new OEIResRef("ga_local_int"), ObleLorTypes.GetResourceType("NSS"));
						NWN2ScriptParameter param4 = new NWN2ScriptParameter();
						param4.ValueString = (iOrder + 1).ToString();
						cLast = cNewAction;
						cNewAction.Parameters.Add(CommonUtils.SerializationClone(param1) as NWN2ScriptParameter);
						cNewAction.Parameters.Add(param4);
						cNewAction.Parameters.Add(CommonUtils.SerializationClone(param3) as NWN2ScriptParameter);
						nodeConnector.Actions.Add(cNewAction);
						iOrder++;
					}
				}
				// Resetting the last action's value to 0 closes the cycle back to the first line.
				if(cLast != null)
				{
					if(cLast.Parameters.Count == 3)
					{
						cLast.Parameters[1].ValueString = "0";
					}
				}
				foreach(GTLTreeNode node in treeListResults.SelectedNodes)
				{
					NWN2ConversationConnector nodeConnector = node.Tag as NWN2ConversationConnector;
					if(nodeConnector != null)
					{
						RefreshTreeItemForConnector(nodeConnector);
					}
				}

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
			// Shown after the lock is released.
			MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_menuMakeBarkCycle_Click_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Each check mark is on only when every non-link connector in every selected subtree
		/// already has that flag; scanning stops once both marks are off.
		/// </summary>
		private void menuMarkSubtree_Popup(object sender, EventArgs e)
		{
			bool bNeedsVO = true;
			bool bVONeedsRecord = true;
			foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
			{
				if(bNeedsVO)
				{
					bNeedsVO = MarkSubtreeCheckSubtreeItems(cNode, true);
				}

				if(bVONeedsRecord)
				{
					bVONeedsRecord = MarkSubtreeCheckSubtreeItems(cNode, false);
				}

				if(!bNeedsVO && !bVONeedsRecord)
				{
					break;
				}
			}

			this.menuMarkSubtreeNeedsVO.Checked = bNeedsVO;
			this.menuMarkSubtreeVONeedsToBeRecorded.Checked = bVONeedsRecord;
		}

		/// <summary>
		/// Returns true for the root row and for links without looking at their children, which
		/// MarkSubtreeProcessSubtreeItems skips as well, so the mark matches what a click would
		/// change. The first failing child stops the scan.
		/// </summary>
		private bool MarkSubtreeCheckSubtreeItems(GTLTreeNode cNode, bool bNeedsVO)
		{
			NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
			if(cConnector == null || cConnector.Link)
			{
				return true;
			}

			bool bChildrenAllPass = true;
			foreach(GTLTreeNode cChild in cNode.Nodes)
			{
				bChildrenAllPass = MarkSubtreeCheckSubtreeItems(cChild, bNeedsVO);
				if(!bChildrenAllPass)
				{
					break;
				}
			}

			if(bNeedsVO)
			{
				return bChildrenAllPass && cConnector.NeedsVO;
			}

			return bChildrenAllPass && cConnector.VONeedsToBeRecorded;
		}

		/// <summary>
		/// A checked item clears the flag across the selected subtrees, an unchecked one sets it.
		/// Then the whole tree is rebuilt because many rows change.
		/// </summary>
		private void menuMarkSubtreeNeedsVO_Click(object sender, EventArgs e)
		{
			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					// The value is the inverse of the check mark set when the menu opened.
					MarkSubtreeProcessSubtreeItems(cNode, !this.menuMarkSubtreeNeedsVO.Checked, true);
				}
				RefreshResults();

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		private void menuMarkSubtreeVONeedsToBeRecorded_Click(object sender, EventArgs e)
		{
			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					MarkSubtreeProcessSubtreeItems(cNode, !this.menuMarkSubtreeVONeedsToBeRecorded.Checked, false);
				}
				RefreshResults();

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		/// <summary>
		/// Sets one flag on each non-link connector in the subtree; a link or the root row stops
		/// the descent there.
		/// </summary>
		private void MarkSubtreeProcessSubtreeItems(GTLTreeNode cNode, bool bValue, bool bNeedsVO)
		{
			NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
			if(cConnector == null || cConnector.Link)
			{
				return;
			}

			if(bNeedsVO)
			{
				cConnector.NeedsVO = bValue;
			}
			else
			{
				cConnector.VONeedsToBeRecorded = bValue;
			}

			foreach(GTLTreeNode cChild in cNode.Nodes)
			{
				MarkSubtreeProcessSubtreeItems(cChild, bValue, bNeedsVO);
			}
		}

		private void buttonSetLinkDestination_Activate(object sender, EventArgs e)
		{
			menuItemSetLinkDestination_Click(sender, e);
		}

		private void buttonInsertLink_Activate(object sender, EventArgs e)
		{
			menuItemInsertLink_Click(sender, e);
		}

		/// <summary>
		/// Delete removes the selection; Return follows the first selected link, or moves focus to
		/// the text editor when no link is selected.
		/// </summary>
		private void treeListResults_KeyUp(object sender, KeyEventArgs e)
		{
			if(e.Handled)
			{
				return;
			}

			if(e.KeyCode == Keys.Delete)
			{
				HandleRemoveNode(sender, e);
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Return)
			{
				// Only the first link among the selected rows is followed.
				bool bFocused = false;
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					if(cNode.Tag != null)
					{
						NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
						if(cConnector.Link)
						{
							FollowLink(cConnector);
							bFocused = true;
							break;
						}
					}
				}

				if(!bFocused)
				{
					textEdit.Focus();
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Insert or Ctrl+A adds a child under each selected row with one shared undo action;
		/// Ctrl+F opens the search dialog.
		/// </summary>
		private void treeListResults_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Handled)
			{
				return;
			}

			if(e.KeyCode == Keys.Insert || (e.KeyCode == Keys.A && e.Control))
			{
				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
					foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
					{
						InsertChild(cNode.Tag as NWN2ConversationConnector);
					}
					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
				e.Handled = true;
			}

			// Ctrl+A accepts extra modifiers through e.Control, but Ctrl+F needs Ctrl alone,
			// because ModifierKeys must equal Keys.Control.
			if(e.KeyCode == Keys.F && Control.ModifierKeys == Keys.Control)
			{
				buttonFind_Activate(sender, e);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Redraws every row from the model.
		/// </summary>
		private void buttonApplyFilters_Click(object sender, EventArgs e)
		{
			RefreshTreeItemsRecursive(m_cRootNode);
		}

		/// <summary>
		/// Selects and reveals the row of the connector that owns the link's target line. The
		/// selection is cleared even when the target has no owning connector.
		/// </summary>
		private void FollowLink(NWN2ConversationConnector cConnector)
		{
			if(cConnector != null)
			{
				if(cConnector.Link)
				{
					treeListResults.ClearSelection();
					if(cConnector.Line.OwningConnector != null)
					{
						treeListResults.FocusedNode = cConnector.Line.OwningConnector.TreeNode;
						cConnector.Line.OwningConnector.TreeNode.Selected = true;
						cConnector.Line.OwningConnector.TreeNode.EnsureVisible();
					}
				}
			}
		}

		/// <summary>
		/// A double-click on a link follows it; on any other real row it moves focus to the text
		/// editor.
		/// </summary>
		private void treeListResults_DoubleClick(object sender, EventArgs e)
		{
			if(treeListResults.SelectedNodes.Count == 0)
			{
				return;
			}

			GTLTreeNode cSelectedNode = treeListResults.SelectedNodes[0] as GTLTreeNode;
			if(cSelectedNode != m_cRootNode)
			{
				NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					if(cConnector.Link)
					{
						FollowLink(cConnector);
					}
					else
					{
						textEdit.Focus();
					}
				}
			}
		}

		private void toolBarMenuColumns_Activate(object sender, EventArgs e)
		{
			this.toolBarMenuColumns.Show();
		}

		/// <summary>
		/// Runs after a functor list edit: each selected connector is notified and redrawn; links
		/// that share the line's target are redrawn too, but only when the selected connector is
		/// itself a link.
		/// </summary>
		private void HandleConditionsOrActionsChanged(object sender, EventArgs e)
		{
			lock(m_oWordCountMonitor)
			{
				foreach(GTLTreeNode cSelectedNode in treeListResults.SelectedNodes)
				{
					NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
					if(cConnector.OnChanged != null)
					{
						cConnector.OnChanged();
					}
					RefreshTreeItemForConnector(cConnector);

					if(cConnector.Link)
					{
						foreach(NWN2ConversationConnector cLink in Conversation.GetLinksToNode(cConnector.Line))
						{
							RefreshTreeItemForConnector(cLink);
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the column belonging to whichever menu item was clicked, flips its visibility,
		/// redraws every row and saves the preferences. An unknown sender toggles nothing, though
		/// the preferences are still saved.
		/// </summary>
		private void menuItemColumnToggle_Click(object sender, EventArgs e)
		{
			GTLColumn cColumnToToggle = null;

			if(sender == menuColumnsAnimation || sender == menuItemAnimation)
			{
				cColumnToToggle = treeListResults.Columns["Animation"];
			}
			else if(sender == menuColumnsSound || sender == menuItemSound)
			{
				cColumnToToggle = treeListResults.Columns["Sound"];
			}
			else if(sender == menuColumnsActions || sender == menuItemActions)
			{
				cColumnToToggle = treeListResults.Columns["Actions"];
			}
			else if(sender == menuColumnsConditions || sender == menuItemConditions)
			{
				cColumnToToggle = treeListResults.Columns["Conditions"];
			}
			else if(sender == menuColumnsCamera || sender == menuItemCamera)
			{
				cColumnToToggle = treeListResults.Columns["CameraInfo"];
			}
			else if(sender == menuColumnsDelay || sender == menuItemDelay)
			{
				cColumnToToggle = treeListResults.Columns["Delay"];
			}
			else if(sender == menuColumnsCommented || sender == menuItemCommented)
			{
				cColumnToToggle = treeListResults.Columns["Commented"];
			}
			else if(sender == menuColumnsQuest || sender == menuItemQuest)
			{
				cColumnToToggle = treeListResults.Columns["Quest"];
			}
			else if(sender == menuColumnsShowOnce || sender == menuItemShowOnce)
			{
				cColumnToToggle = treeListResults.Columns["ShowOnce"];
			}
			else if(sender == menuColumnsSpeaker || sender == menuItemSpeaker)
			{
				cColumnToToggle = treeListResults.Columns["Speaker"];
			}
			else if(sender == menuColumnsListener || sender == menuItemListener)
			{
				cColumnToToggle = treeListResults.Columns["Listener"];
			}
			else if(sender == menuColumnsNeedsVO || sender == menuItemNeedsVO)
			{
				cColumnToToggle = treeListResults.Columns["NeedsVO"];
			}
			else if(sender == menuColumnsVONeedsToBeRecorded || sender == menuItemVONeedsToBeRecorded)
			{
				cColumnToToggle = treeListResults.Columns["VONeedsToBeRecorded"];
			}

			if(cColumnToToggle != null)
			{
				cColumnToToggle.Visible = !cColumnToToggle.Visible;
				RefreshTreeItemsRecursive(m_cRootNode);
			}
			SaveColumnPrefs();
		}

		/// <summary>
		/// Plays the sound of the first selected connector from a temporary copy of its resource;
		/// each click restarts playback from the beginning.
		/// </summary>
		private void buttonPlayNodeSound_Activate(object sender, EventArgs e)
		{
			if(this.SelectedTreeNodes.Count == 0)
			{
				return;
			}

			GTLTreeNode cNode = this.SelectedTreeNodes[0] as GTLTreeNode;
			NWN2ConversationConnector cConnector;

			if(cNode.Tag == null)
			{
				return;
			}

			cConnector = cNode.Tag as NWN2ConversationConnector;
			if(cConnector == null || cConnector.Sound == null)
			{
				return;
			}

			// A different resource replaces the temp file; the same resource plays the existing
			// file again.
			if(m_SoundResource != cConnector.Sound)
			{
				StopAndCleanupSound();
				CopyResourceToTempFile(cConnector.Sound);
				m_SoundResource = cConnector.Sound;
			}

			// A running sound is stopped before the URL is set again.
			if(m_cAudioPlayer != null)
			{
				if(m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
				{
					m_cAudioPlayer.controls.stop();
				}
			}
			else
			{
				try
				{
					// The player is created as a COM object from this class id, with autoStart off
					// so playback starts only on the explicit play call. A failure is logged and
					// shown, and the player stays null.
					Type _Type = Marshal.GetTypeFromCLSID(new Guid("6BF52A52-394A-11D3-B153-00C04F79FAA6"));
					m_cAudioPlayer = (WindowsMediaPlayer)Activator.CreateInstance(_Type);
					m_cAudioPlayer.settings.autoStart = false;
				}
				catch(Exception cException)
				{
					TORMERENExceptionLogger.LogException(cException);
					MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2SoundPreviewer_PreviewTarget_Messagebox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			if(m_cAudioPlayer != null)
			{
				// Setting URL loads the file; play then starts it.
				m_cAudioPlayer.URL = m_sTempFilename;
				m_cAudioPlayer.controls.play();
			}
		}

		/// <summary>
		/// Flips the comment display and keeps the toolbar button's checked state in step with it.
		/// </summary>
		private void buttonShowComments_Activate(object sender, EventArgs e)
		{
			this.ShowComments = !this.ShowComments;
			this.buttonShowComments.Checked = this.ShowComments;
		}

		/// <summary>
		/// Opens a modeless search dialog owned by the parent form; each click makes a new one.
		/// </summary>
		private void buttonFind_Activate(object sender, EventArgs e)
		{
			cSearchDialog = new NWN2ConversationSearchDialog(this.ParentForm);
			cSearchDialog.Show();
		}

		/// <summary>
		/// Toggles the model flag behind a clicked box in the NeedsVO or VONeedsToBeRecorded column
		/// and records it as an undoable action. A click in the Commented column changes nothing in
		/// the model, and the redraw sets its box back from the comment.
		/// </summary>
		private void treeListResults_AfterCheck(object source, GTLEventArgs args)
		{
			if(m_bInCheckUpdate)
			{
				return;
			}

			try
			{
				m_bInCheckUpdate = true;
				NWN2ConversationConnector cConnector = args.TreeNode.Tag as NWN2ConversationConnector;
				if(cConnector == null)
				{
					return;
				}

				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

					int iNeedsVOColumn = treeListResults.Columns.GetColumnIndex("NeedsVO");
					int iVONeedsToBeRecordedColumn = treeListResults.Columns.GetColumnIndex("VONeedsToBeRecorded");
					// The flag is toggled from the model's value rather than read from the box,
					// which is why RefreshTreeItemForConnector detaches this handler while it sets
					// the boxes.
					if(args.Column == iNeedsVOColumn)
					{
						cConnector.NeedsVO = !cConnector.NeedsVO;
					}
					else if(args.Column == iVONeedsToBeRecordedColumn)
					{
						cConnector.VONeedsToBeRecorded = !cConnector.VONeedsToBeRecorded;
					}

					RefreshTreeItemForConnector(cConnector);
					this.propertyGridNodeProperties.Refresh();

					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
			}
			finally
			{
				m_bInCheckUpdate = false;
			}
		}

		private void NWN2ConversationViewer_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Starts a drag of the selected connectors when cutting is allowed. DoDragDrop returns
		/// only after the drop, and a drop into this same viewer has already run
		/// treeListResults_DragDrop by then.
		/// </summary>
		private void treeListResults_NodeDrag(object source, GTLEventArgs args)
		{
			if(!CanCut)
			{
				return;
			}

			NWN2ConversationConnectorCollection cConnectors;
			// The drag data are replicas made without link fixups; the originals and their rows
			// are kept in fields for DragOver and DragDrop.
			m_cDragDropOriginalNodes = CreateSelectionCollection(out cConnectors, out m_cDragDropOriginalConnectorCollection, false);
			m_bDragDropWasIntoSameConversation = false;

			treeListResults.HotNodeTracking = true;
			// Hot tracking is on only while the drag runs, so the row under the cursor is
			// highlighted.
			DragDropEffects effects = treeListResults.DoDragDrop(cConnectors, DragDropEffects.Move | DragDropEffects.Copy);
			treeListResults.HotNodeTracking = false;
			// A move that ended anywhere but inside this conversation removes the originals here,
			// which completes a move into another conversation.
			if(effects == DragDropEffects.Move)
			{
				if(!m_bDragDropWasIntoSameConversation)
				{
					foreach(NWN2ConversationConnector cNode in m_cDragDropOriginalConnectorCollection)
					{
						RemoveNode(cNode);
					}
				}
			}
			m_cDragDropOriginalNodes = null;
			m_cDragDropOriginalConnectorCollection = null;
		}

		/// <summary>
		/// Drops the dragged connectors onto the row under the cursor, which becomes their new
		/// parent. Within the same conversation a move reparents the originals; any other drop
		/// inserts the cloned data with new GUIDs. Both paths run under the lock and one undo
		/// action.
		/// </summary>
		private void treeListResults_DragDrop(object sender, DragEventArgs e)
		{
			Point cPoint = new Point(e.X, e.Y);
			cPoint = treeListResults.PointToClient(cPoint);

			GTLTreeNode cNode = treeListResults.GetNodeAt(cPoint.X, cPoint.Y);
			if(cNode == null || !e.Data.GetDataPresent(NWN2ConversationConnectorCollection.ClipboardFormat.Name))
			{
				return;
			}

			// without Ctrl or Shift held, ask the user before dropping
			if((Control.ModifierKeys & Keys.Control) == 0 && (Control.ModifierKeys & Keys.Shift) == 0)
			{
				if(MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_treeListResults_DragDrop_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					e.Effect = DragDropEffects.None;
					return;
				}
			}

			// The data are cloned, so the connectors inserted below never share objects with the
			// drag source.
			NWN2ConversationConnectorCollection cOriginalCollection = CommonUtils.SerializationClone(e.Data.GetData(NWN2ConversationConnectorCollection.ClipboardFormat.Name)) as NWN2ConversationConnectorCollection;
			// cTestLine is the drop target's connector, null for the root row; cTargetLine is that
			// target's parent connector, null when the target sits at the top level.
			NWN2ConversationConnector cTestLine = cNode.Tag as NWN2ConversationConnector;
			NWN2ConversationConnector cTargetLine = null;
			if(cTestLine != null)
			{
				cTargetLine = cTestLine.TreeNode.Parent.Tag as NWN2ConversationConnector;
			}

			try
			{
				treeListResults.BeginUpdate();

				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

					// moving within the same conversation?
					if(cOriginalCollection.Count > 0 && e.Effect == DragDropEffects.Move && cOriginalCollection[0].ConnectorID.ConversationHash == Conversation.GetDataHashCode())
					{
						// A move is taken as coming from this conversation when the first
						// connector's ConversationHash equals this conversation's data hash code;
						// DragDrop's Effect still holds the last value that DragOver set.
						m_bDragDropWasIntoSameConversation = true;
						foreach(NWN2ConversationConnector cOriginalConnector in m_cDragDropOriginalConnectorCollection)
						{
							if(cOriginalConnector.TreeNode != null)
							{
								try
								{
									if(cOriginalConnector.TreeNode != null && cOriginalConnector.TreeNode.GlacialTreeList != null)
									{
										cOriginalConnector.TreeNode.Selected = false;
										cOriginalConnector.TreeNode.Remove();
									}
								}
								catch(Exception e2)
								{
									MessageBox.Show(e2.ToString());
								}
								cOriginalConnector.TreeNode = null;
							}

							// Each original gets a new row subtree under the target, or under the
							// root row for a top-level drop; its old row was detached above.
							Conversation.ReparentNode(cOriginalConnector, cTestLine?.Line);
							CreateTreeNodeForConnector(cOriginalConnector, (cTestLine != null) ? (cTestLine.TreeNode) : (m_cRootNode), true);
							this.RefreshTreeItemsRecursive(cOriginalConnector.TreeNode);
						}
						ArrayList aoMovedConnectors = new ArrayList();
						// New GUIDs are generated only for the subtree of the drop target's parent
						// line, when there is one.
						if(cTargetLine != null)
						{
							cTargetLine.Line.GenerateNewGUIDsRecursive(aoMovedConnectors);
						}
						Conversation.UpdateMainQuestionNodeDependents();
						cAction.RecordModifiedState();
						cAction.OnRedo += HandleActionRedo;
						cAction.OnUndo += HandleActionUndo;
						ActionManager.Manager.AddAction(cAction);
						return;
					}

					// Copy path: the cloned subtrees get new GUIDs first, then links are fixed
					// against the cloned set, then they are inserted and their main question nodes
					// set up, in the same order as PasteConversation.
					ArrayList aoNewConnectors = new ArrayList();
					foreach(NWN2ConversationConnector cOriginalConnector in cOriginalCollection)
					{
						if(!cOriginalConnector.Link)
						{
							cOriginalConnector.Line.GenerateNewGUIDsRecursive(aoNewConnectors);
						}
						cOriginalConnector.FixupLinkRecursive(Conversation, NWN2ConversationConnectorCollection.FromSubtrees(cOriginalCollection));
					}

					foreach(NWN2ConversationConnector cOriginalConnector in cOriginalCollection)
					{
						if(!cOriginalConnector.Link)
						{
							cOriginalConnector.Line.FixupGUIDsAndMQNRecursive(aoNewConnectors);
						}
						Conversation.InsertChild(cTestLine, cOriginalConnector);
					}

					foreach(NWN2ConversationConnector cOriginalConnector in cOriginalCollection)
					{
						if(!cOriginalConnector.Link)
						{
							Conversation.SetupMainQuestionNodeRecursive(cOriginalConnector.Line);
						}
					}

					Conversation.UpdateMainQuestionNodeDependents();
					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		private void treeListResults_DragEnter(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// Decides the effect shown while dragging over a row. Link rows and data in another format
		/// refuse the drop. For a drag that started in this viewer, a row that is dragged or lies
		/// under a dragged row refuses it, a connector row needs IsCompatibleChild for every
		/// dragged connector, and the root row refuses any Reply.
		/// </summary>
		private void treeListResults_DragOver(object sender, DragEventArgs e)
		{
			//Set drag and drop effects for the node under the mouse
			e.Effect = DragDropEffects.None;

			//Get the node at the current mouse position 
			Point cPoint = new Point(e.X, e.Y);
			cPoint = treeListResults.PointToClient(cPoint);

			GTLCoords cNodeCoords = treeListResults.InterpretCoords(cPoint.X, cPoint.Y);
			if(cNodeCoords.Node == null)
			{
				return;
			}

			NWN2ConversationConnector cLine = cNodeCoords.Node.Tag as NWN2ConversationConnector;
			if((cLine != null && cLine.Link) || !e.Data.GetDataPresent(NWN2ConversationConnectorCollection.ClipboardFormat.Name))
			{
				return;
			}

			// bDoesntMakeSense stays true when the drop is allowed and is set false to refuse it;
			// a drag from elsewhere is never checked here.
			bool bDoesntMakeSense = true;
			if(m_cDragDropOriginalNodes != null)
			{
				foreach(GTLTreeNode cSelectedNode in m_cDragDropOriginalNodes)
				{
					if((cNodeCoords.Node == cSelectedNode) ||							// cant drop item into itself
						CommonUtils.IsTreeNodeUnderneath(cNodeCoords.Node, cSelectedNode))	// cant drop item into its own children
					{
						bDoesntMakeSense = false;
						break;
					}
					else
					{
						NWN2ConversationConnector cOriginalLine = cSelectedNode.Tag as NWN2ConversationConnector;
						if(cLine != null)
						{
							if(cLine.IsCompatibleChild(cOriginalLine))
							{
								continue;
							}
							bDoesntMakeSense = false;
							break;
						}
						else
						{
							// The root row has no connector; a Reply cannot go to the top level,
							// which matches PasteConversation.
							if(cOriginalLine.Type == NWN2ConversationConnectorType.Reply)
							{
								bDoesntMakeSense = false;
								break;
							}
						}
					}
				}
			}

			// KeyState bit 8 is the Ctrl key: with Ctrl held the drop copies if copying is
			// allowed, and otherwise it moves.
			if(((e.KeyState & 8) != 0) && ((e.AllowedEffect & DragDropEffects.Copy) != 0) && bDoesntMakeSense)
			{
				e.Effect = DragDropEffects.Copy;
			}
			else if(((e.AllowedEffect & DragDropEffects.Move) != 0) && bDoesntMakeSense)
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		private void treeListResults_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
		}

		private void treeListResults_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			//  Used for drag and drop cancel...
			if(e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				return;
			}

			// Fire drop when the user releases left mouse button
			if((e.KeyState & 1) == 0)
			{
				e.Action = DragAction.Drop;
				return;
			}

			e.Action = DragAction.Continue;
		}

		/// <summary>
		/// Adds a row for each new connector at the same position it has among its siblings in the
		/// model, then redraws the parent subtree, whose leaf marker may change. A top-level
		/// connector redraws only its own row.
		/// </summary>
		private void HandleConnectorAddedToConversation(NWN2GameConversation cConv, NWN2ConversationConnectorEventArgs eArgs)
		{
			foreach(NWN2ConversationConnector cConnector in eArgs.Connectors)
			{
				int iIndex;
				if(cConnector.Parent == null)
				{
					iIndex = cConv.StartingList.IndexOf(cConnector);
				}
				else
				{
					iIndex = cConnector.Parent.Line.Children.IndexOf(cConnector);
				}

				CreateTreeNodeForConnector(cConnector, (cConnector.Parent != null) ? (cConnector.Parent.TreeNode) : (m_cRootNode), false, iIndex);
				// The new row is created without children, so only the connector itself is placed
				// here.
				RefreshTreeItemsRecursive((cConnector.Parent != null) ? (cConnector.Parent.TreeNode) : (cConnector.TreeNode));
			}
		}

		/// <summary>
		/// Detaches the rows of removed connectors, deselecting each first, then reloads the side
		/// panes, redraws every row and restarts the word count. Errors are shown rather than
		/// thrown.
		/// </summary>
		private void HandleConnectorRemovedFromConversation(NWN2GameConversation cConv, NWN2ConversationConnectorEventArgs eArgs)
		{
			try
			{
				treeListResults.BeginUpdate();
				ArrayList aoNodesToDelete = new ArrayList();

				foreach(NWN2ConversationConnector cConnector in eArgs.Connectors)
				{
					aoNodesToDelete.Add(cConnector.TreeNode);
				}

				foreach(NWN2ConversationConnector cConnector in eArgs.Connectors)
				{
					if(aoNodesToDelete.Contains(cConnector.TreeNode))
					{
						try
						{
							// A row already detached, for example as part of a removed parent's
							// subtree, is not removed again.
							if(cConnector.TreeNode != null && cConnector.TreeNode.GlacialTreeList != null)
							{
								cConnector.TreeNode.Selected = false;
								cConnector.TreeNode.Remove();
							}
						}
						catch(Exception e2)
						{
							MessageBox.Show(e2.ToString());
						}
					}
				}

				// The removed rows were selected, so the side panes are reloaded from what
				// remains.
				UpdateSelection();
				RefreshTreeItemsRecursive(m_cRootNode);
				RestartWordCount();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
			finally
			{
				treeListResults.EndUpdate();
				treeListResults.Invalidate();
			}
		}

		/// <summary>
		/// Sets the link destination as the main question node of each selected non-link connector,
		/// under one undo action. A Reply destination is applied only to Reply rows; any other
		/// destination is applied to every row.
		/// </summary>
		private void buttonInsertLinkToMQN_Activate(object sender, EventArgs e)
		{
			if(m_cLinkDestination == null)
			{
				return;
			}

			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
					if(cConnector != null)
					{
						if(!cConnector.Link)
						{
							// For example, with a Reply destination an Entry row is skipped and a
							// Reply row is changed.
							if(!(m_cLinkDestination.OwningConnector.Type == NWN2ConversationConnectorType.Reply && cConnector.Type != NWN2ConversationConnectorType.Reply))
							{
								Conversation.SetMainQuestionNodeForLine(cConnector.Line, m_cLinkDestination);
								RefreshTreeItemForConnector(cConnector);
							}
						}
					}
				}

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		/// <summary>
		/// Clears the main question node of each selected non-link connector and redraws the row
		/// with its descendants.
		/// </summary>
		private void buttonClearLinkToMQN_Activate(object sender, EventArgs e)
		{
			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				foreach(GTLTreeNode cNode in treeListResults.SelectedNodes)
				{
					NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
					if(cConnector != null)
					{
						if(!cConnector.Link)
						{
							Conversation.SetMainQuestionNodeForLine(cConnector.Line, null);
							RefreshTreeItemsRecursive(cConnector.TreeNode);
						}
					}
				}

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		private void HandleInsertLinkToMQN(Object sender, EventArgs e)
		{
			buttonInsertLinkToMQN_Activate(sender, e);
		}

		private void HandleClearLinkToMQN(Object sender, EventArgs e)
		{
			buttonClearLinkToMQN_Activate(sender, e);
		}

		/// <summary>
		/// Undo and redo both rebuild the whole tree from the restored conversation rather than
		/// patching rows.
		/// </summary>
		private void HandleActionUndo(Object sender, EventArgs e)
		{
			RefreshResults();
		}

		private void HandleActionRedo(Object sender, EventArgs e)
		{
			RefreshResults();
		}

		/// <summary>
		/// Adds a creature tag to both the list and the conversation under an undo action; an empty
		/// tag is ignored and a duplicate is refused with a message.
		/// </summary>
		private void bAddAnimTag_Click(object sender, EventArgs e)
		{
			if(this.Conversation == null)
			{
				return;
			}

			string sCreatureTag = textBoxCreatureTag.Text;
			if(sCreatureTag == String.Empty)
			{
				return;
			}

			// The check uses the list items' Name keys, so typing <OWNER> or <PLAYER> also counts
			// as a duplicate.
			if(listViewAnimTags.Items.ContainsKey(sCreatureTag))
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_bAddAnimTag_Click_MessageBox"));
				return;
			}

			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				ListViewItem cNewItem = new ListViewItem(sCreatureTag);
				cNewItem.Name = sCreatureTag;
				cNewItem.Tag = sCreatureTag;
				listViewAnimTags.Items.Add(cNewItem);
				this.Conversation.AddAnimTag(sCreatureTag);
				textBoxCreatureTag.Text = String.Empty;

				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		/// <summary>
		/// Removes the selected creature tags after confirmation. The owner and player entries are
		/// deselected first and can never be removed. A tag with animation data on any line asks
		/// once more, and a No keeps that tag.
		/// </summary>
		private void bRemoveAnimTag_Click(object sender, EventArgs e)
		{
			if(this.Conversation == null)
			{
				return;
			}

			if(listViewAnimTags.SelectedItems.Count == 0)
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_bRemoveAnimTag_Click_MessageBox"));
				return;
			}

			// If only the owner and player entries were selected, nothing is left to remove and
			// the handler returns.
			foreach(ListViewItem cItem in listViewAnimTags.SelectedItems)
			{
				if(cItem.Name == "<OWNER>" || cItem.Name == "<PLAYER>")
				{
					cItem.Selected = false;
				}
			}
			if(listViewAnimTags.SelectedItems.Count == 0)
			{
				return;
			}

			string sConfirm = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage");
			for(int i = 0;i < listViewAnimTags.SelectedItems.Count;i++)
			{
				string sTag = listViewAnimTags.SelectedItems[i].Name;
				sConfirm += sTag;
				sConfirm += "\n";
			}
			DialogResult cResult = MessageBox.Show(sConfirm, "", MessageBoxButtons.YesNo);
			if(cResult != DialogResult.Yes)
			{
				return;
			}

			lock(m_oWordCountMonitor)
			{
				NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);
				// Each pass either removes the first selected item or deselects it, so the loop
				// always ends.
				while(listViewAnimTags.SelectedItems.Count > 0)
				{
					ListViewItem cItem = listViewAnimTags.SelectedItems[0];
					bool bPromptShown = false;
					bool bExit = false;
					// bPromptShown carries over from Entries to Replies, so each tag asks at most
					// once.
					foreach(NWN2ConversationLine line in Conversation.Entries)
					{
						if(line.HasAnimDataForTag(cItem.Name))
						{
							if(bPromptShown == false)
							{
								sConfirm = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage2");
								sConfirm += cItem.Name;
								sConfirm += RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_bRemoveAnimTag_Click_String");
								cResult = MessageBox.Show(sConfirm, RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo);
								if(cResult != DialogResult.Yes)
								{
									bExit = true;
									break;
								}
								bPromptShown = true;
							}
							line.ClearAnimData(cItem.Name);
						}
					}

					if(!bExit)
					{
						foreach(NWN2ConversationLine line in Conversation.Replies)
						{
							if(line.HasAnimDataForTag(cItem.Name))
							{
								if(bPromptShown == false)
								{
									sConfirm = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage3");
									cResult = MessageBox.Show(sConfirm, RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo);
									if(cResult != DialogResult.Yes)
									{
										bExit = true;
										break;
									}
									bPromptShown = true;
								}
								line.ClearAnimData(cItem.Name);
							}
						}
					}

					if(!bExit)
					{
						this.Conversation.RemoveAnimTag(cItem.Name);
						this.listViewAnimTags.Items.Remove(cItem);
					}
					else
					{
						cItem.Selected = false;
					}
				}
				cAction.RecordModifiedState();
				cAction.OnRedo += HandleActionRedo;
				cAction.OnUndo += HandleActionUndo;
				ActionManager.Manager.AddAction(cAction);
			}
		}

		/// <summary>
		/// Fills the tag list with the conversation's tags and then the owner and player entries.
		/// With a line given, a tag that has animation data on that line shows a trailing " *".
		/// Item Name is the key stored with the data and Tag is the plain display text.
		/// </summary>
		private void PopulateAnimTagList(NWN2ConversationLine cLine)
		{
			String sTag1 = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_PopulateAnimTagList_sOwner");
			String sTag2 = RMManager.GetString(GetType(), "ES_NWN2ConversationViewer_PopulateAnimTagList_sPlayer");

			bIgnoreAnimSelections = true;
			listViewAnimTags.Items.Clear();
			bIgnoreAnimSelections = false;
			ListViewItem cNewItem;

			// A null line lists the names with no marks, which is how Load fills the list before
			// any row is selected.
			if(cLine == null)
			{
				for(int i = 0;i < Conversation.AnimTagList.Count;i++)
				{
					cNewItem = new ListViewItem(Conversation.AnimTagList[i]);
					cNewItem.Name = Conversation.AnimTagList[i];
					cNewItem.Tag = Conversation.AnimTagList[i];
					listViewAnimTags.Items.Add(cNewItem);
				}

				cNewItem = new ListViewItem(sTag1);
				cNewItem.Name = "<OWNER>";
				cNewItem.Tag = sTag1;
				listViewAnimTags.Items.Add(cNewItem);

				cNewItem = new ListViewItem(sTag2);
				cNewItem.Name = "<PLAYER>";
				cNewItem.Tag = sTag2;
				listViewAnimTags.Items.Add(cNewItem);
				return;
			}

			for(int i = 0;i < Conversation.AnimTagList.Count;i++)
			{
				if(cLine.HasAnimDataForTag(Conversation.AnimTagList[i]))
				{
					// The " *" suffix is display only; Name keeps the bare tag.
					cNewItem = new ListViewItem(Conversation.AnimTagList[i] + " *");
					cNewItem.Name = Conversation.AnimTagList[i];
					cNewItem.Tag = Conversation.AnimTagList[i];
					listViewAnimTags.Items.Add(cNewItem);
				}
				else
				{
					cNewItem = new ListViewItem(Conversation.AnimTagList[i]);
					cNewItem.Name = Conversation.AnimTagList[i];
					cNewItem.Tag = Conversation.AnimTagList[i];
					listViewAnimTags.Items.Add(cNewItem);
				}
			}

			if(cLine.HasAnimDataForTag("<OWNER>"))
			{
				cNewItem = new ListViewItem(sTag1 + " *");
			}
			else
			{
				cNewItem = new ListViewItem(sTag1);
			}
			cNewItem.Name = "<OWNER>";
			cNewItem.Tag = sTag1;
			listViewAnimTags.Items.Add(cNewItem);

			if(cLine.HasAnimDataForTag("<PLAYER>"))
			{
				cNewItem = new ListViewItem(sTag2 + " *");
			}
			else
			{
				cNewItem = new ListViewItem(sTag2);
			}

			cNewItem.Name = "<PLAYER>";
			cNewItem.Tag = sTag2;
			listViewAnimTags.Items.Add(cNewItem);

		}

		/// <summary>
		/// Fills the body and facial lists from every value of the animation enum, storing the
		/// integer value in each item's Tag.
		/// </summary>
		private void PopulateAnimEnumLists()
		{
			var bodyAnims = Enum.GetValues(typeof(NWN2_ConversationAnimType));

			foreach(int item in bodyAnims)
			{
				ListViewItem cNewItem = new ListViewItem(LocalizedEnumTypeConverter.GetLocalizedEnumString((NWN2_ConversationAnimType)item).Trim());
				cNewItem.Tag = item;
				// Values from 237 up to 280 go to the facial list; every other value goes to the
				// body list.
				if(item >= 237 && item < 281)
				{
					this.listViewFacialAnims.Items.Add(cNewItem);
				}
				else
				{
					this.listViewBodyAnims.Items.Add(cNewItem);
				}
			}
		}

		/// <summary>
		/// Writes the current body and facial choice into every selected non-link line, for every
		/// selected tag. An unselected list contributes -1, so a body value of 5 with no facial
		/// choice stores (tag, 5, -1). With both unselected, the tag's data is cleared and the " *"
		/// mark removed.
		/// </summary>
		private void ProcessAnimChange()
		{
			int BodyIndex = -1;
			int FacialIndex = -1;

			if(listViewBodyAnims.SelectedItems.Count > 0)
			{
				BodyIndex = (int)listViewBodyAnims.SelectedItems[0].Tag;
			}

			if(listViewFacialAnims.SelectedItems.Count > 0)
			{
				FacialIndex = (int)listViewFacialAnims.SelectedItems[0].Tag;
			}

			foreach(GTLTreeNode cSelectedNode in treeListResults.SelectedNodes)
			{
				NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					if(cConnector.Link == false)
					{
						NWN2ConversationLine cLine = cConnector.Line;
						if(cLine != null)
						{
							foreach(ListViewItem cItem in listViewAnimTags.SelectedItems)
							{
								// Display text is rebuilt from the item's Tag, which keeps the
								// localised owner and player text.
								if(BodyIndex == -1 && FacialIndex == -1)
								{
									cLine.ClearAnimData(cItem.Name);
									cItem.Text = (string)cItem.Tag;
								}
								else
								{
									cLine.SetAnimData(cItem.Name, BodyIndex, FacialIndex);
									cItem.Text = (string)cItem.Tag + " *";
								}
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// A user change is applied under the lock as an undo action; the Clear button is enabled
		/// whenever this list has a selection.
		/// </summary>
		private void listViewBodyAnims_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!bIgnoreAnimSelections)
			{
				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

					ProcessAnimChange();

					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
			}
			// Runs even when the change came from code, so the button always matches the
			// selection.
			if(listViewBodyAnims.SelectedItems != null && listViewBodyAnims.SelectedItems.Count > 0)
			{
				buttonClearBodyAnim.Enabled = true;
			}
			else
			{
				buttonClearBodyAnim.Enabled = false;
			}
		}

		private void listViewFacialAnims_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!bIgnoreAnimSelections)
			{
				lock(m_oWordCountMonitor)
				{
					NWN2ConversationRecordStateAction cAction = new NWN2ConversationRecordStateAction(Conversation);

					ProcessAnimChange();

					cAction.RecordModifiedState();
					cAction.OnRedo += HandleActionRedo;
					cAction.OnUndo += HandleActionUndo;
					ActionManager.Manager.AddAction(cAction);
				}
			}
			if(listViewFacialAnims.SelectedItems != null && listViewFacialAnims.SelectedItems.Count > 0)
			{
				buttonClearFacialAnim.Enabled = true;
			}
			else
			{
				buttonClearFacialAnim.Enabled = false;
			}
		}

		/// <summary>
		/// Deselecting fires the list's SelectedIndexChanged, which stores -1 for the body part
		/// while keeping any facial choice; the facial button works the same way.
		/// </summary>
		private void buttonClearBodyAnim_Click(object sender, EventArgs e)
		{
			foreach(ListViewItem item in listViewBodyAnims.Items)
			{
				if(item.Selected == true)
					item.Selected = false;
			}
		}

		private void buttonClearFacialAnim_Click(object sender, EventArgs e)
		{
			foreach(ListViewItem item in listViewFacialAnims.Items)
			{
				if(item.Selected == true)
					item.Selected = false;
			}
		}

		/// <summary>
		/// Shows in the body and facial lists the animation shared by every selected tag on every
		/// selected line. If any combination differs, both lists are cleared instead. The list
		/// changes are made with the flag raised, so nothing is written back.
		/// </summary>
		private void listViewAnimTags_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isValid = true;
			// -2 means no value seen yet and -1 means no animation data. For example, a tag with
			// body 5 on one line and no data on another gives 5, then -1, so the selection is
			// invalid.
			int oldBodyIndex = -2;
			int oldFacialIndex = -2;

			foreach(GTLTreeNode cSelectedNode in treeListResults.SelectedNodes)
			{
				NWN2ConversationConnector cConnector = cSelectedNode.Tag as NWN2ConversationConnector;
				if(cConnector != null)
				{
					if(cConnector.Link == false)
					{
						NWN2ConversationLine cLine = cConnector.Line;
						if(cLine != null)
						{
							foreach(ListViewItem cItem in listViewAnimTags.SelectedItems)
							{
								if(cLine.HasAnimDataForTag(cItem.Name))
								{
									NWN2ConversationLine.AnimData cData = cLine.GetAnimDataCopy(cItem.Name);
									if(oldBodyIndex == -2)
									{
										oldBodyIndex = cData.nBodyAnim;
									}
									else
									{
										if(oldBodyIndex != cData.nBodyAnim)
										{
											isValid = false;
											break;
										}
									}

									if(oldFacialIndex == -2)
									{
										oldFacialIndex = cData.nFacialAnim;
									}
									else
									{
										if(oldFacialIndex != cData.nFacialAnim)
										{
											isValid = false;
											break;
										}
									}
								}
								else
								{
									if(oldBodyIndex != -2)
									{
										if(oldBodyIndex != -1)
										{
											isValid = false;
											break;
										}
									}
									else
									{
										oldBodyIndex = -1;
									}


									if(oldFacialIndex != -2)
									{
										if(oldFacialIndex != -1)
										{
											isValid = false;
											break;
										}
									}
									else
									{
										oldFacialIndex = -1;
									}
								}
							}
							if(!isValid)
							{
								break;
							}
						}
					}
				}
			}

			// Disagreement leaves nothing selected, so no single animation is suggested for the
			// mixed selection.
			if(!isValid)
			{
				bIgnoreAnimSelections = true;
				listViewBodyAnims.SelectedItems.Clear();
				listViewFacialAnims.SelectedItems.Clear();
				bIgnoreAnimSelections = false;
			}
			else
			{
				bIgnoreAnimSelections = true;

				// -1 clears the list; otherwise the matching item is selected and scrolled to the
				// top.
				if(oldBodyIndex == -1)
				{
					listViewBodyAnims.SelectedItems.Clear();
				}
				else
				{
					foreach(ListViewItem item in listViewBodyAnims.Items)
					{
						if((int)item.Tag == oldBodyIndex)
						{
							item.Selected = true;
							listViewBodyAnims.TopItem = item;
						}
					}
				}

				if(oldFacialIndex == -1)
				{
					listViewFacialAnims.SelectedItems.Clear();
				}
				else
				{
					foreach(ListViewItem item in listViewFacialAnims.Items)
					{
						if((int)item.Tag == oldFacialIndex)
						{
							item.Selected = true;
							listViewFacialAnims.TopItem = item;
						}
					}
				}

				bIgnoreAnimSelections = false;
			}

		}

		private void NWN2ConversationViewer_Focus(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Copies the first selected connector's sound into a new temporary file, the same copy
		/// step the play button uses.
		/// </summary>
		private void GetTemptSoundFileFromResource()
		{
			if(SelectedTreeNodes.Count == 0)
			{
				return;
			}
			GTLTreeNode cNode = SelectedTreeNodes[0] as GTLTreeNode;

			if(cNode.Tag != null)
			{
				NWN2ConversationConnector cConnector = cNode.Tag as NWN2ConversationConnector;
				if(cConnector != null && cConnector.Sound != null)
				{
					CopyResourceToTempFile(cConnector.Sound);
				}
			}
		}

		/// <summary>
		/// Copies the resource into a fresh file from Path.GetTempFileName and keeps its path in
		/// m_sTempFilename, replacing any previous path, so callers delete an older file first. The
		/// input stream is closed and the entry released once copying ends.
		/// </summary>
		private void CopyResourceToTempFile(IResourceEntry cEntry)
		{
			m_sTempFilename = Path.GetTempFileName();

			Stream cInFile = cEntry.GetStream(false);
			using(FileStream cOutFile = CommonUtils.CreateWriteStreamOverwriteReadOnly(m_sTempFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				byte[] abyBuff = new byte[16 * 1024];
				bool bDone = false;
				while(!bDone)
				{
					// Copies in 16 KB blocks until Read returns 0; that last pass writes zero
					// bytes.
					int iRead = cInFile.Read(abyBuff, 0, abyBuff.Length);
					if(iRead == 0)
					{
						bDone = true;
					}

					cOutFile.Write(abyBuff, 0, iRead);
				}

				// Release is called on the resource entry once its stream is closed.
				cInFile.Close();
				cEntry.Release();

				cOutFile.Close();
			}
		}

		/// <summary>
		/// Stops playback and deletes the temporary file, then forgets its name; a failed delete,
		/// such as the file still being in use, is ignored.
		/// </summary>
		private void StopAndCleanupSound()
		{
			if(m_cAudioPlayer != null)
			{
				if(m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
				{
					m_cAudioPlayer.controls.stop();
				}
			}

			if(m_sTempFilename != String.Empty)
			{
				try
				{
					// The name is cleared even if the delete fails, so the file is not tried
					// again.
					File.Delete(m_sTempFilename);
				}
				catch(Exception)
				{
				}
				m_sTempFilename = String.Empty;
			}
		}

		/// <summary>
		/// Maps mp3.ModeIndex to a resource string: 1 gives the joint key, 2 the dual key, 3 the
		/// mono key, and any other value, 0 included, the stereo key.
		/// </summary>
		private string GetMP3Mode()
		{
			string sMode = "";
			switch(mp3.ModeIndex)
			{
				default:
					sMode = RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Stereo");
					break;
				case 1:
					sMode = RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Joint");
					break;
				case 2:
					sMode = RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Dual");
					break;
				case 3:
					sMode = RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Mono");
					break;
			}
			return sMode;
		}
	}
}
