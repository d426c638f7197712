using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using IxvaBex.Data;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.UI;

namespace IxvaBex.NWN2.Views {
	/**
	 * A tree that lists the user's resources -- campaign ones and module ones -- ready to edit with a double click.
	 */
	public class NWN2ResourceTree : UserControl {

		/** The longest name that a resource may take. */
		const int MaxNameLength= 32;

		/**
		 * The items that are enabled according to the selected node.
		 */
		MenuItem m_cAddItem, m_cTemplateItem, m_cFolderItem;

		readonly ContextMenu m_cMenu= new ContextMenu();
		readonly List<MenuItem> m_cFileItems= new List< MenuItem >();
		readonly TreeView m_cTree= new TreeView();

		/** How many changes to apply incrementally before rebuilding the whole tree instead. */
		const int MaxChangesApplied= 256;

		readonly NWN2ResourceKind m_cKind;
		NWN2Campaign m_cCampaign;
		NWN2GameModule m_cModule;

		/** The tags of the nodes that are expanded, so that a rebuild opens them again. */
		readonly HashSet< object > m_cOpen= new HashSet< object >();

		bool m_bRebuildAll;
		/** Set while Rename begins the edit of a node's label. */
		bool m_bRenaming;
		/** What should become selected the next time that the tree rebuilds. */
		object m_oSelectNext;

		/** The changes that are waiting to be applied one at a time on the thread of the tree. */
		struct Change {
			internal INWN2FileResource File;
			internal bool Added;
		}
		readonly ConcurrentQueue< Change > m_cChanges= new ConcurrentQueue< Change >();

		readonly Dictionary< INWN2FileResource, TreeNode > m_cFileNodes= new Dictionary< INWN2FileResource, TreeNode >();
		readonly Dictionary< object, TreeNode > m_cFolderNodes= new Dictionary< object, TreeNode >();

		/** Those same folder nodes by path, so that a repository adopted from a pack finds the node of its folder. */
		readonly Dictionary< string, TreeNode > m_cFolderPaths= new Dictionary< string, TreeNode >( StringComparer.OrdinalIgnoreCase );

		int m_iApplyQueued;
		bool m_bInUpdate;
		readonly FilterBox m_cFilter= new FilterBox();
		/** What is actually on screen: the tree itself, or its matches when a filter is typed. */
		TreeView m_cShown;
		readonly TreeView m_cMatches= new TreeView();

		/** Tells all the resource trees that one module's folders changed, and that each should rebuild then. */
		static event Action ms_FoldersChanged;

		/** The campaign whose resources are shown, if any. */
		public NWN2Campaign Campaign {
			get { return m_cCampaign; }
			set {
				// The old container is unhooked before the field changes; a null on either side is
				// skipped.
				Listen( m_cCampaign, value );
				m_cCampaign= value;
				RebuildNowOrSoon();
			}
		}

		/** The module whose resources are shown, if any. */
		public NWN2GameModule Module {
			get { return m_cModule; }
			set {
				Listen( m_cModule, value );
				// The top node's label carries the module's name, which a save under a new name changes.
				if ( m_cModule != null )
					m_cModule.NameChanged-= HandleModuleNameChanged;
				if ( value != null )
					value.NameChanged+= HandleModuleNameChanged;
				m_cModule= value;
				RebuildNowOrSoon();
			}
		}

		void HandleModuleNameChanged( object oSender,NameChangedEventArgs eArgs ) {
			RebuildNowOrSoon();
		}

		public NWN2ResourceTree( NWN2ResourceKind cKind ) {
			m_cKind= cKind;
			m_cTree.Dock= DockStyle.Fill;
			m_cTree.HideSelection= false;
			m_cTree.LabelEdit= true;
			// Expansion is remembered only for the main tree. The matches view is fully expanded
			// each time it is filled.
			m_cTree.AfterExpand+= delegate(object oSender,TreeViewEventArgs eArgs) { m_cOpen.Add( eArgs.Node.Tag ); };
			m_cTree.AfterCollapse+= delegate(object oSender,TreeViewEventArgs eArgs) { m_cOpen.Remove( eArgs.Node.Tag ); };
			m_cMatches.Dock= DockStyle.Fill;
			m_cMatches.HideSelection= false;
			m_cMatches.LabelEdit= true;
			m_cMatches.Visible= false;
			m_cShown= m_cTree;
			MakeMenu();
			HookCommands( m_cTree );
			HookCommands( m_cMatches );
			Controls.Add( m_cTree );
			Controls.Add( m_cMatches );
			m_cFilter.Dock= DockStyle.Top;
			m_cFilter.FilterChanged+= delegate { ShowFilter(); };
			Controls.Add( m_cFilter );
			// The static event keeps a reference to this tree, so it is removed on dispose.
			ms_FoldersChanged+= RebuildNowOrSoon;
			Disposed+= delegate { ms_FoldersChanged-= RebuildNowOrSoon; };
		}

