/*
 * Edits the piece-counting parameters of the current item: the reference number of pieces and the
 * average weight of one piece. Item values are copied into two nested parameter view models. When
 * saving, OnEvaluateCurrentItemParameterChanges parses the texts into cached fields and
 * OnSaveItemProperties writes those fields to the item, so the evaluation must run first. During
 * an edit, ValueTextSet handlers record which of the two texts was set. When the edit ends, a set
 * average weight resets the reference count to 1, and a set reference count starts an
 * average-weight capture through IAverageWeightFetcher. The capture's callback either fills in the
 * weight or restores the count noted when the edit began.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;


namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Represents the GUI logic for the task parameters if the method type
  /// is piece counting.
  /// </summary>
  public class TaskParametersPieceCountingViewModel : TaskParametersViewModel
  {
    private static readonly ITypeDescriptor<TaskParametersPieceCountingViewModel> TypeDescriptor
      = GetTypeDescriptor<TaskParametersPieceCountingViewModel>();

    /// <summary>
    /// Reference count cached by OnEvaluateCurrentItemParameterChanges and written to the item by
    /// OnSaveItemProperties; it is 0 until the first evaluation.
    /// </summary>
    private Int32 _newReferenceNumberOfPieces;
    /// <summary>
    /// Average-weight value cached alongside the reference count; it is taken as grams when saved
    /// and is 0 until the first evaluation.
    /// </summary>
    private Decimal _newAverageWeightForOnePiece;
    /// <summary>
    /// Reference count text parsed when an edit begins. It is restored when an average-weight
    /// capture returns no value.
    /// </summary>
    private Int32 _oldReferenceNumberOfPieces;
    /// <summary>
    /// True only between OnBeginEdit and OnEndEdit or OnCancelEdit. The ValueTextSet handlers
    /// record changes only while it is set.
    /// </summary>
    private Boolean _isEditing;
    /// <summary>
    /// Both change flags are cleared at the start of each edit and set when the matching text is
    /// set during it. OnEndEdit reads them to decide on a reset or a capture.
    /// </summary>
    private Boolean _averageWeightForOnePieceHasBeenSet;
    private Boolean _referenceNumberOfPiecesHasBeenSet;
    /// <summary>
    /// Resolved in the constructor and cleared in ReleaseResources. Only
    /// CaptureAverageWeightIfNecessary uses it.
    /// </summary>
    private IAverageWeightFetcher _averageWeightFetcher;

    /// <summary>
    /// Initializes the <see cref="TaskParametersPieceCountingViewModel" />
    /// class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because we have a lot of properties for piece counting method.")]
    static TaskParametersPieceCountingViewModel()
    {
      MapProperties( TypeDescriptor );

      // Adds the two nested parameter view models to the mappings MapProperties registers.
      TypeDescriptor.MapProperty<TaskParameterViewModel>(
        "ReferenceNumberOfPieces",
        vm => vm.ReferenceNumberOfPieces
      );

      TypeDescriptor.MapProperty<TaskParameterViewModel>(
        "AverageWeightForOnePiece",
        vm => vm.AverageWeightForOnePiece
      );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskParametersPieceCountingViewModel" />
    /// class.
    /// </summary>
    /// <param name="weighingTaskApplicationFacade">A reference to the weighing task application facade.</param>
    /// <param name="localization">A reference to the localization service layer.</param>
    public TaskParametersPieceCountingViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                                ILocalization localization )
      : base( weighingTaskApplicationFacade, localization, TypeDescriptor )
    {
      // The fetcher is looked up once per instance. The validator keys name text boxes of the view
      // and use the same GUI validators as the nested parameters.
      _averageWeightFetcher = ServiceLocator.Default.GetInstance<IAverageWeightFetcher>();

      RegisterValidator("ReferenceNumberOfPiecesTextBox", GuiValidationHelper.ValidateReferenceNumberOfPieces);
      RegisterValidator("AverageWeightForOnePieceTextBox", GuiValidationHelper.ValidateAverageWeightForOnePiece);
    }

    /// <summary>
    /// Gets the number of pieces used to determine average weight value for one piece.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
    public TaskParameterViewModel ReferenceNumberOfPieces
    {
      get;
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
      private set;
    }

    /// <summary>
    /// Gets the average weight for one piece.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
    public TaskParameterViewModel AverageWeightForOnePiece
    {
      get;
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
      private set;
    }

    /// <summary cref="TaskParametersViewModel.OnCreateNestedViewModels" />
    protected override void OnCreateNestedViewModels()
    {
      ReferenceNumberOfPieces = new TaskParameterViewModel(
        value => String.IsNullOrEmpty(MethodsValidation.ValidateReferenceNumberOfPieces(value)),
        GuiValidationHelper.ValidateReferenceNumberOfPieces
      );

      // Subscribes so that a text set during an edit is recorded. Both handlers are removed in
      // ReleaseResources.
      ReferenceNumberOfPieces.ValueTextSet += OnReferenceNumberOfPiecesPropertySet;

      AverageWeightForOnePiece = new TaskParameterViewModel(
        value => String.IsNullOrEmpty(MethodsValidation.ValidateAverageWeightForOnePiece(value)),
        GuiValidationHelper.ValidateAverageWeightForOnePiece
      );

      AverageWeightForOnePiece.ValueTextSet += OnAverageWeightForOnePiecePropertySet;
    }

    private void OnReferenceNumberOfPiecesPropertySet( Object sender,
                                                       EventArgs eventArgs )
    {
      // Text sets outside an edit are ignored. Examples are the reset to 1 in OnEndEdit and the
      // weight written by the capture callback, both of which happen after _isEditing is cleared.
      if (_isEditing)
      {
        _referenceNumberOfPiecesHasBeenSet = true;
      }
    }

    private void OnAverageWeightForOnePiecePropertySet( Object sender,
                                                        EventArgs eventArgs )
    {
      if (_isEditing)
      {
        _averageWeightForOnePieceHasBeenSet = true;
      }
    }

    /// <summary cref="TaskParametersViewModel.OnSaveToTask" />
    protected override void OnSaveToTask()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnSaveItemProperties" />
    protected override void OnSaveItemProperties()
    {
      // Writes the values cached by the last OnEvaluateCurrentItemParameterChanges call rather
      // than parsing the texts again. Without that evaluation, both cached values are still 0.
      using ( new LockScope(ServiceLock.Instance) )
      {
        IPieceCountingItem item = (IPieceCountingItem)WeighingTaskApplicationFacade.CurrentItem;

        item.ReferenceNumberOfPieces = _newReferenceNumberOfPieces;
        // The average piece weight is always stored in grams, the unit the item requires.
        item.AverageWeightForOnePiece = Weight.Create(_newAverageWeightForOnePiece, WeightUnit.Gram);
      }
    }

    /// <summary cref="TaskParametersViewModel.OnEvaluateCurrentItemParameterChanges" />
    protected override Boolean OnEvaluateCurrentItemParameterChanges()
    {
      // Parses both texts, caches the results for OnSaveItemProperties, and reports a change when
      // either value differs from the item. For example, an item with 10 pieces, a text of "12"
      // and an unchanged weight gives true. Texts that cannot be parsed count as 0.
      using ( new LockScope(ServiceLock.Instance) )
      {
        IPieceCountingItem countingItem = (IPieceCountingItem)WeighingTaskApplicationFacade.CurrentItem;

        Int32 oldReferenceNumberOfPieces = countingItem.ReferenceNumberOfPieces;
        Decimal oldAverageWeightForOnePiece = countingItem.AverageWeightForOnePiece.Value;

        _newReferenceNumberOfPieces = GetParsedReferenceNumberOfPieces();
        _newAverageWeightForOnePiece = WeightHelper.GetWeightValue(AverageWeightForOnePiece.ValueText) ?? 0;

        return ! oldReferenceNumberOfPieces.Equals(_newReferenceNumberOfPieces) ||
               ! oldAverageWeightForOnePiece.Equals(_newAverageWeightForOnePiece);
      }
    }

    /// <summary>
    /// Text for which ParseInt returns null counts as 0 pieces.
    /// </summary>
    private Int32 GetParsedReferenceNumberOfPieces()
    {
      return NumberHelper.ParseInt(ReferenceNumberOfPieces.ValueText) ?? 0;
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateAllParameterLabelTexts" />
    protected override void OnUpdateAllParameterLabelTexts()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentTaskParameterStates" />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Because this method must match the signature of the abstract base class. Furthermore, the parameter is required in derived classes (where it is really used).")]
    protected override void OnUpdateCurrentTaskParameterStates( ParameterState globalTaskParameterState )
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentItemParameterStates" />
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Because the parameter globalItemParameterState is used if at least one item is available.")]
    protected override void OnUpdateCurrentItemParameterStates( ParameterState globalItemParameterState )
    {
      using ( new LockScope(ServiceLock.Instance) )
      {
        // Without a current item, both parameters are marked not available and the global state is
        // ignored.
        if ( WeighingTaskApplicationFacade.CurrentItem == null )
        {
          ReferenceNumberOfPieces.UpdateState(ParameterState.NotAvailable);
          AverageWeightForOnePiece.UpdateState(ParameterState.NotAvailable);
          return;
        }
      }

      ReferenceNumberOfPieces.UpdateState(globalItemParameterState);
      AverageWeightForOnePiece.UpdateState(globalItemParameterState);
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentTaskParameterValues" />
    protected override void OnUpdateCurrentTaskParameterValues()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentItemParameterValues" />
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "PRIRONOR.DaVinci.Gui.TaskParameterViewModel.set_ValueText(System.String)", Justification = "Because it makes no sense to consider the ValueText property, if the current item is not available.")]
    protected override void OnUpdateCurrentItemParameterValues()
    {
      using ( new LockScope(ServiceLock.Instance) )
      {
        // Both texts are formatted from the item inside the lock. The average weight is shown as
        // the bare number of its weight value, without a unit.
        IPieceCountingItem countingItem = (IPieceCountingItem)WeighingTaskApplicationFacade.CurrentItem;

        String referenceNumberOfPieces = NumberHelper.ToString(countingItem.ReferenceNumberOfPieces);
        String averageWeightForOnePiece = NumberHelper.ToString(countingItem.AverageWeightForOnePiece.Value);

        ReferenceNumberOfPieces.ValueText = referenceNumberOfPieces;
        AverageWeightForOnePiece.ValueText = averageWeightForOnePiece;
      }
    }

    /// <summary cref="Task{T}.OnEvaluateAreMoreParametersAvailable" />
    protected override Boolean OnEvaluateAreMoreParametersAvailable()
    {
      // Piece counting always reports more parameters.
      return true;
    }

    /// <summary cref="Task{T}.OnEvaluateImportantParametersCountForSmallDisplay" />
    protected override Int32 OnEvaluateImportantParametersCountForSmallDisplay()
    {
      // Starts with one parameter that is always counted and adds the first result ID and the
      // first task ID when they are shown. For example, ResultId1 shown and TaskId1 hidden gives
      // 2.
      Int32 parametersCount = 1;

      if (ResultId1.IsShown)
      {
        parametersCount++;
      }
      if (TaskId1.IsShown)
      {
        parametersCount++;
      }

      return parametersCount;
    }

    /// <summary cref="TaskParametersViewModel.GetAdditionalImportantTaskParameters" />
    protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters()
    {
      return new Collection<TaskParameterViewModel>();
    }

    /// <summary cref="View::OnBeginEdit" />
    public override void OnBeginEdit()
    {
      // Clears both change flags and remembers the current reference count, so a capture that
      // returns no value can restore it.
      _isEditing = true;
      _referenceNumberOfPiecesHasBeenSet = false;
      _averageWeightForOnePieceHasBeenSet = false;
      _oldReferenceNumberOfPieces = GetParsedReferenceNumberOfPieces();

      base.OnBeginEdit();
    }

    /// <summary cref="View::OnCancelEdit" />
    public override void OnCancelEdit()
    {
      _isEditing = false;

      base.OnCancelEdit();
    }

    /// <summary cref="View::OnEndEdit" />
    public override void OnEndEdit()
    {
      // Editing ends before the reset, so setting the reference text to 1 is not itself recorded
      // as a change of the reference count. The capture starts only after the base class has
      // finished ending the edit.
      _isEditing = false;
      ResetReferenceNumberOfPiecesIfNecessary();

      base.OnEndEdit();

      CaptureAverageWeightIfNecessary();
    }

    private void CaptureAverageWeightIfNecessary()
    {
      // A capture starts only when the reference count was set during the edit. If both texts were
      // set, the count has just been reset to 1, so the capture uses 1 piece.
      if (_referenceNumberOfPiecesHasBeenSet)
      {
        Int32 refNumberOfPieces = GetParsedReferenceNumberOfPieces();
        _averageWeightFetcher.CaptureAverageWeight(refNumberOfPieces, OnAverageWeightCaptured);
      }
    }

    /// <summary>
    /// Callback of the capture. When a value arrives, the average weight is filled in, and outside
    /// the more-parameters mode it is saved at once. When none arrives, the reference count is
    /// undone.
    /// </summary>
    private void OnAverageWeightCaptured( Decimal? averageWeight )
    {
      if (averageWeight.HasValue)
      {
        AverageWeightForOnePiece.ValueText = NumberHelper.ToString(averageWeight.Value);

        if (!IsMoreParametersModeActivated)
        {
          Save();
        }
      }
      else
      {
        if (IsMoreParametersModeActivated)
        {
          // In the more-parameters mode only the text is restored, leaving the item untouched.
          ReferenceNumberOfPieces.ValueText = NumberHelper.ToString(_oldReferenceNumberOfPieces);
        }
        else
        {
          // Outside the more-parameters mode, the old count is written to the current item itself,
          // inside the lock, and the parameter text is left as it is.
          using (new LockScope(ServiceLock.Instance))
          {
            IPieceCountingItem countingItem = (IPieceCountingItem)WeighingTaskApplicationFacade.CurrentItem;
            countingItem.ReferenceNumberOfPieces = _oldReferenceNumberOfPieces;
          }
        }
      }
    }

    private void ResetReferenceNumberOfPiecesIfNecessary()
    {
      // When the average weight was set during the edit, the reference count text becomes 1. This
      // set is not recorded as a change, because editing has already ended.
      if (_averageWeightForOnePieceHasBeenSet)
      {
        ReferenceNumberOfPieces.ValueText = "1";
      }
    }

    /// <summary cref="TaskParametersViewModel.ReleaseResources" />
    protected override void ReleaseResources()
    {
      // The fetcher is cleared, and the nested parameters are unsubscribed and disposed only when
      // present, which covers parameters that were never created.
      base.ReleaseResources();

      _averageWeightFetcher = null;

      if (AverageWeightForOnePiece != null)
      {
        AverageWeightForOnePiece.ValueTextSet -= OnAverageWeightForOnePiecePropertySet;
        AverageWeightForOnePiece.Dispose();
      }

      if (ReferenceNumberOfPieces != null)
      {
        ReferenceNumberOfPieces.ValueTextSet -= OnReferenceNumberOfPiecesPropertySet;
        ReferenceNumberOfPieces.Dispose();
      }
    }
  }
}
