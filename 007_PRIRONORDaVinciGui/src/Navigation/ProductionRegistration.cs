/*
 * Registers the production views and their view models with a navigation root, picking a
 * small-display or large-display view class for keys that have both. The constructor stores the
 * root; Load then records the display flag first, since the RegisterView helper reads it on every
 * call. Load goes on to register the message boxes, the production and EMV test pages, the
 * standalone status bar, the three fly-ins and the leveling aid overlay, and ends with the shared
 * fatal error scope. Within Load, each view key is registered before the context that lists it.
 */
namespace PRIRONOR.DaVinci.Gui.Navigation
{
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    #region Production registration

    /// <summary>
    ///   Defines all production views and the connection between views and view models.
    /// </summary>
    public class ProductionRegistration
    {
        #region Init

        /// <summary>
        ///   Creates an instance of ProductionRegistration.
        /// </summary>
        /// <param name="navigationRoot">Navigation hub instance.</param>
        public ProductionRegistration(INavigationRoot navigationRoot)
        {
            // Throws at construction when the root is null, so the registration methods can use
            // the field without checks.
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");

        }

        #endregion

        #region Public members

        /// <summary>
        ///   Connects all production views and view models.
        /// </summary>
        /// <param name="hasSmallDisplay">
        ///   True, if a small display (XS, XSR) is used.
        ///   False, if a big display (XP, XPR) is used.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Central registration of all navigation")]
        public void Load(bool hasSmallDisplay)
        {
            // Must be set before the first RegisterView call below, because the helper decides
            // between the Xsr and Xpr class from this field.
            _hasSmallDisplay = hasSmallDisplay;

            RegisterMessageBoxScope();

            // Both production pages share the MainPageProduction frame and live for the whole
            // application; their contexts below both go into the Production scope.
            RegisterView<ProductionMainViewXpr, ProductionMainViewXsr>(ViewKeys.ProductionMain, InstanceLifetime.PerApplication, FrameKeys.MainPageProduction);
            RegisterView<EmvTestsViewXpr, EmvTestsViewXsr>(ViewKeys.EmvTests, InstanceLifetime.PerApplication, FrameKeys.MainPageProduction);
            _navigationRoot.RegisterContext<ProductionMainViewModel>(ScopeKeys.Production, ContextKeys.ProductionMain, new[] { ViewKeys.ProductionMain });
            _navigationRoot.RegisterContext<EmvTestsViewModel>(ScopeKeys.Production, ContextKeys.EmvTests, new[] { ViewKeys.EmvTests });

            // The status bar has only one view class, so it is registered directly on the root
            // whatever the display size.
            _navigationRoot.RegisterView<StatusBarViewXpr>(ViewKeys.StandaloneStatusBar, InstanceLifetime.PerApplication, FrameKeys.MainPageStandaloneStatusBar);
            _navigationRoot.RegisterContext<StatusBarViewModel>(ScopeKeys.StandaloneStatusBar, ContextKeys.StatusBar, new[] { ViewKeys.StandaloneStatusBar });

            // Like the status bar, the left fly-in has a single view class, while the top and
            // right fly-ins go through the display-dependent helper.
            _navigationRoot.RegisterView<LeftFlyInView>(ViewKeys.LeftFlyIn, InstanceLifetime.PerApplication, FrameKeys.MainPageLeftFlyIn);

            RegisterView<TopFlyInViewXpr, TopFlyInViewXsr>(ViewKeys.TopFlyIn, InstanceLifetime.PerApplication, FrameKeys.MainPageTopFlyIn);

            RegisterView<RightFlyInViewXpr, RightFlyInViewXsr>(ViewKeys.RightFlyIn, InstanceLifetime.PerApplication, FrameKeys.MainPageRightFlyIn);

            _navigationRoot.RegisterContext<LeftFlyInViewModel>(ScopeKeys.LeftFlyIn, ContextKeys.LeftFlyIn, new[] { ViewKeys.LeftFlyIn });
            _navigationRoot.RegisterContext<TopFlyInViewModel>(ScopeKeys.TopFlyIn, ContextKeys.TopFlyIn, new[] { ViewKeys.TopFlyIn });
            _navigationRoot.RegisterContext<RightFlyInViewModel>(ScopeKeys.RightFlyIn, ContextKeys.RightFlyIn, new[] { ViewKeys.RightFlyIn });

            // LevelingAid view
            RegisterView<ProductionLevelingAidViewXpr, ProductionLevelingAidViewXsr>(ViewKeys.LevelingAid, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlay);
            // The leveling aid is placed in the general overlay scope; its view uses
            // PerVisibility like the message boxes, unlike the other production
            // views.
            _navigationRoot.RegisterContext<ProductionLevelingAidViewModel>(ScopeKeys.Overlay, ContextKeys.LevelingAid, new[] { ViewKeys.LevelingAid });

            // fatal errors need to be accessible at all times
            Registration.RegisterFatalErrorScope(_navigationRoot);
        }

        #endregion

        #region Private members

        /// <summary>
        /// The three message box views share the MainPageMessageBox frame with PerVisibility
        /// lifetime, and one MessageBox context lists all three keys, so a single view model serves
        /// every box layout.
        /// </summary>
        private void RegisterMessageBoxScope()
        {
            _navigationRoot.RegisterView<MessageBoxSmallView>(ViewKeys.MessageBoxSmall, InstanceLifetime.PerVisibility, FrameKeys.MainPageMessageBox);
            _navigationRoot.RegisterView<MessageBoxExtraSmallView>(ViewKeys.MessageBoxExtraSmall, InstanceLifetime.PerVisibility, FrameKeys.MainPageMessageBox);
            _navigationRoot.RegisterView<MessageBoxSmallLargeIconView>(ViewKeys.MessageBoxSmallLargeIcon, InstanceLifetime.PerVisibility, FrameKeys.MainPageMessageBox);

            _navigationRoot.RegisterContext<MessageBoxViewModel>(ScopeKeys.MessageBox, ContextKeys.MessageBox, new[] { ViewKeys.MessageBoxSmall, ViewKeys.MessageBoxExtraSmall, ViewKeys.MessageBoxSmallLargeIcon });
        }

        /// <summary>
        /// Registers TXsr and returns early on a small display, otherwise registers TXpr; for
        /// example, with hasSmallDisplay true, TopFlyIn maps to TopFlyInViewXsr. Only one class is
        /// registered per key, and the constraints require both types to be views with a
        /// parameterless constructor.
        /// </summary>
        private void RegisterView<TXpr, TXsr>(string viewKey, InstanceLifetime instanceLifetime, string frameKey) where TXpr : INavigatableView, new() where TXsr : INavigatableView, new()
        {
            if (_hasSmallDisplay)
            {
                _navigationRoot.RegisterView<TXsr>(viewKey, instanceLifetime, frameKey);
                return;
            }
            _navigationRoot.RegisterView<TXpr>(viewKey, instanceLifetime, frameKey);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set once in the constructor and never null afterwards, because the constructor throws on
        /// a null argument.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;

        // used during registration to select the correct view
        private bool _hasSmallDisplay;

        #endregion
    }

    #endregion
}
