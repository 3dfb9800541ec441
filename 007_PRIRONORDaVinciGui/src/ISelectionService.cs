using System; 
using System.Collections.Generic; 
using System.ComponentModel; 
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement; 
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm; 
using System.Diagnostics.CodeAnalysis; 

namespace PRIRONOR.DaVinci.Gui 
{ 
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of displaying and 
    /// hiding the selection information, and the resulting working area switching.
    /// </summary>
    public interface ISelectionService : INotifyPropertyChanged
    {
        /// <summary>
        /// Shows the specified items in the selection area. The resultCallback gets called when
        /// user selects something.
        /// </summary>
        /// <param name="title">Title of selection</param>
        /// <param name="items">Items that user needs to select</param>
        /// <param name="current">Currently selected item</param>
        /// <param name="resultCallback">Callback for result (false if Apply button or true if Cancel button is pressed)</param>
        void ShowSelection(string title, IEnumerable<string> items, string current, Action<string, bool> resultCallback);

        /// <summary>
        /// Shows the specified items in the selection area. The resultCallback gets called when
        /// user selects something.
        /// </summary>
        /// <param name="title">Title of selection</param>
        /// <param name="items">Items that user needs to select</param>
        /// <param name="currentIndex">Currently selected item index</param>
        /// <param name="resultCallback">Callback for result, returns selected index in list and
        /// boolean value which indicates if cancel was pressed</param>
        void ShowSelection(
            string title,
            IEnumerable<string> items,
            int currentIndex,
            Action<int, bool> resultCallback);
        
        /// <summary>
        /// Shows the specified items in the selection area. The resultCallback gets called when
        /// user selects something.
        /// </summary>
        /// <param name="title">Title of selection</param>
        /// <param name="items">Items that user needs to select</param>
        /// <param name="resultCallback">Callback for result</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowSelection(
            string title,
            IEnumerable<SelectionItem> items, 
            Action<IEnumerable<SelectionItem>, bool> resultCallback);

        /// <summary>
        /// Shows the specified items in the selection wizard horizontal step. The resultCallback gets called when
        /// user hits next, and the updateCallback gets called every time the user modifies the selection.
        /// </summary>
        /// <param name="title">Title of selection</param>
        /// <param name="items">Items that user needs to select</param>
        /// <param name="resultCallback">Result callback</param>
        /// <param name="updateCallback">Update callback</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowWizardSelection(string title, IEnumerable<SelectionItem> items, Action<IEnumerable<SelectionItem>, bool> resultCallback, Action<IEnumerable<SelectionItem>> updateCallback);

        /// <summary>
        /// Shows the specified items in the selection wizard horizontal step. The resultCallback gets called when
        /// user hits next, and the updateCallback gets called every time the user modifies the selection.
        /// </summary>
        /// <param name="title">Title of selection</param>
        /// <param name="items">Items that user needs to select</param>
        /// <param name="resultCallback">Result callback</param>
        /// <param name="updateCallback">Update callback with the selected index</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowWizardSelection(
            string title, 
            IEnumerable<SelectionItem> items, 
            Action<int, bool> resultCallback, 
            Action<int> updateCallback);

        /// <summary>
        /// Shows the tolerance profile selection area in a way that the tolerance profile is selectable.
        /// </summary>
        /// <param name="selectedItem">Already selected profile</param>
        /// <param name="resultCallback">Callback for result</param>
        void ShowToleranceProfileSelection(IToleranceProfile selectedItem, Action<IToleranceProfile, bool> resultCallback);

        /// <summary>
        /// Shows the tolerance profile selection area in a way that the tolerance profile and "None" are selectable.
        /// </summary>
        /// <param name="selectedItem">Already selected profile</param>
        /// <param name="resultCallback">Callback for result</param>
        void ShowToleranceProfileSelectionWithNone(IToleranceProfile selectedItem, Action<IToleranceProfile, bool> resultCallback);

        /// <summary>
        /// Show a selection in a grid area.
        /// If a title is defined and there are more than 4 items an grid page indicator will be shown.
        /// </summary>
        /// <param name="title">Title of selection</param>
        /// <param name="items">All selectable items</param>
        /// <param name="current">Item that will be highlighted as selected.</param>
        /// <param name="resultCallback">This will be called when the user selects one of the items. bool signals if Cancel was pressed.</param>
        void ShowGridSelection(string title, IEnumerable<string> items, string current, Action<string, bool> resultCallback);

        /// <summary>
        /// Hides the wizard selection horizontal step. Also accepts the latest selection when parameter is true.
        /// </summary>
        /// <param name="acceptSelection">True when the last selection should be accepted</param>
        void HideWizardSelection(bool acceptSelection);
        
        /// <summary>
        /// Hides the selection area.
        /// </summary>
        void HideSelection();

        /// <summary>
        /// Hides the tolerance profile selection area.
        /// </summary>
        void HideToleranceProfileSelection();

        /// <summary>
        /// Hides the grid selection area.
        /// </summary>
        void HideGridSelection();

        /// <summary>
        /// Query if the selection area is currently shown.
        /// </summary>
        bool IsSelectionShown { get; }
        
        /// <summary>
        /// Query if the wizard selection area is currently shown.
        /// </summary>
        bool IsWizardSelectionShown { get; }

        /// <summary>
        /// Query if the tolerance profile selection area is currently shown.
        /// </summary>
        bool IsToleranceProfileSelectionShown { get; }

        /// <summary>
        /// Query if the grid selection area is currently shown.
        /// </summary>
        bool IsGridSelectionShown { get; }
    }
} 
