namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.BusinessLogic.Door;

    /// <summary>
    /// Serializable version of LabXUserSettings
    /// </summary>
    public class LabXUserSettingsSerializable
    {
        /// <summary>
        /// Gets or sets the automatic door settings.
        /// </summary>
        /// <value>
        /// The automatic door settings.
        /// </value>
        [SuppressMessage("Microsoft.Usage","CA2227:CollectionPropertiesShouldBeReadOnly")]
        public Collection<AutomaticDoorSettingsSerializable> AutomaticDoorSettings { get; set; }

        /// <summary>
        /// Gets or sets any serialized xml objects for possible future xml additions
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [SuppressMessage("Microsoft.Usage","CA2227:CollectionPropertiesShouldBeReadOnly")]
        [XmlAnyElement]
        public Collection<XmlElement> XElements { get; set; }

        /// <summary>
        /// Maps to object.
        /// </summary>
        /// <returns>The LabXUserSettings object</returns>
        public LabXUserSettings MapToObject()
        {
            // Select is lazy, so door settings are built each time the result is enumerated. A
            // document with no AutomaticDoorSettings element leaves the collection null, and this
            // call then throws.
            return new LabXUserSettings
                       {
                           AutomaticDoorSettings = AutomaticDoorSettings.Select(x => x.MapToObject()),
                           XElements = XElements
                       };
        }

        /// <summary>
        /// Maps to serializable.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>A serializable settings object</returns>
        public static LabXUserSettingsSerializable MapToSerializable(LabXUserSettings settings)
        {
            // XElements is not copied, so extra elements kept from an earlier deserialization are
            // not written out again. A null AutomaticDoorSettings on the input throws here.
            return new LabXUserSettingsSerializable
                       {
                           AutomaticDoorSettings =
                               new Collection<AutomaticDoorSettingsSerializable>(settings.AutomaticDoorSettings.Select(x => AutomaticDoorSettingsSerializable.MapToSerializable(x)).ToList())
                       };
        }
    }
}
