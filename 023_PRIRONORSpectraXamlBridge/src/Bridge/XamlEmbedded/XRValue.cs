using System;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// A value passed to and from the native engine. Setting one of the typed values also sets
    /// ValueType; PointerValue carries a native object and its type is set separately. The layout
    /// matches the engine's value struct: type, int, float, pointer, string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class XRValue
    {
        private XRValueType _valueType;
        private int _intValue;
        private float _floatValue;
        private IntPtr _pointerValue;
        [MarshalAs(UnmanagedType.LPStr)]
        private string _stringValue;

        /// <summary>
        /// A value of type None.
        /// </summary>
        public static XRValue Null
        {
            get { return new XRValue(); }
        }

        public XRValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        public int IntVal
        {
            get { return _intValue; }
            set { _valueType = XRValueType.Int; _intValue = value; }
        }

        public bool BoolVal
        {
            get { return _intValue != 0; }
            set { _valueType = XRValueType.Bool; _intValue = value ? 1 : 0; }
        }

        public float FloatVal
        {
            get { return _floatValue; }
            set { _valueType = XRValueType.Float; _floatValue = value; }
        }

        public Framework.Color ColorVal
        {
            get { return Framework.Color.FromArgb(unchecked((uint)_intValue)); }
            set { _valueType = XRValueType.Color; _intValue = unchecked((int)value.ToArgb()); }
        }

        public string StringVal
        {
            get { return _stringValue; }
            set { _valueType = XRValueType.BStr; _stringValue = value; }
        }

        public IntPtr PointerValue
        {
            get { return _pointerValue; }
            set { _pointerValue = value; }
        }
    }
}
