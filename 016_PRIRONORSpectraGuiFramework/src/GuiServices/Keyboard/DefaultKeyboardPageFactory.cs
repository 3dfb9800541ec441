/*
 * Builds the KeyboardPage objects for an on-screen keyboard: letter pages for several languages,
 * numeric pads, and symbol, subscript and superscript pages. Each key is tied to a screen button
 * by a name string, such as the RowNColumnMButton constants. Most letter pages start from the
 * shared Latin layout that InitializeDefaultPage1 adds. They then call AddKey with a second
 * argument of true to add language keys for button names that layout already fills. The
 * symbol-style pages are built from new key collections passed to the KeyboardPage constructor,
 * and their extended variants add keys for extra right-hand buttons. No state is kept between
 * calls, so every method returns a newly built page.
 */
namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Factory used to create the on-screen keyboard pages.
    /// </summary>
    public class DefaultKeyboardPageFactory : IKeyboardPageFactory
    {
        #region Constants

        /// <summary>
        /// The row 0, column 0 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column0Button = "Row0Column0Button";
        /// <summary>
        /// The row 0, column 1 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column1Button = "Row0Column1Button";
        /// <summary>
        /// The row 0, column 2 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column2Button = "Row0Column2Button";
        /// <summary>
        /// The row 0, column 3 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column3Button = "Row0Column3Button";
        /// <summary>
        /// The row 0, column 4 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column4Button = "Row0Column4Button";
        /// <summary>
        /// The row 0, column 5 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column5Button = "Row0Column5Button";
        /// <summary>
        /// The row 0, column 6 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column6Button = "Row0Column6Button";
        /// <summary>
        /// The row 0, column 7 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column7Button = "Row0Column7Button";
        /// <summary>
        /// The row 0, column 8 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column8Button = "Row0Column8Button";
        /// <summary>
        /// The row 0, column 9 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column9Button = "Row0Column9Button";
        /// <summary>
        /// The row 0, column 10 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column10Button = "Row0Column10Button";
        /// <summary>
        /// The row 0, column 11 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column11Button = "Row0Column11Button";
        /// <summary>
        /// The row 0, column 12 button, QWERTY key layout.
        /// </summary>
        protected const string Row0Column12Button = "Row0Column12Button";
        /// <summary>
        /// The toggle additional character button.
        /// </summary>
        protected const string ToggleAdditionalCharactersButton = "ToggleAdditionalCharactersButton";
        /// <summary>
        /// The row 1, column 0 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column0Button = "Row1Column0Button";
        /// <summary>
        /// The row 1, column 1 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column1Button = "Row1Column1Button";
        /// <summary>
        /// The row 1, column 2 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column2Button = "Row1Column2Button";
        /// <summary>
        /// The row 1, column 3 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column3Button = "Row1Column3Button";
        /// <summary>
        /// The row 1, column 4 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column4Button = "Row1Column4Button";
        /// <summary>
        /// The row 1, column 5 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column5Button = "Row1Column5Button";
        /// <summary>
        /// The row 1, column 6 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column6Button = "Row1Column6Button";
        /// <summary>
        /// The row 1, column 7 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column7Button = "Row1Column7Button";
        /// <summary>
        /// The row 1, column 8 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column8Button = "Row1Column8Button";
        /// <summary>
        /// The row 1, column 9 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column9Button = "Row1Column9Button";
        /// <summary>
        /// The row 1, column 10 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column10Button = "Row1Column10Button";
        /// <summary>
        /// The row 1, column 11 button, QWERTY key layout.
        /// </summary>
        protected const string Row1Column11Button = "Row1Column11Button";
        /// <summary>
        /// The row 2, column 0 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column0Button = "Row2Column0Button";
        /// <summary>
        /// The row 2, column 1 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column1Button = "Row2Column1Button";
        /// <summary>
        /// The row 2, column 2 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column2Button = "Row2Column2Button";
        /// <summary>
        /// The row 2, column 3 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column3Button = "Row2Column3Button";
        /// <summary>
        /// The row 2, column 4 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column4Button = "Row2Column4Button";
        /// <summary>
        /// The row 2, column 5 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column5Button = "Row2Column5Button";
        /// <summary>
        /// The row 2, column 6 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column6Button = "Row2Column6Button";
        /// <summary>
        /// The row 2, column 7 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column7Button = "Row2Column7Button";
        /// <summary>
        /// The row 2, column 8 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column8Button = "Row2Column8Button";
        /// <summary>
        /// The row 2, column 9 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column9Button = "Row2Column9Button";
        /// <summary>
        /// The row 2, column 10 button, QWERTY key layout.
        /// </summary>
        protected const string Row2Column10Button = "Row2Column10Button";

        /// <summary>
        /// The default page 1 caption.
        /// </summary>
        protected const string DefaultPage1Caption = "12@";

        /// <summary>
        /// The default additional pages caption.
        /// </summary>
        protected const string DefaultAdditionalPagesCaption = "AbC";

        /// <summary>
        /// The Russian page 1 caption.
        /// </summary>
        protected const string RussianPage1Caption = "AbC";

        /// <summary>
        /// The Russian additional pages caption.
        /// </summary>
        protected const string RussianAdditionalPagesCaption = "ФыВ";
        #endregion

        #region Methods

        /// <summary>
        /// Creates the first keyboard page for the Czech language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1Czech()
        {
            // Builds the Czech letter page. It adds the common Latin layout first, then Czech keys
            // for buttons that layout already fills. The page starts from an empty Collection<Key>
            // and uses DefaultPage1Caption as its selector caption, like the English page.
            KeyboardPage result = new KeyboardPage(new Collection<Key>())
            {
                PageSelectorCaption = DefaultPage1Caption
            };

            // This call must stay before the Czech keys below. Every following AddKey names a
            // button this call has already filled (E on Row0Column2, A on Row1Column1, and so on),
            // so the order decides which AddKey call comes last for each button name. What the
            // true argument does with a name already on the page is decided by
            // KeyboardPage.AddKey.
            this.InitializeDefaultPage1(result);

            // In the five-argument Key form the first list holds capital alternates and the second
            // the matching small ones, position for position. Both lists start with "3", the digit
            // the common layout gives this button, so the digit is still offered next to É and Ě.
            // R through O follow the same pattern with digits 4 to 9.
            result.AddKey(
                new Key(
                    "E", 
                    "e", 
                    new Collection<string> { "3", "É", "Ě" }, 
                    new Collection<string> { "3", "é", "ě" }, 
                    Row0Column2Button), 
                    true);
            // R keeps the digit 4 from the common layout and adds Ř and ř as its only other
            // alternates.
            result.AddKey(
                new Key(
                    "R", 
                    "r", 
                    new Collection<string> { "4", "Ř" }, 
                    new Collection<string> { "4", "ř" }, 
                    Row0Column3Button), 
                    true);
            // T on Row0Column4 keeps the digit 5 and adds Ť and ť.
            result.AddKey(
                new Key(
                    "T", 
                    "t", 
                    new Collection<string> { "5", "Ť" }, 
                    new Collection<string> { "5", "ť" }, 
                    Row0Column4Button), 
                    true);
            // Y stays on Row0Column5 as in the common layout rather than trading places with Z as
            // on the German page. Only Ý and ý are added next to the digit 6.
            result.AddKey(
                new Key(
                    "Y", 
                    "y", 
                    new Collection<string> { "6", "Ý" }, 
                    new Collection<string> { "6", "ý" }, 
                    Row0Column5Button), 
                    true);
            // When editing, keep both lists the same length and order, because the data pairs them
            // by position: index 1 is Ú with ú, and index 2 is Ů with ů.
            result.AddKey(
                new Key(
                    "U", 
                    "u", 
                    new Collection<string> { "7", "Ú", "Ů" }, 
                    new Collection<string> { "7", "ú", "ů" }, 
                    Row0Column6Button), 
                    true);
            result.AddKey(
                new Key(
                    "I", 
                    "i", 
                    new Collection<string> { "8", "Í" }, 
                    new Collection<string> { "8", "í" }, 
                    Row0Column7Button), 
                    true);
            result.AddKey(
                new Key(
                    "O", 
                    "o", 
                    new Collection<string> { "9", "Ó" }, 
                    new Collection<string> { "9", "ó" }, 
                    Row0Column8Button), 
                    true);

            // Home-row keys carry no digit because the common layout gives A, S and D no
            // alternates, so these lists hold only the accented forms.
            result.AddKey(
                new Key(
                    "A", 
                    "a", 
                    new Collection<string> { "Á" }, 
                    new Collection<string> { "á" }, 
                    Row1Column1Button), 
                    true);
            // S keeps its Row1Column2 button and gains Š and š.
            result.AddKey(
                new Key(
                    "S", 
                    "s", 
                    new Collection<string> { "Š" }, 
                    new Collection<string> { "š" }, 
                    Row1Column2Button), 
                    true);
            // D on Row1Column3 gains Ď and ď; the other home-row letters keep their common-layout
            // keys.
            result.AddKey(
                new Key(
                    "D", 
                    "d", 
                    new Collection<string> { "Ď" }, 
                    new Collection<string> { "ď" }, 
                    Row1Column3Button), 
                    true);

            // On the bottom row, Z, C and N keep their common-layout buttons (Row2Column1,
            // Row2Column3 and Row2Column6) and gain caron forms.
            result.AddKey(
                new Key(
                    "Z", 
                    "z", 
                    new Collection<string> { "Ž" }, 
                    new Collection<string> { "ž" }, 
                    Row2Column1Button), 
                    true);
            result.AddKey(
                new Key(
                    "C", 
                    "c", 
                    new Collection<string> { "Č" }, 
                    new Collection<string> { "č" }, 
                    Row2Column3Button), 
                    true);
            result.AddKey(
                new Key(
                    "N", 
                    "n", 
                    new Collection<string> { "Ň" }, 
                    new Collection<string> { "ň" }, 
                    Row2Column6Button), 
                    true);

            // The returned page holds the common layout plus the Czech entries. Nothing is cached,
            // so each call yields a new page.
            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the English language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1English()
        {
            // The English page is exactly the common layout from InitializeDefaultPage1 with the
            // default caption. A derived factory that overrides InitializeDefaultPage1 changes
            // this page along with every other page built on it.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the French language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1French()
        {
            // Builds an AZERTY-style page on top of the common QWERTY layout by adding keys for
            // buttons the layout already uses. A and Z take Row0Column0 and Row0Column1, while Q
            // and W take Row1Column1 and Row2Column1.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // A goes on Row0Column0, the common layout's Q button, so it carries that button's
            // digit 1 first, followed by the accented forms in both lists.
            result.AddKey(
                new Key(
                    "A",
                    "a",
                    new Collection<string> { "1", "Á", "À", "Â" },
                    new Collection<string> { "1", "á", "à", "â" },
                    Row0Column0Button), true);
            // Z uses the single-list Key form, which holds only the digit 2 of the Row0Column1
            // button and no case-specific alternates.
            result.AddKey(
                new Key(
                    "Z",
                    "z",
                    new Collection<string> { "2" },
                    Row0Column1Button), true);
            // E carries the largest set on this page. Both lists have six entries and stay
            // index-aligned; for example, index 4 is Œ in the first list and œ in the second.
            result.AddKey(
                new Key(
                    "E",
                    "e",
                    new Collection<string> { "3", "É", "È", "Ê", "Œ", "Ë" },
                    new Collection<string> { "3", "é", "è", "ê", "œ", "ë" },
                    Row0Column2Button), true);
            // Y is added with the same digit 6 that the common layout already gives Row0Column5.
            result.AddKey(
                new Key(
                    "Y",
                    "y",
                    new Collection<string> { "6" },
                    Row0Column5Button), true);
            // U keeps digit 7 at index 0, followed by three accented pairs in matching order.
            result.AddKey(
                new Key(
                    "U",
                    "u",
                    new Collection<string> { "7", "Ú", "Ù", "Û" },
                    new Collection<string> { "7", "ú", "ù", "û" },
                    Row0Column6Button), true);
            result.AddKey(
                new Key(
                    "I",
                    "i",
                    new Collection<string> { "8", "Î", "Ï" },
                    new Collection<string> { "8", "î", "ï" },
                    Row0Column7Button), true);
            // O keeps digit 9 and gains only the circumflex forms.
            result.AddKey(
                new Key(
                    "O",
                    "o",
                    new Collection<string> { "9", "Ô" },
                    new Collection<string> { "9", "ô" },
                    Row0Column8Button), true);

            // Q goes on Row1Column1, the button the common layout uses for A, and it carries none
            // of the digit alternates the Q button had on row 0.
            result.AddKey(
                new Key("Q", "q", Row1Column1Button), true);
            // M is added on Row1Column10, a button the common layout leaves empty. The common
            // layout's M on Row2Column7 is not named by this method.
            result.AddKey(
                new Key("M", "m", Row1Column10Button), true);

            // W takes Row2Column1, where the common layout puts Z, with no alternates.
            result.AddKey(
                new Key("W", "w", Row2Column1Button), true);
            // C keeps its Row2Column3 button and gains the cedilla forms Ç and ç.
            result.AddKey(
                new Key(
                    "C",
                    "c",
                    new Collection<string> { "Ç" },
                    new Collection<string> { "ç" },
                    Row2Column3Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the German language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1German()
        {
            // Builds a QWERTZ-style page: Z and Y trade the Row0Column5 and Row2Column1 buttons of
            // the common layout. Umlauts and sharp s are added as alternates.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // Z takes Row0Column5 and, with it, the digit 6 that button has in the common layout.
            result.AddKey(
                new Key(
                    "Z",
                    "z",
                    new Collection<string> { "6" },
                    Row0Column5Button), true);
            // U keeps digit 7 and adds Ü and ü at index 1 of the two lists.
            result.AddKey(
                new Key(
                    "U",
                    "u",
                    new Collection<string> { "7", "Ü" },
                    new Collection<string> { "7", "ü" },
                    Row0Column6Button), true);
            // O keeps digit 9 and adds Ö and ö.
            result.AddKey(
                new Key(
                    "O",
                    "o",
                    new Collection<string> { "9", "Ö" },
                    new Collection<string> { "9", "ö" },
                    Row0Column8Button), true);

            // A on the home row has no digit, so its lists hold only Ä and ä.
            result.AddKey(
                new Key(
                    "A",
                    "a",
                    new Collection<string> { "Ä" },
                    new Collection<string> { "ä" },
                    Row1Column1Button), true);
            // The capital sharp s (ẞ) is listed as the capital alternate of S and is paired with ß
            // in the small list.
            result.AddKey(
                new Key(
                    "S",
                    "s",
                    new Collection<string> { "ẞ" },
                    new Collection<string> { "ß" },
                    Row1Column2Button), true);

            // Y goes on Row2Column1, the common layout's Z button, with no alternates.
            result.AddKey(
                new Key("Y", "y", Row2Column1Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the Hungarian language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1Hungarian()
        {
            // Adds Hungarian vowels to the common layout: U and O each get three accented forms,
            // including the double-acute ones. The consonants keep their common-layout keys.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // E keeps digit 3 and gains only É and é.
            result.AddKey(
                new Key(
                    "E",
                    "e",
                    new Collection<string> { "3", "É" },
                    new Collection<string> { "3", "é" },
                    Row0Column2Button), true);
            // The four-entry lists keep the digit 7 first; positions 1 to 3 pair Ú with ú, Ü with
            // ü and Ű with ű.
            result.AddKey(
                new Key(
                    "U",
                    "u",
                    new Collection<string> { "7", "Ú", "Ü", "Ű" },
                    new Collection<string> { "7", "ú", "ü", "ű" },
                    Row0Column6Button), true);
            result.AddKey(
                new Key(
                    "I",
                    "i",
                    new Collection<string> { "8", "Í" },
                    new Collection<string> { "8", "í" },
                    Row0Column7Button), true);
            // O mirrors U: digit 9, then the acute, umlaut and double-acute forms in the same
            // order in both lists.
            result.AddKey(
                new Key(
                    "O",
                    "o",
                    new Collection<string> { "9", "Ó", "Ö", "Ő" },
                    new Collection<string> { "9", "ó", "ö", "ő" },
                    Row0Column8Button), true);

            // A has no digit on the home row, so only Á and á are listed.
            result.AddKey(
                new Key(
                    "A",
                    "a",
                    new Collection<string> { "Á" },
                    new Collection<string> { "á" },
                    Row1Column1Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the Japanese language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1Japanese()
        {
            // Builds the Japanese page: the common Latin layout with only Row2Column8 changed. The
            // common layout's period key with its comma alternate is replaced there by the
            // ideographic full stop, with the ideographic comma as its alternate.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // Both texts are the same character because it has no case. The single alternate list
            // holds the ideographic comma.
            result.AddKey(
                new Key(
                    "。",
                    "。",
                    new Collection<string> { "、" },
                    Row2Column8Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// numeric decimal input.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1NumericDecimal()
        {
            // Builds a number pad without the Latin layout and without setting
            // PageSelectorCaption, unlike the letter pages. Row 0 holds 7, 8, 9 and 0, row 1 holds
            // 4 to 6, and row 2 holds 1 to 3, all with the one-text Key form.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>());

            // Digits use Row1Column0 and Row2Column0, the leftmost buttons that the common Latin
            // layout never fills.
            result.AddKey(new Key("7", Row0Column0Button), true);
            result.AddKey(new Key("8", Row0Column1Button), true);
            result.AddKey(new Key("9", Row0Column2Button), true);
            result.AddKey(new Key("0", Row0Column3Button), true);

            result.AddKey(new Key("4", Row1Column0Button), true);
            result.AddKey(new Key("5", Row1Column1Button), true);
            result.AddKey(new Key("6", Row1Column2Button), true);

            result.AddKey(new Key("1", Row2Column0Button), true);
            result.AddKey(new Key("2", Row2Column1Button), true);
            result.AddKey(new Key("3", Row2Column2Button), true);

            // The decimal point uses the literal button name "DecimalPointButton" rather than one
            // of the row and column constants declared in this class, so a change to that name has
            // to be made in both decimal pads.
            result.AddKey(new Key(".", "DecimalPointButton"), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// numeric decimal signed input.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1NumericDecimalSigned()
        {
            // Builds the same pad as CreatePage1NumericDecimal, plus a ± key on Row1Column3.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>());

            result.AddKey(new Key("7", Row0Column0Button), true);
            result.AddKey(new Key("8", Row0Column1Button), true);
            result.AddKey(new Key("9", Row0Column2Button), true);
            result.AddKey(new Key("0", Row0Column3Button), true);

            result.AddKey(new Key("4", Row1Column0Button), true);
            result.AddKey(new Key("5", Row1Column1Button), true);
            result.AddKey(new Key("6", Row1Column2Button), true);
            // The ± key takes Row1Column3, the slot to the right of 6.
            result.AddKey(new Key("±", Row1Column3Button), true);

            result.AddKey(new Key("1", Row2Column0Button), true);
            result.AddKey(new Key("2", Row2Column1Button), true);
            result.AddKey(new Key("3", Row2Column2Button), true);

            result.AddKey(new Key(".", "DecimalPointButton"), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// numeric Integer input.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1NumericInteger()
        {
            // Builds an integer pad with the same ten digit buttons as the decimal pad but no
            // decimal point. The 0 key is added first here, but each call names a different
            // button, so the order moves no digit to another button.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>());

            result.AddKey(new Key("0", Row0Column3Button), true);
            result.AddKey(new Key("7", Row0Column0Button), true);
            result.AddKey(new Key("8", Row0Column1Button), true);
            result.AddKey(new Key("9", Row0Column2Button), true);

            result.AddKey(new Key("4", Row1Column0Button), true);
            result.AddKey(new Key("5", Row1Column1Button), true);
            result.AddKey(new Key("6", Row1Column2Button), true);

            result.AddKey(new Key("1", Row2Column0Button), true);
            result.AddKey(new Key("2", Row2Column1Button), true);
            result.AddKey(new Key("3", Row2Column2Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// numeric signed Integer input.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1NumericIntegerSigned()
        {
            // Builds an integer pad with ± on Row2Column3, after 3. The signed decimal pad puts ±
            // on Row1Column3 instead.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>());

            result.AddKey(new Key("7", Row0Column0Button), true);
            result.AddKey(new Key("8", Row0Column1Button), true);
            result.AddKey(new Key("9", Row0Column2Button), true);
            result.AddKey(new Key("0", Row0Column3Button), true);

            result.AddKey(new Key("4", Row1Column0Button), true);
            result.AddKey(new Key("5", Row1Column1Button), true);
            result.AddKey(new Key("6", Row1Column2Button), true);

            result.AddKey(new Key("1", Row2Column0Button), true);
            result.AddKey(new Key("2", Row2Column1Button), true);
            result.AddKey(new Key("3", Row2Column2Button), true);
            result.AddKey(new Key("±", Row2Column3Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the Polish language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1Polish()
        {
            // Adds Polish diacritics to the common layout. Row-0 vowels keep their digit as the
            // first alternate, while home-row and bottom-row letters list only the accented forms.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // E keeps digit 3 and gains the ogonek forms Ę and ę.
            result.AddKey(
                new Key(
                    "E",
                    "e",
                    new Collection<string> { "3", "Ę" },
                    new Collection<string> { "3", "ę" },
                    Row0Column2Button), true);
            // O keeps digit 9 and gains Ó and ó.
            result.AddKey(
                new Key(
                    "O",
                    "o",
                    new Collection<string> { "9", "Ó" },
                    new Collection<string> { "9", "ó" },
                    Row0Column8Button), true);

            // A on Row1Column1 gains Ą and ą.
            result.AddKey(
                new Key(
                    "A",
                    "a",
                    new Collection<string> { "Ą" },
                    new Collection<string> { "ą" },
                    Row1Column1Button), true);
            // S on Row1Column2 gains Ś and ś.
            result.AddKey(
                new Key(
                    "S",
                    "s",
                    new Collection<string> { "Ś" },
                    new Collection<string> { "ś" },
                    Row1Column2Button), true);
            // L on Row1Column9 gains Ł and ł. The common layout gives that button no alternates,
            // so these lists hold only the stroke forms.
            result.AddKey(
                new Key(
                    "L",
                    "l",
                    new Collection<string> { "Ł" },
                    new Collection<string> { "ł" },
                    Row1Column9Button), true);

            // Z gets two alternates, Ź/ź and Ż/ż, in matching order in both lists.
            result.AddKey(
                new Key(
                    "Z",
                    "z",
                    new Collection<string> { "Ź", "Ż" },
                    new Collection<string> { "ź", "ż" },
                    Row2Column1Button), true);
            // C on Row2Column3 gains Ć and ć.
            result.AddKey(
                new Key(
                    "C",
                    "c",
                    new Collection<string> { "Ć" },
                    new Collection<string> { "ć" },
                    Row2Column3Button), true);
            // N on Row2Column6 gains Ń and ń.
            result.AddKey(
                new Key(
                    "N",
                    "n",
                    new Collection<string> { "Ń" },
                    new Collection<string> { "ń" },
                    Row2Column6Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the Russian language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1Russian()
        {
            // Builds the Cyrillic page without InitializeDefaultPage1, so every button it uses is
            // added here and no Latin key is present. It takes RussianPage1Caption and fills more
            // buttons than the Latin layout: row 0 to Row0Column11, row 1 from column 1 to 11, and
            // row 2 from column 1 to 10.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = RussianPage1Caption
                };

            // Й is the only key on this page with case-specific alternates: Ё in the capital list
            // and ё in the small list.
            result.AddKey(new Key(
                    "Й",
                    "й",
                    new Collection<string> { "Ё" },
                    new Collection<string> { "ё" },
                    Row0Column0Button), true);
            // Digits 1 to 0 sit on Row0Column1 to Row0Column10, one column to the right of the
            // Latin layout, because Row0Column0 holds Й without a digit.
            result.AddKey(new Key("Ц", "ц", new Collection<string> { "1" }, Row0Column1Button), true);
            result.AddKey(new Key("У", "у", new Collection<string> { "2" }, Row0Column2Button), true);
            // К carries two alternates: the digit 3 and the numero sign.
            result.AddKey(new Key("К", "к", new Collection<string> { "3", "№" }, Row0Column3Button), true);
            result.AddKey(new Key("Е", "е", new Collection<string> { "4" }, Row0Column4Button), true);
            result.AddKey(new Key("Н", "н", new Collection<string> { "5" }, Row0Column5Button), true);
            result.AddKey(new Key("Г", "г", new Collection<string> { "6" }, Row0Column6Button), true);
            result.AddKey(new Key("Ш", "ш", new Collection<string> { "7" }, Row0Column7Button), true);
            result.AddKey(new Key("Щ", "щ", new Collection<string> { "8" }, Row0Column8Button), true);
            result.AddKey(new Key("З", "з", new Collection<string> { "9" }, Row0Column9Button), true);
            result.AddKey(new Key("Х", "х", new Collection<string> { "0" }, Row0Column10Button), true);
            // Ъ on Row0Column11 has no alternates and is the last key of row 0 on this page.
            result.AddKey(new Key("Ъ", "ъ", Row0Column11Button), true);

            // Row 1 starts at column 1 as in the Latin layout and runs to column 11, leaving
            // Row1Column0 unfilled.
            result.AddKey(new Key("Ф", "ф", Row1Column1Button), true);
            result.AddKey(new Key("Ы", "ы", Row1Column2Button), true);
            result.AddKey(new Key("В", "в", Row1Column3Button), true);
            result.AddKey(new Key("А", "а", Row1Column4Button), true);
            result.AddKey(new Key("П", "п", Row1Column5Button), true);
            result.AddKey(new Key("Р", "р", Row1Column6Button), true);
            result.AddKey(new Key("О", "о", Row1Column7Button), true);
            result.AddKey(new Key("Л", "л", Row1Column8Button), true);
            result.AddKey(new Key("Д", "д", Row1Column9Button), true);
            result.AddKey(new Key("Ж", "ж", Row1Column10Button), true);
            result.AddKey(new Key("Э", "э", Row1Column11Button), true);

            // Row 2 also starts at column 1, and Я to Ю fill columns 1 to 9.
            result.AddKey(new Key("Я", "я", Row2Column1Button), true);
            result.AddKey(new Key("Ч", "ч", Row2Column2Button), true);
            result.AddKey(new Key("С", "с", Row2Column3Button), true);
            result.AddKey(new Key("М", "м", Row2Column4Button), true);
            result.AddKey(new Key("И", "и", Row2Column5Button), true);
            result.AddKey(new Key("Т", "т", Row2Column6Button), true);
            result.AddKey(new Key("Ь", "ь", Row2Column7Button), true);
            result.AddKey(new Key("Б", "б", Row2Column8Button), true);
            result.AddKey(new Key("Ю", "ю", Row2Column9Button), true);
            // The space key is on Row2Column10 here rather than Row2Column9, because Ю takes
            // Row2Column9. It is added with the one-argument AddKey, without the true flag the
            // other keys pass.
            result.AddKey(new Key(" ", " ", Row2Column10Button));

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the Simplified Chinese language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1SimplifiedChinese()
        {
            // Built the same way as CreatePage1Japanese: the common layout with the ideographic
            // full-stop and comma key on Row2Column8.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // This call replaces the period key with its comma alternate that the common layout
            // puts on Row2Column8.
            result.AddKey(
                new Key(
                    "。",
                    "。",
                    new Collection<string> { "、" },
                    Row2Column8Button), true);

            return result;
        }

        /// <summary>
        /// Creates the first keyboard page for
        /// the Spanish language.
        /// </summary>
        /// <returns>
        /// The first keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage1Spanish()
        {
            // Adds acute vowels and Ü to the common layout and puts Ñ on Row2Column8.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // E keeps digit 3 and gains É and é.
            result.AddKey(
                new Key(
                    "E",
                    "e",
                    new Collection<string> { "3", "É" },
                    new Collection<string> { "3", "é" },
                    Row0Column2Button), true);
            // U lists Ú/ú before Ü/ü, both after digit 7.
            result.AddKey(
                new Key(
                    "U",
                    "u",
                    new Collection<string> { "7", "Ú", "Ü" },
                    new Collection<string> { "7", "ú", "ü" },
                    Row0Column6Button), true);
            result.AddKey(
                new Key(
                    "I",
                    "i",
                    new Collection<string> { "8", "Í" },
                    new Collection<string> { "8", "í" },
                    Row0Column7Button), true);
            result.AddKey(
                new Key(
                    "O",
                    "o",
                    new Collection<string> { "9", "Ó" },
                    new Collection<string> { "9", "ó" },
                    Row0Column8Button), true);

            // A on the home row lists only Á and á.
            result.AddKey(
                new Key(
                    "A",
                    "a",
                    new Collection<string> { "Á" },
                    new Collection<string> { "á" },
                    Row1Column1Button), true);
            // Ñ is added on Row2Column8, the button the common layout gives the period key with
            // its comma alternate. It uses the three-argument Key form, with no alternates.
            result.AddKey(
                new Key(
                    "Ñ",
                    "ñ",
                    Row2Column8Button), true);

            return result;
        }

        /// <summary>
        /// Creates the second keyboard page for
        /// the Russian language.
        /// </summary>
        /// <returns>
        /// The second keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePage2Russian()
        {
            // Builds the Latin companion page for the Russian keyboard: the common layout with
            // DefaultPage1Caption, plus keys for the extra buttons the Cyrillic page 1 uses.
            // Empty, disabled keys fill Row0Column10 to Row0Column12 and Row1Column10 to
            // Row1Column11, while period, comma and space fill Row2Column8 to Row2Column10.
            KeyboardPage result =
                new KeyboardPage(new Collection<Key>())
                {
                    PageSelectorCaption = DefaultPage1Caption
                };

            this.InitializeDefaultPage1(result);

            // Empty text with IsEnabled set to false gives these right-hand buttons a key that
            // shows nothing. The Latin layout never fills these buttons.
            result.AddKey(new Key(string.Empty, Row0Column10Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column11Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column12Button) { IsEnabled = false }, true);

            // Row 1 gets blanks for columns 10 and 11, the two columns the Cyrillic page uses
            // beyond L.
            result.AddKey(new Key(string.Empty, Row1Column10Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row1Column11Button) { IsEnabled = false }, true);

            // Period and comma become separate keys on Row2Column8 and Row2Column9. The common
            // layout has a combined period key on Row2Column8 and space on Row2Column9.
            result.AddKey(new Key(".", Row2Column8Button), true);
            result.AddKey(new Key(",", Row2Column9Button), true);
            // Space goes on Row2Column10, the same button as on Russian page 1, and is added with
            // the one-argument AddKey like there.
            result.AddKey(new Key(" ", " ", Row2Column10Button));

            return result;
        }

        /// <summary>
        /// Creates the additional characters keyboard page
        /// </summary>
        /// <param name="keyboardLanguageIdentifier">
        /// The keyboard language identifier.
        /// </param>
        /// <returns>
        /// The additional characters keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePageAdditionalCharacters(string keyboardLanguageIdentifier)
        {
            // Wraps a new key collection from CreateKeysForAdditionalPage. The Identifier
            // "AdditionalCharacters" is also used by the extended variant, so the two pages differ
            // only in caption and added keys.
            return
                new KeyboardPage(CreateKeysForAdditionalPage())
                {
                    PageSelectorCaption = DefaultAdditionalPagesCaption,
                    Identifier = "AdditionalCharacters"
                };
        }

        /// <summary>
        /// Creates the additional characters extended keyboard
        /// page which contains extra keys on the right.
        /// </summary>
        /// <param name="keyboardLanguageIdentifier">
        /// The keyboard language identifier.
        /// </param>
        /// <returns>
        /// The additional characters keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePageAdditionalCharactersExtended(string keyboardLanguageIdentifier)
        {
            // Starts from the same collection as CreatePageAdditionalCharacters but with
            // RussianAdditionalPagesCaption. It then adds keys for the wider button set of the
            // Cyrillic layout.
            KeyboardPage result =
                new KeyboardPage(CreateKeysForAdditionalPage())
                {
                    PageSelectorCaption = RussianAdditionalPagesCaption,
                    Identifier = "AdditionalCharacters"
                };

            // The numero sign gets its own key on Row0Column10, a button the base collection does
            // not use. Row0Column11 and Row0Column12 get empty, disabled keys.
            result.AddKey(new Key("№", Row0Column10Button), true);
            result.AddKey(new Key(string.Empty, Row0Column11Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column12Button) { IsEnabled = false }, true);

            // Row1Column11 is beyond the base collection's row 1, so it gets a blank key.
            result.AddKey(new Key(string.Empty, Row1Column11Button) { IsEnabled = false }, true);

            // Row2Column9 already holds the space key from CreateKeysForAdditionalPage. This call
            // names that button again with an empty, disabled key, and the next call adds the
            // space on Row2Column10, where the Cyrillic pages have it.
            result.AddKey(new Key(string.Empty, Row2Column9Button) { IsEnabled = false }, true);
            result.AddKey(new Key(" ", " ", Row2Column10Button));
            // Row1Column10 also already holds a key from the base collection, the one whose text
            // is a carriage return character. This empty, disabled key for the same button is the
            // last AddKey call in the method.
            result.AddKey(new Key(string.Empty, Row1Column10Button) { IsEnabled = false }, true);

            return result;
        }

        /// <summary>
        /// Create the keys for an additional group.
        /// </summary>
        /// <returns>
        /// The keys.
        /// </returns>
        protected static Collection<Key> CreateKeysForAdditionalPage()
        {
            // Builds 30 new Key objects on every call, so pages built from separate calls do not
            // share keys. Two-text keys pair one symbol with another (for example, "1" with "#"),
            // matching the 1/2 and 2/2 texts of the toggle key. A cast null selects the
            // five-argument Key overload, since a bare null fits any reference parameter; "|" gets
            // only a second-list alternate, while "!" and "?" get only first-list alternates.
            Collection<Key> result = new Collection<Key>
            {
                new Key("1", "#", Row0Column0Button),
                new Key("2", "&", Row0Column1Button),
                new Key("3", "±", Row0Column2Button),
                new Key("4", "|", (Collection<string>)null, new Collection<string> { "¦" }, Row0Column3Button),
                new Key("5", "<", Row0Column4Button),
                new Key("6", ">", Row0Column5Button),
                new Key("7", "{", Row0Column6Button),
                new Key("8", "}", Row0Column7Button),
                new Key("9", "[", Row0Column8Button),
                new Key("0", "]", Row0Column9Button),
                new Key("1/2", "2/2", ToggleAdditionalCharactersButton),
                new Key("_", "$", Row1Column1Button),
                new Key("-", "€", Row1Column2Button),
                new Key("+", "£", Row1Column3Button),
                new Key("*", "µ", Row1Column4Button),
                new Key("/", "%", Row1Column5Button),
                new Key("\\", "‰", Row1Column6Button),
                new Key("(", "½", Row1Column7Button),
                new Key(")", "@", Row1Column8Button),
                new Key("∞", Row1Column9Button),
                new Key("\r", Row1Column10Button),
                new Key(".", "~", Row2Column1Button),
                new Key(",", "'", Row2Column2Button),
                new Key(";", "^", Row2Column3Button),
                new Key(":", "§", Row2Column4Button),
                new Key("\"", "™", Row2Column5Button),
                new Key("!", "©", new Collection<string> { "¡" }, (Collection<string>)null, Row2Column6Button),
                new Key("?", "¢", new Collection<string> { "¿" }, (Collection<string>)null, Row2Column7Button),
                new Key("=", "°", Row2Column8Button),
                new Key(" ", " ", Row2Column9Button)
            };

            // The rows cover Row0Column0 to 9, Row1Column1 to 10 and Row2Column1 to 9, plus the
            // toggle button: 10 + 1 + 10 + 9 = 30 keys.
            return result;
        }

        /// <summary>
        /// Creates the subscript keyboard page.
        /// </summary>
        /// <param name="keyboardLanguageIdentifier">
        /// The keyboard language identifier.
        /// </param>
        /// <returns>
        /// The subscript keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePageSubscript(string keyboardLanguageIdentifier)
        {
            // Same shape as CreatePageAdditionalCharacters, but with subscript keys and the
            // Identifier "Subscript", which both subscript variants share.
            return
                new KeyboardPage(CreateKeysForSubscriptPage())
                {
                    PageSelectorCaption = DefaultAdditionalPagesCaption,
                    Identifier = "Subscript"
                };
        }

        /// <summary>
        /// Creates the subscript extended keyboard
        /// page which contains extra keys on the right.
        /// </summary>
        /// <param name="keyboardLanguageIdentifier">
        /// The keyboard language identifier.
        /// </param>
        /// <returns>
        /// The subscript keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePageSubscriptExtended(string keyboardLanguageIdentifier)
        {
            // Adds empty, disabled keys for the right-hand buttons of the wider layout and puts
            // the space on Row2Column10. Row1Column9 gets a blank although the base subscript
            // collection leaves it out, while Row1Column10 and Row1Column11 get no key on this
            // page.
            KeyboardPage result =
                new KeyboardPage(CreateKeysForSubscriptPage())
                {
                    PageSelectorCaption = RussianAdditionalPagesCaption,
                    Identifier = "Subscript"
                };

            // Row 0 columns 10 to 12 have no subscript character, so each gets an empty, disabled
            // key.
            result.AddKey(new Key(string.Empty, Row0Column10Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column11Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column12Button) { IsEnabled = false }, true);

            result.AddKey(new Key(string.Empty, Row1Column9Button) { IsEnabled = false }, true);

            // Row2Column9 holds the subscript collection's space key. This call names it again
            // with an empty, disabled key, and the next call adds a space on Row2Column10.
            result.AddKey(new Key(string.Empty, Row2Column9Button) { IsEnabled = false }, true);
            result.AddKey(new Key(" ", " ", Row2Column10Button));

            return result;
        }

        /// <summary>
        /// Create the keys for a subscript page.
        /// </summary>
        /// <returns>
        /// The keys.
        /// </returns>
        protected static Collection<Key> CreateKeysForSubscriptPage()
        {
            // Builds 28 new single-text keys per call. Subscript digits fill Row0Column0 to 9,
            // with ₀ on column 9 as 0 is on the Latin layout. Row 1 holds the toggle key and
            // subscript operators and parentheses, and row 2 holds four subscript letters and a
            // space on Row2Column9. Buttons without a subscript character get empty, disabled
            // keys, and the space uses the one-text Key form rather than the two-text form of the
            // additional page.
            Collection<Key> result = new Collection<Key> 
            {
                new Key("₁", Row0Column0Button),
                new Key("₂", Row0Column1Button),
                new Key("₃", Row0Column2Button),
                new Key("₄", Row0Column3Button),
                new Key("₅", Row0Column4Button),
                new Key("₆", Row0Column5Button),
                new Key("₇", Row0Column6Button),
                new Key("₈", Row0Column7Button),
                new Key("₉", Row0Column8Button),
                new Key("₀", Row0Column9Button),
                new Key("1/2", "2/2", ToggleAdditionalCharactersButton),
                new Key(string.Empty, Row1Column1Button) { IsEnabled = false },
                new Key("₋", Row1Column2Button),
                new Key("₊", Row1Column3Button),
                new Key(string.Empty, Row1Column4Button) { IsEnabled = false },
                new Key(string.Empty, Row1Column5Button) { IsEnabled = false },
                new Key("₍", Row1Column6Button),
                new Key("₎", Row1Column7Button),
                new Key("₌", Row1Column8Button),
                new Key("ₐ", Row2Column1Button),
                new Key("ₑ", Row2Column2Button),
                new Key("ₒ", Row2Column3Button),
                new Key("ₓ", Row2Column4Button),
                new Key(string.Empty, Row2Column5Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column6Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column7Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column8Button) { IsEnabled = false },
                new Key(" ", Row2Column9Button)
            };

            // Key count: 10 digits, 1 toggle, 8 row-1 keys (columns 1 to 8) and 9 row-2 keys
            // (columns 1 to 9), for 28.
            return result;
        }

        /// <summary>
        /// Creates the superscript keyboard page.
        /// </summary>
        /// <param name="keyboardLanguageIdentifier">
        /// The keyboard language identifier.
        /// </param>
        /// <returns>
        /// The superscript keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePageSuperscript(string keyboardLanguageIdentifier)
        {
            // Same shape as CreatePageSubscript, with superscript keys and the Identifier
            // "Superscript", which both superscript variants share.
            return
                new KeyboardPage(CreateKeysForSuperscriptPage())
                {
                    PageSelectorCaption = DefaultAdditionalPagesCaption,
                    Identifier = "Superscript"
                };
        }

        /// <summary>
        /// Creates the superscript extended keyboard
        /// page which contains extra keys on the right.
        /// </summary>
        /// <param name="keyboardLanguageIdentifier">
        /// The keyboard language identifier.
        /// </param>
        /// <returns>
        /// The superscript keyboard page.
        /// </returns>
        public virtual KeyboardPage CreatePageSuperscriptExtended(string keyboardLanguageIdentifier)
        {
            // Mirrors CreatePageSubscriptExtended button for button: blanks on Row0Column10 to 12,
            // Row1Column9 and Row2Column9, then a space on Row2Column10.
            KeyboardPage result =
                new KeyboardPage(CreateKeysForSuperscriptPage())
                {
                    PageSelectorCaption = RussianAdditionalPagesCaption,
                    Identifier = "Superscript"
                };

            result.AddKey(new Key(string.Empty, Row0Column10Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column11Button) { IsEnabled = false }, true);
            result.AddKey(new Key(string.Empty, Row0Column12Button) { IsEnabled = false }, true);

            result.AddKey(new Key(string.Empty, Row1Column9Button) { IsEnabled = false }, true);

            // Row2Column9 already has the superscript collection's space key; this blank names the
            // same button, and the space follows on Row2Column10.
            result.AddKey(new Key(string.Empty, Row2Column9Button) { IsEnabled = false }, true);
            result.AddKey(new Key(" ", " ", Row2Column10Button));

            return result;
        }

        /// <summary>
        /// Creates the superscript page keys.
        /// </summary>
        /// <returns>
        /// The keys.
        /// </returns>
        protected static Collection<Key> CreateKeysForSuperscriptPage()
        {
            // Builds 28 new keys per call on the same buttons as the subscript collection. Row 2
            // has only two superscript letters, ⁱ and ⁿ, so columns 3 to 8 get empty, disabled
            // keys before the space on Row2Column9.
            Collection<Key> result = new Collection<Key> 
            {
                new Key("¹", Row0Column0Button),
                new Key("²", Row0Column1Button),
                new Key("³", Row0Column2Button),
                new Key("⁴", Row0Column3Button),
                new Key("⁵", Row0Column4Button),
                new Key("⁶", Row0Column5Button),
                new Key("⁷", Row0Column6Button),
                new Key("⁸", Row0Column7Button),
                new Key("⁹", Row0Column8Button),
                new Key("⁰", Row0Column9Button),
                new Key("1/2", "2/2", ToggleAdditionalCharactersButton),
                new Key(string.Empty, Row1Column1Button) { IsEnabled = false },
                new Key("⁻", Row1Column2Button),
                new Key("⁺", Row1Column3Button),
                new Key(string.Empty, Row1Column4Button) { IsEnabled = false },
                new Key(string.Empty, Row1Column5Button) { IsEnabled = false },
                new Key("⁽", Row1Column6Button),
                new Key("⁾", Row1Column7Button),
                new Key("⁼", Row1Column8Button),
                new Key("ⁱ", Row2Column1Button),
                new Key("ⁿ", Row2Column2Button),
                new Key(string.Empty, Row2Column3Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column4Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column5Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column6Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column7Button) { IsEnabled = false },
                new Key(string.Empty, Row2Column8Button) { IsEnabled = false },
                new Key(" ", Row2Column9Button)
            };

            return result;
        }

        /// <summary>
        /// Initializes the default page 1 with the
        /// common buttons.
        /// </summary>
        /// <param name="page">
        /// The page.
        /// </param>
        protected virtual void InitializeDefaultPage1(KeyboardPage page)
        {
            // Fills the common QWERTY layout that ten page methods build on. Row 0 holds Q to P on
            // columns 0 to 9, each with one digit alternate; row 1 holds A to L on columns 1 to 9,
            // and row 2 holds Z to M on columns 1 to 7, the period key on 8 and space on 9. These
            // calls omit the true argument that the language methods pass afterwards, and since
            // the method is virtual, an override changes every page that calls it.
            page.AddKey(
                new Key(
                    "Q",
                    "q",
                    new Collection<string> { "1" },
                    Row0Column0Button));
            page.AddKey(
                new Key(
                    "W",
                    "w",
                    new Collection<string> { "2" },
                    Row0Column1Button));
            page.AddKey(
                new Key(
                    "E",
                    "e",
                    new Collection<string> { "3" },
                    Row0Column2Button));
            page.AddKey(
                new Key(
                    "R",
                    "r",
                    new Collection<string> { "4" },
                    Row0Column3Button));
            page.AddKey(
                new Key(
                    "T",
                    "t",
                    new Collection<string> { "5" },
                    Row0Column4Button));
            // Y on Row0Column5 carries the digit 6. The German page puts Z on this button, and the
            // French page adds Y here again.
            page.AddKey(
                new Key(
                    "Y",
                    "y",
                    new Collection<string> { "6" },
                    Row0Column5Button));
            page.AddKey(new Key(
                    "U",
                    "u",
                    new Collection<string> { "7" },
                    Row0Column6Button));
            page.AddKey(new Key(
                    "I",
                    "i",
                    new Collection<string> { "8" },
                    Row0Column7Button));
            page.AddKey(new Key(
                    "O",
                    "o",
                    new Collection<string> { "9" },
                    Row0Column8Button));
            // P on Row0Column9 carries 0, so the digits run 1 to 9 and then 0 from left to right
            // across row 0.
            page.AddKey(new Key(
                    "P",
                    "p",
                    new Collection<string> { "0" },
                    Row0Column9Button));

            // Rows 1 and 2 start at column 1, and their letter keys carry no alternates.
            // Row1Column0 and Row2Column0 stay unfilled; only the numeric pads use them.
            page.AddKey(new Key("A", "a", Row1Column1Button));
            page.AddKey(new Key("S", "s", Row1Column2Button));
            page.AddKey(new Key("D", "d", Row1Column3Button));
            page.AddKey(new Key("F", "f", Row1Column4Button));
            page.AddKey(new Key("G", "g", Row1Column5Button));
            page.AddKey(new Key("H", "h", Row1Column6Button));
            page.AddKey(new Key("J", "j", Row1Column7Button));
            page.AddKey(new Key("K", "k", Row1Column8Button));
            page.AddKey(new Key("L", "l", Row1Column9Button));

            // Row 2 runs Z to M on columns 1 to 7; the German and French pages add other letters
            // on Row2Column1.
            page.AddKey(new Key("Z", "z", Row2Column1Button));
            page.AddKey(new Key("X", "x", Row2Column2Button));
            page.AddKey(new Key("C", "c", Row2Column3Button));
            page.AddKey(new Key("V", "v", Row2Column4Button));
            page.AddKey(new Key("B", "b", Row2Column5Button));
            page.AddKey(new Key("N", "n", Row2Column6Button));
            page.AddKey(new Key("M", "m", Row2Column7Button));
            // Row2Column8 combines period and comma: both texts are a period and the single
            // alternate list holds the comma. The Japanese, Simplified Chinese, Spanish and
            // Russian page 2 methods add other keys on this button.
            page.AddKey(new Key(".", ".", new Collection<string> { ","}, Row2Column8Button));
            // Space is on Row2Column9 here, and Russian page 2 adds another space key on
            // Row2Column10.
            page.AddKey(new Key(" ", " ", Row2Column9Button));
        }

        #endregion
    }
}
