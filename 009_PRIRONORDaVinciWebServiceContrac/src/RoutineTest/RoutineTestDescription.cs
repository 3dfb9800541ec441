namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
    using System.Xml.Serialization;
    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    /// The routine test description.
    /// </summary>
    [XmlType(Namespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The routine test description.")]
    public class RoutineTestDescription
    {
        /// <summary>
        /// Gets or sets the name of the routine test.
        /// </summary>
        [MultilineDescription("The name of the routine test.")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the routine test type.
        /// </summary>
        [MultilineDescription("The type of the routine test.")]
        public RoutineTestType RoutineTestType { get; set; }
    }
}
