/*
 * Describes where a line sits in a report's layout as a style paired with a nesting level, and
 * provides a report part that passes itself to a renderer. Outline compares by value on both
 * fields, and its hash is built from its text form so equal outlines hash alike. A fixed set of
 * named outlines covers common style and level pairs used when building lines.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public struct Outline
    {
        public OutlineStyle Style { get; set; }
        public int Level { get; set; }

        /// <summary>
        /// Two outlines are equal only when both style and level match; Header1 and Body1 share
        /// level 1 but differ by style.
        /// </summary>
        public bool Equals(Outline other)
        {
            return Style == other.Style && Level == other.Level;
        }

        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type yields false, so the cast below never
            // throws.
            if (!(obj is Outline)) return false;
            return Equals((Outline) obj);
        }

        public static bool operator ==(Outline left, Outline right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Outline left, Outline right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return PRIRONOR.Spectra.BaseFramework.StringHelper.Format("{0}{1}", Style, Level);
        }

        public override int GetHashCode()
        {
            // Equal style and level always produce the same formatted text, so this hash stays
            // consistent with Equals.
            return ToString().GetHashCode();
        }

        public static readonly Outline Standard = new Outline { Style = OutlineStyle.Body, Level = 0 };
        public static readonly Outline Header0 = new Outline { Style = OutlineStyle.Header, Level = 0 };
        public static readonly Outline Header1 = new Outline { Style = OutlineStyle.Header, Level = 1 };
        public static readonly Outline Header2 = new Outline { Style = OutlineStyle.Header, Level = 2 };
        public static readonly Outline Header3 = new Outline { Style = OutlineStyle.Header, Level = 3 };
        public static readonly Outline Header4 = new Outline { Style = OutlineStyle.Header, Level = 4 };
        public static readonly Outline Body1 = new Outline { Style = OutlineStyle.Body, Level = 1 };
        public static readonly Outline Body2 = new Outline { Style = OutlineStyle.Body, Level = 2 };
        public static readonly Outline Body3 = new Outline { Style = OutlineStyle.Body, Level = 3 };
        public static readonly Outline Body4 = new Outline { Style = OutlineStyle.Body, Level = 4 };
        public static readonly Outline SectionBreak1 = new Outline { Style = OutlineStyle.SectionBreak, Level = 1 };
        public static readonly Outline ReportHeader1 = new Outline { Style = OutlineStyle.ReportHeader, Level = 1 };
        public static readonly Outline ReportHeader2 = new Outline { Style = OutlineStyle.ReportHeader, Level = 2 };
        public static readonly Outline EndOfReport1 = new Outline { Style = OutlineStyle.EndOfReport, Level = 1 };
    }

    public class ReportLine : ReportPart
    {
        /// <summary>
        /// Constructors without an outline leave the outline to whatever the base ReportPart sets.
        /// </summary>
        public ReportLine(string label) : base(label) { }
        public ReportLine(Outline outline, string label) : base(outline, label) { }
        public ReportLine(string label, string value) : base(label, value) { }
        public ReportLine(Outline outline, string label, string value) : base(outline, label, value) { }

        public override void AcceptRenderer(IReportRenderer renderer)
        {
            // Calling back with this resolves Render against the ReportLine type, so the renderer,
            // not the caller, decides how a line is drawn.
            renderer.Render(this);
        }
    }
}
