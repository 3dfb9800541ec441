namespace PRIRONOR.DaVinci.Base.Threading
{
   /// <summary>
   /// A frozen object must no longer change; ShallowCopy gives a mutable copy.
   /// </summary>
   public interface IFreezable
   {
      bool IsFrozen { get; }
      void Freeze();

      /// <summary>
      /// Creates a shallow copy of the marked freezable and marks the copy as not frozen.
      /// </summary>
      IFreezable ShallowCopy();
   }
}
