/*
 * Edits a printer's category, activation, line ending and character set for a nested settings
 * page. The constructor subscribes to the printer's change events, creates four relay commands and
 * calls ReloadAll, which copies the printer's values into private enum/bool fields and their
 * translated display strings. Each command handler maps translated labels to values, opens the
 * selection service, and on a different choice updates the field and label and calls
 * OnSettingChanged. ApplyChanges writes the four fields back to the printer, saves it and hands
 * Reconnect to a worker, while Reload and outside IsEnabled changes refresh from the printer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using CharacterSet = PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet;



namespace PRIRONOR.DaVinci.Gui
{
	public class PeripheralPrinterSettingsNestedViewModel : NestedSettingsViewModelBase
	{
		#region Static Constructor

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static PeripheralPrinterSettingsNestedViewModel()
		{
			// The static constructor runs before the first instance is built, so the descriptor
			// passed to the base constructor is already filled with every bound property name and
			// its getter.
			TypeDescriptor = GetTypeDescriptor<PeripheralPrinterSettingsNestedViewModel>();
			TypeDescriptor.MapProperty("ShowCategorySelectionCommand", vm => vm.ShowCategorySelectionCommand);
			TypeDescriptor.MapProperty("ShowActivationSelectionCommand", vm => vm.ShowActivationSelectionCommand);
			TypeDescriptor.MapProperty("ShowLineEndSelectionCommand", vm => vm.ShowLineEndSelectionCommand);
			TypeDescriptor.MapProperty("ShowCharacterSetSelectionCommand", vm => vm.ShowCharacterSetSelectionCommand);
			TypeDescriptor.MapProperty("CanChangeCategory", vm => vm.CanChangeCategory);
			TypeDescriptor.MapProperty("IsStripPrinter", vm => vm.IsStripPrinter);
			TypeDescriptor.MapProperty("Category", vm => vm.Category);
			TypeDescriptor.MapProperty("ActivationState", vm => vm.ActivationState);
			TypeDescriptor.MapProperty("LineEnd", vm => vm.LineEnd);
			TypeDescriptor.MapProperty("CharacterSet", vm => vm.CharacterSet);
		}

		#endregion


		#region Constructors

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public PeripheralPrinterSettingsNestedViewModel(IPrinter printer, INavigationRoot navigationRoot)
			: base(TypeDescriptor, navigationRoot)
		{
			// Checked before the handler is attached, so a null printer fails here rather than at
			// the subscription.
			ParameterHelper.ThrowIfNull(printer, "printer");

			Printer = printer;
			// The printer holds a reference to this view model through the handler until
			// Dispose(true) removes it.
			Printer.PropertyChanged += PrinterPropertyChanged;

			// ReloadAll uses this dispatcher to decide whether it may touch bound properties
			// directly or must post itself to the UI thread.
			_dispatcher = Application.Current.Dispatcher;

			ShowCategorySelectionCommand = new RelayCommand(HandleShowCategorySelectionCommand);
			ShowActivationSelectionCommand = new RelayCommand(HandleShowActivationSelectionCommand);
			ShowLineEndSelectionCommand = new RelayCommand(HandleShowLineEndSelectionCommand);
			ShowCharacterSetSelectionCommand = new RelayCommand(HandleShowCharacterSetSelectionCommand);

			// If the object is built off the UI thread, ReloadAll only queues itself, so the
			// fields keep their defaults until the dispatcher runs it.
			ReloadAll();
		}

		private void PrinterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only IsEnabled is mirrored; it overwrites _activationState, so an activation choice
			// that has not been applied yet is replaced by the printer's current value.
			if (e.PropertyName == "IsEnabled")
			{
				_activationState = Printer.IsEnabled;
				ActivationState = ValueTranslator.TranslateActivatedDeactivated(_activationState);
				// ActivationState is an auto-property with a silent setter, so the change has to
				// be raised by hand here.
				OnPropertyChanged("ActivationState");
			}
		}

		#endregion


		#region Properties

		public IPrinter Printer { get; private set; }

		public bool CanChangeCategory
		{
			get
			{
				return _canChangeCategory;
			}

			// Notifies only on a real change, so repeated ReloadAll calls raise nothing for an
			// unchanged value.
			private set
			{
				if (_canChangeCategory != value)
				{
					_canChangeCategory = value;
					OnPropertyChanged("CanChangeCategory");
				}
			}
		}

		public bool IsStripPrinter
		{
			get
			{
				return _isStripPrinter;
			}

			private set
			{
				if (_isStripPrinter != value)
				{
					_isStripPrinter = value;
					OnPropertyChanged("IsStripPrinter");
				}
			}
		}

		#endregion


		#region Commands

		public RelayCommand ShowCategorySelectionCommand { get; private set; }

		public RelayCommand ShowActivationSelectionCommand { get; private set; }

		public RelayCommand ShowLineEndSelectionCommand { get; private set; }

		public RelayCommand ShowCharacterSetSelectionCommand { get; private set; }


		/// <summary>
		/// These four labels raise no change notification of their own; ReloadAll covers them with
		/// OnPropertyChanged(null), and the handlers and PrinterPropertyChanged follow them with a
		/// named notification.
		/// </summary>
		public string Category { get; private set; }

		public string ActivationState { get; private set; }

		public string LineEnd { get; private set; }

		public string CharacterSet { get; private set; }

		#endregion


		#region Settings

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "BL rethrows a generic exception")]
		protected override void ApplyChanges()
		{
			// The pending values reach the printer before Save, and Reconnect is queued only after
			// Save returns, so an exception from Save skips the reconnect.
			Printer.Category = _category;
			Printer.IsEnabled = _activationState;
			Printer.EndOfLine = _lineEnd;
			Printer.CharacterSet = _characterSet;

			Printer.Save();

			// The worker is looked up by name on each apply; the reconnect runs through its DoTask
			// instead of inline here.
			ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker").DoTask(delegate
			{
				Printer.Reconnect();
			});
		}

		protected override void Reload()
		{
			ReloadAll();
		}
		#endregion


		#region Command Handlers

		private void HandleShowCategorySelectionCommand()
		{
			var selections = new Dictionary<string, PrinterCategory>();
			// Only SRP770 and SLIP get options; for any other model the list is empty, which
			// matches ReloadAll setting CanChangeCategory to false for LL20, LU40 and Model631.
			if (Printer.Model == PrinterModel.SRP770 || Printer.Model == PrinterModel.SLIP)
			{
				selections.Add(ValueTranslator.Translate(PrinterCategory.Strip), PrinterCategory.Strip);
				selections.Add(ValueTranslator.Translate(PrinterCategory.Scroll), PrinterCategory.Scroll);
			}

			ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewPrinterCategory}"), selections.Keys, Category, delegate (string selected, bool isInputAccepted)
			{
				// Comparing the stored enum rather than the label means choosing the current
				// category again raises no setting change.
				if (_category != selections[selected])
				{
					_category = selections[selected];
					Category = selected;

					OnSettingChanged("Category");

					// IsStripPrinter follows the pending choice at once, before ApplyChanges
					// writes it to the printer.
					IsStripPrinter = (_category == PrinterCategory.Strip);
				}
			});
		}

		private void HandleShowActivationSelectionCommand()
		{
			// Keys are translated labels, so the two translations must differ, or the initializer
			// throws on the duplicate key.
			Dictionary<string, bool> selections = new Dictionary<string, bool>
			{
				{ ValueTranslator.TranslateActivatedDeactivated(false), false },
				{ ValueTranslator.TranslateActivatedDeactivated(true), true }
			};

			ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewPeripheralDevice}"), selections.Keys, ActivationState, delegate (string selected, bool isInputAccepted)
			{
				if (_activationState != selections[selected])
				{
					_activationState = selections[selected];
					ActivationState = selected;

					OnSettingChanged("ActivationState");
				}
			});
		}

		private void HandleShowLineEndSelectionCommand()
		{
			Dictionary<string, EndOfLine> selections = new Dictionary<string, EndOfLine>
			{
				{ ValueTranslator.Translate(EndOfLine.None), EndOfLine.None },
				{ ValueTranslator.Translate(EndOfLine.Carriage), EndOfLine.Carriage },
				{ ValueTranslator.Translate(EndOfLine.CarriageLine), EndOfLine.CarriageLine }
			};

			ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewLineEnd}"), selections.Keys, LineEnd, delegate (string selected, bool isInputAccepted)
			{
				if (_lineEnd != selections[selected])
				{
					_lineEnd = selections[selected];
					LineEnd = selected;

					OnSettingChanged("LineEnd");
				}
			});
		}

		private void HandleShowCharacterSetSelectionCommand()
		{
			var selections = new Dictionary<string, CharacterSet>
			{
				{ ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.SevenBitA), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.SevenBitA },
				{ ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.SevenBitB), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.SevenBitB }
			};

			// An LU40 offers only SevenBitA and SevenBitB; every other model also offers EightBit,
			// giving three choices.
			if (Printer.Model != PrinterModel.LU40)
			{
				selections.Add(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.EightBit), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.EightBit);
			}

			ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewCharacterSet}"), selections.Keys, CharacterSet, delegate (string selected, bool isInputAccepted)
			{
				if (_characterSet != selections[selected])
				{
					_characterSet = selections[selected];
					CharacterSet = selected;

					OnSettingChanged("CharacterSet");
				}
			});
		}

		#endregion


		#region ReloadAll

		private void ReloadAll()
		{
			//Execute on the UI thread for databinding.
			if (_dispatcher.CheckAccess())
			{
				// Resetting the fields from the printer discards any choices made since the last
				// apply.
				_category = Printer.Category;
				_activationState = Printer.IsEnabled;
				_lineEnd = Printer.EndOfLine;
				_characterSet = Printer.CharacterSet;

				Category = ValueTranslator.Translate(Printer.Category);
				// A model outside these five cases leaves CanChangeCategory at its previous value,
				// which is false on first load.
				switch (Printer.Model)
				{
					case PrinterModel.LL20:
					case PrinterModel.LU40:
					case PrinterModel.Model631:
						CanChangeCategory = false;
						break;
					case PrinterModel.SLIP:
					case PrinterModel.SRP770:
						CanChangeCategory = true;
						break;
				}
				ActivationState = ValueTranslator.TranslateActivatedDeactivated(Printer.IsEnabled);
				LineEnd = ValueTranslator.Translate(Printer.EndOfLine);
				CharacterSet = ValueTranslator.TranslateEnum(Printer.CharacterSet);
				IsStripPrinter = (Printer.Category == PrinterCategory.Strip);

				// A null property name tells bindings that every property may have changed, which
				// refreshes the four silent label properties.
				OnPropertyChanged(null);
			}
			else
			{
				// The cast picks the delegate overload of BeginInvoke; the call returns at once,
				// and the reload happens asynchronously.
				_dispatcher.BeginInvoke((Action)ReloadAll);
			}
		}

		#endregion


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribed only on an explicit dispose, since the printer's event list is
				// managed state.
				Printer.PropertyChanged -= PrinterPropertyChanged;
			}

			base.Dispose(disposing);
		}


		#region private fields

		#region Static

		/// <summary>
		/// Built once per type and shared by all instances for property binding.
		/// </summary>
		private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<PeripheralPrinterSettingsNestedViewModel> TypeDescriptor;

		#endregion


		/// <summary>
		/// Captured from Application.Current in the constructor and used for all later thread
		/// checks.
		/// </summary>
		private readonly PRIRONOR.Spectra.XamlBridge.Framework.View.Dispatcher _dispatcher;

		private bool _canChangeCategory;
		private bool _isStripPrinter;

		/// <summary>
		/// Pending values edited by the handlers and written to the printer only by ApplyChanges;
		/// the string properties are their translated labels.
		/// </summary>
		private PrinterCategory _category;
		private bool _activationState;
		private EndOfLine _lineEnd;
		private CharacterSet _characterSet;

		#endregion
	}
}
