/*
 * Handles the XP0379 command, which reads or sets the load cell's inclination control behavior
 * through ILoadcellSettings, resolved from the default service locator on each call. The behavior
 * is exchanged with the host as an integer: Off is 0, On is 1 and Alibi is 2. A query answers "A"
 * and that number. A set with one integer stores the matching enum value and answers "A", and
 * anything else answers "L".
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XP0379Action : ISicsCommandAction
    {
        #region Constants and Fields

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XP0379Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0379");

        #endregion

        #region Public Properties

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XP0379Descriptor;
            }
        }

        #endregion

        #region Public Methods

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // This commands retrieves and sets the behavior of the inclination control
            // The following events are mapped to this command:
            //
            //     Command query inclination behavior
            //     XP0379
            //     Response: {A I}
            //     Where I is the integer value behavior of the inclination control
            //
            //     Command: set inclination behavior
            //     XP0379 V
            //     Response: {A | L}
            //     Where V is the value of the inclination control

            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            string response = "L"; // default parmeter not within within range...
            // Two or more arguments skip both branches, so the reply stays "L".
            IList<string> parameters = command.ParseArgumentList();
            if (parameters.Count == 0)
            {
                // Starts at 0, so a behavior value outside the three mapped cases is reported as
                // 0, the same as Off.
                int inclinationBehavior = 0;
                switch (loadcellSettings.InclinationControlBehavior)
                {
                    case InclinationControlBehavior.Off:
                        inclinationBehavior = 0;
                        break; 
                    case InclinationControlBehavior.On:
                        inclinationBehavior = 1;
                        break;
                    case InclinationControlBehavior.Alibi:
                        inclinationBehavior = 2;
                        break;
                }
                 // For example, Alibi gives the reply "A 2".
                 response = new StringBuilder("A ").Append(inclinationBehavior).ToString();
            }
            else if (parameters.Count == 1)
            {
                // NumberHelper.ParseInt returns null for text it cannot parse, in which case the
                // response keeps its "L" default and nothing is stored.
                int? inclinationBehavior = NumberHelper.ParseInt(parameters[0]);
                if (inclinationBehavior != null)
                {
                    // Set to "A" in advance and overridden by the default case, so a parsed value
                    // such as 3 or -1 is rejected with "L" without touching the setting.
                    response = "A";
                    switch (inclinationBehavior.Value)
                    {
                        case 0:
                            loadcellSettings.InclinationControlBehavior = InclinationControlBehavior.Off;
                            break;
                        case 1:
                            loadcellSettings.InclinationControlBehavior = InclinationControlBehavior.On;
                            break;
                        case 2:
                            loadcellSettings.InclinationControlBehavior = InclinationControlBehavior.Alibi;
                            break;
                        default:
                            response = "L";
                            break;
                    }
                }
            }

            // Exactly one reply is sent per call, under the XP0379 name, whichever branch was
            // taken.
            responseSender.Invoke(XP0379Descriptor.CommandName, response);
        }
        #endregion
    }
}
