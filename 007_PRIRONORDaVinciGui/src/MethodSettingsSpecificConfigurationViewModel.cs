/*
 * Base view model for the type-specific settings page of a weighing method. It keeps one method
 * reference and subscribes to that method's PropertyChanged event. Each change is forwarded on the
 * UI dispatcher, first to the subclass hook ApplyMethodPropertyChange and then out as this
 * object's own notification under the same property name. The constructor only attaches to the
 * first method, UpdateMethodReference moves the subscription before calling the subclass hook, and
 * Dispose releases subclass resources before detaching. Subclasses supply Title, ViewKey and the
 * three hooks, and may override the result-id members, whose defaults offer an empty list, read as
 * empty strings and throw when set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class MethodSettingsSpecificConfigurationViewModel
        : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The method whose PropertyChanged this instance is currently subscribed to; it is null
        /// after Dispose.
        /// </summary>
        private IWeighingMethod _method;
        private bool _isEnabled;
        private bool _isLocked;

        #region Properties

        public abstract string Title { get; }
        public abstract string ViewKey { get; }

        #endregion Properties

        #region Abstract methods

        protected abstract void OnUpdateMethodReference(IWeighingMethod method);
        protected abstract void ApplyMethodPropertyChange(string propertyName);
        protected abstract void ReleaseResources();

        #endregion Abstract methods

        #region Constructors

        /// <summary>
        /// Registers only Title; derived classes call this from their own mapping so the base
        /// property is mapped together with theirs.
        /// </summary>
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : MethodSettingsSpecificConfigurationViewModel
        {
            typeDescriptor.MapProperty("Title", vm => vm.Title);
        }

        /// <summary>
        /// The method must be non-null. Only the subscription is made here, and
        /// OnUpdateMethodReference is not called, because derived constructor bodies have not run
        /// yet at this point.
        /// </summary>
        protected MethodSettingsSpecificConfigurationViewModel(IWeighingMethod method, ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
            ParameterHelper.ThrowIfNull(method, "method");

            UpdateMethod(method);
        }

        #endregion Constructors

        #region Properties

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                if (_isLocked == value)
                {
                    return;
                }

                _isLocked = value;
                OnPropertyChanged("IsLocked");
            }
        }

        public virtual bool ShowSpecificConfigurationTab
        {
            get
            {
                return true;
            }
        }

        public virtual IEnumerable<string> ResultIdOptions
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// By default there is no option to choose: reading gives an empty string and setting
        /// throws InvalidOperationException, so a subclass offering ResultIdOptions must override
        /// both accessors.
        /// </summary>
        public virtual string ResultId1Option
        {
            get
            {
                return string.Empty;
            }

            set
            {
                throw new InvalidOperationException("The result id option can not be set");
            }
        }

        public virtual string ResultId2Option
        {
            get
            {
                return string.Empty;
            }

            set
            {
                throw new InvalidOperationException("The result id option can not be set");
            }
        }

        public virtual string ResultId3Option
        {
            get
            {
                return string.Empty;
            }

            set
            {
                throw new InvalidOperationException("The result id option can not be set");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The subscription is moved before the subclass is told. If the override throws, events
        /// already come from the new method.
        /// </summary>
        public void UpdateMethodReference(IWeighingMethod method)
        {
            UpdateMethod(method);

            OnUpdateMethodReference(method);
        }

        /// <summary>
        /// Detaches from the old method before attaching to the new one, so a replaced method no
        /// longer drives this view model; passing null only detaches.
        /// </summary>
        private void UpdateMethod(IWeighingMethod method)
        {
            if (_method != null)
            {
                _method.PropertyChanged -= OnMethodPropertyChanged;
            }

            _method = method;

            if (_method != null)
            {
                _method.PropertyChanged += OnMethodPropertyChanged;
            }
        }

        /// <summary>
        /// The selection service is resolved from the service locator on each call. The callback
        /// runs only when the user accepts, so a cancelled selection leaves the current value
        /// unchanged.
        /// </summary>
        protected static void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
        {
            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowSelection(
                title,
                values,
                current,
                (selection, isInputAccepted) =>
                {
                    if (isInputAccepted)
                    {
                        callback(selection);
                    }
                });
        }

        /// <summary>
        /// Shows a warning box whose only action is Close, with the given validation message as its
        /// single text block.
        /// </summary>
        protected static void ShowSettingsChangeNotAllowedWarning(string validationErrorMessage, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
        {
            messageBoxGuiService.ShowSmallMessageBox(
                localization.Translate("{MethodSettingsChangeNotPossibleTitle}"),
                MessageBoxIcon.Warning,
                null,
                new List<Workaction>
                {
                    Workaction.Close
                },
                new[]
                {
                    new TextArea(new TextElement(validationErrorMessage, 1, TextStyle.Normal))
                },
                null);
        }

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>
        /// Events raised off the UI thread are re-posted to the dispatcher and re-enter this
        /// handler, so IsDisposed is checked again on the UI thread before anything is applied.
        /// </summary>
        private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => OnMethodPropertyChanged(sender, e));
                return;
            }

            ApplyMethodPropertyChange(e.PropertyName);

            // Re-raised under the method's property name, so bindings on a view-model property
            // with the same name refresh.
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// The !IsDisposed guard makes cleanup run once. Subclass resources go first, then the
        /// event subscription is dropped by switching to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                ReleaseResources();

                UpdateMethod(null);
            }

            base.Dispose(disposing);
        }
        #endregion Methods
    }
}
