namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// A weighing item workflow whose state is of the method-specific type <typeparamref name="TState"/>.
    /// </summary>
    public interface IWeighingItemWorkflow<TState> : IWeighingItemWorkflow, IWorkflowState<TState>
    {
    }
}
