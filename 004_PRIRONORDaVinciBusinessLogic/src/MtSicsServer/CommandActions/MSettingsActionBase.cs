/*
 * Handles settings commands whose derived classes supply only a descriptor and the current setting
 * as an integer. Execute refuses every request while the application is in a bridge error state,
 * then parses arguments: none returns OK with the current value, one is accepted only when it
 * equals that value, and more than one is a parameter error. No path here changes a setting; a
 * supplied value can only confirm what is already set.
 */
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Generic action which checks and executes the M0x settings
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SRU", Justification = "M is well known command name")]
    public abstract class MSettingsActionBase : ISicsCommandAction
    {
        #region Private Members

        private readonly IDaVinciApplication _daVinciApplication;

        #endregion Private Members

        #region ISicsCommandAction

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Checked before argument parsing, so even a malformed request gets the interface
            // error in this state.
            if (_daVinciApplication.OperationState == OperationState.BridgeError)
            {
                responseSender(Descriptor.CommandName, SicsRespondCode.Interfaceerror);
                return;
            }

            var arguments = command.ParseArgumentList();

            switch (arguments.Count)
            {
                case 0:
                    // For example, a current value of 1 gives the OK code followed by " 1".
                    responseSender(Descriptor.CommandName, StringHelper.Format("{0} {1}", SicsRespondCode.Ok, CurrentParameterValue));
                    break;
                case 1:
                    CheckCurrentParameterValueAndRespond(arguments[0], responseSender);
                    break;
                default:
                    responseSender(Descriptor.CommandName, SicsRespondCode.Parametererror);
                    break;
            }
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public abstract SicsCommandDescriptor Descriptor { get; }

        #endregion ISicsCommandAction

        #region Protected Members

        /// <summary>
        /// Read through this property on every request rather than cached here.
        /// </summary>
        protected abstract int CurrentParameterValue { get; }

        #endregion Protected Members

        #region Constructor

        protected MSettingsActionBase(IDaVinciApplication daVinciApplication)
        {
            // Construction fails when no application is given, because Execute reads its operation
            // state on every call.
            ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _daVinciApplication = daVinciApplication;
        }

        #endregion Constructor

        #region Private Methods

        private void CheckCurrentParameterValueAndRespond(string parameterValue, CommandSender responseSender)
        {
            var value = NumberHelper.ParseInt(parameterValue);

            // With a current value of 1, "1" gives OK while "0" or "x" gives a parameter error;
            // the setting is never written either way.
            if (!value.HasValue || value != CurrentParameterValue)
            {
                responseSender(Descriptor.CommandName, SicsRespondCode.Parametererror);
                return;
            }

            // The current parameter value is correct. Response M0x A.
            responseSender(Descriptor.CommandName, SicsRespondCode.Ok);
        }

        #endregion Private Methods
    }
}
