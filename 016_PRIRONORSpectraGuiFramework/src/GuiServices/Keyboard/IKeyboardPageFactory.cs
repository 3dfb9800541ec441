/*
 * Declares a factory contract in which every member returns a KeyboardPage. The parameterless
 * members each produce a fixed page variant. The six members that take a
 * keyboardLanguageIdentifier string produce pages whose content can depend on that identifier. The
 * contract holds no state and needs no particular call order.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    public interface IKeyboardPageFactory
    {
        KeyboardPage CreatePage1English();

        KeyboardPage CreatePage1German();

        KeyboardPage CreatePage1French();

        KeyboardPage CreatePage1Spanish();

        KeyboardPage CreatePage1Hungarian();

        KeyboardPage CreatePage1Czech();

        KeyboardPage CreatePage1Russian();

        /// <summary>
        /// Russian is the only language here with a second page member. Every other language has a
        /// page 1 member only.
        /// </summary>
        KeyboardPage CreatePage2Russian();

        KeyboardPage CreatePage1Japanese();

        KeyboardPage CreatePage1SimplifiedChinese();

        KeyboardPage CreatePage1Polish();

        KeyboardPage CreatePage1NumericDecimal();

        KeyboardPage CreatePage1NumericDecimalSigned();

        KeyboardPage CreatePage1NumericInteger();

        KeyboardPage CreatePage1NumericIntegerSigned();

        KeyboardPage CreatePageAdditionalCharacters(string keyboardLanguageIdentifier);

        KeyboardPage CreatePageAdditionalCharactersExtended(string keyboardLanguageIdentifier);

        KeyboardPage CreatePageSubscript(string keyboardLanguageIdentifier);

        KeyboardPage CreatePageSubscriptExtended(string keyboardLanguageIdentifier);

        KeyboardPage CreatePageSuperscript(string keyboardLanguageIdentifier);

        KeyboardPage CreatePageSuperscriptExtended(string keyboardLanguageIdentifier);
    }
}
