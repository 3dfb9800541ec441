/*
 * Describes a navigatable view: its key, instance lifetime, frame key, sub-frame keys and view
 * model property name. All of them are set once by the constructor and cannot be changed from
 * outside.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation {
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    public class NavigatableViewDescription {
        /// <summary>
        /// A shared empty array for views that have no sub-frames.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "The array is of size 0 so no change is possible.")]
        public static readonly string[] NoSubFrameKeys = new string[0];

        public NavigatableViewDescription(string viewKey, InstanceLifetime lifetime, string frameKey, string[] subFrameKeys, string viewModelPropertyName) {
            ViewKey = viewKey;
            Lifetime = lifetime;
            FrameKey = frameKey;
            // The array is stored as given, without a copy.
            SubFrameKeys = subFrameKeys;
            ViewModelPropertyName = viewModelPropertyName;
        }

        public string ViewKey { get; private set; }
        public InstanceLifetime Lifetime { get; private set; }
        public string FrameKey { get; private set; }
        public IEnumerable<string> SubFrameKeys { get; private set; }
        public string ViewModelPropertyName { get; private set; }
    }
}
