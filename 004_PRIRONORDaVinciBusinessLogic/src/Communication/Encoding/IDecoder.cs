/*
 * Contract that turns an input byte array into a decoded byte array.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding
{
    public interface IDecoder
    {
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames",
             MessageId = "bytes")]
        byte[] Decode(byte[] inputBytes);
    }
}
