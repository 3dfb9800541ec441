namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region Readability

    /// <summary>
    /// Available readabilities.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Readability : System.UInt16
    {
        /// <summary>
        /// Readability of 0.0000001 g
        /// </summary>
        Readability500d = 9,

        /// <summary>
        /// Readability of 0.0000002 g
        /// </summary>
        Readability200d = 8,

        /// <summary>
        /// Readability of 0.000005 g
        /// </summary>
        Readability50d = 7,

        /// <summary>
        /// Readability of 0.00001 g
        /// </summary>
        Readability20d = 6,

        /// <summary>
        /// Readability of 0.00005 g
        /// </summary>
        Readability5d = 5,

        /// <summary>
        /// Readability of 0.0001 g
        /// </summary>
        Readability2d = 4,

        /// <summary>
        /// Readability of 0.001 g
        /// </summary>
        Readability1000d = 3,

        /// <summary>
        /// Readability of 0.01 g
        /// </summary>
        Readability100d = 2,

        /// <summary>
        /// Readability of 0.1 mg
        /// </summary>
        Readability10d = 1,

        /// <summary>
        /// Readability of 1 mg
        /// </summary>
        Readability1d = 0,
        // values read by 004 BusinessLogic
        max1us = 10,
        max1u = 11,
        max1mgus = 12,
        max1mg = 13,
        max10us = 14,
        max10u = 15,
        max10mg = 16,
        max100us = 17,
        max100u = 18,
        max01u = 19,
        U = 20,
        Standard = 26,
        Normal = 27,
        FactorTwoHundred = 33,
        FactorTwenty = 34,
        FactorTen = 35,
        FactorOne = 36,
        FactorKilo = 37,
        FactorHundredth = 38,
        FactorHalf = 39,
        FactorFiveHundred = 40,
        FactorFifty = 41,
        FactorFifth = 42,
        Readability_1d = Readability1d,
        Readability_5d = Readability5d,
        Readability_50d = Readability50d,
        Readability_500d = Readability500d,
        Readability_2d = Readability2d,
        Readability_20d = Readability20d,
        Readability_200d = Readability200d,
        Readability_10d = Readability10d,
        Readability_100d = Readability100d,
        Readability_1000d = Readability1000d,
        Undefined = 43,
    }

    #endregion
}
