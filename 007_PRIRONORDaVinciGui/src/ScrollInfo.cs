namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The scroll position of one named scroll area, as kept in the visual state of a LabX window.
    /// </summary>
    public class ScrollInfo
    {
        public string Name { get; set; }

        public Orientation Orientation { get; set; }

        public float ScrollPosition { get; set; }
    }
}
