/*
 * Turns a weighing item and its task's method into display strings and visibility flags for a task
 * protocol detail view. When the base class calls OnUpdateAllProperties, four independent passes
 * run in turn: titration, piece counting, solution and sample changer. Each pass casts Item or
 * Task.Method to the interface it needs. If the cast fails, the pass clears its main flag and
 * leaves that group's other values as they were. Every property setter compares against its
 * backing field and raises a change notification only when the value actually differs, so repeated
 * refreshes with unchanged data stay quiet.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Exposes only read-oriented strings and booleans to the view; everything except the two
	/// sample changer properties is set privately by the update passes below.
	/// </summary>
	public class TaskProtocolWeighingItemEntryDetailsViewModel : TaskProtocolWeighingItemEntryDetailsViewModelBase
	{
		#region TypeDescriptor

		/// <summary>
		/// Shared by every instance and handed to the base constructor, so the property mappings
		/// are built once per type rather than per view model.
		/// </summary>
		private static readonly ITypeDescriptor<TaskProtocolWeighingItemEntryDetailsViewModel> TypeDescriptor;

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		static TaskProtocolWeighingItemEntryDetailsViewModel()
		{
			// The base class's own mappings are registered first through MapProperties, then each
			// property this class adds is mapped by name to a getter lambda.
			TypeDescriptor = GetTypeDescriptor<TaskProtocolWeighingItemEntryDetailsViewModel>();

			MapProperties(TypeDescriptor);

			TypeDescriptor.MapProperty("IsPieceCounting", vm => vm.IsPieceCounting);
			TypeDescriptor.MapProperty("ReferenceNumberOfPiecesAndUnit", vm => vm.ReferenceNumberOfPiecesAndUnit);
			TypeDescriptor.MapProperty("AverageWeightForOnePieceAndUnit", vm => vm.AverageWeightForOnePieceAndUnit);
			TypeDescriptor.MapProperty("ShowTitrationInfo", vm => vm.ShowTitrationInfo);
			TypeDescriptor.MapProperty("ShowDensity", vm => vm.ShowDensity);
			TypeDescriptor.MapProperty("DensityAndUnit", vm => vm.DensityAndUnit);
			TypeDescriptor.MapProperty("ShowFactor", vm => vm.ShowFactor);
			TypeDescriptor.MapProperty("Factor", vm => vm.Factor);
			TypeDescriptor.MapProperty("IsSolution", vm => vm.IsSolution);
			TypeDescriptor.MapProperty("IsTargetConcentrationVisible", vm => vm.IsTargetConcentrationVisible);
			TypeDescriptor.MapProperty("IsDilutionFactorVisible", vm => vm.IsDilutionFactorVisible);
			TypeDescriptor.MapProperty("IsDensityOfSolutionVisible", vm => vm.IsDensityOfSolutionVisible);
			TypeDescriptor.MapProperty("IsVolumetricConcentrationVisible", vm => vm.IsVolumetricConcentrationVisible);
			TypeDescriptor.MapProperty("Concentration", vm => vm.Concentration);
			TypeDescriptor.MapProperty("VolumetricConcentration", vm => vm.VolumetricConcentration);
			TypeDescriptor.MapProperty("TargetConcentration", vm => vm.TargetConcentration);
			TypeDescriptor.MapProperty("DilutionFactor", vm => vm.DilutionFactor);
			TypeDescriptor.MapProperty("ConcentrationTolerance", vm => vm.ConcentrationTolerance);
			TypeDescriptor.MapProperty("Weight", vm => vm.Weight);
			TypeDescriptor.MapProperty("TargetWeight", vm => vm.TargetWeight);
			TypeDescriptor.MapProperty("TargetWeightLabel", vm => vm.TargetWeightLabel);
			TypeDescriptor.MapProperty("Density", vm => vm.Density);
			TypeDescriptor.MapProperty("IsSampleChangerAvailable", vm => vm.IsSampleChangerAvailable);
			TypeDescriptor.MapProperty("SampleChangerPositionValue", vm => vm.SampleChangerPositionValue);
			TypeDescriptor.MapProperty("IsConcentrationToleranceStateOk", vm => vm.IsConcentrationToleranceStateOk);
			TypeDescriptor.MapProperty("IsConcentrationToleranceStateNotOk", vm => vm._isConcentrationToleranceStateNotOk);
			TypeDescriptor.MapProperty("IsConcentrationToleranceStateUndefined", vm => vm._isConcentrationToleranceStateUndefined);
		}

		#endregion

		/// <summary>
		/// All instances reuse the static descriptor filled in by the static constructor, which
		/// runs before this constructor.
		/// </summary>
		public TaskProtocolWeighingItemEntryDetailsViewModel() : base(TypeDescriptor)
		{
		}

		/// <summary>
		/// Shows the result id section when a first result identifier exists or a sample changer is
		/// in use, so either source alone is enough to make it visible.
		/// </summary>
		public override bool IsResultIdSectionVisible => HasResultIdentifier1 || IsSampleChangerAvailable;

		public bool IsSampleChangerAvailable
		{
			get { return _isSampleChangerAvailable; }
			set
			{
				// Returning early on an equal value keeps bindings from being refreshed needlessly
				// on every update pass.
				if(_isSampleChangerAvailable == value)
					return;
				
				_isSampleChangerAvailable = value;
				
				OnPropertyChanged(nameof(IsSampleChangerAvailable));
				// IsResultIdSectionVisible is computed from this flag, so the view must be told to
				// re-read it whenever availability flips.
				OnPropertyChanged(nameof(IsResultIdSectionVisible));
			}
		}

		/// <summary>
		/// Set to null whenever the sample changer is unavailable or the item carries no position,
		/// so a null here means there is nothing to show.
		/// </summary>
		public string SampleChangerPositionValue
		{
			get { return _sampleChangerPositionValue; }
			set
			{
				if(_sampleChangerPositionValue == value)
					return;

				_sampleChangerPositionValue = value;

				OnPropertyChanged(nameof(SampleChangerPositionValue));
			}
		}

		/// <summary>
		/// True only when the method requires density, factor or both; the titration pass derives
		/// it from ShowDensity and ShowFactor.
		/// </summary>
		public bool ShowTitrationInfo
		{
			get { return _showTitrationInfo; }
			private set
			{
				if (_showTitrationInfo == value)
					return;

				_showTitrationInfo = value;

				OnPropertyChanged(nameof(ShowTitrationInfo));
			}
		}

		public bool ShowDensity
		{
			get { return _showDensity; }
			private set
			{
				if (_showDensity == value)
					return;

				_showDensity = value;

				OnPropertyChanged(nameof(ShowDensity));
			}
		}

		public string DensityAndUnit
		{
			get { return _densityAndUnit; }
			private set
			{
				if (_densityAndUnit == value)
					return;

				_densityAndUnit = value;

				OnPropertyChanged(nameof(DensityAndUnit));
			}
		}

		public bool ShowFactor
		{
			get { return _showFactor; }
			private set
			{
				if (_showFactor == value)
					return;

				_showFactor = value;

				OnPropertyChanged(nameof(ShowFactor));
			}
		}

		public string Factor
		{
			get { return _factor; }
			private set
			{
				if (_factor == value)
					return;

				_factor = value;

				OnPropertyChanged(nameof(Factor));
			}
		}

		/// <summary>
		/// True exactly when Item implements IPieceCountingItem at the last refresh.
		/// </summary>
		public bool IsPieceCounting
		{
			get { return _isPieceCounting; }
			private set
			{
				if(_isPieceCounting == value)
					return;

				_isPieceCounting = value;

				OnPropertyChanged(nameof(IsPieceCounting));
			}
		}
		
		public string ReferenceNumberOfPiecesAndUnit
		{
			get { return _referenceNumberOfPiecesAndUnit; }
			private set
			{
				if (_referenceNumberOfPiecesAndUnit == value)
					return;

				_referenceNumberOfPiecesAndUnit = value;

				OnPropertyChanged(nameof(ReferenceNumberOfPiecesAndUnit));
			}
		}

		public string AverageWeightForOnePieceAndUnit
		{
			get { return _averageWeightForOnePieceAndUnit; }
			private set
			{
				if (_averageWeightForOnePieceAndUnit == value)
					return;

				_averageWeightForOnePieceAndUnit = value;

				OnPropertyChanged(nameof(AverageWeightForOnePieceAndUnit));
			}
		}

		/// <summary>
		/// True exactly when Item implements ISolutionItem at the last refresh; the
		/// solution-specific strings below are only recomputed while this holds.
		/// </summary>
		public bool IsSolution
		{
			get { return _isSolution; }
			private set
			{
				if(_isSolution == value)
					return;

				_isSolution = value;
				
				OnPropertyChanged(nameof(IsSolution));
			}
		}

		public bool IsTargetConcentrationVisible
		{
			get { return _isTargetConcentrationVisible; }
			private set
			{
				if(_isTargetConcentrationVisible == value)
					return;

				_isTargetConcentrationVisible = value;
				
				OnPropertyChanged(nameof(IsTargetConcentrationVisible));
			}
		}

		public bool IsDilutionFactorVisible
		{
			get { return _isDilutionFactorVisible; }
			private set
			{
				if(_isDilutionFactorVisible == value)
					return;

				_isDilutionFactorVisible = value;
				
				OnPropertyChanged(nameof(IsDilutionFactorVisible));
			}
		}

		public bool IsDensityOfSolutionVisible
		{
			get { return _isDensityOfSolutionVisible; }
			private set
			{
				if(_isDensityOfSolutionVisible == value)
					return;

				_isDensityOfSolutionVisible = value;
				
				OnPropertyChanged(nameof(IsDensityOfSolutionVisible));
			}
		}

		public bool IsVolumetricConcentrationVisible
		{
			get { return _isVolumetricConcentrationVisible; }
			private set
			{
				if(_isVolumetricConcentrationVisible == value)
					return;

				_isVolumetricConcentrationVisible = value;
				
				OnPropertyChanged(nameof(IsVolumetricConcentrationVisible));
			}
		}

		public string Concentration
		{
			get { return _concentration; }
			private set
			{
				if(_concentration == value)
					return;

				_concentration = value;
				
				OnPropertyChanged(nameof(Concentration));
			}
		}
		
		public string VolumetricConcentration
		{
			get { return _volumetricConcentration; }
			private set
			{
				if(_volumetricConcentration == value)
					return;

				_volumetricConcentration = value;
				
				OnPropertyChanged(nameof(VolumetricConcentration));
			}
		}

		/// <summary>
		/// After a solution refresh, exactly one of the three tolerance-state flags is true.
		/// </summary>
		public bool IsConcentrationToleranceStateOk
		{
			get { return _isConcentrationToleranceStateOk; }
			private set
			{
				if(_isConcentrationToleranceStateOk == value)
					return;

				_isConcentrationToleranceStateOk = value;
				
				OnPropertyChanged(nameof(IsConcentrationToleranceStateOk));
			}
		}
		
		public bool IsConcentrationToleranceStateNotOk
		{
			get { return _isConcentrationToleranceStateNotOk; }
			private set
			{
				if(_isConcentrationToleranceStateNotOk == value)
					return;

				_isConcentrationToleranceStateNotOk = value;
				
				OnPropertyChanged(nameof(IsConcentrationToleranceStateNotOk));
			}
		}
		
		public bool IsConcentrationToleranceStateUndefined
		{
			get { return _isConcentrationToleranceStateUndefined; }
			private set
			{
				if(_isConcentrationToleranceStateUndefined == value)
					return;

				_isConcentrationToleranceStateUndefined = value;
				
				OnPropertyChanged(nameof(IsConcentrationToleranceStateUndefined));
			}
		}

		public string TargetConcentration
		{
			get { return _targetConcentration; }
			private set
			{
				if(_targetConcentration == value)
					return;

				_targetConcentration = value;
				
				OnPropertyChanged(nameof(TargetConcentration));
			}
		}

		public string DilutionFactor
		{
			get { return _dilutionFactor; }
			private set
			{
				if(_dilutionFactor == value)
					return;

				_dilutionFactor = value;
				
				OnPropertyChanged(nameof(DilutionFactor));
			}
		}

		public string ConcentrationTolerance
		{
			get { return _concentrationTolerance; }
			private set
			{
				if(_concentrationTolerance == value)
					return;

				_concentrationTolerance = value;
				
				OnPropertyChanged(nameof(ConcentrationTolerance));
			}
		}
		
		public string Weight
		{
			get { return _weight; }
			private set
			{
				if(_weight == value)
					return;

				_weight = value;
				
				OnPropertyChanged(nameof(Weight));
			}
		}

		public string TargetWeight
		{
			get { return _targetWeight; }
			private set
			{
				if(_targetWeight == value)
					return;

				_targetWeight = value;
				
				OnPropertyChanged(nameof(TargetWeight));
			}
		}
		
		public string TargetWeightLabel
		{
			get { return _targetWeightLabel; }
			private set
			{
				if(_targetWeightLabel == value)
					return;

				_targetWeightLabel = value;
				
				OnPropertyChanged(nameof(TargetWeightLabel));
			}
		}
		
		public string Density
		{
			get { return _density; }
			private set
			{
				if(_density == value)
					return;
				
				_density = value;
				
				OnPropertyChanged(nameof(Density));
			}
		}

		/// <summary>
		/// The passes do not depend on each other's results, but all of them read Item and Task, so
		/// those must be set before this runs; the sample changer pass looks at the method even
		/// when the item is not a sample changer item.
		/// </summary>
		protected override void OnUpdateAllProperties()
		{
			UpdateTitrationItemProperties();
			UpdatePieceCountingItemProperties();
			UpdateSolutionItemProperties();
			UpdateSampleChangerItemProperties();
		}
		
		private void UpdateTitrationItemProperties()
		{
			// When the item is not a titration item, only ShowTitrationInfo is cleared;
			// ShowDensity, ShowFactor, DensityAndUnit and Factor keep their last values.
			var item = Item as ITitrationItem;
			
			if(item == null)
			{
				ShowTitrationInfo = false;
				
				return;
			}
			
			// A titration item whose task method is not a titration method is treated as an
			// invalid combination and stops the whole refresh with an exception.
			var method = Task.Method as ITitrationMethod;
			
			if(method == null)
				throw new System.InvalidOperationException("Task is not of type Titration");

			ShowDensity = method.IsDensityMandatory;
			ShowFactor = method.IsFactorMandatory;

			// Example: density mandatory and factor optional gives ShowDensity true, ShowFactor
			// false and ShowTitrationInfo true, with Factor set to an empty string.
			ShowTitrationInfo = ShowDensity || ShowFactor;

			// The unit is appended after a space to the item's density; when density is not shown,
			// the string is emptied so no stale text remains.
			DensityAndUnit = ShowDensity ? item.Density + " g/ml" : string.Empty;
			Factor = ShowFactor ? NumberHelper.ToString(item.Factor) : string.Empty;
		}
		
		private void UpdatePieceCountingItemProperties()
		{
			var item = Item as IPieceCountingItem;

			if(item == null)
			{
				IsPieceCounting = false;
				
				return;
			}

			IsPieceCounting = true;
			// The reference count is formatted with the invariant culture, while the average
			// weight uses its own ToString.
			ReferenceNumberOfPiecesAndUnit = item.ReferenceNumberOfPieces.ToString(CultureInfo.InvariantCulture);
			AverageWeightForOnePieceAndUnit = item.AverageWeightForOnePiece.ToString();
		}

		private void UpdateSolutionItemProperties()
		{
			var item = Item as ISolutionItem;

			if(item == null)
			{
				IsSolution = false;
				
				return;
			}
			
			IsSolution = true;
			// The task and the method are cast from the item's own Task, not from this view
			// model's Task property, and both are used below.
			var solutionTask = item.Task as ISolutionTask;
			var method = item.Task.Method as ISolutionMethod;

			// Default solutions show the translated concentration unit from the method; every
			// other solution type shows the stock solution unit stored on the task.
			var concentrationUnit = method.SolutionType == SolutionType.Default
				? MethodsValueTranslator.Translate(method.ConcentrationUnit)
				: solutionTask.StockSolutionConcentrationUnit;

			var volumetricConcentrationUnit =
				MethodsValueTranslator.Translate(method.VolumetricConcentrationUnit);
			
			// Density and volumetric concentration are shown or hidden together, and both stay
			// hidden only when the method's volumetric unit is None.
			var areDensityAndVolumetricConcentrationVisible = method.VolumetricConcentrationUnit !=
			                                                  DosingVolumetricConcentrationUnit.None;
			
			// The tolerance flags are refreshed before the visibility and value strings, each
			// raising its own notification.
			UpdateSolutionConcentrationToleranceState(item.ConcentrationState);
			// Target concentration applies only to Default solutions, and dilution factor applies
			// only to Dilution solutions; any other solution type hides both.
			IsTargetConcentrationVisible = method.SolutionType == SolutionType.Default;
			IsDilutionFactorVisible = method.SolutionType == SolutionType.Dilution;
			IsDensityOfSolutionVisible = areDensityAndVolumetricConcentrationVisible;
			IsVolumetricConcentrationVisible = areDensityAndVolumetricConcentrationVisible;
			Concentration = Format(item.ActualConcentration, concentrationUnit);
			VolumetricConcentration = Format(item.ActualVolumetricConcentration, volumetricConcentrationUnit);
			// A mass-concentration target is formatted with the mass concentration unit; any other
			// target unit type falls back to the volumetric unit.
			TargetConcentration = method.TargetConcentrationUnitType == ConcentrationUnitType.MassConcentration
				? Format(item.TargetConcentration, concentrationUnit)
				: Format(item.TargetConcentration, volumetricConcentrationUnit);
			DilutionFactor = Format(item.DilutionFactor);
			ConcentrationTolerance = Format(item.ConcentrationTolerance, "%");
			Weight = Format(item.ActualWeightSolution);
			TargetWeight = Format(item.TargetWeightSolution, item.TargetWeightSolutionUnit);
			// A volumetric target gets the volume label and every other type gets the weight
			// label, both looked up as localization keys.
			TargetWeightLabel = method.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric
				? BlUtilities.Localization.Translate("{TaskProtocolTargetVolumeLabel}")
				: BlUtilities.Localization.Translate("{TaskProtocolTargetWeightLabel}");
			Density = Format(item.DensityOfSolution, "g/ml");
		}

		/// <summary>
		/// Resetting all three flags first means switching from Ok to NotOk notifies Ok becoming
		/// false and then NotOk becoming true, never leaving two flags set at once.
		/// </summary>
		private void UpdateSolutionConcentrationToleranceState(ConcentrationState? concentrationState)
		{
			IsConcentrationToleranceStateOk = false;
			IsConcentrationToleranceStateNotOk = false;
			IsConcentrationToleranceStateUndefined = false;
			
			switch (concentrationState)
			{
				case ConcentrationState.Ok:
					IsConcentrationToleranceStateOk = true;
					break;
				
				case ConcentrationState.NotOk:
					IsConcentrationToleranceStateNotOk = true;
					break;
				
				// A null state, or any state other than Ok and NotOk, is shown as undefined.
				default:
					IsConcentrationToleranceStateUndefined = true;
					break;
			}
		}
		
		private void UpdateSampleChangerItemProperties()
		{
			// Availability depends only on the method's settings, so the flag can be true even
			// when the item itself has no position.
			var settings = Task.Method as ISampleChangerSettings;

			if(settings == null || !settings.IsSampleChangerAvailable)
			{
				// The position is cleared before the flag so the view never sees an available
				// changer paired with a stale position.
				SampleChangerPositionValue = null;
				IsSampleChangerAvailable = false;
				
				return;
			}

			IsSampleChangerAvailable = true;

			// An available changer with a non-sample-changer item keeps the result id section
			// visible but shows no position.
			var item = Item as ISampleChangerItem;

			if(item == null)
			{
				SampleChangerPositionValue = null;
				
				return;
			}
			
			SampleChangerPositionValue = Format(item.SamplePosition);
		}

		/// <summary>
		/// The value formats itself with the given unit and uses "---" as the placeholder, so
		/// missing measurements read the same across all fields.
		/// </summary>
		private static string Format(ValueWithPrecision value, string unit)
		{
			return value.Format("---", unit);
		}

		/// <summary>
		/// Same "---" placeholder as above, for weights that carry their own unit.
		/// </summary>
		private static string Format(Weight value)
		{
			return value.Format("---");
		}

		/// <summary>
		/// A null position becomes "---"; otherwise NumberHelper formats the integer.
		/// </summary>
		private static string Format(int? value)
		{
			return value == null ? "---" : NumberHelper.ToString(value);
		}
		
		/// <summary>
		/// Backing fields for the notifying properties above; each is written only through its
		/// property setter so change notifications stay in step with the stored value.
		/// </summary>
		private bool _showTitrationInfo;
		private bool _showDensity;
		private string _densityAndUnit;
		private bool _showFactor;
		private string _factor;
		private bool _isPieceCounting;
		private string _referenceNumberOfPiecesAndUnit;
		private string _averageWeightForOnePieceAndUnit;
		private bool _isSolution;
		private bool _isTargetConcentrationVisible;
		private bool _isDilutionFactorVisible;
		private bool _isDensityOfSolutionVisible;
		private bool _isVolumetricConcentrationVisible;
		private bool _isConcentrationToleranceStateOk;
		private bool _isConcentrationToleranceStateNotOk;
		private bool _isConcentrationToleranceStateUndefined;
		private string _concentration;
		private string _volumetricConcentration;
		private string _targetConcentration;
		private string _dilutionFactor;
		private string _concentrationTolerance;
		private string _weight;
		private string _targetWeight;
		private string _targetWeightLabel;
		private string _density;
		private bool _isSampleChangerAvailable;
		private string _sampleChangerPositionValue;
	}
}
