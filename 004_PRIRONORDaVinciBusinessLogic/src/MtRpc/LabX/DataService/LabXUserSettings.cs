namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System.Collections.Generic;
    using System.Xml;

    using PRIRONOR.DaVinci.BusinessLogic.Door;

    /// <summary>
    /// Container for LabXUserSettings. The settings are not persistent and
    /// are primarily used for communication with the LabX Server.
    /// </summary>
    public class LabXUserSettings
    {
        /// <summary>
        /// Gets or sets the automatic door settings.
        /// </summary>
        /// <value>
        /// The automatic door settings.
        /// </value>
        public IEnumerable<IAutomaticDoorSettings> AutomaticDoorSettings { get; set; }

        /// <summary>
        /// Gets or sets any serialized xml objects for possible future xml additions.
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        public IEnumerable<XmlElement> XElements { get; set; }
    }
}
