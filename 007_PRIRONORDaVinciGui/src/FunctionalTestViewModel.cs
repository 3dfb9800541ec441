/*
 * Provides a shared base view model for functional test screens, where subclasses supply titles,
 * messages and the reaction to step changes. Update hands the model an IFunctionalTest, and the
 * CurrentTest setter moves a PropertyChanged subscription from the old test to the new one. A
 * "CurrentStep" change is marshalled to the UI dispatcher and then calls the subclass's
 * UpdateCurrentTestStep. Entering the context shows the introduction texts and installs a key list
 * on the command service. Leaving the context or disposing empties that list and drops the test,
 * which also ends the subscription.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;
    using BusinessLogic.CommandExecution;
    using BusinessLogic.Inactivity;
    using BusinessLogic.Peripherals;
    using BusinessLogic.Production.FunctionalTests;
    using Base.Ioc;
    using Spectra.GuiFramework.Navigation;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Input;
    using Spectra.XamlBridge.Framework.View;

    public abstract class FunctionalTestViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used only by the cancel command, which cancels
        /// through the service whether or not CurrentTest is set.
        /// </summary>
        private readonly IFunctionalTestService _functionalTestService;
        /// <summary>
        /// Write this only through CurrentTest, so the PropertyChanged handler is always attached
        /// to the held test and to no other.
        /// </summary>
        private IFunctionalTest _currentTest;
        private string _title = string.Empty;
        private string _message = string.Empty;
        private bool _isPassEnabled;
        /// <summary>
        /// Guards Dispose so ReleaseResources runs once from the disposing path, even if Dispose is
        /// called repeatedly.
        /// </summary>
        private volatile bool _disposed;

        protected abstract string IntroductionTitle
        {
            get;
        }

        protected abstract string ResultTitle
        {
            get;
        }

        protected abstract string IntroductionMessage
        {
            get;
        }

        protected abstract string ResultMessage
        {
            get;
        }

        public ICommand ContinueCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand PassCommand { get; private set; }

        public ICommand FailCommand { get; private set; }

        protected Dispatcher Dispatcher { get; private set; }

        protected FunctionalTestViewModel(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
            // Captured at construction so callbacks raised on other threads can later be checked
            // with CheckAccess and re-run on this dispatcher.
            Dispatcher = Application.Current.Dispatcher;
            ContinueCommand = new RelayCommand(HandleContinueCommand);
            CancelCommand = new RelayCommand(HandleCancelCommand);
            PassCommand = new RelayCommand(HandlePassCommand);
            FailCommand = new RelayCommand(HandleFailCommand);
            _functionalTestService = ServiceLocator.Default.GetInstance<IFunctionalTestService>();
        }

        protected IFunctionalTest CurrentTest
        {
            get { return _currentTest; }
            // Unsubscribes from the old test before replacing it and subscribes to the new one;
            // either side may be null, and the helpers then skip it.
            private set
            {
                UnregisterOnPropertyChanged(_currentTest);

                _currentTest = value;

                RegisterOnPropertyChanged(value);
            }
        }

        protected string CurrentTestStep
        {
            // Yields an empty string both when no test is held and when the test's CurrentStep is
            // null, so callers never see null.
            get { return CurrentTest != null ? CurrentTest.CurrentStep ?? string.Empty : string.Empty; }
        }

        public string Title
        {
            get { return _title; }
            protected set
            {
                // String inequality compares values, so assigning equal text raises no
                // PropertyChanged.
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public string Message
        {
            get { return _message; }
            protected set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public bool IsPassEnabled
        {
            get { return _isPassEnabled; }
            protected set
            {
                if (_isPassEnabled != value)
                {
                    _isPassEnabled = value;
                    OnPropertyChanged("IsPassEnabled");
                }
            }
        }

        protected abstract void UpdateCurrentTestStep();

        /// <summary>
        /// Order matters: the test is stored first, so the subclass's UpdateCurrentTestStep already
        /// sees the new CurrentTest and its CurrentTestStep.
        /// </summary>
        public virtual void Update(IFunctionalTest test)
        {
            CurrentTest = test;
            UpdateCurrentTestStep();
        }

        private void OnCurrentTestPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On a non-UI thread the handler re-invokes itself synchronously through the
            // dispatcher and returns; the second call passes this check and does the work.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => OnCurrentTestPropertyChanged(sender, e));
                return;
            }

            // Only "CurrentStep" is acted on; every other property name from the test is ignored.
            switch (e.PropertyName)
            {
                case "CurrentStep":
                    UpdateCurrentTestStep();
                    break;
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Runs on every entry, so a model reused after a result screen starts again from the
            // introduction texts with Pass disabled.
            Title = IntroductionTitle;
            Message = IntroductionMessage;
            IsPassEnabled = false;

            // Configure the skip functionality for this test steps.
            var commandService = ServiceLocator.Default.GetInstance<ICommandService>();
            // Replaces the command service's list with twelve keys, the ten digits plus FanKey and
            // LightKey; ReleaseResources swaps it for an empty list.
            commandService.CancelExecution = new System.Collections.Generic.List<Key>
            {
                Key.D0, Key.D1, Key.D2, Key.D3, Key.D4, Key.D5, Key.D6, Key.D7, Key.D8, Key.D9, Key.FanKey, Key.LightKey
            };
            var standbyService = ServiceLocator.Default.GetInstance<IStandbyService>();
            // Calls TriggerStandby with false on each entry into a test.
            standbyService.TriggerStandby(false);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Clears the key list and the current test when navigation leaves, just as the
            // disposing path does.
            ReleaseResources();
        }

        protected virtual void HandleContinueCommand()
        {
            // The continue, pass and fail commands do nothing while no test is held.
            if (CurrentTest != null)
            {
                CurrentTest.NextStep();
            }
        }

        protected virtual void HandleCancelCommand()
        {
            _functionalTestService.CancelCurrentTest();
        }

        protected virtual void HandlePassCommand()
        {
            if (CurrentTest != null)
            {
                CurrentTest.Pass();
            }
        }

        protected virtual void HandleFailCommand()
        {
            if (CurrentTest != null)
            {
                CurrentTest.Fail(string.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only for a disposing call and only once; base.Dispose is still called
            // every time.
            if ((disposing) && (!_disposed))
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        protected virtual void ReleaseResources()
        {
            // Disable commands when leaving the context.
            var commandService = ServiceLocator.Default.GetInstance<ICommandService>();
            // An empty list replaces the twelve keys set on entry, so no key remains registered
            // after leaving.
            commandService.CancelExecution = new System.Collections.Generic.List<Key>();

            // Assigning through the property also detaches the PropertyChanged handler from the
            // previous test.
            CurrentTest = null;
        }

        /// <summary>
        /// The cast throws InvalidCastException if a non-null test does not implement
        /// INotifyPropertyChanged.
        /// </summary>
        private void UnregisterOnPropertyChanged(IFunctionalTest test)
        {
            if (test == null)
            {
                return;
            }
            ((INotifyPropertyChanged)test).PropertyChanged -= OnCurrentTestPropertyChanged;
        }

        /// <summary>
        /// The same cast rule applies when attaching: a non-null test must implement
        /// INotifyPropertyChanged.
        /// </summary>
        private void RegisterOnPropertyChanged(IFunctionalTest test)
        {
            if (test == null)
            {
                return;
            }
            ((INotifyPropertyChanged)test).PropertyChanged += OnCurrentTestPropertyChanged;
        }
    }
}
