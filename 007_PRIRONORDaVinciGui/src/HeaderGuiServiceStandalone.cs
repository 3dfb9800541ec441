/*
 * Keeps the header properties in standalone mode in step with one of several property
 * computations, picked by the application's standalone content state. Configure stores a
 * dictionary of computations keyed by that state plus a default one. OnStart subscribes to the
 * state provider, records the current state, selects a computation and copies all of its values. A
 * later state change is moved onto the UI thread, the computation is selected again and everything
 * is recopied. Change notifications from the active computation copy only the named value, or all
 * of them when the name is null or empty.
 */
namespace PRIRONOR.DaVinci.Gui
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Diagnostics.CodeAnalysis;

   using JetBrains.Annotations;

   using PRIRONOR.DaVinci.Base.Ioc;
   using PRIRONOR.DaVinci.Gui.GuiServices.Header;
   using PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation;
   using PRIRONOR.Spectra.BaseFramework;
   using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;

   /// <summary>
   /// The header gui service standalone.
   /// </summary>
   internal class HeaderGuiServiceStandalone : HeaderGuiServiceBase
   {
      #region Private Fields

      [NotNull]
      private readonly IApplicationGuiStateProvider _applicationGuiStateProvider;

      [NotNull]
      private readonly ISystemMessageGuiService _systemMessageGuiService;

      [CanBeNull]
      private Dictionary<StandaloneContentState, IPropertyComputation> _computations;

      [CanBeNull]
      private PropertyComputationBase _defaultPropertyComputation;

      [CanBeNull]
      private IPropertyComputation _computation;

      private StandaloneContentState _actualStandaloneContentState;

      private bool _disposed;

      #endregion

      #region Properties

      /// <summary>
      /// The setter ignores the same instance so the handler is never attached twice, and it
      /// detaches the old computation before swapping so stale notifications stop. Assigning null
      /// only detaches and leaves the header values unchanged.
      /// </summary>
      private IPropertyComputation PropertyComputation
      {
         [CanBeNull]
         get
         {
            return _computation;
         }

         [CanBeNull]
         set // should only be called on the UI thread and will raise events
         {
            if (_computation == value)
            {
               return;
            }

            if (_computation != null)
            {
               _computation.PropertyChanged -= OnComputationPropertyChanged;
            }

            _computation = value;

            if (_computation != null)
            {
               _computation.PropertyChanged += OnComputationPropertyChanged;
               // All values are copied at once so the header shows the new computation immediately
               // instead of waiting for its next notification.
               UpdateAllProperties();
            }
         }
      }

      #endregion

      #region Event handling

      private void OnComputationPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
      {
         // A null name becomes empty so the Equals calls in UpdateProperty cannot throw, while a
         // null or empty name still means that every property changed.
         string propertyName = propertyChangedEventArgs.PropertyName ?? string.Empty;

         bool updateAll = string.IsNullOrEmpty(propertyChangedEventArgs.PropertyName);

         UpdateProperty(propertyName, updateAll);
      }

      /// <summary>
      /// Each branch copies one value from the current computation when its name matches, and
      /// updateAll copies all fifteen. An unknown name copies nothing. PropertyComputation must be
      /// non-null here, or the first property read throws.
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
      private void UpdateProperty(string propertyName, bool updateAll)
      {
         if (propertyName.Equals("Line1") || updateAll)
         {
            Line1 = PropertyComputation.Line1;
         }

         if (propertyName.Equals("Line2") || updateAll)
         {
            Line2 = PropertyComputation.Line2;
         }

         if (propertyName.Equals("IsTwoLineLayout") || updateAll)
         {
            IsTwoLineLayout = PropertyComputation.IsTwoLineLayout;
         }

         if (propertyName.Equals("IsBalanceInLevel") || updateAll)
         {
            IsBalanceInLevel = PropertyComputation.IsBalanceInLevel;
         }

         if (propertyName.Equals("SystemMessageCount") || updateAll)
         {
            SystemMessageCount = PropertyComputation.SystemMessageCount;
         }

         if (propertyName.Equals("SystemMessageState") || updateAll)
         {
            SystemMessageState = PropertyComputation.SystemMessageState;
         }

         if (propertyName.Equals("DateOverlayState") || updateAll)
         {
            DateOverlayState = PropertyComputation.DateOverlayState;
         }

         if (propertyName.Equals("IsTopFlyInCollapsed") || updateAll)
         {
            IsTopFlyInCollapsed = PropertyComputation.IsTopFlyInCollapsed;
         }

         if (propertyName.Equals("IsRightFlyInCollapsed") || updateAll)
         {
            IsRightFlyInCollapsed = PropertyComputation.IsRightFlyInCollapsed;
         }

         if (propertyName.Equals("TaskState") || updateAll)
         {
            TaskState = PropertyComputation.TaskState;
         }

         if (propertyName.Equals("TaskStateIconPath") || updateAll)
         {
            TaskStateIconPath = PropertyComputation.TaskStateIconPath;
         }

         if (propertyName.Equals("TimeNow") || updateAll)
         {
            TimeNow = PropertyComputation.TimeNow;
         }
         if (propertyName.Equals("DateNow") || updateAll)
         {
            DateNow = PropertyComputation.DateNow;
         }
         if (propertyName.Equals("TimeNowWithoutAmPm") || updateAll)
         {
            TimeNowWithoutAmPm = PropertyComputation.TimeNowWithoutAmPm;
         }
         if (propertyName.Equals("AmPm") || updateAll)
         {
            AmPm = PropertyComputation.AmPm;
         }
      }

      private void UpdateAllProperties()
      {
         UpdateProperty(string.Empty, true);
      }

      #endregion

      /// <summary>
      /// Initializes the standalone HeaderGuiService
      /// </summary>
      /// <param name="applicationGuiStateProvider">
      /// provides the required application states
      /// </param>
      /// <param name="systemMessageGuiService">
      /// provides access to the system messages
      /// </param>
      internal HeaderGuiServiceStandalone(
          [NotNull] IApplicationGuiStateProvider applicationGuiStateProvider, [NotNull] ISystemMessageGuiService systemMessageGuiService)
      {
         _applicationGuiStateProvider = ParameterHelper.ThrowIfNull(
             applicationGuiStateProvider, "applicationGuiStateProvider");

         _systemMessageGuiService = ParameterHelper.ThrowIfNull(
             systemMessageGuiService, "systemMessageGuiService");
      }

      /// <summary>
      /// Resets the properties to default
      /// </summary>
      protected override void OnResetPropertiesToDefault()
      {
      }

      /// <summary>
      /// <see cref="HeaderGuiServiceBase.OnConfigure"/>
      /// </summary>
      protected override void OnConfigure(HeaderGuiServiceConfiguration configuration)
      {
         // Only references are stored. A null dictionary is allowed, and then every state falls
         // back to the default computation.
         _computations = configuration.Computations;
         _defaultPropertyComputation = configuration.DefaultPropertyComputation;
      }

      /// <summary>
      /// <see cref="HeaderGuiServiceBase.OnStart"/>
      /// </summary>
      protected override void OnStart()
      {
         // Subscribing before reading the state means a state change raised after this point still
         // reaches the handler.
         RegisterEvents();

         _actualStandaloneContentState = _applicationGuiStateProvider.StandaloneContentState;

         PropertyComputation = SelectComputation();

         UpdateAllProperties();
      }

      public override void ShowSystemMessages()
      {
         // The choice depends on the count: with 0 messages it throws, with 1 the computation's
         // first message is opened directly (skipped if it is null), and with 2 or more the
         // summary is shown instead.
         if (SystemMessageCount < 1)
         {
            throw new InvalidOperationException("ShowFirstSystemMessage command cannot be executed since there is no system message");
         }

         if (SystemMessageCount == 1)
         {
            SystemMessage systemMessage = PropertyComputation.FirstSystemMessage;

            if (systemMessage != null)
            {
               _systemMessageGuiService.Show(systemMessage, false);
            }
         }
         else
         {
            _systemMessageGuiService.ShowSummary();
         }
      }

      public override void ShowDateOverlay()
      {
         DateOverlayState = DateOverlayState.Visible;
      }

      public override void ShowInclinometerWizard()
      {
         // This reads the provider's current state rather than the cached
         // _actualStandaloneContentState, so the check is correct even before a queued state
         // change has run.
         if (_applicationGuiStateProvider.StandaloneContentState == StandaloneContentState.ElevatedLogin)
         {
            return; // nothing to do
         }

         ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().ShowLevelingAid();
      }
      /// <summary>
      /// The application gui state provider on property changed.
      /// </summary>
      /// <param name="sender">
      /// The sender.
      /// </param>
      /// <param name="propertyChangedEventArgs">
      /// The property changed event args.
      /// </param>
      private void ApplicationGuiStateProviderOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
      {
         string propertyName = propertyChangedEventArgs.PropertyName;

         // An empty or null name means all provider properties may have changed, so the state is
         // read again in that case as well.
         if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("StandaloneContentState"))
         {
            SetStandaloneContentState(_applicationGuiStateProvider.StandaloneContentState);
         }
      }

      private void SetStandaloneContentState(StandaloneContentState standaloneContentState)
      {
         // use the handler only on the UI thread
         if (!Worker.CheckAccess())
         {
            Worker.DoTask(() => SetStandaloneContentState(standaloneContentState));
            return;
         }

         _actualStandaloneContentState = standaloneContentState;
         PropertyComputation = SelectComputation();
      }

      [CanBeNull]
      private IPropertyComputation SelectComputation()
      {
         // Example: if the state is ElevatedLogin and the dictionary has no entry for it, the
         // default computation is returned. If the default is also null, an
         // InvalidOperationException is thrown and the caller's assignment never happens.
         if (_computations == null || !_computations.ContainsKey(_actualStandaloneContentState))
         {
            if (_defaultPropertyComputation == null)
            {
               throw new InvalidOperationException("The service must be configured with a default computation.");
            }

            return _defaultPropertyComputation;
         }

         return _computations[_actualStandaloneContentState];
      }

      protected override void Dispose(bool disposing)
      {
         // The flag is set only on the disposing path, so managed resources are released once.
         // base.Dispose still runs on every call.
         if (!_disposed)
         {
            // if disposing equals true, dispose all managed 
            // and unmanaged resources. 
            if (disposing)
            {
               // Dispose managed resources.
               ReleaseResources();

               // Note disposing has been done.
               _disposed = true;
            }
         }

         base.Dispose(disposing);
      }

      private void ReleaseResources()
      {
         // Handlers are attached only in OnStart, so a service that never started has nothing to
         // detach.
         if (IsStarted)
         {
            UnregisterEvents();
         }
      }

      private void RegisterEvents()
      {
         _applicationGuiStateProvider.PropertyChanged += ApplicationGuiStateProviderOnPropertyChanged;
      }

      private void UnregisterEvents()
      {
         _applicationGuiStateProvider.PropertyChanged -= ApplicationGuiStateProviderOnPropertyChanged;
      }
   }
}
