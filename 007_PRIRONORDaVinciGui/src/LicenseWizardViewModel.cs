/*
 * Backs a multi-step license wizard screen with bindable text properties and four navigation
 * commands. Each command only reports its workaction through WorkactionTapped, so the subscriber
 * decides what Next, Back, Cancel or Close mean. Entering the context switches the keyboard to
 * English and shows the view set through SetInitialView; leaving restores the earlier keyboard
 * language and raises Leaved. SetInitialView therefore has to be called before the wizard is
 * entered.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class LicenseWizardViewModel : NavigatableViewModel, ILicenseWizardViewModel
    {
        /// <summary>
        /// Built once per type in the static constructor and handed to every instance through the
        /// base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<LicenseWizardViewModel> TypeDescriptor;
        private string _title;
        private string _licenseInstructionText;
        private string _activationStatus;
        private string _licenseRegistrationInformation;
        private string _shortActivationCode;
        private readonly IKeyboardService _keyboardService;
        /// <summary>
        /// Holds the keyboard language that was active on entry, so that OnLeaveContext can put it
        /// back.
        /// </summary>
        private KeyboardLanguage _currentlyActiveKeyboardLanguage;
        private EventHandler<WorkactionEventArgs> _workactionTapped;
        private EventHandler<EventArgs> _leaved;

        /// <summary>
        /// Registers the properties the descriptor exposes by name. Only
        /// LicenseRegistrationInformation and ShortActivationCode get a setter, so those two are
        /// the only ones the descriptor can write back; the commands and the other texts are
        /// read-only through it.
        /// </summary>
        static LicenseWizardViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LicenseWizardViewModel>();
            TypeDescriptor.MapProperty("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty("CloseCommand", model => model.CloseCommand);

            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("LicenseInstructionText", vm => vm.LicenseInstructionText);
            TypeDescriptor.MapProperty("ActivationStatus", vm => vm.ActivationStatus);
            TypeDescriptor.MapProperty("LicenseRegistrationInformation", vm => vm.LicenseRegistrationInformation,
                (vm, value) => vm.LicenseRegistrationInformation = value);
            TypeDescriptor.MapProperty("ShortActivationCode", vm => vm.ShortActivationCode,
                (vm, value) => vm.ShortActivationCode = value);
        }

        public LicenseWizardViewModel(IContext context, INavigationRoot navigationRoot, IKeyboardService keyboardService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _keyboardService = keyboardService.ThrowIfNull("keyboardService");
            NextCommand = new RelayCommand(HandleNextCommand);
            BackCommand = new RelayCommand(HandleBackCommand);
            CancelCommand = new RelayCommand(HandleCancelCommand);
            CloseCommand = new RelayCommand(HandleCloseCommand);
        }

        public event EventHandler<WorkactionEventArgs> WorkactionTapped
        {
            add { _workactionTapped = (EventHandler<WorkactionEventArgs>)Delegate.Combine(_workactionTapped, value); }
            remove { _workactionTapped = (EventHandler<WorkactionEventArgs>)Delegate.Remove(_workactionTapped, value); }
        }

        public event EventHandler<EventArgs> Leaved
        {
            add { _leaved = (EventHandler<EventArgs>)Delegate.Combine(_leaved, value); }
            remove { _leaved = (EventHandler<EventArgs>)Delegate.Remove(_leaved, value); }
        }

        /// <summary>
        /// Saves the current keyboard language before forcing English; reversing these two steps
        /// would save English and lose the user's layout.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _currentlyActiveKeyboardLanguage = _keyboardService.ActiveKeyboardLanguage;
            _keyboardService.SetActiveKeyboardToEnglish();
            // Shows whatever View holds; if SetInitialView was never called, View is still null at
            // this point.
            ShowView(View, navigationTicket);
        }

        /// <summary>
        /// Restores the keyboard before raising Leaved, so subscribers already see the original
        /// keyboard language.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _keyboardService.ActiveKeyboardLanguage = _currentlyActiveKeyboardLanguage;
            _leaved.Raise(this, new EventArgs());
        }

        public ICommand NextCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// This setter, like the other four text setters, raises PropertyChanged only when the
        /// value differs by string equality; setting "ABC" twice raises it once.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public string LicenseInstructionText
        {
            get { return _licenseInstructionText; }
            set
            {
                if (_licenseInstructionText != value)
                {
                    _licenseInstructionText = value;
                    OnPropertyChanged("LicenseInstructionText");
                }
            }
        }

        public string ActivationStatus
        {
            get { return _activationStatus; }
            set
            {
                if (_activationStatus != value)
                {
                    _activationStatus = value;
                    OnPropertyChanged("ActivationStatus");
                }
            }
        }

        public string LicenseRegistrationInformation
        {
            get { return _licenseRegistrationInformation; }
            set
            {
                if (_licenseRegistrationInformation != value)
                {
                    _licenseRegistrationInformation = value;
                    OnPropertyChanged("LicenseRegistrationInformation");
                }
            }
        }

        public string ShortActivationCode
        {
            get { return _shortActivationCode; }
            set
            {
                if (_shortActivationCode != value)
                {
                    _shortActivationCode = value;
                    OnPropertyChanged("ShortActivationCode");
                }
            }
        }

        /// <summary>
        /// Stores the view name that OnEnterContext will show; it shows nothing by itself.
        /// </summary>
        public void SetInitialView(string view)
        {
            View = view;
        }

        private string View { get; set; }

        private void HandleNextCommand()
        {
            RaiseWorkactionTappedEvent(Workaction.Next);
        }

        private void HandleBackCommand()
        {
            RaiseWorkactionTappedEvent(Workaction.Back);
        }

        private void HandleCancelCommand()
        {
            RaiseWorkactionTappedEvent(Workaction.Cancel);
        }

        private void HandleCloseCommand()
        {
            RaiseWorkactionTappedEvent(Workaction.Close);
        }

        /// <summary>
        /// Every command handler passes through here, so WorkactionTapped is the only outlet for
        /// what the user tapped.
        /// </summary>
        private void RaiseWorkactionTappedEvent(Workaction workaction)
        {
            _workactionTapped.Raise(this, new WorkactionEventArgs(workaction));
        }

        /// <summary>
        /// The explicit interface implementation lets callers that hold ILicenseWizardViewModel
        /// switch wizard pages through the base ShowView. Unlike SetInitialView, it does not change
        /// the stored View.
        /// </summary>
        void ILicenseWizardViewModel.ShowView(string viewName, NavigationTicket navigationTicket)
        {
            ShowView(viewName, navigationTicket);
        }
    }
}
