namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Container keys of the workers that the lifecycle registers (WorkerCreatorAndActivator) and
    /// the GUI worker that the application registers.
    /// </summary>
    public static class BusinessLogicLifecycle
    {
        public const string BusinessWorkerKey = "BusinessWorker";

        public const string BlockableBusinessWorkerKey = "BlockableBusinessWorker";

        public const string OutputWorkerKey = "OutputWorker";

        public const string GuiWorkerKey = "GuiWorker";
    }
}
