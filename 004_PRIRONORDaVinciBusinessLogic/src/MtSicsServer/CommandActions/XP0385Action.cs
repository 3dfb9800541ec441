/*
 * Exchanges the time formats as a bitmask over ExistingTimeFormats, in the same way the
 * date-format command works. The default format travels as its index in that list. A query answers
 * "A mask default". A valid set answers "A" after replacing both the configured list and the
 * default. Any other input answers "L".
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

    public class XP0385Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XP0385Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0385");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var answer = "L";
            var arguments = command.ParseArgumentList();

            if (arguments.Count == 0)
            {
                uint configuredTimeFormat = 0;
                for (int index = 0; index < TypeDataSettings.ConfiguredTimeFormats.Count; index++)
                {
                    // Each configured format adds the bit at its index in ExistingTimeFormats.
                    // With existing [t0, t1] and configured [t1], the mask is 2.
                    int existingTimeFormatIndex = TypeDataSettings.ExistingTimeFormats.IndexOf(TypeDataSettings.ConfiguredTimeFormats[index]);
                    configuredTimeFormat += (uint)1 << (existingTimeFormatIndex);
                }

                // Reported as a position in ExistingTimeFormats, not as the format string.
                int defaultTimeFormat = TypeDataSettings.ExistingTimeFormats.IndexOf(TypeDataSettings.DefaultTimeFormat);
                answer = new StringBuilder("A ")
                    .Append(configuredTimeFormat).Append(" ")
                    .Append(defaultTimeFormat).ToString();
            }
            else if (arguments.Count == 2)
            {
                // Get arguments and validate input
                uint? configuredTimeFormat = NumberHelper.ParseUInt(arguments[0]);
                ushort? defaultTimeFormat = NumberHelper.ParseUShort(arguments[1]);

                // Two existing formats allow masks 1 to 3. Mask 2 with default 1 passes (2>>1 is
                // 1). Mask 2 with default 0 fails because bit 0 is clear, and mask 4 fails because
                // 4>>2 is not 0.
                bool acceptRequest =
                    configuredTimeFormat.HasValue &&
                    configuredTimeFormat.Value >> (TypeDataSettings.ExistingTimeFormats.Count) == 0 &&
                    defaultTimeFormat.HasValue &&
                    (configuredTimeFormat.Value >> defaultTimeFormat.Value) % 2 == 1;

                if (acceptRequest)
                {
                    // Apply time changing
                    List<string> timeFormatsList = new List<string>();
                    // The list is rebuilt in ExistingTimeFormats order, so the bit order decides
                    // the stored order.
                    for (int i = 0; i < TypeDataSettings.ExistingTimeFormats.Count; i++)
                    {
                        if ((configuredTimeFormat.Value >> i) % 2 == 1)
                        {
                            timeFormatsList.Add(TypeDataSettings.ExistingTimeFormats[i]);
                        }
                    }

                    TypeDataSettings.ConfiguredTimeFormats = timeFormatsList;
                    // The acceptance check guarantees this default index is among the selected
                    // bits.
                    TypeDataSettings.DefaultTimeFormat = TypeDataSettings.ExistingTimeFormats[defaultTimeFormat.Value];

                    answer = "A";
                }
            }

            responseSender.Invoke(XP0385Descriptor.CommandName, answer);
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XP0385Descriptor;
            }
        }
    }
}
