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
      QS3,
      // The sample changer of the terminal's own USB id.
      Default = QS3,
      Davinci = QS3,
      Unknown = Undefined
   }
}
