namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Creates the default view models of the nudge editor.
    /// </summary>
    public class DefaultNudgeEditorViewModelFactory : INudgeEditorViewModelFactory
    {
        /// <summary>
        /// Creates a new instance of the <see cref="QuickEditNumberViewModel"/> class.
        /// </summary>
        /// <param name="nudgeEditorService">The nudge editor service.</param>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        public virtual QuickEditNumberViewModel CreateQuickEditNumberViewModel(INudgeEditorService nudgeEditorService, INumber number)
        {
            // The factory passes itself in, so an overriding factory also controls the digit and
            // sign view models the number creates.
            return new QuickEditNumberViewModel(nudgeEditorService, this, number);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SignViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <returns></returns>
        public virtual SignViewModel CreateSignViewModel(IQuickEditNumberViewModel parentViewModel)
        {
            // Virtual, like every create method here, so a derived factory can substitute its own
            // view models.
            return new SignViewModel(parentViewModel);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DecimalSeparatorViewModel"/> class.
        /// </summary>
        /// <returns></returns>
        public virtual DecimalSeparatorViewModel CreateDecimalSeparatorViewModel(IQuickEditNumberViewModel parentViewModel)
        {
            // The parent view model is not used; the separator needs no state beyond the current
            // culture.
            return new DecimalSeparatorViewModel();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DigitViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="increment">The increment.</param>
        /// <returns></returns>
        public virtual DigitViewModel CreateDigitViewModel(IQuickEditNumberViewModel parentViewModel, decimal increment)
        {
            // The increment is the place value of the digit, such as 0.01 or 100.
            return new DigitViewModel(parentViewModel, increment);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="UnitOfMeasureViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <returns></returns>
        public virtual UnitOfMeasureViewModel CreateUnitOfMeasureViewModel(IQuickEditNumberViewModel parentViewModel)
        {
            return new UnitOfMeasureViewModel(parentViewModel);
        }
    }
}
