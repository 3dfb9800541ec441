namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Touch screen test: the user touches the four corners and the center one after the other.
    /// </summary>
    public class TouchTest : FunctionalTest
    {
        public TouchTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker,
                   "Touch test - top left",
                   "Touch test - top right",
                   "Touch test - bottom right",
                   "Touch test - bottom left",
                   "Touch test - center")
        {
        }
    }
}
