using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// The production command set registers XU2000, XU2001 and XU2002 beside XU1000 and XU1005.
    /// Nothing in the sources tells what they do, so each is answered "command not executed".
    /// </summary>
    public abstract class NotExecutedXUAction : ISicsCommandAction
    {
        private readonly SicsCommandDescriptor _descriptor;

        protected NotExecutedXUAction(string commandName)
        {
            _descriptor = SicsCommandDescriptor.FromPellaLixPCommand(commandName);
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            responseSender(_descriptor.CommandName, SicsResponseArgument.CommandNotExecuted);
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return _descriptor; }
        }
    }

    public class XU2000Action : NotExecutedXUAction
    {
        public XU2000Action() : base("XU2000")
        {
        }
    }

    public class XU2001Action : NotExecutedXUAction
    {
        public XU2001Action() : base("XU2001")
        {
        }
    }

    public class XU2002Action : NotExecutedXUAction
    {
        public XU2002Action() : base("XU2002")
        {
        }
    }
}
