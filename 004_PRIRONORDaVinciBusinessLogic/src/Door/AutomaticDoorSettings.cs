/*
 * Keeps the automation configuration of one door type for an optional user id: aperture
 * percentages, door mode, and the action each trigger source causes. The values live in an entity
 * that the getters read under a shared lock. A new instance gets factory values that depend on its
 * type and is validated at once, while an instance built from an existing entity is taken as it
 * is. Edit writes all values through private setters, which record each real change for the audit
 * trail, and only then checks them against the modes and actions this type allows. Save persists
 * the object in its own lock transaction scope, and WriteAuditTrail labels the recorded changes by
 * door type and by whether a user id is set.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    internal class AutomaticDoorSettings :
        DatabaseObject<AutomaticDoorSettings, AutomaticDoorSettingsEntity>,
        IAutomaticDoorSettings
    {
        /// <summary>
        /// Composite format whose doubled braces become literal braces, so a property name such as
        /// DoorMode becomes the token {DoorAutomationAuditTrailParameterDoorMode}.
        /// </summary>
        private const string AuditTrailParameterFormat = "{{DoorAutomationAuditTrailParameter{0}}}";

        /// <summary>
        /// Same braced pattern for the audit object name; WriteAuditTrail fills it with the
        /// SettingsType enum name.
        /// </summary>
        private const string AuditTrailObjectNameFormat = "{{DoorAutomationAuditTrailObjectName{0}}}";

        /// <summary>
        /// Braced pattern for the update action; TranslateAction fills it with User or
        /// SystemDefault.
        /// </summary>
        private const string AuditTrailUpdated = "{{DoorAutomationAuditTrailActionUpdated{0}}}";

        /// <summary>
        /// Derived once from SettingsType in each constructor and true only for LeftWithInner and
        /// RightWithInner; it decides the inner aperture default and how that aperture is
        /// validated.
        /// </summary>
        private readonly bool _hasInnerDoor;
        private readonly IAutomaticDoorSettingsEntityRepository _entityRepository;

        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;

        /// <summary>
        /// Guards access to Entity. The private setters take no lock themselves and run inside
        /// Edit's lock, and their nested getter calls re-enter the same lock on the same thread
        /// without blocking.
        /// </summary>
        private readonly object @_lock = new object();

        public AutomaticDoorSettings(
            long? userId,
            AutomaticDoorSettingsType settingsType,
            IAutomaticDoorSettingsEntityRepository entityRepository,
            ILockTransactionScopeFactory lockTransactionScopeFactory)
            : base(new AutomaticDoorSettingsEntity())
        {
            // UserId and SettingsType must reach the entity first, because CheckHasInnerDoor and
            // both Initialize methods read SettingsType back from it. The defaults in turn need
            // _hasInnerDoor and AvailableDoorModes to be set already.
            lock (@_lock)
            {
                Entity.UserId = userId;
                Entity.SettingsType = (int)settingsType;

                _entityRepository = entityRepository;
                _lockTransactionScopeFactory = lockTransactionScopeFactory;

                _hasInnerDoor = CheckHasInnerDoor();

                InitializeAvailableDoorModes();
                InitializeAvailableAutomationActions();

                // Fills the defaults and validates them; an unknown SettingsType throws here, so
                // no instance of an unknown type comes out of this constructor.
                InitializeEntityWithFactoryDefaultValues();
            }
        }

        /// <summary>
        /// Wraps an existing entity, such as a clone, without applying defaults or running
        /// validation; only _hasInnerDoor and the lists of allowed values are rebuilt from its
        /// SettingsType.
        /// </summary>
        public AutomaticDoorSettings(
            AutomaticDoorSettingsEntity entity,
            IAutomaticDoorSettingsEntityRepository entityRepository,
            ILockTransactionScopeFactory lockTransactionScopeFactory)
            : base(entity)
        {
            _entityRepository = entityRepository;
            _lockTransactionScopeFactory = lockTransactionScopeFactory;

            _hasInnerDoor = CheckHasInnerDoor();

            InitializeAvailableDoorModes();
            InitializeAvailableAutomationActions();
        }

        private void InitializeEntityWithFactoryDefaultValues()
        {
            // Inner aperture is 100 only when the type has an inner door and null otherwise, which
            // is what ValidateInnerDoorAutomationAperture requires.
            Entity.InnerDoorAutomationAperture = _hasInnerDoor ? 100 : (int?)null;
            // The first entry is always Automated, since InitializeAvailableDoorModes puts it at
            // the head of the list for every type.
            Entity.DoorMode = (int)AvailableDoorModes.First();
            Entity.DoorAutomationAperture = 100;

            // Only the action fields named in a case are set; the others keep what the new entity
            // holds, and Top sets none at all.
            switch (SettingsType)
            {
                case AutomaticDoorSettingsType.LeftWithInner:
                case AutomaticDoorSettingsType.LeftWithoutInner:
                    Entity.DoorKeyLeftAction = (int)DoorAutomationAction.Toggle;
                    Entity.SmartSensLeftAction = (int)DoorAutomationAction.Toggle;
                    Entity.DevicesAction = (int)DoorAutomationAction.Toggle;
                    break;
                case AutomaticDoorSettingsType.RightWithInner:
                case AutomaticDoorSettingsType.RightWithoutInner:
                    Entity.DoorKeyRightAction = (int)DoorAutomationAction.Toggle;
                    Entity.SmartSensRightAction = (int)DoorAutomationAction.Toggle;
                    Entity.DevicesAction = (int)DoorAutomationAction.Toggle;
                    break;
                // Radial uses the side-specific toggles because its allowed actions are NoAction,
                // ToggleLeft and ToggleRight. It is also the only type that sets
                // DoorKeySmartViewAction, which every other type must leave at NoAction.
                case AutomaticDoorSettingsType.Radial:
                    Entity.DoorKeyLeftAction = (int)DoorAutomationAction.ToggleLeft;
                    Entity.DoorKeyRightAction = (int)DoorAutomationAction.ToggleRight;
                    Entity.DoorKeySmartViewAction = (int)DoorAutomationAction.ToggleRight;
                    Entity.SmartSensLeftAction = (int)DoorAutomationAction.ToggleLeft;
                    Entity.SmartSensRightAction = (int)DoorAutomationAction.ToggleRight;
                    Entity.DevicesAction = (int)DoorAutomationAction.ToggleRight;
                    break;
                case AutomaticDoorSettingsType.Flap:
                    Entity.DoorKeyLeftAction = (int)DoorAutomationAction.Toggle;
                    Entity.DoorKeyRightAction = (int)DoorAutomationAction.Toggle;
                    Entity.DevicesAction = (int)DoorAutomationAction.Toggle;
                    break;
                case AutomaticDoorSettingsType.Top:
                    break;
                default:
                    throw new InvalidOperationException("Unknown SettingsType: " + SettingsType);
            }

            // Runs the same checks as Edit, so a default that breaks a type's rules fails at
            // construction.
            ValidateInnerDoorAutomationAperture();
            ValidateDoorMode();
            ValidateDoorAutomationAperture();
            ValidateDoorAutomationActions();
        }

        public override bool IsNew
        {
            get
            {
                lock (@_lock)
                {
                    return Entity.IsNew;
                }
            }
        }

        public override long SortOrder
        {
            get
            {
                lock (@_lock)
                {
                    return Entity.SortOrder;
                }
            }

            // Unlike the other setters, this one takes the lock itself, raises a property change
            // notification and records no audit change; assigning the current value does nothing.
            set
            {
                lock (@_lock)
                {
                    if (value == SortOrder)
                    {
                        return;
                    }

                    Entity.SortOrder = value;
                    OnPropertyChanged(nameof(SortOrder));
                }
            }
        }

        public long? UserId
        {
            get
            {
                lock (@_lock)
                {
                    return Entity.UserId;
                }
            }
        }

        public AutomaticDoorSettingsType SettingsType
        {
            get
            {
                lock (@_lock)
                {
                    return (AutomaticDoorSettingsType)Entity.SettingsType;
                }
            }
        }

        public int? InnerDoorAutomationAperture
        {
            get
            {
                lock (@_lock)
                {
                    return Entity.InnerDoorAutomationAperture;
                }
            }

            // Reached only from inside Edit's lock. An equal value returns early so nothing is
            // recorded; otherwise the old and new raw values go to RegisterChange for the audit
            // trail.
            private set
            {
                var oldValue = InnerDoorAutomationAperture;
                if (value == oldValue)
                {
                    return;
                }

                Entity.InnerDoorAutomationAperture = value;
                RegisterChange(nameof(InnerDoorAutomationAperture), oldValue, value);
            }
        }

        public AutomaticDoorMode DoorMode
        {
            get
            {
                lock (@_lock)
                {
                    return (AutomaticDoorMode)Entity.DoorMode;
                }
            }

            private set
            {
                var oldValue = DoorMode;
                if (value == oldValue)
                {
                    return;
                }

                Entity.DoorMode = (int)value;

                // While an inner aperture is set, the change is logged as OuterDoorMode so the
                // audit text can tell the outer door from the inner one. Edit assigns
                // InnerDoorAutomationAperture first, so this check sees the new value.
                var propertyName = InnerDoorAutomationAperture.HasValue ? "OuterDoorMode" : nameof(DoorMode);
                // Enum values are logged as their translated text, not as their numbers.
                RegisterChange(propertyName, Translate(oldValue), Translate(value));
            }
        }

        /// <summary>
        /// Built once per instance from SettingsType: Automated always, plus Manual unless the type
        /// is Radial.
        /// </summary>
        public IEnumerable<AutomaticDoorMode> AvailableDoorModes
        {
            get; private set;
        }

        public int DoorAutomationAperture
        {
            get
            {
                lock (@_lock)
                {
                    return Entity.DoorAutomationAperture;
                }
            }

            private set
            {
                var oldValue = DoorAutomationAperture;
                if (value == oldValue)
                {
                    return;
                }

                Entity.DoorAutomationAperture = value;

                // Same naming rule as DoorMode: OuterDoorAutomationAperture while an inner
                // aperture exists. The percentages are logged as plain numbers.
                var propertyName = InnerDoorAutomationAperture.HasValue ? "OuterDoorAutomationAperture" : nameof(DoorAutomationAperture);
                RegisterChange(propertyName, oldValue, value);
            }
        }

        public DoorAutomationAction DoorKeyLeftAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.DoorKeyLeftAction;
                }
            }

            // Each action setter follows this pattern: skip equal values, store the enum as its
            // int, and log the translated old and new text.
            private set
            {
                var oldValue = DoorKeyLeftAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.DoorKeyLeftAction = (int)value;

                RegisterChange(nameof(DoorKeyLeftAction), Translate(oldValue), Translate(value));
            }
        }

        public DoorAutomationAction DoorKeyRightAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.DoorKeyRightAction;
                }
            }

            private set
            {
                var oldValue = DoorKeyRightAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.DoorKeyRightAction = (int)value;

                RegisterChange(nameof(DoorKeyRightAction), Translate(oldValue), Translate(value));
            }
        }

        public DoorAutomationAction DoorKeySmartViewAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.DoorKeySmartViewAction;
                }
            }

            private set
            {
                var oldValue = DoorKeySmartViewAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.DoorKeySmartViewAction = (int)value;

                RegisterChange(nameof(DoorKeySmartViewAction), Translate(oldValue), Translate(value));
            }
        }

        public DoorAutomationAction SmartSensLeftAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.SmartSensLeftAction;
                }
            }

            private set
            {
                var oldValue = SmartSensLeftAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.SmartSensLeftAction = (int)value;

                RegisterChange(nameof(SmartSensLeftAction), Translate(oldValue), Translate(value));
            }
        }

        public DoorAutomationAction SmartSensRightAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.SmartSensRightAction;
                }
            }

            private set
            {
                var oldValue = SmartSensRightAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.SmartSensRightAction = (int)value;

                RegisterChange(nameof(SmartSensRightAction), Translate(oldValue), Translate(value));
            }
        }

        public DoorAutomationAction DevicesAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.DevicesAction;
                }
            }

            private set
            {
                var oldValue = DevicesAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.DevicesAction = (int)value;

                RegisterChange(nameof(DevicesAction), Translate(oldValue), Translate(value));
            }
        }

        public DoorAutomationAction TareZeroResultAction
        {
            get
            {
                lock (@_lock)
                {
                    return (DoorAutomationAction)Entity.TareZeroResultAction;
                }
            }

            private set
            {
                var oldValue = TareZeroResultAction;
                if (value == oldValue)
                {
                    return;
                }

                Entity.TareZeroResultAction = (int)value;

                RegisterChange(nameof(TareZeroResultAction), Translate(oldValue), Translate(value));
            }
        }

        /// <summary>
        /// NoAction plus ToggleLeft and ToggleRight for Radial, and NoAction plus Toggle for every
        /// other type; it is used to validate every action except DevicesAction.
        /// </summary>
        public IEnumerable<DoorAutomationAction> AvailableAutomationActions
        {
            get; private set;
        }

        /// <summary>
        /// For Radial this list drops NoAction, leaving ToggleLeft and ToggleRight, so a radial
        /// door's devices must always trigger a toggle. For other types it is the same list object
        /// as AvailableAutomationActions.
        /// </summary>
        public IEnumerable<DoorAutomationAction> AvailableAutomationActionsForDevices
        {
            get; private set;
        }

        /// <summary>
        /// Overrides the base hook with an empty body, so calling Reset leaves the entity's values
        /// unchanged.
        /// </summary>
        protected internal override void Reset()
        {
        }

        /// <summary>
        /// Copies the entity and wraps the copy through the second constructor, sharing the
        /// repository and the scope factory; the copy is not validated again.
        /// </summary>
        public AutomaticDoorSettings GetClone()
        {
            lock (@_lock)
            {
                var entityClone = (AutomaticDoorSettingsEntity)Entity.Clone();
                var clone = new AutomaticDoorSettings(entityClone, _entityRepository, _lockTransactionScopeFactory);

                return clone;
            }
        }

        /// <summary>
        /// Assigns every value first and validates afterwards, so the checks see the combined
        /// state, for example DoorMode against the modes of this type. A failing check throws after
        /// the new values have already been written to the entity.
        /// </summary>
        public void Edit(
            int? innerDoorAutomationAperture,
            AutomaticDoorMode doorMode,
            int doorAutomationAperture,
            DoorAutomationAction doorKeyLeftAction,
            DoorAutomationAction doorKeyRightAction,
            DoorAutomationAction doorKeySmartViewAction,
            DoorAutomationAction smartSensLeftAction,
            DoorAutomationAction smartSensRightAction,
            DoorAutomationAction devicesAction,
            DoorAutomationAction tareZeroResultAction)
        {
            lock (@_lock)
            {
                // Set before DoorMode and DoorAutomationAperture because their setters choose the
                // Outer audit name from this value.
                InnerDoorAutomationAperture = innerDoorAutomationAperture;

                DoorMode = doorMode;
                DoorAutomationAperture = doorAutomationAperture;

                DoorKeyLeftAction = doorKeyLeftAction;
                DoorKeyRightAction = doorKeyRightAction;
                DoorKeySmartViewAction = doorKeySmartViewAction;

                SmartSensLeftAction = smartSensLeftAction;
                SmartSensRightAction = smartSensRightAction;
                DevicesAction = devicesAction;
                TareZeroResultAction = tareZeroResultAction;

                ValidateInnerDoorAutomationAperture();
                ValidateDoorMode();
                ValidateDoorAutomationAperture();
                ValidateDoorAutomationActions();
            }
        }

        public void Save()
        {
            lock (@_lock)
            {
                // SaveAll runs inside a lock transaction scope, and Complete is reached only if
                // SaveAll does not throw.
                using (ITransactionScope transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                {
                    SaveAll(new[] { this }, _entityRepository);

                    transactionScope.Complete();
                }
            }
        }

        /// <summary>
        /// Reads SettingsType from the entity, so each constructor must supply it before calling
        /// this.
        /// </summary>
        private bool CheckHasInnerDoor()
        {
            return SettingsType == AutomaticDoorSettingsType.LeftWithInner
                || SettingsType == AutomaticDoorSettingsType.RightWithInner;
        }

        private void InitializeAvailableDoorModes()
        {
            var availableDoorModes = new List<AutomaticDoorMode>()
            {
                AutomaticDoorMode.Automated
            };

            // Radial doors offer only Automated, and ValidateDoorMode then enforces that.
            if (SettingsType != AutomaticDoorSettingsType.Radial)
            {
                availableDoorModes.Add(AutomaticDoorMode.Manual);
            }

            AvailableDoorModes = availableDoorModes;
        }

        private void InitializeAvailableAutomationActions()
        {
            var availableAutomationActions = new List<DoorAutomationAction>()
            {
                DoorAutomationAction.NoAction
            };

            if (SettingsType == AutomaticDoorSettingsType.Radial)
            {
                availableAutomationActions.Add(DoorAutomationAction.ToggleLeft);
                availableAutomationActions.Add(DoorAutomationAction.ToggleRight);
            }
            else
            {
                availableAutomationActions.Add(DoorAutomationAction.Toggle);
            }

            AvailableAutomationActions = availableAutomationActions;

            AvailableAutomationActionsForDevices = SettingsType == AutomaticDoorSettingsType.Radial
                ? availableAutomationActions.Where(a => a != DoorAutomationAction.NoAction).ToList()
                : availableAutomationActions;
        }

        /// <summary>
        /// When the type has an inner door, the inner aperture is required and is checked by
        /// ValidationHelper; otherwise it must be null. For example, LeftWithoutInner with 50
        /// throws "Inner door aperture not supported".
        /// </summary>
        private void ValidateInnerDoorAutomationAperture()
        {
            if (_hasInnerDoor)
            {
                if (!InnerDoorAutomationAperture.HasValue)
                {
                    throw new InvalidOperationException("Inner door aperture is mandatory");
                }

                // The helper returns an error text, and a null or empty result means the value
                // passed.
                var error = ValidationHelper.ValidateDoorAutomationAperture(InnerDoorAutomationAperture.Value);

                if (!string.IsNullOrEmpty(error))
                {
                    throw new InvalidOperationException("Invalid inner door aperture: " + error);
                }
            }
            else if (InnerDoorAutomationAperture.HasValue)
            {
                throw new InvalidOperationException("Inner door aperture not supported");
            }
        }

        private void ValidateDoorMode()
        {
            if (!AvailableDoorModes.Contains(DoorMode))
            {
                throw new InvalidOperationException("Invalid door mode: " + DoorMode);
            }
        }

        private void ValidateDoorAutomationAperture()
        {
            if (SettingsType == AutomaticDoorSettingsType.Radial)
            {
                // Radial accepts exactly 100 and nothing else; every other type uses the shared
                // aperture range check.
                if (DoorAutomationAperture != 100 )
                {
                    throw new InvalidOperationException("Radial door has always an aperture of 100%");
                }
            }
            else
            {
                var error = ValidationHelper.ValidateDoorAutomationAperture(DoorAutomationAperture);

                if (!string.IsNullOrEmpty(error))
                {
                    throw new InvalidOperationException("Invalid door aperture: " + error);
                }
            }
        }

        /// <summary>
        /// Every trigger action must come from AvailableAutomationActions, with two exceptions:
        /// DevicesAction uses the devices list, and only Radial may set DoorKeySmartViewAction to
        /// anything but NoAction. Example: a LeftWithInner door with DoorKeyLeftAction ToggleLeft
        /// throws, since its list holds only NoAction and Toggle.
        /// </summary>
        private void ValidateDoorAutomationActions()
        {
            if (!AvailableAutomationActions.Contains(DoorKeyLeftAction))
            {
                throw new InvalidOperationException("Invalid DoorKeyLeftAction: " + DoorKeyLeftAction);
            }

            if (!AvailableAutomationActions.Contains(DoorKeyRightAction))
            {
                throw new InvalidOperationException("Invalid DoorKeyRightAction: " + DoorKeyRightAction);
            }

            var isRadialDoor = SettingsType == AutomaticDoorSettingsType.Radial;
            if (isRadialDoor)
            {
                if (!AvailableAutomationActions.Contains(DoorKeySmartViewAction))
                {
                    throw new InvalidOperationException("Invalid DoorKeySmartViewAction: " + DoorKeySmartViewAction);
                }
            }
            else if (DoorKeySmartViewAction != DoorAutomationAction.NoAction)
            {
                throw new InvalidOperationException("DoorKeySmartViewAction is not available.");
            }

            if (!AvailableAutomationActions.Contains(SmartSensLeftAction))
            {
                throw new InvalidOperationException("Invalid SmartSensLeftAction: " + SmartSensLeftAction);
            }

            if (!AvailableAutomationActions.Contains(SmartSensRightAction))
            {
                throw new InvalidOperationException("Invalid SmartSensRightAction: " + SmartSensRightAction);
            }

            // For Radial this rejects NoAction, so DevicesAction NoAction on a radial door throws.
            if (!AvailableAutomationActionsForDevices.Contains(DevicesAction))
            {
                throw new InvalidOperationException("Invalid DevicesAction: " + DevicesAction);
            }

            if (!AvailableAutomationActions.Contains(TareZeroResultAction))
            {
                throw new InvalidOperationException("Invalid TareZeroResultAction: " + TareZeroResultAction);
            }
        }

        private static string Translate(AutomaticDoorMode doorMode)
        {
            return ValueTranslator.TranslateEnum(doorMode);
        }

        private static string Translate(DoorAutomationAction doorAutomationAction)
        {
            return ValueTranslator.TranslateEnum(doorAutomationAction);
        }

        /// <summary>
        /// Example: DoorKeyLeftAction becomes {DoorAutomationAuditTrailParameterDoorKeyLeftAction}.
        /// </summary>
        protected override string TranslatePropertyName(string propertyName)
        {
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        /// <summary>
        /// Only updates are supported. The token ends in User when a user id is set and in
        /// SystemDefault when it is null, and any other action throws NotSupportedException.
        /// </summary>
        protected override string TranslateAction(ActionType action)
        {
            if (action == ActionType.Updated)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    AuditTrailUpdated,
                    UserId.HasValue ? "User" : "SystemDefault");
            }

            throw new NotSupportedException(string.Format(
                CultureInfo.InvariantCulture,
                "ActionType '{0}' is not supported.",
                action));
        }

        public override void WriteAuditTrail()
        {
            // New or deleted settings write no audit entry.
            if (IsNew || IsDeleted)
            {
                return;
            }

            var objectName = string.Empty;

            // Non-radial types are named by their type, so LeftWithInner gives
            // {DoorAutomationAuditTrailObjectNameLeftWithInner}; Radial keeps an empty object
            // name.
            if (SettingsType != AutomaticDoorSettingsType.Radial)
            {
                objectName = string.Format(CultureInfo.InvariantCulture, AuditTrailObjectNameFormat, SettingsType);
            }

            // Explicitly call base version here.
            // ReSharper disable once RedundantBaseQualifier
            base.WriteAuditTrail(objectName, string.Empty);
        }
    }
}
