/*
 * A single row in the methods list. It shows a method's icons, its translated name and its
 * creation time. The icon paths and creation time are read once, under the service lock, during
 * construction. The name is read live, and a row refresh is triggered only when the method reports
 * a MethodName change, after the event is moved onto the GUI worker. Disposing unsubscribes and
 * drops the method, after which the name reads as an empty string.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class MethodsListEntryViewModel : TopFlyInListEntryViewModel
    {
        private static readonly ITypeDescriptor<MethodsListEntryViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<MethodsListEntryViewModel>();

        /// <summary>
        /// Volatile because it is checked in the method's change handler, which can run on a thread
        /// other than the one that disposes.
        /// </summary>
        private volatile bool _disposed;

        private IWorker _guiWorker;

        static MethodsListEntryViewModel()
        {
            MapProperties<MethodsListEntryViewModel>(TypeDescriptor);
            TypeDescriptor.MapProperty("MethodName", (vm) => vm.MethodName);            
        }

        public MethodsListEntryViewModel(IWeighingMethod method, IWorker guiWorker)
            : base(TypeDescriptor)                 
        {
            method.ThrowIfNull("method");

            Method = method;

            _guiWorker = guiWorker.ThrowIfNull("guiWorker");

            using (new LockScope(ServiceLock.Instance))
            {
                // The pressed icon is used for both the pressed and the checked state.
                RegularTypeIconPath = MethodTypeIconMapper.GetIconPath(Method.MethodType, IconState.Regular);
                PressedOrCheckedTypeIconPath = MethodTypeIconMapper.GetIconPath(Method.MethodType, IconState.Pressed);

                // Captured once and never refreshed, unlike MethodName.
                CreationDateTime = Method.CreatedAt.ToDateTimeString();
            }

            // Subscribing last ensures the handler never runs before _guiWorker and Method are
            // set.
            Method.PropertyChanged += OnMethodPropertyChanged;            
        }

        public IWeighingMethod Method { get; private set; }

        public string MethodName
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    return Method != null ? Method.MethodName.Translate() : String.Empty;
                }
            }
        }

        public string CreationDateTime { get; private set; }

        private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            // A call from a non-GUI thread is queued on the GUI worker as a second call, which
            // repeats the _disposed check before raising anything.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnMethodPropertyChanged(sender, e));
                return;
            }

            // Every other method property change is ignored, because MethodName is the only
            // property of this row that is read live.
            if (e.PropertyName.Equals("MethodName"))
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Resources are released only once, even if Dispose is called repeatedly.
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            if (Method != null)
            {
                Method.PropertyChanged -= OnMethodPropertyChanged;
                // Clearing Method makes MethodName return an empty string instead of reading a
                // detached method.
                Method = null;
            }

            _guiWorker = null;
        }
    }
}
