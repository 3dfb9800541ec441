namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// A colour as the production business logic names it; <see cref="InnerObject"/> is the
    /// System.Drawing colour the status light service takes. Internal: 003 holds no such type and
    /// 007 names another Color unqualified.
    /// </summary>
    internal struct Color
    {
        private Color(System.Drawing.Color innerObject)
        {
            InnerObject = innerObject;
        }

        public System.Drawing.Color InnerObject { get; }

        public static Color FromArgb(int red, int green, int blue)
        {
            return new Color(System.Drawing.Color.FromArgb(red, green, blue));
        }
    }
}
