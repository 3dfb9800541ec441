/*
 * Lists temperature units; Fahrenheit is set to 3, which leaves 2 unused and makes Custom 4.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum TemperatureUnit
    {
        [EnumMember]
        Kelvin, 
        [EnumMember]
        Celsius,
        [EnumMember]
        Fahrenheit = 3,
        [EnumMember]
        Custom
    }
}
