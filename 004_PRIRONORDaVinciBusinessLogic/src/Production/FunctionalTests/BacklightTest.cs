namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Backlight test: during the test step the display backlight goes to its minimum and then to
    /// its maximum brightness for the user to check; the brightness before the test is restored at
    /// the end.
    /// </summary>
    public class BacklightTest : FunctionalTest
    {
        private const string BacklightStep = "Backlight test";
        private const int StepDurationInMilliseconds = 1500;

        private int? _brightnessBefore;

        public BacklightTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker, BacklightStep)
        {
        }

        protected override void OnStepEntered(string step)
        {
            if (step != BacklightStep)
            {
                return;
            }

            var backlight = OperatingSystemServicesLocator.Current.GetInstance<IBacklightControlService>();
            if (!backlight.BrightnessSupported)
            {
                return;
            }

            _brightnessBefore = backlight.Brightness;
            Worker.DoTask(() =>
            {
                backlight.Brightness = backlight.Min;
                System.Threading.Thread.Sleep(StepDurationInMilliseconds);
                backlight.Brightness = backlight.Max;
            });
        }

        protected override void OnTerminated()
        {
            if (_brightnessBefore.HasValue)
            {
                OperatingSystemServicesLocator.Current.GetInstance<IBacklightControlService>().Brightness = _brightnessBefore.Value;
            }
        }
    }
}
