/*
 * Edits the list of item templates that belongs to one weighing method. It mirrors
 * Method.ItemTemplates into ItemTemplateEditorEntryViewModel rows, keeps at most one row selected,
 * and exposes flags that depend on the method's concrete kind (simple formulation, piece counting,
 * density determination, automated dosing, solution or SQC). The constructor stores the services
 * and builds the commands. It then calls UpdateMethodReference to subscribe to the method and
 * create the rows, preselects a row, and registers text-box validators that read the selected row
 * when they run. The add, clone, move and delete actions change Method inside a ServiceLock scope
 * and call SynchronizeListEntries, so the rows follow the model; afterwards they refresh the
 * selection and the move/clone flags. Method property changes are moved onto the dispatcher and
 * turned into notifications for this view model's properties, and Dispose detaches from the method
 * and releases the rows.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public class ItemTemplateEditorViewModel : NotifyPropertyChangedBase
	{
		/// <summary>
		/// Descriptor shared by all instances. The static constructor maps each bindable property
		/// name to its getter, and the instance constructor hands the descriptor to the base class.
		/// </summary>
		private static readonly ITypeDescriptor<ItemTemplateEditorViewModel> TypeDescriptor =
			GetTypeDescriptor<ItemTemplateEditorViewModel>();

		/// <summary>
		/// Used to fetch the import-substance-name popup view model and to navigate to it.
		/// </summary>
		private readonly INavigationRoot _navigationRoot;

		private readonly ILocalizationManager _localizationManager;
		private readonly ILocalization _localization;
		/// <summary>
		/// Not used directly here; it is passed into every row that SynchronizeListEntries creates.
		/// </summary>
		private readonly IMethodChangePreventionValidator _methodChangePreventationValidator;

		/// <summary>
		/// Set once by Dispose. OnMethodPropertyChanged checks it, so notifications that arrive
		/// after disposal are dropped, including calls already queued on the dispatcher.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// Name of the list box that ScrollToSelectedEntry scrolls; the view sets it through
		/// ListBoxName.
		/// </summary>
		private string _listBoxName;
		/// <summary>
		/// These three backing fields only matter outside the wizard, because each getter returns a
		/// fixed value when IsWizardScenario is true.
		/// </summary>
		private bool _isLocked;
		private bool _isEnabled;
		private bool _isDisplayUnitEnabled;

		/// <summary>
		/// Recomputed by UpdateWorkactionEnablingProperties whenever the selection, the enabled
		/// state or the template order changes.
		/// </summary>
		private bool _allowMoveDown;
		private bool _allowMoveUp;
		private bool _allowClone;

		/// <summary>
		/// Number of rows visible at once, passed to the scrolling helper. The constructor sets it
		/// to 3 on an XSR terminal and to 7 otherwise.
		/// </summary>
		private readonly int _maxItemsAtOnce;

		/// <summary>
		/// This field and the five below are typed views of Method, assigned with "as" casts in
		/// UpdateMethodReference. Each one is null when Method does not implement that interface,
		/// and the Is... flags test them for null.
		/// </summary>
		private ISimpleFormulationMethod _simpleFormulationMethod;

		private IPieceCountingMethod _pieceCountingMethod;

		private IDensityDeterminationMethod _densityDeterminationMethod;

		private IAutomatedDosingMethod _automatedDosingMethod;

		private ISolutionMethod _solutionMethod;

		private ISqcWeighingMethod _sqcWeighingMethod;

		/// <summary>
		/// Passed to each new row; ReleaseResources clears it.
		/// </summary>
		private IPermissionService _permissionService;

		/// <summary>
		/// Backing field of SelectedListEntry. The constructor writes it directly so that the
		/// preselection skips the setter's notifications, scrolling and event.
		/// </summary>
		private ItemTemplateEditorEntryViewModel _selectedListEntry;

		private readonly IWeightUnitOrderComparerFactory _weightUnitOrderComparerFactory;

		/// <summary>
		/// Occurs when the previous or cancel button is clicked.
		/// </summary>
		public event EventHandler PreviousOrCancelClicked;

		/// <summary>
		/// Occurs when the next or confirm button is clicked.
		/// </summary>
		public event EventHandler NextOrConfirmClicked;

		/// <summary>
		/// Occurs when a list entry is selected.
		/// </summary>
		public event EventHandler ListEntrySelected;

		/// <summary>
		/// Gets the method.
		/// </summary>
		public IWeighingMethod Method { get; private set; }

		/// <summary>
		/// Gets whether the method has changed since the nested view model references are created.
		/// </summary>
		public bool HasChanged
		{
			get
			{
				bool result;
				// Method is read inside a ServiceLock scope, like the other model reads in this
				// class.
				using (new LockScope(ServiceLock.Instance))
				{
					result = Method.HasRecursiveChanged;
				}

				return result;
			}
		}

		public bool IsWizardScenario { get; private set; }

		public string TitleImage
		{
			get
			{
				// A new item (wizard) shows the plus icon; editing an existing method shows the
				// edit icon.
				if (IsWizardScenario)
				{
					return @"/PRIRONOR.DaVinci.Gui.Blend;component/Icons/plus_titlebar_re.png";
				}

				return @"/PRIRONOR.DaVinci.Gui.Blend;component/Icons/edit_titlebar_re.png";
			}
		}

		public string TitleText
		{
			get
			{
				string result;

				using (new LockScope(ServiceLock.Instance))
				{
					// The wizard uses a fixed title. In settings, the translated method name is
					// passed as the argument of the settings title text.
					result = IsWizardScenario
						? LocalizationHelper.Translate("{ItemTemplateEditorViewTitleWizard}")
						: LocalizationHelper.Translate("{ItemTemplateEditorViewTitleSettings}",
							LocalizationHelper.Translate(Method.MethodName));
				}

				return result;
			}
		}

		/// <summary>
		/// Gets a collection containing all available item templates.
		/// </summary>
		public ObservableCollection<ItemTemplateEditorEntryViewModel> ListEntries { get; private set; }

		/// <summary>
		/// Gets or sets a selected list entry.
		/// </summary>
		public ItemTemplateEditorEntryViewModel SelectedListEntry
		{
			get { return _selectedListEntry; }
			private set
			{
				// Assigning the current value returns early, so nothing is notified and no event
				// fires.
				if (_selectedListEntry == value)
				{
					return;
				}

				// The field is set before any row's IsSelected is changed. When value.IsSelected =
				// true makes the row call back through OnListEntryPropertyChanged, the setter sees
				// the same value and returns at once.
				_selectedListEntry = value;

				// A null selection clears IsSelected on every row, so no row stays highlighted.
				if (value == null)
				{
					ClearSelectionOnAllListEntries();
				}
				else
				{
					// Every other row that still has IsSelected is cleared, so at most one row is
					// marked. Clearing a row does not re-enter the setter, because
					// OnListEntryPropertyChanged reacts only to rows that become selected.
					var foundSelectedEntries = from listEntry in ListEntries
						where listEntry.IsSelected && listEntry != value
						select listEntry;

					foreach (var listEntry in foundSelectedEntries)
					{
						listEntry.IsSelected = false;
					}

					value.IsSelected = true;
				}

				// IsListEntrySelected is derived from SelectedListEntry and has no change
				// notification of its own, so it is raised here.
				OnPropertyChanged("SelectedListEntry");
				OnPropertyChanged("IsListEntrySelected");

				using (new LockScope(ServiceLock.Instance))
				{
					// The move and clone flags depend on which row is selected.
					UpdateWorkactionEnablingProperties();
				}

				// Only for a real selection: the unit collections and the tolerance-unit index
				// properties now refer to the new row, so they are re-notified. The list is then
				// scrolled to the row, and ListEntrySelected is queued on the dispatcher.
				if (value != null)
				{
					UpdateAvailableUnits();

					OnPropertyChanged("SelectedLowerToleranceUnitIndex");
					OnPropertyChanged("SelectedUpperToleranceUnitIndex");
					OnPropertyChanged("SelectedSecondLowerToleranceUnitIndex");
					OnPropertyChanged("SelectedSecondUpperToleranceUnitIndex");

					ScrollToSelectedEntry();
					RaiseListEntrySelected();
				}
			}
		}

		/// <summary>
		/// Gets whether an ItemTemplateEditorEntryViewModel is selected.
		/// </summary>
		public bool IsListEntrySelected
		{
			// Derived from the selection; the SelectedListEntry setter raises its change
			// notification.
			get { return SelectedListEntry != null; }
		}

		public string ListBoxName
		{
			get { return _listBoxName; }
			set
			{
				if (_listBoxName == value)
				{
					return;
				}

				_listBoxName = value;
				OnPropertyChanged("ListBoxName");
			}
		}

		public bool IsLocked
		{
			// In the wizard the view is never locked, and the setter ignores writes there.
			get { return !IsWizardScenario && _isLocked; }
			set
			{
				if (IsWizardScenario || _isLocked == value)
				{
					return;
				}

				_isLocked = value;
				OnPropertyChanged("IsLocked");
			}
		}

		public bool IsEnabled
		{
			// In the wizard the view is always enabled, and the setter ignores writes there, so
			// rows keep their initial enabled state.
			get { return IsWizardScenario || _isEnabled; }
			set
			{
				if (IsWizardScenario || _isEnabled == value)
				{
					return;
				}

				_isEnabled = value;
				OnPropertyChanged("IsEnabled");
				// IsTargetWeightEnabled reads IsEnabled, so it is notified together with it.
				OnPropertyChanged("IsTargetWeightEnabled");

				// The new state is pushed to existing rows; rows created later take it from
				// IsEnabled in SynchronizeListEntries.
				UpdateIsEnabledOnListEntries(value);

				using (new LockScope(ServiceLock.Instance))
				{
					UpdateWorkactionEnablingProperties();
					// The display unit can be edited only when the view is enabled and the method
					// is not in LftStartup mode. For example, IsEnabled true with LftStartup true
					// gives false.
					IsDisplayUnitEnabled = value && !Method.LftStartup;
				}
			}
		}

		public bool IsDisplayUnitEnabled
		{
			// Always true in the wizard; otherwise it is set only by the IsEnabled setter.
			get { return IsWizardScenario || _isDisplayUnitEnabled; }
			private set
			{
				if (IsWizardScenario || _isDisplayUnitEnabled == value)
				{
					return;
				}

				_isDisplayUnitEnabled = value;
				OnPropertyChanged("IsDisplayUnitEnabled");
			}
		}

		public bool IsSmartTracAvailable
		{
			// Refreshed when the method raises IsSmartTracEnabled, which OnMethodPropertyChanged
			// maps to this name.
			get { return Method.IsSmartTracEnabled; }
		}

		public bool AllowMoveUp
		{
			get { return _allowMoveUp; }
			private set
			{
				if (value == _allowMoveUp)
				{
					return;
				}

				_allowMoveUp = value;
				OnPropertyChanged("AllowMoveUp");
			}
		}

		public bool AllowMoveDown
		{
			get { return _allowMoveDown; }
			private set
			{
				if (value == _allowMoveDown)
				{
					return;
				}

				_allowMoveDown = value;
				OnPropertyChanged("AllowMoveDown");
			}
		}

		public bool AllowClone
		{
			get { return _allowClone; }
			private set
			{
				if (value == _allowClone)
				{
					return;
				}

				_allowClone = value;
				OnPropertyChanged("AllowClone");
			}
		}

		public bool IsResultId1Manual
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// A result id slot counts only while ResultIdCount reaches it. For example,
					// with ResultIdCount 0 both slot-1 flags are false whatever ResultIdMode1
					// holds, and with ResultIdCount 2 both slot-3 flags are false.
					result = Method.ResultIdCount >= 1 && Method.ResultIdMode1 == IdentifierSuffix.Manual;
				}

				return result;
			}
		}

		public bool IsResultId1Automatic
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = Method.ResultIdCount >= 1 && Method.ResultIdMode1 == IdentifierSuffix.Automatic;
				}

				return result;
			}
		}

		public bool IsResultId2Manual
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = Method.ResultIdCount >= 2 && Method.ResultIdMode2 == IdentifierSuffix.Manual;
				}

				return result;
			}
		}

		public bool IsResultId2Automatic
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = Method.ResultIdCount >= 2 && Method.ResultIdMode2 == IdentifierSuffix.Automatic;
				}

				return result;
			}
		}

		public bool IsResultId3Manual
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = Method.ResultIdCount >= 3 && Method.ResultIdMode3 == IdentifierSuffix.Manual;
				}

				return result;
			}
		}

		public bool IsResultId3Automatic
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = Method.ResultIdCount >= 3 && Method.ResultIdMode3 == IdentifierSuffix.Automatic;
				}

				return result;
			}
		}

		public string ResultIdName1
		{
			get
			{
				string result;
				using (new LockScope(ServiceLock.Instance))
				{
					// The name is translated on every read, so a language change shows up as soon
					// as the binding is refreshed.
					result = LocalizationHelper.Translate(Method.ResultIdName1);
				}

				return result;
			}
		}

		public string ResultIdName2
		{
			get
			{
				string result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = LocalizationHelper.Translate(Method.ResultIdName2);
				}

				return result;
			}
		}

		public string ResultIdName3
		{
			get
			{
				string result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = LocalizationHelper.Translate(Method.ResultIdName3);
				}

				return result;
			}
		}

		public bool IsMolarMassMandatory
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// The three formulation flags are false for any method that is not a simple
					// formulation method.
					result = _simpleFormulationMethod != null && _simpleFormulationMethod.IsMolarMassMandatory;
				}

				return result;
			}
		}

		public bool IsPurityMandatory
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _simpleFormulationMethod != null && _simpleFormulationMethod.IsPurityMandatory;
				}

				return result;
			}
		}

		public bool IsTargetConcentrationMandatory
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _simpleFormulationMethod != null && _simpleFormulationMethod.IsTargetConcentrationMandatory;
				}

				return result;
			}
		}

		public bool IsTargetWeightEnabled
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// Target weight can be typed only while the view is enabled and the target
					// concentration is not mandatory; a mandatory concentration disables it even
					// in the wizard. OnMethodPropertyChanged re-notifies this flag when
					// IsTargetConcentrationMandatory changes.
					result = IsEnabled && !IsTargetConcentrationMandatory;
				}

				return result;
			}
		}

		public string TargetConcentrationUnit
		{
			get
			{
				string result;
				using (new LockScope(ServiceLock.Instance))
				{
					// Null for methods that are not simple formulation methods; otherwise the
					// method's concentration unit is translated for display.
					result = _simpleFormulationMethod != null
						? MethodsValueTranslator.Translate(_simpleFormulationMethod.ConcentrationUnit)
						: null;
				}

				return result;
			}
		}

		public bool IsPieceCounting
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// The method-kind flags below are null tests on the typed references, so they
					// only change when UpdateMethodReference swaps the method.
					result = _pieceCountingMethod != null;
				}

				return result;
			}
		}

		public bool IsDensityDetermination
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _densityDeterminationMethod != null;
				}

				return result;
			}
		}

		public bool IsDensityDeterminationWithSinker
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// The three density flags are mutually exclusive and all false for other
					// methods; each compares DeterminationType to one value.
					result = false;
					if (_densityDeterminationMethod != null)
					{
						result =
							_densityDeterminationMethod.DeterminationType == DensityDeterminationType.DensityOfSolidsSinker;
					}
				}

				return result;
			}
		}

		public bool IsDensityDeterminationWithSolid
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = false;
					if (_densityDeterminationMethod != null)
					{
						result =
							_densityDeterminationMethod.DeterminationType == DensityDeterminationType.DensityOfSolidsKnownLiquidDensity;
					}
				}

				return result;
			}
		}

		public bool IsDensityDeterminationWithPycno
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = false;
					if (_densityDeterminationMethod != null)
					{
						result =
							_densityDeterminationMethod.DeterminationType == DensityDeterminationType.DensityOfLiquids;
					}
				}

				return result;
			}
		}

		public bool IsAutomatedDosing
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _automatedDosingMethod != null;
				}

				return result;
			}
		}

		public bool IsCommonTemplate
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// A template counts as common whenever the method is neither SQC nor solution,
					// so piece counting, density and dosing methods also count as common.
					result = _sqcWeighingMethod == null && _solutionMethod == null;
				}

				return result;
			}
		}

		public bool IsSolutionTemplate
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _solutionMethod != null;
				}

				return result;
			}
		}

		public bool IsImportSoluteSubstanceNameEnabled
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					// Importing a solute name is offered only for solution methods whose solute
					// weight does not come from measurement.
					result = _solutionMethod != null && _solutionMethod.SoluteWeightSource != SoluteWeightSource.Measured;
				}

				return result;
			}
		}

		public bool IsSqcTemplate
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _sqcWeighingMethod != null;
				}

				return result;
			}
		}

		public bool IsMolarMassSoluteDefinable
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _solutionMethod != null && _solutionMethod.IsMolarMassDefinable;
				}

				return result;
			}
		}

		public bool IsPuritySoluteMandatory
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _solutionMethod != null && _solutionMethod.IsPurityMandatory;
				}

				return result;
			}
		}

		public bool IsDensityOfSolutionDefinable
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _solutionMethod != null && _solutionMethod.IsDensityOfSolutionDefinable;
				}

				return result;
			}
		}

		public bool IsTargetConcentrationOfSolutionDefinable
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _solutionMethod != null && _solutionMethod.IsTargetConcentrationDefinable;
				}

				return result;
			}
		}

		public string TargetConcentrationUnitOfSolution
		{
			get
			{
				using (new LockScope(ServiceLock.Instance))
				{
					// Returns from inside the lock scope; the using block still releases the lock.
					if (_solutionMethod == null)
					{
						return null;
					}

					// A volumetric target uses the volumetric unit, and any other type uses the
					// plain concentration unit. OnMethodPropertyChanged re-notifies this text when
					// any of those three method properties changes.
					return _solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric
						? MethodsValueTranslator.Translate(_solutionMethod.VolumetricConcentrationUnit)
						: MethodsValueTranslator.Translate(_solutionMethod.ConcentrationUnit);
				}
			}
		}

		public bool IsDilutionFactorDefinable
		{
			get
			{
				bool result;
				using (new LockScope(ServiceLock.Instance))
				{
					result = _solutionMethod != null && _solutionMethod.IsDilutionFactorDefinable;
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the ImportSubstanceName command handler.
		/// </summary>
		public ICommand ImportSubstanceNameCommand { get; private set; }

		/// <summary>
		/// Gets the ImportSoluteSubstanceName command handler.
		/// </summary>
		public ICommand ImportSoluteSubstanceNameCommand { get; private set; }

		/// <summary>
		/// Gets the ImportSolventSubstanceName command handler.
		/// </summary>
		public ICommand ImportSolventSubstanceNameCommand { get; private set; }

		/// <summary>
		/// Gets the Previous command handler.
		/// </summary>
		public ICommand PreviousCommand { get; private set; }

		/// <summary>
		/// Gets the Cancel command handler.
		/// </summary>
		public ICommand CancelCommand { get; private set; }

		/// <summary>
		/// Gets the MoveDown command handler.
		/// </summary>
		public ICommand MoveDownCommand { get; private set; }

		/// <summary>
		/// Gets the MoveUp command handler.
		/// </summary>
		public ICommand MoveUpCommand { get; private set; }

		/// <summary>
		/// Gets the Clone command handler.
		/// </summary>
		public ICommand CloneCommand { get; private set; }

		/// <summary>
		/// Gets the Add command handler.
		/// </summary>
		public ICommand AddCommand { get; private set; }

		/// <summary>
		/// Gets the Next command handler.
		/// </summary>
		public ICommand NextCommand { get; private set; }

		/// <summary>
		/// Gets the Confirm command handler.
		/// </summary>
		public ICommand ConfirmCommand { get; private set; }

		/// <summary>
		/// Registers each bindable property with its getter. These names must match the strings
		/// passed to OnPropertyChanged, or the view will not see the change.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		static ItemTemplateEditorViewModel()
		{
			TypeDescriptor.MapProperty<bool>("IsWizardScenario", vm => vm.IsWizardScenario);
			TypeDescriptor.MapProperty<string>("TitleImage", vm => vm.TitleImage);
			TypeDescriptor.MapProperty<string>("TitleText", vm => vm.TitleText);
			TypeDescriptor.MapProperty<ObservableCollection<ItemTemplateEditorEntryViewModel>>("ListEntries", vm => vm.ListEntries);
			TypeDescriptor.MapProperty<ItemTemplateEditorEntryViewModel>("SelectedListEntry", vm => vm.SelectedListEntry);
			TypeDescriptor.MapProperty<bool>("IsListEntrySelected", vm => vm.IsListEntrySelected);
			TypeDescriptor.MapProperty<string>("ListBoxName", vm => vm.ListBoxName);
			TypeDescriptor.MapProperty<bool>("IsLocked", vm => vm.IsLocked);
			TypeDescriptor.MapProperty<bool>("IsEnabled", vm => vm.IsEnabled);
			TypeDescriptor.MapProperty<bool>("IsDisplayUnitEnabled", vm => vm.IsDisplayUnitEnabled);
			TypeDescriptor.MapProperty<bool>("IsSmartTracAvailable", vm => vm.IsSmartTracAvailable);
			TypeDescriptor.MapProperty<bool>("AllowMoveUp", vm => vm.AllowMoveUp);
			TypeDescriptor.MapProperty<bool>("AllowMoveDown", vm => vm.AllowMoveDown);
			TypeDescriptor.MapProperty<bool>("AllowClone", vm => vm.AllowClone);
			TypeDescriptor.MapProperty<bool>("IsResultId1Manual", vm => vm.IsResultId1Manual);
			TypeDescriptor.MapProperty<bool>("IsResultId1Automatic", vm => vm.IsResultId1Automatic);
			TypeDescriptor.MapProperty<bool>("IsResultId2Manual", vm => vm.IsResultId2Manual);
			TypeDescriptor.MapProperty<bool>("IsResultId2Automatic", vm => vm.IsResultId2Automatic);
			TypeDescriptor.MapProperty<bool>("IsResultId3Manual", vm => vm.IsResultId3Manual);
			TypeDescriptor.MapProperty<bool>("IsResultId3Automatic", vm => vm.IsResultId3Automatic);
			TypeDescriptor.MapProperty<string>("ResultIdName1", vm => vm.ResultIdName1);
			TypeDescriptor.MapProperty<string>("ResultIdName2", vm => vm.ResultIdName2);
			TypeDescriptor.MapProperty<string>("ResultIdName3", vm => vm.ResultIdName3);
			TypeDescriptor.MapProperty<bool>("IsMolarMassMandatory", vm => vm.IsMolarMassMandatory);
			TypeDescriptor.MapProperty<bool>("IsPurityMandatory", vm => vm.IsPurityMandatory);
			TypeDescriptor.MapProperty<bool>("IsTargetConcentrationMandatory", vm => vm.IsTargetConcentrationMandatory);
			TypeDescriptor.MapProperty<bool>("IsTargetWeightEnabled", vm => vm.IsTargetWeightEnabled);
			TypeDescriptor.MapProperty<string>("TargetConcentrationUnit", vm => vm.TargetConcentrationUnit);
			TypeDescriptor.MapProperty<bool>("IsPieceCounting", vm => vm.IsPieceCounting);
			TypeDescriptor.MapProperty<bool>("IsAutomatedDosing", vm => vm.IsAutomatedDosing);
			TypeDescriptor.MapProperty<bool>("IsCommonTemplate", vm => vm.IsCommonTemplate);
			TypeDescriptor.MapProperty<bool>("IsSolutionTemplate", vm => vm.IsSolutionTemplate);
			TypeDescriptor.MapProperty<bool>("IsImportSoluteSubstanceNameEnabled", vm => vm.IsImportSoluteSubstanceNameEnabled);
			TypeDescriptor.MapProperty<bool>("IsSqcTemplate", vm => vm.IsSqcTemplate);
			TypeDescriptor.MapProperty<bool>("IsMolarMassSoluteDefinable", vm => vm.IsMolarMassSoluteDefinable);
			TypeDescriptor.MapProperty<bool>("IsPuritySoluteMandatory", vm => vm.IsPuritySoluteMandatory);
			TypeDescriptor.MapProperty<bool>("IsDensityOfSolutionDefinable", vm => vm.IsDensityOfSolutionDefinable);
			TypeDescriptor.MapProperty<bool>("IsTargetConcentrationOfSolutionDefinable", vm => vm.IsTargetConcentrationOfSolutionDefinable);
			TypeDescriptor.MapProperty<string>("TargetConcentrationUnitOfSolution", vm => vm.TargetConcentrationUnitOfSolution);
			TypeDescriptor.MapProperty<bool>("IsDilutionFactorDefinable", vm => vm.IsDilutionFactorDefinable);
			TypeDescriptor.MapProperty<ObservableCollection<GridSelectorItemViewModel>>("AvailableTargetUnits", vm => vm.AvailableTargetUnits);
			TypeDescriptor.MapProperty<ObservableCollection<GridSelectorItemViewModel>>("AvailableToleranceUnits", vm => vm.AvailableToleranceUnits);
			TypeDescriptor.MapProperty<ObservableCollection<GridSelectorItemViewModel>>("AvailableDisplayUnits", vm => vm.AvailableDisplayUnits);
			TypeDescriptor.MapProperty<ObservableCollection<GridSelectorItemViewModel>>("AvailablePackagingTareUnits", vm => vm.AvailablePackagingTareUnits);
			TypeDescriptor.MapProperty<bool>("IsDensityDetermination", vm => vm.IsDensityDetermination);
			TypeDescriptor.MapProperty<bool>("IsDensityDeterminationWithSinker", vm => vm.IsDensityDeterminationWithSinker);
			TypeDescriptor.MapProperty<bool>("IsDensityDeterminationWithSolid", vm => vm.IsDensityDeterminationWithSolid);
			TypeDescriptor.MapProperty<bool>("IsDensityDeterminationWithPycno", vm => vm.IsDensityDeterminationWithPycno);
			TypeDescriptor.MapProperty<ICommand>("ImportSubstanceNameCommand", vm => vm.ImportSubstanceNameCommand);
			TypeDescriptor.MapProperty<ICommand>("ImportSolventSubstanceNameCommand", vm => vm.ImportSolventSubstanceNameCommand);
			TypeDescriptor.MapProperty<ICommand>("ImportSoluteSubstanceNameCommand", vm => vm.ImportSoluteSubstanceNameCommand);
			TypeDescriptor.MapProperty<ICommand>("PreviousCommand", vm => vm.PreviousCommand);
			TypeDescriptor.MapProperty<ICommand>("CancelCommand", vm => vm.CancelCommand);
			TypeDescriptor.MapProperty<ICommand>("MoveDownCommand", vm => vm.MoveDownCommand);
			TypeDescriptor.MapProperty<ICommand>("MoveUpCommand", vm => vm.MoveUpCommand);
			TypeDescriptor.MapProperty<ICommand>("CloneCommand", vm => vm.CloneCommand);
			TypeDescriptor.MapProperty<ICommand>("AddCommand", vm => vm.AddCommand);
			TypeDescriptor.MapProperty<ICommand>("NextCommand", vm => vm.NextCommand);
			TypeDescriptor.MapProperty<ICommand>("ConfirmCommand", vm => vm.ConfirmCommand);
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public ItemTemplateEditorViewModel
		(
			INavigationRoot navigationRoot,
			IWeighingMethod method,
			bool isWizardScenario,
			IPermissionService permissionService,
			ILocalizationManager localizationManager,
			ILocalization localization,
			IWeightUnitOrderComparerFactory weightUnitOrderComparerFactory,
			IMethodChangePreventionValidator methodChangePreventionValidator
		) : base(TypeDescriptor)
		{
			// Navigation, unit comparer factory, change validator and permission service are
			// checked for null; the two localization services are stored without a check.
			_navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
			_localizationManager = localizationManager;
			_localization = localization;
			_weightUnitOrderComparerFactory = weightUnitOrderComparerFactory.ThrowIfNull("weightUnitOrderComparerFactory");
			_methodChangePreventationValidator = methodChangePreventionValidator.ThrowIfNull("methodChangePreventionValidator");
 
			// A null method is rejected at once, because almost every getter and command
			// dereferences Method.
			if (method == null)
			{
				throw new InvalidOperationException("Method is not allowed to be null");
			}

			// Must be set before UpdateMethodReference. SynchronizeListEntries passes IsEnabled to
			// each new row, and that getter depends on the wizard flag, so rows start enabled in
			// the wizard and disabled (the default of _isEnabled) in settings.
			IsWizardScenario = isWizardScenario;

			_permissionService = permissionService.ThrowIfNull("permissionService");

			ImportSubstanceNameCommand = new RelayCommand(HandleImportSubstanceNameCommand);
			ImportSolventSubstanceNameCommand = new RelayCommand(HandleImportSolventSubstanceNameCommand);
			ImportSoluteSubstanceNameCommand = new RelayCommand(HandleImportSoluteSubstanceNameCommand);

			PreviousCommand = new RelayCommand(HandlePreviousCommand);
			CancelCommand = new RelayCommand(HandleCancelCommand);
			MoveDownCommand = new RelayCommand(HandleMoveDownCommand);
			MoveUpCommand = new RelayCommand(HandleMoveUpCommand);
			CloneCommand = new RelayCommand(HandleCloneCommand);
			AddCommand = new RelayCommand(HandleAddCommand);
			NextCommand = new RelayCommand(HandleNextCommand);
			ConfirmCommand = new RelayCommand(HandleConfirmCommand);

			// 3 rows on an XSR terminal, 7 otherwise.
			_maxItemsAtOnce = TypeDataSettings.IsXsrTerminal ? 3 : 7;

			// Method is still null here, so nothing is detached or released. The true flag makes
			// SynchronizeListEntries build ListEntries from the method's templates.
			UpdateMethodReference(method, true);

			using (new LockScope(ServiceLock.Instance))
			{
				// Preselect first row during creation
				if (IsWizardScenario || !Method.PredefinedItems)
				{
					_selectedListEntry = ListEntries.FirstOrDefault();
					if (_selectedListEntry != null)
					{
						_selectedListEntry.IsSelected = true;
					}
				}

				// Sets the move/clone flags for the preselected row, or clears them when there is
				// none or the view is disabled.
				UpdateWorkactionEnablingProperties();
			}

			// Validators are keyed by text box name. Many lambdas below read SelectedListEntry
			// when they run, not when they are registered, so they expect a row to be selected
			// whenever their box validates.
			RegisterValidator("ResultIdValue1TextBox", GuiValidationHelper.ValidateIdentifierValue);
			RegisterValidator("ResultIdValue2TextBox", GuiValidationHelper.ValidateIdentifierValue);
			RegisterValidator("ResultIdValue3TextBox", GuiValidationHelper.ValidateIdentifierValue);

			// Casts the selected row's template to ISimpleFormulationItemTemplate and runs through
			// ServiceLock.Instance.DoSafe, as the other lambdas here that read the item template
			// do.
			RegisterValidator("MolarMassTextBox",
				(molarMass, intermediate) => ServiceLock.Instance.DoSafe(() => GuiValidationHelper.ValidateMolarMass(
					(ISimpleFormulationItemTemplate) SelectedListEntry.WeighingItemTemplate, molarMass, intermediate)));
			RegisterValidator("PurityTextBox",
				(purity, intermediate) => ServiceLock.Instance.DoSafe(() => GuiValidationHelper.ValidatePurity(
					(ISimpleFormulationItemTemplate) SelectedListEntry.WeighingItemTemplate, purity, intermediate)));
			// Tolerance boxes use the unit of their own tolerance view model and the row's custom
			// unit; ValidateToleranceViewModel picks SQC or general rules.
			RegisterValidator("LowerToleranceTextBox",
				(lowerTolerance, intermediate) => ValidateToleranceViewModel(lowerTolerance,
					SelectedListEntry.LowerToleranceViewModel.WeightUnit, SelectedListEntry.CustomUnitDefinition, intermediate));
			RegisterValidator("UpperToleranceTextBox",
				(upperTolerance, intermediate) => ValidateToleranceViewModel(upperTolerance,
					SelectedListEntry.UpperToleranceViewModel.WeightUnit, SelectedListEntry.CustomUnitDefinition, intermediate));

			// For SQC methods the weight box is the nominal weight box instead of the target
			// weight box, and second tolerances and packaging tare weight get validators too.
			var targetWeightTextbox = "TargetWeightTextBox";
			if (IsSqcTemplate)
			{
				targetWeightTextbox = "NominalWeightTextBox";
				RegisterValidator("SecondLowerToleranceTextBox",
					(lowerTolerance, intermediate) => ValidateToleranceViewModel(lowerTolerance,
						SelectedListEntry.SecondLowerToleranceViewModel.WeightUnit, SelectedListEntry.CustomUnitDefinition, intermediate));
				RegisterValidator("SecondUpperToleranceTextBox",
					(upperTolerance, intermediate) => ValidateToleranceViewModel(upperTolerance,
						SelectedListEntry.SecondUpperToleranceViewModel.WeightUnit, SelectedListEntry.CustomUnitDefinition, intermediate));
				RegisterValidator("PackagingTareWeightTextBox",
					(packagingTareWeight, intermediate) =>
						GuiValidationHelper.ValidatePackagingTareWeight(packagingTareWeight,
							SelectedListEntry.PackagingTareWeightViewModel.WeightUnit, intermediate));
			}
			// Registered under whichever name was chosen above; ValidateTargetWeightViewModel
			// again switches on IsSqcTemplate.
			RegisterValidator(targetWeightTextbox,
				(targetWeight, intermediate) => ServiceLock.Instance.DoSafe(() => ValidateTargetWeightViewModel(
					targetWeight, SelectedListEntry.TargetWeightViewModel.WeightUnit, SelectedListEntry.CustomUnitDefinition,
					SelectedListEntry.WeighingItemTemplate, intermediate)));

			// Solution methods validate target concentration against the method itself; simple
			// formulation methods validate it against the selected row's template below. Both use
			// the same text box key.
			if (method as ISolutionMethod != null)
			{
				RegisterValidator("TargetConcentrationTextBox",
					(targetConcentration, intermediate)
						=> GuiValidationHelper.ValidateTargetConcentration((ISolutionMethod) Method, targetConcentration, intermediate));
			}

			if (method as ISimpleFormulationMethod != null)
			{
				RegisterValidator("TargetConcentrationTextBox",
					(targetConcentration, intermediate) => ServiceLock.Instance.DoSafe(() =>
						GuiValidationHelper.ValidateTargetConcentration(
							SelectedListEntry.WeighingItemTemplate as ISimpleFormulationItemTemplate, targetConcentration,
							intermediate)));
			}

			RegisterValidator("LiquidDensityTextBox", GuiValidationHelper.ValidateLiquidDensity);
			// Plausibility limits must be an integer from 0 to 100.
			RegisterValidator("PlausibilityLimitsTextBox",
				(percentage, intermediate) => GuiValidationHelper.ValidateIntegerValue(percentage, 0, 100, intermediate));

			RegisterValidator("ReferenceNumberOfPiecesTextBox", GuiValidationHelper.ValidateReferenceNumberOfPieces);
			RegisterValidator("AverageWeightForOnePieceTextBox", GuiValidationHelper.ValidateAverageWeightForOnePiece);

			RegisterValidator("TemperatureTextBox", GuiValidationHelper.ValidateDensityDeterminationTemperature);
			RegisterValidator("SinkerVolumeTextBox", GuiValidationHelper.ValidateDensityDeterminationSinkerVolume);

			RegisterValidator("AuxiliaryLiquidNameTextBox", GuiValidationHelper.ValidateDensityDeterminationAuxiliaryLiquidName);
			RegisterValidator("AuxiliaryLiquidDensityTextBox", GuiValidationHelper.ValidateDensityDeterminationAuxiliaryLiquidDensity);
			RegisterValidator("PycnometerVolumeTextBox", GuiValidationHelper.ValidateDensityDeterminationPycnometerVolume);
			RegisterValidator("PycnometerWeightTextBox",
				(pycnometerWeight, intermediate) =>
					GuiValidationHelper.ValidateDensityDeterminationPycnometerWeight(pycnometerWeight,
						SelectedListEntry.PycnometerWeightViewModel.WeightUnit, intermediate));

			// Each of the three substance name boxes accepts 0 to 20 characters.
			RegisterValidator("SubstanceNameTextBox",
				(substanceName, intermediate) => GuiValidationHelper.ValidateTextLength(substanceName, 0, 20, intermediate));
			RegisterValidator("SubstanceNameSolventTextBox",
				(substanceName, intermediate) => GuiValidationHelper.ValidateTextLength(substanceName, 0, 20, intermediate));
			RegisterValidator("SubstanceNameSoluteTextBox",
				(substanceName, intermediate) => GuiValidationHelper.ValidateTextLength(substanceName, 0, 20, intermediate));

			RegisterValidator("DilutionFactorTextBox", GuiValidationHelper.ValidateDilutionFactor);

			RegisterValidator("ConcentrationToleranceTextBox", GuiValidationHelper.ValidateConcentrationTolerance);

			RegisterValidator("PuritySoluteTextBox",
				(purity, intermediate) => ServiceLock.Instance.DoSafe(() => GuiValidationHelper.ValidatePurityForSolution(
					(ISolutionItemTemplate) SelectedListEntry.WeighingItemTemplate, purity, intermediate)));

			RegisterValidator("MolarMassSoluteTextBox", GuiValidationHelper.ValidateMolarMassForSolution);

			RegisterValidator("DensityOfSolutionTextBox", GuiValidationHelper.ValidateDensityOfSolution);

			// Casts Method to ISolutionMethod each time it validates. A volumetric target
			// concentration type selects the volumetric rules of ValidateTargetValueSolution.
			RegisterValidator("TargetWeightSolutionTextBox", (value, intermediate) =>
			{
				var isVolumetric = ((ISolutionMethod) Method).TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
				return GuiValidationHelper.ValidateTargetValueSolution(value, isVolumetric, intermediate);
			});
		}

		private bool ValidateTargetWeightViewModel(string targetWeight, WeightUnit unit,
			CustomUnitDefinition customUnitDefinition, IWeighingItemTemplate itemplate, bool intermediate)
		{
			// SQC methods check a nominal weight against the template cast to
			// ISqcWeighingItemTemplate (null if the template has another type). Other methods use
			// the general target weight check.
			var isValid = IsSqcTemplate
				? GuiValidationHelper.ValidateSqcNominalWeight(targetWeight, itemplate as ISqcWeighingItemTemplate, unit,
					customUnitDefinition, intermediate)
				: GuiValidationHelper.ValidateTargetWeightOfWeighingItemTemplate(targetWeight, itemplate, unit,
					customUnitDefinition, intermediate);

			return isValid;
		}

		private bool ValidateToleranceViewModel(string tolerance, WeightUnit unit, CustomUnitDefinition customUnitDefinition, bool intermediate)
		{
			// The same input is checked by SQC or general tolerance rules, chosen by the method
			// kind.
			var isValid = IsSqcTemplate 
				? GuiValidationHelper.ValidateSqcTolerance(tolerance, unit, customUnitDefinition, intermediate) 
				: GuiValidationHelper.ValidateTolerance(tolerance, unit, customUnitDefinition, intermediate);

			return isValid;
		}

		public override void OnCancelEdit()
		{
			base.OnCancelEdit();

			// Any validation message still shown is hidden before the selected row rolls back its
			// edit.
			GuiValidationHelper.HideValidationMessageIfShown();

			// Only the selected row takes part in the edit cycle; other rows are not told to
			// begin, end or cancel.
			if (SelectedListEntry != null)
			{
				SelectedListEntry.CancelEdit();
			}
		}

		public override void OnBeginEdit()
		{
			base.OnBeginEdit();

			if (SelectedListEntry != null)
			{
				SelectedListEntry.BeginEdit();
			}
		}

		public override void OnEndEdit()
		{
			base.OnEndEdit();

			if (SelectedListEntry != null)
			{
				SelectedListEntry.EndEdit();
			}
		}

		/// <summary>
		/// Gets a collection containing the available display units for the selected item. 
		/// </summary>
		public ObservableCollection<GridSelectorItemViewModel> AvailableDisplayUnits
		{
			// The four unit collections are null while nothing is selected. UpdateAvailableUnits
			// re-notifies them whenever the selection changes to a row.
			get { return SelectedListEntry == null ? null : SelectedListEntry.AvailableDisplayUnits; }
		}

		/// <summary>
		/// Gets a collection containing the available target units for the selected item. 
		/// </summary>
		public ObservableCollection<GridSelectorItemViewModel> AvailableTargetUnits
		{
			get { return SelectedListEntry == null ? null : SelectedListEntry.AvailableTargetUnits; }
		}

		/// <summary>
		/// Gets a collection containing the available tolerance units for the selected item. 
		/// </summary>
		public ObservableCollection<GridSelectorItemViewModel> AvailableToleranceUnits
		{
			get { return SelectedListEntry == null ? null : SelectedListEntry.AvailableToleranceUnits; }
		}

		/// <summary>
		/// Gets a collection containing the available packaging tare units for the selected item. 
		/// </summary>
		public ObservableCollection<GridSelectorItemViewModel> AvailablePackagingTareUnits
		{
			get { return SelectedListEntry == null ? null : SelectedListEntry.AvailablePackagingTareUnits; }
		}

		private void UpdateAvailableUnits()
		{
			// The selected row owns these collections, so a new selection means new collection
			// instances for the bindings.
			OnPropertyChanged("AvailableDisplayUnits");
			OnPropertyChanged("AvailableTargetUnits");
			OnPropertyChanged("AvailableToleranceUnits");
			OnPropertyChanged("AvailablePackagingTareUnits");
		}

		/// <summary>
		/// Updates the edited method reference.
		/// </summary>
		/// <param name="method">The method</param>
		/// <param name="recreateListEntries">True, to recreate the list entries.</param>
		public void UpdateMethodReference(IWeighingMethod method, bool recreateListEntries)
		{
			// The steps are: detach from the old method, swap the reference and typed views,
			// attach to the new method, then rebuild or rebind the rows.
			using (new LockScope(ServiceLock.Instance))
			{
				if (Method != null)
				{
					// The handler is removed first so the old method can no longer push
					// notifications into this view model.
					Method.PropertyChanged -= OnMethodPropertyChanged;
					if (recreateListEntries)
					{
						// Recreating disposes all rows. Otherwise the rows stay, and their
						// template references are cleared so they are rebound below.
						ReleaseListEntries();
					}
					else
					{
						foreach (var listEntry in ListEntries)
						{
							listEntry.UpdateItemTemplateReference(null);
						}
					}
				}

				Method = method;

				// A null method is used by ReleaseResources. The typed views are cleared and the
				// method returns before subscribing or touching rows.
				if (Method == null)
				{
					_simpleFormulationMethod = null;
				    _pieceCountingMethod = null;
				    _densityDeterminationMethod = null;
				    _automatedDosingMethod = null;
					_solutionMethod = null;

					return;
				}

				_simpleFormulationMethod = method as ISimpleFormulationMethod;
				_pieceCountingMethod = method as IPieceCountingMethod;
				_densityDeterminationMethod = method as IDensityDeterminationMethod;
				_automatedDosingMethod = method as IAutomatedDosingMethod;
				_solutionMethod = method as ISolutionMethod;
				_sqcWeighingMethod = method as ISqcWeighingMethod;

				Method.PropertyChanged += OnMethodPropertyChanged;

				if (recreateListEntries)
				{
					SynchronizeListEntries();
				}
				else
				{
					// Rebinding goes by position: row i gets template i. ListEntries must hold at
					// least as many rows as the new method has templates, in the same order. For
					// example, a method with 3 templates rebinds rows 0, 1 and 2, and any extra
					// rows keep a null reference.
					var itemTemplateCount = Method.ItemTemplates.Count;
					for (var index = 0; index < itemTemplateCount; index++)
					{
						var itemTemplate = Method.ItemTemplates[index];
						var listEntry = ListEntries[index];
						listEntry.UpdateItemTemplateReference(itemTemplate);
					}
				}
			}
		}

		/// <summary>
		/// Releases the list selection (so all entries are de-selected).
		/// </summary>
		public void ReleaseListSelection()
		{
			// Goes through the setter, so every row's IsSelected is cleared and the selection
			// properties are notified.
			SelectedListEntry = null;
		}

		private void HandleImportSubstanceNameCommand()
		{
			HandleImportSubstanceNameCommand(SetImportedSubstanceName);
		}

		private void HandleImportSolventSubstanceNameCommand()
		{
			HandleImportSubstanceNameCommand(SetImportedSolventSubstanceName);
		}

		private void HandleImportSoluteSubstanceNameCommand()
		{
			HandleImportSubstanceNameCommand(SetImportedSoluteSubstanceName);
		}

		/// <summary>
		/// Fetches the popup's view model from the dialog scope, gives it the callback that
		/// receives the chosen name, and only then opens the popup. The callback writes into
		/// whichever row is selected when the popup confirms.
		/// </summary>
		private void HandleImportSubstanceNameCommand(Action<string> setSubstanceNameCallback)
		{
			var dialogContextViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.PopupImportSubstanceName);
			var importSubstanceNameViewModel = (PopupImportSubstanceNameViewModel) dialogContextViewModel;
			importSubstanceNameViewModel.ConfirmViewCallback = setSubstanceNameCallback;

			_navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupImportSubstanceName);
		}

		private void SetImportedSubstanceName(string substanceName)
		{
			SelectedListEntry.SubstanceName = substanceName;
		}

		private void SetImportedSoluteSubstanceName(string substanceName)
		{
			SelectedListEntry.SubstanceNameSolute = substanceName;
		}

		private void SetImportedSolventSubstanceName(string substanceName)
		{
			SelectedListEntry.SubstanceNameSolvent = substanceName;
		}

		private void HandlePreviousCommand()
		{
			// Previous and Cancel raise the same event; the subscriber has to decide what it means
			// in the current scenario.
			RaisePreviousOrCancelClicked();
		}

		private void HandleCancelCommand()
		{
			RaisePreviousOrCancelClicked();
		}

		private void HandleMoveDownCommand()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				// Moves the selected template one place down in the model. The rows are then
				// synchronized to the new order, and the move flags are recomputed for the new
				// position.
				Method.Move(SelectedListEntry.WeighingItemTemplate, 1);

				SynchronizeListEntries();
				UpdateWorkactionEnablingProperties();
			}

			// Scrolling happens outside the lock and is itself deferred to the dispatcher.
			ScrollToSelectedEntry();
		}

		private void HandleMoveUpCommand()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				// Same as moving down, with an offset of -1.
				Method.Move(SelectedListEntry.WeighingItemTemplate, -1);

				SynchronizeListEntries();
				UpdateWorkactionEnablingProperties();
			}

			ScrollToSelectedEntry();
		}

		private void HandleCloneCommand()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				// The selected template is copied through ICloneable and appended to the method.
				Method.AddItemTemplate(((ICloneable) SelectedListEntry.WeighingItemTemplate).Clone()
					as IWeighingItemTemplate);
				SynchronizeListEntries();
			}

			// Set outside the lock because the setter takes the lock itself. The last row is
			// selected, which is the appended copy when the method adds at the end.
			SelectedListEntry = ListEntries.Last();
		}

		private void HandleAddCommand()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				// The method creates a fresh template and then adds it; the new row is selected
				// below as for cloning.
				Method.AddItemTemplate(Method.CreateItemTemplate());
				SynchronizeListEntries();
			}

			SelectedListEntry = ListEntries.Last();
		}

		private void HandleNextCommand()
		{
			RaiseNextOrConfirmClicked();
		}

		private void HandleConfirmCommand()
		{
			RaiseNextOrConfirmClicked();
		}

		private void RaisePreviousOrCancelClicked()
		{
			// Copied to a local so that an unsubscribe between the null check and the call cannot
			// leave a null delegate.
			var handler = PreviousOrCancelClicked;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void RaiseNextOrConfirmClicked()
		{
			var handler = NextOrConfirmClicked;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void RaiseListEntrySelected()
		{
			var handler = ListEntrySelected;
			if (handler != null)
			{
				// Queued on the dispatcher, so handlers run after the SelectedListEntry setter and
				// its notifications have finished.
				Application.Current.Dispatcher.BeginInvoke(() => handler(this, EventArgs.Empty));
			}
		}

		private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_disposed)
			{
				return;
			}

			// The method may raise PropertyChanged from another thread. In that case the call is
			// re-posted to the UI dispatcher, and it checks _disposed again when it runs.
			var dispatcher = Application.Current.Dispatcher;
			if (!dispatcher.CheckAccess())
			{
				dispatcher.BeginInvoke(() => OnMethodPropertyChanged(sender, e));
				return;
			}

			// Maps model property names to the view model properties that read them. For example,
			// IsPurityMandatory re-notifies both the formulation flag and the solution flag,
			// because either typed view may be set.
			switch (e.PropertyName)
			{
				case "MethodName":
					OnPropertyChanged("TitleText");
					break;
				case "ResultIdCount":
				case "ResultIdMode1":
				case "ResultIdMode2":
				case "ResultIdMode3":
					OnPropertyChanged("IsResultId1Manual");
					OnPropertyChanged("IsResultId1Automatic");
					OnPropertyChanged("IsResultId2Manual");
					OnPropertyChanged("IsResultId2Automatic");
					OnPropertyChanged("IsResultId3Manual");
					OnPropertyChanged("IsResultId3Automatic");
					break;
				case "IsTargetConcentrationMandatory":
					OnPropertyChanged("IsTargetConcentrationMandatory");
					OnPropertyChanged("IsTargetWeightEnabled");
					break;
				case "ConcentrationUnit":
					OnPropertyChanged("TargetConcentrationUnit");
					OnPropertyChanged("TargetConcentrationUnitOfSolution");
					break;
				case "TargetConcentrationUnitType":
				case "VolumetricConcentrationUnit":
					OnPropertyChanged("TargetConcentrationUnitOfSolution");
					break;
				case "IsSmartTracEnabled":
					OnPropertyChanged("IsSmartTracAvailable");
					break;
				case "IsMolarMassDefinable":
					OnPropertyChanged("IsMolarMassSoluteDefinable");
					break;
				case "IsPurityMandatory":
					OnPropertyChanged("IsPurityMandatory");
					OnPropertyChanged("IsPuritySoluteMandatory");
					break;
				case "IsTargetConcentrationDefinable":
					OnPropertyChanged("IsTargetConcentrationOfSolutionDefinable");
					break;
				case "SoluteWeightSource":
					OnPropertyChanged("IsImportSoluteSubstanceNameEnabled");
					break;
				default:
					// Any other name is forwarded unchanged; this only refreshes a binding where a
					// property of the same name exists here.
					OnPropertyChanged(e.PropertyName);
					break;
			}
		}

		private void OnListEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Row changes that matter here are selection and tolerance-unit changes; everything
			// else is ignored.
			switch (e.PropertyName)
			{
				case "IsSelected":
					var vm = sender as ItemTemplateEditorEntryViewModel;
					if (vm == null)
					{
						break;
					}

					// A row becoming selected, for example by a tap in the list, becomes the
					// selection. A row being deselected is ignored, so the selection only clears
					// through the setter.
					if (vm.IsSelected)
					{
						SelectedListEntry = vm;
					}
					break;
				case "LowerToleranceUnit":
					OnPropertyChanged("SelectedLowerToleranceUnitIndex");
					break;
				case "UpperToleranceUnit":
					OnPropertyChanged("SelectedUpperToleranceUnitIndex");
					break;
				case "SecondLowerToleranceUnit":
					OnPropertyChanged("SelectedSecondLowerToleranceUnitIndex");
					break;
				case "SecondUpperToleranceUnit":
					OnPropertyChanged("SelectedSecondUpperToleranceUnitIndex");
					break;
			}
		}

		private void OnListEntryDeleteRequested(object sender, EventArgs e)
		{
			var eventItem = sender as ItemTemplateEditorEntryViewModel;
			if (eventItem == null)
			{
				return;
			}

			// The position is taken before deletion so that a neighbouring row can be selected
			// afterwards.
			var indexToSelect = ListEntries.IndexOf(eventItem);

			using (new LockScope(ServiceLock.Instance))
			{
				Method.DeleteItemTemplate(eventItem.WeighingItemTemplate);
				SynchronizeListEntries();
			}

			// Clamps to the new last index. Deleting row 3 of rows 0 to 3 selects row 2. Deleting
			// the only row gives min(0, -1) = -1, so the selection becomes null.
			indexToSelect = Math.Min(indexToSelect, ListEntries.Count - 1);
			SelectedListEntry = indexToSelect >= 0 ? ListEntries[indexToSelect] : null;
		}

		private void SynchronizeListEntries()
		{
			// Created lazily on the first call and after ReleaseListEntries. The property change
			// tells the view that the collection instance was replaced.
			if (ListEntries == null)
			{
				ListEntries = new ObservableCollection<ItemTemplateEditorEntryViewModel>();
				OnPropertyChanged("ListEntries");
			}

			var itemTemplates = Method.ItemTemplates;

			// Rows are matched to templates by reference. The creator builds a row with the
			// current IsEnabled and subscribes to its selection and delete events; the remover
			// clears the row's template reference, unsubscribes and disposes it.
			ListEntries.SynchronizeFrom(itemTemplates,
				(weighingItemTemplate, vm) => (vm.WeighingItemTemplate == weighingItemTemplate),
				(weighingItemTemplate) =>
				{
					var newListEntry = new ItemTemplateEditorEntryViewModel(weighingItemTemplate, IsEnabled,
						_permissionService, _localizationManager, _localization, _weightUnitOrderComparerFactory,
						_methodChangePreventationValidator);
					newListEntry.PropertyChanged += OnListEntryPropertyChanged;
					newListEntry.DeleteRequested += OnListEntryDeleteRequested;

					return newListEntry;
				},
				(vm) =>
				{
					vm.UpdateItemTemplateReference(null);
					vm.PropertyChanged -= OnListEntryPropertyChanged;
					vm.DeleteRequested -= OnListEntryDeleteRequested;
					vm.Dispose();
				});
		}

		private void ScrollToSelectedEntry()
		{
			// Deferred to the dispatcher, so a row that has just been added or moved is in the
			// list when scrolling runs. It does nothing after disposal or when no row is selected.
			Application.Current.Dispatcher.BeginInvoke(() =>
			{
				if (!IsDisposed)
				{
					var vm = SelectedListEntry;
					if (vm == null)
					{
						return;
					}

					var indexToScroll = ListEntries.IndexOf(vm);
					// Scrolls the named list box to the selected row's index, passing the fixed
					// value 52 and the number of rows visible at once.
					ScrollingHelper.ScrollListBoxVerticalToPosition(ListBoxName, indexToScroll,
						52, _maxItemsAtOnce);
				}
			});
		}

		private void ClearSelectionOnAllListEntries()
		{
			// Safe to call before rows exist or after they have been released.
			if (ListEntries == null)
			{
				return;
			}

			foreach (var listEntry in ListEntries)
			{
				listEntry.IsSelected = false;
			}
		}

		private void UpdateIsEnabledOnListEntries(bool isEnabled)
		{
			if (ListEntries == null)
			{
				return;
			}

			foreach (var listEntry in ListEntries)
			{
				listEntry.UpdateEnabled(isEnabled);
			}
		}

		private void UpdateWorkactionEnablingProperties()
		{
			// With nothing selected, or the view disabled, none of move up, move down or clone is
			// offered.
			if (SelectedListEntry == null || !IsEnabled)
			{
				AllowMoveDown = AllowMoveUp = AllowClone = false;
			}
			else
			{
				var weighingItemTemplate = SelectedListEntry.WeighingItemTemplate;

				// The method decides whether a move of one step down or up is possible for the
				// selected template; cloning is always offered when a row is selected and the view
				// is enabled.
				AllowMoveDown = Method.AllowMove(weighingItemTemplate, 1);
				AllowMoveUp = Method.AllowMove(weighingItemTemplate, -1);
				AllowClone = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Resources are released only on the first explicit dispose; later calls and
			// finalizer-style calls skip straight to the base class.
			if (disposing && !_disposed)
			{
				ReleaseResources();
				_disposed = true;
			}

			base.Dispose(disposing);
		}

		private void ReleaseResources()
		{
			// Detaches from the method with recreate=false, which clears the typed views and the
			// rows' template references. The rows are then released.
			UpdateMethodReference(null, false);
			_permissionService = null;
			ReleaseListEntries();
		}

		private void ReleaseListEntries()
		{
			if (ListEntries != null)
			{
				// Each row's template reference is cleared and its handlers removed before the
				// collection is cleared and disposed.
				foreach (var listEntry in ListEntries)
				{
					listEntry.UpdateItemTemplateReference(null);
					listEntry.PropertyChanged -= OnListEntryPropertyChanged;
					listEntry.DeleteRequested -= OnListEntryDeleteRequested;
				}

				ListEntries.Clear(true);
				ListEntries.Dispose();
				// Setting the collection to null lets a later SynchronizeListEntries create a
				// fresh one, and makes the null-guarded helpers skip their work.
				ListEntries = null;
			}
		}
	}
}
