using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Base.Communication
{
   /// <summary>
   /// A SICS port that can also write raw data to its end point.
   /// </summary>
   public interface IWritableSicsPort : ISicsPort, IWritablePort
   {
   }
}
