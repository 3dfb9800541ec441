namespace PRIRONOR.DaVinci.Gui {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// provides extension method to <see cref="IMessageBoxGuiService"/>, allowing to display message boxes in a simplified way that is commonly used within the application
    /// </summary>
    public static class MessageBoxGuiServiceExtensions {
        /// <summary>
        /// Error and warning differ only in the icon; both show a single Close workaction.
        /// </summary>
        public static void ShowErrorMessage(this IMessageBoxGuiService messageBoxGuiService, string title,
            params string[] messages) {
            var textAreas = CreateTextAreas(messages);

            // Calls the private array overload, not the params overload, because a TextArea[]
            // argument binds to it.
            ShowWarningMessage(messageBoxGuiService, title, textAreas.ToArray(), true);
        }

        public static void ShowWarningMessage(this IMessageBoxGuiService messageBoxGuiService, string title,
            params string[] messages) {
            var textAreas = CreateTextAreas(messages);

            ShowWarningMessage(messageBoxGuiService, title, textAreas.ToArray(), false);
        }

        public static void ShowDestructiveWarningQuestion(this IMessageBoxGuiService messageBoxGuiService,
            string title, Action yesAction, params string[] messages) {
            var textAreas = CreateTextAreas(messages);

            ShowDestructiveWarningQuestion(messageBoxGuiService, title, textAreas.ToArray(), yesAction);
        }

        /// <summary>
        /// Each message becomes one text area; an empty array yields no content.
        /// </summary>
        public static TextArea[] ToMessageBoxTextAreas(this string[] messages) {
            var textAreas = CreateTextAreas(messages);
            return textAreas.ToArray();
        }

        private static IEnumerable<TextArea> CreateTextAreas(string[] messages) {
            // Lazy: the text areas are built only when the result is enumerated, which is why
            // callers materialise with ToArray.
            return messages.Select(message => {
                // Each message is rendered in normal style with a value of 1 that is the same for
                // every line.
                var textElement = new TextElement(message, 1, TextStyle.Normal);
                return new TextArea(textElement);
            });
        }

        private static void ShowWarningMessage(IMessageBoxGuiService messageBoxGuiService, string title,
            TextArea[] messageAreas, bool critical) {
            messageBoxGuiService.ShowSmallMessageBox(
                title,
                critical ? MessageBoxIcon.Critical : MessageBoxIcon.Warning,
                null,
                new[] {
                    Workaction.Close
                },
                messageAreas,
                null);
        }

        private static void ShowDestructiveWarningQuestion(IMessageBoxGuiService messageBoxGuiService, string title,
            TextArea[] messageAreas, Action yesAction) {
            messageBoxGuiService.ShowSmallMessageBox(
                title,
                MessageBoxIcon.Warning,
                Workaction.DestructiveYes,
                new[] {
                    Workaction.No
                },
                messageAreas,
                workaction => {
                    // The callback also fires for No and any other workaction; only DestructiveYes
                    // triggers yesAction.
                    if (workaction != Workaction.DestructiveYes) {
                        return;
                    }

                    yesAction();
                });
        }
    }
}
