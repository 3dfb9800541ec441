/*
 * Lists feed rate settings, including Off, Optimal and Safe.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public enum FeedRate
    {
        Slow,
        Normal,
        Fast,
        VeryFast,
        Off,
        Optimal,
        Safe,
    }
}
