/*
 * Hands event handlers a TagReadData together with the byte of its source node. The constructor
 * stores both as given, and code outside the class cannot reset them.
 */
using System;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    public class TagReadDataReceivedEventArgs : EventArgs
    {
        public TagReadDataReceivedEventArgs(byte nodeIdentifier, TagReadData tagReadData)
        {
            NodeIdentifier = nodeIdentifier;
            TagReadData = tagReadData;
        }

        public byte NodeIdentifier { get; private set; }

        public TagReadData TagReadData { get; private set; }
    }
}
