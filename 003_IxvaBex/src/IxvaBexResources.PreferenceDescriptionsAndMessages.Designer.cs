namespace IxvaBex
{
    internal partial class IxvaBexResources {
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_AllowPlugins {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_AllowPlugins", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_Autosave {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_Autosave", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_AutosaveCopies {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_AutosaveCopies", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_AutosaveInterval {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_AutosaveInterval", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_ColorPickerSwatches {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_ColorPickerSwatches", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_ControlScheme {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_ControlScheme", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_DragSelectEnabled {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_DragSelectEnabled", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_KeyboardMovementSpeed {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_KeyboardMovementSpeed", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_KeyboardRotationSpeed {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_KeyboardRotationSpeed", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_IxvaBexPreferences_MouseWheelSpeed {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_IxvaBexPreferences_MouseWheelSpeed", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_NWN2WorldMap_WorldMapImage {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_NWN2WorldMap_WorldMapImage", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_NWN2WorldMapPoint_Image {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_NWN2WorldMapPoint_Image", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_NWN2WorldMapPoint_ImageMouseOver {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_NWN2WorldMapPoint_ImageMouseOver", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBexResourceDummy_NWN2WorldMapPoint_ImageSelected {
            get {
                return ResourceManager.GetString("Description_IxvaBexResourceDummy_NWN2WorldMapPoint_ImageSelected", resourceCulture);
            }
        }
        
        internal static string Description_NWN2WorldMap_WorldMapImage {
            get {
                return ResourceManager.GetString("Description_NWN2WorldMap_WorldMapImage", resourceCulture);
            }
        }
        
        internal static string Description_NWN2WorldMapPoint_Image {
            get {
                return ResourceManager.GetString("Description_NWN2WorldMapPoint_Image", resourceCulture);
            }
        }
        
        internal static string Description_NWN2WorldMapPoint_ImageMouseOver {
            get {
                return ResourceManager.GetString("Description_NWN2WorldMapPoint_ImageMouseOver", resourceCulture);
            }
        }
        
        internal static string Description_NWN2WorldMapPoint_ImageSelected {
            get {
                return ResourceManager.GetString("Description_NWN2WorldMapPoint_ImageSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap down {
            get {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ES_AreaKeyInputReceiver_HandlePickLinkDestination_MessageBox1 {
            get {
                return ResourceManager.GetString("ES_AreaKeyInputReceiver_HandlePickLinkDestination_MessageBox1", resourceCulture);
            }
        }
        
        internal static string ES_AreaKeyInputReceiver_HandlePickLinkDestination_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_AreaKeyInputReceiver_HandlePickLinkDestination_MessageBox2", resourceCulture);
            }
        }
        
        internal static string ES_AreaKeyInputReceiver_OnKeyUp {
            get {
                return ResourceManager.GetString("ES_AreaKeyInputReceiver_OnKeyUp", resourceCulture);
            }
        }
        
        internal static string ES_BlueprintResourceEditControl_PopulateControl_Text {
            get {
                return ResourceManager.GetString("ES_BlueprintResourceEditControl_PopulateControl_Text", resourceCulture);
            }
        }
        
        internal static string ES_CantOpenMoreThanXAreas {
            get {
                return ResourceManager.GetString("ES_CantOpenMoreThanXAreas", resourceCulture);
            }
        }
        
        internal static string ES_Generic_LogicalOperator_And {
            get {
                return ResourceManager.GetString("ES_Generic_LogicalOperator_And", resourceCulture);
            }
        }
        
        internal static string ES_Generic_LogicalOperator_Or {
            get {
                return ResourceManager.GetString("ES_Generic_LogicalOperator_Or", resourceCulture);
            }
        }
        
        internal static string ES_Generic_MessageBox_Caption {
            get {
                return ResourceManager.GetString("ES_Generic_MessageBox_Caption", resourceCulture);
            }
        }
        
        internal static string ES_Generic_TextFileFilter {
            get {
                return ResourceManager.GetString("ES_Generic_TextFileFilter", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Ambient {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Ambient", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Bloom {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Bloom", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_BoundingBoxes {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_BoundingBoxes", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_C2Data {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_C2Data", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_C3Data {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_C3Data", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Collision {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Collision", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_DayNight {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_DayNight", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Fast {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Fast", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Fog {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Fog", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_FrameRate {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_FrameRate", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Grid {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Grid", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Music {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Music", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_NormalMappedTerrain {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_NormalMappedTerrain", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_NormalSpeed {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_NormalSpeed", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_OcclusionGrid {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_OcclusionGrid", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Placed {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Placed", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Run {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Run", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Shadows {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Shadows", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Skeletons {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Skeletons", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Sky {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Sky", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Sound {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Sound", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_SurfaceMesh {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_SurfaceMesh", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_SurfaceMeshBaked {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_SurfaceMeshBaked", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_UseAreaFarPlane {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_UseAreaFarPlane", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Water {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Water", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_Ctor_Wireframe {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_Ctor_Wireframe", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_NetObjects {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_NetObjects", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_NetObjects_Connector {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_NetObjects_Connector", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_NetObjects_Orientation_Model {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_NetObjects_Orientation_Model", resourceCulture);
            }
        }
        
        internal static string ES_GraphicsPreferencesToolBar_NetObjects_Sphere {
            get {
                return ResourceManager.GetString("ES_GraphicsPreferencesToolBar_NetObjects_Sphere", resourceCulture);
            }
        }
        
        internal static string ES_MODfile_Close_Messagebox {
            get {
                return ResourceManager.GetString("ES_MODfile_Close_Messagebox", resourceCulture);
            }
        }
        
        internal static string ES_MODfile_CreateTemporaryDirectory_MessageBox {
            get {
                return ResourceManager.GetString("ES_MODfile_CreateTemporaryDirectory_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_MODfile_Rename_MessageBox {
            get {
                return ResourceManager.GetString("ES_MODfile_Rename_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_MustRunInAtLeast32BitColor {
            get {
                return ResourceManager.GetString("ES_MustRunInAtLeast32BitColor", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AppearancePropertyTab_TabName_Appearance {
            get {
                return ResourceManager.GetString("ES_NWN2AppearancePropertyTab_TabName_Appearance", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaContentsView_ShowProperties_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2AreaContentsView_ShowProperties_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_Close_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_Close_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox1 {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox1", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox2", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox3 {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox3", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox4 {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox4", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_Load_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_Load_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox2", resourceCulture);
            }
        }
        
        internal static string ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox3 {
            get {
                return ResourceManager.GetString("ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox3", resourceCulture);
            }
        }
        
        internal static string ES_NWN2BlueprintView_FailedToCreateGlobalBlueprintCopy {
            get {
                return ResourceManager.GetString("ES_NWN2BlueprintView_FailedToCreateGlobalBlueprintCopy", resourceCulture);
            }
        }
        
        internal static string ES_NWN2BlueprintView_menuSaveToFile_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2BlueprintView_menuSaveToFile_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2BlueprintView_palette_treeKeyUp_sMessage {
            get {
                return ResourceManager.GetString("ES_NWN2BlueprintView_palette_treeKeyUp_sMessage", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConditionalFunctor_ToString_NOT {
            get {
                return ResourceManager.GetString("ES_NWN2ConditionalFunctor_ToString_NOT", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message1 {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message1", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message2 {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationSearchDialog_buttonFindNext_Click_Message2", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationSearchDialog_NotFound_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationSearchDialog_NotFound_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationSearchDialog_SearchAllDialogues_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationSearchDialog_SearchAllDialogues_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_ActionScriptOnNodeMismatch {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_ActionScriptOnNodeMismatch", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_bAddAnimTag_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_bAddAnimTag_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_bRemoveAnimTag_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_bRemoveAnimTag_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage2 {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage2", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage3 {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_bRemoveAnimTag_Click_sMessage3", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_bRemoveAnimTag_Click_String {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_bRemoveAnimTag_Click_String", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_Close_cResult {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_Close_cResult", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_ConditionalScriptOnNodeMismatch {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_ConditionalScriptOnNodeMismatch", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_ConfirmDeletion_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_ConfirmDeletion_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_ConfirmLinkBreaking_cResult {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_ConfirmLinkBreaking_cResult", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_InsertLink_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_InsertLink_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_menuMakeBarkCycle_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_menuMakeBarkCycle_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_NWN2ConversationViewer_Load_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_NWN2ConversationViewer_Load_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_PopulateAnimTagList_sOwner {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_PopulateAnimTagList_sOwner", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_PopulateAnimTagList_sPlayer {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_PopulateAnimTagList_sPlayer", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_RefreshResults_m_cRootNode_SubItems_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_RefreshResults_m_cRootNode_SubItems_Text", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_RefreshTreeItemForConnector_cNode_SubItems_Text2 {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_RefreshTreeItemForConnector_cNode_SubItems_Text2", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_RefreshTreeItemForConnector_cNode_SubItems_Text3 {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_RefreshTreeItemForConnector_cNode_SubItems_Text3", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_treeListResults_DragDrop_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_treeListResults_DragDrop_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2ConversationViewer_UpdateWordCountText_statusBarPanelWordCount {
            get {
                return ResourceManager.GetString("ES_NWN2ConversationViewer_UpdateWordCountText_statusBarPanelWordCount", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureBasics_ResetClassToRaceFavoredForSelected_Message {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureBasics_ResetClassToRaceFavoredForSelected_Message", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureBasics_ResetToPackageForSelected_Message {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureBasics_ResetToPackageForSelected_Message", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureInventoryEditor_buttonRemoveItem_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureInventoryEditor_buttonRemoveItem_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Armor {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Armor", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Equipment {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Equipment", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Inventory {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Inventory", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Items {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Items", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Properties {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Properties", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureSpecialAbilitiesPage_ButtonReset_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureSpecialAbilitiesPage_ButtonReset_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2CreatureSpecialAbilitiesPage_PromptToSave_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2CreatureSpecialAbilitiesPage_PromptToSave_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_buttonDoNext_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_buttonDoNext_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_buttonSkip_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_buttonSkip_Click_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoAll_Text", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_checkBoxReplace_CheckedChanged_buttonDoNext_Text", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_findAll_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_findAll_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_findNext_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_findNext_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2EditorSearchDialog_replaceAll_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2EditorSearchDialog_replaceAll_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel1 {
            get {
                return ResourceManager.GetString("ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel1", resourceCulture);
            }
        }
        
        internal static string ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel1_Text {
            get {
                return ResourceManager.GetString("ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel1_Text", resourceCulture);
            }
        }
        
        internal static string ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel12 {
            get {
                return ResourceManager.GetString("ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel12", resourceCulture);
            }
        }
        
        internal static string ES_NWN2FactionViewer_NWN2FactionViewer_Load_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2FactionViewer_NWN2FactionViewer_Load_MessageBox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2FeatPage_RemoveAllFeats_Message {
            get {
                return ResourceManager.GetString("ES_NWN2FeatPage_RemoveAllFeats_Message", resourceCulture);
            }
        }
        
        internal static string ES_NWN2GameConversation_NameProperty_Messagebox {
            get {
                return ResourceManager.GetString("ES_NWN2GameConversation_NameProperty_Messagebox", resourceCulture);
            }
        }
        
        internal static string ES_NWN2GameModule_ImportResources_Areas {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Areas", resourceCulture);
            }
        }
        
        internal static string ES_NWN2GameModule_ImportResources_Cameras {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Cameras", resourceCulture);
            }
        }
        
        internal static string ES_NWN2GameModule_ImportResources_Conversations {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Conversations", resourceCulture);
            }
        }
    }
}
