/*
 * Deletes task, method and item template rows that are no longer referenced, each batch inside one
 * lock transaction scope completed only after the whole batch has run. Tasks count as finished
 * when their status is Finished, Cancelled or Aborted. Historicized method versions in a group are
 * deleted once no task refers to them, and obsolete item templates are removed only from methods
 * with no tasks at all.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using TaskStatus = PRIRONOR.DaVinci.Database.TaskStatus;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods {
    internal sealed class MethodEntitiesCleaner
        : IMethodEntitiesCleaner {
        /// <summary>
        /// Compared directly with the integer Status of method entities to pick out historicized
        /// versions.
        /// </summary>
        private const int HistoricizedMethodEntityStatus = 2;

        private readonly IMethodDal _methodDal;
        private readonly IItemTemplateEntityRepository _itemTemplates;
        private readonly IMethodEntityRepository _methods;
        private readonly ITaskEntityRepository _tasks;
        private readonly Base.ILockTransactionScopeFactory _transactionScopeFactory;

        /// <summary>
        /// Shared by both task-removal paths; cast to int for repository queries and compared as
        /// TaskStatus for in-memory tasks.
        /// </summary>
        private readonly TaskStatus[] _finishedTaskStates =
            new[] {TaskStatus.Finished, TaskStatus.Cancelled, TaskStatus.Aborted};

        /// <summary>
        /// methodDal is guarded before its three repositories are read from it.
        /// </summary>
        public MethodEntitiesCleaner(IMethodDal methodDal, Base.ILockTransactionScopeFactory transactionScopeFactory) {
            _methodDal = methodDal.ThrowIfNull("methodDal");
            _itemTemplates = methodDal.ItemTemplateEntityRepository;
            _methods = methodDal.MethodEntityRepository;
            _tasks = methodDal.TaskEntityRepository;
            _transactionScopeFactory = transactionScopeFactory.ThrowIfNull("transactionScopeFactory");
        }

        /// <summary>
        /// Runs one status query per finished state; Complete is reached only if every deletion
        /// returns without exception, and a task with a null EntityId makes Value throw.
        /// </summary>
        public void RemoveFinishedTasks() {
            using (var transaction = _transactionScopeFactory.CreateLockTransactionScope()) {
                foreach (var finishedTaskState in _finishedTaskStates.Cast<int>()) {
                    var entityIdsToDelete = _tasks.SelectByStatus(finishedTaskState)
                                                  .Select(task => task.EntityId.Value);
                    foreach (var entityId in entityIdsToDelete) {
                        _methodDal.DeleteTaskById(entityId);
                    }
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// For each method, historicized versions of its group are cleared before its own obsolete
        /// templates.
        /// </summary>
        public void RemoveObsoleteEntities(IEnumerable<IInternalWeighingMethod> weighingMethods) {
            using (var transaction = _transactionScopeFactory.CreateLockTransactionScope()) {
                foreach (var weighingMethod in weighingMethods) {
                    RemoveObsoleteHistoricizedMethods(weighingMethod.MethodGroup);
                    RemoveObsoleteItemTemplates(weighingMethod);
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Deleting the finished task first lets a historicized method it referenced qualify as
        /// task-free in the group sweep that follows.
        /// </summary>
        public void RemoveObsoleteEntities(IEnumerable<IWeighingTask> weighingTasks) {
            using (var transaction = _transactionScopeFactory.CreateLockTransactionScope()) {
                foreach (var weighingTask in weighingTasks) {
                    var taskIsFinished = _finishedTaskStates.Contains(weighingTask.Status);
                    if (taskIsFinished) {
                        var taskId = weighingTask.TaskId.Value;
                        _methodDal.DeleteTaskById(taskId);
                        RemoveObsoleteHistoricizedMethods(weighingTask.Method.MethodGroup);
                    }
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// The list is materialized before any deletion, so the lazy filter, with one task lookup
        /// per method, finishes evaluating first.
        /// </summary>
        private void RemoveObsoleteHistoricizedMethods(long methodGroup) {
            var historicizedMethods = _methods.SelectByMethodGroup(methodGroup)
                                              .Where(method => method.Status == HistoricizedMethodEntityStatus);
            var obsoleteMethods = historicizedMethods.Where(method => MethodHasNoTasks(method.EntityId))
                                                     .ToList();
            foreach (var obsoleteMethod in obsoleteMethods) {
                var methodEntityId = obsoleteMethod.EntityId.Value;
                _methodDal.DeleteMethodById(methodEntityId);
            }
        }

        /// <summary>
        /// The method is held in Editing status only while its obsolete templates are deleted, then
        /// its previous status is restored.
        /// </summary>
        private void RemoveObsoleteItemTemplates(IInternalWeighingMethod weighingMethod) {
            if (MethodHasNoTasks(weighingMethod.MethodId)) {
                var oldStatus = SetMethodEditing(weighingMethod);
                DeleteObsoleteTemplates(weighingMethod);
                ResetMethod(weighingMethod, oldStatus);
            }
        }

        /// <summary>
        /// The id goes to the repository unchanged, null included.
        /// </summary>
        private bool MethodHasNoTasks(long? methodId) {
            var dependingTasks = _tasks.SelectByMethodId(methodId);
            return !dependingTasks.Any();
        }

        private static MethodStatus SetMethodEditing(IInternalWeighingMethod weighingMethod) {
            var oldMethodStatus = weighingMethod.Status;
            weighingMethod.SetStatus(MethodStatus.Editing);
            return oldMethodStatus;
        }

        /// <summary>
        /// ToList snapshots the obsolete templates before DeleteItemTemplate runs; Cast throws if
        /// one is not a WeighingItemTemplate.
        /// </summary>
        private void DeleteObsoleteTemplates(IWeighingMethod weighingMethod) {
            var obsoleteTemplates = weighingMethod.AllItemTemplates
                                                  .Where(template => template.Status == ItemTemplateStatus.Obsolete)
                                                  .Cast<WeighingItemTemplate>().ToList();
            foreach (var obsoleteTemplate in obsoleteTemplates) {
                weighingMethod.DeleteItemTemplate(obsoleteTemplate);
                obsoleteTemplate.IsDeleted = true;
                obsoleteTemplate.Registered = false;
                var itemTemplateId = obsoleteTemplate.ItemTemplateId.Value;
                _itemTemplates.DeleteByEntityId(itemTemplateId);
            }
        }

        /// <summary>
        /// After the status is restored, ResetChanged is called on the method as the last step.
        /// </summary>
        private static void ResetMethod(IInternalWeighingMethod weighingMethod, MethodStatus oldStatus) {
            weighingMethod.SetStatus(oldStatus);
            weighingMethod.ResetChanged();
        }
    }
}
