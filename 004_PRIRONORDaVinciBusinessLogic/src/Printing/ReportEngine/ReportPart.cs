/*
 * Stores a part's untranslated label, value and outline, and translates the label and value
 * through LocalizationHelper each time they are read. Key strings set by adapters are resolved
 * only at read time. Constructors differ in which text they require: the label-only forms reject a
 * null label, and the value forms reject a null value but not a null label.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public abstract class ReportPart : IReportPart
    {
        private readonly string _label;
        private readonly string _value;

        public abstract void AcceptRenderer(IReportRenderer renderer);

        /// <summary>
        /// Both texts stay null here; only the outline gets a default.
        /// </summary>
        protected ReportPart()
        {
            this.Outline = Outline.Standard;
        }

        /// <summary>
        /// Copies the raw untranslated strings, so the copy translates them again when read.
        /// </summary>
        protected ReportPart(ReportPart source)
        {
            _label = source._label;
            _value = source._value;
            this.Outline = source.Outline;
        }

        protected ReportPart(string label)
            : this(Outline.Standard, label)
        { }

        protected ReportPart(Outline outline, string label)
        {
            this.Outline = outline;
            _label = ParameterHelper.ThrowIfNull(label, "label");
        }

        protected ReportPart(string label, string value)
            : this(PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Outline.Standard, label, value)
        { }

        /// <summary>
        /// The label is not null-checked here, unlike the label-only constructor.
        /// </summary>
        protected ReportPart(Outline outline, string label, string value)
        {
            this.Outline = outline;
            _label = label;
            _value = ParameterHelper.ThrowIfNull(value, "value");
        }

        public string Label
        {
            get { return LocalizationHelper.Translate(_label); }
        }

        /// <summary>
        /// Virtual, so derived parts can supply a value other than the translated stored one.
        /// </summary>
        public virtual string Value
        {
            get { return LocalizationHelper.Translate(_value); }
        }

        public Outline Outline { get; private set; }
    }
}