		void MakeMenu() {
			m_cFileItems.Add( Item( "menuItemOpen", delegate { Open(); } ) );
			m_cFileItems[ 0 ].DefaultItem= true;
			m_cAddItem= Item( "menuItemAdd", delegate { AddHere(); } );
			// The submenu has no click of its own; it is filled each time the menu pops up.
			m_cTemplateItem= Item( "menuItemAddFromTemplate", null );
			m_cFolderItem= new MenuItem( Say("ES_NWN2ResourceTree_AddFolder"), delegate { AddFolderHere(); } );
			m_cMenu.MenuItems.Add( m_cFolderItem );
			m_cFileItems.Add( Item( "menuItemDuplicate", delegate { Duplicate(); } ) );
			if ( m_cKind.SavesAsTemplate )
				m_cFileItems.Add( Item( "menuItemSaveAsTemplate", delegate { SaveAsTemplate(); } ) );
			m_cFileItems.Add( Item( "menuItemRename", delegate { Rename(); } ) );
			m_cFileItems.Add( Item( "menuItemRemove", delegate { Remove(); } ) );
			m_cFileItems.Add( Item( "menuItemProperties", delegate { ShowProperties( false ); } ) );
			m_cFileItems.Add( Item( "menuItemPropertiesFloating", delegate { ShowProperties( true ); } ) );
			m_cMenu.Popup+= HandleMenuPopup;
		}

		MenuItem Item( string sName,EventHandler cClick ) {
			MenuItem cItem= new MenuItem( m_cKind.MenuText.GetString( sName + ".Text" ) );
			if ( cClick != null )
				cItem.Click+= cClick;
			m_cMenu.MenuItems.Add( cItem );
			return cItem;
		}

		void HookCommands( TreeView cTree ) {
			cTree.ContextMenu= m_cMenu;
			cTree.NodeMouseClick+= HandleNodeMouseClick;
			cTree.NodeMouseDoubleClick+= delegate { Open(); };
			cTree.AfterSelect+= HandleAfterSelect;
			cTree.KeyDown+= HandleKeyDown;
			// Only file nodes can be renamed in place; top and folder nodes refuse the edit. Mono begins
			// an edit at once on a click on the selected node, so that a double click can't open it:
			// only Rename begins one.
			cTree.BeforeLabelEdit+= delegate(object oSender,NodeLabelEditEventArgs eArgs) { eArgs.CancelEdit= FileOf( eArgs.Node ) == null || !m_bRenaming; };
			cTree.AfterLabelEdit+= HandleAfterLabelEdit;
		}

		void HandleMenuPopup( object oSender,EventArgs eArgs ) {
			// Mono pops the menu up before the click that selects the node under the mouse.
			m_cShown.SelectedNode= m_cShown.GetNodeAt( m_cShown.PointToClient( MousePosition ) ) ?? m_cShown.SelectedNode;
			TreeNode cNode= m_cShown.SelectedNode;
			bool bOnFile= FileOf( cNode ) != null;
			foreach ( MenuItem cItem in m_cFileItems )
				cItem.Enabled= bOnFile;
			m_cAddItem.Enabled= cNode != null;
			m_cFolderItem.Enabled= CanHoldFolders( cNode );
			FillTemplates( cNode != null );
		}

		/** Fills the submenu with one entry per template of this kind that is on disk. */
		void FillTemplates( bool bOnNode ) {
			m_cTemplateItem.MenuItems.Clear();
			MenuItem[] aTemplates= CommonUtils.CreateMenuItemsForFiles( "*." + m_cKind.Extension, IxvaBexMainForm.TemplatesDirectory );
			// No templates, or no selected node, disables the submenu.
			m_cTemplateItem.Enabled= bOnNode && aTemplates != null && aTemplates.Length > 0;
			if ( !m_cTemplateItem.Enabled )
				return;
			foreach ( MenuItem cItem in aTemplates )
				cItem.Click+= HandleTemplateClick;
			m_cTemplateItem.MenuItems.AddRange( aTemplates );
		}

		void HandleNodeMouseClick( object oSender,TreeNodeMouseClickEventArgs eArgs ) {
			// A right click selects the node too, so the context menu acts on the node under the
			// mouse.
			m_cShown.SelectedNode= eArgs.Node;
			if ( eArgs.Button == MouseButtons.Left )
				ShowProperties( false );
		}

		/** The keyboard selects but doesn't click: the properties show with Up and Down alone too. */
		void HandleAfterSelect( object oSender,TreeViewEventArgs eArgs ) {
			// Mouse selections already show properties in NodeMouseClick, so this covers keyboard
			// moves only and avoids showing them twice.
			if ( eArgs.Action == TreeViewAction.ByKeyboard )
				ShowProperties( false );
		}

		void HandleKeyDown( object oSender,KeyEventArgs eArgs ) {
			// Only unmodified keys are handled. Unhandled keys return before being marked, so the
			// tree keeps its usual keys.
			if ( eArgs.Modifiers != Keys.None )
				return;
			switch ( eArgs.KeyCode ) {
				case Keys.Return:
					Open();
					break;
				case Keys.Delete:
					Remove();
					break;
				case Keys.F2:
					Rename();
					break;
				default:
					return;
			}
			// This stops the key from also reaching the tree's default handling.
			eArgs.Handled= true;
			eArgs.SuppressKeyPress= true;
		}

		/** The file that a node holds, if any. */
		static INWN2FileResource FileOf( TreeNode cNode ) {
			return cNode == null ? null : cNode.Tag as INWN2FileResource;
		}

		/** The campaign or module at the top of a node's branch. */
		static INWN2GameResourceContainer ContainerOf( TreeNode cNode ) {
			while ( cNode.Parent != null )
				cNode= cNode.Parent;
			return (INWN2GameResourceContainer)cNode.Tag;
		}

