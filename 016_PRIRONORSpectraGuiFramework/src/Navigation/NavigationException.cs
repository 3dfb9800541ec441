using System;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// Thrown when a navigation request names a scope, context, view or frame that cannot be used.
    /// </summary>
    [Serializable]
    public class NavigationException : Exception
    {
        public NavigationException(string message)
            : base(message)
        {
        }
    }
}
