namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for ItemTemplateStatus
   /// </summary>
   public enum ItemTemplateStatus
   {
      /// <summary>
      /// Values are explicit, so changing them changes how already stored values are read.
      /// </summary>
      Active = 0, 
      Deleted = 1, 
   }
}