		/** The folder a new file goes into: the one that the node names, or else the container's own. */
		DirectoryResourceRepository FolderOf( TreeNode cNode ) {
			TreeNode cHint= FileOf( cNode ) == null ? cNode : cNode.Parent;
			// A top node's tag is the container, not a folder, so files added there go to the
			// container's own folder.
			return cHint.Tag as DirectoryResourceRepository ?? OwnFolder( (INWN2GameResourceContainer)cHint.Tag );
		}

		/** The module's own folder: the one it was opened with, not one that another module adopted. */
		static DirectoryResourceRepository OwnFolder( INWN2GameResourceContainer cContainer ) {
			// The mounted repository with the same path is preferred over the Repository object,
			// because folder nodes are keyed by the mounted one.
			return Mounted( cContainer, cContainer.Repository.DirectoryName ) ?? cContainer.Repository;
		}

		/** The folder of the container that mounts these files, if any, which is the one that opened with them. */
		static DirectoryResourceRepository Mounted( INWN2GameResourceContainer cContainer,string sPath ) {
			foreach ( object cRepository in cContainer.Repositories ) {
				DirectoryResourceRepository cFolder= cRepository as DirectoryResourceRepository;
				if ( cFolder != null && CampaignChoice.SameFolder( cFolder.DirectoryName,sPath ) )
					return cFolder;
			}
			return null;
		}

		void Open() {
			INWN2FileResource cFile= FileOf( m_cShown.SelectedNode );
			if ( cFile != null )
				IxvaBexMainForm.App.ShowResource( cFile );
		}

		void AddHere() {
			TreeNode cNode= m_cShown.SelectedNode;
			if ( cNode != null )
				IxvaBexMainForm.App.ShowResource( AddTo( ContainerOf( cNode ),FolderOf( cNode ) ) );
		}

		/** Creates an empty file of this kind under a new name. */
		internal INWN2FileResource AddTo( INWN2GameResourceContainer cContainer,DirectoryResourceRepository cFolder ) {
			INWN2FileResource cFile= m_cKind.Make( cContainer.GetTemporaryName( m_cKind.ModuleType ),cFolder ?? OwnFolder( cContainer ) );
			// The selection is set before AddResource, because the insert event's apply is what
			// selects the new node.
			m_oSelectNext= cFile;
			cContainer.AddResource( cFile );
			return cFile;
		}

		//-------------------------------------------------------------------------------------------------
		//Folders
		//-------------------------------------------------------------------------------------------------

		/** Only a top node: a campaign, or a module stored in a folder. */
		static bool CanHoldFolders( TreeNode cNode ) {
			if ( cNode == null || cNode.Parent != null )
				return false;
			NWN2GameModule cModule= cNode.Tag as NWN2GameModule;
			return cNode.Tag is NWN2Campaign || ( cModule != null && cModule.LocationType == ModuleLocationType.Directory );
		}

		void AddFolderHere() {
			TreeNode cNode= m_cShown.SelectedNode;
			if ( !CanHoldFolders( cNode ) )
				return;
			OEIStringInputDialog cDialog= new OEIStringInputDialog();
			if ( cDialog.ShowMessageBox( string.Format( Say("ES_NWN2ResourceTree_FolderAsk"),cNode.Text ),Say("ES_Generic_MessageBox_Caption") ) == DialogResult.OK )
				AddFolder( (INWN2GameResourceContainer)cNode.Tag,cDialog.TextResult );
		}

		/** Creates one more folder inside the container's own and mounts it. */
		internal DirectoryResourceRepository AddFolder( INWN2GameResourceContainer cContainer,string sName ) {
			string sRoot= cContainer.Repository.DirectoryName;
			// The name is checked against the subfolders that exist on disk, not only the mounted
			// ones.
			string sProblem= ResourceFolderName.Problem( sName,Array.ConvertAll( Directory.GetDirectories( sRoot ),Path.GetFileName ) );
			if ( sProblem != null ) {
				Tell( Say( sProblem ) );
				return null;
			}
			DirectoryResourceRepository cFolder;
			try {
				cFolder= MountFolder( cContainer,Path.Combine( sRoot,sName.Trim() ) );
			} catch ( Exception e ) when ( e is IOException || e is UnauthorizedAccessException ) {
				Tell( string.Format( Say("ES_NWN2ResourceTree_FolderFailed"),e.Message ) );
				return null;
			}
			m_oSelectNext= cFolder;
			// The container is marked open so that the rebuild shows the new folder expanded into
			// view.
			m_cOpen.Add( cContainer );
			// The static event also rebuilds this tree. Every tree showing the same container then
			// sees the new folder.
			if ( ms_FoldersChanged != null )
				ms_FoldersChanged();
			return cFolder;
		}

		/** The campaign or the module mounts the folder at that path. */
		static DirectoryResourceRepository MountFolder( INWN2GameResourceContainer cContainer,string sPath ) {
			NWN2Campaign cCampaign= cContainer as NWN2Campaign;
			return cCampaign == null ? ((NWN2GameModule)cContainer).MountFolder( sPath ) : cCampaign.MountFolder( sPath );
		}

		void Tell( string sText ) {
			MessageBox.Show( this,sText,Say("ES_Generic_MessageBox_Caption"),MessageBoxButtons.OK,MessageBoxIcon.Warning );
		}

