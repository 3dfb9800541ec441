namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Names a scroll area of a view (the unique name of its scroll viewer) and the direction in
    /// which it scrolls.
    /// </summary>
    public class ScrollAreaInfo
    {
        public ScrollAreaInfo(string name, Orientation orientation)
        {
            Name = name;
            Orientation = orientation;
        }

        public string Name { get; private set; }

        public Orientation Orientation { get; private set; }
    }
}
