/*
 * Writes registry keys and values as REGEDIT4 text to a caller-supplied TextWriter, in the form
 * RegistryFileParser reads back. Callers write the header once, then for each key a WriteKey line
 * followed by its WriteValue lines. The formatter keeps no state besides the writer, so keeping
 * that order is up to the caller. WriteValue picks a private overload by value kind, and each
 * overload writes the quoted name, an equals sign and the typed data on one line.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides basic formatting support for registry files.
    /// </summary>
    public class RegistryFileFormatter
    {
        /// <summary>
        /// Supplied by the caller; the formatter neither flushes nor disposes it.
        /// </summary>
        private TextWriter _textWriter;

        /// <summary>
        /// The standard constructor for <see cref="RegistryFileFormatter"/>.
        /// </summary>
        public RegistryFileFormatter(TextWriter textWriter)
        {
            if(textWriter == null)
            {
                throw new ArgumentNullException(nameof(textWriter));
            }

            _textWriter = textWriter;
        }

        /// <summary>
        /// Writes the standard registry file header into the underlying text stream.
        /// </summary>
        public void WriteHeader()
        {
            _textWriter.WriteLine("REGEDIT4");
        }

        /// <summary>
        /// Writes the opening registry key including leading and trailing brackets into the underlying text stream.
        /// </summary>
        public void WriteKey(RegistryHive hive, string name)
        {
            // Produces e.g. [HKEY_LOCAL_MACHINE\Software\Foo] for LocalMachine and Software\Foo.
            _textWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0}\\{1}]", Constants.HiveEnumToName[hive], name));
        }

        /// <summary>
        /// Writes a registry value into the underlying text stream.
        /// </summary>
        public void WriteValue(string valueName, object entry, RegistryValueKind valueKind)
        {
            // The cast must match the kind or an InvalidCastException is thrown. Kinds without a
            // case, such as ExpandString or QWord, fall to default and write nothing, not even the
            // name.
            switch (valueKind)
            {
                case RegistryValueKind.DWord:
                    WriteValue(valueName, (int)entry);
                    break;
                case RegistryValueKind.String:
                    WriteValue(valueName, (string)entry);
                    break;
                case RegistryValueKind.MultiString:
                    WriteValue(valueName, (string[])entry);
                    break;
                case RegistryValueKind.Binary:
                    WriteValue(valueName, (byte[])entry);
                    break;
                default:
                    break;
            }
        }

        private void WriteValueName(string valueName)
        {
            _textWriter.Write(string.Format(CultureInfo.InvariantCulture, "\"{0}\"=", valueName));
        }

        private void WriteValue(string valueName, int entry)
        {
            WriteValueName(valueName);
            // Lower-case hex with no padding: 255 gives dword:ff, and -1 gives dword:ffffffff,
            // which GetInteger parses back to -1.
            _textWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "dword:{0:x}", entry));
        }

        private void WriteValue(string valueName, string entry)
        {
            WriteValueName(valueName);
            // Backslashes are doubled and quotes escaped here, as the parser unescapes both on import.
            _textWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "\"{0}\"", entry?.Replace("\\", "\\\\").Replace("\"", "\\\"")));
        }

        private void WriteValue(string valueName, byte[] entry)
        {
            WriteValueName(valueName);

            if (entry.Length > 0)
            {
                _textWriter.Write("hex:");
                int cnt = 0;
                // Every byte but the last is followed by a comma, so {0x0A, 0xFF} becomes
                // hex:a,ff; bytes are unpadded, and GetByte accepts single digits.
                for (; cnt < entry.Length - 1; ++cnt)
                {
                    _textWriter.Write(string.Format(CultureInfo.InvariantCulture, "{0:x},", entry[cnt]));
                }

                _textWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:x}", entry[cnt]));
            }
            else
            {
                // A bare hex: is read back by the HexList3 production as an empty byte list.
                _textWriter.WriteLine("hex:");
            }
        }

        private void WriteValue(string valueName, string[] entry)
        {
            WriteValueName(valueName);
            _textWriter.Write("multi_sz:");

            if (entry.Length > 0)
            {
                int cnt = 0;
                for (; cnt < entry.Length - 1; ++cnt)
                {
                    _textWriter.Write(string.Format(CultureInfo.InvariantCulture, "\"{0}\",", entry[cnt]));
                }

                _textWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "\"{0}\"", entry[cnt]));
            }
            else
            {
                // An empty array still ends the line after multi_sz:.
                _textWriter.WriteLine();
            }
        }
    }
}
