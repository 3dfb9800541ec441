/*
 * Adds a settable substance name to the weighing result item template for automated dosing items.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

    public interface IAutomatedDosingItemTemplate : IWeighingResultItemTemplate
    {
        string SubstanceName { get; set; }
    }
}
