using System;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.Sequoia;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>The internal adjustment configuration.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The internal adjustment configuration.")]
    public class InternalAdjustmentConfiguration : BaseAdjustmentConfiguration
    {
        /// <summary>
        ///     Gets or sets a value indicating whether the 'As found' test is active.
        ///     At the start of the adjustment sequence, an internal test (sensitivity) is performed to
        ///     ascertain the current status. The input test has automatically started when the adjustment sequence is
        ///     activated and the result is displayed and recorded.
        /// </summary>
        [MessageBodyMember]
        [MultilineDescription(
            "A value indicating whether the 'As found' test is active. At the start of the adjustment sequence, an internal test (sensitivity) is performed to ascertain the current status. The input test has automatically started when the adjustment sequence is activated and the result is displayed and recorded."
            )]
        public bool AsFoundActive { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the 'As left' test is active.
        ///     When the adjustment is complete, an internal test (sensitivity) is performed.
        /// </summary>
        [MessageBodyMember]
        [MultilineDescription(
            "A value indicating whether the 'As left' test is active. When the adjustment is complete, an internal test (sensitivity) is performed."
            )]
        public bool AsLeftActive { get; set; }

        /// <summary>Gets or sets a value indicating whether to start the adjustment after leveling.</summary>
        [MessageBodyMember]
        [MultilineDescription("A value indicating whether to start the adjustment after leveling.")]
        public bool StartAfterLeveling { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to start the adjustment after a temperature change.
        /// </summary>
        [MessageBodyMember]
        [MultilineDescription("A value indicating whether to start the adjustment after a temperature change.")]
        public bool StartAfterTemperatureChange { get; set; }

        /// <summary>Gets or sets the start time 1.</summary>
        [XmlIgnore]
        [MultilineDescription("Start time 1 as string")]
        public TimeSpan? StartTime1 { get; set; }

        /// <summary>Gets or sets the start time 1 as string. </summary>
        /// <value>The start time 1 as string. </value>
        [XmlElement("StartTime1", DataType = "duration")]
        [Browsable(false)]
        public string StartTime1AsString
        {
            get
            {
                // A missing start time is left out of the XML rather than written as an empty
                // element; XmlConvert gives an ISO 8601 duration, e.g. 7 h 30 min becomes
                // "PT7H30M".
                return StartTime1.HasValue ? XmlConvert.ToString(StartTime1.Value) : null;
            }

            set
            {
                // An empty or missing element reads back as zero, not null, so a null StartTime1
                // that goes out and comes back returns as TimeSpan.Zero. A string that is not a
                // valid duration makes XmlConvert throw a FormatException.
                StartTime1 = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>Gets or sets the start time 2.</summary>
        [XmlIgnore]
        [MultilineDescription("Start time 2 as string")]
        public TimeSpan? StartTime2 { get; set; }

        /// <summary>Gets or sets the start time 2 as string. </summary>
        /// <value>The start time 2 as string. </value>
        [XmlElement("StartTime2", DataType = "duration")]
        [Browsable(false)]
        public string StartTime2AsString
        {
            get
            {
                // Same format as StartTime1: null is not written, and 6 h becomes "PT6H".
                return StartTime2.HasValue ? XmlConvert.ToString(StartTime2.Value) : null;
            }

            set
            {
                // Empty input gives TimeSpan.Zero rather than null; this must stay in step with
                // the StartTime1 and StartTime3 setters so all three slots read back alike.
                StartTime2 = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>Gets or sets the start time 3.</summary>
        [XmlIgnore]
        [MultilineDescription("Start time 3 as string")]
        public TimeSpan? StartTime3 { get; set; }

        /// <summary>Gets or sets the start time 3 as string. </summary>
        /// <value>The start time 3 as string. </value>
        [MessageBodyMember]
        [Browsable(false)]
        [XmlElement("StartTime3", DataType = "duration")]
        public string StartTime3AsString
        {
            get
            {
                // Unlike the other two slots, this string property also carries MessageBodyMember,
                // so the element may be emitted by the message formatter as well as by
                // XmlSerializer.
                return StartTime3.HasValue ? XmlConvert.ToString(StartTime3.Value) : null;
            }

            set
            {
                // An empty value becomes TimeSpan.Zero rather than null, and a malformed duration
                // throws during deserialization.
                StartTime3 = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value);
            }
        }

        /// <summary>Gets or sets the day(s) of the week on which the adjustment is to be started.</summary>
        [MessageBodyMember]
        [MultilineDescription("The day(s) of the week on which the adjustment is to be started.")]
        public SchedulingWeekdays Weekdays { get; set; }

        /// <summary>Gets or sets the warning limit.</summary>
        [MessageBodyMember]
        [MultilineDescription("The warning limit.")]
        public decimal? WarnLimit { get; set; }

        /// <summary>Gets or sets the warning limit unit.</summary>
        [MessageBodyMember]
        [MultilineDescription("The warning limit unit.")]
        public Unit WarnLimitUnit { get; set; }

        /// <summary>Gets or sets the error limit value.</summary>
        [MessageBodyMember]
        [MultilineDescription("The error limit value.")]
        public decimal ErrorLimit { get; set; }

        /// <summary>Gets or sets the error limit unit.</summary>
        [MessageBodyMember]
        [MultilineDescription("The error limit unit.")]
        public Unit ErrorLimitUnit { get; set; }
    }
}
