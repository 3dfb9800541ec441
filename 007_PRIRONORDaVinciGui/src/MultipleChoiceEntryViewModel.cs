/*
 * A checkable list entry view model holding a caption key and a check state. The static
 * constructor maps TranslatedCaption as read-only and IsChecked as read-write on the type
 * descriptor passed to the base. The setters notify only on a real change.
 */
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	public class MultipleChoiceEntryViewModel : NotifyPropertyChangedBase
	{
		#region Static Fields and Constants

		private static readonly ITypeDescriptor<MultipleChoiceEntryViewModel> TypeDescriptor;

		#endregion 

		#region Fields

		private string _caption;

		private bool _isChecked;

		#endregion

		#region Constructor

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public MultipleChoiceEntryViewModel(string caption)
			: base(TypeDescriptor)
		{
			// A null caption throws; the private setter also raises the TranslatedCaption
			// notification.
			Caption = caption.ThrowIfNull("caption");
		}

		#endregion

		#region Static constructors

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static MultipleChoiceEntryViewModel()
		{
			TypeDescriptor = GetTypeDescriptor<MultipleChoiceEntryViewModel>();
			TypeDescriptor.MapProperty(
				"TranslatedCaption", vm => vm.TranslatedCaption);
			TypeDescriptor.MapProperty(
				"IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
		}

		#endregion

		#region Expressions

		public string Caption
		{
			get { return _caption; }
			private set
			{
				// The notification names TranslatedCaption rather than Caption, because only the
				// translated form is mapped on the descriptor.
				if (_caption == value)
					return;

				_caption = value;
				OnPropertyChanged("TranslatedCaption");
			}
		}

		public string TranslatedCaption
		{
			// Recomputed on every read, translating the key and then passing it through
			// GetNotAvailableCheckedString, so nothing is cached between notifications.
			get { return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(_caption)); }
		}

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (_isChecked == value)
					return;

				_isChecked = value;
				OnPropertyChanged("IsChecked");
			}
		}

		#endregion
	}
}
