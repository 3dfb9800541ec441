/*
 * Turns REGEDIT4-style text into a list of RegistryKeyEntry objects using a GOLD parser engine
 * whose tables come from an embedded resource. Setup must run before Parse. Parse drives the
 * engine step by step, and on each reduction CreateNewObject replaces the reduction with a .NET
 * object built from its children, so higher productions receive ready-made keys, values, lists,
 * bytes and operations through the GetData helpers. Engine failures become
 * RegistryFileFatalException, and malformed input becomes RegistryFileSyntaxException with line
 * and column.
 */
using GoldParser;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The internal native registry file parser.
    /// </summary>
    internal class RegistryFileParser
    {
        private enum SymbolIndex
        {
            Eof = 0,
            Error = 1,
            Comment = 2,
            Whitespace = 3,

            Semi = 4,
            BeginKey = 5,
            Comma = 6,
            CommertialAt = 7,
            Delete = 8,
            EndKey = 9,
            Equals = 10,
            FileHeader = 11,
            HexLiteral = 12,
            Hive = 13,
            Keynameliteral = 14,
            Linebreak = 15,
            Newline = 16,
            StringLiteral = 17,
            TypeDinary = 18,
            TypeDword = 19,
            Typemultisz = 20,

            Data = 21,
            DefaultValueOpt = 22,
            DeleteKeyOpt = 23,
            Header = 24,
            HexList = 25,
            Hextlistseparator = 26,
            Key = 27,
            KeyAndValue = 28,
            KeyCollectionOpt = 29,
            KeyName = 30,
            ListSeparator = 21,
            Linebreakornewlineopt = 32,
            Nl = 33,
            Nlopt = 34,
            Start = 35,
            StringList = 36,
            StringListSeparator = 37,
            Value = 38,
            ValueCollectionOpt = 39
        }

        /// <summary>
        /// Compared against the table index of each reduced production, so the order must match the
        /// productions in the loaded tables; otherwise reductions reach the wrong case.
        /// </summary>
        private enum ProductionIndex
        {
            Newline = 0,
            Newline2 = 1,
            NewlineOpt = 2,
            NewlineOpt2 = 3,

            Start = 4,

            Header = 5,
            KeyCollectionOpt = 6,
            KeyCollectionOpt2 = 7,

            KeyAndValue = 8,

            Key = 9,
            DeleteKeyOpt = 10,
            DeleteKeyOpt2 = 11,
            KeyNameHive = 12,
            KeyNameHiveAndLiteral = 13,

            ValueCollectionOpt = 14,
            ValueCollectionOpt2 = 15,

            Value = 16,

            DefaultValueOpt = 17,
            DefaultValueOpt2 = 18,

            DataString = 19,
            DataDword = 20,
            DataMultisz = 21,
            DataBinary = 22,
            DataDelete = 23,

            StringList = 24,
            StringList2 = 25,
            StringListSeparator = 26,
            HexList = 27,
            HexList2 = 28,
            HexList3 = 29,
            HextListSeparator = 30,

            LineBreakOpt = 31,
            LineBreakOpt2 = 32,
            LineBreakOrNewlineOpt = 33,
            LineBreakOrNewlineOpt2 = 34
        }

        /// <summary>
        /// One engine per parser instance; it holds the loaded tables and the state of the current
        /// Parse.
        /// </summary>
        private readonly Parser _parser = new Parser();

        /// <summary>
        /// Constructor for RegistryFileParser
        /// </summary>
        public RegistryFileParser()
        {
        }

        /// <summary>
        /// Loads the parser tables.
        /// </summary>
        public void Setup()
        {
            var types = typeof(RegistryFileParser).Assembly;
            // GetManifestResourceStream returns null if no resource has this name, which makes the
            // BinaryReader constructor throw ArgumentNullException.
            var stream = types.GetManifestResourceStream("PRIRONOR.Spectra.Registry.RegistryFile.egt");
            _parser.LoadTables(new BinaryReader(stream));
        }

        /// <summary>
        /// Reads a text stream and parses the contents.
        /// </summary>
        /// <param name="reader">Text stream</param>
        /// <returns>A list of <see cref="RegistryKeyEntry"/> objects.</returns>
        public List<RegistryKeyEntry> Parse(TextReader reader)
        {
            List<RegistryKeyEntry> result = null;

            _parser.Open(reader);
            // Keeps single-symbol productions instead of collapsing them, so each production, such
            // as Start or Value, reaches CreateNewObject as its own reduction.
            _parser.TrimReductions = false;

            bool done = false;
            while (!done)
            {
                // Each call advances the engine one step and reports what happened; the loop ends
                // only on Accept or an exception.
                var status = _parser.Parse();
                switch (status)
                {
                    case ParseMessage.TokenRead:
                        break;

                    case ParseMessage.Reduction:
                        // The object put back here becomes the Data of this nonterminal, which the
                        // parent production later reads by child index.
                        _parser.CurrentReduction = CreateNewObject(_parser.CurrentReduction as Reduction);
                        break;

                    case ParseMessage.Accept:
                        // May be null when the file holds no keys, because empty alternatives have
                        // no case in CreateNewObject; RegistryFile turns null into an empty list.
                        result = _parser.CurrentReduction as List<RegistryKeyEntry>;
                        done = true;
                        break;

                    case ParseMessage.InternalError:
                        throw new RegistryFileFatalException("Fatal Error: Parser internal error.");

                    // Reported when Parse runs before Setup has loaded the tables.
                    case ParseMessage.NotLoadedError:
                        throw new RegistryFileFatalException("Fatal Error: Parser tables not loaded.");

                    case ParseMessage.LexicalError:
                        throw new RegistryFileSyntaxException(
                            string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Syntax Error near line {0}, column {1}: cannot recognize token",
                                    _parser.CurrentPosition.Line,
                                    _parser.CurrentPosition.Column));

                    case ParseMessage.SyntaxError:
                        bool errMsgCommaNeeded = false;
                        var errMsg = new StringBuilder(40);
                        // Names of the expected symbols are joined with " ," into the message.
                        foreach (var errorSymbol in _parser.ExpectedSymbols)
                        {
                            if (errMsgCommaNeeded)
                            {
                                errMsg.Append(" ,");
                            }

                            errMsg.Append(errorSymbol.Name);
                            errMsgCommaNeeded = true;
                        }

                        throw new RegistryFileSyntaxException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Syntax Error near line {0}, column {1}: expected on of the following symbols '{2}'",
                                _parser.CurrentPosition.Line,
                                _parser.CurrentPosition.Column,
                                errMsg));

                    // Reported as an unexpected end of file at the current position.
                    case ParseMessage.CommentError:
                        throw new RegistryFileSyntaxException(
                            string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Syntax Error near line {0}, column {1}: unexpected end of file",
                                    _parser.CurrentPosition.Line,
                                    _parser.CurrentPosition.Column));

                    default:
                        throw new NotSupportedException();
                }
            }

            return result;
        }

        /// <summary>
        /// Generates new .NET object instances from each reduced token.
        /// </summary>
        /// <param name="r">Reduced production</param>
        /// <returns>.NET object.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "By Nature of the underlying parser engine")]
        private static object CreateNewObject(Reduction r)
        {
            // Productions with no case below, such as ValueCollectionOpt2, DefaultValueOpt2 and
            // KeyCollectionOpt2, yield null, which parents treat as absent through CreateOrAdd and
            // the nullable Add helpers.
            object result = null;

            switch ((ProductionIndex)r.Parent.TableIndex)
            {
                case ProductionIndex.Start:
                    // Only child 1, the built key list, is kept; it may be null.
                    result = r.GetData(1);
                    break;

                case ProductionIndex.KeyCollectionOpt:
                    var keyArrayOpt = r.GetData<List<RegistryKeyEntry>>(0);
                    var keyAndValue = r.GetData<RegistryKeyEntry>(1);

                    // Left-recursive list: child 0 is the list built so far, null before the first
                    // key, so CreateOrAdd starts a list then and appends keys in file order.
                    result = ListExtensions.CreateOrAdd(keyArrayOpt, keyAndValue);
                    break;

                case ProductionIndex.KeyAndValue:
                    var key = r.GetData<RegistryKeyEntry>(0);
                    var valueOpt = r.GetData<RegistryValueEntry>(1);
                    var valueOptArray = r.GetData<List<RegistryValueEntry>>(2);

                    // Child 1 is the optional default value and child 2 the optional list of named
                    // values; either may be null, and the default value is added first.
                    key.AddValueNullable(valueOpt);
                    key.AddValueRangeNullable(valueOptArray);
                    result = key;
                    break;

                case ProductionIndex.Key:
                    // Child 1 comes from DeleteKeyOpt, Remove when the delete marker is present
                    // and Add otherwise; it replaces the Add set when the name was built.
                    var op = r.GetData<RegistryOperation>(1);

                    var registryKey = r.GetData<RegistryKeyEntry>(2);
                    registryKey.Operation = op;
                    result = registryKey;
                    break;

                case ProductionIndex.DeleteKeyOpt:
                    result = RegistryOperation.Remove;
                    break;

                case ProductionIndex.DeleteKeyOpt2:
                    result = RegistryOperation.Add;
                    break;

                case ProductionIndex.KeyNameHive:
                    var hive = Constants.HiveNameToEnum[r.GetData<string>(0)];
                    // Key naming only the hive root, so the name is empty; a hive name missing
                    // from HiveNameToEnum throws KeyNotFoundException.
                    result = new RegistryKeyEntry(RegistryOperation.Add, string.Empty, hive);
                    break;

                case ProductionIndex.KeyNameHiveAndLiteral:
                    var hive2 = Constants.HiveNameToEnum[r.GetData<string>(0)];

                    // Parser has skipped over the backslash, therefore obsolte backslash characters
                    // must be removed from the name (i.e. trim the first backslash).
                    var name = r.GetData<string>(1).TrimStart(Constants.BackSlash);

                    // E.g. the literal \Software\Foo gives the name Software\Foo; TrimStart drops
                    // every leading backslash.
                    result = new RegistryKeyEntry(RegistryOperation.Add, name, hive2);
                    break;

                case ProductionIndex.ValueCollectionOpt:
                    var valueCollOpt = r.GetData<List<RegistryValueEntry>>(0);
                    var valueToken = r.GetData<RegistryValueEntry>(1);

                    // Same accumulation as the key list: a null list before the first value
                    // becomes a new list.
                    result = ListExtensions.CreateOrAdd(valueCollOpt, valueToken);
                    break;

                case ProductionIndex.Value:
                    var value = r.GetData<RegistryValueEntry>(2);
                    // Data entries are built with an empty name, so the unquoted name from child 0
                    // is set here, e.g. "Path" becomes Path; the name is not unescaped.
                    value.Name = r.GetUnquotedString(0);
                    result = value;
                    break;

                case ProductionIndex.DefaultValueOpt:
                    var defValue = r.GetData<RegistryValueEntry>(2);

                    // An empty name marks the default value, which RegistryKey.SetValue and
                    // DeleteValue address by an empty string on import.
                    defValue.Name = string.Empty;
                    result = defValue;
                    break;

                case ProductionIndex.DataString:
                    var stringValue = r.GetUnquotedString(0);
                    // Doubled backslashes and escaped quotes are unescaped, as the formatter writes
                    // them.
                    stringValue = ReplaceDoubleBackslash(stringValue).Replace("\\\"", "\"");
                    // E.g. the token "a\\b\"c" is unquoted to a\\b\"c, then becomes a\b\"c, then
                    // a\b"c.
                    result = new RegistryValueEntry(RegistryOperation.Add, stringValue, RegistryValueKind.String);
                    break;

                case ProductionIndex.DataDword:
                    // Child 1 holds the hex digits: ffffffff gives -1, and a value beyond 32 bits
                    // raises RegistryFileSyntaxException with the token position.
                    var dword = r.GetInteger(1);
                    result = new RegistryValueEntry(RegistryOperation.Add, dword, RegistryValueKind.DWord);
                    break;

                case ProductionIndex.DataMultisz:
                    // The items were unescaped once by the StringList productions.
                    var strArray = r.GetData<List<string>>(2);

                    // ToArray gives the string[] form that the formatter and SetValue expect for
                    // MultiString.
                    result = new RegistryValueEntry(RegistryOperation.Add, strArray.ToArray(), RegistryValueKind.MultiString);
                    break;

                case ProductionIndex.DataBinary:
                    var binary = r.GetData<List<byte>>(2);
                    // Child 2 is the byte list, possibly empty from HexList3; hex:a,ff yields
                    // {0x0A, 0xFF}.
                    result = new RegistryValueEntry(RegistryOperation.Add, binary.ToArray(), RegistryValueKind.Binary);
                    break;

                case ProductionIndex.DataDelete:
                    // Deletion entry for a value: Remove with kind Unknown and no data; the Value
                    // production fills in the name.
                    result = new RegistryValueEntry(RegistryOperation.Remove);
                    break;

                case ProductionIndex.StringList:
                    var strList = r.GetData<List<string>>(0);
                    // Child 0 is the list so far and child 2 the next item. Only doubled
                    // backslashes are unescaped here, so a backslash-quote pair stays as it is.
                    var strListValue = r.GetUnquotedString(2);
                    strListValue = ReplaceDoubleBackslash(strListValue);

                    result = ListExtensions.CreateOrAdd(strList, strListValue);
                    break;

                case ProductionIndex.StringList2:
                    var strListValue2 = r.GetUnquotedString(0);
                    strListValue2 = ReplaceDoubleBackslash(strListValue2);

                    // The first item of a string list starts a new list.
                    result = ListExtensions.CreateOrAdd<string>(null, strListValue2);
                    break;

                case ProductionIndex.HexList:
                    var hexList = r.GetData<List<byte>>(0);
                    // Bytes accumulate left to right; GetByte parses each token as hex, and a
                    // value above ff raises RegistryFileSyntaxException.
                    var hexListValue = r.GetByte(2);

                    result = ListExtensions.CreateOrAdd(hexList, hexListValue);
                    break;

                case ProductionIndex.HexList2:
                    var hexListValue2 = r.GetByte(0);

                    result = ListExtensions.CreateOrAdd<byte>(null, hexListValue2);
                    break;

                case ProductionIndex.HexList3:
                    // An empty hex list, so hex: with no bytes yields an empty array rather than
                    // null.
                    result = ListExtensions.CreateEmpty<byte>();
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// String.Replace scans left to right without overlap, so four backslashes become two, and
        /// three also become two.
        /// </summary>
        private static string ReplaceDoubleBackslash(string value)
        {
            return value.Replace(@"\\", @"\");
        }
    }
}
