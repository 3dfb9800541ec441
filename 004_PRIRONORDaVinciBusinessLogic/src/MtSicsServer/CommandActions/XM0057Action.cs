/*
 * Answers the XM0057 SICS command by reading RFID tag attributes from a dosing head at the
 * dosing-module or external reader and sending them back as response lines. Execute checks the
 * reader argument, then asks five head data services in a fixed order whether a head of their kind
 * is attached, and hands the request to the first that finds one. Powder and liquid heads are
 * reserved and read through a chain of three asynchronous callbacks (algorithm, substance, then
 * production data), and the reservation is released before the response goes out. Min-weigh test
 * and service heads are read in one synchronous call. Request state lives in instance fields, and
 * a non-null response sender marks a request in progress, so every finishing path clears it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// One instance handles one request at a time, because the fields below carry that request's
    /// state across the asynchronous read callbacks until a response or an error ends it.
    /// </summary>
    public class XM0057Action : ISicsCommandAction
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0057Action));
        /// <summary>
        /// The descriptor's CommandName is the prefix of every response line this action sends,
        /// including the "L", "I" and "E" replies.
        /// </summary>
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0057");

        /// <summary>
        /// Numeric reader selector parsed from the first command argument. GetReaderDeviceId maps
        /// the location back to these same numbers, so each response echoes the reader id the
        /// client sent.
        /// </summary>
        private enum ReaderType
        {
            Dosing = 0,
            External = 1,
        }

        /// <summary>
        /// Set per request to whichever of the standard or test powder services found the head. The
        /// shared powder read chain and the release then use the same service that made the
        /// reservation.
        /// </summary>
        private IPowderDosingHeadDataService _powderDosingHeadDataServices;

        private readonly IPowderDosingHeadDataService _powderDosingStdHeadDataService;
        private readonly IPowderDosingTestHeadDataService _powderDosingTestHeadDataService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly IMinWeighTestHeadDataService _minWeighTestHeadDataService;
        private readonly IServiceHeadDataService _serviceHeadDataService;

        /// <summary>
        /// Callback for the request in progress. Non-null means busy and makes Execute answer "I".
        /// Every finishing path (response, error or "L") sets it back to null so the next command
        /// is accepted.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Attribute picked by the optional second argument, one field per head kind. Null means
        /// every attribute of that kind is sent. Each field is cleared after a response or an
        /// error, so a later request starts with no selection.
        /// </summary>
        private SolidHeadRfidAttribute? _specificSolidHeadAttribute;
        private LiquidHeadRfidAttribute? _specificLiquidHeadAttribute;
        private MinWeighTestHeadRfidAttribute? _specificMinWeighTestHeadRfidAttribute;
        private ServiceHeadRfidAttribute? _specificServiceHeadRfidAttribute;

        /// <summary>
        /// Token returned by TryReserveDosingHeadDataSource. Every asynchronous read and the final
        /// release need it, and the release resets it to Guid.Empty.
        /// </summary>
        private Guid _headReservationId;
        /// <summary>
        /// Reader location chosen by the first argument. It decides where the services look for a
        /// head and which reader id the responses report.
        /// </summary>
        private DosingHeadLocation _dosingHeadLocation;

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Each service goes through ParameterHelper.ThrowIfNull before it is stored. The standard
        /// powder service is kept apart from _powderDosingHeadDataServices, which is only chosen
        /// per request.
        /// </summary>
        public XM0057Action(IPowderDosingHeadDataService powderDosingHeadDataService, IPowderDosingTestHeadDataService powderDosingTestHeadDataService, ILiquidDosingHeadDataService liquidDosingHeadDataService, IMinWeighTestHeadDataService minWeighTestHeadDataService, IServiceHeadDataService serviceHeadDataService)
        {
            _powderDosingStdHeadDataService = ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            _powderDosingTestHeadDataService = ParameterHelper.ThrowIfNull(powderDosingTestHeadDataService, "powderDosingTestHeadDataService");
            _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
            _minWeighTestHeadDataService = ParameterHelper.ThrowIfNull(minWeighTestHeadDataService, "minWeighTestHeadDataService");
            _serviceHeadDataService = ParameterHelper.ThrowIfNull(serviceHeadDataService, "serviceHeadDataService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The argument check below overwrites _dosingHeadLocation. The current value is saved
            // first and restored when another request is already running, so the running request
            // keeps reporting its own reader id.
            DosingHeadLocation pendingDosingHeadLocation = _dosingHeadLocation;
            // A wrong argument count or an unknown reader type is answered with "L" at once,
            // before _responseSender is touched.
            if (ValidateNumberOfArgumentsAndReaderType(command) == false)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            // A non-null sender means an earlier request has not finished yet. This one is refused
            // with "I" and the earlier request's state is left in place.
            if (_responseSender != null)
            {
                _dosingHeadLocation = pendingDosingHeadLocation;
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }
            // From here on the request owns the sender until a finish path clears it. It must be
            // set before probing, because a probe may respond synchronously, for example with "L"
            // or NoTagAttached.
            _responseSender = responseSender;
            // Head kinds are tried in this order and the first service that reports an attached
            // head wins. Each probe returns true once it has taken over the response, even when
            // that response turns out to be an error.
            if (IsPowderDosingStandardHeadProcessed(command))
            {
                return;
            }
            if (IsPowderDosingTestHeadProcessed(command))
            {
                return;
            }

            if (IsLiquidDosingHeadProcessed(command))
            {
                return;
            }

            if (IsMinWeighTestHeadProcessed(command))
            {
                return;
            }

            if (IsServiceHeadProcessed(command))
            {
                return;
            }

            // None of the five services found a head at the chosen location, so the request ends
            // with an error line.
            FinishWithSpecificErrorResponse(XM0057Error.NoTagAttached);
        }

        /// <summary>
        /// GetAttachedCompatibleDosingHeadId yields Guid.Empty when no head of its kind is at the
        /// location. Any other id makes this kind handle the request.
        /// </summary>
        private bool IsPowderDosingStandardHeadProcessed(SicsCommand command)
        {
            Guid headId = _powderDosingStdHeadDataService.GetAttachedCompatibleDosingHeadId(_dosingHeadLocation);
            if (headId == Guid.Empty)
            {
                return false;
            }

            // Must be set before ReadPowderHeadAttributes, which reserves through this field and
            // passes it on to the read chain.
            _powderDosingHeadDataServices = _powderDosingStdHeadDataService;
            ReadPowderHeadAttributes(command, headId);
            return true;
        }

        /// <summary>
        /// Same as the standard powder probe but through the test-head service. It is only reached
        /// when the standard service found nothing.
        /// </summary>
        private bool IsPowderDosingTestHeadProcessed(SicsCommand command)
        {
            Guid headId = _powderDosingTestHeadDataService.GetAttachedCompatibleDosingHeadId(_dosingHeadLocation);
            if (headId == Guid.Empty)
            {
                return false;
            }

            _powderDosingHeadDataServices = _powderDosingTestHeadDataService;
            ReadPowderHeadAttributes(command, headId);
            return true;
        }

        /// <summary>
        /// Liquid heads always use their own service field, so no service has to be selected before
        /// reading.
        /// </summary>
        private bool IsLiquidDosingHeadProcessed(SicsCommand command)
        {
            Guid headId = _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(_dosingHeadLocation);
            if (headId == Guid.Empty)
            {
                return false;
            }
            ReadLiquidHeadAttributes(command, headId);
            return true;
        }

        #region parameter validation

        /// <summary>
        /// Accepts one or two arguments but checks only the first here. The second is checked later
        /// by the head-kind validator, because its meaning depends on which head is found. As a
        /// side effect this sets _dosingHeadLocation: 0 selects the dosing module and 1 selects
        /// EasyScan.
        /// </summary>
        private bool ValidateNumberOfArgumentsAndReaderType(SicsCommand command)
        {
            IList<string> commandArguments = command.ParseArgumentList();
            if (commandArguments.Count < 1 || commandArguments.Count > 2)
            {
                return false;
            }
            
            ReaderType readerType;
            if (command.TryGetEnumArgument(0, out readerType))
            {
                switch (readerType)
                {
                    case ReaderType.Dosing:
                        _dosingHeadLocation = DosingHeadLocation.DosingModule;
                        break;
                    case ReaderType.External:
                        _dosingHeadLocation = DosingHeadLocation.EasyScan;
                        break;
                    // A value that parses but is not a named ReaderType member lands here and is
                    // rejected.
                    default:
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the selection first. With one argument every attribute is sent. With two, index 1
        /// must parse as a SolidHeadRfidAttribute. Any other case returns false, and the caller
        /// then answers "L".
        /// </summary>
        private bool ValidateArgumentsForPowderHead(SicsCommand command)
        {
            _specificSolidHeadAttribute = null;
            IList<string> commandArguments = command.ParseArgumentList();
            if (commandArguments.Count == 1)
            {
                return true;
            }
            SolidHeadRfidAttribute solidHeadRfidAttribute;
            if (commandArguments.Count == 2 && command.TryGetEnumArgument(1, out solidHeadRfidAttribute))
            {
                _specificSolidHeadAttribute = solidHeadRfidAttribute;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same rule as the powder validator, but the second argument is parsed as a
        /// LiquidHeadRfidAttribute.
        /// </summary>
        private bool ValidateArgumentsForLiquidHead(SicsCommand command)
        {
            _specificLiquidHeadAttribute = null;
            IList<string> commandArguments = command.ParseArgumentList();
            if (commandArguments.Count == 1)
            {
                return true;
            }
            LiquidHeadRfidAttribute liquidHeadRfidAttribute;
            if (commandArguments.Count == 2 && command.TryGetEnumArgument(1, out liquidHeadRfidAttribute))
            {
                _specificLiquidHeadAttribute = liquidHeadRfidAttribute;
                return true;
            }
            return false;
        }
        #endregion

        #region powder head
        /// <summary>
        /// The attribute argument is checked only now, then the head is reserved and the read chain
        /// starts. A false reservation result is answered ReaderBusy. A
        /// SpectraOperationFailedException is logged and reported as NoTagAttached.
        /// </summary>
        private void ReadPowderHeadAttributes(SicsCommand command, Guid headId)
        {
            if (ValidateArgumentsForPowderHead(command) == false)
            {
                FinishWithParameterNotAccepted();
                return;
            }

            try
            {
                // On a false result or an exception nothing is held, so these early returns do not
                // call the release.
                bool reservationResult = _powderDosingHeadDataServices.TryReserveDosingHeadDataSource(headId, out _headReservationId);
                if (!reservationResult)
                {
                    FinishWithSpecificErrorResponse(XM0057Error.ReaderBusy);
                    return;
                }
            }
            catch (SpectraOperationFailedException e)
            {
                Logger.Warn(StringHelper.Format("Reservation of tag {0} has failed.", headId), e);
                FinishWithSpecificErrorResponse(XM0057Error.NoTagAttached);
                return;
            }

            // Starts the asynchronous chain. HandleWithNotCompleted sends a completed result to
            // the next step and any other result to the powder error finisher, which also releases
            // the reservation. The string names the failed call in the log.
            _powderDosingHeadDataServices.ReadPowderDosingAlgorithmData(_headReservationId, algorithmDataResult => algorithmDataResult.HandleWithNotCompleted(
                    completedResult => OnReadAlgorithmDataFinished(completedResult.Result),
                    notCompletedResult => FinishReadPowderTagWithSpecificErrorResponse(notCompletedResult, @"ReadPowderDosingAlgorithmData")
                ));
        }
        
        /// <summary>
        /// Second link. Each step passes the data read so far on as arguments, so no intermediate
        /// result is stored in fields.
        /// </summary>
        private void OnReadAlgorithmDataFinished(PowderAlgorithmParameterData algorithmData)
        {
            _powderDosingHeadDataServices.ReadSubstanceData(_headReservationId, substanceDataResult => substanceDataResult.HandleWithNotCompleted(
                    completedResult => OnReadSubstanceDataFinished(algorithmData, completedResult.Result),
                    notCompletedResult => FinishReadPowderTagWithSpecificErrorResponse(notCompletedResult, @"ReadSubstanceData")
                ));
        }

        /// <summary>
        /// Third link, carrying the algorithm and substance data into the production-data read.
        /// </summary>
        private void OnReadSubstanceDataFinished(PowderAlgorithmParameterData algorithmData, PowderDosingHeadSubstanceData substanceData)
        {
            _powderDosingHeadDataServices.ReadProductionData(_headReservationId, productionDataResult => productionDataResult.HandleWithNotCompleted(
                    completedResult => OnReadProductionDataFinished(algorithmData, substanceData, completedResult.Result),
                    notCompletedResult => FinishReadPowderTagWithSpecificErrorResponse(notCompletedResult, @"ReadProductionData")
                ));
        }

        /// <summary>
        /// The release happens before the response is built, so the head is freed even if building
        /// the response throws.
        /// </summary>
        private void OnReadProductionDataFinished(PowderAlgorithmParameterData algorithmData, PowderDosingHeadSubstanceData substanceData, DosingHeadProductionData productionData)
        {
            ReleasePowderDosingHeadDataSource();
            CreateAndSendResponse(ref _specificSolidHeadAttribute, attribute => GetValueOfAttribute(attribute, algorithmData, substanceData, productionData));
        }

        /// <summary>
        /// Shared by all four head kinds. It collects attribute-value pairs (just the requested
        /// one, or one per enum value in enumeration order) and sends each pair as its own line.
        /// Every line except the last starts with "B" and the last with "A", so three attributes
        /// give B, B, A and a single attribute gives only A. The ref parameter lets the finally
        /// block clear the caller's selection field.
        /// </summary>
        private void CreateAndSendResponse<THeadAttribute>(ref THeadAttribute? specificAttribute, Func<THeadAttribute, string> valueGetterFunc) where THeadAttribute:struct, IConvertible
        {
            try
            {
                List<KeyValuePair<THeadAttribute, string>> headAttributes = new List<KeyValuePair<THeadAttribute, string>>();

                if (specificAttribute.HasValue == true)
                {
                    // The value getters throw ArgumentOutOfRangeException for enum members they
                    // have no case for. With no selection every member is asked for, so each
                    // member must be handled.
                    string value = valueGetterFunc(specificAttribute.Value);
                    headAttributes.Add(new KeyValuePair<THeadAttribute, string>(specificAttribute.Value, value));
                }
                else
                {
                    foreach (THeadAttribute headAttribute in EnumHelper.GetValues<THeadAttribute>())
                    {
                        string value = valueGetterFunc(headAttribute);
                        headAttributes.Add(new KeyValuePair<THeadAttribute, string>(headAttribute, value));
                    }
                }

                // Read once for all lines. It throws if _dosingHeadLocation is neither of the two
                // known locations.
                int readerDeviceId = GetReaderDeviceId();

                for (int i = 0; i < headAttributes.Count; i++)
                {
                    KeyValuePair<THeadAttribute, string> headAttribute = headAttributes[i];
                    string responseType = (i == (headAttributes.Count - 1)) ? "A" : "B";
                    // Line layout: response type, reader id, the attribute as an integer, then the
                    // attribute name and its value in quotes. A single HeadId at the dosing reader
                    // gives A, 0, HeadId's integer, "HeadId" and the id text. Convert.ChangeType
                    // works here because enums implement IConvertible, which the generic
                    // constraint requires.
                    string response = String.Format(CultureInfo.InvariantCulture,"{0} {1} {2} \"{3}\" \"{4}\"", responseType, readerDeviceId, Convert.ChangeType(headAttribute.Key,typeof(Int32),CultureInfo.InvariantCulture), headAttribute.Key.ToString(), headAttribute.Value);

                    _responseSender(Descriptor.CommandName, response);
                }
            }
            finally
            {
                // Runs even when a getter throws, so the instance does not stay busy. The
                // exception still propagates and no "A" line is sent.
                specificAttribute = null;
                _responseSender = null;    
            }
        }

        /// <summary>
        /// Maps each solid attribute to its source: production data for identity and version,
        /// algorithm data for gear, weight, tolerance and tapping settings, and substance data for
        /// the rest. Numbers are formatted with the invariant culture, so decimal separators do not
        /// depend on the machine locale.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static string GetValueOfAttribute(SolidHeadRfidAttribute solidHeadRfidAttribute, PowderAlgorithmParameterData algorithmData, PowderDosingHeadSubstanceData substanceData, DosingHeadProductionData productionData)
        {
            string result;
            switch (solidHeadRfidAttribute)
            {
                case SolidHeadRfidAttribute.HeadId:
                    result = productionData.HeadId;
                    break;
                case SolidHeadRfidAttribute.HeadTypeName:
                    result = productionData.HeadTypeName;
                    break;
                case SolidHeadRfidAttribute.GeneralVersion:
                    result = productionData.GeneralVersion.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.RecommendedGearNumber:
                    result = algorithmData.RecommendedGearNumber.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.RecommendedGearNumberFastMode:
                    result = algorithmData.RecommendedGearNumberFastMode.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.TargetWeightInG:
                    result = algorithmData.TargetWeightInG.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.LowerToleranceInG:
                    result = algorithmData.LowerToleranceInG.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.UpperToleranceInG:
                    result = algorithmData.UpperToleranceInG.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.SubstanceName:
                    result = substanceData.SubstanceName;
                    break;
                case SolidHeadRfidAttribute.LotId:
                    result = substanceData.LotId;
                    break;
                case SolidHeadRfidAttribute.FillingDate:
                    // An unset date comes back as an empty value. Otherwise the date goes out as
                    // separate SICS arguments built by DateTimeToString.
                    result = DateTimeToString(substanceData.HeadFillingDate);
                    break;
                case SolidHeadRfidAttribute.ExpiryDate:
                    result = DateTimeToString(substanceData.ExpiryDate);
                    break;
                case SolidHeadRfidAttribute.Id1Name:
                    result = substanceData.Id1Name;
                    break;
                case SolidHeadRfidAttribute.Id1Value:
                    result = substanceData.Id1Value;
                    break;
                case SolidHeadRfidAttribute.Id2Name:
                    result = substanceData.Id2Name;
                    break;
                case SolidHeadRfidAttribute.Id2Value:
                    result = substanceData.Id2Value;
                    break;
                case SolidHeadRfidAttribute.Id3Name:
                    result = substanceData.Id3Name;
                    break;
                case SolidHeadRfidAttribute.Id3Value:
                    result = substanceData.Id3Value;
                    break;
                case SolidHeadRfidAttribute.MolarMass:
                    // A null molar mass or purity is sent as an empty value instead of failing.
                    result = (substanceData.MolarMass == null) ? string.Empty : substanceData.MolarMass.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.Purity:
                    result = (substanceData.Purity == null) ? string.Empty : substanceData.Purity.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.TapWhileDosing:
                    // TapWhileDosing is read from AutoTapper. Booleans go out as "1" or "0".
                    result = BoolToString(algorithmData.AutoTapper);
                    break;
                case SolidHeadRfidAttribute.TapBeforeDosing:
                    result = BoolToString(algorithmData.TapBeforeDosing);
                    break;
                case SolidHeadRfidAttribute.FilledUpQuantity:
                    result = substanceData.FilledUpQuantity.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.RemainingQuantity:
                    result = substanceData.RemainingQuantity.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.DosingLimit:
                    result = substanceData.DosingLimit.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.NumberOfDosages:
                    result = substanceData.NumberOfDosages.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.QuantosDosingLimit:
                    result = substanceData.QuantosDosingLimit.ToString(CultureInfo.InvariantCulture);
                    break;
                case SolidHeadRfidAttribute.QuantosRemainingDosages:
                    result = substanceData.QuantosRemainingDosages.ToString(CultureInfo.InvariantCulture);
                    break;
                // Reached for enum members without a case. The finally block in
                // CreateAndSendResponse still resets the request state.
                default:
                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture, @"SolidHeadRfidAttribute {0} is not supported.", solidHeadRfidAttribute);
                    throw new ArgumentOutOfRangeException(exceptionMessage);
            }
            return result;
        }
        #endregion

        #region liquid head
        /// <summary>
        /// Mirrors ReadPowderHeadAttributes but uses the liquid service: the argument check, a
        /// reservation with the same ReaderBusy and NoTagAttached outcomes, and then the liquid
        /// read chain.
        /// </summary>
        private void ReadLiquidHeadAttributes(SicsCommand command, Guid headId)
        {
            if (ValidateArgumentsForLiquidHead(command) == false)
            {
                FinishWithParameterNotAccepted();
                return;
            }

            try
            {
                bool reservationResult = _liquidDosingHeadDataService.TryReserveDosingHeadDataSource(headId, out _headReservationId);
                if (!reservationResult)
                {
                    FinishWithSpecificErrorResponse(XM0057Error.ReaderBusy);
                    return;
                }
            }
            catch (SpectraOperationFailedException e)
            {
                Logger.Warn(StringHelper.Format("Reservation of tag {0} has failed.", headId), e);
                FinishWithSpecificErrorResponse(XM0057Error.NoTagAttached);
                return;
            }

            // The completed branch picks the liquid overload of OnReadAlgorithmDataFinished
            // through the result's parameter type.
            _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(_headReservationId, algorithmDataResult => algorithmDataResult.HandleWithNotCompleted(
                                                            completedResult => OnReadAlgorithmDataFinished(completedResult.Result),
                                                            notCompletedResult => FinishReadLiquidTagWithSpecificErrorResponse(notCompletedResult, @"ReadLiquidDosingAlgorithmData")
                                                        ));
        }
        /// <summary>
        /// Overloads the powder chain by parameter type. Every step here uses the liquid service
        /// and the liquid error finisher, so the release goes to the service that reserved the
        /// head.
        /// </summary>
        private void OnReadAlgorithmDataFinished(LiquidAlgorithmParameterData algorithmData)
        {
            _liquidDosingHeadDataService.ReadSubstanceData(_headReservationId, substanceDataResult => substanceDataResult.HandleWithNotCompleted(
                                                            completedResult => OnReadSubstanceDataFinished(algorithmData, completedResult.Result),
                                                            notCompletedResult => FinishReadLiquidTagWithSpecificErrorResponse(notCompletedResult, @"ReadSubstanceData")
                                                        ));
        }

        private void OnReadSubstanceDataFinished(LiquidAlgorithmParameterData algorithmData, LiquidDosingHeadSubstanceData substanceData)
        {
            _liquidDosingHeadDataService.ReadProductionData(_headReservationId, productionDataResult => productionDataResult.HandleWithNotCompleted(
                                                            completedResult => OnReadProductionDataFinished(algorithmData, substanceData, completedResult.Result),
                                                            notCompletedResult => FinishReadLiquidTagWithSpecificErrorResponse(notCompletedResult, @"ReadProductionData")
                                                        ));
        }

        /// <summary>
        /// As in the powder chain, the head is released before the response lines are built.
        /// </summary>
        private void OnReadProductionDataFinished(LiquidAlgorithmParameterData algorithmData, LiquidDosingHeadSubstanceData substanceData, DosingHeadProductionData productionData)
        {
            ReleaseLiquidDosingHeadDataSource();
            CreateAndSendResponse(ref _specificLiquidHeadAttribute, attribute => GetValueOfAttribute(attribute, algorithmData, substanceData, productionData));
        }
        /// <summary>
        /// Liquid attribute sources: production data for identity and version, algorithm data for
        /// initial peak length, PWM and pump pressure, and substance data otherwise. Density, molar
        /// mass and purity may be null and then become empty values.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static string GetValueOfAttribute(LiquidHeadRfidAttribute liquidHeadRfidAttribute, LiquidAlgorithmParameterData algorithmData, LiquidDosingHeadSubstanceData substanceData, DosingHeadProductionData productionData)
        {
            string result;
            switch (liquidHeadRfidAttribute)
            {
                case LiquidHeadRfidAttribute.HeadId:
                    result = productionData.HeadId;
                    break;
                case LiquidHeadRfidAttribute.HeadTypeName:
                    result = productionData.HeadTypeName;
                    break;
                case LiquidHeadRfidAttribute.GeneralVersion:
                    result = productionData.GeneralVersion.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.InitialPeakLength:
                    result = algorithmData.InitialPeakLenth.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.Pwm:
                    result = algorithmData.Pwm.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.SubstanceName:
                    result = substanceData.SubstanceName;
                    break;
                case LiquidHeadRfidAttribute.LotId:
                    result = substanceData.LotId;
                    break;
                case LiquidHeadRfidAttribute.FillingDate:
                    result = DateTimeToString(substanceData.HeadFillingDate);
                    break;
                case LiquidHeadRfidAttribute.ExpiryDate:
                    result = DateTimeToString(substanceData.ExpiryDate);
                    break;
                case LiquidHeadRfidAttribute.Id1Name:
                    result = substanceData.Id1Name;
                    break;
                case LiquidHeadRfidAttribute.Id1Value:
                    result = substanceData.Id1Value;
                    break;
                case LiquidHeadRfidAttribute.Id2Name:
                    result = substanceData.Id2Name;
                    break;
                case LiquidHeadRfidAttribute.Id2Value:
                    result = substanceData.Id2Value;
                    break;
                case LiquidHeadRfidAttribute.Id3Name:
                    result = substanceData.Id3Name;
                    break;
                case LiquidHeadRfidAttribute.Id3Value:
                    result = substanceData.Id3Value;
                    break;
                case LiquidHeadRfidAttribute.MolarMass:
                    result = (substanceData.MolarMass == null) ? string.Empty : substanceData.MolarMass.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.Purity:
                    result = (substanceData.Purity == null) ? string.Empty : substanceData.Purity.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.FilledUpQuantity:
                    result = substanceData.FilledUpQuantity.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.RemainingQuantity:
                    result = substanceData.RemainingQuantity.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.Density:
                    result = (substanceData.Density == null) ? string.Empty : substanceData.Density.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case LiquidHeadRfidAttribute.PumpPressure:
                    result = algorithmData.PumpPressure.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture, @"LiquidHeadRfidAttribute {0} is not supported.", liquidHeadRfidAttribute);
                    throw new ArgumentOutOfRangeException(exceptionMessage);
            }
            return result;
        }
        #endregion

        #region min weigh test head
        /// <summary>
        /// Probed after the liquid service. A non-empty id hands the request to the synchronous
        /// reader below.
        /// </summary>
        private bool IsMinWeighTestHeadProcessed(SicsCommand command)
        {
            Guid headId = _minWeighTestHeadDataService.GetAttachedCompatibleDosingHeadId(_dosingHeadLocation);
            if (headId == Guid.Empty)
            {
                return false;
            }
            ReadMinWeighTestHeadAttributes(command, headId);
            return true;
        }
        /// <summary>
        /// Same one-or-two-argument rule as the other validators, parsing index 1 as a
        /// MinWeighTestHeadRfidAttribute.
        /// </summary>
        private bool ValidateArgumentsForMinWeighTestHead(SicsCommand command)
        {
            _specificMinWeighTestHeadRfidAttribute = null;
            IList<string> commandArguments = command.ParseArgumentList();
            if (commandArguments.Count == 1)
            {
                return true;
            }
            MinWeighTestHeadRfidAttribute minWeighTestHeadRfidAttribute;
            if (commandArguments.Count == 2 && command.TryGetEnumArgument(1, out minWeighTestHeadRfidAttribute))
            {
                _specificMinWeighTestHeadRfidAttribute = minWeighTestHeadRfidAttribute;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only the head id and type name exist for this head kind. The type name is taken from
        /// HeadTypeDesignation.
        /// </summary>
        private static string GetValueOfAttribute(MinWeighTestHeadRfidAttribute minWeighTestHeadRfidAttribute, CommonDosingHeadData commonDosingHeadData)
        {
            string result;
            switch (minWeighTestHeadRfidAttribute)
            {
                case MinWeighTestHeadRfidAttribute.HeadId:
                    result = commonDosingHeadData.HeadId;
                    break;
                case MinWeighTestHeadRfidAttribute.HeadTypeName:
                    result = commonDosingHeadData.HeadTypeDesignation;
                    break;
                default:
                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture, @"MinWeighTestHeadRfidAttribute {0} is not supported.", minWeighTestHeadRfidAttribute);
                    throw new ArgumentOutOfRangeException(exceptionMessage);
            }
            return result;
        }

        /// <summary>
        /// No reservation and no asynchronous read: the common data comes from one call and is sent
        /// at once. A null result is answered NoTagAttached, and the selection that validation may
        /// have set is cleared by hand, because CreateAndSendResponse is not called.
        /// </summary>
        private void ReadMinWeighTestHeadAttributes(SicsCommand command, Guid headId)
        {
            if (ValidateArgumentsForMinWeighTestHead(command) == false)
            {
                FinishWithParameterNotAccepted();
                return;
            }

            CommonDosingHeadData commonDosingHeadData = _minWeighTestHeadDataService.GetCommonDosingHeadData(headId);

            if (commonDosingHeadData != null)
            {
                CreateAndSendResponse(ref _specificMinWeighTestHeadRfidAttribute, attribute => GetValueOfAttribute(attribute, commonDosingHeadData));
            }
            else
            {
                _specificMinWeighTestHeadRfidAttribute = null;
                FinishWithSpecificErrorResponse(XM0057Error.NoTagAttached);
            }
        }
        #endregion

        #region service head
        /// <summary>
        /// Last probe in Execute's order. It is reached only when none of the other four services
        /// found a head.
        /// </summary>
        private bool IsServiceHeadProcessed(SicsCommand command)
        {
            Guid headId = _serviceHeadDataService.GetAttachedCompatibleDosingHeadId(_dosingHeadLocation);
            if (headId == Guid.Empty)
            {
                return false;
            }
            ReadServiceHeadAttributes(command, headId);
            return true;
        }

        /// <summary>
        /// Same one-or-two-argument rule as the other validators, parsing index 1 as a
        /// ServiceHeadRfidAttribute.
        /// </summary>
        private bool ValidateArgumentsForServiceHead(SicsCommand command)
        {
            _specificServiceHeadRfidAttribute = null;
            IList<string> commandArguments = command.ParseArgumentList();
            if (commandArguments.Count == 1)
            {
                return true;
            }
            ServiceHeadRfidAttribute serviceHeadRfidAttribute;
            if (commandArguments.Count == 2 && command.TryGetEnumArgument(1, out serviceHeadRfidAttribute))
            {
                _specificServiceHeadRfidAttribute = serviceHeadRfidAttribute;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Like the min-weigh test head, a service head exposes only the head id and the type name
        /// from HeadTypeDesignation.
        /// </summary>
        private static string GetValueOfAttribute(ServiceHeadRfidAttribute serviceHeadRfidAttribute, CommonDosingHeadData commonDosingHeadData)
        {
            string result;
            switch (serviceHeadRfidAttribute)
            {
                case ServiceHeadRfidAttribute.HeadId:
                    result = commonDosingHeadData.HeadId;
                    break;
                case ServiceHeadRfidAttribute.HeadTypeName:
                    result = commonDosingHeadData.HeadTypeDesignation;
                    break;
                default:
                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture, @"ServiceHeadRfidAttribute {0} is not supported.", serviceHeadRfidAttribute);
                    throw new ArgumentOutOfRangeException(exceptionMessage);
            }
            return result;
        }
        /// <summary>
        /// Same synchronous path as ReadMinWeighTestHeadAttributes but through the service-head
        /// service. A null result ends the request with NoTagAttached.
        /// </summary>
        private void ReadServiceHeadAttributes(SicsCommand command, Guid headId)
        {
            if (ValidateArgumentsForServiceHead(command) == false)
            {
                FinishWithParameterNotAccepted();
                return;
            }

            CommonDosingHeadData commonDosingHeadData = _serviceHeadDataService.GetCommonDosingHeadData(headId);

            if (commonDosingHeadData != null)
            {
                CreateAndSendResponse(ref _specificServiceHeadRfidAttribute, attribute => GetValueOfAttribute(attribute, commonDosingHeadData));
            }
            else
            {
                _specificServiceHeadRfidAttribute = null;
                FinishWithSpecificErrorResponse(XM0057Error.NoTagAttached);
            }
        }
        #endregion

        #region finish responses
        /// <summary>
        /// Error path for any link of the powder chain. It clears the selection, releases the
        /// reservation that the chain holds, and reports ErrorReadingTag.
        /// </summary>
        private void FinishReadPowderTagWithSpecificErrorResponse(AsyncResult notCompletedResult, string failedCall)
        {
            _specificSolidHeadAttribute = null;
            ReleasePowderDosingHeadDataSource();
            FinishWithSpecificErrorResponse(XM0057Error.ErrorReadingTag, notCompletedResult, failedCall);
        }

        /// <summary>
        /// Liquid counterpart of the powder error path, releasing through the liquid service.
        /// </summary>
        private void FinishReadLiquidTagWithSpecificErrorResponse(AsyncResult notCompletedResult, string failedCall)
        {
            _specificLiquidHeadAttribute = null;
            ReleaseLiquidDosingHeadDataSource();
            FinishWithSpecificErrorResponse(XM0057Error.ErrorReadingTag, notCompletedResult, failedCall);
        }

        /// <summary>
        /// Rethrowing the stored exception lets the catch clause filter by type. A SpectraException
        /// is logged and answered, and a cancellation is answered without the warning. Exceptions
        /// of other types are not caught here and leave this method.
        /// </summary>
        private void FinishWithSpecificErrorResponse(XM0057Error xm0057Error, AsyncResult notCompletedResult, string failedCall)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                if ((notCompletedResult.Exception is SpectraOperationCanceledException) == false)
                {
                    Logger.Warn(StringHelper.Format("{0} failed", failedCall), notCompletedResult.Exception);
                }
                FinishWithSpecificErrorResponse(xm0057Error);
            }
        }
        /// <summary>
        /// Error line layout: E, reader id, the numeric error code, and the converter's description
        /// in quotes. Clearing the sender afterwards frees the instance for the next command.
        /// </summary>
        private void FinishWithSpecificErrorResponse(XM0057Error xm0057Error)
        {
            int readerDeviceId = GetReaderDeviceId();
            string description = XM0057ErrorConverter.ToDescription(xm0057Error);
            string response = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} \"{3}\"", "E", readerDeviceId, (int)xm0057Error, description);
            _responseSender(Descriptor.CommandName, response);
            _responseSender = null;
        }

        /// <summary>
        /// Same "L" reply as Execute's argument check, but it also ends the request that Execute
        /// had already started by storing the sender.
        /// </summary>
        private void FinishWithParameterNotAccepted()
        {
            _responseSender(CommandDescriptor.CommandName, "L");
            _responseSender = null;
        }
        #endregion

        /// <summary>
        /// Called only after a successful reservation. It uses the powder service chosen for this
        /// request, so it must run before another request can change _powderDosingHeadDataServices.
        /// </summary>
        private void ReleasePowderDosingHeadDataSource()
        {
            _powderDosingHeadDataServices.ReleaseDosingHeadDataSource(_headReservationId);
            _headReservationId = default(Guid);
        }

        /// <summary>
        /// Frees the liquid reservation and resets the token. Called on both the success and the
        /// error path of the liquid chain.
        /// </summary>
        private void ReleaseLiquidDosingHeadDataSource()
        {
            _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(_headReservationId);
            _headReservationId = default(Guid);
        }

        /// <summary>
        /// Reverses the mapping in ValidateNumberOfArgumentsAndReaderType: the dosing module gives
        /// 0 and EasyScan gives 1, which is the number the client sent.
        /// </summary>
        private int GetReaderDeviceId()
        {
            ReaderType readerType;
            switch (_dosingHeadLocation)
            {
                case DosingHeadLocation.EasyScan:
                    readerType = ReaderType.External;
                    break;
                case DosingHeadLocation.DosingModule:
                    readerType = ReaderType.Dosing;
                    break;
                default:
                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture, @"RfidReaderType {0} is not supported.", _dosingHeadLocation);
                    throw new ArgumentOutOfRangeException(exceptionMessage);
            }
            return (int)readerType;
        }
        /// <summary>
        /// DateTime.MinValue marks an unset date and becomes an empty value. Otherwise year, month,
        /// day, hour, minute and second are added as separate SICS arguments, and every part except
        /// the year is padded to two digits, so month 3 becomes "03".
        /// </summary>
        private static string DateTimeToString(DateTime dateTime)
        {
            if (dateTime == DateTime.MinValue)
            {
                return string.Empty;
            }

            SicsCommandBuilder sb = new SicsCommandBuilder();

            sb.AddArgument(dateTime.Year.ToString(CultureInfo.InvariantCulture));
            sb.AddArgument(dateTime.Month.ToString(@"00", CultureInfo.InvariantCulture));
            sb.AddArgument(dateTime.Day.ToString(@"00", CultureInfo.InvariantCulture));
            sb.AddArgument(dateTime.Hour.ToString(@"00", CultureInfo.InvariantCulture));
            sb.AddArgument(dateTime.Minute.ToString(@"00", CultureInfo.InvariantCulture));
            sb.AddArgument(dateTime.Second.ToString(@"00", CultureInfo.InvariantCulture));

            string result;
            result = sb.BuildArguments();
            return result;
        }

        /// <summary>
        /// Protocol form of a boolean: true is sent as "1" and false as "0".
        /// </summary>
        private static string BoolToString(bool value)
        {
            string result;
            result = value ? "1" : "0";
            return result;
        }
    }
}
