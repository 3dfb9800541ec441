/*
 * Keeps one command set per TEnum value, plus a current operating mode, and answers whether a
 * request may run in that mode. Callers fill each mode's set through GetCommandSet and switch
 * modes through OperatingMode.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;

    internal class CommandSetManager<TEnum> : ICommandSetManager<TEnum>
    {
        /// <summary>
        /// Starts at default(TEnum), and lookups need the current mode to be one of the keys added
        /// in the constructor.
        /// </summary>
        private TEnum _operatingMode;
        private readonly Dictionary<TEnum, CommandSet> _commandSets = new Dictionary<TEnum, CommandSet>();

        /// <summary>
        /// Every value from EnumHelper.GetValues starts with an empty set, so nothing is allowed
        /// until types are added.
        /// </summary>
        public CommandSetManager()
        {
            foreach (var operatingMode in EnumHelper.GetValues<TEnum>())
            {
                _commandSets.Add(operatingMode, new CommandSet());
            }
        }

        /// <summary>
        /// Returns the live set, so adding types to it directly changes what that mode allows.
        /// </summary>
        public ICommandSet GetCommandSet(TEnum operatingMode)
        {
            return _commandSets[operatingMode];
        }

        public TEnum OperatingMode
        {
            get
            {
                return _operatingMode;
            }
            set
            {
                if (!_operatingMode.Equals(value))
                {
                    _operatingMode = value;
                }
            }
        }

        /// <summary>
        /// There are three outcomes. The result is true if the request is in the current mode's
        /// set. It is false if the request is only in some other mode's set, for example registered
        /// for mode B while the mode is A. If no mode has it, InvalidOperationException is thrown.
        /// </summary>
        public bool IsCommandInCurrentOperatingModeAllowed(Request request)
        {
            var isAllowed = _commandSets[_operatingMode].IsCommandAllowed(request);
            
            if (!isAllowed)
            {
                var isCommandInNotCurrentCurrentBusinessMode = _commandSets
                    .Where(keyValuePair => !keyValuePair.Key.Equals(_operatingMode))
                    .Any(keyValuePair => keyValuePair.Value.IsCommandAllowed(request));

                if (isCommandInNotCurrentCurrentBusinessMode)
                {
                    return false;
                }

                throw new InvalidOperationException("The request is not assinged to an operating mode");
            }

            return true;
        }
    }
}
