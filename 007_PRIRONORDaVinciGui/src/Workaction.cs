namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Data class for workflow actions.
    /// </summary>
    public class Workaction
    {
        /// <summary>
        /// Cache fields for the standard actions below; each is built on first access and then the
        /// same instance is returned.
        /// </summary>
        private static Workaction _discard;
        private static Workaction _cancel;
        private static Workaction _close;
        private static Workaction _apply;
        private static Workaction _retry;
        private static Workaction _next;
        private static Workaction _back;
        private static Workaction _yes;
        private static Workaction _no;
        private static Workaction _destructiveYes;
        private static Workaction _destructiveAccept;
        private static Workaction _destructiveRestore;
        private static Workaction _resume;
        private static Workaction _serviceRequest;
        private static Workaction _accept;

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        public Workaction(string label, string iconRegular)
            : this(label, true, iconRegular, string.Empty, false, true, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        /// <param name="isEnabled">Is workaction enabled.</param>
        public Workaction(string label, string iconRegular, bool isEnabled)
            : this(label, true, iconRegular, string.Empty, false, isEnabled, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        /// <param name="isEnabled">Is workaction enabled.</param>
        /// <param name="isLocked">Is this workaction locked.</param>
        public Workaction(string label, string iconRegular, bool isEnabled, bool isLocked)
            : this(label, true, iconRegular, string.Empty, false, isEnabled, isLocked)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="doLocalize">Do localize label? Should be false when showing DateTime or Numeral.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        public Workaction(string label, bool doLocalize, string iconRegular, string primaryIconRegular)
            : this(label, doLocalize, iconRegular, primaryIconRegular, false, true, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="doLocalize">Do localize label? Should be false when showing DateTime or Numeral.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        /// <param name="isDestructive">Is workaction destructive.</param>
        public Workaction(string label, bool doLocalize, string iconRegular, string primaryIconRegular, bool isDestructive)
            : this(label, doLocalize, iconRegular, primaryIconRegular, isDestructive, true, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="doLocalize">Do localize label? Should be false when showing DateTime or Numeral.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        /// <param name="isDestructive">Is workaction destructive.</param>
        /// <param name="isEnabled">Is workaction enabled.</param>
        public Workaction(string label, bool doLocalize, string iconRegular, string primaryIconRegular, bool isDestructive, bool isEnabled)
            : this(label, doLocalize, iconRegular, primaryIconRegular, isDestructive, isEnabled, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Workaction"/> class. 
        /// </summary>
        /// <param name="label">Workaction label.</param>
        /// <param name="doLocalize">Do localize label? Should be false when showing DateTime or Numeral.</param>
        /// <param name="iconRegular">Content of displayed icon.</param>
        /// <param name="isDestructive">Is workaction destructive.</param>
        /// <param name="isEnabled">Is workaction enabled.</param>
        /// <param name="isLocked">Is this workaction locked.</param>
        public Workaction(string label, bool doLocalize, string iconRegular, string primaryIconRegular, bool isDestructive, bool isEnabled, bool isLocked)
        {
            Label = label;
            DoLocalize = doLocalize;
            IconRegular = iconRegular;
            PrimaryIconRegular = primaryIconRegular;
            IsDestructive = isDestructive;
            IsEnabled = isEnabled;
            IsLocked = isLocked;
        }

        /// <summary>
        /// Gets sets Workaction label.
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// Gets sets a value indicating whether to do localize label.
        /// </summary>
        public bool DoLocalize { get; private set; }

        /// <summary>
        /// Gets sets Content of displayed icon.
        /// </summary>
        public string IconRegular { get; private set; }

        /// <summary>
        /// Gets sets Content of displayed icon when primary laction (default).
        /// </summary>
        public string PrimaryIconRegular { get; private set; }

        /// <summary>
        /// Gets sets a value indicating whether the workaction is destructive.
        /// </summary>
        public bool IsDestructive { get; private set; }

        /// <summary>
        /// Gets sets a value indicating whether the workaction is enabled.
        /// </summary>
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether an active screen blocker shoud be shown while executing this workaction
        /// </summary>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// Gets or sets the tag object
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets a work action for the "Accept" button
        /// </summary>
        public static Workaction Accept
        {
            get
            {
                // Labels in braces are passed with doLocalize true, so they are resolved to
                // localized text for display.
                return _accept ?? (_accept = new Workaction("{GlobalWorkactionOk}", true, "accept_workaction_re", "accept_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "Discard" button
        /// </summary>
        public static Workaction Discard
        {
            get
            {
                // Discard shows its own regular icon with a generic placeholder as its primary
                // icon.
                return _discard ?? (_discard = new Workaction("{GlobalMessageBoxWorkactionDiscard}", true, "delete_workaction_re", "placeholder_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "Cancel" button
        /// </summary>
        public static Workaction Cancel
        {
            get
            {
                return _cancel ?? (_cancel = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", "cancel_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "Close" button
        /// </summary>
        public static Workaction Close
        {
            get
            {
                // Close reuses the Cancel icons and differs only in its label.
                return _close ?? (_close = new Workaction("{GlobalWorkactionClose}", true, "cancel_workaction_re", "cancel_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "Apply" button
        /// </summary>
        public static Workaction Apply
        {
            get
            {
                return _apply ?? (_apply = new Workaction("{GlobalWorkactionApply}", true, "accept_workaction_re", "accept_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "retry" button
        /// </summary>
        public static Workaction Retry
        {
            get
            {
                // Retry uses the primary icon for both the regular and primary states.
                return _retry ?? (_retry = new Workaction("{GlobalMessageBoxWorkactionRetry}", true, "retry_workaction_prim_re", "retry_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "back" button
        /// </summary>
        public static Workaction Back
        {
            get
            {
                return _back ?? (_back = new Workaction("{GlobalWorkactionBack}", true, "back_workaction_re", "back_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "next" button
        /// </summary>
        public static Workaction Next
        {
            get
            {
                return _next ?? (_next = new Workaction("{GlobalWorkactionNext}", true, "next_workaction_re", "next_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "yes" button
        /// </summary>
        public static Workaction Yes
        {
            get
            {
                return _yes ?? (_yes = new Workaction("{GlobalMessageBoxWorkactionYes}", true, "accept_workaction_re", "accept_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a work action for the "no" button
        /// </summary>
        public static Workaction No
        {
            get
            {
                return _no ?? (_no = new Workaction("{GlobalMessageBoxWorkactionNo}", true, "cancel_workaction_re", "cancel_workaction_prim_re"));
            }
        }

        /// <summary>
        /// Gets a destructive work action for the "yes" button
        /// </summary>
        public static Workaction DestructiveYes
        {
            get
            {
                // Destructive variants keep the plain accept or restore regular icon but switch to
                // the red primary icon and set IsDestructive.
                return _destructiveYes ?? (_destructiveYes = new Workaction("{GlobalMessageBoxWorkactionYes}", true, "accept_workaction_re", "accept_workaction_primred_re", true));
            }
        }

        /// <summary>
        /// Gets a work action for the "Accept" destructive button
        /// </summary>
        public static Workaction DestructiveAccept
        {
            get
            {
                // Same label as Accept, but destructive and with the red primary icon; the two are
                // separate cached instances.
                return _destructiveAccept ?? (_destructiveAccept = new Workaction("{GlobalWorkactionOk}", true, "accept_workaction_re", "accept_workaction_primred_re", true));
            }
        }

        /// <summary>
        /// Gets a work action for the "restore" destructive button
        /// </summary>
        public static Workaction DestructiveRestore
        {
            get
            {
                return _destructiveRestore ?? (_destructiveRestore = new Workaction("{GlobalMessageBoxWorkactionRestore}", true, "reset_workaction_re", "reset_workaction_primred_re", true));
            }
        }

        /// <summary>
        /// Gets a work action for the "resume" button
        /// </summary>
        public static Workaction Resume
        {
            get
            {
                // IsDestructive is passed explicitly as false, which is the same as the
                // four-argument constructor.
                return _resume ?? (_resume = new Workaction("{GlobalMessageBoxWorkactionRestart}", true, "resume_workaction_re", "resume_workaction_re", false));
            }
        }

        /// <summary>
        /// Gets the ServiceRequest workaction
        /// </summary>
        public static Workaction ServiceRequest
        {
            get
            {
                // The service request action uses one icon for both states and is the action tied
                // to the contact message box.
                return _serviceRequest ?? (_serviceRequest = new Workaction("{GlobalServiceRequestLabel}", true, "service_contact_workaction_re", "service_contact_workaction_re", false));
            }
        }
    }
}
