namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Gui.GuiServices.Header;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Base class for classes that implements IHeaderGuiServiceProperties.
    /// </summary>
    internal class HeaderGuiServicePropertiesBase : IHeaderGuiServiceProperties, INotifyPropertyChanged
    {
        /// <summary>
        /// The first line of status information.
        /// </summary>
        private string _line1;

        /// <summary>
        /// The second line of status information.
        /// </summary>
        private string _line2;

        /// <summary>
        /// Whether to show two lines of status information.
        /// </summary>
        private bool _isTwoLineLayout;

        /// <summary>
        /// Whether balance was in level at last balance.
        /// </summary>
        private bool _isBalanceInLevel;

        /// <summary>
        /// The number of system messages.
        /// </summary>
        private int _systemMessageCount;

        /// <summary>
        /// The most important severity of system messages.
        /// </summary>
        private SystemMessageState _systemMessageState;

        /// <summary>
        /// The date overlay state.
        /// </summary>
        private DateOverlayState _dateOverlayState;

        /// <summary>
        /// Whether the TopFlyIn should be collapsed.
        /// </summary>
        private bool _isTopFlyInCollapsed;

        /// <summary>
        /// Whether the RightFlyIn should be collapsed.
        /// </summary>
        private bool _isRightFlyInCollapsed;

        /// <summary>
        /// The text of the most severe task state.
        /// </summary>
        private string _taskState;

        /// <summary>
        /// The icon path of the most severe task state.
        /// </summary>
        private string _taskStateIconPath;

        /// <summary>
        /// The current time.
        /// </summary>
        private string _timeNow;

        /// <summary>
        /// The current date.
        /// </summary>
        private string _dateNow;

        /// <summary>
        /// Either AM or PM.
        /// </summary>
        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.NamingRules",
            "SA1305:FieldNamesMustNotUseHungarianNotation",
            Justification = "Predefined name.")]
        private string _amPm;

        /// <summary>
        /// The current time without AM or PM.
        /// </summary>
        private string _timeNowWithoutAmPm;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderGuiServicePropertiesBase" /> class.
        /// HeaderGuiService must not have access to Service object for stated access.
        /// </summary>
        internal HeaderGuiServicePropertiesBase()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderGuiServicePropertiesBase"/> class.
        /// HeaderGuiService will access Service object for stated access via worker.
        /// </summary>
        /// <param name="worker">
        /// Worker used for accessing the Service object.
        /// </param>
        internal HeaderGuiServicePropertiesBase(IWorker worker)
        {
            // The worker may be null, which is what the parameterless constructor passes. In that
            // case notifications are raised on whatever thread changes the property.
            this.Worker = worker;
        }

        /// <summary>
        /// Occurs when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the first line of status information.
        /// </summary>
        public string Line1
        {
            get
            {
                return this._line1;
            }

            protected set
            {
                // String equality is by value, so assigning equal text raises no PropertyChanged.
                // Going from null to a value, or back to null, does notify.
                if (this._line1 == value)
                {
                    return;
                }

                this._line1 = value;
                this.OnPropertyChanged("Line1");
            }
        }

        /// <summary>
        /// Gets the second line of status information.
        /// </summary>
        public string Line2
        {
            get
            {
                return this._line2;
            }

            protected set
            {
                if (this._line2 == value)
                {
                    return;
                }

                this._line2 = value;
                this.OnPropertyChanged("Line2");
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show two lines of status information.
        /// </summary>
        public bool IsTwoLineLayout
        {
            get
            {
                return this._isTwoLineLayout;
            }

            protected set
            {
                // Every setter except DateOverlayState skips notification when the value is
                // unchanged, which keeps bound views from refreshing needlessly.
                if (this._isTwoLineLayout == value)
                {
                    return;
                }

                this._isTwoLineLayout = value;
                this.OnPropertyChanged("IsTwoLineLayout");
            }
        }

        /// <summary>
        /// Gets a value indicating whether balance was in level at last balance.
        /// </summary>
        public bool IsBalanceInLevel
        {
            get
            {
                return this._isBalanceInLevel;
            }

            protected set
            {
                if (this._isBalanceInLevel == value)
                {
                    return;
                }

                this._isBalanceInLevel = value;
                this.OnPropertyChanged("IsBalanceInLevel");
            }
        }

        /// <summary>
        /// Gets the number of system messages.
        /// </summary>
        public int SystemMessageCount
        {
            get
            {
                return this._systemMessageCount;
            }

            protected set
            {
                // The count is stored as given, with no range check, so a negative value would be
                // kept and reported.
                if (this._systemMessageCount == value)
                {
                    return;
                }

                this._systemMessageCount = value;
                this.OnPropertyChanged("SystemMessageCount");
            }
        }

        /// <summary>
        /// Gets the most important severity of system messages.
        /// </summary>
        public SystemMessageState SystemMessageState
        {
            get
            {
                return this._systemMessageState;
            }

            protected set
            {
                if (this._systemMessageState == value)
                {
                    return;
                }

                this._systemMessageState = value;
                this.OnPropertyChanged("SystemMessageState");
            }
        }

        /// <summary>
        /// Gets the date overlay state.
        /// </summary>
        public DateOverlayState DateOverlayState
        {
            get
            {
                return this._dateOverlayState;
            }

            protected set
            {
                // This setter has no equality check, so it raises PropertyChanged on every
                // assignment, even when the state is unchanged.
                this._dateOverlayState = value;
                this.OnPropertyChanged("DateOverlayState");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the TopFlyIn should be collapsed.
        /// </summary>
        public bool IsTopFlyInCollapsed
        {
            get
            {
                return this._isTopFlyInCollapsed;
            }

            protected set
            {
                if (this._isTopFlyInCollapsed == value)
                {
                    return;
                }

                this._isTopFlyInCollapsed = value;
                this.OnPropertyChanged("IsTopFlyInCollapsed");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the RightFlyIn should be collapsed.
        /// </summary>
        public bool IsRightFlyInCollapsed
        {
            get
            {
                return this._isRightFlyInCollapsed;
            }

            protected set
            {
                if (this._isRightFlyInCollapsed == value)
                {
                    return;
                }

                this._isRightFlyInCollapsed = value;
                this.OnPropertyChanged("IsRightFlyInCollapsed");
            }
        }

        /// <summary>
        /// Gets a text that describes the state of the task that is the most severe of all tasks.
        /// </summary>
        public string TaskState
        {
            get
            {
                return this._taskState;
            }

            protected set
            {
                if (this._taskState == value)
                {
                    return;
                }

                this._taskState = value;
                this.OnPropertyChanged("TaskState");
            }
        }

        /// <summary>
        /// Gets a path to an icon of the state of the task that is the most severe of all tasks.
        /// The path is relative to the folder of the application.
        /// </summary>
        public string TaskStateIconPath
        {
            get
            {
                return this._taskStateIconPath;
            }

            protected set
            {
                if (this._taskStateIconPath == value)
                {
                    return;
                }

                this._taskStateIconPath = value;
                this.OnPropertyChanged("TaskStateIconPath");
            }
        }

        /// <summary>
        /// Gets the current date.
        /// </summary>
        public string DateNow
        {
            get
            {
                return this._dateNow;
            }

            protected set
            {
                // DateNow, TimeNow, TimeNowWithoutAmPm and AmPm are separate properties, each
                // raising its own event. A listener may therefore briefly see a new time next to
                // the old AmPm.
                if (this._dateNow == value)
                {
                    return;
                }

                this._dateNow = value;
                this.OnPropertyChanged("DateNow");
            }
        }

        /// <summary>
        /// Gets the current time.
        /// </summary>
        public string TimeNow
        {
            get
            {
                return this._timeNow;
            }

            protected set
            {
                if (this._timeNow == value)
                {
                    return;
                }

                this._timeNow = value;
                this.OnPropertyChanged("TimeNow");
            }
        }

        /// <summary>
        /// Gets the current time without AM or PM.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "Pm")]
        public string TimeNowWithoutAmPm
        {
            get
            {
                return this._timeNowWithoutAmPm;
            }

            protected set
            {
                if (this._timeNowWithoutAmPm == value)
                {
                    return;
                }

                this._timeNowWithoutAmPm = value;
                this.OnPropertyChanged("TimeNowWithoutAmPm");
            }
        }

        /// <summary>
        /// Gets either AM or PM (depends on current time).
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "Pm")]
        public string AmPm
        {
            get
            {
                return this._amPm;
            }

            protected set
            {
                if (this._amPm == value)
                {
                    return;
                }

                this._amPm = value;
                this.OnPropertyChanged("AmPm");
            }
        }

        /// <summary>
        /// Gets the worker that HeaderGuiService is provided with to perform stated read
        /// values. If worker isn't needed, call the appropriate constructor <see 
        /// cref="HeaderGuiServicePropertiesBase.HeaderGuiServicePropertiesBase()"/>
        /// instead.
        /// </summary>
        protected IWorker Worker { get; private set; }

        /// <summary>
        /// Calls event if it is assigned.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property that shall be reported to have changed.
        /// </param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler list is copied once before marshalling. When there are no subscribers,
            // nothing is queued on the worker at all.
            var changed = this.PropertyChanged;
            if (changed != null)
            {
                // A call from a thread without access is re-queued on the worker and re-entered
                // there. The event then fires on the worker's thread, after the setter has already
                // returned and the field already holds the new value.
                if ((this.Worker != null) && !this.Worker.CheckAccess())
                {
                    // The re-entered call reads PropertyChanged again on the worker thread.
                    // Subscribers added or removed in between therefore decide who is notified.
                    this.Worker.DoTask(() => this.OnPropertyChanged(propertyName));
                }
                else
                {
                    // A new args object is built per raise, so listeners never share one instance
                    // between notifications.
                    changed(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
