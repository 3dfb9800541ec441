//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Used by MaxTextWidth an easy way to calculate MaxTextWith for list controls. 
    /// MaxTextWidth is to calculate max with for "one row in list control". 
    /// CalculateMaxTextWidth is called as last task in the UI initialization process by MaxTextWidth class.
    /// </summary>
    public interface ICalculateMaxTextWidthGuiService
    {
        /// <summary />
        int CalculateMaxTextWidth(string[] items);
    }

    /// <summary>
    /// Internal counterpart of ICalculateMaxTextWidthGuiService that returns the raw width as a
    /// float, where the public service returns an int. It is disposable, so each instance must be
    /// disposed once its measuring is done.
    /// </summary>
    internal interface ICalculateMaxTextWidth : IDisposable
    {
        /// <summary>
        /// Returns the widest width among the given items; the public service's int result is
        /// derived from this float.
        /// </summary>
        float CalculateMaxTextWidth(string[] items);
    }
}
