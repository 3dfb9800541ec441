using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    /// <summary>
    /// A method to validate state.
    /// </summary>
    /// <param name="text">Text to validate.</param>
    /// <param name="intermediateValidation">If true, the evaluated state is not final.</param>
    /// <returns>True if valid, false otherwise.</returns>
    public delegate Boolean ValidationHandler (String text, Boolean intermediateValidation);
}
