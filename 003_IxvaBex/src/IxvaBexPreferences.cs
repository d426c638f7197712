/*
 * Keeps the application's user settings as one shared object that holds a default instance of each
 * settings category, and moves them between memory and XML files in the settings folder. Startup
 * reads each category's file in turn. A missing or unreadable file leaves the in-memory values,
 * and a bad file is rewritten from them; then each category's static change event is raised so
 * listeners pick the values up. Window layout and main form placement live in a per-culture
 * subfolder. Plugin settings live one file per plugin under a Plugins subfolder and, like version
 * control settings, are loaded by separate public calls. Shutdown writes everything back, Reset
 * methods swap in fresh defaults, Apply re-raises the change events, and Delete removes the
 * category files.
 */
using System;
using System.IO;

using System.Xml;
using System.Xml.Serialization;


using System.Windows.Forms;

using DaltaVex.Utils;
using Crownwood.DotNetMagic.Docking;
using IxvaBex.Plugins;


namespace IxvaBex
{
	/// <summary>
	/// The shared instance is reached through Instance, and the protected constructor leaves only
	/// this class and subclasses able to create others.
	/// </summary>
	[Serializable]
	public class IxvaBexPreferences
	{
		/// <summary>
		/// Settable, so the shared object can be replaced wholesale; code that kept the old object
		/// keeps the old values.
		/// </summary>
		public static IxvaBexPreferences Instance
		{
			get { return ms_cInstance; }
			set { ms_cInstance = value; }
		}
		
		/// <summary>
		/// Created at type initialization with all-default categories; Startup then fills it from
		/// disk.
		/// </summary>
		private static IxvaBexPreferences ms_cInstance = new IxvaBexPreferences();
		
		protected IxvaBexPreferences()
		{
			
		}

		/// <summary>
		/// The loads replace the category fields first and only afterwards are the change events
		/// raised, so handlers see the loaded values. Version control and plugin settings are not
		/// read here; LoadVersionControlPreferences and LoadPluginPreferences must be called for
		/// those.
		/// </summary>
		public void Startup( DockingManager cDockingManager )
		{
			// CopyStock runs before the settings folder is checked, and its result is held until
			// after loading.
			bool installStock = LambSettings.CopyStock();
			// A missing settings folder skips every load and leaves all categories at their
			// defaults; the events below still fire.
			if ( Directory.Exists( AppFolder ) )
			{
				LoadWindowPreferences( cDockingManager );
				LoadGeneralPreferences();
				LoadConversationPreferences();
				LoadJournalPreferences();
				LoadScriptPreferences();
				LoadGraphicsPreferences();
				LoadPropertyGridPreferences();
			}
			
			// FirstStart runs after the loads, so it receives the General object read from disk
			// when that file existed rather than the initial default.
			if (installStock) LambSettings.FirstStart(General);
			
			
			// Runs on every start, with the same General object FirstStart may have just changed.
			LambLanguage.Keep(General);

			//sets all the preferences up
			if(IxvaBexGeneralPreferences.GeneralPreferencesChanged != null)
				IxvaBexGeneralPreferences.GeneralPreferencesChanged(this, System.EventArgs.Empty);
			// Each event is a static delegate field that stays null until something subscribes, so
			// each is checked before being invoked; here the sender is the whole preferences
			// object, whereas Apply passes the single category.
			if(IxvaBexConversationPreferences.ConversationViewerPreferencesChanged != null)
				IxvaBexConversationPreferences.ConversationViewerPreferencesChanged(this, System.EventArgs.Empty);
			if(IxvaBexJournalPreferences.JournalViewerPreferencesChanged != null)
				IxvaBexJournalPreferences.JournalViewerPreferencesChanged(this, System.EventArgs.Empty);
			if(IxvaBexScriptPreferences.ScriptViewerPreferencesChanged != null)
				IxvaBexScriptPreferences.ScriptViewerPreferencesChanged(this, System.EventArgs.Empty);
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(this, System.EventArgs.Empty);
			// The version control change event is not raised here; LoadVersionControlPreferences
			// raises it after reading its file.
			if(IxvaBexPropertyGridPreferences.PreferencesChanged != null)
				IxvaBexPropertyGridPreferences.PreferencesChanged(this, System.EventArgs.Empty);
		}
		
