using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   /// <summary>
   /// This enum is used for configuration and for optimization of the analysis based on different environment conditions.
   /// It influences the way the balance detects stability and the corresponding stability flag.
   /// </summary>
   /// <remarks>
   /// The latest stability algorithm, which delivers more consistent stability information than earlier versions,
   /// was introduced with the 4.1 balance firmware. In the weighing module this is referred to as the 'XFit' stability algorithm.
   /// In DDK 4.2 the 'Automatic' environment mode was added, in which the balance automatically
   /// reacts to different conditions that it is exposed to during daily use of the balance.
   /// </remarks>
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public enum EnvironmentMode : ushort
   {
      /// <summary>
      /// In this mode, the balance internally selects the most appropriate settings for the current un-/stability of the balance as well as for specific dosing applications in the use of a balance.
      /// </summary>
      Automatic = 5,
      /// <summary>
      /// Very fast detection of instability. This is the most sensitive setting, suitable for very unstable environments.
      /// </summary>
      VeryUnstable = 4,
      /// <summary>
      /// This is the default setting.
      /// </summary>
      Unstable = 3,
      Standard = 2,
      Stable = 1,
      /// <summary>
      /// Very slow detection of instability. This is the least sensitive setting, suitable for very stable environments.
      /// </summary>
      VeryStable = 0
   }
}
