namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service combining audio, time, network, wireless LAN and Bluetooth control.
    /// </summary>
    public interface ISystemControlService : IDisposable
    {
        IAudioChannelControl Audio { get; }
        IAudioChannelControl AudioLeft { get; }
        IAudioChannelControl AudioRight { get; }
        DateTime LocalTime { get; set; }
        DateTime UtcTime { get; set; }
        string TimeZoneId { get; set; }
        ITimeZoneInformation TimeZoneInformation { get; }
        IList<ITimeZoneInformation> TimeZones { get; }
        IList<INetworkAdapter> NetworkAdapters { get; }
        void SetHostName(string hostName);
        IList<IWirelessLanAdapter> WirelessLanAdapters { get; }
        IBluetoothAdapter BluetoothAdapter { get; }
    }
}
