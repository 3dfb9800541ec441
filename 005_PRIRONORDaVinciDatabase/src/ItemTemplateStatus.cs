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
      // A template of an excluded item that stays with the method but is not shown.
      HiddenActive = 2,
      // Other names callers use: a new or shown template is active; a deprecated, discarded or
      // obsolete one carries the deleted flag.
      Standard = Active,
      Editing = Active,
      Deprecated = Deleted,
      DISCARDED = Deleted,
      Obsolete = Deleted,
   }
}
