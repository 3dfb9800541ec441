namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using System.Threading;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Threading;
	using PRIRONOR.Spectra.OperatingSystemInterface;
	using PRIRONOR.Spectra.XamlBridge.Framework;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
	using PRIRONOR.Spectra.XamlBridge.Framework.Input;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
	using PRIRONOR.Spectra.XamlBridge.Framework.View;
	using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
	using PRIRONOR.Spectra.GuiFramework.Navigation;

	[GeneratedCode("KeyboardGenerator", "0.0.0.1")]
	public class KeyboardAlphanumericViewModel : KeyboardViewModelBase
	{
		private static readonly ITypeDescriptor<KeyboardAlphanumericViewModel> TypeDescriptor;
	    private IKeyboardService _keyboardService;
        private ObservableCollection<KeyboardProposalViewModel> _proposals;
	    private readonly Mutex _proposalRequestsGuard = new Mutex();
        private SpectraTimer _timer;
	    private string _compositionString;
		private bool _isProposalPopupOpen;
        private bool _isMultiline;
		private bool _keyboardPage1Active;
		private bool _keyboardPage2Active;
		private bool _keyboardPageAdditionalCharactersActive;
        private bool _keyboardPageSubscriptActive;
        private bool _keyboardPageSuperscriptActive;
	    private int _selectedProposalIndex;
	    private bool _additionalCharactersIsShifted;

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static KeyboardAlphanumericViewModel()
		{
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<KeyboardAlphanumericViewModel>();
			InitializeGenericButtons();
			TypeDescriptor.MapProperty(
				"SwitchPageButtonContent",
				viewModel => viewModel.ActiveKeyboardLanguage.ActiveKeyboardPage.PageSelectorCaption);
			TypeDescriptor.MapProperty(
				"SwitchPageButtonCommand",
				viewModel => viewModel.SwitchPageCommand);
            TypeDescriptor.MapProperty(
                "ActiveLongPressCharacters",
                viewModel => viewModel.ActiveLongPressCharacters);
            TypeDescriptor.MapProperty(
                "ToggleAdditionalCharactersButtonVisibility",
                viewModel => viewModel.ToggleAdditionalCharactersButtonVisibility);
		    TypeDescriptor.MapProperty(
		        "SubSuperscriptVisibility",
		        viewModel => viewModel.SubSuperscriptVisibility);
            TypeDescriptor.MapProperty(
                "SubSuperscriptInvertedVisibility",
                viewModel => viewModel.SubSuperscriptInvertedVisibility);
            TypeDescriptor.MapProperty(
                "ToggleAdditionalCharactersButtonContent",
                viewModel => viewModel.ToggleAdditionalCharactersButtonContent);
			TypeDescriptor.Update();
		}

		public KeyboardAlphanumericViewModel(IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot)
			: this(TypeDescriptor, context, keyboardService, navigationRoot)
		{
		}

		public KeyboardAlphanumericViewModel(ITypeDescriptor typeDescriptor, IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot )
			: base(typeDescriptor, context, keyboardService, navigationRoot)
		{
            _keyboardService = keyboardService.ThrowIfNull("keyboardService");
			ActiveKeyboardLanguage = keyboardService.ActiveKeyboardLanguage;
			ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.Page1;
            _proposals = new ObservableCollection<KeyboardProposalViewModel>();
		    _compositionString = string.Empty;
		    _selectedProposalIndex = -1;
            keyboardService.ActiveKeyboardLanguageChanged += OnActiveKeyboardLanguageChanged;
			
		    InitializeCommands();
		}
		
		public bool IsMultiline
		{
			get { return _isMultiline; }
			set
			{
				if (value == _isMultiline) return;
				_isMultiline = value;
				OnPropertyChanged("IsMultiline");
			}
		}

		public bool IsProposalPopupOpen
		{
			get { return _isProposalPopupOpen; }
			set
			{
				if (value == _isProposalPopupOpen) return;
				_isProposalPopupOpen = value;
				OnPropertyChanged("IsProposalPopupOpen");
			}
		}

		public bool IsInCompositionMode
		{
			get { return !string.IsNullOrEmpty(_compositionString); }
		}

		public IEnumerable<KeyboardProposalViewModel> Proposals
		{
			get { return _proposals; }
		}

		public int SelectedProposalIndex
		{
			get { return _selectedProposalIndex; }
			set
			{
				if (value == _selectedProposalIndex) return;
				InsertProposal(_proposals[value].Label);
			}
		}

		public void InsertProposal(string proposal)
		{
			PRIRONOR.Spectra.XamlBridge.Framework.Controller.KeyboardController.Instance.Insert(proposal);
			OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().Clear();
			_compositionString = string.Empty;
			UpdateProposals(null);
			_selectedProposalIndex = -1;
			OnPropertyChanged("SelectedProposalIndex");
			OnPropertyChanged("SelectedProposal");
		}

		public KeyboardProposalViewModel SelectedProposal
		{
			get { return null; }
			set { SelectedProposalIndex = _proposals.IndexOf(value); }
		}
 
		#region KeyboardPageAdditionalCharacters
		public bool KeyboardPageAdditionalCharactersActive
		{
			get { return _keyboardPageAdditionalCharactersActive; }
			set
			{
				if (value == _keyboardPageAdditionalCharactersActive) return;
                var wasExtendedPageActive = KeyboardPageSubscriptActive || KeyboardPageSuperscriptActive;
				DeactivatePages();
				ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.AdditionalCharactersPage;
				_keyboardPageAdditionalCharactersActive = value;

                if (!wasExtendedPageActive)
			    {
			        AdditionalCharactersIsShifted = true;
			    }

				KeyboardController.Instance.Insert(string.Empty);
				RaisePropertyChanged("Content", "Visibility", "LongPressHint", "Active", "IsEnabled");
			}
		}

		public bool AdditionalCharactersIsShifted
		{
			get { return _additionalCharactersIsShifted; }
			set
			{
				if (value == _additionalCharactersIsShifted) return;
				_additionalCharactersIsShifted = value;
			    if (KeyboardPageSubscriptActive || KeyboardPageSuperscriptActive)
			    {
                    KeyboardPageAdditionalCharactersActive = true;
			    }
			    OnPropertyChanged("AdditionalCharactersIsShifted");
				RaisePropertyChanged("Content", "LongPressHint", "Visibility");
				KeyboardController.Instance.Insert(string.Empty);
			}
		}

	    public Visibility ToggleAdditionalCharactersButtonVisibility
	    {
	        get
	        {
	            return ((KeyboardPageAdditionalCharactersActive == false) &&
	                    (KeyboardPageSubscriptActive == false) &&
	                    (KeyboardPageSuperscriptActive == false))
	                       ? Visibility.Collapsed
	                       : Visibility.Visible;
	        }
	    }
		#endregion

		#region KeyboardPage
		public bool KeyboardPage1Active
		{
			get { return ActiveKeyboardLanguage.ActiveKeyboardPage == ActiveKeyboardLanguage.Page1; }
			set
			{
				if (value == _keyboardPage1Active) return;
				DeactivatePages();
				ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.Page1;
				_keyboardPage1Active = true;

				SetIsShifted(true, false);
				KeyboardController.Instance.Insert(string.Empty);

                RaisePropertyChanged("Content", "Visibility", "LongPressHint", "IsShifted", "IsEnabled");
			}
		}

		public bool KeyboardPage2Active
		{
            get { return ActiveKeyboardLanguage.ActiveKeyboardPage == ActiveKeyboardLanguage.Page2; }
			set
			{
				if (value == _keyboardPage2Active) return;
				DeactivatePages();
				ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.Page2;
				_keyboardPage2Active = true;

				SetIsShifted(true, false);
				KeyboardController.Instance.Insert(string.Empty);

                RaisePropertyChanged("Content", "Visibility", "LongPressHint", "IsShifted", "IsEnabled");
			}
		}

        public Visibility KeyboardPageDefaultVisibility
	    {
            get { return ((KeyboardPage1Active == false) && (KeyboardPage2Active == false)) ? Visibility.Collapsed : Visibility.Visible; }
	    }

        public bool KeyboardPageSubscriptActive
        {
            get { return _keyboardPageSubscriptActive; }
            set
            {
                if (value == _keyboardPageSubscriptActive) return;

                DeactivatePages();
                if (value)
                {
                    ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.SubscriptPage;
                }
                else
                {
                    KeyboardPageAdditionalCharactersActive = true;
                }
                _keyboardPageSubscriptActive = value;
                KeyboardController.Instance.Insert(string.Empty);

                RaisePropertyChanged("Content", "Visibility", "Active", "LongPressHint", "IsEnabled");
            }
        }

        public bool KeyboardPageSuperscriptActive
        {
            get { return _keyboardPageSuperscriptActive; }
            set
            {
                if (value == _keyboardPageSuperscriptActive) return;

                DeactivatePages();
                if (value)
                {
                    ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.SuperscriptPage;
                }
                else
                {
                    KeyboardPageAdditionalCharactersActive = true;
                }
                _keyboardPageSuperscriptActive = value;
                KeyboardController.Instance.Insert(string.Empty);

                RaisePropertyChanged("Content", "Visibility", "LongPressHint", "Active", "IsEnabled");
            }
        }
		#endregion

		public string PageSelectorButtonContent
		{
            get { return ActiveKeyboardLanguage.Page1.PageSelectorCaption; }
		}

        public bool SubSuperscriptEnabled
	    {
	        get
	        {
	            return ((KeyboardPageAdditionalCharactersActive && AdditionalCharactersIsShifted) ||
	                    KeyboardPageSubscriptActive ||
	                    KeyboardPageSuperscriptActive);
            }
	    }

        public Visibility SubSuperscriptVisibility
	    {
	        get
	        { 
                return (SubSuperscriptEnabled == false) ? Visibility.Collapsed : Visibility.Visible;
            }
	    }

        public Visibility SubSuperscriptInvertedVisibility
        {
            get
            {
                return (SubSuperscriptEnabled == false) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        
        public string ToggleAdditionalCharactersButtonContent
        {
            get
            {
                var key = ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey("ToggleAdditionalCharactersButton");
                return key != null ? (AdditionalCharactersIsShifted ? key.ShiftedValue : key.Content) : string.Empty;
            }
        }

		public ICommand SwitchPageCommand { get; private set; }

        public ICommand NewLineCommand { get; private set; }

        public ICommand ProposalsOverflowCommand { get; private set; }

        private void GetAndUpdateProposalsAsync(string compositionString)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string[] proposals;
                try
                {
                    _proposalRequestsGuard.WaitOne();
                    var asianInputService = OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>();
                    proposals = asianInputService.SetCompositionString(compositionString);
                    asianInputService.Clear();
                }
                finally
                {
                    _proposalRequestsGuard.ReleaseMutex();
                }
                
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateProposals(proposals);
                });
            });
        }

        private void TimerCallback()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(TimerCallback);
                return;
            }

            try
            {
                _proposalRequestsGuard.WaitOne();
                if (_timer != null)
                {
                     _timer.Stop();
                    _timer = null;
                    GetAndUpdateProposalsAsync(_compositionString);
                }
            }
            finally
            {
                _proposalRequestsGuard.ReleaseMutex();
            }
        }

        private void InsertAsianInputValue(string value)
        {
            try
            {
                _proposalRequestsGuard.WaitOne();

                if (string.Equals(value, " "))
                {
                    if (_timer != null)
                    {
                        _timer.Stop();
                        _timer = null;
                    }
                    GetAndUpdateProposalsAsync(_compositionString);
                }
                else
                {
                    if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(_compositionString) == false)
                    {
                        _compositionString = _compositionString.Substring(0, _compositionString.Length - 1);

                    }
                    else
                    {
                        _compositionString += value;

                    }
                    if (_timer != null)
                    {
                        _timer.Stop();
                        _timer.StartSingleShot(1000);
                    }
                    else
                    {
                        _timer = new SpectraTimer(TimerCallback);
                        _timer.StartSingleShot(1000);
                    }

                    _proposals.Clear();
                    _proposals.Add(new KeyboardProposalViewModel(this) { Label = _compositionString });
                }
            }
            finally
            {
                _proposalRequestsGuard.ReleaseMutex();
            }

            OnPropertyChanged("IsInCompositionMode");
        }

        public override void InsertValue(Key key)
        {
            var isShifted = KeyboardPageAdditionalCharactersActive
                                ? _additionalCharactersIsShifted
                                : IsShifted;
            if (IsAsianKeyboard && key.Content != null && (IsInCompositionMode || Regex.Match(key.Content, "[a-z]").Success))
            {
                InsertAsianInputValue(isShifted ? key.ShiftedValue : key.Content);
            }
            else
            {
                InsertValue(key, isShifted);
            }
        }

        protected override void OnBackspace()
        {
            if (string.IsNullOrEmpty(_compositionString))
            {
                base.OnBackspace();
            }
            else
            {
                InsertAsianInputValue(null);
            }
        }

        private void UpdateProposals(IEnumerable<string> list)
        {
            _proposals.Clear();
            if (list != null)
            {
                foreach (var item in list)
                {
                    _proposals.Add(new KeyboardProposalViewModel(this) { Label = item });
                }
            }
            else if (!_compositionString.Equals(string.Empty))
            {
                _proposals.Add(new KeyboardProposalViewModel(this) { Label = _compositionString });
            }

            if (_proposals.Count > 0)
            {
                ScrollController.ScrollIntoView(ProposalsListBoxName, 0);
            }
            OnPropertyChanged("IsInCompositionMode");
        }

	    public override void OnEnterContext(NavigationTicket navigationTicket)
	    {
	        SetIsShifted(true, false);
	        KeyboardPage1Active = true;

            if (IsAsianKeyboard)
	        {
	            OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().Clear();
            }
	        _compositionString = string.Empty;
	        UpdateProposals(null);

	        if (Context.Key.Equals(ContextKeys.KeyboardAlphanumericContextKey))
	        {
	            OnEnterContext(ViewKeys.KeyboardAlphanumericViewKey, navigationTicket);
	        }
	        else if (Context.Key.Equals(ContextKeys.KeyboardAlphanumericRussianContextKey))
	        {
	            OnEnterContext(ViewKeys.KeyboardAlphanumericRussianViewKey, navigationTicket);
	        }
	        else
	        {
	            base.OnEnterContext(navigationTicket);
	        }
	    }

	    public override void OnLeaveContext(NavigationTicket navigationTicket)
		{
			base.OnLeaveContext(navigationTicket);

			DeactivatePages();
			KeyboardController.Instance.OnCloseKeyboard();
		}

		private string GetKeyContent(string keyName)
		{
			var key = ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName);
		    if (key != null)
		    {
			    if (KeyboardPageAdditionalCharactersActive)
			    {
				    return AdditionalCharactersIsShifted ? key.ShiftedValue : key.Content;
			    }
			    return IsShifted ? key.ShiftedValue : key.Content;
		    }
		    return string.Empty;
		}

		private bool IsKeyEnabled(string keyName)
		{
            var key = ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName);
			return (key != null) && key.IsEnabled;
		}

		private RelayCommand GetKeyCommand(string keyName)
		{
		    return new RelayCommand(() => InsertValue(ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName)));
		}

		private string GetKeyLongPressHint(string keyName)
		{
			var key = ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName);
		    if (key != null)
		    {
			    var isShifted = KeyboardPageAdditionalCharactersActive ? AdditionalCharactersIsShifted : IsShifted;
			    return isShifted ? key.ShiftedValueLongPressHint : key.ContentLongPressHint;
		    }
		    return string.Empty;
		}

		private Visibility GetKeyVisibility(string keyName)
		{
            return (ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName) == null) ? Visibility.Collapsed : Visibility.Visible;
	    }

		private RelayCommand GetKeyLongPressCommand(string keyName)
		{
			return new RelayCommand(() =>
			{
				var isShifted = KeyboardPageAdditionalCharactersActive ? AdditionalCharactersIsShifted : IsShifted;
				UpdateLongPressKeys(keyName, isShifted);
			},
			() =>
			{
				ClearActiveLongPressCharacters();
                var key = ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName);
				if ((key == null) || (key.HasLongPressContent == false))
				{
					return false;
				}
				return true;
			});
		}

		private static void InitializeGenericButtons()
		{
			for (var i = 0; i < 3 * 13 - 2; ++i)
			{
				var column = i % 13;
				var row = i / 13;
				if (row == 1 && column == 0 || row == 2 && column == 0) continue;
				var keyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}Button", row, column);
				var maskPropertyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonContent", row, column);
				var isEnabledPropertyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonIsEnabled", row, column);
				var commandPropertyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonCommand", row, column);
				var longPressCommandPropertyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonLongPressCommand", row, column);
				var longPressHintPropertyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonLongPressHint", row, column);
				var visibilityPropertyName = string.Format(CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonVisibility", row, column);

				TypeDescriptor.MapProperty(maskPropertyName, viewModel => viewModel.GetKeyContent(keyName));
				TypeDescriptor.MapProperty(isEnabledPropertyName, viewModel => viewModel.IsKeyEnabled(keyName));
				TypeDescriptor.MapProperty(commandPropertyName, viewModel => viewModel.GetKeyCommand(keyName));
				TypeDescriptor.MapProperty(longPressHintPropertyName, viewModel => viewModel.GetKeyLongPressHint(keyName));
				TypeDescriptor.MapProperty(visibilityPropertyName, viewModel => viewModel.GetKeyVisibility(keyName));
				TypeDescriptor.MapProperty(longPressCommandPropertyName, viewModel => viewModel.GetKeyLongPressCommand(keyName));
			}
		}

		private void DeactivatePages()
		{
			_keyboardPage1Active = false;
			_keyboardPage2Active = false;
			_keyboardPageAdditionalCharactersActive = false;
            _keyboardPageSuperscriptActive = false;
            _keyboardPageSubscriptActive = false;
		}

		private void HandleSwitchPageCommand()
		{
			if (KeyboardPage1Active)
			{
				if (ActiveKeyboardLanguage.Page2 != null)
				{
					KeyboardPage2Active = true;
				}
				else if (ActiveKeyboardLanguage.AdditionalCharactersPage != null)
				{
					KeyboardPageAdditionalCharactersActive = true;
				}
			}
			else if (KeyboardPage2Active)
			{
				if (ActiveKeyboardLanguage.AdditionalCharactersPage != null)
				{
					KeyboardPageAdditionalCharactersActive = true;
				}
				else if (ActiveKeyboardLanguage.Page1 != null)
				{
					KeyboardPage1Active = true;
				}
			}
			else
			{
				if (ActiveKeyboardLanguage.Page1 != null)
				{
					KeyboardPage1Active = true;
				}
				else if (ActiveKeyboardLanguage.Page2 != null)
				{
					KeyboardPage2Active = true;
				}
				else if (ActiveKeyboardLanguage.AdditionalCharactersPage != null)
				{
					KeyboardPageAdditionalCharactersActive = true;
				}
			}
		}

        private void InitializeCommands()
        {
            SwitchKeyboardCommand = new RelayCommand(HandleSwitchKeyboardCommand);
            SwitchPageCommand = new RelayCommand(HandleSwitchPageCommand);
            NewLineCommand = new RelayCommand(() => KeyboardController.Instance.Insert("\n"));
            ProposalsOverflowCommand = new RelayCommand(() =>
            {
                var popupScopeKey = ProposalsPopupScopeKey;
                var popupContextKey = ProposalsPopupContextKey;
                var vm = NavigationRoot.GetContextViewModel(popupScopeKey, popupContextKey) as KeyboardAlphanumericProposalsViewModel;
                if (vm != null)
                {
                    var asianInputService = OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>();
                    vm.UpdateProposals(asianInputService.GetSuggestionList(_compositionString, 100));
                    asianInputService.Clear();
                }

                IsProposalPopupOpen = true;
                NavigationRoot.NavigateToContext(popupScopeKey, popupContextKey, new NavigationTicket());
            });
        }

        private void OnActiveKeyboardLanguageChanged(object sender, EventArgs e)
        {
            ActiveKeyboardLanguage = _keyboardService.ActiveKeyboardLanguage;
        }

        protected virtual string ProposalsListBoxName
        {
            get { return IsWizardKeyboard ? "AlphanumericKeyboardWizardProposalListBox" : "AlphanumericKeyboardProposalListBox"; }
        }

        protected virtual string ProposalsPopupScopeKey
        {
            get { return ScopeKeys.KeyboardAlphanumericPopupScopeKey; }
        }
        protected virtual string ProposalsPopupContextKey
        {
            get { return ContextKeys.KeyboardAlphanumericProposalsPopupContextKey; }
        }

        #region Button bindings

        public string SwitchPageButtonContent
        {
            get
            {
                return ActiveKeyboardLanguage.ActiveKeyboardPage.PageSelectorCaption;
            }
        }
        
		public ICommand SwitchPageButtonCommand
		{
			get
			{
				return SwitchPageCommand;
			}
		}

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _keyboardService.ActiveKeyboardLanguageChanged -= OnActiveKeyboardLanguageChanged;
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                if (_proposals != null)
                {
                    _proposals.Clear(true);
                    _proposals.Dispose();
                    _proposals = null;
                }
            }

            base.Dispose(disposing);
        }

		#region Generic button bindings
		public string Row0Column0ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column0Button");
			}
		}

		public bool Row0Column0ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column0Button");
			}
		}

		public RelayCommand Row0Column0ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column0Button");
			}
		}

		public string Row0Column0ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column0Button");
			}
		}

		public Visibility Row0Column0ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column0Button");
			}
		}

		public RelayCommand Row0Column0ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column0Button");
			}
		}

		public string Row0Column1ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column1Button");
			}
		}

		public bool Row0Column1ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column1Button");
			}
		}

		public RelayCommand Row0Column1ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column1Button");
			}
		}

		public string Row0Column1ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column1Button");
			}
		}

		public Visibility Row0Column1ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column1Button");
			}
		}

		public RelayCommand Row0Column1ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column1Button");
			}
		}

		public string Row0Column2ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column2Button");
			}
		}

		public bool Row0Column2ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column2Button");
			}
		}

		public RelayCommand Row0Column2ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column2Button");
			}
		}

		public string Row0Column2ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column2Button");
			}
		}

		public Visibility Row0Column2ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column2Button");
			}
		}

		public RelayCommand Row0Column2ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column2Button");
			}
		}

		public string Row0Column3ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column3Button");
			}
		}

		public bool Row0Column3ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column3Button");
			}
		}

		public RelayCommand Row0Column3ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column3Button");
			}
		}

		public string Row0Column3ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column3Button");
			}
		}

		public Visibility Row0Column3ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column3Button");
			}
		}

		public RelayCommand Row0Column3ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column3Button");
			}
		}

		public string Row0Column4ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column4Button");
			}
		}

		public bool Row0Column4ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column4Button");
			}
		}

		public RelayCommand Row0Column4ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column4Button");
			}
		}

		public string Row0Column4ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column4Button");
			}
		}

		public Visibility Row0Column4ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column4Button");
			}
		}

		public RelayCommand Row0Column4ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column4Button");
			}
		}

		public string Row0Column5ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column5Button");
			}
		}

		public bool Row0Column5ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column5Button");
			}
		}

		public RelayCommand Row0Column5ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column5Button");
			}
		}

		public string Row0Column5ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column5Button");
			}
		}

		public Visibility Row0Column5ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column5Button");
			}
		}

		public RelayCommand Row0Column5ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column5Button");
			}
		}

		public string Row0Column6ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column6Button");
			}
		}

		public bool Row0Column6ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column6Button");
			}
		}

		public RelayCommand Row0Column6ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column6Button");
			}
		}

		public string Row0Column6ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column6Button");
			}
		}

		public Visibility Row0Column6ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column6Button");
			}
		}

		public RelayCommand Row0Column6ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column6Button");
			}
		}

		public string Row0Column7ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column7Button");
			}
		}

		public bool Row0Column7ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column7Button");
			}
		}

		public RelayCommand Row0Column7ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column7Button");
			}
		}

		public string Row0Column7ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column7Button");
			}
		}

		public Visibility Row0Column7ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column7Button");
			}
		}

		public RelayCommand Row0Column7ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column7Button");
			}
		}

		public string Row0Column8ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column8Button");
			}
		}

		public bool Row0Column8ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column8Button");
			}
		}

		public RelayCommand Row0Column8ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column8Button");
			}
		}

		public string Row0Column8ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column8Button");
			}
		}

		public Visibility Row0Column8ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column8Button");
			}
		}

		public RelayCommand Row0Column8ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column8Button");
			}
		}

		public string Row0Column9ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column9Button");
			}
		}

		public bool Row0Column9ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column9Button");
			}
		}

		public RelayCommand Row0Column9ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column9Button");
			}
		}

		public string Row0Column9ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column9Button");
			}
		}

		public Visibility Row0Column9ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column9Button");
			}
		}

		public RelayCommand Row0Column9ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column9Button");
			}
		}

		public string Row0Column10ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column10Button");
			}
		}

		public bool Row0Column10ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column10Button");
			}
		}

		public RelayCommand Row0Column10ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column10Button");
			}
		}

		public string Row0Column10ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column10Button");
			}
		}

		public Visibility Row0Column10ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column10Button");
			}
		}

		public RelayCommand Row0Column10ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column10Button");
			}
		}

		public string Row0Column11ButtonContent
		{
			get
			{
				return GetKeyContent("Row0Column11Button");
			}
		}

		public bool Row0Column11ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row0Column11Button");
			}
		}

		public RelayCommand Row0Column11ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row0Column11Button");
			}
		}

		public string Row0Column11ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row0Column11Button");
			}
		}

		public Visibility Row0Column11ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row0Column11Button");
			}
		}

		public RelayCommand Row0Column11ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row0Column11Button");
			}
		}

		public string Row1Column1ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column1Button");
			}
		}

		public bool Row1Column1ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column1Button");
			}
		}

		public RelayCommand Row1Column1ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column1Button");
			}
		}

		public string Row1Column1ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column1Button");
			}
		}

		public Visibility Row1Column1ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column1Button");
			}
		}

		public RelayCommand Row1Column1ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column1Button");
			}
		}

		public string Row1Column2ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column2Button");
			}
		}

		public bool Row1Column2ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column2Button");
			}
		}

		public RelayCommand Row1Column2ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column2Button");
			}
		}

		public string Row1Column2ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column2Button");
			}
		}

		public Visibility Row1Column2ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column2Button");
			}
		}

		public RelayCommand Row1Column2ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column2Button");
			}
		}

		public string Row1Column3ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column3Button");
			}
		}

		public bool Row1Column3ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column3Button");
			}
		}

		public RelayCommand Row1Column3ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column3Button");
			}
		}

		public string Row1Column3ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column3Button");
			}
		}

		public Visibility Row1Column3ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column3Button");
			}
		}

		public RelayCommand Row1Column3ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column3Button");
			}
		}

		public string Row1Column4ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column4Button");
			}
		}

		public bool Row1Column4ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column4Button");
			}
		}

		public RelayCommand Row1Column4ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column4Button");
			}
		}

		public string Row1Column4ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column4Button");
			}
		}

		public Visibility Row1Column4ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column4Button");
			}
		}

		public RelayCommand Row1Column4ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column4Button");
			}
		}

		public string Row1Column5ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column5Button");
			}
		}

		public bool Row1Column5ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column5Button");
			}
		}

		public RelayCommand Row1Column5ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column5Button");
			}
		}

		public string Row1Column5ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column5Button");
			}
		}

		public Visibility Row1Column5ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column5Button");
			}
		}

		public RelayCommand Row1Column5ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column5Button");
			}
		}

		public string Row1Column6ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column6Button");
			}
		}

		public bool Row1Column6ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column6Button");
			}
		}

		public RelayCommand Row1Column6ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column6Button");
			}
		}

		public string Row1Column6ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column6Button");
			}
		}

		public Visibility Row1Column6ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column6Button");
			}
		}

		public RelayCommand Row1Column6ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column6Button");
			}
		}

		public string Row1Column7ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column7Button");
			}
		}

		public bool Row1Column7ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column7Button");
			}
		}

		public RelayCommand Row1Column7ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column7Button");
			}
		}

		public string Row1Column7ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column7Button");
			}
		}

		public Visibility Row1Column7ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column7Button");
			}
		}

		public RelayCommand Row1Column7ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column7Button");
			}
		}

		public string Row1Column8ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column8Button");
			}
		}

		public bool Row1Column8ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column8Button");
			}
		}

		public RelayCommand Row1Column8ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column8Button");
			}
		}

		public string Row1Column8ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column8Button");
			}
		}

		public Visibility Row1Column8ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column8Button");
			}
		}

		public RelayCommand Row1Column8ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column8Button");
			}
		}

		public string Row1Column9ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column9Button");
			}
		}

		public bool Row1Column9ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column9Button");
			}
		}

		public RelayCommand Row1Column9ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column9Button");
			}
		}

		public string Row1Column9ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column9Button");
			}
		}

		public Visibility Row1Column9ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column9Button");
			}
		}

		public RelayCommand Row1Column9ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column9Button");
			}
		}

		public string Row1Column10ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column10Button");
			}
		}

		public bool Row1Column10ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column10Button");
			}
		}

		public RelayCommand Row1Column10ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column10Button");
			}
		}

		public string Row1Column10ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column10Button");
			}
		}

		public Visibility Row1Column10ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column10Button");
			}
		}

		public RelayCommand Row1Column10ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column10Button");
			}
		}

		public string Row1Column11ButtonContent
		{
			get
			{
				return GetKeyContent("Row1Column11Button");
			}
		}

		public bool Row1Column11ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row1Column11Button");
			}
		}

		public RelayCommand Row1Column11ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row1Column11Button");
			}
		}

		public string Row1Column11ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row1Column11Button");
			}
		}

		public Visibility Row1Column11ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row1Column11Button");
			}
		}

		public RelayCommand Row1Column11ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row1Column11Button");
			}
		}

		public string Row2Column1ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column1Button");
			}
		}

		public bool Row2Column1ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column1Button");
			}
		}

		public RelayCommand Row2Column1ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column1Button");
			}
		}

		public string Row2Column1ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column1Button");
			}
		}

		public Visibility Row2Column1ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column1Button");
			}
		}

		public RelayCommand Row2Column1ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column1Button");
			}
		}

		public string Row2Column2ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column2Button");
			}
		}

		public bool Row2Column2ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column2Button");
			}
		}

		public RelayCommand Row2Column2ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column2Button");
			}
		}

		public string Row2Column2ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column2Button");
			}
		}

		public Visibility Row2Column2ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column2Button");
			}
		}

		public RelayCommand Row2Column2ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column2Button");
			}
		}

		public string Row2Column3ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column3Button");
			}
		}

		public bool Row2Column3ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column3Button");
			}
		}

		public RelayCommand Row2Column3ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column3Button");
			}
		}

		public string Row2Column3ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column3Button");
			}
		}

		public Visibility Row2Column3ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column3Button");
			}
		}

		public RelayCommand Row2Column3ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column3Button");
			}
		}

		public string Row2Column4ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column4Button");
			}
		}

		public bool Row2Column4ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column4Button");
			}
		}

		public RelayCommand Row2Column4ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column4Button");
			}
		}

		public string Row2Column4ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column4Button");
			}
		}

		public Visibility Row2Column4ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column4Button");
			}
		}

		public RelayCommand Row2Column4ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column4Button");
			}
		}

		public string Row2Column5ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column5Button");
			}
		}

		public bool Row2Column5ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column5Button");
			}
		}

		public RelayCommand Row2Column5ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column5Button");
			}
		}

		public string Row2Column5ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column5Button");
			}
		}

		public Visibility Row2Column5ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column5Button");
			}
		}

		public RelayCommand Row2Column5ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column5Button");
			}
		}

		public string Row2Column6ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column6Button");
			}
		}

		public bool Row2Column6ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column6Button");
			}
		}

		public RelayCommand Row2Column6ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column6Button");
			}
		}

		public string Row2Column6ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column6Button");
			}
		}

		public Visibility Row2Column6ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column6Button");
			}
		}

		public RelayCommand Row2Column6ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column6Button");
			}
		}

		public string Row2Column7ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column7Button");
			}
		}

		public bool Row2Column7ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column7Button");
			}
		}

		public RelayCommand Row2Column7ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column7Button");
			}
		}

		public string Row2Column7ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column7Button");
			}
		}

		public Visibility Row2Column7ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column7Button");
			}
		}

		public RelayCommand Row2Column7ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column7Button");
			}
		}

		public string Row2Column8ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column8Button");
			}
		}

		public bool Row2Column8ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column8Button");
			}
		}

		public RelayCommand Row2Column8ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column8Button");
			}
		}

		public string Row2Column8ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column8Button");
			}
		}

		public Visibility Row2Column8ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column8Button");
			}
		}

		public RelayCommand Row2Column8ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column8Button");
			}
		}

		public string Row2Column9ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column9Button");
			}
		}

		public bool Row2Column9ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column9Button");
			}
		}

		public RelayCommand Row2Column9ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column9Button");
			}
		}

		public string Row2Column9ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column9Button");
			}
		}

		public Visibility Row2Column9ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column9Button");
			}
		}

		public RelayCommand Row2Column9ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column9Button");
			}
		}

		public string Row2Column10ButtonContent
		{
			get
			{
				return GetKeyContent("Row2Column10Button");
			}
		}

		public bool Row2Column10ButtonIsEnabled
		{
			get
			{
				return IsKeyEnabled("Row2Column10Button");
			}
		}

		public RelayCommand Row2Column10ButtonCommand
		{
			get
			{
				return GetKeyCommand("Row2Column10Button");
			}
		}

		public string Row2Column10ButtonLongPressHint
		{
			get
			{
				return GetKeyLongPressHint("Row2Column10Button");
			}
		}

		public Visibility Row2Column10ButtonVisibility
		{
			get
			{
				return GetKeyVisibility("Row2Column10Button");
			}
		}

		public RelayCommand Row2Column10ButtonLongPressCommand
		{
			get
			{
				return GetKeyLongPressCommand("Row2Column10Button");
			}
		}

		#endregion
	}
}
