/*
 * Edits one NWScript source in a syntax editor, saves it, compiles it, and lists the compiler
 * output so that a result line can jump to its source line. Beside the editor sits a script-assist
 * panel with function, constant and template lists. The functions and constants come from the
 * nwscript resource, which is parsed once into static lists shared by every viewer, and from the
 * editor's parse tree. A background thread blocks on a manual-reset wait handle until a UI event
 * sets SAState to PARSE or PARSEALL and signals it. The thread then rebuilds the user items and
 * hands list-box updates back to the UI thread through Invoke. Master lists hold every known item,
 * while the current lists hold only the filtered subset that is displayed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Text;

using System.Text.RegularExpressions;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using DaltaVex.CodeEditor;
using OEILocalization;
using QWhale.Syntax;
using System.Collections;
using System.Collections.Generic;
using TD.SandBar;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Dialogs;

using IxvaBex.NWN2.IO;
using IxvaBex.Data;
using System.Windows.Forms;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// The class serves as its editor's include provider through IIncludeSource, because the Load
	/// handler assigns it to the parser's IncludeSource.
	/// </summary>
	public class NWN2ScriptViewer : UserControl, INWN2Viewer, IClipboardSupport, IIncludeSource
	{
		private System.ComponentModel.IContainer components;
		private TabPage tabPageTemplates;
		private ListBox listBoxTemplates;
		private Control focusControl;
		private ToolStripMenuItem cutToolStripMenuItem;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem pasteToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem selectAllToolStripMenuItem;
		private ListBox listBoxGlobals;
		private ListBox listBoxFunctions;
		/// <summary>
		/// The script being edited, which may be null. It is Demanded in the constructor and
		/// Released in Dispose. SaveAndCompile can swap it for a copy stored in the module
		/// directory.
		/// </summary>
		private NWN2GameScript m_cScript;

		public NWN2GameScript Script
		{
			get
			{
				return m_cScript;
			}
		}

		/// <summary>
		/// These three properties are hidden from the designer's property grid and simply mirror
		/// the editor selection's clipboard state. The context menu uses them to enable Cut, Copy
		/// and Paste.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public bool CanCut
		{
			get { return this.Editor.Selection.CanCut(); }
		}
		[System.ComponentModel.Browsable( false )]
		public bool CanCopy
		{
			get { return this.Editor.Selection.CanCopy(); }
		}
		[System.ComponentModel.Browsable( false )]
		public bool CanPaste
		{
			get { return this.Editor.Selection.CanPaste(); }
		}

		/// <summary>
		/// Both this property and ViewedResource return the script itself. Several methods cast
		/// ViewedResource back to NWN2GameScript to read its name.
		/// </summary>
		public object UndoAssociatedObject
		{
			get { return this.Script; }
		}

		public object ViewedResource
		{
			get { return this.Script; }
		}

		public QWhale.Editor.SyntaxEdit Editor
		{
			get { return syntaxEdit1; }
		}

		// ===================================================================
		// Added for ScriptAssit
		public Crownwood.DotNetMagic.Controls.TabPage TabPage;
		private Splitter splitter1;
		private ButtonItem buttonCompile;
		private TD.SandBar.ToolBar toolBar1;
		private ImageList imageList1;
		private ButtonItem buttonFind;
		private ButtonItem buttonReplace;
		private Panel panelEditor;
		private QWhale.Editor.SyntaxEdit syntaxEdit1;
		private Panel panelScriptAssist;
		private Splitter splitter2;
		private TextBox textBoxFilter;
		private Label label1;
		private ButtonItem buttonItemToggleScriptAssist;
		/// <summary>
		/// Holds the most recently opened find or replace dialog. F3 calls FindNext on it, and F3
		/// does nothing while it is still null.
		/// </summary>
		private NWN2EditorSearchDialog searchBox = null;

		/// <summary>
		/// GhettoParse treats any line containing "(" as a function prototype and any other line
		/// containing "=" as a constant. The function test runs first, so a line containing both
		/// characters counts as a function.
		/// </summary>
		private Regex funcRegex = new Regex( ".*\\(.*" );
		private Regex constRegex = new Regex( ".*=.*" );
		private SplitContainer splitContainer1;

		/// <summary>
		/// Master lists hold every item known to this viewer, whether from nwscript or from the
		/// user. RefreshList filters them into the current lists that are actually displayed.
		/// </summary>
		private List<SCRIPTASSISTITEM> pFunctionMasterList = new List<SCRIPTASSISTITEM>();
		private List<SCRIPTASSISTITEM> pGlobalMasterList = new List<SCRIPTASSISTITEM>();

		/// <summary>
		/// The current lists are typed as object so that ToArray can go straight into
		/// ListBox.Items.AddRange.
		/// </summary>
		private List<object> pFunctionCurrentList = new List<object>();
		private List<object> pGlobalCurrentList = new List<object>();

		private List<SCRIPTASSISTITEM> pTemplateMasterList = new List<SCRIPTASSISTITEM>();

		private TabControl tabControlScript;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private ListBox listBoxResults;
		private RichTextBox TextBoxScriptAssistNotes;
		private TabControl tabControlScriptAssist;
		private TabPage tabPageFunctions;
		private TabPage tabPageConstants;
		private System.Windows.Forms.Timer TimerFilter;

		/// <summary>
		/// Decides which list (functions or globals) parsing, filtering and list-box updates work
		/// on whenever a full refresh is not requested.
		/// </summary>
		private bool bLookingAtFunctions = true;

		/// <summary>
		/// Maps a script name to its text split on '\r'. LoadInCache fills it once per name and
		/// skips names it has already seen.
		/// </summary>
		private Hashtable pCachedScripts = new Hashtable();
		private System.Windows.Forms.ContextMenuStrip contextMenuStripGotoDef;
		private System.Windows.Forms.ToolStripMenuItem goToDefinitionToolStripMenuItem;
		private CheckBox checkBoxSystemValues;
		private Label label2;
		/// <summary>
		/// The request channel between UI events and the worker thread. WAIT means idle, PARSE and
		/// PARSEALL ask for a pass, and the worker sets TERMINATED as it exits.
		/// </summary>
		private ScriptAssistState SAState;
		private Thread tScriptAssist;
		/// <summary>
		/// Group 1 captures the resource name in front of ".nss(" and group 3 captures the line
		/// digits. For "foo.nss(27): ERROR" that gives "foo" and "27".
		/// </summary>
		private static Regex ms_cErrorRegex = new Regex( "(.*)(\\.nss\\()([0-9]+)(\\)\\:.*)", RegexOptions.IgnoreCase );
		/// <summary>
		/// Static, so nwscript is parsed by the first viewer only and later viewers copy these
		/// lists in GhettoParse.
		/// </summary>
		private static List<SCRIPTASSISTITEM> pNWScriptFunctionMasterList = new List<SCRIPTASSISTITEM>();
		private static List<SCRIPTASSISTITEM> pNWScriptGlobalMasterList = new List<SCRIPTASSISTITEM>();
		/// <summary>
		/// Manual reset, so the handle stays signaled until the worker resets it after a pass. UI
		/// events and Dispose are what set it.
		/// </summary>
		private EventWaitHandle m_cScriptAssistWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
		/// <summary>
		/// The worker signals this handle once its loop has ended.
		/// </summary>
		private EventWaitHandle m_cScriptAssistTerminateHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
		/// <summary>
		/// Volatile because Dispose writes it on the UI thread while the worker thread reads it.
		/// </summary>
		private volatile bool m_bViewerGone = false;
		private ContextMenuStrip contextMenuStripViewNotes;
		private System.Windows.Forms.ToolStripMenuItem viewNotesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gotoDefinitionToolStripMenuItem1;

		// ===================================================================

		public NWN2ScriptViewer(NWN2GameScript cScript)
		{
			// The script is Demanded before any UI exists. Dispose releases it again.
			m_cScript = cScript;

			if(m_cScript != null)
			{
				m_cScript.Demand();
			}

			InitializeComponent();
			this.toolBar1.Visible = true;
			// GhettoParse reads and fills the lists through Invoke, which needs the window made.
			CreateHandle();
			GhettoParse();
		}

		/// <summary>
		/// Does nothing in design mode. It wires the script, preference and parser events, then
		/// loads the text, then starts the script-assist thread. Every failure lands in the catch
		/// block below, and in that case the thread may never start.
		/// </summary>
		private void NWN2ScriptViewer_Load( object sender, EventArgs e )
		{
			if ( DaltaVex.Utils.CommonUtils.DesignMode )
				return;

			try 
			{
				if(m_cScript != null)
				{
					m_cScript.NameChanged += HandleScriptNameChanged;
				}
				IxvaBexScriptPreferences.ScriptViewerPreferencesChanged += new EventHandler( HandlePreferencesChanged );

				// The cast below depends on the prepared editor's lexer being a CsParser. If it is
				// not, the subscription that follows throws into the catch block.
				CodeEditor.Instance.PrepareCsEditor( this.Editor );

				CsParser parser = this.Editor.Lexer as CsParser;
				// Each reparse of the editor text asks the worker for an incremental script-assist
				// pass.
				parser.TextReparsed += new EventHandler( csParser_TextReparsed );
				parser.IncludeSource = this;

				if(m_cScript != null)
				{
					// The script text is loaded only after the parser hooks are attached, so the
					// first parse already raises TextReparsed.
					Editor.Source.Text = m_cScript.Data;
				}
				else
				{
					Editor.Source.Text = string.Empty;
				}
				this.syntaxEdit1.CodeCompletionEnabled = IxvaBexPreferences.Instance.Script.EnableCodeCompletion;
				parser.Options = QWhale.Syntax.SyntaxOptions.AutoParse;

				IResourceEntry resource = ResourceManager.Instance.GetEntry(new OEIResRef("nwscript"), ObleLorTypes.GetResourceType("NSS"));
				Stream stream = resource.GetStream(false);
				StreamReader reader = new StreamReader( stream );
				stream.Close();
				resource.Release();

				// Fills both current lists from whatever GhettoParse placed in the master lists
				// during construction.
				this.RefreshList(true);
				this.SAState = ScriptAssistState.WAIT;
				// The thread is created while SAState is WAIT, so its first pass only runs once
				// some event signals it.
				this.tScriptAssist = new Thread(new ThreadStart(ScriptAssistThreadCallback));

				// A background thread does not keep the process alive after the main form closes.
				tScriptAssist.IsBackground = true;

				// The worker runs at normal priority only while the assist panel is visible. The
				// toggle button applies the same rule.
				if (IxvaBexPreferences.Instance.Script.ShowScriptAssist)
				{
					this.panelScriptAssist.Visible = true;
					this.buttonItemToggleScriptAssist.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_NWN2ScriptViewer_Load_buttonItemToggleScriptAssist_Text" );
					tScriptAssist.Priority = ThreadPriority.Normal;
				}
				else
				{
					this.panelScriptAssist.Visible = false;
					this.buttonItemToggleScriptAssist.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Text2" );
					tScriptAssist.Priority = ThreadPriority.Lowest;
				}

				tScriptAssist.Start();

				IxvaBexScriptPreferences ScriptPrefs = IxvaBexPreferences.Instance.Script;
				this.Editor.Font = ScriptPrefs.Font;
				this.listBoxResults.Font = ScriptPrefs.Font;
				this.TextBoxScriptAssistNotes.Font = ScriptPrefs.Font;

			}
			catch( System.Exception err )
			{
				System.Windows.Forms.MessageBox.Show(RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_NWN2ScriptViewer_Load_MessageBox" ) + err.ToString());
			}
		}


		/// <summary>
		/// Worker loop: wait for a signal, run the requested pass, reset the handle, and repeat
		/// until EXIT or disposal.
		/// </summary>
		private void ScriptAssistThreadCallback()
		{
			while ((this.SAState != ScriptAssistState.EXIT) && (m_bViewerGone == false))
			{
				this.m_cScriptAssistWaitHandle.WaitOne();

				try
				{
					ParseWhenAsked();
				}
				catch( System.Exception ) when ( ViewerGoing() )
				{
					break;
				}

				// Reset comes after the pass, so the next iteration blocks until a new Set.
				this.m_cScriptAssistWaitHandle.Reset();
			}
            this.SAState = ScriptAssistState.TERMINATED;
			this.m_cScriptAssistTerminateHandle.Set();

		}

		/// <summary>
		/// SAState returns to WAIT before the work starts because ParseUserItems and RefreshList
		/// quit whenever the state is not WAIT. A request that arrives mid-pass therefore stops the
		/// current pass early.
		/// </summary>
		private void ParseWhenAsked()
		{
			if (this.SAState == ScriptAssistState.PARSE)
			{
				this.SAState = ScriptAssistState.WAIT;
				this.ParseUserItems(false);
				RefreshList(false);
			}
			else if (this.SAState == ScriptAssistState.PARSEALL)
			{
				this.SAState = ScriptAssistState.WAIT;
				this.ParseUserItems(true);
				RefreshList(true);
			}
		}

		/// <summary>
		/// True once the viewer is disposed, disposing, flagged as gone, or has no window handle.
		/// Invoke cannot succeed in any of those cases.
		/// </summary>
		private bool ViewerGoing()
		{
			return (m_bViewerGone || IsDisposed || Disposing || !IsHandleCreated);
		}

		/// <summary>
		/// Can be raised by the parser on whichever thread it reparses on. It only records the
		/// request and wakes the worker.
		/// </summary>
		private void csParser_TextReparsed( object sender, System.EventArgs e )
		{
			this.SAState = ScriptAssistState.PARSE;
			this.m_cScriptAssistWaitHandle.Set();
		}

		/// <summary>
		/// Flags the viewer as gone and wakes the worker so that it sees the flag and leaves its
		/// loop. The preference event is unsubscribed even when disposing is false.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			this.m_bViewerGone = true;
			this.m_cScriptAssistWaitHandle.Set();
			IxvaBexScriptPreferences.ScriptViewerPreferencesChanged -= new EventHandler( HandlePreferencesChanged );
			
			if( disposing )
			{
				if( components != null )
					components.Dispose();

				if(m_cScript != null)
				{
					m_cScript.NameChanged -= HandleScriptNameChanged;
					// Pairs with the Demand call made in the constructor.
					m_cScript.Release();
				}
				m_cScript = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-generated layout and event wiring. TimerFilter's 400 ms interval is the
		/// debounce delay that textBoxFilter_TextChanged relies on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ScriptViewer));
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonCompile = new TD.SandBar.ButtonItem();
			this.buttonFind = new TD.SandBar.ButtonItem();
			this.buttonReplace = new TD.SandBar.ButtonItem();
			this.buttonItemToggleScriptAssist = new TD.SandBar.ButtonItem();
			this.panelEditor = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.syntaxEdit1 = new IxvaBex.NWN2.UI.ScriptEditor(this.components);
			this.contextMenuStripViewNotes = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.viewNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gotoDefinitionToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tabControlScript = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.listBoxResults = new System.Windows.Forms.ListBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.TextBoxScriptAssistNotes = new System.Windows.Forms.RichTextBox();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panelScriptAssist = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxSystemValues = new System.Windows.Forms.CheckBox();
			this.tabControlScriptAssist = new System.Windows.Forms.TabControl();
			this.tabPageFunctions = new System.Windows.Forms.TabPage();
			this.listBoxFunctions = new System.Windows.Forms.ListBox();
			this.contextMenuStripGotoDef = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.goToDefinitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabPageConstants = new System.Windows.Forms.TabPage();
			this.listBoxGlobals = new System.Windows.Forms.ListBox();
			this.tabPageTemplates = new System.Windows.Forms.TabPage();
			this.listBoxTemplates = new System.Windows.Forms.ListBox();
			this.textBoxFilter = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.TimerFilter = new System.Windows.Forms.Timer(this.components);
			this.panelEditor.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.contextMenuStripViewNotes.SuspendLayout();
			this.tabControlScript.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panelScriptAssist.SuspendLayout();
			this.tabControlScriptAssist.SuspendLayout();
			this.tabPageFunctions.SuspendLayout();
			this.contextMenuStripGotoDef.SuspendLayout();
			this.tabPageConstants.SuspendLayout();
			this.tabPageTemplates.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// toolBar1
			// 
			this.toolBar1.Guid = new System.Guid("82c973cd-f511-41bd-9239-32292e1eb038");
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonCompile,
            this.buttonFind,
            this.buttonReplace,
            this.buttonItemToggleScriptAssist});
			resources.ApplyResources(this.toolBar1, "toolBar1");
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolBar1_KeyDown);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Black;
			this.imageList1.Images.SetKeyName(0, "");
			// 
			// buttonCompile
			// 
			this.buttonCompile.ImageIndex = 0;
			resources.ApplyResources(this.buttonCompile, "buttonCompile");
			this.buttonCompile.Activate += new System.EventHandler(this.buttonCompile_Activate);
			// 
			// buttonFind
			// 
			this.buttonFind.BeginGroup = true;
			resources.ApplyResources(this.buttonFind, "buttonFind");
			this.buttonFind.Activate += new System.EventHandler(this.buttonFind_Activate);
			// 
			// buttonReplace
			// 
			resources.ApplyResources(this.buttonReplace, "buttonReplace");
			this.buttonReplace.Activate += new System.EventHandler(this.buttonReplace_Activate);
			// 
			// buttonItemToggleScriptAssist
			// 
			this.buttonItemToggleScriptAssist.BeginGroup = true;
			resources.ApplyResources(this.buttonItemToggleScriptAssist, "buttonItemToggleScriptAssist");
			this.buttonItemToggleScriptAssist.Activate += new System.EventHandler(this.buttonItemHideScriptAssist_Activate);
			// 
			// panelEditor
			// 
			this.panelEditor.Controls.Add(this.splitContainer1);
			this.panelEditor.Controls.Add(this.splitter2);
			this.panelEditor.Controls.Add(this.panelScriptAssist);
			resources.ApplyResources(this.panelEditor, "panelEditor");
			this.panelEditor.Name = "panelEditor";
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.syntaxEdit1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tabControlScript);
			// 
			// syntaxEdit1
			// 
			this.syntaxEdit1.BackColor = System.Drawing.SystemColors.Window;
			this.syntaxEdit1.Braces.BracesOptions = QWhale.Editor.BracesOptions.HighlightMatch;
			this.syntaxEdit1.ContextMenuStrip = this.contextMenuStripViewNotes;
			this.syntaxEdit1.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.syntaxEdit1, "syntaxEdit1");
			this.syntaxEdit1.Gutter.DrawLineBookmarks = true;
			this.syntaxEdit1.HyperText.UrlColor = System.Drawing.SystemColors.WindowText;
			this.syntaxEdit1.HyperText.UrlStyle = System.Drawing.FontStyle.Regular;
			this.syntaxEdit1.IndentOptions = QWhale.Editor.IndentOptions.Tab;
			this.syntaxEdit1.Name = "syntaxEdit1";
			this.syntaxEdit1.Outlining.OutlineOptions = QWhale.Editor.OutlineOptions.Disable;
			this.syntaxEdit1.Selection.InActiveBackColor = System.Drawing.SystemColors.Highlight;
			this.syntaxEdit1.Selection.InActiveForeColor = System.Drawing.SystemColors.HighlightText;
			this.syntaxEdit1.Spelling.SpellColor = System.Drawing.Color.DodgerBlue;
			this.syntaxEdit1.SyntaxErrorsHints = false;
			this.syntaxEdit1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.syntaxEdit1_MouseClick);
			this.syntaxEdit1.DoubleClick += new System.EventHandler(this.syntaxEdit1_DoubleClick);
			this.syntaxEdit1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.syntaxEdit1_KeyUp_1);
			this.syntaxEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.syntaxEdit1_KeyDown);
			this.syntaxEdit1.Click += new System.EventHandler(this.syntaxEdit1_Click);
			// 
			// contextMenuStripViewNotes
			// 
			this.contextMenuStripViewNotes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.selectAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.viewNotesToolStripMenuItem,
            this.gotoDefinitionToolStripMenuItem1});
			this.contextMenuStripViewNotes.Name = "contextMenuStripViewNotes";
			resources.ApplyResources(this.contextMenuStripViewNotes, "contextMenuStripViewNotes");
			this.contextMenuStripViewNotes.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripViewNotes_Opening);
			this.contextMenuStripViewNotes.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripViewNotes_Closing);
			// 
			// cutToolStripMenuItem
			// 
			this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
			resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
			this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// selectAllToolStripMenuItem
			// 
			this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
			resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
			this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// viewNotesToolStripMenuItem
			// 
			this.viewNotesToolStripMenuItem.Name = "viewNotesToolStripMenuItem";
			resources.ApplyResources(this.viewNotesToolStripMenuItem, "viewNotesToolStripMenuItem");
			this.viewNotesToolStripMenuItem.Click += new System.EventHandler(this.viewNotesToolStripMenuItem_Click);
			// 
			// gotoDefinitionToolStripMenuItem1
			// 
			this.gotoDefinitionToolStripMenuItem1.Name = "gotoDefinitionToolStripMenuItem1";
			resources.ApplyResources(this.gotoDefinitionToolStripMenuItem1, "gotoDefinitionToolStripMenuItem1");
			this.gotoDefinitionToolStripMenuItem1.Click += new System.EventHandler(this.gotoDefinitionToolStripMenuItem1_Click);
			// 
			// tabControlScript
			// 
			this.tabControlScript.Controls.Add(this.tabPage1);
			this.tabControlScript.Controls.Add(this.tabPage2);
			resources.ApplyResources(this.tabControlScript, "tabControlScript");
			this.tabControlScript.Multiline = true;
			this.tabControlScript.Name = "tabControlScript";
			this.tabControlScript.SelectedIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.listBoxResults);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// listBoxResults
			// 
			resources.ApplyResources(this.listBoxResults, "listBoxResults");
			this.listBoxResults.Name = "listBoxResults";
			this.listBoxResults.DoubleClick += new System.EventHandler(this.listBoxResults_DoubleClick);
			this.listBoxResults.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxResults_KeyDown);
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.Color.Gainsboro;
			this.tabPage2.Controls.Add(this.TextBoxScriptAssistNotes);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Click += new System.EventHandler(this.tabPage2_Click);
			// 
			// TextBoxScriptAssistNotes
			// 
			this.TextBoxScriptAssistNotes.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.TextBoxScriptAssistNotes.Cursor = System.Windows.Forms.Cursors.Arrow;
			resources.ApplyResources(this.TextBoxScriptAssistNotes, "TextBoxScriptAssistNotes");
			this.TextBoxScriptAssistNotes.Name = "TextBoxScriptAssistNotes";
			this.TextBoxScriptAssistNotes.ReadOnly = true;
            this.TextBoxScriptAssistNotes.Text = IxvaBexResources.Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap;
			this.TextBoxScriptAssistNotes.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.TextBoxScriptAssistNotes_LinkClicked);
			// 
			// splitter2
			// 
			resources.ApplyResources(this.splitter2, "splitter2");
			this.splitter2.Name = "splitter2";
			this.splitter2.TabStop = false;
			// 
			// panelScriptAssist
			// 
			resources.ApplyResources(this.panelScriptAssist, "panelScriptAssist");
			this.panelScriptAssist.Controls.Add(this.label2);
			this.panelScriptAssist.Controls.Add(this.checkBoxSystemValues);
			this.panelScriptAssist.Controls.Add(this.tabControlScriptAssist);
			this.panelScriptAssist.Controls.Add(this.textBoxFilter);
			this.panelScriptAssist.Controls.Add(this.label1);
			this.panelScriptAssist.Name = "panelScriptAssist";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.Gray;
			this.label2.Name = "label2";
			// 
			// checkBoxSystemValues
			// 
			this.checkBoxSystemValues.AutoEllipsis = true;
			this.checkBoxSystemValues.Checked = true;
			this.checkBoxSystemValues.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBoxSystemValues, "checkBoxSystemValues");
			this.checkBoxSystemValues.Name = "checkBoxSystemValues";
			this.checkBoxSystemValues.UseVisualStyleBackColor = true;
			this.checkBoxSystemValues.CheckedChanged += new System.EventHandler(this.checkBoxSystemValues_CheckedChanged);
			// 
			// tabControlScriptAssist
			// 
			resources.ApplyResources(this.tabControlScriptAssist, "tabControlScriptAssist");
			this.tabControlScriptAssist.Controls.Add(this.tabPageFunctions);
			this.tabControlScriptAssist.Controls.Add(this.tabPageConstants);
			this.tabControlScriptAssist.Controls.Add(this.tabPageTemplates);
			this.tabControlScriptAssist.Name = "tabControlScriptAssist";
			this.tabControlScriptAssist.SelectedIndex = 0;
			this.tabControlScriptAssist.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxGlobals_MouseDoubleClick);
			this.tabControlScriptAssist.SelectedIndexChanged += new System.EventHandler(this.tabControlScriptAssist_SelectedIndexChanged);
			// 
			// tabPageFunctions
			// 
			this.tabPageFunctions.BackColor = System.Drawing.Color.Transparent;
			this.tabPageFunctions.Controls.Add(this.listBoxFunctions);
			resources.ApplyResources(this.tabPageFunctions, "tabPageFunctions");
			this.tabPageFunctions.Name = "tabPageFunctions";
			this.tabPageFunctions.UseVisualStyleBackColor = true;
			// 
			// listBoxFunctions
			// 
			this.listBoxFunctions.ContextMenuStrip = this.contextMenuStripGotoDef;
			resources.ApplyResources(this.listBoxFunctions, "listBoxFunctions");
			this.listBoxFunctions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxFunctions.Name = "listBoxFunctions";
			this.listBoxFunctions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxFunctions_MouseDoubleClick);
			this.listBoxFunctions.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxFunctions_DrawItem);
			this.listBoxFunctions.SelectedIndexChanged += new System.EventHandler(this.listBoxFunctions_SelectedIndexChanged);
			this.listBoxFunctions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxFunctions_KeyDown);
			// 
			// contextMenuStripGotoDef
			// 
			this.contextMenuStripGotoDef.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToDefinitionToolStripMenuItem});
			this.contextMenuStripGotoDef.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStripGotoDef, "contextMenuStripGotoDef");
			// 
			// goToDefinitionToolStripMenuItem
			// 
			this.goToDefinitionToolStripMenuItem.Name = "goToDefinitionToolStripMenuItem";
			resources.ApplyResources(this.goToDefinitionToolStripMenuItem, "goToDefinitionToolStripMenuItem");
			this.goToDefinitionToolStripMenuItem.Click += new System.EventHandler(this.goToDefinitionToolStripMenuItem_Click);
			// 
			// tabPageConstants
			// 
			this.tabPageConstants.Controls.Add(this.listBoxGlobals);
			resources.ApplyResources(this.tabPageConstants, "tabPageConstants");
			this.tabPageConstants.Name = "tabPageConstants";
			this.tabPageConstants.UseVisualStyleBackColor = true;
			// 
			// listBoxGlobals
			// 
			this.listBoxGlobals.CausesValidation = false;
			this.listBoxGlobals.ContextMenuStrip = this.contextMenuStripGotoDef;
			resources.ApplyResources(this.listBoxGlobals, "listBoxGlobals");
			this.listBoxGlobals.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxGlobals.FormattingEnabled = true;
			this.listBoxGlobals.Name = "listBoxGlobals";
			this.listBoxGlobals.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxGlobals_MouseDoubleClick);
			this.listBoxGlobals.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxGlobals_DrawItem);
			this.listBoxGlobals.SelectedIndexChanged += new System.EventHandler(this.listBoxGlobals_SelectedIndexChanged);
			this.listBoxGlobals.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxGlobals_KeyDown);
			// 
			// tabPageTemplates
			// 
			this.tabPageTemplates.Controls.Add(this.listBoxTemplates);
			resources.ApplyResources(this.tabPageTemplates, "tabPageTemplates");
			this.tabPageTemplates.Name = "tabPageTemplates";
			this.tabPageTemplates.UseVisualStyleBackColor = true;
			// 
			// listBoxTemplates
			// 
			resources.ApplyResources(this.listBoxTemplates, "listBoxTemplates");
			this.listBoxTemplates.FormattingEnabled = true;
			this.listBoxTemplates.Name = "listBoxTemplates";
			this.listBoxTemplates.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxTemplate_MouseDoubleClick);
			// 
			// textBoxFilter
			// 
			resources.ApplyResources(this.textBoxFilter, "textBoxFilter");
			this.textBoxFilter.Name = "textBoxFilter";
			this.textBoxFilter.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// TimerFilter
			// 
			this.TimerFilter.Interval = 400;
			this.TimerFilter.Tick += new System.EventHandler(this.TimerFilter_Tick);
			// 
			// NWN2ScriptViewer
			// 
			this.Controls.Add(this.panelEditor);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.toolBar1);
			resources.ApplyResources(this, "$this");
			this.Name = "NWN2ScriptViewer";
			this.Load += new System.EventHandler(this.NWN2ScriptViewer_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.NWN2ScriptViewer_KeyUp);
			this.panelEditor.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.contextMenuStripViewNotes.ResumeLayout(false);
			this.tabControlScript.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panelScriptAssist.ResumeLayout(false);
			this.panelScriptAssist.PerformLayout();
			this.tabControlScriptAssist.ResumeLayout(false);
			this.tabPageFunctions.ResumeLayout(false);
			this.contextMenuStripGotoDef.ResumeLayout(false);
			this.tabPageConstants.ResumeLayout(false);
			this.tabPageTemplates.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Reapplies fonts, panel visibility, code completion and tab handling whenever the script
		/// preferences change.
		/// </summary>
		private void HandlePreferencesChanged( object oSender, EventArgs eArgs )
		{
			IxvaBexScriptPreferences ScriptPrefs = IxvaBexPreferences.Instance.Script;
			this.Editor.Font = ScriptPrefs.Font;
			this.listBoxResults.Font = ScriptPrefs.Font;
			this.TextBoxScriptAssistNotes.Font = ScriptPrefs.Font;

			if (ScriptPrefs.ShowScriptAssist == true)
			{
				this.panelScriptAssist.Visible = true;
				this.buttonItemToggleScriptAssist.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_HandlePreferencesChanged_buttonItemToggleScriptAssist_Text" );
			}
			else
			{
				this.panelScriptAssist.Visible = false;
				this.buttonItemToggleScriptAssist.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_HandlePreferencesChanged_buttonItemToggleScriptAssist_Text" );
			}

			this.Editor.CodeCompletionEnabled = ScriptPrefs.EnableCodeCompletion;
			this.Editor.Lines.UseSpaces = ScriptPrefs.TabsAsSpaces;
		}



		public void OnViewerFocused()
		{
		}

		/// <summary>
		/// A manual save can be vetoed by the version-control hook, in which case globalResult
		/// comes back unchanged. Autosaves skip both hooks. Exceptions are shown in a message box
		/// and swallowed.
		/// </summary>
		public DaltaVex.UI.OEIMessageBoxResult SaveContents( bool bAutoSave, DaltaVex.UI.OEIMessageBoxResult globalResult )
		{
			try
			{
				if(!bAutoSave)
				{
					if ( !IxvaBexMainForm.VersionControlManager.OnResourceSaving(this.ViewedResource) )
						return globalResult;
				}

				SaveAndCompile(false);

				if(!bAutoSave)
				{
					globalResult = IxvaBexMainForm.VersionControlManager.OnResourceSaved(this.ViewedResource, globalResult);
				}				
			}
			catch( System.Exception errr )
			{
				System.Windows.Forms.MessageBox.Show( errr.ToString() );
			}

			return globalResult;
		}

		/// <summary>
		/// Returns true when closing may go ahead: immediately if no save is wanted, otherwise only
		/// after version control allows the save and SaveAndCompile succeeds. On success the worker
		/// thread is aborted.
		/// </summary>
		public bool Close( bool bAttemptToSave )
		{
			bool bReturnValue = false;

			try
			{
				if(!bAttemptToSave)
				{
					bReturnValue = true;
					return bReturnValue;
				}

				if ( !IxvaBexMainForm.VersionControlManager.OnResourceSaving(this.ViewedResource) )
				{
					bReturnValue = false;
					return bReturnValue;
				}

				if(!SaveAndCompile(true))
				{
					bReturnValue = false;
					return bReturnValue;
				}

				IxvaBexMainForm.VersionControlManager.OnResourceSaved(this.ViewedResource, default(OEIMessageBoxResult));
				bReturnValue = true;
			}
			catch( System.Exception errr )
			{
				System.Windows.Forms.MessageBox.Show( errr.ToString() );
			}
			finally
			{
				if ( bReturnValue == true )
				{
					try
					{
						this.tScriptAssist.Abort();
						this.tScriptAssist = null;
					}
					catch (System.Threading.ThreadStateException)
					{
					}
				}
			}

			return bReturnValue;
		}
		
		public void Cut()
		{
			this.Editor.Selection.Cut();
		}

		public void Copy()
		{
			this.Editor.Selection.Copy();
		}
		
		public void Paste()
		{
			this.Editor.Selection.Paste();
		}

		/// <summary>
		/// Serves include requests from the parser. A missing NSS resource gives an empty string,
		/// and the resource is released even if reading fails.
		/// </summary>
		public string GetInclude(string sName)
		{
			string include = string.Empty;

			IResourceEntry resource = ResourceManager.Instance.GetEntry(new OEIResRef(sName), ObleLorTypes.GetResourceType("NSS"));

			if (resource == null || resource is MissingResourceEntry)
			{
				return string.Empty;
			}

			try
			{
				StreamReader reader = new StreamReader( resource.GetStream(false) );
				include = reader.ReadToEnd();
				reader.Close();
			}
			finally
			{
				resource.Release();
			}

			return include;
		}

		/// <summary>
		/// Skips the write when the file on disk already holds the editor text and only clears the
		/// Modified flag. Otherwise it serializes the script, and on failure it shows the error and
		/// rethrows it.
		/// </summary>
		public void SaveScript()
		{
			if(m_cScript != null)
			{
				if ( FileHolds(this.Editor.Source.Text) )
				{
					this.Editor.Modified = false;
					return;
				}

				m_cScript.Data = this.Editor.Source.Text;	

				try 
				{
					m_cScript.OEISerialize();
					this.Editor.Modified = false;
				}
				catch ( System.Exception errr )
				{
					System.Windows.Forms.MessageBox.Show( errr.ToString() );
					throw errr;
				}
			}
		}

		/// <summary>
		/// Works only for scripts stored as plain directory files. The text matches if it is equal,
		/// or equal with a single trailing CRLF or LF, so editor text "x" matches a file holding
		/// "x\r\n".
		/// </summary>
		private bool FileHolds(string sText)
		{
			DirectoryResourceEntry dre = m_cScript.Resource as DirectoryResourceEntry;
			if(dre == null || !System.IO.File.Exists(dre.Filename))
				return false;

			string sSave = System.IO.File.ReadAllText(dre.Filename);

			if(sSave == sText || sSave == (sText + "\r\n") || sSave == (sText + "\n"))
				return true;

			return false;
		}
		
		/// <summary>
		/// Keeps the hosting tab's title in step with the script's name.
		/// </summary>
		private void HandleScriptNameChanged( object oSender, NameChangedEventArgs eArgs )
		{
			if(TabPage != null)
			{
				TabPage.Title = eArgs.NewName;
			}
		}
		
		/// <summary>
		/// Saves and compiles on the UI thread through Invoke, so any thread may call it. A return
		/// inside the delegate ends only the delegate, and bReturnValue keeps whatever value it
		/// held at that point.
		/// </summary>
		public bool SaveAndCompile(bool bClosing)
		{
			bool bReturnValue = true;

			// The caret is stored before saving so that RestorePosition can put it back after the
			// compile output arrives.
			int iCursorIndex = syntaxEdit1.StorePosition(syntaxEdit1.Position);

			this.Invoke( new MethodInvoker( delegate()
			{
				this.tabControlScript.SelectTab( tabPage1 );

				NWN2GameModule pModule = m_cScript.Module as NWN2GameModule;
				// Scripts from a non-directory repository cannot be compiled in place. If the text
				// was modified and the user does not answer No, the script is copied into the
				// module directory and becomes the edited script.
				if ( !(m_cScript.Resource.Repository is DirectoryResourceRepository) )
				{
					if ( Editor.Modified && ( MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_CompileCantCompileFromZipFile" ), RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.No) )
					{
                        NWN2GameScript pNewScript = new NWN2GameScript(
                            m_cScript.Name,
                            IxvaBexMainForm.App.Module.Repository.DirectoryName,
                            IxvaBexMainForm.App.Module.Repository);

						pNewScript.Module = IxvaBexMainForm.App.Module;
						IxvaBexMainForm.App.Module.AddResource(pNewScript);
						m_cScript.Release();
						pNewScript.Demand();
						m_cScript = pNewScript;
					}
					else
					{
						return;
					}
				}

				// The output directory is the script's own repository, then the user override
				// directory, then the override directory.
				DirectoryResourceRepository cDirectory = Script.Resource.Repository as DirectoryResourceRepository;
				if ( cDirectory == null )
				{
					cDirectory = NWN2ResourceManager.Instance.UserOverrideDirectory;
				}

				if ( cDirectory == null )
				{
					cDirectory = NWN2ResourceManager.Instance.OverrideDirectory;
				}

				if ( cDirectory == null )
				{
					MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_CompileNoRepository" ), RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
					return;
				}

				string sDirectory = cDirectory.DirectoryName;

				string sFile = Path.Combine(sDirectory, m_cScript.Name + ".ncs");
				// A read-only compiled file that already exists would block a fresh compile of
				// modified text, so the method reports it and returns false.
				if ( File.Exists( sFile ) && ( new FileInfo( sFile ).IsReadOnly ) && Editor.Modified )
				{
					listBoxResults.Items.Clear();
					listBoxResults.Items.Add( string.Format( RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_ReadOnlyNCS" ), sFile ) );
					bReturnValue = false;
					return;
				}

				try
				{
					// A failed save is logged and marks the result false, but the compile below
					// still runs on whatever is on disk.
					if ( Editor.ReadOnly == false )
					{
						SaveScript();
					}
				}
				catch ( System.Exception ex )
				{
					TORMERENExceptionLogger.LogException( ex );
					bReturnValue = false;
				}

				// The compiler returns an empty string on success and otherwise the message text
				// that is listed in the results.
				string sMessage = IxvaBexMainForm.Compiler.CompileFile( m_cScript.Name, sDirectory );

				listBoxResults.Items.Clear();
				if ( sMessage == string.Empty )
				{
					listBoxResults.Items.Add( string.Format( RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_CompileSuccessful" ), sDirectory ) );
				}
				else
				{
					listBoxResults.Items.Add( sMessage );
				}

				syntaxEdit1.RestorePosition(iCursorIndex);
			} ) );

			return bReturnValue;
		}

		private void buttonCompile_Activate( object sender, System.EventArgs e )
		{
			SaveAndCompile(false);
			this.tabControlScript.SelectTab( tabPage1 );
		}
		
		/// <summary>
		/// F7 compiles and F5 saves, but only when no modifier key is held. F3 repeats the last
		/// search once a dialog exists.
		/// </summary>
		private void NWN2ScriptViewer_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if ( e.KeyCode == System.Windows.Forms.Keys.F7 && ModifierKeys == Keys.None )
			{
				SaveAndCompile(false);
			}
			else if ( e.KeyCode == System.Windows.Forms.Keys.F5 && ModifierKeys == Keys.None )
			{
				SaveContents( false, default(OEIMessageBoxResult) );
			}
			else if ( e.KeyCode == System.Windows.Forms.Keys.F3 && ModifierKeys == Keys.None && this.searchBox != null)
			{
				this.searchBox.FindNext();
			}
		}

		/// <summary>
		/// Each activation creates a fresh dialog, seeded with the selected text, and keeps it for
		/// F3.
		/// </summary>
		private void buttonFind_Activate(object sender, System.EventArgs e)
		{
			this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
			this.searchBox.ShowDialog(false, this.Editor.Selection.SelectedText);
		}

		private void buttonReplace_Activate(object sender, System.EventArgs e)
		{
			this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
			this.searchBox.ShowDialog(true, this.Editor.Selection.SelectedText);
		}

		// Script results listbox double click event
		private void listBoxResults_DoubleClick( object sender, System.EventArgs e )
		{
			string selectedResult = this.listBoxResults.SelectedItem as string;

			if ( selectedResult != null && selectedResult != String.Empty)
			{
				FocusOnErrorString(selectedResult, true);
			}
		}

		public bool FocusOnErrorString( string sError, bool bOpenOtherFiles )
		{
			Match foo = ms_cErrorRegex.Match(sError);
			if (foo.Success)
			{
				string sResource = foo.Groups[1].Value;
				string sLine = foo.Groups[3].Value;
				int iLine = 0;
				try
				{
					// Group 3 is digits only, so parsing fails only on overflow, and iLine then
					// stays 0.
					iLine = int.Parse(sLine, System.Globalization.NumberFormatInfo.InvariantInfo);
				}
				catch( System.Exception errr )
				{
					TORMERENExceptionLogger.LogException( errr );
				}

				if(new OEIResRef(sResource).Equals(Script.Resource.ResRef))
				{
					HighlightLine(iLine);
					return true;
				}
				else if(bOpenOtherFiles)
				{
					return OpenAlternateScript(sResource, iLine);
				}
			}
			return false;
		}

		/// <summary>
		/// Looks only among the current module's scripts and shows the one found. No line is
		/// selected.
		/// </summary>
		public static void ShowScriptFromErrorString( string sError )
		{
			Match foo = ms_cErrorRegex.Match(sError);
			if (foo.Success)
			{
				string sResource = foo.Groups[1].Value;
				string sLine = foo.Groups[3].Value;
				int iLine = 0;
				try
				{
					iLine = int.Parse(sLine, System.Globalization.NumberFormatInfo.InvariantInfo);
				}
				catch( System.Exception errr )
				{
					TORMERENExceptionLogger.LogException( errr );
				}

				NWN2GameModule module = IxvaBexMainForm.App.Module;
				NWN2Campaign campaign = NWN2CampaignManager.Instance.ActiveCampaign;
				if(module.Scripts.ContainsCaseInsensitive(sResource))
				{
					NWN2GameScript script = module.Scripts[sResource];
					IxvaBexMainForm.App.ShowResource(script);
				}
			}
		}

		public void HighlightLine( int iLine )
		{
			try
			{
				this.Editor.Source.MoveToLine( iLine - 1 );
				this.Editor.Selection.SelectLine();
			}
			catch( System.Exception errr )
			{
				MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_HighlightLine_MessageBox") + errr.ToString(), RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Looks for the script in the module, then the active campaign, then the resource manager
		/// as a fresh NWN2GameScript. Each path opens it and highlights the line in the resulting
		/// viewer.
		/// </summary>
		private bool OpenAlternateScript(string sName, int iLine)
		{
			try
			{
				NWN2GameModule module = IxvaBexMainForm.App.Module;
				NWN2Campaign campaign = NWN2CampaignManager.Instance.ActiveCampaign;
				if(module.Scripts.ContainsCaseInsensitive(sName))
				{
					NWN2GameScript script = module.Scripts[sName];
					IxvaBexMainForm.App.ShowResource(script);
					(IxvaBexMainForm.App.GetViewerForResource(script) as NWN2ScriptViewer).HighlightLine(iLine);
					return true;
				}
				else if(campaign != null && campaign.Scripts.ContainsCaseInsensitive(sName))
				{
					NWN2GameScript script = campaign.Scripts[sName];
					IxvaBexMainForm.App.ShowResource(script);
					(IxvaBexMainForm.App.GetViewerForResource(script) as NWN2ScriptViewer).HighlightLine(iLine);
					return true;
				}
				
				IResourceEntry resource = ResourceManager.Instance.GetEntry(new OEIResRef(sName), ObleLorTypes.GetResourceType("NSS"));
				if(resource != null && !(resource is MissingResourceEntry))
				{
					NWN2GameScript script = new NWN2GameScript(resource);
					script.Module = IxvaBexMainForm.App.Module;
					IxvaBexMainForm.App.ShowResource(script);
					(IxvaBexMainForm.App.GetViewerForResource(script) as NWN2ScriptViewer).HighlightLine(iLine);
					return true;
				}
			}
			catch( System.Exception errr )
			{
				MessageBox.Show( RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_OpenAlternateScript_MessageBox") + errr.ToString(), RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			return false;
		}

		// ScriptAssist responce
		public enum SCRIPTASSISTTYPE
		{
			TYPEFUNCTION,   // 0
			TYPEVARIABLE,   // 1
			TYPECONSTANT,   // 2
			TYPETEMPLATE	// 3
		}

		/// <summary>
		/// TERMINATED is set only by the worker as it leaves its loop.
		/// </summary>
		public enum ScriptAssistState
		{
			WAIT,
			PARSE,
			PARSEALL,
			EXIT,
			TERMINATED
		}

		/// <summary>
		/// One script-assist entry. The filename is empty for nwscript items, a script name for
		/// user items, and a full path for templates. The old flag drives the mark-and-sweep in
		/// ParseUserItems.
		/// </summary>
		internal class SCRIPTASSISTITEM
		{
			public string name;
			public string description;
			public string filename;
			public bool userItem;
			public Point textPos;
			public bool old;

			/// <summary>
			/// Returning the name is what list boxes display and what double-clicking inserts into
			/// the editor.
			/// </summary>
			public override string ToString()
			{
				return this.name;
			}
		};

		/// <summary>
		/// Orders items by name using string.CompareTo, which compares with the current culture.
		/// </summary>
		internal class CompareSAI : IComparer<SCRIPTASSISTITEM>
		{
			public int Compare(SCRIPTASSISTITEM x, SCRIPTASSISTITEM y)
			{
				return x.name.CompareTo(y.name);
			}
		};

		/// <summary>
		/// Items that are not user items also go into the static nwscript lists for later viewers,
		/// while templates go only into this viewer's list. Errors are logged, not thrown.
		/// </summary>
		public void AddScriptAssistItem( string name, bool isUserItem, string filename, SCRIPTASSISTTYPE itemType, string description, Point textPos )
		{
			try
			{
				SCRIPTASSISTITEM listItem = new SCRIPTASSISTITEM();
				listItem.name = name;
				listItem.userItem = isUserItem;
				listItem.filename = filename;
				listItem.description = description;
				listItem.textPos = textPos;

				// used to track items when parsing
				listItem.old = false;
				switch ( itemType )
				{
					case SCRIPTASSISTTYPE.TYPECONSTANT:
						if ( !isUserItem )
						{
							NWN2ScriptViewer.pNWScriptGlobalMasterList.Add( listItem );
						}
								
						this.pGlobalMasterList.Add( listItem );
						break;
					case SCRIPTASSISTTYPE.TYPEFUNCTION:
						if ( !isUserItem )
						{
							NWN2ScriptViewer.pNWScriptFunctionMasterList.Add( listItem );
						}
									
						this.pFunctionMasterList.Add( listItem );
						break;
					case SCRIPTASSISTTYPE.TYPETEMPLATE:
						this.pTemplateMasterList.Add( listItem );
						break;
					default:
						MessageBox.Show("Invalid ScriptAssistType used.");
						break;
				}
			}
			catch( System.Exception ex )
			{
				TORMERENExceptionLogger.LogException( ex );
			}
		}

		public delegate ListViewItem AddItemToList( ListViewItem item );
		public delegate ListViewItem InsertItemIntoList( int index, ListViewItem item );
		public delegate int GetCount( ListView myListView );
		public delegate void RemoveItemFromList( int index );
		public delegate string GetText( ListView myListView, int index );
		public delegate void RunVoidMethod();
		public delegate void runRefreshList( bool refreshAll );

		/// <summary>
		/// Rebuilds the filtered current lists and pushes them to the visible list box. The filter
		/// text and checkbox are read on the UI thread because the worker thread also calls this
		/// method.
		/// </summary>
		public void RefreshList(bool bRefreshAll)
		{
			string sFilter = string.Empty;
			bool bSystemValues = false;

			this.Invoke(new RunVoidMethod(delegate()
			{
				SetPreviousControlFocus();
				sFilter = this.textBoxFilter.Text;
				bSystemValues = this.checkBoxSystemValues.Checked;
			}));

			// A request that arrived in the meantime makes this pass stale, so it stops and the
			// next pass does the work.
			if(this.SAState != ScriptAssistState.WAIT)
				return;
			
			// Upper-casing both sides makes the filter a case-insensitive substring test. For
			// example "loc" matches "GetLocation", and a system item is kept only while the
			// checkbox is ticked.
			string sCompareFilter = sFilter.ToUpper();

			if ( ( this.bLookingAtFunctions == true ) || ( bRefreshAll == true ) )
			{
				int capacity = this.pFunctionCurrentList.Capacity;
				this.pFunctionCurrentList.Clear();
				this.pFunctionCurrentList.Capacity = capacity;
				for ( int j = 0; j < this.pFunctionMasterList.Count; j++ )
				{
                    if (sFilter == string.Empty || this.pFunctionMasterList[j].name.ToUpper().Contains(sCompareFilter))
					{
                        if (bSystemValues || this.pFunctionMasterList[j].userItem)
						{
							this.pFunctionCurrentList.Add( pFunctionMasterList[j] );
						}
					}
				}
			}

			if ( ( this.bLookingAtFunctions == false ) || ( bRefreshAll == true ) )
			{
				int capacity = this.pGlobalCurrentList.Capacity;
				this.pGlobalCurrentList.Clear();
				this.pGlobalCurrentList.Capacity = capacity;
				for ( int j = 0; j < this.pGlobalMasterList.Count; j++ )
				{
					if ( sFilter == String.Empty || this.pGlobalMasterList[j].name.ToUpper().Contains(sCompareFilter))
					{
						if ( bSystemValues || this.pGlobalMasterList[j].userItem )
						{
							this.pGlobalCurrentList.Add( pGlobalMasterList[j] );
						}
					}
				}
			}
			
			this.Invoke( new RunVoidMethod( InvokedListBoxUpdate ) );
			this.Invoke( new RunVoidMethod( FocusOnPreviousControl ) );
		}

		public void SetPreviousControlFocus()
		{
			this.focusControl = FindFocusedChildControl(this);
		}

		/// <summary>
		/// Depth-first search for the first child control that has focus, or null if none does.
		/// </summary>
		public Control FindFocusedChildControl(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				if (child.Focused)
				{
					return child;
				}
				Control child2 = FindFocusedChildControl(child);
				if (child2 != null)
				{
					return child2;
				}
			}
			return null;
		}

		public void FocusOnPreviousControl()
		{
		}

		/// <summary>
		/// Updates only the list box of the visible tab. The previous selection is restored by
		/// index, so after filtering it can land on a different item.
		/// </summary>
		public void InvokedListBoxUpdate()
		{
			if ( bLookingAtFunctions == true )
			{
				this.listBoxFunctions.BeginUpdate();
				int selectIndex = this.listBoxFunctions.SelectedIndex;
				this.listBoxFunctions.Items.Clear();
				this.listBoxFunctions.Items.AddRange( this.pFunctionCurrentList.ToArray() );
				if ( (selectIndex >= 0) && (selectIndex < listBoxFunctions.Items.Count) )
				{
					this.listBoxFunctions.SetSelected( selectIndex, true );
				}
				this.listBoxFunctions.EndUpdate();
			}
			else
			{
				this.listBoxGlobals.BeginUpdate();
				int selectIndex = this.listBoxGlobals.SelectedIndex;
				this.listBoxGlobals.Items.Clear();
				this.listBoxGlobals.Items.AddRange( this.pGlobalCurrentList.ToArray() );
				if ( selectIndex != -1 )
				{
					if ( selectIndex < listBoxGlobals.Items.Count )
					{
						this.listBoxGlobals.SelectedIndex = selectIndex;
					}
				}
				this.listBoxGlobals.EndUpdate();
			}
		}

		// Textbox Events
		// TextBox On Key Down Event, Used for Searching
		private void syntaxEdit1_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
		{
			if ( e.KeyChar == (char) 6 )
			{
				this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
				this.searchBox.ShowDialog(false, this.Editor.Selection.SelectedText);
			}
		}
		
		// ----------------------------

		private void buttonItemHideScriptAssist_Activate( object sender, System.EventArgs e )
		{
			this.panelScriptAssist.Visible = !panelScriptAssist.Visible;
			IxvaBexPreferences.Instance.Script.ShowScriptAssist = panelScriptAssist.Visible;

			if (this.panelScriptAssist.Visible == true)
			{
				this.buttonItemToggleScriptAssist.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Text" );
				this.tScriptAssist.Priority = ThreadPriority.Normal;
			}
			else
			{
				this.buttonItemToggleScriptAssist.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Text2" );
				this.tScriptAssist.Priority = ThreadPriority.Lowest;
			}
		}

		private Point adjustY( Point point, string lookingFor, string inFilename )
		{
			string[] foo = GetStringsFromFile(inFilename);
			int i = point.Y;
			if ( i >= foo.Length )
			{
				return point;
			}
			string compareFoo = lookingFor.ToUpper();
			while( i >= 0 )
			{
				if(foo[i].ToUpper().Contains(compareFoo))
					break;
				i--;
			}
			if ( ( i == 0 ) && ( ( foo[i].ToUpper().Contains( compareFoo ) ) == false ) )
			{
				i = point.Y;
				while( i < foo.Length )
				{
					if(foo[i].ToUpper().Contains(compareFoo))
						break;
					i--;
				}
				if ( ( i == foo.Length ) && ( ( foo[i].ToUpper().Contains( compareFoo ) ) == false ) )
				{
					i = point.Y;
				}
			}
			if ( i >= 0 )
			{
				point.Y = i;
			}
			return point;
		}

		/// <summary>
		/// Holds the parser's tree lock while it reads. Only the root's direct children are
		/// checked, and children named DO_NOT_PARSE are skipped. Returns false when there is no
		/// parser, the tree is empty, or an error occurs.
		/// </summary>
		private bool ParseTreeIntoList( List<ISyntaxNode> lFunctions, List<ISyntaxNode> lGlobals, bool bParseAll )
		{
			CsParser parser = this.Editor.Lexer as CsParser;
			if ( parser == null )
				return false;

			try
			{
				parser.SyntaxTree.TreeLock.WaitOne();
				ISyntaxNode root = parser.SyntaxTree.Root;

				if( ! root.HasChildren)
					return false;

				if ( ( bParseAll == true ) || ( this.bLookingAtFunctions == true ) )
				{
					foreach(SyntaxNode node in root.ChildList )
					{
						if ( node.Name != "DO_NOT_PARSE" )
						{
							GetNodesByType(node, 17, lFunctions);
						}
					}
				}

				if ( ( bParseAll == true ) || ( this.bLookingAtFunctions == false ) )
				{
					foreach(SyntaxNode node in root.ChildList)
					{
						if ( node.Name != "DO_NOT_PARSE" )
						{
							GetNodesByType(node, 13, lGlobals);
						}
						if ( node.Name != "DO_NOT_PARSE" )
						{
							GetNodesByType(node, 9, lGlobals);
						}
					}
				}
			}
			catch( System.Exception err )
			{
				TORMERENExceptionLogger.LogException( err );
				return false;
			}
			finally
			{
				// Also runs for the early return on an empty tree, so the lock is always released
				// once the try block has been entered.
				parser.SyntaxTree.TreeLock.ReleaseMutex();
			}

			return true;
		}

		/// <summary>
		/// Mark-and-sweep refresh of user items: every existing user item is marked old, items
		/// found in the parse tree are added fresh, and items still marked are removed. If a new
		/// request arrives, the method returns before the sweep and the next pass marks everything
		/// again.
		/// </summary>
		private void ParseUserItems( bool bParseAll )
		{
			if(this.SAState != ScriptAssistState.WAIT)
				return;

			List<ISyntaxNode> lFunctions = new List<ISyntaxNode>();
			List<ISyntaxNode> lGlobals = new List<ISyntaxNode>();

			if ( !this.ParseTreeIntoList( lFunctions, lGlobals, bParseAll ) )
				return;

			string filename = string.Empty;
			string description = string.Empty;

			MarkOldItems();

			// Holds prototypes whose body has not been seen yet, mapping each name to the comment
			// above the prototype.
			Hashtable forwardDeclarations = new Hashtable();

			for ( int i = 0; i < lFunctions.Count; i++ )
			{
				bool isForwardDec = false;
				ISyntaxNode node = (ISyntaxNode) lFunctions[i];
				filename = string.Empty;
				description = string.Empty;
				Point textPos = new Point(0, 0);

				if ( node.HasAttributes )
				{
					foreach ( SyntaxAttribute attribute in node.Attributes )
					{
						if(SAState != ScriptAssistState.WAIT)
							return;

						// An empty filename attribute means the declaration is in the viewed
						// script itself, so that script's name is used instead.
						if ( attribute.NodeType == 158 ) // INTERNAL_FILENAME
						{
							textPos = attribute.Position;
							filename = attribute.Name.Trim(new Char[]{'"'});
							if ( filename == string.Empty )
							{
								filename = ((NWN2GameScript) this.ViewedResource).Name;
							}
							// Items from nwscript are skipped here because the static lists
							// already supply them.
							if ( filename != "nwscript" )
							{
								this.LoadInCache( filename );
								// Obtain comments above source location in external file
								description = this.PullCommentsFromScript( filename, textPos.Y ).Trim();

								// The first prototype for a name is held back rather than listed.
								// When its definition arrives, the longer of the two comment
								// blocks becomes the description, so a commented prototype lends
								// its notes to an uncommented body.
								if(this.IsForewardDeclaration(filename, textPos.Y) && !forwardDeclarations.ContainsKey(node.Name))
								{
									isForwardDec = true;
									forwardDeclarations.Add(node.Name, description);
								}
								else
								{
									isForwardDec = false;
									if(forwardDeclarations.ContainsKey(node.Name))
									{
										string fwdDesc = forwardDeclarations[node.Name] as string;
										if(fwdDesc.Length > description.Length)
											description = fwdDesc;
										forwardDeclarations.Remove(node.Name);
									}
								}
							}
						}
					}
				}
				// Prototypes with no later definition are never added as items.
				if (filename != "nwscript" && !isForwardDec)
					this.AddScriptAssistItem( node.Name, true, filename, SCRIPTASSISTTYPE.TYPEFUNCTION, description, textPos );
			}
			if ( SAState != ScriptAssistState.WAIT )
				return;

			for ( int i = 0; i < lGlobals.Count; i++ )
			{
				ISyntaxNode node = (ISyntaxNode) lGlobals[i];
				filename = string.Empty;
				description = string.Empty;
				Point textPos = new Point(0, 0);
				if ( node.HasAttributes )
				{
					foreach ( SyntaxAttribute attribute in node.Attributes )
					{				
						if ( attribute.NodeType == 158 ) // INTERNAL_FILENAME
						{
							textPos = attribute.Position;
							filename = attribute.Name.Trim(new Char[]{'"'});
							if ( filename == string.Empty )
							{
								filename = ((NWN2GameScript) this.ViewedResource).Name;
							}
							if ( filename != "nwscript" )
							{
								this.LoadInCache( filename );
							}
						}
					}
				}
				// Globals named "location" are left out of the list.
				if ( ( filename != "nwscript" ) && ( node.Name != "location" ) )
					this.AddScriptAssistItem( node.Name, true, filename, SCRIPTASSISTTYPE.TYPECONSTANT, description, textPos );
			}

			this.RemoveOldItems();

			this.pGlobalMasterList.Sort(new CompareSAI());
			this.pFunctionMasterList.Sort(new CompareSAI());
		}

		/// <summary>
		/// Matches only the given node against the type and does not descend into its children.
		/// </summary>
		public void GetNodesByType( ISyntaxNode parent, int nodeType, List<ISyntaxNode> nodeCollection)
		{
			if( parent.NodeType == nodeType )
				nodeCollection.Add(parent);
		}

		/// <summary>
		/// Builds the nwscript lists. If an earlier viewer has already filled the static lists,
		/// they are copied. Otherwise nwscript.nss is read line by line, with comment lines
		/// gathered as descriptions and each prototype or constant line becoming an item.
		/// </summary>
		private void GhettoParse()
		{
			this.ParseMasterTemplateList();

			if ( NWN2ScriptViewer.pNWScriptFunctionMasterList.Count > 0 && NWN2ScriptViewer.pNWScriptGlobalMasterList.Count > 0 )
			{
				this.pFunctionMasterList.AddRange( NWN2ScriptViewer.pNWScriptFunctionMasterList );
				this.pGlobalMasterList.AddRange( NWN2ScriptViewer.pNWScriptGlobalMasterList );

				this.RefreshList( true );
				return;
			}

			NWN2ScriptViewer.pNWScriptGlobalMasterList.Clear();
			NWN2ScriptViewer.pNWScriptFunctionMasterList.Clear();

			IResourceEntry resource = ResourceManager.Instance.GetEntry(new OEIResRef("nwscript"), ObleLorTypes.GetResourceType("NSS"));
			StreamReader reader = new StreamReader( resource.GetStream(false) );

			if ( resource == null || reader == null )
			{
				MessageBox.Show( "nwscript: " + resource.ToString() + "\n\n scriptFile: " + reader.ToString() );
			}

			// Counts loop iterations for error messages and the 15000-line cap. Lines read while
			// finishing a multi-line prototype are not counted.
			int foobar = 1;
			try
			{
				bool block_comment = false;

				StringBuilder descriptionGlobal = new StringBuilder(1024);
				string line = reader.ReadLine();

				while ( ( line != null ) && ( foobar < 15000 ) )
				{
					string trimmedLine = line.Trim();
					line = StripComments(trimmedLine);
					descriptionGlobal.AppendLine(line);
					
					if (IsBlockComment(trimmedLine))
					{
						block_comment = true;
					}
					
					if (block_comment == true)
					{
						block_comment = ! IsUnblockComment(trimmedLine);
					}
					else if ((trimmedLine != string.Empty) && (!IsLineComment(trimmedLine)) && (!IsCompilerDirective(trimmedLine)))
					{
						// For "int GetFoo(object o);" ExtractName skips "int" and returns "GetFoo"
						// because "(" ends the token.
						if (funcRegex.IsMatch(line))
						{
							StringBuilder sb = new StringBuilder(512); // most prototypes are not 512 long
							do
							{
								sb.Append(line);
								// The prototype line is added to the description only if the text
								// gathered from the comments does not already contain it.
								if(!descriptionGlobal.ToString().Contains(line))
								{
									descriptionGlobal.Append(trimmedLine);
								}
								// A prototype spanning several lines is read until a line contains
								// ");".
								if(!line.Contains(");"))
								{
									line = reader.ReadLine(); // We need the rest of the prototype
								}
							}
							while(!line.Contains(");"));

							this.AddScriptAssistItem( ExtractName( sb.ToString() ), false, string.Empty, SCRIPTASSISTTYPE.TYPEFUNCTION, descriptionGlobal.ToString().Trim(), new Point( 0,0 ) );
							descriptionGlobal = new StringBuilder(1024);
						}
						else if (constRegex.IsMatch(line))
						{
							// For "int FOO = 5;" the name is "FOO", and the description is just
							// that line, replacing any gathered comment.
							this.AddScriptAssistItem( ExtractName( line ), false, string.Empty, SCRIPTASSISTTYPE.TYPECONSTANT, trimmedLine, new Point( 0,0 ) );
							descriptionGlobal = new StringBuilder(1024);
						}
						else
						{
							MessageBox.Show( "Unknown type on line " + foobar.ToString() + "\n\n" + line, "NWScript Parser", MessageBoxButtons.OK, MessageBoxIcon.Hand );
						}
					}
					else if ( trimmedLine == string.Empty )
					{
						// A blank line clears the gathered comments, so only comments directly
						// above a declaration describe it.
						descriptionGlobal.Remove( 0, descriptionGlobal.Length );
					}
					
					line = reader.ReadLine();
					foobar++;
				}
				if ( foobar >= 15000 )
				{
					MessageBox.Show( "NWScript Parser got stuck on the line reading: \n\n" + line, "NWScript Parser", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				}

				reader.Close();

				NWN2ScriptViewer.pNWScriptGlobalMasterList.Sort(new CompareSAI());
				NWN2ScriptViewer.pNWScriptFunctionMasterList.Sort(new CompareSAI());

				this.pFunctionMasterList.Sort(new CompareSAI());
				this.pGlobalMasterList.Sort(new CompareSAI());
			}
			catch( System.Exception e)
			{
				MessageBox.Show( "Error parsing line #" + foobar.ToString() + " in nwscript.nss\n\n" + e.ToString(), "NWScript Parser", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}
			finally
			{
				// Runs even after an error, so the lists show whatever was gathered before the
				// failure.
				this.RefreshList( true );
				resource.Release();
			}
		}

		private void ParseMasterTemplateList()
		{
			this.CreateScriptAssistItemsForFiles("*.nss", IxvaBexMainForm.TemplatesDirectory);
		}

		/// <summary>
		/// Adds one template item per matching file, named without its extension and keeping the
		/// full path for InsertFromFile. A missing directory yields no templates.
		/// </summary>
		public void CreateScriptAssistItemsForFiles( string sWildcard, string sPath )
		{
			if ( System.IO.Directory.Exists( sPath ) )
			{
				string[] files = System.IO.Directory.GetFiles( sPath, sWildcard );
				Point filePosition = new Point( 0,0 );

				for ( int i = 0; i < files.Length; i++ )
				{
					this.AddScriptAssistItem( System.IO.Path.GetFileNameWithoutExtension( files[i] ), false, files[i], SCRIPTASSISTTYPE.TYPETEMPLATE, this.PullCommentsFromScript( files[i], filePosition.Y ).Trim(), filePosition );
					this.listBoxTemplates.Items.Add( this.pTemplateMasterList[i] );
				}
			}
		}

		// ======= Script Parsing =======
		private string StripComments( string line )
		{
			string foo = line;
			int index = line.IndexOf("//");
			if ( index > 0 )
			{
				foo = line.Substring(0, index);
			}

			return foo;
		}

		/// <summary>
		/// Skips the first token, taken as the type, and returns the second token. The second
		/// search starts one character past the type.
		/// </summary>
		private string ExtractName( string line )
		{
			string type = GetNextToken( line, 0 );
			string foo = GetNextToken( line, type.Length + 1);
			
			return foo;
		}

		private bool IsLineComment( string line )
		{
			return line.StartsWith( "//" );
		}

		private bool IsCompilerDirective( string line )
		{
			return line.StartsWith( "#" );
		}

		private bool IsBlockComment( string line )
		{
			return line.Contains( "/*" );
		}

		private bool IsUnblockComment( string line )
		{
			return line.Contains( "*/" );
		}

		/// <summary>
		/// Token delimiters: whitespace plus the punctuation that can follow or surround a name in
		/// a declaration.
		/// </summary>
		private bool whiteSpace( char test )
		{
			switch ( test )
			{
				case ' ':  return true;
				case '(':  return true;
				case ',':  return true;
				case '=':  return true;
				case ';':  return true;
				case ':':  return true;
				case '.':  return true;
				case '\r': return true;
				case '\f': return true;
				case '\n': return true;
				case '\t': return true;
				case '*':  return true;
				case ')':  return true;
				case '?':  return true;
				case '!':  return true;
				case '"':  return true;
				case '\'':  return true;
			}
			return false;
		}

		/// <summary>
		/// Skips delimiters from startIndex, then takes characters up to the next delimiter or the
		/// end of the line. For "void Foo(int a)" starting at 5 it returns "Foo".
		/// </summary>
		private string GetNextToken( string line, int startIndex )
		{
			if ( line.Length == 0 )
				return string.Empty;

			while( whiteSpace( line[startIndex] ) )
			{
				startIndex++;
			}

			int currentIndex = startIndex;
			int length = 0;
			while( currentIndex < line.Length)
			{
				if( whiteSpace(line[currentIndex]) )
					break;

				currentIndex++;
				length++;
			}

			return line.Substring( startIndex, length );
		}

		private void tabControlScript_SelectedIndexChanged(System.EventArgs e)
		{
			base.OnGotFocus(e);
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void tabPage2_Click(object sender, System.EventArgs e)
		{

		}

		private void listViewScriptAssist_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// The link text is passed to the shell, which opens it with its default handler.
		/// </summary>
		private void TextBoxScriptAssistNotes_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			Process.Start(e.LinkText);
		}

		/// <summary>
		/// Replaces the editor selection with the item name and returns focus to the editor. The
		/// tab control's double-click is also routed here.
		/// </summary>
		private void listBoxGlobals_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.listBoxGlobals.SelectedItems.Count > 0)
			{
				this.syntaxEdit1.Selection.Delete();
				this.syntaxEdit1.Source.Insert(this.listBoxGlobals.SelectedItems[0].ToString());
				this.syntaxEdit1.Select();
			}
		}

		/// <summary>
		/// Restarting the timer on each keystroke means a parse is requested only 400 ms after the
		/// last change.
		/// </summary>
		private void textBoxFilter_TextChanged(object sender, EventArgs e)
		{
            TimerFilter.Stop();
			TimerFilter.Start();
		}

		/// <summary>
		/// Switching tabs changes which list the worker rebuilds, so a parse is requested for the
		/// newly visible one.
		/// </summary>
		private void tabControlScriptAssist_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( this.tabControlScriptAssist.SelectedTab == tabPageFunctions )
			{
				this.bLookingAtFunctions = true;
				this.checkBoxSystemValues.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_tabControlScriptAssist_SelectedIndexChanged_checkBoxSystemValues_Text" );
			}
			else
			{
				this.bLookingAtFunctions = false;
				this.checkBoxSystemValues.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_tabControlScriptAssist_SelectedIndexChanged_checkBoxSystemValues_Globals");
			}

			this.SAState = ScriptAssistState.PARSE;
			this.m_cScriptAssistWaitHandle.Set();
		}

		/// <summary>
		/// Shows the selected item's notes. Go To Definition is enabled only for user items, since
		/// nwscript items have no file position. The notes tab is then brought forward.
		/// </summary>
		private void listBoxFunctions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.listBoxFunctions.SelectedItems.Count > 0)
			{
				this.TextBoxScriptAssistNotes.Text = ((SCRIPTASSISTITEM)this.listBoxFunctions.SelectedItems[0]).description;
				this.contextMenuStripGotoDef.Enabled = ((SCRIPTASSISTITEM)this.listBoxFunctions.SelectedItems[0]).userItem;
			}

			if (tabControlScript.SelectedTab != tabPage2)
			{
				Control control = FindFocusedChildControl(this);

				tabControlScript.SelectedTab = tabPage2;

				if(this.focusControl != null)
				{
					control.Focus();
				}
				else
				{
					this.Editor.Focus();
				}
			}
		}

		private void listViewVariables_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Same as the functions handler, applied to the globals list.
		/// </summary>
		private void listBoxGlobals_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.listBoxGlobals.SelectedItems.Count > 0)
			{
				this.TextBoxScriptAssistNotes.Text = this.TextBoxScriptAssistNotes.Text = ((SCRIPTASSISTITEM)this.listBoxGlobals.SelectedItems[0]).description;
				this.contextMenuStripGotoDef.Enabled = ((SCRIPTASSISTITEM)this.listBoxGlobals.SelectedItems[0]).userItem;
			}

			if (tabControlScript.SelectedTab != tabPage2)
			{
				Control control = FindFocusedChildControl(this);

				tabControlScript.SelectedTab = tabPage2;

				if(this.focusControl != null)
				{
					control.Focus();
				}
				else
				{
					this.Editor.Focus();
				}
			}
		}

		private void TimerFilter_Tick(object sender, EventArgs e)
		{
			this.SAState = ScriptAssistState.PARSE;
			this.m_cScriptAssistWaitHandle.Set();
			this.TimerFilter.Stop();
		}

		/// <summary>
		/// Marks only user items, so nwscript items are never removed by the sweep.
		/// </summary>
		private void MarkOldItems()
		{
			List<SCRIPTASSISTITEM> list = this.pFunctionMasterList;
			for ( int i = 0; i < 2; i++ )
			{
				if ( i == 1 )
				{
					list = this.pGlobalMasterList;
				}
				for ( int j = 0; j < list.Count; j++ )
				{
					if ( list[j].userItem )
					{
						list[j].old = true;
					}
				}
			}
		}

		/// <summary>
		/// Matches are collected first and removed afterwards, so the scan never changes the list
		/// it is indexing.
		/// </summary>
		private void RemoveOldItems()
		{
			List<SCRIPTASSISTITEM> list = this.pFunctionMasterList;
			List<SCRIPTASSISTITEM> removeMe = new List<SCRIPTASSISTITEM>();
			for ( int i = 0; i < 2; i++ )
			{
				if ( i == 1 )
				{
					list = this.pGlobalMasterList;
				}
				try
				{
					for ( int j = 0; j < list.Count; j++ )
					{
						if ( list[j].old )
						{
							removeMe.Add( list[j] );
						}
					}

					for ( int j = 0; j < removeMe.Count; j++ )
					{
						list.Remove( removeMe[j] );
					}

					removeMe.Clear();
				}
				catch ( System.Exception ex )
				{
					TORMERENExceptionLogger.LogException( ex );
				}
			}
		}

		private void goToDefinitionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if ( this.tabControlScriptAssist.SelectedTab == tabPageFunctions && this.listBoxFunctions.SelectedItems.Count > 0)
			{
				GotoSAItem( (SCRIPTASSISTITEM) this.listBoxFunctions.SelectedItems[0]);
			}
		
			if(this.tabControlScriptAssist.SelectedTab == tabPageConstants && this.listBoxGlobals.SelectedItems.Count > 0)
			{
				GotoSAItem( (SCRIPTASSISTITEM) this.listBoxGlobals.SelectedItems[0]);
			}
		}

		/// <summary>
		/// Items with no filename (nwscript) are ignored. An item from another file first brings up
		/// that file's viewer, and the caret is then placed in whichever viewer is active, which
		/// relies on ShowResource activating it.
		/// </summary>
		private void GotoSAItem(SCRIPTASSISTITEM itemInfo)
		{
			if ( itemInfo.filename != string.Empty )
			{
				if(itemInfo.filename != ((NWN2GameScript)this.ViewedResource).Name)
				{
					INWN2Viewer viewer = IxvaBexMainForm.App.GetViewerForResource(itemInfo.filename + ".NSS");
					if(viewer == null)
					{
						IResourceEntry resource = ResourceManager.Instance.GetEntry(new OEIResRef(itemInfo.filename), ObleLorTypes.GetResourceType("NSS"));
						IxvaBexMainForm.App.ShowResource( resource.FullName );
					}
					else
					{
						IxvaBexMainForm.App.ShowResource( viewer.ViewedResource );
					}
				}
				((NWN2ScriptViewer)IxvaBexMainForm.App.GetActiveViewer()).Editor.Position = itemInfo.textPos;

				((NWN2ScriptViewer)IxvaBexMainForm.App.GetActiveViewer()).Editor.Select();
			}
		}

		/// <summary>
		/// The checkbox filters both lists, so it requests a full parse rather than one limited to
		/// the visible tab.
		/// </summary>
		private void checkBoxSystemValues_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SAState = ScriptAssistState.PARSEALL;
			this.m_cScriptAssistWaitHandle.Set();
		}

		private void LoadInCache( string filename )
		{
			if ( this.pCachedScripts.ContainsKey( filename ) )
				return;

			try
			{
				IResourceEntry resource = ResourceManager.Instance.GetEntry(new OEIResRef(filename), ObleLorTypes.GetResourceType("NSS"));
				StreamReader reader = new StreamReader( resource.GetStream(false) );
				string file = reader.ReadToEnd();

				// Splitting on '\r' leaves each later line starting with '\n', which
				// PullCommentsFromScript keeps as the separator between joined lines.
				this.pCachedScripts.Add( filename, file.Split( '\r' ) );
				reader.Close();
				resource.Release();
			}
			catch( System.Exception errr )
			{
				MessageBox.Show( errr.ToString(), "ScriptAssist - Load to Cache Error", MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
		}

		/// <summary>
		/// Treats the line at the given position as a prototype when it has "(", ")" and ";" but no
		/// "{".
		/// </summary>
		private bool IsForewardDeclaration( string filename, int line )
		{
			string[] foo = this.GetStringsFromFile( filename );
			if(line >= foo.GetLength(0))
				return false;

			string bar = foo[line];
			if ( bar.Contains("(") && bar.Contains(")") &&
				bar.Contains(";") && !bar.Contains("{") )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts from the declaration line and prepends preceding lines while they are "//"
		/// comments. An out-of-range line returns an explanatory text instead of comments.
		/// </summary>
		private string PullCommentsFromScript( string filename, int line )
		{
			if ( line < 0 )
			{
				return line.ToString() + " is an invalid line number";
			}

			string[] fileList = GetStringsFromFile(filename);

			if ( line >= fileList.Length )
			{
				return line.ToString() + " is an invalid line number";
			}
			StringBuilder sb = new StringBuilder(fileList[line--]);

			while ( line >= 0 )
			{
				string trimmed = fileList[line].Trim();
				if ( this.IsLineComment(trimmed) == false )
					break;
				
				sb.Insert(0, fileList[line--]);
			}

			return sb.ToString();
		}

		/// <summary>
		/// The viewed script is read from the live editor text, other scripts come from the cache,
		/// and anything unknown gives an empty array.
		/// </summary>
		private string[] GetStringsFromFile( string filename )
		{
			if(filename == ((NWN2GameScript)this.ViewedResource).Name)
			{
				return this.Editor.Source.Text.Split( '\r' );
			}
			else if( this.pCachedScripts.ContainsKey( filename ) )
			{
				return this.pCachedScripts[ filename ] as string[];
			}
			else
			{
				return new string[0];
			}
		}

		/// <summary>
		/// With no selection, selects the word at the caret, then looks for an exact,
		/// case-sensitive name match among functions and then globals, where the last match wins.
		/// If nothing is found, a default note is shown.
		/// </summary>
		private void viewNotesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			bool isFound = false;

			if ( this.Editor.Selection.SelectionLength == 0 )
			{
				this.Editor.Selection.SelectWord();
			}

			if ( this.Editor.Selection.SelectionLength > 0 )
			{
				if ( this.listBoxFunctions.Items.Count > 0 )
				{
					for ( int i = 0; i < this.pFunctionMasterList.Count; i++ )
					{
						if ( this.pFunctionMasterList[i].name == this.Editor.Selection.SelectedText.Trim() )
						{
							this.TextBoxScriptAssistNotes.Text = this.pFunctionMasterList[i].description;
							isFound = true;
						}
					}
				}

				if ( this.listBoxGlobals.Items.Count > 0 && isFound == false )
				{
					for ( int i = 0; i < this.pGlobalMasterList.Count; i++ )
					{
						if ( this.pGlobalMasterList[i].name == this.Editor.Selection.SelectedText.Trim() )
						{
							this.TextBoxScriptAssistNotes.Text = this.pGlobalMasterList[i].description;
							isFound = true;
						}
					}
				}
			}

			if ( isFound == false )
			{
				this.TextBoxScriptAssistNotes.Text = RMManager.GetString( this.GetType(), "ES_NWN2ScriptViewer_viewNotesToolStripMenuItem_Click_TextBoxScriptAssistNotes.Text" );
			}

			this.tabControlScript.SelectTab( this.tabPage2 );
			this.Editor.Focus();
		}

		private void syntaxEdit1_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// A right click moves the caret to the click point, so the context menu acts on the word
		/// under the pointer.
		/// </summary>
		private void syntaxEdit1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == System.Windows.Forms.MouseButtons.Right )
			{
				this.Editor.Source.MoveTo( this.Editor.ScreenToText( e.Location ) );
			}
		}

		/// <summary>
		/// Same lookup as View Notes, but it jumps to the item instead. Globals are searched only
		/// if no function matched.
		/// </summary>
		private void gotoDefinitionToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{
			bool isFound = false;

			if ( this.Editor.Selection.SelectionLength == 0 )
			{
				this.Editor.Selection.SelectWord();
			}

			if ( this.Editor.Selection.SelectionLength > 0 )
			{
				for ( int i = 0; i < this.pFunctionMasterList.Count; i++ )
				{
					if ( this.pFunctionMasterList[i].name == this.Editor.Selection.SelectedText.Trim() )
					{
						this.GotoSAItem(this.pFunctionMasterList[i]);
						isFound = true;
					}
				}

				if ( isFound == true )
					return;

				for ( int i = 0; i < this.pGlobalMasterList.Count; i++ )
				{
					if ( this.pGlobalMasterList[i].name == this.Editor.Selection.SelectedText.Trim() )
					{
						this.GotoSAItem(this.pGlobalMasterList[i]);
					}
				}
			}
		}

		/// <summary>
		/// Cancels reopening while the menu is already shown, and enables the clipboard items
		/// according to the current selection.
		/// </summary>
		private void contextMenuStripViewNotes_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.contextMenuStripViewNotes.Visible)
				e.Cancel = true;

			this.cutToolStripMenuItem.Enabled = this.CanCut;
			this.copyToolStripMenuItem.Enabled = this.CanCopy;
			this.pasteToolStripMenuItem.Enabled = this.CanPaste;
		}

		private void cutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Cut();
		}
		private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Copy();
		}
		private void pasteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Paste();
		}
		private void selectAllToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Editor.Selection.SelectAll();
		}

		/// <summary>
		/// Ctrl+F and Ctrl+H on the toolbar open the find and replace dialogs and mark the key as
		/// handled.
		/// </summary>
		private void toolBar1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.F) // Ctrl+F     Find
				{
					this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
					this.searchBox.ShowDialog(false, this.Editor.Selection.SelectedText);
					this.searchBox.Focus();
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.H) // Ctrl+H     Find&Replace
				{
					this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
					this.searchBox.ShowDialog(true, this.Editor.Selection.SelectedText);
					this.searchBox.Focus();
					e.Handled = true;
					return;
				}
			}
		}


		private void syntaxEdit1_KeyUp_1(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyCode == System.Windows.Forms.Keys.F7 && ModifierKeys == Keys.None )
			{
				SaveAndCompile(false);
			}

		}

		/// <summary>
		/// The same Ctrl+F and Ctrl+H shortcuts when the editor has focus.
		/// </summary>
		private void syntaxEdit1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Control) 
			{
				if (e.KeyCode == Keys.F) // Ctrl+F     Find
				{
					this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
					this.searchBox.ShowDialog(false, this.Editor.Selection.SelectedText);
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.H) // Ctrl+H     Find&Replace
				{
					this.searchBox = new NWN2EditorSearchDialog(this.ParentForm);
					this.searchBox.ShowDialog(true, this.Editor.Selection.SelectedText);
					e.Handled = true;
					return;
				}
			}
		}

		#region IObjectSubElementList Members
		public int GetItemCount(ListView listView)
		{
			return listView.Items.Count;
		}

		public string GetItemText(ListView listView, int index)
		{
			return listView.Items[index].Text;
		}

		#endregion

		/// <summary>
		/// Replaces the selection with the function name and returns focus to the editor.
		/// </summary>
		private void listBoxFunctions_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.listBoxFunctions.SelectedItems.Count > 0)
			{
				this.syntaxEdit1.Selection.Delete();
				this.syntaxEdit1.Source.Insert(this.listBoxFunctions.SelectedItems[0].ToString());
				this.syntaxEdit1.Select();
			}
		}

		/// <summary>
		/// Owner-drawn items: nwscript items appear in blue and user items in the list's own
		/// colour. A brush is disposed only when it was created here, never the shared system brush
		/// used for selection.
		/// </summary>
		private void listBoxFunctions_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index != -1)
			{
				SCRIPTASSISTITEM item = (SCRIPTASSISTITEM)this.listBoxFunctions.Items[e.Index];
				Rectangle rc = e.Bounds;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, rc);
				else
					e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Window, rc);

				System.Drawing.SolidBrush brush;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					brush = SystemBrushes.HighlightText as System.Drawing.SolidBrush;
				else
					brush = (item.userItem == true ? new SolidBrush(e.ForeColor) : new SolidBrush(System.Drawing.Color.Blue));

				e.Graphics.DrawString(item.name, e.Font, brush, rc.X + 1, rc.Y);

				if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
				{
					brush.Dispose();
				}
			}
		}
		private void listBoxGlobals_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index != -1)
			{
				SCRIPTASSISTITEM item = (SCRIPTASSISTITEM)this.listBoxGlobals.Items[e.Index];
				Rectangle rc = e.Bounds;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, rc);
				else
					e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Window, rc);

				System.Drawing.SolidBrush brush;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					brush = SystemBrushes.HighlightText as System.Drawing.SolidBrush;
				else
					brush = (item.userItem == true ? new System.Drawing.SolidBrush(e.ForeColor) : new System.Drawing.SolidBrush(System.Drawing.Color.Blue));

				e.Graphics.DrawString(item.name, e.Font, brush, rc.X + 1, rc.Y);

				if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
				{
					brush.Dispose();
				}
			}
		}

		/// <summary>
		/// Enter inserts the name at the caret without first deleting the selection, unlike
		/// double-click.
		/// </summary>
		private void listBoxFunctions_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (this.listBoxFunctions.SelectedItems.Count > 0)
				{
					this.syntaxEdit1.Source.Insert(this.listBoxFunctions.SelectedItems[0].ToString());
					this.syntaxEdit1.Select();
				}
			}
		}

		private void listBoxGlobals_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				if (this.listBoxGlobals.SelectedItems.Count > 0)
				{
					this.syntaxEdit1.Source.Insert(this.listBoxGlobals.SelectedItems[0].ToString());
					this.syntaxEdit1.Select();
				}
			}
		}

		/// <summary>
		/// Writes the editor lines and the Modified flag to a temp file and opens it with the
		/// shell.
		/// </summary>
		private void buttonItemDebug_Activate(object sender, EventArgs e)
		{
			List<String> test = new List<string>();
			test.AddRange(this.syntaxEdit1.Source.Lines.ToStringArray());
			
			test.Add("\n\n\n\n******************** Debug Information ******************\n\n");
			test.Add( "Text is Dirty: " + this.Editor.Modified.ToString());

			File.WriteAllLines(System.IO.Path.GetTempPath() + "\\qwhalesourcetext.txt", test.ToArray());
			System.Diagnostics.Process.Start(System.IO.Path.GetTempPath() + "\\qwhalesourcetext.txt");
		}

		/// <summary>
		/// Double-clicking in the editor shows the notes for the word under the caret.
		/// </summary>
		private void syntaxEdit1_DoubleClick(object sender, System.EventArgs e)
		{
			viewNotesToolStripMenuItem_Click(sender, e);
		}

		/// <summary>
		/// Enter on a result line behaves like double-clicking it.
		/// </summary>
		private void listBoxResults_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				this.listBoxResults_DoubleClick(sender, e);
			}
		}

		private void contextMenuStripViewNotes_Closing(object sender, System.Windows.Forms.ToolStripDropDownClosingEventArgs e)
		{
			
		}

		/// <summary>
		/// Inserts the template file's whole contents in place of the current selection.
		/// </summary>
		private void listBoxTemplate_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.listBoxTemplates.SelectedItems.Count > 0)
			{
				SCRIPTASSISTITEM listItem = this.listBoxTemplates.SelectedItems[0] as SCRIPTASSISTITEM;
				if (listItem != null)
				{
                    this.syntaxEdit1.Selection.Delete();
					this.syntaxEdit1.Source.InsertFromFile(listItem.filename);
                    this.syntaxEdit1.Select();

				}
			}	
		}

		private void buttonItemSave_Activate(System.Object sender, System.EventArgs e)
		{
			this.SaveContents(false, default(OEIMessageBoxResult));
		}

		/// <summary>
		/// Handles F3 at command-key level so find-next works whichever child control has focus,
		/// then lets normal processing continue.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (Keys.F3 == keyData && this.searchBox != null)
			{
				this.searchBox.FindNext();
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
