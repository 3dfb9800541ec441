/*
 * Forwards IMessageBoxGuiService calls for boxes whose answer is not used, passing one shared
 * no-op callback in place of a result handler. Also adds helpers that turn plain strings into text
 * areas for warning, error and destructive-question boxes. Each helper converts its lines with
 * ToMessageBoxTextAreas, calls ShowSmallMessageBox and returns the Guid the service gives back.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Message boxes shown for information only: the same calls as on IMessageBoxGuiService
    /// without the result callback, the answer is not needed.
    /// </summary>
    public static class MessageBoxGuiServiceExtensions
    {
        /// <summary>
        /// One delegate instance serves every call. It drops the selected workaction, yet the
        /// service still receives a non-null callback.
        /// </summary>
        private static readonly Action<Workaction> IgnoreResult = workaction => { };

        /// <summary>
        /// This overload and the next differ only in whether the icon is a MessageBoxIcon or an
        /// icon name string.
        /// </summary>
        public static Guid ShowExtraSmallMessageBox(this IMessageBoxGuiService service, string title, MessageBoxIcon icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content)
        {
            return service.ShowExtraSmallMessageBox(title, icon, primaryWorkaction, workactions, content, IgnoreResult);
        }

        public static Guid ShowExtraSmallMessageBox(this IMessageBoxGuiService service, string title, string icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content)
        {
            return service.ShowExtraSmallMessageBox(title, icon, primaryWorkaction, workactions, content, IgnoreResult);
        }

        public static Guid ShowSmallMessageBox(this IMessageBoxGuiService service, string title, MessageBoxIcon icon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content)
        {
            return service.ShowSmallMessageBox(title, icon, primaryWorkaction, workactions, content, IgnoreResult);
        }

        /// <summary>
        /// Takes one secondary workaction instead of a sequence and hands it to the service
        /// overload of the same shape.
        /// </summary>
        public static Guid ShowSmallMessageBox(this IMessageBoxGuiService service, string title, string icon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content)
        {
            return service.ShowSmallMessageBox(title, icon, primaryWorkaction, workaction, content, IgnoreResult);
        }

        /// <summary>
        /// Same forwarding for a busy-indicator box, which has no result worth keeping.
        /// </summary>
        public static Guid ShowBusyIndicatorMessageBox(this IMessageBoxGuiService service, string title, string icon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content)
        {
            return service.ShowBusyIndicatorMessageBox(title, icon, primaryWorkaction, workaction, content, IgnoreResult);
        }

        /// <summary>
        /// The large icon is passed through unchanged; this overload takes a sequence of
        /// workactions, the next a single one.
        /// </summary>
        public static Guid ShowLargeIconMessageBox(this IMessageBoxGuiService service, string title, string icon, string largeIcon, Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content)
        {
            return service.ShowLargeIconMessageBox(title, icon, largeIcon, primaryWorkaction, workactions, content, IgnoreResult);
        }

        public static Guid ShowLargeIconMessageBox(this IMessageBoxGuiService service, string title, string icon, string largeIcon, Workaction primaryWorkaction, Workaction workaction, IEnumerable<TextArea> content)
        {
            return service.ShowLargeIconMessageBox(title, icon, largeIcon, primaryWorkaction, workaction, content, IgnoreResult);
        }

        /// <summary>
        /// Turns each text line into one text area of a message box (one centered element each).
        /// </summary>
        public static IEnumerable<TextArea> ToMessageBoxTextAreas(this IEnumerable<string> lines)
        {
            // A fresh list is built on every call, so a null lines argument yields an empty
            // sequence rather than null.
            var areas = new List<TextArea>();
            if (lines != null)
            {
                foreach (string line in lines)
                {
                    // A null line becomes an empty text element rather than being skipped. For
                    // example, lines { "A", null } give two areas, the second with empty text.
                    areas.Add(new TextArea(new TextElement(line ?? string.Empty)));
                }
            }

            return areas;
        }

        /// <summary>
        /// Shows a small warning box with the given lines and a single Close button.
        /// </summary>
        public static Guid ShowWarningMessage(this IMessageBoxGuiService service, string title, params string[] lines)
        {
            // Close is both the primary workaction and the only button. Calling with no lines
            // shows the title over empty content.
            return service.ShowSmallMessageBox(title, MessageBoxIcon.Warning, Workaction.Close, new[] { Workaction.Close }, lines.ToMessageBoxTextAreas(), IgnoreResult);
        }

        /// <summary>
        /// Shows a small error box with the given lines and a single Close button.
        /// </summary>
        public static Guid ShowErrorMessage(this IMessageBoxGuiService service, string title, params string[] lines)
        {
            // Same shape as ShowWarningMessage, differing only in the Critical icon.
            return service.ShowSmallMessageBox(title, MessageBoxIcon.Critical, Workaction.Close, new[] { Workaction.Close }, lines.ToMessageBoxTextAreas(), IgnoreResult);
        }

        /// <summary>
        /// Asks a destructive yes/no question; <paramref name="yesAction"/> runs only when the
        /// destructive Yes is chosen.
        /// </summary>
        public static Guid ShowDestructiveWarningQuestion(this IMessageBoxGuiService service, string title, Action yesAction, params string[] lines)
        {
            // No is passed as the primary workaction, while DestructiveYes comes first in the
            // button list.
            return service.ShowSmallMessageBox(
                title,
                MessageBoxIcon.Warning,
                Workaction.No,
                new[] { Workaction.DestructiveYes, Workaction.No },
                lines.ToMessageBoxTextAreas(),
                workaction =>
                {
                    // Any other result, including No, does nothing. A null yesAction leaves the
                    // question without effect.
                    if (workaction == Workaction.DestructiveYes && yesAction != null)
                    {
                        yesAction();
                    }
                });
        }
    }
}
