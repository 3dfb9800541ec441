namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Loopback test of the terminal's serial line (XU0013 0): with a loopback plug on the line,
    /// the XU1005 probe sent on it must come back.
    /// </summary>
    /// <remarks>
    /// Written from its caller (XU0013Action). The serial line is taken to be the
    /// bridge line ("COM" + SystemSettings.Devices.DlcSerialComPort): XU0013 admits this test only
    /// in the BridgeError state, when no bridge talks on that line. This port choice is an inference.
    /// </remarks>
    public class SerialLineLoopbackTest : InterfaceLoopbackTest
    {
        private readonly Func<string> _portNameProvider;

        public SerialLineLoopbackTest(CommandSender responseSender, string commandName, IWorker worker)
            : this(responseSender, commandName, worker, null, () => "COM" + SystemSettings.Devices.DlcSerialComPort)
        {
        }

        internal SerialLineLoopbackTest(CommandSender responseSender, string commandName, IWorker worker,
            Func<IInterfaceLoopback> loopbackFactory, Func<string> portNameProvider)
            : base(responseSender, commandName, worker, loopbackFactory)
        {
            _portNameProvider = portNameProvider;
        }

        protected override void ConfigureLoopback(IInterfaceLoopback loopback)
        {
            loopback.SetLoopbackClient(_portNameProvider());
        }
    }
}
