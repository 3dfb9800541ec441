using System;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Balance
{
    /// <summary>
    /// Builds the balance model designation from bridge and terminal model designation.
    /// </summary>
    public static class BalanceModelDesignationBuilder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BalanceModelDesignationBuilder));

        /// <summary>
        /// Alternation order matters: longer tokens come before their prefixes (KL, KS before L; SX
        /// before S; UDR, UD5 before U) only where listed, so a rearrangement changes which group
        /// captures the text. Extension takes everything up to '/', after which LegalForTrade (A or
        /// M) and the rest follow.
        /// </summary>
        private static readonly Regex BridgeModelDesignationRegEx = new Regex("^(?<Segment>[A-Z])(?<Generation>[A-Z]?)(?<Capacity>[0-9]+)(?<Design>B|D|KL|KS|LX|L|R|SX|S|T)?(?<Range>DR|MR|MI|D5|D2|DU|UDR|UD5|U)?(?<Extension>[^/]*)?((?<Delimiter>/)(?<LegalForTrade>[AM])?(?<ControlMarkAndOptions>.*))?$", RegexOptions.Compiled | RegexOptions.ExplicitCapture);
        private const string XsrBridgeDesign = "B";
        private const string PipetteCheckExtension = "PC";
        private const string CrossoverExtension = "E";

        /// <summary>
        /// Gets the designation.
        /// </summary>
        /// <param name="bridgeType">Type of the bridge.</param>
        /// <param name="bridgeModelDesignation">The bridge model designation.</param>
        /// <param name="terminalModelDesignation">The terminal model designation.</param>
        /// <exception cref="SpectraInvalidOperationException">Balance model designation cannot be determined if bridge type is unknown.</exception>
        public static string GetDesignation(BridgeType bridgeType, string bridgeModelDesignation, String terminalModelDesignation)
        {
            // Missing inputs yield an empty designation rather than an error; only an unknown
            // bridge type throws.
            if (string.IsNullOrEmpty(bridgeModelDesignation))
            {
                Log.Info("GetDesignation() BridgeModelDesignation is not set.");
                return string.Empty;
            }

            if (string.IsNullOrEmpty(terminalModelDesignation))
            {
                Log.Info("GetDesignation() TerminalModelDesignation is not set.");
                return string.Empty;
            }

            if (bridgeType == BridgeType.Unknown)
            {
                Log.Error("GetDesignation() BridgeType is unknown.");
                throw new SpectraInvalidOperationException(
                    "Balance model designation cannot be determined if bridge type is unknown.");
            }

            GroupCollection matchedBridgeGroups;
            if (!TryParseBridgeModelDesignation(bridgeModelDesignation, out matchedBridgeGroups))
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();
            stringBuilder.Append(matchedBridgeGroups["Segment"].Value);
            // Inserts the terminal's first character after the segment letter, e.g. segment "X"
            // and terminal "S..." give "XS" before generation and capacity.
            stringBuilder.Append(terminalModelDesignation.Substring(0, 1));
            stringBuilder.Append(matchedBridgeGroups["Generation"].Value);
            stringBuilder.Append(matchedBridgeGroups["Capacity"].Value);

            // Design letters are kept only for Precious bridges; for other bridge types they are
            // dropped from the result.
            if (bridgeType == BridgeType.Precious)
            {
                stringBuilder.Append(matchedBridgeGroups["Design"].Value);
            }

            stringBuilder.Append(matchedBridgeGroups["Range"].Value);
            stringBuilder.Append(matchedBridgeGroups["Extension"].Value);

            // The "/" and legal-for-trade letter are appended only when A or M is present; control
            // mark and options are never copied.
            if (!string.IsNullOrEmpty(matchedBridgeGroups["LegalForTrade"].Value))
            {
                stringBuilder.Append(matchedBridgeGroups["Delimiter"].Value)
                             .Append(matchedBridgeGroups["LegalForTrade"].Value);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Determines whether the specified bridge model designation is a XSR bridge.
        /// </summary>
        /// <param name="bridgeModelDesignation">The bridge model designation.</param>
        /// <returns>
        /// 	<c>true</c> if the specified bridge model designation is a XSR bridge; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsXsrBridge(string bridgeModelDesignation)
        {
            GroupCollection matchedBridgeGroups;

            return TryParseBridgeModelDesignation(bridgeModelDesignation, out matchedBridgeGroups) &&
                    matchedBridgeGroups["Design"].Value.Equals(XsrBridgeDesign, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether the specified bridge model designation is a pipette check bridge.
        /// </summary>
        /// <param name="bridgeModelDesignation">The bridge model designation.</param>
        /// <returns>
        /// 	<c>true</c> if the specified bridge model designation is a pipette check bridge; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPipetteCheckBridge(string bridgeModelDesignation)
        {
            GroupCollection matchedBridgeGroups;

            return TryParseBridgeModelDesignation(bridgeModelDesignation, out matchedBridgeGroups) &&
                    ContainsExtension(matchedBridgeGroups, PipetteCheckExtension);
        }

        /// <summary>
        /// Determines whether the specified bridge model designation is a crossover bridge.
        /// </summary>
        /// <param name="bridgeModelDesignation">The bridge model designation.</param>
        /// <returns>
        /// 	<c>true</c> if the specified bridge model designation is a crossover bridge; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCrossoverBridge(string bridgeModelDesignation)
        {
            GroupCollection matchedBridgeGroups;

            return TryParseBridgeModelDesignation(bridgeModelDesignation, out matchedBridgeGroups) &&
                    ContainsExtension(matchedBridgeGroups, CrossoverExtension);
        }

        #region Utility methods

        /// <summary>
        /// Substring test, ordinal by default for string.Contains, so "PC" is found anywhere inside
        /// the extension text.
        /// </summary>
        private static bool ContainsExtension(GroupCollection groups, String extension)
        {
            return groups["Extension"].Value.Contains(extension);
        }

        private static bool TryParseBridgeModelDesignation(string bridgeModelDesignation, out GroupCollection groups)
        {
            groups = null;

            if (string.IsNullOrEmpty(bridgeModelDesignation))
            {
                Log.Info("BridgeModelDesignation is not set.");
                return false;
            }

            var parsedMatch = BridgeModelDesignationRegEx.Match(bridgeModelDesignation);

            // Ten groups is the whole match plus the nine named groups; the second check rejects
            // input not matched in full.
            if ((parsedMatch.Groups.Count != 10) || (parsedMatch.Groups[0].Value != bridgeModelDesignation))
            {
                Log.Error(StringHelper.Format("Bridge model designation '{0}' does not match with the defined format.", bridgeModelDesignation));
                return false;
            }

            groups = parsedMatch.Groups;
            return true;
        }
        #endregion
    }
}
