/*
 * Brings lists of LabX button and input-box view models in line with arrays of request elements
 * through the shared UpdateButtonViewModels routine. Each public method supplies three delegates:
 * a factory that builds a view model from an element and its index, a test that decides whether an
 * existing view model can be reused for an element, and an update action. Input-box view model
 * types are looked up in a lazily built type map and created by reflection through their int
 * constructor.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;
using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.Gui
{
	internal static partial class LabXButtonViewModelUpdateHelper
	{
		/// <summary>
		/// Built on the first type lookup and kept for the life of the process. The keys are exact
		/// runtime request types.
		/// </summary>
		private static Dictionary<Type, Type> _inputBoxViewModelTypes;

		#region Public Methods

		public static void UpdateContainerScreenButtonViewModels(IList<LabXButtonBaseViewModel> viewModels, LabXContainerScreenSelectionButton[] request, LabXElementInputHandler inputHandler)
		{
			// Reuse rule: a tab element reuses only a tab view model whose icon matches the
			// requested icon. Any other element reuses any list view model.
			UpdateButtonViewModels<LabXButtonBaseViewModel, LabXContainerScreenSelectionButton>(
				viewModels,
				request,
				(btn, i) =>
				{
					// Tab buttons get a tab view model. Every other selection button gets a list
					// view model.
					return btn is LabXContainerScreenTabButton
						? (LabXButtonBaseViewModel)new LabXContainerScreenTabButtonViewModel(i)
						: new LabXContainerScreenListButtonViewModel(i);
				},
				(vm, btn) => btn as LabXContainerScreenTabButton != null
					? vm is LabXContainerScreenTabButtonViewModel && ViewModelUsesRequestedIcon(vm, ((LabXContainerScreenTabButton)btn).Icon) 
					: vm is LabXContainerScreenListButtonViewModel,
				(vm, btn) => vm.Update(btn, inputHandler, null));
		}

		public static void UpdateInputBoxViewModels(IList<LabXInputBoxViewModel> viewModels, LabXInputBox[] request, LabXElementInputHandler inputHandler, bool isWizardSupported)
		{
			// Wizard style applies only when it is supported and the request holds exactly one
			// input box. For example, a length of 1 gives true, and a length of 2 gives false.
			bool useWizardStyle = isWizardSupported && request.WhenNotNull(x => x.Length == 1);

			UpdateButtonViewModels<LabXInputBoxViewModel, LabXInputBox>(
				viewModels,
				request,
				(btn, i) => CreateInputBoxViewModel(
					GetInputBoxViewModelType(btn),
					i),
				(vm, btn) => vm.GetType() == GetInputBoxViewModelType(btn),
				(vm, btn) =>
				{
					// The flag is assigned before Update on both new and reused view models.
					vm.UseWizardStyle = useWizardStyle;
					vm.Update(btn, inputHandler, null);
				});
		}

		public static void UpdateShortcutButtonViewModels(int indexOffset, IList<LabXShortcutButtonViewModel> viewModels, LabXShortcutButton[] request, LabXElementInputHandler inputHandler)
		{
			// Indices are shifted by indexOffset. With an offset of 8, the first element gets
			// index 8. The reuse test always passes, so any existing view model is reused.
			UpdateButtonViewModels<LabXShortcutButtonViewModel, LabXShortcutButton>(
				viewModels,
				request,
				(btn, i) => new LabXShortcutButtonViewModel(indexOffset + i),
				(vm, btn) => true,
				(vm, btn) => vm.Update(btn, inputHandler, null));
		}

		public static bool ViewModelUsesRequestedIcon(LabXButtonBaseViewModel viewModel, string requestedIcon)
		{
			ParameterHelper.ThrowIfNull(viewModel, nameof(viewModel));

			// An empty or null requested icon always counts as a match. Otherwise the icon name
			// must start with the request, ignoring case; for example, "home_active" matches
			// "Home". A null IconName gives false.
			return string.IsNullOrEmpty(requestedIcon) 
				? string.IsNullOrEmpty(requestedIcon) 
				: viewModel.IconName.WhenNotNull(x => x.StartsWith(requestedIcon, StringComparison.OrdinalIgnoreCase), false);
		}
		
		#endregion Public Methods

		#region ScreenViewModelType Mapping

		private static LabXInputBoxViewModel CreateInputBoxViewModel(Type viewModelType, int index)
		{
			// Each mapped type needs a public constructor that takes a single int. Without one,
			// GetConstructor returns null.
			var ctor = viewModelType.GetConstructor(new [] { typeof(int) });
			return (LabXInputBoxViewModel)ctor.Invoke(new object[] { index });
		}

		private static Type GetInputBoxViewModelType(LabXInputBox request)
		{
			// The lookup uses the exact runtime type, so a subclass of a mapped request type is
			// not found.
			Type requestType = ParameterHelper.ThrowIfNull(request, nameof(request)).GetType();
			if (_inputBoxViewModelTypes == null)
			{
				_inputBoxViewModelTypes = new Dictionary<Type, Type>
				{
					{ typeof(LabXTextInputBox), typeof(LabXTextInputBoxViewModel) },
					{ typeof(LabXMessageInputBox), typeof(LabXMessageInputBoxViewModel) },
					{ typeof(LabXButtonInputBox), typeof(LabXButtonInputBoxViewModel) },
					{ typeof(LabXNumericInputBox), typeof(LabXNumericInputBoxViewModel) },
					{ typeof(LabXSelectionInputBox), typeof(LabXSelectionInputBoxViewModel) },
					{ typeof(LabXCheckInputBox), typeof(LabXCheckInputBoxViewModel) },
					{ typeof(LabXTagSelectionInputBox), typeof(LabXTagSelectionInputBoxViewModel) },
					{ typeof(LabXDateInputBox), typeof(LabXDateInputBoxViewModel) },
					{ typeof(LabXTimeInputBox), typeof(LabXTimeInputBoxViewModel) },
				};
			}

			// The dictionary indexer throws KeyNotFoundException for a request type that is not in
			// the map.
			return _inputBoxViewModelTypes[requestType];
		}

		#endregion ScreenViewModelType Mapping
	}
}
