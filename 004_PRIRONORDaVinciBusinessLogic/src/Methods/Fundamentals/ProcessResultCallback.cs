namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;

    /// <summary>
    /// Callback to execute a weighing result processing.
    /// </summary>
    /// <param name="weighingMethod">The weighing method.</param>
    /// <param name="weighingResultItem">The weighing result item.</param>
    /// <param name="resultProcessedCallback">The result processed callback.</param>
    public delegate void ProcessResultCallback(
        IWeighingMethod weighingMethod,
        IWeighingResultItem weighingResultItem,
        Action resultProcessedCallback);
}
