namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
   public interface IManagedResource
   {
      /// <summary>
      /// Marks the resource as invalid. A resource needs to be invalidated if its content was changed.
      /// </summary>
      void Invalidate();
   }
}
