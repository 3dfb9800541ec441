/*
 * Sets up the XAML bridge for the main application by overriding three hooks of
 * XRBridgeInitializer. One hook loads the view component assemblies from the executable's
 * directory, one chooses and loads a theme resource dictionary, and one registers user controls
 * from two assemblies. The localization manager created while loading resources is stored in a
 * static property, handed to the bridge and registered in the IoC container given to the
 * constructor, so all three hold the same object.
 */
namespace PRIRONOR.DaVinci.MainApplication
{
    using System;
    using System.IO;
    using PRIRONOR.DaVinci.Gui;
    using PRIRONOR.DaVinci.Gui.GuiServices;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Bridge;
    using PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;

    internal class MainXRBridgeInitializer : XRBridgeInitializer
    {
        private const string SpectraGuiFrameworkViewsDllName = "PRIRONOR.Spectra.GuiFrameworkViews.dll";
        private const string ViewDllName = "Gui.Native.dll";
        private const string ResourceAssemblyName = "PRIRONOR.DaVinci.Gui.Blend";

        private readonly IocContainer _iocContainer;
        
        /// <summary>
        /// Static and therefore shared by every instance; it stays null until
        /// OnLoadResourceDictionary runs, and each later run replaces it.
        /// </summary>
        public static ILocalizationManager LocalizationManager { get; private set; }

        public MainXRBridgeInitializer(IocContainer iocContainer)
        {
            // The container is kept only so OnLoadResourceDictionary can register the localization
            // manager in it.
            _iocContainer = ParameterHelper.ThrowIfNull(iocContainer, "iocContainer");
        }

        protected override void OnLoadViewComponents()
        {
            // CodeBase is a URI string, so its local path is taken; view components are looked up
            // beside the executing assembly.
            this.ComponentLookupPath = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

            this.SetResourceAssembly(ResourceAssemblyName);

            // The shared framework views are loaded before the application's own view assembly.
            this.LoadViewComponent(MainXRBridgeInitializer.SpectraGuiFrameworkViewsDllName);
            this.LoadViewComponent(MainXRBridgeInitializer.ViewDllName);
        }

        protected override void OnLoadResourceDictionary()
        {       
            LocalizationManager = new LocalizationWrapper();
            BridgeInitializer.RegisterLocalizationManager(LocalizationManager);
            _iocContainer.RegisterStaticInstance<ILocalizationManager>(LocalizationManager);
            var language = SystemSettings.Balance.Language;
            var keyboardLayout = SystemSettings.Balance.KeyboardLayout;
            // Language and keyboard layout together pick the font package, which decides the theme
            // family below.
            var package = Base.FontUtility.CalculateFontPackage(language, keyboardLayout);
            string resource;

            // Only WesternChinese selects the Chinese themes; every other package falls back to
            // the Japanese ones.
            if (package == Base.FontPackage.WesternChinese)
            {
                // The terminal type picks the Xsr or Xpr variant, giving four possible names; for
                // example, WesternChinese on an XSR terminal gives
                // PRIRONOR.DaVinci.Gui.AppThemeWesternChineseXsr.
                resource = Base.TypeDataSettings.IsXsrTerminal ?
                    "PRIRONOR.DaVinci.Gui.AppThemeWesternChineseXsr" : "PRIRONOR.DaVinci.Gui.AppThemeWesternChineseXpr";
            }
            else
            {
                resource = Base.TypeDataSettings.IsXsrTerminal ?
                    "PRIRONOR.DaVinci.Gui.AppThemeWesternJapaneseXsr" : "PRIRONOR.DaVinci.Gui.AppThemeWesternJapaneseXpr";
            }

            this.LoadResourceDictionary(new Uri(resource, UriKind.Relative));
        }

        protected override void OnRegisterUserControls()
        { 
            // Base registrations come first, then controls from the assemblies holding
            // NavigatableView and DaVinciGui.
            base.OnRegisterUserControls();
            BridgeInitializer.RegisterUserControls(typeof(NavigatableView).Assembly);
            BridgeInitializer.RegisterUserControls(typeof(DaVinciGui).Assembly);
        }
    }
}
