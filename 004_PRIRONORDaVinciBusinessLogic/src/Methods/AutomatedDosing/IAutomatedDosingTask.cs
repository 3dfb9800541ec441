/*
 * Defines a dosing task that also supplies task statistics and can update its current item from
 * dosing head substance data.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

    public interface IAutomatedDosingTask : IDosingTask, Fundamentals.Statistics.ITaskStatisticsProvider
    {
        void UpdateCurrentItemFromDosingHead(DosingHeadSubstanceData dosingHeadSubstanceData);
    }
}
