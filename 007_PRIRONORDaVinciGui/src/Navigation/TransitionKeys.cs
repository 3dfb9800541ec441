namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// Names of the view transitions that navigation tickets ask for.
    /// </summary>
    public static class TransitionKeys
    {
        public const string SlideInLeft = "SlideInLeft";
        public const string SlideInRight = "SlideInRight";
    }
}
