/*
 * Reads embedded manifest resources from an assembly as a stream, a byte array or decoded text.
 * Both readers go through GetEmbeddedResourceStream, which resolves a resource id to a full
 * manifest name and throws when none matches. The readers dispose the stream they obtain, while
 * the stream-returning method leaves disposal to its caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class AssemblyExtensions
    {
        public static Stream GetEmbeddedResourceStream(this Assembly assembly, string resourceId)
        {
            ParameterHelper.ThrowIfNull(assembly, "assembly");
            ParameterHelper.ThrowIfNullOrEmpty(resourceId, "resourceId");

                     // Suffix match with ordinal comparison, so "Logo.png" matches
                     // "App.Images.Logo.png". If several names share the suffix, the first in
                     // GetManifestResourceNames order wins.
                     string resourceName = assembly.GetManifestResourceNames()
                                 .FirstOrDefault(x => x.EndsWith(resourceId, StringComparison.Ordinal));
                    if (resourceName == null)
                    {
                        // A missing resource is reported as ArgumentNullException carrying the id
                        // and assembly name.
                        throw new System.ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "Missing resource '{0}' in assembly {1}.", resourceId, assembly.GetName().Name));
                    }

            return assembly.GetManifestResourceStream(resourceName);
        }

        public static byte[] GetEmbeddedByteData(this Assembly assembly, string resourceId)
        {
            using (var stream = GetEmbeddedResourceStream(assembly, resourceId))
            {
                // The buffer is sized to the whole stream. Convert.ToInt32 throws
                // OverflowException for lengths above int.MaxValue.
                var data = new byte[stream.Length];
                stream.Read(data, 0, Convert.ToInt32(stream.Length));
                return data;
            }
        }

        public static string GetEmbeddedStringContent(this Assembly assembly, string resourceId, Encoding encoding)
        {
            // Validated before opening the stream, so a null encoding fails without touching the
            // assembly.
            ParameterHelper.ThrowIfNull(encoding, "encoding");
            using (var stream = GetEmbeddedResourceStream(assembly, resourceId))
            using (var reader = new StreamReader(stream, encoding))
            {
                // Disposing the reader also disposes the underlying stream.
                return reader.ReadToEnd();                
            }
        }
    }
}
