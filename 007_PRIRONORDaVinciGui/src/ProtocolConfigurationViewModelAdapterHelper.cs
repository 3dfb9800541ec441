using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Shared work of the protocol configuration adapters: builds the rows of a section page in
    /// the fixed display order and writes the edited rows back into a section configuration.
    /// </summary>
    public class ProtocolConfigurationViewModelAdapterHelper
    {
        private readonly IWorker _guiWorker;

        public ProtocolConfigurationViewModelAdapterHelper(IWorker guiWorker)
        {
            if (guiWorker == null)
            {
                throw new ArgumentNullException("guiWorker");
            }

            _guiWorker = guiWorker;
        }

        public ProtocolSectionViewElement<T> CreateCheckBoxElement<T>(T part)
            where T : struct
        {
            return ProtocolSectionViewElement<T>.CreateCheckBox(part);
        }

        /// <summary>
        /// Builds one row for every element of orderedElements that is also in
        /// availableElements, in the order of orderedElements. Available elements missing from
        /// the order are appended at the end. The title text box is only built when
        /// titleParameters are given.
        /// </summary>
        public IEnumerable<ProtocolSectionEntryViewModel> CreateProtocolParts<T>(
            IList<ProtocolSectionViewElement<T>> availableElements,
            IList<ProtocolSectionViewElement<T>> orderedElements,
            Func<T, string> translate,
            Func<T, bool> isActive,
            Func<T, bool> isEditable,
            bool isLocked,
            CreateProtocolPartsTitleParameters titleParameters,
            Action<Guid> onProtocolPartChanged)
            where T : struct
        {
            CheckThread();

            var elements = orderedElements.Where(availableElements.Contains).ToList();
            elements.AddRange(availableElements.Where(element => !orderedElements.Contains(element)));

            var entries = new List<ProtocolSectionEntryViewModel>();
            foreach (var element in elements)
            {
                switch (element.Kind)
                {
                    case ProtocolSectionViewElementKind.CheckBox:
                        var part = element.Part.GetValueOrDefault();
                        entries.Add(ProtocolSectionEntryViewModel.CreateProtocolPart(
                            part, translate(part), isActive(part), isEditable(part), isLocked, onProtocolPartChanged));
                        break;
                    case ProtocolSectionViewElementKind.ProtocolTitleTextBox:
                        if (titleParameters != null)
                        {
                            entries.Add(ProtocolSectionEntryViewModel.CreateTextBox(titleParameters, isLocked, onProtocolPartChanged));
                        }

                        break;
                    case ProtocolSectionViewElementKind.SettingsGroupTitle:
                        entries.Add(ProtocolSectionEntryViewModel.CreateGroupTitle(LocalizationHelper.Translate(element.TitleKey)));
                        break;
                }
            }

            return entries;
        }

        /// <summary>
        /// Writes the active parts (as isActive tells for each check box row) and, where the
        /// configuration has one, the title text into the configuration.
        /// </summary>
        public void SetActiveProtocolPartsAndTitle<TSection, TPart>(
            IProtocolSectionConfiguration<TSection> configuration,
            List<ProtocolSectionEntryViewModel> entries,
            Func<ProtocolSectionEntryViewModel, bool> isActive)
        {
            var configurationWithParts = configuration as IProtocolSectionConfiguration<TSection, TPart>;
            if (configurationWithParts == null)
            {
                throw new InvalidOperationException("Unexpected configuration: " + configuration);
            }

            SetActiveProtocolPartsAndTitle(configurationWithParts, entries, isActive);
        }

        /// <summary>
        /// Writes the active parts and, where the configuration has one, the title text into the
        /// configuration.
        /// </summary>
        public void SetActiveProtocolPartsAndTitle<TSection, TPart>(
            IProtocolSectionConfiguration<TSection, TPart> configuration,
            List<ProtocolSectionEntryViewModel> entries,
            Func<ProtocolSectionEntryViewModel, bool> isActive)
        {
            CheckThread();

            var activeParts = entries
                .Where(entry => entry.IsProtocolPart && isActive(entry))
                .Select(entry => (TPart)entry.ProtocolPartEnumValue)
                .ToList();
            configuration.SetActiveParts(activeParts);

            var configurationWithTitle = configuration as IProtocolSectionConfigurationWithTitle<TSection, TPart>;
            var titleEntry = entries.FirstOrDefault(entry => entry.IsTextBox);
            if (configurationWithTitle != null && titleEntry != null)
            {
                configurationWithTitle.ProtocolTitle = titleEntry.Value;
            }
        }

        private void CheckThread()
        {
            if (!_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException("The protocol configuration must be used on the UI thread.");
            }
        }
    }
}
