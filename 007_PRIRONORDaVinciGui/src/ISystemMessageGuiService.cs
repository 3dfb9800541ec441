using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of displaying system messages.
    /// </summary>
    public interface ISystemMessageGuiService : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Shows the overview of all system messages.
        /// </summary>
        void ShowSummary();

        void HideSummary();

        /// <summary>
        /// Closes all shown system message popups.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Popups")]
        void CancelSystemMessages();

        bool IsSummaryShown { get; }

        /// <summary>
        /// When returnToSummary is true, closing the message goes back to the summary.
        /// </summary>
        void Show(PRIRONOR.DaVinci.BusinessLogic.SystemMessage.SystemMessage message, bool returnToSummary);

        bool IsSystemMessageShown { get; }
    }
}
