/*
 * Handles the M23 readability command, which reports the loadcell's readability and accepts a
 * write form that changes nothing: a value is acknowledged with "A" only when it equals the
 * current readability. A bridge error in the application answers "I" before the arguments are
 * examined; more than one argument or an invalid value answers "L".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <exception cref="ArgumentNullException"><paramref name="loadcell"/> is a null reference</exception>
    public class M23Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M23", 2);

        private readonly ILoadcell _loadcell;

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        public M23Action(ILoadcell loadcell)
        {
            loadcell.ThrowIfNull("loadcell");
            _loadcell = loadcell;
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // A bridge error takes precedence over argument errors, so even a malformed request
            // gets "I" in that state.
            if (HasBridgeError)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            var arguments = command.ParseArgumentList();
            if (!ValidateArgumentsCount(arguments.Count))
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            if (!arguments.Any())
            {
                responseSender(Descriptor.CommandName, CreateReadResponse());
            }
            else
            {
                // A non-numeric argument parses to null, and CreateWriteResponse answers it with
                // "L".
                var readabilityToWrite = NumberHelper.ParseInt(arguments[0]);
                responseSender(Descriptor.CommandName, CreateWriteResponse(readabilityToWrite));
            }
        }

        private static bool ValidateArgumentsCount(int argumentsCount)
        {
            return argumentsCount == 0 || argumentsCount == 1;
        }

        private string CreateReadResponse()
        {
            return StringHelper.Format("{0} {1}", "A", Readability);
        }

        private int Readability
        {
            get
            {
                // The loadcell readability is cast to its integer value, which both the read
                // answer and the write comparison use.
                return (int)_loadcell.Readability;
            }
        }

        private string CreateWriteResponse(int? readabilityToWrite)
        {
            if (!ValidateArgument(readabilityToWrite))
            {
                return "L";
            }

            // With readability 2, for example, "M23 2" gives "A", "M23 3" gives "L", and "M23 12"
            // fails the 0 to 9 range and gives "L"; no value is written in any case.
            return readabilityToWrite.HasValue && readabilityToWrite.Value == Readability ? "A" : "L";
        }

        private static bool ValidateArgument(int? readabilityToWrite)
        {
            return readabilityToWrite.HasValue && readabilityToWrite.Value >= 0 && readabilityToWrite.Value <= 9;
        }

        private static bool HasBridgeError
        {
            get
            {
                IDaVinciApplication daVinciApplication;
                // If no application object is registered, this reports no bridge error and the
                // command proceeds.
                return ServiceLocator.Default.TryGetInstance(out daVinciApplication)
                       && (daVinciApplication.OperationState == OperationState.BridgeError);
            }
        }
    }
}
