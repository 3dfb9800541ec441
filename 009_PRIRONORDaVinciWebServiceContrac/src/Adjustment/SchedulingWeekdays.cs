/*
 * Defines a flags enumeration of weekdays for adjustment scheduling, published in the service
 * contract's XML namespace. Each day owns one bit from 1 to 64, so a schedule combines days with
 * bitwise OR; for example Monday | Friday is 1 + 16 = 17, and all seven days give 127.
 */
namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The days of the week for scheduling.
    /// </summary>
    [XmlType(
        TypeName = "SchedulingWeekdays",
        IncludeInSchema = true,
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The days of the week for scheduling." })]
    [System.FlagsAttribute]
    public enum SchedulingWeekdays
    {
        // None is zero, the set with no day bit; the NoDay alias below has the same value and is
        // kept out of XML serialization.
        [MultilineDescription(
            Lines = new[] { "None" })]
        None = 0,

        [MultilineDescription(
            Lines = new[] { "Monday" })]
        Monday = 1,

        [MultilineDescription(
            Lines = new[] { "Tuesday" })]
        Tuesday = 2,

        [MultilineDescription(
            Lines = new[] { "Wednesday" })]
        Wednesday = 4,

        [MultilineDescription(
            Lines = new[] { "Thursday" })]
        Thursday = 8,

        [MultilineDescription(
            Lines = new[] { "Friday" })]
        Friday = 16,

        [MultilineDescription(
            Lines = new[] { "Saturday" })]
        Saturday = 32,

        [MultilineDescription(
            Lines = new[] { "Sunday" })]
        Sunday = 64,
        [XmlIgnore] NoDay = None,
    }
}
