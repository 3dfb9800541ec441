namespace PRIRONOR.Spectra.XamlBridge.Framework.Input
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    ///     Generic command interface, roughly similar to Windows Presentation Foundation
    ///     command interfaces.
    /// </summary>
    /// <typeparam name="TParameter">
    ///     The type of the parameter that is passed together with the command.
    /// </typeparam>
    public interface ICommand<in TParameter> : ICommand
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Checks if the command can be executed with the provided parameter.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter to check the executability for.
        /// </param>
        /// <returns>
        ///     True if the command can be executed with the provided parameter, false otherwise.
        /// </returns>
        bool CanExecute(TParameter parameter);

        /// <summary>
        ///     Executes the command with the provided parameter.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter to run the command with.
        /// </param>
        void Execute(TParameter parameter);

        #endregion
    }

    /// <summary>
    ///     View bridge version of System.Windows.ICommand.
    /// </summary>
    public interface ICommand
    {
        #region Public Events

        /// <summary>
        ///     Invoked whenever <see cref="CanExecute" /> result (<see cref="bool" />) changes.
        /// </summary>
        event EventHandler CanExecuteChanged;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Checks if the command can be executed with the provided parameter.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter to check the executability for.
        /// </param>
        /// <returns>
        ///     True if the command can be executed with the provided parameter, false otherwise.
        /// </returns>
        bool CanExecute(object parameter);

        /// <summary>
        ///     Executes the command with the provided parameter.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter to run the command with.
        /// </param>
        void Execute(object parameter);

        #endregion
    }
}
