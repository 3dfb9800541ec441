/*
 * Builds the LabX part of the navigation map. It tells the navigation root which view type fills
 * which frame, and which view-model context owns which views. The views are grouped by the content
 * area, the top, left and right fly-ins, and the dialog layer. Where a screen has child views, the
 * parent view is registered with the sub-frames it declares, the children are registered into
 * those sub-frames, and one context then lists the parent and child view keys together. Contexts
 * whose view models need services go through RegisterContextAndFactoryMethod, which also stores a
 * creation lambda in the view-model factory registry; the rest call RegisterContext directly. The
 * shared _hasSmallDisplay flag picks between two view types for a key and decides whether the
 * sample changer screen is registered, so it, _navigationRoot and _viewModelFactoryMethodRegistry
 * must be set before any of these methods run.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    public partial class Registration
    {
        /// <summary>
        /// Registers the content scope for LabX.
        /// </summary>
        private void RegisterLabXContentScope()
        {
            // The core login view goes into the LabXLoginCore frame, which is the sub-frame that
            // the LabXLogin view declares in the next call, so the core view is shown inside the
            // login page rather than directly in a main-page frame.
            _navigationRoot.RegisterView<LoginCoreView>(ViewKeys.LabXLoginCore, InstanceLifetime.PerVisibility, FrameKeys.LabXLoginCore);
            // The login page itself sits in the MainPageLabXLogin frame, not in the
            // MainPageLabXContent frame that the other content-scope pages use.
            _navigationRoot.RegisterView<LabXLoginView>(ViewKeys.LabXLogin, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXLogin,
                                                        new[] { FrameKeys.LabXLoginCore });
            // Both the login page and its embedded core view are listed under one context, so a
            // single LabXLoginViewModel serves them. Its factory resolves INavigationRoot and
            // IMessageBoxGuiService from the container without a name. The dialog-scope factories
            // below instead pass the _navigationRoot field and ask for the instance named
            // "MessageBoxGuiServiceLabX".
            RegisterContextAndFactoryMethod<LabXLoginViewModel>(ScopeKeys.LabXContent, ContextKeys.LabXLogin, new[] { ViewKeys.LabXLogin , ViewKeys.LabXLoginCore },
                                               (container, context) => new LabXLoginViewModel(context,
                                                                                              container.GetInstance<INavigationRoot>(),
                                                                                              container.GetInstance<IMessageBoxGuiService>()));

            // The home page is hosted in the main LabX content frame and declares
            // LabXHomeShortcutPages as a sub-frame for views placed inside it.
            _navigationRoot.RegisterView<LabXHomeView>(ViewKeys.LabXHome, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXContent,
                                      new[] { FrameKeys.LabXHomeShortcutPages });
             // This goes through RegisterContext directly rather than
             // RegisterContextAndFactoryMethod, so no creation lambda for LabXHomeViewModel is
             // added to _viewModelFactoryMethodRegistry. The same holds for the weighing, input,
             // message and input-message contexts that follow.
             _navigationRoot.RegisterContext<LabXHomeViewModel>(ScopeKeys.LabXContent,
                                              ContextKeys.LabXHome,
                                              new[] { ViewKeys.LabXHome });

            // The weighing page declares no sub-frames, so its context lists just this one view
            // key.
            _navigationRoot.RegisterView<LabXWeighingView>(ViewKeys.LabXWeighing, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXContent);
            _navigationRoot.RegisterContext<LabXWeighingViewModel>(ScopeKeys.LabXContent,
                                              ContextKeys.LabXWeighing,
                                              new[] { ViewKeys.LabXWeighing });

            // The input page declares the LabXContentInputContent sub-frame, which is where the
            // full-screen property editor below is placed.
            _navigationRoot.RegisterView<LabXInputView>(ViewKeys.LabXInput, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXContent,
                                                        new[] { FrameKeys.LabXContentInputContent });

            // The last argument names a property on the view model of the containing view, here
            // LabXInputViewModel, from which the child view takes its data. Because it is a plain
            // string, the compiler does not check it against the view model, so renaming that
            // property means changing this string as well.
            _navigationRoot.RegisterView<LabXPropertyEditorFullScreenView>(ViewKeys.LabXInputPropertyEditorFullScreenView, InstanceLifetime.PerVisibility,
                                                                           FrameKeys.LabXContentInputContent, "PropertyEditorViewModel");

            // Listing the input page and its embedded editor under one context lets a single
            // LabXInputViewModel back the parent view and provide the "PropertyEditorViewModel"
            // property that the child is linked to.
            _navigationRoot.RegisterContext<LabXInputViewModel>(ScopeKeys.LabXContent,
                                              ContextKeys.LabXInput,
                                              new[] { ViewKeys.LabXInput, ViewKeys.LabXInputPropertyEditorFullScreenView });

            // The message page and the input-message page below follow the same
            // parent-plus-sub-frame pattern, each with its own sub-frame that holds a user message
            // view.
            _navigationRoot.RegisterView<LabXMessageView>(ViewKeys.LabXMessage, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXContent,
                                                          new[] { FrameKeys.LabXMessageContent });

            // LabXUserMessageView is registered twice: here under LabXUserMessageInMessageScreen
            // in the message page's sub-frame, and below under LabXUserMessageInInputScreen in the
            // input-message page's sub-frame. The distinct view keys let each of the two contexts
            // list its own registration of the same view type.
            _navigationRoot.RegisterView<LabXUserMessageView>(ViewKeys.LabXUserMessageInMessageScreen, InstanceLifetime.PerVisibility, FrameKeys.LabXMessageContent,
                                                              "UserMessageViewModel");

            // LabXMessageViewModel backs the message page and its embedded user message view,
            // which is linked to its "UserMessageViewModel" property.
            _navigationRoot.RegisterContext<LabXMessageViewModel>(ScopeKeys.LabXContent, ContextKeys.LabXMessage,
                                      new[] { ViewKeys.LabXMessage, ViewKeys.LabXUserMessageInMessageScreen });

            // The input-message page mirrors the message page, with LabXInputMessageContent as its
            // own sub-frame.
            _navigationRoot.RegisterView<LabXInputMessageView>(ViewKeys.LabXInputMessage, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXContent,
                                                               new[] { FrameKeys.LabXInputMessageContent });

            // This uses a separate view key from the message-screen registration of the same view
            // type, so the two entries stay apart even though both are linked to
            // "UserMessageViewModel".
            _navigationRoot.RegisterView<LabXUserMessageView>(ViewKeys.LabXUserMessageInInputScreen, InstanceLifetime.PerVisibility, FrameKeys.LabXInputMessageContent,
                                                              "UserMessageViewModel");

            // LabXInputMessageViewModel owns the input-message page together with the user message
            // view placed in its sub-frame.
            _navigationRoot.RegisterContext<LabXInputMessageViewModel>(ScopeKeys.LabXContent, ContextKeys.LabXInputMessage,
                                      new[] { ViewKeys.LabXInputMessage, ViewKeys.LabXUserMessageInInputScreen });

            // Although this is registered in the content-scope method, the container screen is
            // placed in the MainPageLabXDialog frame, and its context goes into
            // ScopeKeys.LabXDialog, the scope used by RegisterLabXDialogScope. It declares
            // MainPageLabXContainerScreen as the sub-frame for the three child views that follow.
            _navigationRoot.RegisterView<LabXContainerScreenView>(ViewKeys.LabXContainerScreen, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog,
                                                        new[] { FrameKeys.MainPageLabXContainerScreen});

            // The property editor, user message and grid views below all share the
            // MainPageLabXContainerScreen sub-frame. Each one is linked to a different property of
            // the container screen's view model: "PropertyEditorViewModel", "UserMessageViewModel"
            // and "GridViewModel".
            _navigationRoot.RegisterView<LabXPropertyEditorView>(ViewKeys.LabXContainerScreenPropertyEditor, InstanceLifetime.PerVisibility,
                                                                 FrameKeys.MainPageLabXContainerScreen, "PropertyEditorViewModel");

            // The container screen uses LabXContainerScreenUserMessageView here, while the message
            // and dialog screens use LabXUserMessageView; both are linked through the same
            // property name.
            _navigationRoot.RegisterView<LabXContainerScreenUserMessageView>(ViewKeys.LabXContainerScreenUserMessage, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.MainPageLabXContainerScreen, "UserMessageViewModel");

            // The grid is LabXGridView, linked to the "GridViewModel" property of
            // LabXContainerScreenViewModel.
            _navigationRoot.RegisterView<LabXGridView>(ViewKeys.LabXContainerScreenGrid, InstanceLifetime.PerVisibility,
                                                                          FrameKeys.MainPageLabXContainerScreen, "GridViewModel");
            
            // One context owns the parent and all three child views, so the four keys here are
            // exactly the four view keys registered into the container screen's frame and
            // sub-frame above.
            _navigationRoot.RegisterContext<LabXContainerScreenViewModel>(ScopeKeys.LabXDialog, ContextKeys.LabXContainerScreen,
                                                        new[] {ViewKeys.LabXContainerScreen, ViewKeys.LabXContainerScreenPropertyEditor, ViewKeys.LabXContainerScreenUserMessage, ViewKeys.LabXContainerScreenGrid});
        }

        /// <summary>
        /// Registers the topflyin content scope for LabX.
        /// </summary>
        private void RegisterLabXTopFlyInContentScope()
        {
            // The top fly-in repeats the container screen's layout. A parent view sits in the
            // TopFlyInLabX frame with one sub-frame, TopFlyInLabXContent, which the property
            // editor, user message view and grid share. The same view types are reused under
            // fly-in-specific view keys, so they do not collide with the container screen's
            // registrations.
            _navigationRoot.RegisterView<LabXTopFlyInContentView>(ViewKeys.LabXTopFlyInContent, InstanceLifetime.PerVisibility, FrameKeys.TopFlyInLabX,
                                                        new[] { FrameKeys.TopFlyInLabXContent });

            // The property editor is linked to the "PropertyEditorViewModel" property of
            // LabXTopFlyInContentViewModel.
            _navigationRoot.RegisterView<LabXPropertyEditorView>(ViewKeys.LabXTopFlyInPropertyEditor, InstanceLifetime.PerVisibility,
                                                                 FrameKeys.TopFlyInLabXContent, "PropertyEditorViewModel");

            // The user message view is linked to the "UserMessageViewModel" property of the top
            // fly-in view model.
            _navigationRoot.RegisterView<LabXContainerScreenUserMessageView>(ViewKeys.LabXTopFlyInUserMessage, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.TopFlyInLabXContent, "UserMessageViewModel");

            // The grid is linked to the "GridViewModel" property of the top fly-in view model.
            _navigationRoot.RegisterView<LabXGridView>(ViewKeys.LabXTopFlyInGrid, InstanceLifetime.PerVisibility,
                                                                          FrameKeys.TopFlyInLabXContent, "GridViewModel");
            
            // The context goes into ScopeKeys.TopFlyInContent rather than a LabX scope, and it
            // owns the parent and all three child views, so LabXTopFlyInContentViewModel carries
            // the three property names used above.
            _navigationRoot.RegisterContext<LabXTopFlyInContentViewModel>(ScopeKeys.TopFlyInContent, ContextKeys.TopFlyInLabXContent,
                                                   new[] {ViewKeys.LabXTopFlyInContent, ViewKeys.LabXTopFlyInPropertyEditor, ViewKeys.LabXTopFlyInUserMessage, ViewKeys.LabXTopFlyInGrid});
        }

        /// <summary>
        /// Registers the left flyin content scope for LabX.
        /// </summary>
        private void RegisterLabXLeftFlyInScope()
        {
            // The left fly-in is the only registration here with InstanceLifetime.PerApplication, and the
            // only one that picks between the Xpr and Xsr view types according to display size.
            RegisterView<LabXLeftFlyInContentViewXpr, LabXLeftFlyInContentViewXsr>(ViewKeys.LabXLeftFlyIn, InstanceLifetime.PerApplication, FrameKeys.LeftFlyInLabX);
            // The context lists only ViewKeys.LabXLeftFlyIn. Whichever of the two view types
            // RegisterView chose is registered under that key, so this line is the same on small
            // and large displays.
            _navigationRoot.RegisterContext<LabXLeftFlyInContentViewModel>(ScopeKeys.LeftFlyInContent, ContextKeys.LeftFlyInLabXContent, new[] { ViewKeys.LabXLeftFlyIn });
        }

        /// <summary>
        /// Registers the right flyin content scope for LabX.
        /// </summary>
        private void RegisterLabXRightFlyInScope()
        {
            // The right fly-in follows the top fly-in pattern, with RightFlyInLabX as the host
            // frame and LabXRightFlyInContent as the sub-frame shared by the three child views.
            _navigationRoot.RegisterView<LabXRightFlyInContentView>(ViewKeys.LabXRightFlyInContent, InstanceLifetime.PerVisibility, FrameKeys.RightFlyInLabX,
                                                        new[] { FrameKeys.LabXRightFlyInContent });

            // The property editor is linked to the "PropertyEditorViewModel" property of
            // LabXRightFlyInContentViewModel.
            _navigationRoot.RegisterView<LabXPropertyEditorView>(ViewKeys.LabXRightFlyInPropertyEditor, InstanceLifetime.PerVisibility,
                                                                 FrameKeys.LabXRightFlyInContent, "PropertyEditorViewModel");

            // The user message view is linked to the "UserMessageViewModel" property of the right
            // fly-in view model.
            _navigationRoot.RegisterView<LabXContainerScreenUserMessageView>(ViewKeys.LabXRightFlyInUserMessage, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.LabXRightFlyInContent, "UserMessageViewModel");

            // The grid is linked to the "GridViewModel" property of the right fly-in view model.
            _navigationRoot.RegisterView<LabXGridView>(ViewKeys.LabXRightFlyInGrid, InstanceLifetime.PerVisibility,
                                                                          FrameKeys.LabXRightFlyInContent, "GridViewModel");
            
            // The context is registered into ScopeKeys.RightFlyInContainer. Its four right-fly-in
            // view keys keep these child views apart from the top fly-in and container screen
            // registrations of the same view types.
            _navigationRoot.RegisterContext<LabXRightFlyInContentViewModel>(ScopeKeys.RightFlyInContainer, ContextKeys.RightFlyInLabXContent,
                                                   new[] { ViewKeys.LabXRightFlyInContent, ViewKeys.LabXRightFlyInPropertyEditor, ViewKeys.LabXRightFlyInUserMessage, ViewKeys.LabXRightFlyInGrid });
        }

        /// <summary>
        /// Registers the dialog scope for LabX.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Defines factory methods for view models and therefore inherits their dependencies.")]
        private void RegisterLabXDialogScope()
        {
            // The connected screen is a single view with no sub-frames, placed in the LabX dialog
            // frame.
            _navigationRoot.RegisterView<LabXConnectedView>(ViewKeys.LabXConnected, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog);
            // Its context is registered with plain RegisterContext, so it gets no entry in the
            // factory registry.
            _navigationRoot.RegisterContext<LabXConnectedViewModel>(ScopeKeys.LabXDialog, ContextKeys.LabXConnected,
                                                      new[] { ViewKeys.LabXConnected });

            // The main and Gwp weighing indicator popups are two view types registered into the
            // same dialog frame under different view keys.
            _navigationRoot.RegisterView<PopupWeighingIndicatorMainView>(ViewKeys.LabXPopupWeighingIndicatorMain, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog);
            _navigationRoot.RegisterView<PopupWeighingIndicatorGwpView>(ViewKeys.LabXPopupWeighingIndicatorGwp, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog);
            // Both indicator views are listed under one context, so a single
            // PopupWeighingIndicatorViewModel serves whichever of them is shown.
            _navigationRoot.RegisterContext<PopupWeighingIndicatorViewModel>(ScopeKeys.LabXDialog, ContextKeys.LabXPopupWeighingIndicator,
                                                   new[] { ViewKeys.LabXPopupWeighingIndicatorMain, ViewKeys.LabXPopupWeighingIndicatorGwp });

            // The generic LabX dialog declares LabXDialogContent, the sub-frame that holds the
            // user message, selection grid and input property editor views below.
            _navigationRoot.RegisterView<LabXDialogView>(ViewKeys.LabXDialog, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog,
                                           new[] { FrameKeys.LabXDialogContent });

            // This is the third registration of LabXUserMessageView, keyed for the dialog and
            // placed in the dialog's sub-frame.
            _navigationRoot.RegisterView<LabXUserMessageView>(ViewKeys.LabXUserMessageInDialog, InstanceLifetime.PerVisibility, FrameKeys.LabXDialogContent,
                                                              "UserMessageViewModel");

            // The selection grid uses its own view type, LabXSelectionDialogGridView, rather than
            // LabXGridView, but is linked through the same "GridViewModel" property name.
            _navigationRoot.RegisterView<LabXSelectionDialogGridView>(ViewKeys.LabXSelectionDialogGrid, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.LabXDialogContent, "GridViewModel");

            // The input dialog editor uses LabXInputDialogPropertyEditorView and is linked to
            // "PropertyEditorViewModel" on the dialog's view model.
            _navigationRoot.RegisterView<LabXInputDialogPropertyEditorView>(ViewKeys.LabXInputDialogPropertyEditor, InstanceLifetime.PerVisibility,
                                                                            FrameKeys.LabXDialogContent, "PropertyEditorViewModel");

            // LabXDialogViewModel owns the dialog and all three of its child views, so it carries
            // the "UserMessageViewModel", "GridViewModel" and "PropertyEditorViewModel" properties
            // that those views are linked to.
            _navigationRoot.RegisterContext<LabXDialogViewModel>(ScopeKeys.LabXDialog, ContextKeys.LabXDialog,
                                                      new[] { ViewKeys.LabXDialog, ViewKeys.LabXUserMessageInDialog, ViewKeys.LabXSelectionDialogGrid, ViewKeys.LabXInputDialogPropertyEditor});

            // Dosing Wizard
            _navigationRoot.RegisterView<PopupDosingPositionWizardView>(ViewKeys.LabXDosingWizard, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog);

            // PopupMoveDosingHeadToHome
            _navigationRoot.RegisterView<PopupMoveDosingHeadToHomeView>(ViewKeys.LabXPopupMoveDosingHeadToHome, InstanceLifetime.PerVisibility,
                                                                        FrameKeys.MainPageLabXDialog);
            // PopupViewDosingHeadData
            _navigationRoot.RegisterView<PopupViewDosingHeadDataView>(ViewKeys.LabXPopupViewHeadData, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.MainPageLabXDialog);

            // PopupCopyDosingHeadData
            _navigationRoot.RegisterView<PopupCopyDosingHeadDataView>(ViewKeys.LabXPopupCopyHeadData, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.MainPageLabXDialog);

            // PopupEditDosingHeadData
            _navigationRoot.RegisterView<PopupEditDosingHeadDataView>(ViewKeys.LabXPopupEditHeadData, InstanceLifetime.PerVisibility,
                                                                      FrameKeys.MainPageLabXDialog);

            // PurgeLiquidHead
            _navigationRoot.RegisterView<PopupPurgeLiquidDosingHeadView>(ViewKeys.LabXPopupPurgeLiquidHead, InstanceLifetime.PerVisibility,
                                                                         FrameKeys.MainPageLabXDialog);

            // Print dosing head data
            _navigationRoot.RegisterView<PopupPrintDosingHeadDataView>(ViewKeys.LabXPopupPrintDosingHeadData, InstanceLifetime.PerVisibility,
                                                                       FrameKeys.MainPageLabXDialog);

            // The sample changer control view is registered only when the display is not small.
            // Its context further down sits behind the same !_hasSmallDisplay check, so the view
            // and its context are either both registered or both absent, and a change to one
            // condition needs the same change to the other. For example, with _hasSmallDisplay
            // true, neither ViewKeys.LabXSampleChangerControl nor ContextKeys.SampleChangerControl
            // is registered.
            if (!_hasSmallDisplay)
            {
                // Unlike the left fly-in, this view has no small-display type and is skipped
                // instead of swapped.
                _navigationRoot.RegisterView<SampleChangerControllingView>(ViewKeys.LabXSampleChangerControl, InstanceLifetime.PerVisibility, FrameKeys.MainPageLabXDialog);
            }

            // The dosing popups register all their views first and their contexts second. Each
            // factory lambda calls GetInstance when the lambda is invoked, not when this method
            // runs. Each lambda also passes the captured _navigationRoot field instead of
            // resolving INavigationRoot. Named lookups such as
            // "DosingProcessFailureVisualizerLabX", "StatusBarServiceLabX" and
            // "MessageBoxGuiServiceLabX" must match the names under which those instances are
            // registered in the container.
            RegisterContextAndFactoryMethod<PopupDosingPositionWizardViewModel>(ScopeKeys.LabXDialog, ContextKeys.DosingWizard, new[] {ViewKeys.LabXDosingWizard},
                                                                                           (container, context) =>
                                                                                               new PopupDosingPositionWizardViewModel(context,
                                                                                                   _navigationRoot,
                                                                                                   container.GetInstance<IDosingLiftConfigurationService>(),
                                                                                                   container.GetInstance<IDosingProcessFailureVisualizer>("DosingProcessFailureVisualizerLabX"),
                                                                                                   container.GetInstance<IStatusBarService>("StatusBarServiceLabX"),
                                                                                                   container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX"),
                                                                                                   container.GetInstance<ILocalization>()));

            // The move-to-home popup takes the same lift configuration, failure visualizer,
            // message box and localization services as the dosing wizard, but no status bar
            // service.
            RegisterContextAndFactoryMethod<PopupMoveDosingHeadToHomeViewModel>(ScopeKeys.LabXDialog, ContextKeys.PopupMoveDosingHeadToHome, new[] { ViewKeys.LabXPopupMoveDosingHeadToHome },
                                                                                (container, context) =>
                                                                                    new PopupMoveDosingHeadToHomeViewModel(context,
                                                                                        _navigationRoot,
                                                                                        container.GetInstance<IDosingLiftConfigurationService>(),
                                                                                        container.GetInstance<IDosingProcessFailureVisualizer>("DosingProcessFailureVisualizerLabX"),
                                                                                        container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX"),
                                                                                        container.GetInstance<ILocalization>()));

            // This context lists two views, so the print dosing head data popup has no context of
            // its own and is backed by PopupViewDosingHeadDataViewModel together with the view
            // popup. It is the first factory here to take the IWorker named "GuiWorker".
            RegisterContextAndFactoryMethod<PopupViewDosingHeadDataViewModel>(ScopeKeys.LabXDialog, ContextKeys.PopupViewHeadData, new[] { ViewKeys.LabXPopupViewHeadData, ViewKeys.LabXPopupPrintDosingHeadData },
                                                                                                (container, context) =>
                                                                                                    new PopupViewDosingHeadDataViewModel(context,
                                                                                                        _navigationRoot,
                                                                                                        container.GetInstance<IWeighingTaskService>(),
                                                                                                        container.GetInstance<IDosingHeadConfigurationService>(),
                                                                                                        container.GetInstance<IDosingHeadDataGuiService>(),
                                                                                                        container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX"),
                                                                                                        container.GetInstance<IManageDosingHeadDataGuiService>(),
                                                                                                        container.GetInstance<IWorker>("GuiWorker")));

            // The copy popup shares the head configuration, head data GUI and manage-data services
            // and the "GuiWorker" worker with the view and edit popups.
            RegisterContextAndFactoryMethod<PopupCopyDosingHeadDataViewModel>(ScopeKeys.LabXDialog, ContextKeys.PopupCopyHeadData, new[] { ViewKeys.LabXPopupCopyHeadData },
                                                                            (container, context) =>
                                                                                new PopupCopyDosingHeadDataViewModel(context,
                                                                                    _navigationRoot,
                                                                                    container.GetInstance<IDosingHeadConfigurationService>(),
                                                                                    container.GetInstance<IDosingHeadDataGuiService>(),
                                                                                    container.GetInstance<IManageDosingHeadDataGuiService>(),
                                                                                    container.GetInstance<IWorker>("GuiWorker")));

            // The edit popup has the longest dependency list, adding the head data validator,
            // picker, keyboard, localization manager and the two date-time services. Each
            // GetInstance call sits at the constructor argument position it fills, so a new
            // constructor parameter needs a matching lookup here.
            RegisterContextAndFactoryMethod<PopupEditDosingHeadDataViewModel>(ScopeKeys.LabXDialog, ContextKeys.PopupEditHeadData, new[] { ViewKeys.LabXPopupEditHeadData },
                                                                                                (container, context) =>
                                                                                                    new PopupEditDosingHeadDataViewModel(context,
                                                                                                        _navigationRoot,
                                                                                                        container.GetInstance<IDosingHeadDataValidator>(),
                                                                                                        container.GetInstance<IDosingHeadConfigurationService>(),
                                                                                                        container.GetInstance<IPickerService>(),
                                                                                                        container.GetInstance<ILocalizationManager>(),
                                                                                                        container.GetInstance<IDateTimeMonitor>(),
                                                                                                        container.GetInstance<IDateTimeAccess>(),
                                                                                                        container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX"),
                                                                                                        container.GetInstance<IKeyboardService>(),
                                                                                                        container.GetInstance<IManageDosingHeadDataGuiService>(),
                                                                                                        container.GetInstance<ILocalization>(),
                                                                                                        container.GetInstance<IWorker>("GuiWorker")));

            // Besides the LabX-named failure visualizer and message box, the purge popup resolves
            // the dosing module, dosing validator, lock transaction scope factory, audit trail and
            // head purge services.
            RegisterContextAndFactoryMethod<PopupPurgeLiquidDosingHeadViewModel>(ScopeKeys.LabXDialog, ContextKeys.PopupPurgeLiquidHead, new[] { ViewKeys.LabXPopupPurgeLiquidHead },
                                                                           (container, context) =>
                                                                               new PopupPurgeLiquidDosingHeadViewModel(context,
                                                                                   _navigationRoot,
                                                                                   container.GetInstance<IDosingLiftConfigurationService>(),
                                                                                   container.GetInstance<IDosingModuleService>(),
                                                                                   container.GetInstance<IDosingValidator>(),
                                                                                   container.GetInstance<IDosingProcessFailureVisualizer>("DosingProcessFailureVisualizerLabX"),
                                                                                   container.GetInstance<ILockTransactionScopeFactory>(),
                                                                                   container.GetInstance<IAuditTrailService>(),
                                                                                   container.GetInstance<IDosingHeadPurgeService>(),
                                                                                   container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX"),
                                                                                   container.GetInstance<ILocalization>()));
            // This is the same condition as the sample changer view registration above; the two
            // must stay in step.
            if (!_hasSmallDisplay)
            {
                // The sample changer factory resolves IWeighingTaskApplicationFacade and
                // IFlyInGuiService, along with the LabX-named status bar, message box and failure
                // visualizer.
                RegisterContextAndFactoryMethod<SampleChangerControllingViewModel>(ScopeKeys.LabXDialog, ContextKeys.SampleChangerControl, new[] { ViewKeys.LabXSampleChangerControl },
                                                                            (container, context) =>
                                                                                new SampleChangerControllingViewModel(context,
                                                                                    _navigationRoot,
                                                                                    container.GetInstance<ILocalization>(),
                                                                                    container.GetInstance<ISampleChangerControlService>(),
                                                                                    container.GetInstance<IStatusBarService>("StatusBarServiceLabX"),
                                                                                    container.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX"),
                                                                                    container.GetInstance<IWeighingTaskApplicationFacade>(),
                                                                                    container.GetInstance<IFlyInGuiService>(),
                                                                                    container.GetInstance<IDosingProcessFailureVisualizer>("DosingProcessFailureVisualizerLabX")));
            }            
        }

        /// <summary>
        /// Registers the context, view models and adds it to the view model factory registry.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the view model.</typeparam>
        /// <param name="scopeKey">The scope key for the context.</param>
        /// <param name="contextKey">The context key.</param>
        /// <param name="viewKeys">The view keys associated with the context.</param>
        /// <param name="createViewModel">The method to create the view model.</param>
        private void RegisterContextAndFactoryMethod<TViewModel>(string scopeKey,
            string contextKey,
            ICollection<string> viewKeys,
            Factory<IocContainer, IContext, NavigatableViewModel> createViewModel)
            where TViewModel : NavigatableViewModel
        {
            // The context is registered with the navigation root before the factory method is
            // stored, and both calls use the same scopeKey and contextKey, so the registry entry
            // is keyed by the same pair as the context it creates view models for.
            _navigationRoot.RegisterContext<TViewModel>(scopeKey, contextKey, viewKeys);
            // The registry keys the creation lambda by typeof(TViewModel), the navigation root and
            // the scope and context keys. The lambda is typed to return NavigatableViewModel, so
            // the compiler does not check that it builds a TViewModel. Every caller in this class
            // constructs exactly the type named in its generic argument, and new callers should do
            // the same.
            _viewModelFactoryMethodRegistry.RegisterFactoryMethod(typeof(TViewModel), _navigationRoot, scopeKey, contextKey, createViewModel);
        }

        /// <summary>
        /// Registers the view method with the large and small display variant respectively.
        /// </summary>
        /// <typeparam name="TXpr">The type of the xpr.</typeparam>
        /// <typeparam name="TXsr">The type of the xsr.</typeparam>
        /// <param name="viewKey">The view key.</param>
        /// <param name="instanceLifetime">The instance lifetime.</param>
        /// <param name="frameKey">The frame key.</param>
        private void RegisterView<TXpr, TXsr>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey)
            where TXpr : INavigatableView, new()
            where TXsr : INavigatableView, new()
        {
            // Picks the view type by display size. With _hasSmallDisplay true,
            // RegisterView<LabXLeftFlyInContentViewXpr, LabXLeftFlyInContentViewXsr> registers
            // LabXLeftFlyInContentViewXsr under the given key; otherwise it registers the Xpr
            // type. Only the type differs, so key, lifetime and frame are the same for both
            // variants, and contexts can list the key without knowing which type was chosen.
            if (_hasSmallDisplay)
            {
                // Small display: the second type argument is registered.
                _navigationRoot.RegisterView<TXsr>(viewKey, instanceLifetime, frameKey);
            }
            else
            {
                // Large display: the first type argument is registered.
                _navigationRoot.RegisterView<TXpr>(viewKey, instanceLifetime, frameKey);
            }
        }

        /// <summary>
        /// Registers the view method with the large and small display variant respectively.
        /// </summary>
        /// <typeparam name="TXpr">The type of the xpr.</typeparam>
        /// <typeparam name="TXsr">The type of the xsr.</typeparam>
        /// <param name="viewKey">The view key.</param>
        /// <param name="instanceLifetime">The instance lifetime.</param>
        /// <param name="frameKey">The frame key.</param>
        /// <param name="viewModelPropertyName">The name of the property within the viewmodel of the containing view.</param>
        private void RegisterView<TXpr, TXsr>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey,
            string viewModelPropertyName)
            where TXpr : INavigatableView, new()
            where TXsr : INavigatableView, new()
        {
            // This makes the same display-size choice for child views placed in a sub-frame and
            // linked to a named property of the containing view model. The property name is passed
            // unchanged, so both variants are linked to the same property.
            if (_hasSmallDisplay)
            {
                // Small display: the second type argument is registered with the property name.
                _navigationRoot.RegisterView<TXsr>(viewKey, instanceLifetime, frameKey, viewModelPropertyName);
            }
            else
            {
                // Large display: the first type argument is registered with the property name.
                _navigationRoot.RegisterView<TXpr>(viewKey, instanceLifetime, frameKey, viewModelPropertyName);
            }
        }

        /// <summary>
        /// Registers the view method with the large and small display variant respectively.
        /// </summary>
        /// <typeparam name="TXpr">The type of the xpr.</typeparam>
        /// <typeparam name="TXsr">The type of the xsr.</typeparam>
        /// <param name="viewKey">The view key.</param>
        /// <param name="instanceLifetime">The instance lifetime.</param>
        /// <param name="frameKey">The frame key.</param>
        /// <param name="subFrameKeys">The sub frame keys.</param>
        private void RegisterView<TXpr, TXsr>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey,
            string[] subFrameKeys)
            where TXpr : INavigatableView, new()
            where TXsr : INavigatableView, new()
        {
            // This makes the same display-size choice for parent views that declare sub-frames,
            // and whichever type is chosen is registered with the same subFrameKeys array. A
            // string passed as the fourth argument selects the property-name overload above, while
            // a string array selects this one.
            if (_hasSmallDisplay)
            {
                // Small display: the second type argument is registered with the sub-frame keys.
                _navigationRoot.RegisterView<TXsr>(viewKey, instanceLifetime, frameKey, subFrameKeys);
            }
            else
            {
                // Large display: the first type argument is registered with the sub-frame keys.
                _navigationRoot.RegisterView<TXpr>(viewKey, instanceLifetime, frameKey, subFrameKeys);
            }
        }
    }
}