		//-------------------------------------------------------------------------------------------------
		//The template and the copy
		//-------------------------------------------------------------------------------------------------

		void HandleTemplateClick( object oSender,EventArgs eArgs ) {
			TreeNode cNode= m_cShown.SelectedNode;
			// The menu text is the template's file name without its extension.
			string sPath= Path.Combine( IxvaBexMainForm.TemplatesDirectory,( (MenuItem)oSender ).Text + "." + m_cKind.Extension );
			INWN2GameResourceContainer cContainer= ContainerOf( cNode );
			object oTemplate= IxvaBexMainForm.App.CreateResourceFromTemplate( sPath,cContainer,FolderOf( cNode ) );
			m_oSelectNext= oTemplate;
			IxvaBexMainForm.App.ShowResource( oTemplate );
		}

		void Duplicate() {
			TreeNode cNode= m_cShown.SelectedNode;
			INWN2FileResource cFile= FileOf( cNode );
			if ( cFile == null )
				return;
			INWN2GameResourceContainer cContainer= ContainerOf( cNode );
			//So that the copy is of the latest of the edits.
			IxvaBexMainForm.App.GetViewerForResource( cFile )?.SaveContents( false,default( OEIMessageBoxResult ) );
			DirectoryResourceRepository cFolder= FolderOf( cNode );
			string sName= cContainer.GetTemporaryName( m_cKind.ModuleType,cFile.Name );
			foreach ( IResourceEntry cEntry in cFile.GetResourcesToExport() )
				cFolder.CopyResource( cEntry,new OEIResRef( sName ) );
			// The resource is added only after its data is copied, so the insert event finds
			// complete files.
			cContainer.AddResource( m_cKind.Make( sName,cFolder ) );
		}

		void Rename() {
			if ( FileOf( m_cShown.SelectedNode ) == null )
				return;
			m_bRenaming= true;
			m_cShown.SelectedNode.BeginEdit();
			m_bRenaming= false;
		}

		void HandleAfterLabelEdit( object oSender,NodeLabelEditEventArgs eArgs ) {
			INWN2FileResource cFile= FileOf( eArgs.Node );
			// A null label means the edit ended without a change; an empty one names nothing.
			if ( string.IsNullOrEmpty( eArgs.Label ) || cFile == null ) {
				eArgs.CancelEdit= true;
				return;
			}
			INWN2GameResourceContainer cContainer= ContainerOf( eArgs.Node );
			string sProblem= NameProblem( cContainer,eArgs.Label );
			if ( sProblem != null ) {
				eArgs.CancelEdit= true;
				MessageBox.Show( sProblem,Say("ES_Generic_MessageBox_Caption"),MessageBoxButtons.OK,MessageBoxIcon.Error );
				return;
			}
			m_oSelectNext= cFile;
			// Setting Name raises NameChanged, which rebuilds this node. The pending selection
			// then selects the new one.
			cFile.Name= eArgs.Label;
			IxvaBexMainForm.App.RefreshAllPropertyGrids();
		}

		/** Why a name cannot be taken, phrased for this kind. */
		string NameProblem( INWN2GameResourceContainer cContainer,string sName ) {
			if ( sName.Length > MaxNameLength )
				return string.Format( Say("ES_NWN2ResourceList_NameTooLong"),MaxNameLength );
			if ( cContainer.IsNameOccupied( m_cKind.ModuleType,sName ) )
				return Say( m_cKind.NameTaken );
			return null;
		}

		void Remove() {
			TreeNode cNode= m_cShown.SelectedNode;
			INWN2FileResource cFile= FileOf( cNode );
			// Any answer but Cancel removes the file.
			if ( cFile != null && MessageBox.Show( Say( m_cKind.RemoveQuestion ),Say("ES_Generic_MessageBox_Caption"),MessageBoxButtons.OKCancel,MessageBoxIcon.Warning ) != DialogResult.Cancel )
				ContainerOf( cNode ).RemoveResource( cFile );
		}

		void ShowProperties( bool bFloating ) {
			TreeNode cNode= m_cShown.SelectedNode;
			INWN2FileResource cFile= FileOf( cNode );
			if ( cFile != null )
				IxvaBexMainForm.App.CreateNewPropertyPanel( new object[]{ cFile.PropertyGridObject },
					ContainerOf( cNode ),bFloating,cFile.Name+" "+Say( m_cKind.PropertiesTitle ) );
		}

		/** Saves the selected script as a template. */
		void SaveAsTemplate() {
			NWN2GameScript cScript= FileOf( m_cShown.SelectedNode ) as NWN2GameScript;
			if ( cScript == null )
				return;
			try {
				SaveAsTemplate( cScript );
			} catch ( Exception cException ) {
				TORMERENExceptionLogger.LogException( cException );
				MessageBox.Show( Say("ES_NWN2ModuleScriptList_SaveAsTemplate_Error"),Say("ES_Generic_MessageBox_Caption"),
					MessageBoxButtons.OK,MessageBoxIcon.Error );
			}
		}