		/// <summary>
		/// Read from LambSettings on every access rather than stored, so each path built below
		/// follows whatever that returns at the time.
		/// </summary>
		static public string AppFolder
		{
			get { return LambSettings.Folder; }
		}
		/// <summary>
		/// For example a plugin named Foo keeps its settings in Plugins/Foo.xml under AppFolder.
		/// </summary>
		static public string PluginsFolder
		{
			get { return Path.Combine( AppFolder, "Plugins" ); }
		}
		
		/// <summary>
		/// Read only by Shutdown: when true, the window layout files are deleted instead of saved,
		/// so the next start finds no layout files and keeps the docking manager's own layout.
		/// </summary>
		public static bool ClearWindowPreferencesOnExit = false;

		public IxvaBexGeneralPreferences General
		{
			get { return m_cGeneralPreferences; }
		}
		public IxvaBexWindowPreferences Windows
		{
			get { return m_cWindowPreferences; }
		}
		public IxvaBexConversationPreferences Conversation
		{
			get { return m_cConversationPreferences; }
		}
		public IxvaBexJournalPreferences Journal
		{
			get { return m_cJournalPreferences; }
		}
		public IxvaBexScriptPreferences Script
		{
			get { return m_cScriptPreferences; }
		}
		/// <summary>
		/// Unlike the other categories, Graphics has a setter, so callers can swap it without
		/// ResetGraphicsPreferences.
		/// </summary>
		public IxvaBexGraphicsPreferences Graphics
		{
			get { return m_cGraphicsPreferences; }
			set { m_cGraphicsPreferences = value; }
		}

		public IxvaBexPropertyGridPreferences PropertyGrid
		{
			get { return m_cPropertyGridPreferences; }
		}

		public NWN2VersionControlManagerPreferences VersionControl
		{
			get { return m_cVCPreferences; }
		}

		/// <summary>
		/// Each category starts as a default instance; the Load methods replace one only when its
		/// file exists and its root element matches the expected type.
		/// </summary>
		private IxvaBexGeneralPreferences m_cGeneralPreferences = new IxvaBexGeneralPreferences();
		private IxvaBexWindowPreferences m_cWindowPreferences = new IxvaBexWindowPreferences();
		private IxvaBexConversationPreferences m_cConversationPreferences = new IxvaBexConversationPreferences();
		private IxvaBexJournalPreferences m_cJournalPreferences = new IxvaBexJournalPreferences();
		private IxvaBexScriptPreferences m_cScriptPreferences = new IxvaBexScriptPreferences();
		private IxvaBexGraphicsPreferences m_cGraphicsPreferences = new IxvaBexGraphicsPreferences();
		private IxvaBexPropertyGridPreferences m_cPropertyGridPreferences = new IxvaBexPropertyGridPreferences();
		private NWN2VersionControlManagerPreferences m_cVCPreferences = new NWN2VersionControlManagerPreferences();

