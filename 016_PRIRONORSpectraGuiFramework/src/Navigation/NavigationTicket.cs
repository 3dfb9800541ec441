using System.Globalization;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// Parameters for a navigation step.
    /// </summary>
    public class NavigationTicket
    {
        #region Private static Fields

        /// <summary>
        /// Shared instance of allocation-free internal ticket instance.
        /// </summary>
        private static readonly NavigationTicket InternalTicketObject = new NavigationTicket
        {
            Trigger = NavigationTriggerStrategy.Sequential
        };

        /// <summary>
        /// Shared instance of allocation-free empty ticket instance.
        /// </summary>
        private static readonly NavigationTicket EmptyTicketObject = new NavigationTicket();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationTicket"/> class.
        /// </summary>
        /// 
        public NavigationTicket()
            : this(null, NavigationTriggerStrategy.Auto)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationTicket"/> class.
        /// </summary>
        /// <param name="animationName">
        /// The name of Visual State Mangagert VisualState which the animation to play id defined in.
        /// </param>
        /// 
        public NavigationTicket(string animationName)
            : this(animationName, NavigationTriggerStrategy.Auto)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationTicket"/> class.
        /// </summary>
        /// <param name="animationName">
        /// The name of Visual State Mangagert VisualState which the animation to play id defined in.
        /// </param>
        /// <param name="trigger">
        /// The strategy for triggering the navigation.
        /// </param>
        /// 
        public NavigationTicket(string animationName, NavigationTriggerStrategy trigger)
        {
            // Tickets are immutable once built, so the shared static instances can be reused by
            // everyone.
            this.AnimationName = animationName;
            this.Trigger = trigger;
        }

        #endregion

        #region Non-Public Properties

        /// <summary>
        /// Shared sequential-trigger ticket that the framework uses internally; it reuses one
        /// instance so no allocation is needed for each step.
        /// </summary>
        internal static NavigationTicket InternalTicket
        {
            get { return InternalTicketObject; }
        }

        /// <summary>
        /// Gets an empty navigation ticket.
        /// </summary>
        public static NavigationTicket EmptyTicket
        {
            // Always the same instance, with a null AnimationName and the Auto trigger.
            get { return EmptyTicketObject; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of Visual State Mangagert VisualState which the animation to play id defined in.
        /// </summary>
        public string AnimationName { get; private set; }

        /// <summary>
        /// How the navigation is triggered; Auto unless set through the constructor.
        /// </summary>
        public NavigationTriggerStrategy Trigger { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Writes this instance out as a string.
        /// </summary>
        /// <returns>
        /// A string representation of this instance.
        /// </returns>
        public override string ToString()
        {
            // A null AnimationName prints as an empty pair of quotes.
            return string.Format(CultureInfo.InvariantCulture, "NavigationTicket: AnimationName='{0}'", this.AnimationName);
        }

        #endregion
    }
}
