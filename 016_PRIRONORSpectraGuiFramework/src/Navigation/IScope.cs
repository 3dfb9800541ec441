namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// A named group of contexts where only one context is active at a time.
    /// </summary>
    public interface IScope
    {
        string Key { get; }

        INavigationStack NavigationStack { get; }

        /// <summary>
        /// Used to access the underlying <see cref="Context" />. Context objects are not allowed to be accessed outside 
        /// the Navigation assembly!
        /// </summary>
        /// <param name="key">The context key.</param>
        /// <returns>The context.</returns>
        IContext GetContext(string key);
    }
}
