/*
 * Registers the named properties that MethodSettingsViewModel exposes through its type descriptor,
 * and points the type's Lock at the ServiceLock instance. The static constructor first gets the
 * descriptor from GetTypeDescriptor, then calls MapProperty once per exposed member with a name
 * string and a getter lambda, adding a setter lambda for values the view may change. A static
 * constructor runs a single time, before the first instance is created or a static member is used,
 * so every instance shares these registrations. The calls come in three runs: read-only state and
 * nested view models, two-way settings and tab selection flags, and commands typed as ICommand.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Defines a ViewModel for the MethodSettingsView for settings
	/// </summary>
	/// <remarks>
	/// Architecture Note:
	/// Coupling: This class is coupled to a number of view models, which is generally considered a bad practice.
	/// However, for the settings editor, this is necessary as these view models need to be instantiated and
	/// orchestrated to create a coherent presentation experience.
	/// </remarks>
	public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
	{
		/// <summary>
		/// The two attributes silence the code-analysis maintainability and complexity rules for
		/// this constructor alone, whose body is one long run of mapping calls; other members are
		/// still checked.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static MethodSettingsViewModel()
		{
			// This assignment must come first, because every later MapProperty call goes through
			// TypeDescriptor and would hit a null reference if it ran before the descriptor was
			// fetched. Being set in a static constructor, TypeDescriptor is a static member shared
			// by all instances.
			TypeDescriptor = GetTypeDescriptor<MethodSettingsViewModel>();

			//Initialize the Lock with the instance of the ServiceLock
			Lock = ServiceLock.Instance;

			// Each name string matches the member its lambda reads, but the compiler does not tie
			// the two together. Renaming a property therefore needs a matching change to its
			// string here. From this call through LabelCuttingModeName, every mapping supplies a
			// getter only, so these values are read-only through the descriptor.
			TypeDescriptor.MapProperty<string>(
				"TitleText",
				vm => vm.TitleText);
			TypeDescriptor.MapProperty<bool>(
				"IsEnabled",
				vm => vm.IsEnabled);
			TypeDescriptor.MapProperty<bool>(
				"IsToleranceProfileEnabled",
				vm => vm.IsToleranceProfileEnabled);
			TypeDescriptor.MapProperty<bool>(
				"IsLocked",
				vm => vm.IsLocked);
			TypeDescriptor.MapProperty<bool>(
				"IsSubViewShown",
				vm => vm.IsSubViewShown);
			TypeDescriptor.MapProperty<string>(
				"MethodTypeName",
				vm => vm.MethodTypeName);
			TypeDescriptor.MapProperty<bool>(
				"IsLockingEnabled",
				vm => vm.IsLockingEnabled);
			TypeDescriptor.MapProperty<bool>(
				"IsLockingLocked",
				vm => vm.IsLockingLocked);
			// From here on, most calls omit the type argument and let the compiler infer it from
			// the lambda's return type. The explicit <string> and <bool> above fix the same type
			// that inference would otherwise pick from the property.
			TypeDescriptor.MapProperty(
				"SpecificConfigurationViewModel",
				vm => vm.SpecificConfigurationViewModel);
			// There is a general flag plus one visibility flag per method kind, listed below. Each
			// pairs with an IsSpecificConfigurationSelectedFor… flag that is registered two-way
			// further down.
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTab",
				vm => vm.ShowSpecificConfigurationTab);
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTabForSimpleFormulation",
				vm => vm.ShowSpecificConfigurationTabForSimpleFormulation);
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTabForIntervalWeighing",
				vm => vm.ShowSpecificConfigurationTabForIntervalWeighing);
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTabForTitration",
				vm => vm.ShowSpecificConfigurationTabForTitration);
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTabForDensityDetermination",
				vm => vm.ShowSpecificConfigurationTabForDensityDetermination);
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTabForAutomatedDosing",
				vm => vm.ShowSpecificConfigurationTabForAutomatedDosing);
			TypeDescriptor.MapProperty(
				"ShowSpecificConfigurationTabForSolution",
				vm => vm.ShowSpecificConfigurationTabForSolution);
			// The item-template flag, editor view model and editor state are read as separate
			// values. A change to one does not reach the descriptor through the others.
			TypeDescriptor.MapProperty(
				"HasItemTemplates",
				vm => vm.HasItemTemplates);
			TypeDescriptor.MapProperty(
				"ItemTemplateEditorViewModel",
				vm => vm.ItemTemplateEditorViewModel);
			TypeDescriptor.MapProperty(
				"ItemTemplateEditorState",
				vm => vm.ItemTemplateEditorState);
			TypeDescriptor.MapProperty(
				"IsSmartTracDefinable",
				vm => vm.IsSmartTracDefinable);
			TypeDescriptor.MapProperty(
				"IsInfoUnitDefinable",
				vm => vm.IsInfoUnitDefinable);
			// Each Is…Definable flag here sits beside the value or name it governs, such as
			// InfoUnit, CustomUnitFormulaName or CaptureModeName. All of them are registered
			// without setters, so the view reads them but cannot write them through the
			// descriptor.
			TypeDescriptor.MapProperty(
				"InfoUnit",
				vm => vm.InfoUnit);
			TypeDescriptor.MapProperty(
				"IsCustomUnitDefinable",
				vm => vm.IsCustomUnitDefinable);
			TypeDescriptor.MapProperty(
				"CustomUnitFormulaName",
				vm => vm.CustomUnitFormulaName);
			TypeDescriptor.MapProperty(
				"ToleranceProfileName",
				vm => vm.ToleranceProfileName);
			TypeDescriptor.MapProperty(
				"IsWeighingCaptureModeDefinable",
				vm => vm.IsWeighingCaptureModeDefinable);
			TypeDescriptor.MapProperty(
				"CaptureModeName",
				vm => vm.CaptureModeName);
			TypeDescriptor.MapProperty(
				"IsCaptureDelayEnabled",
				vm => vm.IsCaptureDelayEnabled);
			TypeDescriptor.MapProperty(
				"IsCaptureDelayMandatory",
				vm => vm.IsCaptureDelayMandatory);
			TypeDescriptor.MapProperty(
				"IsCaptureDurationMandatory",
				vm => vm.IsCaptureDurationMandatory);
			TypeDescriptor.MapProperty(
				"IsLiquidDosingToleranceProfileConfigurable",
				vm => vm.IsLiquidDosingToleranceProfileConfigurable);
			TypeDescriptor.MapProperty(
				"IsAntistaticConfigurable",
				vm => vm.IsAntistaticConfigurable);
			TypeDescriptor.MapProperty(
				"IsStaticDetectConfigurable",
				vm => vm.IsStaticDetectConfigurable);
			// The nested view models are handed out by reference through these getters. Their own
			// properties are reached through each nested object, not through this descriptor.
			TypeDescriptor.MapProperty(
				"AntistaticViewModel",
				vm => vm.AntistaticViewModel);
			TypeDescriptor.MapProperty(
				"AutomaticTaskCompletionViewModel",
				vm => vm.AutomaticTaskCompletionViewModel);
			TypeDescriptor.MapProperty(
				"SampleSeriesViewModel",
				vm => vm.SampleSeriesViewModel);
			TypeDescriptor.MapProperty(
				"AreDosingPositionButtonsVisible",
				vm => vm.AreDosingPositionButtonsVisible);
			TypeDescriptor.MapProperty(
				"BarcodeScannerDataDestinationName",
				vm => vm.BarcodeScannerDataDestinationName);
			TypeDescriptor.MapProperty(
				"IsWeighingAutomationDefinable",
				vm => vm.IsWeighingAutomationDefinable);
			TypeDescriptor.MapProperty(
				"IsAutomaticZeroDefinable",
				vm => vm.IsAutomaticZeroDefinable);
			TypeDescriptor.MapProperty(
				"IsAutomaticTaskCompletionConfigurable",
				vm => vm.IsAutomaticTaskCompletionConfigurable);
			TypeDescriptor.MapProperty(
				"IsTareDefinable",
				vm => vm.IsTareDefinable);
			TypeDescriptor.MapProperty(
				"IsAutomaticResultDefinable",
				vm => vm.IsAutomaticResultDefinable);
			TypeDescriptor.MapProperty(
				"IsAutomaticResultChangeable",
				vm => vm.IsAutomaticResultChangeable);
			TypeDescriptor.MapProperty(
				"IsWeightTriggerMandatory",
				vm => vm.IsWeightTriggerMandatory);
			TypeDescriptor.MapProperty(
				"AutomaticResultTriggerName",
				vm => vm.AutomaticResultTriggerName);
			TypeDescriptor.MapProperty(
				"WeightTriggerName",
				vm => vm.WeightTriggerName);
			TypeDescriptor.MapProperty(
				"PreTareWeightViewModel",
				vm => vm.PreTareWeightViewModel);
			TypeDescriptor.MapProperty(
				"AutomaticTareThresholdViewModel",
				vm => vm.AutomaticTareThresholdViewModel);
			TypeDescriptor.MapProperty(
				"AutomaticZeroThresholdViewModel",
				vm => vm.AutomaticZeroThresholdViewModel);
			TypeDescriptor.MapProperty(
				"AutomaticResultThresholdViewModel",
				vm => vm.AutomaticResultThresholdViewModel);
			TypeDescriptor.MapProperty(
				"StatisticsViewModel",
				vm => vm.StatisticsViewModel);
			// The result-ID mappings follow a fixed pattern for slots 1, 2 and 3: count, presence,
			// option presence, mode, option and default label. Adding a fourth slot would need
			// entries in each group, plus the two-way name and default mappings and the mode and
			// option commands further down.
			TypeDescriptor.MapProperty(
				"ResultIdCount",
				vm => vm.ResultIdCount);
			TypeDescriptor.MapProperty(
				"HasResultId1",
				vm => vm.HasResultId1);
			TypeDescriptor.MapProperty(
				"HasResultId2",
				vm => vm.HasResultId2);
			TypeDescriptor.MapProperty(
				"HasResultId3",
				vm => vm.HasResultId3);
			TypeDescriptor.MapProperty(
				"HasResultId1Option",
				vm => vm.HasResultId1Option);
			TypeDescriptor.MapProperty(
				"HasResultId2Option",
				vm => vm.HasResultId2Option);
			TypeDescriptor.MapProperty(
				"HasResultId3Option",
				vm => vm.HasResultId3Option);
			TypeDescriptor.MapProperty(
				"ResultIdMode1",
				vm => vm.ResultIdMode1);
			TypeDescriptor.MapProperty(
				"ResultIdMode2",
				vm => vm.ResultIdMode2);
			TypeDescriptor.MapProperty(
				"ResultIdMode3",
				vm => vm.ResultIdMode3);
			TypeDescriptor.MapProperty(
				"ResultId1Option",
				vm => vm.ResultId1Option);
			TypeDescriptor.MapProperty(
				"ResultId2Option",
				vm => vm.ResultId2Option);
			TypeDescriptor.MapProperty(
				"ResultId3Option",
				vm => vm.ResultId3Option);
			TypeDescriptor.MapProperty(
				"ResultIdDefaultLabel1",
				vm => vm.ResultIdDefaultLabel1);
			TypeDescriptor.MapProperty(
				"ResultIdDefaultLabel2",
				vm => vm.ResultIdDefaultLabel2);
			TypeDescriptor.MapProperty(
				"ResultIdDefaultLabel3",
				vm => vm.ResultIdDefaultLabel3);
			TypeDescriptor.MapProperty(
				"AreResultIdsDefinable",
				vm => vm.AreResultIdsDefinable);
			TypeDescriptor.MapProperty(
				"MethodIdentificationTaskIdsViewModel",
				vm => vm.MethodIdentificationTaskIdsViewModel);
			TypeDescriptor.MapProperty(
				"MethodAutomaticFeederConfigurationViewModel",
				vm => vm.MethodAutomaticFeederConfigurationViewModel);
			TypeDescriptor.MapProperty(
				"IsOnlyDataExportAvailable",
				vm => vm.IsOnlyDataExportAvailable);
			TypeDescriptor.MapProperty(
				"ProtocolAndExportViewModel",
				vm => vm.ProtocolAndExportViewModel);
			// This is the one getter that reads through another view model. It returns
			// ProtocolAndExportViewModel.ProtocolConfigurationViewModel on each read, so the value
			// follows whatever object ProtocolAndExportViewModel holds at that moment.
			TypeDescriptor.MapProperty(
				"ProtocolConfigurationViewModel",
				vm => vm.ProtocolAndExportViewModel.ProtocolConfigurationViewModel);
			TypeDescriptor.MapProperty(
				"LabelViewModel",
				vm => vm.LabelViewModel);
			TypeDescriptor.MapProperty(
				"LabelCuttingModeName",
				vm => vm.LabelCuttingModeName);
			// The two-way mappings begin here: each call adds a setter lambda that writes the
			// incoming value straight to the property. Any validation or change notification
			// therefore runs in the property setter itself, not in these lambdas.
			TypeDescriptor.MapProperty(
				"IsBaseConfigurationSelected",
				vm => vm.IsBaseConfigurationSelected,
				(vm, value) => vm.IsBaseConfigurationSelected = value);
			// These selection flags pair with the ShowSpecificConfigurationTab… flags above, one
			// for each of the same method kinds, so adding a method kind means adding both a Show…
			// and an IsSpecificConfigurationSelectedFor… mapping.
			TypeDescriptor.MapProperty(
				"IsSpecificConfigurationSelectedForSimpleFormulation",
				vm => vm.IsSpecificConfigurationSelectedForSimpleFormulation,
				(vm, value) => vm.IsSpecificConfigurationSelectedForSimpleFormulation = value);
			TypeDescriptor.MapProperty(
				"IsSpecificConfigurationSelectedForIntervalWeighing",
				vm => vm.IsSpecificConfigurationSelectedForIntervalWeighing,
				(vm, value) => vm.IsSpecificConfigurationSelectedForIntervalWeighing = value);
			TypeDescriptor.MapProperty(
				"IsSpecificConfigurationSelectedForTitration",
				vm => vm.IsSpecificConfigurationSelectedForTitration,
				(vm, value) => vm.IsSpecificConfigurationSelectedForTitration = value);
			TypeDescriptor.MapProperty(
				"IsSpecificConfigurationSelectedForDensityDetermination",
				vm => vm.IsSpecificConfigurationSelectedForDensityDetermination,
				(vm, value) => vm.IsSpecificConfigurationSelectedForDensityDetermination = value);
			TypeDescriptor.MapProperty(
				"IsSpecificConfigurationSelectedForAutomatedDosing",
				vm => vm.IsSpecificConfigurationSelectedForAutomatedDosing,
				(vm, value) => vm.IsSpecificConfigurationSelectedForAutomatedDosing = value);
			TypeDescriptor.MapProperty(
				"IsSpecificConfigurationSelectedForSolution",
				vm => vm.IsSpecificConfigurationSelectedForSolution,
				(vm, value) => vm.IsSpecificConfigurationSelectedForSolution = value);
			TypeDescriptor.MapProperty(
				"IsItemDefaultConfigurationSelected",
				vm => vm.IsItemDefaultConfigurationSelected,
				(vm, value) => vm.IsItemDefaultConfigurationSelected = value);
			// The remaining Is…Selected flags cover the item-default, template-editor, weighing,
			// automation, identification and print/export sections, and each of them is writable.
			TypeDescriptor.MapProperty(
				"IsItemTemplateEditorSelected",
				vm => vm.IsItemTemplateEditorSelected,
				(vm, value) => vm.IsItemTemplateEditorSelected = value);
			TypeDescriptor.MapProperty(
				"IsWeighingConfigurationSelected",
				vm => vm.IsWeighingConfigurationSelected,
				(vm, value) => vm.IsWeighingConfigurationSelected = value);
			TypeDescriptor.MapProperty(
				"IsAutomationConfigurationSelected",
				vm => vm.IsAutomationConfigurationSelected,
				(vm, value) => vm.IsAutomationConfigurationSelected = value);
			TypeDescriptor.MapProperty(
				"IsIdentificationSelected",
				vm => vm.IsIdentificationSelected,
				(vm, value) => vm.IsIdentificationSelected = value);
			TypeDescriptor.MapProperty(
				"IsPrintExportSelected",
				vm => vm.IsPrintExportSelected,
				(vm, value) => vm.IsPrintExportSelected = value);
			// From MethodName onward, apart from TareModeName, the two-way mappings carry the
			// method's editable settings rather than section selection.
			TypeDescriptor.MapProperty(
				"MethodName",
				vm => vm.MethodName,
				(vm, value) => vm.MethodName = value);
			TypeDescriptor.MapProperty(
				"Comment",
				vm => vm.Comment,
				(vm, value) => vm.Comment = value);
			TypeDescriptor.MapProperty(
				"IsMethodLocked",
				vm => vm.IsMethodLocked,
				(vm, value) => vm.IsMethodLocked = value);
			TypeDescriptor.MapProperty(
				"IsSmartTracEnabled",
				vm => vm.IsSmartTracEnabled,
				(vm, value) => vm.IsSmartTracEnabled = value);
			TypeDescriptor.MapProperty(
				"IsInfoUnitEnabled",
				vm => vm.IsInfoUnitEnabled,
				(vm, value) => vm.IsInfoUnitEnabled = value);
			TypeDescriptor.MapProperty(
				"IsCustomUnitEnabled",
				vm => vm.IsCustomUnitEnabled,
				(vm, value) => vm.IsCustomUnitEnabled = value);
			TypeDescriptor.MapProperty(
				"CustomUnitName",
				vm => vm.CustomUnitName,
				(vm, value) => vm.CustomUnitName = value);
			// The factor and readability are mapped with inferred types, so the descriptor reports
			// whatever types these properties are declared with.
			TypeDescriptor.MapProperty(
				"CustomUnitFactor",
				vm => vm.CustomUnitFactor,
				(vm, value) => vm.CustomUnitFactor = value);
			TypeDescriptor.MapProperty(
				"CustomUnitReadability",
				vm => vm.CustomUnitReadability,
				(vm, value) => vm.CustomUnitReadability = value);
			// Capture delay and duration can be written here, while the IsCaptureDelayEnabled,
			// IsCaptureDelayMandatory and IsCaptureDurationMandatory flags mapped earlier can only
			// be read.
			TypeDescriptor.MapProperty(
				"CaptureDelay",
				vm => vm.CaptureDelay,
				(vm, value) => vm.CaptureDelay = value);
			TypeDescriptor.MapProperty(
				"CaptureDuration",
				vm => vm.CaptureDuration,
				(vm, value) => vm.CaptureDuration = value);
			TypeDescriptor.MapProperty(
				"AutomaticZero",
				vm => vm.AutomaticZero,
				(vm, value) => vm.AutomaticZero = value);
			// TareModeName has a getter only, unlike the writable mappings around it. The value is
			// not written through the descriptor, and TareModeCommand is the command mapped for
			// tare mode below.
			TypeDescriptor.MapProperty(
				"TareModeName",
				vm => vm.TareModeName);
			// This writable flag pairs with the read-only IsAutomaticResultDefinable and
			// IsAutomaticResultChangeable flags mapped above.
			TypeDescriptor.MapProperty(
				"IsAutomaticResultEnabled",
				vm => vm.IsAutomaticResultEnabled,
				(vm, value) => vm.IsAutomaticResultEnabled = value);
			// The writable result-ID names and defaults cover slots 1 to 3, matching the read-only
			// result-ID flags, modes and labels mapped earlier.
			TypeDescriptor.MapProperty(
				"ResultIdName1",
				vm => vm.ResultIdName1,
				(vm, value) => vm.ResultIdName1 = value);
			TypeDescriptor.MapProperty(
				"ResultIdName2",
				vm => vm.ResultIdName2,
				(vm, value) => vm.ResultIdName2 = value);
			TypeDescriptor.MapProperty(
				"ResultIdName3",
				vm => vm.ResultIdName3,
				(vm, value) => vm.ResultIdName3 = value);
			TypeDescriptor.MapProperty(
				"ResultIdDefault1",
				vm => vm.ResultIdDefault1,
				(vm, value) => vm.ResultIdDefault1 = value);
			TypeDescriptor.MapProperty(
				"ResultIdDefault2",
				vm => vm.ResultIdDefault2,
				(vm, value) => vm.ResultIdDefault2 = value);
			TypeDescriptor.MapProperty(
				"ResultIdDefault3",
				vm => vm.ResultIdDefault3,
				(vm, value) => vm.ResultIdDefault3 = value);
			// Every command mapping from here to the end gives ICommand as the type argument. The
			// descriptor therefore exposes each one as ICommand, even if the property itself is
			// declared with a more specific command type. None of them has a setter.
			TypeDescriptor.MapProperty<ICommand>(
				"CancelCommand",
				vm => vm.CancelCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ConfirmCommand",
				vm => vm.ConfirmCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"TareModeCommand",
				vm => vm.TareModeCommand);
			// These are registered separately from CancelCommand and ConfirmCommand and use their
			// own names, so the view can bind the sub-page buttons apart from the main ones.
			TypeDescriptor.MapProperty<ICommand>(
				"CancelSubPageCommand",
				vm => vm.CancelSubPageCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ConfirmSubPageCommand",
				vm => vm.ConfirmSubPageCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"EditTemplatesCommand",
				vm => vm.EditTemplatesCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"InfoUnitCommand",
				vm => vm.InfoUnitCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"CustomUnitFormulaCommand",
				vm => vm.CustomUnitFormulaCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ToleranceProfileCommand",
				vm => vm.ToleranceProfileCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"CaptureModeCommand",
				vm => vm.CaptureModeCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"BarcodeScannerDataDestinationCommand",
				vm => vm.BarcodeScannerDataDestinationCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"AutomaticResultTriggerCommand",
				vm => vm.AutomaticResultTriggerCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"WeightTriggerCommand",
				vm => vm.WeightTriggerCommand);
			// The count command and the per-slot mode and option commands mirror the
			// ResultIdCount, ResultIdMode and ResultIdOption values mapped above, one command for
			// each of slots 1 to 3.
			TypeDescriptor.MapProperty<ICommand>(
				"ResultIdCountCommand",
				vm => vm.ResultIdCountCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ResultIdMode1Command",
				vm => vm.ResultIdMode1Command);
			TypeDescriptor.MapProperty<ICommand>(
				"ResultIdMode2Command",
				vm => vm.ResultIdMode2Command);
			TypeDescriptor.MapProperty<ICommand>(
				"ResultIdMode3Command",
				vm => vm.ResultIdMode3Command);
			TypeDescriptor.MapProperty<ICommand>(
				"ResultId1OptionCommand",
				vm => vm.ResultId1OptionCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ResultId2OptionCommand",
				vm => vm.ResultId2OptionCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ResultId3OptionCommand",
				vm => vm.ResultId3OptionCommand);
			// The protocol/export and the two label commands are mapped beside the read-only
			// ProtocolAndExportViewModel and LabelViewModel properties registered earlier.
			TypeDescriptor.MapProperty<ICommand>(
				"ShowProtocolAndExportCommand",
				vm => vm.ShowProtocolAndExportCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ShowTaskLabelCommand",
				vm => vm.ShowTaskLabelCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"ShowItemLabelCommand",
				vm => vm.ShowItemLabelCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"LabelCuttingModeCommand",
				vm => vm.LabelCuttingModeCommand);
			// These two commands are the last registrations. Because they run inside the static
			// constructor, they are in place before any instance exists.
			TypeDescriptor.MapProperty<ICommand>(
				"CustomUnitNameKeyboardOnShowCommand",
				vm => vm.CustomUnitNameKeyboardOnShowCommand);
			TypeDescriptor.MapProperty<ICommand>(
				"CustomUnitNameKeyboardHiddenCommand",
				vm => vm.CustomUnitNameKeyboardHiddenCommand);
		}
	}
}
