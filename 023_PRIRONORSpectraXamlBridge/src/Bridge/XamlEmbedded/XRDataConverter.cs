/*
 * Translates values between the native XR representation and managed objects in both directions.
 * ConvertToObject picks a managed value by the XRValue's type tag and resolves property-bag
 * pointers through ResolvePropertyBag. ConvertToXRValue works the other way: it fills an XRValue
 * field chosen by the managed target type and flags URIs in XRValueInfo. ResolvePropertyBag turns
 * GCHandle pointers back into managed objects and rejects wrong or disposed targets.
 */
using System;
using System.Globalization;

using PRIRONOR.Spectra.XamlBridge.Bridge;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
  #region Converter

  internal class XRDataConverter
  {
    /// <summary>
    /// Invariant culture makes numeric and boolean conversions independent of the user's locale, so
    /// "1.5" parses the same everywhere.
    /// </summary>
    private static readonly CultureInfo ConversionCulture = CultureInfo.InvariantCulture;

    #region Methods

    /// <summary>
    /// Returns false only for a type tag not listed below; None also yields null but counts as
    /// success.
    /// </summary>
    public static bool ConvertToObject(XRValue sourceValue, out object targetValue)
    {
      switch (sourceValue.ValueType)
      {
        case XRValueType.None:
          targetValue = null;
          break;
        case XRValueType.Bool:
          targetValue = sourceValue.BoolVal;
          break;
        case XRValueType.ReadOnlyString:
        case XRValueType.BStr:
          targetValue = sourceValue.StringVal;
          break;
        case XRValueType.Float:
          targetValue = sourceValue.FloatVal;
          break;
        case XRValueType.Int:
          targetValue = sourceValue.IntVal;
          break;
        case XRValueType.Color:
          targetValue = sourceValue.ColorVal;
          break;
        case XRValueType.PropertyBag:
          PropertyBagType type;
          IPropertyBagProxy instance;
          // Passing IntPtr.Zero for the type pointer means only the instance is resolved. A zero
          // PointerValue gives a null instance and still returns true.
          ResolvePropertyBag(IntPtr.Zero, sourceValue.PointerValue, out type, out instance);
          targetValue = instance;
          break;
        default:
          targetValue = null;
          return false;
      }

      return true;
    }

    public static bool ConvertToXRValue(object sourceValue, Type targetType, out XRValue targetValue, out XRValueInfo targetValueInfo)
    {
      // Stays false for a null source, so null is never converted and the default XRValue is
      // returned.
      bool result = false;
      targetValue = new XRValue();
      targetValueInfo = XRValueInfo.Plain;

      if (!object.ReferenceEquals(sourceValue, null))
      {
        if (targetType == typeof(int) || targetType.IsEnum)
        {
          if (targetType.IsEnum)
          {
            // The enum is first turned into its number so the next line treats it like any int.
            sourceValue = Convert.ToInt32(sourceValue, ConversionCulture);
          }

          targetValue.IntVal = Convert.ToInt32(sourceValue, ConversionCulture);
          result = true;
        }
        else if (targetType == typeof(Framework.Color))
        {
          // This is a direct cast, so a source that is not already a Color throws
          // InvalidCastException.
          targetValue.ColorVal = (Framework.Color)sourceValue;
          result = true;
        }
        else if (targetType == typeof(string))
        {
          targetValue.StringVal = Convert.ToString(sourceValue, ConversionCulture);
          result = true;
        }
        else if (targetType == typeof(bool))
        {
          targetValue.BoolVal = Convert.ToBoolean(sourceValue, ConversionCulture);
          result = true;
        }
        else if (targetType == typeof(float))
        {
          targetValue.FloatVal = Convert.ToSingle(sourceValue, ConversionCulture);
          result = true;
        }
        else if (targetType == typeof(Uri))
        {
          // The source must already be a Uri; strings are not parsed here.
          Uri uri = (Uri)sourceValue;

          if (!uri.IsAbsoluteUri)
          {
            string uriStr = uri.OriginalString;

            // If the uri starts with "/", leave it as is.
            // If it does not start with "/", prepend it with URI of our assembly.
            if (!uriStr.StartsWith("/"))
            {
              // For example, "img/a.png" becomes "/<resource assembly>;component/img/a.png".
              uri = new Uri("/" + Framework.View.Application.ResourceAssembly + ";component/" + uriStr, UriKind.Relative);
            }
          }

          targetValue.StringVal = uri.OriginalString;
          // The flag tells the receiver that the string holds a URI rather than plain text.
          targetValueInfo |= XRValueInfo.Uri;
          result = true;
        }
        else
        {
          // Validate supported bridge proxy types.
          IBridgeProxy bridgeProxy = sourceValue as IBridgeProxy;
          // Reached only when the value is a bridge proxy; a non-proxy value aimed at a proxy type
          // yields false.
          if (bridgeProxy != null)
          {
            if (bridgeProxy.IsDisposed)
            {
              throw new InvalidOperationException("Unable to convert object value.", new ObjectDisposedException("Attempt to access a property bag that has already been disposed."));
            }

            // The handle and its value type are copied together so the receiver knows what the
            // pointer refers to.
            XRBridgeHandle bridgeHandle = bridgeProxy.GetXRHandle(true);

            targetValue.PointerValue = bridgeHandle.NativeHandle;
            targetValue.ValueType = bridgeHandle.ValueType;
            result = true;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Each nonzero pointer is read as a GCHandle. A zero pointer yields null rather than an error,
    /// and the two pointers are handled independently.
    /// </summary>
    public static void ResolvePropertyBag(IntPtr typePointer, IntPtr instancePointer, out PropertyBagType type, out IPropertyBagProxy instance)
    {
      if (typePointer != IntPtr.Zero)
      {
        System.Runtime.InteropServices.GCHandle typeHandle = (System.Runtime.InteropServices.GCHandle)typePointer;
        type = typeHandle.Target as PropertyBagType;
        if (type == null)
        {
          throw new InvalidOperationException("The property bag type could not be resolved.");
        }
      }
      else
      {
        type = null;
      }

      if (instancePointer != IntPtr.Zero)
      {
        System.Runtime.InteropServices.GCHandle instanceHandle = (System.Runtime.InteropServices.GCHandle)instancePointer;
        instance = instanceHandle.Target as IPropertyBagProxy;
        if (instance == null)
        {
          throw new InvalidOperationException("The handle points to an object that is not of the expected type.");
        }

        // A disposed proxy is rejected even though its handle still resolves to it.
        if (((IBridgeProxy)instance).IsDisposed)
        {
          throw new InvalidOperationException("Unable to access the bridge object.", new ObjectDisposedException("The bridge returned a handle to an object that has already been disposed."));
        }
      }
      else
      {
        instance = null;
      }
    }

    #endregion
  }

  #endregion
}
