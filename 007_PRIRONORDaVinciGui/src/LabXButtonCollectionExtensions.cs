using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Clearing of LabX button lists.
    /// </summary>
    public static class LabXButtonCollectionExtensions
    {
        /// <summary>
        /// Empties the list; with <paramref name="clearCommands"/> every button is cleared first
        /// (see <see cref="LabXButtonBaseViewModel.Clear"/>), so no button keeps its state or
        /// handlers after it left the list.
        /// </summary>
        public static void Clear<T>(this ICollection<T> buttons, bool clearCommands) where T : LabXButtonBaseViewModel
        {
            if (buttons == null)
            {
                return;
            }

            if (clearCommands)
            {
                foreach (T button in new List<T>(buttons))
                {
                    if (button != null)
                    {
                        button.Clear();
                    }
                }
            }

            buttons.Clear();
        }
    }
}
