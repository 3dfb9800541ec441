namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for SampleChangerModel
   /// </summary>
   public enum SampleChangerModel
   {
      /// <summary>
      /// Undefined is 0, so an unset SampleChangerModel reads as Undefined.
      /// </summary>
      Undefined, 
      QS3
   }
}
