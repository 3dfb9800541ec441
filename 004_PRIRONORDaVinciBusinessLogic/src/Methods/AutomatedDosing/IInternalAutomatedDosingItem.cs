/*
 * Combines the automated dosing item with sample changer item members and adds a method that sets
 * the substance name.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;

    public interface IInternalAutomatedDosingItem : IAutomatedDosingItem, ISampleChangerItem
    {
        void SetSubstanceName(string substanceName);
    }
}
