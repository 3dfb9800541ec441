namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System.ComponentModel;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;

    /// <summary>
    /// Interface for the internal sample changer item.
    /// </summary>
    internal interface IInternalDosingItem : ISampleChangerItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Sets the result id value 1.
        /// </summary>
        /// <param name="resultIdValue1">The result id value to set.</param>
        void SetResultIdValue1(string resultIdValue1);

        /// <summary>
        /// Sets the result id value 2.
        /// </summary>
        /// <param name="resultIdValue2">The result id value to set.</param>
        void SetResultIdValue2(string resultIdValue2);

        /// <summary>
        /// Sets the result id value 3.
        /// </summary>
        /// <param name="resultIdValue3">The result id value to set.</param>
        void SetResultIdValue3(string resultIdValue3);
    }
}
