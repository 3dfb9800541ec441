/*
 * Exposes the repositories for methods, item templates, tasks, items, results, dosing head results
 * and batch statistics through one interface, together with delete operations that take a method
 * or task entity id, or no id at all.
 */
namespace PRIRONOR.DaVinci.Database
{
    public interface IMethodDal
    {
        IMethodEntityRepository MethodEntityRepository { get; }

        IItemTemplateEntityRepository ItemTemplateEntityRepository { get; }

        ITaskEntityRepository TaskEntityRepository { get; }

        IItemEntityRepository ItemEntityRepository { get; }

        IResultEntityRepository ResultEntityRepository { get; }

        IDosingHeadResultEntityRepository DosingHeadResultEntityRepository { get; }

        IBatchStatisticRepository BatchStatisticRepository { get; }

        void DeleteMethodById(long methodEntityId);

        void DeleteTaskById(long taskEntityId);

        void DeleteMethodWithTasksById(long methodEntityId);

        void DeleteAllTasks();
    }
}
