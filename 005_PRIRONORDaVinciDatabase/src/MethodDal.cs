namespace PRIRONOR.DaVinci.Database
{
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Data access layer of the methods, their tasks, items, results and batch statistics.
    /// </summary>
    public class MethodDal : DataAccessLayer, IMethodDal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MethodDal"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="expectedVersion">The expected version of the database.</param>
        public MethodDal(IDatabase database, VersionInfo expectedVersion)
            : base(database, expectedVersion)
        {
            this.MethodEntityRepository = new MethodEntityRepository(this);
            this.ItemTemplateEntityRepository = new ItemTemplateEntityRepository(this);
            this.TaskEntityRepository = new TaskEntityRepository(this);
            this.ItemEntityRepository = new ItemEntityRepository(this);
            this.ResultEntityRepository = new ResultEntityRepository(this);
            this.DosingHeadResultEntityRepository = new DosingHeadResultEntityRepository(this);
            this.BatchStatisticRepository = new BatchStatisticRepository(this);
        }

        public IMethodEntityRepository MethodEntityRepository { get; private set; }

        public IItemTemplateEntityRepository ItemTemplateEntityRepository { get; private set; }

        public ITaskEntityRepository TaskEntityRepository { get; private set; }

        public IItemEntityRepository ItemEntityRepository { get; private set; }

        public IResultEntityRepository ResultEntityRepository { get; private set; }

        public IDosingHeadResultEntityRepository DosingHeadResultEntityRepository { get; private set; }

        public IBatchStatisticRepository BatchStatisticRepository { get; private set; }

        /// <summary>
        /// Deletes the method with its item templates; its tasks are left as they are.
        /// </summary>
        public void DeleteMethodById(long methodEntityId)
        {
            this.ItemTemplateEntityRepository.DeleteByMethodId(methodEntityId);
            this.MethodEntityRepository.DeleteByEntityId(methodEntityId);
        }

        /// <summary>
        /// Deletes the task with its items, results and dosing head results.
        /// </summary>
        public void DeleteTaskById(long taskEntityId)
        {
            this.DosingHeadResultEntityRepository.DeleteByTaskId(taskEntityId);
            this.ResultEntityRepository.DeleteByTaskId(taskEntityId);
            this.ItemEntityRepository.DeleteByTaskId(taskEntityId);
            this.TaskEntityRepository.DeleteByEntityId(taskEntityId);
        }

        /// <summary>
        /// Deletes the tasks of the method and then the method.
        /// </summary>
        public void DeleteMethodWithTasksById(long methodEntityId)
        {
            foreach (TaskEntity task in this.TaskEntityRepository.SelectByMethodId(methodEntityId))
            {
                this.DeleteTaskById(task.EntityId.Value);
            }

            this.DeleteMethodById(methodEntityId);
        }

        /// <summary>
        /// Deletes all tasks with their items, results and dosing head results.
        /// </summary>
        public void DeleteAllTasks()
        {
            this.DosingHeadResultEntityRepository.Purge();
            this.ResultEntityRepository.Purge();
            this.ItemEntityRepository.Purge();
            this.TaskEntityRepository.Purge();
        }

        public override void OnConnectionOpened()
        {
        }

        public override void OnConnectionClosed()
        {
        }
    }
}
