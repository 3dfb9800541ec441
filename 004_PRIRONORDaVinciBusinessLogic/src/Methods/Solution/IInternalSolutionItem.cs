namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Interface of Solution Item that provides access to setters of its properties.
    /// Note: use this interface instead of ISolutionItem to be able to set the properties to values different from null.
    /// </summary>
    public interface IInternalSolutionItem : ISolutionItem
    {
        /// <summary>
        /// Sets the name of the substance solute.
        /// </summary>
        /// <param name="substanceNameSolute">The new substance name of the item to be dosed as solute.</param>
        void SetSubstanceNameSolute(string substanceNameSolute);

        /// <summary>
        /// Sets the name of the substance solvent.
        /// </summary>
        /// <param name="substanceNameSolvent">The new substance name of the item to be dosed as solvent.</param>
        void SetSubstanceNameSolvent(string substanceNameSolvent);

        /// <summary>
        /// Sets the purity.
        /// </summary>
        /// <param name="purity">The new purity.</param>
        void SetPurity(Devices.Utilities.ValueWithPrecision purity);

        /// <summary>
        /// Sets the molar mass.
        /// </summary>
        /// <param name="molarMass">The new molar mass.</param>
        void SetMolarMass(Devices.Utilities.ValueWithPrecision molarMass);

        /// <summary>
        /// Sets the density of the solution.
        /// </summary>
        /// <param name="densityOfSolution">The new density of solution.</param>
        void SetDensityOfSolution(Devices.Utilities.ValueWithPrecision densityOfSolution);

        /// <summary>
        /// Sets the result identifier value 1.
        /// </summary>
        /// <param name="newResultIdValue1">New value for the first result identifier.</param>
        void SetResultIdValue1(string newResultIdValue1);

        /// <summary>
        /// Sets the result identifier value 2.
        /// </summary>
        /// <param name="newResultIdValue2">New value for the second result identifier.</param>
        void SetResultIdValue2(string newResultIdValue2);

        /// <summary>
        /// Sets the result identifier value 3.
        /// </summary>
        /// <param name="newResultIdValue3">New value for the third result identifier.</param>
        void SetResultIdValue3(string newResultIdValue3);
    }
}
