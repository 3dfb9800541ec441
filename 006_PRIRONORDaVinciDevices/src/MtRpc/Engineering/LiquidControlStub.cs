namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
   using System.Diagnostics.CodeAnalysis;
   using System.CodeDom.Compiler;
   using PRIRONOR.Spectra.MtRpc;
   using PRIRONOR.Spectra.MtRpc.Serializer;

   /// <summary>
   /// Liquid Control specific exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class LiquidControlInvalidParamException : RpcException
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
      public LiquidControlInvalidParamException() : base(Id, "Invalid parameter")
      {
      }
   }

   /// <summary>
   /// Liquid Control specific exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class LiquidControlOperationRefusedException : RpcException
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
      public LiquidControlOperationRefusedException() : base(Id, "Operation refused")
      {
      }
   }
}
