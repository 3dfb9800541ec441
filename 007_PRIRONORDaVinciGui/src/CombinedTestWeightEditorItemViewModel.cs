/*
 * Presents one combined test weight for editing. It exposes the weight's name, weight class and
 * nominal and actual weights as strings for binding, and lets the user choose the individual
 * weights it is built from on a sliding sub view. Changes raised by the underlying test weight are
 * passed on as this view model's own change notifications, and a name is written only after the
 * supplied validator accepts it. Choosing weights is a begin then confirm-or-cancel cycle:
 * NavigateDownToSubView builds a selection model and slides SubViewKey in, and confirm or cancel
 * slides back to ViewKey, storing the checked weights only on confirm. _isSubNavigationRunning and
 * _shownSubView are shared by both directions, so ViewKey and SubViewKey must be set before the
 * commands run.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.Gui
{
	public class CombinedTestWeightEditorItemViewModel : EditableNavigatableBaseViewModel, ITestWeightVm
	{
		/// <summary>
		/// Built once in the static constructor and handed to the base class.
		/// </summary>
		private static readonly ITypeDescriptor<CombinedTestWeightEditorItemViewModel> TypeDescriptor;

		private readonly IMessageBoxGuiService _messageBoxGuiService;
		private readonly ILocalization _localization;
		/// <summary>
		/// Takes the candidate name, the weight being edited and an intermediate flag, and returns
		/// whether the name is accepted. The Name setter passes false; the text box validator
		/// passes the flag it receives.
		/// </summary>
		private readonly Func<string, PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ICombinedTestWeight, bool, bool> _checkIsNameValid;
		/// <summary>
		/// Held as a function rather than a list, so each opening of the selector queries the set
		/// available at that moment.
		/// </summary>
		private readonly Func<IEnumerable<IIndividualTestWeight>> _availableIndividualTestWeights;
		private readonly IList<WeightClass> _availableWeightClasses;

		/// <summary>
		/// Key of the view most recently passed to ShowSubView. After a return trip it holds
		/// ViewKey, so a second confirm or cancel reaches the exception in NavigateBackFromSubView.
		/// </summary>
		private string _shownSubView;
		/// <summary>
		/// True from the ShowView call until the next ViewNavigated event. While it is true,
		/// ShowSubView and NavigateBackFromSubView return without doing anything.
		/// </summary>
		private bool _isSubNavigationRunning;
		private bool _isSubViewShown;

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static CombinedTestWeightEditorItemViewModel()
		{
			// Each mapping pairs a binding name with a getter. Only IsSelected and Name also get
			// setters, so they are the only properties writable through the descriptor.
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<CombinedTestWeightEditorItemViewModel>();
			TypeDescriptor.MapProperty<bool>("IsLocked", vm => vm.IsLocked);
			TypeDescriptor.MapProperty<bool>("IsSubViewShown", vm => vm.IsSubViewShown);
			TypeDescriptor.MapProperty<bool>("CanDelete", vm => vm.CanDelete);
			TypeDescriptor.MapProperty<string>("WeightClass", vm => vm.WeightClass);
			TypeDescriptor.MapProperty<string>("GroupName", vm => vm.GroupName);
			TypeDescriptor.MapProperty<string>("NominalWeightTitle", vm => vm.NominalWeightTitle);
			TypeDescriptor.MapProperty<TestWeightsSelectionViewModel>("WeightSelectorViewModel", vm => vm.WeightSelectorViewModel);
			TypeDescriptor.MapProperty<bool>("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
			TypeDescriptor.MapProperty<string>("Name", vm => vm.Name, (vm, value) => vm.Name = value);
			TypeDescriptor.MapProperty<string>("NominalWeight", vm => vm.NominalWeight);
			TypeDescriptor.MapProperty<string>("NominalWeightUnit", vm => vm.NominalWeightUnit);
			TypeDescriptor.MapProperty<string>("ActualWeight", vm => vm.ActualWeight);
			TypeDescriptor.MapProperty<string>("ActualWeightUnit", vm => vm.ActualWeightUnit);
			TypeDescriptor.MapProperty<RelayCommand>("DeleteCommand", vm => vm.DeleteCommand);
			TypeDescriptor.MapProperty<RelayCommand>("WeightClassCommand", vm => vm.WeightClassCommand);
			TypeDescriptor.MapProperty<RelayCommand>("ShowWeightSelectorCommand", vm => vm.ShowWeightSelectorCommand);
			TypeDescriptor.MapProperty<RelayCommand>("CancelSubPageCommand", vm => vm.CancelSubPageCommand);
			TypeDescriptor.MapProperty<RelayCommand>("ConfirmSubPageCommand", vm => vm.ConfirmSubPageCommand);
		}

		public RelayCommand DeleteCommand { get; private set; }
		public RelayCommand WeightClassCommand { get; private set; }
		public RelayCommand ShowWeightSelectorCommand { get; private set; }
		public RelayCommand ConfirmSubPageCommand { get; private set; }
		public RelayCommand CancelSubPageCommand { get; private set; }

		public string ViewKey { get; set; }
		public string SubViewKey { get; set; }

		public bool IsSubViewShown
		{
			get => _isSubViewShown;
			private set { SetPropertyValue(ref _isSubViewShown, value, "IsSubViewShown"); }
		}

		public PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ITestWeight TestWeight { get; private set; }
		public string Name
		{
			get { return TestWeight.Name; }
			set
			{
				// Rollback change if name is not valid
				if (!_checkIsNameValid(value, InternalTestWeight, false))
				{
					DispatchOnPropertyChanged(nameof(Name));
					return;
				}

				InternalTestWeight.Name = value;
				OnPropertyChanged(nameof(Name));
			}
		}
		/// <summary>
		/// Produces the translated title followed by the formatted nominal weight and unit in
		/// parentheses. "---" is the text FormatNotMeasuredWeight is given for a weight that has no
		/// measurement.
		/// </summary>
		public string NominalWeightTitle
			=> _localization.Translate("{TestCombinedWeightEditorTitle}") + " (" + WeightHelper.FormatNotMeasuredWeight(TestWeight.NominalWeight, TestWeight.NominalWeightUnit, "---") + ")";
		/// <summary>
		/// A nominal weight of exactly zero is shown as the literal "0" and is not passed to
		/// GetFormattedWeight.
		/// </summary>
		public string NominalWeight
			=> TestWeight.NominalWeight == 0 ? "0" : WeightHelper.GetFormattedWeight(TestWeight.NominalWeight);
		public string NominalWeightUnit
			=> WeightUnitStringMapper.GetStringValue(TestWeight.NominalWeightUnit);
		public string WeightClass
			=> WeightClassStringMapper.GetTranslation(TestWeight.WeightClass);
		public string ActualWeight
			=> WeightHelper.GetFormattedWeight(TestWeight.ActualWeight);
		public string ActualWeightUnit
			=> WeightUnitStringMapper.GetStringValue(TestWeight.ActualWeightUnit);

		public TestWeightsSelectionViewModel WeightSelectorViewModel { get; private set; }

		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
			Justification = "Needed to decouple from master view model.")]
		public CombinedTestWeightEditorItemViewModel(IPermissionService permissionService,
			ISelectionService selectionService,
			IMessageBoxGuiService messageBoxGuiService,
			ILocalization localization,
			PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ICombinedTestWeight testWeight,
			IList<WeightClass> availableWeightClasses,
			Func<IEnumerable<IIndividualTestWeight>> availableIndividualTestWeights,
			Func<string, PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ICombinedTestWeight, bool, bool> checkIsNameValid,
			IContext context,
			INavigationRoot navigationRoot)
			: base(permissionService, selectionService, TypeDescriptor, Operation.G02_ReferenceEditor, context, navigationRoot)
		{
			_messageBoxGuiService = messageBoxGuiService;
			_localization = localization;
			_checkIsNameValid = checkIsNameValid;
			_availableIndividualTestWeights = availableIndividualTestWeights;
			_availableWeightClasses = availableWeightClasses;

			Initialize(testWeight);
		}

		/// <summary>
		/// TestWeight is assigned only from an ICombinedTestWeight in Initialize, so this cast
		/// yields that object until Dispose sets TestWeight to null.
		/// </summary>
		private PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ICombinedTestWeight InternalTestWeight
			=> TestWeight as PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ICombinedTestWeight;

		private void Initialize(PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights.ICombinedTestWeight testWeight)
		{
			TestWeight = testWeight;
			// Unsubscribed in Dispose.
			TestWeight.PropertyChanged += OnTestWeightPropertyChanged;

			// CanDelete controls whether the command can run. HandleDeleteCommand checks it again
			// before raising the delete request.
			DeleteCommand = new RelayCommand(HandleDeleteCommand, _ => CanDelete);
			WeightClassCommand = new RelayCommand(HandleWeightClassCommand);
			ShowWeightSelectorCommand = new RelayCommand(HandleShowWeightSelectorCommand);
			CancelSubPageCommand = new RelayCommand(HandleCancelSubPageCommand);
			ConfirmSubPageCommand = new RelayCommand(HandleConfirmSubPageCommand);

			// The same name check used by the Name setter, applied to the text box key while the
			// user is typing.
			RegisterValidator("CwTestWeightNameTextBox", 
				(text, intermediate) => _checkIsNameValid(text, InternalTestWeight, intermediate));
			// Passes the entered text to GuiValidationHelper with the arguments 2 and 3 and the
			// intermediate flag.
			RegisterValidator("CwSelectedWeights",
				(text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, 2, 3, intermediate));
		}

		private void OnTestWeightPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// A named change is forwarded under the same name, which matches the same-named
			// properties here, such as Name and WeightClass.
			if (!string.IsNullOrEmpty(e.PropertyName))
			{
				OnPropertyChanged(e.PropertyName);
			}
			else
			{
				// An empty or null name means everything changed, so a notification is raised for
				// every public property found by reflection.
				foreach (var p in GetType().GetProperties())
				{
					OnPropertyChanged(p.Name);
				}
			}
		}

		private void HandleDeleteCommand(object obj)
		{
			if (CanDelete)
			{
				OnDeleteRequested();
			}
		}

		private void HandleWeightClassCommand()
		{
			// The translated weight class list is rebuilt on each use from the classes passed to
			// the constructor.
			var values = WeightClassStringMapper.GenerateTranslatedStringsFromWeightClasses(_availableWeightClasses);
			SelectValue(_localization.Translate("{TestWeightEditorWeightClass}"), values, WeightClass,
				selection =>
				{
					// The chosen string is mapped back to a WeightClass and checked against the
					// current components. If the check fails, a warning is shown and the class
					// stays unchanged.
					var selectedWeightClass = WeightClassStringMapper.GetWeightClass(selection);
					if (CheckCombinedWeightClassValid(selectedWeightClass, InternalTestWeight.IndividualTestWeights.ToList()))
					{
						InternalTestWeight.WeightClass = selectedWeightClass;
					}
				});
		}

		private bool CheckCombinedWeightClassValid(WeightClass weightClass, ICollection<IIndividualTestWeight> testWeights)
		{
			// TestWeightValidation decides validity. On failure, the warning states the rejected
			// class, the number of components and one "- name / class" line for each component.
			if (!TestWeightValidation.IsCombinedWeightClassValid(weightClass, testWeights))
			{
				var testWeightNamesAsText = string.Join(Environment.NewLine, testWeights
					.Select(w => $"- {w.Name} / {w.WeightClass}")
					.ToArray());
				_messageBoxGuiService.ShowWarningMessage(_localization.Translate("{TestWeightEditorCombinedWeightClassInvalidMessageBoxTitle}"),
					_localization.Translate("{TestWeightEditorCombinedWeightClassInvalidMessageBoxMessage1}", weightClass),
					_localization.Translate("{TestWeightEditorCombinedWeightClassInvalidMessageBoxMessage2}", testWeights.Count, testWeightNamesAsText));
				return false;
			}
			return true;
		}

		private void HandleCancelSubPageCommand()
		{
			// Cancel leaves the components untouched but still ends the selector's edit.
			NavigateBackFromSubView(false);
		}

		private void HandleConfirmSubPageCommand()
		{
			NavigateBackFromSubView(true);
		}

		private void NavigateBackFromSubView(bool saveChanges)
		{
			if (_isSubNavigationRunning)
			{
				return;
			}

			// Navigate to the view that has to be shown
			string viewToShow;
			// Returning is only valid while the sub view is the last view shown. Any other state
			// throws.
			if (_shownSubView == SubViewKey)
			{
				viewToShow = ViewKey;
				IsSubViewShown = false;
				if (saveChanges)
				{
					// The query is lazy. It runs when UpdateIndividualTestWeights enumerates it,
					// and OfType keeps only IIndividualTestWeight instances.
					var testWeights = WeightSelectorViewModel.SelectableTestWeights
						.Where(i => i.IsChecked)
						.Select(w => w.TestWeight);

					InternalTestWeight.UpdateIndividualTestWeights(testWeights.OfType<IIndividualTestWeight>());

					// Raised explicitly so that the nominal weight bindings and the title refresh
					// after the components are replaced.
					OnPropertyChanged(nameof(NominalWeight));
					OnPropertyChanged(nameof(NominalWeightUnit));
					OnPropertyChanged(nameof(NominalWeightTitle));
				}
				// Runs on both confirm and cancel, closing the BeginEdit started in
				// NavigateDownToSubView.
				WeightSelectorViewModel.EndEdit();

				// The sub view is hidden before the main view slides back in from the left with
				// SlideOutRight.
				HideView(SubViewKey);
			}
			else
			{
				throw new InvalidOperationException("Currently no sub view is shown");
			}
			NavigateBackToSubView(viewToShow);
		}

		private void NavigateBackToSubView(string viewToShow)
		{
			ShowSubView(viewToShow, "SlideOutRight");
		}

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// A null property name tells listeners that all properties changed, so every binding
			// refreshes when this context is entered.
			OnPropertyChanged(null);
		}

		public override void OnLeaveContext(NavigationTicket navigationTicket)
		{
			// Hides the sub view with the ticket of the navigation that is leaving, so the
			// selector does not stay open.
			HideView(SubViewKey, navigationTicket);
		}

		private void HandleShowWeightSelectorCommand()
		{
			NavigateDownToSubView(SubViewKey);
		}

		private void NavigateDownToSubView(string viewToShow)
		{
			// Only weights whose class is equal to or better than the combined weight's class are
			// offered. Filtering is deferred until the selection model enumerates the result.
			var availableWeightsFiltered =
				from w in _availableIndividualTestWeights()
				where w.WeightClass.IsEqualOrBetterThan(TestWeight.WeightClass)
				select w;
			// A new selection model is created on each opening, preloaded with a copy of the
			// current components and the combined weight's class.
			WeightSelectorViewModel = new TestWeightsSelectionViewModel(availableWeightsFiltered, InternalTestWeight.IndividualTestWeights.ToList(), TestWeight.WeightClass);
			WeightSelectorViewModel.BeginEdit();

			IsSubViewShown = true;

			ShowSubView(viewToShow, "SlideInRight");
		}

		private void ShowSubView(string viewToShow, string animationName)
		{
			if (_isSubNavigationRunning)
			{
				return;
			}
			_isSubNavigationRunning = true;

			// Remember navigation to track if it is finished
			_shownSubView = viewToShow;
			// The handler is added once per navigation and removed in OnSubViewNavigated. The
			// guard above prevents a second subscription while one is pending.
			NavigationRoot.ViewNavigated += OnSubViewNavigated;

			// Execute navigation
			ShowView(viewToShow, new NavigationTicket(animationName));
		}

		private void OnSubViewNavigated(object sender, NavigatedEventArgs e)
		{
			// Handles the first ViewNavigated event after subscription, whichever view raised it,
			// and then clears the running flag.
			if (!_isSubNavigationRunning)
			{
				// If not expected... do nothing
				return;
			}

			NavigationRoot.ViewNavigated -= OnSubViewNavigated;
			_isSubNavigationRunning = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Cleanup runs only for a managed dispose that has not happened yet. Once TestWeight
			// is null, properties that read it can no longer be used.
			if (disposing && !IsDisposed)
			{
				TestWeight.PropertyChanged -= OnTestWeightPropertyChanged;
				TestWeight = null;
			}
			base.Dispose(disposing);
		}
	}
}
