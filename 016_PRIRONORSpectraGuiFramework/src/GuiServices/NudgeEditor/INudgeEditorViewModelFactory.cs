/*
 * Declares creation of the editor's view models. There is one top-level model per service and
 * INumber, and child models for the sign, the decimal separator, the digits and the unit, each
 * bound to a parent IQuickEditNumberViewModel. Every digit model receives its own decimal
 * increment.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public interface INudgeEditorViewModelFactory
    {
        QuickEditNumberViewModel CreateQuickEditNumberViewModel(INudgeEditorService nudgeEditorService, INumber number);

        SignViewModel CreateSignViewModel(IQuickEditNumberViewModel parentViewModel);

        DecimalSeparatorViewModel CreateDecimalSeparatorViewModel(IQuickEditNumberViewModel parentViewModel);

        DigitViewModel CreateDigitViewModel(IQuickEditNumberViewModel parentViewModel, decimal increment);

        UnitOfMeasureViewModel CreateUnitOfMeasureViewModel(IQuickEditNumberViewModel parentViewModel);
    }
}
