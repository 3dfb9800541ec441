namespace PRIRONOR.Spectra.Printing.StripPrinter.Label
{
    /// <summary>
    /// The values that fill the {name} placeholders of a label template.
    /// </summary>
    public interface ILabelParameterSet
    {
        bool ContainsParameter(string parameterId);

        string GetParameterValue(string parameterId);
    }
}
