/*
 * Shows a vertical, scrollable list of LabX input boxes and keeps it in step with
 * LabXPropertyEditor requests. Update rebuilds the item view models through
 * LabXButtonViewModelUpdateHelper and then queues focus handling on the application dispatcher.
 * _isUpdateInProgress stays set from the start of Update until that queued work ends, and while it
 * is set, input passing through the wrapped handler is dropped. After each update, every item's
 * NotifyingInput goes to HandleNotifyingInput, which closes one other open editor when a box
 * reports input.
 */
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui
{
	public class LabXPropertyEditorViewModel
		: NotifyPropertyChangedBase<LabXPropertyEditorViewModel>,
			IScrollAreasProvider
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXPropertyEditorViewModel));

		private readonly LabXElementInputHandler _inputHandler;
		private readonly bool _isWizardSupported;
		private readonly ObservableCollection<LabXInputBoxViewModel> _inputItems;

		private bool _disposed;
		private bool _isUpdateInProgress;
		private bool _isNotifyingInputInProgress;

		public LabXPropertyEditorViewModel(
 			LabXElementInputHandler inputHandler,
			string scrollAreaName,
			bool isWizardSupported)
		{
			ParameterHelper.ThrowIfNull(inputHandler, "inputHandler");

			// The caller's handler is wrapped so that input reported during an update returns
			// false without reaching it. Item view models receive this wrapper, not the original
			// handler.
			_inputHandler = new LabXElementInputHandler(x =>
				{
                    if (_isUpdateInProgress)
                    {
                        Logger.DebugFormat("InputHandler - Notification (Index={0}) suppressed because update is in progress.", x.Index);
                        return false;
                    }

					return inputHandler.Invoke(x);
				});
			_isWizardSupported = isWizardSupported;
			_inputItems = new ObservableCollection<LabXInputBoxViewModel>();

			ScrollAreaName = scrollAreaName;
		}

		public string ScrollAreaName { get; private set; }

		/// <summary>
		/// Reports a single vertical area under ScrollAreaName, the same name Update passes to
		/// ScrollController when the focused item is not selectable.
		/// </summary>
		public IEnumerable<ScrollAreaInfo> ScrollAreas
		{
			get
			{
				yield return new ScrollAreaInfo(ScrollAreaName, Orientation.Vertical);
			}
		}

		public void Clear()
		{
            foreach (LabXInputBoxViewModel inputBox in _inputItems)
            {
                inputBox.Clear();
            }
            _inputItems.Clear(true);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Maintainability", 
			"CA1502:AvoidExcessiveComplexity")]		
		public void Update(LabXPropertyEditor request)
		{
			ParameterHelper.ThrowIfNull(request, "request");

			_isUpdateInProgress = true;
			try
			{
				// With wizard support and exactly one item, focus is forced onto that item by
				// changing the caller's request object. The queued step below then acts on index
				// 0.
				if (request.Items != null 
					&& request.Items.Length == 1
					&& _isWizardSupported)
				{
					request.FocusIndex = 0;
				}

                // Handlers are detached here and reattached in the queued step. Without this, an
                // item that survives the rebuild would gain one more HandleNotifyingInput
                // subscription on each Update.
                _inputItems.DoForEach(x =>
                    {
                        x.NotifyingInput -= HandleNotifyingInput;
                    });

                LabXButtonViewModelUpdateHelper.UpdateInputBoxViewModels(
					_inputItems, 
					request.WhenNotNull(x => x.Items),
					_inputHandler, 
					_isWizardSupported);

				Dispatcher dispatcher = Application.Current.Dispatcher;

				// Focus work runs later on the dispatcher, so _isUpdateInProgress stays true after
				// Update returns and is cleared only in this callback's finally block.
				dispatcher.BeginInvoke(() =>
					{
                        try
                        {
                            // With five items and FocusIndex 2, items 0, 1, 3 and 4 hide their
                            // editors without accepting input. Item 2 opens its editor if it is
                            // selectable and is otherwise only scrolled into view.
                            if (request.FocusIndex >= 0 && request.FocusIndex < _inputItems.Count)
                            {
                                _inputItems.
                                    Where((x, i) => i != request.FocusIndex).
                                    DoForEach(x =>
                                        {
                                            x.HideEditor(false);
                                        });
                                LabXInputBoxViewModel inputBoxViewModel = _inputItems[request.FocusIndex];
                                if (inputBoxViewModel.IsSelectable)
                                {
                                    inputBoxViewModel.ShowEditor();
                                }
                                else
                                {
                                    ScrollController.ScrollIntoView(ScrollAreaName, request.FocusIndex);
                                }
                            }
                            else if (request.FocusIndex == (int)ElementFocusState.HideEditors)
                            {
                                _inputItems.DoForEach(x => x.HideEditor(false));
                            }

                            // Reattaching comes after the focus changes, so HandleNotifyingInput
                            // is not attached while the ShowEditor and HideEditor calls above run.
                            _inputItems.
                                DoForEach(x =>
                                    {
                                        x.NotifyingInput += HandleNotifyingInput;
                                    });
                        }
                        finally
                        {
                            _isUpdateInProgress = false;
                        }
					});
			}
			catch
			{
				// Only a failure before the dispatcher call gets here. No callback was queued to
				// clear the flag, so it is reset here, or all later input would stay suppressed.
				_isUpdateInProgress = false;
				throw;
			}
		}

		private void HandleNotifyingInput(object sender, NotifyingInputEventArgs e)
		{
			// Guards against reentry: if hiding another editor raises NotifyingInput again, the
			// nested call returns at once.
			if (_isNotifyingInputInProgress)
			{
				return;
			}

			try
			{
				_isNotifyingInputInProgress = true;

				LabXInputBoxViewModel inputBoxViewModel = (LabXInputBoxViewModel)sender;
				// Only the first other box with an open editor is closed, with its input accepted,
				// and the sender's input is then marked ForceSend.
				LabXInputBoxViewModel inputItemBoxViewModelToClose = _inputItems.
					FirstOrDefault(x => (x != inputBoxViewModel) && x.IsEditorShown);
				if (inputItemBoxViewModelToClose != null)
				{
					Logger.DebugFormat(
                        "HandleNotifyingInput - HideEditor() Index={0} Type={1}", 
                        inputBoxViewModel.Index,
                        inputBoxViewModel.GetType().Name);
					inputItemBoxViewModelToClose.HideEditor(true);

					e.InputData.ForceSend = true;
				}
			}
			finally
			{
				_isNotifyingInputInProgress = false;
			}
		}

		public ObservableCollection<LabXInputBoxViewModel> InputItems
		{
			get { return _inputItems; }
		}

		protected override void Dispose(bool disposing)
		{
			// Cleanup runs once and only when disposing is true, but the base Dispose is called in
			// every case.
			if (!_disposed && disposing)
			{
			    if (_inputItems != null)
                {
                    _inputItems.Clear(true);
                    _inputItems.Dispose();
                }

				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
