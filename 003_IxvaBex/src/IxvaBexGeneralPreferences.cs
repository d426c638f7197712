using System;
using System.Xml.Serialization;
using DaltaVex.UI.Input;
using OEILocalization;
using System.ComponentModel;
using Sano.PersonalProjects.ColorPicker.Controls;
using System.Linq;

namespace IxvaBex
{
	/// <summary>
	/// Preferences editors for the Toolset
	/// </summary>
	[Serializable]
	public class IxvaBexGeneralPreferences
	{
		public string m_sToolbarLayout = "";

		/// <summary>
		/// Event raised when the General Preferences are changed
		/// </summary>
		[Browsable(false)]
		public static EventHandler GeneralPreferencesChanged;


		/// <summary>
		/// Autosave is stored under the element "BgAutosave" and StockAutosave under "Autosave", so
		/// an "Autosave" element in a saved file loads into the stock setting. Renaming either
		/// element changes which saved value each property receives.
		/// </summary>
		private bool m_bAutoSave = false;
		private bool m_bStockAutoSave = true;
		private bool m_bBakeWarning = true;
		private int m_iAutosaveInterval = 5;
		private int m_iAutosaveCopies = 5;
		private float m_fMouseSpeed = 1.0f;
		private float m_fKeyboardMovementSpeed = 1.0f;
		private float m_fKeyboardRotationSpeed = 1.0f;
		private PluginSecurityPreference m_eAllowPlugins = PluginSecurityPreference.All;
		private bool m_bDragSelectEnabled = true;
		private ThreeDControlScheme m_cControl = ThreeDControlScheme.Default;
		/// <summary>
		/// Built when each instance is created, from the user's Documents folder, e.g.
		/// Documents\Neverwinter Nights 2\modules. The two staging paths below follow the same
		/// pattern.
		/// </summary>
		private string m_sDefaultModulePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Neverwinter Nights 2\\modules");
		/// <summary>
		/// Empty means no campaign folders, and CampaignFolderList then returns an empty array.
		/// </summary>
		private string m_sCampaignFolders = "";
		private string m_sLanguage = "";
		private string m_sCampaignBlueprintFolder = "blueprints";
		private string m_sModuleBlueprintFolder = "";
		private bool m_bAllowEditingGlobalBlueprints = false;
		private string m_sDefaultClientStagingPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Neverwinter Nights 2\\staging\\client");
		private string m_sDefaultServerStagingPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Neverwinter Nights 2\\staging\\server");

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvaBexGeneralPreferences"/> class.
		/// </summary>
		public IxvaBexGeneralPreferences()
		{
			// Runs for every instance, including those the XML serializer creates while loading,
			// so the color picker's swatch file always points into the application folder.
			ColorSwatchPanel.CustomSwatchesFile = ColorPickerSwatches;
			// The static event keeps a reference to each instance created, and nothing here
			// unsubscribes it.
			NWN1InputSelectionReceiver.DragSelectionSettingChanged += new EventHandler(HandleDragSelectionSettingChanged);
		}

		/// <summary>
		/// Keeps the drag-selection setting in step with the input receiver.
		/// </summary>
		private void HandleDragSelectionSettingChanged(object sender, EventArgs args)
		{
			// Writes the field, not DragSelectEnabled, so a change coming from the receiver is not
			// pushed back to it.
			m_bDragSelectEnabled = NWN1InputSelectionReceiver.DragSelectionEnabled;
		}

		/// <summary>
		/// Possible control schemes for the 3D viewer
		/// </summary>
		public enum ThreeDControlScheme
		{
			Default,
			FPS,
		}

		/// <summary>
		/// Get/set whether the Toolset should autosave files.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Autosave")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_Autosave")]
		[XmlElement("BgAutosave")]
		public bool Autosave
		{
			get { return m_bAutoSave; }
			set { m_bAutoSave = value; }
		}

		/// <summary>
		/// Gets/Sets whether the Stock Autosave system should autosave files. DO NOT USE UNLESS YOU KNOW WHY YOU ARE TOUCHING THIS.
		/// </summary>
		[Browsable(false)]
		[XmlElement("Autosave")]
		public bool StockAutosave
		{
			get { return m_bStockAutoSave; }
			set { m_bStockAutoSave = value; }
		}

