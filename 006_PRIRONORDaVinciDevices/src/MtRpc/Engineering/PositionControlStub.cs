namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
   using System.Diagnostics.CodeAnalysis;
   using System.CodeDom.Compiler;
   using PRIRONOR.Spectra.MtRpc;
   using PRIRONOR.Spectra.MtRpc.Serializer;

   /// <summary>
   /// Position control specific exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class PositionControlInvalidParamException : RpcException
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
      public PositionControlInvalidParamException() : base(Id, "Invalid parameter")
      {
      }
   }

   /// <summary>
   /// Position control specific exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class PositionControlOperationRefusedException : RpcException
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
      public PositionControlOperationRefusedException() : base(Id, "Operation refused")
      {
      }
   }

   /// <summary>
   /// Position control specific exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class PositionControlInitializationErrorException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1026;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public PositionControlInitializationErrorException() : base(Id, "Error during Init")
      {
      }
   }
}
