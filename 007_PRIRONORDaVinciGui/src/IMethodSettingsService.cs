using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of displaying and 
    /// hiding the settings editors, and the resulting working area switching.
    /// </summary>
    public interface IMethodSettingsService : INotifyPropertyChanged
    {
        /// <summary>
        /// Request the start of the show settings operation.
        /// </summary>
        /// <remarks>
        /// Initially, the service is assuming to display a new method. Optionally, one of
        /// the parameters can change this behavior, 
        /// </remarks>
        void RequestStartShowSettingsOperation(IWeighingMethod method);

        /// <summary>
        /// Same as the single argument overload, but opens the editor on the given settings area
        /// instead of the default one.
        /// </summary>
        void RequestStartShowSettingsOperation(IWeighingMethod method, MethodSettingsArea areaToShow);

        /// <summary>
        /// Abort the start of the show settings operation.
        /// </summary>
        /// <remarks>
        /// This API is useful as the design may query subscribers to this service
        /// to see if all is in place to display the settings.
        /// </remarks>
        void RequestCancelShowSettingsOperation();

        /// <summary>
        /// End the start of the show settings operation.
        /// </summary>
        void FinishShowSettingsOperation();

        /// <summary>
        /// Query if the settings editor is currently shown.
        /// </summary>
        bool IsEditorShown { get;  }
    }
}
