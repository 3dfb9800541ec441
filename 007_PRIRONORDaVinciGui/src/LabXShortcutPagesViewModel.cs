/*
 * Drives the LabX home screen's shortcut grid. Each ShowHomeScreenRequest passed to Update is
 * padded to a fixed 84 slots, cut into equal pages and pushed into seven LabXShortcutPageViewModel
 * children. Update also works out which pages are visible and whether the current ViewState still
 * points at an existing page. OnEnterContext must run before Update, because it creates the
 * children that Update writes to. Show and OnLeaveContext show and hide the container view and the
 * seven page views, and Dispose releases the children. Button input comes back through
 * HandleInputData, which tags it with the window id stored by the last Update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using ViewKeys = PRIRONOR.DaVinci.Gui.Navigation.ViewKeys;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.Gui
{
	public class LabXShortcutPagesViewModel : NavigatableViewModel, ILabXWindowViewModel<ShowHomeScreenRequest>
	{
	    /// <summary>
	    /// Fixed slot count for the padded button list. 84 is 7 × 12, so every GetRange in Update
	    /// stays in bounds whether a page holds 9 or 12 buttons.
	    /// </summary>
	    public const int TotalShortcutsCount = 84;
		/// <summary>
		/// Registers the bound property names in the static constructor. Each name must match the
		/// string passed to OnPropertyChanged, or the view never sees the change.
		/// </summary>
		private static readonly ITypeDescriptor<LabXShortcutPagesViewModel> TypeDescriptor;

	    /// <summary>
	    /// Read once at construction. It decides whether pages 5 and 6 are ever filled or made
	    /// visible.
	    /// </summary>
	    private readonly bool _isXsrTerminal;
        /// <summary>
        /// Shortcuts per page: 9 on an XSR terminal, 12 otherwise. Every page offset and visibility
        /// threshold in Update is a multiple of this value.
        /// </summary>
        private readonly int _shortcutsPerPage;

        private bool _disposed = false;
	    private bool _isPage0Visible;
	    private bool _isPage1Visible;
	    private bool _isPage2Visible;
	    private bool _isPage3Visible;
	    private bool _isPage4Visible;
	    private bool _isPage5Visible;
	    private bool _isPage6Visible;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static LabXShortcutPagesViewModel()
		{
			TypeDescriptor = GetTypeDescriptor<LabXShortcutPagesViewModel>();
            TypeDescriptor.MapProperty("ShortcutPageViewModel0", model => model.ShortcutPageViewModel0);
            TypeDescriptor.MapProperty("ShortcutPageViewModel1", model => model.ShortcutPageViewModel1);
            TypeDescriptor.MapProperty("ShortcutPageViewModel2", model => model.ShortcutPageViewModel2);
            TypeDescriptor.MapProperty("ShortcutPageViewModel3", model => model.ShortcutPageViewModel3);
            TypeDescriptor.MapProperty("ShortcutPageViewModel4", model => model.ShortcutPageViewModel4);
            TypeDescriptor.MapProperty("ShortcutPageViewModel5", model => model.ShortcutPageViewModel5);
            TypeDescriptor.MapProperty("ShortcutPageViewModel6", model => model.ShortcutPageViewModel6);
            TypeDescriptor.MapProperty("IsPage0Visible", model => model.IsPage0Visible);
            TypeDescriptor.MapProperty("IsPage1Visible", model => model.IsPage1Visible);
            TypeDescriptor.MapProperty("IsPage2Visible", model => model.IsPage2Visible);
            TypeDescriptor.MapProperty("IsPage3Visible", model => model.IsPage3Visible);
            TypeDescriptor.MapProperty("IsPage4Visible", model => model.IsPage4Visible);
            TypeDescriptor.MapProperty("IsPage5Visible", model => model.IsPage5Visible);
            TypeDescriptor.MapProperty("IsPage6Visible", model => model.IsPage6Visible);
            // ViewState is the only mapping with a setter, so the view can write it back (for
            // example, when the user changes pages).
            TypeDescriptor.MapProperty("ViewState", model => model.ViewState, (model, s) => model.ViewState = s);
		}

		public LabXShortcutPagesViewModel(IContext context, INavigationRoot navigationRoot)
			: base(TypeDescriptor, context, navigationRoot)
		{
            // The terminal type is fixed for the object's lifetime, so later changes to
            // TypeDataSettings are not picked up.
            _isXsrTerminal = TypeDataSettings.IsXsrTerminal;
            _shortcutsPerPage = TypeDataSettings.IsXsrTerminal ? 9 : 12;
		}

	    /// <summary>
	    /// Names the page currently shown, as "Initial" or "PageNShown". Update resets it to
	    /// "Initial" when it points past the last page that has content.
	    /// </summary>
	    public string ViewState
	    {
	        get
	        {
	            return _viewState;
	        }
	        set
	        {
	            if (_viewState != value)
	            {
	                _viewState = value;
	                OnPropertyChanged("ViewState");
	            }
	        }
	    }

        /// <summary>
        /// Passed to every page as its input callback. It stamps the input with _windowId and
        /// forwards it to InputNotifier, so InputNotifier must be assigned before any button raises
        /// input.
        /// </summary>
        private bool HandleInputData(LabXElementInputData inputData)
        {
            return InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), false);
        }

	    private string _viewState;
        private string _windowId;

        public void Update(ShowHomeScreenRequest message)
        {
            // Stored before the null check, so CreateReply reports the newest window id even when
            // the buttons are left unchanged.
            _windowId = message.WindowId;

            // Centerbuttons are not set in 'Changed' case where the number of buttons
            // stays the same as before the changes happened.
            if (message.CenterButtons == null)
            {
                return;
            }

            // List of all elegible LabXShortcutButton items
            var list = new List<LabXShortcutButton>(TotalShortcutsCount);

            // Add actual content
            list.AddRange(message.CenterButtons);
            // Number of real buttons, taken before padding. It drives page visibility and the
            // ViewState check.
            var contentCount = list.Count;

            // Fill up page
            list.AddRange(Enumerable.Repeat(new LabXShortcutButton { State = ButtonState.Hidden}, TotalShortcutsCount - contentCount));

            // Page n is visible when more than n × perPage buttons exist. Example with 12 per page
            // and 20 buttons: page 0 (20 > 0) and page 1 (20 > 12) are shown, page 2 (20 > 24) is
            // not.
            IsPage0Visible = contentCount > 0;
            IsPage1Visible = contentCount > _shortcutsPerPage;
            IsPage2Visible = contentCount > _shortcutsPerPage * 2;
            IsPage3Visible = contentCount > _shortcutsPerPage * 3;
            IsPage4Visible = contentCount > _shortcutsPerPage * 4;

            // Pages 5 and 6 only exist on XSR terminals. Otherwise their flags stay false, because
            // they are never set anywhere else.
            if (_isXsrTerminal)
            {
                IsPage5Visible = contentCount > _shortcutsPerPage * 5;
                IsPage6Visible = contentCount > _shortcutsPerPage * 6;
            }

            // Every page gets exactly perPage entries, padding included, and is told its own
            // index.
            ShortcutPageViewModel0.Update(HandleInputData, list.GetRange(0, _shortcutsPerPage), 0);
            ShortcutPageViewModel1.Update(HandleInputData, list.GetRange(_shortcutsPerPage, _shortcutsPerPage), 1);
            ShortcutPageViewModel2.Update(HandleInputData, list.GetRange(_shortcutsPerPage * 2, _shortcutsPerPage), 2);
            ShortcutPageViewModel3.Update(HandleInputData, list.GetRange(_shortcutsPerPage * 3, _shortcutsPerPage), 3);
            ShortcutPageViewModel4.Update(HandleInputData, list.GetRange(_shortcutsPerPage * 4, _shortcutsPerPage), 4);

            if (_isXsrTerminal)
            {
                ShortcutPageViewModel5.Update(HandleInputData, list.GetRange(_shortcutsPerPage * 5, _shortcutsPerPage), 5);
                ShortcutPageViewModel6.Update(HandleInputData, list.GetRange(_shortcutsPerPage * 6, _shortcutsPerPage), 6);
            }

            // Index of the last page with content. With 20 buttons and 12 per page, Floor(19 / 12)
            // = 1 gives "Page1Shown". With 0 buttons the value is -1.
            var viewStateNumber = Math.Floor((double) (contentCount - 1) / _shortcutsPerPage);
            // An ordinal comparison works here because page indexes are single digits.
            // "Page2Shown" sorts after "Page1Shown", so a state beyond the last page is reset.
            // "Page-1Shown" sorts before every "PageNShown", since '-' precedes '0', so an empty
            // list resets any page state. "Initial" and a null ViewState sort lower and are left
            // alone.
            if (String.Compare(ViewState, "Page" + viewStateNumber + "Shown", StringComparison.Ordinal) > 0)
            {
                ViewState = "Initial";
            }
        }

	    public void Show(NavigationTicket navigationTicket)
	    {
			// Shows the container first, then all seven page views, even when pages 5 and 6 are
			// never filled.
			ShowView(ViewKeys.LabXShortcutPages, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView0, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView1, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView2, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView3, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView4, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView5, navigationTicket);
            ShowView(ViewKeys.LabXShortcutPageView6, navigationTicket);
	    }

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
		    if (_disposed)
		    {
		        throw new ObjectDisposedException(GetType().Name);
		    }

			// Children are created only once and then reused on later entries. Update dereferences
			// all of them without null checks, so this method must run first.
			if (ShortcutPageViewModel0 == null) ShortcutPageViewModel0 = new LabXShortcutPageViewModel();
			if (ShortcutPageViewModel1 == null) ShortcutPageViewModel1 = new LabXShortcutPageViewModel();
			if (ShortcutPageViewModel2 == null) ShortcutPageViewModel2 = new LabXShortcutPageViewModel();
            if (ShortcutPageViewModel3 == null) ShortcutPageViewModel3 = new LabXShortcutPageViewModel();
            if (ShortcutPageViewModel4 == null) ShortcutPageViewModel4 = new LabXShortcutPageViewModel();

            if (ShortcutPageViewModel5 == null) ShortcutPageViewModel5 = new LabXShortcutPageViewModel();
            if (ShortcutPageViewModel6 == null) ShortcutPageViewModel6 = new LabXShortcutPageViewModel();

            // Each entry starts on the first page, whatever page was shown before.
            ViewState = "Initial";
		}

		public override void OnLeaveContext(NavigationTicket navigationTicket)
		{
		    if (_disposed)
		    {
		        throw new ObjectDisposedException(GetType().Name);
		    }

            // Hides the page views before the container, the reverse of the order used in Show.
            HideView(ViewKeys.LabXShortcutPageView0, navigationTicket);
		    HideView(ViewKeys.LabXShortcutPageView1, navigationTicket);
            HideView(ViewKeys.LabXShortcutPageView2, navigationTicket);
            HideView(ViewKeys.LabXShortcutPageView3, navigationTicket);
            HideView(ViewKeys.LabXShortcutPageView4, navigationTicket);

            HideView(ViewKeys.LabXShortcutPageView5, navigationTicket);
            HideView(ViewKeys.LabXShortcutPageView6, navigationTicket);

            HideView(ViewKeys.LabXShortcutPages, navigationTicket);
		}

        public void Clear()
        {
        }

        public ShowLabXWindowReply CreateReply()
        {
            // Returns the window id from the most recent Update, or null if Update has not run
            // yet.
            return new ShowLabXWindowReply { PreviousWindowId = _windowId };
        }

        public ILabXInputNotifier InputNotifier { get; set; }


        public LabXShortcutPageViewModel ShortcutPageViewModel0 { get; private set; }
        public LabXShortcutPageViewModel ShortcutPageViewModel1 { get; private set; }
        public LabXShortcutPageViewModel ShortcutPageViewModel2 { get; private set; }
        public LabXShortcutPageViewModel ShortcutPageViewModel3 { get; private set; }
        public LabXShortcutPageViewModel ShortcutPageViewModel4 { get; private set; }
        public LabXShortcutPageViewModel ShortcutPageViewModel5 { get; private set; }
        public LabXShortcutPageViewModel ShortcutPageViewModel6 { get; private set; }


	    public bool IsPage0Visible
	    {
            get
            {
                return _isPage0Visible;
            }
            set
            {
                if (_isPage0Visible != value)
                {
                    _isPage0Visible = value;
                    OnPropertyChanged("IsPage0Visible");
                }
            }
		}

	    public bool IsPage1Visible
	    {
            get
            {
                return _isPage1Visible;
            }
            set
            {
                if (_isPage1Visible != value)
                {
                    _isPage1Visible = value;
                    OnPropertyChanged("IsPage1Visible");
                }
            }
		}

	    public bool IsPage2Visible
	    {
            get
            {
                return _isPage2Visible;
            }
            set
            {
                if (_isPage2Visible != value)
                {
                    _isPage2Visible = value;
                    OnPropertyChanged("IsPage2Visible");
                }
            }
		}

	    public bool IsPage3Visible
	    {
            get
            {
                return _isPage3Visible;
            }
            set
            {
                if (_isPage3Visible != value)
                {
                    _isPage3Visible = value;
                    OnPropertyChanged("IsPage3Visible");
                }
            }
		}

	    public bool IsPage4Visible
	    {
            get
            {
                return _isPage4Visible;
            }
            set
            {
                if (_isPage4Visible != value)
                {
                    _isPage4Visible = value;
                    OnPropertyChanged("IsPage4Visible");
                }
            }
		}

	    public bool IsPage5Visible
	    {
            get
            {
                return _isPage5Visible;
            }
            set
            {
                if (_isPage5Visible != value)
                {
                    _isPage5Visible = value;
                    OnPropertyChanged("IsPage5Visible");
                }
            }
		}

	    public bool IsPage6Visible
	    {
            get
            {
                return _isPage6Visible;
            }
            set
            {
                if (_isPage6Visible != value)
                {
                    _isPage6Visible = value;
                    OnPropertyChanged("IsPage6Visible");
                }
            }
		}

        /// <summary>
        /// The _disposed flag makes cleanup run only once. After disposal, OnEnterContext and
        /// OnLeaveContext throw ObjectDisposedException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each child property is set to null before the child is disposed, so nothing reads the
        /// property and gets a disposed instance. The null checks cover children that were never
        /// created because OnEnterContext never ran.
        /// </summary>
        private void ReleaseResources()
        {
            Clear();

            if (ShortcutPageViewModel0 != null)
            {
                var vm = ShortcutPageViewModel0;
                ShortcutPageViewModel0 = null;
                vm.Dispose();
            }

            if (ShortcutPageViewModel1 != null)
            {
                var vm = ShortcutPageViewModel1;
                ShortcutPageViewModel1 = null;
                vm.Dispose();
            }

            if (ShortcutPageViewModel2 != null)
            {
                var vm = ShortcutPageViewModel2;
                ShortcutPageViewModel2 = null;
                vm.Dispose();
            }

            if (ShortcutPageViewModel3 != null)
            {
                var vm = ShortcutPageViewModel3;
                ShortcutPageViewModel3 = null;
                vm.Dispose();
            }

            if (ShortcutPageViewModel4 != null)
            {
                var vm = ShortcutPageViewModel4;
                ShortcutPageViewModel4 = null;
                vm.Dispose();
            }

            if (ShortcutPageViewModel5 != null)
            {
                var vm = ShortcutPageViewModel5;
                ShortcutPageViewModel5 = null;
                vm.Dispose();
            }

            if (ShortcutPageViewModel6 != null)
            {
                var vm = ShortcutPageViewModel6;
                ShortcutPageViewModel6 = null;
                vm.Dispose();
            }
        }
    }
}
