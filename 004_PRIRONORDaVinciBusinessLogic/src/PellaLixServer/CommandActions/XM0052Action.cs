/*
 * Couples, decouples or reports the dosing module's head coupling for the XM0052 command. A change
 * request first reserves the module and sends an interim B, then starts CoupleHead or DecoupleHead
 * with the reservation id. The completion callback releases that reservation and sends the final
 * reply. The reservation id travels through the whole chain: it is released in the completion
 * callback, or immediately if starting the operation throws. Without an argument the coupling
 * status is read synchronously, without a reservation, and reported as 0 or 1.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.PellaLix.Server;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;

namespace PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions
{
    #region Using Directives

    using System;
    using System.Globalization;

    using log4net;

    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    using PRIRONOR.Spectra.PellaLix.Core;
    using PRIRONOR.Spectra.PellaLix.Server;

    using CommandSender = PRIRONOR.Spectra.PellaLix.Server.CommandSender;
    using CouplingResult = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.CouplingResult;
    using CouplingStatus = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.CouplingStatus;

    #endregion // Using Directives

    public class XM0052Action : ISicsCommandAction
    {
        #region Constants and Fields

        /// <summary>
        /// Parsed from the argument and sent back in replies as its integer value, so 0 is
        /// decoupled and 1 is coupled.
        /// </summary>
        private enum InternalCouplingStatus
        {
            Decoupled = 0,
            Coupled = 1
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0052Action));

        private static readonly SicsCommandDescriptor CommandDescriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XM0052");

        private readonly IDosingModuleService _dosingModuleService;

        /// <summary>
        /// Sent as "E 2" when a coupling operation completes with CouplingResult.Failed.
        /// </summary>
        private const int PinMotorErrorCode = 2;
        /// <summary>
        /// Passed unchanged as the first argument of Reserve.
        /// </summary>
        private const int ReservationTimeout = 500;

        #endregion // Constants and Fields

        #region Constructor

        public XM0052Action(IDosingModuleService dosingModuleService)
        {
            _dosingModuleService = dosingModuleService.ThrowIfNull("dosingModuleService");
        }

        #endregion // Constructor

        #region Public Methods

        public SicsCommandDescriptor Descriptor 
        {
            get
            {
                return CommandDescriptor;
            }
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            InternalCouplingStatus? requestedCouplingStatus;
            bool isValid = ValidateAndGetArguments(command, out requestedCouplingStatus);

            if (!isValid)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // A non-null status means a change was requested; null means only a status read.
            if (requestedCouplingStatus != null)
            {
                UpdateCoupling(responseSender, (InternalCouplingStatus)requestedCouplingStatus);
            }
            else
            {
                GetCouplingStatus(responseSender);
            }
        }

        #endregion // Public Methods

        #region Non-Public Methods

        /// <summary>
        /// Chooses the service call and wraps it as an action that takes the reservation id. The
        /// same guid is captured in the completion callback so OnUpdateCouplingFinished releases
        /// exactly that reservation.
        /// </summary>
        private void UpdateCoupling(CommandSender responseSender, InternalCouplingStatus requestedCouplingStatus)
        {
            switch (requestedCouplingStatus)
            {
                case InternalCouplingStatus.Coupled:
                    UpdateCoupling(guid => _dosingModuleService.CoupleHead(guid, asyncResult => OnUpdateCouplingFinished(
                        responseSender,
                        asyncResult,
                        requestedCouplingStatus,
                        guid)), responseSender);
                    break;

                case InternalCouplingStatus.Decoupled:
                    UpdateCoupling(guid => _dosingModuleService.DecoupleHead(guid, asyncResult => OnUpdateCouplingFinished(
                        responseSender,
                        asyncResult,
                        requestedCouplingStatus,
                        guid)), responseSender);
                    break;

                default:
                    throw new InvalidOperationException("Unknown coupling status: " + requestedCouplingStatus);
            }
        }

        /// <summary>
        /// Reserves the dosing module before any coupling change. Once the reservation completes, B
        /// is sent and the operation is started. If starting it throws synchronously, the
        /// reservation is released before the exception is rethrown so it is not left held.
        /// </summary>
        private void UpdateCoupling(Action<Guid> updateAction, CommandSender responseSender)
        {
            _dosingModuleService.Reserve(
                ReservationTimeout,
                 result =>
                 {
                     result.HandleWithNotCompleted(
                         completedResult =>
                         {
                             var reservationId = completedResult.Result;
                             responseSender.Invoke(CommandDescriptor.CommandName, "B");
                             try
                             {
                                 updateAction(reservationId);
                             }
                             catch (Exception)
                             {
                                 _dosingModuleService.Release(reservationId);
                                 throw;
                             }
                         },
                         notCompletedResult =>
                         {
                             try
                             {
                                 notCompletedResult.RethrowException();
                             }
                             catch (SpectraException)
                             {
                                 Logger.InfoFormat(
                                     "XM0052 execution failed - could not reserve dosing module: {0}, {1}",
                                     notCompletedResult.Status,
                                     notCompletedResult.Exception.GetFullMessage());
                                 responseSender.Invoke(CommandDescriptor.CommandName, "I");
                             }
                         });
                 });
        }

        /// <summary>
        /// Release comes first, before the outcome is examined, so the reservation is freed even if
        /// the result handling below throws. Success replies with the requested status rather than
        /// a read-back, e.g. a couple request gives "A 1". Failed gives "E 2", and an unknown
        /// result throws.
        /// </summary>
        private void OnUpdateCouplingFinished(
            CommandSender responseSender, 
            AsyncResult<CouplingResult> asyncResult, 
            InternalCouplingStatus requestedCouplingStatus,
            Guid reservationId)
        {
            _dosingModuleService.Release(reservationId);

            asyncResult.Handle(
                completed =>
                    {
                        var result = completed.Result;
                        switch (result)
                        {
                            case CouplingResult.Success:
                                SendSuccessResponse(responseSender, "A", requestedCouplingStatus);
                                break;

                            case CouplingResult.Failed:
                                SendSpecificErrorResponse(responseSender, PinMotorErrorCode);
                                break;

                            default:
                                throw new InvalidOperationException("Unknown coupling result status: " + result);
                        }
                    },
                canceled =>
                    {
                        responseSender.Invoke(CommandDescriptor.CommandName, "I");
                    },
                faulted =>
                    {
                        try
                        {
                            faulted.RethrowException();
                        }
                        catch (DosingModuleOperationRefusedException)
                        {
                            responseSender.Invoke(CommandDescriptor.CommandName, "I");
                        }
                        catch (SpectraException)
                        {
                            responseSender.Invoke(CommandDescriptor.CommandName, "I");
                        }
                    });
        }

        /// <summary>
        /// Reads the status without reserving the module. Transitional states count as decoupled,
        /// so only a fully Coupled status reports 1 and ToCoupled reports 0. Error is logged and
        /// answered with I, returning before any A reply.
        /// </summary>
        private void GetCouplingStatus(CommandSender responseSender)
        {
            try
            {
                InternalCouplingStatus coupled;

                var couplingStatusRpc = _dosingModuleService.GetCouplingStatus();
                switch (couplingStatusRpc)
                {
                    case CouplingStatus.Decoupled:
                    case CouplingStatus.ToDecoupled:
                    case CouplingStatus.ToCoupled:
                        coupled = InternalCouplingStatus.Decoupled;
                        break;

                    case CouplingStatus.Coupled:
                        coupled = InternalCouplingStatus.Coupled;
                        break;

                    case CouplingStatus.Error:
                        Logger.Info("XM0052 execution failed - received unexpected coupling status: Error");
                        responseSender.Invoke(CommandDescriptor.CommandName, "I");
                        return;

                    default:
                        // InvalidOperationException is not a SpectraException, so an unknown
                        // status escapes the catch below.
                        throw new InvalidOperationException("Unknown coupling status: " + couplingStatusRpc);
                }

                var responseArgument = String.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1}",
                    "A",
                    (int)coupled);
                responseSender.Invoke(CommandDescriptor.CommandName, responseArgument);
            }
            catch (SpectraException ex)
            {
                // SpectraException failures from the service are logged with their full message
                // and answered with I.
                Logger.InfoFormat("XM0052 execution failed - could not get coupling status: {0}", ex.GetFullMessage());
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        /// <summary>
        /// Formats "status coupling", e.g. "A 0" after a successful decouple.
        /// </summary>
        private static void SendSuccessResponse(
            CommandSender responseSender,
            string responseArgument,
            InternalCouplingStatus couplingStatus)
        {
            var concreteResponse = String.Format(
                 CultureInfo.InvariantCulture,
                 "{0} {1}",
                 responseArgument,
                 (int)couplingStatus);
            responseSender.Invoke(CommandDescriptor.CommandName, concreteResponse);
        }

        /// <summary>
        /// Sends "E code"; PinMotorErrorCode is the only code passed here, giving "E 2".
        /// </summary>
        private static void SendSpecificErrorResponse(CommandSender responseSender, int errorCode)
        {
            var response = String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}",
                "E",
                errorCode);
            responseSender.Invoke(CommandDescriptor.CommandName, response);
        }

        /// <summary>
        /// Zero arguments is a read with a null status. More than one argument, or a value that
        /// does not parse as InternalCouplingStatus, returns false, and Execute replies L.
        /// </summary>
        private static bool ValidateAndGetArguments(
            SicsCommand command,
            out InternalCouplingStatus? couplingStatus)
        {
            couplingStatus = null;

            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                return true;
            }

            if (arguments.Count > 1)
            {
                return false;
            }

            InternalCouplingStatus couplingStatusArgument;
            if (!command.TryGetEnumArgument(0, out couplingStatusArgument))
            {
                return false;
            }

            couplingStatus = couplingStatusArgument;
            return true;
        }

        #endregion // Non-Public Methods
    }
}
