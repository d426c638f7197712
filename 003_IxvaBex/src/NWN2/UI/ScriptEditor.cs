/*
 * Sets up a script syntax editor and builds the grouping used by its resource pickers.
 * ScriptEditor attaches popup-menu and font watching to each instance. ScriptPickGroups maps each
 * directory repository of the app's module and the active campaign to a named, ordered group, and
 * sends every other resource to one shared game group.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using QWhale.Editor;

using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// Syntax editor for scripts, used by the Toolset.
	/// </summary>
	internal sealed class ScriptEditor : SyntaxEdit
	{
		//************************************************************************
		public ScriptEditor( IContainer cContainer )
			: base( cContainer )
		{
			//right-click menu copy-paste etc
			EditorPopups.Watch( this );
		}

		//************************************************************************
		protected override void OnFontChanged( EventArgs e )
		{
			// The field initializer ran before the base constructor, so the snapshot predates any
			// font the base sets. Only the first font change passes that snapshot; every later
			// change passes null.
			EditorFonts.Watch( this, m_cFontsBefore );
			m_cFontsBefore = null;

			base.OnFontChanged( e );
		}

		//************************************************************************
		/// <remarks>
		/// Fonts taken before the base class changes our font.
		/// </remarks>
		private HashSet<uint> m_cFontsBefore = EditorFonts.FontsNow();
	}

	//****************************************************************************
	/// <summary>
	/// Provides grouping for the resource-pickers for a ScriptEditor.
	/// </summary>
	internal static class ScriptPickGroups
	{
		//************************************************************************
		private const int CampaignOrder = 0;
		/// <summary>
		/// Campaign and module folders sit at even orders, and their subfolders take that order
		/// plus one. This gives campaign 0, campaign subfolders 1, module 2, module subfolders 3
		/// and game 4.
		/// </summary>
		private const int ModuleOrder = 2;
		private const int GameOrder = 4;

		//************************************************************************
		internal static ResourcePickGrouping Make()
		{
			Dictionary<DaltaVex.IO.IResourceRepository,ResourcePickGroup> cGroups
			  = new Dictionary<DaltaVex.IO.IResourceRepository,ResourcePickGroup>();

			// The module is added first, so a repository that also belongs to the campaign keeps
			// its module group, because AddFolders skips keys already mapped. A missing app or
			// module passes null and adds nothing.
			AddFolders( cGroups, IxvaBexMainForm.App?.Module, ModuleOrder );
			AddFolders( cGroups, NWN2.Data.Campaign.NWN2CampaignManager.Instance.ActiveCampaign, CampaignOrder );

			ResourcePickGroup cGame = new ResourcePickGroup( GameOrder
			  , OEILocalization.RMManager.GetString( typeof( ScriptPickGroups ), "ES_ScriptPickGroups_Game" )
			  , true );

			// Entries with no repository, or with one not mapped above, fall into the game group.
			return new ResourcePickGrouping( cEntry =>
			  cEntry?.Repository!=null && cGroups.TryGetValue( cEntry.Repository, out ResourcePickGroup cGroup ) ? cGroup : cGame );
		}

		//************************************************************************
		/// <remarks>
		/// Map the directory repositories of cContainer to groups ordered by iOrder.
		/// </remarks>
		private static void AddFolders(
			Dictionary<DaltaVex.IO.IResourceRepository,ResourcePickGroup> cGroups,
			NWN2.Data.INWN2GameResourceContainer cContainer,
			int iOrder )
		{
			if ( cContainer?.Repository == null )
			{
				return;
			}

			//The container root
			string sContainerFolder = Views.NWN2ResourceTree.TopLabel( cContainer );

			//The full directory of the container's own repository
			string sContainerDirFull = Views.NWN2ResourceTree
				.FullFolder( cContainer.Repository.DirectoryName );

			foreach ( object oRepo in cContainer.Repositories )
			{
				DaltaVex.IO.DirectoryResourceRepository cRepo = oRepo as DaltaVex.IO.DirectoryResourceRepository;
				string sDirFull = cRepo == null ? null : Views.NWN2ResourceTree.FullFolder( cRepo.DirectoryName );

				// Repositories that are not directory repositories yield null and are skipped.
				if ( sDirFull == null || cGroups.ContainsKey( cRepo ) )
				{
					continue;  //skip unwanted or already done
				}

				// The paths are compared without regard to case, and the container's own directory
				// gets the plain container label.
				if ( string.Equals( sDirFull, sContainerDirFull, StringComparison.OrdinalIgnoreCase ) )
				{
					cGroups[ cRepo ] = new ResourcePickGroup( iOrder, sContainerFolder, false );
				}
				else if ( sDirFull.StartsWith( sContainerDirFull + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase ) )
				{
					// Example: a container at C:\Mod with a repository at C:\Mod\Scripts gives
					// order iOrder + 1 and the label sContainerFolder followed by \Scripts.
					// Appending the separator before StartsWith keeps C:\Mod2 from counting as
					// inside C:\Mod. Directories outside the container are left unmapped.
					cGroups[ cRepo ] = new ResourcePickGroup( 1 + iOrder
					  , sContainerFolder + sDirFull.Substring( sContainerDirFull.Length ), false );
				}
			}
		}
	}
}
