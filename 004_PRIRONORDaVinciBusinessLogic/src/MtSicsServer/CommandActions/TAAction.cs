/*
 * Handles the SICS TA command, which reports the current tare and can first set a preset tare.
 * With no arguments it only reads the tare. With a weight and a unit it validates both and checks
 * that the facade allows a pretare. It then sets the pretare through the weighing service and
 * reads the tare back for the reply. Argument and limit errors answer L, and refused operations
 * answer I.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>TA</c>.
    /// </summary>
    public class TAAction : ISicsCommandAction
    {
        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is Immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("TA", 1);

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        private readonly IBasicRemoteWeighingService _weighingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TAAction"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">The weighing application facade.</param>
        /// <param name="weighingService">The weighing service.</param>
        public TAAction(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IBasicRemoteWeighingService weighingService)
        {
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var parameters = command.ParseArgumentList();

            // Exactly zero or two arguments are allowed; for example, a weight without a unit
            // gives L.
            if (parameters.Count != 0 && parameters.Count != 2)
            {
                responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }

            if (parameters.Count == 2)
            {
                double weight;
                if (!command.TryGetDoubleArgument(0, out weight))
                {
                    responseSender.Invoke(Descriptor.CommandName, "L");
                    return;
                }

                // The second argument is mapped to a weight unit; text the mapper does not know
                // comes back as Undefined and is rejected.
                var weightUnit = WeightUnitStringMapper.GetWeightUnit(parameters[1]);
                if (weightUnit == Devices.MtRpc.Weighing.WeightUnit.Undefined)
                {
                    responseSender.Invoke(Descriptor.CommandName, "L");
                    return;
                }

                // Checked only after the arguments are valid, so bad input gets L even where a
                // pretare is not allowed.
                if (!_weighingTaskApplicationFacade.CanSetPretareValue)
                {
                    responseSender.Invoke(CommandDescriptor.CommandName, "I");
                    return;
                }

                try
                {
                    // Weight and unit are passed as given; no conversion happens here.
                    _weighingService.SetTare(new Devices.MtRpc.Weighing.WeightValue
                    {
                        Weight = weight,
                        Unit = weightUnit
                    });
                }
                catch (Devices.Loadcell.OutOfLimitException)
                {
                    // A value outside the limits gives L, and the tare is not read back.
                    responseSender.Invoke(CommandDescriptor.CommandName, "L");
                    return;
                }
            }

            // Runs for both forms, so a successful set is confirmed with the tare the service
            // reports afterwards, not with the value that was sent.
            try
            {
                var tareValue = _weighingService.GetTare().TareWeight;
                // The reply is A plus the tare value formatted by CreateForTareValue.
                responseSender.Invoke(Descriptor.CommandName, SicsResponseArgument.CreateForTareValue("A", tareValue));
            }
            catch (Devices.Loadcell.OperationRefusedException)
            {
                // A refused read gives I, even when the set before it succeeded.
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
