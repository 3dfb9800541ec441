namespace PRIRONOR.DaVinci.Gui {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BusinessLogic.QualityManagement.TestWeights;
    using Database;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Collections;
    using Spectra.XamlBridge.Framework.Mvvm;
    using BusinessLogic.Utilities;

    /// <summary>
    /// Represents a view model of selectable test weights.
    /// </summary>
    public class TestWeightSelectionItemViewModel : NotifyPropertyChangedBase {
        #region Fields

        /// <summary>
        /// <see cref="ITypeDescriptor{T}"/> of this class.
        /// </summary>
        private static readonly ITypeDescriptor<TestWeightSelectionItemViewModel> TypeDescriptor = GetTypeDescriptor<TestWeightSelectionItemViewModel>();

        /// <summary>
        /// <c>true</c> if the item is selected.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// <c>true</c> if the item is checked in the Ui.
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// The callback that is called when the item is selected.
        /// </summary>
        private readonly Action _isSelectedCallback;

        /// <summary>
        /// Flag to make sure that the callback is only executed once.
        /// </summary>
        private bool _isExecutingIsSelectedCallback;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="TestWeightSelectionItemViewModel"/> class.
        /// </summary>
        static TestWeightSelectionItemViewModel() {
            // Only mapped properties are reachable through the type descriptor. IsSelected and
            // IsChecked are the only ones mapped with setters, so they are the only ones the view
            // can write.
            TypeDescriptor.MapProperty<string>(nameof(WeightType), vm => vm.WeightType);
            TypeDescriptor.MapProperty<bool>(nameof(IsIndividualWeight), vm => vm.IsIndividualWeight);
            TypeDescriptor.MapProperty<bool>(nameof(IsCombinedWeight), vm => vm.IsCombinedWeight);
            TypeDescriptor.MapProperty<bool>(nameof(IsTestWeight), vm => vm.IsTestWeight);
            TypeDescriptor.MapProperty<string>(nameof(Name), vm => vm.Name);
            TypeDescriptor.MapProperty<string>(nameof(WeightId), vm => vm.WeightId);
            TypeDescriptor.MapProperty<string>(nameof(WeightSetId), vm => vm.WeightSetId);
            TypeDescriptor.MapProperty<string>(nameof(TestWeightInfo), vm => vm.TestWeightInfo);
            TypeDescriptor.MapProperty<bool>(nameof(IsSelected), vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            TypeDescriptor.MapProperty<bool>(nameof(IsChecked), vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestWeightSelectionItemViewModel"/> class.
        /// </summary>
        /// <param name="testWeight">The test weight summary to show.</param>
        /// <param name="isSelectedCallback">The callback that is called when the item is selected.</param>
        public TestWeightSelectionItemViewModel(TestWeightSummary testWeight, Action isSelectedCallback)
            : base(TypeDescriptor) {
            // TestWeight stays null here, so any consumer needing the full weight object must
            // handle its absence.
            TestWeightSummary = testWeight;
            WeightId = testWeight.WeightId;
            WeightSetId = testWeight.WeightSetId;
            Name = testWeight.Name;
            _isSelectedCallback = isSelectedCallback;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestWeightSelectionItemViewModel"/> class.
        /// </summary>
        /// <param name="testWeight">The test weight to show.</param>
        /// <param name="isSelectedCallback">The callback that is called when the item is selected.</param>
        public TestWeightSelectionItemViewModel(ITestWeight testWeight, Action isSelectedCallback) : base(TypeDescriptor) {
            TestWeight = testWeight;
            // The summary is built from the weight, and the id, set and name are read from it, so
            // both constructors fill these properties the same way.
            TestWeightSummary = new TestWeightSummary(testWeight);
            WeightId = TestWeightSummary.WeightId;
            WeightSetId = TestWeightSummary.WeightSetId;
            Name = TestWeightSummary.Name;
            _isSelectedCallback = isSelectedCallback;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestWeightSelectionItemViewModel"/> class.
        /// </summary>
        /// <param name="name">The name of the weight</param>
        /// <param name="isSelectedCallback">The callback that is called when the item is selected.</param>
        public TestWeightSelectionItemViewModel(string name, Action isSelectedCallback) : base(TypeDescriptor) {
            // Only the name is set, so this item is never a test weight and TestWeightInfo returns
            // just the name.
            Name = name;
            _isSelectedCallback = isSelectedCallback;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the type of the weight, to implement DataTemplateSelector.
        /// </summary>
        public string WeightType {
            get {
                // The combined test comes first, so the returned string follows the same
                // precedence. These strings pick the data template, so they must match the keys
                // the view uses.
                if (IsCombinedWeight) {
                    return "CombinedWeight";
                }
                if (IsIndividualWeight) {
                    return "IndividualWeight";
                }
                // An item made only from a name has neither a summary nor a weight. Both tests are
                // then false, which marks it as the "add new" entry.
                return "AddNew";

            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a test weight.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a test weight; otherwise, <c>false</c>.
        /// </value>
        public bool IsTestWeight => TestWeightSummary != null;

        /// <summary>
        /// Gets the actual test weight object represented by this item view model. This property can be null if only the
        /// <see cref="TestWeightSummary"/> is available.
        /// </summary>
        /// <value>
        /// The test weight.
        /// </value>
        public ITestWeight TestWeight { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a combined weight.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a combined weight; otherwise, <c>false</c>.
        /// </value>
        public bool IsCombinedWeight => TestWeightSummary == null ? TestWeight is ICombinedTestWeight : TestWeightSummary.IsCombinedWeight;

        /// <summary>
        /// Gets a value indicating whether this instance is an individual weight.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is an individual weight; otherwise, <c>false</c>.
        /// </value>
        public bool IsIndividualWeight => TestWeightSummary == null ? TestWeight is IIndividualTestWeight : !TestWeightSummary.IsCombinedWeight;

        /// <summary>
        /// Gets the test weight summary.
        /// </summary>
        /// <value>
        /// The test weight summary.
        /// </value>
        public TestWeightSummary TestWeightSummary { get; private set; }

        /// <summary>
        /// Gets the name of the weight.
        /// </summary>
        /// <value>
        /// The name of the weight.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the id of the weight.
        /// </summary>
        /// <value>
        /// The id of the weight.
        /// </value>
        public string WeightId { get; private set; }

        /// <summary>
        /// Gets the id of the associated weight set.
        /// </summary>
        /// <value>
        /// The id of the weight set.
        /// </value>
        public string WeightSetId { get; private set; }

        /// <summary>
        /// Gets the test weight info.
        /// </summary>
        /// <value>
        /// The test weight info.
        /// </value>
        public string TestWeightInfo {
            get {
                // The id and set are shown only when an id exists, separated by five spaces each.
                // For example, name "W1", id "A12" and set "S3" give "W1     A12     S3". A null
                // WeightSetId adds nothing after the last separator.
                if (!String.IsNullOrEmpty(WeightId)) {
                    return Name + "     " + WeightId + "     " + WeightSetId;
                }
                return Name;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected {
            get { return _isSelected; }
            set {
                // The equality test stops the loop between IsSelected and IsChecked, since each
                // setter sets the other to true. While the callback runs, every write to
                // IsSelected on this item is ignored, so a callback that clears the selection of
                // all items cannot undo the selection being made here.
                if (_isSelected == value || _isExecutingIsSelectedCallback) {
                    return;
                }

                // The field is set before the callback runs, so the callback already reads this
                // item as selected.
                _isSelected = value;
                // The callback runs only on a change to true and before the change notification
                // goes out. Deselecting never calls it. Items built with a null callback skip it.
                if (_isSelected && _isSelectedCallback != null) {
                    _isExecutingIsSelectedCallback = true;
                    _isSelectedCallback();
                    // The flag is cleared only after a normal return. If the callback throws, the
                    // flag stays set and this item ignores every later IsSelected write.
                    _isExecutingIsSelectedCallback = false;
                }
                OnPropertyChanged(nameof(IsSelected));

                // Selecting also checks the item. The IsChecked setter then sets IsSelected to
                // true again, which returns at once because the value is unchanged. Deselecting
                // leaves IsChecked as it is.
                if (_isSelected) {
                    IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        public bool IsChecked {
            get { return _isChecked; }
            set {
                if (_isChecked == value) {
                    return;
                }

                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));

                // Checking also selects the item, and with it runs the callback. Unchecking leaves
                // IsSelected as it is.
                if (_isChecked) {
                    IsSelected = true;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Represents a view model of a test weight selection control.
    /// </summary>
    public class TestWeightsSelectionViewModel : BaseViewModel {
        #region Fields

        /// <summary>
        /// <see cref="ITypeDescriptor{T}"/> of this class.
        /// </summary>
        private static new readonly ITypeDescriptor<TestWeightsSelectionViewModel> TypeDescriptor = GetTypeDescriptor<TestWeightsSelectionViewModel>();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="TestWeightsSelectionViewModel"/> class.
        /// </summary>
        static TestWeightsSelectionViewModel() {
            // SelectableTestWeights is mapped read-only. The collection object is replaced only in
            // the constructor, and later changes come through collection events.
            TypeDescriptor.MapProperty<ObservableCollection<TestWeightSelectionItemViewModel>>(nameof(SelectableTestWeights), vm => vm.SelectableTestWeights);
            TypeDescriptor.MapProperty<string>(nameof(SectionHeaderTitle), vm => vm.SectionHeaderTitle);
            TypeDescriptor.MapProperty<bool>(nameof(IsAnyTestWeightAvailable), vm => vm.IsAnyTestWeightAvailable);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestWeightsSelectionViewModel"/> class.
        /// </summary>
        public TestWeightsSelectionViewModel(IEnumerable<IIndividualTestWeight> availableTestWeights, IList<IIndividualTestWeight> selectedTestWeights, WeightClass minimalRequiredWeightClass) : base(TypeDescriptor) {
            SelectableTestWeights = new ObservableCollection<TestWeightSelectionItemViewModel>();
            // The header is looked up by localization key, with the minimum required weight class
            // passed as its argument.
            SectionHeaderTitle = BlUtilities.Localization.Translate("{TestWeightEditorWeightSelectionSelectionHeader}", minimalRequiredWeightClass);
            foreach (var testWeight in availableTestWeights) {
                // Items are created without a callback, so selecting one here notifies no one
                // beyond its own property changes.
                var item = new TestWeightSelectionItemViewModel(testWeight, null);
                // Contains relies on the list's equality for IIndividualTestWeight, so a
                // preselected weight is matched only if it compares equal to the available
                // instance. Checking the item also selects it.
                if (selectedTestWeights.Contains(testWeight)) {
                    item.IsChecked = true;
                }
                SelectableTestWeights.Add(item);
            }
            // This is raised once after filling, so bindings read the complete list.
            OnPropertyChanged(nameof(SelectableTestWeights));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the selectable test weights.
        /// </summary>
        /// <value>
        /// The selectable test weights.
        /// </value>
        public ObservableCollection<TestWeightSelectionItemViewModel> SelectableTestWeights { get; private set; }

        /// <summary>
        /// Gets the section header title.
        /// </summary>
        /// <value>
        /// The section header title.
        /// </value>
        public string SectionHeaderTitle { get; private set; }

        /// <summary>
        /// Gets a value indicating whether any of the test weights is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if any test weight is available; otherwise, <c>false</c>.
        /// </value>
        public bool IsAnyTestWeightAvailable => SelectableTestWeights != null && SelectableTestWeights.Any();

        #endregion Properties
    }
}
