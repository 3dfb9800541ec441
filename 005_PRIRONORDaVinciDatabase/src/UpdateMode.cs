namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for UpdateMode
   /// </summary>
   public enum UpdateMode
   {
      Manual, 
      Automatic 
   }
}
