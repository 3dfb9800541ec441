namespace PRIRONOR.Spectra.XamlBridge.Framework.Input
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;

    #endregion

    /// <summary>
    ///     System.Windows.RelayCommand work-alike.
    /// </summary>
    /// <typeparam name="TParameter">
    ///     Type of the parameter passed to  <see cref="Execute" />
    ///     and <see cref="CanExecute" />.
    /// </typeparam>
    /// <remarks>
    ///     This class is here to enable implementation of MVVM Light-like
    ///     sub-set, i.e. simple version of the RelayCommand class, only.
    /// </remarks>
    public class RelayCommand<TParameter> : ICommand<TParameter>
    {
        #region Static Fields

        /// <summary>
        ///     Dummy action, used in case client does not provide such.
        /// </summary>
        private static readonly Action<TParameter> NoAction;

        /// <summary>
        ///     Dummy predicate used to indicate that the command can always
        ///     be executed, used in case client does not provide a custom
        ///     <see cref="CanExecute(TParameter)" /> implementation.
        /// </summary>
        private static readonly Func<TParameter, bool> AlwaysExecute;

        #endregion

        #region Fields

        /// <summary>
        ///     The Execute action.
        /// </summary>
        private readonly Action<TParameter> _execute = null;

        /// <summary>
        ///     The CanExecute predicate.
        /// </summary>
        private readonly Func<TParameter, bool> _canExecute = null;

        #endregion

        #region Static Constructors

        /// <summary>
        ///     Initializes static members of the <see cref="RelayCommand{TParameter}" /> class.
        /// </summary>
        [SuppressMessage(
            category: "Microsoft.Performance",
            checkId: "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static RelayCommand()
        {
            // Each closed generic type gets its own pair of shared fallback delegates.
            NoAction = o => { return; };
            AlwaysExecute = o => true;
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{TParameter}" /> class.
        /// </summary>
        /// <param name="execute">
        ///     Command execute implementation (action).
        /// </param>
        public RelayCommand(Action<TParameter> execute)
            : this(execute: execute, canExecute: null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{TParameter}" /> class.
        /// </summary>
        /// <param name="execute">
        ///     Command execute implementation (action).
        /// </param>
        /// <param name="canExecute">
        ///     Command can-execute implementation (predicate).
        /// </param>
        public RelayCommand(Action<TParameter> execute, Func<TParameter, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;

            // Null delegates are replaced, so Execute and CanExecute never need null checks. A
            // command built with a null action does nothing and is always enabled.
            if (_execute == null)
            {
                _execute = NoAction;
            }

            if (_canExecute == null)
            {
                _canExecute = AlwaysExecute;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{TParameter}" /> class.
        ///     If there is a need to specialize <see cref="RelayCommand{TParameter}" /> do not
        ///     overload constructors but instead add static method(s) to specialized class
        ///     (i.e., see <see cref="DelegateCommand.Create(System.Action)" />).
        /// </summary>
        /// <param name="execute">
        ///     Command execute implementation (action).
        /// </param>
        public RelayCommand(Action execute)
            : this(execute: execute, canExecute: null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{TParameter}" /> class.
        ///     If there is a need to specialize <see cref="RelayCommand{TParameter}" /> do not
        ///     overload constructors but instead add static method(s) to specialized class
        ///     (i.e., see <see cref="DelegateCommand.Create(System.Action)" />).
        /// </summary>
        /// <param name="execute">
        ///     Command execute implementation (action).
        /// </param>
        /// <param name="canExecute">
        ///     Command can-execute implementation (predicate).
        /// </param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute != null)
            {
                // The parameterless delegates are wrapped, and the command parameter is ignored.
                _execute = unused => execute();
            }
            else
            {
                _execute = NoAction;
            }

            if (canExecute != null)
            {
                _canExecute = unused => canExecute();
            }
            else
            {
                _canExecute = AlwaysExecute;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        ///     Backing event.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets ParameterType.
        /// </summary>
        internal static Type ParameterType
        {
            get { return typeof(TParameter); }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Unwraps generic parameter from provided object.
        /// </summary>
        /// <param name="parameterObject">
        ///     The object to unwrap parameter from.
        ///     Can be null.
        /// </param>
        /// <returns>
        ///     The default value if <paramref name="parameterObject" /> cannot be
        ///     unwrapped, otherwise unwrapped parameter value.
        /// </returns>
        private static TParameter UnwrapParameter(object parameterObject)
        {
            // The is-check is false for null and for any other type, so value types fall back to
            // zero. For example, RelayCommand<int> executed with the string "5" runs with 0.
            if (!(parameterObject is TParameter))
            {
                // Note: This means we (may) return null from a non-null object:
                return default(TParameter);
            }

            return (TParameter) parameterObject;
        }

        /// <summary>
        ///     Checks whether command can be executed.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter.
        /// </param>
        /// <returns>
        ///     True if command can be executed, false otherwise. The
        ///     can-execute predicate is always used for the actual check.
        /// </returns>
        bool ICommand.CanExecute(object parameter)
        {
            // The non-generic path still always consults the predicate after unwrapping.
            return _canExecute(UnwrapParameter(parameter));
        }

        /// <summary>
        ///     Executes the command.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter.
        /// </param>
        void ICommand.Execute(object parameter)
        {
            _execute(UnwrapParameter(parameter));
        }

        /// <summary>
        ///     The can execute.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter.
        /// </param>
        /// <returns>
        ///     True, if the command can be executed; false, otherwise.
        /// </returns>
        /// <see cref="ICommand{TParameter}.CanExecute(TParameter)" />
        public bool CanExecute(TParameter parameter)
        {
            return _canExecute(parameter);
        }

        /// <summary>
        ///     The execute.
        /// </summary>
        /// <param name="parameter">
        ///     The parameter.
        /// </param>
        /// <see cref="ICommand{TParameter}.Execute(TParameter)" />
        public void Execute(TParameter parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        ///     Triggers <see cref="CanExecuteChanged" /> event.
        /// </summary>
        public void Invalidate()
        {
            // The event is raised only when Invalidate is called. Nothing here detects on its own
            // that the predicate result has changed.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
