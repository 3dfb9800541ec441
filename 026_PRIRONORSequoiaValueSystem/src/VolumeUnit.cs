/*
 * Lists volume units for data contract serialization, numbered implicitly from CubicMeter at 0 to
 * Custom at 4.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum VolumeUnit
    {
        [EnumMember]
        CubicMeter,
        [EnumMember]
        Liter,
        [EnumMember]
        MilliLiter,
        [EnumMember]
        MicroLiter,
        [EnumMember]
        Custom
    }
}
