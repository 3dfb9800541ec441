namespace PRIRONOR.DaVinci.LabXContracts.Midl.Tests
{
    using System.IO;

    using PRIRONOR.Spectra.MtRpc.Serializer;

    using Xunit;

    public class LabXContractSerializationTests
    {
        private static T RoundTrip<T>(T contract)
            where T : class, ICustomSerializable, new()
        {
            var stream = new MemoryStream();
            new SerializerWriter(stream).Write(contract);
            stream.Position = 0;
            return new SerializerReader(stream).Read<T>();
        }

        [Fact]
        public void WeightMeasurementAnswerIsReadBackAsWritten()
        {
            var answer = new GetWeightMeasurementAnswer
            {
                Measurement = new WeightMeasurement
                {
                    NetWeight = new WeightMeasurementValue
                    {
                        Value = new MassValue { Unit = MassUnit.Custom1, Value = new RpcDecimal { Low = 12345, Scale = 3 } },
                        Precision = 3,
                        Resolution = new RpcDecimal { Low = 1, Scale = 3 }
                    },
                    State = new WeightMeasurementResultState(),
                    Timestamp = new RpcDateTime { Year = 2026, Month = 12, Day = 13, Hour = 10 },
                    WasAlibiEntryWritten = true,
                    AlibiId = 77
                },
                Result = WeighingResult.FailedAlibiFull,
                NumberOfPieces = 4
            };

            GetWeightMeasurementAnswer back = RoundTrip(answer);

            Assert.Equal(answer, back);
            Assert.Null(back.ReferenceWeight);
            Assert.Null(back.Measurement.TareTimestamp);
            Assert.Equal(12345, back.Measurement.NetWeight.Value.Value.Low);
        }

        [Fact]
        public void PerformTestRequestCarriesTheTestWeightIds()
        {
            var request = new PerformTestRequest { UserName = "u", TestWeightIds = new[] { "TW-1", "TW-2" } };

            PerformTestRequest back = RoundTrip(request);

            Assert.Equal(request, back);
            Assert.Equal(new[] { "TW-1", "TW-2" }, back.TestWeightIds);
            Assert.NotEqual(request, RoundTrip(new PerformTestRequest { UserName = "u", TestWeightIds = new[] { "TW-1" } }));
            Assert.Null(RoundTrip(new PerformTestRequest()).TestWeightIds);
        }

        [Fact]
        public void RfidScanningRequestTellsANilDriverListFromASentOne()
        {
            RfidScanningRequest all = RoundTrip(new RfidScanningRequest { DeviceNumber = 1 });
            RfidScanningRequest some = RoundTrip(new RfidScanningRequest { DeviceNumber = 1, Driver = new byte[] { 2, 5 } });

            Assert.True(all.IsDriverListNil);
            Assert.False(some.IsDriverListNil);
            Assert.Equal(new[] { 2, 5 }, some.PortNumber);
        }
    }
}
