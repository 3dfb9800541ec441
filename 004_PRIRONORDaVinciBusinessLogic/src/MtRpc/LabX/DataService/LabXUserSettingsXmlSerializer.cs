namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.BusinessLogic.Door;

    /// <summary>
    /// Serializes or deserializes the LabX UserSettings to/from xml.
    /// </summary>
    public class LabXUserSettingsXmlSerializer : ILabXUserSettingsSerializer
    {
        /// <summary>
        /// Deserializes the specified user settings.
        /// </summary>
        /// <param name="userSettings">The user settings.</param>
        /// <returns>The LabXUserSettings object.</returns>
        public LabXUserSettings Deserialize(string userSettings)
        {
            // Only LabXUserSettingsSerializable is known to this serializer, so the input must
            // have that type as its root element; XmlSerializer throws InvalidOperationException
            // for any other root or for malformed XML.
            var serializer = new XmlSerializer(typeof(LabXUserSettingsSerializable));
            object labXUserSettingsSerializable;
            using (var sr = new StringReader(userSettings))
            {
                labXUserSettingsSerializable = serializer.Deserialize(sr);
            }

            // The cast cannot fail here because the serializer was built for this one type.
            return ((LabXUserSettingsSerializable)labXUserSettingsSerializable).MapToObject();
        }

        /// <summary>
        /// Serializes the specified user settings.
        /// </summary>
        /// <param name="userSettings">The user settings.</param>
        /// <returns>The serialized string.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string Serialize(LabXUserSettings userSettings)
        {
            // The writer uses the invariant culture so that the text the server receives does not
            // depend on the regional settings of the instrument.
            var serializer = new XmlSerializer(typeof(LabXUserSettingsSerializable));
            using (var sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(
                    sw,
                    LabXUserSettingsSerializable.MapToSerializable(userSettings));

                // ToString is called inside the using block, so the text is read before the writer
                // is disposed.
                return sw.ToString();
            }
        }
    }
}
