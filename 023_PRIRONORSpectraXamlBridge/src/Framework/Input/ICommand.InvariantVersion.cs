using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Input
{
    /// <summary>
    /// A command that can be executed with an untyped parameter.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Occurs when the result of <see cref="CanExecute"/> may have changed.
        /// </summary>
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// Checks whether the command can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>True if the command can execute, false otherwise.</returns>
        bool CanExecute (object parameter);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        void Execute (object parameter);
    }

    /// <summary>
    /// Enhances <see cref="ICommand"/> by exposing <c>CanExecute</c> and <c>Execute</c> methods
    /// that take typed arguments.
    /// </summary>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    public interface ICommand<TParameter> : ICommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        void Execute (TParameter parameter);

        /// <summary>
        /// Checks whether the command can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>True if the command can execute, false otherwise.</returns>
        bool CanExecute (TParameter parameter);
    }
}
