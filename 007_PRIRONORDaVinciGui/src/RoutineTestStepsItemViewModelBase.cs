/*
 * Base view model for one row in a list of routine test steps. It wraps a BaseRoutineTestStep and
 * exposes selection, execution and result-status flags as change-notifying properties mapped
 * through a type descriptor. Subclasses supply Name and Specification, and their setters for
 * Result and the status flags are protected. Activate subscribes to the step's PropertyChanged and
 * refreshes once under ServiceLock; each later step change is moved onto the dispatcher thread
 * before UpdateProperties runs under that lock. Deactivate and Dispose remove the subscription,
 * and a flag makes repeated Activate or Deactivate calls do nothing.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class RoutineTestStepsItemViewModelBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Registers the eight public properties by name on a descriptor for a derived type; the
        /// constraint lets each subclass pass its own descriptor. The strings here match those
        /// passed to OnPropertyChanged in the setters.
        /// </summary>
        [UsedImplicitly]
        protected static void MapProperties<TDescribed>([NotNull] ITypeDescriptor<TDescribed> typeDescriptor)
            where TDescribed : RoutineTestStepsItemViewModelBase
        {
            typeDescriptor.MapProperty<bool>("IsSelected", model => model.IsSelected);
            typeDescriptor.MapProperty<string>("Name", model => model.Name);
            typeDescriptor.MapProperty<string>("Specification", model => model.Specification);
            typeDescriptor.MapProperty<bool>("IsExecuted", model => model.IsExecuted);
            typeDescriptor.MapProperty<string>("Result", model => model.Result);
            typeDescriptor.MapProperty<bool>("IsResultStatusError", model => model.IsResultStatusError);
            typeDescriptor.MapProperty<bool>("IsResultStatusOk", model => model.IsResultStatusOk);
            typeDescriptor.MapProperty<bool>("IsResultStatusWarning", model => model.IsResultStatusWarning);
        }

        [NotNull]
        private readonly Dispatcher _dispatcher;
        private bool _isSelected;
        private bool _isExecuted;
        /// <summary>
        /// True while the handler is attached to the step; it keeps Activate from attaching it
        /// twice and Deactivate from detaching it when nothing is attached.
        /// </summary>
        private bool _activated;
        private string _result;
        private bool _isResultStatusOk;
        private bool _isResultStatusWarning;
        private bool _isResultStatusError;

        /// <summary>
        /// Only stores the step and dispatcher; no handler is attached until Activate, so an item
        /// that is never activated holds no subscription on the step.
        /// </summary>
        protected RoutineTestStepsItemViewModelBase(
            ITypeDescriptor typeDescriptor,
            [NotNull] BaseRoutineTestStep step,
            [NotNull] Dispatcher dispatcher)
            : base(typeDescriptor)
        {
            _dispatcher = dispatcher;
            Step = step;
        }

        public void Activate()
        {
            if (_activated)
            {
                return;
            }

            // Subscribing before the first refresh means a change raised between the two is still
            // handled rather than lost.
            Step.PropertyChanged += StepOnPropertyChanged;
            ServiceLock.Instance.DoSafe(UpdateProperties);

            _activated = true;
        }

        public void Deactivate()
        {
            if (!_activated)
            {
                return;
            }

            // Resetting the flag afterwards lets a later Activate attach the handler again.
            ReleaseResources();

            _activated = false;
        }

        [NotNull]
        public BaseRoutineTestStep Step
        {
            get;
            private set;
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                // Notification is raised only on an actual change, so refreshes with unchanged
                // data cause no update in the view; the other setters follow the same rule.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public abstract string Name
        {
            get;
        }

        public abstract string Specification
        {
            get;
        }

        [CanBeNull]
        public string Result
        {
            get
            {
                return _result;
            }

            protected set
            {
                if (_result != value)
                {
                    _result = value;
                    OnPropertyChanged("Result");
                }
            }
        }

        public bool IsExecuted
        {
            get
            {
                return _isExecuted;
            }

            // Only UpdateProperties in this class drives this value.
            private set
            {
                if (_isExecuted != value)
                {
                    _isExecuted = value;
                    OnPropertyChanged("IsExecuted");
                }
            }
        }

        public bool IsResultStatusOk
        {
            get
            {
                return _isResultStatusOk;
            }

            protected set
            {
                if (_isResultStatusOk != value)
                {
                    _isResultStatusOk = value;
                    OnPropertyChanged("IsResultStatusOk");
                }
            }
        }

        public bool IsResultStatusWarning
        {
            get
            {
                return _isResultStatusWarning;
            }

            protected set
            {
                if (_isResultStatusWarning != value)
                {
                    _isResultStatusWarning = value;
                    OnPropertyChanged("IsResultStatusWarning");
                }
            }
        }

        public bool IsResultStatusError
        {
            get
            {
                return _isResultStatusError;
            }

            protected set
            {
                if (_isResultStatusError != value)
                {
                    _isResultStatusError = value;
                    OnPropertyChanged("IsResultStatusError");
                }
            }
        }

        /// <summary>
        /// A step counts as executed when it has result data whose Result is not None: no
        /// ResultData gives false, Result None gives false, any other result gives true. An
        /// override that skips the base call leaves IsExecuted unchanged.
        /// </summary>
        protected virtual void UpdateProperties()
        {
            var step = Step;
            // Dispose sets Step to null, and a callback already queued through BeginInvoke can
            // still reach this method afterwards.
            if (step != null && step.ResultData != null)
            {
                IsExecuted = step.ResultData.Result != RoutineTestStepResult.None;
            }
            else
            {
                IsExecuted = false;
            }
        }

        /// <summary>
        /// On the dispatcher's thread the refresh runs at once under ServiceLock; from any other
        /// thread the same call is posted with BeginInvoke and, when it runs on the dispatcher
        /// thread, takes the first branch. The raising thread does not wait for it.
        /// </summary>
        private void StepOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (_dispatcher.CheckAccess())
            {
                ServiceLock.Instance.DoSafe(UpdateProperties);
            }
            else
            {
                _dispatcher.BeginInvoke(() => StepOnPropertyChanged(sender, args));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler whether or not Activate ran, then drops the step reference.
                ReleaseResources();

                Step = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared by Deactivate and Dispose so both detach the handler in the same way.
        /// </summary>
        private void ReleaseResources()
        {
            Step.PropertyChanged -= StepOnPropertyChanged;
        }
    }
}
