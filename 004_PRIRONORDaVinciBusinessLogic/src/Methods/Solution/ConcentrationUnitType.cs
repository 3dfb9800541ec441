namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Defines the valid concentration unit types.
    /// </summary>
    public enum ConcentrationUnitType
    {
        /// <summary>
        /// Gravimetric concentration
        /// </summary>
        Gravimetric,
        
        /// <summary>
        /// Volumetric concentration
        /// </summary>
        Volumetric,
        MassConcentration = Gravimetric,
    }
}
