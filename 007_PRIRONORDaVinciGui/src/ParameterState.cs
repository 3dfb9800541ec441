/*
 * Parameter availability and editability, returned by the Evaluate methods of
 * IWeighingTaskGuiService.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum ParameterState {
        NotAvailable,

        Editable,

        NotEditable,

        Locked
    }
}
