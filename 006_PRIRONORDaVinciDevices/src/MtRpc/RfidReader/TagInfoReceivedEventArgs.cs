/*
 * Pairs a received TagInfo with the byte identifying the node it came from. The constructor sets
 * both, and the private setters block changes from outside.
 */
using System;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    public class TagInfoReceivedEventArgs : EventArgs
    {
        public TagInfoReceivedEventArgs(byte nodeIdentifier, TagInfo tagInfo)
        {
            NodeIdentifier = nodeIdentifier;
            TagInfo = tagInfo;
        }

        public byte NodeIdentifier { get; private set; }

        public TagInfo TagInfo { get; private set; }
    }
}
