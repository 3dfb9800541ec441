using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Picture of the sample changer: the position in front of the dosing head, the side where
    /// vials are taken out, the colour of the first vial and the quick state of the item on each
    /// position. Changes arriving off the GUI thread are passed to the GUI worker.
    /// </summary>
    public class SampleChangerViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<SampleChangerViewModel> TypeDescriptor;

        private readonly IWorker _guiWorker;
        private readonly ILocalization _localization;
        private readonly Dictionary<int, ItemOnSampleChangerQuickState> _itemStates = new Dictionary<int, ItemOnSampleChangerQuickState>();
        private int _position;
        private TakeOutSide _takeOutSide;
        private Color _vialOneColor = Color.Transparent;

        static SampleChangerViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SampleChangerViewModel>();
            TypeDescriptor.MapProperty("Position", vm => vm.Position);
            TypeDescriptor.MapProperty("TakeOutSide", vm => vm.TakeOutSide);
            TypeDescriptor.MapProperty("VialOneColor", vm => vm.VialOneColor);
            TypeDescriptor.MapProperty("ItemStates", vm => vm.ItemStates);
        }

        public SampleChangerViewModel(IWorker guiWorker, ILocalization localization)
            : base(TypeDescriptor)
        {
            _guiWorker = guiWorker;
            _localization = localization;
        }

        /// <summary>
        /// The colour of a vial in its regular state.
        /// </summary>
        public static Color GenericStatusRegularBrush
        {
            get { return Color.Green; }
        }

        public int Position
        {
            get { return _position; }
        }

        public TakeOutSide TakeOutSide
        {
            get { return _takeOutSide; }
        }

        public Color VialOneColor
        {
            get { return _vialOneColor; }
        }

        public IDictionary<int, ItemOnSampleChangerQuickState> ItemStates
        {
            get { return new Dictionary<int, ItemOnSampleChangerQuickState>(_itemStates); }
        }

        public void SetPosition(int position)
        {
            OnGui(() =>
            {
                _position = position;
                OnPropertyChanged("Position");
            });
        }

        public void SetTakeOutSide(TakeOutSide takeOutSide)
        {
            OnGui(() =>
            {
                _takeOutSide = takeOutSide;
                OnPropertyChanged("TakeOutSide");
            });
        }

        public void SetVialOneColor(Color color)
        {
            OnGui(() =>
            {
                _vialOneColor = color;
                OnPropertyChanged("VialOneColor");
            });
        }

        public void SetItemOnSampleChangerQuickStates(IDictionary<int, ItemOnSampleChangerQuickState> itemStates)
        {
            var copy = itemStates != null
                ? new Dictionary<int, ItemOnSampleChangerQuickState>(itemStates)
                : new Dictionary<int, ItemOnSampleChangerQuickState>();
            OnGui(() =>
            {
                _itemStates.Clear();
                foreach (var entry in copy)
                {
                    _itemStates.Add(entry.Key, entry.Value);
                }

                OnPropertyChanged("ItemStates");
            });
        }

        private void OnGui(Action action)
        {
            if (_guiWorker.CheckAccess())
            {
                action();
            }
            else
            {
                _guiWorker.DoTask(() =>
                {
                    if (!IsDisposed)
                    {
                        action();
                    }
                });
            }
        }
    }
}
