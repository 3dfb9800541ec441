namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The tare weight.
    /// </summary>
    [XmlType(
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The tare weight." })]
    public class TareWeight : MeasuredWeight
    {
        /// <summary>
        ///     Gets or sets a value indicating whether the tare weight is pretared.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A value indicating whether the tare weight is pretared." })]
        [MessageBodyMember]
        public bool PreTare { get; set; }
    }
}