		/// <summary>
		/// Get/set how often to autosave the files (in minutes).
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Autosave")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_AutosaveInterval")]
		public int AutosaveInterval
		{
			get { return m_iAutosaveInterval; }
			// Values below 1 are stored as 1, so 0 or -5 gives a one-minute interval.
			set { m_iAutosaveInterval = Math.Max(1, value); }
		}

		/// <summary>
		/// Get/set how many autosave copies should be made.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Autosave")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_AutosaveCopies")]
		public int AutosaveCopies
		{
			get { return m_iAutosaveCopies; }
			// Same floor as the interval: 0 or a negative count is stored as 1.
			set { m_iAutosaveCopies = Math.Max(1, value); }
		}

		/// <summary>
		/// Get/Set the control scheme for the 3D windows.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "3DWindows")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_ControlScheme")]
		public ThreeDControlScheme ControlScheme
		{
			get { return m_cControl; }
			set { m_cControl = value; }
		}

		/// <summary>
		/// Get/Set the speed at which the mouse wheel will operate.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "3DWindows")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_MouseWheelSpeed")]
		public float MouseWheelSpeed
		{
			get { return m_fMouseSpeed; }
			set { m_fMouseSpeed = value; }
		}

		/// <summary>
		/// Get/Set the speed at which the keyboard will produce movement.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "3DWindows")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_KeyboardMovementSpeed")]
		public float KeyboardMovementSpeed
		{
			get { return m_fKeyboardMovementSpeed; }
			set { m_fKeyboardMovementSpeed = value; }
		}

		/// <summary>
		/// Get/Set the speed at which the keyboard will spin cameras
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "3DWindows")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_KeyboardRotationSpeed")]
		public float KeyboardRotationSpeed
		{
			get { return m_fKeyboardRotationSpeed; }
			set { m_fKeyboardRotationSpeed = value; }
		}

		/// <summary>
		/// Plugin security choice as seen in the GUI.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Security")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_AllowPlugins")]
		public PluginSecurityPreference AllowPlugins
		{
			get { return m_eAllowPlugins; }
			set { m_eAllowPlugins = value; }
		}

		/// <summary>
		/// Gets the custom swatches file path for the color picker plugin.
		/// </summary>
		/// <remarks>Do not change.</remarks>
		[OEICategory(typeof(IxvaBexResourceDummy), "ColorPicker")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_ColorPickerSwatches")]
		[Browsable(false)]
		public string ColorPickerSwatches
		{
			// Has no setter, so the XML serializer neither saves nor loads it, and it always
			// follows AppFolder.
			get { return System.IO.Path.Combine(IxvaBexPreferences.AppFolder, "CustomSwatches.xml"); }
		}

		/// <summary>
		/// Get/Set whether drag-selections are allowed.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Selection")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_DragSelectEnabled")]
		public bool DragSelectEnabled
		{
			get { return m_bDragSelectEnabled; }
			set
			{
				m_bDragSelectEnabled = value;
				// Also sets the receiver's static setting, so the value loaded from saved
				// preferences reaches the receiver during deserialization.
				NWN1InputSelectionReceiver.DragSelectionEnabled = value;
			}
		}

		/// <summary>
		/// Get/Set whether global blueprints can be edited.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Advanced")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_AllowEditingGlobalBlueprints")]
		public bool AllowEditingGlobalBlueprints
		{
			get { return m_bAllowEditingGlobalBlueprints; }
			set { m_bAllowEditingGlobalBlueprints = value; }
		}

		/// <summary>
		/// Sets the path the system will look for modules. Used for open/save dialogs.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Advanced")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_DefaultModulePath")]
		public string DefaultModulePath
		{
			get { return m_sDefaultModulePath; }
			set { m_sDefaultModulePath = value; }
		}

		/// <summary>
		/// Storage for campaign folders. Each one is separated by semi-colons.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Advanced")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_CampaignFolders")]
		public string CampaignFolders
		{
			get { return m_sCampaignFolders; }
			// Null is stored as an empty string, so CampaignFolderList can split without a null
			// check.
			set { m_sCampaignFolders = (value != null) ? value : ""; }
		}

		/// <summary>
		/// Allows selecting which language to make the toolset appear in.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Advanced")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_Language")]
		[TypeConverter(typeof(LambLanguage.Names))]
		public string Language
		{
			get { return m_sLanguage; }
			set { m_sLanguage = (value != null) ? value : ""; }
		}

		/// <summary>
		/// Path of campaign folder where blueprints are placed.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Advanced")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_CampaignBlueprintFolder")]
		public string CampaignBlueprintFolder
		{
			get { return m_sCampaignBlueprintFolder; }
			// Null gives an empty string, not the "blueprints" default.
			set { m_sCampaignBlueprintFolder = (value != null) ? value : ""; }
		}

		/// <summary>
		/// Path of area folder where blueprints are placed.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Advanced")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexPreferences_ModuleBlueprintFolder")]
		public string ModuleBlueprintFolder
		{
			get { return m_sModuleBlueprintFolder; }
			set { m_sModuleBlueprintFolder = (value != null) ? value : ""; }
		}

		/// <summary>
		/// Converts the single-storage semicolon string into an array.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string[] CampaignFolderList
		{
			get
			{
				// Quotes and spaces around each entry are stripped and blank entries dropped:
				// C:\A; "C:\B" ;;" " yields C:\A and C:\B. A semicolon always splits, even inside
				// quotes. A new array is built on every read.
				return m_sCampaignFolders.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim().Trim('"').Trim()).Where(s => s.Length > 0).ToArray();
			}
		}

		/// <summary>
		/// Warns players about the downsides of baking.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Warnings")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "ES_IxvaBex_BakeWarning_MessageBox1")]
		public bool BakeWarning
		{
			get { return m_bBakeWarning; }
			set { m_bBakeWarning = value; }
		}

		/// <summary>
		/// Sets the server staging path for grabbing NWN2 standard assets and uploading modified assets.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "SharedContent")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "ES_IxvaBex_ServerContent_StagingPath")]
		public string ServerContentStagingPath
		{
			get { return m_sDefaultServerStagingPath; }
			set { m_sDefaultServerStagingPath = value; }
		}

		/// <summary>
		/// Sets the client staging path for grabbing NWN2 standard assets and uploading modified assets.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "SharedContent")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "ES_IxvaBex_ClientContent_StagingPath")]
		public string ClientContentStagingPath
		{
			get { return m_sDefaultClientStagingPath; }
			set { m_sDefaultClientStagingPath = value; }
		}

		[Browsable(false)]
		public string ToolbarLayout
		{
			get { return m_sToolbarLayout; }
			set { m_sToolbarLayout = value; }
		}
	}
}
