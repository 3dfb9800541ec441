/*
 * Backs the file server settings page by holding editable copies of four communication settings:
 * server address, share name, import path and export path. ReloadAll copies the stored values from
 * SystemSettings.Communication into the fields and refreshes every binding. The property setters
 * record edits through OnSettingChanged. ApplyChanges writes each differing value back, logs one
 * audit entry and builds a delegate that Rollback later runs to restore the previous values.
 * Validators registered in the constructor check text box input, and directory validation uses the
 * current address and share name to check the length of the full UNC path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents the validation and update behavior of the corresponding xaml page in the fileServer view
    /// </summary>
    public class SystemSettingsFileServerViewModel : NestedSettingsViewModelBase
    {
        #region Fields

        /// <summary>
        /// Shared by every instance: the static constructor maps the properties onto it, and each
        /// instance constructor passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsFileServerViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsFileServerViewModel>();

        /// <summary>
        /// Edited values shown on the page; ReloadAll fills them directly, so loading skips
        /// validation, trimming and change notification.
        /// </summary>
        private string _fileServerAddress;
        private string _fileServerShareName;
        private string _fileServerImportPath;
        private string _fileServerExportPath;

        /// <summary>
        /// Null until the first ApplyChanges; each apply replaces it, so Rollback only undoes the
        /// most recent apply.
        /// </summary>
        private Action _rollbackAction;
        #endregion

        #region Map Property Methods
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsFileServerViewModel()
        {
            // Registers each property name with a getter and setter lambda so the base class can
            // read and write values by name; writes go through the public setters, so rejection
            // and trimming still apply.
            TypeDescriptor.MapProperty("FileServerAddress", (SystemSettingsFileServerViewModel model) => model.FileServerAddress,
                (model, value) => model.FileServerAddress = value);
            TypeDescriptor.MapProperty("FileServerShareName", (SystemSettingsFileServerViewModel model) => model.FileServerShareName,
                (model, value) => model.FileServerShareName = value);
            TypeDescriptor.MapProperty("FileServerImportPath", (SystemSettingsFileServerViewModel model) => model.FileServerImportPath,
                (model, value) => model.FileServerImportPath = value);
            TypeDescriptor.MapProperty("FileServerExportPath", (SystemSettingsFileServerViewModel model) => model.FileServerExportPath,
                (model, value) => model.FileServerExportPath = value);
        }
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the SystemSettingsFileServerViewModel class.
        /// </summary>
        /// <param name="navigationRoot">the <see cref="NavigationRoot"/> of the application</param>
        public SystemSettingsFileServerViewModel(INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // Validators are keyed by text box name; the share name box gets none here, and the
            // import and export boxes share the same directory check.
            RegisterValidator("FileServerAddressTextBox",
                (address, intermediate) => GuiValidationHelper.ValidateServerAddress(address, intermediate));
            RegisterValidator("FileServerImportPathTextBox",
                (path, intermediate) => ValidateDirectoryName(path, intermediate));
            RegisterValidator("FileServerExportPathTextBox",
                (path, intermediate) => ValidateDirectoryName(path, intermediate));
        }

        #endregion

        #region Setting Properties
        /// <summary>
        /// Gets or sets the FileServerAddress value
        /// </summary>
        public string FileServerAddress
        {
            get
            {
                return _fileServerAddress;
            }
            set
            {
                // A non-empty result from ValidateServerAddress rejects the value and leaves the
                // field unchanged; the notification is queued on the dispatcher so the binding
                // re-reads and shows the old value after the current update finishes.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateServerAddress(value)))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The queued callback can run after the view model has been disposed, so
                        // it raises nothing in that case.
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("FileServerAddress");
                        }
                    }));
                }
                else if (_fileServerAddress != value)
                {
                    _fileServerAddress = value;
                    OnSettingChanged("FileServerAddress");
                }
            }
        }

        /// <summary>
        /// Gets or sets the FileServerShareName value
        /// </summary>
        public string FileServerShareName
        {
            get
            {
                return _fileServerShareName;
            }
            set
            {
                // No validation or trimming applies here; any differing value, including null, is
                // stored as given.
                if (_fileServerShareName != value)
                {
                    _fileServerShareName = value;
                    OnSettingChanged("FileServerShareName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the FileServerImportPath value
        /// </summary>
        public string FileServerImportPath
        {
            get
            {
                return _fileServerImportPath;
            }
            set
            {
                if (_fileServerImportPath != value)
                {
                    // Strips leading and trailing backslashes, so "\Import\Data\" is stored as
                    // "Import\Data"; null and empty pass through unchanged. The check above
                    // compares the untrimmed input, so entering "\Import" while "Import" is stored
                    // still reports a setting change.
                    _fileServerImportPath = String.IsNullOrEmpty(value) ? value : value.TrimStart('\\').TrimEnd('\\');

                    OnSettingChanged("FileServerImportPath");
                }
            }
        }

        /// <summary>
        /// Gets or sets the FileServerExportPath value
        /// </summary>
        public string FileServerExportPath
        {
            get
            {
                return _fileServerExportPath;
            }
            set
            {
                if (_fileServerExportPath != value)
                {
                    // Same trimming as the import path, for example "\\Export\" becomes "Export".
                    _fileServerExportPath = String.IsNullOrEmpty(value) ? value : value.TrimStart('\\').TrimEnd('\\');

                    OnSettingChanged("FileServerExportPath");
                }
            }
        }
        #endregion


        #region Custom Properties

        /// <summary>
        /// Gets the ViewModels title
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string Title
        {
            get
            {
                return StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                    LocalizationHelper.Translate("{SystemSettingsServicesFileServerViewTitle}"));
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Called when the <see cref="NestedSettingsViewModelBase"/> will cancel the changes, currently in execution. 
        /// This function (re-)initializes the properties with respect to the databases values.
        /// </summary>
        internal override void CancelEditSettings()
        {
            // Restores the stored values before the base class finishes the cancel, so the fields
            // no longer hold the discarded edits.
            ReloadAll();
            base.CancelEditSettings();
        }

        /// <summary>
        /// Called when settings changes are discarded
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            // Clears any validation message left visible from the discarded input.
            GuiValidationHelper.HideValidationMessageIfShown();
        }
        /// <summary>
        /// Applies the changes in the viewmodel to the system settings and the database.
        /// </summary>
        protected override void ApplyChanges()
        {
            // Forward audit parameters (old to new) for the entry written by this apply.
            var auditTrailParameters = new List<AuditTrailParameter>();

            var communicationSettings = SystemSettings.Communication;
            // Reverse audit parameters (new to old) and restore actions, captured by the rollback
            // delegate below.
            var rollbackChanges = new List<AuditTrailParameter>();
            var rollbackActions = new List<Action>();
            // Each of the four blocks follows the same order: back up the stored value, queue its
            // restore, record both audit directions, then assign. The audit and backup reads must
            // come before the assignment, or old and new would be equal. For example, changing the
            // address from "srvA" to "srvB" logs srvA→srvB now and srvB→srvA on rollback.
            if (communicationSettings.FileServerAddress != FileServerAddress)
            {
                var backupServerAdress = communicationSettings.FileServerAddress;
                rollbackActions.Add(() => communicationSettings.FileServerAddress = backupServerAdress);
                rollbackChanges.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerAddress), FileServerAddress, backupServerAdress));
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerAddress), communicationSettings.FileServerAddress, FileServerAddress));
                communicationSettings.FileServerAddress = FileServerAddress;
            }

            if (communicationSettings.FileServerShareName != FileServerShareName)
            {
                string backupShareName = communicationSettings.FileServerShareName;
                rollbackActions.Add(() => communicationSettings.FileServerShareName = backupShareName);
                rollbackChanges.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerShareName), FileServerShareName, backupShareName));
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerShareName), communicationSettings.FileServerShareName, FileServerShareName));
                communicationSettings.FileServerShareName = FileServerShareName;
            }

            if (communicationSettings.FileServerImportPath != FileServerImportPath)
            {
                string backupImportPath = communicationSettings.FileServerImportPath;
                rollbackActions.Add(() => communicationSettings.FileServerImportPath = backupImportPath);
                rollbackChanges.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerImportPath), FileServerImportPath, backupImportPath));
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerImportPath), communicationSettings.FileServerImportPath, FileServerImportPath));
                communicationSettings.FileServerImportPath = FileServerImportPath;
            }

            if (communicationSettings.FileServerExportPath != FileServerExportPath)
            {
                string backupExportPath = communicationSettings.FileServerExportPath;
                rollbackActions.Add(() => communicationSettings.FileServerExportPath = backupExportPath);
                rollbackChanges.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerExportPath), FileServerExportPath, backupExportPath));
                auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(FileServerExportPath), communicationSettings.FileServerExportPath, FileServerExportPath));

                communicationSettings.FileServerExportPath = FileServerExportPath;
            }

            // Captures the lists built above, so it restores exactly the settings this apply
            // changed, in the same order. If nothing changed, it does nothing and writes no audit
            // entry.
            _rollbackAction = () =>
                {
                    foreach (var rollbackAction in rollbackActions)
                    {
                        rollbackAction.Invoke();
                    }

                    // Audit trail
                    if (rollbackChanges.Any())
                    {
                        var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionFileServerSettings}",
                                                ActionType.Modify, rollbackChanges);
                        AuditTrail.AddEntry(auditTrailEntry);
                    }
                };

            // Audit trail
            if (auditTrailParameters.Any())
            {
                var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionFileServerSettings}", 
                    ActionType.Modify, auditTrailParameters);
                AuditTrail.AddEntry(auditTrailEntry);
            }

            // Marks the page as clean; this runs even when nothing differed.
            HasChanges = false;
        }

        /// <summary>
        /// Called when the user wants to reload the current settings.
        /// </summary>
        protected override void Reload()
        {
            // Discards pending edits by reloading the stored settings.
            ReloadAll();
        }
        #endregion

        #region Custom Methods

        /// <summary>
        /// Rolls back the changes
        /// </summary>
        protected void Rollback()
        {
            // Does nothing before the first ApplyChanges; a second call replays the same restores
            // and writes another audit entry.
            _rollbackAction?.Invoke();
        }

        /// <summary>
        /// Re-initializes the values
        /// </summary>
        public void Initialize()
        {
            ReloadAll();
        }

        /// <summary>
        /// Re-initializes the values
        /// </summary>
        private void ReloadAll()
        {
            // Assigning fields rather than properties avoids the setters' validation, trimming and
            // OnSettingChanged, so loading does not mark the page as changed.
            _fileServerAddress = SystemSettings.Communication.FileServerAddress;
            _fileServerShareName = SystemSettings.Communication.FileServerShareName;
            _fileServerImportPath = SystemSettings.Communication.FileServerImportPath;
            _fileServerExportPath = SystemSettings.Communication.FileServerExportPath;

            HasChanges = false;

            // A null property name signals that all properties changed, so every binding on the
            // page re-reads its value.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Validates the input path
        /// </summary>
        /// <param name="path">input</param>
        /// <param name="intermediate">is ValidationResult intermediate</param>
        /// <returns>true if valid</returns>
        private bool ValidateDirectoryName(String path, Boolean intermediate)
        {
            // Three checks run in turn, and each runs only if the previous ones passed: the whole
            // path, then each directory segment, then the total UNC length.
            var validationSuccess = GuiValidationHelper.ValidateFilePath(path, intermediate);

            if (validationSuccess)
            {
                // Splits on the platform separator, '\' on Windows; doubled or trailing separators
                // produce empty segments, which are also checked as file names.
                string[] directories = path.Split(Path.DirectorySeparatorChar);

                foreach (var directory in directories)
                {
                    // The && stops further file name checks after the first failing segment,
                    // though the loop still runs to the end.
                    validationSuccess = validationSuccess && GuiValidationHelper.ValidateFileName(directory, intermediate);
                }
            }

            // MAGIC VALUE
            // Encapsulated path in UNC path must be no longer than 260 characters
            if (validationSuccess)
            {
                // Uses the view model's current address and share name with the typed path. For
                // example, address "srv", share "data" and path "in\x" give "\\srv\data\in\x",
                // which is 15 characters and within the 260 limit.
                var encapsulatedPath = @"\\" + Path.Combine(Path.Combine(FileServerAddress, FileServerShareName), path);
                validationSuccess = GuiValidationHelper.ValidateTextLength(encapsulatedPath, 260, intermediate);
            }

            return validationSuccess;
        }

        #endregion
    }
}
