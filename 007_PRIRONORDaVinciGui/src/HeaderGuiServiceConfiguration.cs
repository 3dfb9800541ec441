using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Owns the property computations and disposes all of them together with the default
    /// computation.
    /// </summary>
    public sealed class HeaderGuiServiceConfiguration : IDisposable
    {
        internal Dictionary<StandaloneContentState, IPropertyComputation> Computations { get; set; }
        internal PropertyComputationBase DefaultPropertyComputation { get; set; }

        #region Overriding Dispose Pattern

        /// <summary>
        /// Dispose of unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources used by this instance.
        /// </summary>
        /// <param name="disposing">
        ///     true to release both managed and unmanaged resources; 
        ///     false to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Computations and DefaultPropertyComputation must both be set before Dispose; if
                // either is null, a NullReferenceException is thrown here.
                foreach (var propertyComputation in Computations.Values)
                {
                    propertyComputation.Dispose();
                }
                DefaultPropertyComputation.Dispose();
            }
        }

        #endregion
    }
}
