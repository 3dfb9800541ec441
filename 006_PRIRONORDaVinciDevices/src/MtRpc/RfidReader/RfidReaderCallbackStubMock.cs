/*
 * Provides an empty RFID reader callback stub that reports interface id 23 and version 0, and
 * returns a new, empty list of request handler definitions each time it is read.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    public class RfidReaderCallbackStubMock : IRfidReaderCallbackStub
    {
        public short InterfaceId
        {
            get { return 23; }
        }

        public byte InterfaceVersion
        {
            get { return 0; }
        }

        public IEnumerable<RequestHandlerDefinition<IRfidReaderCallbackServer>> RequestHandlerDefinitions
        {
            get { return new List<RequestHandlerDefinition<IRfidReaderCallbackServer>>(); }
        }
    }
}
