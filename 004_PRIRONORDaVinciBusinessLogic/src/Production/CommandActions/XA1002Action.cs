/*
 * Handles the XA1002 command, which reads or sets the production type designation kept in
 * TypeDataSettings. A query replies "A" with the designation in double quotes. A single argument
 * of at most 20 characters is stored and acknowledged with "A".
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    public class XA1002Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XA1002Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1002");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // A Description
            // L
            string response = "L";
            IList<string> parameters = command.ParseArgumentList();

            if (parameters.Count == 0)
            {
                // For example, a stored designation ABC gives the reply A "ABC".
                response = "A " + @"""" + TypeDataSettings.ProductionTypeDesignation + @"""";
            }
            else if (parameters.Count == 1)
            {
                string productionDescription = parameters[0];

                // the length of the description can be max 20 characters
                if (productionDescription.Length <= 20)
                {
                    TypeDataSettings.ProductionTypeDesignation = productionDescription;
                    response = "A";
                }
            }

            responseSender.Invoke(XA1002Descriptor.CommandName, response);
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XA1002Descriptor;
            }
        }
    }
}
