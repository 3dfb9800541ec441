using System.ComponentModel;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// <para>Represents the settings group _general_/_history_.</para>
    /// </summary>
    public interface IHistorySettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance's audit trail enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is audit trail enabled; otherwise, <c>false</c>.</value>
        bool AuditTrailEnabled { get; set; }

        /// <summary>
        /// Gets or sets the paired bridge serial number.
        /// </summary>
        /// <value>The paired bridge serial number.</value>
        string PairedBridgeSerialNumber { get; set; }
    }
}
