namespace PRIRONOR.DaVinci.WebServiceContracts.Tests
{
    using System.IO;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.WebServiceContracts.Common;
    using PRIRONOR.DaVinci.WebServiceContracts.Weighing;

    using Xunit;

    public class ContractXmlTests
    {
        [Fact]
        public void WeightSampleSerializesToApiNamespaceXmlAndBack()
        {
            var sample = new WeightSample
            {
                NetWeight = new MeasuredWeight { Value = "12.50", Unit = Unit.Gram },
                Stable = true,
                Status = WeightSampleStatus.Overload
            };
            var serializer = new XmlSerializer(typeof(WeightSample));
            var writer = new StringWriter();
            serializer.Serialize(writer, sample);
            string xml = writer.ToString();

            Assert.Contains(ServiceContractConstants.Namespace, xml);
            Assert.Contains(">Overload</Status>", xml);

            var back = (WeightSample)serializer.Deserialize(new StringReader(xml));
            Assert.Equal("12.50", back.NetWeight.Value);
            Assert.Equal(Unit.Gram, back.NetWeight.Unit);
            Assert.True(back.Stable);
            Assert.Equal(WeightSampleStatus.Overload, back.Status);
        }

        [Fact]
        public void StatusNamesThatMeanAnExistingValueGoOutUnderTheContractName()
        {
            var serializer = new XmlSerializer(typeof(WeightSample));
            var writer = new StringWriter();
            serializer.Serialize(writer, new WeightSample { Status = WeightSampleStatus.Valid });
            Assert.Contains(">Ok</Status>", writer.ToString());
        }
    }
}
