/*
 * Opens the routine test wizard, or an editor for a test id.
 */
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    public interface IRoutineTestSettingsService : INotifyPropertyChanged
    {
        void ShowWizard();

        void ShowEditor(long routineTestId);

        bool IsShown { get; }
    }
}
