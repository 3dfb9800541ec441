namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Base of the interface loopback tests (XU0013). Steps: the introduction (the operator plugs
    /// the loopback connector and continues), the loopback step, and the result. On entering the
    /// loopback step an <see cref="IInterfaceLoopback"/> is configured by the derived test and
    /// probed (XU1005 must come back): on success the test moves on to the result step, where the
    /// operator confirms with Pass (the GUI enables Pass there); a timeout or port error fails the test.
    /// </summary>
    /// <remarks>
    /// Written from its callers: 007's DaVinciGui shows the InterfaceLoopbackTest
    /// view for tests of this type (steps "Test introduction" / "Test result"), XU0013Action
    /// starts the derived tests, and InterfaceLoopback is the probing engine.
    /// </remarks>
    public abstract class InterfaceLoopbackTest : FunctionalTest
    {
        public const string LoopbackStep = "Interface loopback test";

        private const int ProbeTimeoutInMilliseconds = 2000;

        private static readonly ILog Log = LogManager.GetLogger(typeof(InterfaceLoopbackTest));

        private readonly Func<IInterfaceLoopback> _loopbackFactory;
        private IInterfaceLoopback _loopback;

        protected InterfaceLoopbackTest(CommandSender responseSender, string commandName, IWorker worker, Func<IInterfaceLoopback> loopbackFactory)
            : base(responseSender, commandName, worker, LoopbackStep)
        {
            _loopbackFactory = loopbackFactory ?? (() => new InterfaceLoopback());
        }

        /// <summary>
        /// Sets the loopback client (and servers, if any) for the interface under test.
        /// </summary>
        protected abstract void ConfigureLoopback(IInterfaceLoopback loopback);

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
                ConfigureLoopback(_loopback);
                _loopback.Probe(ProbeTimeoutInMilliseconds);
            }
            catch (Exception exception)
            {
                Log.Error(GetType().Name + " could not be started", exception);
                ReleaseLoopback();
                Fail(exception.Message);
            }
        }

        protected override void OnTerminated()
        {
            ReleaseLoopback();
        }

        private void OnLoopbackResult(object sender, LoopbackResultEventArgs e)
        {
            // The verdict is handed to the test's worker; the loopback is released there, not
            // inside its own event.
            Worker.DoTask(() =>
            {
                ReleaseLoopback();
                if (State != FunctionalTestState.Running)
                {
                    return;
                }

                if (e.ResultStatus == LoopbackResultStatus.Success)
                {
                    NextStep();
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
