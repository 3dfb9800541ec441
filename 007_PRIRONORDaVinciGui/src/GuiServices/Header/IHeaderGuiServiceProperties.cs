using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header
{
    /// <summary>
    /// A two-state enum rather than a bool; Hidden is the zero value.
    /// </summary>
    public enum DateOverlayState
    {
        Hidden,
        Visible
    }

    /// <summary>
    /// After NoMessage, the levels are listed from most to least urgent by name.
    /// </summary>
    public enum SystemMessageState
    {
        NoMessage,
        Error,
        Warning,
        Info
    }

    /// <summary>
    /// This internal enum shares its name with the string TaskState property below; qualify it
    /// wherever both are in scope.
    /// </summary>
    internal enum TaskState
    {
        Standard,
        Running,
        Waiting
    }

    /// <summary>
    /// Read-only header state; IPropertyComputation adds change notification and disposal on top of
    /// it.
    /// </summary>
    public interface IHeaderGuiServiceProperties
    {
        string Line1 { get; }
        string Line2 { get; }

        /// <summary>
        /// Indicates if Line2 has content or not
        /// </summary>
        bool IsTwoLineLayout { get; }
        
        /// <summary>
        /// Indicates if balance is in level or not. True if in level, false otherwise.
        /// </summary>
        bool IsBalanceInLevel { get; }

        /// <summary>
        /// Number of current system messages
        /// </summary>
        int SystemMessageCount { get; }

        /// <summary>
        /// State with the highest urgency
        /// </summary>
        SystemMessageState SystemMessageState { get; }
        
        /// <summary>
        /// Indicates if the DateOverlay is visible
        /// </summary>
        DateOverlayState DateOverlayState { get; }
        
        /// <summary>
        /// Indicates if the TopFlyIn is expanded or collapsed
        /// </summary>
        bool IsTopFlyInCollapsed { get; }
        
        /// <summary>
        /// Indicates if the RightFlyIn is expanded or collapsed
        /// </summary>
        bool IsRightFlyInCollapsed { get; }
        
        /// <summary>
        /// The caption for the current state of the method task
        /// </summary>
        string TaskState { get; }

        /// <summary>
        /// The icon path for the current state of the method task.If it's null nothing is visualized.
        /// </summary>
        string TaskStateIconPath { get; }

        /// <summary>
        /// Indicates the date which will currently be shown in the header
        /// </summary>
        string DateNow { get; }

        /// <summary>
        /// Indicates the time which will currently be shown in the header
        /// </summary>
        string TimeNow { get; }

        /// <summary>
        /// Indicates the time without AM/PM which will currently be shown in the header
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="Pm")]
        string TimeNowWithoutAmPm { get; }

        /// <summary>
        /// Indicates Am/Pm state if given in the current time format.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        string AmPm { get; }
    }
}
