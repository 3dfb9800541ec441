/*
 * Wraps one test weight for display, with a settable selection flag and a DeleteRequested event.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;

namespace PRIRONOR.DaVinci.Gui
{
    public interface ITestWeightVm : INotifyPropertyChanged, IDisposable
    {
        ITestWeight TestWeight { get; }

        bool IsSelected { get; set; }

        event EventHandler DeleteRequested;
    }
}
