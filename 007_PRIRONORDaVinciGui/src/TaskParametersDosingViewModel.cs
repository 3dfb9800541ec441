/*
 * Drives the dosing panel of the task parameters view from whichever workflow the facade currently
 * exposes, preferring the item workflow over the sample changer workflow. When that workflow
 * implements the dosing head and precondition interfaces, the view model subscribes to its
 * ConnectionStatusChanged and PreconditionStateChanged events. It swaps these subscriptions
 * whenever either facade workflow changes. Every event is marshalled to the GUI thread and is
 * ignored after disposal. It then ends in UpdateProperties, which recomputes the instruction flags
 * and fills three substance display slots under ServiceLock. Computed properties such as
 * AttachDosingHeadText are evaluated in their getters and announced by name after each update.
 */
using JetBrains.Annotations;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Abstract base for dosing task parameter views. Derived view models register their bindings
  /// through MapTaskParametersDosingViewModelProperties and inherit the workflow tracking and
  /// substance slot logic.
  /// </summary>
  public abstract class TaskParametersDosingViewModel : TaskParametersViewModel
  {
    #region Fields

    /// <summary>
    /// Backing fields for the two instruction flags; their setters also raise ShowInstruction
    /// because that property is derived from both.
    /// </summary>
    private bool _showAttachDosingHeadInstruction;
    private bool _showPlaceContainerAndTareInstruction;

    /// <summary>
    /// Slot 0 of the substance display. SetSubstanceDataFields writes its label and value, while
    /// its two validity flags are set only by UpdateSubstanceNameProperties.
    /// </summary>
    private string _substanceNameLabel;
    private string _substanceNameValue;
    private bool _isSubstanceNameValid;
    private bool _isSubstanceNameNotDefined;
    /// <summary>
    /// Slots 1 and 2 of the substance display, each holding a label, a value and a validity flag
    /// written together by SetSubstanceDataFields.
    /// </summary>
    private string _substanceData2Label;
    private string _substanceData2Value;
    private bool _isSubstanceData2ValueValid;
    private string _substanceData3Label;
    private string _substanceData3Value;
    private bool _isSubstanceData3ValueValid;

    /// <summary>
    /// The workflow objects this instance is currently subscribed to, kept so the handlers can be
    /// detached on a workflow change or on release. Both fields usually point to the same workflow
    /// object, seen through two interfaces.
    /// </summary>
    private IDosingHeadInformationProvider _connectionStatusChangedEventSource;
    private IDosingWorkflowPreconditionStateProvider _preconditionStateChangedEventSource;

    #endregion

    #region Factory

    /// <summary>
    /// Registers the base properties first, then each dosing property by name. The names must match
    /// the strings passed to OnPropertyChanged, or the binding will not refresh.
    /// </summary>
    protected static void MapTaskParametersDosingViewModelProperties<TDescribed>(ITypeDescriptor<TDescribed> typeDescriptor)
      where TDescribed : TaskParametersDosingViewModel
    {
      MapProperties(typeDescriptor);
      typeDescriptor.MapProperty(
        "ShowInstruction",
        (TDescribed vm) => vm.ShowInstruction);
      typeDescriptor.MapProperty(
        "ShowAttachDosingHeadInstruction",
        (TDescribed vm) => vm.ShowAttachDosingHeadInstruction);
      typeDescriptor.MapProperty(
        "AttachDosingHeadText",
        (TDescribed vm) => vm.AttachDosingHeadText);
      typeDescriptor.MapProperty(
        "ShowPlaceContainerAndTareInstruction",
        (TDescribed vm) => vm.ShowPlaceContainerAndTareInstruction);
      typeDescriptor.MapProperty(
        "PlaceContainerAndTareText1",
        (TDescribed vm) => vm.PlaceContainerAndTareText1);
      typeDescriptor.MapProperty(
        "PlaceContainerAndTareText2",
        (TDescribed vm) => vm.PlaceContainerAndTareText2);
      typeDescriptor.MapProperty(
        "IsSampleChangerReadyToPlaceVessels",
        (TDescribed vm) => vm.IsSampleChangerReadyToPlaceVessels);
      typeDescriptor.MapProperty(
        "DosingHeadDataInvalid",
        (TDescribed vm) => vm.DosingHeadDataInvalid);
      typeDescriptor.MapProperty(
        "IsDosingHeadDataReading",
        (TDescribed vm) => vm.IsDosingHeadDataReading);
      typeDescriptor.MapProperty(
        "IsDosingHeadDataRead",
        (TDescribed vm) => vm.IsDosingHeadDataRead);
      typeDescriptor.MapProperty(
        "SubstanceNameLabel",
        (TDescribed vm) => vm.SubstanceNameLabel);
      typeDescriptor.MapProperty(
        "SubstanceNameValue",
        (TDescribed vm) => vm.SubstanceNameValue);
      typeDescriptor.MapProperty(
        "IsSubstanceNameValid",
        (TDescribed vm) => vm.IsSubstanceNameValid);
      typeDescriptor.MapProperty(
        "IsSubstanceNameNotDefined",
        (TDescribed vm) => vm.IsSubstanceNameNotDefined);
      typeDescriptor.MapProperty(
        "SubstanceData2Label",
        (TDescribed vm) => vm.SubstanceData2Label);
      typeDescriptor.MapProperty(
        "SubstanceData2Value",
        (TDescribed vm) => vm.SubstanceData2Value);
      typeDescriptor.MapProperty(
        "IsSubstanceData2ValueValid",
        (TDescribed vm) => vm.IsSubstanceData2ValueValid);
      typeDescriptor.MapProperty(
        "SubstanceData3Label",
        (TDescribed vm) => vm.SubstanceData3Label);
      typeDescriptor.MapProperty(
        "SubstanceData3Value",
        (TDescribed vm) => vm.SubstanceData3Value);
      typeDescriptor.MapProperty(
        "IsSubstanceData3ValueValid",
        (TDescribed vm) => vm.IsSubstanceData3ValueValid);
    }

    #endregion

    #region Constructors

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "FillSubstanceDataFields with true does not call overridable")]
    protected TaskParametersDosingViewModel(
      [NotNull] IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
      [NotNull] ILocalization localization,
      [NotNull] ITypeDescriptor typeDescriptor)
      : base(weighingTaskApplicationFacade, localization, typeDescriptor)
    {
      // Both subscriptions are removed again in ReleaseResources.
      WeighingTaskApplicationFacade.CurrentItemWorkflowChanged += OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged;
      WeighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged += OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged;

      // Attaches to the workflow already present at construction, so the view is correct before
      // any change event arrives.
      UpdateWorkflowEventSource();
    }

    #endregion

    #region Eventing

    /// <summary>
    /// Returns the current workflow as a dosing head provider, or null when there is no workflow or
    /// it does not implement the interface.
    /// </summary>
    private IDosingHeadInformationProvider GetDosingHeadInformationProvider()
    {
      object provider = GetWorkflowInformationProvider();
      return provider as IDosingHeadInformationProvider;
    }

    /// <summary>
    /// Same lookup as GetDosingHeadInformationProvider, seen through the precondition interface;
    /// null on no workflow or no implementation.
    /// </summary>
    private IDosingWorkflowPreconditionStateProvider GetDosingWorkflowPreconditionStateProvider()
    {
      object provider = GetWorkflowInformationProvider();
      return provider as IDosingWorkflowPreconditionStateProvider;
    }

    /// <summary>
    /// Callers read the facade's workflows under ServiceLock. The item workflow wins when both are
    /// set, and null means no workflow is active.
    /// </summary>
    private object GetWorkflowInformationProvider()
    {
      if (WeighingTaskApplicationFacade.CurrentItemWorkflow != null)
      {
        return WeighingTaskApplicationFacade.CurrentItemWorkflow;
      }

      if (WeighingTaskApplicationFacade.CurrentSampleChangerWorkflow != null)
      {
        return WeighingTaskApplicationFacade.CurrentSampleChangerWorkflow;
      }

      return null;
    }

    /// <summary>
    /// Handlers re-invoke themselves through GuiWorker.DoTask when raised off the GUI thread.
    /// IsDisposed is checked only once the call runs on the GUI thread, so a call queued before
    /// disposal does nothing.
    /// </summary>
    private void OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged(object sender, EventArgs e)
    {
      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged(sender, e));
        return;
      }

      if (IsDisposed)
      {
        return;
      }

      UpdateWorkflowEventSource();
    }

    private void OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged(object sender, EventArgs e)
    {
      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged(sender, e));
        return;
      }

      if (IsDisposed)
      {
        return;
      }

      UpdateWorkflowEventSource();
    }

    /// <summary>
    /// Resolves the provider under the lock, then rewires the subscriptions outside it. Each old
    /// source is detached before the new one is attached, so handlers never pile up. If the
    /// workflow is unchanged, the unsubscribe and resubscribe leave exactly one subscription.
    /// </summary>
    private void UpdateWorkflowEventSource()
    {
      object provider;
      using (new LockScope(ServiceLock.Instance))
      {
        provider = GetWorkflowInformationProvider();
      }

      if (_connectionStatusChangedEventSource != null)
      {
        _connectionStatusChangedEventSource.ConnectionStatusChanged -= OnConnectionStatusChanged;
      }

      _connectionStatusChangedEventSource = provider as IDosingHeadInformationProvider;
      if (_connectionStatusChangedEventSource != null)
      {
        _connectionStatusChangedEventSource.ConnectionStatusChanged += OnConnectionStatusChanged;
      }

      if (_preconditionStateChangedEventSource != null)
      {
        _preconditionStateChangedEventSource.PreconditionStateChanged -= OnPreconditionStateChanged;
      }

      _preconditionStateChangedEventSource = provider as IDosingWorkflowPreconditionStateProvider;
      if (_preconditionStateChangedEventSource != null)
      {
        _preconditionStateChangedEventSource.PreconditionStateChanged += OnPreconditionStateChanged;
      }

      // Recomputes the whole panel for the new, possibly null, workflow.
      UpdateProperties();
    }

    private void OnConnectionStatusChanged(object sender, EventArgs e)
    {
      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(() => OnConnectionStatusChanged(sender, e));
        return;
      }

      if (IsDisposed)
      {
        return;
      }

      UpdateProperties();
    }

    /// <summary>
    /// The state change arguments are not inspected; any precondition change triggers a full
    /// recompute.
    /// </summary>
    private void OnPreconditionStateChanged(object sender, StateChangedEventArgs<DosingWorkflowPreconditionState> stateChangedEventArgs)
    {
      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(() => OnPreconditionStateChanged(sender, stateChangedEventArgs));
        return;
      }

      if (IsDisposed)
      {
        return;
      }

      UpdateProperties();
    }

    /// <summary>
    /// Central recompute, done under ServiceLock. With no dosing provider, all flags go false and
    /// SubstanceData is cleared. Otherwise the flags are derived from the provider's connection and
    /// precondition state. The computed properties are then announced unconditionally, because
    /// their getters read live state and have no setter to raise them.
    /// </summary>
    private void UpdateProperties()
    {
      IDosingHeadInformationProvider dosingHeadInformationProvider;
      using (new LockScope(ServiceLock.Instance))
      {
        dosingHeadInformationProvider = GetDosingHeadInformationProvider();
        if (dosingHeadInformationProvider == null)
        {
          IsDosingHeadDataReading = false;
          ShowAttachDosingHeadInstruction = false;
          ShowPlaceContainerAndTareInstruction = false;
          SubstanceData = null;
        }
        else
        {
          // Set directly on the auto-property; its change is announced at the end of this method
          // together with IsDosingHeadDataRead.
          IsDosingHeadDataReading = dosingHeadInformationProvider.ConnectionStatus.IsDosingHeadDataReading;

          // Example: not reading, and a connected head of the required type with a valid substance
          // name. This gives false unless the solution item workflow sits in AttachLiquidHead or
          // AttachPowderHead, which forces the attach instruction anyway.
          ShowAttachDosingHeadInstruction =
            !IsDosingHeadDataReading // Don't show in data processing mode
            && (!IsDosingHeadTypeAndSubstanceNameAsRequired(dosingHeadInformationProvider)
                || IsSolutionInStateWaitingForDosingHead(dosingHeadInformationProvider)); // Show for solution workflow with VialTransferByHand

          // The two instructions are mutually exclusive. The place container instruction appears
          // only for a manual solute in PressStartAndThenPlacePowderVessel, and only while the
          // attach instruction is hidden.
          ShowPlaceContainerAndTareInstruction =
            !IsDosingHeadDataReading // Don't show in data processing mode
            && !ShowAttachDosingHeadInstruction // In case of solution part 1 with VialTransferByHand: show "place vial" action only after "press start" action completed
            && IsSolutionInStateWaitingForContainerPlacedConfirmation(dosingHeadInformationProvider);

          // While the head data is being read, the slots keep whatever was displayed before.
          if (!IsDosingHeadDataReading)
          {
            UpdateSubstanceData(dosingHeadInformationProvider.CurrentSubstanceData);
          }
        }
      }

      OnPropertyChanged("AttachDosingHeadText");
      OnPropertyChanged("IsSampleChangerReadyToPlaceVessels");
      OnPropertyChanged("DosingHeadDataInvalid");
      OnPropertyChanged("IsDosingHeadDataReading");
      OnPropertyChanged("IsDosingHeadDataRead");
    }

    /// <summary>
    /// True only for a solution item workflow in one of the two attach-head states; false for any
    /// other workflow type.
    /// </summary>
    private static bool IsSolutionInStateWaitingForDosingHead(IDosingHeadInformationProvider dosingHeadInformationProvider)
    {
      ISolutionWeighingItemWorkflow solutionWeighingItemWorkflow = dosingHeadInformationProvider as ISolutionWeighingItemWorkflow;
      if (solutionWeighingItemWorkflow == null)
      {
        return false;
      }

      SolutionWeighingItemWorkflowState workflowState = solutionWeighingItemWorkflow.State;
      bool stateWaitingForDosingHead =
        workflowState == SolutionWeighingItemWorkflowState.AttachLiquidHead
        || workflowState == SolutionWeighingItemWorkflowState.AttachPowderHead;
      return stateWaitingForDosingHead;
    }

    /// <summary>
    /// True only for a solution item workflow with a manual solute in state
    /// PressStartAndThenPlacePowderVessel.
    /// </summary>
    private static bool IsSolutionInStateWaitingForContainerPlacedConfirmation(IDosingHeadInformationProvider dosingHeadInformationProvider)
    {
      ISolutionWeighingItemWorkflow solutionWeighingItemWorkflow = dosingHeadInformationProvider as ISolutionWeighingItemWorkflow;
      if ((solutionWeighingItemWorkflow == null) || !solutionWeighingItemWorkflow.IsManualSolute)
      {
        return false;
      }

      return (solutionWeighingItemWorkflow.State == SolutionWeighingItemWorkflowState.PressStartAndThenPlacePowderVessel);
    }

    /// <summary>
    /// True when a head is connected, has substance data and is of the required type, and its
    /// substance name is either empty (anonymous head) or valid. Any missing piece returns false.
    /// The precondition provider is dereferenced without a null check, so the current workflow is
    /// expected to implement both dosing interfaces.
    /// </summary>
    private bool IsDosingHeadTypeAndSubstanceNameAsRequired(IDosingHeadInformationProvider dosingHeadInformationProvider)
    {
      if ((dosingHeadInformationProvider != null)
          && dosingHeadInformationProvider.ConnectionStatus.IsDosingHeadConnected
          && (dosingHeadInformationProvider.CurrentSubstanceData != null))
      {
        IDosingWorkflowPreconditionStateProvider dosingWorkflowPreconditionStateProvider = GetDosingWorkflowPreconditionStateProvider();
        if (!dosingWorkflowPreconditionStateProvider.PreconditionState.IsRequiredHeadTypeConnected)
        {
          // Different Head type connected than expected - no matter if also a substance name needed or not 
          return false;
        }

        if (string.IsNullOrEmpty(dosingHeadInformationProvider.CurrentSubstanceData.SubstanceName))
        {
          // Don't show in case of anonymous head, because the information is then displayed in the instruction Formatted memo
          return true;
        }

        if (dosingWorkflowPreconditionStateProvider.PreconditionState.IsSubstanceNameValid)
        {
          return true;
        }
      }

      return false;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Has no backing field; its change is raised by either instruction setter.
    /// </summary>
    public bool ShowInstruction
    {
      get { return ShowAttachDosingHeadInstruction || ShowPlaceContainerAndTareInstruction; }
    }

    /// <summary>
    /// The setter is private and only UpdateProperties assigns it; it raises both its own name and
    /// ShowInstruction, and only on an actual change.
    /// </summary>
    public bool ShowAttachDosingHeadInstruction
    {
      get { return _showAttachDosingHeadInstruction; }
      private set
      {
        if (_showAttachDosingHeadInstruction != value)
        {
          _showAttachDosingHeadInstruction = value;
          OnPropertyChanged("ShowAttachDosingHeadInstruction");
          OnPropertyChanged("ShowInstruction");
        }
      }
    }

    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ShowPlace")]
    public bool ShowPlaceContainerAndTareInstruction
    {
      get { return _showPlaceContainerAndTareInstruction; }
      private set
      {
        if (_showPlaceContainerAndTareInstruction != value)
        {
          _showPlaceContainerAndTareInstruction = value;
          OnPropertyChanged("ShowPlaceContainerAndTareInstruction");
          OnPropertyChanged("ShowInstruction");
        }
      }
    }

    /// <summary>
    /// The localized OK work-action label is formatted into the instruction text;
    /// PlaceContainerAndTareText2 does the same with the add-result label.
    /// </summary>
    public string PlaceContainerAndTareText1
    {
      get { return Localization.Translate("{TaskParametersPlaceContainerAndTareText1}", Localization.Translate("{GlobalWorkactionOk}")); }
    }

    public string PlaceContainerAndTareText2
    {
      get { return Localization.Translate("{TaskParametersPlaceContainerAndTareText2}", Localization.Translate("{TaskProtocolWorkActionAddResult}")); }
    }

    /// <summary>
    /// Written by UpdateSubstanceData, or set to null by UpdateProperties when no dosing provider
    /// exists; IsDosingHeadDataRead depends on it.
    /// </summary>
    public DosingHeadSubstanceData SubstanceData { get; private set; }

    /// <summary>
    /// Returns an empty string when there is no precondition provider or no validation target. A
    /// solution workflow gets component-specific text: component 1 is dosing head wording,
    /// component 2 is liquid head wording. A non-solution workflow gets the generic text. Each case
    /// has a variant with the substance name when the target names one.
    /// </summary>
    public string AttachDosingHeadText
    {
      get
      {
        using (new LockScope(ServiceLock.Instance))
        {
          IDosingWorkflowPreconditionStateProvider dosingWorkflowPreconditionStateProvider =
            GetDosingWorkflowPreconditionStateProvider();
          if (dosingWorkflowPreconditionStateProvider != null)
          {
            DosingValidationTarget validationTarget = dosingWorkflowPreconditionStateProvider.ValidationTarget;
            if (validationTarget != null)
            {
              string substanceName = validationTarget.SubstanceName;
              bool substanceNameEmpty = string.IsNullOrEmpty(substanceName);
              bool isSolution = IsSolution(dosingWorkflowPreconditionStateProvider);
              if (isSolution)
              {
                Component component = GetSolutionComponent(dosingWorkflowPreconditionStateProvider);
                switch (component)
                {
                  case Component.FirstComponent:
                    return substanceNameEmpty
                      ? Localization.Translate("{TaskParametersAttachDosingHeadForComponent1}")
                      : Localization.Translate("{TaskParametersAttachDosingHeadForComponent1WithSubstance}", substanceName);
                  case Component.SecondComponent:
                    return substanceNameEmpty
                      ? Localization.Translate("{TaskParametersAttachLiquidHeadForComponent2}")
                      : Localization.Translate("{TaskParametersAttachLiquidHeadForComponent2WithSubstance}", substanceName);
                  default:
                    // Reached only if GetSolutionComponent reports a component other than first or
                    // second.
                    string message = string.Format(CultureInfo.InvariantCulture, "Unexpected component: {0}", component);
                    throw new InvalidOperationException(message);
                }
              }
              else
              {
                return substanceNameEmpty
                  ? Localization.Translate("{TaskParametersAttachDosingHead}")
                  : Localization.Translate("{TaskParametersAttachDosingHeadWithSubstance}", substanceName);
              }
            }
          }
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// A workflow counts as a solution when it is either the solution sample changer workflow or
    /// the solution item workflow.
    /// </summary>
    private static bool IsSolution(IDosingWorkflowPreconditionStateProvider dosingWorkflowPreconditionStateProvider)
    {
      bool isSolution = (dosingWorkflowPreconditionStateProvider is ISolutionWorkflow) ||
                        (dosingWorkflowPreconditionStateProvider is ISolutionWeighingItemWorkflow);
      return isSolution;
    }

    /// <summary>
    /// For the item workflow, a manual solute always maps to the second component. Otherwise
    /// PreWeighing and Solute map to the first component and Solvent to the second, and any other
    /// part throws. The sample changer workflow reports its component from its state. Any other
    /// workflow type throws.
    /// </summary>
    private static Component GetSolutionComponent(IDosingWorkflowPreconditionStateProvider dosingWorkflowPreconditionStateProvider)
    {
      ISolutionWeighingItemWorkflow solutionWeighingItemWorkflow = dosingWorkflowPreconditionStateProvider as ISolutionWeighingItemWorkflow;
      if (solutionWeighingItemWorkflow != null)
      {
        if (solutionWeighingItemWorkflow.IsManualSolute)
        {
          return Component.SecondComponent;
        }

        switch (solutionWeighingItemWorkflow.SolutionPart)
        {
          case SolutionPart.PreWeighing:
          case SolutionPart.Solute:
          {
            return Component.FirstComponent;
          }

          case SolutionPart.Solvent:
          {
            return Component.SecondComponent;
          }

          default:
          {
            string message = string.Format(CultureInfo.InvariantCulture, "Unexpected solution part: {0}", solutionWeighingItemWorkflow.SolutionPart);
            throw new InvalidOperationException(message);
          }
        }
      }

      ISolutionWorkflow solutionWorkflow = dosingWorkflowPreconditionStateProvider as ISolutionWorkflow;
      if (solutionWorkflow != null)
      {
        return solutionWorkflow.WorkflowState.Component;
      }

      throw new InvalidOperationException("Unexpected dosing workflow");
    }

    /// <summary>
    /// True only for a solution sample changer workflow that is preparing its run and has
    /// CurrentSample equal to 0.
    /// </summary>
    public bool IsSampleChangerReadyToPlaceVessels
    {
      get
      {
        using (new LockScope(ServiceLock.Instance))
        {
          // A sample changer workflow that is not a solution workflow casts to null, so the
          // property is false.
          ISolutionWorkflow solutionSampleChangerWorkflow = WeighingTaskApplicationFacade.CurrentSampleChangerWorkflow as ISolutionWorkflow;
          if ((solutionSampleChangerWorkflow != null) &&
              (solutionSampleChangerWorkflow.WorkflowState != null) &&
              (solutionSampleChangerWorkflow.WorkflowState.WorkflowState == SolutionWorkflowState.Preparing) &&
              (solutionSampleChangerWorkflow.WorkflowState.CurrentSample == 0))
          {
            return true;
          }

          return false;
        }
      }
    }

    /// <summary>
    /// True when the precondition state reports invalid head data, an incompatible data version or
    /// corrupt data. False when no precondition provider exists.
    /// </summary>
    public bool DosingHeadDataInvalid
    {
      get
      {
        using (new LockScope(ServiceLock.Instance))
        {
          IDosingWorkflowPreconditionStateProvider dosingWorkflowPreconditionStateProvider =
            GetDosingWorkflowPreconditionStateProvider();
          if (dosingWorkflowPreconditionStateProvider != null)
          {
            return !dosingWorkflowPreconditionStateProvider.PreconditionState.IsDosingHeadDataValid
                    || !dosingWorkflowPreconditionStateProvider.PreconditionState.IsDataVersionCompatible
                    || dosingWorkflowPreconditionStateProvider.PreconditionState.IsDosingHeadDataCorrupt;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Assigned only in UpdateProperties, which raises its change explicitly.
    /// </summary>
    public bool IsDosingHeadDataReading { get; private set; }

    /// <summary>
    /// Example: reading finished and substance data present gives true; still reading, or no data,
    /// gives false.
    /// </summary>
    public bool IsDosingHeadDataRead
    {
      get { return !IsDosingHeadDataReading && (SubstanceData != null); }
    }

    /// <summary>
    /// Each slot setter raises PropertyChanged only when the value actually changes, so repeated
    /// recomputes with equal data stay quiet.
    /// </summary>
    public string SubstanceNameLabel
    {
      get { return _substanceNameLabel; }

      private set
      {
        if (_substanceNameLabel != value)
        {
          _substanceNameLabel = value;
          OnPropertyChanged("SubstanceNameLabel");
        }
      }
    }

    public string SubstanceNameValue
    {
      get { return _substanceNameValue; }

      private set
      {
        if (_substanceNameValue != value)
        {
          _substanceNameValue = value;
          OnPropertyChanged("SubstanceNameValue");
        }
      }
    }

    /// <summary>
    /// Set by UpdateSubstanceNameProperties or reset to true when the substance data is null; never
    /// by SetSubstanceDataFields.
    /// </summary>
    public bool IsSubstanceNameValid
    {
      get { return _isSubstanceNameValid; }

      private set
      {
        if (value != _isSubstanceNameValid)
        {
          _isSubstanceNameValid = value;
          OnPropertyChanged("IsSubstanceNameValid");
        }
      }
    }

    /// <summary>
    /// True when the head carries no substance name, or when there is no substance data at all.
    /// </summary>
    public bool IsSubstanceNameNotDefined
    {
      get { return _isSubstanceNameNotDefined; }

      private set
      {
        if (value != _isSubstanceNameNotDefined)
        {
          _isSubstanceNameNotDefined = value;
          OnPropertyChanged("IsSubstanceNameNotDefined");
        }
      }
    }

    public string SubstanceData2Label
    {
      get { return _substanceData2Label; }

      private set
      {
        if (_substanceData2Label != value)
        {
          _substanceData2Label = value;
          OnPropertyChanged("SubstanceData2Label");
        }
      }
    }

    public string SubstanceData2Value
    {
      get { return _substanceData2Value; }

      private set
      {
        if (_substanceData2Value != value)
        {
          _substanceData2Value = value;
          OnPropertyChanged("SubstanceData2Value");
        }
      }
    }

    public bool IsSubstanceData2ValueValid
    {
      get { return _isSubstanceData2ValueValid; }

      private set
      {
        if (value != _isSubstanceData2ValueValid)
        {
          _isSubstanceData2ValueValid = value;
          OnPropertyChanged("IsSubstanceData2ValueValid");
        }
      }
    }

    public string SubstanceData3Label
    {
      get { return _substanceData3Label; }

      private set
      {
        if (_substanceData3Label != value)
        {
          _substanceData3Label = value;
          OnPropertyChanged("SubstanceData3Label");
        }
      }
    }

    public string SubstanceData3Value
    {
      get { return _substanceData3Value; }

      private set
      {
        if (_substanceData3Value != value)
        {
          _substanceData3Value = value;
          OnPropertyChanged("SubstanceData3Value");
        }
      }
    }

    public bool IsSubstanceData3ValueValid
    {
      get { return _isSubstanceData3ValueValid; }

      private set
      {
        if (value != _isSubstanceData3ValueValid)
        {
          _isSubstanceData3ValueValid = value;
          OnPropertyChanged("IsSubstanceData3ValueValid");
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// A label refresh reuses the full recompute, so localized texts and slot labels are
    /// retranslated together.
    /// </summary>
    protected override void OnUpdateAllParameterLabelTexts()
    {
      UpdateProperties();
    }

    /// <summary>
    /// Dosing tasks keep no per-item parameter states, so this override does nothing.
    /// </summary>
    protected override void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState)
    {
    }

    /// <summary>
    /// No dosing parameter is shown on the small display.
    /// </summary>
    protected override int OnEvaluateImportantParametersCountForSmallDisplay()
    {
      return 0;
    }

    /// <summary>
    /// Also marshals to the GUI thread, re-checking disposal only before queueing. A non-null value
    /// fills the slots. A null value blanks every slot, marks each as valid and flags the substance
    /// name as not defined.
    /// </summary>
    private void UpdateSubstanceData(DosingHeadSubstanceData substanceData)
    {
      if (IsDisposed)
      {
        return;
      }

      if (!GuiWorker.CheckAccess())
      {
        GuiWorker.DoTask(() => UpdateSubstanceData(substanceData));
        return;
      }

      SubstanceData = substanceData;

      if (substanceData != null)
      {
        FillSubstanceDataFields(substanceData);
      }
      else
      {
        SubstanceNameLabel = string.Empty;
        SubstanceNameValue = string.Empty;
        IsSubstanceNameValid = true;
        IsSubstanceNameNotDefined = true;
        SubstanceData2Label = string.Empty;
        SubstanceData2Value = string.Empty;
        IsSubstanceData2ValueValid = true;
        SubstanceData3Label = string.Empty;
        SubstanceData3Value = string.Empty;
        IsSubstanceData3ValueValid = true;
      }
    }

    /// <summary>
    /// Releases the base first, then detaches from the facade and both workflow sources. The fields
    /// are nulled so a late call to UpdateWorkflowEventSource does not detach twice.
    /// </summary>
    protected override void ReleaseResources()
    {
      base.ReleaseResources();

      WeighingTaskApplicationFacade.CurrentItemWorkflowChanged -= OnWeighingTaskApplicationFacadeCurrentItemWorkflowChanged;
      WeighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged -= OnWeighingTaskApplicationFacadeCurrentSampleChangerWorkflowChanged;
      if (_connectionStatusChangedEventSource != null)
      {
        _connectionStatusChangedEventSource.ConnectionStatusChanged -= OnConnectionStatusChanged;
        _connectionStatusChangedEventSource = null;
      }

      if (_preconditionStateChangedEventSource != null)
      {
        _preconditionStateChangedEventSource.PreconditionStateChanged -= OnPreconditionStateChanged;
        _preconditionStateChangedEventSource = null;
      }
    }

    /// <summary>
    /// Builds candidate rows, sorts them and writes at most three into the slots. The substance
    /// name row is always present and required. Each other row appears only when the head has that
    /// data, and is required when its validation fails. Example: Id1 set, expiry valid, quantity
    /// invalid, dosing limit present and valid. This sorts to name, remaining quantity, custom,
    /// expiry date, remaining dosages, so the slots show name, quantity and custom.
    /// </summary>
    private void FillSubstanceDataFields(DosingHeadSubstanceData dosingHeadSubstanceData)
    {
      PowderDosingHeadSubstanceData powderDosingHeadSubstanceData = dosingHeadSubstanceData as PowderDosingHeadSubstanceData;

      const int maxSubstanceDataAreaCount = 3;
      DosingWorkflowPreconditionState dosingWorkflowPreconditionState;
      using (new LockScope(ServiceLock.Instance))
      {
        IDosingWorkflowPreconditionStateProvider dosingWorkflowPreconditionStateProvider = GetDosingWorkflowPreconditionStateProvider();
        // No null check here; the current workflow is expected to provide precondition state
        // whenever substance data exists.
        dosingWorkflowPreconditionState = dosingWorkflowPreconditionStateProvider.PreconditionState;
      }

      List<FieldEntry> entriesToUse = new List<FieldEntry>
                                        {
                                          new FieldEntry(Field.SubstanceName, required: true)
                                        };

      if (!string.IsNullOrEmpty(dosingHeadSubstanceData.Id1Value))
      {
        entriesToUse.Add(new FieldEntry(Field.Custom, required: false));
      }

      // DateTime.MinValue is treated as no expiry date, so no row is added.
      if (dosingHeadSubstanceData.ExpiryDate != DateTime.MinValue)
      {
        entriesToUse.Add(new FieldEntry(Field.ExpiryDate, required: !dosingWorkflowPreconditionState.IsExpiryDateValid));
      }

      // A filled-up quantity of zero means the head has no quantity to show.
      if (dosingHeadSubstanceData.FilledUpQuantity != 0)
      {
        entriesToUse.Add(new FieldEntry(Field.RemainingQuantity, required: !dosingWorkflowPreconditionState.IsRemainingQuantityValid));
      }

      // Only powder heads with a positive dosing limit get a remaining dosages row.
      if ((powderDosingHeadSubstanceData != null) && (powderDosingHeadSubstanceData.DosingLimit > 0))
      {
        entriesToUse.Add(new FieldEntry(Field.RemainingDosages, required: !dosingWorkflowPreconditionState.IsDosingLimitValid));
      }

      // Because SubstanceName is required and has the lowest enum value, it always sorts first and
      // lands in slot 0.
      entriesToUse.Sort(RequiredBeforeFieldOrder);

      int usedDataField = 0;
      foreach (FieldEntry fieldEntry in entriesToUse)
      {
        switch (fieldEntry.Field)
        {
          case Field.SubstanceName:
            {
              SetSubstanceDataFields(
              usedDataField,
              Localization.Translate("{AutomatedDosingTaskInfoSubstanceLabel}"),
              string.IsNullOrEmpty(dosingHeadSubstanceData.SubstanceName) ?
                Localization.Translate("{GlobalValueNotDefined}") :
                dosingHeadSubstanceData.SubstanceName,
              dosingWorkflowPreconditionState.IsSubstanceNameValid);
              UpdateSubstanceNameProperties(dosingWorkflowPreconditionState.IsSubstanceNameValid, dosingHeadSubstanceData.SubstanceName);
            }

            break;
          case Field.Custom:
            SetSubstanceDataFields(
              usedDataField,
              dosingHeadSubstanceData.Id1Name,
              dosingHeadSubstanceData.Id1Value,
              true);
            break;
          case Field.ExpiryDate:
            SetSubstanceDataFields(
              usedDataField,
              Localization.Translate("{AutomatedDosingTaskInfoExpiryDateLabel}"),
              dosingHeadSubstanceData.ExpiryDate.ToDateString(),
              dosingWorkflowPreconditionState.IsExpiryDateValid);
            break;
          case Field.RemainingQuantity:
            SetSubstanceDataFields(
              usedDataField,
              Localization.Translate("{AutomatedDosingTaskInfoRemainingQuantityLabel}"),
              dosingHeadSubstanceData.RemainingQuantityWithUnit.GetFormattedWeightWithoutTrailingZeroes(),
              dosingWorkflowPreconditionState.IsRemainingQuantityValid);
            break;
          case Field.RemainingDosages:
            // Shows 0 when the head is not a powder head or the remaining dosages value is null.
            uint displayedValue = (powderDosingHeadSubstanceData != null) && (powderDosingHeadSubstanceData.RemainingDosages != null) ?
              (uint)powderDosingHeadSubstanceData.RemainingDosages :
              0;

            SetSubstanceDataFields(
              usedDataField,
              Localization.Translate("{AutomatedDosingTaskInfoRemainingDosagesLabel}"),
              displayedValue.ToString(CultureInfo.InvariantCulture),
              dosingWorkflowPreconditionState.IsDosingLimitValid);
            break;
          default:
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "fieldEntry.Field: {0}", fieldEntry.Field));
        }

        usedDataField++;

        // Rows beyond the third are dropped, which is why failing rows are sorted ahead of passing
        // ones.
        if (usedDataField >= maxSubstanceDataAreaCount)
        {
          break;
        }
      }

      // Blanks unused slots so values left by a previous head disappear; when all three are used
      // the loop does not run.
      for (int i = usedDataField; i < maxSubstanceDataAreaCount; i++)
      {
        SetSubstanceDataFields(i, string.Empty, string.Empty, true);
      }
    }

    /// <summary>
    /// Resets both flags, then sets exactly one at most. An empty name gives not defined true and
    /// valid false. Otherwise valid mirrors substanceNameValid, and not defined stays false.
    /// </summary>
    private void UpdateSubstanceNameProperties(bool substanceNameValid, string substanceName)
    {
      IsSubstanceNameValid = false;
      IsSubstanceNameNotDefined = false;

      if (string.IsNullOrEmpty(substanceName))
      {
        IsSubstanceNameNotDefined = true;
        return;
      }

      if (substanceNameValid)
      {
        IsSubstanceNameValid = true;
      }
    }

    /// <summary>
    /// Orders required entries before optional ones, then by ascending Field value. It never
    /// returns 0, so two entries with the same field and flag compare as 1. The list built in
    /// FillSubstanceDataFields holds each field at most once.
    /// </summary>
    private static int RequiredBeforeFieldOrder(FieldEntry x, FieldEntry y)
    {
      if (x.Required && !y.Required)
      {
        return -1;
      }
      else if (!x.Required && y.Required)
      {
        return 1;
      }
      else if (x.Field < y.Field)
      {
        return -1;
      }
      else
      {
        return 1;
      }
    }

    /// <summary>
    /// Slot 0 ignores isValid because the name's validity flags are owned by
    /// UpdateSubstanceNameProperties. Indices outside 0 to 2 are silently ignored.
    /// </summary>
    private void SetSubstanceDataFields(int usedDataField, string label, string value, bool isValid)
    {
      label = ReplaceCharsBelowSpaceWithQuestionMark(label);
      value = ReplaceCharsBelowSpaceWithQuestionMark(value);

      switch (usedDataField)
      {
        case 0:
          SubstanceNameLabel = label;
          SubstanceNameValue = value;
          return;
        case 1:
          SubstanceData2Label = label;
          SubstanceData2Value = value;
          IsSubstanceData2ValueValid = isValid;
          return;
        case 2:
          SubstanceData3Label = label;
          SubstanceData3Value = value;
          IsSubstanceData3ValueValid = isValid;
          return;
      }
    }

    /// <summary>
    /// Replaces every character below U+0020 with '?', so "A\tB" becomes "A?B"; null or empty input
    /// is returned unchanged.
    /// </summary>
    private static string ReplaceCharsBelowSpaceWithQuestionMark(string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        return text;
      }

      return new string(text.Select(x => x < ' ' ? '?' : x).ToArray());
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// A candidate display row: which field to show and whether it failed validation, which decides
    /// sort priority.
    /// </summary>
    private class FieldEntry
    {
      #region Fields

      internal readonly Field Field;
      internal readonly bool Required;

      #endregion

      #region Constructors

      internal FieldEntry(Field field, bool required)
      {
        Field = field;
        Required = required;
      }

      #endregion
    }

    /// <summary>
    /// The declaration order is the secondary sort key, so among rows with equal required flags it
    /// fixes the display order.
    /// </summary>
    private enum Field
    {
      SubstanceName,
      Custom,
      ExpiryDate,
      RemainingQuantity,
      RemainingDosages,
    }

    #endregion
  }
}
