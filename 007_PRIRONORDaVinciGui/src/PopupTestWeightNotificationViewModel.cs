using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupTestWeightNotification view: the popup of the
    /// test weight reminder, with an entry for each test weight whose calibration is due. Its primary
    /// action opens the test weight editor.
    /// </summary>
    public class PopupTestWeightNotificationViewModel : PopupNotificationViewModelBase
    {
        private static readonly ITypeDescriptor<PopupTestWeightNotificationViewModel> TypeDescriptor;

        static PopupTestWeightNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupTestWeightNotificationViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("TestWeights", vm => vm.TestWeights);
        }

        public PopupTestWeightNotificationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            TestWeights = new ObservableCollection<PopupTestWeightNotificationEntryViewModel>();
        }

        public ObservableCollection<PopupTestWeightNotificationEntryViewModel> TestWeights { get; private set; }

        protected override string ViewKey
        {
            get { return ViewKeys.PopupTestWeightNotification; }
        }

        protected override void UpdateProperties()
        {
            var message = (TestWeightSystemMessage)SystemMessage;
            Title = message.Description;
            Description = LocalizationHelper.Translate("{SystemMessageDescriptionTestWeight}", message.NextCalibrationDate.ToDateString());
            PrimaryActionLabel = IsLoginScreenShown() ? string.Empty : LocalizationHelper.Translate("{SystemMessagePrimaryActionTestWeight}");
            ReleaseResources();
            foreach (var testWeight in message.TestWeights)
            {
                TestWeights.Add(new PopupTestWeightNotificationEntryViewModel(testWeight));
            }
        }

        protected override void OnPrimaryAction()
        {
            ClosePopup();
            ServiceLocator.Default.GetInstance<ITestWeightEditorGuiService>().ShowEditor();
        }

        protected override void ReleaseResources()
        {
            var entries = TestWeights.ToList();
            TestWeights.Clear();
            foreach (var entry in entries)
            {
                entry.Dispose();
            }
        }
    }
}
