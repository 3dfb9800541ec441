namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines a view model providing a result
    /// </summary>
    /// <typeparam name="TResult">The type of the result</typeparam>
    public interface IViewModelResult<TResult>
    {
        /// <summary>
        /// Gets the result
        /// </summary>
        TResult Result { get; }
    }
}
