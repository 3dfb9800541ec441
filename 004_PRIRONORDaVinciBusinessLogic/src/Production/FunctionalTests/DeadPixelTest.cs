namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Display test: the user checks the test pattern that the user interface shows for dead pixels.
    /// </summary>
    public class DeadPixelTest : FunctionalTest
    {
        public DeadPixelTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker, "Dead pixel test")
        {
        }
    }
}
