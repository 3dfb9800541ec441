/*
 * Handles the ZZ316 SICS command, which reads or writes the dosing parameter settings of the
 * dosing module for one algorithm type. The argument count chooses the operation: one argument
 * lists every setting, two read the setting at an index, and three write a float value. A write is
 * answered at once, while a read keeps the client's sender in _responseSender until it finishes. A
 * full listing sends one "B" response per setting, queues each next read on the worker and ends
 * with "A". RequestCancel ends a running read with "I", and Execute refuses new commands while a
 * read is running.
 */
using System;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using AlgorithmType = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.AlgorithmType;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    /// <summary>
    /// Provides the SICS command ZZ316 interface.
    /// </summary>
    public class ZZ316Action : CancelableSicsCommandActionBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ZZ316Action));

        /// <summary>
        /// Descriptor of the SICS command.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZZ316", "ZZ", 3);

        /// <summary>
        /// These argument names go into the invalid-parameter error text so the client can tell
        /// which argument was rejected.
        /// </summary>
        private const string ArgumentNameAlgorithm = "Algorithm";
        private const string ArgumentNameIndex = "Index";
        private const string ArgumentNameValue = "Value";

        /// <summary>
        /// The worker runs each further read step of a multi-setting listing, so one setting is
        /// sent per queued task.
        /// </summary>
        private readonly IWorker _worker;

        private readonly IDosingModuleService _dosingModuleService;

        /// <summary>
        /// This field is non-null only while a read is running. Execute uses it as the busy flag,
        /// and the read steps send their responses through it. It is set back to null when the read
        /// ends, fails or is cancelled.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Changes on each cancellation so that a step queued for a cancelled read query does not run.
        /// </summary>
        private int _readGeneration;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZZ316Action"/> class.
        /// </summary>
        /// <param name="worker">The worker background thread.</param>
        /// <param name="dosingModuleService">The dosing module service.</param>
        /// <exception cref="System.ArgumentNullException">Parameter <c>worker</c> is <see langword="null" />.
        /// <para>-or-</para>
        /// <para>Parameter <c>dosingModuleService</c> is <see langword="null" />.</para></exception>
        public ZZ316Action(IWorker worker, IDosingModuleService dosingModuleService) : base(CommandDescriptor)
        {
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
        }

        /// <summary>
        /// Request cancellation of the SICS command.
        /// </summary>
        /// <param name="cancelCompletedCallback">The callback that should be called when cancellation has completed.</param>
        /// <remarks>
        /// Cancellation is not guaranteed but invocation of <paramref name="cancelCompletedCallback"/> shall always occur.
        /// </remarks>
        /// <exception cref="System.InvalidOperationException">Thrown when this interface is already disposed (<see cref="IDisposable.Dispose"/> has been called).</exception>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            // The outer try/finally makes sure the callback runs even if sending the response
            // throws something other than a SpectraException.
            try
            {
                try
                {
                    // Only a running read can be cancelled, because writes answer synchronously
                    // and never store the sender.
                    if (_responseSender != null)
                    {
                        // The field is cleared before sending, so a read step that is already
                        // running stops at its own null check.
                        var responseSender = _responseSender;
                        _responseSender = null;
                        // Changing the generation stops a step that is still queued, even if a new
                        // read has set _responseSender again. Without it, that stale step would
                        // continue the old index sequence through the new client's sender.
                        _readGeneration++;
                        responseSender(CommandDescriptor.CommandName, "I");
                    }
                }
                catch (SpectraException ex)
                {
                    Logger.Warn("RequestCancel() failed.", ex);
                }
            }
            finally
            {
                if (cancelCompletedCallback != null)
                {
                    cancelCompletedCallback();
                }
            }
        }

        /// <summary>
        /// Executes the SICS command.
        /// </summary>
        /// <param name="command">The SICS command to execute.</param>
        /// <param name="responseSender">Method to call to send a command response.</param>
        /// <exception cref="System.InvalidOperationException">Thrown when this interface is already disposed (<see cref="IDisposable.Dispose"/> has been called).</exception>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            // Only one read can run at a time. A second command gets "I" on its own sender, and
            // the running read continues.
            if (_responseSender != null)
            {
                Logger.Warn("Execute() Command not executed. Call is already in progress.");
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }

            if (command.ParseArgumentList().Any())
            {
                PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated.AlgorithmType apiAlgorithmType;
                // The first argument is parsed as the generated enum and then mapped to the device
                // enum that the service calls use.
                if (!command.TryGetEnumArgument(0, out apiAlgorithmType))
                {
                    SendInvalidParameterValueErrorResponse(responseSender, ArgumentNameAlgorithm);
                    return;
                }
                var algorithmType = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.DosingModule.ToDeviceAlgorithmType(apiAlgorithmType);

                if (command.ParseArgumentList().Count == 1)
                {
                    // ?? ZZ 316 <AlgorithmType 1-5> : ?? ZZ 316"<n1> <c1>" <v1> "<n2> <c2>" <v2> .. "<nn> <cn>" <vn>
                    // Determine number of dosing parameters.
                    byte numberOfParameters = _dosingModuleService.GetNumberOfDosingParameterSettings(algorithmType);
                    // A count of zero means the algorithm type has no settings. It is reported as
                    // a wrong algorithm type, and no read is started.
                    if (numberOfParameters == 0)
                    {
                        SendWrongAlgorithmTypeErrorResponse(responseSender);
                        return;
                    }

                    // The sender is stored before the first step, because
                    // GetParameterSettingAndSendResponse returns at once when _responseSender is
                    // null.
                    _responseSender = responseSender;

                    // The listing starts at index 0. For example, with 3 settings, indices 0 and 1
                    // are sent with "B" and index 2 with "A".
                    GetParameterSettingAndSendResponse(algorithmType, numberOfParameters, 0);
                }
                else
                {
                    byte index;
                    if (!command.TryGetByteArgument(1, out index))
                    {
                        SendInvalidParameterValueErrorResponse(responseSender, ArgumentNameIndex);
                        return;
                    }

                    if (command.ParseArgumentList().Count == 2)
                    {
                        // ?? ZZ 316 <AlgorithmType 1-5> <Index> : ?? ZZ 316 <AlgorithmType 1-5> <Index> "<Name>" <Value>
                        _responseSender = responseSender;

                        // Passing a count of 1 makes lastIteration true for any index, because
                        // index >= 0 always holds. So exactly one "A" response is sent and the
                        // sender is cleared.
                        GetParameterSettingAndSendResponse(algorithmType, 1, index);
                    }
                    else if (command.ParseArgumentList().Count == 3)
                    {
                        // ?? ZZ 316 <AlgorithmType 1-5> <Index> <Value>
                        float value;
                        if (!command.TryGetFloatArgument(2, out value))
                        {
                            SendInvalidParameterValueErrorResponse(responseSender, ArgumentNameValue);
                            return;
                        }

                        // A write runs synchronously on the calling thread and never touches
                        // _responseSender.
                        SetDosingParameterSettingAndSendResponse(responseSender, algorithmType, index, value);
                    }
                    else
                    {
                        SendInvalidNumberOfParametersResponse(responseSender);
                    }
                }
            }
            else
            {
                SendInvalidNumberOfParametersResponse(responseSender);
            }
        }

        /// <summary>
        /// The service's exceptions are mapped to client errors. An invalid parameter is blamed on
        /// the Index argument and an out-of-range value on the Value argument. Any other
        /// SpectraException passes its own message through.
        /// </summary>
        private void SetDosingParameterSettingAndSendResponse(CommandSender responseSender, AlgorithmType algorithmType, byte parameterIndex, float parameterValue)
        {
            try
            {
                _dosingModuleService.SetDosingParameterSetting(algorithmType, parameterIndex, parameterValue);
                responseSender(CommandDescriptor.CommandName, "A");
            }
            catch (DosingModuleInvalidParamException)
            {
                SendInvalidParameterValueErrorResponse(responseSender, ArgumentNameIndex);
            }
            catch (DosingModuleParamValueOutOfRangeException) 
            {
                SendInvalidParameterValueErrorResponse(responseSender, ArgumentNameValue);
            }
            catch (DosingModuleOperationRefusedException)
            {
                var message = "DosingModule is either in error state or dosing or a conflicting operation is in progress.";
                SendOperationFailedErrorResponse(responseSender, message);
            }
            catch (DosingModuleNotSupportedByAlgorithmException)
            {
                var message = "Not supported by algorithm type {0} ({1}).".FormatInvariant((int)algorithmType, algorithmType);
                SendOperationFailedErrorResponse(responseSender, message);
            }
            catch (SpectraException ex)
            {
                SendOperationFailedErrorResponse(responseSender, ex.Message);
            }
        }

        /// <summary>
        /// Each call sends one setting and queues the next call on the worker, until the last index
        /// is reached or an error occurs.
        /// </summary>
        private void GetParameterSettingAndSendResponse(AlgorithmType algorithmType, byte numberOfParameters, byte parameterIndex)
        {
            // The method returns silently when the read was cancelled or has already ended.
            if (_responseSender == null)
            {
                return;
            }

            // The count is promoted to int before subtracting. The zero case is rejected earlier,
            // so the comparison never goes against -1.
            var lastIteration = (parameterIndex >= (numberOfParameters - 1));
            var completed = false;
            try
            {
                var dosingParameter = _dosingModuleService.GetDosingParameterSetting(algorithmType, parameterIndex);

                // The response arguments are the continuation marker, the index, the quoted name
                // and the value. Numbers are formatted with the invariant culture, so the decimal
                // separator is always a point.
                var responseArgument = new SicsCommandBuilder()
                    .AddArgument(lastIteration ? "A" : "B")
                    .AddArgument(dosingParameter.Index.ToString(CultureInfo.InvariantCulture))
                    .AddQuotedArgument(dosingParameter.Name)
                    .AddArgument(dosingParameter.Value.ToString(CultureInfo.InvariantCulture))
                    .BuildArguments();
                _responseSender(CommandDescriptor.CommandName, responseArgument);

                if (!lastIteration)
                {
                    // Go back to the background thread to send the next parameter setting.
                    var generation = _readGeneration;
                    _worker.DoTask(() =>
                    {
                        if (generation == _readGeneration)
                        {
                            // The captured parameterIndex is incremented before the call, so the
                            // next step reads the following index.
                            GetParameterSettingAndSendResponse(algorithmType, numberOfParameters, ++parameterIndex);
                        }
                    });
                }
            }
            catch (DosingModuleInvalidParamException)
            {
                // Setting completed makes the finally block clear the sender, which ends a listing
                // part-way after its error response.
                completed = true;
                SendInvalidParameterValueErrorResponse(_responseSender, ArgumentNameIndex);
            }
            catch (DosingModuleOperationRefusedException)
            {
                completed = true;
                // During a read, a refused operation is reported as a wrong algorithm type. A
                // refused write instead gets a descriptive message.
                SendWrongAlgorithmTypeErrorResponse(_responseSender);
            }
            catch (SpectraException ex)
            {
                completed = true;
                SendOperationFailedErrorResponse(_responseSender, ex.Message);
            }
            finally
            {
                // After a successful step that is not the last, the sender is kept so the queued
                // step can still send through it.
                if (lastIteration || completed)
                {
                    _responseSender = null;
                }
            }
        }

        private void SendInvalidNumberOfParametersResponse(CommandSender responseSender)
        {
            responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(
                ZZ316ErrorCode.InvalidNumberOfParameters,
                "Invalid number of parameters specified."));
        }

        private void SendInvalidParameterValueErrorResponse(CommandSender responseSender, string parameterName)
        {
            responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(
                ZZ316ErrorCode.InvalidParameterValue,
                SicsCommandErrorException.MessageInvalidParameterValue(parameterName)));
        }

        private void SendWrongAlgorithmTypeErrorResponse(CommandSender responseSender)
        {
            responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(
                ZZ316ErrorCode.OperationFailed,
                SicsCommandErrorException.MessageOperationFailed("Wrong algorithm type.")));
        }

        private void SendOperationFailedErrorResponse(CommandSender responseSender, string message)
        {
            responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(
                ZZ316ErrorCode.OperationFailed,
                SicsCommandErrorException.MessageOperationFailed(message)));
        }
    }
}
