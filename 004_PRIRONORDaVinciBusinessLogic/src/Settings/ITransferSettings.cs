/*
 * Settings contract with flags choosing which configuration groups go into an export, plus
 * identifying strings for it. It joins the base settings contract with property-change
 * notification.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public interface ITransferSettings : IBaseSettings, INotifyPropertyChanged
    {
        bool ExportBalanceSettings { get; set; }

        bool ExportUserManagementSettings { get; set; }

        bool ExportMethodSettings { get; set; }

        bool ExportTestSettings { get; set; }

        bool ExportTestWeightSettings { get; set; }

        /// <summary>
        /// These identifiers are plain strings, so nothing here fixes their format or rules out
        /// empty text.
        /// </summary>
        string ExportProductSoftwareVersion { get; set; }

        string ExportBalanceId { get; set; }

        string ExportBridgeSerialNumber { get; set; }

        bool ExportAuditTrailEnabled { get; set; }

        bool ExportIsAutomatFwUpdateDisabled { get; set; }

        bool ExportIsXsrTerminal { get; set; }
    }
}