		static void SaveAsTemplate( NWN2GameScript cScript ) {
			OEIStringInputDialog cDialog= new OEIStringInputDialog();
			if ( cDialog.ShowMessageBox( Say("ES_NWN2ModuleScriptList_SaveAsTemplate_OverwriteFile"),Say("ES_Generic_MessageBox_Caption") ) != DialogResult.OK )
				return;
			string sName= Path.GetFileNameWithoutExtension( CommonUtils.StripIllegalPathChars( cDialog.TextResult ) );
			// A name that is empty after stripping illegal characters saves nothing.
			if ( sName == string.Empty )
				return;
			sName+= ".nss";
			string sPath= Path.Combine( Path.Combine( ResourceManager.Instance.BaseDirectory,"IxvaBex/Templates" ),sName );
			// Only Yes overwrites an existing template; No and Cancel both keep it.
			if ( File.Exists( sPath ) && MessageBox.Show( string.Format( Say("ES_NWN2ModuleScriptList_SaveAsTemplate_OverwritePrompt"),sName ),
				Say("ES_Generic_MessageBox_Caption"),MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning ) != DialogResult.Yes )
				return;
			File.WriteAllText( sPath,cScript.Data );
		}

		/** Asks whether something goes to the campaign or to the module when there is a campaign; null when cancelled. */
		internal static INWN2GameResourceContainer AskWhere( IWin32Window cOwner ) {
			NWN2Campaign cCampaign= NWN2CampaignManager.Instance.ActiveCampaign;
			NWN2GameModule cModule= IxvaBexMainForm.App.Module;
			if ( cCampaign == null )
				return cModule;
			using ( Form cBox= WhereDialog( TopLabel( cCampaign ),TopLabel( cModule ) ) )
				switch ( cBox.ShowDialog( cOwner ) ) {
					case DialogResult.Yes:
						return cCampaign;
					case DialogResult.No:
						return cModule;
					default:
						return null;
				}
		}

		static Form WhereDialog( string sCampaign,string sModule ) {
			Form cDialog= new Form {
				Name= "NWN2ResourceTreeWhere", Text= Say("ES_Generic_MessageBox_Caption"), FormBorderStyle= FormBorderStyle.FixedDialog,
				StartPosition= FormStartPosition.CenterParent, MinimizeBox= false, MaximizeBox= false, ShowInTaskbar= false,
				AutoSize= true, AutoSizeMode= AutoSizeMode.GrowAndShrink
			};
			FlowLayoutPanel cButtons= Row( FlowDirection.LeftToRight );
			cButtons.Controls.Add( WhereButton( sCampaign,DialogResult.Yes ) );
			cButtons.Controls.Add( WhereButton( sModule,DialogResult.No ) );
			Button cCancel= WhereButton( Say("ES_NWN2ResourceTree_Cancel"),DialogResult.Cancel );
			cButtons.Controls.Add( cCancel );
			// Esc and the close box then return Cancel.
			cDialog.CancelButton= cCancel;
			FlowLayoutPanel cColumn= Row( FlowDirection.TopDown );
			cColumn.Padding= new Padding( 10 );
			Label cLabel= new Label { Text= Say("ES_NWN2ResourceTree_Where"), AutoSize= true, Margin= new Padding( 3,3,3,10 ) };
			cColumn.Controls.Add( cLabel );
			cColumn.Controls.Add( cButtons );
			cDialog.Controls.Add( cColumn );
			return cDialog;
		}

		static FlowLayoutPanel Row( FlowDirection eDirection ) {
			return new FlowLayoutPanel { FlowDirection= eDirection, WrapContents= false, AutoSize= true, AutoSizeMode= AutoSizeMode.GrowAndShrink };
		}

		static readonly Size ButtonSize= new Size( 75,23 );

		static Button WhereButton( string sText,DialogResult eResult ) {
			return new Button { Text= sText, DialogResult= eResult, AutoSize= true, MinimumSize= ButtonSize };
		}

		//-------------------------------------------------------------------------------------------------
		//Keeping the tree up with its containers
		//-------------------------------------------------------------------------------------------------

		/** Holds off the tree's updates until EndUpdate, which rebuilds it. */
		public void BeginUpdate() {
			m_bInUpdate= true;
		}

		public void EndUpdate() {
			m_bInUpdate= false;
			RebuildNowOrSoon();
		}

		protected override void OnLoad( EventArgs e ) {
			base.OnLoad( e );
			Rebuild();
		}

		/** The containers may raise their changes on another thread, so they are queued for this one. */
		void Listen( INWN2GameResourceContainer cOld,INWN2GameResourceContainer cNew ) {
			if ( cOld != null ) {
				OEIDictionaryWithEvents cFiles= m_cKind.Files( cOld );
				cFiles.Inserted-= HandleFileAdded;
				cFiles.Removed-= HandleFileRemoved;
				cFiles.Cleared-= HandleFilesCleared;
			}
			if ( cNew != null ) {
				OEIDictionaryWithEvents cFiles= m_cKind.Files( cNew );
				cFiles.Inserted+= HandleFileAdded;
				cFiles.Removed+= HandleFileRemoved;
				cFiles.Cleared+= HandleFilesCleared;
				// A newly shown container starts expanded.
				m_cOpen.Add( cNew );
			}
		}

		void HandleFileAdded( OEIDictionaryWithEvents cFiles,object oKey,object oValue ) {
			Enqueue( oValue as INWN2FileResource,true );
		}

		void HandleFileRemoved( OEIDictionaryWithEvents cFiles,object oKey,object oValue ) {
			Enqueue( oValue as INWN2FileResource,false );
		}

		void HandleFilesCleared( OEIDictionaryWithEvents cFiles ) {
			m_bRebuildAll= true;
			QueueApply();
		}

