namespace IxvaBex {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class IxvaBexResources {
        internal static string ES_NWN2GameModule_ImportResources_Creatures {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Creatures", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Doors {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Doors", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Encounters {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Encounters", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_EnvObjs {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_EnvObjs", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Imported {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Imported", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Items {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Items", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Lights {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Lights", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Placeables {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Placeables", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_PlacedEffects {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_PlacedEffects", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Scripts {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Scripts", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Sounds {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Sounds", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Stores {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Stores", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Trees {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Trees", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Triggers {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Triggers", resourceCulture);
            }
        }
        internal static string ES_NWN2GameModule_ImportResources_Waypoints {
            get {
                return ResourceManager.GetString("ES_NWN2GameModule_ImportResources_Waypoints", resourceCulture);
            }
        }
        internal static string ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox2", resourceCulture);
            }
        }
        internal static string ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox3 {
            get {
                return ResourceManager.GetString("ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox3", resourceCulture);
            }
        }
        internal static string ES_NWN2GameScript_NameProperty_Messagebox {
            get {
                return ResourceManager.GetString("ES_NWN2GameScript_NameProperty_Messagebox", resourceCulture);
            }
        }
        internal static string ES_NWN2GameScript_OEISerialize_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2GameScript_OEISerialize_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Creature {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Creature", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Door {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Door", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Effect {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Effect", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Encounter {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Encounter", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_EnvObj {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_EnvObj", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Item {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Item", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Light {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Light", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Placeable {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Placeable", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Prefab {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Prefab", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Sound {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Sound", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_StaticCamera {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_StaticCamera", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Store {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Store", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Tree {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Tree", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Trigger {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Trigger", resourceCulture);
            }
        }
        internal static string ES_NWN2GlobalBlueprintManager_GTBN_Waypoint {
            get {
                return ResourceManager.GetString("ES_NWN2GlobalBlueprintManager_GTBN_Waypoint", resourceCulture);
            }
        }
        internal static string ES_NWN2InventoryPropertyPage_CreateEquipmentText_Mixed {
            get {
                return ResourceManager.GetString("ES_NWN2InventoryPropertyPage_CreateEquipmentText_Mixed", resourceCulture);
            }
        }
        internal static string ES_NWN2ItemPropertyEditor_buttonRemoveProperty_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ItemPropertyEditor_buttonRemoveProperty_Click_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ItemPropertyEditor_CreateDefaultTabs_AvailableProperties {
            get {
                return ResourceManager.GetString("ES_NWN2ItemPropertyEditor_CreateDefaultTabs_AvailableProperties", resourceCulture);
            }
        }
        internal static string ES_NWN2ItemPropertyEditor_CreateDefaultTabs_CurrentProperties {
            get {
                return ResourceManager.GetString("ES_NWN2ItemPropertyEditor_CreateDefaultTabs_CurrentProperties", resourceCulture);
            }
        }
        internal static string ES_NWN2ItemPropertyEditor_CreateDefaultTabs_SelectedProperty {
            get {
                return ResourceManager.GetString("ES_NWN2ItemPropertyEditor_CreateDefaultTabs_SelectedProperty", resourceCulture);
            }
        }
        internal static string ES_NWN2JournalCategory_DuplicateCategory_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2JournalCategory_DuplicateCategory_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2JournalViewer_ConfirmDeletion_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2JournalViewer_ConfirmDeletion_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2JournalViewer_CreateSelectionCollection_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2JournalViewer_CreateSelectionCollection_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2JournalViewer_NWN2JournalViewer_Load_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2JournalViewer_NWN2JournalViewer_Load_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2JournalViewer_treeListResults_DragDrop_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2JournalViewer_treeListResults_DragDrop_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleAreaList_OpenPropertiesGrid_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleAreaList_OpenPropertiesGrid_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleAreaList_RemoveSelectedAreas_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleAreaList_RemoveSelectedAreas_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleConversationList_OpenPropertiesGrid_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleConversationList_OpenPropertiesGrid_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleConversationList_RemoveSelectedConversations_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleConversationList_RemoveSelectedConversations_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleInformation_LoadHakPaks_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleInformation_LoadHakPaks_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleScriptList_OpenPropertiesGrid_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleScriptList_OpenPropertiesGrid_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleScriptList_RemoveSelectedScripts_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleScriptList_RemoveSelectedScripts_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleScriptList_SaveAsTemplate_Error {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleScriptList_SaveAsTemplate_Error", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleScriptList_SaveAsTemplate_OverwriteFile {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleScriptList_SaveAsTemplate_OverwriteFile", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleScriptList_SaveAsTemplate_OverwritePrompt {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleScriptList_SaveAsTemplate_OverwritePrompt", resourceCulture);
            }
        }
        internal static string ES_NWN2ModuleScriptList_ScriptRenameFailed_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ModuleScriptList_ScriptRenameFailed_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2NetDisplayManager_RendererThread_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2NetDisplayManager_RendererThread_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_Conversation {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_Conversation", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_General {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_General", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_Graphics {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_Graphics", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_Journal {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_Journal", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_Plugins {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_Plugins", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_Script {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_Script", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_VersionControl {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_VersionControl", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_BuildCategories_Windows {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_BuildCategories_Windows", resourceCulture);
            }
        }
        internal static string ES_NWN2OptionsDialog_buttonReset_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2OptionsDialog_buttonReset_Click_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2PluginHost_StartupPlugins_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2PluginHost_StartupPlugins_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2PluginHost_StartupPlugins_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_NWN2PluginHost_StartupPlugins_MessageBox2", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cArmorSetPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cArmorSetPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cBasicsPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cBasicsPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cFeatsPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cFeatsPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cInventoryPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cInventoryPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cPreviewPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cPreviewPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cPropertyPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cPropertyPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cPropertyPage1 {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cPropertyPage1", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cSkillsPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cSkillsPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cSpecialAbilitiesPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cSpecialAbilitiesPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cSpellsPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cSpellsPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cStatisticsPage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cStatisticsPage", resourceCulture);
            }
        }
        internal static string ES_NWN2PropertyGrid_CreateDefaultTabs_cStorePage {
            get {
                return ResourceManager.GetString("ES_NWN2PropertyGrid_CreateDefaultTabs_cStorePage", resourceCulture);
            }
        }
        internal static string ES_NWN2ResourceList_NameTooLong {
            get {
                return ResourceManager.GetString("ES_NWN2ResourceList_NameTooLong", resourceCulture);
            }
        }
        internal static string ES_NWN2ResourceManager_FailedToLoadResources {
            get {
                return ResourceManager.GetString("ES_NWN2ResourceManager_FailedToLoadResources", resourceCulture);
            }
        }
        internal static string ES_NWN2SaveDirectoryDialog_CheckForConflicts_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2SaveDirectoryDialog_CheckForConflicts_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptFunctionControl_RemoveSelected_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptFunctionControl_RemoveSelected_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message1 {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message1", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message2 {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message2", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message3 {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptFunctorControl_UpdateNumberAndTypeOfParams_Message3", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Te" +
                        "xt", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Text2 {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_buttonItemHideScriptAssist_Activate_buttonItemToggleScriptAssist_Te" +
                        "xt2", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_CompileCantCompileFromZipFile {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_CompileCantCompileFromZipFile", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_CompileNoRepository {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_CompileNoRepository", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_CompileSuccessful {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_CompileSuccessful", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_HandlePreferencesChanged_buttonItemToggleScriptAssist_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_HandlePreferencesChanged_buttonItemToggleScriptAssist_Text", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_HighlightLine_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_HighlightLine_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_NWN2ScriptViewer_Load_buttonItemToggleScriptAssist_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_NWN2ScriptViewer_Load_buttonItemToggleScriptAssist_Text", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_NWN2ScriptViewer_Load_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_NWN2ScriptViewer_Load_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_OpenAlternateScript_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_OpenAlternateScript_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_ReadOnlyNCS {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_ReadOnlyNCS", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_tabControlScriptAssist_SelectedIndexChanged_checkBoxSystemValues_Globals {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_tabControlScriptAssist_SelectedIndexChanged_checkBoxSystemValues_" +
                        "Globals", resourceCulture);
            }
        }
        internal static string ES_NWN2ScriptViewer_tabControlScriptAssist_SelectedIndexChanged_checkBoxSystemValues_Text {
            get {
                return ResourceManager.GetString("ES_NWN2ScriptViewer_tabControlScriptAssist_SelectedIndexChanged_checkBoxSystemValues_" +
                        "Text", resourceCulture);
            }
        }
        internal static string ES_NWN2SoundPreviewer_Mode_Dual {
            get {
                return ResourceManager.GetString("ES_NWN2SoundPreviewer_Mode_Dual", resourceCulture);
            }
        }
        internal static string ES_NWN2SoundPreviewer_Mode_Joint {
            get {
                return ResourceManager.GetString("ES_NWN2SoundPreviewer_Mode_Joint", resourceCulture);
            }
        }
        internal static string ES_NWN2SoundPreviewer_Mode_Mono {
            get {
                return ResourceManager.GetString("ES_NWN2SoundPreviewer_Mode_Mono", resourceCulture);
            }
        }
        internal static string ES_NWN2SoundPreviewer_Mode_Stereo {
            get {
                return ResourceManager.GetString("ES_NWN2SoundPreviewer_Mode_Stereo", resourceCulture);
            }
        }
        internal static string ES_NWN2SoundPreviewer_PreviewTarget_Messagebox {
            get {
                return ResourceManager.GetString("ES_NWN2SoundPreviewer_PreviewTarget_Messagebox", resourceCulture);
            }
        }
        internal static string ES_NWN2SplashScreenForm_Load_Version {
            get {
                return ResourceManager.GetString("ES_NWN2SplashScreenForm_Load_Version", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Armor {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Armor", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Items {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Items", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Miscellaneous {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Miscellaneous", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Potions {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Potions", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Properties {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Properties", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Rings {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Rings", resourceCulture);
            }
        }
        internal static string ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Weapons {
            get {
                return ResourceManager.GetString("ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Weapons", resourceCulture);
            }
        }
        internal static string ES_Nwn2TemplateInfoClasses_ToString_Droppable {
            get {
                return ResourceManager.GetString("ES_Nwn2TemplateInfoClasses_ToString_Droppable", resourceCulture);
            }
        }
        internal static string ES_Nwn2TemplateInfoClasses_ToString_Pickpocketable {
            get {
                return ResourceManager.GetString("ES_Nwn2TemplateInfoClasses_ToString_Pickpocketable", resourceCulture);
            }
        }
        internal static string ES_NWN2TerrainEditorForm_buttonTextureFill_Click_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2TerrainEditorForm_buttonTextureFill_Click_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2TerrainEditorForm_ErrorTerrainIconNotFound_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2TerrainEditorForm_ErrorTerrainIconNotFound_MessageBox", resourceCulture);
            }
        }
        internal static string ES_NWN2TileView_Initialize_cMetaPage {
            get {
                return ResourceManager.GetString("ES_NWN2TileView_Initialize_cMetaPage", resourceCulture);
            }
        }
        internal static string ES_NWN2TileView_Initialize_cMetaPage2 {
            get {
                return ResourceManager.GetString("ES_NWN2TileView_Initialize_cMetaPage2", resourceCulture);
            }
        }
        internal static string ES_NWN2TileView_Initialize_cTilesPage {
            get {
                return ResourceManager.GetString("ES_NWN2TileView_Initialize_cTilesPage", resourceCulture);
            }
        }
        internal static string ES_NWN2TileView_Initialize_cTilesPage2 {
            get {
                return ResourceManager.GetString("ES_NWN2TileView_Initialize_cTilesPage2", resourceCulture);
            }
        }
        internal static string ES_NWN2TileView_tilePalette_AfterSelect_MessageBox {
            get {
                return ResourceManager.GetString("ES_NWN2TileView_tilePalette_AfterSelect_MessageBox", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_AutoSave_cProgressDialog_Message {
            get {
                return ResourceManager.GetString("ES_IxvaBex_AutoSave_cProgressDialog_Message", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_AutoSave_cProgressDialog_Text {
            get {
                return ResourceManager.GetString("ES_IxvaBex_AutoSave_cProgressDialog_Text", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_AutoSaveThreadFunc_MessageBox {
            get {
                return ResourceManager.GetString("ES_IxvaBex_AutoSaveThreadFunc_MessageBox", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_AutoSaveThreadFunc_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_IxvaBex_AutoSaveThreadFunc_MessageBox2", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_BakeModule_MessageBox {
            get {
                return ResourceManager.GetString("ES_IxvaBex_BakeModule_MessageBox", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_BakeWarning_CheckBox1 {
            get {
                return ResourceManager.GetString("ES_IxvaBex_BakeWarning_CheckBox1", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_BakeWarning_MessageBox1 {
            get {
                return ResourceManager.GetString("ES_IxvaBex_BakeWarning_MessageBox1", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_ClientContent_StagingPath {
            get {
                return ResourceManager.GetString("ES_IxvaBex_ClientContent_StagingPath", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_CloseModule_MessageBox {
            get {
                return ResourceManager.GetString("ES_IxvaBex_CloseModule_MessageBox", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_CloseModule_MessageBox2 {
            get {
                return ResourceManager.GetString("ES_IxvaBex_CloseModule_MessageBox2", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_ContentManagerLoadError_Message {
            get {
                return ResourceManager.GetString("ES_IxvaBex_ContentManagerLoadError_Message", resourceCulture);
            }
        }
        internal static string ES_IxvaBex_ContentProcessingError_Message {
            get {
                return ResourceManager.GetString("ES_IxvaBex_ContentProcessingError_Message", resourceCulture);
            }
        }
    }
}
