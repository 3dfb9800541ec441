using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail
{
    /// <summary>
    /// One changed value (name, old, new) belonging to an AuditTrailEntry through AuditTrailId.
    /// </summary>
    public class AuditTrailParameter : DatabaseObject<AuditTrailParameter, AuditTrailParameterHistory>
    {
        #region Constructors

        internal AuditTrailParameter(AuditTrailParameterHistory entity)
            :base(entity.ThrowIfNull("entity"))
         {
         }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailParameter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public AuditTrailParameter(string name, string oldValue, string newValue)
            :this(new AuditTrailParameterHistory())
        {
            Name = name;
            OldValue = oldValue;
            NewValue = newValue;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether audit trail is enabled or not for DatabaseObjects
        /// </summary>
        public override bool IsAuditTrailEnabled
        {
            get
            {
                // This is false so that storing audit parameters does not create audit entries of
                // its own.
                return false;
            }
        }

        /// <summary>
        /// This is set by AuditTrailEntry.Save after the parent row exists, not by callers.
        /// </summary>
        internal long AuditTrailId
        {
            get
            {
                return Entity.AuditTrailId;
            }
            set
            {
                Entity.AuditTrailId = value;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return Entity.Name;
            }
            private set
            {
                // A parameter name is required; old and new values may be null.
                Entity.Name = value.ThrowIfNullOrEmpty("value");
            }
        }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        /// <value>
        /// The old value.
        /// </value>
        public string OldValue
        {
            get
            {
                return Entity.OldValue;
            }
            private set
            {
                Entity.OldValue = value;
            }
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <value>
        /// The new value.
        /// </value>
        public string NewValue
        {
            get
            {
                return Entity.NewValue;
            }
            private set
            {
                Entity.NewValue = value;
            }
        }

        #endregion Properties

        #region DatabaseObject Implementation

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// Gets the sort order value for an entity.
        /// </summary>
        public override long SortOrder
        {
            get
            {
                // Unsaved parameters report 0, and saved ones sort by their database id.
                return Entity.EntityId ?? 0L;
            }
            set
            {
                // do noting! This is an entity which transports itself the sort order in the identifier.
            }
        }

        /// <summary>
        /// Resets the entity.
        /// </summary>
        protected internal override void Reset()
        {
            // Do nothing
        }
        #endregion
    }
}
