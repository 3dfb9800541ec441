//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService
{
    /// <summary />
    public interface IBusyIndicatorService : INotifyPropertyChanged
    {
        /// <summary>
        /// Shows a busy indicator without animation but with initial invisility.
        /// </summary>
        /// <returns>the id of the instance which has been shown.</returns>
        Guid ShowInvisible();

        /// <summary>
        /// Shows a busy indicator with animation and with initial visibility but without initial delay.
        /// </summary>
        /// <returns>the id of the instance which has been shown.</returns>
        Guid Show();

        /// <summary>
        /// Shows a busy indicator with animation and without initial visibility and with initial delay.
        /// </summary>
        /// <param name="asyncCallback">callback which is called asynchronously after the busy indicator is shown.</param>
        void ShowAndApplyInitialDelay(BusyIndicatorShownCallback asyncCallback);

        /// <summary />
        Guid Show(bool isAnimated);

        /// <summary />
        Guid Show(string message, bool isAnimated);

        /// <summary>
        /// Shows busy indicator and waits until the given <paramref name="action"/> has been finished.
        /// </summary>
        /// <param name="action">Action to execute</param>
        void ShowDuringAction(Action action);

        /// <summary>
        /// Shows busy indicator and waits until the given <paramref name="action"/> has been finished.
        /// </summary>
        /// <param name="worker">Worker environment for <paramref name="action"/></param>
        /// <param name="action">Action to execute</param>
        void ShowDuringAction(IWorker worker, Action action);

        /// <summary>
        /// Shows busy indicator and waits until the given <paramref name="actions"/> have been finished.
        /// </summary>
        /// <param name="actions">Actions to execute</param>
        void ShowDuringActions(params Action[] actions);

        /// <summary>
        /// Shows busy indicator and waits until the given <paramref name="actions"/> have been finished.
        /// </summary>
        /// <param name="worker">Worker environment for <paramref name="actions"/></param>
        /// <param name="actions">Actions to execute</param>
        void ShowDuringActions(IWorker worker, params Action[] actions);

        /// <summary>
        /// Shows busy indicator and waits until the given <paramref name="action"/> has been finished.
        /// </summary>
        /// <param name="action">Action to execute</param>
        void ShowDuringActionWithInitialDelay(Action action);

        /// <summary />
        void ShowDuringActionsWithInitialDelay(params Action[] actions);

        /// <summary>
        /// Hides the busy indicator.
        /// </summary>
        void Hide();

        /// <summary>
        /// Hides the busy indicator.
        /// </summary>
        /// <param name="busyIndicatorId">the id of the instance which has to be hidden.</param>
        void Hide(Guid busyIndicatorId);

        /// <summary>
        /// Gets IsShown
        /// </summary>
        bool IsShown { get;  }
    }
} 
