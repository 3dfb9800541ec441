/*
 * Reads and sets the system clock and time zone through native calls, exposed as one shared
 * instance from Instance. The clock properties convert between DateTime and a SystemTime byte
 * buffer and throw Win32Exception when a native set fails. The time zone ID and its matching
 * ITimeZoneInformation are cached per instance and cleared when a new ID is set, while the list of
 * available zones is loaded once into a static cache that TimeZoneInformation searches and
 * TimeZones copies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides access to the system time and the time zone settings.
    /// </summary>
    public sealed class TimeService : ITimeService
    {
        /// <summary>
        /// Gets the <see cref="TimeService"/> instance.
        /// </summary>
        /// <value>The <see cref="TimeService"/> instance.</value>
        public static ITimeService Instance
        {
            get { return TimeServiceInstance; }
        }

        private static readonly TimeService TimeServiceInstance = new TimeService();

        private static List<ITimeZoneInformation> _timeZones;
        private uint? _timeZoneId;
        private ITimeZoneInformation _timeZoneInformation;

        #region ITimeService Members

        /// <summary>
        /// Gets and sets the local time.
        /// </summary>
        /// <value>The local time.</value>
        public DateTime LocalTime
        {
            get
            {
                // The native call fills a buffer of SystemTime.SystemTimeStorageSize bytes, which
                // SystemTime then turns into a DateTime marked as local.
                byte[] systemTime = new byte[SystemTime.SystemTimeStorageSize];
                NativeMethods.GetLocalTime(systemTime);
                SystemTime time = new SystemTime(systemTime);
                return time.ToDateTime(DateTimeKind.Local);
            }

            set
            {
                SystemTime systemTime = new SystemTime(value);
                if (!NativeMethods.SetLocalTime(systemTime.ToByteArray()))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Cannot Set Local Time");
                }
            }
        }

        /// <summary>
        /// Gets and sets the UTC time.
        /// </summary>
        /// <value>The UTC time.</value>
        public DateTime UtcTime
        {
            get
            {
                byte[] systemTime = new byte[SystemTime.SystemTimeStorageSize];
                NativeMethods.GetSystemTime(systemTime);
                SystemTime time = new SystemTime(systemTime);
                return time.ToDateTime(DateTimeKind.Utc);
            }

            set
            {
                SystemTime systemTime = new SystemTime(value);
                if (!NativeMethods.SetSystemTime(systemTime.ToByteArray()))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Cannot Set System Time");
                }
            }
        }

        private TimeService()
        {
            // The system time zone is kept as configured; TimeZoneId reads it on first use.
        }

        /// <summary>
        /// Gets the time zone ID.
        /// </summary>
        /// <value>The time zone ID.</value>
        public string TimeZoneId
        {
            get
            {
                if (!_timeZoneId.HasValue)
                {
                    _timeZoneId = NativeMethods.GetTimeZoneInformationId();
                }
                return _timeZoneId.Value.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // uint.Parse throws on a non-numeric or negative ID before anything changes.
                uint newValue = uint.Parse(value);

                // Setting the current ID again makes no native call.
                if (!_timeZoneId.HasValue || _timeZoneId.Value != newValue)
                {
                    // Both caches are cleared before the native call, so if setting or flushing
                    // throws, the next read asks the system again instead of returning a stale ID.
                    _timeZoneId = null;
                    _timeZoneInformation = null;

                    if (!NativeMethods.SetTimeZoneInformationById(newValue))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error(), "Cannot Set Time Zone");
                    }
                    // flush the registry
                    const int HKEY_LOCAL_MACHINE = unchecked((int)0x80000002);
                    // The predefined HKEY_LOCAL_MACHINE handle is flushed so the new zone setting
                    // is written to storage; a nonzero result is treated as failure.
                    if (NativeMethods.RegFlushKey(new IntPtr(HKEY_LOCAL_MACHINE)) != 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error(), "Cannot flush registry while setting time zone.");
                    }
                    _timeZoneId = newValue;
                }
            }
        }

        public ITimeZoneInformation TimeZoneInformation
        {
            get
            {
                if (_timeZoneInformation == null)
                {
                    LoadTimeZones();
                    // Stays null when no loaded zone has an ID equal to TimeZoneId, and in that
                    // case the search is repeated on each read.
                    _timeZoneInformation = 
                        _timeZones.FirstOrDefault(tzi => tzi.Id == TimeZoneId);
                }
                return _timeZoneInformation;
            }
        }

        public IList<ITimeZoneInformation> TimeZones
        {
            get
            {
                LoadTimeZones();
                // Returns a copy so callers cannot change the shared cache.
                return _timeZones.ToList();
            }
        }

        private static void LoadTimeZones()
        {
            if (_timeZones == null)
            {
                _timeZones = new List<ITimeZoneInformation>();
                int zoneSize = TimeZoneInformationWithId.ByteSize;

                // The first call with an empty buffer only reports the zone count; the buffer is
                // then sized to count times ByteSize, e.g. 3 zones take 3 * ByteSize bytes, and
                // the second call fills it.
                uint zoneCount = NativeMethods.GetTimeZoneList(null, 0);
                byte[] info = new byte[(int)(zoneCount * zoneSize)];
                uint retVal = NativeMethods.GetTimeZoneList(info, zoneCount);

                // Only the count returned by the filling call is parsed, with zone i starting at
                // byte i * zoneSize.
                for (int i = 0; i < retVal; i++)
                {
                    TimeZoneInformationWithId tzi = new TimeZoneInformationWithId(info, i * zoneSize);
                    _timeZones.Add(tzi);
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
