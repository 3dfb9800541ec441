using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// UI class for a workaction which is visible from WorkflowBar and workactionsPanel
    /// </summary>
    public class WorkactionViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared descriptor; the mappings in the static constructor are what the bindings resolve.
        /// </summary>
        private static readonly ITypeDescriptor<WorkactionViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<WorkactionViewModel>();

        /// <summary>
        /// Maps the bound properties of the <see cref="WorkactionViewModel"/> class. 
        /// </summary>
        static WorkactionViewModel()
        {
            // Only mapped properties are exposed to bindings; Text, icons and flags never change
            // after construction, so no change notification is raised for them.
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.Command), (vm) => vm.Command);
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.Text), (vm) => vm.Text);
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.IconRegular), (vm) => vm.IconRegular);
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.IconPressed), (vm) => vm.IconPressed);
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.IconDisabled), (vm) => vm.IconDisabled);
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.IsEnabled), (vm) => vm.IsEnabled);
            TypeDescriptor.MapProperty(nameof(WorkactionViewModel.IsLocked), (vm) => vm.IsLocked);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkactionViewModel"/> class. 
        /// </summary>
        /// <param name="text">Text of the workaction</param>
        /// <param name="iconRegular">Icon path</param>
        /// <param name="iconPressed">Icon path when pressed</param>
        /// <param name="iconDisabled">Icon path when disabled</param>
        /// <param name="isEnabled">Is workaction enabled</param>
        /// <param name="isLocked">Is workaction locked</param>
        /// <param name="action">Action to execute</param>
        public WorkactionViewModel(string text, string iconRegular, string iconPressed, string iconDisabled, bool isEnabled, bool isLocked, Action action)
            : base(TypeDescriptor)
        {
            Text = text;
            IconRegular = iconRegular;
            IconPressed = iconPressed;
            IconDisabled = iconDisabled;
            IsEnabled = isEnabled;
            IsLocked = isLocked;
            // The action is wrapped once; the command runs it each time the button is executed.
            Command = new RelayCommand(action);
        }

        /// <summary>
        /// Gets the command that should be invoked when clicking the button
        /// </summary>
        public ICommand Command { get; private set; }

        /// <summary>
        /// Gets the text of the workaction
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the icon path to render on the button
        /// </summary>
        public string IconRegular { get; private set; }

        /// <summary>
        /// Gets the icon path to render on the button when pressed
        /// </summary>
        public string IconPressed { get; private set; }

        /// <summary>
        /// Gets the icon path to render on the button when disabled
        /// </summary>
        public string IconDisabled { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the workaction is enabled
        /// </summary>
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Gets a value indicating whether an active screen blocker shoud be shown while executing this workaction
        /// </summary>
        public bool IsLocked { get; private set; }
    }
}
