/*
 * Defines a stoppable operation type for sample changer processes; it adds no behaviour of its
 * own, so all start and cancel logic comes from the two handlers.
 */
using PRIRONOR.DaVinci.BusinessLogic.OperationController;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    /// <summary>
    /// Operation class for sample changer processes
    /// </summary>
    public class SampleChangerProcessOperation : StoppableOperation
    {
        /// <summary>
        /// Passes both handlers unchanged to the StoppableOperation base and stores nothing itself.
        /// </summary>
        public SampleChangerProcessOperation(StartOperationHandler startOperationHandler, CancelOperationHandler cancelOperationHandler) :
            base(startOperationHandler, cancelOperationHandler)
        {
        }
    }
}
