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
    }
}
