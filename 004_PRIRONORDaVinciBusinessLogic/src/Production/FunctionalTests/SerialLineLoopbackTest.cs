namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Loopback test of the terminal's serial line (XU0013 0). It runs without user steps: on start
    /// an <see cref="InterfaceLoopback"/> client on the serial line sends XU1005 and the test passes
    /// when the command comes back through the loopback plug, and fails on timeout or a port error.
    /// </summary>
    /// <remarks>
    /// Written by helper 004-C from its caller (XU0013Action) and the otherwise unused
    /// InterfaceLoopback engine. The serial line is taken to be the bridge line ("COM" +
    /// SystemSettings.Devices.DlcSerialComPort): XU0013 admits this test only in the BridgeError
    /// state, when no bridge talks on that line. This port choice is an inference.
    /// </remarks>
    public class SerialLineLoopbackTest : FunctionalTest
    {
        public const string LoopbackStep = "Serial line loopback test";

        private const int ProbeTimeoutInMilliseconds = 2000;

        private static readonly ILog Log = LogManager.GetLogger(typeof(SerialLineLoopbackTest));

        private readonly Func<IInterfaceLoopback> _loopbackFactory;
        private readonly Func<string> _portNameProvider;
        private IInterfaceLoopback _loopback;

        public SerialLineLoopbackTest(CommandSender responseSender, string commandName, IWorker worker)
            : this(responseSender, commandName, worker, () => new InterfaceLoopback(), () => "COM" + SystemSettings.Devices.DlcSerialComPort)
        {
        }

        internal SerialLineLoopbackTest(CommandSender responseSender, string commandName, IWorker worker,
            Func<IInterfaceLoopback> loopbackFactory, Func<string> portNameProvider)
            : base(responseSender, commandName, worker)
        {
            _loopbackFactory = loopbackFactory;
            _portNameProvider = portNameProvider;

            // No user interaction: the loopback step is the only step.
            Steps = new[] { LoopbackStep };
        }

        protected override void OnStepEntered(string step)
        {
            if (step != LoopbackStep)
            {
                return;
            }

            try
            {
                _loopback = _loopbackFactory();
                _loopback.LoopbackResult += OnLoopbackResult;
                _loopback.SetLoopbackClient(_portNameProvider());
                _loopback.Probe(ProbeTimeoutInMilliseconds);
            }
            catch (Exception exception)
            {
                Log.Error("Serial line loopback could not be started", exception);
                Fail(exception.Message);
            }
        }

        protected override void OnTerminated()
        {
            ReleaseLoopback();
        }

        private void OnLoopbackResult(object sender, LoopbackResultEventArgs e)
        {
            // The loopback raises its result on its worker; the verdict is handed to the test's worker.
            Worker.DoTask(() =>
            {
                if (e.ResultStatus == LoopbackResultStatus.Success)
                {
                    Pass();
                }
                else
                {
                    Fail(e.Message ?? e.ResultStatus.ToString());
                }
            });
        }

        private void ReleaseLoopback()
        {
            var loopback = _loopback;
            _loopback = null;
            if (loopback != null)
            {
                loopback.LoopbackResult -= OnLoopbackResult;
                loopback.Dispose();
            }
        }
    }
}
