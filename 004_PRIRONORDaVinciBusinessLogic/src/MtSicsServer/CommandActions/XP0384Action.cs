/*
 * Exchanges the date formats as a bitmask: bit i stands for ExistingDateFormats[i], and the
 * default format is sent as its index in that list. With no arguments it answers "A mask default".
 * With two arguments it checks that the mask uses only known bits and includes the default, then
 * replaces the configured list and the default. Any other input answers "L". XP0385 handles time
 * formats the same way.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    public class XP0384Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XP0384Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0384");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var answer = "L";
            var arguments = command.ParseArgumentList();

            if (arguments.Count == 0)
            {
                uint configuredDateFormat = 0;
                // For example, with existing formats [d0, d1, d2] and configured [d0, d2], the
                // mask is 1 + 4 = 5.
                for (int index = 0; index < TypeDataSettings.ConfiguredDateFormats.Count; index++)
                {
                    int existingDateFormatIndex = TypeDataSettings.ExistingDateFormats.IndexOf(TypeDataSettings.ConfiguredDateFormats[index]);
                    configuredDateFormat += (uint)1 << (existingDateFormatIndex);
                }

                // The default is reported as a position in ExistingDateFormats, not as the format
                // string.
                int defaultDateFormat = TypeDataSettings.ExistingDateFormats.IndexOf(TypeDataSettings.DefaultDateFormat);
                answer = new StringBuilder("A ")
                    .Append(configuredDateFormat).Append(" ")
                    .Append(defaultDateFormat).ToString();
            }
            else if (arguments.Count == 2)
            {
                // Get arguments and validate input
                uint? configuredDateFormat = NumberHelper.ParseUInt(arguments[0]);
                ushort? defaultDateFormat = NumberHelper.ParseUShort(arguments[1]);

                // For three existing formats: mask 5 with default 2 passes (5>>3 is 0 and 5>>2 is
                // 1, which is odd). Mask 5 with default 1 fails (5>>1 is 2, which is even), and
                // mask 8 fails because it uses bit 3. A mask of 0 can never pass.
                bool acceptRequest =
                    configuredDateFormat.HasValue &&
                    configuredDateFormat.Value >> (TypeDataSettings.ExistingDateFormats.Count) == 0 &&
                    defaultDateFormat.HasValue &&
                    (configuredDateFormat.Value >> defaultDateFormat.Value) % 2 == 1;

                if (acceptRequest)
                {
                    // Apply date changing
                    List<string> dateFormatsList = new List<string>();
                    // The list is rebuilt in ExistingDateFormats order, whatever order the formats
                    // were configured in before.
                    for (int i = 0; i < TypeDataSettings.ExistingDateFormats.Count; i++)
                    {
                        if ((configuredDateFormat.Value >> i) % 2 == 1)
                        {
                            dateFormatsList.Add(TypeDataSettings.ExistingDateFormats[i]);
                        }
                    }

                    TypeDataSettings.ConfiguredDateFormats = dateFormatsList;
                    // The acceptance check guarantees that this default index is one of the bits
                    // just applied.
                    TypeDataSettings.DefaultDateFormat = TypeDataSettings.ExistingDateFormats[defaultDateFormat.Value];

                    answer = "A";
                }
            }

            responseSender.Invoke(XP0384Descriptor.CommandName, answer);
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XP0384Descriptor;
            }
        }
    }
}
