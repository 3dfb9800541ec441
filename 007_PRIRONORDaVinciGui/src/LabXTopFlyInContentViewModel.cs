/*
 * Holds the content of the top fly-in window on top of the shared LabX container-screen behaviour.
 * The constructor passes the top fly-in view keys and screen kind to the base, sets the scroll
 * area name and resolves the fly-in GUI service. CreateReply extends the base reply with the top
 * handle and the fly-in's current state, translated from the service's enum into the contract
 * enum. Entering the context also shows the top fly-in content view.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using ViewKeys = PRIRONOR.DaVinci.Gui.Navigation.ViewKeys;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Content view model for the Top Fly-In window
	/// This classes wraps the behavior used by all content screens
	/// See Also: LabXLeftFlyInContentViewModel
	/// </summary>
	public class LabXTopFlyInContentViewModel : LabXContainerScreenContentViewModel<UpdateTopOrRightFlyInScreenRequest>
	{
		/// <summary>
		/// Filled in the static constructor with the shared content mappings plus HandleEnabled, so
		/// that property can be bound by name.
		/// </summary>
		private static readonly ITypeDescriptor<LabXTopFlyInContentViewModel> TypeDescriptor;

        private bool _disposed;
        private IFlyInGuiService _flyInGuiService;

		static LabXTopFlyInContentViewModel()
		{
			TypeDescriptor = GetTypeDescriptor<LabXTopFlyInContentViewModel>();

			RegisterContentPropertyMapping(TypeDescriptor);

			TypeDescriptor.MapProperty("HandleEnabled", model => model.HandleEnabled);
		}

     	public LabXTopFlyInContentViewModel(IContext context, INavigationRoot navigationRoot)
	            : base(TypeDescriptor, context, navigationRoot, ViewKeys.LabXTopFlyInPropertyEditor, ViewKeys.LabXTopFlyInGrid, ViewKeys.LabXTopFlyInUserMessage, ScreenKind.TopFlyInContent)
		{
			ScrollAreaName = "LabXTopFlyInLeftButtonsListBox";

		    // Resolved once here and used by CreateReply to read the current state of the top
		    // fly-in.
		    _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
		}

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool HandleEnabled
        {
            // Always true. It exists so the view can bind to it.
            get { return true; }
        }

        public bool FlyInLocked { get; set; }

		public override ShowLabXWindowReply CreateReply()
		{
			var reply = base.CreateReply();

            // Identifies the top fly-in as the previous handle for whoever receives the reply.
            reply.PreviousFlyInHandle = FlyInHandle.kFlyInHandleTop;

            // The unqualified FlyInState comes from the GUI service, while the reply needs the
            // contract enum, so each value is translated. Any state other than Intermediate or
            // Shown is reported as Hidden.
            if (_flyInGuiService.TopFlyInState == FlyInState.Intermediate)
	        {
                reply.PreviousFlyInState = PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Intermediate;
	        }
            else if (_flyInGuiService.TopFlyInState == FlyInState.Shown)
	        {
                reply.PreviousFlyInState = PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Shown;
	        }
	        else
	        {
                reply.PreviousFlyInState = PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState.Hidden;
	        }

			return reply;
		}

		/// <summary>
		/// Called when the screen view model is entered. Bring top flyin to front when another
		/// flyin view is already shown
		/// </summary>
		/// <param name="navigationTicket">Object to move to next screen</param>
		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// The base runs first, then the top fly-in content view is shown.
			base.OnEnterContext(navigationTicket);

			ShowView(ViewKeys.LabXTopFlyInContent, navigationTicket);
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Drops the service reference once. The _disposed flag stops this block from
                // running again on repeated Dispose calls.
                _flyInGuiService = null;

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
