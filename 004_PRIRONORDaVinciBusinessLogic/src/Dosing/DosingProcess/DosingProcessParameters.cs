/*
 * Bundles every argument a dosing run needs into one object whose properties can be set only by
 * its constructors. Four convenience constructors each chain to the full constructor, filling the
 * options they leave out from the default constants below. The full constructor is the only place
 * that validates input and assigns properties, so every path gets the same checks. Those checks
 * require a non-empty dosing head id, and they pass both configuration objects through
 * ParameterHelper.ThrowIfNull. The persistence delegates and reservation handlers are never
 * checked, so consumers must expect them to be null.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;

using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Provides all required data sets as arguments for the dosing process.
    /// </summary>
    /// <remarks>
    /// It is mandatory to call these constructors to create an instance.
    /// </remarks>
    public class DosingProcessParameters
    {
        #region Default Values Section

        /// <summary>
        /// Defaults for the options that some constructors leave out. Only auto doors default to
        /// true, so a caller who omits that flag still gets the doors opened. Three of these
        /// constants are public, so callers can pass the same default to the longer constructors
        /// explicitly.
        /// </summary>
        private const bool DefaultOpenAutoDoorsWhenFinished = true;
        public const bool DefaultUseZeroInsteadOfTare = false;
        public const bool DefaultInitiatorIsExternalSystem = false;
        public const bool DefaultWithoutRfidAccess = false;
        private const bool DefaultUseLastVialDetectPositionIfVialDetectIsEnabled = false;
        private const bool DefaultAbortStaticChargeDetectionIfFailed = false;

        /// <summary>
        /// A const of a reference type can only hold null. Any constructor that omits these
        /// arguments therefore leaves the matching properties null, and code reading them must
        /// handle the missing case.
        /// </summary>
        private const PersistDosingResult DefaultPersistDosingResult = null;
        private const PersistFailedDosing DefaultPersistFailedDosing = null;
        private const PersistFailedTaring DefaultPersistFailedTaring = null;
        private const ReservationHandlers DefaultReservationHandlers = null;

        #endregion

        /// <summary>
        /// The caller chooses the initiator and vial-detect flags here. The defaults then apply:
        /// doors open when finished, tare is used rather than zero, RFID is accessed, and a failed
        /// static charge detection does not abort. No persistence delegates or reservation handlers
        /// are set.
        /// </summary>
        public DosingProcessParameters(DosingProcessType processType,
                                       decimal targetWeightInG,
                                       decimal lowerToleranceInPercent,
                                       decimal upperToleranceInPercent,
                                       bool concludingHome,
                                       bool initiatorIsExternalSystem,
                                       bool useLastVialDetectPositionIfVialDetectIsEnabled,
                                       DosingLiftAction abortDosingLiftAction,
                                       DosingPositionConfiguration dosingPositionConfiguration,
                                       AntistaticConfiguration antistaticConfiguration,
                                       DosingHeadType dosingHeadType,
                                       Guid dosingHeadId,
                                       bool suppressAlibiId) :
            this(processType,
                 targetWeightInG,
                 lowerToleranceInPercent,
                 upperToleranceInPercent,
                 concludingHome,
                 DefaultOpenAutoDoorsWhenFinished,
                 DefaultUseZeroInsteadOfTare,
                 initiatorIsExternalSystem,
                 DefaultWithoutRfidAccess,
                 useLastVialDetectPositionIfVialDetectIsEnabled,
                 abortDosingLiftAction,
                 dosingPositionConfiguration,
                 antistaticConfiguration,
                 DefaultAbortStaticChargeDetectionIfFailed,
                 dosingHeadType,
                 dosingHeadId,
                 DefaultPersistDosingResult,
                 DefaultPersistFailedDosing,
                 DefaultPersistFailedTaring,
                 DefaultReservationHandlers,
                 suppressAlibiId)
        {
        }


        /// <summary>
        /// Adds explicit control over auto doors, zero-instead-of-tare and RFID access. Static
        /// charge abort, persistence and reservation still come from the defaults, so the persist
        /// properties and ReservationHandlers stay null.
        /// </summary>
        public DosingProcessParameters(DosingProcessType processType,
                                       decimal targetWeightInG,
                                       decimal lowerToleranceInPercent,
                                       decimal upperToleranceInPercent,
                                       bool concludingHome,
                                       bool openAutoDoorsWhenFinished,
                                       bool useZeroInsteadOfTare,
                                       
                                       bool initiatorIsExternalSystem,
                                       bool withoutRfidAccess,
                                       bool useLastVialDetectPositionIfVialDetectIsEnabled,
                                       DosingLiftAction abortDosingLiftAction,
                                       DosingPositionConfiguration dosingPositionConfiguration,
                                       AntistaticConfiguration antistaticConfiguration,
                                       DosingHeadType dosingHeadType,
                                       Guid dosingHeadId,
                                       bool suppressAlibiId) :
            this(processType,
                 targetWeightInG,
                 lowerToleranceInPercent,
                 upperToleranceInPercent,
                 concludingHome,
                 openAutoDoorsWhenFinished,
                 useZeroInsteadOfTare,
                 initiatorIsExternalSystem,
                 withoutRfidAccess,
                 useLastVialDetectPositionIfVialDetectIsEnabled,
                 abortDosingLiftAction,
                 dosingPositionConfiguration,
                 antistaticConfiguration,
                 DefaultAbortStaticChargeDetectionIfFailed,
                 dosingHeadType,
                 dosingHeadId,
                 DefaultPersistDosingResult,
                 DefaultPersistFailedDosing,
                 DefaultPersistFailedTaring,
                 DefaultReservationHandlers,
                 suppressAlibiId)
        {
        }

        /// <summary>
        /// Meant for callers that only need to supply reservation handlers. Every boolean option
        /// except ConcludingHome and SuppressAlibiId takes its default. That means the run counts
        /// as internally initiated, and the last vial-detect position is not used.
        /// </summary>
        public DosingProcessParameters(DosingProcessType processType,
                                       decimal targetWeightInG,
                                       decimal lowerToleranceInPercent,
                                       decimal upperToleranceInPercent,
                                       bool concludingHome,
                                       DosingLiftAction abortDosingLiftAction,
                                       DosingPositionConfiguration dosingPositionConfiguration,
                                       AntistaticConfiguration antistaticConfiguration,
                                       DosingHeadType dosingHeadType,
                                       Guid dosingHeadId,
                                       ReservationHandlers reservationHandlers,
                                       bool suppressAlibiId) :
            this(processType,
                 targetWeightInG,
                 lowerToleranceInPercent,
                 upperToleranceInPercent,
                 concludingHome,
                 DefaultOpenAutoDoorsWhenFinished,
                 DefaultUseZeroInsteadOfTare,
                 DefaultInitiatorIsExternalSystem,
                 DefaultWithoutRfidAccess,
                 DefaultUseLastVialDetectPositionIfVialDetectIsEnabled,
                 abortDosingLiftAction,
                 dosingPositionConfiguration,
                 antistaticConfiguration,
                 DefaultAbortStaticChargeDetectionIfFailed,
                 dosingHeadType,
                 dosingHeadId,
                 DefaultPersistDosingResult,
                 DefaultPersistFailedDosing,
                 DefaultPersistFailedTaring,
                 reservationHandlers,
                 suppressAlibiId)
        {
            
        }

        /// <summary>
        /// Exposes the persistence delegates, reservation handlers and static charge abort flag. It
        /// still forces tare (not zero), an internal initiator and normal RFID access. Use the full
        /// constructor when any of those must differ.
        /// </summary>
        public DosingProcessParameters(DosingProcessType processType,
                                       decimal targetWeightInG,
                                       decimal lowerToleranceInPercent,
                                       decimal upperToleranceInPercent,
                                       bool concludingHome,
                                       bool openAutoDoorsWhenFinished,
                                       bool useLastVialDetectPositionIfVialDetectIsEnabled,
                                       DosingLiftAction abortDosingLiftAction,
                                       DosingPositionConfiguration dosingPositionConfiguration,
                                       AntistaticConfiguration antistaticConfiguration,
                                       bool abortStaticChargeDetectionIfFailed,
                                       DosingHeadType dosingHeadType,
                                       Guid dosingHeadId,
                                       PersistDosingResult persistDosingResult,
                                       PersistFailedDosing persistFailedDosing,
                                       PersistFailedTaring persistFailedTaring,
                                       ReservationHandlers reservationHandlers,
                                       bool suppressAlibiId) :
            this(processType,
                  targetWeightInG,
                  lowerToleranceInPercent,
                  upperToleranceInPercent,
                  concludingHome,
                  openAutoDoorsWhenFinished,
                  DefaultUseZeroInsteadOfTare,
                  DefaultInitiatorIsExternalSystem,
                  DefaultWithoutRfidAccess,
                  useLastVialDetectPositionIfVialDetectIsEnabled,
                  abortDosingLiftAction,
                  dosingPositionConfiguration,
                  antistaticConfiguration,
                  abortStaticChargeDetectionIfFailed,
                  dosingHeadType,
                  dosingHeadId,
                  persistDosingResult,
                  persistFailedDosing,
                  persistFailedTaring,
                  reservationHandlers,
                  suppressAlibiId)
        {
        }

        /// <summary>
        /// Every other constructor ends here. Many adjacent parameters are plain bools, so passing
        /// them in the wrong order still compiles. Check the order against the property assignments
        /// below when adding or reordering parameters.
        /// </summary>
        public DosingProcessParameters(DosingProcessType processType,
                                       decimal targetWeightInG,
                                       decimal lowerToleranceInPercent,
                                       decimal upperToleranceInPercent,
                                       bool concludingHome,
                                       bool openAutoDoorsWhenFinished,
                                       bool useZeroInsteadOfTare,
                                       
                                       bool initiatorIsExternalSystem,
                                       bool withoutRfidAccess,
                                       bool useLastVialDetectPositionIfVialDetectIsEnabled,
                                       DosingLiftAction abortDosingLiftAction,
                                       DosingPositionConfiguration dosingPositionConfiguration,
                                       AntistaticConfiguration antistaticConfiguration,
                                       bool abortStaticChargeDetectionIfFailed,
                                       DosingHeadType dosingHeadType,
                                       Guid dosingHeadId,
                                       PersistDosingResult persistDosingResult,
                                       PersistFailedDosing persistFailedDosing,
                                       PersistFailedTaring persistFailedTaring,
                                       ReservationHandlers reservationHandlers,
                                       bool suppressAlibiId)
        {
            // This check runs before any property is assigned. A call with Guid.Empty throws
            // ArgumentException naming dosingHeadId, and no instance is created.
            if (dosingHeadId == Guid.Empty)
            {
                throw new ArgumentException("Expecting non empty guid.", "dosingHeadId");
            }

            ProcessType = processType;

            // The target weight and both tolerances are stored as given. There is no range or sign
            // check, so their meaning and limits are up to the code that reads them.
            TargetWeightInG = targetWeightInG;
            LowerToleranceInPercent = lowerToleranceInPercent;
            UpperToleranceInPercent = upperToleranceInPercent;

            ConcludingHome = concludingHome;
            OpenAutoDoorsWhenFinished = openAutoDoorsWhenFinished;
            UseZeroInsteadOfTare = useZeroInsteadOfTare;
            InitiatorIsExternalSystem = initiatorIsExternalSystem;
            WithoutRfidAccess = withoutRfidAccess;
            UseLastVialDetectPositionIfVialDetectIsEnabled = useLastVialDetectPositionIfVialDetectIsEnabled;
            AbortDosingLiftAction = abortDosingLiftAction;
            // The value returned by ThrowIfNull is what gets stored. Both configurations are
            // required on every constructor path; none of the chaining constructors supplies a
            // default for them.
            DosingPositionConfiguration = ParameterHelper.ThrowIfNull(dosingPositionConfiguration,
                                                                      "dosingPositionConfiguration");
            AntistaticConfiguration = ParameterHelper.ThrowIfNull(antistaticConfiguration, "antistaticConfiguration");
            AbortStaticChargeDetectionIfFailed = abortStaticChargeDetectionIfFailed;
            DosingHeadType = dosingHeadType;
            DosingHeadId = dosingHeadId;

            // Stored without a null check. This is null whenever the caller used a constructor
            // without this parameter, or passed null.
            PersistDosingResult = persistDosingResult;

            PersistFailedDosing = persistFailedDosing;
            PersistFailedTaring = persistFailedTaring;

            // May be null. Only the constructors at 129, 166 and 208 let a caller supply handlers.
            ReservationHandlers = reservationHandlers;

            // No constructor defaults this flag, so every caller must decide it explicitly.
            SuppressAlibiId = suppressAlibiId;
        }

        public DosingProcessType ProcessType { get; private set; }

        /// <summary>
        /// Set once from the constructor argument, with no validation of the value.
        /// </summary>
        public decimal TargetWeightInG { get; private set; }
        public decimal LowerToleranceInPercent { get; private set; }
        public decimal UpperToleranceInPercent { get; private set; }

        /// <summary>
        /// This bool indicates whether doser should move to home position after dosing procedure or not.
        /// </summary>
        /// <remarks>False if dosing is performed as part of another procedure such as discovering.</remarks>
        public bool ConcludingHome { get; private set; }

        /// <summary>
        /// True unless the caller used the constructor at 88, 166 or 208 and passed false.
        /// </summary>
        public bool OpenAutoDoorsWhenFinished { get; private set; }

        /// <summary>
        /// Can be true only when set through the constructor at 88 or 208. Every other path stores
        /// the false default.
        /// </summary>
        public bool UseZeroInsteadOfTare { get; private set; }

        /// <summary>
        /// This bool indicates whether this dosing procedure was initiated by an external system, e. g. WCF or LimsLink, or by ourselves.
        /// </summary>
        /// <remarks>This information is used to specify if external source's position must be retrieved differently.</remarks>
        public bool InitiatorIsExternalSystem { get; private set; }

        /// <summary>
        /// Indicates whether RFID data must be neither read nor written.
        /// </summary>
        /// <remarks> 
        /// True for dosing of nominals.
        /// </remarks>
        public bool WithoutRfidAccess { get; private set; }

        /// <summary>
        /// The constructor at 129 always stores false here. The others take the caller's value.
        /// </summary>
        public bool UseLastVialDetectPositionIfVialDetectIsEnabled { get; private set; }

        public bool SuppressAlibiId { get; private set; }

        #region Processing Sections

        /// <summary>
        /// Required by every constructor. No default constant exists for this action.
        /// </summary>
        public DosingLiftAction AbortDosingLiftAction { get; private set; }

        /// <summary>
        /// Never null after construction, because the constructor rejects a null argument.
        /// </summary>
        public DosingPositionConfiguration DosingPositionConfiguration { get; private set; }

        /// <summary>
        /// Never null after construction, because it gets the same constructor check as
        /// DosingPositionConfiguration.
        /// </summary>
        public AntistaticConfiguration AntistaticConfiguration { get; private set; }
        /// <summary>
        /// Can be true only when set through the constructor at 166 or 208. Every other path stores
        /// false.
        /// </summary>
        public bool AbortStaticChargeDetectionIfFailed { get; private set; }

        public DosingHeadType DosingHeadType { get; private set; }
        /// <summary>
        /// Guaranteed never to be Guid.Empty, because the constructor throws before storing one.
        /// </summary>
        public Guid DosingHeadId { get; private set; }

        #endregion

        #region Persisting Sections

        /// <summary>
        /// Null unless the caller used the constructor at 166 or 208 and passed a delegate.
        /// </summary>
        public PersistDosingResult PersistDosingResult { get; private set; }

        /// <summary>
        /// Both failure persistence delegates follow the same rule: null unless they were supplied
        /// through the constructor at 166 or 208.
        /// </summary>
        public PersistFailedDosing PersistFailedDosing { get; private set; }
        public PersistFailedTaring PersistFailedTaring { get; private set; }

        #endregion

        #region Reservation Sections

        public ReservationHandlers ReservationHandlers { get; private set; }

        #endregion
    }
}
