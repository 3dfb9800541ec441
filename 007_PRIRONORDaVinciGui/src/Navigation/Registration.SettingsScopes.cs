/*
 * Fills the shared _navigationRoot with the views and contexts of four settings areas: file
 * services, communication, system settings and user management. Each view is registered by its
 * generic view type, a view key, an InstanceLifetime and a frame key, and some views also pass a
 * view model name string as a fourth argument. Each context is registered by its view model type
 * under a scope key and a context key, followed by the array of view keys it owns. Each context is
 * registered after every view whose key it lists, and each registered view key appears in exactly
 * one context list. The methods return nothing and share no state besides _navigationRoot. Only
 * RegisterSystemSettingsScope takes a parameter, a lifetime that it applies to some of its views.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// Registers all contexts and views.
    /// </summary>
    public partial class Registration
    {
        #region FileServices

        /// <summary>
        /// Registers all BaseFramework FileServices related views, contexts and scopes
        /// </summary>
        private void RegisterFileServiceScope()
        {
            // Every file service view is PerVisibility in FrameKeys.MainPageFileService. Each
            // one is paired below with its own context, which lists that single view key.
            _navigationRoot.RegisterView<FileGuiServiceUsbDiskSearchView>(
                ViewKeys.FileServiceUsbDiskSearch, InstanceLifetime.PerVisibility, FrameKeys.MainPageFileService);
            // The server search view has the same lifetime and frame as the USB search view above,
            // so only its view key and its own context below set it apart.
            _navigationRoot.RegisterView<FileGuiServiceFileServerSearchView>(
                ViewKeys.FileServiceFileServerSearch, InstanceLifetime.PerVisibility, FrameKeys.MainPageFileService);
            // PopupCredentialView is registered under the file server login key, which places this
            // credential view in the file service frame. It is paired with
            // PopupCredentialViewModel at the matching login context below.
            _navigationRoot.RegisterView<PopupCredentialView>(
                ViewKeys.FileServiceFileServerLogin, InstanceLifetime.PerVisibility, FrameKeys.MainPageFileService);
            // This view is paired further down with FileGuiServiceFileServerTestAccessModel under
            // the test access context key.
            _navigationRoot.RegisterView<FileGuiServiceFileServerTestAccess>(
                ViewKeys.FileServiceFileServerTestAccess, InstanceLifetime.PerVisibility, FrameKeys.MainPageFileService);
            _navigationRoot.RegisterView<FileGuiServiceFileSearchView>(
                ViewKeys.FileServiceFileSearch, InstanceLifetime.PerVisibility, FrameKeys.MainPageFileService);
            _navigationRoot.RegisterView<FileGuiServiceFileOptionsView>(
                ViewKeys.FileServiceFileOptions, InstanceLifetime.PerVisibility, FrameKeys.MainPageFileService);
            
            // The contexts follow the same order as the views above, one per key. For the USB key
            // the view model type is FileGuiServiceUsbSearchViewModel, while the view type is
            // FileGuiServiceUsbDiskSearchView, so match views to contexts by key rather than by
            // type name.
            _navigationRoot.RegisterContext<FileGuiServiceUsbSearchViewModel>(
                ScopeKeys.FileService, ContextKeys.FileGuiServiceUsbDiskSearch, new[] { ViewKeys.FileServiceUsbDiskSearch });
            _navigationRoot.RegisterContext<FileGuiServiceFileServerSearchViewModel>(
                ScopeKeys.FileService, ContextKeys.FileGuiServiceFileServerSearch, new[] { ViewKeys.FileServiceFileServerSearch });
            // The login context is filed under ScopeKeys.FileService like its neighbours, with
            // PopupCredentialViewModel as its type and the login view as its only view.
            _navigationRoot.RegisterContext<PopupCredentialViewModel>(
                ScopeKeys.FileService, ContextKeys.FileGuiServiceFileServerLogin, new[] { ViewKeys.FileServiceFileServerLogin });
            _navigationRoot.RegisterContext<FileGuiServiceFileServerTestAccessModel>(
                ScopeKeys.FileService, ContextKeys.FileGuiServiceFileServerTestAccess, new[] { ViewKeys.FileServiceFileServerTestAccess });
            _navigationRoot.RegisterContext<FileGuiServiceFileSearchViewModel>(
                ScopeKeys.FileService, ContextKeys.FileGuiServiceFileSearch, new[] { ViewKeys.FileServiceFileSearch });
            // This is the last file service context. Adding a seventh file service view means
            // registering both a view here and a context with its key in the array.
            _navigationRoot.RegisterContext<FileGuiServiceFileOptionsViewModel>(
                ScopeKeys.FileService, ContextKeys.FileGuiServiceFileOptions, new[] { ViewKeys.FileServiceFileOptions });
        }

        #endregion

        #region Communication

        /// <summary>
        /// Registers data communication services related views, contexts and scopes
        /// </summary>
        private void RegisterCommunicationScope()
        {
            // All four communication views are PerVisibility in FrameKeys.MainPageCommunication.
            // Each view is followed directly by its one-key context, whereas the file service
            // method registers all views first and then all contexts.
            _navigationRoot.RegisterView<BalanceConfigurationImportExportView>(
                ViewKeys.BalanceConfigurationImportExport, InstanceLifetime.PerVisibility, FrameKeys.MainPageCommunication);

            // The context is placed under ScopeKeys.Communication and lists only the import/export
            // view, so that view model type owns a single view.
            _navigationRoot.RegisterContext<BalanceConfigurationImportExportViewModel>(
                ScopeKeys.Communication,ContextKeys.BalanceConfigurationImportExport , new[] { ViewKeys.BalanceConfigurationImportExport });
            
            
            // The export view gets its own view key, context key and view model type, separate
            // from the combined import/export pair above.
            _navigationRoot.RegisterView<BalanceConfigurationExportView>(
                ViewKeys.BalanceConfigurationExport, InstanceLifetime.PerVisibility, FrameKeys.MainPageCommunication);

            _navigationRoot.RegisterContext<BalanceConfigurationExportViewModel>(
                ScopeKeys.Communication,ContextKeys.BalanceConfigurationExport , new[] { ViewKeys.BalanceConfigurationExport });


            // The import wizard is registered in the same frame and with the same lifetime as the
            // other communication views.
            _navigationRoot.RegisterView<BalanceConfigurationImportWizardView>(
                ViewKeys.BalanceConfigurationImportWizard, InstanceLifetime.PerVisibility, FrameKeys.MainPageCommunication);

            _navigationRoot.RegisterContext<BalanceConfigurationImportWizardViewModel>(
                ScopeKeys.Communication,ContextKeys.BalanceConfigurationImportWizard , new[] { ViewKeys.BalanceConfigurationImportWizard });

            // ImportConflictView completes the four communication pairs, and its context below
            // lists only the ImportConflict key.
            _navigationRoot.RegisterView<ImportConflictView>(
                ViewKeys.ImportConflict, InstanceLifetime.PerVisibility, FrameKeys.MainPageCommunication);

            _navigationRoot.RegisterContext<ImportConflictViewModel>(
                ScopeKeys.Communication,ContextKeys.ImportConflict , new[] { ViewKeys.ImportConflict });
        }

        #endregion

        #region SystemSettings

        /// <summary>
        /// Registers system settings related views, contexts and scopes
        /// </summary>
        /// <param name="defaultLifetimeForViewInstances">
        /// The default lifetime for all view instances.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "This is one central point to register all views of one scope. This supports the maintainability of the software.")]
        private void RegisterSystemSettingsScope(InstanceLifetime defaultLifetimeForViewInstances)
        {
            #region Balance configuration
            // Every system settings view in this method goes to either
            // FrameKeys.SystemSettingsContent or FrameKeys.SystemSettingsBoundary. Balance and
            // Interfaces are the only blocks that register a content view without a boundary.
            _navigationRoot.RegisterView<SystemSettingsBalanceContentView>(
                ViewKeys.SystemSettingsBalanceContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // The array holds a single key. If a boundary view is added to this block, it needs
            // both a RegisterView call and its key added here.
            _navigationRoot.RegisterContext<SystemSettingsBalanceViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsBalance, 
                new[] { ViewKeys.SystemSettingsBalanceContent });
            #endregion

            #region Modules
            // The dosing content view is fixed to PerApplication, while the label-settings
            // boundary below takes the caller's lifetime, so this one context mixes a fixed
            // lifetime with the parameter.
            _navigationRoot.RegisterView<SystemSettingsModulesDosingContentView>(
                ViewKeys.SystemSettingsModulesDosingContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);
            // This is one of nine registrations in this method that use
            // defaultLifetimeForViewInstances; the other eight are in the Door Automation block.
            // The same shared sub-page boundary type is also registered under the door automation
            // user settings key and the quality actions key.
            _navigationRoot.RegisterView<SystemSettingsSharedSubPageBoundaryView>(
                ViewKeys.SystemSettingsModulesDosingHeadLabelSettingsBoundary, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsBoundary);
            // These three label views are the only registrations in this file with
            // InstanceLifetime.PerActiveContext. All three pass the same name,
            // "DosingHeadPrintLabelViewModel", even though the context that lists their keys is
            // registered with SystemSettingsModulesDosingViewModel.
            _navigationRoot.RegisterView<PrintLabelView>(
                ViewKeys.DosingHeadSettingsLabel, InstanceLifetime.PerActiveContext, FrameKeys.SystemSettingsContent, "DosingHeadPrintLabelViewModel");
            _navigationRoot.RegisterView<PrintLabelFieldsSettingsView>(
                ViewKeys.DosingHeadSettingsLabelFields, InstanceLifetime.PerActiveContext, FrameKeys.SystemSettingsContent, "DosingHeadPrintLabelViewModel");
            _navigationRoot.RegisterView<PrintLabelBarcodeSettingsView>(
                ViewKeys.DosingHeadSettingsLabelBarcode, InstanceLifetime.PerActiveContext, FrameKeys.SystemSettingsContent, "DosingHeadPrintLabelViewModel");

            // The array has five keys: the dosing content, the label boundary and the three label
            // views. Together they put four views from this one context into the content frame.
            _navigationRoot.RegisterContext<SystemSettingsModulesDosingViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsModulesDosing, 
                new[] {
                ViewKeys.SystemSettingsModulesDosingContent,
                ViewKeys.SystemSettingsModulesDosingHeadLabelSettingsBoundary,
                ViewKeys.DosingHeadSettingsLabel,
                ViewKeys.DosingHeadSettingsLabelFields,
                ViewKeys.DosingHeadSettingsLabelBarcode
                });
            #endregion

            #region Interfaces
            // Interfaces, like Balance, has one PerApplication content view and no boundary.
            _navigationRoot.RegisterView<SystemSettingsInterfacesContentView>(
                ViewKeys.SystemSettingsInterfacesContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            _navigationRoot.RegisterContext<SystemSettingsInterfacesViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsInterfaces, 
                new[] { ViewKeys.SystemSettingsInterfacesContent });
            #endregion

            #region Peripherals
            // Peripherals registers nine views, second only to Quality: a list content view plus
            // four boundary/content pairs for details, printer, pass-through and RS-232. All nine
            // are PerApplication.
            _navigationRoot.RegisterView<SystemSettingsPeripheralsContentView>(
                ViewKeys.SystemSettingsPeripheralsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            _navigationRoot.RegisterView<SystemSettingsPeripheralDetailsBoundaryView>(
                ViewKeys.SystemSettingsPeripheralDetailsBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsPeripheralDetailsContentView>(
                ViewKeys.SystemSettingsPeripheralDetailsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // SystemSettingsSharedDeviceSettingsBoundaryView is registered three times, under the
            // printer, pass-through and RS-232 boundary keys. Only the key differs between the
            // three registrations.
            _navigationRoot.RegisterView<SystemSettingsSharedDeviceSettingsBoundaryView>(
                ViewKeys.SystemSettingsPrinterSettingsBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsPrinterSettingsContentView>(
                ViewKeys.SystemSettingsPrinterSettingsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // This is the second of the three keys on the shared device settings boundary. Its
            // content view follows in the same content frame.
            _navigationRoot.RegisterView<SystemSettingsSharedDeviceSettingsBoundaryView>(
                ViewKeys.SystemSettingsPassThroughSettingsBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsPassThroughDeviceSettingsContentView>(
                ViewKeys.SystemSettingsPassThroughSettingsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // The third key on the shared device settings boundary, paired with the RS-232 content
            // view below.
            _navigationRoot.RegisterView<SystemSettingsSharedDeviceSettingsBoundaryView>(
                ViewKeys.SystemSettingsPeripheralRs232SettingsBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsPeripheralRs232ContentView>(
                ViewKeys.SystemSettingsPeripheralRs232SettingsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // The key list follows the registration order above: first the list content, then each
            // boundary before its content.
            _navigationRoot.RegisterContext<SystemSettingsPeripheralsViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsPeripherals, 
                new[] {
                ViewKeys.SystemSettingsPeripheralsContent,
                ViewKeys.SystemSettingsPeripheralDetailsBoundary,
                ViewKeys.SystemSettingsPeripheralDetailsContent,
                ViewKeys.SystemSettingsPrinterSettingsBoundary,
                ViewKeys.SystemSettingsPrinterSettingsContent,
                ViewKeys.SystemSettingsPassThroughSettingsBoundary,
                ViewKeys.SystemSettingsPassThroughSettingsContent,
                ViewKeys.SystemSettingsPeripheralRs232SettingsBoundary,
                ViewKeys.SystemSettingsPeripheralRs232SettingsContent });
            #endregion

            #region Services
            // Of the five services views, only the web service and file server content views pass
            // a view model name. The services content view and both boundaries pass none.
            _navigationRoot.RegisterView<SystemSettingsServicesContentView>(
                ViewKeys.SystemSettingsServicesContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);
            _navigationRoot.RegisterView<SystemSettingsServicesWebServiceBoundaryView>(
                ViewKeys.SystemSettingsServicesWebServiceBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            // The view model name is taken from "WebServiceViewModel" rather than a
            // string literal, so renaming that class keeps this registration in step with it.
            _navigationRoot.RegisterView<SystemSettingsServicesWebServiceContentView>(
                ViewKeys.SystemSettingsServicesWebServiceContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent, "WebServiceViewModel");
            // The file server boundary goes into the boundary frame with PerApplication, matching
            // the web service boundary above.
            _navigationRoot.RegisterView<SystemSettingsServicesFileServerBoundaryView>(
                ViewKeys.SystemSettingsServicesFileServerBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            // The file server content view is keyed by "FileServerViewModel", just as
            // the web service content view above is keyed by its own view model type. The two
            // content views share one frame but carry different view model names.
            _navigationRoot.RegisterView<SystemSettingsServicesFileServerContentView>(
                ViewKeys.SystemSettingsServicesFileServerContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent, "FileServerViewModel");
            // The array lists each content key before its boundary key, which is the reverse of
            // the order in which the views are registered above.
            _navigationRoot.RegisterContext<SystemSettingsServicesViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsServices,
                new[] {
                ViewKeys.SystemSettingsServicesContent,
                ViewKeys.SystemSettingsServicesWebServiceContent,
                ViewKeys.SystemSettingsServicesWebServiceBoundary,
                ViewKeys.SystemSettingsServicesFileServerContent,
                ViewKeys.SystemSettingsServicesFileServerBoundary });
            #endregion

            #region Door Automation
            // Every view in Door Automation takes defaultLifetimeForViewInstances, so the caller's
            // argument alone decides the lifetime of these eight views. The only other
            // registration in this method that uses the parameter is one Modules boundary.
            _navigationRoot.RegisterView<SystemSettingsSharedBoundaryView>(
                ViewKeys.SystemSettingsDoorAutomationDoorsBoundary, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsBoundary);
            // The doors content view pairs with the shared boundary above.
            // SystemSettingsSharedBoundaryView is registered under six keys in this method.
            _navigationRoot.RegisterView<SystemSettingsDoorAutomationDoorsView>(
                ViewKeys.SystemSettingsDoorAutomationDoorsContent, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsContent);
            // The shared sub-page boundary type appears here under the user settings boundary key,
            // with the caller's lifetime as in the Modules block.
            _navigationRoot.RegisterView<SystemSettingsSharedSubPageBoundaryView>(
                ViewKeys.SystemSettingsDoorAutomationUserSettingsBoundary, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsBoundary);
            // The linear and radial user settings views both pass
            // "UserSettingsViewModel", so they share one view model name. The default
            // settings views below reuse the same two view types but pass
            // "DefaultSettingsViewModel", which is the only thing that sets the two
            // pairs apart.
            _navigationRoot.RegisterView<SystemSettingsDoorAutomationLinearContentView>(
                ViewKeys.SystemSettingsDoorAutomationUserSettingsLinearContent, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsContent, "UserSettingsViewModel");
            // The radial user settings view goes to the same content frame as the linear one above
            // and uses the same view model name.
            _navigationRoot.RegisterView<SystemSettingsDoorAutomationRadialContentView>(
                ViewKeys.SystemSettingsDoorAutomationUserSettingsRadialContent, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsContent, "UserSettingsViewModel");
            // The same system defaults boundary type is registered again in the Region block,
            // where it is fixed to PerApplication instead of using the parameter.
            _navigationRoot.RegisterView<SystemSettingsSharedSystemDefaultsBoundaryView>(
                ViewKeys.SystemSettingsDoorAutomationDefaultSettingsBoundary, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsDoorAutomationLinearContentView>(
                ViewKeys.SystemSettingsDoorAutomationDefaultSettingsLinearContent, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsContent, "DefaultSettingsViewModel");
            _navigationRoot.RegisterView<SystemSettingsDoorAutomationRadialContentView>(
                ViewKeys.SystemSettingsDoorAutomationDefaultSettingsRadialContent, defaultLifetimeForViewInstances, FrameKeys.SystemSettingsContent, "DefaultSettingsViewModel");
                        
            // Eight keys, one for each view above, grouped as doors, user settings and default
            // settings, with each boundary listed before its content.
            _navigationRoot.RegisterContext<SystemSettingsDoorAutomationViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsDoorAutomation,
                new[] {
                ViewKeys.SystemSettingsDoorAutomationDoorsBoundary,
                ViewKeys.SystemSettingsDoorAutomationDoorsContent,
                ViewKeys.SystemSettingsDoorAutomationUserSettingsBoundary,
                ViewKeys.SystemSettingsDoorAutomationUserSettingsLinearContent,
                ViewKeys.SystemSettingsDoorAutomationUserSettingsRadialContent, 
                ViewKeys.SystemSettingsDoorAutomationDefaultSettingsBoundary,
                ViewKeys.SystemSettingsDoorAutomationDefaultSettingsLinearContent, 
                ViewKeys.SystemSettingsDoorAutomationDefaultSettingsRadialContent });
            #endregion

            #region Region
            // Region repeats the boundary/content pattern twice, once for the region itself and
            // once for its defaults, and all four views are PerApplication.
            _navigationRoot.RegisterView<SystemSettingsSharedBoundaryView>(
                ViewKeys.SystemSettingsRegionBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsRegionContentView>(
                ViewKeys.SystemSettingsRegionContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);
            // The system defaults boundary type is reused here from Door Automation, under the
            // region defaults key.
            _navigationRoot.RegisterView<SystemSettingsSharedSystemDefaultsBoundaryView>(
                ViewKeys.SystemSettingsRegionDefaultsBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsRegionDefaultsContentView>(
                ViewKeys.SystemSettingsRegionDefaultsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);
            
            // The four keys keep the registration order: region boundary and content first, then
            // the defaults boundary and content.
            _navigationRoot.RegisterContext<SystemSettingsRegionViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsRegion,
                new[] {
                ViewKeys.SystemSettingsRegionBoundary,
                ViewKeys.SystemSettingsRegionContent,
                ViewKeys.SystemSettingsRegionDefaultsBoundary,
                ViewKeys.SystemSettingsRegionDefaultsContent });
            #endregion

            #region Display Sound
            // Display Sound keeps its boundary at PerApplication while its content view is
            // PerVisibility; the General block below uses the same split.
            _navigationRoot.RegisterView<SystemSettingsSharedBoundaryView>(
                ViewKeys.SystemSettingsDisplaySoundBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsDisplaySoundContentView>(
                ViewKeys.SystemSettingsDisplaySoundContent, InstanceLifetime.PerVisibility, FrameKeys.SystemSettingsContent);
            
            // The context lists the boundary key before the content key, as most two-view system
            // settings contexts do.
            _navigationRoot.RegisterContext<SystemSettingsDisplaySoundViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsDisplaySound,
                new[] {
                ViewKeys.SystemSettingsDisplaySoundBoundary,
                ViewKeys.SystemSettingsDisplaySoundContent });
            #endregion

            #region Quality
            // Quality registers twelve views, the most of any context here: the quality pair, four
            // tolerance profile boundary/content pairs for the list, editor, units and minimum
            // weigh, the auto weight value view and an actions boundary.
            _navigationRoot.RegisterView<SystemSettingsSharedBoundaryView>(
                ViewKeys.SystemSettingsQualityBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsQualityContentView>(
                ViewKeys.SystemSettingsQualityContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // The tolerance profile list pair uses its own boundary type rather than the shared
            // boundary used for the quality pair above.
            _navigationRoot.RegisterView<SystemSettingsToleranceProfilesListBoundaryView>(
                ViewKeys.SystemSettingsToleranceProfilesListBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsToleranceProfilesListContentView>(
                ViewKeys.SystemSettingsToleranceProfilesListContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);
            
            // Editor boundary and content, both PerApplication, like every view in this block.
            _navigationRoot.RegisterView<SystemSettingsToleranceProfileEditorBoundaryView>(
                ViewKeys.SystemSettingsToleranceProfileEditorBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsToleranceProfileEditorContentView>(
                ViewKeys.SystemSettingsToleranceProfileEditorContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);

            // Units pair, registered in the same two frames as the other tolerance profile pairs.
            _navigationRoot.RegisterView<SystemSettingsToleranceProfileUnitsBoundaryView>(
                ViewKeys.SystemSettingsToleranceProfileUnitsBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsToleranceProfileUnitsContentView>(
                ViewKeys.SystemSettingsToleranceProfileUnitsContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent); 
            
            // The minimum weigh pair is the last tolerance profile pair. The view with a view
            // model name and the actions boundary follow it.
            _navigationRoot.RegisterView<SystemSettingsToleranceProfileMinWeighBoundaryView>(
                ViewKeys.SystemSettingsToleranceProfileMinWeighBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsToleranceProfileMinWeighContentView>(
                ViewKeys.SystemSettingsToleranceProfileMinWeighContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);


            // This is the only view in the Quality block that passes a view model name, here
            // "AutomaticWeightValueViewModel".
            _navigationRoot.RegisterView<SystemSettingsAutoWeightValueContentView>(
                ViewKeys.SystemSettingsAutoWeightValueContentView, InstanceLifetime.PerApplication,
                FrameKeys.SystemSettingsContent, "AutomaticWeightValueViewModel");

            // This key has no Boundary suffix, yet it is registered in
            // FrameKeys.SystemSettingsBoundary with the shared sub-page boundary type.
            _navigationRoot.RegisterView<SystemSettingsSharedSubPageBoundaryView>(
                                ViewKeys.SystemSettingsQualityActionsView, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            
            // The auto weight value key and the actions key come after the four tolerance profile
            // pairs, matching the order in which they are registered.
            _navigationRoot.RegisterContext<SystemSettingsQualityViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsQuality,
                new[] {
                ViewKeys.SystemSettingsQualityBoundary,
                ViewKeys.SystemSettingsQualityContent,
                ViewKeys.SystemSettingsToleranceProfilesListBoundary,
                ViewKeys.SystemSettingsToleranceProfilesListContent,
                ViewKeys.SystemSettingsToleranceProfileEditorBoundary,
                ViewKeys.SystemSettingsToleranceProfileEditorContent,
                ViewKeys.SystemSettingsToleranceProfileUnitsBoundary,
                ViewKeys.SystemSettingsToleranceProfileUnitsContent,
                ViewKeys.SystemSettingsToleranceProfileMinWeighBoundary,
                ViewKeys.SystemSettingsToleranceProfileMinWeighContent,
                ViewKeys.SystemSettingsAutoWeightValueContentView,
                ViewKeys.SystemSettingsQualityActionsView });
            #endregion

            #region General
            // The General boundary is PerApplication and its content is PerVisibility, the same
            // split as Display Sound.
            _navigationRoot.RegisterView<SystemSettingsGeneralBoundaryView>(
                ViewKeys.SystemSettingsGeneralBoundary, InstanceLifetime.PerApplication,
                FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsGeneralContentView>(
                ViewKeys.SystemSettingsGeneralContent, InstanceLifetime.PerVisibility, FrameKeys.SystemSettingsContent);

            // The two General keys are listed boundary first.
            _navigationRoot.RegisterContext<SystemSettingsGeneralViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsGeneral, 
                new[] {
                ViewKeys.SystemSettingsGeneralBoundary,
                ViewKeys.SystemSettingsGeneralContent });
            #endregion

            #region Ethernet

            // Ethernet uses the shared boundary type, and both views are PerApplication.
            _navigationRoot.RegisterView<SystemSettingsSharedBoundaryView>(
                ViewKeys.SystemSettingsEthernetBoundary, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsEthernetContentView>(
                ViewKeys.SystemSettingsEthernetContent, InstanceLifetime.PerApplication, FrameKeys.SystemSettingsContent);         
            
            // The Ethernet context owns only this boundary/content pair.
            _navigationRoot.RegisterContext<SystemSettingsEthernetViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsEthernet,
                new[] {
                ViewKeys.SystemSettingsEthernetBoundary,
                ViewKeys.SystemSettingsEthernetContent });

            #endregion

            #region Bluetooth

            // Bluetooth is the only block in this method whose boundary is fixed to PerVisibility;
            // both of its views use that lifetime.
            _navigationRoot.RegisterView<SystemSettingsSharedBoundaryView>(
                ViewKeys.SystemSettingsBluetoothBoundary, InstanceLifetime.PerVisibility, FrameKeys.SystemSettingsBoundary);
            _navigationRoot.RegisterView<SystemSettingsBluetoothContentView>(
                ViewKeys.SystemSettingsBluetoothContent, InstanceLifetime.PerVisibility, FrameKeys.SystemSettingsContent);         
            
            // This is the last system settings context registered, again with two keys, boundary
            // first.
            _navigationRoot.RegisterContext<SystemSettingsBluetoothViewModel>(
                ScopeKeys.SystemSettings, ContextKeys.SystemSettingsBluetooth,
                new[] {
                ViewKeys.SystemSettingsBluetoothBoundary,
                ViewKeys.SystemSettingsBluetoothContent });

            #endregion
        }
        #endregion

        #region UserManagement

        /// <summary>
        /// Registers user management related views, contexts and scopes
        /// </summary>
        private void RegisterUserManagementScope()
        {
            #region General
            // Every user management view goes to either FrameKeys.UserManagementBoundary or
            // FrameKeys.UserManagementContent. Both General views are PerApplication.
            _navigationRoot.RegisterView<UserManagementGeneralBoundaryView>(
                ViewKeys.UserManagementGeneralBoundary, InstanceLifetime.PerApplication, FrameKeys.UserManagementBoundary);
            _navigationRoot.RegisterView<UserManagementGeneralContentView>(
                ViewKeys.UserManagementGeneralContent, InstanceLifetime.PerApplication, FrameKeys.UserManagementContent);

            // The General context is filed under ScopeKeys.UserManagement and owns only the pair
            // above.
            _navigationRoot.RegisterContext<UserManagementGeneralViewModel>(
                ScopeKeys.UserManagement, ContextKeys.UserManagementGeneral,
                new[] {
                ViewKeys.UserManagementGeneralBoundary,
                ViewKeys.UserManagementGeneralContent });
            #endregion

            #region Users List
            // UserManagementListBoundaryView is also used for the groups list boundary further
            // down. There it is PerApplication, while here it is PerVisibility.
            _navigationRoot.RegisterView<UserManagementListBoundaryView>(
                ViewKeys.UserManagementUsersListBoundary, InstanceLifetime.PerVisibility,
                FrameKeys.UserManagementBoundary);
            // The users list content is PerApplication even though its boundary above is
            // PerVisibility.
            _navigationRoot.RegisterView<UserManagementUsersListContentView>(
                ViewKeys.UserManagementUsersListContent, InstanceLifetime.PerApplication, FrameKeys.UserManagementContent);

            // The single-user boundary and content are both PerVisibility.
            _navigationRoot.RegisterView<UserManagementUserBoundaryView>(
                ViewKeys.UserManagementUserBoundary, InstanceLifetime.PerVisibility,
                FrameKeys.UserManagementBoundary);
            _navigationRoot.RegisterView<UserManagementUserContentView>(
                ViewKeys.UserManagementUserContent, InstanceLifetime.PerVisibility, FrameKeys.UserManagementContent);

            // The assigned groups content is registered before its boundary and stays
            // PerApplication, while the boundary is PerVisibility.
            _navigationRoot.RegisterView<UserManagementUserAssignedGroupsContentView>(
                ViewKeys.UserManagementUserAssignedGroupsContent, InstanceLifetime.PerApplication, FrameKeys.UserManagementContent);
            _navigationRoot.RegisterView<UserManagementUserAssignedGroupsBoundaryView>(
                ViewKeys.UserManagementUserAssignedGroupsBoundary, InstanceLifetime.PerVisibility,
                FrameKeys.UserManagementBoundary);
            
            // Six keys cover the users list, the single user and the user's assigned groups, all
            // owned by one context and one view model type.
            _navigationRoot.RegisterContext<UserManagementUsersListViewModel>(
                ScopeKeys.UserManagement, ContextKeys.UserManagementUsersList,
                new[] {
                ViewKeys.UserManagementUsersListBoundary,
                ViewKeys.UserManagementUsersListContent,
                ViewKeys.UserManagementUserBoundary,
                ViewKeys.UserManagementUserContent,
                ViewKeys.UserManagementUserAssignedGroupsContent,
                ViewKeys.UserManagementUserAssignedGroupsBoundary });
            #endregion

            #region Groups List
            // The groups list boundary reuses the list boundary type, here with PerApplication.
            _navigationRoot.RegisterView<UserManagementListBoundaryView>(
                ViewKeys.UserManagementGroupsListBoundary, InstanceLifetime.PerApplication, FrameKeys.UserManagementBoundary);
            _navigationRoot.RegisterView<UserManagementGroupsListContentView>(
                ViewKeys.UserManagementGroupsListContent, InstanceLifetime.PerApplication, FrameKeys.UserManagementContent);

            // The group boundary is PerApplication, while the group content below is
            // PerVisibility.
            _navigationRoot.RegisterView<UserManagementGroupBoundaryView>(
                ViewKeys.UserManagementGroupBoundary, InstanceLifetime.PerApplication, FrameKeys.UserManagementBoundary);
            _navigationRoot.RegisterView<UserManagementGroupContentView>(
                ViewKeys.UserManagementGroupContent, InstanceLifetime.PerVisibility, FrameKeys.UserManagementContent);

            // Four keys, for the groups list pair and the single-group pair, in registration
            // order.
            _navigationRoot.RegisterContext<UserManagementGroupsListViewModel>(
                ScopeKeys.UserManagement, ContextKeys.UserManagementGroupsList,
                new[] {
                ViewKeys.UserManagementGroupsListBoundary,
                ViewKeys.UserManagementGroupsListContent,
                ViewKeys.UserManagementGroupBoundary,
                ViewKeys.UserManagementGroupContent });

            #endregion
        }
        #endregion
    }    
}
