/*
 * Fills the current weighing task's protocol with generated data. Under a global lock, it saves
 * the task, then builds numberOfItems items and their results through the item creator that
 * matches the task's method type. Items and results are saved together in a second transaction.
 * The order matters because items read task.TaskId.Value and results read item.ItemId.Value.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    public class WeighingTaskProtocolResultGenerator
    {
        private readonly IWeighingTaskApplicationFacade _weighingTaskService;
        private readonly IDaVinciDatabase _daVinciDatabase;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly ITaskComponentFactory _taskComponentFactory;

        /// <summary>
        /// The constructor builds its own TaskComponentFactory from loadcellSettings, methodService
        /// and localization; those three are not kept after that. Every item creator made later
        /// shares this one factory.
        /// </summary>
        public WeighingTaskProtocolResultGenerator(IWeighingTaskApplicationFacade weighingTaskService, IWeighingMethodService methodService, IDaVinciDatabase daVinciDatabase, ILocalization localization, ILoadcellSettings loadcellSettings, ILockTransactionScopeFactory lockTransactionScopeFactory)
        {
            _weighingTaskService = weighingTaskService;
            _daVinciDatabase = daVinciDatabase;
            _lockTransactionScopeFactory = lockTransactionScopeFactory;
            _taskComponentFactory = CreateTaskComponentFactory(loadcellSettings, methodService, localization);
        }

        public void FillTaskProtocolWithResults(int numberOfItems)
        {
            // Holding ServiceLock.Instance for the whole run keeps other code that takes the same
            // lock from changing the current task while it is persisted.
            lock (ServiceLock.Instance)
            {
                // The list is declared outside the try block so that finally can dispose whatever
                // items CreateItems returned. If the failure happens before CreateItems returns,
                // the list is still empty.
                var items = new List<IInternalWeighingItem>();
                try
                {
                    var newTask = (IInternalWeighingTask)_weighingTaskService.CurrentTask;
                    // The task is committed in its own transaction before anything else. If a
                    // later step throws, including the method-type switch, the saved task stays
                    // committed.
                    using (var transaction = _lockTransactionScopeFactory.CreateLockTransactionScope())
                    {
                        var tasks = new List<IInternalWeighingTask> { newTask };
                        DatabaseObject<IInternalWeighingTask, TaskEntity>.SaveAll(tasks, _daVinciDatabase.MethodDal.TaskEntityRepository);
                        transaction.Complete();
                    }

                    using (var transaction = _lockTransactionScopeFactory.CreateLockTransactionScope())
                    {
                        // Throws for IntervalWeighing, DensityDetermination or an unknown type,
                        // and nothing in this second transaction is committed.
                        var itemCreator = CreateDummyItemCreator(newTask.Method.MethodType);
                        items = CreateItems(numberOfItems, newTask, itemCreator);
                        // Items must be saved before CreateResults runs, because it reads each
                        // item's ItemId.Value. With numberOfItems of 0 or less, no items and no
                        // results are written.
                        DatabaseObject<IInternalWeighingItem, ItemEntity>.SaveAll(items, _daVinciDatabase.MethodDal.ItemEntityRepository);

                        List<IInternalWeighingResult> weighingResults = CreateResults(items, newTask, itemCreator);
                        DatabaseObject<IInternalWeighingResult, ResultEntity>.SaveAll(weighingResults, _daVinciDatabase.MethodDal.ResultEntityRepository);

                        transaction.Complete();
                    }
                }
                finally
                {
                    foreach (var item in items)
                    {
                        item.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the creator for one new item per iteration and stamps it with the task's id.
        /// Reading TaskId.Value throws if the task has no id.
        /// </summary>
        private static List<IInternalWeighingItem> CreateItems(int numberOfResults, IInternalWeighingTask task, IDummyItemCreator itemCreator)
        {
            var resultItems = new List<IInternalWeighingItem>();
            for (var index = 0; index < numberOfResults; index++)
            {
                var item = (IInternalWeighingResultItem)itemCreator.CreateWeighingItem(task);
                item.SetTaskId(task.TaskId.Value);
                resultItems.Add(item);
            }

            return resultItems;
        }

        /// <summary>
        /// Flattens the results of every item into one list and stamps each result with its item's
        /// id and the task id. For example, 3 solution items give 6 results.
        /// </summary>
        private static List<IInternalWeighingResult> CreateResults(List<IInternalWeighingItem> items, IInternalWeighingTask task, IDummyItemCreator itemCreator)
        {
            var weighingResults = new List<IInternalWeighingResult>();

            foreach (var weighingItem in items)
            {
                var resultItem = (IInternalWeighingResultItem)weighingItem;
                var results = itemCreator.CreateWeighingResults(resultItem);
                foreach (var result in results)
                {
                    result.ItemId = weighingItem.ItemId.Value;
                    result.TaskId = task.TaskId.Value;
                    weighingResults.Add(result);
                }
            }
            return weighingResults;
        }

        /// <summary>
        /// Each call returns a new creator that wraps the shared factory.
        /// </summary>
        private IDummyItemCreator CreateDummyItemCreator(MethodType methodType)
        {
            switch (methodType)
            {
                case MethodType.GeneralWeighing:
                    return new GeneralWeighingDummyItemCreator(_taskComponentFactory);
                case MethodType.SimpleFormulation:
                    return new SimpleFormulationDummyItemCreator(_taskComponentFactory);
                case MethodType.PieceCounting:
                    return new PieceCountingDummyItemCreator(_taskComponentFactory);
                case MethodType.Titration:
                    return new TitrationDummyItemCreator(_taskComponentFactory);
                case MethodType.Sqc:
                    return new SqcDummyItemCreator(_taskComponentFactory);
                case MethodType.AutomatedDosing:
                    return new AutomatedDosingDummyItemCreator(_taskComponentFactory);
                case MethodType.Solution:
                    return new SolutionDummyItemCreator(_taskComponentFactory);
                case MethodType.IntervalWeighing:
                case MethodType.DensityDetermination:
                    throw new NotImplementedException("The protocol result generator is not yet implemented for type " + methodType);
                default:
                    throw new ArgumentException("Unknown method type: " + methodType);
            }
        }

        /// <summary>
        /// Builds the factory from a new FormulationCalculatorFactory, based on the load cell
        /// settings, and a new WeighingItemComponentFactory.
        /// </summary>
        private static ITaskComponentFactory CreateTaskComponentFactory(ILoadcellSettings loadcellSettings, IWeighingMethodService weighingMethodService, ILocalization localization)
        {
            var formulationCalculatorFactory = new FormulationCalculatorFactory(loadcellSettings);
            var taskComponentFactory = new TaskComponentFactory(new WeighingItemComponentFactory(), formulationCalculatorFactory, weighingMethodService, localization);
            return taskComponentFactory;
        }
    }
}
