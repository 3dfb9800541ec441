/*
 * Label data for a titration task that adds nothing to the weighing task label data.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Label
{
    public class TitrationTaskLabelData : WeighingTaskLabelData
    {
        public TitrationTaskLabelData(ITitrationTask task)
            : base(task)
        {
        }
    }
}
