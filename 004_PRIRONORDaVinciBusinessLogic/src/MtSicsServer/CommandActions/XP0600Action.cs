using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// XP0600: asks the balance to announce itself again. Without arguments it answers "A" and then sends the
    /// unasked I4 (serial number) line through the action it was given; any argument is answered with "L".
    /// </summary>
    public class XP0600Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor XP0600Descriptor = new SicsCommandDescriptor("XP0600", 0);

        private readonly Action _sendI4;

        public XP0600Action(Action sendI4)
        {
            _sendI4 = ParameterHelper.ThrowIfNull(sendI4, "sendI4");
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return XP0600Descriptor; }
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Count != 0)
            {
                responseSender(XP0600Descriptor.CommandName, "L");
                return;
            }

            responseSender(XP0600Descriptor.CommandName, "A");
            _sendI4();
        }
    }
}
