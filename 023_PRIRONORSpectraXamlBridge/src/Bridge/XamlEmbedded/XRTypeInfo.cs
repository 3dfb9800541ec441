/*
 * Plain settable holder for a Guid IID, an int ObjectId and a DllName string.
 */
using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    class XRTypeInfo
    {
        public Guid IID { get; set; }
        public int ObjectId { get; set; }
        public string DllName { get; set; }
        public XRTypeInfo()
        {
        }
    }
}
