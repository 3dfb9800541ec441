/*
 * Gives event handlers a TagWriteState, with its Driver, CommandState and RequestId, plus the byte
 * of the node that sent it. Both values are read-only outside the class once constructed.
 */
using System;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    public class TagWriteStateReceivedEventArgs : EventArgs
    {
        public TagWriteStateReceivedEventArgs(byte nodeIdentifier, TagWriteState tagWriteState)
        {
            NodeIdentifier = nodeIdentifier;
            TagWriteState = tagWriteState;
        }

        public byte NodeIdentifier { get; private set; }

        public TagWriteState TagWriteState { get; private set; }
    }
}
