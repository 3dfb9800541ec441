namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    /// <summary>
    /// The unit in which a simple formulation states the concentrations of its components.
    /// </summary>
    public enum ConcentrationUnit
    {
        None,
        Percent,
        MilligramPerMilliliter,
        GramPerLiter,
        GramPerMilliliter,
        MicrogramPerMilliliter,
        MilligramPerLiter,
        MillimolPerLiter,
        MolPerLiter,
        Exponential,
        gPerG,
        mgPerg,
        mgPerPersentage,
        ugPerg,
    }
}
