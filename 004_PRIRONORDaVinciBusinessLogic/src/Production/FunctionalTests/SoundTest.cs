namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Speaker test: during the test step the terminal plays its info, warning and error sounds for
    /// the user to hear.
    /// </summary>
    public class SoundTest : FunctionalTest
    {
        private const string SoundStep = "Sound test";
        private const int PauseInMilliseconds = 1000;

        public SoundTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker, SoundStep)
        {
        }

        protected override void OnStepEntered(string step)
        {
            if (step != SoundStep)
            {
                return;
            }

            var speaker = ServiceLocator.Default.GetInstance<ITerminalSpeaker>();
            Worker.DoTask(() =>
            {
                speaker.PlayInfoSound();
                System.Threading.Thread.Sleep(PauseInMilliseconds);
                speaker.PlayWarningSound();
                System.Threading.Thread.Sleep(PauseInMilliseconds);
                speaker.PlayErrorSound();
            });
        }
    }
}
