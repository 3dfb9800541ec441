/*
 * Non-generic command over object parameters; each constructor forwards to RelayCommand<object>,
 * which swaps in a no-op action or always-true predicate for null delegates.
 */
using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Input
{
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute) : base(execute)
        {

        }

        /// <summary>
        /// The base wraps these parameterless delegates so the command parameter is ignored.
        /// </summary>
        public RelayCommand(Action execute, System.Func<bool> canExecute) : base(execute, canExecute)
        {

        }

        public RelayCommand(Action<object> execute) : base(execute)
        {

        }

        public RelayCommand(Action<object> execute, System.Func<object, bool> canExecute) : base(execute, canExecute)
        {

        }
    }
}
