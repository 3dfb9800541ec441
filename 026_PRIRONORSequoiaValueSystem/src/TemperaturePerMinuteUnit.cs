/*
 * Lists per-minute temperature units for data contract serialization, with implicit values from
 * KelvinPerMinute at 0 to CustomPerMinute at 3.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum TemperaturePerMinuteUnit
    {
        [EnumMember]
        KelvinPerMinute, 
        [EnumMember]
        CelsiusPerMinute,
        [EnumMember]
        FahrenheitPerMinute,
        [EnumMember]
        CustomPerMinute,
    }
}
