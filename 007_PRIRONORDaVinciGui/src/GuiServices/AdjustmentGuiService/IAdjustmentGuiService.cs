//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.Gui.GuiServices.AdjustmentGuiService
{
    /// <summary>
    /// Interface representation for the AdjustmentGuiService. 
    /// </summary>
    public interface IAdjustmentGuiService : INotifyPropertyChanged, IDisposable
    {
        /// <summary />
        void Start(AdjustmentTrigger trigger);

        /// <summary />
        void Start(AdjustmentTrigger trigger, bool enforceAdjustment);

        /// <summary />
        void Start(AdjustmentTrigger trigger, bool enforceAdjustment, bool showResultMessage, bool autoFinish, Action<bool> startCallback);

        /// <summary />
        void Stop(AdjustmentStopAction action); 

        /// <summary />
        void Cancel();

        /// <summary>
        /// Gets a value indicating whether [adjustment wizard shown].
        /// </summary>
        /// <value>
        /// <c>true</c> if [adjustment wizard shown]; otherwise, <c>false</c>.
        /// </value>
        bool IsSettingsEditorShown { get; }

        /// <summary />
        bool IsAdjustmentRunning { get; }

        /// <summary />
        bool IsInternalAdjustmentProcessingUiShown { get; }

        /// <summary>
        /// Occurs when [internal adjustment processing UI shown changed].
        /// </summary>
        event EventHandler<StateChangedEventArgs<bool>> IsInternalAdjustmentProcessingUiShownChanged;

        /// <summary>
        /// Gets the ExecutingAdjustment.
        /// </summary>
        AdjustmentType? ExecutingAdjustmentType { get; }

        /// <summary />
        void PrintProtocol();
    }
} 
