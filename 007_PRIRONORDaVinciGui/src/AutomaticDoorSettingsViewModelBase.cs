/*
 * Base view model for the automatic door settings screens. It reads the operation state, the
 * permission for changing system settings and the SmartSens availability once, at construction,
 * and turns them into fixed flags for the view. It routes the show-system-defaults command to an
 * optional callback. Apply and reload are handed to two abstract methods that derived classes
 * implement to move values between the model and the view model.
 */
using System;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class AutomaticDoorSettingsViewModelBase : NestedSettingsViewModelBase
    {
        /// <summary>
        /// Optional callback behind ShowSystemDefaultsCommand; when it is null,
        /// AreSystemDefaultsVisible is false and running the command throws.
        /// </summary>
        [CanBeNull] private readonly Action _showSystemDefaultsAction;

        protected abstract void UpdateModelFromViewModel();
        protected abstract void UpdateViewModelFromModel();

        /// <summary>
        /// Derived classes call this on their own type descriptor so the five shared flags and the
        /// command are registered under their property names.
        /// </summary>
        protected static void MapAutomaticDoorSettingsProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : AutomaticDoorSettingsViewModelBase
        {
            typeDescriptor.MapProperty(nameof(AreSystemDefaultsVisible), vm => vm.AreSystemDefaultsVisible);
            typeDescriptor.MapProperty(nameof(AreSettingsEnabled), vm => vm.AreSettingsEnabled);
            typeDescriptor.MapProperty(nameof(AreSettingsLocked), vm => vm.AreSettingsLocked);
            typeDescriptor.MapProperty(nameof(IsSmartSensAvailable), vm => vm.IsSmartSensAvailable);
            typeDescriptor.MapProperty(nameof(ShowSystemDefaultsCommand), vm => vm.ShowSystemDefaultsCommand);
        }

        protected AutomaticDoorSettingsViewModelBase([CanBeNull] Action showSystemDefaultsAction,
                                                     [NotNull] ITypeDescriptor typeDescriptor,
                                                     [NotNull] INavigationRoot navigationRoot)
            : base(typeDescriptor, navigationRoot)
        {
            _showSystemDefaultsAction = showSystemDefaultsAction;

            // Must follow the field assignment above, because the initialisation reads
            // _showSystemDefaultsAction to work out AreSystemDefaultsVisible.
            InitializeImmutableProperties();

            ShowSystemDefaultsCommand = new RelayCommand(HandleShowSystemDefaultsCommand);
        }

        private void InitializeImmutableProperties()
        {
            // Read once: true whenever the application's operation state is anything other than
            // Active; later state changes do not update the flags.
            var isUserLoggedIn = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.Active;
            AreSystemDefaultsVisible = _showSystemDefaultsAction != null && isUserLoggedIn;

            var deviceControlState = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.L1_ChangeSystemSettings);
            // Enabled if system defaults are visible or the permission is granted; for example
            // visible false and permitted true gives enabled true, locked false.
            AreSettingsEnabled = AreSystemDefaultsVisible || deviceControlState;

            // Always the inverse of AreSettingsEnabled, since both are set only here.
            AreSettingsLocked = !AreSettingsEnabled;
            IsSmartSensAvailable = ServiceLocator.Default.GetInstance<ISmartSensService>().IsAvailable;
        }

        public bool AreSystemDefaultsVisible { get; private set; }
        public bool AreSettingsEnabled { get; private set; }
        public bool AreSettingsLocked { get; private set; }
        public bool IsSmartSensAvailable { get; private set; }
        [NotNull] public ICommand ShowSystemDefaultsCommand { get; private set; }

        /// <summary>
        /// Applying and reloading are forwarded to the derived class's model mapping.
        /// </summary>
        protected override void ApplyChanges()
        {
            UpdateModelFromViewModel();
        }

        protected override void Reload()
        {
            UpdateViewModelFromModel();
        }

        private void HandleShowSystemDefaultsCommand()
        {
            // Reached only when the instance was built without a callback; the view normally hides
            // the command then, since AreSystemDefaultsVisible is false.
            if (_showSystemDefaultsAction == null)
            {
                throw new InvalidOperationException("This is not a user settings instance");
            }

            _showSystemDefaultsAction();
        }
    }
}
