/*
 * Turns a LabX start-dosing request into prerequisite checks and a dosing process for the powder
 * or liquid head on the dosing module. CheckPrerequisites runs the synchronous checks first, then
 * reserves the attached head's data source, reads its substance data (for liquids also the
 * algorithm parameters), releases the reservation and reports the first non-Ok state through its
 * callback. ValidateTargetWeight stores the gram target and percent tolerances in instance fields,
 * which the substance check and the final callback read back later, so overlapping checks on one
 * instance share those values. CreateDosingProcess builds weights and antistatic and position
 * settings from the request and hands them to a DosingProcessCreator that wraps the injected
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.GenericTemplatedTypes;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    internal partial class LabXDosingProcessCreator
    {
        #region - members -

        /// <summary>
        /// Shared logger for warnings raised when reserving or reading the dosing head data fails.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXDosingProcessCreator));

        private readonly IDosingModuleService _dosingModuleService;
        private readonly IStaticDetectionService _staticDetectionService;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly ILevelingMonitor _levelingMonitor;
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly DosingProcessCreator _processCreator;
        /// <summary>
        /// Set by ValidateTargetWeight and read later by the substance data check and the
        /// CheckPrerequisites callback. A null target leaves it unchanged, so it then keeps the
        /// value from an earlier request, or 0 on the first call.
        /// </summary>
        private decimal _targetWeightInGram;
        /// <summary>
        /// Reset to null only when ValidateTargetWeight gets past the target conversion. If that
        /// conversion fails, this field and the upper one keep earlier values. Null means the
        /// request gave no tolerance.
        /// </summary>
        private decimal? _lowerToleranceInPercent;
        private decimal? _upperToleranceInPercent;

        #endregion

        #region - construction -

        public LabXDosingProcessCreator(IDosingModuleService dosingModuleService,
                                 IStaticDetectionService staticDetectionService,
                                 IPowderDosingHeadDataService powderDosingHeadDataService,
                                 ILiquidDosingHeadDataService liquidDosingHeadDataService,
                                 IDosingProcessFactory dosingProcessFactory,
                                 ILevelingMonitor levelingMonitor,
                                 ILoadcell loadcell,
                                 ILoadcellSettings loadcellSettings)
        {
            // Each dependency is null-checked here, so a missing service fails at construction
            // instead of during a check.
            _dosingModuleService = dosingModuleService.ThrowIfNull("dosingModuleService");
            _staticDetectionService = staticDetectionService.ThrowIfNull("staticDetectionService");
            _powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull("powderDosingHeadDataService");
            _liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
            // The factory is not kept as a field. It is checked here before DosingProcessCreator
            // wraps it, so a null factory is reported under its own parameter name.
            dosingProcessFactory.ThrowIfNull("dosingProcessFactory");
            _levelingMonitor = levelingMonitor.ThrowIfNull("levelingMonitor");
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");

            _processCreator = new DosingProcessCreator(dosingProcessFactory);
        }

        #endregion

        #region - public -

        /// <summary>
        /// The outcome arrives only through onCheckFinished, after the dosing head data has been
        /// read. A request with an unsupported substance type throws synchronously from
        /// ValidateDosingHead instead.
        /// </summary>
        public void CheckPrerequisites(StartDosingRequest parameters,
            Action<DosingStartResultState, DosingHeadSubstanceData, decimal, decimal?, decimal?> onCheckFinished)
        {
            Validate(parameters, (resultStates, substanceData) =>
            {
                DosingStartResultState result = DosingStartResultState.Ok;
                // The first failure in list order wins: module, instrument, head, target weight,
                // tolerances, SmartTrac, then the substance data appended last. For example, a
                // missing head plus an invalid target reports DosingHeadMissing.
                if (resultStates.Any(state => state != DosingStartResultState.Ok))
                {
                    result = resultStates.First(state => state != DosingStartResultState.Ok);
                }

                // The field values passed here are the ones ValidateTargetWeight wrote during this
                // check, or older ones when it returned early.
                onCheckFinished.Invoke(result, substanceData, _targetWeightInGram, _lowerToleranceInPercent,
                    _upperToleranceInPercent);
            });
        }

        /// <summary>
        /// Nothing here re-validates the request. A null target weight makes the Value access below
        /// throw, so callers are expected to have run CheckPrerequisites with an Ok result first.
        /// </summary>
        public IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(StartDosingRequest parameters)
        {
            DosingPositionConfiguration dosingPositionConfiguration = GetDosingPosition(parameters.Dosing);

            // The weight keeps the unit from the request; unlike ValidateTargetWeight, no
            // conversion to gram happens here.
            Weight targetWeight = Weight.Create(parameters.Dosing.TargetWeight.Value.ToDecimal(),
                LabXValueConverter.ToWeightUnit(parameters.Dosing.TargetWeight.Unit));

            // Despite the name, this holds the tolerance in whatever unit the request used,
            // percent included, or null when no lower tolerance was sent.
            Weight lowerToleranceInGram = null;
            if (parameters.Dosing.LowerTolerance != null)
            {
                lowerToleranceInGram = Weight.Create(parameters.Dosing.LowerTolerance.Value.ToDecimal(),
                    LabXValueConverter.ToWeightUnit(parameters.Dosing.LowerTolerance.Unit));
            }

            Weight upperToleranceInGram = null;
            if (parameters.Dosing.UpperTolerance != null)
            {
                upperToleranceInGram = Weight.Create(parameters.Dosing.UpperTolerance.Value.ToDecimal(),
                    LabXValueConverter.ToWeightUnit(parameters.Dosing.UpperTolerance.Unit));
            }

            // The static detection threshold stays null when the request sends none.
            AntistaticConfiguration antistaticConfiguration = new AntistaticConfiguration(
                parameters.IonizerEnabled,
                parameters.StaticDetect.Active,
                parameters.StaticDetect.ThresholdInMilligram.ToNullableDecimal());

            // The head id comes from the head currently attached to the module, not from the
            // HeadId in the request. For any non-powder type it is taken from the liquid service,
            // before the switch below rejects unsupported types.
            Guid dosingHeadId = GetDosingHeadId(parameters.SubstanceType);
            DosingProcessType dosingProcessType;
            DosingHeadType dosingHeadType;

            switch (parameters.SubstanceType)
            {
                case SubstanceType.Liquid:
                    dosingProcessType = DosingProcessType.Liquid;
                    dosingHeadType = DosingHeadType.Liquid;
                    break;
                case SubstanceType.Powder:
                    dosingProcessType = DosingProcessType.Powder;
                    dosingHeadType = DosingHeadType.Powder;
                    break;
                default:
                    string exceptionMessage =
                        string.Format(CultureInfo.InvariantCulture, "SubstanceType {0} is not supported",
                                        parameters.SubstanceType);
                    // An unsupported type fails here, before any process is created.
                    throw new NotSupportedException(exceptionMessage);
            }

            // Only the request-derived values vary between calls; the boolean arguments and the
            // lift action are the same for every process created here.
            IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> result =
                _processCreator.CreateDosingProcess(
                    dosingProcessType,
                    targetWeight,
                    lowerToleranceInGram,
                    upperToleranceInGram,
                    antistaticConfiguration,
                    false,
                    true,
                    DosingLiftAction.MoveToLastValidPosition,
                    dosingPositionConfiguration,
                    dosingHeadType,
                    dosingHeadId,
                    false);

            return result;
        }

        #endregion

        #region - private -

        /// <summary>
        /// The list initializer calls all six checks in order, even when an earlier one fails.
        /// ValidateTargetWeight must run before the substance check, because it sets
        /// _targetWeightInGram, which that check reads.
        /// </summary>
        private void Validate(StartDosingRequest dosingRequest, Action<IEnumerable<DosingStartResultState>, DosingHeadSubstanceData> validationFinishedAction)
        {
            List<DosingStartResultState> results = new List<DosingStartResultState>
            {
                ValidateDosingModule(dosingRequest.SubstanceType),
                ValidateInstrument(dosingRequest.StaticDetect.Active),
                ValidateDosingHead(dosingRequest.Dosing.HeadId, dosingRequest.SubstanceType),
                ValidateTargetWeight(dosingRequest.Dosing.TargetWeight, dosingRequest.Dosing.LowerTolerance, dosingRequest.Dosing.UpperTolerance),
                ValidateTolerances(dosingRequest.Dosing.LowerTolerance, dosingRequest.Dosing.UpperTolerance),
                ValidateSmartTrac(dosingRequest.SmartTrac)
            };

            // The head data is read even when earlier checks failed. The substance result is then
            // added as the last entry, so it is reported only when everything before it is Ok.
            ReadSubstanceData(dosingRequest.SubstanceType, (substanceData, liquidAlgorithParameterData) =>
            {
                // If the target was null or could not be converted, this passes the stale or zero
                // field value, but an earlier failure already decides the reported result.
                results.Add(ValidateSubstanceData(_targetWeightInGram, substanceData, liquidAlgorithParameterData));
                validationFinishedAction.Invoke(results, substanceData);
            });
        }

        /// <summary>
        /// A module that is not attached fails for both substance types. A Libs module is rejected
        /// only for powder; liquid passes with any attached module type.
        /// </summary>
        private DosingStartResultState ValidateDosingModule(SubstanceType substanceType)
        {
            if (_dosingModuleService.ModuleType == DosingModuleType.NotAttached)
            {
                return DosingStartResultState.DosingModuleNotAttached;
            }

            if (substanceType == SubstanceType.Powder &&
                _dosingModuleService.ModuleType == DosingModuleType.Libs)
            {
                return DosingStartResultState.DosingModuleNotCompatible;
            }

            return DosingStartResultState.Ok;
        }

        /// <summary>
        /// Static detection support is checked only when the request asks for it. Being out of
        /// level blocks dosing only in ForcedLeveling mode; other warning modes pass.
        /// </summary>
        private DosingStartResultState ValidateInstrument(bool useStaticDetection)
        {
            if (useStaticDetection)
            {
                if (!_staticDetectionService.IsSupportedByBalanceModel ||
                    !_staticDetectionService.IsSupportedByBalanceHardware)
                {
                    return DosingStartResultState.StaticDetectOptionNotAvailable;
                }
            }
            if (_levelingMonitor.WarningMode == LevelingWarningMode.ForcedLeveling && !_levelingMonitor.BalanceInLevel)
            {
                return DosingStartResultState.NotLeveled;
            }

            return DosingStartResultState.Ok;
        }


        /// <summary>
        /// Each substance type is matched with its own head data service. Any other type throws
        /// NotSupportedException, which escapes CheckPrerequisites synchronously, before the head
        /// data is read.
        /// </summary>
        private DosingStartResultState ValidateDosingHead(string headId, SubstanceType substanceType)
        {
            switch (substanceType)
            {
                case SubstanceType.Powder:
                    return ValidateSubstanceTypeAndDosingHeadId(headId, _powderDosingHeadDataService);
                case SubstanceType.Liquid:
                    return ValidateSubstanceTypeAndDosingHeadId(headId, _liquidDosingHeadDataService);
                default:
                    throw new NotSupportedException(
                        StringHelper.Format("Substance type {0} not supported for validation.", substanceType));
            }
        }

        /// <summary>
        /// An empty attached head id or missing head data gives DosingHeadMissing. An empty headId
        /// in the request skips the id match, so any compatible attached head is accepted;
        /// otherwise the ids must be equal.
        /// </summary>
        private static DosingStartResultState ValidateSubstanceTypeAndDosingHeadId(string headId, IDosingHeadDataService dosingHeadService)
        {
            Guid attachedDosingHeadId =
                dosingHeadService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
            CommonDosingHeadData dosingHeadData = dosingHeadService.GetCommonDosingHeadData(attachedDosingHeadId);

            if (attachedDosingHeadId != Guid.Empty && dosingHeadData != null)
            {
                if (!string.IsNullOrEmpty(headId) && !dosingHeadData.HeadId.Equals(headId))
                {
                    return DosingStartResultState.DosingHeadWrongHeadId;
                }
            }
            else
            {
                return DosingStartResultState.DosingHeadMissing;
            }
            return DosingStartResultState.Ok;
        }

        /// <summary>
        /// Converts the target to gram and the tolerances to percent, storing them in fields for
        /// later steps. A null target gives DosingParameterInvalid. A target in a unit that
        /// ConvertTo cannot turn into gram also gives DosingParameterInvalid; a gram target is
        /// stored as sent.
        /// </summary>
        private DosingStartResultState ValidateTargetWeight(MassValue targetWeight, MassValue lowerTolerance, MassValue upperTolerance)
        {
            if (targetWeight == null)
            {
                return DosingStartResultState.DosingParameterInvalid;
            }
            else
            {
                // The raw value is stored first, so a gram target needs no conversion and is kept
                // as sent.
                _targetWeightInGram = targetWeight.Value.ToDecimal();
                if (targetWeight.Unit != MassUnit.Gram)
                {
                    WeightUnit weightUnit = LabXValueConverter.ToWeightUnit(targetWeight.Unit);
                    decimal? targetWeightInGram = weightUnit.ConvertTo(
                        WeightUnit.Gram,
                        targetWeight.Value.ToDecimal());
                    if (!targetWeightInGram.HasValue)
                    {
                        return DosingStartResultState.DosingParameterInvalid;
                    }
                    _targetWeightInGram = targetWeightInGram.Value;
                }

                // Tolerances are converted to percent on their own, without reference to the
                // target. A null result from ConvertTo means the unit has no percent conversion
                // and gives DosingToleranceInvalid.
                _lowerToleranceInPercent = null;
                if (lowerTolerance != null)
                {
                    _lowerToleranceInPercent = lowerTolerance.Value.ToDecimal();
                    if (lowerTolerance.Unit != MassUnit.Percent)
                    {
                        WeightUnit toleranceLowerUnit = LabXValueConverter.ToWeightUnit(lowerTolerance.Unit);
                        decimal? lowerToleranceInPercent = toleranceLowerUnit.ConvertTo(
                            WeightUnit.Percent,
                            lowerTolerance.Value.ToDecimal());
                        if (!lowerToleranceInPercent.HasValue)
                        {
                            // Returning here leaves the upper tolerance field with its earlier
                            // value.
                            return DosingStartResultState.DosingToleranceInvalid;
                        }
                        _lowerToleranceInPercent = lowerToleranceInPercent.Value;
                    }
                }


                _upperToleranceInPercent = null;
                if (upperTolerance != null)
                {
                    _upperToleranceInPercent = upperTolerance.Value.ToDecimal();
                    if (upperTolerance.Unit != MassUnit.Percent)
                    {
                        WeightUnit toleranceUpperUnit = LabXValueConverter.ToWeightUnit(upperTolerance.Unit);
                        decimal? upperToleranceInPercent = toleranceUpperUnit.ConvertTo(
                            WeightUnit.Percent,
                            upperTolerance.Value.ToDecimal());
                        if (!upperToleranceInPercent.HasValue)
                        {
                            return DosingStartResultState.DosingToleranceInvalid;
                        }
                        _upperToleranceInPercent = upperToleranceInPercent.Value;
                    }
                }
            }
            return DosingStartResultState.Ok;
        }

        /// <summary>
        /// Checks only that a non-percent tolerance unit can be converted to gram. Percent
        /// tolerances always pass, and the converted value is not kept.
        /// </summary>
        /// <summary>
        /// The SmartTrac display settings are optional. When given, the target must be a positive value and the
        /// tolerances must not be negative.
        /// </summary>
        private static DosingStartResultState ValidateSmartTrac(LabXSmartTrac smartTrac)
        {
            if (smartTrac == null)
            {
                return DosingStartResultState.Ok;
            }

            if (smartTrac.TargetValue == null || smartTrac.TargetValue.ToDecimal() <= 0)
            {
                return DosingStartResultState.DosingParameterInvalid;
            }

            if ((smartTrac.LowerTolerance != null && smartTrac.LowerTolerance.ToDecimal() < 0) ||
                (smartTrac.UpperTolerance != null && smartTrac.UpperTolerance.ToDecimal() < 0))
            {
                return DosingStartResultState.DosingToleranceInvalid;
            }

            return DosingStartResultState.Ok;
        }

        /// <summary>
        /// This runs after ValidateTargetWeight, which tests conversion of the same tolerances to
        /// percent. When both would fail, ValidateTargetWeight's result comes first in the list and
        /// is the one reported.
        /// </summary>
        private static DosingStartResultState ValidateTolerances(MassValue lowerTolerance, MassValue upperTolerance)
        {
            if (lowerTolerance != null && lowerTolerance.Unit != MassUnit.Percent)
            {
                WeightUnit toleranceLowerUnit = LabXValueConverter.ToWeightUnit(lowerTolerance.Unit);
                decimal? lowerToleranceInPercent = toleranceLowerUnit.ConvertTo(
                    WeightUnit.Gram,
                    lowerTolerance.Value.ToDecimal());
                if (!lowerToleranceInPercent.HasValue)
                {
                    return DosingStartResultState.DosingToleranceInvalid;
                }
            }

            if (upperTolerance != null && upperTolerance.Unit != MassUnit.Percent)
            {
                WeightUnit toleranceUpperUnit = LabXValueConverter.ToWeightUnit(upperTolerance.Unit);
                decimal? upperToleranceInPercent = toleranceUpperUnit.ConvertTo(
                    WeightUnit.Gram,
                    upperTolerance.Value.ToDecimal());
                if (!upperToleranceInPercent.HasValue)
                {
                    return DosingStartResultState.DosingToleranceInvalid;
                }
            }

            return DosingStartResultState.Ok;
        }

        /// <summary>
        /// Null substance data is what every canceled or failed reservation or read produces, so
        /// all of those are reported as insufficient substance quantity.
        /// </summary>
        private static DosingStartResultState ValidateSubstanceData(decimal targetWeightInGram,
            DosingHeadSubstanceData substanceData,
            LiquidAlgorithmParameterData liquidAlgorithmParameterData)
        {
            if (substanceData == null)
            {
                return DosingStartResultState.DhrInsufficientSubstanceQuantity;
            }

            IEnumerable<DosingWorkflowValidationError> validationErrors =
               DosingDataValidator.Validate(targetWeightInGram,
                                            WeightUnit.Gram,
                                            1,
                                            substanceData,
                                            liquidAlgorithmParameterData,
                                            new DosingHeadDataValidator());

            // Only the first validation error is mapped and reported; any further errors are
            // dropped.
            if (validationErrors.Any())
            {
                return ToDosingStartResultState(validationErrors.First());
            }

            return DosingStartResultState.Ok;
        }

        /// <summary>
        /// DosingLimitExceeded shares the insufficient-quantity state with
        /// InsufficientSubstanceQuantity. Errors not listed map to Ok, so such an error alone lets
        /// the check pass.
        /// </summary>
        private static DosingStartResultState ToDosingStartResultState(DosingWorkflowValidationError error)
        {
            switch (error)
            {
                case DosingWorkflowValidationError.TargetWeightUndefined:
                    return DosingStartResultState.DosingParameterInvalid;
                case DosingWorkflowValidationError.SubstanceExpired:
                    return DosingStartResultState.DhrSubstanceExpired;
                case DosingWorkflowValidationError.InsufficientSubstanceQuantity:
                    return DosingStartResultState.DhrInsufficientSubstanceQuantity;
                case DosingWorkflowValidationError.DosingLimitExceeded:
                    return DosingStartResultState.DhrInsufficientSubstanceQuantity;
                case DosingWorkflowValidationError.InvalidDosingHeadData:
                    return DosingStartResultState.DhrDataInvalid;
                default:
                    return DosingStartResultState.Ok;
            }
        }

        /// <summary>
        /// Reserves the data source of the attached compatible head, then reads through the
        /// matching service; any non-powder type goes down the liquid path. Every outcome ends in
        /// one call to finishedAction: a completed read gives the data, while a canceled or failed
        /// reservation gives nulls.
        /// </summary>
        private void ReadSubstanceData(SubstanceType substanceType, Action<DosingHeadSubstanceData, LiquidAlgorithmParameterData> finishedAction)
        {
            if (substanceType == SubstanceType.Powder)
            {
                Guid dosingHeadId = _powderDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
                _powderDosingHeadDataService.ReserveDosingHeadDataSource(dosingHeadId, -1, reservationResult =>
                {
                    reservationResult.Handle(
                        completedResult =>
                        {
                            ReadPowderSubstanceData(completedResult.Result, finishedAction);
                        },
                        canceledResult =>
                        {
                            finishedAction.Invoke(null, null);
                        },
                        failedResult =>
                        {
                            try
                            {
                                // Rethrowing lets the catch filter by type. Only SpectraException
                                // is logged and turned into null data; any other exception leaves
                                // the callback without finishedAction being called.
                                failedResult.RethrowException();
                            }
                            catch (SpectraException ex)
                            {
                                Logger.Warn("ReserveDosingHeadDataSource failed", ex);
                                finishedAction.Invoke(null, null);
                            }
                        });
                });    
            }
            else
            {
                Guid dosingHeadId = _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
                _liquidDosingHeadDataService.ReserveDosingHeadDataSource(dosingHeadId, -1, reservationResult =>
                {
                    reservationResult.Handle(
                        completedResult =>
                        {
                            ReadLiquidSubstanceData(completedResult.Result, finishedAction);
                        },
                        canceledResult =>
                        {
                            finishedAction.Invoke(null, null);
                        },
                        failedResult =>
                        {
                            try
                            {
                                failedResult.RethrowException();
                            }
                            catch (SpectraException ex)
                            {
                                Logger.Warn("ReserveDosingHeadDataSource failed", ex);
                                finishedAction.Invoke(null, null);
                            }
                        });
                });
            }

        }

        /// <summary>
        /// The reservation is released in both branches before finishedAction runs, so the data
        /// source is freed whether or not the read succeeds. Powder never reads algorithm data, so
        /// that argument is always null.
        /// </summary>
        private void ReadPowderSubstanceData(Guid reservationId, Action<DosingHeadSubstanceData, LiquidAlgorithmParameterData> finishedAction)
        {
            _powderDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
            {
                readSubstanceDataResult.HandleWithNotCompleted(
                    completedResult =>
                    {
                        _powderDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
                        finishedAction.Invoke(completedResult.Result, null);
                    },
                    notCompletedResult =>
                    {
                        _powderDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            // Cancellation is expected and is not logged; other Spectra failures
                            // are logged as warnings. Both cases still end with null data.
                            if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                            {
                                Logger.Warn("ReadSubstanceData failed", notCompletedResult.Exception);
                            }
                            finishedAction.Invoke(null, null);
                        }
                    });
            });
        }

        /// <summary>
        /// On success, the reservation stays open so the algorithm parameters can be read with the
        /// same id. ReadLiquidAlgorithmParameterData then releases it and calls finishedAction.
        /// </summary>
        private void ReadLiquidSubstanceData(Guid reservationId, Action<DosingHeadSubstanceData, LiquidAlgorithmParameterData> finishedAction)
        {
            _liquidDosingHeadDataService.ReadSubstanceData(reservationId, readSubstanceDataResult =>
            {
                readSubstanceDataResult.HandleWithNotCompleted(
                    completedResult =>
                    {
                        ReadLiquidAlgorithmParameterData(reservationId, completedResult.Result, finishedAction);
                    },
                    notCompletedResult =>
                    {
                        _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                            {
                                Logger.Warn("ReadSubstanceData failed", notCompletedResult.Exception);
                            }
                            finishedAction.Invoke(null, null);
                        }
                    });
            });
        }

        /// <summary>
        /// This is the last step of the liquid read, and it releases the reservation on both
        /// outcomes. If this read fails, the substance data already read is dropped as well and
        /// nulls are reported, which ValidateSubstanceData treats as insufficient quantity.
        /// </summary>
        private void ReadLiquidAlgorithmParameterData(Guid reservationId, DosingHeadSubstanceData dosingHeadSubstance, Action<DosingHeadSubstanceData, LiquidAlgorithmParameterData> finishedAction)
        {
            _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(reservationId, readSubstanceDataResult =>
            {
                readSubstanceDataResult.HandleWithNotCompleted(
                    completedResult =>
                    {
                        _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
                        finishedAction.Invoke(dosingHeadSubstance, completedResult.Result);
                    },
                    notCompletedResult =>
                    {
                        _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
                        try
                        {
                            notCompletedResult.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                            {
                                Logger.Warn("ReadSubstanceData failed", notCompletedResult.Exception);
                            }
                            finishedAction.Invoke(null, null);
                        }
                    });
            });
        }

        /// <summary>
        /// Maps the requested position mode to position settings. Automatic dispenses at the
        /// primary position with no coordinates. Primary also always refines the collision position
        /// and uses the given millimetres as the safe position. Fix uses them as the dispensing tip
        /// position instead. For example, Fix with 12.5 yields false, false,
        /// MoveToSafePosAfterDosing, 12.5, null.
        /// </summary>
        private static DosingPositionConfiguration GetDosingPosition(DosingData dosingData)
        {
            DosingPositionConfigurationDefaultsProvider dosingPositionConfigurationDefaultsProvider =
                new DosingPositionConfigurationDefaultsProvider();

            bool dispenseAlwaysAtPrimaryDosingPosition = dosingData.DosingPosition == DosingPosition.AutomaticDosingPosition ||
                                                         dosingData.DosingPosition == DosingPosition.PrimaryDosingPosition;

            bool alwaysRefineCollisionPosition = dosingData.DosingPosition == DosingPosition.PrimaryDosingPosition;

            decimal? primaryDispensingTipXPositionInMillimeter = dosingData.DosingPosition ==
                                                                 DosingPosition.FixDosingPosition
                ? dosingData.DosingPositionInMillimeter.ToNullableDecimal()
                : null;

            decimal? primarySafePositionTipXPositionInMillimeter = dosingData.DosingPosition ==
                                                                 DosingPosition.PrimaryDosingPosition
                ? dosingData.DosingPositionInMillimeter.ToNullableDecimal()
                : null;

            DosingPositionConfiguration dosingPositionConfiguration = new DosingPositionConfiguration(
                dosingPositionConfigurationDefaultsProvider,
                dispenseAlwaysAtPrimaryDosingPosition,
                alwaysRefineCollisionPosition,
                dosingData.MoveToSafePosAfterDosing,
                primaryDispensingTipXPositionInMillimeter,
                primarySafePositionTipXPositionInMillimeter);
            return dosingPositionConfiguration;
        }

        /// <summary>
        /// Reads the attached head each time it is called, so it reflects the head present when the
        /// process is created, not when the check ran. Every non-powder type uses the liquid
        /// service.
        /// </summary>
        private Guid GetDosingHeadId(SubstanceType substanceType)
        {
            if (substanceType == SubstanceType.Powder)
            {
                Guid attachedCompatibleDosingHeadId =
                    _powderDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
                return attachedCompatibleDosingHeadId;
            }

            Guid liquidDosingHeadId =
                _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
            return liquidDosingHeadId;
        }     

        #endregion
    }
}
