using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header
{
    /// <summary>
    /// IGuiWeightStream.
    /// </summary>
    public interface IGuiWeightStream : IDisposable
    {
        /// <summary>
        /// WeightStreamUpdate.
        /// </summary>
        event EventHandler WeightStreamUpdate;

        /// <summary>
        /// Sample.
        /// </summary>
        WeightStreamSample Sample { get; }

        /// <summary>
        /// SuspendUpdates.
        /// </summary>
        void SuspendUpdates();

        /// <summary>
        /// ResumeUpdates.
        /// </summary>
        void ResumeUpdates();

        /// <summary>
        /// Gets a value indicating whether IsSuspended.
        /// </summary>
        bool IsSuspended { get; }
    }
} 
