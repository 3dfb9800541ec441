/*
 * Base class for weighing methods. It keeps a method's settings in a MethodEntity, checks and
 * audits each edit, and owns the method's item templates. Setters go through CheckWriteAccess
 * (lock flag, editing status, permission), write the entity, then call RegisterChange or
 * OnPropertyChanged. The protected Set...Configuration helpers do the same for configuration
 * objects that subclasses hold by ref. Templates live in an active list and a deleted list guarded
 * by _accessLock. Save writes the method and its templates in one lock transaction scope, and
 * Reset restores state from the database or from the method this one was cloned from.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    internal abstract partial class WeighingMethod : DatabaseObject<IInternalWeighingMethod, MethodEntity>, IInternalWeighingMethod
    {
        #region Private fields

        /// <summary>
        /// Services taken by the main constructor and handed on unchanged by the copy constructor.
        /// A clone therefore uses the same application, permission checks, transactions, data
        /// access, localization and alibi memory as its original.
        /// </summary>
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IPermissionService _permissionService;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly IMethodDal _methodDataAccessLayer;
        private readonly ILocalization _localization;
        private readonly IAlibiMemoryService _alibiMemoryService;
        /// <summary>
        /// Active templates in display order. Each template's SortOrder is rewritten from its
        /// position here whenever the list changes.
        /// </summary>
        private readonly List<IWeighingItemTemplate> _itemTemplates;
        /// <summary>
        /// Templates removed by DeleteItemTemplate, or loaded with a non-standard status or deleted
        /// flag. They are kept so that Save can persist their deletion and ResetItemTemplates can
        /// bring back those that still carry changes.
        /// </summary>
        private readonly List<IWeighingItemTemplate> _deleted;
        /// <summary>
        /// Guards the two template lists during initialization, add, delete, MarkAsDeleted and
        /// Save. Move, ResetItemTemplates, ReleaseAllItemTemplates and the list getters work on the
        /// lists without taking it.
        /// </summary>
        private readonly object _accessLock = new object();
        /// <summary>
        /// Source of the dosing position defaults exposed by the DefaultIsVialDetect...,
        /// DefaultIsSafePositionEnabled, DefaultDosingPosition and DefaultVialDetectPositionOffset
        /// properties. One instance is created per method.
        /// </summary>
        private readonly DosingPositionConfigurationDefaultsProvider _dosingPositionConfigurationDefaultsProvider = new DosingPositionConfigurationDefaultsProvider();
        /// <summary>
        /// Set only by the copy constructor and cleared by Commit and Dispose. While it is set and
        /// the method is still new, Reset rebuilds this object from it instead of reading the
        /// database.
        /// </summary>
        private IWeighingMethod _originalMethod;
        /// <summary>
        /// True when templates were added, deleted or moved since the last initialization, reset or
        /// ResetChanged. It makes HasRecursiveChanged report a change even when no single template
        /// reports one.
        /// </summary>
        private bool _listChanged;
        /// <summary>
        /// Lazily built unit lists; null means not built yet or invalidated. Each list is rebuilt
        /// on the next read of its Available... property, and all are cleared when the tolerance
        /// profile or its allowed units change.
        /// </summary>
        private WeightUnit[] _displayUnits;
        private WeightUnit[] _toleranceUnits;
        private WeightUnit[] _thresholdUnits;
        private WeightUnit[] _infoUnits;
        /// <summary>
        /// Working protocol section configurations, parsed from the entity on first use. Callers
        /// only receive frozen shallow copies, and changes come back through
        /// ChangeProtocolSectionConfiguration.
        /// </summary>
        private List<IProtocolSectionConfiguration<MethodProtocolSection>> _modifyableProtocolSectionConfigurations;

        #endregion

        #region Protected and internal fields

        /// <summary>
        /// Supplies configuration defaults and the validators that each Set...Configuration helper
        /// runs before it writes to the entity.
        /// </summary>
        protected readonly IMethodConfigurationFactory MethodConfigurationFactory;
        /// <summary>
        /// The tab character (code 9), which is also one of the four control codes the barcode
        /// delimiter setters accept.
        /// </summary>
        protected const char DefaultBarcodeDelimiter = '\t';
        /// <summary>
        /// Every value of LabelFieldId, built once and shared by all instances as a read-only
        /// collection.
        /// </summary>
        protected static readonly ReadOnlyCollection<LabelFieldId> AllLabelFields = new ReadOnlyCollection<LabelFieldId>( EnumHelper.GetValues<LabelFieldId>() );

        /// <summary>
        /// Value of the protocol configuration columns that the main constructor treats as the
        /// signal to write default protocol sections straight to the entity.
        /// </summary>
        private const string IndicatorForDbUpdateFromVersion1 = "-1";

        /// <summary>
        /// Item label snapshot. UpdateCache sets it to null when the status becomes Editing and
        /// rebuilds it for any other status. ItemLabel returns it whenever it is set.
        /// </summary>
        private ILabelConfiguration<LabelFieldId> _itemLabelCache;
        /// <summary>
        /// Tolerance profile whose AllowedUnits restrict every unit list. It is set through
        /// AllowedUnitsProvider so that the PropertyChanged subscription follows the current
        /// profile.
        /// </summary>
        private IToleranceProfile _allowedUnitsProvider;
        #endregion

        #region Events

        // ReSharper disable once InconsistentNaming
        public abstract bool PredefinedItems { get; set; }

        // ReSharper disable once InconsistentNaming
        public abstract bool CanBeSavedAsPredefined { get; }

        // ReSharper disable once InconsistentNaming
        public abstract bool IsSmartTracEnabled { get; }

        // ReSharper disable once InconsistentNaming
        public abstract IToleranceProfile ToleranceProfile { get; set; }

        // ReSharper disable once InconsistentNaming
        public abstract IWeighingItemTemplate CreateItemTemplate();

        // ReSharper disable once InconsistentNaming
        public abstract object Clone();

        /// <summary>
        /// Loadcell settings; their AvailableDisplayUnits are intersected with the tolerance
        /// profile's allowed units to build the unit lists.
        /// </summary>
        protected ILoadcellSettings LoadcellSettings { get; private set; }

        /// <summary>
        /// Triggered, if an item template is inserted, deleted or sorted.
        /// </summary>
        public event EventHandler ItemTemplatesCollectionChanged;

        /// <summary>
        /// Called after every change to the template list. It renumbers the active templates from 0
        /// in list order, so A, B, C get 0, 1, 2 after each insert, delete or move. setChanged is
        /// ORed into _listChanged, so a call with false, as from ResetItemTemplates, cannot clear
        /// an earlier change.
        /// </summary>
        protected virtual void OnItemTemplatesCollectionChange(bool setChanged)
        {
            var order = 0;
            foreach (var template in ItemTemplates.Cast<IInternalWeighingItemTemplate>())
            {
                template.SortOrder = order++;
            }

            _listChanged |= setChanged;
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null dereference.
            var handler = ItemTemplatesCollectionChanged;
            if (handler != null)
            {
                handler( this, EventArgs.Empty );
            }
        }

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Copy constructor for clones. CreateEntityCopy returns the entity to editing status with
        /// no method group, version 0 and the current user as creator, and the services are shared
        /// with the original. Every template, active and deleted, is cloned with this method as
        /// owner, and InitializeItemTemplates then splits them by status again.
        /// </summary>
        protected WeighingMethod( WeighingMethod original, bool originalIsSmartTracEnabled )
            : this( CreateEntityCopy( ParameterHelper.ThrowIfNull( original, "original" ).Entity, original._daVinciApplication.GuiUser ),
                original.MethodConfigurationFactory,
                original._alibiMemoryService,
                original.LoadcellSettings,
                original._daVinciApplication,
                original._permissionService,
                original._lockTransactionScopeFactory,
                original._methodDataAccessLayer,
                original._localization )
        {
            // copying each item template is done here to enable correct initializations of item templates like SmartTrac etc.
            InitializeItemTemplates(
                originalIsSmartTracEnabled,
                original.AllItemTemplates.Cast<IInternalWeighingItemTemplate>()
                        .Select( it => (IInternalWeighingItemTemplate)it.Clone( this, false ) ).ToArray() );
            // The original's item label snapshot is reused. The original itself is kept so that
            // Reset on the still-new copy can rebuild from it.
            _itemLabelCache = original._itemLabelCache;
            _originalMethod = original;
        }

        /// <summary>
        /// Main constructor. Each service argument is checked by ParameterHelper.ThrowIfNull before
        /// any further work. Afterwards, if any of the three protocol configuration columns holds
        /// IndicatorForDbUpdateFromVersion1, default protocol sections are written directly to the
        /// entity, and one ProtocolConfiguration change is registered with false as its last
        /// argument.
        /// </summary>
        [SuppressMessage( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Not a problem here, as the derived methods don't really depend on a completely initialized object but only use static information." )]
        protected WeighingMethod( MethodEntity entity,
                                  IMethodConfigurationFactory methodConfigurationFactory,
                                  IAlibiMemoryService alibiMemoryService,
                                  ILoadcellSettings loadcellSettings,
                                  IDaVinciApplication daVinciApplication,
                                  IPermissionService permissionService,
                                  ILockTransactionScopeFactory lockTransactionScopeFactory,
                                  IMethodDal methodDataAccessLayer,
                                  ILocalization localization )
            : base( entity )
        {
            _itemTemplates = new List<IWeighingItemTemplate>();
            _deleted = new List<IWeighingItemTemplate>();

            _alibiMemoryService = ParameterHelper.ThrowIfNull( alibiMemoryService, "alibiMemoryService" );
            LoadcellSettings = ParameterHelper.ThrowIfNull( loadcellSettings, "loadcellSettings" );
            _daVinciApplication = ParameterHelper.ThrowIfNull( daVinciApplication, "daVinciApplication" );
            _permissionService = ParameterHelper.ThrowIfNull( permissionService, "permissionService" );
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull( lockTransactionScopeFactory, "lockTransactionScopeFactory" );
            _methodDataAccessLayer = ParameterHelper.ThrowIfNull( methodDataAccessLayer, "methodDataAccessLayer" );
            _localization = ParameterHelper.ThrowIfNull( localization, "localization" );
            MethodConfigurationFactory = ParameterHelper.ThrowIfNull( methodConfigurationFactory, "methodConfigurationFactory" );

            // After construction protocols of version 1 will have IndicatorForDbUpdateFromVersion1 as protocol configurations, so that 
            // this version 1 specific detection will not work after InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults( false );
            // which sets the values directly on the entity.
            if ( ProtocolConfiguration == IndicatorForDbUpdateFromVersion1 
                 || ProtocolConfigurationTask == IndicatorForDbUpdateFromVersion1 
                 || ProtocolConfigurationItem == IndicatorForDbUpdateFromVersion1 )
            {
                // Set status to new to avoid marking entity as changed after version 1 update.
                int originalStatus = Entity.Status;
                // The loaded status is put back right after the defaults are written, so callers
                // see the status that was stored.
                Entity.Status = (int) MethodStatus.Editing;
                InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
                RegisterChange( "ProtocolConfiguration", string.Empty, "{GlobalChanged}", false );
                Entity.Status = originalStatus;
            }
        }

        #endregion

        #region IWeighingMethod Members

        public override bool IsNew
        {
            get
            {
                return (Entity.IsNew);
            }
        }

        /// <summary>
        /// Null until the database has assigned an EntityId.
        /// </summary>
        public long? MethodId
        {
            get
            {
                return Entity.EntityId;
            }
        }

        /// <summary>
        /// Groups all versions of one method. New copies carry EmptyMethodGroup (-1) until Save
        /// replaces it with the method's own id, while CreateEditingInstance keeps the group of the
        /// version it came from. The setter skips CheckWriteAccess and RegisterChange and only
        /// raises PropertyChanged.
        /// </summary>
        public long MethodGroup
        {
            get
            {
                return Entity.MethodGroup;
            }

            internal set
            {
                if (value != MethodGroup)
                {
                    Entity.MethodGroup = value;
                    OnPropertyChanged( "MethodGroup" );
                }
            }
        }

        public override long SortOrder
        {
            get
            {
                return Entity.SortOrder;
            }

            set
            {
                if (Entity.SortOrder != value)
                {
                    Entity.SortOrder = value;
                    OnPropertyChanged( "SortOrder" );
                }
            }
        }

        /// <summary>
        /// Stored in UTC on the entity and converted to local time on read. On a UTC+2 machine,
        /// setting 10:00 local stores 08:00 UTC and reads back as 10:00.
        /// </summary>
        public DateTime CreatedAt
        {
            get
            {
                return Entity.CreatedAt.ToLocalTime();
            }

            internal set
            {
                //Only the DataSaver and the class itself should change the creation date 
                Entity.CreatedAt = value.ToUniversalTime();
            }
        }

        public string CreatedBy
        {
            get
            {
                return Entity.CreatedBy;
            }

            internal set
            {
                //Only the DataSaver and the class itself should change the creation name 
                Entity.CreatedBy = value;
            }
        }

        //There should never be only one item or result template changed, the method MUST always saved together with its
        //item templates! That's what the list changed is required for
        //And therefore this method must not be used somewhere from outside of the core, app help service or data import!!!
        //Again should the user NEVER this method at all
        public void SetHasChanged( bool hasChanged )
        {
            HasChanged = hasChanged;
        }


        /// <summary>
        /// Checks recursively the whole Method tree.
        /// </summary>
        /// <returns>true, if some child item on this object is changed, false if not.</returns>
        public bool HasRecursiveChanged
        {
            // True when the method itself changed, the template list changed, or any active
            // template reports HasChanged. The Aggregate is a logical OR over the flags: false,
            // true, false gives true. Templates in _deleted are not asked; their removal already
            // set _listChanged through OnItemTemplatesCollectionChange.
            get 
            {
                if (!(HasChanged || _listChanged))
                {
                    if (_itemTemplates.Any())
                    {
                        return (_itemTemplates.Select( it => it.HasChanged ).Aggregate( (current, next) => current ? true : next ));
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Backed by the entity's int column. The private setter acts only on a real change. It
        /// refreshes the item label snapshot before raising PropertyChanged, so listeners see the
        /// label state that matches the new status.
        /// </summary>
        public virtual MethodStatus Status
        {
            get
            {
                return (MethodStatus) Entity.Status;
            }

            // ReSharper disable once MemberCanBePrivate.Local
            private set
            {
                var oldValue = Status;
                if (value != oldValue)
                {
                    Entity.Status = (int) value;
                    UpdateCache();
                    OnPropertyChanged( "Status" );
                }
            }
        }

        /// <summary>
        /// While editing, the null snapshot makes ItemLabel build a fresh label from the live
        /// properties on every read. In any other status the current label is captured once here.
        /// </summary>
        protected void UpdateCache()
        {
            if (Status == MethodStatus.Editing)
            {
                _itemLabelCache = null;
                return;
            }
            _itemLabelCache = CreateItemLabel();
        }

        /// <summary>
        /// Sets the status without any CheckWriteAccess. InitializeNewInstance uses it to put a
        /// fresh instance into editing status.
        /// </summary>
        public void SetStatus( MethodStatus status )
        {
            Status = status;
        }

        /// <summary>
        /// Stored in UTC. The private setter converts the value before comparing, so assigning the
        /// same instant twice raises only one notification. In this class only Save assigns it.
        /// </summary>
        public DateTime LastEditedAt
        {
            get
            {
                return Entity.LastEditedAt.ToLocalTime();
            }

            // Don't make public! User shall not have permission to change history
            private set
            {
                value = value.ToUniversalTime();
                if (value != Entity.LastEditedAt)
                {
                    Entity.LastEditedAt = value;
                    OnPropertyChanged( "LastEditedAt" );
                }
            }
        }

        /// <summary>
        /// Written only by Save, with the GUI user's name or a fixed fallback name when no user is
        /// logged in.
        /// </summary>
        public string LastEditedBy
        {
            get
            {
                return Entity.LastEditedBy;
            }

            // Don't make public! User shall not have permission to change history
            private set
            {
                var oldValue = LastEditedBy;
                if (oldValue != value)
                {
                    Entity.LastEditedBy = value;
                    OnPropertyChanged( "LastEditedBy" );
                }
            }
        }

        /// <summary>
        /// The setter checks only the editing status, not the lock flag or permission. It raises
        /// PropertyChanged without an audit entry; CreateEditingInstance uses it to set the next
        /// version number.
        /// </summary>
        public int Version
        {
            get
            {
                return Entity.Version;
            }

            internal set
            {
                var oldValue = Version;
                if (oldValue != value)
                {
                    CheckWriteAccess( false, true, false );
                    Entity.Version = value;
                    OnPropertyChanged( "Version" );
                }
            }
        }

        public MethodType MethodType
        {
            get
            {
                return (MethodType) Entity.MethodType;
            }
        }

        /// <summary>
        /// New names are checked by MethodsValidation.ValidateMethodNameFormat and rejected with
        /// ArgumentOutOfRangeException. For a Deleted or Historicized method the editing-status
        /// check is skipped and the change is only notified, with no audit entry. Otherwise the
        /// change is audited with the old and new names. The lock flag and the permission are
        /// checked in both cases.
        /// </summary>
        public virtual string MethodName
        {
            get
            {
                return Entity.MethodName;
            }

            set
            {
                var oldValue = MethodName;
                if (value != oldValue)
                {
                    var ignoreLockForInternalStatusChange = Status == MethodStatus.Deleted || Status == MethodStatus.Historicized;
                    CheckWriteAccess( true, !ignoreLockForInternalStatusChange, true );
                    string error = MethodsValidation.ValidateMethodNameFormat( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.MethodName = value;
                    if (ignoreLockForInternalStatusChange)
                    {
                        OnPropertyChanged( "MethodName", false );
                    }
                    else
                    {
                        RegisterChange( "MethodName", oldValue, value );
                    }
                }
            }
        }

        /// <summary>
        /// The comment is limited by ValidateTextLength to 128 characters. Longer text throws
        /// ArgumentOutOfRangeException before the entity changes.
        /// </summary>
        public virtual string Comment
        {
            get
            {
                return Entity.Comment;
            }

            set
            {
                string oldValue = Entity.Comment;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    string error =  ValidationHelper.ValidateTextLength(value, 128);
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.Comment = value;
                    RegisterChange( "Comment", oldValue, value );
                }
            }
        }

        public virtual bool LftStartup
        {
            get
            {
                return Entity.LftStartup;
            }
        }

        /// <summary>
        /// Sets the flag without CheckWriteAccess or an audit entry and only raises
        /// PropertyChanged. CreateEditingInstance uses it to carry the flag over to the next
        /// version.
        /// </summary>
        public void SetLftStartup( bool isLftStartupMethod )
        {
            if (isLftStartupMethod != Entity.LftStartup)
            {
                Entity.LftStartup = isLftStartupMethod;
                OnPropertyChanged( "LftStartup" );
            }
        }

        /// <summary>
        /// Compliant when MethodsValidation.ValidateLftStartupMethod returns null or empty error
        /// text. It is evaluated anew on each read.
        /// </summary>
        public virtual bool IsLftStartupCompliant
        {
            get
            {
                return String.IsNullOrEmpty( MethodsValidation.ValidateLftStartupMethod( this ) );
            }
        }
        
        /// <summary>
        /// Entity-backed storage for the abstract PredefinedItems property of subclasses. Writes
        /// need full write access and raise PropertyChanged under the public name, without an audit
        /// entry.
        /// </summary>
        protected bool PersistedPredefinedItems
        {
            get
            {
                return Entity.PredefinedItems;
            }
            set
            {
                if (value != Entity.PredefinedItems)
                {
                    CheckWriteAccess();
                    Entity.PredefinedItems = value;
                    OnPropertyChanged( "PredefinedItems" );
                }
            }
        }

        /// <summary>
        /// The entity keeps an int, and the checked cast throws OverflowException for a stored
        /// value outside 0..255. The setter validates against MinTaskIdCount..MaxTaskIdCount,
        /// audits, and then re-checks the barcode destination. Lowering the count from 3 to 2 while
        /// the scanner feeds TaskId3 sets the destination back to KeyboardInput.
        /// </summary>
        public byte TaskIdCount
        {
            get
            {
                return checked((byte) Entity.TaskIdCount);
            }

            set
            {
                var oldValue = TaskIdCount;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIntegerValue( value, MinTaskIdCount, MaxTaskIdCount );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdCount = value;
                    RegisterChange( "TaskIdCount", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        public virtual byte MinTaskIdCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Upper bound for TaskIdCount: 2 when TypeDataSettings.IsXsrTerminal is true, otherwise 3.
        /// It is read only when the count is set, so a stored count above the bound is not
        /// corrected here.
        /// </summary>
        public byte MaxTaskIdCount
        {
            get
            {
                // The Xen terminal doesn't has a standard keyboard, so we cannot show to fields below each other!
                return TypeDataSettings.IsXsrTerminal ? MaxTaskIdCountXsr : MaxTaskIdCountXpr;
            }
        }

        private const byte MaxTaskIdCountXsr = 2;
        private const byte MaxTaskIdCountXpr = 3;

        /// <summary>
        /// The three task id names and three defaults follow one pattern. An unchanged value does
        /// nothing. Otherwise write access is checked, the value is validated
        /// (ValidateIdentifierName for names, ValidateIdentifierValue for defaults), and only then
        /// is it written and audited. These values are kept whatever TaskIdCount says.
        /// </summary>
        public virtual string TaskIdName1
        {
            get
            {
                return Entity.TaskIdName1;
            }

            set
            {
                var oldValue = TaskIdName1;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierName( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdName1 = value;
                    RegisterChange( "TaskIdName1", oldValue, value );
                }
            }
        }

        public virtual string TaskIdName2
        {
            get
            {
                return Entity.TaskIdName2;
            }

            set
            {
                var oldValue = TaskIdName2;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierName( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdName2 = value;
                    RegisterChange( "TaskIdName2", oldValue, value );
                }
            }
        }

        public virtual string TaskIdName3
        {
            get
            {
                return Entity.TaskIdName3;
            }

            set
            {
                var oldValue = TaskIdName3;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierName( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdName3 = value;
                    RegisterChange( "TaskIdName3", oldValue, value );
                }
            }
        }

        /// <summary>
        /// Defaults are checked with ValidateIdentifierValue instead of ValidateIdentifierName but
        /// otherwise behave like the names above.
        /// </summary>
        public virtual string TaskIdDefault1
        {
            get
            {
                return Entity.TaskIdDefault1;
            }

            set
            {
                var oldValue = TaskIdDefault1;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierValue( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdDefault1 = value;
                    RegisterChange( "TaskIdDefault1", oldValue, value );
                }
            }
        }

        public virtual string TaskIdDefault2
        {
            get
            {
                return Entity.TaskIdDefault2;
            }

            set
            {
                var oldValue = TaskIdDefault2;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierValue( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdDefault2 = value;
                    RegisterChange( "TaskIdDefault2", oldValue, value );
                }
            }
        }

        public virtual string TaskIdDefault3
        {
            get
            {
                return Entity.TaskIdDefault3;
            }

            set
            {
                var oldValue = TaskIdDefault3;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierValue( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskIdDefault3 = value;
                    RegisterChange( "TaskIdDefault3", oldValue, value );
                }
            }
        }

        /// <summary>
        /// Each mode setter re-checks the barcode destination, because a task id is offered as a
        /// destination only while its mode is IdentifierSuffix.None. Switching TaskIdMode1 to
        /// Counter while the scanner feeds TaskId1 falls back to KeyboardInput.
        /// </summary>
        public virtual IdentifierSuffix TaskIdMode1
        {
            get
            {
                return (IdentifierSuffix) Entity.TaskIdMode1;
            }

            set
            {
                var oldValue = TaskIdMode1;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.TaskIdMode1 = (int) value;
                    RegisterChange( "TaskIdMode1", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        public virtual IdentifierSuffix TaskIdMode2
        {
            get
            {
                return (IdentifierSuffix) Entity.TaskIdMode2;
            }

            set
            {
                var oldValue = TaskIdMode2;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.TaskIdMode2 = (int) value;
                    RegisterChange( "TaskIdMode2", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        public virtual IdentifierSuffix TaskIdMode3
        {
            get
            {
                return (IdentifierSuffix) Entity.TaskIdMode3;
            }

            set
            {
                var oldValue = TaskIdMode3;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.TaskIdMode3 = (int) value;
                    RegisterChange( "TaskIdMode3", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }


        /// <summary>
        /// Same rules as TaskIdCount, except that the lower bound is fixed at 0 instead of a
        /// virtual minimum.
        /// </summary>
        public byte ResultIdCount
        {
            get
            {
                return checked((byte) Entity.ResultIdCount);
            }

            set
            {
                var oldValue = ResultIdCount;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIntegerValue( value, 0, MaxResultIdCount );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdCount = value;
                    RegisterChange( "ResultIdCount", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        /// <summary>
        /// 2 on an XSR terminal, otherwise 3. It is virtual, so subclasses can change the bound
        /// used by the ResultIdCount setter.
        /// </summary>
        public virtual byte MaxResultIdCount
        {
            get
            {
                // The Xen terminal doesn't has a standard keyboard, so we cannot show to fields below each other!
                return TypeDataSettings.IsXsrTerminal ? MaxResultIdCountXsr : MaxResultIdCountXpr;
            }
        }

        private const byte MaxResultIdCountXsr = 2;
        private const byte MaxResultIdCountXpr = 3;

        /// <summary>
        /// The result id names and defaults mirror the task id members. They are validated the same
        /// way and each is audited under its own property name.
        /// </summary>
        public virtual string ResultIdName1
        {
            get
            {
                return Entity.ResultIdName1;
            }

            set
            {
                var oldValue = ResultIdName1;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierName( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdName1 = value;
                    RegisterChange( "ResultIdName1", oldValue, value );
                }
            }
        }

        public virtual string ResultIdName2
        {
            get
            {
                return Entity.ResultIdName2;
            }

            set
            {
                var oldValue = ResultIdName2;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierName( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdName2 = value;
                    RegisterChange( "ResultIdName2", oldValue, value );
                }
            }
        }

        public virtual string ResultIdName3
        {
            get
            {
                return Entity.ResultIdName3;
            }

            set
            {
                var oldValue = ResultIdName3;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierName( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdName3 = value;
                    RegisterChange( "ResultIdName3", oldValue, value );
                }
            }
        }

        public virtual string ResultIdDefault1
        {
            get
            {
                return Entity.ResultIdDefault1;
            }

            set
            {
                var oldValue = ResultIdDefault1;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierValue( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdDefault1 = value;
                    RegisterChange( "ResultIdDefault1", oldValue, value );
                }
            }
        }

        public virtual string ResultIdDefault2
        {
            get
            {
                return Entity.ResultIdDefault2;
            }

            set
            {
                var oldValue = ResultIdDefault2;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierValue( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdDefault2 = value;
                    RegisterChange( "ResultIdDefault2", oldValue, value );
                }
            }
        }

        public virtual string ResultIdDefault3
        {
            get
            {
                return Entity.ResultIdDefault3;
            }

            set
            {
                var oldValue = ResultIdDefault3;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateIdentifierValue( value );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ResultIdDefault3 = value;
                    RegisterChange( "ResultIdDefault3", oldValue, value );
                }
            }
        }

        /// <summary>
        /// Result id modes offered in the base class: None and Counter. A new list is built on each
        /// read.
        /// </summary>
        public virtual IEnumerable<IdentifierSuffix> AvailableResultIdModes
        {
            get
            {
                return new List<IdentifierSuffix>
                       {
                           IdentifierSuffix.None,
                           IdentifierSuffix.Counter,
                       };
            }
        }

        /// <summary>
        /// As with task ids, changing a result id mode can remove that id from the barcode
        /// destinations, so the destination is re-checked after the audit entry.
        /// </summary>
        public virtual IdentifierSuffix ResultIdMode1
        {
            get
            {
                return (IdentifierSuffix) Entity.ResultIdMode1;
            }

            set
            {
                var oldValue = ResultIdMode1;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.ResultIdMode1 = (int) value;
                    RegisterChange( "ResultIdMode1", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        public virtual IdentifierSuffix ResultIdMode2
        {
            get
            {
                return (IdentifierSuffix) Entity.ResultIdMode2;
            }

            set
            {
                var oldValue = ResultIdMode2;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.ResultIdMode2 = (int) value;
                    RegisterChange( "ResultIdMode2", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        public virtual IdentifierSuffix ResultIdMode3
        {
            get
            {
                return (IdentifierSuffix) Entity.ResultIdMode3;
            }

            set
            {
                var oldValue = ResultIdMode3;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.ResultIdMode3 = (int) value;
                    RegisterChange( "ResultIdMode3", oldValue, value );
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }


        /// <summary>
        /// A null column reads as KeyboardInput. The setter checks write access and audits, but
        /// does not test the value against AvailableBarcodeScannerDataDestinations;
        /// EnsureValidBarcodeScannerDataDestination does that after the settings it depends on
        /// change.
        /// </summary>
        public BarcodeScannerDataDestination BarcodeScannerDataDestination
        {
            get
            {
                return (BarcodeScannerDataDestination) (Entity.BarcodeScannerDataDestination ?? (int) BarcodeScannerDataDestination.KeyboardInput);
            }

            set
            {
                var oldValue = BarcodeScannerDataDestination;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.BarcodeScannerDataDestination = (int) value;
                    RegisterChange( "BarcodeScannerDataDestination", oldValue, value );
                }
            }
        }

        /// <summary>
        /// Built fresh on each read. KeyboardInput is always in the list. TargetWeightValue is
        /// added only with SmartTrac. Each task or result id slot is added only if it is within the
        /// current count and its mode is None. Example: TaskIdCount 2, TaskIdMode1 None,
        /// TaskIdMode2 Counter, ResultIdCount 0, no SmartTrac and no pre-tare gives KeyboardInput
        /// and TaskId1.
        /// </summary>
        public IList<BarcodeScannerDataDestination> AvailableBarcodeScannerDataDestinations
        {
            get
            {
                var result = new List<BarcodeScannerDataDestination>
                {
                    BarcodeScannerDataDestination.KeyboardInput,
                };

                if (IsSmartTracEnabled)
                {
                    result.Add( BarcodeScannerDataDestination.TargetWeightValue );
                }
                if (TaskIdCount >= 1 && TaskIdMode1 == IdentifierSuffix.None)
                {
                    result.Add( BarcodeScannerDataDestination.TaskId1 );
                }
                if (TaskIdCount >= 2 && TaskIdMode2 == IdentifierSuffix.None)
                {
                    result.Add( BarcodeScannerDataDestination.TaskId2 );
                }
                if (TaskIdCount >= 3 && TaskIdMode3 == IdentifierSuffix.None)
                {
                    result.Add( BarcodeScannerDataDestination.TaskId3 );
                }
                if (ResultIdCount >= 1 && ResultIdMode1 == IdentifierSuffix.None)
                {
                    result.Add( BarcodeScannerDataDestination.ResultId1 );
                }
                if (ResultIdCount >= 2 && ResultIdMode2 == IdentifierSuffix.None)
                {
                    result.Add( BarcodeScannerDataDestination.ResultId2 );
                }
                if (ResultIdCount >= 3 && ResultIdMode3 == IdentifierSuffix.None)
                {
                    result.Add( BarcodeScannerDataDestination.ResultId3 );
                }

                // The cast succeeds only for methods that implement
                // IAutomaticZeroTareConfigurationProvider. PreTareValue is offered only when that
                // provider's tare mode is PreTare.
                var automaticZeroTareConfigurationProvider = this as IAutomaticZeroTareConfigurationProvider;
                if (automaticZeroTareConfigurationProvider != null &&
                    automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode == TareMode.PreTare)
                {
                    result.Add( BarcodeScannerDataDestination.PreTareValue );
                }
                return result;
            }
        }

        /// <summary>
        /// Marks a method that has no group yet. Save replaces it with the method's own id, and
        /// AuditTrailActionType uses it to tell a first creation from a new version.
        /// </summary>
        private const long EmptyMethodGroup = -1;

        /// <summary>
        /// The base method produces no mean value result. SetCaptureModeConfiguration picks its
        /// validator from this flag.
        /// </summary>
        public virtual bool WithMeanValueResult
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IHaveDefaultDisplayUnits Members

        /// <summary>
        /// A null column means no info unit. The getter casts through a checked ushort, so a stored
        /// negative value throws OverflowException. A non-null new value must be in
        /// AvailableInfoUnits, otherwise ArgumentOutOfRangeException is thrown.
        /// </summary>
        public virtual WeightUnit? InfoUnit
        {
            get
            {
                var unit = Entity.InfoUnit;
                return unit != null ? (WeightUnit) checked((ushort) unit) : (WeightUnit?) null;
            }

            set
            {
                var oldValue = InfoUnit;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    if (value != null && !AvailableInfoUnits.Contains( value.Value ))
                    {
                        throw new ArgumentOutOfRangeException( "value", "Info unit not in available info units list!" );
                    }
                    Entity.InfoUnit = value.HasValue ? (int?) value.GetValueOrDefault() : null;
                    // Both units are logged as text through CurrentCustomUnitDefinition rather
                    // than as enum numbers.
                    string oldUnit = oldValue.GetStringValue( CurrentCustomUnitDefinition );
                    string newUnit = value.GetStringValue( CurrentCustomUnitDefinition );
                    RegisterChange( "InfoUnit", oldUnit, newUnit );
                }
            }
        }

        #endregion

        #region IQualityMethod Members

        /// <summary>
        /// The public setter also needs IsPermittedToChangeMethodLocking, otherwise it throws
        /// InvalidOperationException; it then delegates to SetLocked.
        /// </summary>
        public virtual bool Locked
        {
            get
            {
                return Entity.Locked;
            }
            set
            {
                var oldValue = Locked;
                if (oldValue != value)
                {
                    if (!_permissionService.IsPermittedToChangeMethodLocking)
                    {
                        throw new InvalidOperationException( "Locked property can not be edited!" );
                    }
                    SetLocked( value );
                }
            }
        }

        /// <summary>
        /// Checks editing status and configure permission but not the lock flag, so a locked method
        /// can still be unlocked. Each change is audited with the old and new flag.
        /// </summary>
        public void SetLocked( bool locked )
        {
            bool oldValue = Locked;
            if (oldValue != locked)
            {
                CheckWriteAccess( false, true, true );
                Entity.Locked = locked;

                RegisterChange( "Locked", oldValue, locked );
            }
        }

        #endregion

        #region IRiaMethod Members

        /// <summary>
        /// An entity with no SmartTrac value is treated as enabled.
        /// </summary>
        protected bool GetSmartTracEnablingFromEntityOrDefault()
        {
            return Entity.IsSmartTracEnabled ?? true;
        }

        /// <summary>
        /// The change is refused with InvalidOperationException when
        /// MethodsValidation.ValidateSmartTracSettingChangeable reports an error, before the entity
        /// is touched. After storing and auditing, the flag is pushed to the result templates. On
        /// disabling, the barcode destination is re-checked, because TargetWeightValue is only
        /// offered with SmartTrac.
        /// </summary>
        protected void SetIsSmartTracEnabledAndUpdateDependingSettings( bool isEnabled )
        {
            var oldValue = GetSmartTracEnablingFromEntityOrDefault();

            if (oldValue != isEnabled)
            {
                CheckWriteAccess();
                string error = MethodsValidation.ValidateSmartTracSettingChangeable( this );
                if (!string.IsNullOrEmpty( error ))
                {
                    throw new InvalidOperationException( error );
                }
                Entity.IsSmartTracEnabled = isEnabled;

                RegisterChange( "IsSmartTracEnabled", oldValue, isEnabled );
                SetIsSmartTracAvailableOnItemTemplates( isEnabled );

                if (!isEnabled)
                {
                    EnsureValidBarcodeScannerDataDestination();
                }
            }
        }

        /// <summary>
        /// Relies on result item templates coming before any other kind in ItemTemplates: the loop
        /// stops at the first template that is not an IInternalWeighingResultItemTemplate.
        /// </summary>
        private void SetIsSmartTracAvailableOnItemTemplates( bool isEnabled )
        {
            foreach (IWeighingItemTemplate itemTemplate in ItemTemplates)
            {
                var resultItemTemplate = itemTemplate as IInternalWeighingResultItemTemplate;

                if (resultItemTemplate == null)
                {
                    // no more result item templates will follow in this collection
                    break;
                }

                resultItemTemplate.ApplyIsSmartTracAvailable( isEnabled );
            }
        }

        #endregion

        #region IAutoPrint Members

        /// <summary>
        /// Holds the strip, office and PDF auto-print choices as bit flags in one nullable int;
        /// null reads as ProtocolPrinting.None. The setter checks write access, so each public flag
        /// property below inherits that check.
        /// </summary>
        private ProtocolPrinting AutomaticProtocol
        {
            get
            {
                return (ProtocolPrinting)( Entity.AutoProtocol ?? (int)ProtocolPrinting.None );
            }

            // ReSharper disable once MemberCanBePrivate.Local
            set
            {
                CheckWriteAccess();
                Entity.AutoProtocol = (int)value;
            }
        }

        /// <summary>
        /// Sets or clears only the StripPrinter bit and keeps the others. With OfficePrinter
        /// already set, enabling strip stores OfficePrinter | StripPrinter. The audit entry covers
        /// this one flag, not the combined value.
        /// </summary>
        public virtual bool AutomaticStripProtocol
        {
            get
            {
                return ((AutomaticProtocol & ProtocolPrinting.StripPrinter) != 0);
            }

            set
            {
                var oldValue = AutomaticStripProtocol;
                if (oldValue != value)
                {
                    if (value)
                    {
                        AutomaticProtocol |= ProtocolPrinting.StripPrinter;
                    }
                    else
                    {
                        AutomaticProtocol &= ~ProtocolPrinting.StripPrinter;
                    }
                    RegisterChange( "AutomaticStripProtocol", oldValue, value );
                }
            }
        }

        public virtual bool AutomaticOfficeProtocol
        {
            get
            {
                return ((AutomaticProtocol & ProtocolPrinting.OfficePrinter) != 0);
            }

            set
            {
                var oldValue = AutomaticOfficeProtocol;
                if (oldValue != value)
                {
                    if (value)
                    {
                        AutomaticProtocol |= ProtocolPrinting.OfficePrinter;
                    }
                    else
                    {
                        AutomaticProtocol &= ~ProtocolPrinting.OfficePrinter;
                    }
                    RegisterChange( "AutomaticOfficeProtocol", oldValue, value );
                }
            }
        }

        public virtual bool AutomaticPdfProtocol
        {
            get
            {
                return ((AutomaticProtocol & ProtocolPrinting.PdfPrinter) != 0);
            }

            set
            {
                var oldValue = AutomaticPdfProtocol;
                if (oldValue != value)
                {
                    if (value)
                    {
                        AutomaticProtocol |= ProtocolPrinting.PdfPrinter;
                    }
                    else
                    {
                        AutomaticProtocol &= ~ProtocolPrinting.PdfPrinter;
                    }
                    RegisterChange( "AutomaticPdfProtocol", oldValue, value );
                }
            }
        }

        /// <summary>
        /// A null column reads as LabelCuttingMode.Off.
        /// </summary>
        public LabelCuttingMode LabelCuttingMode
        {
            get
            {
                return (LabelCuttingMode)(Entity.LabelCuttingMode ?? (int)LabelCuttingMode.Off);
            }

            set
            {
                var oldValue = LabelCuttingMode;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    Entity.LabelCuttingMode = (int) value;
                    RegisterChange("LabelCuttingMode", oldValue, value);
                }
            }
        }


        public virtual bool AutomaticExport
        {
            get
            {
                return Entity.AutoExport;
            }

            set
            {
                var oldValue = AutomaticExport;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    Entity.AutoExport = value;
                    RegisterChange( "AutomaticExport", oldValue, value );
                }
            }
        }

        public virtual bool AutomaticWeightTransfer
        {
            get
            {
                return Entity.AutoWeightTransfer;
            }

            set
            {
                var oldValue = AutomaticWeightTransfer;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    Entity.AutoWeightTransfer = value;
                    RegisterChange( "AutomaticWeightTransfer", oldValue, value );
                }
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// The three protocol configuration columns hold the active protocol parts as strings
        /// written by ProtocolPersistencyHelper, each limited to 256 characters. The audit entry
        /// only records that the protocol configuration changed, using a fixed placeholder instead
        /// of the old and new strings.
        /// </summary>
        private string ProtocolConfiguration
        {
            get
            {
                return Entity.ProtocolConfiguration;
            }

            set
            {
                var oldValue = ProtocolConfiguration;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateTextLength(value, 256);
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ProtocolConfiguration = value;
                    RegisterChange( "ProtocolConfiguration", string.Empty, "{GlobalChanged}" );
                }
            }
        }

        /// <summary>
        /// Registers under the shared name ProtocolConfiguration and then raises PropertyChanged
        /// under its own name, so one audit label covers all three columns.
        /// </summary>
        private string ProtocolConfigurationTask
        {
            get
            {
                return Entity.ProtocolConfigurationTask;
            }

            set
            {
                var oldValue = ProtocolConfigurationTask;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateTextLength(value, 256);
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ProtocolConfigurationTask = value;
                    RegisterChange( "ProtocolConfiguration", string.Empty, "{GlobalChanged}", false );
                    OnPropertyChanged( "ProtocolConfigurationTask" );
                }
            }
        }

        private string ProtocolConfigurationItem
        {
            get
            {
                return Entity.ProtocolConfigurationItem;
            }

            set
            {
                string oldValue = ProtocolConfigurationItem;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    string error =  ValidationHelper.ValidateTextLength(value, 256);
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ProtocolConfigurationItem = value;
                    RegisterChange( "ProtocolConfiguration", string.Empty, "{GlobalChanged}", false );
                    OnPropertyChanged( "ProtocolConfigurationItem" );
                }
            }
        }

        #endregion

        #region IMethodItemData Members

        // ReSharper disable once ReturnTypeCanBeEnumerable.Global
        [SuppressMessage( "Microsoft.Design", "CA1002:DoNotExposeGenericLists" )]
        public List<IWeighingItemTemplate> ItemTemplates
        {
            // Returns a copy, so changing the result does not change the method. Use
            // AddItemTemplate, DeleteItemTemplate or Move instead.
            get
            {
                return _itemTemplates.ToList();
            }
        }

        [SuppressMessage( "Microsoft.Design", "CA1002:DoNotExposeGenericLists" )]
        public List<IWeighingItemTemplate> AllItemTemplates
        {
            // Active templates followed by deleted ones, in a new list. The active part comes from
            // the ItemTemplates copy, so appending the deleted part leaves _itemTemplates
            // unchanged.
            get
            {
                var result = ItemTemplates;
                result.AddRange( _deleted );
                return result;
            }
        }
        

        #endregion

        #region IAlibiMemory Members

        /// <summary>
        /// Built lazily and cached as an array. The private setter is used only to clear the cache
        /// (null), which raises PropertyChanged without marking the method changed. The reference
        /// check skips the notification when the cache is already null.
        /// </summary>
        public IEnumerable<WeightUnit> AvailableDisplayUnits
        {
            get
            {
                return _displayUnits ?? ( _displayUnits = BuildDisplayUnits().ToArray() );
            }
            private set
            {
                if (_displayUnits == value)
                {
                    return;
                }

                _displayUnits = value == null ? null : value.ToArray();
                OnPropertyChanged( "AvailableDisplayUnits", false );
            }
        }

        /// <summary>
        /// Same caching pattern as the display units, built by BuildToleranceUnits.
        /// </summary>
        public IEnumerable<WeightUnit> AvailableToleranceUnits
        {
            get
            {
                return _toleranceUnits ?? ( _toleranceUnits = BuildToleranceUnits().ToArray() );
            }
            private set
            {
                if (_toleranceUnits == value)
                {
                    return;
                }

                _toleranceUnits = value == null ? null : value.ToArray();
                OnPropertyChanged( "AvailableToleranceUnits", false );
            }
        }

        /// <summary>
        /// Threshold units follow the same pattern. Validators of zero/tare and result trigger
        /// configurations check thresholds against this list.
        /// </summary>
        public IEnumerable<WeightUnit> AvailableThresholdUnits
        {
            get
            {
                return _thresholdUnits ?? ( _thresholdUnits = BuildThresholdUnits().ToArray() );
            }
            private set
            {
                if (_thresholdUnits == value)
                {
                    return;
                }

                _thresholdUnits = value == null ? null : value.ToArray();
                OnPropertyChanged( "AvailableThresholdUnits", false );
            }
        }

        public IEnumerable<WeightUnit> AvailableInfoUnits
        {
            get
            {
                return _infoUnits ?? ( _infoUnits = BuildInfoUnits().ToArray() );
            }
            private set
            {
                if (_infoUnits == value)
                {
                    return;
                }

                _infoUnits = value == null ? null : value.ToArray();
                OnPropertyChanged( "AvailableInfoUnits", false );
            }
        }

        /// <summary>
        /// The base class has no custom unit. InfoUnit passes this value on when it converts units
        /// to text for the audit entry.
        /// </summary>
        public virtual CustomUnitDefinition CurrentCustomUnitDefinition
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Protected/internal antistatic configuration

        /// <summary>
        /// These default getters ask MethodConfigurationFactory on every read; nothing is cached.
        /// </summary>
        public virtual bool DefaultStaticDetectDisplayApproximateWeighingError
        {
            get { return MethodConfigurationFactory.GetDefaultStaticDetectDisplayApproximateWeighingError(); }
        }

        public virtual decimal? DefaultStaticDetectDetectionThreshold
        {
            get { return MethodConfigurationFactory.GetDefaultStaticDetectDetectionThreshold(); }
        }

        #endregion

        #region Internal/automatic result trigger configuration

        public virtual AutomaticResultTrigger DefaultAutomaticResultTrigger
        {
            get { return MethodConfigurationFactory.GetDefaultAutomaticResultTrigger(); }
        }

        /// <summary>
        /// The default threshold depends on the current AvailableThresholdUnits, so it can change
        /// with the tolerance profile.
        /// </summary>
        public virtual Weight DefaultAutomaticResultThreshold
        {
            get { return MethodConfigurationFactory.GetDefaultAutomaticResultThreshold(AvailableThresholdUnits); }
        }

        #endregion

        #region Protected/internal automatic feeder configuration

        /// <summary>
        /// Fixed defaults: 20 items to feed, plausibility limit 30, no discharge, no feed rate and
        /// no manual item count. SetAutomaticFeederConfiguration uses the 20 when feeder support is
        /// switched on.
        /// </summary>
        public virtual int DefaultAutomaticFeederNumberOfItemsToFeed
        {
            get { return 20; }
        }

        public virtual int DefaultAutomaticFeederPlausibilityLimits
        {
            get { return 30; }
        }

        public virtual bool DefaultAutomaticFeederIsDischarged
        {
            get { return false; }
        }

        public virtual FeedRate? DefaultAutomaticFeederFeedRate
        {
            get { return null; }
        }

        public virtual int? DefaultNumberOfItemsToFeedManually
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Protected/internal automatic tare/zero

        /// <summary>
        /// Default tare, zero and pre-tare weights come from the factory using the threshold units,
        /// which never include WeightUnit.Microgram.
        /// </summary>
        public Weight DefaultAutomaticTareThreshold
        {
            get { return MethodConfigurationFactory.GetDefaultAutomaticTareThreshold(AvailableThresholdUnits); }
        }

        public Weight DefaultAutomaticZeroThreshold
        {
            get { return MethodConfigurationFactory.GetDefaultAutomaticZeroThreshold(AvailableThresholdUnits); }
        }

        public Weight DefaultPreTareWeight
        {
            get { return MethodConfigurationFactory.GetDefaultPreTareWeight(AvailableThresholdUnits); }
        }

        #endregion

        #region Protected/internal automatic tare after result configuration

        public virtual bool DefaultIsAutomaticTareAfterResultEnabled
        {
            get { return MethodConfigurationFactory.GetDefaultIsAutomaticTareAfterResultEnabled(); }
        }

        #endregion

        #region Protected/internal capture mode configuration

        public virtual int DefaultCaptureDelay 
        { 
            get { return MethodConfigurationFactory.GetDefaultCaptureDelay(); }
        }

        public virtual int DefaultCaptureDelayForImmediateMode
        {
            get { return MethodConfigurationFactory.GetDefaultCaptureDelayForImmediateMode(); }
        }

        public virtual int DefaultCaptureDuration 
        { 
            get { return MethodConfigurationFactory.GetDefaultCaptureDuration(); } 
        }

        #endregion

        #region Protected/internal dosing position configuration

        /// <summary>
        /// Dosing position defaults come from the per-instance
        /// DosingPositionConfigurationDefaultsProvider rather than from the factory.
        /// </summary>
        public bool DefaultIsVialDetectEnabled
        {
            get { return _dosingPositionConfigurationDefaultsProvider.DefaultIsVialDetectEnabled; }
        }

        public bool DefaultIsVialDetectFineAdjustmentEnabled
        {
            get { return _dosingPositionConfigurationDefaultsProvider.DefaultIsVialDetectFineAdjustmentEnabled; }
        }

        public bool DefaultIsSafePositionEnabled
        {
            get { return _dosingPositionConfigurationDefaultsProvider.DefaultIsSafePositionEnabled; }
        }

        public decimal? DefaultDosingPosition
        {
            get { return _dosingPositionConfigurationDefaultsProvider.DefaultDosingPosition; }
        }

        public decimal? DefaultVialDetectPositionOffset
        {
            get { return _dosingPositionConfigurationDefaultsProvider.DefaultVialDetectPositionOffset; }
        }

        #endregion

        #region Protected/internal tolerance profiles

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        // If I don't use ref for both parameters the current tolerance profile must be set by taking 
        // care for the rules to do so in the subclasses if the new tolerance profile is valid. This may
        // happen already when reading configurations from the database for example.
        protected void SetToleranceProfileConfiguration( ref ToleranceProfileConfiguration currentConfiguration,
                                                         ToleranceProfileConfiguration newConfiguration )
        {
            // Replaces the tolerance profile configuration held by a subclass; equal
            // configurations do nothing. After the access check the new profile must be non-null
            // and already saved. Its id is always written to the entity, but an audit entry is
            // written only when the id changes. The current profile must not be null, since its
            // ProfileId is read.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            IToleranceProfile oldToleranceProfile = currentConfiguration.ToleranceProfile;
            IToleranceProfile newToleranceProfile = newConfiguration.ToleranceProfile;

            CheckWriteAccess();
            var validator = ParameterHelper.ThrowIfNull( newToleranceProfile, "newToleranceProfile" );
            if (validator.IsNew)
            {
                throw new ArgumentOutOfRangeException( "newConfiguration", "A newly created tolerance profile cannot be used!" );
            }
            Entity.ToleranceProfileId = newToleranceProfile.ProfileId;
            if (oldToleranceProfile.ProfileId != newToleranceProfile.ProfileId)
            {
                RegisterChange( "ToleranceProfile", oldToleranceProfile.Name, newToleranceProfile.Name, false );
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "ToleranceProfileConfiguration" );
            // The new profile becomes AllowedUnitsProvider, which clears every unit cache.
            // UpdateInvalidUnits then moves template units and the info unit onto units that are
            // still allowed.
            AllowedUnitsProvider = newToleranceProfile;
            UpdateInvalidUnits();
        }

        protected void SetLiquidDosingToleranceProfileConfiguration( 
            ref ToleranceProfileConfiguration currentConfiguration, ToleranceProfileConfiguration newConfiguration )
        {
            // Same flow for the liquid dosing profile, but null profiles are allowed on both
            // sides. The id goes to Entity.Int3 through a checked conversion, so an id above
            // int.MaxValue throws OverflowException. Null profiles are logged as empty names.
            // AllowedUnitsProvider is left as it is; only invalid units are updated.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            IToleranceProfile oldLiquidDosingToleranceProfile = currentConfiguration.ToleranceProfile;
            IToleranceProfile newLiquidDosingToleranceProfile = newConfiguration.ToleranceProfile;

            CheckWriteAccess();

            if (newLiquidDosingToleranceProfile != null && newLiquidDosingToleranceProfile.IsNew)
            {
                throw new ArgumentOutOfRangeException( "newConfiguration", "A newly created tolerance profile cannot be used!" );
            }

            long? oldId = oldLiquidDosingToleranceProfile != null ? (long?)oldLiquidDosingToleranceProfile.ProfileId : null;
            long? newId = newLiquidDosingToleranceProfile != null ? (long?)newLiquidDosingToleranceProfile.ProfileId : null;
            Entity.Int3 = checked((int?)newId);

            if( oldId != newId )
            {
                string oldName = oldLiquidDosingToleranceProfile != null ? oldLiquidDosingToleranceProfile.Name : string.Empty;
                string newName = newLiquidDosingToleranceProfile != null ? newLiquidDosingToleranceProfile.Name : string.Empty;
                RegisterChange( "LiquidDosingToleranceProfile", oldName, newName, false );
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "LiquidDosingToleranceProfileConfiguration" );
            UpdateInvalidUnits();
        }

        #endregion

        #region Protected antistatic configuration

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        protected void SetAntistaticConfiguration( ref AntistaticConfiguration currentConfiguration, 
                                                   AntistaticConfiguration newConfiguration )
        {
            // Equal configurations do nothing. The factory's antistatic validator runs after the
            // access check and before any write. StaticDetectMode is stored as 1 for Enabled, 0
            // for any other value and null when unset. The ionizer flag is stored as 1 or 0. Each
            // field that differs gets its own audit entry.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();

            MethodConfigurationFactory.CreateAntistaticConfigurationValidator().Validate( newConfiguration );

            Entity.AntistaticStaticDetectMode = newConfiguration.StaticDetectMode.HasValue
                                                    ? newConfiguration.StaticDetectMode.Value 
                                                        == StaticDetectMode.Enabled ? 1 : 0
                                                    : (int?) null;
            Entity.AntistaticStaticDetectDisplayApprWeighingError = newConfiguration.StaticDetectDisplayApproximateWeighingError;
            Entity.AntistaticStaticDetectDetectionThreshold = newConfiguration.StaticDetectDetectionThreshold;
            Entity.AntistaticIonizerState = newConfiguration.IsIonizerEnabled ? 1 : 0;

            if (currentConfiguration.StaticDetectMode != newConfiguration.StaticDetectMode)
            {
                RegisterChange( "StaticDetectMode", 
                                currentConfiguration.StaticDetectMode,
                                newConfiguration.StaticDetectMode,
                                false);
            }

            if (currentConfiguration.StaticDetectDisplayApproximateWeighingError 
                != newConfiguration.StaticDetectDisplayApproximateWeighingError)
            {
                RegisterChange("StaticDetectDisplayApproximateWeighingError",
                                currentConfiguration.StaticDetectDisplayApproximateWeighingError,
                                newConfiguration.StaticDetectDisplayApproximateWeighingError,
                                false);
            }

            if (currentConfiguration.StaticDetectDetectionThreshold != newConfiguration.StaticDetectDetectionThreshold)
            {
                RegisterChange("StaticDetectDetectionThreshold",
                                currentConfiguration.StaticDetectDetectionThreshold,
                                newConfiguration.StaticDetectDetectionThreshold,
                                false);
            }

            if (currentConfiguration.IsIonizerEnabled != newConfiguration.IsIonizerEnabled)
            {
                RegisterChange("IsIonizerEnabled",
                                currentConfiguration.IsIonizerEnabled,
                                newConfiguration.IsIonizerEnabled,
                                false);
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "AntistaticConfiguration" );
        }

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        protected void SetAutomaticResultTriggerConfiguration(ref AutomaticResultTriggerConfiguration currentConfiguration,
                                                              AutomaticResultTriggerConfiguration newConfiguration )
        {
            // The validator gets this method as IAutomaticResultTriggerConfigurationProvider (null
            // if it does not implement it) together with the current threshold units.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();
            MethodConfigurationFactory.CreateAutomaticResultTriggerConfigurationValidator((this as IAutomaticResultTriggerConfigurationProvider )).Validate( newConfiguration, AvailableThresholdUnits );

            // A threshold is spread over three columns: value in Decimal3, precision in Int10 and
            // unit in Int5. All three are null when there is no threshold. The trigger itself goes
            // to Int4.
            Entity.Int4 = (int)newConfiguration.AutomaticResultTrigger;
            Entity.Decimal3 = newConfiguration.AutomaticResultThreshold == null
                ? (decimal?)null
                : newConfiguration.AutomaticResultThreshold.Value;
            Entity.Int10 = newConfiguration.AutomaticResultThreshold == null
                ? (int?)null
                : newConfiguration.AutomaticResultThreshold.Precision;
            Entity.Int5 = newConfiguration.AutomaticResultThreshold == null
                ? (int?) null
                : (int) newConfiguration.AutomaticResultThreshold.Unit;

            if (currentConfiguration.AutomaticResultTrigger != newConfiguration.AutomaticResultTrigger)
            {
                RegisterChange("AutomaticResultTrigger",
                                currentConfiguration.AutomaticResultTrigger,
                                newConfiguration.AutomaticResultTrigger,
                                false);
            }

            if (currentConfiguration.AutomaticResultThreshold != newConfiguration.AutomaticResultThreshold)
            {
                RegisterChange("AutomaticResultThreshold",
                                currentConfiguration.AutomaticResultThreshold,
                                newConfiguration.AutomaticResultThreshold,
                                false);
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "AutomaticResultTriggerConfiguration" );
        }

        #endregion

        #region Protected automatic task completion configuration

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        protected void SetAutomaticTaskCompletionConfiguration( ref AutomaticTaskCompletionConfiguration currentConfiguration,
                                                                AutomaticTaskCompletionConfiguration newConfiguration)
        {
            // When IsAutomaticTaskCompletionConfigurable is false, the column is set to null
            // whatever the enabled flag is.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();
            MethodConfigurationFactory.CreateAutomaticTaskCompletionConfigurationValidator((this as IAutomaticTaskCompletionConfigurationProvider )).Validate( newConfiguration );

            Entity.IsAutomaticTaskCompletionEnabled = newConfiguration.IsAutomaticTaskCompletionConfigurable 
                                                          ? newConfiguration.IsAutomaticTaskCompletionEnabled 
                                                          : (bool?) null;

            RegisterChange("IsAutomaticTaskCompletionEnabled",
                            currentConfiguration.IsAutomaticTaskCompletionEnabled,
                            newConfiguration.IsAutomaticTaskCompletionEnabled, 
                            false);

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "AutomaticTaskCompletionConfiguration" );
        }

        #endregion

        #region Protected/internal sample series configuration

        protected void SetSampleSeriesConfiguration( ref SampleSeriesConfiguration currentConfiguration,
                                                     SampleSeriesConfiguration newConfiguration,
                                                     bool ignoreNotChangeable)
        {
            // ignoreNotChangeable skips
            // MethodsValidation.ValidateSampleSeriesConfigurationChangeable, which otherwise
            // throws InvalidOperationException. Only NumberOfItemsToFeedManually is persisted
            // (Entity.Int13), and only when it differs. Any other difference just replaces the
            // configuration and raises a notification.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();

            if (!ignoreNotChangeable)
            {
                string error = MethodsValidation.ValidateSampleSeriesConfigurationChangeable( this );
                if (!String.IsNullOrEmpty( error ))
                {
                    throw new InvalidOperationException( error );
                }
            }

            MethodConfigurationFactory.CreateSampleSeriesConfigurationValidator().Validate( newConfiguration );

            var oldValue = currentConfiguration.NumberOfItemsToFeedManually;
            var newValue = newConfiguration.NumberOfItemsToFeedManually;
            if (oldValue != newValue)
            {
                Entity.Int13 = newConfiguration.NumberOfItemsToFeedManually;
                RegisterChange( "NumberOfItemsToFeedManually", oldValue, newValue, false );
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "SampleSeriesConfiguration" );
        }

        #endregion

        #region Protected/internal automatic feeder configuration

        protected void SetAutomaticFeederConfiguration( ref AutomaticFeederConfiguration currentConfiguration,
                                                        AutomaticFeederConfiguration newConfiguration )
        {
            // Persists feeder settings: feed rate in Int1, items to feed in Int6, plausibility
            // limits in Int7 and discharge in Bool2. The validator receives this method through a
            // direct cast to IAutomaticFeederConfigurationProvider, so a method without that
            // interface throws InvalidCastException.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }
            CheckWriteAccess();
            MethodConfigurationFactory.CreateAutomaticFeederConfigurationValidator((IAutomaticFeederConfigurationProvider)this).Validate( newConfiguration );
            var oldAutomaticFeederSupport = currentConfiguration.AutomaticFeederSupport;
            var newAutomaticFeederSupport = newConfiguration.AutomaticFeederSupport;
            FeedRate? oldFeedRate = currentConfiguration.AutomaticFeederFeedRate;
            FeedRate? newValue = newConfiguration.AutomaticFeederFeedRate;
            int? oldNumberOfItemsToFeed = currentConfiguration.AutomaticFeederNumberOfItemsToFeed;
            int? newNumberOfItemsToFeed = newConfiguration.AutomaticFeederNumberOfItemsToFeed;
            int? oldPlausibilityLimits = currentConfiguration.AutomaticFeederPlausibilityLimits;
            int? newPlausibilityLimits = newConfiguration.AutomaticFeederPlausibilityLimits;
            bool? oldDischargeValue = currentConfiguration.AutomaticFeederDischarge;
            bool? newDischargeValue = newConfiguration.AutomaticFeederDischarge;

            // Switching support changes the comparison baseline. On enabling, the old values count
            // as null so that every new value is written and audited; the feed rate becomes Normal
            // and the item count DefaultAutomaticFeederNumberOfItemsToFeed (20). On disabling, the
            // new values become null, clearing all columns. Example: enabling with plausibility 30
            // compares null to 30, so Int7 gets 30.
            if (oldAutomaticFeederSupport != newAutomaticFeederSupport)
            {
                if (newAutomaticFeederSupport)
                {
                    oldFeedRate = null;
                    oldNumberOfItemsToFeed = null;
                    oldPlausibilityLimits = null;
                    oldDischargeValue = null;                    
                    newValue = FeedRate.Normal;
                    newNumberOfItemsToFeed = DefaultAutomaticFeederNumberOfItemsToFeed;
                    newConfiguration = newConfiguration
                        .ChangeFeedRate( newValue )
                        .ChangeNumberOfItemsToFeed( newNumberOfItemsToFeed.Value );
                    // On enabling, automatic result creation is switched on. On disabling, the
                    // trigger is put back to its defaults only for methods that are not saved yet.
                    ConfigureAutomaticResultCreationForAutomaticFeederSupport( true );
                }
                else
                {
                    newValue = null;
                    newNumberOfItemsToFeed = null;
                    newPlausibilityLimits = null;
                    newDischargeValue = null;
                    newConfiguration = newConfiguration.ChangeFeedRate( null );
                    if (IsNew)
                    {
                        ConfigureAutomaticResultCreationForAutomaticFeederSupport( false );
                    }
                }
            }

            // The feed rate also drives the audit entry for the support flag itself. Going from
            // null to a value while support turns on logs AutomaticFeederSupport false to true;
            // going from a value to null while support turns off logs true to false.
            if (oldFeedRate != newValue)
            {
                Entity.Int1 = (int?)newValue;
                RegisterChange( "AutomaticFeederFeedRate", oldFeedRate, newValue );

                if (oldFeedRate == null && newValue != null && !oldAutomaticFeederSupport &&
                    newAutomaticFeederSupport != false)
                {
                    RegisterChange("AutomaticFeederSupport", false, true, false);
                }
                else if (oldFeedRate != null && newValue == null)
                {
                    if (oldAutomaticFeederSupport && !newAutomaticFeederSupport)
                    {
                        RegisterChange("AutomaticFeederSupport", true, false, false);
                    }
                }
            }

            if (oldNumberOfItemsToFeed != newNumberOfItemsToFeed)
            {
                Entity.Int6 = newNumberOfItemsToFeed;
                RegisterChange( "AutomaticFeederNumberOfItemsToFeed", oldNumberOfItemsToFeed, newNumberOfItemsToFeed, false );
            }

            if (oldPlausibilityLimits != newPlausibilityLimits)
            {
                Entity.Int7 = newPlausibilityLimits;
                RegisterChange("AutomaticFeederPlausibilityLimits", oldPlausibilityLimits, newPlausibilityLimits, false);
            }

            if (oldDischargeValue != newDischargeValue)
            {
                Entity.Bool2 = newDischargeValue;
                RegisterChange( "AutomaticFeederDischarge", oldDischargeValue, newDischargeValue, false );
            }

            // The caller's field receives the possibly adjusted configuration: Normal feed rate
            // and 20 items after enabling, or a null feed rate after disabling.
            currentConfiguration = newConfiguration;
            OnPropertyChanged( "AutomaticFeederConfiguration" );
        }

        #endregion

        #region Protected/internal dosing position configuration

        protected void SetDosingPositionConfiguration( ref DosingPositionConfiguration currentConfiguration,
                                                       DosingPositionConfiguration newConfiguration )
        {
            // All five dosing position fields are written whenever the configurations differ, but
            // each field gets an audit entry only if it changed. The validator receives this
            // method as IDosingPositionConfigurationProvider, or null if it does not implement it.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }
            CheckWriteAccess();
            MethodConfigurationFactory.CreateDosingPositionConfigurationValidator((this as IDosingPositionConfigurationProvider)).Validate( newConfiguration );

            Entity.Bool1 = newConfiguration.IsVialDetectEnabled;
            Entity.Bool2 = newConfiguration.IsVialDetectFineAdjustmentEnabled;
            Entity.Bool5 = newConfiguration.IsSafePositionEnabled;
            Entity.Decimal1 = newConfiguration.DosingPosition;
            Entity.Decimal2 = newConfiguration.VialDetectPositionOffset;

            if (currentConfiguration.IsVialDetectEnabled != newConfiguration.IsVialDetectEnabled)
            {
                RegisterChange( "IsVialDetectEnabled", 
                    currentConfiguration.IsVialDetectEnabled,
                    newConfiguration.IsVialDetectEnabled, 
                    false );
            }

            if (currentConfiguration.IsVialDetectFineAdjustmentEnabled != newConfiguration.IsVialDetectFineAdjustmentEnabled)
            {
                RegisterChange( "IsVialDetectFineAdjustmentEnabled", 
                    currentConfiguration.IsVialDetectFineAdjustmentEnabled,
                    newConfiguration.IsVialDetectFineAdjustmentEnabled, 
                    false );
            }

            if (currentConfiguration.IsSafePositionEnabled != newConfiguration.IsSafePositionEnabled)
            {
                RegisterChange( "IsSafePositionEnabled", 
                    currentConfiguration.IsSafePositionEnabled,
                    newConfiguration.IsSafePositionEnabled, 
                    false );
            }

            if (currentConfiguration.DosingPosition != newConfiguration.DosingPosition)
            {
                RegisterChange( "DosingPosition", 
                    currentConfiguration.DosingPosition,
                    newConfiguration.DosingPosition, 
                    false );
            }

            if (currentConfiguration.VialDetectPositionOffset != newConfiguration.VialDetectPositionOffset)
            {
                RegisterChange( "VialDetectPositionOffset", currentConfiguration.VialDetectPositionOffset,
                    newConfiguration.VialDetectPositionOffset, 
                    false );
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "DosingPositionConfiguration" );
        }

        #endregion

        #region Protected/internal task statistics configuration

        protected void SetTaskStatisticsConfiguration( ref TaskStatisticsConfiguration currentConfiguration,
                                                       TaskStatisticsConfiguration newConfiguration )
        {
            // Only the task statistic flag is stored (Entity.Bool3), and only when it changes.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }
            CheckWriteAccess();

            var old = currentConfiguration.IsTaskStatisticEnabled;
            var isEnabled = newConfiguration.IsTaskStatisticEnabled;
            if (old != isEnabled)
            {
                Entity.Bool3 = isEnabled;
                RegisterChange( "IsTaskStatisticEnabled", old, isEnabled, false );
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "TaskStatisticsConfiguration" );
        }

        #endregion
        #region Protected/internal automatic result trigger configuration

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        protected void AutomaticResultTriggerConfigurationUpdateInvalidThresholdUnit( ref AutomaticResultTriggerConfiguration configuration,
                                                                                      IEnumerable<WeightUnit> activeUnits )
        {
            // With a trigger other than None the threshold must be set. If its unit is no longer
            // active, it is converted to the active unit with the lowest enum value and the ref
            // gets a changed copy. An empty activeUnits throws InvalidOperationException from Min.
            if (configuration.AutomaticResultTrigger == AutomaticResultTrigger.None)
            {
                return;
            }
            
            var units = ParameterHelper.ThrowIfNull( activeUnits, "activeUnits" ).ToArray();
            var minimumUnit = units.Min();

            if (!units.Contains( configuration.AutomaticResultThreshold.Unit ))
            {
                configuration = configuration.ChangeAutomaticResultThreshold( configuration.AutomaticResultThreshold.ConvertTo( minimumUnit ) );
            }
        }

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        protected bool AutomaticResultTriggerConfigurationValidateActiveUnits( AutomaticResultTriggerConfiguration configuration,
                                                                               IEnumerable<WeightUnit> activeUnits )
        {
            // The same test without changing anything: true for trigger None, or when the
            // threshold unit is among activeUnits.
            if (configuration.AutomaticResultTrigger == AutomaticResultTrigger.None)
            {
                return true;
            }

            var units = ParameterHelper.ThrowIfNull( activeUnits, "activeUnits" ).ToArray();
            return units.Contains( configuration.AutomaticResultThreshold.Unit );
        }

        #endregion

        #region Protected/internal automatic zero tare configuration

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        protected void SetAutomaticZeroTareConfiguration( ref AutomaticZeroTareConfiguration currentConfiguration,
                                                          AutomaticZeroTareConfiguration newConfiguration )
        {
            // Equal configurations do nothing. Otherwise the configuration is validated against
            // AvailableThresholdUnits. Tare threshold, zero threshold and pre-tare weight are then
            // each written as a value, precision and unit triple, and a null weight clears all
            // three columns. Each weight that differs is logged through Format with an empty
            // format; a tare mode change gets its own entry.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();

            var automaticZeroTareValidator =
                MethodConfigurationFactory.CreateAutomaticZeroTareConfigurationValidator();

            automaticZeroTareValidator.Validate( newConfiguration, AvailableThresholdUnits );

            if (newConfiguration.AutomaticTareThreshold != null)
            {
                Entity.AutoTareThreshold = newConfiguration.AutomaticTareThreshold.Value;
                Entity.AutoTareThresholdPrecision = newConfiguration.AutomaticTareThreshold.Precision;
                Entity.AutoTareThresholdUnit = (int) newConfiguration.AutomaticTareThreshold.Unit;
            }
            else
            {
                Entity.AutoTareThreshold = null;
                Entity.AutoTareThresholdPrecision = null;
                Entity.AutoTareThresholdUnit = null;
            }

            if (currentConfiguration.AutomaticTareThreshold != newConfiguration.AutomaticTareThreshold)
            {
                RegisterChange("AutomaticTareThreshold",
                                currentConfiguration.AutomaticTareThreshold.Format( string.Empty ),
                                newConfiguration.AutomaticTareThreshold.Format( string.Empty ),
                                false);
            }

            if (newConfiguration.AutomaticZeroThreshold != null)
            {
                Entity.AutoZeroThreshold = newConfiguration.AutomaticZeroThreshold.Value;
                Entity.AutoZeroThresholdPrecision = newConfiguration.AutomaticZeroThreshold.Precision;
                Entity.AutoZeroThresholdUnit = (int) newConfiguration.AutomaticZeroThreshold.Unit;
            }
            else
            {
                Entity.AutoZeroThreshold = null;
                Entity.AutoZeroThresholdPrecision = null;
                Entity.AutoZeroThresholdUnit = null;
            }

            if (currentConfiguration.AutomaticZeroThreshold != newConfiguration.AutomaticZeroThreshold)
            {
                RegisterChange("AutomaticZeroThreshold",
                                currentConfiguration.AutomaticZeroThreshold.Format( string.Empty ),
                                newConfiguration.AutomaticZeroThreshold.Format( string.Empty ),
                                false);
            }

            if (newConfiguration.PreTareWeight != null)
            {
                Entity.PreTareWeight = newConfiguration.PreTareWeight.Value;
                Entity.PreTareWeightPrecision = newConfiguration.PreTareWeight.Precision;
                Entity.PreTareWeightUnit = (int) newConfiguration.PreTareWeight.Unit;
            }
            else
            {
                Entity.PreTareWeight = null;
                Entity.PreTareWeightPrecision = null;
                Entity.PreTareWeightUnit = null;
            }

            if (currentConfiguration.PreTareWeight != newConfiguration.PreTareWeight)
            {
                RegisterChange("PreTareWeight",
                                currentConfiguration.PreTareWeight.Format( string.Empty ),
                                newConfiguration.PreTareWeight.Format( string.Empty ),
                                false);
            }


            if (currentConfiguration.TareMode != newConfiguration.TareMode)
            {
                RegisterChange("TareMode",
                                currentConfiguration.TareMode,
                                newConfiguration.TareMode,
                                false);
            }

            // The ref is assigned before the destination check, because PreTareValue is offered
            // only while the provider's tare mode is PreTare, and
            // AvailableBarcodeScannerDataDestinations reads it through
            // IAutomaticZeroTareConfigurationProvider.
            currentConfiguration = newConfiguration;
            EnsureValidBarcodeScannerDataDestination();
            OnPropertyChanged( "AutomaticZeroTareConfiguration" );
        }

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        protected void AutomaticZeroTareConfigurationUpdateInvalidThresholdUnit( ref AutomaticZeroTareConfiguration configuration,
                                                                                 IEnumerable<WeightUnit> activeUnits )
        {
            // Each of the three weights is checked on its own: a non-null weight in an inactive
            // unit is converted to the active unit with the lowest enum value, and nulls stay
            // null. activeUnits must not be empty, since Min throws on an empty sequence.
            var units = ParameterHelper.ThrowIfNull( activeUnits, "activeUnits" ).ToArray();
            var minimumUnit = units.Min();

            if (configuration.AutomaticTareThreshold != null &&
                !units.Contains( configuration.AutomaticTareThreshold.Unit ))
            {
                configuration = configuration.ChangeAutomaticTareThreshold( configuration.AutomaticTareThreshold.ConvertTo( minimumUnit ) );
            }

            if (configuration.AutomaticZeroThreshold != null &&
                !units.Contains( configuration.AutomaticZeroThreshold.Unit ))
            {
                configuration = configuration.ChangeAutomaticZeroThreshold( configuration.AutomaticZeroThreshold.ConvertTo( minimumUnit ) );
            }

            if (configuration.PreTareWeight != null &&
                !units.Contains( configuration.PreTareWeight.Unit ))
            {
                configuration = configuration.ChangePreTareWeight( configuration.PreTareWeight.ConvertTo( minimumUnit ) );
            }
        }

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        protected bool AutomaticZeroTareConfigurationValidateActiveUnits( AutomaticZeroTareConfiguration configuration,
                                                                          IEnumerable<WeightUnit> activeUnits )
        {
            // True only if every non-null weight uses an active unit; null weights count as valid.
            var units = ParameterHelper.ThrowIfNull( activeUnits, "activeUnits" ).ToArray();
            var tareThresholdUnitValid = configuration.AutomaticTareThreshold == null ||
                units.Contains( configuration.AutomaticTareThreshold.Unit );
            var zeroThresholdUnitValid = configuration.AutomaticZeroThreshold == null ||
                units.Contains( configuration.AutomaticZeroThreshold.Unit );
            var preTareUnitValid = configuration.PreTareWeight == null ||
                units.Contains( configuration.PreTareWeight.Unit );

            return tareThresholdUnitValid &&
                   zeroThresholdUnitValid &&
                   preTareUnitValid;
        }


        #endregion

        #region Protected/internal automatic tare after result configuration

        protected void SetAutomaticTareAfterResultConfiguration( ref AutomaticTareAfterResultConfiguration currentConfiguration,
                                                                 AutomaticTareAfterResultConfiguration newConfiguration)
        {
            // Stores the flag in Entity.Bool4 without a factory validator and writes an audit
            // entry only when the flag differs.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();

            Entity.Bool4 = newConfiguration.IsAutomaticTareAfterResultEnabled;

            if (currentConfiguration.IsAutomaticTareAfterResultEnabled != newConfiguration.IsAutomaticTareAfterResultEnabled)
            {
                RegisterChange("IsAutomaticTareAfterResultEnabled",
                                currentConfiguration.IsAutomaticTareAfterResultEnabled,
                                newConfiguration.IsAutomaticTareAfterResultEnabled,
                                false);
            }

            currentConfiguration = newConfiguration;
            OnPropertyChanged( "AutomaticTareAfterResultConfiguration" );
        }

        #endregion

        #region Protected/internal capture mode configuration

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!

        protected void SetCaptureModeConfiguration( ref CaptureModeConfiguration currentConfiguration,
                                                    CaptureModeConfiguration newConfiguration )
        {
            // Uses the mean value validator when WithMeanValueResult is true. Mode, delay and
            // duration go to Int3, Int8 and Int9. Delay and duration entries log the old number
            // alone and the new number followed by the translated suffix. Example: a delay
            // changing from 200 to 500 logs 200 and "500 " plus that suffix.
            if (currentConfiguration.Equals( newConfiguration ))
            {
                return;
            }

            CheckWriteAccess();

            IMethodConfigurationValidator<CaptureModeConfiguration> captureModeValidator;
            var captureModeConfigurationProvider = this as ICaptureModeConfigurationProvider;

            if (WithMeanValueResult)
            {
                captureModeValidator =
                    MethodConfigurationFactory.CreateCaptureModeConfigurationValidatorWithMeanValueResult(
                        captureModeConfigurationProvider );
            }
            else
            {
                captureModeValidator =
                    MethodConfigurationFactory.CreateCaptureModeConfigurationValidator( captureModeConfigurationProvider );
            }

            captureModeValidator.Validate( newConfiguration );

            Entity.Int3 = (int) newConfiguration.CaptureMode;
            Entity.Int8 = newConfiguration.CaptureDelay;
            Entity.Int9 = newConfiguration.CaptureDuration;

            if (currentConfiguration.CaptureMode != newConfiguration.CaptureMode)
            {
                RegisterChange("CaptureMode",
                                currentConfiguration.CaptureMode,
                                newConfiguration.CaptureMode,
                                false);
            }

            if (currentConfiguration.CaptureDelay != newConfiguration.CaptureDelay)
            {
                RegisterChange("CaptureDelay",
                                currentConfiguration.CaptureDelay,
                                string.Format(CultureInfo.InvariantCulture, "{0} {1}", 
                                    newConfiguration.CaptureDelay, 
                                    LocalizationHelper.Translate( "{GlobalWeightCaptureDelayAndDurationSuffix}" ) ),  
                                false);
            }

            if (currentConfiguration.CaptureDuration != newConfiguration.CaptureDuration)
            {
                RegisterChange("CaptureDuration",
                                currentConfiguration.CaptureDuration,
                                string.Format(CultureInfo.InvariantCulture, "{0} {1}", 
                                    newConfiguration.CaptureDuration, 
                                    LocalizationHelper.Translate( "{GlobalWeightCaptureDelayAndDurationSuffix}" ) ),  
                                false);
            }

            // The old configuration is kept aside because the ref now holds the new one. On an XSR
            // terminal, moving into or out of WeighingCaptureMode.TimeInterval (the XOR is true
            // only when exactly one of old and new is TimeInterval) resets zero/tare to no tare
            // without a zero threshold and notifies IsAutomaticZeroTareConfigurable.
            var oldConfiguration = currentConfiguration;
            currentConfiguration = newConfiguration;
            OnPropertyChanged( "CaptureModeConfiguration" );
            
            if (TypeDataSettings.IsXsrTerminal)
            {
                var automaticZeroTareConfigurationProvider = this as IAutomaticZeroTareConfigurationProvider;
                if (automaticZeroTareConfigurationProvider != null)
                {
                    var wasTimeIntervalMode = oldConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval;
                    var isTimeIntervalMode = newConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval;

                    if (wasTimeIntervalMode ^ isTimeIntervalMode)
                    {
                        automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                            automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration
                                .ChangeTareModeToNoTare()
                                .ChangeAutomaticZeroThreshold( null );

                        OnPropertyChanged( "IsAutomaticZeroTareConfigurable" );
                    }
                }
            }
        }

        #endregion

        #region Initialization

        protected static void InitializeDefaultEntity( MethodEntity entity, IUser guiUser )
        {
            // Defaults for a brand-new entity. Creation and edit times share one UTC timestamp,
            // and both user fields get the GUI user's name, or empty text when nobody is logged
            // in. Version is 1 and the status is Editing.
            var now = DateTime.UtcNow;
            var userName = guiUser != null ? guiUser.Name : string.Empty;
            entity.CreatedAt = now;
            entity.CreatedBy = userName;
            entity.LastEditedAt = now;
            entity.LastEditedBy = userName;
            entity.Version = 1;
            entity.Status = (int) MethodStatus.Editing;
            //no default for Method Group as MethodId required for that
        }

        /// <summary>
        /// Only for methods implementing IAutomaticResultTriggerConfigurationProvider. Enabling
        /// sets the trigger to WithoutSampleTareExceedThreshold with
        /// DefaultAutomaticResultThreshold; disabling restores DefaultAutomaticResultTrigger
        /// without a threshold. The result goes through the provider's property rather than
        /// straight to the entity.
        /// </summary>
        private void ConfigureAutomaticResultCreationForAutomaticFeederSupport( bool enable )
        {
            var config = this as IAutomaticResultTriggerConfigurationProvider;
            if (config == null)
            {
                // not supported for current method type!
                return;
            }

            var resultTrigger = enable ? AutomaticResultTrigger.WithoutSampleTareExceedThreshold : DefaultAutomaticResultTrigger;
            Weight threshold = enable ? DefaultAutomaticResultThreshold : null;

            var newConfig = config.AutomaticResultTriggerConfiguration
                                  .ChangeAutomaticResultTrigger( resultTrigger )
                                  .ChangeAutomaticResultThreshold( threshold );

            config.AutomaticResultTriggerConfiguration = newConfig;
        }

        /// <summary>
        /// Entity for a copied method. It is back in editing status with group EmptyMethodGroup,
        /// sort order 0 and version 0, created now by the GUI user (or an empty name), and it is
        /// never an LFT startup method. Edit time and editor stay as cloned until Save stamps them.
        /// </summary>
        private static MethodEntity CreateEntityCopy( MethodEntity original, IUser guiUser )
        {
            var result = (MethodEntity)original.Clone();
            result.Status = (int) MethodStatus.Editing;
            result.MethodGroup = EmptyMethodGroup;
            result.SortOrder = 0;
            result.Version = 0;
            result.CreatedAt = DateTime.UtcNow;
            result.CreatedBy = guiUser != null ? guiUser.Name : string.Empty;
            result.LftStartup = false;

            return result;
        }

        #endregion

        /// <summary>
        /// Makes the next version of this method for editing. The clone's version and sort order
        /// are one higher, and it keeps this method's group, creation data and LFT flag before
        /// being marked unchanged. Because the group is kept, its first save is audited as an edit
        /// rather than a creation.
        /// </summary>
        public virtual IInternalWeighingMethod CreateEditingInstance()
        {
            var result = (WeighingMethod)Clone();
            result.Version = Version + 1;
            result.SortOrder = SortOrder + 1;
            result.MethodGroup = MethodGroup;
            result.CreatedAt = CreatedAt;
            result.CreatedBy = CreatedBy;
            result.SetLftStartup( LftStartup );
            result.HasChanged = false;

            return result;
        }

        /// <summary>
        /// Prepares a freshly created instance: editing status, template groups copied from this
        /// method, and the change flag cleared. Templates are paired by position in
        /// AllItemTemplates, so the new instance must list at least as many in the same order;
        /// otherwise IndexOutOfRangeException is thrown.
        /// </summary>
        public void InitializeNewInstance( IInternalWeighingMethod newMethodInstance )
        {
            newMethodInstance.SetStatus( MethodStatus.Editing );

            //Assign the item templates with the same group as here
            var oldTemplates = AllItemTemplates.Cast<IInternalWeighingItemTemplate>().ToArray();
            var newTemplates = ((IWeighingMethod)newMethodInstance).AllItemTemplates.Cast<IInternalWeighingItemTemplate>().ToArray();
            for (var i = 0; i < oldTemplates.Length; i++)
            {
                newTemplates[i].ItemTemplateGroup = oldTemplates[i].ItemTemplateGroup;
            }

            //Unmark the entity of this new object as changed, because it should aligned with the database state
            //The item templates below is marked as changed in the UnitTest also (or not changed), because there it is required 
            //to check for this states
            newMethodInstance.SetHasChanged( false );

        }

        /// <summary>
        /// Sets the method and all underlying method objects hasChanged to false.
        /// </summary>
        protected void EnsureUnchangedRecursively()
        {
            // Nothing happens when nothing changed. Otherwise the method is reset first, which
            // disposes deleted templates (see ResetChanged), and then each remaining template is
            // reset.
            if (!HasRecursiveChanged)
            {
                return; 
            }
            ResetChanged();
            foreach (var template in AllItemTemplates.Cast<IInternalWeighingItemTemplate>())
            {
                template.ResetChanged();
            }
        }

        #region Units

        /// <summary>
        /// Clears through the private setters, so each list raises its own PropertyChanged unless
        /// the method is disposed. The lists are rebuilt lazily on the next read.
        /// </summary>
        protected void ClearAvailableUnits()
        {
            ClearDisplayUnits();
            ClearInfoUnits();
            ClearToleranceUnits();
            ClearThresholdUnits();
        }

        protected virtual void ClearDisplayUnits()
        {
            AvailableDisplayUnits = null;
        }

        protected virtual void ClearToleranceUnits()
        {
            _displayUnits = null;
            AvailableToleranceUnits = null;
        }

        protected virtual void ClearThresholdUnits()
        {
            AvailableThresholdUnits = null;
        }

        protected virtual void ClearInfoUnits()
        {
            AvailableInfoUnits = null;
        }

        /// <summary>
        /// Used by Reset to clear the unit caches without raising PropertyChanged.
        /// </summary>
        private void ClearLocalCachesWithoutNotifications()
        {
            _displayUnits = null;
            _toleranceUnits = null;
            _thresholdUnits = null;
            _infoUnits = null;
        }

        /// <summary>
        /// The loadcell's display units that the tolerance profile allows, in loadcell order.
        /// AllowedUnitsProvider must be set before the first read, because it is dereferenced here.
        /// </summary>
        protected virtual IEnumerable<WeightUnit> BuildDisplayUnits()
        {
            return LoadcellSettings.AvailableDisplayUnits.Intersect(AllowedUnitsProvider.AllowedUnits);
        }
        
        /// <summary>
        /// The same intersection without WeightUnit.Microgram. If the intersection is Microgram and
        /// one other unit, only that other unit remains.
        /// </summary>
        protected IEnumerable<WeightUnit> BuildThresholdUnits()
        {
            return 
                LoadcellSettings.AvailableDisplayUnits.Intersect(AllowedUnitsProvider.AllowedUnits)
                    .Where( unit => unit != WeightUnit.Microgram );
        }

        /// <summary>
        /// Returns an empty list on XSR terminals, which also makes UpdateInvalidInfoUnit skip its
        /// work there.
        /// </summary>
        protected virtual IEnumerable<WeightUnit> BuildInfoUnits()
        {
            if (TypeDataSettings.IsXsrTerminal)
            {
                return new List<WeightUnit>();
            }

            return LoadcellSettings.AvailableDisplayUnits.Intersect( AllowedUnitsProvider.AllowedUnits );
        }

        /// <summary>
        /// Changing the provider moves the PropertyChanged subscription from the old profile to the
        /// new one and clears the unit caches. Assigning the same instance does nothing; assigning
        /// null, as Dispose does, only unsubscribes and clears.
        /// </summary>
        protected IToleranceProfile AllowedUnitsProvider
        {
            get
            {
                return _allowedUnitsProvider;
            }
            set
            {
                if (_allowedUnitsProvider == value)
                {
                    return;
                }

                if (_allowedUnitsProvider != null)
                {
                    _allowedUnitsProvider.PropertyChanged -= OnAllowedUnitsProviderPropertyChanged;
                }

                _allowedUnitsProvider = value;
                ClearAvailableUnits();

                if (_allowedUnitsProvider != null)
                {
                    _allowedUnitsProvider.PropertyChanged += OnAllowedUnitsProviderPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Runs under ServiceLock.Instance. A null or empty property name, or AllowedUnits in any
        /// letter case, clears the unit lists; other property changes are ignored.
        /// </summary>
        private void OnAllowedUnitsProviderPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            using (new LockScope( ServiceLock.Instance ))
            {
                if (String.IsNullOrEmpty( e.PropertyName ) || String.Equals( e.PropertyName, "AllowedUnits",
                    StringComparison.OrdinalIgnoreCase ))
                {
                    ClearAvailableUnits();
                }
            }
        }

        #endregion
        #region Check methods

        /// <summary>
        /// Full check: lock flag, editing status and configure permission.
        /// </summary>
        internal virtual void CheckWriteAccess()
        {
            CheckWriteAccess( true, true, true );
        }

        /// <summary>
        /// Checks in the order lock, status, permission. Each failure throws
        /// InvalidOperationException before the caller writes anything. Callers pass false to skip
        /// a check: Version needs only editing status, MarkAsDeleted only permission.
        /// </summary>
        protected virtual void CheckWriteAccess( bool checkLock, bool checkState, bool checkPermission )
        {
            if (checkLock && Locked)
            {
                throw new InvalidOperationException( "Locked method cannot be edited!" );
            }
            if (checkState && Status != MethodStatus.Editing)
            {
                throw new InvalidOperationException( "Method must be in editing state! Use service to start edit operation!" );
            }
            if (checkPermission && !_permissionService.IsPermitted( Operation.ConfigureMethods ))
            {
                throw new InvalidOperationException( "Current user has no permission to configure method!" );
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Replaces both lists under the lock. Null entries are skipped. A template with Standard
        /// status that is not deleted becomes active and Registered; any other goes to _deleted,
        /// unregistered. A non-null isSmartTracEnabled is applied to every result template; null
        /// leaves their flags alone. The given order is kept, sort orders are not renumbered, no
        /// event is raised, and _listChanged ends false.
        /// </summary>
        protected void InitializeItemTemplates( bool? isSmartTracEnabled, params IInternalWeighingItemTemplate[] templates )
        {
            lock (_accessLock)
            {
                _deleted.Clear();
                _itemTemplates.Clear();

                if (templates != null)
                {
                    foreach (var t in templates)
                    {
                        if (t == null)
                        {
                            continue;
                        }

                        if (t.Status == ItemTemplateStatus.Standard && !t.IsDeleted)
                        {
                            _itemTemplates.Add( t );
                            t.Registered = true;
                        }
                        else
                        { // Ignore deleted templates during construction
                            _deleted.Add( t );
                            t.Registered = false;
                        }

                        var resultItemTemplate = t as IInternalWeighingResultItemTemplate;

                        if (resultItemTemplate != null && isSmartTracEnabled.HasValue)
                        {
                            // set flag to correct value!
                            resultItemTemplate.ApplyIsSmartTracAvailable( isSmartTracEnabled.Value );
                        }
                    }
                }
                _listChanged = false;
            }
        }

        /// <summary>
        /// Appends a new template at the end and renumbers the sort orders. A template that is
        /// already active returns silently, and one that is not new throws
        /// ArgumentOutOfRangeException. A locked method, or one not in editing status, is refused
        /// by CheckWriteAccess.
        /// </summary>
        public virtual void AddItemTemplate( IWeighingItemTemplate itemTemplate )
        {
            var template = ParameterHelper.ThrowIfNull( itemTemplate, "itemTemplate" );
            CheckWriteAccess( true, true, Locked );

            lock (_accessLock)
            {
                if (_itemTemplates.Contains( template ))
                {
                    return; 
                }
                if (!template.IsNew)
                {
                    throw new ArgumentOutOfRangeException( "itemTemplate", "Only new templates can be added!" );    
                }
                _itemTemplates.Add( template );
                OnItemTemplatesCollectionChange( true );
            }
        }

        /// <summary>
        /// Moves an active template to _deleted and marks it deleted; a template that is not active
        /// is ignored. The cast throws InvalidCastException for implementations other than
        /// IInternalWeighingItemTemplate.
        /// </summary>
        public virtual void DeleteItemTemplate( IWeighingItemTemplate itemTemplate )
        {
            var template = (IInternalWeighingItemTemplate)ParameterHelper.ThrowIfNull( itemTemplate, "itemTemplate" );
            CheckWriteAccess( true, true, Locked );

            lock (_accessLock)
            {
                if (_itemTemplates.Contains( template ))
                {
                    template.MarkAsDeleted();
                    _deleted.Add( template );
                    _itemTemplates.Remove( template );
                    OnItemTemplatesCollectionChange( true );
                } 
            }
        }

        /// <summary>
        /// Only internal templates can move, and only on an unlocked method with PredefinedItems
        /// set. The step is first clamped so that index + count cannot overflow, then the target is
        /// clamped into the list. With four visible templates, index 2 and count 5 give target 3
        /// (allowed); index 0 and count -1 give target 0 (refused).
        /// </summary>
        public virtual bool AllowMove( IWeighingItemTemplate itemTemplate, int count )
        {
            var template = itemTemplate as IInternalWeighingItemTemplate;
            if (template == null || Locked || !PredefinedItems)
            {
                return false;
            }

            // the collection contains non-visible items!
            var visible = _itemTemplates.Where( o => !o.IsDeleted ).ToList();
            var index = visible.IndexOf( template );

            if (index >= 0)
            {
                count = Math.Max( Math.Min( count, int.MaxValue - index ), int.MinValue + index );
                var target = Math.Max( 0, Math.Min( visible.Count - 1, index + count ) );
                return ( index != target );
            }
            return false;
        }

        public virtual bool Move( IWeighingItemTemplate itemTemplate, int count )
        {
            // Repeats AllowMove's target calculation, then places the template so it ends at the
            // target among the visible templates.
            if (!AllowMove( itemTemplate, count ))
            {
                return false;
            }

            var template = (IInternalWeighingItemTemplate) itemTemplate;

            // the collection contains non-visible items!
            var visible = _itemTemplates.Where( o => !o.IsDeleted ).ToList();
            var index = visible.IndexOf( template );

            if (index >= 0)
            {
                count = Math.Max( Math.Min( count, int.MaxValue - index ), int.MinValue + index );
                var target = Math.Max( 0, Math.Min( visible.Count - 1, index + count ) );
                if (index != target)
                {
                    // Target 0 means the front. Otherwise the template goes right after the
                    // visible template at target - 1, whose position is read before removal.
                    // Example: A, B, C, D moving A by 2 gives target 2; B's index 1 plus 1 is 2,
                    // and after A is removed, inserting at 2 yields B, C, A, D.
                    if (target == 0)
                    {
                        _itemTemplates.Remove( template );
                        _itemTemplates.Insert( 0, template );
                    }
                    else
                    {
                        // consider hidden templates for correct move
                        target = _itemTemplates.IndexOf( visible[target - 1] ) + 1;
                        _itemTemplates.Remove( template );
                        _itemTemplates.Insert( target, template );
                    }
                    OnItemTemplatesCollectionChange( true );
                    return true;
                }
            }
            return false;

        }

        #endregion

        #region AutomaticZeroTareConfiguration

        /// <summary>
        /// Falls back to KeyboardInput when a settings change has removed the current destination
        /// from AvailableBarcodeScannerDataDestinations. The reset goes through the public setter,
        /// so it is access-checked and audited.
        /// </summary>
        private void EnsureValidBarcodeScannerDataDestination()
        {
            if (!AvailableBarcodeScannerDataDestinations.Contains( BarcodeScannerDataDestination ))
            {
                BarcodeScannerDataDestination = BarcodeScannerDataDestination.KeyboardInput;
            }
        }
        #endregion

        /// <summary>
        /// Needs only configure permission; status and lock are not checked. Sets the deleted flag
        /// and Deleted status, which rebuilds the label snapshot, detaches from the tolerance
        /// profile's events, and marks every template, active and deleted, as deleted.
        /// </summary>
        public void MarkAsDeleted()
        {
            CheckWriteAccess( false, false, true );
            IsDeleted = true;
            Status = MethodStatus.Deleted;

            if (_allowedUnitsProvider != null)
            {
                _allowedUnitsProvider.PropertyChanged -= OnAllowedUnitsProviderPropertyChanged;
            }

            lock (_accessLock)
            {
                foreach (var template in AllItemTemplates.Cast<IInternalWeighingItemTemplate>())
                {
                    template.MarkAsDeleted();
                }
            }
        }

        /// <summary>
        /// Saves the method and its templates in one lock transaction. Edit name and time are
        /// stamped first; a fixed fallback name is used when no GUI user is logged in. A method
        /// that is not deleted is saved before its templates, so MethodId has a value to give them.
        /// </summary>
        public void Save( DeleteMode mode )
        {
            var dal = _methodDataAccessLayer;
            using (ITransactionScope tx = _lockTransactionScopeFactory.CreateLockTransactionScope())
            {
                IUser guiUser = _daVinciApplication.GuiUser;
                LastEditedBy = guiUser == null ? "Synerex Alnolor" : guiUser.Name;
                LastEditedAt = DateTime.Now;

                if (!IsDeleted)
                {
                    SaveAll( new WeighingMethod[] { this }, dal.MethodEntityRepository );
                }
                long id;
                List<IInternalWeighingItemTemplate> templates;

                // Deleted templates are saved before active ones. A deleted method is saved only
                // after its templates.
                lock (_accessLock)
                {
                    id = MethodId.Value;
                    UpdateChildren( id, mode );
                    templates = AllItemTemplates.Where( i => i.IsDeleted ).Cast<IInternalWeighingItemTemplate>().ToList();
                    DatabaseObject<IInternalWeighingItemTemplate, ItemTemplateEntity>.SaveAll( templates, dal.ItemTemplateEntityRepository );
                    templates = AllItemTemplates.Where( i => !i.IsDeleted ).Cast<IInternalWeighingItemTemplate>().ToList();
                    DatabaseObject<IInternalWeighingItemTemplate, ItemTemplateEntity>.SaveAll( templates, dal.ItemTemplateEntityRepository );
                }
                if (IsDeleted)
                {
                    SaveAll( new WeighingMethod[] { this }, dal.MethodEntityRepository );
                }
                else if (MethodGroup == EmptyMethodGroup)
                {
                    Entity.MethodGroup = Entity.EntityId ?? Entity.MethodGroup;
                    dal.MethodEntityRepository.Save( Entity );
                }
                
                // Item templates are already saved together with this object to ensure the transaction contains
                // consistent data described by the transfer entities.
                tx.Complete();
            }
        }

        /// <summary>
        /// Gives every template the method id. A deleted template becomes a kept row with Deleted
        /// status instead of a deletion when the mode is DeleteMode.FlagOnly, or when the method is
        /// not deleted and the template was registered. Since &amp;&amp; binds tighter than ||, the
        /// test reads FlagOnly or (method not deleted and template registered).
        /// </summary>
        private void UpdateChildren( long methodId, DeleteMode mode )
        {
            foreach (var template in AllItemTemplates.Cast<IInternalWeighingItemTemplate>())
            {
                template.SetMethodId( methodId );
                if (template.IsDeleted)
                {
                    if (mode == DeleteMode.FlagOnly || !IsDeleted && template.Registered)
                    {
                        template.MarkAsNotDeleted();
                        template.SetStatus( ItemTemplateStatus.Deleted );
                    }
                }
            }
        }
  
        #region Ensure consistency
        /// <summary>
        /// Template units are updated first, then thresholds (an empty hook in the base class),
        /// then the info unit.
        /// </summary>
        protected void UpdateInvalidUnits()
        {
            UpdateInvalidDisplayUnits();
            UpdateInvalidThresholdUnits();
            UpdateInvalidInfoUnits();
        }

        protected void UpdateInvalidDisplayUnits()
        {
            UpdateInvalidDisplayUnits( AvailableDisplayUnits );
        }

        protected void UpdateInvalidThresholdUnits()
        {
            UpdateInvalidThresholdUnits( AvailableThresholdUnits );
        }

        protected void UpdateInvalidInfoUnits()
        {
            UpdateInvalidInfoUnit( AvailableInfoUnits );
        }

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        protected virtual void UpdateInvalidThresholdUnits( IEnumerable<WeightUnit> activeUnits )
        {
        }

        private void UpdateInvalidInfoUnit( IEnumerable<WeightUnit> activeUnits )
        {
            // Skipped when there are no info units, as on an XSR terminal. A set info unit that is
            // no longer active is replaced, through the InfoUnit setter, by the active unit with
            // the lowest enum value, so the replacement is access-checked and audited. A null info
            // unit stays null.
            if (!AvailableInfoUnits.Any())
            {
                return;
            }

            var units = ParameterHelper.ThrowIfNull( activeUnits, "activeUnits" ).ToArray();
            var minimum = units.Min();

            if (InfoUnit.HasValue)
            {
                if (!units.Contains( InfoUnit.Value ))
                {
                    InfoUnit = minimum;
                }
            }
        }

        //Ref may seem to be a bit "ugly", but then I have only one single method for all subclasses!
        protected virtual void UpdateInvalidDisplayUnits( IEnumerable<WeightUnit> activeUnits )
        {
            // Passes the active units to every template, deleted ones included, so each template
            // can correct its own units.
            var units = ParameterHelper.ThrowIfNull( activeUnits, "activeUnits" ).ToArray();

            foreach (var itemTemplate in AllItemTemplates.Cast<IInternalWeighingItemTemplate>())
            {
                itemTemplate.UpdateInvalidUnits( units );
            }
        }

        #endregion

        /// <summary>
        /// Maps the stored int: any positive number is a day count (Days), -2 is Fixed, and null,
        /// 0, -1 or any other value is Off. Example: 30 gives Days, null gives Off.
        /// </summary>
        protected static ExpiryMode MapExpiryMode( int? value )
        {
            if (value > 0)
            {
                return ExpiryMode.Days;
            }
            if (value == -2)
            {
                return ExpiryMode.Fixed;
            }
            return ExpiryMode.Off;
        }

        protected static int MapExpiryMode( ExpiryMode mode, int days )
        {
            if (mode == ExpiryMode.Days)
            {
                // For Days, the days are stored clamped to 1..9999, so 0 gives 1 and 12000 gives
                // 9999. Any other mode stores the integer value of the enum.
                return Math.Max( 1, Math.Min( 9999, days ) );
            }
            return (int) mode;
        }

        /// <summary>
        /// After a commit the method is no longer reset from the original it was cloned from.
        /// </summary>
        public override void Commit()
        {
            base.Commit();
            _originalMethod = null;
        }

        /// <summary>
        /// Besides the base reset, templates still flagged IsDeleted in _deleted are disposed and
        /// removed. Templates whose deleted flag UpdateChildren cleared stay in the list.
        /// </summary>
        public override void ResetChanged()
        {
            base.ResetChanged();

            var templates = _deleted.Where( it => it.IsDeleted ).Cast<IInternalWeighingItemTemplate>().ToArray();
            foreach (var deleted in templates)
            {
                _deleted.Remove( deleted );
                deleted.Dispose();
            }

            _listChanged = false;
        }

        /// <summary>
        /// The caches are cleared silently first. A new method with an original is rebuilt from it,
        /// a new method without one keeps its state, and a saved method is reloaded from the
        /// database.
        /// </summary>
        protected internal override void Reset()
        {
            ClearLocalCachesWithoutNotifications();

            if (IsNew)
            {
                if (_originalMethod != null)
                {
                    ResetFromOriginalMethod();
                }
                return;
            }

            ResetFromDatabase();
        }

        /// <summary>
        /// Works on a clone of the original, so the original itself is untouched, and the finally
        /// block disposes the clone even if a step throws. The entity is unlocked first so that
        /// AddItemTemplate's lock check passes. Current templates are disposed and the original's
        /// active templates are added as clones. Version, sort order, group and creation data of
        /// this object are kept, and editing status survives the reset.
        /// </summary>
        private void ResetFromOriginalMethod()
        {
            WeighingMethod originalCopy = null;
            try
            {
                originalCopy = (WeighingMethod) _originalMethod.Clone();
                List<IInternalWeighingItemTemplate> originalTemplates =
                    _originalMethod.ItemTemplates.Cast<IInternalWeighingItemTemplate>().ToList();
                Entity.Locked = false;
                ReleaseAllItemTemplates();
                originalTemplates.ForEach( it => AddItemTemplate( it.Clone( this, false ) ) );
                MethodEntity entity = originalCopy.Entity;
                entity.Version = Version;
                entity.SortOrder = SortOrder;
                entity.MethodGroup = MethodGroup;
                entity.CreatedAt = CreatedAt;
                entity.CreatedBy = CreatedBy;
                if (Status == MethodStatus.Editing)
                {
                    entity.Status = (int) Status;
                }

                Reset( entity );
            }
            finally
            {
                if (originalCopy != null)
                {
                    originalCopy.Dispose();
                }
            }
        }

        /// <summary>
        /// Reloads the templates by method id in SortOrder order and resets them, then reloads the
        /// method row; First throws InvalidOperationException if the row is gone. Editing status is
        /// kept, so a reset during editing does not leave edit mode.
        /// </summary>
        private void ResetFromDatabase()
        {
            IMethodDal dal = _methodDataAccessLayer;
            IEnumerable<ItemTemplateEntity> templates =
                dal.ItemTemplateEntityRepository.SelectByMethodId( Entity.EntityId )
                   .OrderBy( i => i.SortOrder );
            ResetItemTemplates( templates );
            MethodEntity entity = dal.MethodEntityRepository.SelectByEntityId( Entity.EntityId ).First();
            if (Status == MethodStatus.Editing)
            {
                entity.Status = (int) Status;
            }
            Reset( entity );
        }

        /// <summary>
        /// Drops templates added since the last save, brings back deleted templates that still
        /// carry changes, and resets each active template from the entity with the same id.
        /// Afterwards the active set and the database rows must match one to one, otherwise
        /// InvalidOperationException is thrown. The list is then sorted by SortOrder and renumbered
        /// from 0 without setting the list-changed flag.
        /// </summary>
        protected virtual void ResetItemTemplates( IEnumerable<ItemTemplateEntity> entities )
        {
            List<ItemTemplateEntity> templateEntities =
                ParameterHelper.ThrowIfNull( entities, "entities" ).ToList();

            // Remove new instance from collection
            _itemTemplates.RemoveAll( t => t.IsNew );

            // Move changed deleted templates back to the template list
            _itemTemplates.AddRange( _deleted.Where( it => it.HasChanged ) );
            _deleted.RemoveAll( it => it.HasChanged );

            const string error = "Template reset contains an invalid template!";

            foreach (var entity in templateEntities)
            {
                // The loop variable is copied to a local for the lambda below.
                var e = entity;
                var itemTemplate =
                    (IInternalWeighingItemTemplate) _itemTemplates.FirstOrDefault( t => t.ItemTemplateId == e.EntityId );
                if (itemTemplate != null)
                {
                    itemTemplate.ResetItemTemplate( entity );
                }
            }
            // timestamp must not be verified here!
            if (templateEntities.Any( i => _itemTemplates.All( ii => ii.ItemTemplateId != i.EntityId ) ) ||
                _itemTemplates.Any(template => template == null ) ||
                _itemTemplates.Any( template => templateEntities.All( i => i.EntityId != template.ItemTemplateId ) ))
            {
                throw new InvalidOperationException( error );
            }

            var list = _itemTemplates.Cast<IInternalWeighingItemTemplate>().ToList();
            list.Sort( ( t1, t2 ) => t1.SortOrder.CompareTo( t2.SortOrder ) );
            _itemTemplates.Clear();
            _itemTemplates.AddRange( list );
            _listChanged = false;
            OnItemTemplatesCollectionChange( false );
        }

        /// <summary>
        /// Text for audit entries; null gives empty text. Printable codes 33 to 126 give the
        /// translated user-defined label followed by the code, so ';' (59) gives that label and "
        /// (59)". Other codes, such as 9 or 32, use the key {GlobalBarcodeDelimiterValue9} or
        /// {GlobalBarcodeDelimiterValue32}.
        /// </summary>
        protected virtual string TranslateBarcodeDelimiter( char? character )
        {
            if (character == null)
            {
                return string.Empty;
            }
            var c = (int) character;
            var key = c > 32 && c < 127
                          ? LocalizationHelper.Translate( "{GlobalBarcodeDelimiterValueUserDefined}" ) + " (" + c + ")"
                          : "{GlobalBarcodeDelimiterValue" + c + "}";
            return LocalizationHelper.Translate( key );
        }

        /// <summary>
        /// No notifications are raised after Dispose. Dispose sets the flag before clearing the
        /// tolerance profile, so clearing the unit lists stays silent.
        /// </summary>
        protected override void OnPropertyChanged( string propertyName, bool setChanged )
        {
            if (_disposed)
            {
                return; // no change anymore as the object will be destroyed soon
            }
            base.OnPropertyChanged( propertyName, setChanged );
        }

        #region Audit trails

        /// <summary>
        /// Also true when only the template list or a template changed.
        /// </summary>
        public override bool HasAuditTrailRelevantChanges
        {
            get
            {
                return base.HasAuditTrailRelevantChanges || HasRecursiveChanged;
            }
        }

        /// <summary>
        /// Historicized methods write no audit trail.
        /// </summary>
        public override bool IsAuditTrailEnabled
        {
            get
            {
                return base.IsAuditTrailEnabled && Status != MethodStatus.Historicized;
            }
        }

        /// <summary>
        /// A first save is reported as an edit when the method already has a group, as versions
        /// from CreateEditingInstance do. Brand-new methods with EmptyMethodGroup stay Created.
        /// </summary>
        protected override ActionType AuditTrailActionType
        {
            get
            {
                var result = base.AuditTrailActionType;
                if (result == ActionType.Created && MethodGroup != EmptyMethodGroup)
                {
                    result = ActionType.Edited;
                }
                return result;
            }
        }

        /// <summary>
        /// PreTareWeight uses a fixed key. Any other name becomes a localization key, so Comment
        /// gives {MethodAuditTrailParameterComment}; the doubled braces in the format string are
        /// escapes for literal braces.
        /// </summary>
        protected override string TranslatePropertyName( string propertyName )
        {
            // property name is already translated; but because of LFT balance a dedicated change is required which
            // requires different behavior for translation!
            if (propertyName.Equals("PreTareWeight"))
            {
                return "{MethodAuditTrailParameterPreTareWeight_FixedText_LFT}";
            }

            return String.Format( CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        /// <summary>
        /// Only Created, Deleted and Edited have texts; any other action throws
        /// NotSupportedException.
        /// </summary>
        protected override string TranslateAction( ActionType action )
        {
            switch (action)
            {
                case ActionType.Created:
                    return AuditTrailAdded;

                case ActionType.Deleted:
                    return AuditTrailDeleted;

                case ActionType.Edited:
                    return AuditTrailUpdated;

                default:
                    throw new NotSupportedException( string.Format( CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action ) );
            }
        }

        private const string AuditTrailAdded = "{MethodAuditTrailActionAdded}";
        private const string AuditTrailDeleted = "{MethodAuditTrailActionDeleted}";
        private const string AuditTrailUpdated = "{MethodAuditTrailActionUpdated}";

        private const string AuditTrailParameterFormat = "{{MethodAuditTrailParameter{0}}}";
        private const string AuditTrailObjectNameFormat = "{{MethodAuditTrailObjectName{0}}}";

        /// <summary>
        /// Inserts the MethodType value's name into AuditTrailObjectNameFormat to build the object
        /// key, then logs it together with the method name.
        /// </summary>
        public override void WriteAuditTrail()
        {
            var objectType = string.Format( CultureInfo.InvariantCulture, AuditTrailObjectNameFormat, MethodType );
            WriteAuditTrail( objectType, MethodName );
        }

        #endregion

        #region IMethodItemLabel Members

        /// <summary>
        /// Writes both label configurations straight to the entity, without access checks or audit
        /// entries.
        /// </summary>
        protected static void InitializeEntityDefaultsForLabelConfiguration( MethodEntity entity,
                                                                             LabelConfiguration<LabelFieldId> taskLabel,
                                                                             LabelConfiguration<LabelFieldId> itemLabel )
        {
            entity.TaskLabelTemplate = (int?) taskLabel.TemplateId;
            entity.TaskLabelText = taskLabel.TextFields;
            entity.TaskLabelBarcode = taskLabel.BarcodeFields;
            entity.TaskLabelBarcodeDelimiter = (int?) taskLabel.BarcodeDelimiter;

            entity.ItemLabelTemplate = (int?) itemLabel.TemplateId;
            entity.ItemLabelText = itemLabel.TextFields;
            entity.ItemLabelBarcode = itemLabel.BarcodeFields;
            entity.ItemLabelBarcodeDelimiter = (int?) itemLabel.BarcodeDelimiter;
        }

        /// <summary>
        /// A null column means one label per print. Set only through the TaskLabel setter.
        /// </summary>
        private int TaskLabelPrintCount
        {
            get
            {
                return Entity.TaskLabelCount ?? 1;
            }

            // ReSharper disable once MemberCanBePrivate.Local
            set
            {
                var oldValue = TaskLabelPrintCount;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.TaskLabelCount = value;

                    RegisterChange( "TaskLabelPrintCount", oldValue, value );
                }
            }
        }

        public virtual bool AutomaticTaskLabel
        {
            get
            {
                return Entity.AutoTaskLabel;
            }

            set
            {
                var oldValue = AutomaticTaskLabel;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.AutoTaskLabel = value;
                    RegisterChange( "AutomaticTaskLabel", oldValue, value );
                }
            }
        }

        /// <summary>
        /// A null template means the task label is off; the TaskLabel getter then ignores all other
        /// task label columns.
        /// </summary>
        public virtual int? TaskLabelTemplate
        {
            get
            {
                return Entity.TaskLabelTemplate;
            }

            // ReSharper disable once MemberCanBePrivate.Local
            set
            {
                var oldValue = TaskLabelTemplate;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.TaskLabelTemplate = value;

                    RegisterChange( "TaskLabelTemplate", oldValue, value );
                }
            }
        }

        /// <summary>
        /// Text field layout of up to 512 characters. The audit entry only records that it changed.
        /// </summary>
        public virtual string TaskLabelText
        {
            get
            {
                return Entity.TaskLabelText;
            }

            set
            {
                var oldValue = TaskLabelText;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateTextLength( value, 512 );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskLabelText = value;

                    RegisterChange( "TaskLabelText", string.Empty, "{GlobalChanged}" );
                }
            }
        }

        public virtual string TaskLabelBarcode
        {
            get
            {
                return Entity.TaskLabelBarcode;
            }

            set
            {
                var oldValue = TaskLabelBarcode;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateTextLength( value, 256 );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.TaskLabelBarcode = value;

                    RegisterChange( "TaskLabelBarcode", string.Empty, "{GlobalChanged}" );
                }
            }
        }

        /// <summary>
        /// Stored as an int, and the checked conversion to char throws for a stored value outside
        /// the char range. The setter accepts 9, 12, 13 and 32, and otherwise codes 32 to 127, so
        /// 10 or 200 throw ArgumentOutOfRangeException. Both delimiters are logged as translated
        /// text.
        /// </summary>
        public virtual char? TaskLabelBarcodeDelimiter
        {
            get
            {
                return checked((char?) Entity.TaskLabelBarcodeDelimiter);
            }

            set
            {
                var oldValue = TaskLabelBarcodeDelimiter;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    if (value != null)
                    {
                        var c = (int) value;
                        if (!new[] { 9, 12, 13, 32 }.Contains( c )) //NoDelimiter, new page, new line, space
                        {
                            if (c < 32 || c > 127)
                            {
                                throw new ArgumentOutOfRangeException( "value", "Invalid character!" );
                            }
                        }
                    }
                    Entity.TaskLabelBarcodeDelimiter = (int?) value;

                    RegisterChange( "TaskLabelBarcodeDelimiter", TranslateBarcodeDelimiter( oldValue ), TranslateBarcodeDelimiter( value ) );
                }
            }
        }

        private int ItemLabelPrintCount
        {
            get
            {
                return Entity.ItemLabelCount ?? 1;
            }

            // ReSharper disable once MemberCanBePrivate.Local
            set
            {
                var oldValue = ItemLabelPrintCount;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.ItemLabelCount = value;

                    RegisterChange( "ItemLabelPrintCount", oldValue, value );
                }
            }
        }

        public bool AutomaticItemLabel
        {
            get
            {
                return Entity.AutoItemLabel;
            }

            set
            {
                var oldValue = AutomaticItemLabel;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    Entity.AutoItemLabel = value;
                    RegisterChange( "AutomaticItemLabel", oldValue, value );
                }
            }
        }

        public int? ItemLabelTemplate
        {
            get
            {
                return Entity.ItemLabelTemplate;
            }

            // ReSharper disable once MemberCanBePrivate.Local
            set
            {
                var oldValue = ItemLabelTemplate;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    Entity.ItemLabelTemplate = value;

                    RegisterChange( "ItemLabelTemplate", oldValue, value );
                }
            }
        }

        public char? ItemLabelBarcodeDelimiter
        {
            get
            {
                return checked((char?) Entity.ItemLabelBarcodeDelimiter);
            }

            set
            {
                var oldValue = ItemLabelBarcodeDelimiter;
                if (value != oldValue)
                {
                    CheckWriteAccess();
                    if (value != null)
                    {
                        var c = (int) value;
                        if (!new[] { 9, 12, 13, 32 }.Contains( c )) //NoDelimiter, new page, new line, space
                        {
                            if (c < 32 || c > 127)
                            {
                                throw new ArgumentOutOfRangeException( "value", "Invalid character!" );
                            }
                        }
                    }
                    Entity.ItemLabelBarcodeDelimiter = (int?) value;

                    RegisterChange( "ItemLabelBarcodeDelimiter", TranslateBarcodeDelimiter( oldValue ), TranslateBarcodeDelimiter( value ) );
                }
            }
        }

        public string ItemLabelText
        {
            get
            {
                return Entity.ItemLabelText;
            }

            set
            {
                var oldValue = ItemLabelText;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateTextLength( value, 512 );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ItemLabelText = value;

                    RegisterChange( "ItemLabelText", string.Empty, "{GlobalChanged}" );
                }
            }
        }

        public string ItemLabelBarcode
        {
            get
            {
                return Entity.ItemLabelBarcode;
            }

            set
            {
                var oldValue = ItemLabelBarcode;
                if (oldValue != value)
                {
                    CheckWriteAccess();
                    var error = ValidationHelper.ValidateTextLength( value, 256 );
                    if (!string.IsNullOrEmpty( error ))
                    {
                        throw new ArgumentOutOfRangeException( "value", error );
                    }
                    Entity.ItemLabelBarcode = value;

                    RegisterChange( "ItemLabelBarcode", string.Empty, "{GlobalChanged}" );
                }
            }
        }

        /// <summary>
        /// Built on each read with the task fields available now. Without a template, a fixed
        /// disabled configuration is returned (one print, no automation, no fields), whatever the
        /// other columns hold.
        /// </summary>
        public ILabelConfiguration<LabelFieldId> TaskLabel
        {
            get
            {
                var availableFields = new ReadOnlyCollection<LabelFieldId>( GetAvailableTaskFields() );

                if (TaskLabelTemplate == null)
                {
                    // default values if task label is deactivated
                    var taskConfigurationNull =
                        new LabelConfiguration<LabelFieldId>( availableFields )
                        {
                            LabelPrintCount = 1,
                            AutomaticLabel = false,
                            TemplateId = null,
                            BarcodeDelimiter = null,
                            TextFields = null,
                            BarcodeFields = null,
                        };
                    return taskConfigurationNull;
                }

                // values if task label is activated
                return new LabelConfiguration<LabelFieldId>( availableFields )
                {
                    LabelPrintCount = TaskLabelPrintCount,
                    AutomaticLabel = AutomaticTaskLabel,
                    TemplateId = (LabelTemplateId?)TaskLabelTemplate,
                    BarcodeDelimiter = TaskLabelBarcodeDelimiter,
                    TextFields = TaskLabelText,
                    BarcodeFields = TaskLabelBarcode,
                };
            }

            // Accepts only the concrete LabelConfiguration type. Each part goes through its own
            // setter, so each is access-checked and audited separately. Without a template, the
            // delimiter, text and barcode fields are cleared to null.
            set
            {
                CheckWriteAccess();

                var newTaskLabel = value as LabelConfiguration<LabelFieldId>;
                if (newTaskLabel == null)
                {
                    throw new ArgumentException( "The TaskLabel has to be of type LabelConfiguration" );
                }

                TaskLabelPrintCount = newTaskLabel.LabelPrintCount;
                AutomaticTaskLabel = newTaskLabel.AutomaticLabel;
                TaskLabelTemplate = (int?) newTaskLabel.TemplateId;
                TaskLabelBarcodeDelimiter = newTaskLabel.TemplateId != null ? newTaskLabel.BarcodeDelimiter : null;
                TaskLabelText = newTaskLabel.TemplateId == null ? null : newTaskLabel.TextFields;
                TaskLabelBarcode = newTaskLabel.TemplateId == null ? null : newTaskLabel.BarcodeFields;
            }
        }

        protected virtual IList<LabelFieldId> GetAvailableTaskFields()
        {
            return GetAvailableItemAndTaskFields();
        }

        /// <summary>
        /// Returns the snapshot when it is set, otherwise builds a new label from the current
        /// columns.
        /// </summary>
        public ILabelConfiguration<LabelFieldId> ItemLabel
        {
            get
            {
                if (_itemLabelCache != null)
                {
                    return _itemLabelCache;
                }

                return CreateItemLabel();

            }

            // Same rules as the TaskLabel setter, applied to the item label columns.
            set
            {
                CheckWriteAccess();

                var newItemLabel = value as LabelConfiguration<LabelFieldId>;
                if (newItemLabel == null)
                {
                    throw new ArgumentException( "The ItemLabel has to be of type LabelConfiguration" );
                }

                ItemLabelPrintCount = newItemLabel.LabelPrintCount;
                AutomaticItemLabel = newItemLabel.AutomaticLabel;
                ItemLabelTemplate = (int?) newItemLabel.TemplateId;
                ItemLabelBarcodeDelimiter = newItemLabel.TemplateId != null ? newItemLabel.BarcodeDelimiter : null;
                ItemLabelText = newItemLabel.TemplateId == null ? null : newItemLabel.TextFields;
                ItemLabelBarcode = newItemLabel.TemplateId == null ? null : newItemLabel.BarcodeFields;
            }
        }

        /// <summary>
        /// Item label with the item fields available now. A null template gives the same fixed
        /// disabled configuration as the task label.
        /// </summary>
        private LabelConfiguration<LabelFieldId> CreateItemLabel()
        {
            var availableFields = new ReadOnlyCollection<LabelFieldId>( GetAvailableItemFields() );

            if (ItemLabelTemplate == null)
            {
                // default values if item label is deactivated
                var itemConfigurationNull =
                    new LabelConfiguration<LabelFieldId>( availableFields )
                    {
                            LabelPrintCount = 1,
                            AutomaticLabel = false,
                            TemplateId = null,
                            BarcodeDelimiter = null,
                            TextFields = null,
                            BarcodeFields = null,
                    };
                return itemConfigurationNull;
            }
            else
            {
                // values if item label is activated
                return new LabelConfiguration<LabelFieldId>( availableFields )
                {
                    LabelPrintCount = ItemLabelPrintCount,
                    AutomaticLabel = AutomaticItemLabel,
                    TemplateId = (LabelTemplateId?)ItemLabelTemplate,
                    BarcodeDelimiter = ItemLabelBarcodeDelimiter,
                    TextFields = ItemLabelText,
                    BarcodeFields = ItemLabelBarcode,
                };
            }
        }

        /// <summary>
        /// QuickState, then one result id field per configured result id, then the common fields.
        /// Example: ResultIdCount 2 and TaskIdCount 1 give QuickState, ResultId1, ResultId2, Empty,
        /// MethodName, PrintDateTime, CurrentUser, LabelCounter, TaskId1.
        /// </summary>
        protected virtual IList<LabelFieldId> GetAvailableItemFields()
        {
            var result = new List<LabelFieldId>
                             {
                                 LabelFieldId.QuickState,
                             };
            if (ResultIdCount > 0) { result.Add( LabelFieldId.ResultId1 ); }
            if (ResultIdCount > 1) { result.Add( LabelFieldId.ResultId2 ); }
            if (ResultIdCount > 2) { result.Add( LabelFieldId.ResultId3 ); }
            var taskFields = GetAvailableItemAndTaskFields();
            result.AddRange( taskFields );
            return result;
        }

        /// <summary>
        /// Fields usable on both labels. The task id fields follow TaskIdCount, so a count of 0
        /// adds none.
        /// </summary>
        protected virtual IList<LabelFieldId> GetAvailableItemAndTaskFields()
        {
            var result = new List<LabelFieldId>
                             {
                                 LabelFieldId.Empty,
                                 LabelFieldId.MethodName,
                                 LabelFieldId.PrintDateTime,
                                 LabelFieldId.CurrentUser,
                                 LabelFieldId.LabelCounter
                             };
            if (TaskIdCount > 0) { result.Add( LabelFieldId.TaskId1 ); }
            if (TaskIdCount > 1) { result.Add( LabelFieldId.TaskId2 ); }
            if (TaskIdCount > 2) { result.Add( LabelFieldId.TaskId3 ); }

            return result;
        }

        #endregion

        #region Protocol

        /// <summary>
        /// Protocol title of up to 32 characters. It is audited under the shared
        /// ProtocolConfiguration name and then notified as ProtocolTitle.
        /// </summary>
        private void SetProtocolTitle( string value )
        {
            string oldValue = Entity.ProtocolTitle;
            if (value != oldValue)
            {
                CheckWriteAccess();
                string error = ValidationHelper.ValidateTextLength( value, 32 );
                if (!string.IsNullOrEmpty( error ))
                {
                    throw new ArgumentOutOfRangeException( "value", error );
                }
                Entity.ProtocolTitle = value;
                RegisterChange( "ProtocolConfiguration", string.Empty, "{GlobalChanged}", false );
                OnPropertyChanged( "ProtocolTitle" );
            }
        }

        /// <summary>
        /// The part lists below are what each protocol section offers. Parsing intersects stored
        /// parts with them, so a stored part missing from its section's list is dropped on read.
        /// </summary>
        protected static ReadOnlyCollection<MethodProtocolPart> AvailableHeaderFooterParts
        {
            get
            {
                return new ReadOnlyCollection<MethodProtocolPart>( new[]
                {
                    MethodProtocolPart.Header,
                    MethodProtocolPart.Footer,
                    MethodProtocolPart.HeaderDate,
                    MethodProtocolPart.SuppressSeparatingLines,
                    MethodProtocolPart.GroupTitles,
                    MethodProtocolPart.UserId,
                } );
            }
        }

        protected static ReadOnlyCollection<MethodProtocolPart> AvailableBalanceParts
        {
            get
            {
                return new ReadOnlyCollection<MethodProtocolPart>( new[]
                {
                    MethodProtocolPart.BalanceId,
                    MethodProtocolPart.BalanceSerialNumber,
                    MethodProtocolPart.BalanceType,
                    MethodProtocolPart.SoftwareVersion,
                } );
            }
        }

        protected virtual ReadOnlyCollection<MethodProtocolPart> AvailableQualityParts
        {
            get
            {
                return new ReadOnlyCollection<MethodProtocolPart>( new[]
                {
                    MethodProtocolPart.ToleranceProfile,
                    MethodProtocolPart.AdjustmentDateAndTime,
                    MethodProtocolPart.RoutineTestName,
                    MethodProtocolPart.RoutineTestLastExecutionDate,
                    MethodProtocolPart.RoutineTestResult,
                    MethodProtocolPart.TaskGwpApprovedState,
                    MethodProtocolPart.TaskLevelingState,
                    MethodProtocolPart.TaskMinWeighState,
                } );
            }
        }

        /// <summary>
        /// The first entry is the enum's default value.
        /// </summary>
        protected virtual ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                return new ReadOnlyCollection<MethodProtocolPartTask>( new[]
                {
                    default( MethodProtocolPartTask ),
                    MethodProtocolPartTask.MethodComment,
                    MethodProtocolPartTask.TaskIdentifiers,
                } );
            }
        }

        /// <summary>
        /// StaticDetectionState is offered only when the method has an antistatic configuration
        /// whose balance supports static detection.
        /// </summary>
        protected virtual ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                var activeParts = new List<MethodProtocolPartItem>
                {
                    MethodProtocolPartItem.QuickState,
                    MethodProtocolPartItem.GwpApprovedMode,
                    MethodProtocolPartItem.LevelingState,
                    MethodProtocolPartItem.MinWeighState,
                    MethodProtocolPartItem.ResultIdentifiers,
                    MethodProtocolPartItem.ExcludedItems,
                };

                var antistaticConfigurationProvider = this as IAntistaticConfigurationProvider;
                bool isAntistaticStatusAvailable = (antistaticConfigurationProvider != null)
                                                   && ( antistaticConfigurationProvider.AntistaticConfiguration != null )
                                                   && ( antistaticConfigurationProvider.AntistaticConfiguration.IsStaticDetectSupportedByBalance );

                if (isAntistaticStatusAvailable)
                {
                    activeParts.Add( MethodProtocolPartItem.StaticDetectionState );
                }

                return new ReadOnlyCollection<MethodProtocolPartItem>( activeParts );
            }
        }

        protected virtual ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                return new ReadOnlyCollection<MethodProtocolPart>( new[]
                {
                    MethodProtocolPart.DisplayWeight,
                    MethodProtocolPart.DisplayWeighTare,
                    MethodProtocolPart.DisplayWeighGross,
                    MethodProtocolPart.StabilityIndicator,
                    MethodProtocolPart.ResultCreationTimestamp,
                } );
            }
        }

        /// <summary>
        /// SecondStepInfoWeight is left out on XSR terminals, in line with the empty info unit list
        /// there.
        /// </summary>
        protected virtual ReadOnlyCollection<MethodProtocolPart> AvailableResultSecondStepParts
        {
            get
            {
                var activeParts = new List<MethodProtocolPart>
                {
                    MethodProtocolPart.SecondStepDisplayWeight,
                    MethodProtocolPart.SecondStepDisplayWeighTare,
                    MethodProtocolPart.SecondStepDisplayWeighGross,
                    MethodProtocolPart.SecondStepStabilityIndicator,
                    MethodProtocolPart.SecondStepResultCreationTimestamp,
                };
                if (!TypeDataSettings.IsXsrTerminal)
                {
                    activeParts.Add( MethodProtocolPart.SecondStepInfoWeight );
                }

                return new ReadOnlyCollection<MethodProtocolPart>( activeParts );
            }
        }

        private List<IProtocolSectionConfiguration<MethodProtocolSection>> ModifiableProtocolSectionConfigurations
        {
            get
            {
                var configurations = _modifyableProtocolSectionConfigurations ??
                    (_modifyableProtocolSectionConfigurations = CreateProtocolSectionConfigurationsFromEntity());

                return configurations;
            }
        }

        /// <summary>
        /// Each caller gets frozen shallow copies, so changing a returned configuration cannot
        /// alter this method; changes must come back through ChangeProtocolSectionConfiguration.
        /// </summary>
        public IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> ProtocolSectionConfigurations
        {
            get
            {
                var sectionCopies = ModifiableProtocolSectionConfigurations
                    .Select( config => {
                        var frozen = config.ShallowCopy();
                        frozen.Freeze();
                        return (IProtocolSectionConfiguration<MethodProtocolSection>) frozen;
                    } )
                    .ToList();

                return sectionCopies;
            }
        }

        /// <summary>
        /// Builds fresh sections, sets each to its defaults and writes them only to the entity
        /// columns, skipping access checks and audit. The constructor uses this for data carrying
        /// IndicatorForDbUpdateFromVersion1.
        /// </summary>
        protected void InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults()
        {
            var configurations = CreateProtocolSectionConfigurations();

            foreach (var config in configurations)
            {
                SetProtocolSectionConfigurationToDefault( config );
            }

            SetProtocolSectionConfigurationsOnProperties( configurations, onEntitiesOnly: true );
        }

        /// <summary>
        /// Resets one section to its defaults. The virtual hook runs first so subclasses can add
        /// parts, then the section's own parts are added and applied. The apply call must match the
        /// section's part type (general, task or item), otherwise the cast throws
        /// InvalidCastException. An unknown section throws ArgumentOutOfRangeException.
        /// BalanceSerialNumber is on by default only when alibi memory is enabled.
        /// </summary>
        public void SetProtocolSectionConfigurationToDefault( IProtocolSectionConfiguration<MethodProtocolSection> configuration )
        {
            if (!(this is IProtocolSectionConfigurationProvider<MethodProtocolSection>))
            {
                throw new InvalidOperationException( "This method has no protocol configuration." );
            }

            var c = new ProtocolConfigurator();
            SetProtocolSectionConfigurationToDefault( c, configuration.Section );

            switch (configuration.Section)
            {
                case MethodProtocolSection.HeaderFooter:
                    c.AddPart( MethodProtocolPart.Header, true );
                    c.AddPart( MethodProtocolPart.Footer, true );
                    c.ApplyGeneralTo( configuration );
                    break;

                case MethodProtocolSection.Balance:
                    c.AddPart( MethodProtocolPart.BalanceId, true );
                    c.AddPart( MethodProtocolPart.BalanceSerialNumber, _alibiMemoryService.IsEnabled );
                    c.ApplyGeneralTo( configuration );
                    break;

                case MethodProtocolSection.Quality:
                    c.ApplyGeneralTo( configuration );
                    break;

                case MethodProtocolSection.Task:
                    c.ApplyTaskTo( configuration );
                    break;

                case MethodProtocolSection.Item:
                    c.AddPart( MethodProtocolPartItem.ResultIdentifiers, true );
                    c.ApplyItemTo( configuration );
                    break;

                case MethodProtocolSection.Result:
                case MethodProtocolSection.ResultFirstStep:
                    c.AddPart( MethodProtocolPart.DisplayWeight, true );
                    c.AddPart( MethodProtocolPart.ResultCreationTimestamp, true );
                    c.ApplyGeneralTo( configuration );
                    break;

                case MethodProtocolSection.ResultSecondStep:
                    c.AddPart( MethodProtocolPart.SecondStepDisplayWeight, true );
                    c.AddPart( MethodProtocolPart.SecondStepResultCreationTimestamp, true );
                    c.ApplyGeneralTo( configuration );
                    break;

                case MethodProtocolSection.DosingHead:
                case MethodProtocolSection.DosingHeadFirstStep:
                    c.AddPart( MethodProtocolPartItem.DosingHeadInfoSubstance, true );
                    c.ApplyItemTo( configuration );
                    break;

                case MethodProtocolSection.DosingHeadSecondStep:
                    c.AddPart( MethodProtocolPartItem.SecondStepDosingHeadInfoSubstance, true );
                    c.ApplyItemTo( configuration );
                    break;

                default:
                    throw new ArgumentOutOfRangeException( "Unknown protocol section: " + configuration.Section );
            }
        }

        /// <summary>
        /// Hook for subclass defaults; the base only checks that the method supports protocol
        /// configuration.
        /// </summary>
        protected virtual void SetProtocolSectionConfigurationToDefault( ProtocolConfigurator configurator, MethodProtocolSection section )
        {
            if (!(this is IProtocolSectionConfigurationProvider<MethodProtocolSection>))
            {
                throw new InvalidOperationException( "This method has no protocol configuration." );
            }
        }

        /// <summary>
        /// Collects the parts to activate for one section, split by part type; parts added with add
        /// false are ignored. Each Apply method replaces the section's active parts with the
        /// collected list of its type.
        /// </summary>
        protected class ProtocolConfigurator
        {
            private readonly IList<MethodProtocolPart> _activeGeneralParts = new List<MethodProtocolPart>();
            private readonly IList<MethodProtocolPartTask> _activeTaskParts = new List<MethodProtocolPartTask>();
            private readonly IList<MethodProtocolPartItem> _activeItemParts = new List<MethodProtocolPartItem>();

            public void AddPart( MethodProtocolPart part, bool add )
            {
                if (add)
                {
                    _activeGeneralParts.Add( part );
                }
            }

            public void AddPart( MethodProtocolPartTask part, bool add )
            {
                if (add)
                {
                    _activeTaskParts.Add( part );
                }
            }

            public void AddPart( MethodProtocolPartItem part, bool add )
            {
                if (add)
                {
                    _activeItemParts.Add( part );
                }
            }

            public void ApplyGeneralTo( IProtocolSectionConfiguration<MethodProtocolSection> configuration )
            {
                var config = (ProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart>) configuration;
                config.SetActiveParts( _activeGeneralParts ?? new List<MethodProtocolPart>() );
            }

            public void ApplyTaskTo( IProtocolSectionConfiguration<MethodProtocolSection> configuration )
            {
                var config = (ProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask>) configuration;
                config.SetActiveParts( _activeTaskParts ?? new List<MethodProtocolPartTask>() );
            }

            public void ApplyItemTo( IProtocolSectionConfiguration<MethodProtocolSection> configuration )
            {
                var config = (ProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem>) configuration;
                config.SetActiveParts( _activeItemParts ?? new List<MethodProtocolPartItem>() );
            }
        }

        /// <summary>
        /// Creates empty sections and fills them from the stored strings: each column is parsed
        /// into a part list, which is assigned to the sections of that part type.
        /// </summary>
        private List<IProtocolSectionConfiguration<MethodProtocolSection>> CreateProtocolSectionConfigurationsFromEntity()
        {
            var configurations = CreateProtocolSectionConfigurations();

            var generalProtocolParts = ProtocolPersistencyHelper.SafeParseIntList( ProtocolConfiguration );
            var taskProtocolParts = ProtocolPersistencyHelper.SafeParseIntListTask( ProtocolConfigurationTask );
            var itemProtocolParts = ProtocolPersistencyHelper.SafeParseIntListItem( ProtocolConfigurationItem );
            AssignProtocolParts( configurations, generalProtocolParts );
            AssignProtocolParts( configurations, taskProtocolParts );
            AssignProtocolParts( configurations, itemProtocolParts );

            return configurations;
        }

        /// <summary>
        /// Concatenates the active parts of each type across all sections, in section order, into
        /// the three column strings. The HeaderFooter section must exist exactly once and carry a
        /// title; a default title is stored as null. With onEntitiesOnly the columns are written
        /// directly; otherwise through the setters, which check access, validate length and audit.
        /// </summary>
        private void SetProtocolSectionConfigurationsOnProperties( IList<IProtocolSectionConfiguration<MethodProtocolSection>> configurations, bool onEntitiesOnly )
        {
            var headerFooterSectionConfig = (ProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart>) configurations.Single(
                configuration => configuration.Section == MethodProtocolSection.HeaderFooter );

            string protocolTitle = headerFooterSectionConfig.IsDefaultProtocolTitle
                                             ? null
                                             : headerFooterSectionConfig.ProtocolTitle;

            string protocolConfiguration = ProtocolPersistencyHelper.ConcatProtocolPartsToString( GetProtocolParts<MethodProtocolPart>( configurations ) );
            string protocolConfigurationTask = ProtocolPersistencyHelper.ConcatProtocolPartsToString( GetProtocolParts<MethodProtocolPartTask>( configurations ) );
            string protocolConfigurationItem = ProtocolPersistencyHelper.ConcatProtocolPartsToString( GetProtocolParts<MethodProtocolPartItem>( configurations ) );

            if (onEntitiesOnly)
            {
                Entity.ProtocolTitle = protocolTitle;
                Entity.ProtocolConfiguration = protocolConfiguration;
                Entity.ProtocolConfigurationTask = protocolConfigurationTask;
                Entity.ProtocolConfigurationItem = protocolConfigurationItem;
            }
            else
            {
                SetProtocolTitle( protocolTitle );
                ProtocolConfiguration = protocolConfiguration;
                ProtocolConfigurationTask = protocolConfigurationTask;
                ProtocolConfigurationItem = protocolConfigurationItem;
            }
        }

        /// <summary>
        /// Each section receives only the stored parts it offers, so other values are dropped, and
        /// a part offered by several sections of the same type becomes active in all of them. It
        /// throws if any target section already has active parts, so it is meant for freshly
        /// created sections.
        /// </summary>
        private static void AssignProtocolParts<TProtocolPart>( IList<IProtocolSectionConfiguration<MethodProtocolSection>> configurations, IList<TProtocolPart> protocolParts )
        {
            var typedConfigurations = configurations
                .OfType<ProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>>().ToList();

            if (typedConfigurations.Any( configuration => configuration.ActiveParts.Any() ))
            {
                throw new InvalidOperationException( "Do not call this method if active parts are already set!" );
            }

            foreach (var configuration in typedConfigurations)
            {
                var activeParts = protocolParts.Intersect( configuration.AvailableParts );
                configuration.SetActiveParts( activeParts );
            }
        }

        /// <summary>
        /// Flattens the active parts of one part type over all sections.
        /// </summary>
        private static IEnumerable<TProtocolPart> GetProtocolParts<TProtocolPart>( IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> sections )
        {
            return sections.OfType<ProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>>().SelectMany( section => section.ActiveParts );
        }

        protected static ProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart> CreateProtocolSectionConfiguration<TProtocolPart>(
            MethodProtocolSection section, ReadOnlyCollection<TProtocolPart> availableParts )
        {
            return new ProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>( section, availableParts );
        }

        /// <summary>
        /// Header/footer sections also carry the title and use DefaultProtocolTitleKey when no
        /// custom title is set.
        /// </summary>
        protected ProtocolSectionConfigurationWithTitle<MethodProtocolSection, TProtocolPart> CreateProtocolSectionConfiguration<TProtocolPart>(
            MethodProtocolSection section, ReadOnlyCollection<TProtocolPart> availableParts, string protocolTitle )
        {
            return new ProtocolSectionConfigurationWithTitle<MethodProtocolSection, TProtocolPart>(
                _localization, section, availableParts, protocolTitle, DefaultProtocolTitleKey );
        }

        /// <summary>
        /// Accepts only frozen configurations of a section this method has. A shallow copy replaces
        /// that section at the same position, then the title and all three columns are rewritten
        /// through the auditing setters.
        /// </summary>
        public void ChangeProtocolSectionConfiguration( IProtocolSectionConfiguration<MethodProtocolSection> configuration )
        {
            if (!configuration.IsFrozen)
            {
                throw new ArgumentException( "The protocol section configuration must be frozen!" );
            }

            if (ModifiableProtocolSectionConfigurations.All( section => section.Section != configuration.Section ))
            {
                throw new ArgumentException( "This method does not contain following protocol section configuration: " + 
                    configuration.Section );
            }

            IProtocolSectionConfiguration<MethodProtocolSection> changedConfigurationCopy = (IProtocolSectionConfiguration<MethodProtocolSection>) configuration.ShallowCopy();

            // Replace configuration
            var index = ModifiableProtocolSectionConfigurations.IndexOf( section => section.Section == changedConfigurationCopy.Section );
            ModifiableProtocolSectionConfigurations.RemoveAt( index );
            ModifiableProtocolSectionConfigurations.Insert( index, changedConfigurationCopy );

            SetProtocolSectionConfigurationsOnProperties( ModifiableProtocolSectionConfigurations, onEntitiesOnly: false );
        }

        /// <summary>
        /// Requires alibi memory, otherwise InvalidOperationException. Does nothing when BalanceId
        /// and BalanceSerialNumber are already active. Otherwise, after an editing-status check
        /// only, both parts are activated, the columns written directly, and a single protocol
        /// change registered.
        /// </summary>
        public void EnableRelevantProtocolPartsForAlibiMemory()
        {
            if (!_alibiMemoryService.IsEnabled)
            {
                throw new InvalidOperationException("This method can only be called when alibi memory is active!");
            }

            var balanceConfiguration =
                (IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart>)ModifiableProtocolSectionConfigurations.Single(
                    configuration => configuration.Section == MethodProtocolSection.Balance);

            if (balanceConfiguration.IsPartActive(MethodProtocolPart.BalanceId) &&
                balanceConfiguration.IsPartActive(MethodProtocolPart.BalanceSerialNumber))
            {
                return;
            }

            CheckWriteAccess(false, true, false);

            balanceConfiguration.SetPart(MethodProtocolPart.BalanceId, active: true);
            balanceConfiguration.SetPart(MethodProtocolPart.BalanceSerialNumber, active: true);

            SetProtocolSectionConfigurationsOnProperties(ModifiableProtocolSectionConfigurations, onEntitiesOnly: true );
            RegisterChange("ProtocolConfiguration", string.Empty, "{GlobalChanged}");
        }

        /// <summary>
        /// Default layout: the five common sections plus one Result section. The two-step variant
        /// below adds ResultFirstStep and ResultSecondStep instead.
        /// </summary>
        protected virtual List<IProtocolSectionConfiguration<MethodProtocolSection>> CreateProtocolSectionConfigurations()
        {
            var result = CreateCommonProtocolSectionConfigurations();
            var resultSection = CreateProtocolSectionConfiguration( MethodProtocolSection.Result, AvailableResultParts );
            result.Add( resultSection );

            return result;
        }

        protected List<IProtocolSectionConfiguration<MethodProtocolSection>> CreateProtocolSectionConfigurationsWithTwoResultSteps()
        {
            var result = CreateCommonProtocolSectionConfigurations();
            var resultFirstStepSection = CreateProtocolSectionConfiguration( MethodProtocolSection.ResultFirstStep, AvailableResultParts );
            var resultSecondStepSection = CreateProtocolSectionConfiguration( MethodProtocolSection.ResultSecondStep, AvailableResultSecondStepParts );
            result.Add( resultFirstStepSection );
            result.Add( resultSecondStepSection );

            return result;
        }

        /// <summary>
        /// Throws for methods that do not implement the protocol provider interface. Otherwise
        /// returns HeaderFooter (with the stored title), Balance, Quality, Task and Item, in that
        /// order.
        /// </summary>
        private List<IProtocolSectionConfiguration<MethodProtocolSection>> CreateCommonProtocolSectionConfigurations()
        {
            if (!(this is IProtocolSectionConfigurationProvider<MethodProtocolSection>))
            {
                throw new InvalidOperationException( "This method has no protocol configuration." );
            }

            var result = new List<IProtocolSectionConfiguration<MethodProtocolSection>>
            {
                CreateProtocolSectionConfiguration( MethodProtocolSection.HeaderFooter, AvailableHeaderFooterParts, Entity.ProtocolTitle ),
                CreateProtocolSectionConfiguration( MethodProtocolSection.Balance, AvailableBalanceParts ),
                CreateProtocolSectionConfiguration( MethodProtocolSection.Quality, AvailableQualityParts ),
                CreateProtocolSectionConfiguration( MethodProtocolSection.Task, AvailableTaskParts ),
                CreateProtocolSectionConfiguration( MethodProtocolSection.Item, AvailableItemParts ),
            };
            return result;
        }
       
        private const string DefaultProtocolTitleKey = "{StripPrintoutDefTitle}";

        #endregion

        #region IDisposable Members

        private bool _disposed;

        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        /// <summary>
        /// Returns a renamed clone. The clone's lock is cleared so the name setter does not refuse
        /// it, then its original lock state is restored. The rename still needs editing status and
        /// permission.
        /// </summary>
        public IWeighingMethod CreateClonedMethodWithNewName( string methodName )
        {
            var result = (this as ICloneable).Clone() as IInternalWeighingMethod;

            var wasLocked = result.Locked;
            result.SetLocked( false );
            result.MethodName = methodName;
            result.SetLocked( wasLocked );
            return result;
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Runs once. The flag is set first, which silences later notifications; then the tolerance
        /// profile subscription is removed, all templates are disposed, and the original reference
        /// is dropped.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                AllowedUnitsProvider = null;

                ReleaseAllItemTemplates();
                _originalMethod = null;
            }
        }

        /// <summary>
        /// Takes both lists as one set and empties them before disposing each template, so the
        /// lists never hold a disposed template.
        /// </summary>
        private void ReleaseAllItemTemplates()
        {
            var templates = _itemTemplates.Union( _deleted ).Cast<IInternalWeighingItemTemplate>().ToArray();
            _itemTemplates.Clear();
            _deleted.Clear();
            foreach (var template in templates)
            {
                template.Dispose();
            }
        }

        #endregion
    }
}
