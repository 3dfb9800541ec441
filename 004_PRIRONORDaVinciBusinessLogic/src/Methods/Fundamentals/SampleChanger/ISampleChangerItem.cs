namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    using System.ComponentModel;
    using Weighing;

    /// <summary>
    /// Interface of an item in a sample changer.
    /// </summary>
    public interface ISampleChangerItem : 
        IWeighingResultItem, 
        IWeighingItem,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the sample position.
        /// </summary>
        /// <remarks>
        /// This is the configured sample position on the sample changer. It is always required when a sample changer workflow is created,
        /// because it is required to execute the sample changer's move to dosing position / return to sample position behavior.
        /// </remarks>
        int? SamplePosition { get; set; }
    }
}
