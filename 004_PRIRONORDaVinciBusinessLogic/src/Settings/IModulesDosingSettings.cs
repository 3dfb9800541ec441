using System.ComponentModel;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Dosing-module settings, observable through INotifyPropertyChanged so bound views follow
    /// changes.
    /// </summary>
    public interface IModulesDosingSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Anzahl der Etiketten pro Vorgang (1 Etikett ueber dem Kopf und Etikett unter dem Kopf)
        /// </summary>
        int HeadLabelPrintCount { get; set; }

        /// <summary>
        /// Art des Etikettenausdruckes
        /// </summary>
        LabelTemplateId? HeadLabelTemplateId { get; set; }

        /// <summary>
        /// Nullable, so the absence of a delimiter is distinct from any character value.
        /// </summary>
        char? HeadLabelBarcodeDelimiter { get; set; }

        /// <summary>
        /// Free-form field list, stored as a single string.
        /// </summary>
        string HeadLabelTextFields { get; set; }

        string HeadLabelBarcodeFields { get; set; }

        int PressureHoldDuration { get; set; }

        int PurgeDuration { get; set; }

        /// <summary>
        /// Uses the TakeOutSide type from the sample changer namespace.
        /// </summary>
        TakeOutSide TakeOutSide { get; set; }
    }
}
