namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using System;

    /// <summary>
    /// Controls liquid pressure during liquid dosing; it is disposable, so its owner must dispose
    /// it.
    /// </summary>
    public interface IWeighingTaskLiquidPressureControl : IDisposable
    {
        /// <summary>
        /// Activate liquid pressure controle for liquid dosing
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivate liquid pressure controle for liquid dosing
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Build up pump pressure
        /// </summary>
        void BuildupPumpPressure();
    }
}
