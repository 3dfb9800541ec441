using System.ComponentModel;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService
{
    /// <summary>
    /// Holds the state of the three fly-ins (top, right, left) and opens them: showing a fly-in
    /// navigates its frame and its content for the standalone or the LabX type, then sets the
    /// state. Each state change keeps the previous state and raises PropertyChanged for the state
    /// and its "shown" flag. A locked fly-in keeps its state.
    /// </summary>
    public class FlyInGuiService : IFlyInGuiService
    {
        private readonly INavigationRoot _navigationRoot;
        private FlyInState _topFlyInState;
        private FlyInState _previousTopFlyInState;
        private RightFlyInState _rightFlyInState;
        private RightFlyInState _previousRightFlyInState;
        private FlyInState _leftFlyInState;
        private FlyInState _previousLeftFlyInState;
        private bool _isTopFlyInLocked;
        private bool _isRightFlyInLocked;
        private bool _isLeftFlyInLocked;

        public FlyInGuiService(INavigationRoot navigationRoot)
        {
            _navigationRoot = navigationRoot;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FlyInState TopFlyInState
        {
            get { return _topFlyInState; }
            set
            {
                if (_topFlyInState == value || _isTopFlyInLocked)
                {
                    return;
                }

                _previousTopFlyInState = _topFlyInState;
                _topFlyInState = value;
                RaisePropertyChanged("TopFlyInState", "PreviousTopFlyInState", "IsTopFlyInShown");
            }
        }

        public FlyInState PreviousTopFlyInState
        {
            get { return _previousTopFlyInState; }
        }

        public bool IsTopFlyInShown
        {
            get { return _topFlyInState != FlyInState.Hidden; }
        }

        public bool IsTopFlyInLocked
        {
            get { return _isTopFlyInLocked; }
            set
            {
                if (_isTopFlyInLocked != value)
                {
                    _isTopFlyInLocked = value;
                    RaisePropertyChanged("IsTopFlyInLocked");
                }
            }
        }

        public RightFlyInState RightFlyInState
        {
            get { return _rightFlyInState; }
            set
            {
                if (_rightFlyInState == value || _isRightFlyInLocked)
                {
                    return;
                }

                _previousRightFlyInState = _rightFlyInState;
                _rightFlyInState = value;
                RaisePropertyChanged("RightFlyInState", "PreviousRightFlyInState", "IsRightFlyInShown");
            }
        }

        public RightFlyInState PreviousRightFlyInState
        {
            get { return _previousRightFlyInState; }
        }

        public bool IsRightFlyInShown
        {
            get { return _rightFlyInState != RightFlyInState.Hidden; }
        }

        public bool IsRightFlyInLocked
        {
            get { return _isRightFlyInLocked; }
            set
            {
                if (_isRightFlyInLocked != value)
                {
                    _isRightFlyInLocked = value;
                    RaisePropertyChanged("IsRightFlyInLocked");
                }
            }
        }

        public FlyInState LeftFlyInState
        {
            get { return _leftFlyInState; }
            set
            {
                if (_leftFlyInState == value || _isLeftFlyInLocked)
                {
                    return;
                }

                _previousLeftFlyInState = _leftFlyInState;
                _leftFlyInState = value;
                RaisePropertyChanged("LeftFlyInState", "PreviousLeftFlyInState", "IsLeftFlyInShown");
            }
        }

        public bool IsLeftFlyInShown
        {
            get { return _leftFlyInState != FlyInState.Hidden; }
        }

        public bool IsLeftFlyInLocked
        {
            get { return _isLeftFlyInLocked; }
            set
            {
                if (_isLeftFlyInLocked != value)
                {
                    _isLeftFlyInLocked = value;
                    RaisePropertyChanged("IsLeftFlyInLocked");
                }
            }
        }

        public FlyInState PreviousLeftFlyInState
        {
            get { return _previousLeftFlyInState; }
        }

        public void ShowFlyIn(FlyInPosition position, FlyInType type)
        {
            if (position == FlyInPosition.Right)
            {
                ShowFlyIn(position, type, RightFlyInState.LowDetail);
            }
            else
            {
                ShowFlyIn(position, type, FlyInState.Shown);
            }
        }

        public void ShowFlyIn(FlyInPosition position, FlyInType type, FlyInState state)
        {
            NavigateFlyIn(position, type);
            if (position == FlyInPosition.Top)
            {
                TopFlyInState = state;
            }
            else if (position == FlyInPosition.Left)
            {
                LeftFlyInState = state;
            }
            else
            {
                RightFlyInState = state == FlyInState.Hidden ? RightFlyInState.Hidden : RightFlyInState.LowDetail;
            }
        }

        public void ShowFlyIn(FlyInPosition position, FlyInType type, RightFlyInState state)
        {
            NavigateFlyIn(position, type);
            if (position == FlyInPosition.Right)
            {
                RightFlyInState = state;
            }
            else
            {
                ShowFlyIn(position, type, state == RightFlyInState.Hidden ? FlyInState.Hidden : FlyInState.Shown);
            }
        }

        public void HideFlyIn(FlyInPosition position)
        {
            switch (position)
            {
                case FlyInPosition.Top:
                    TopFlyInState = FlyInState.Hidden;
                    break;
                case FlyInPosition.Left:
                    LeftFlyInState = FlyInState.Hidden;
                    break;
                default:
                    RightFlyInState = RightFlyInState.Hidden;
                    break;
            }
        }

        public NavigatableViewModel GetContentViewModel(FlyInPosition position, FlyInType type)
        {
            return _navigationRoot.GetContextViewModel(GetContentScopeKey(position), GetContentContextKey(position, type));
        }

        public void ConfigureTopFlyInHandle(string text, string icon, IconAnimation iconAnimation, FlyInType type)
        {
            var handle = _navigationRoot.GetContextViewModel(ScopeKeys.TopFlyIn, type == FlyInType.LabX ? ContextKeys.TopFlyInLabX : ContextKeys.TopFlyIn) as IFlyInHandle;
            if (handle != null)
            {
                handle.UpdateHandle(text, icon, iconAnimation);
            }
        }

        private void NavigateFlyIn(FlyInPosition position, FlyInType type)
        {
            bool isLabX = type == FlyInType.LabX;
            switch (position)
            {
                case FlyInPosition.Top:
                    _navigationRoot.NavigateToContext(ScopeKeys.TopFlyIn, isLabX ? ContextKeys.TopFlyInLabX : ContextKeys.TopFlyIn);
                    break;
                case FlyInPosition.Left:
                    _navigationRoot.NavigateToContext(ScopeKeys.LeftFlyIn, ContextKeys.LeftFlyIn);
                    break;
                default:
                    _navigationRoot.NavigateToContext(ScopeKeys.RightFlyIn, isLabX ? ContextKeys.RightFlyInLabX : ContextKeys.RightFlyIn);
                    break;
            }

            _navigationRoot.NavigateToContext(GetContentScopeKey(position), GetContentContextKey(position, type));
        }

        private static string GetContentScopeKey(FlyInPosition position)
        {
            switch (position)
            {
                case FlyInPosition.Top:
                    return ScopeKeys.TopFlyInContent;
                case FlyInPosition.Left:
                    return ScopeKeys.LeftFlyInContent;
                default:
                    return ScopeKeys.RightFlyInContainer;
            }
        }

        private static string GetContentContextKey(FlyInPosition position, FlyInType type)
        {
            bool isLabX = type == FlyInType.LabX;
            switch (position)
            {
                case FlyInPosition.Top:
                    return isLabX ? ContextKeys.TopFlyInLabXContent : ContextKeys.TopFlyInStandaloneContent;
                case FlyInPosition.Left:
                    return isLabX ? ContextKeys.LeftFlyInLabXContent : ContextKeys.LeftFlyInStandaloneContent;
                default:
                    return isLabX ? ContextKeys.RightFlyInLabXContent : ContextKeys.RightFlyInStandalone;
            }
        }

        private void RaisePropertyChanged(params string[] propertyNames)
        {
            var handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }

            foreach (var propertyName in propertyNames)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
