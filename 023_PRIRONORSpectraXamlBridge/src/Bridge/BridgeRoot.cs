using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Holds the bridge services, the application objects and the registered type descriptors for
    /// the whole process.
    /// </summary>
    internal static class BridgeRoot
    {
        private static readonly Dictionary<Type, ITypeDescriptor> TypeDescriptors = new Dictionary<Type, ITypeDescriptor>();
        private static readonly FrameCollection FrameTable = new FrameCollection();

        public static Application Application { get; set; }

        public static Dispatcher Dispatcher { get; set; }

        public static Panel WindowRoot { get; set; }

        public static IMaintenanceBridge MaintenanceBridge { get; private set; }

        public static IDataBindingBridge DataBindingBridge { get; private set; }

        public static IViewBridge ViewBridge { get; private set; }

        public static bool IsInitialized
        {
            get { return ViewBridge != null; }
        }

        /// <summary>
        /// The frames the view reported as attached, by frame name.
        /// </summary>
        public static FrameCollection Frames
        {
            get { return FrameTable; }
        }

        public static void Initialize(IMaintenanceBridge maintenanceBridge, IDataBindingBridge dataBindingBridge, IViewBridge viewBridge)
        {
            MaintenanceBridge = maintenanceBridge;
            DataBindingBridge = dataBindingBridge;
            ViewBridge = viewBridge;
            Dispatcher.Initialize(viewBridge);
        }

        /// <summary>
        /// Releases the bridge services and forgets the frames of the ended view.
        /// </summary>
        public static void Terminate()
        {
            FrameTable.Clear();
            foreach (var bridge in new object[] { ViewBridge, DataBindingBridge, MaintenanceBridge }.OfType<IDisposable>())
            {
                bridge.Dispose();
            }
            ViewBridge = null;
            DataBindingBridge = null;
            MaintenanceBridge = null;
        }

        /// <summary>
        /// Registers a descriptor for its described type; a property bag descriptor is also made
        /// known to the data binding bridge together with its properties.
        /// </summary>
        public static void RegisterTypeDescriptor(ITypeDescriptor typeDescriptor)
        {
            lock (TypeDescriptors)
            {
                TypeDescriptors[typeDescriptor.DescribedType] = typeDescriptor;
            }

            var bagType = typeDescriptor as IPropertyBagTypeDescriptor;
            if (bagType != null)
            {
                bagType.Initialize();
                if (DataBindingBridge != null)
                {
                    DataBindingBridge.RegisterBagType(bagType);
                }
            }
            typeDescriptor.Update();
        }

        public static ITypeDescriptor GetTypeDescriptor(Type type)
        {
            ITypeDescriptor typeDescriptor;
            lock (TypeDescriptors)
            {
                TypeDescriptors.TryGetValue(type, out typeDescriptor);
            }
            return typeDescriptor;
        }

        public static ITypeDescriptor<T> GetTypeDescriptor<T>()
        {
            return GetTypeDescriptor(typeof(T)) as ITypeDescriptor<T>;
        }

        /// <summary>
        /// Frames by name; storing a frame gives it the name as key. A name the view has not
        /// reported, or whose frame went (detached or disposed), is looked up as a named element
        /// of the window root; where none is found, null.
        /// </summary>
        internal class FrameCollection
        {
            private readonly Dictionary<string, Frame> _frames = new Dictionary<string, Frame>();

            public Frame this[string key]
            {
                get
                {
                    Frame frame;
                    _frames.TryGetValue(key, out frame);
                    if (frame == null && WindowRoot != null)
                    {
                        frame = WindowRoot.FindName<Frame>(key);
                        if (frame != null)
                        {
                            this[key] = frame;
                        }
                    }
                    return frame;
                }
                set
                {
                    if (value != null)
                    {
                        value.Key = key;
                    }
                    _frames[key] = value;
                }
            }

            public IEnumerable<Frame> FrameObjects
            {
                get { return _frames.Values.Where(frame => frame != null); }
            }

            public void Clear()
            {
                _frames.Clear();
            }
        }
    }
}