		/// <summary>
		/// Reads the docking layout and main form placement from a culture folder, for example
		/// AppFolder/de-DE when the UI culture is de-DE, or straight from AppFolder when it is
		/// en-US.
		/// </summary>
		private void LoadWindowPreferences( DockingManager cDockingManager )
		{
			// join path with language unless it is english
			string aPath = AppFolder;
			if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name != "en-US")
				aPath = System.IO.Path.Combine(aPath, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
			
			string sDockConfigFile = Path.Combine( aPath, "WindowConfig.xml" );
			if ( File.Exists( sDockConfigFile ) == true )
			{
				// Snapshot of the layout the docking manager has before loading, so
				// KeepFixedPanesShown can roll back to it.
				byte[] aDefaultConfiguration = cDockingManager.SaveConfigToArray();
				try
				{
					// A broken or incompatible layout file is ignored here; whatever state the
					// manager is left in goes to the check below.
					cDockingManager.LoadConfigFromFile( sDockConfigFile );
				}
				catch ( Exception )
				{
				}

				// Runs whether or not the load threw, so a partly applied layout is checked too.
				KeepFixedPanesShown( cDockingManager, aDefaultConfiguration );
			}
			
			string sWindowPreferencesFile = Path.Combine( aPath, "AppWindow.xml" );
			// Without AppWindow.xml the main form keeps its current size, position and state.
			if ( File.Exists( sWindowPreferencesFile ) == false )
				return;

			try
			{
				XmlSerializer xmlWindowSerializer = new XmlSerializer(typeof(IxvaBexWindowPreferences));
				FileStream fsWindow = new FileStream(sWindowPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlWindowTextReader = new XmlTextReader(fsWindow);
				// With no resolver, external DTDs or entities named in the file are not fetched
				// while reading; every load below sets the same.
				xmlWindowTextReader.XmlResolver = null;
				// CanDeserialize checks the root element; on a mismatch the current window
				// preferences are kept and are still applied to the form below.
				if ( xmlWindowSerializer.CanDeserialize( xmlWindowTextReader ) ) 
				{
					m_cWindowPreferences = xmlWindowSerializer.Deserialize(xmlWindowTextReader) as IxvaBexWindowPreferences;
				}
				fsWindow.Close();
				
				// change form state
				IxvaBexMainForm.App.Size = m_cWindowPreferences.WindowSize;
				// SetBounds applies position and size together, using the restore-bounds values
				// that SaveWindowPreferences recorded.
				IxvaBexMainForm.App.SetBounds(m_cWindowPreferences.WindowPosition.X, m_cWindowPreferences.WindowPosition.Y, m_cWindowPreferences.WindowSize.Width, m_cWindowPreferences.WindowSize.Height);
				// A saved Minimized state is not restored, so the form does not open minimized;
				// Normal and Maximized are applied as saved.
				if (m_cWindowPreferences.FormState != FormWindowState.Minimized)
					IxvaBexMainForm.App.WindowState = m_cWindowPreferences.FormState;
			}
			catch( Exception )
			{
				// Any read or apply failure rewrites both window files from the current docking
				// layout and form state, replacing the unreadable copy; a failure while writing is
				// ignored as well.
				try
				{
					SaveWindowPreferences(cDockingManager);
				}
				catch ( Exception )
				{
				}
			}

		}
		
		/// <summary>
		/// Looks for a docking content that has no close button yet is hidden; on the first match
		/// it reloads the whole snapshot, not just that pane, and stops. If none matches, the
		/// loaded layout stays.
		/// </summary>
		static void KeepFixedPanesShown(DockingManager cDockingManager, byte[] aDefault)
		{
			foreach (Content c in cDockingManager.Contents)
			{
				if (!c.CloseButton && !c.Visible)
				{
					cDockingManager.LoadConfigFromArray(aDefault);
					return;
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other category loads: a missing file keeps defaults, a root mismatch
		/// keeps the current object, and any exception overwrites the file with the in-memory
		/// values, which at startup are the defaults.
		/// </summary>
		private void LoadGeneralPreferences( )
		{
			string sGeneralPreferencesFile = Path.Combine( AppFolder, "GeneralPreferences.xml" );
			if ( File.Exists( sGeneralPreferencesFile ) == false )
				return;
			
			try
			{
				XmlSerializer xmlGeneralSerializer = new XmlSerializer(typeof(IxvaBexGeneralPreferences));
				FileStream fsGeneral = new FileStream(sGeneralPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlGeneralTextReader = new XmlTextReader(fsGeneral);
				xmlGeneralTextReader.XmlResolver = null;
				if ( xmlGeneralSerializer.CanDeserialize( xmlGeneralTextReader ) ) 
				{
					m_cGeneralPreferences = xmlGeneralSerializer.Deserialize(xmlGeneralTextReader) as IxvaBexGeneralPreferences;
				}
				fsGeneral.Close();
			}
			catch( Exception )
			{
				try
				{
					SaveGeneralPreferences();
				}
				catch ( Exception )
				{
				}
			}
		}
		
		private void LoadConversationPreferences( )
		{
			string sConvoPreferencesFile = Path.Combine( AppFolder, "ConversationPreferences.xml" );
			if ( File.Exists( sConvoPreferencesFile ) == false )
				return;
			
			try
			{
				XmlSerializer xmlConvoSerializer = new XmlSerializer(typeof(IxvaBexConversationPreferences));
				FileStream fsConvo = new FileStream(sConvoPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlConvoTextReader = new XmlTextReader(fsConvo);
				xmlConvoTextReader.XmlResolver = null;
				if ( xmlConvoSerializer.CanDeserialize( xmlConvoTextReader ) ) 
				{
					m_cConversationPreferences = xmlConvoSerializer.Deserialize(xmlConvoTextReader) as IxvaBexConversationPreferences;
				}
				fsConvo.Close();
				
				// Runs after a successful read and also when CanDeserialize rejected the file, in
				// which case it works on the existing object; an exception from it goes to the
				// catch, which rewrites the file.
				m_cConversationPreferences.RunAfterDeserialize();
			}
			catch( Exception )
			{
				try
				{
					SaveConversationPreferences();
				}
				catch ( Exception )
				{
				}
			}
		}
		
		private void LoadJournalPreferences( )
		{
			string sJournalPreferencesFile = Path.Combine( AppFolder, "JournalPreferences.xml" );
			if ( File.Exists( sJournalPreferencesFile ) == false )
				return;
			
			try
			{
				XmlSerializer xmlJournalSerializer = new XmlSerializer(typeof(IxvaBexJournalPreferences));
				FileStream fsJournal = new FileStream(sJournalPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlJournalTextReader = new XmlTextReader(fsJournal);
				xmlJournalTextReader.XmlResolver = null;
				if ( xmlJournalSerializer.CanDeserialize( xmlJournalTextReader ) ) 
				{
					m_cJournalPreferences = xmlJournalSerializer.Deserialize(xmlJournalTextReader) as IxvaBexJournalPreferences;
				}
				fsJournal.Close();
				
				// Journal and script loads end with the same post-read step; the general, graphics
				// and property grid loads have none.
				m_cJournalPreferences.RunAfterDeserialize();
			}
			catch( Exception )
			{
				try
				{
					SaveJournalPreferences();
				}
				catch ( Exception )
				{
				}
			}
		}
		private void LoadScriptPreferences( )
		{
			string sScriptPreferencesFile = Path.Combine( AppFolder, "ScriptPreferences.xml" );
			if ( File.Exists( sScriptPreferencesFile ) == false )
				return;
			
			try
			{
				XmlSerializer xmlScriptSerializer = new XmlSerializer(typeof(IxvaBexScriptPreferences));
				FileStream fsScript = new FileStream(sScriptPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlScriptTextReader = new XmlTextReader(fsScript);
				xmlScriptTextReader.XmlResolver = null;
				if ( xmlScriptSerializer.CanDeserialize( xmlScriptTextReader ) ) 
				{
					m_cScriptPreferences = xmlScriptSerializer.Deserialize(xmlScriptTextReader) as IxvaBexScriptPreferences;
				}
				fsScript.Close();
				
				m_cScriptPreferences.RunAfterDeserialize();
			}
			catch( Exception )
			{
				try
				{
					SaveScriptPreferences();
				}
				catch ( Exception )
				{
				}
			}
		}
		private void LoadGraphicsPreferences( )
		{
			string sGraphicsPreferencesFile = Path.Combine( AppFolder, "GraphicsPreferences.xml" );
			if ( File.Exists( sGraphicsPreferencesFile ) == false )
				return;
			
			try
			{
				XmlSerializer xmlGraphicsSerializer = new XmlSerializer(typeof(IxvaBexGraphicsPreferences));
				FileStream fsGraphics = new FileStream(sGraphicsPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlGraphicsTextReader = new XmlTextReader(fsGraphics);
				xmlGraphicsTextReader.XmlResolver = null;
				if ( xmlGraphicsSerializer.CanDeserialize( xmlGraphicsTextReader ) ) 
				{
					m_cGraphicsPreferences = xmlGraphicsSerializer.Deserialize(xmlGraphicsTextReader) as IxvaBexGraphicsPreferences;
				}
				fsGraphics.Close();
			}
			catch( Exception )
			{
				try
				{
					SaveGraphicsPreferences();
				}
				catch ( Exception )
				{
				}
			}
		}
		
		private void LoadPropertyGridPreferences( )
		{
			string sPropertyGridPreferencesFile = Path.Combine( AppFolder, "PropertyGridPreferences.xml" );
			if ( File.Exists( sPropertyGridPreferencesFile ) == false )
				return;
			
			try
			{
				XmlSerializer xmlPropertyGridSerializer = new XmlSerializer(typeof(IxvaBexPropertyGridPreferences));
				FileStream fsPropertyGrid = new FileStream(sPropertyGridPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlPropertyGridTextReader = new XmlTextReader(fsPropertyGrid);
				xmlPropertyGridTextReader.XmlResolver = null;
				if ( xmlPropertyGridSerializer.CanDeserialize( xmlPropertyGridTextReader ) ) 
				{
					m_cPropertyGridPreferences = xmlPropertyGridSerializer.Deserialize(xmlPropertyGridTextReader) as IxvaBexPropertyGridPreferences;
				}
				fsPropertyGrid.Close();
			}
			catch( Exception )
			{
				try
				{
					SavePropertyGridPreferences();
				}
				catch ( Exception )
				{
				}
			}
		}

		/// <summary>
		/// Public and separate from Startup, so it must be called on its own. Reading goes through
		/// VersionControl.OEIUnserialize rather than XmlSerializer, and a failure is shown to the
		/// user before the file is rewritten.
		/// </summary>
		public void LoadVersionControlPreferences()
		{
			string sPreferencesFile = Path.Combine( AppFolder, "VersionControl.xml" );
			if ( File.Exists( sPreferencesFile ) == true )
			{
				try
				{
					VersionControl.OEIUnserialize(sPreferencesFile);
				}
				catch( Exception e )
				{
					// The message is the localized prefix joined to the exception's full text,
					// stack trace included.
					MessageBox.Show((string)OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBexPreferences_LoadVersionControlPreferences_MessageBox") + e.ToString(), (string)OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					try
					{
						SaveVersionControlPreferences();
					}
					catch ( Exception )
					{
					}
				}
			}

			// call the changed function if the static function was setup AT ALL
			if(NWN2VersionControlManagerPreferences.PreferencesChanged != null)
				NWN2VersionControlManagerPreferences.PreferencesChanged(VersionControl, System.EventArgs.Empty);
		}
		
		/// <summary>
		/// Static, so it works on a single plugin. A plugin with null Preferences is skipped
		/// because the serializer type comes from that object's runtime type.
		/// </summary>
		static public void LoadPluginPreferences(INWN2Plugin cPlugin)
		{
			string sPreferencesFile = Path.Combine( PluginsFolder, cPlugin.Name + ".xml" );
			if ( File.Exists( sPreferencesFile ) == false || cPlugin.Preferences == null )
				return;

			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer(cPlugin.Preferences.GetType());
				FileStream fs = new FileStream(sPreferencesFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				XmlTextReader xmlTextReader = new XmlTextReader(fs);
				xmlTextReader.XmlResolver = null;
				if ( xmlSerializer.CanDeserialize( xmlTextReader ) ) 
				{
					// The result replaces the plugin's Preferences object outright.
					cPlugin.Preferences = xmlSerializer.Deserialize(xmlTextReader);
				}
				fs.Close();
			}
			catch( Exception )
			{
				// Unlike the category loads, a bad plugin file is deleted rather than rewritten;
				// the plugin keeps its in-memory values, which SavePluginPreferences writes out
				// again at Shutdown.
				try
				{
					File.Delete(sPreferencesFile);
				}
				catch ( Exception )
				{
				}
			}
		}
		
		/// <summary>
		/// Covers only the plugins the host lists at the time of the call.
		/// </summary>
		public void LoadPluginPreferences()
		{
			foreach(INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
			{
				LoadPluginPreferences(cPlugin);
			}
		}
		
		/// <summary>
		/// Writes every category back in sequence; the window files are saved only when
		/// ClearWindowPreferencesOnExit is false and are removed otherwise.
		/// </summary>
		public void Shutdown( DockingManager cDockingManager )
		{
			if ( ClearWindowPreferencesOnExit == false )
			{
				SaveWindowPreferences( cDockingManager );
			}
			else
			{
				DeleteWindowPreferences();
			}
			// General through property grid catch and ignore errors raised while writing their
			// files, while version control reports its error in a message box.
			SaveGeneralPreferences();
			SavePluginPreferences();
			SaveConversationPreferences();
			SaveJournalPreferences();
			SaveScriptPreferences();
			SaveGraphicsPreferences();
			SavePropertyGridPreferences();
			SaveVersionControlPreferences();
		}

		/// <summary>
		/// Writes to the same culture folder LoadWindowPreferences reads, creating it first if it
		/// is missing.
		/// </summary>
		private void SaveWindowPreferences( DockingManager cDockingManager )
		{
			// join path with language unless it is english
			string aPath = AppFolder;
			if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name != "en-US")
				aPath = System.IO.Path.Combine(aPath, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

			if ( Directory.Exists( aPath ) == false )
				Directory.CreateDirectory( aPath );
			// Docking Windows
			cDockingManager.SaveConfigToFile( Path.Combine( aPath, "WindowConfig.xml" ) );
			
			// Main Form
			string sWindowPreferencesFile = Path.Combine( aPath, "AppWindow.xml" );
			try
			{
				// change form size
				m_cWindowPreferences.FormState = IxvaBexMainForm.App.WindowState;
				// In Normal state the live Size is the size to restore; when Maximized or
				// Minimized, RestoreBounds holds it. For example a maximized form with restore
				// bounds 800x600 at (100,50) saves Maximized, 800x600 and (100,50).
				if (m_cWindowPreferences.FormState == FormWindowState.Normal)
				{
					m_cWindowPreferences.WindowSize = IxvaBexMainForm.App.Size;
				}
				else
				{
					m_cWindowPreferences.WindowSize = new System.Drawing.Size(IxvaBexMainForm.App.RestoreBounds.Width, IxvaBexMainForm.App.RestoreBounds.Height);
				}
				// Position always comes from RestoreBounds, which in Normal state is the form's
				// current bounds.
				m_cWindowPreferences.WindowPosition = new System.Drawing.Point(IxvaBexMainForm.App.RestoreBounds.X, IxvaBexMainForm.App.RestoreBounds.Y);
				
				XmlSerializer xmlWindowSerializer = new XmlSerializer(typeof(IxvaBexWindowPreferences));
				// FileMode.Create truncates an existing file, so each save replaces the whole file
				// with the serialized object.
				FileStream fsWindow = CommonUtils.CreateWriteStreamOverwriteReadOnly(sWindowPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlWindowSerializer.Serialize(fsWindow, m_cWindowPreferences);
				fsWindow.Close();
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Each category save creates AppFolder when it is missing and then writes its one file.
		/// </summary>
		private void SaveGeneralPreferences( )
		{
			if ( Directory.Exists( AppFolder ) == false )
				Directory.CreateDirectory( AppFolder );

			string sGeneralPreferencesFile = Path.Combine( AppFolder, "GeneralPreferences.xml" );
			try
			{
				XmlSerializer xmlGeneralSerializer = new XmlSerializer(typeof(IxvaBexGeneralPreferences));
				FileStream fsGeneral = CommonUtils.CreateWriteStreamOverwriteReadOnly(sGeneralPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlGeneralSerializer.Serialize(fsGeneral, m_cGeneralPreferences);
				fsGeneral.Close();
			}
			catch( Exception )
			{
			}
		}
		
		private void SaveConversationPreferences( )
		{
			if ( Directory.Exists( AppFolder ) == false )
				Directory.CreateDirectory( AppFolder );

			string sConversationPreferencesFile = Path.Combine( AppFolder, "ConversationPreferences.xml" );
			try
			{
				XmlSerializer xmlConversationSerializer = new XmlSerializer(typeof(IxvaBexConversationPreferences));
				FileStream fsConversation = CommonUtils.CreateWriteStreamOverwriteReadOnly(sConversationPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlConversationSerializer.Serialize(fsConversation, m_cConversationPreferences);
				fsConversation.Close();
			}
			catch( Exception )
			{
			}
		}
		private void SaveJournalPreferences( )
		{
			if ( Directory.Exists( AppFolder ) == false )
				Directory.CreateDirectory( AppFolder );

			string sJournalPreferencesFile = Path.Combine( AppFolder, "JournalPreferences.xml" );
			try
			{
				XmlSerializer xmlJournalSerializer = new XmlSerializer(typeof(IxvaBexJournalPreferences));
				FileStream fsJournal = CommonUtils.CreateWriteStreamOverwriteReadOnly(sJournalPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlJournalSerializer.Serialize(fsJournal, m_cJournalPreferences);
				fsJournal.Close();
			}
			catch( Exception )
			{
			}
		}
		private void SaveScriptPreferences( )
		{
			if ( Directory.Exists( AppFolder ) == false )
				Directory.CreateDirectory( AppFolder );

			string sScriptPreferencesFile = Path.Combine( AppFolder, "ScriptPreferences.xml" );
			try
			{
				XmlSerializer xmlScriptSerializer = new XmlSerializer(typeof(IxvaBexScriptPreferences));
				FileStream fsScript = CommonUtils.CreateWriteStreamOverwriteReadOnly(sScriptPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlScriptSerializer.Serialize(fsScript, m_cScriptPreferences);
				fsScript.Close();
			}
			catch( Exception )
			{
			}
		}
		private void SaveGraphicsPreferences( )
		{
			if ( Directory.Exists( AppFolder ) == false )
				Directory.CreateDirectory( AppFolder );

			string sGraphicsPreferencesFile = Path.Combine( AppFolder, "GraphicsPreferences.xml" );
			try
			{
				XmlSerializer xmlGraphicsSerializer = new XmlSerializer(typeof(IxvaBexGraphicsPreferences));
				FileStream fsGraphics = CommonUtils.CreateWriteStreamOverwriteReadOnly(sGraphicsPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlGraphicsSerializer.Serialize(fsGraphics, m_cGraphicsPreferences);
				fsGraphics.Close();
			}
			catch( Exception )
			{
			}
		}
		private void SavePropertyGridPreferences( )
		{
			if ( Directory.Exists( AppFolder ) == false )
				Directory.CreateDirectory( AppFolder );

			string sPropertyGridPreferencesFile = Path.Combine( AppFolder, "PropertyGridPreferences.xml" );
			try
			{
				XmlSerializer xmlPropertyGridSerializer = new XmlSerializer(typeof(IxvaBexPropertyGridPreferences));
				FileStream fsPropertyGrid = CommonUtils.CreateWriteStreamOverwriteReadOnly(sPropertyGridPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				xmlPropertyGridSerializer.Serialize(fsPropertyGrid, m_cPropertyGridPreferences);
				fsPropertyGrid.Close();
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Writes through VersionControl.OEISerialize; a failure shows the exception text in a
		/// message box instead of being ignored.
		/// </summary>
		private void SaveVersionControlPreferences()
		{
			if (Directory.Exists(AppFolder) == false)
				Directory.CreateDirectory(AppFolder);

			string sPreferencesFile = Path.Combine(AppFolder, "VersionControl.xml");
			try
			{
				VersionControl.OEISerialize(sPreferencesFile);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString(), (string) OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Writes one file per plugin, named after the plugin. Plugins with null Preferences write
		/// nothing and leave any old file in place, and a failure for one plugin does not stop the
		/// loop.
		/// </summary>
		private void SavePluginPreferences( )
		{
			if ( Directory.Exists( PluginsFolder ) == false )
				Directory.CreateDirectory( PluginsFolder );

			foreach(INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
			{
				string sPreferencesFile = Path.Combine( PluginsFolder, cPlugin.Name + ".xml" );
				if (cPlugin.Preferences != null)
				{
					try
					{
						XmlSerializer xmlSerializer = new XmlSerializer(cPlugin.Preferences.GetType());
						FileStream fs = CommonUtils.CreateWriteStreamOverwriteReadOnly(sPreferencesFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
						xmlSerializer.Serialize(fs, cPlugin.Preferences);
						fs.Close();
					}
					catch( Exception )
					{
					}
				}
			}
		}

		/// <summary>
		/// Plugin files under Plugins are left alone. In-memory values are unchanged, so a later
		/// Shutdown writes the category files again.
		/// </summary>
		public void Delete()
		{
			// may not exist if its deleted from windows after the program was started
			if (Directory.Exists(AppFolder))
			{
				DeleteWindowPreferences();
				DeleteGeneralPreferences();
				DeleteConversationPreferences();
				DeleteJournalPreferences();
				DeleteScriptPreferences();
				DeleteGraphicsPreferences();
				DeletePropertyGridPreferences();
				DeleteVersionControlPreferences();
			}
		}
		private void DeletePreferencesFile(string sName )
		{
			// sName will be relative path, it needs to be combined
			string sPreferencesFile = Path.Combine( AppFolder, sName );
			// A missing file is skipped and a failed delete is ignored, so callers can list files
			// that may not exist.
			if (File.Exists( sPreferencesFile ) )
			{
				try
				{
					File.Delete( sPreferencesFile );
				}
				catch( Exception )
				{
				}
			}
		}
		/// <summary>
		/// Removes the root-level window files and the copies under the current culture's
		/// subfolder, for example AppFolder/fr-FR/AppWindow.xml when the culture is fr-FR; paths
		/// that do not exist are skipped.
		/// </summary>
		private void DeleteWindowPreferences()
		{
			DeletePreferencesFile("WindowConfig.xml");
			DeletePreferencesFile("AppWindow.xml");
			
			// delete any language files as well
			string currentLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			DeletePreferencesFile( Path.Combine( currentLanguage, "WindowConfig.xml" ) );
			DeletePreferencesFile( Path.Combine( currentLanguage, "AppWindow.xml" ) );
		}
		private void DeleteGeneralPreferences()
		{
			DeletePreferencesFile("GeneralPreferences.xml");
		}
		private void DeleteConversationPreferences()
		{
			DeletePreferencesFile("ConversationPreferences.xml");
		}
		private void DeleteJournalPreferences()
		{
			DeletePreferencesFile("JournalPreferences.xml");
		}
		private void DeleteScriptPreferences()
		{
			DeletePreferencesFile("ScriptPreferences.xml");
		}
		private void DeleteGraphicsPreferences()
		{
			DeletePreferencesFile("GraphicsPreferences.xml");
		}
		private void DeletePropertyGridPreferences()
		{
			DeletePreferencesFile("PropertyGridPreferences.xml");
		}
		private void DeleteVersionControlPreferences()
		{
			DeletePreferencesFile("VersionControl.xml");
		}
		
		/// <summary>
		/// Deletes each listed plugin's file under PluginsFolder, ignoring missing files and delete
		/// errors.
		/// </summary>
		private void DeletePluginPreferences()
		{
			foreach(INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
			{
				string sPreferencesFile = Path.Combine( PluginsFolder, cPlugin.Name + ".xml" );
				if (File.Exists( sPreferencesFile ) )
				{
					try
					{
						File.Delete( sPreferencesFile );
					}
					catch( Exception )
					{
					}
				}
			}
		}


		/// <summary>
		/// Each Reset swaps one category for a fresh default object. Nothing is written and no
		/// event fires, so Apply is needed for listeners to see the change, and references taken
		/// earlier from the properties still point to the old object.
		/// </summary>
		public void ResetGeneralPreferences()
		{
			m_cGeneralPreferences = new IxvaBexGeneralPreferences();
		}
		
		public void ResetWindowPreferences()
		{
			m_cWindowPreferences = new IxvaBexWindowPreferences();
		}
		
		public void ResetConversationPreferences()
		{
			m_cConversationPreferences = new IxvaBexConversationPreferences();
		}
		
		public void ResetJournalPreferences()
		{
			m_cJournalPreferences = new IxvaBexJournalPreferences();
		}
		
		public void ResetScriptPreferences()
		{
			m_cScriptPreferences = new IxvaBexScriptPreferences();
		}
		
		public void ResetGraphicsPreferences()
		{
			m_cGraphicsPreferences = new IxvaBexGraphicsPreferences();
		}
		
		public void ResetPropertyGridPreferences()
		{
			m_cPropertyGridPreferences = new IxvaBexPropertyGridPreferences();
		}

		public void ResetVersionControlPreferences()
		{
			m_cVCPreferences = new NWN2VersionControlManagerPreferences();
		}

		/// <summary>
		/// Raises every category's change event, version control included. Each sender is that
		/// category's object rather than the whole preferences object Startup passes, and events
		/// with no subscribers are skipped.
		/// </summary>
		public void Apply()
		{
			//sets all the preferences up
			if(IxvaBexGeneralPreferences.GeneralPreferencesChanged != null)
				IxvaBexGeneralPreferences.GeneralPreferencesChanged(General, System.EventArgs.Empty);
			if(IxvaBexConversationPreferences.ConversationViewerPreferencesChanged != null)
				IxvaBexConversationPreferences.ConversationViewerPreferencesChanged(Conversation, System.EventArgs.Empty);
			if(IxvaBexJournalPreferences.JournalViewerPreferencesChanged != null)
				IxvaBexJournalPreferences.JournalViewerPreferencesChanged(Journal, System.EventArgs.Empty);
			if(IxvaBexScriptPreferences.ScriptViewerPreferencesChanged != null)
				IxvaBexScriptPreferences.ScriptViewerPreferencesChanged(Script, System.EventArgs.Empty);
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(Graphics, System.EventArgs.Empty);
			if(IxvaBexPropertyGridPreferences.PreferencesChanged != null)
				IxvaBexPropertyGridPreferences.PreferencesChanged(PropertyGrid, System.EventArgs.Empty);
			if(NWN2VersionControlManagerPreferences.PreferencesChanged != null)
				NWN2VersionControlManagerPreferences.PreferencesChanged(VersionControl, System.EventArgs.Empty);
		}

		/// <summary>
		/// Re-runs the post-read step for the three categories that have one, on the objects the
		/// fields hold now.
		/// </summary>
		public void RunAfterDeserialization()
		{
			Script.RunAfterDeserialize();
			Journal.RunAfterDeserialize();
			Conversation.RunAfterDeserialize();
		}
	}
}
