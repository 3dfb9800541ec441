/*
 * Builds the item objects for nine kinds of weighing task. Each item is either created fresh from
 * an item template or rebuilt from a stored ItemEntity, by calling the matching item class's
 * constructor. The four dependencies received at construction are kept in read-only fields and
 * passed on to each item that needs them, so all items from one factory get the same service
 * references. No per-call state is kept: each method creates one new item and returns it. The
 * class implements ITaskComponentFactory plus one factory interface per task kind, so callers may
 * hold it through any of them.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
	/// <summary>
	/// This utility class provides functionality for creating the weighing items
	/// of several different types of weighing tasks, either from a weighing item template
	/// or from a stored item entity.
	/// Those types are:
	/// - GeneralWeighingItem
	/// - SimpleFormulationItem
	/// - PieceCountingItem
	/// - IntervalWeighingItem
	/// - TitrationItem
	/// - DensityDeterminationItem
	/// - AutomatedDosingItem
	/// - SolutionItem
	/// - SqcWeighingItem
	/// </summary>
	internal class TaskComponentFactory : ITaskComponentFactory,
		IGeneralWeighingTaskComponentFactory,
		IIntervalWeighingTaskComponentFactory,
		IPieceCountingTaskComponentFactory,
		ISimpleFormulationTaskComponentFactory,
		ITitrationTaskComponentFactory,
		IDensityDeterminationTaskComponentFactory,
		IAutomatedDosingTaskComponentFactory,
		ISolutionTaskComponentFactory,
		ISqcWeighingTaskComponentFactory
	{
		#region Private readonly fields

		/// <summary>
		/// The localization service shared by the application.
		/// </summary>
		private readonly ILocalization _localization;

		/// <summary>
		/// The factory used to create standard weighing items which can be instantiated
		/// with multiple different weighing item heads.
		/// </summary>
		private readonly IWeighingItemComponentFactory _weighingItemComponentFactory;

		/// <summary>
		/// The factory used to create instances of the formulation calculator which
		/// are necessary for simple formulations and solution formulations.
		/// </summary>
		private readonly IFormulationCalculatorFactory _formulationCalculatorFactory;

		/// <summary>
		/// The service used to manage the weighing methods.
		/// </summary>
		private readonly IWeighingMethodService _weighingMethodService;

		#endregion Private readonly fields

		#region Construction

		/// <summary>
		/// Creates a new component factory for tasks and task items.
		/// </summary>
		/// <param name="weighingItemComponentFactory">The factory used to create standard weighing items
		/// which can be instantiated with multiple different weighing item heads.</param>
		/// <param name="formulationCalculatorFactory">The factory used to create instances of the
		/// formulation calculator which are necessary for simple formulations and solution formulations.</param>
		/// <param name="weighingMethodService">The service used to manage the weighing methods.</param>
		/// <param name="localization">The localization service shared by the application.</param>
		public TaskComponentFactory(IWeighingItemComponentFactory weighingItemComponentFactory,
			IFormulationCalculatorFactory formulationCalculatorFactory,
			IWeighingMethodService weighingMethodService,
			ILocalization localization)
		{
			// Each dependency goes through ThrowIfNull with its own parameter name, and the
			// returned value is what gets stored. The create methods below pass these fields to
			// item constructors without any further checks.
			_localization = localization.ThrowIfNull("localization");
			_weighingItemComponentFactory = weighingItemComponentFactory.ThrowIfNull("weighingItemComponentFactory");
			_formulationCalculatorFactory = formulationCalculatorFactory.ThrowIfNull("formulationCalculatorFactory");
			_weighingMethodService = weighingMethodService.ThrowIfNull("weighingMethodService");
		}

		#endregion Construction

		#region ITaskComponentFactory Members

		/// <inheritdoc />
		public IInternalWeighingResultItem CreateGeneralWeighingItemFromTemplate(
			IGeneralWeighingTask generalWeighingTask, IGeneralWeighingItemTemplate generalWeighingItemTemplate)
		{
			// Template-based methods take the task first and the template second, while the
			// entity-based ones take the stored ItemEntity first. A general weighing item needs
			// both the weighing item component factory and the method service.
			var generalWeighingItem = new GeneralWeighingItem(generalWeighingTask, generalWeighingItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService);

			// Returned as IInternalWeighingResultItem, whereas the entity variant below declares
			// its result only as IInternalWeighingItem.
			return generalWeighingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateGeneralWeighingItemFromEntity(ItemEntity itemEntity, IGeneralWeighingTask generalWeighingTask)
		{
			// Rebuilds the item from stored entity data instead of a template. It passes the same
			// two services as the template variant, so a reloaded item gets the same dependencies
			// as a freshly created one.
			var generalWeighingItem = new GeneralWeighingItem(itemEntity, generalWeighingTask,
				_weighingItemComponentFactory, _weighingMethodService);

			return generalWeighingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingResultItem CreateSimpleFormulationItemFromTemplate(
			ISimpleFormulationTask simpleFormulationTask, ISimpleFormulationItemTemplate simpleFormulationItemTemplate)
		{
			// Simple formulation items also get the formulation calculator factory. Here it is the
			// first argument, while the solution item takes it after the method service.
			var simpleFormulationItem = new SimpleFormulationItem(_formulationCalculatorFactory, simpleFormulationTask,
				simpleFormulationItemTemplate, _weighingItemComponentFactory, _weighingMethodService);

			return simpleFormulationItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateSimpleFormulationItemFromEntity(ItemEntity itemEntity, ISimpleFormulationTask simpleFormulationTask)
		{
			// Uses the same arguments as the template variant, with the ItemEntity in place of the
			// template and the calculator factory again first.
			var simpleFormulationItem = new SimpleFormulationItem(_formulationCalculatorFactory, itemEntity, simpleFormulationTask,
				_weighingItemComponentFactory, _weighingMethodService);

			return simpleFormulationItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingResultItem CreatePieceCountingItemFromTemplate(
			IPieceCountingTask pieceCountingTask, IPieceCountingItemTemplate pieceCountingItemTemplate)
		{
			// Piece counting items use the same two services as general weighing items; only the
			// task and template types differ.
			var pieceCountingItem = new PieceCountingItem(pieceCountingTask, pieceCountingItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService);

			return pieceCountingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreatePieceCountingItemFromEntity(ItemEntity itemEntity, IPieceCountingTask pieceCountingTask)
		{
			// Entity-based piece counting mirrors the template variant, with the ItemEntity in
			// place of the template.
			var pieceCountingItem = new PieceCountingItem(itemEntity, pieceCountingTask,
				_weighingItemComponentFactory, _weighingMethodService);

			return pieceCountingItem;
		}

		/// <inheritdoc />
		public IInternalWeighingItem CreateIntervalWeighingItemFromTemplate(
			IIntervalWeighingTask intervalWeighingTask, IIntervalWeighingItemTemplate intervalWeighingItemTemplate)
		{
			// Interval weighing is the only kind built without the weighing item component
			// factory; only the weighing method service is passed.
			var intervalWeighingItem = new IntervalWeighingItem(intervalWeighingTask, intervalWeighingItemTemplate,
				_weighingMethodService);

			// Unlike every other template method here, this one is declared to return
			// IInternalWeighingItem rather than IInternalWeighingResultItem.
			return intervalWeighingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateIntervalWeighingItemFromEntity(ItemEntity itemEntity, IIntervalWeighingTask intervalWeighingTask)
		{
			// Rebuilding from an entity also passes only the method service, so both interval
			// weighing paths use the same dependencies.
			var intervalWeighingItem = new IntervalWeighingItem(itemEntity, intervalWeighingTask,
				_weighingMethodService);

			return intervalWeighingItem;
		}

		/// <inheritdoc />
		public IInternalWeighingResultItem CreateTitrationItemFromTemplate(
			ITitrationTask titrationTask, ITitrationItemTemplate titrationItemTemplate)
		{
			// Titration items take the same argument pattern as general weighing: task, template,
			// item component factory, method service.
			var titrationItem = new TitrationItem(titrationTask, titrationItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService);

			return titrationItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateTitrationItemFromEntity(ItemEntity itemEntity, ITitrationTask titrationTask)
		{
			// Entity-based titration follows the shared pattern of ItemEntity, task, then the two
			// services.
			var titrationItem = new TitrationItem(itemEntity, titrationTask,
				_weighingItemComponentFactory, _weighingMethodService);

			return titrationItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingResultItem CreateDensityDeterminationItemFromTemplate(
			IDensityDeterminationTask densityDeterminationTask, IDensityDeterminationItemTemplate densityDeterminationItemTemplate)
		{
			// Density determination items use the standard pair of services, with no calculator
			// factory or localization.
			var densityDeterminationItem = new DensityDeterminationItem(densityDeterminationTask, densityDeterminationItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService);
			
			return densityDeterminationItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateDensityDeterminationItemFromEntity(ItemEntity itemEntity, IDensityDeterminationTask densityDeterminationTask)
		{
			// The entity variant keeps the same service order as the template variant.
			var densityDeterminationItem = new DensityDeterminationItem(itemEntity, densityDeterminationTask,
				_weighingItemComponentFactory, _weighingMethodService);
			
			return densityDeterminationItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingResultItem CreateAutomatedDosingItemFromTemplate(
			IAutomatedDosingTask automatedDosingTask, IAutomatedDosingItemTemplate automatedDosingItemTemplate)
		{
			// Automated dosing items are built like general weighing items and receive the same
			// two services.
			var automatedDosingItem = new AutomatedDosingItem(automatedDosingTask, automatedDosingItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService);
			
			return automatedDosingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateAutomatedDosingItemFromEntity(ItemEntity itemEntity, IAutomatedDosingTask automatedDosingTask)
		{
			// Rebuilding an automated dosing item from storage uses the same dependencies as
			// creating it from a template.
			var automatedDosingItem = new AutomatedDosingItem(itemEntity, automatedDosingTask,
				_weighingItemComponentFactory, _weighingMethodService);
			
			return automatedDosingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingResultItem CreateSolutionItemFromTemplate(
			ISolutionTask solutionTask, ISolutionItemTemplate solutionItemTemplate)
		{
			// Solution items take the widest set of arguments: the item component factory, the
			// method service, the formulation calculator factory and the localization service.
			// This is the only use of the localization field.
			var solutionItem = new SolutionItem(solutionTask, solutionItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService, _formulationCalculatorFactory, _localization);

			return solutionItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateSolutionItemFromEntity(ItemEntity itemEntity, ISolutionTask solutionTask)
		{
			// The entity variant passes the same four dependencies, in the same order, so both
			// solution paths are built with identical services.
			var solutionItem = new SolutionItem(itemEntity, solutionTask,
				_weighingItemComponentFactory, _weighingMethodService, _formulationCalculatorFactory, _localization);

			return solutionItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingResultItem CreateSqcWeighingItemFromTemplate(
			ISqcWeighingTask sqcWeighingTask, ISqcWeighingItemTemplate sqcWeighingItemTemplate)
		{
			// SQC weighing items use the standard pair of services.
			var sqcWeighingItem = new SqcWeighingItem(sqcWeighingTask, sqcWeighingItemTemplate,
				_weighingItemComponentFactory, _weighingMethodService);

			return sqcWeighingItem;
		}
		
		/// <inheritdoc />
		public IInternalWeighingItem CreateSqcWeighingItemFromEntity(ItemEntity itemEntity, ISqcWeighingTask sqcWeighingTask)
		{
			// The entity-based SQC item closes the set; every entity method returns its item as
			// IInternalWeighingItem.
			var sqcWeighingItem = new SqcWeighingItem(itemEntity, sqcWeighingTask,
				_weighingItemComponentFactory, _weighingMethodService);

			return sqcWeighingItem;
		}

		#endregion	ITaskComponentFactory Members
	}
}
