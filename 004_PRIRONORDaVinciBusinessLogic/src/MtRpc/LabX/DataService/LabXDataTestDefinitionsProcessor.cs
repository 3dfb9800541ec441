/*
 * Serves LabX requests that read, create or update, delete and reschedule the routine tests held
 * by IRoutineTestService, converting between wire TestDefinition objects and routine tests. Every
 * public method holds the shared ServiceLock through a LockScope. The write paths also run inside
 * WrapWithTransactionScope, which opens a lock transaction scope with the LabX audit-trail user,
 * completes it only when the action returns, and maps transaction, argument and invalid-operation
 * failures to instrument exceptions. Create-or-update runs an update pass and then a create pass
 * over the same single definition, so a known unlocked id is updated and an unknown id is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.Database.Ioc;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    internal class LabXDataTestDefinitionsProcessor
    {
        private readonly IRoutineTestService _routineTestService;

        public LabXDataTestDefinitionsProcessor(IRoutineTestService routineTestService)
        {
            _routineTestService = routineTestService;
        }

        public ReadTestDefinitionsReply ReadTestDefinitions()
        {
            var testDefinitions = new List<TestDefinition>();
            // Enumerates under the same service lock that every write path in this class takes.
            using (var lockScope = new LockScope(ServiceLock.Instance))
            {
                foreach (var routineTest in _routineTestService.RoutineTests)
                {
                    var testDefinition = routineTest.ToTestDefinition();
                    testDefinitions.Add(testDefinition);
                }
            }

            // With no routine tests the reply carries an empty array rather than null.
            return new ReadTestDefinitionsReply {TestDefinitions = testDefinitions.ToArray()};
        }

        public void CreateOrUpdateTestDefinition(TestDefinition testDefinition)
        {
            WrapWithTransactionScope(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Update skips ids it cannot find, and create skips ids that already exist,
                    // including GWP-locked tests. So a definition whose id belongs to a locked
                    // test is neither updated nor added.
                    UpdateExistingTestDefinitions(new[] { testDefinition });
                    CreateNewTestDefinitions(new[] { testDefinition });
                }
            }, "CreateOrUpdateTestDefinition");
        }

        public void DeleteTestDefinition(Guid testId)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // An unknown id fails with InstrumentArgumentException before any transaction is
                // opened.
                var deletableTest = _routineTestService.RoutineTests.FirstOrDefault(test => test.ExternalId.Equals(testId));
                if (deletableTest == null)
                {
                    Log.Error("Request contains test id that does not exist.");
                    throw new InstrumentArgumentException();
                }

                WrapWithTransactionScope(() =>
                    {
                        try
                        {
                            _routineTestService.DeleteTest(deletableTest);
                        }
                        catch (InvalidOperationException)
                        {
                            // Throwing here leaves the transaction scope uncompleted, so the
                            // delete is not committed.
                            throw new DeleteObjectOperationException();
                        }
                    }, "DeleteTestDefinition");
            }
        }

        public void SetDueDate(Guid testId, DateTime? dueDate)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var definition = _routineTestService.RoutineTests.FirstOrDefault(test => test.ExternalId.Equals(testId));
                if (definition == null)
                {
                    Log.Error("Request contains test id that does not exist.");
                    throw new InstrumentArgumentException();
                }

                // Clearing the due date is allowed only for a disabled test or one scheduled on
                // completion; an enabled test with any other frequency and a null date is
                // rejected.
                if (dueDate == null && definition.IsEnabled && definition.Frequency != SchedulingFrequency.Completion)
                {
                    throw new InstrumentArgumentException();
                }

                WrapWithTransactionScope(() =>
                {
                    definition.UpdateDueDate(dueDate);
                }, "SetDueDate");
            }
        }

        private void UpdateExistingTestDefinitions(IEnumerable<TestDefinition> syncedTestDefinitions)
        {
            try
            {
                // GWP-locked tests are excluded both from updating and from the name-clash check
                // below.
                var existingTests = _routineTestService.RoutineTests.Where(test => !test.IsGwpLocked).ToList();
                foreach (var testDefinition in syncedTestDefinitions)
                {
                    var updateableTest = existingTests.FirstOrDefault(test => test.ExternalId.Equals(testDefinition.Id.ToGuid()));
                    // A test is rewritten only when its ModificationId differs from the request's
                    // VersionId; an equal version makes the request a no-op for that test.
                    if (updateableTest != null && updateableTest.ModificationId != testDefinition.VersionId.ToGuid())
                    {
                        // Names must be unique among the other unlocked tests. The
                        // ArgumentOutOfRangeException is caught below as an ArgumentException and
                        // turned into UpdateObjectOperationException.
                        if (existingTests.Any(test => test.Name.Equals(testDefinition.Name) && test != updateableTest))
                        {
                            Log.ErrorFormat("Another test with the name {0} already exists.", testDefinition.Name);
                            throw new ArgumentOutOfRangeException("syncedTestDefinitions",
                                                                  "A test with the given name already exists!");
                        }

                        Log.Debug("Updating test definition " + updateableTest.ExternalId);
                        updateableTest.UpdateFromTestDefinition(testDefinition);
                        updateableTest.Save(true, testDefinition.VersionId.ToGuid());
                    }
                }
            }
            catch (ArgumentException e)
            {
                // Both failure kinds are reported alike, so WrapWithTransactionScope receives
                // UpdateObjectOperationException, not the original exception.
                Log.Error("Update failed", e);
                throw new UpdateObjectOperationException();
            }
            catch (InvalidOperationException e)
            {
                Log.Error("Update failed", e);
                throw new UpdateObjectOperationException();
            }
        }

        private void CreateNewTestDefinitions(IEnumerable<TestDefinition> syncedTestDefinitions)
        {
            try
            {
                // Existing ExternalIds are converted to the RPC id form so Except compares like
                // with like. Except also drops duplicate ids in the request, so each new id is
                // added once.
                var addIds = syncedTestDefinitions.Select(td => td.Id).ToList();
                var deleteIds = _routineTestService.RoutineTests.Select(item => item.ExternalId.ToRpcGuid(true)).ToList();
                var requestsToBeAdded = addIds.Except(deleteIds);
                foreach (var addId in requestsToBeAdded)
                {
                    Log.Debug("Creating new test definition " + addId.ToGuid());
                    // With duplicate ids in the request, the first matching definition is the one
                    // created.
                    var testDefinition = syncedTestDefinitions.First(item => item.Id.Equals(addId));
                    var routineTest = testDefinition.ToRoutineTest(false);
                    _routineTestService.AddTest(routineTest);
                }
            }
            catch (ArgumentException e)
            {
                Log.Error("Create failed", e);
                throw new UpdateObjectOperationException();
            }
            catch (InvalidOperationException e)
            {
                Log.Error("Create failed", e);
                throw new UpdateObjectOperationException();
            }
        }

        /// <summary>
        /// The scope is completed only if the action returns normally, and an exception leaves it
        /// uncompleted when disposed. Exceptions of types other than the three caught below
        /// propagate unchanged.
        /// </summary>
        private static void WrapWithTransactionScope(Action action, string actionName)
        {
            try
            {
                // Audit-trail entries written by the action are attributed to the translated LabX
                // user label rather than to a local user.
                using (ITransactionScope scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                using (new AuditTrailUserScope(LocalizationHelper.Translate("{LabXAuditTrailUserLabX}")))
                {
                    action();
                    scope.Complete();
                }
            }
            catch (TransactionAbortedException e)
            {
                Log.Error(actionName + " database exception.", e);
                throw new InstrumentInvalidOperationException();
            }
            catch (ArgumentException e)
            {
                Log.Error(actionName + " argument exception.", e);
                throw new InstrumentArgumentException();
            }
            catch (InvalidOperationException e)
            {
                Log.Error(actionName + " invalid operation.", e);
                throw new InstrumentInvalidOperationException();
            }
        }

        private static readonly ILog Log =
            LogManager.GetLogger(typeof(LabXDataTestDefinitionsProcessor));
    }
}
