namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for PrinterModel
   /// </summary>
   public enum PrinterModel
   {
      Undefined = 0, 
      /// <summary>
      /// Each value equals the number in its name, for example P42 is 42.
      /// </summary>
      P42 = 42, 
      P52 = 52, 
      P56 = 56, 
      P58 = 58, 
      ClS631 = 631,
      // Names the 004 printer code uses for the models above.
      Excellence42 = P42,
      Gutenberg52 = P52,
      Gutenberg56 = P56,
      Gutenberg58 = P58,
      CitizenClpx631 = ClS631,
      Model631 = ClS631,
      // Models 004's label, report and generator code handles; values lie above the model numbers.
      Generic = 1000,
      GbSpectra200 = 1001,
      GbSpectra200Eu = 1002,
      CitizenCt8Ec = 1003,
      DataMax_E_Class_Mark_II_Cutter = 1004,
      Starmicronics_TSP700 = 1005,
      Lexmark_E232 = 1006,
      Lexmark_E238 = 1007,
      TM_T88V = 1008,
      TM_U295 = 1009,
      TM_P20 = 1010,
      TM_U220 = 1011,
      TM_T20 = 1012,
      LU40 = 1013,
      SLIP = 1014,
      SRP770 = 1015,
      LL20 = 1016,
      PcFarge78Pro = 1017,
   }
}
