using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService
{
    /// <summary>
    /// Shows the busy indicator while at least one request for it is open. Each Show returns the
    /// id of its request, Hide(id) ends it, Hide() ends all. An invisible request only blocks the
    /// input without drawing anything; the initial-delay variants start invisible. The
    /// ShowDuringAction variants keep the indicator up while the actions run, on the given worker
    /// or on the GUI worker.
    /// </summary>
    public class BusyIndicatorService : IBusyIndicatorService
    {
        private readonly INavigationRoot _navigationRoot;
        private readonly ISyncWorker _guiWorker;
        private readonly List<Guid> _requests = new List<Guid>();

        public BusyIndicatorService(INavigationRoot navigationRoot, ISyncWorker guiWorker)
        {
            _navigationRoot = navigationRoot;
            _guiWorker = guiWorker;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsShown
        {
            get { return _requests.Count > 0; }
        }

        public Guid ShowInvisible()
        {
            return ShowIndicator(null, false, true);
        }

        public Guid Show()
        {
            return ShowIndicator(null, true, false);
        }

        public Guid Show(bool isAnimated)
        {
            return ShowIndicator(null, isAnimated, false);
        }

        public Guid Show(string message, bool isAnimated)
        {
            return ShowIndicator(message, isAnimated, false);
        }

        public void ShowAndApplyInitialDelay(BusyIndicatorShownCallback asyncCallback)
        {
            var id = ShowInvisible();
            if (asyncCallback != null)
            {
                asyncCallback(id);
            }
        }

        public void ShowDuringAction(Action action)
        {
            ShowDuringActions(_guiWorker, action);
        }

        public void ShowDuringAction(IWorker worker, Action action)
        {
            ShowDuringActions(worker, action);
        }

        public void ShowDuringActions(params Action[] actions)
        {
            ShowDuringActions(_guiWorker, actions);
        }

        public void ShowDuringActions(IWorker worker, params Action[] actions)
        {
            RunWhileShown(Show(), worker, actions);
        }

        public void ShowDuringActionWithInitialDelay(Action action)
        {
            ShowDuringActionsWithInitialDelay(action);
        }

        public void ShowDuringActionsWithInitialDelay(params Action[] actions)
        {
            RunWhileShown(ShowInvisible(), _guiWorker, actions);
        }

        public void Hide()
        {
            OnGui(() =>
            {
                _requests.Clear();
                UpdateIndicator(null, false, false);
            });
        }

        public void Hide(Guid busyIndicatorId)
        {
            OnGui(() =>
            {
                if (_requests.Remove(busyIndicatorId))
                {
                    UpdateIndicator(null, false, false);
                }
            });
        }

        private Guid ShowIndicator(string message, bool isAnimated, bool isInvisible)
        {
            var id = Guid.NewGuid();
            OnGui(() =>
            {
                _requests.Add(id);
                UpdateIndicator(message, isAnimated, isInvisible);
            });
            return id;
        }

        private void RunWhileShown(Guid id, IWorker worker, Action[] actions)
        {
            worker.DoTask(() =>
            {
                try
                {
                    foreach (var action in actions.Where(action => action != null))
                    {
                        action();
                    }
                }
                finally
                {
                    Hide(id);
                }
            });
        }

        private void UpdateIndicator(string message, bool isAnimated, bool isInvisible)
        {
            if (_requests.Count > 0)
            {
                if (!ContextKeys.BusyIndicator.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.BusyIndicator)))
                {
                    _navigationRoot.NavigateToContext(ScopeKeys.BusyIndicator, ContextKeys.BusyIndicator);
                }

                var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.BusyIndicator, ContextKeys.BusyIndicator) as IBusyIndicatorViewModel;
                if (viewModel != null)
                {
                    viewModel.Show(message, isAnimated, isInvisible);
                }
            }
            else
            {
                var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.BusyIndicator, ContextKeys.BusyIndicator) as IBusyIndicatorViewModel;
                if (viewModel != null)
                {
                    viewModel.Hide();
                }

                if (!string.IsNullOrEmpty(_navigationRoot.GetActiveContextKey(ScopeKeys.BusyIndicator)))
                {
                    _navigationRoot.LeaveContext(ScopeKeys.BusyIndicator);
                }
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("IsShown"));
            }
        }

        private void OnGui(Action action)
        {
            if (_guiWorker.CheckAccess())
            {
                action();
            }
            else
            {
                _guiWorker.DoTask(action);
            }
        }
    }
}
