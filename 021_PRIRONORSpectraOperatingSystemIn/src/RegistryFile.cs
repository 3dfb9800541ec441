using System;
using System.Collections.Generic;
using System.IO;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Represents a standard Windows registry file (version 4).
    /// </summary>
    public class RegistryFile
    {
        private List<RegistryKeyEntry> _keys;

        /// <summary>
        /// Constructor for RegsitryFile.
        /// </summary>
        /// <param name="path">Path to the registry file</param>
        public RegistryFile(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // The reader is disposed here; the TextReader overload leaves disposal to the caller.
            using (var stream = new StreamReader(path))
            {
                _keys = LoadAndParse(stream);
            }
        }

        /// <summary>
        /// Constructor for RegsitryFile.
        /// </summary>
        /// <param name="sourceStream">Source text stream of the registry file.</param>
        public RegistryFile(TextReader sourceStream)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException("sourceStream");
            }

            _keys = LoadAndParse(sourceStream);
        }

        /// <summary>
        /// All registry key objects of this registry file.
        /// </summary>
        public IEnumerable<RegistryKeyEntry> Keys
        {
            get
            {
                return _keys;
            }
        }

        /// <summary>
        /// Returns the number of keys of the registry file.
        /// </summary>
        public int KeysCount
        {
            get
            {
                return _keys.Count;
            }
        }

        /// <summary>
        /// Loads and parses the given registry file.
        /// </summary>
        private static List<RegistryKeyEntry> LoadAndParse(TextReader stream)
        {
            var parser = new RegistryFileParser();
            parser.Setup();
            var keys = parser.Parse(stream);
            // Parse can return null if the accepted reduction is not a key list, such as a file
            // with only a header; callers always get a list.
            if (keys == null)
            {
                keys = new List<RegistryKeyEntry>();
            }

            return keys;
        }
    }
}
