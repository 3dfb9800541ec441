/*
 * Settable display text; implementers report changes through PropertyChanged.
 */
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemIntegration
{
    public interface IDisplay : INotifyPropertyChanged
    {
        string DisplayText { get; set; }
    }
}
