/*
 * Answers the WS command, which either reports door status or drives the doors. With no argument
 * it replies "A " followed by the status from WsActionStatusCalculator. With one integer argument
 * from 0 to 7 that IsValid accepts for the doors present, it hands the code to
 * WsActionDoorController and then replies "A". More than one argument, or a bad or rejected
 * number, gives "L", and a missing door service gives "I". Both helpers are created fresh on each
 * call over the same door service.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class WsAction : ISicsCommandAction
    {
        /// <summary>
        /// Shared by the static CommandDescriptor and the instance Descriptor, and its CommandName
        /// heads every reply this action sends.
        /// </summary>
        private static readonly SicsCommandDescriptor WSDescriptor = new SicsCommandDescriptor("WS", 2);

        private readonly IDoorService _doorService;

        public WsAction(IDoorService doorService)
        {
            _doorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            // Extra arguments are rejected before anything else is looked at.
            if (arguments.Count > 1)
            {
                responseSender(WSDescriptor.CommandName, "L");
                return;
            }

            if (_doorService == null)
            {
                responseSender(WSDescriptor.CommandName, "I");
                return;
            }


            // This is the query form; the status text is appended after "A " with a single space.
            if (arguments.Count == 0)
            {
                var sb = new StringBuilder(10);
                sb.Append("A ");
                var wsStatus = new WsActionStatusCalculator(_doorService).GetWsStatus();
                sb.Append(wsStatus);
                responseSender(WSDescriptor.CommandName, sb.ToString());
            }
            else
            {
                try
                {
                    // Non-numeric input throws FormatException and becomes L below. An
                    // out-of-range number throws OverflowException, which also becomes L.
                    var argument = int.Parse(arguments[0], CultureInfo.InvariantCulture);
                    if (!IsValid(argument))
                    {
                        responseSender(WSDescriptor.CommandName, "L");
                        return;
                    }

                    // Only FormatException and OverflowException are caught below, so anything the
                    // controller throws leaves this method without a reply.
                    new WsActionDoorController(_doorService).ExecuteDoorAction(argument);
                    responseSender(WSDescriptor.CommandName, "A");
                }
                catch (FormatException)
                {
                    responseSender(WSDescriptor.CommandName, "L");
                }
                catch (OverflowException)
                {
                    responseSender(WSDescriptor.CommandName, "L");
                }
            }
        }

        /// <summary>
        /// Checks the range first and then the door layout. With Top present, every code from 0 to
        /// 7 passes. With only LeftOuter and RightBottom present, 4 passes and 5 fails. With only
        /// Radial present, just 0, 1 and 2 pass.
        /// </summary>
        private bool IsValid(int argument)
        {
            if (argument < 0 || 7 < argument)
            {
                return false;
            }

            // AvailableDoors is enumerated on each check, so validation reflects the doors
            // reported at the time of the call.
            if (!_doorService.AvailableDoors.Contains(DoorIdentifier.Top))
            {
                // Without a top door, only 0, 1, 2 and 4 remain valid, because 3 and 5 to 7 all
                // include Top. A lone radial door opens to one side only, so 4 is not valid for it.
                if (argument == 3 || argument > 4
                    || (argument == 4 && _doorService.AvailableDoors.SequenceEqual(new[] { DoorIdentifier.Radial })))
                {
                    return false;
                }
            }
            return true;
        }

        public static SicsCommandDescriptor CommandDescriptor { get { return WSDescriptor; } }
        public SicsCommandDescriptor Descriptor { get { return WSDescriptor; } }
    }
}
