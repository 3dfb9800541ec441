using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Rebuilding of the cached views after a language or font change. The XamlBridge stand-in
    /// renders nothing, so a rebuild only records the language and font set and raises
    /// <see cref="CachedViewsRecreated"/> for whoever keeps views.
    /// </summary>
    public static class ApplicationViewCacheExtensions
    {
        private static readonly object SyncRoot = new object();
        private static bool _asianFontsLoaded;

        /// <summary>
        /// Raised after the cached views were rebuilt; the argument is the language they were
        /// rebuilt for.
        /// </summary>
        public static event EventHandler<CachedViewsRecreatedEventArgs> CachedViewsRecreated;

        /// <summary>
        /// True when the user's language needs another font set (Chinese and Japanese use the
        /// Asian fonts) than the one loaded last.
        /// </summary>
        public static bool ShouldReloadFontResources(this Application application, IUserSettings userSettings)
        {
            Language language = userSettings != null ? userSettings.Language : Language.English;
            lock (SyncRoot)
            {
                return NeedsAsianFonts(language) != _asianFontsLoaded;
            }
        }

        /// <summary>
        /// Rebuilds the cached views for the language; with <paramref name="reloadFontResources"/>
        /// the font set of that language is loaded first.
        /// </summary>
        public static void RecreateAllCachedViews(this Application application, Language language, bool reloadFontResources)
        {
            lock (SyncRoot)
            {
                if (reloadFontResources)
                {
                    _asianFontsLoaded = NeedsAsianFonts(language);
                }
            }

            var handler = CachedViewsRecreated;
            if (handler != null)
            {
                handler(application, new CachedViewsRecreatedEventArgs(language, reloadFontResources));
            }
        }

        /// <summary>
        /// Rebuilds the cached views for the language of the user (English without a user or
        /// user settings).
        /// </summary>
        public static void RecreateAllCachedViews(this Application application, IUser user, bool reloadFontResources)
        {
            Language language = user != null && user.Settings != null ? user.Settings.Language : Language.English;
            application.RecreateAllCachedViews(language, reloadFontResources);
        }

        private static bool NeedsAsianFonts(Language language)
        {
            return language == Language.Chinese || language == Language.Japanese;
        }
    }

    /// <summary>
    /// Data of <see cref="ApplicationViewCacheExtensions.CachedViewsRecreated"/>.
    /// </summary>
    public class CachedViewsRecreatedEventArgs : EventArgs
    {
        public CachedViewsRecreatedEventArgs(Language language, bool fontResourcesReloaded)
        {
            Language = language;
            FontResourcesReloaded = fontResourcesReloaded;
        }

        public Language Language { get; private set; }

        public bool FontResourcesReloaded { get; private set; }
    }
}
