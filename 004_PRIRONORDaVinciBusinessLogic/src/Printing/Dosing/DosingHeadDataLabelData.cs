/*
 * Supplies the dosing head's label texts to the generic label renderer. GetFieldValue returns
 * printable values from the print adapter, and GetFieldLabel returns translated captions or the
 * adapter's own info names. LabelConfiguration reads the stored head label layout. BaseLabel reads
 * LabelConfiguration once when it is constructed, then calls GetFieldLabel and GetFieldValue for
 * each text and barcode slot. Field ids not handled here fall through to the LabelData base class.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Base.Localization;

    public class DosingHeadDataLabelData : LabelData<DosingHeadLabelFieldId>, ILabelDataAdapter<DosingHeadLabelFieldId>
    {
        private readonly ILocalization _localization;

        /// <summary>
        /// Supplies every dosing-specific value, the three info captions and the liquid-head flag
        /// that decides whether Density may appear in a text slot.
        /// </summary>
        private readonly DosingHeadDataPrintAdapter _adapter;

        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;

        public DosingHeadDataLabelData(
                IDosingHeadConfigurationService dosingHeadConfigurationService,
                ILocalization localization,
                DosingHeadDataPrintAdapter adapter)
        {
            // All three dependencies are checked here, so later calls use them without null
            // checks.
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _adapter = ParameterHelper.ThrowIfNull(adapter, "adapter");
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GetFieldValue(DosingHeadLabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            // Each dosing field maps directly onto one adapter property. InfoId1 to InfoId3 return
            // the value half of a name and value pair, and GetFieldLabel supplies the name half.
            switch (textFieldId)
            {
                case DosingHeadLabelFieldId.HeadType:
                    return _adapter.HeadType;
                case DosingHeadLabelFieldId.HeadId:
                    return _adapter.HeadId;
                case DosingHeadLabelFieldId.Substance:
                    return _adapter.Substance;
                case DosingHeadLabelFieldId.LotId:
                    return _adapter.LotId;
                case DosingHeadLabelFieldId.FillingDate:
                    return _adapter.FillingDate;
                case DosingHeadLabelFieldId.ExpiryDate:
                    return _adapter.ExpiryDate;
                case DosingHeadLabelFieldId.InfoId1:
                    return _adapter.InfoId1Value;
                case DosingHeadLabelFieldId.InfoId2:
                    return _adapter.InfoId2Value;
                case DosingHeadLabelFieldId.InfoId3:
                    return _adapter.InfoId3Value;
                case DosingHeadLabelFieldId.MolMass:
                    return _adapter.MolMass;
                case DosingHeadLabelFieldId.Purity:
                    return _adapter.Purity;
                case DosingHeadLabelFieldId.Density:
                    return _adapter.Density;
            }
            // Any other id, including Empty, is resolved by LabelData.
            return base.GetFieldValue(textFieldId, printVariables);
        }

        public override string GetFieldLabel(DosingHeadLabelFieldId textFieldId)
        {
            switch (textFieldId)
            {
                case DosingHeadLabelFieldId.HeadType:
                case DosingHeadLabelFieldId.HeadId:
                case DosingHeadLabelFieldId.Substance:
                case DosingHeadLabelFieldId.LotId:
                case DosingHeadLabelFieldId.FillingDate:
                case DosingHeadLabelFieldId.ExpiryDate:
                case DosingHeadLabelFieldId.MolMass:
                case DosingHeadLabelFieldId.Purity:
                case DosingHeadLabelFieldId.Density:
                    // Each fixed field has one translated caption per enum member, looked up
                    // through the label printout key format.
                    return DosingValueTranslator.TranslateLabelPrintoutEnum(textFieldId, _localization);
                // The info fields have no fixed caption; the caption printed before the value is
                // the name held by the adapter.
                case DosingHeadLabelFieldId.InfoId1:
                    return _adapter.InfoId1Name;
                case DosingHeadLabelFieldId.InfoId2:
                    return _adapter.InfoId2Name;
                case DosingHeadLabelFieldId.InfoId3:
                    return _adapter.InfoId3Name;
            }
            return base.GetFieldLabel(textFieldId);
        }

        public ILabelConfiguration<DosingHeadLabelFieldId> LabelConfiguration
        {
            get
            {
                // Each access asks the service for the configuration. BaseLabel reads it once per
                // label object and keeps that copy.
                ILabelConfiguration<DosingHeadLabelFieldId> configuration = _dosingHeadConfigurationService.ReadHeadPrintLabelConfiguration();

                // For a non-liquid head, every text slot that would show Density is set to Empty,
                // which BaseLabel prints as an empty slot. Example: text slots HeadId, Density,
                // Purity become HeadId, Empty, Purity. The Contains check skips the scan when
                // Density is not an available field.
                if (!_adapter.IsLiquidHead && configuration.AvailableFields.Contains(DosingHeadLabelFieldId.Density))
                {
                    for (int i = 0; i < configuration.MaxTextFields; i++)
                    {
                        if (configuration.GetTextFieldId(i) == DosingHeadLabelFieldId.Density)
                        {
                            configuration.SetTextFieldId(i, DosingHeadLabelFieldId.Empty);
                        }
                    }
                }

                return configuration;
            }
        }
    }
}
