/*
 * Keeps an in-memory cache of individual and combined test weights, loads it lazily from the
 * quality management data layer, and keeps it in step with the database as weights are added,
 * deleted, reloaded, bulk-saved or imported. One lock object guards the two cached lists and the
 * history cache. The lists stay null until first read and are set back to null after a failed bulk
 * save, which forces a reload. Each change to a list raises PropertyChanged for the affected list
 * properties. Queries for available weights go to a replaceable provider and run on the worker;
 * the built-in provider answers from this service's own cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.Database;
using IWorker = PRIRONOR.Spectra.BaseFramework.Threading.IWorker;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    internal sealed class TestWeightService : ITestWeightService
    {
        private readonly object _accessLock = new object();
        /// <summary>
        /// Maps a history id to a weak reference on the weight built from that history entry.
        /// Repeated lookups reuse one object while something else still references it, and the
        /// garbage collector may reclaim it once nothing does.
        /// </summary>
        private readonly IDictionary<long, WeakReference> _historyTestWeights = new Dictionary<long, WeakReference>();
        private readonly IWorker _worker;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly ITestWeightFactory _testWeightFactory;
        private readonly IQualityManagementDal _qualityManagementDal;
        /// <summary>
        /// Null means not loaded yet, and the Ensure methods fill it on demand. SaveAllChanges sets
        /// it back to null after a failure so the next read reloads from the database.
        /// </summary>
        private IList<IIndividualTestWeight> _individualTestWeights;
        private IList<ICombinedTestWeight> _combinedTestWeights;
        private IList<WeightClass> _availableWeightClasses;
        /// <summary>
        /// Replaced through SetProvider and ResetProvider, which assign it only on the worker's
        /// thread and dispose the previous instance.
        /// </summary>
        private ITestWeightProvider _provider;

        public TestWeightService(
            IWorker worker,
            ITestWeightFactory testWeightFactory,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IQualityManagementDal qualityManagementDal)
        {
            _worker = worker;
            _testWeightFactory = testWeightFactory.ThrowIfNull("testWeightFactory");
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _qualityManagementDal = qualityManagementDal.ThrowIfNull("qualityManagementDal");
            // Starts with the built-in provider; _provider is still null here, so nothing is
            // disposed.
            ResetProvider();
        }

        public IEnumerable<ITestWeight> TestWeights
        {
            get
            {
                lock (_accessLock)
                {
                    // Monitor locks are reentrant, so the nested locks inside the Ensure methods
                    // do not block this thread. Loading the combined list also reads the
                    // individual list, because combined weights are built from references to
                    // individual ones.
                    var individualTestWeights = EnsureIndividualTestWeights();
                    var combinedTestWeights = EnsureCombinedTestWeights();

                    // Returns a new list with individual weights first and combined ones after, so
                    // callers can enumerate or change it without touching the cached lists.
                    var testWeightsList = new List<ITestWeight>(individualTestWeights.Count + combinedTestWeights.Count);
                    testWeightsList.AddRange(individualTestWeights.OfType<ITestWeight>());
                    testWeightsList.AddRange(combinedTestWeights.OfType<ITestWeight>());
                    return testWeightsList;
                }
            }
        }

        public IEnumerable<IIndividualTestWeight> IndividualTestWeights
        {
            get
            {
                lock (_accessLock)
                {
                    // ToArray hands out a copy. Callers such as SaveAllChanges can therefore
                    // delete weights while enumerating the result, because deletion changes only
                    // the cached list.
                    return EnsureIndividualTestWeights().ToArray();
                }
            }
        }

        public IEnumerable<ICombinedTestWeight> CombinedTestWeights
        {
            get
            {
                lock (_accessLock)
                {
                    return EnsureCombinedTestWeights().ToArray();
                }
            }
        }

        public IIndividualTestWeight CreateIndividualTestWeight()
        {
            // Nothing is cached or stored here; AddIndividualTestWeight or SaveAllChanges puts a
            // new weight into the cache.
            return _testWeightFactory.CreateIndividualTestWeight();
        }

        public void AddIndividualTestWeight(IIndividualTestWeight individualTestWeight)
        {
            // The as-cast yields null for an object that lacks the internal interface, so such an
            // object reaches ThrowIfNull just like a null argument. A weight that is already
            // stored is rejected.
            var newWeight = individualTestWeight as IInternalIndividualTestWeight;
            if (!newWeight.ThrowIfNull("individualTestWeight").IsNew)
            {
                throw new ArgumentOutOfRangeException("individualTestWeight");
            }

            // Reading TestWeights also loads both cached lists. The new weight's name is compared
            // against all existing individual and combined weights.
            CheckUniqueTestWeightName(TestWeights.ToList(), newWeight);
            AddIndividualTestWeightWithoutUniqueNamesCheck(newWeight);
        }

        private void AddIndividualTestWeightWithoutUniqueNamesCheck(IInternalIndividualTestWeight individualTestWeight)
        {
            individualTestWeight.ThrowIfNull("individualTestWeight");

            individualTestWeight.CheckConfigurationPermission();
            // The cache must be loaded before Save. If it were loaded afterwards, it would already
            // contain the new row, and the Add below would list the weight twice. Loading first
            // also keeps the Add from running on a null field.
            EnsureIndividualTestWeights();

            individualTestWeight.Save(false);

            lock (_accessLock)
            {
                _individualTestWeights.Add(individualTestWeight);
            }
            // Both the combined view and the individual view change, so listeners are told about
            // each.
            OnPropertyChanged("TestWeights");
            OnPropertyChanged("IndividualTestWeights");
        }

        public void DeleteIndividualTestWeight(IIndividualTestWeight individualTestWeight)
        {
            var savedWeight = individualTestWeight as IInternalIndividualTestWeight;

            // Null, foreign implementations and unsaved weights are ignored without error, since
            // there is no stored row to delete.
            if (savedWeight != null && !savedWeight.IsNew)
            {
                EnsureIndividualTestWeights();

                // The database row is deleted first; if Delete throws, the cached list still holds
                // the weight.
                savedWeight.Delete();
                lock (_accessLock)
                {
                    _individualTestWeights.Remove(savedWeight);
                }
                OnPropertyChanged("TestWeights");
                OnPropertyChanged("IndividualTestWeights");
            }
        }

        public IIndividualTestWeight ReloadIndividualTestWeight(IIndividualTestWeight individualTestWeight)
        {
            var savedTestWeight = individualTestWeight as IInternalIndividualTestWeight;

            // Read-only weights come back unchanged, without a permission check or refresh.
            if (savedTestWeight.ThrowIfNull("individualTestWeight").IsReadOnly)
            {
                return savedTestWeight;
            }

            if (savedTestWeight.IsNew)
            {
                throw new ArgumentOutOfRangeException("individualTestWeight", "A new test weight cannot be reloaded!");
            }

            savedTestWeight.CheckConfigurationPermission();
            lock (_accessLock)
            {
                // The weight is refreshed on the same instance that is returned to the caller.
                savedTestWeight.Refresh();
            }
            return savedTestWeight;
        }

        public ITestWeight GetTestWeightFromHistory(long historyId)
        {
            lock (_accessLock)
            {
                // A live entry returns the cached object. A dead entry is removed, every other
                // dead entry is pruned in the same pass, and the weight is then rebuilt below.
                if (_historyTestWeights.ContainsKey(historyId))
                {
                    var target = _historyTestWeights[historyId].Target;
                    if (target != null)
                    {
                        return target as ITestWeight;
                    }

                    _historyTestWeights.Remove(historyId);
                    // ToArray takes a snapshot first, because removing from a dictionary while
                    // enumerating it throws.
                    foreach (var pair in _historyTestWeights.Where(pair => !pair.Value.IsAlive).ToArray())
                    {
                        _historyTestWeights.Remove(pair);
                    }
                }

                // An unknown id returns null, and nothing is cached for it.
                var history = _qualityManagementDal.TestWeightHistoryRepository.SelectByEntityId(historyId).FirstOrDefault();
                if (history != null)
                {
                    // IsCombinedWeight is a nullable flag and only true picks the combined loader,
                    // so false and null both load an individual weight.
                    ITestWeight weight = history.IsCombinedWeight == true ? GetCombinedTestWeightFromHistory(historyId) : GetIndividualTestWeightFromHistory(historyId);
                    _historyTestWeights.Add(historyId, new WeakReference(weight));
                    return weight;
                }

                return null;
            }
        }

        public ICombinedTestWeight CreateCombinedTestWeight()
        {
            return _testWeightFactory.CreateCombinedTestWeight();
        }

        public void AddCombinedTestWeight(ICombinedTestWeight combinedWeight)
        {
            // As with individual weights, a null argument or a foreign implementation reaches
            // ThrowIfNull, and an already stored weight is rejected.
            var newWeight = combinedWeight as IInternalCombinedTestWeight;
            if (!newWeight.ThrowIfNull("combinedWeight").IsNew)
            {
                throw new ArgumentOutOfRangeException("combinedWeight");
            }

            // Besides supplying names for the check, reading TestWeights loads
            // _combinedTestWeights, which must be non-null for the Add below.
            CheckUniqueTestWeightName(TestWeights.ToList(), newWeight);
            newWeight.CheckConfigurationPermission();
            newWeight.Save(false);

            lock (_accessLock)
            {
                _combinedTestWeights.Add(newWeight);
            }
            OnPropertyChanged("CombinedTestWeights");
            OnPropertyChanged("TestWeights");
        }

        /// <summary>
        /// Used by SaveAllChanges, which has already checked names across the whole set. The cache
        /// is loaded before Save, so a later lazy load cannot pick up the saved row while the Add
        /// below lists it a second time.
        /// </summary>
        private void AddCombinedTestWeightWithoutUniqueNamesCheck(IInternalCombinedTestWeight combinedWeight)
        {
            combinedWeight.CheckConfigurationPermission();
            EnsureCombinedTestWeights();
            combinedWeight.Save(false);

            lock (_accessLock)
            {
                _combinedTestWeights.Add(combinedWeight);
            }
            OnPropertyChanged("CombinedTestWeights");
            OnPropertyChanged("TestWeights");
        }

        public void DeleteCombinedTestWeight(ICombinedTestWeight combinedTestWeight)
        {
            var fullWeight = combinedTestWeight as IInternalCombinedTestWeight;

            if (fullWeight != null && !fullWeight.IsNew)
            {
                EnsureCombinedTestWeights();

                fullWeight.Delete();
                lock (_accessLock)
                {
                    // Removes by the caller's reference, which is the same object as fullWeight.
                    _combinedTestWeights.Remove(combinedTestWeight);
                }
                OnPropertyChanged("CombinedTestWeights");
                OnPropertyChanged("TestWeights");
            }
        }

        public ICombinedTestWeight ReloadCombinedTestWeight(ICombinedTestWeight combinedWeight)
        {
            var savedCombinedTestWeight = combinedWeight as IInternalCombinedTestWeight;

            if (savedCombinedTestWeight.ThrowIfNull("combinedWeight").IsReadOnly)
            {
                return savedCombinedTestWeight;
            }

            if (savedCombinedTestWeight.IsNew)
            {
                throw new ArgumentOutOfRangeException("combinedWeight", "A new combined test weight cannot be reloaded!");
            }

            savedCombinedTestWeight.CheckConfigurationPermission();
            lock (_accessLock)
            {
                // The cast needs the concrete CombinedTestWeight class to get its entity id. The
                // individual weights it refers to are looked up among the cached individual
                // weights, in the order the relation rows come back.
                var existingRelations = GetExistingRelations(IndividualTestWeights, ((CombinedTestWeight) savedCombinedTestWeight).EntityId);
                savedCombinedTestWeight.Refresh(existingRelations);
            }
            return savedCombinedTestWeight;
        }

        /// <summary>
        /// WeightClass.None is excluded. The list is built on first access and then reused.
        /// </summary>
        public IEnumerable<WeightClass> AvailableWeightClasses => _availableWeightClasses
                                                                  ?? (_availableWeightClasses =
                                                                      ((WeightClass[]) EnumHelper.GetValues(typeof (WeightClass)))
                                                                          .Where(wc => wc != WeightClass.None)
                                                                          .ToList());

        public void SaveAllChanges(IList<ITestWeight> testWeightsToSave)
        {
            try
            {
                // Names are checked only within the given list. Everything not in that list is
                // deleted below, so the list is the full set that will remain. On a clash, both
                // caches are dropped so listeners re-read the stored state, and the exception is
                // rethrown.
                CheckUniqueTestWeightName(testWeightsToSave);
            }
            catch (ArgumentOutOfRangeException)
            {
                _individualTestWeights = null;
                _combinedTestWeights = null;
                OnPropertyChanged("IndividualTestWeights");
                OnPropertyChanged("CombinedTestWeights");
                OnPropertyChanged("TestWeights");
                throw;
            }

            try
            {
                // Weights are split by internal interface; an entry implementing neither interface
                // ends up in neither list and is ignored.
                var combinedTestWeightsToSave = testWeightsToSave.OfType<IInternalCombinedTestWeight>().ToList();
                var individualTestWeightsToSave = testWeightsToSave.OfType<IInternalIndividualTestWeight>().ToList();

                // All steps share one lock transaction scope, and Complete is reached only if
                // every step succeeds. Combined weights are removed first and individual weights
                // last. Individual weights are saved and added before combined ones are saved and
                // added. As a result, a combined weight is written only after the individual
                // weights it can refer to, and an individual weight is deleted only after the
                // combined weights dropped from the set.
                using (var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                {
                    // Delete combined test weights
                    CombinedTestWeights.Where(tw => combinedTestWeightsToSave.All(w => w != tw))
                                       .DoForEach(DeleteCombinedTestWeight);

                    // Save changes of individual test weights which should remain
                    individualTestWeightsToSave.Where(tw => tw.IsModified).DoForEach(w => w.Save());

                    // Add new individual test weights
                    individualTestWeightsToSave.Where(w => w.IsNew).DoForEach(AddIndividualTestWeightWithoutUniqueNamesCheck);

                    // Save changes of combined test weights which should remain
                    combinedTestWeightsToSave.Where(tw => tw.IsModified).DoForEach(w => w.Save());

                    // Add new combined test weights
                    combinedTestWeightsToSave.Where(w => w.IsNew).DoForEach(AddCombinedTestWeightWithoutUniqueNamesCheck);

                    // Delete individual test weights
                    var individualTestWeightsToDelete = IndividualTestWeights.Where(tw => individualTestWeightsToSave.All(w => w != tw))
                                                                             .ToList();
                    // The delete list is built with ToList before any deletion, and
                    // IndividualTestWeights is already a copy, so removing from the cache does not
                    // disturb the enumeration. Matching uses reference comparison. Example: the
                    // cache holds A, B and C, and the list holds A and C; B has no match and is
                    // deleted.
                    individualTestWeightsToDelete.DoForEach(DeleteIndividualTestWeight);
                    transactionScope.Complete();
                }
            }
            catch (TransactionAbortedException)
            {
                // An aborted transaction is rethrown as is, and the caches are left untouched.
                throw;
            }
            catch (Exception)
            {
                // For any other failure, each cached combined weight first has its individual
                // weights reset from the stored relations. Both caches are then dropped, so the
                // next read reloads from the database.
                CombinedTestWeights.OfType<CombinedTestWeight>()
                         .DoForEach(cw =>
                                    cw.ResetIndividualWeights(GetExistingRelations(IndividualTestWeights, cw.EntityId)));
                _individualTestWeights = null;
                _combinedTestWeights = null;
                OnPropertyChanged("IndividualTestWeights");
                OnPropertyChanged("CombinedTestWeights");
                OnPropertyChanged("TestWeights");
                throw;
            }
        }

        /// <summary>
        /// Names are keys of a dictionary with the default comparer, which is ordinal and
        /// case-sensitive. Null and empty names are skipped, so several unnamed weights pass. Union
        /// drops repeated items by their default equality, so a weight listed in both arguments is
        /// counted once. Example: names A, B and a pass; names A, B and A throw on the second A.
        /// </summary>
        private static void CheckUniqueTestWeightName(IList<ITestWeight> testWeights, params ITestWeight[] additionalTestWeights)
        {
            var names = new Dictionary<string, bool>();
            foreach (var tw in testWeights.Union(additionalTestWeights))
            {
                if (string.IsNullOrEmpty(tw.Name))
                {
                    continue;
                }

                if (names.ContainsKey(tw.Name))
                {
                    throw new ArgumentOutOfRangeException("testWeights", "Test weights do not have unique names.");
                }
                names.Add(tw.Name, true);
            }
        }

        /// <summary>
        /// Replaces all stored weights; the scope that SaveAllChanges opens runs nested inside this
        /// one. Despite the parameter name, the sequence may also hold combined weights, and
        /// SaveAllChanges adds those like any other.
        /// </summary>
        public void ImportTestWeights(IEnumerable<ITestWeight> individualTestWeights)
        {
            using (var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
            {
                // After this call both caches are empty lists, so SaveAllChanges finds no cached
                // weights left to delete.
                DeleteExistingTestWeights();
                SaveAllChanges(individualTestWeights.ToList());

                transactionScope.Complete();
            }
        }

        public void SetProvider(ITestWeightProvider provider)
        {
            provider.ThrowIfNull("provider");
            // A call from another thread re-enters this method on the worker, so the field is
            // written only there. Passing the current provider again keeps it and does not dispose
            // it.
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => SetProvider(provider));
            }
            else
            {
                if (_provider != null && _provider != provider)
                {
                    _provider.Dispose();
                }
                _provider = provider;
            }
        }

        public void ResetProvider()
        {
            if (!_worker.CheckAccess())
            {
                // Like SetProvider, this re-enters on the worker when called from another thread,
                // so the old provider is disposed and replaced on that thread.
                _worker.DoTask(ResetProvider);
            }
            else
            {
                if (_provider != null)
                {
                    _provider.Dispose();
                }
                // The built-in provider answers queries from this service's own cache.
                _provider = new StandaloneTestWeightProvider(this);
            }
        }

        public void GetAvailableTestWeightsForExternalAdjustmentsAsync(TestWeightSummaryResultCallback resultCallback)
        {
            resultCallback.ThrowIfNull("resultCallback");

            // The lambda reads _provider when the task runs on the worker. It therefore uses
            // whichever provider is set at that time, not the one set at call time.
            _worker.DoTask(() =>
                _provider.GetAvailableTestWeightsForExternalAdjustmentsAsync(resultCallback));
        }

        public void GetAvailableTestWeightsForRoutineTestStepAsync(WeightTestStep weightTestStep,
            TestWeightSummaryResultCallback resultCallback)
        {
            weightTestStep.ThrowIfNull("weightTestStep");
            resultCallback.ThrowIfNull("resultCallback");

            _worker.DoTask(() =>
                _provider.GetAvailableTestWeightsForRoutineTestStepAsync(weightTestStep, resultCallback));
        }

        public void GetTestWeightAsync(Guid externalId, Action<ITestWeight> resultCallback)
        {
            resultCallback.ThrowIfNull("resultCallback");

            _worker.DoTask(() => _provider.GetTestWeightAsync(externalId, resultCallback));
        }

        /// <summary>
        /// Ensures that the <see cref="_individualTestWeights"/> field is not null and reloads the data in this case.
        /// </summary>
        private IList<IIndividualTestWeight> EnsureIndividualTestWeights()
        {
            lock (_accessLock)
            {
                // The loaded sequence is copied into a List, so Add and Remove work on the cache.
                return _individualTestWeights ??
                       (_individualTestWeights =
                        new List<IIndividualTestWeight>(IndividualTestWeight.Load(_testWeightFactory, _qualityManagementDal)));
            }
        }

        private IIndividualTestWeight GetIndividualTestWeightFromHistory(long historyId)
        {
            var history = IndividualTestWeight.LoadFromHistory(_testWeightFactory, _qualityManagementDal, historyId);
            return history;
        }

        /// <summary>
        /// Ensures that the <see cref="_combinedTestWeights"/> field is not null and reloads the data in this case.
        /// </summary>
        private IList<ICombinedTestWeight> EnsureCombinedTestWeights()
        {
            lock (_accessLock)
            {
                // LoadCombinedTestWeights reads the individual list first; the reentrant lock lets
                // that happen while this lock is held.
                return _combinedTestWeights ?? (_combinedTestWeights = LoadCombinedTestWeights());
            }
        }

        private ICombinedTestWeight GetCombinedTestWeightFromHistory(long historyId)
        {
            var history = CombinedTestWeight.LoadFromHistory(_testWeightFactory, _qualityManagementDal, historyId);
            return history;
        }

        private IList<ICombinedTestWeight> LoadCombinedTestWeights()
        {
            // Each combined entity is built with its related individual weights taken from the
            // individual cache. If there are no combined rows, an empty list is returned.
            var individualWeights = IndividualTestWeights;
            var entities = _qualityManagementDal.CombinedTestWeightEntityRepository.ToList();

            return entities.Count > 0
                       ? entities.Select(
                            cwe =>
                                _testWeightFactory.CreateCombinedTestWeight(cwe,
                                    GetExistingRelations(individualWeights, cwe.EntityId)))
                                 .ToList()
                       : new List<ICombinedTestWeight>();
        }

        private void DeleteExistingTestWeights()
        {
            // Combined weights are deleted first, then individual ones. Both properties return
            // copies, so deleting while iterating works.
            CombinedTestWeights.DoForEach(DeleteCombinedTestWeight);
            IndividualTestWeights.DoForEach(DeleteIndividualTestWeight);
        }

        private IEnumerable<IIndividualTestWeight> GetExistingRelations(
            IEnumerable<IIndividualTestWeight> availableIndividualTestWeights,
            long? combinedWeightEntityId)
        {
            // This is an iterator, so the relation query and the lookups run only when the result
            // is enumerated. Each relation must match a cached individual weight by entity id, or
            // First throws InvalidOperationException.
            var relations = _qualityManagementDal.CombinedTestWeightEntityRelationRepository.SelectByCombinedTestWeightId(
                            combinedWeightEntityId);
            var individualTestWeights = availableIndividualTestWeights.OfType<IInternalIndividualTestWeight>().ToList();
            foreach (var relation in relations)
            {
                yield return individualTestWeights.First(w => w.EntityId == relation.TestWeightId);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke skips raising the event when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Answers each query synchronously from the owning service's cache and calls the callback
        /// before returning.
        /// </summary>
        private class StandaloneTestWeightProvider : ITestWeightProvider
        {
            private readonly TestWeightService _service;

            public StandaloneTestWeightProvider(TestWeightService service)
            {
                _service = service;
            }

            public void GetAvailableTestWeightsForExternalAdjustmentsAsync(TestWeightSummaryResultCallback resultCallback)
            {
                IEnumerable<TestWeightSummary> weights;
                // Only the TestWeights snapshot is taken while this scope is held. The filter, the
                // sort by name and the summary creation are deferred and run when the callback
                // enumerates the result.
                using (new LockScope(ServiceLock.Instance))
                {
                    weights = _service.TestWeights.Where(AdjustmentValidation.IsTestWeightValidForAdjustment)
                                      .OrderBy(w => w.Name)
                                      .Select(w => new TestWeightSummary(w));
                }
                resultCallback(weights);
            }

            public void GetAvailableTestWeightsForRoutineTestStepAsync(WeightTestStep weightTestStep,
                TestWeightSummaryResultCallback resultCallback)
            {
                IEnumerable<TestWeightSummary> weights;
                using (new LockScope(ServiceLock.Instance))
                {
                    weights =
                        _service.TestWeights.Where(weightTestStep.IsAcceptable)
                            .OrderBy(w => w.Name)
                            .Select(w => new TestWeightSummary(w));
                }
                resultCallback(weights);
            }

            public void GetTestWeightAsync(Guid externalId, Action<ITestWeight> resultCallback)
            {
                // Passes null to the callback when no cached weight has the given external id.
                resultCallback(_service.TestWeights.FirstOrDefault(w => w.ExternalId == externalId));
            }

            public void Dispose()
            {
                // Holds no resources of its own, so disposing only suppresses finalization.
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Disposes the current provider and empties and drops the cached lists; the history cache
        /// is left as it is.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _provider.Dispose();

                    if (_individualTestWeights != null)
                    {
                        _individualTestWeights.Clear();
                        _individualTestWeights = null;
                    }

                    if (_combinedTestWeights != null)
                    {
                        _combinedTestWeights.Clear();
                        _combinedTestWeights = null;
                    }

                    if (_availableWeightClasses != null)
                    {
                        _availableWeightClasses.Clear();
                        _availableWeightClasses = null;
                    }
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;
    }
}
