namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
   using System.Diagnostics.CodeAnalysis;
   using System.CodeDom.Compiler;
   using PRIRONOR.Spectra.MtRpc;
   using PRIRONOR.Spectra.MtRpc.Serializer;

   /// <summary>
   /// Rotational Speed Control specific exceptions.
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class RotationalSpeedControlInvalidParamException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1024;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public RotationalSpeedControlInvalidParamException() : base(Id, "Invalid parameter")
      {
      }
   }

   /// <summary>
   /// Rotational Speed Control specific exceptions.
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class RotationalSpeedControlOperationRefusedException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1025;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public RotationalSpeedControlOperationRefusedException() : base(Id, "Operation refused")
      {
      }
   }
}
