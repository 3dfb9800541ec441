namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Status light test: the user lights the status light in each color through the user
    /// interface and confirms the colors.
    /// </summary>
    public class StatusLightTest : FunctionalTest
    {
        public StatusLightTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker, "Status light test")
        {
        }
    }
}