		/// <summary>
		/// A rename is applied as a remove and then an add, so the node is rebuilt with its new
		/// text at its sorted place.
		/// </summary>
		void HandleNameChanged( object oSender,NameChangedEventArgs eArgs ) {
			INWN2FileResource cFile= eArgs.Item as INWN2FileResource;
			Enqueue( cFile,false );
			Enqueue( cFile,true );
		}

		void Enqueue( INWN2FileResource cFile,bool bAdded ) {
			// Changes are dropped while there is no handle or while updates are held, because
			// OnLoad or EndUpdate rebuilds everything anyway.
			if ( cFile == null || !IsHandleCreated || m_bInUpdate )
				return;
			Change cChange;
			cChange.File= cFile;
			cChange.Added= bAdded;
			m_cChanges.Enqueue( cChange );
			QueueApply();
		}

		void RebuildNowOrSoon() {
			// On the tree's thread with a handle, the rebuild runs at once. Otherwise it is
			// deferred to the queued apply or to OnLoad.
			if ( IsHandleCreated && !InvokeRequired )
				Rebuild();
			else {
				m_bRebuildAll= true;
				QueueApply();
			}
		}

		void QueueApply() {
			// At most one ApplyChanges is pending at a time. Without a handle nothing is invoked,
			// and OnLoad's rebuild covers what was missed.
			if ( IsHandleCreated && Interlocked.Exchange( ref m_iApplyQueued,1 ) == 0 )
				BeginInvoke( (MethodInvoker)ApplyChanges );
		}

		void ApplyChanges() {
			// The flag is cleared before any work, so a change queued while this pass runs
			// schedules one more pass instead of waiting behind a pass already under way.
			Interlocked.Exchange( ref m_iApplyQueued,0 );
			if ( m_bInUpdate )
				return;
			// Past 256 pending changes, or after a clear, one full rebuild replaces the one-by-one
			// inserts.
			if ( m_bRebuildAll || m_cChanges.Count > MaxChangesApplied ) {
				Rebuild();
				return;
			}
			m_cTree.BeginUpdate();
			try {
				Change cChange;
				while ( m_cChanges.TryDequeue( out cChange ) ) {
					// A file whose folder has no node cannot be placed here, so the whole tree is
					// rebuilt. The rebuild puts such a file under its top node.
					if ( !Apply( cChange ) ) {
						Rebuild();
						return;
					}
				}
				SelectMade();
			} finally {
				m_cTree.EndUpdate();
			}
			RefreshMatches();
		}

		bool Apply( Change cChange ) {
			TreeNode cNode;
			bool bShown= m_cFileNodes.TryGetValue( cChange.File,out cNode );
			if ( !cChange.Added ) {
				if ( bShown ) {
					// The name handler is unhooked together with the node, so a removed file no
					// longer queues changes.
					cChange.File.NameChanged-= HandleNameChanged;
					m_cFileNodes.Remove( cChange.File );
					cNode.Remove();
				}
				return true;
			}
			// A file already shown is not added twice, so a repeated insert event is harmless.
			if ( bShown )
				return true;
			TreeNode cFolder= FolderNodeOf( cChange.File );
			if ( cFolder == null )
				return false;
			InsertSorted( cFolder.Nodes,FileNode( cChange.File ) );
			return true;
		}

		/** The node of the folder that a file lives in, or the container's top node for its own folder. */
		TreeNode FolderNodeOf( INWN2FileResource cFile ) {
			// A file with no resource or repository has no folder node. When adding, it falls to
			// the top node, or it forces a rebuild.
			DirectoryResourceRepository cFolder= cFile.Resource == null ? null : cFile.Resource.Repository as DirectoryResourceRepository;
			TreeNode cNode= null;
			// A repository object not seen before is matched by its path, then cached under the
			// object for the next lookup.
			if ( cFolder != null && !m_cFolderNodes.TryGetValue( cFolder,out cNode ) && m_cFolderPaths.TryGetValue( FullFolder( cFolder.DirectoryName ),out cNode ) )
				m_cFolderNodes[ cFolder ]= cNode;
			return cNode;
		}

		/// <summary>
		/// Folder nodes always come first, so the binary search covers only the files after them.
		/// It finds the first name greater than the new one, so an equal name goes after the
		/// existing one. Example: with one folder and then files "a" and "c", inserting "b"
		/// searches 1..3 and inserts at 2.
		/// </summary>
		static void InsertSorted( TreeNodeCollection cNodes,TreeNode cNode ) {
			int iFiles= 0;
			while ( iFiles < cNodes.Count && FileOf( cNodes[ iFiles ] ) == null )
				++iFiles;
			int iLow= iFiles;
			int iHigh= cNodes.Count;
			while ( iLow < iHigh ) {
				int iMid= ( iLow+iHigh ) / 2;
				if ( string.Compare( cNodes[ iMid ].Text,cNode.Text,StringComparison.CurrentCultureIgnoreCase ) > 0 )
					iHigh= iMid;
				else
					iLow= iMid+1;
			}
			cNodes.Insert( iLow,cNode );
		}

