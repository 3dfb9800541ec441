/*
 * Provides the content of the right fly-in for LabX requests, reusing the container screen base
 * with the right fly-in's view keys and screen kind. It extends the base reply with the fly-in's
 * current state and shows its own content view after the base has entered the context.
 */
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
	public class LabXRightFlyInContentViewModel : LabXContainerScreenContentViewModel<UpdateTopOrRightFlyInScreenRequest>
	{
		private bool _disposed;
		private IFlyInGuiService _flyInGuiService;

		public LabXRightFlyInContentViewModel(IContext context, INavigationRoot navigationRoot)
				: base(TypeDescriptor, context, navigationRoot, ViewKeys.LabXRightFlyInPropertyEditor, ViewKeys.LabXRightFlyInGrid, ViewKeys.LabXRightFlyInUserMessage, ScreenKind.RightFlyInContent)
		{
			ScrollAreaName = "LabXRightFlyInLeftButtonsListBox";

			_flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
		}

		public ILabXFlyInNotifier FlyInNotifier
		{
			get;
			set;
		}

		/// <summary>
		/// Always reports the right handle. Intermediate maps to Intermediate, HighDetail maps to
		/// Shown, and any other state maps to Hidden.
		/// </summary>
		public override ShowLabXWindowReply CreateReply()
		{
			var createReply = base.CreateReply();
			createReply.PreviousFlyInHandle = FlyInHandle.Right;
			if (_flyInGuiService.RightFlyInState == RightFlyInState.Intermediate)
			{
				createReply.PreviousFlyInState = LabXContracts.Midl.FlyInState.Intermediate;
			}
			else if (_flyInGuiService.RightFlyInState == RightFlyInState.HighDetail)
			{
				createReply.PreviousFlyInState = LabXContracts.Midl.FlyInState.Shown;
			}
			else
			{
				createReply.PreviousFlyInState = LabXContracts.Midl.FlyInState.Hidden;
			}

			return createReply;
		}

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// The base entry runs first, so the content view is shown only after the base has set
			// up the context.
			base.OnEnterContext(navigationTicket);

			ShowView(ViewKeys.LabXRightFlyInContent, navigationTicket);
		}

		/// <summary>
		/// Runs once, on the first disposing call; it clears the content and drops the fly-in
		/// service, while the base dispose is always called.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				ReleaseResources();

				_flyInGuiService = null;

				_disposed = true;
			}

			base.Dispose(disposing);
		}

		private void ReleaseResources()
		{
			Clear();
		}

		/// <summary>
		/// The static initializer runs before any instance is constructed, so the descriptor is
		/// already set when the constructor passes it to the base.
		/// </summary>
		private static readonly ITypeDescriptor<LabXRightFlyInContentViewModel> TypeDescriptor =
				GetTypeDescriptor<LabXRightFlyInContentViewModel>();
	}
}
