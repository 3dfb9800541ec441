/*
 * Serves LabX weighing RPC requests by passing each one to the remote weighing service or to
 * helper services built in the constructor. The requests cover weight reads, weight detection,
 * zero, tare, preset tare, routine tests, test-weight definitions, filtered and timed dynamic
 * weights, adjustment and interval weighing. Most handlers return nothing and send their result
 * later through the weight notifier, usually from callbacks queued on the business worker. Zero
 * and tare run between closing and reopening the draft shields when auto doors are enabled. The
 * detect-weight handler and interval-weighing handler are kept in fields so CancelAll and Dispose
 * can stop them. CancelAll cancels the GUI operation service first and then, depending on what is
 * active, the adjustment, interval weighing, detection and remote weighing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using DetectWeightResult = PRIRONOR.DaVinci.BusinessLogic.Loadcell.DetectWeightResult;
using CombinedTestWeight = PRIRONOR.DaVinci.LabXContracts.Midl.CombinedTestWeight;
using IndividualTestWeight = PRIRONOR.DaVinci.LabXContracts.Midl.IndividualTestWeight;
using WeightDetectionMode = PRIRONOR.DaVinci.LabXContracts.Midl.WeightDetectionMode;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    /// <summary>
    /// Implements a LabX specific version of the DaVinci weighing service which serves weight values.
    /// </summary>
    /// <seealso cref="ILabXWeighingServiceServer" />
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "A lot of classes are used to convert types between DaVinci and LabX.")]
    public class LabXWeighingServiceServer : BaseLabXServiceServer, ILabXWeighingServiceServer, ILabXCancelProvider
    {
        /// <summary>
        /// Worker resolved under the name "BusinessWorker", the same name used in every
        /// RpcRequestHandler attribute below; callbacks, fallback notifications and door operations
        /// are queued onto it with DoTask.
        /// </summary>
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Sends every answer back to the LabX client; the same instance is also handed to the test
        /// weight provider, the routine test service and the adjustment service.
        /// </summary>
        private readonly ILabXWeightNotifier _labXWeightNotifier;
        private readonly ILabXGuiOperationService _operationService;
        private readonly IRemoteWeighingService _remoteWeighingService;
        private readonly IToleranceProfileService _toleranceProfileService;
        private readonly ITestWeightService _testWeightService;
        private readonly IWeighingService _weighingService;
        /// <summary>
        /// Supplies the custom unit definition for pieces, the definition unit and total range used
        /// by CheckBalanceCapacity, and the sample rate passed to interval weighing.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IDateTimeAccess _dateTimeAccess;
        /// <summary>
        /// Supplies the fixed piece reference weight read by GetAverageWeightOfOnePiece.
        /// </summary>
        private readonly ILabXContextReader _contextReader;
        private readonly ITestWeightFactory _testWeightFactory;
        /// <summary>
        /// Converts display weights, samples and result properties into LabX WeightMeasurement
        /// objects; created in the constructor instead of being resolved, and never disposed here.
        /// </summary>
        private readonly LabXWeighingProcessService _labXWeighingProcessService;
        /// <summary>
        /// Draft shield control; its IsAutoDoorsEnabled flag decides whether CloseAutoDoors and
        /// OpenAutoDoors do anything.
        /// </summary>
        private readonly ILabXDoorServiceProxy _doorService;

        /// <summary>
        /// Set by DetectWeight and cleared when a detection result arrives, on cancellation and on
        /// Dispose; while it is null WeightDetectedCallback ignores any result that arrives.
        /// </summary>
        private IDetectWeightHandler _detectWeightHandler;
        /// <summary>
        /// Installed into the shared test weight service in the constructor and removed again in
        /// Dispose; receives the definitions sent by SetTestWeights and SetTestWeight.
        /// </summary>
        private LabXTestWeightProvider _labXTestWeightProvider;
        private LabXRoutineTestService _labXRoutineTestService;
        /// <summary>
        /// CancelAll reads and resets its ExecutionState so that a cancelled adjustment completes
        /// the cancel request without touching the weighing service.
        /// </summary>
        private LabXAdjustmentService _adjustmentService;
        /// <summary>
        /// Non-null while an interval weighing is running; StartIntervalWeighing refuses to start a
        /// second one until IntervalWeighingFinished, Dispose or a cancellation clears it.
        /// </summary>
        private IntervalWeighingHandler _intervalWeighingHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXWeighingServiceServer"/> class.
        /// </summary>
        /// <param name="instanceProvider">The instance provider.</param>
        /// <param name="operationService">The operation service.</param>
        /// <param name="doorServiceProxy">The door service.</param>
        /// <param name="contextReader">The operation context reader.</param>
        public LabXWeighingServiceServer(IInstanceProvider instanceProvider, ILabXGuiOperationService operationService, ILabXDoorServiceProxy doorServiceProxy, ILabXContextReader contextReader)
        {
            // instanceProvider is validated but not stored; every remaining dependency is resolved
            // from it within this constructor.
            ParameterHelper.ThrowIfNull(instanceProvider, "instanceProvider");
            _operationService = ParameterHelper.ThrowIfNull(operationService, "operationService");
            _contextReader = ParameterHelper.ThrowIfNull(contextReader, "contextReader");
            _doorService = ParameterHelper.ThrowIfNull(doorServiceProxy, "doorService");
            _businessWorker = instanceProvider.GetInstance<IWorker>("BusinessWorker");
            _labXWeightNotifier = instanceProvider.GetInstance<ILabXWeightNotifier>();
            _remoteWeighingService = instanceProvider.GetInstance<IRemoteWeighingService>();
            _toleranceProfileService = instanceProvider.GetInstance<IToleranceProfileService>();
            IRoutineTestService routineTestService = instanceProvider.GetInstance<IRoutineTestService>();
            _loadcellSettings = instanceProvider.GetInstance<ILoadcellSettings>();
            _weighingService = instanceProvider.GetInstance<IWeighingService>();
            _dateTimeAccess = instanceProvider.GetInstance<IDateTimeAccess>();
            // The provider must exist before the test weight service is given it through
            // SetProvider; Dispose undoes this with ResetProvider before disposing the provider.
            _labXTestWeightProvider = new LabXTestWeightProvider(_labXWeightNotifier);
            _testWeightService = instanceProvider.GetInstance<ITestWeightService>();
            _testWeightService.SetProvider(_labXTestWeightProvider);

            _testWeightFactory = instanceProvider.GetInstance<ITestWeightFactory>();

            IAdjustmentService stableAdjustmentService = instanceProvider.GetInstance<IAdjustmentService>();
            IAdjustmentLauncher adjustmentLauncher = instanceProvider.GetInstance<IAdjustmentLauncher>();
            ILevelingMonitor levelingMonitor = instanceProvider.GetInstance<ILevelingMonitor>();
            IQualityStateService qualityStateService = instanceProvider.GetInstance<IQualityStateService>();
            // These three LabX helpers are owned by this server. The routine test and adjustment
            // services are disposed in Dispose; the resolved routine test, adjustment, leveling
            // and quality state services are only passed into them and not kept.
            _labXRoutineTestService = new LabXRoutineTestService(routineTestService, _toleranceProfileService, _labXWeightNotifier, _operationService);
            _adjustmentService = new LabXAdjustmentService(_operationService, adjustmentLauncher, stableAdjustmentService, _labXWeightNotifier, _testWeightService);
            _labXWeighingProcessService = new LabXWeighingProcessService(_remoteWeighingService, _weighingService, _dateTimeAccess, levelingMonitor, qualityStateService);
        }

        #region Interface ILabXWeighingServer

        /// <summary>
        /// Gets the weight. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnGetWeightNotification"/>
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void GetWeightMeasurement(GetWeightMeasurementRequest parameters)
        {
            this.InvokeWithLog("GetWeight", () => String.Format("Immediate = {0}", parameters.Immediate), () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");

                    try
                    {
                        // The result arrives asynchronously in SendGetWeightNotification.
                        // Immediate = true gives arguments (0, 0, true), so there is no wait and
                        // job protection is ignored; Immediate = false gives (0, -1, false).
                        _remoteWeighingService.CreateMainResult(
                            0, // rounding
                            parameters.Immediate ? 0 : -1, // timeout
                            parameters.Immediate, // ignore job protection
                            SendGetWeightNotification);
                    }
                    catch (SpectraException ex)
                    {
                        // A failed request still produces an answer: a blank MainResult, paired
                        // with the refusal reason when there is one, is queued onto the worker and
                        // passed through the normal notification path.
                        Log.ErrorFormat("GetWeightMeasurement() failed. {0}", ex.GetFullMessage());
                        _businessWorker.DoTask(() =>
                            {
                                // WhenNotNull yields the Reason only when the exception is a
                                // RemoteWeighingServiceOperationRefusedException; any other
                                // SpectraException gives no reason.
                                var reason = (ex as RemoteWeighingServiceOperationRefusedException).WhenNotNull(x => x.Reason);
                                SendGetWeightNotification(new MainResultWithState(new MainResult(), reason));
                            });
                    }
                });
        }

        /// <summary>
        /// Builds the GetWeightMeasurementAnswer. Cases are checked in order: forced leveling
        /// violation, then any other refusal or missing display weight, then gross under/overload
        /// or type limits, then the normal answer with optional piece-counting data.
        /// </summary>
        private void SendGetWeightNotification(MainResultWithState result)
        {
            // A forced leveling violation is reported as NotStable with an invalid, unstable,
            // out-of-level measurement and an empty temperature; every other refusal is reported
            // as Failed with no measurement at all.
            if (result.OperationRefusedReason == OperationRefusedReason.ForcedLevelingViolation)
            {
                _labXWeightNotifier.SendGetWeightNotification(new GetWeightMeasurementAnswer { Result = WeighingResult.NotStable, Measurement = new WeightMeasurement { State = new WeightMeasurementResultState { State = WeightState.Invalid, Stable = false, OutOfLevel = true.ToRpcBool(), Temperature = new RpcDecimal() } } });
                return;
            }
            if (result.OperationRefusedReason.HasValue || result.MainResult.DisplayWeight == null)
            {
                _labXWeightNotifier.SendGetWeightNotification(new GetWeightMeasurementAnswer { Result = WeighingResult.Failed });
                return;
            }

            // Piece counting is detected before conversion because AdaptMainResultForPieceCounting
            // rewrites the MainResult's display weight to grams in place, and ConvertWeightValue
            // must then see gram values.
            decimal? pieceCountingQuantityFromMainResult = null;
            decimal? averageWeightOfOnePiece = null;
            CustomUnitDefinition pieceCountingCustomUnit = _loadcellSettings.GetCustomUnit(Devices.Loadcell.Generated.CustomUnit.Pieces);
            bool isPieceCounting = IsPieceCounting(result.MainResult, pieceCountingCustomUnit);
            if (isPieceCounting)
            {
                pieceCountingQuantityFromMainResult = AdaptMainResultForPieceCounting(result.MainResult);
                averageWeightOfOnePiece = GetAverageWeightOfOnePiece(pieceCountingCustomUnit);
            }

            WeightMeasurement measurement = ConvertWeightValue(result.MainResult);
            // Underload, overload, TypeUnder and TypeOver give Failed but, unlike a refusal, still
            // carry the converted measurement so the client can see the value.
            if (result.MainResult.DisplayWeight.GrossValue != null
                && (result.MainResult.DisplayWeight.GrossValue.Status == WeightStatus.Underload
                    || result.MainResult.DisplayWeight.GrossValue.Status == WeightStatus.Overload
                    || result.MainResult.DisplayWeight.GrossValue.Status == WeightStatus.TypeUnder
                    || result.MainResult.DisplayWeight.GrossValue.Status == WeightStatus.TypeOver))
            {
                _labXWeightNotifier.SendGetWeightNotification(new GetWeightMeasurementAnswer {Result = WeighingResult.Failed, Measurement = measurement});
            }
            else
            {
                WeighingResult weighingResult;
                weighingResult = GetWeighingResult(result.MainResult);
                // The measurement is attached only for Ok or NotStable. The piece count is
                // truncated to int, so 12.7 becomes 12, and it is 0 when not piece counting.
                // ReferenceWeight is sent in grams and only for piece counting.
                GetWeightMeasurementAnswer answer = new GetWeightMeasurementAnswer
                {
                    Result = weighingResult,
                    Measurement = (weighingResult == WeighingResult.Ok || weighingResult == WeighingResult.NotStable ? measurement : null),
                    NumberOfPieces = pieceCountingQuantityFromMainResult.HasValue ? (int)pieceCountingQuantityFromMainResult.Value : 0,
                    ReferenceWeight = averageWeightOfOnePiece.HasValue ? new MassValue
                    {
                        Value = averageWeightOfOnePiece.Value.ToRpcDecimal(),
                        Unit = MassUnit.Gram,
                    } : null,
                };
                _labXWeightNotifier.SendGetWeightNotification(answer);
            }
        }

        /// <summary>
        /// True only when the display unit is Custom2, the custom unit configured for pieces is
        /// named "PCS", and the gross status is InPieceCountingRange or OutOfPieceCountingRange;
        /// null display properties give false.
        /// </summary>
        private static bool IsPieceCounting(MainResult mainResult, CustomUnitDefinition customUnit)
        {
            return mainResult.DisplayWeight.Properties != null
                   && mainResult.DisplayWeight.Properties.Unit == WeightUnit.Custom2
                   && ("PCS".Equals(customUnit.Name))
                   && (mainResult.DisplayWeight.GrossValue.Status == WeightStatus.InPieceCountingRange
                       || mainResult.DisplayWeight.GrossValue.Status == WeightStatus.OutOfPieceCountingRange);
        }

        /// <summary>
        /// Takes the piece count from the display net value, then overwrites the gross, net and
        /// tare display values with the gram weights and sets the tare and display units to Gram.
        /// For example, a net display of "25" returns 25 and leaves the display holding grams.
        /// </summary>
        private static decimal? AdaptMainResultForPieceCounting(MainResult mainResult)
        {
            // Must run before the net display value is overwritten below, or the gram weight would
            // be parsed as the piece count.
            decimal? quantity = NumberHelper.ParseDecimalNormalized(mainResult.DisplayWeight.NetValue.Value);
            mainResult.DisplayWeight.GrossValue.Value = mainResult.WeightInGram.GrossWeight;
            mainResult.DisplayWeight.NetValue.Value = mainResult.WeightInGram.NetWeight;
            mainResult.DisplayWeight.TareValue.Value = mainResult.WeightInGram.TareWeight;
            mainResult.DisplayWeight.TareValue.Unit = WeightUnit.Gram;
            mainResult.DisplayWeight.Properties.Unit = WeightUnit.Gram;
            return quantity;
        }

        /// <summary>
        /// A non-zero reference weight from the LabX context is returned as it is. Otherwise one
        /// piece is derived as 1 divided by the custom unit factor, rounded up to the factor's
        /// precision. For example, a factor of 0.5 gives 1 / 0.5 = 2 before rounding.
        /// </summary>
        private decimal? GetAverageWeightOfOnePiece(CustomUnitDefinition customUnit)
        {
            decimal fixedReferenceWeight = _contextReader.BalanceUnitInputReferenceWeightValue;
            // Zero is treated as "no fixed reference weight supplied", which selects the value
            // derived from the custom unit factor.
            if (fixedReferenceWeight.IsSame(0))
            {
                decimal? pieceReferenceWeight = (1m / customUnit.Factor.ParseDecimal());
                pieceReferenceWeight = pieceReferenceWeight.Value.RoundUpAndAddUnwantedTrailingZeros(customUnit.Factor.GetPrecision().Value);
                return pieceReferenceWeight;
            }

            return fixedReferenceWeight;
        }

        /// <summary>
        /// Completion callback given to DetectWeightHandler.StartDetection. The handler is disposed
        /// and cleared before the answer is built, so a later call for the same detection, or one
        /// after cancellation, finds the field null and sends nothing.
        /// </summary>
        private void WeightDetectedCallback(DetectWeightResult detectWeightResult, FullWeightSample fullWeightSample)
        {
            if (_detectWeightHandler == null)
            {
                return;
            }

            _detectWeightHandler.Dispose();
            _detectWeightHandler = null;
            decimal? quantity = null;

            CustomUnitDefinition customUnit = _loadcellSettings.GetCustomUnit(Devices.Loadcell.Generated.CustomUnit.Pieces);
            // Only InPieceCountingRange qualifies here, not OutOfPieceCountingRange as in
            // IsPieceCounting. The gross display value is taken as the piece count, and both
            // values are converted from Custom2 to grams with the pieces unit definition, then
            // formatted back into the sample.
            if (fullWeightSample != null
                && fullWeightSample.Properties.Unit == WeightUnit.Custom2
                && ("PCS".Equals(customUnit.Name))
                && (fullWeightSample.GrossValue.Status == WeightStatus.InPieceCountingRange))
            {
                quantity = NumberHelper.ParseDecimalNormalized(fullWeightSample.GrossValue.Value);
                decimal? grossWeight = NumberHelper.ParseDecimalNormalized(fullWeightSample.NetValue.Value);
                decimal? convertedGrossWeightValue = WeightUnit.Custom2.ConvertTo(WeightUnit.Gram, quantity, customUnit, true);
                decimal? convertedNetWeightValue = WeightUnit.Custom2.ConvertTo(WeightUnit.Gram, grossWeight, customUnit, true);

                fullWeightSample.GrossValue.Value = WeightHelper.GetFormattedWeight(convertedGrossWeightValue);
                fullWeightSample.NetValue.Value = WeightHelper.GetFormattedWeight(convertedNetWeightValue);
                fullWeightSample.Properties.Unit = WeightUnit.Gram;
            }

            // The timestamp is the current UTC time when the callback runs, not a time taken from
            // the sample; the state comes from the detection result.
            ResultProperties properties = new ResultProperties
            {
                Timestamp = _dateTimeAccess.UtcNow.ToSensorTimestamp(),
                State = detectWeightResult.ToResultState(),
            };

            // fullWeightSample may be null here; the piece-count conversion above is then skipped
            // and the sample is passed on unchanged.
            WeightMeasurement measurement = _labXWeighingProcessService.CreateWeightMeasurement(fullWeightSample, properties);

            DetectWeightAnswer answer = new DetectWeightAnswer
                {
                    Result = detectWeightResult.ToDetectWeightResult(),
                    Measurement = measurement,
                    NumberOfPieces = quantity.HasValue ? (int)quantity.Value : 0,
                };

            _labXWeightNotifier.SendDetectWeightNotification(answer);
        }

        /// <summary>
        /// Detects the weight. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnDetectWeightNotification"/>
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void DetectWeight(DetectWeightRequest parameters)
        {
            ParameterHelper.ThrowIfNull(parameters, "parameters");
            // The mode must be a defined WeightDetectionMode value and a threshold must be
            // present. These checks run outside InvokeWithLog, so a bad request throws before any
            // detection starts.
            ParameterHelper.ThrowIf(!Enum.IsDefined(typeof(WeightDetectionMode), parameters.DetectionParameters.Mode), "parameters.DetectionParameters.Mode");
            ParameterHelper.ThrowIfNull(parameters.DetectionParameters.Threshold, "parameters.DetectionParameters.Threshold");

            this.InvokeWithLog("DetectWeight", () => String.Format("Threshold = '{0}' {1}, Mode = {2}", parameters.DetectionParameters.Threshold.Value, parameters.DetectionParameters.Threshold.Unit, parameters.DetectionParameters.Mode), () =>
                {
                    // Each call stores a new handler in the field. Detection compares the
                    // threshold against the gram weight stream and reports through
                    // WeightDetectedCallback.
                    _detectWeightHandler = new DetectWeightHandler(_remoteWeighingService, _businessWorker);
                    _detectWeightHandler.StartDetection(
                        parameters.DetectionParameters.Mode.ToWeightDetectionMode(),
                        parameters.DetectionParameters.Threshold.Value.ToDecimal(),
                        parameters.DetectionParameters.Threshold.Unit.ToWeightUnit(),
                        DetectWeightReferenceStream.GramWeight,
                        WeightDetectedCallback);
                });
        }

        /// <summary>
        /// Converts the weight to the load cell's definition unit and throws
        /// InstrumentArgumentException when the result lies outside the total range; both bounds
        /// are accepted. For example, with a range of 0 to 220 g, 220 g passes and 250 g throws.
        /// </summary>
        private void CheckBalanceCapacity( WeightValue weight )
        {
            Decimal? weightInBalanceUnit = weight.Unit.ConvertTo(_loadcellSettings.DefinitionUnit, (decimal)weight.Weight, null, false);
            Range<Decimal> balanceRange = _loadcellSettings.TotalRange.Range;
            if(weightInBalanceUnit > balanceRange.Maximum || weightInBalanceUnit < balanceRange.Minimum)
            {
                Log.ErrorFormat("Weight {0} {1} exceeds balance capacity", weight.Weight, WeightUnitStringMapper.GetStringValue(weight.Unit));
                throw new InstrumentArgumentException();
            }
        }

        /// <summary>
        /// Gets the tare.
        /// </summary>
        [RpcRequestHandler( "BusinessWorker")]
        public GetTareReply GetTare()
        {
            // The only handler here that answers directly: the tare is read and returned. The tare
            // type comes from the tare weight's status, and the timestamp is converted to local
            // time before it is sent.
            return this.InvokeWithLog("GetTare", null, () => {
                    Devices.Loadcell.Generated.TareWeightResult result = _remoteWeighingService.GetTare();
                    GetTareReply reply = new GetTareReply
                    {
                        TareValue = _labXWeighingProcessService.CreateWeightMeasurementValue(result.TareWeight),
                        TareType = result.TareWeight.Status.ToTareType(),
                        TareTimestamp = result.TareTimestamp.ToDateTime().ToLocalTime().ToRpcDateTime(),
                   };
                   return reply;
                   });
        }

        /// <summary>
        /// Does the zero. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnZeroNotification"/>.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void DoZero(DoZeroRequest parameters)
        {
            this.InvokeWithLog("DoZero", () => String.Format("Immediate = {0}", parameters.Immediate), () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    // The zero runs inside the CloseAutoDoors continuation, so with auto doors
                    // enabled it starts only after the shields report closed, on the business
                    // worker.
                    CloseAutoDoors( () => {
                        if (parameters.Immediate)
                        {
                            bool isStable;

                            try
                            {
                                // ZeroImmediately returns whether the weight was stable, and that
                                // value is passed on as the answer's stability; a fresh zero/tare
                                // main result supplies the measurement.
                                isStable = _remoteWeighingService.ZeroImmediately();
                                CreateMainResultAndSendZeroAnswer(ZeroingResult.Done, isStable);
                            }
                            catch (OutOfLimitException)
                            {
                                // An out-of-limit zero is answered with OutOfLimit and no
                                // stability or measurement; Dispatch queues the send onto the
                                // business worker.
                                SendZeroAnswer(ExecuteMode.Dispatch, ZeroingResult.OutOfLimit, null, null);
                            }
                            catch (Devices.Loadcell.OperationRefusedException)
                            {
                                // A device refusal of an immediate zero is thrown to the caller as
                                // InvalidOperationException instead of being answered through a
                                // notification.
                                throw new InvalidOperationException();
                            }

                            OpenAutoDoors();
                        }
                        else
                        {
                            // A non-immediate zero completes in this callback. Any result other
                            // than Done is sent immediately without a measurement; Done is
                            // reported as stable with a fresh zero/tare main result. Both branches
                            // reopen the doors afterwards.
                            _remoteWeighingService.StartZero((x) => {
                                ZeroingResult result = LabXValueConverter.ToZeroingResult(x);
                                if(result != ZeroingResult.Done)
                                {
                                    SendZeroAnswer(ExecuteMode.Immediately, result, null, null);
                                    OpenAutoDoors();
                                }
                                else
                                {
                                    try
                                    {
                                        CreateMainResultAndSendZeroAnswer(result, true);
                                    }
                                    catch (OperationRefusedException)
                                    {
                                        // A refused main result is reported as NotExecuted, still
                                        // marked stable, with no measurement.
                                        SendZeroAnswer(ExecuteMode.Immediately, ZeroingResult.NotExecuted, true, null);
                                    }
                                    OpenAutoDoors();
                                }
                            });
                        }
                    });
                });
        }

        /// <summary>
        /// Creates the main result and sends the zero answer.
        /// </summary>
        /// <param name="isStable">The stability reported with the answer.</param>
        private void CreateMainResultAndSendZeroAnswer(ZeroingResult zeroingResult, bool? isStable)
        {
            // Re-queues itself onto the business worker when called from another thread, so
            // CreateZeroTareMainResult and the notification always run on that worker.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => CreateMainResultAndSendZeroAnswer(zeroingResult, isStable));
                return;
            }

            try
            {
                _remoteWeighingService.CreateZeroTareMainResult(mainResult =>
                    {
                        WeightMeasurement measurement = ConvertWeightValue(mainResult);
                        // GwpNokReasons are removed from the measurement before a zero answer is
                        // sent.
                        measurement.State.GwpNokReasons = null;
                        SendZeroAnswer(ExecuteMode.Immediately, zeroingResult, isStable, measurement);
                    });
            }
            catch (OperationRefusedException)
            {
                // Both refusal exceptions give the same answer: NotExecuted with the given
                // stability and no measurement.
                SendZeroAnswer(ExecuteMode.Immediately, ZeroingResult.NotExecuted, isStable, null);
            }
            catch (OperationRefusedAlibiException)
            {
                SendZeroAnswer(ExecuteMode.Immediately, ZeroingResult.NotExecuted, isStable, null);
            }
        }

        /// <summary>
        /// Dispatch calls this method again through the business worker with Immediately, so the
        /// notification is sent later on that worker; Immediately sends on the current thread.
        /// </summary>
        private void SendZeroAnswer(ExecuteMode executeMode, ZeroingResult zeroingResult, bool? isStable, WeightMeasurement measurement)
        {
            if (executeMode == ExecuteMode.Dispatch)
            {
                _businessWorker.DoTask(() => SendZeroAnswer(ExecuteMode.Immediately, zeroingResult, isStable, measurement));
                return;
            }

            Log.Debug("SendZeroAnswer() send SendZeroNotification");
            // IsStable is included only for Done and NotExecuted; OutOfLimit and every other
            // result send null stability.
            _labXWeightNotifier.SendZeroNotification(new DoZeroAnswer
                {
                    Result = zeroingResult,
                    IsStable = zeroingResult == ZeroingResult.Done || zeroingResult == ZeroingResult.NotExecuted ? isStable.ToRpcBool() : null,
                    Measurement = measurement
                });
        }

        /// <summary>
        /// Does the tare. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnTareNotification"/>.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void DoTare(DoTareRequest parameters)
        {
            this.InvokeWithLog("DoTare", () => String.Format("Immediate = {0}", parameters.Immediate), () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    CloseAutoDoors( () => {
                        if (parameters.Immediate)
                        {
                            // With auto doors enabled, as for zero, the tare runs only after the
                            // shields report closed.
                            bool isStable; // if Success then the weight must be stable otherwise the balance didn't tare

                            try
                            {
                                isStable = _remoteWeighingService.TareImmediately();
                                CreateMainResultAndSendTareAnswer(TaringResult.Done, isStable);
                            }
                            catch (OutOfLimitException)
                            {
                                // An out-of-limit tare is answered with the default TaringResult
                                // value and no stability or measurement, queued onto the business
                                // worker.
                                SendTareAnswer(ExecuteMode.Dispatch, default(TaringResult), null, null);
                            }
                            catch (Devices.Loadcell.OperationRefusedException)
                            {
                                throw new InvalidOperationException(); // Not covered by documentation but we add this as a sanity check
                            }

                            OpenAutoDoors();
                        }
                        else
                        {
                            // InOverloadRange takes the same path as Done and gets a fresh main
                            // result, but SendTareAnswer drops the stability and the measurement
                            // for every result except Done.
                            _remoteWeighingService.StartTare((x) => {
                                TaringResult result = LabXValueConverter.ToTaringResult(x);
                                if(result != TaringResult.Done && result != TaringResult.InOverloadRange)
                                {
                                    SendTareAnswer(ExecuteMode.Immediately, result, null, null);
                                    OpenAutoDoors();
                                }
                                else
                                {
                                    try
                                    {
                                        CreateMainResultAndSendTareAnswer(result, true);
                                    }
                                    catch (OperationRefusedException)
                                    {
                                        // A refused main result is reported as NotExecuted;
                                        // SendTareAnswer then drops the stability and the
                                        // measurement.
                                        SendTareAnswer(ExecuteMode.Immediately, TaringResult.NotExecuted, true, null);
                                    }
                                    OpenAutoDoors();
                                }
                            });
                        }
                    });
                });
        }

        /// <summary>
        /// Creates the main result and sends the tare answer.
        /// </summary>
        /// <param name="isStable">The stability reported with the answer.</param>
        private void CreateMainResultAndSendTareAnswer(TaringResult taringResult, bool? isStable)
        {
            // Same worker handoff as CreateMainResultAndSendZeroAnswer: when called from another
            // thread it re-queues itself so the main result is created on the business worker.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => CreateMainResultAndSendTareAnswer(taringResult, isStable));
                return;
            }

            try
            {
                _remoteWeighingService.CreateZeroTareMainResult(mainResult =>
                    {
                        WeightMeasurement measurement = ConvertWeightValue(mainResult);
                        // GwpNokReasons are cleared, as for zero answers.
                        measurement.State.GwpNokReasons = null;
                        SendTareAnswer(ExecuteMode.Immediately, taringResult, isStable, measurement);
                    });
            }
            catch (OperationRefusedException)
            {
                // Both refusal exceptions become NotExecuted with no measurement.
                SendTareAnswer(ExecuteMode.Immediately, TaringResult.NotExecuted, isStable, null);
            }
            catch (OperationRefusedAlibiException)
            {
                SendTareAnswer(ExecuteMode.Immediately, TaringResult.NotExecuted, isStable, null);
            }
        }

        private void SendTareAnswer(ExecuteMode executeMode, TaringResult taringResult, bool? isStable, WeightMeasurement measurement)
        {
            if (executeMode == ExecuteMode.Dispatch)
            {
                _businessWorker.DoTask(() => SendTareAnswer(ExecuteMode.Immediately, taringResult, isStable, measurement));
                return;
            }

            // Stability and measurement are sent only when the result is Done; every other result,
            // including InOverloadRange and NotExecuted, carries neither.
            RpcBool rpcStable = null;
            if (taringResult == TaringResult.Done)
            {
                rpcStable = isStable.ToRpcBool();
            }

            Log.Debug("SendTareAnswer() send SendTareNotification");
            _labXWeightNotifier.SendTareNotification(new DoTareAnswer
                {
                    Result = taringResult,
                    IsStable = rpcStable,
                    Measurement = taringResult == TaringResult.Done ? measurement : null
                });
        }

        /// <summary>
        /// Sets the tare. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnSetTareNotification"/>.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void SetTare(SetTareRequest parameters)
        {
            this.InvokeWithLog("SetTare", () => String.Format("PreTare: {0} {1}", parameters.PreTare.Value, parameters.PreTare.Unit), () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    MassValue massValue = parameters.PreTare;
                    // A pre-tare of exactly zero clears the tare instead of setting a zero tare.
                    // Any other value is converted to a double WeightValue in the requested unit,
                    // checked against the balance range and then set. For example, 0 g clears the
                    // tare, and 50 g is set if it lies within the total range.
                    if (massValue.Value.ToDecimal() == 0)
                    {
                        _remoteWeighingService.ClearTare();
                    }
                    else
                    {
                        WeightValue weightValue = new WeightValue {
                            Weight = Convert.ToDouble( massValue.Value.ToDecimal() ),
                            Unit = massValue.Unit.ToWeightUnit()
                        };
                        CheckBalanceCapacity(weightValue);
                        _remoteWeighingService.SetTare(weightValue);
                    }
                });
        }

        /// <summary>
        /// Performs a test. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnPerformTestNotification"/>.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void PerformTest(PerformTestRequest parameters)
        {
            // Validation runs before InvokeWithLog. The id list must be non-empty with no null or
            // blank entries, and the test weight service must accept all ids; otherwise the
            // request throws before the routine test starts.
            ParameterHelper.ThrowIfNullOrEmpty(parameters.TestWeightIds, "parameters.TestWeightIds");
            ParameterHelper.ThrowIfNull(parameters.TestWeightIds[0], "parameters.TestWeightIds[0]");
            foreach (string testWeightId in parameters.TestWeightIds)
            {
                ParameterHelper.ThrowIfNullOrWhiteSpace(testWeightId, "testWeightId");
            }

            if (!_testWeightService.TestWeights.IsTestWeightIdsValid(parameters.TestWeightIds))
            {
                Log.ErrorFormat("TestWeightIds are invalid");
                throw new InstrumentArgumentException();
            }

            // The routine test service runs the test and is given the whole request.
            this.InvokeWithLog( "PerformTest", () => String.Format("TestWeightIds count = {0}", parameters.TestWeightIds.Length), () => _labXRoutineTestService.PerformTest(parameters) );
        }

        /// <summary>
        /// Sets the test weights. No answer via a notification.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void SetTestWeights(SetTestWeightsRequest parameters)
        {
            this.InvokeWithLog("SetTestWeights", null, () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    ParameterHelper.ThrowIfNull(parameters.TestWeights, "parameters.TestWeights");

                    // Each entry must be a combined or an individual test weight; any other type
                    // throws ArgumentException before anything is stored. An empty array skips
                    // validation and stores an empty list.
                    if (parameters.TestWeights.Length > 0)
                    {
                        foreach (TestWeightBase testWeight in parameters.TestWeights)
                        {
                            CombinedTestWeight combinedTestWeight = testWeight as CombinedTestWeight;
                            IndividualTestWeight individualTestWeight = testWeight as IndividualTestWeight;
                            if (combinedTestWeight != null)
                            {
                                CheckCombinedWeight(combinedTestWeight);
                            }
                            else if (individualTestWeight != null)
                            {
                                CheckIndividualWeight(individualTestWeight);
                            }
                            else
                            {
                                Log.Error( "parameters.TestWeight is of a unsupported type.");
                                throw new ArgumentException("parameters.TestWeight");
                            }
                        }
                    }

                    // Every entry is converted to a summary, and the whole list is handed to the
                    // provider in a single call.
                    List<TestWeightSummary> testWeightList = new List<TestWeightSummary>();
                    parameters.TestWeights.DoForEach(weight => testWeightList.Add(weight.ToTestWeightSummary()));
                    _labXTestWeightProvider.SetTestWeightsForTest(testWeightList);
                });
        }

        /// <summary>
        /// A combined weight needs an id and two or three individual weights, and each part is
        /// checked like a standalone weight. For example, one or four parts throw
        /// ArgumentException, while two or three pass.
        /// </summary>
        private void CheckCombinedWeight(CombinedTestWeight ctw)
        {
            ParameterHelper.ThrowIfNull(ctw.Id, "combinedTestWeight.Id");
            ParameterHelper.ThrowIfNull(ctw.TestWeights, "combinedTestWeight.TestWeights");

            if (ctw.TestWeights.Length < 2 || ctw.TestWeights.Length > 3)
            {
                string message = string.Format(
                   CultureInfo.InvariantCulture,
                        "Number of individual test weights {0} is not within the range [2, 3]",
                        ctw.TestWeights.Length);
                Log.Error(message);
                throw new ArgumentException("combinedTestWeight.TestWeights");
            }

            foreach (IndividualTestWeight individualTestWeight in ctw.TestWeights)
            {
                CheckIndividualWeight(individualTestWeight);
            }
        }

        /// <summary>
        /// Checks only that the weight, its id, version id, name and nominal weight are present;
        /// values are not range-checked here.
        /// </summary>
        private static void CheckIndividualWeight( IndividualTestWeight individualTestWeight )
        {
            ParameterHelper.ThrowIfNull(individualTestWeight, "individualTestWeight");
            ParameterHelper.ThrowIfNull(individualTestWeight.Id, "individualTestWeight.Id");
            ParameterHelper.ThrowIfNull(individualTestWeight.VersionId, "individualTestWeight.VersionId");
            ParameterHelper.ThrowIfNull(individualTestWeight.Name, "individualTestWeight.Name");
            ParameterHelper.ThrowIfNull(individualTestWeight.NominalWeight, "individualTestWeight.NominalWeight");
        }

        /// <summary>
        /// Sets the test weight. No answer via a notification.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void SetTestWeight(SetTestWeightRequest parameters)
        {
            this.InvokeWithLog("SetTestWeight", null, () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    ParameterHelper.ThrowIfNull(parameters.TestWeight, "parameters.TestWeight");
                    // Uses the same type check as SetTestWeights, but the single weight becomes a
                    // transient ITestWeight built by the factory and is stored as weight details,
                    // not as part of the test list.
                    CombinedTestWeight combinedTestWeight = parameters.TestWeight as CombinedTestWeight;
                    IndividualTestWeight individualTestWeight = parameters.TestWeight as IndividualTestWeight;
                    if (combinedTestWeight != null)
                    {
                        CheckCombinedWeight(combinedTestWeight);
                    }
                    else if (individualTestWeight != null)
                    {
                        CheckIndividualWeight(individualTestWeight);
                    }
                    else
                    {
                        Log.Error("parameters.TestWeight is of a unsupported type.");
                        throw new ArgumentException("parameters.TestWeight");
                    }

                    ITestWeight transientTestWeight = parameters.TestWeight.ToTransientTestWeight(_testWeightFactory);
                    _labXTestWeightProvider.SetTestWeightDetails(transientTestWeight);
                });
        }

        /// <summary>
        /// Gets the filtered dynamic weight. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnGetFilteredDynamicWeightNotification"/> as soon as the weight is available or aborting the method. If the weight could not be got within the timeout, then <see cref="WeighingResult.NotStable"/> is returned in the notification.
        /// </summary>
        /// <param name="parameters">Timeout for waiting for a filtered-dynamic weight.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void GetFilteredDynamicWeight(GetFilteredDynamicWeightRequest parameters)
        {
            this.InvokeWithLog("GetFilteredDynamicWeight", () => String.Format("TimeoutInSeconds = {0}", parameters.TimeoutInSeconds), () =>
                {
                    try
                    {
                        // The timeout goes through a checked ushort cast, so a value outside 0 to
                        // 65535 throws OverflowException before the request is made. The second
                        // argument is -1, job protection is ignored, and the result arrives in
                        // SendGetFilteredDynamicWeightNotification.
                        _remoteWeighingService.CreateMainResult(checked((ushort)parameters.TimeoutInSeconds), -1, true, SendGetFilteredDynamicWeightNotification);
                    }
                    catch (SpectraException ex)
                    {
                        Log.ErrorFormat("GetFilteredDynamicWeight() failed. {0}", ex.GetFullMessage());
                        _businessWorker.DoTask(() =>
                            {
                                // As in GetWeightMeasurement, a failure is turned into a blank
                                // result with an optional refusal reason, so the client still
                                // receives a Failed or out-of-level answer.
                                var reason = (ex as RemoteWeighingServiceOperationRefusedException).WhenNotNull(x => x.Reason);
                                SendGetFilteredDynamicWeightNotification(new MainResultWithState(new MainResult(), reason));
                            });
                    }
                } );
        }

        /// <summary>
        /// Sends the get filtered dynamic weight notification.
        /// </summary>
        /// <param name="result">The result.</param>
        private void SendGetFilteredDynamicWeightNotification(MainResultWithState result)
        {
            Log.Debug("SendGetFilteredDynamicWeightNotification()");

            // A forced leveling violation gets a separate out-of-level answer; every other
            // refusal, or a missing display weight, gives Failed with no measurement.
            if (result.OperationRefusedReason == OperationRefusedReason.ForcedLevelingViolation)
            {
                SendOutOfLevelGetFilteredDynamicWeightNotification();
                return;
            }

            MainResult mainResult = result.MainResult;
            if (result.OperationRefusedReason.HasValue || mainResult.DisplayWeight == null)
            {
                _labXWeightNotifier.SendGetFilteredDynamicWeightNotification(new GetFilteredDynamicWeightNotification
                    {
                        WeighingResult = WeighingResult.Failed
                    });
            }
            else
            {
                WeighingResult weighingResult;
                weighingResult = GetWeighingResult(mainResult);

                WeightMeasurement measurement = ConvertWeightValue(mainResult);
                // Dynamic weights are never sent as legal-for-trade approved, whatever the
                // conversion produced.
                measurement.State.IsMeasurementLegalForTradeApproved = false;

                // WeighingResult comes from the result properties, and missing properties give
                // Failed; the measurement is attached only for Ok or NotStable.
                GetFilteredDynamicWeightNotification notification = new GetFilteredDynamicWeightNotification
                    {
                        WeighingResult = mainResult.Properties == null ? WeighingResult.Failed : mainResult.Properties.State.ToWeighingResult(),
                        Measurement = weighingResult == WeighingResult.Ok || weighingResult == WeighingResult.NotStable ? measurement : null
                    };
                _labXWeightNotifier.SendGetFilteredDynamicWeightNotification(notification);
            }
        }

        /// <summary>
        /// Failed, with an invalid, unstable, out-of-level measurement; unlike the
        /// GetWeightMeasurement case, no temperature is set.
        /// </summary>
        private void SendOutOfLevelGetFilteredDynamicWeightNotification()
        {
            _labXWeightNotifier.SendGetFilteredDynamicWeightNotification(new GetFilteredDynamicWeightNotification { WeighingResult = WeighingResult.Failed, Measurement = new WeightMeasurement { State = new WeightMeasurementResultState { State = WeightState.Invalid, Stable = false, OutOfLevel = true.ToRpcBool() } } });
        }

        /// <summary>
        /// Gets the timed dynamic weight. The result is sent via the notification <see cref="ILabXWeightClientProxy.OnGetTimedDynamicWeightNotification"/> after waiting for duration or aborting the method.
        /// </summary>
        /// <param name="parameters">Amount of time to wait for result.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void GetTimedDynamicWeight(GetTimedDynamicWeightRequest parameters)
        {
            this.InvokeWithLog("GetTimedDynamicWeight", () => String.Format("MeasureDurationInSeconds = {0}", parameters.MeasureDurationInSeconds), () =>
                {
                    try
                    {
                        // The duration goes through a checked ushort cast, so a value outside 0 to
                        // 65535 throws OverflowException before the request starts; the mean value
                        // result arrives in SendGetTimedDynamicWeightNotification.
                        _remoteWeighingService.CreateMeanValueResult(0, checked((ushort)parameters.MeasureDurationInSeconds), SendGetTimedDynamicWeightNotification);
                    }
                    catch (SpectraException ex)
                    {
                        Log.ErrorFormat("GetTimedDynamicWeight() failed. {0}", ex.GetFullMessage());
                        _businessWorker.DoTask(() =>
                        {
                            var reason = (ex as RemoteWeighingServiceOperationRefusedException).WhenNotNull(x => x.Reason);
                            SendGetTimedDynamicWeightNotification(new MainResultWithState(new MainResult(), reason));
                        });
                    }
                } );
        }

        /// <summary>
        /// Sends the get timed dynamic weight notification.
        /// </summary>
        /// <param name="result">Result.</param>
        private void SendGetTimedDynamicWeightNotification(MainResultWithState result)
        {
            Log.Debug("SendGetTimedDynamicWeightNotification()");

            // As with filtered weights, a forced leveling violation gets a separate out-of-level
            // answer, and any other refusal or missing display weight gives Failed.
            if (result.OperationRefusedReason == OperationRefusedReason.ForcedLevelingViolation)
            {
                SendOutOfLevelGetTimedDynamicWeightNotification();
                return;
            }

            MainResult mainResult = result.MainResult;
            if (result.OperationRefusedReason.HasValue || mainResult.DisplayWeight == null)
            {
                _labXWeightNotifier.SendGetTimedDynamicWeightNotification(new GetTimedDynamicWeightNotification
                    {
                        WeighingResult = WeighingResult.Failed
                    });
            }
            else
            {
                // Unlike the filtered variant, the measurement is attached whenever a display
                // weight exists, whatever the weighing result; legal-for-trade approval is cleared
                // in either case.
                WeightMeasurement measurement = ConvertWeightValue(mainResult);
                measurement.State.IsMeasurementLegalForTradeApproved = false;

                GetTimedDynamicWeightNotification notification = new GetTimedDynamicWeightNotification
                    {
                        Measurement = measurement,
                        WeighingResult = mainResult.Properties == null ? WeighingResult.Failed : mainResult.Properties.State.ToWeighingResult()
                    };
                _labXWeightNotifier.SendGetTimedDynamicWeightNotification(notification);
            }
        }

        private void SendOutOfLevelGetTimedDynamicWeightNotification()
        {
            // Same out-of-level shape as the filtered variant, sent through the timed-weight
            // notification.
            _labXWeightNotifier.SendGetTimedDynamicWeightNotification(new GetTimedDynamicWeightNotification { WeighingResult = WeighingResult.Failed, Measurement = new WeightMeasurement { State = new WeightMeasurementResultState { State = WeightState.Invalid, Stable = false, OutOfLevel = true.ToRpcBool() } } });
        }

        /// <summary>
        /// Performs the adjustment. Request is forwarded to the adjustment service to start the adjustment.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void PerformAdjustment(PerformAdjustmentRequest parameters)
        {
            this.InvokeWithLog("PerformAdjustment", null, () =>
                {
                    ParameterHelper.ThrowIfNull(parameters, "parameters");
                    // The adjustment runs against the external id of the default tolerance
                    // profile, together with the request parameters.
                    _adjustmentService.PerformAdjustment(parameters, _toleranceProfileService.DefaultToleranceProfile.ExternalId);
                });
        }

        /// <summary>
        /// Starts the interval weighing.
        /// </summary>
        /// <param name="parameters">Request.</param>
        [RpcRequestHandler( "BusinessWorker")]
        public void StartIntervalWeighing(StartIntervalWeighingRequest parameters)
        {
            this.InvokeWithLog("StartIntervalWeighing", null, () =>
                {
                    // Parameters are validated, and a second interval weighing is refused, before
                    // a handler is created. The handler receives a factory so it can create its
                    // own detect-weight handlers instead of using the _detectWeightHandler field.
                    CheckStartIntervalWeighingParameters(parameters);

                    if (_intervalWeighingHandler != null)
                    {
                        Log.Error("Another interval weighing is running.");
                        throw new InstrumentInvalidOperationException();
                    }

                    _intervalWeighingHandler = new IntervalWeighingHandler(
                        _weighingService, 
                        _remoteWeighingService, 
                        _labXWeightNotifier, 
                        _labXWeighingProcessService, 
                        _businessWorker, 
                        (service, worker) => new DetectWeightHandler(service, worker));

                    // The start is queued onto the worker and checks the field again, because
                    // IntervalWeighingFinished or Dispose may clear it before the task runs;
                    // completion is reported through IntervalWeighingFinished.
                    _businessWorker.DoTask(() =>
                        {
                            if (_intervalWeighingHandler != null)
                            {
                                _intervalWeighingHandler.Start(parameters, _loadcellSettings.SampleRate, IntervalWeighingFinished);
                            }
                        });
                });
        }

        /// <summary>
        /// Start and stop detection are optional, but when present each needs a mode other than
        /// Undefined and a threshold whose unit is not Undefined. SampleRate must lie in 1 to
        /// 65535, so 0 or 70000 throws and 10 passes. Start timeout and start delay must not exceed
        /// 2147483.
        /// </summary>
        private void CheckStartIntervalWeighingParameters(StartIntervalWeighingRequest parameters)
        {
            if (parameters.StartDetectionParameters != null)
            {
                if (parameters.StartDetectionParameters.Mode == WeightDetectionMode.Undefined)
                {
                    Log.Error("Start detection mode Undefined not supported.");
                    throw new InstrumentArgumentException();
                }
                if (parameters.StartDetectionParameters.Threshold == null)
                {
                    Log.Error("Start detection parameter does not contain a threshold value.");
                    throw new InstrumentArgumentException();
                }
                if (parameters.StartDetectionParameters.Threshold.Unit == MassUnit.Undefined)
                {
                    Log.Error("Start detection parameter Threadhold does not contain a valid unit.");
                    throw new InstrumentArgumentException();
                }
            }

            if (parameters.StopDetectionParameters != null)
            {
                if (parameters.StopDetectionParameters.Mode == WeightDetectionMode.Undefined)
                {
                    Log.Error("Stop detection mode Undefined not supported.");
                    throw new InstrumentArgumentException();
                }
                if (parameters.StopDetectionParameters.Threshold == null)
                {
                    Log.Error("Stop detection parameter does not contain a threshold value.");
                    throw new InstrumentArgumentException();
                }
                if (parameters.StopDetectionParameters.Threshold.Unit == MassUnit.Undefined)
                {
                    Log.Error( "Stop detection parameter Threadhold does not contain a valid unit." );
                    throw new InstrumentArgumentException();
                }
            }

            if (parameters.SampleRate > UInt16.MaxValue || parameters.SampleRate < 1)
            {
                Log.ErrorFormat("StartIntervalWeighingRequest with SampleRate '{0}' out of limit [{1}, {2}].", parameters.SampleRate, 1, UInt16.MaxValue);
                throw new InstrumentArgumentException();
            }
            if (parameters.StartTimeoutInSeconds > 2147483)
            {
                Log.Error("Start timeout is invalid");
                throw new InstrumentArgumentException();
            }
            if (parameters.StartDelayInSeconds > 2147483)
            {
                Log.Error("Start delay is invalid");
                throw new InstrumentArgumentException();
            }
        }

        /// <summary>
        /// Disposes and clears the handler so a new interval weighing can start; a second call
        /// finds null and does nothing.
        /// </summary>
        private void IntervalWeighingFinished()
        {
            if (_intervalWeighingHandler != null)
            {
                _intervalWeighingHandler.Dispose();
                _intervalWeighingHandler = null;
            }
        }

        #region Implementation of ILabXCancelProvider

        /// <summary>
        /// Cancellation runs as a chain. After the GUI operation service has cancelled, pending
        /// test weights are cancelled, then one branch runs: a cancelled adjustment completes at
        /// once; otherwise a running interval weighing is cancelled before detection and weighing;
        /// otherwise detection and weighing are cancelled directly.
        /// </summary>
        public void CancelAll(Action completedCallback)
        {
            _operationService.CancelAll(() =>
                {
                    // The field is copied to a local before the null check because Dispose can set
                    // it to null.
                    var testWeightProvider = _labXTestWeightProvider;
                    if(testWeightProvider != null)
                    {
                        testWeightProvider.CancelAll();
                    }

                    if (_adjustmentService != null && _adjustmentService.ExecutionState == AdjustmentExecutionState.Canceled)
                    {
                        // completedCallback runs before the state is reset to NotExecuting, so the
                        // state changes only after the callback has returned.
                        completedCallback();
                        _adjustmentService.ExecutionState = AdjustmentExecutionState.NotExecuting;
                    }
                    else if (_intervalWeighingHandler != null)
                    {
                        _intervalWeighingHandler.Cancel(() => CancelDetectWeightHandlerAndWeighingService(completedCallback));
                    }
                    else
                    {
                        CancelDetectWeightHandlerAndWeighingService(completedCallback);
                    }
                });
        }

        /// <summary>
        /// Any running detection is cancelled first, and its handler is disposed in the cancel
        /// callback. Only after that is the remote weighing service cancelled, with
        /// completedCallback passed on to it.
        /// </summary>
        private void CancelDetectWeightHandlerAndWeighingService(Action completedCallback)
        {
            if (_detectWeightHandler != null)
            {
                _detectWeightHandler.CancelDetection(() =>
                    {
                        // Checked again because WeightDetectedCallback or Dispose may clear the
                        // field before the cancel callback runs.
                        if (_detectWeightHandler != null)
                        {
                            _detectWeightHandler.Dispose();
                            _detectWeightHandler = null;
                        }

                        _remoteWeighingService.CancelAll(false, completedCallback);
                    });
            }
            else
            {
                _remoteWeighingService.CancelAll(false, completedCallback);
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Owned helpers are disposed and set to null. The test weight provider is removed from
            // the shared test weight service before it is disposed. With disposing set to false
            // nothing is released.
            if (disposing)
            {
                _labXRoutineTestService.Dispose();
                _labXRoutineTestService = null;

                _adjustmentService.Dispose();
                _adjustmentService = null;

                if (_labXTestWeightProvider != null)
                {
                    _testWeightService.ResetProvider();

                    _labXTestWeightProvider.Dispose();
                    _labXTestWeightProvider = null;
                }

                if(_intervalWeighingHandler != null)
                {
                    _intervalWeighingHandler.Dispose();
                    _intervalWeighingHandler = null;
                }

                // Also disposes a detect-weight handler that is still running.
                DetachHandlers();
            }
        }

        private void DetachHandlers()
        {
            if (_detectWeightHandler != null)
            {
                _detectWeightHandler.Dispose();
                _detectWeightHandler = null;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// With auto doors enabled, closing is queued onto the worker, and the continuation is
        /// queued again once the shields report closed. A SpectraException while closing is logged
        /// and the continuation runs anyway. With auto doors disabled, the continuation runs at
        /// once on the calling thread.
        /// </summary>
        private void CloseAutoDoors( Action onCloseDoorsFinished ) {
            if(_doorService.IsAutoDoorsEnabled) {
                _businessWorker.DoTask(() => { 
                    try {
                        _doorService.CloseDraftShields(() => _businessWorker.DoTask(() => onCloseDoorsFinished()));
                    } catch(SpectraException ex) {
                        Log.Error("Close doors with autodoors enabled failed.", ex);
                        onCloseDoorsFinished();
                    }
                });
            } else {
                onCloseDoorsFinished();
            }
        }

        /// <summary>
        /// Opening is queued onto the worker without a completion callback, and failures are only
        /// logged, so answers are never delayed by the shields opening.
        /// </summary>
        private void OpenAutoDoors() {
            if(_doorService.IsAutoDoorsEnabled) {
                _businessWorker.DoTask(() => { 
                    try {
                        _doorService.OpenDraftShields();
                    } catch(SpectraException ex) {
                        Log.Error("Open doors with autodoors enabled failed.", ex);
                    }
                });
            } 
        }

        /// <summary>
        /// A null result or missing properties gives Failed; otherwise the properties' state is
        /// mapped to a WeighingResult.
        /// </summary>
        private static WeighingResult GetWeighingResult(MainResult result)
        {
            if (result == null || result.Properties == null)
            {
                return WeighingResult.Failed;
            }

            return result.Properties.State.ToWeighingResult();
        }

        /// <summary>
        /// A null main result gives null; otherwise its display weight and properties are converted
        /// by the weighing process service.
        /// </summary>
        private WeightMeasurement ConvertWeightValue(MainResult result)
        {
            if (result == null)
            {
                return null;
            }

            return _labXWeighingProcessService.CreateWeightMeasurement(result.DisplayWeight, result.Properties);
        }

        /// <summary>
        /// Tells SendZeroAnswer and SendTareAnswer whether to send on the current thread or to
        /// queue the send onto the business worker.
        /// </summary>
        private enum ExecuteMode
        {
            Immediately,
            Dispatch
        }
    }
}
