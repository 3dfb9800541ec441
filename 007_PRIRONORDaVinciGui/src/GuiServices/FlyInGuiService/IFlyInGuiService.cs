//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService
{
    /// <summary />
    public interface IFlyInGuiService : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the state of the top fly-in.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        FlyInState TopFlyInState { get; set; }

        /// <summary />
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        FlyInState PreviousTopFlyInState { get; }

        /// <summary />
        bool IsTopFlyInShown { get; }

        /// <summary />
        bool IsTopFlyInLocked { get; set; }

        /// <summary>
        /// Gets or sets the state of the right fly-in.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        RightFlyInState RightFlyInState { get; set; }

        /// <summary />
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        RightFlyInState PreviousRightFlyInState { get; }

        /// <summary />
        bool IsRightFlyInShown { get; }

        /// <summary />
        bool IsRightFlyInLocked { get; set; }

        /// <summary>
        /// Gets or sets the state of the left fly-in.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        FlyInState LeftFlyInState { get; set; }

        /// <summary />
        bool IsLeftFlyInShown { get; }

        /// <summary />
        bool IsLeftFlyInLocked { get; set; }

        /// <summary />
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        FlyInState PreviousLeftFlyInState { get; }

        /// <summary>
        /// Shows the fly-in at the given position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="type">The type.</param>
        void ShowFlyIn(FlyInPosition position, FlyInType type);

        /// <summary>
        /// Shows the fly-in at the given position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="type">The type.</param>
        /// <param name="state">The state.</param>
        void ShowFlyIn(FlyInPosition position, FlyInType type, FlyInState state);

        /// <summary>
        /// Shows the fly-in at the given position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="type">The type.</param>
        /// <param name="state">The state.</param>
        void ShowFlyIn(FlyInPosition position, FlyInType type, RightFlyInState state);

        /// <summary>
        /// Hides the fly-in at the given position.
        /// </summary>
        /// <param name="position">The position.</param>
        void HideFlyIn(FlyInPosition position);

        /// <summary />
        NavigatableViewModel GetContentViewModel(FlyInPosition position, FlyInType type);
        
        /// <summary />
        void ConfigureTopFlyInHandle(string text, string icon, IconAnimation iconAnimation, FlyInType type);
    }
}
