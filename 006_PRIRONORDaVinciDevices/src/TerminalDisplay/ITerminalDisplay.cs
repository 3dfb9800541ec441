/*
 * Exposes a display brightness that can be read, set and observed.
 */
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Devices.TerminalDisplay {
    public interface ITerminalDisplay : INotifyPropertyChanged {
        int Brightness { get; set; }
    }
}
