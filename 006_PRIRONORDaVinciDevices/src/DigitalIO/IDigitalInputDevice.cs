/*
 * A disposable digital input device that raises InputSet and is started and stopped explicitly.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    public interface IDigitalInputDevice : IDigitalIODevice
    {
        event EventHandler<DigitalInputDeviceEventArgs> InputSet;

        void Start();

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop();
    }
}
