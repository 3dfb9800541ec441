namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Hard key LED test: during the test step the tare and zero key LEDs are on (the hard key LED
    /// display service follows IsTareLedSwitchedOn and IsZeroLedSwitchedOn); they go off when the
    /// test ends.
    /// </summary>
    public class HardKeyLedTest : FunctionalTest, IHardKeyLedTest
    {
        private const string LedStep = "Hard key LED test";

        private bool _isTareLedSwitchedOn;
        private bool _isZeroLedSwitchedOn;

        public HardKeyLedTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker, LedStep)
        {
        }

        public bool IsTareLedSwitchedOn
        {
            get { return _isTareLedSwitchedOn; }
        }

        public bool IsZeroLedSwitchedOn
        {
            get { return _isZeroLedSwitchedOn; }
        }

        public void SwitchTareLed(bool switchOn)
        {
            if (_isTareLedSwitchedOn != switchOn)
            {
                _isTareLedSwitchedOn = switchOn;
                OnPropertyChanged("IsTareLedSwitchedOn");
            }
        }

        public void SwitchZeroLed(bool switchOn)
        {
            if (_isZeroLedSwitchedOn != switchOn)
            {
                _isZeroLedSwitchedOn = switchOn;
                OnPropertyChanged("IsZeroLedSwitchedOn");
            }
        }

        protected override void OnStepEntered(string step)
        {
            bool on = step == LedStep;
            SwitchTareLed(on);
            SwitchZeroLed(on);
        }

        protected override void OnTerminated()
        {
            SwitchTareLed(false);
            SwitchZeroLed(false);
        }
    }
}
