namespace PRIRONOR.DaVinci.Gui
{
   using PRIRONOR.DaVinci.Gui.GuiServices.Header;

   /// <summary>
   /// The header gui service null.
   /// </summary>
   internal sealed class HeaderGuiServiceNull : HeaderGuiServicePropertiesBase, IHeaderGuiService
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="HeaderGuiServiceNull "/> class.
      /// </summary>
      public HeaderGuiServiceNull()
      {
         // Every property gets a fixed empty or default value, so bindings read no nulls and
         // nothing changes afterwards.
         Line1 = string.Empty;
         Line2 = string.Empty;
         IsTwoLineLayout = false;
         
         IsBalanceInLevel = true;
         
         SystemMessageCount = 0;
         SystemMessageState = SystemMessageState.NoMessage;
         
         DateOverlayState = DateOverlayState.Hidden;
         // Unlike the reset in the remote variant, the top fly-in is also collapsed here.
         IsTopFlyInCollapsed = true;
         IsRightFlyInCollapsed = true;

         // TaskState is empty here, not a state name as the other variants set it.
         TaskState = string.Empty;
         TaskStateIconPath = string.Empty;

         TimeNow = string.Empty;
         DateNow = string.Empty;
         TimeNowWithoutAmPm = string.Empty;
         AmPm = string.Empty;
      }

      /// <summary>
      /// Releases all resources.
      /// </summary>
      public void Dispose()
      {
      }

      /// <summary>
      /// Configures header gui service.
      /// </summary>
      /// <param name="configuration">
      /// Configuration object.
      /// </param>
      public void Configure(HeaderGuiServiceConfiguration configuration)
      {
      }

      /// <summary>
      /// Command to start the header gui service
      /// </summary>
      public void Start()
      {
      }

      /// <summary>
      ///  Shows system message dialog.
      /// </summary>
      public void ShowSystemMessages()
      {
      }

      /// <summary>
      /// Makes the date overlay visible.
      /// </summary>
      public void ShowDateOverlay()
      {
      }

      /// <summary>
      /// Shows Inclinometer Wizard state.
      /// </summary>
      public void ShowInclinometerWizard()
      {
      }
   }
}
