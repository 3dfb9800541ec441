/*
 * Provides a view-model base that adds disposal-aware property-change notification and dispatcher
 * marshalling to NavigatableViewModel. Setters use SetPropertyValue, which notifies only on an
 * actual change. Background code can queue notifications or actions onto the application
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class BaseNavigatableViewModel : NavigatableViewModel
    {
        protected BaseNavigatableViewModel(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
        }

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected void SetPropertyValue<T>(ref T originalValue, T newValue, string propertyName)
        {
            // The default comparer decides equality, so assigning 5 over 5 stores nothing and
            // raises no event.
            if (!EqualityComparer<T>.Default.Equals(originalValue, newValue))
            {
                originalValue = newValue;
                OnPropertyChanged(propertyName);
            }
        }

        protected void DispatchOnPropertyChanged(string propertyName)
        {
            if (IsDisposed)
            {
                return;
            }

            // Disposal is checked now and again inside OnPropertyChanged when the queued call
            // runs.
            Application.Current.Dispatcher.BeginInvoke((Action)(() => OnPropertyChanged(propertyName)));
        }

        protected void DispatchEventHandling(Action action)
        {
            if (IsDisposed)
            {
                return;
            }

            // BeginInvoke queues the action and returns without waiting for it.
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// This hides the base method, so calls made through this class send nothing once disposed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (IsDisposed)
            {
                return;
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
