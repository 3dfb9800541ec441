/*
 * Contract that turns an input byte array into an encoded byte array.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding
{
    public interface IEncoder
    {
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames",
             MessageId = "bytes")]
        byte[] Encode(byte[] inputBytes);
    }
}
