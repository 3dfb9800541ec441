/*
 * Maps a fixed table of three interface names to their interface Guids for lookup by name.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    internal static class XRWellKnownTypes
    {
        /// <summary>
        /// Built once at type initialization and never changed afterwards; keys use the default
        /// case-sensitive comparer.
        /// </summary>
        private static readonly Dictionary<string, Guid> InterfaceTypes = new Dictionary<string, Guid>
                                                                              {
                                                                                  { "IXRBorder", new Guid("{CB767F85-C6D3-4BE0-B86B-00B9FE1D6827}") }, 
                                                                                  { "IXRPanel", new Guid("{06CE6596-3F09-458d-8361-A5D0A00E7E9F}") },
                                                                                  { "IXRGrid", new Guid("{99466A3D-C815-4B0E-A222-55774C0933A1}") },
                                                                              };

        /// <summary>
        /// Throws KeyNotFoundException for any name not in the table, and ArgumentNullException for
        /// null.
        /// </summary>
        public static Guid Find(string interfaceName)
        {
            return InterfaceTypes[interfaceName];
        }
    }
}