		/// <summary>
		/// The pending selection is kept until its file's node exists. Only files are picked here;
		/// folders are picked by the rebuild.
		/// </summary>
		void SelectMade() {
			TreeNode cNode;
			INWN2FileResource cFile= m_oSelectNext as INWN2FileResource;
			if ( cFile != null && m_cFileNodes.TryGetValue( cFile,out cNode ) ) {
				m_cTree.SelectedNode= cNode;
				m_oSelectNext= null;
			}
		}

		void Rebuild() {
			if ( m_bInUpdate )
				return;
			m_bRebuildAll= false;
			//This pass builds everything, so whatever has been changed never needs to be built on top of it.
			Change cDrained;
			// The rebuild reads the containers as they are now, so queued changes are already in
			// it. Applying them later would duplicate nodes.
			while ( m_cChanges.TryDequeue( out cDrained ) ) { }
			// A pending selection wins over the current one. Tags are compared by reference, so
			// the same objects are found again in the new nodes.
			object oSelected= m_oSelectNext ?? m_cTree.SelectedNode?.Tag;
			m_oSelectNext= null;
			m_cTree.BeginUpdate();
			try {
				Unwatch();
				m_cTree.Nodes.Clear();
				AddTop( m_cCampaign );
				AddTop( m_cModule );
				Restore( m_cTree.Nodes,oSelected );
			} finally {
				m_cTree.EndUpdate();
			}
			RefreshMatches();
		}

		//-------------------------------------------------------------------------------------------------
		//The filter
		//-------------------------------------------------------------------------------------------------

		/** The tree, or its matches when the user is typing a filter. */
		void ShowFilter() {
			//The selection is kept while the list changes under it.
			object oSelected= m_cShown.SelectedNode?.Tag;
			if ( m_cFilter.Query.IsEmpty ) {
				// If the selected item is not in the tree, the tree's current selection stays.
				m_cTree.SelectedNode= NodeOf( m_cTree.Nodes,oSelected ) ?? m_cTree.SelectedNode;
				ShowTree( m_cTree,m_cMatches );
			} else {
				FillMatches( oSelected );
				ShowTree( m_cMatches,m_cTree );
			}
		}

		void ShowTree( TreeView cShow,TreeView cHide ) {
			m_cShown= cShow;
			cShow.Visible= true;
			cHide.Visible= false;
		}

		/** Whatever the open filter shows has to rebuild with the tree under it. */
		void RefreshMatches() {
			if ( m_cShown == m_cMatches )
				FillMatches( m_cMatches.SelectedNode?.Tag );
		}

		void FillMatches( object oSelected ) {
			m_cMatches.BeginUpdate();
			try {
				m_cMatches.Nodes.Clear();
				foreach ( TreeNode cGroup in m_cTree.Nodes ) {
					TreeNode cMatches= MatchesIn( cGroup );
					// A container with no matches still shows its top node, with nothing under it.
					m_cMatches.Nodes.Add( cMatches ?? Copy( cGroup ) );
				}
				m_cMatches.ExpandAll();
				// A null or missing tag clears the matches' selection.
				m_cMatches.SelectedNode= NodeOf( m_cMatches.Nodes,oSelected );
			} finally {
				m_cMatches.EndUpdate();
			}
		}

		/** The copy of a folder with only what matches in it; null when nothing in the folder does. A folder's own name does not pick it. */
		TreeNode MatchesIn( TreeNode cFolder ) {
			TreeNode cShown= null;
			foreach ( TreeNode cNode in cFolder.Nodes ) {
				// Folders recurse, and only file names are tested against the query.
				TreeNode cMatches= FileOf( cNode ) == null ? MatchesIn( cNode ) : m_cFilter.Query.Matches( new string[]{ cNode.Text } ) ? Copy( cNode ) : null;
				if ( cMatches == null )
					continue;
				// A folder is copied only once it holds at least one match.
				cShown= cShown ?? Copy( cFolder );
				cShown.Nodes.Add( cMatches );
			}
			return cShown;
		}

		/** A node with the same text and tag, without children of its own. */
		static TreeNode Copy( TreeNode cNode ) {
			return new TreeNode( cNode.Text ) { Tag= cNode.Tag };
		}

		static TreeNode NodeOf( TreeNodeCollection cNodes,object oTag ) {
			if ( oTag == null )
				return null;
			foreach ( TreeNode cNode in cNodes ) {
				TreeNode cFound= cNode.Tag == oTag ? cNode : NodeOf( cNode.Nodes,oTag );
				if ( cFound != null )
					return cFound;
			}
			return null;
		}

		void Unwatch() {
			foreach ( INWN2FileResource cFile in m_cFileNodes.Keys )
				cFile.NameChanged-= HandleNameChanged;
			m_cFileNodes.Clear();
			m_cFolderNodes.Clear();
			m_cFolderPaths.Clear();
		}

		/** The label of a campaign's or a module's top node. */
		internal static string TopLabel( INWN2GameResourceContainer cContainer ) {
			NWN2Campaign cCampaign= cContainer as NWN2Campaign;
			return cCampaign == null
				? string.Format( Say("ES_NWN2ResourceTree_Module"),((NWN2GameModule)cContainer).Name )
				: string.Format( Say("ES_NWN2ResourceTree_Campaign"),cCampaign.Name );
		}

		void AddTop( INWN2GameResourceContainer cContainer ) {
			// A container without a repository gets no node.
			if ( cContainer?.Repository == null )
				return;
			TreeNode cTop= new TreeNode( TopLabel( cContainer ) );
			cTop.Tag= cContainer;
			// Folders are added before files, so that each file finds its folder's node.
			AddFolders( cContainer,cTop );
			AddFiles( cContainer,cTop );
			m_cTree.Nodes.Add( cTop );
		}

