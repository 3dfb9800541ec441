using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// This class provides static convienience methods for accessing
    /// objects used for developer tests, or internally by view DLLs.
    /// </summary>
    public static class XRDeveloperTests
    {
        /// <summary>
        /// Gets the native handle of the root element. This method can
        /// be used for targeting dynamic data to the target UI.
        /// </summary>
        /// <returns>The native handle for the XamlBridgeGuiView object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "False positive")]
        public static IntPtr GetRootElement()
        {
            IntPtr handle;
            // The out handle is returned to the caller only on S_OK; any other result throws.
            int result = NativeMethods.XamlBridgeViewFindRootFrameworkElement(out handle);
            if(result != (int)NativeHResult.S_OK)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to get root element");
            }
            return handle;
        }

        /// <summary>
        /// Sets the content of the specified element.
        /// </summary>
        /// <param name="element">The native handle of the element.</param>
        /// <param name="content">The native handle of the content.</param>
        public static void SetElementContent(IntPtr element, IntPtr content)
        {
            // Unlike the view wrappers, which pass false, this passes true as the last argument.
            int result = NativeMethods.XamlBridgeViewSetFrameworkElementContent(element, content, 0, true);
            if(result != (int)NativeHResult.S_OK)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to get root element");
            }
        }

        /// <summary>
        /// Disposes the specified view element.
        /// </summary>
        /// <param name="element">The native handle of the element.</param>
        public static void DisposeViewElement(IntPtr element)
        {
            int xaml;
            // The out value is discarded; only the result code is checked.
            int result = NativeMethods.XamlBridgeViewDispose(element, out xaml);
            if(result != (int)NativeHResult.S_OK)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to dispose view element");
            }
        }

        /// <summary>
        /// Creates the view for the specified identifier.
        /// </summary>
        /// <param name="viewIdentifier">The view identifier.</param>
        /// <returns>The native handle to the view, or <see cref="IntPtr.Zero"/> if the view cannot be created.</returns>
        public static IntPtr CreateView(Guid viewIdentifier)
        {
            IntPtr handle;
            // Passed by ref because the native signature takes a pointer to the GUID.
            int result = NativeMethods.XamlBridgeViewCreate(ref viewIdentifier, out handle);
            if(result != (int)NativeHResult.S_OK)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to create view");
            }
            return handle;
        }

        /// <summary>
        /// Determines whether the specified element is of type allowing uses of the specified
        /// wll-known interface.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="interfaceName">Name of the interface.</param>
        /// <returns><c>true</c> if the specified element is view type; otherwise, <c>false</c>.</returns>
        public static bool IsViewType(IntPtr element, string interfaceName)
        {
            // The interface name is resolved through XRWellKnownTypes; how unknown names are
            // handled depends on Find.
            Guid iid = XRWellKnownTypes.Find(interfaceName);
            // Only a result of exactly 0 counts as a match; any other code gives false, not an
            // exception.
            return NativeMethods.XamlBridgeViewValidateElementType(element, ref iid) == 0;
        }
    }
}
