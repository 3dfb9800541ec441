/*
 * Adds an active flag to report parts. The flag is set once, either directly or copied from a
 * source instance, and Report reads it to decide whether to render.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public abstract class ReportBase : ReportPart
    {
        protected ReportBase(bool isActive)
        {
            IsActive = isActive;
        }

        protected ReportBase(ReportBase source)
            : base(source)
        {
            IsActive = source.IsActive;
        }

        public bool IsActive { get; private set; }
    }
}