		/** The folders before the files, sorted by their paths. */
		void AddFolders( INWN2GameResourceContainer cContainer,TreeNode cTop ) {
			string sTop= FullFolder( cContainer.Repository.DirectoryName );
			// The top node is registered by object and by path, so both the container's repository
			// and folders directly beneath it resolve.
			m_cFolderNodes[ cContainer.Repository ]= cTop;
			m_cFolderPaths[ sTop ]= cTop;
			foreach ( DirectoryResourceRepository cFolder in SortedFolders( cContainer ) ) {
				string sPath= FullFolder( cFolder.DirectoryName );
				TreeNode cNode;
				//The one that the game or the campaign was opened with already has a node, named by their own name for it.
				if ( !m_cFolderPaths.TryGetValue( sPath,out cNode ) )
					cNode= AddFolder( m_cFolderPaths,cFolder,sPath,sTop );
				if ( cNode != null )
					m_cFolderNodes[ cFolder ]= cNode;
			}
		}

		static List< DirectoryResourceRepository > SortedFolders( INWN2GameResourceContainer cContainer ) {
			List< DirectoryResourceRepository > cFolders= new List< DirectoryResourceRepository >();
			foreach ( object cRepository in cContainer.Repositories ) {
				DirectoryResourceRepository cFolder= cRepository as DirectoryResourceRepository;
				if ( cFolder != null )
					cFolders.Add( cFolder );
			}
			//A folder sorts before the folders inside it, so that their parent's node is already there.
			cFolders.Sort( delegate( DirectoryResourceRepository cA,DirectoryResourceRepository cB ) {
				return string.Compare( FullFolder( cA.DirectoryName ),FullFolder( cB.DirectoryName ),StringComparison.OrdinalIgnoreCase );
			} );
			return cFolders;
		}

		/** The folder at a path, as a node of its own, or none when it is not inside the folder of the top node. */
		static TreeNode AddFolder( Dictionary< string,TreeNode > cByPath,DirectoryResourceRepository cFolder,string sPath,string sRoot ) {
			TreeNode cParent;
			// Only a folder strictly inside the top folder whose parent folder already has a node
			// gets a node. Any other folder gets none, and its files fall back to the top node.
			if ( !sPath.StartsWith( sRoot+"\\",StringComparison.OrdinalIgnoreCase ) || !cByPath.TryGetValue( Path.GetDirectoryName( sPath ),out cParent ) )
				return null;
			TreeNode cNode= new TreeNode( Path.GetFileName( sPath ) );
			cNode.Tag= cFolder;
			cParent.Nodes.Add( cNode );
			cByPath[ sPath ]= cNode;
			return cNode;
		}

		/** The key a folder is found by: whether its path was spelled with the "\" at the end does not matter. */
		internal static string FullFolder( string sPath ) {
			// For example, "C:\Mod\" and "C:\Mod" both become "C:\Mod". GetFullPath also resolves
			// relative segments.
			return Path.GetFullPath( sPath ).TrimEnd( Path.DirectorySeparatorChar );
		}

		void AddFiles( INWN2GameResourceContainer cContainer,TreeNode cTop ) {
			List< INWN2FileResource > cFiles= Snapshot( cContainer );
			cFiles.Sort( delegate( INWN2FileResource cA,INWN2FileResource cB ) {
				return string.Compare( cA.Name,cB.Name,StringComparison.CurrentCultureIgnoreCase );
			} );
			foreach ( INWN2FileResource cFile in cFiles )
				( FolderNodeOf( cFile ) ?? cTop ).Nodes.Add( FileNode( cFile ) );
		}

		TreeNode FileNode( INWN2FileResource cFile ) {
			TreeNode cNode= new TreeNode( cFile.Name );
			cNode.Tag= cFile;
			cFile.NameChanged+= HandleNameChanged;
			m_cFileNodes[ cFile ]= cNode;
			return cNode;
		}

		List< INWN2FileResource > Snapshot( INWN2GameResourceContainer cContainer ) {
			List< INWN2FileResource > cFiles= new List< INWN2FileResource >();
			try {
				// If the dictionary changes on another thread mid-enumeration, the files read so
				// far are shown and a full rebuild is queued to catch up.
				foreach ( DictionaryEntry cItem in m_cKind.Files( cContainer ) ) {
					INWN2FileResource cFile= cItem.Value as INWN2FileResource;
					if ( cFile != null )
						cFiles.Add( cFile );
				}
			} catch ( InvalidOperationException ) {
				m_bRebuildAll= true;
				QueueApply();
			}
			return cFiles;
		}

		void Restore( TreeNodeCollection cNodes,object oSelected ) {
			foreach ( TreeNode cNode in cNodes ) {
				if ( oSelected != null && cNode.Tag == oSelected )
					m_cTree.SelectedNode= cNode;
				if ( cNode.Nodes.Count != 0 ) {
					if ( m_cOpen.Contains( cNode.Tag ) )
						cNode.Expand();
					Restore( cNode.Nodes,oSelected );
				}
			}
		}

		static string Say( string sName ) {
			return RMManager.GetString( typeof(NWN2ResourceTree),sName );
		}
	}
}
