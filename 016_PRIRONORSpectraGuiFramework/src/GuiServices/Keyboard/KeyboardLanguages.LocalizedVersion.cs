/*
 * Builds each supported keyboard language description the first time it is asked for, then keeps
 * it and returns it on every later read. Each description combines a fixed English name, strings
 * read from the localization service, and pages made by an injected page factory. Each getter
 * checks its private field and runs the object initializer only while that field is null. Most
 * Latin-script languages and Russian also carry a hand-written layout of two pages, each four rows
 * by ten keys, where null leaves a slot empty; English, Japanese and Simplified Chinese carry
 * none. KeyboardService makes one instance, reads English in its constructor, lists all ten
 * languages in its KeyboardLanguages property, and compares its active language against these
 * getters with ==.
 */
using PRIRONOR.Spectra.GuiFramework.Localization;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// Metadata class containing the root keyboards
    /// </summary>
    public partial class KeyboardLanguages
    {
        /// <summary>
        /// Stores the factory and captures the localization service, but builds no language. Every
        /// factory and GetString call is put off until a language getter first runs, so an error in
        /// a factory method only appears when that language is first read.
        /// </summary>
        public KeyboardLanguages(IKeyboardPageFactory keyboardPageFactory)
        {
            // Every language getter calls GetUnitKeyboardNumeric on this field during its first
            // build, Japanese and Simplified Chinese included. A null factory therefore gets
            // through construction and fails with a NullReferenceException on the first language
            // read.
            _keyboardPageFactory = keyboardPageFactory;
            // The service is read from LocalizationService.Current once, here. Setting Current to
            // another service later does not affect this instance, and each localized Name and
            // WelcomeMessage is read only when its language is first built, then reused as stored.
            resourceService = LocalizationService.Current;
        }

        /// <summary>
        /// A KeyboardService built through its constructor reads this getter at once to set its
        /// starting active language, so English is built when that service is created rather than
        /// on later demand.
        /// </summary>
        public KeyboardLanguage English
        {
            get
            {
                // The initializer assigns _english only after every property in it has been
                // evaluated. If GetString or a factory call throws, _english stays null and the
                // next read runs the whole build again, calling the factory again.
                if (_english == null)
                {
                    // English is the only language in this class that sets LanguageCulture; all
                    // others leave it at the KeyboardLanguage default. English also sets neither
                    // KeyModifierLongPressText nor KeyboardLayoutCommon, so its letters come only
                    // from the CreateEnglishAlphaKeyboard page.
                    _english = new KeyboardLanguage
                    {
                        EnglishName = "English",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardEnglishName),
                        LanguageCulture = "en-US",
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardEnglishWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateEnglishAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }

                // Every read after a successful build returns this same object. Standard therefore
                // returns it too, and KeyboardService's starting active language is this object.
                return _english;
            }
        }

        /// <summary>
        /// Page 1 of this layout is the same a–z grid that French, Spanish, Czech, Polish and
        /// Hungarian use. On page 2, German differs in Row2, which holds "!", "ENT", "[", "]", ",",
        /// ".", "(", ")", "?", "BSP" from Key1 to Key10. It therefore has brackets but no "-" or
        /// ":" on page 2.
        /// </summary>
        public KeyboardLanguage German
        {
            get
            {
                // Same build-once pattern as English. A failed build leaves _german null, so the
                // next read retries, including the GetString calls for the name and long-press
                // text.
                if (_german == null)
                {
                    // KeyboardLayoutCommon holds two KeyboardPage objects, each with Row1 to Row4
                    // of Key1 to Key10. Page 1 spreads a–z over Row1 (a–j), Row2 (k–t) and Row3
                    // (u–z), with SHIFT at Row3 Key8, BKSP at Row3 Key10 and null at Key7 and
                    // Key9, and Row4 using only Key1 to Key3. Page 2 holds the digits 0 to 9 in
                    // order in Row1, the symbol row in Row2, a second symbol row with SHIFT at
                    // Key4 in Row3, and "MM/DD/YY" at Row4 Key3.
                    _german = new KeyboardLanguage
                    {
                        EnglishName = "German",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardGermanName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardGermanSpecialCharactersLongPress),
                        
#region keyboardLayoutCommon
                        //Common Keyboard Layout

                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                            {
                                KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                                {
                                    Row1 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = "a",
                                        Key2 = "b",
                                        Key3 = "c",
                                        Key4 = "d",
                                        Key5 = "e",
                                        Key6 = "f",
                                        Key7 = "g",
                                        Key8 = "h",
                                        Key9 = "i",
                                        Key10 = "j",
                                    },
                                    Row2 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = "k",
                                        Key2 = "l",
                                        Key3 = "m",
                                        Key4 = "n",
                                        Key5 = "o",
                                        Key6 = "p",
                                        Key7 = "q",
                                        Key8 = "r",
                                        Key9 = "s",
                                        Key10 = "t",
                                    },
                                    Row3 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = "u",
                                        Key2 = "v",
                                        Key3 = "w",
                                        Key4 = "x",
                                        Key5 = "y",
                                        Key6 = "z",
                                        Key7 = null,
                                        Key8 = "SHIFT",
                                        Key9 = null,
                                        Key10 = "BKSP",
                                    },
                                    Row4 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = ".-",
                                        Key2 = "SPCS",
                                        Key3 = "ENTR",
                                        Key4 = null,
                                        Key5 = null,
                                        Key6 = null,
                                        Key7 = null,
                                        Key8 = null,
                                        Key9 = null,
                                        Key10 = null,
                                    }
                                },
                                KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                                {
                                    Row1 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = "0",
                                        Key2 = "1",
                                        Key3 = "2",
                                        Key4 = "3",
                                        Key5 = "4",
                                        Key6 = "5",
                                        Key7 = "6",
                                        Key8 = "7",
                                        Key9 = "8",
                                        Key10 = "9"
                                    },
                                    Row2 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = "!",
                                        Key2 = "ENT",
                                        Key3 = "[",
                                        Key4 = "]",
                                        Key5 = ",",
                                        Key6 = ".",
                                        Key7 = "(",
                                        Key8 = ")",
                                        Key9 = "?",
                                        Key10 = "BSP"
                                    },
                                    Row3 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = "'",
                                        Key2 = "\"",
                                        Key3 = "@",
                                        Key4 = "SHIFT",
                                        Key5 = "#",
                                        Key6 = "$",
                                        Key7 = null,
                                        Key8 = "%",
                                        Key9 = "^",
                                        Key10 = "&",
                                    },
                                    Row4 = new KeyboardLayoutLanguage.Row()
                                    {
                                        Key1 = null,
                                        Key2 = "",
                                        Key3 = "MM/DD/YY",
                                        Key4 = null,
                                        Key5 = null,
                                        Key6 = null,
                                        Key7 = null,
                                        Key8 = null,
                                        Key9 = null,
                                        Key10 = null,
                                    },
                                },
                            },

#endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardGermanWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateGermanAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }

                // Returns the cached object. Each getter builds its own KeyboardLayoutLanguage
                // tree, so a change to German's rows never reaches another language, even where
                // the literals match.
                return _german;
            }
        }

        /// <summary>
        /// Page 2 Row2 here reads "!", "ENT", ",", ".", "-", ":", "(", ")", "¿", "BSP". Compared
        /// with German, the brackets are replaced by "-" and ":", and Key9 holds "¿" instead of
        /// "?". Row1, Row3 and Row4 of both pages match the other Latin layouts.
        /// </summary>
        public KeyboardLanguage French
        {
            get
            {
                // Same build-once pattern. KeyModifierLongPressText comes from its own French
                // localization identifier, so each language's long-press hint is looked up on its
                // own, not shared.
                if (_french == null)
                {
                    // French follows the German structure; its symbol row differs from German.
                    _french = new KeyboardLanguage
                    {
                        EnglishName = "French",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardFrenchName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardFrenchSpecialCharactersLongPress),
                        
#region keyboardLayoutCommon

                        //Common Keyboard Layout

                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                        {
                            KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "a",
                                    Key2 = "b",
                                    Key3 = "c",
                                    Key4 = "d",
                                    Key5 = "e",
                                    Key6 = "f",
                                    Key7 = "g",
                                    Key8 = "h",
                                    Key9 = "i",
                                    Key10 = "j",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "k",
                                    Key2 = "l",
                                    Key3 = "m",
                                    Key4 = "n",
                                    Key5 = "o",
                                    Key6 = "p",
                                    Key7 = "q",
                                    Key8 = "r",
                                    Key9 = "s",
                                    Key10 = "t",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "u",
                                    Key2 = "v",
                                    Key3 = "w",
                                    Key4 = "x",
                                    Key5 = "y",
                                    Key6 = "z",
                                    Key7 = null,
                                    Key8 = "SHIFT",
                                    Key9 = null,
                                    Key10 = "BKSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = ".-",
                                    Key2 = "SPCS",
                                    Key3 = "ENTR",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                }
                            },
                            KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "0",
                                    Key2 = "1",
                                    Key3 = "2",
                                    Key4 = "3",
                                    Key5 = "4",
                                    Key6 = "5",
                                    Key7 = "6",
                                    Key8 = "7",
                                    Key9 = "8",
                                    Key10 = "9"
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "!",
                                    Key2 = "ENT",
                                    Key3 = ",",
                                    Key4 = ".",
                                    Key5 = "-",
                                    Key6 = ":",
                                    Key7 = "(",
                                    Key8 = ")",
                                    Key9 = "¿",
                                    Key10 = "BSP"
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "'",
                                    Key2 = "\"",
                                    Key3 = "@",
                                    Key4 = "SHIFT",
                                    Key5 = "#",
                                    Key6 = "$",
                                    Key7 = null,
                                    Key8 = "%",
                                    Key9 = "^",
                                    Key10 = "&",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = null,
                                    Key2 = "",
                                    Key3 = "MM/DD/YY",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                },
                            },
                        },
#endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardFrenchWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateFrenchAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }
                // Returns the cached French object, which KeyboardService lists third in its
                // KeyboardLanguages collection after English and German.
                return _french;
            }
        }

        /// <summary>
        /// Spanish's common layout matches French's key for key, including "¿" at page 2 Row2 Key9.
        /// The two are still separate object trees, so editing one getter's literals leaves the
        /// other unchanged.
        /// </summary>
        public KeyboardLanguage Spanish
        {
            get
            {
                // Same build-once pattern. The Spanish name, long-press text and welcome message
                // are each read through resourceService once, when this branch first completes.
                if (_spanish == null)
                {
                    // Apart from its localization identifiers and the CreateSpanishAlphaKeyboard
                    // call, this initializer is identical to French's.
                    _spanish = new KeyboardLanguage
                    {
                        EnglishName = "Spanish",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardSpanishName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardSpanishSpecialCharactersLongPress),
                        
#region  KeyboardLayoutCommon

                        //Common Keyboard Layout

                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                        {
                            KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "a",
                                    Key2 = "b",
                                    Key3 = "c",
                                    Key4 = "d",
                                    Key5 = "e",
                                    Key6 = "f",
                                    Key7 = "g",
                                    Key8 = "h",
                                    Key9 = "i",
                                    Key10 = "j",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "k",
                                    Key2 = "l",
                                    Key3 = "m",
                                    Key4 = "n",
                                    Key5 = "o",
                                    Key6 = "p",
                                    Key7 = "q",
                                    Key8 = "r",
                                    Key9 = "s",
                                    Key10 = "t",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "u",
                                    Key2 = "v",
                                    Key3 = "w",
                                    Key4 = "x",
                                    Key5 = "y",
                                    Key6 = "z",
                                    Key7 = null,
                                    Key8 = "SHIFT",
                                    Key9 = null,
                                    Key10 = "BKSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = ".-",
                                    Key2 = "SPCS",
                                    Key3 = "ENTR",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                }
                            },
                            KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "0",
                                    Key2 = "1",
                                    Key3 = "2",
                                    Key4 = "3",
                                    Key5 = "4",
                                    Key6 = "5",
                                    Key7 = "6",
                                    Key8 = "7",
                                    Key9 = "8",
                                    Key10 = "9"
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "!",
                                    Key2 = "ENT",
                                    Key3 = ",",
                                    Key4 = ".",
                                    Key5 = "-",
                                    Key6 = ":",
                                    Key7 = "(",
                                    Key8 = ")",
                                    Key9 = "¿",
                                    Key10 = "BSP"
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "'",
                                    Key2 = "\"",
                                    Key3 = "@",
                                    Key4 = "SHIFT",
                                    Key5 = "#",
                                    Key6 = "$",
                                    Key7 =  null,
                                    Key8 = "%",
                                    Key9 = "^",
                                    Key10 = "&",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = null,
                                    Key2 = "",
                                    Key3 = "MM/DD/YY",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                },
                            },
                        },

#endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardSpanishWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateSpanishAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }
                // Returns the cached Spanish object. It is not one of the objects KeyboardService
                // compares against, so selecting it triggers neither the Asian input setup nor the
                // Russian hot swap.
                return _spanish;
            }
        }

        /// <summary>
        /// KeyboardService compares against this getter to decide on a hot swap. When the keyboard
        /// is shown and the active language moves to or from this object, the service reactivates
        /// with ContextKeys.KeyboardAlphanumericRussianContextKey or
        /// ContextKeys.KeyboardAlphanumericContextKey.
        /// </summary>
        public KeyboardLanguage Russian
        {
            get
            {
                // Same build-once pattern. The hot-swap test reads this getter on every
                // ActiveKeyboardLanguage assignment, so Russian is built the first time any
                // language is set, even if Russian is never chosen.
                if (_russian == null)
                {
                    // This layout differs in shape from the Latin ones. Page 1 Row3 fills Key7 and
                    // Key9 with letters where the Latin pages leave null. Page 2 holds letters
                    // instead of digits and symbols, with SHIFT at Row3 Key8 and BSP at Row3
                    // Key10. Page 2 Row4 uses Key1 to Key4, while the Latin page 2 Row4 sets only
                    // "MM/DD/YY" at Key3 as a visible entry.
                    _russian = new KeyboardLanguage
                    {
                        EnglishName = "Russian",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardRussianName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardRussianSpecialCharactersLongPress),
                        
#region  KeyboardLayoutCommon

                        //Common Keyboard Layout
                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                        {
                            KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "д",
                                    Key2 = "р",
                                    Key3 = "у",
                                    Key4 = "в",
                                    Key5 = "л",
                                    Key6 = "ь",
                                    Key7 = "е",
                                    Key8 = "н",
                                    Key9 = "я",
                                    Key10 = "ц",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "о",
                                    Key2 = "а",
                                    Key3 = "п",
                                    Key4 = "и",
                                    Key5 = "м",
                                    Key6 = "с",
                                    Key7 = "к",
                                    Key8 = "т",
                                    Key9 = "з",
                                    Key10 = "ш",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "г",
                                    Key2 = "ч",
                                    Key3 = "щ",
                                    Key4 = "й",
                                    Key5 = "х",
                                    Key6 = "ж",
                                    Key7 = "б",
                                    Key8 = "SHIFT",
                                    Key9 = "и",
                                    Key10 = "BKSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = ".-",
                                    Key2 = "SPCS",
                                    Key3 = "ENTR",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                }
                            },
                            KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "ф",
                                    Key2 = "ы",
                                    Key3 = "в",
                                    Key4 = "а",
                                    Key5 = "п",
                                    Key6 = "р",
                                    Key7 = "о",
                                    Key8 = "л",
                                    Key9 = "д",
                                    Key10 = "ж",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "э",
                                    Key2 = "я",
                                    Key3 = "ч",
                                    Key4 = "с",
                                    Key5 = "м",
                                    Key6 = "и",
                                    Key7 = "т",
                                    Key8 = "ь",
                                    Key9 = "б",
                                    Key10 = "ю",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "й",
                                    Key2 = "г",
                                    Key3 = "е",
                                    Key4 = "у",
                                    Key5 = "н",
                                    Key6 = "ц",
                                    Key7 = "к",
                                    Key8 = "SHIFT",
                                    Key9 = "з",
                                    Key10 = "BSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "х",
                                    Key2 = "ш",
                                    Key3 = "щ",
                                    Key4 = "ъ",
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                },
                            },
                        },

#endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardRussianWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateRussianAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }

                // Returns the cached Russian object. Because later reads yield this same object,
                // the hot-swap test in KeyboardService sees a stable value to compare against
                // across calls.
                return _russian;
            }
        }

        /// <summary>
        /// KeyboardService's IsAsianKeyboard compares against this getter and SimplifiedChinese.
        /// Choosing Japanese makes ActiveKeyboardLanguage start the operating system's Asian input
        /// service and set AsianLanguage.Japanese.
        /// </summary>
        public KeyboardLanguage Japanese
        {
            get
            {
                // Same build-once pattern. IsAsianKeyboard reads this getter on each evaluation,
                // so Japanese is built the first time that property is evaluated, whichever
                // language is active.
                if (_japanese == null)
                {
                    // No KeyboardLayoutCommon or KeyModifierLongPressText is set, and
                    // KeyboardLayoutAlphabeticSpecialCharacters is set to null on purpose. Only
                    // the numeric page comes from the factory, so code that reads the alphabetic
                    // page for this language gets null.
                    _japanese = new KeyboardLanguage
                    {
                        EnglishName = "Japanese",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardJapaneseName),
                        KeyboardLayoutAlphabeticSpecialCharacters = null,
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric(),
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardJapaneseWelcomeMessage),
                    };
                }

                // Returns the cached Japanese object. Switching from an Asian language to a
                // non-Asian one counts as a hot swap in KeyboardService, which then reactivates
                // the shown keyboard.
                return _japanese;
            }
        }

        /// <summary>
        /// The second object IsAsianKeyboard compares against. When it becomes active,
        /// KeyboardService cleans up and starts the Asian input service again, then sets
        /// AsianLanguage.Chinese.
        /// </summary>
        public KeyboardLanguage SimplifiedChinese
        {
            get
            {
                // Same build-once pattern. IsAsianKeyboard also reads this getter, so, as with
                // Japanese, Simplified Chinese is built the first time that property is evaluated.
                if (_simplifiedChinese == null)
                {
                    // Same shape as Japanese: an explicit null alphabetic page, no common layout
                    // and no long-press text. Only the name, the welcome message and the numeric
                    // page from the factory are filled.
                    _simplifiedChinese = new KeyboardLanguage
                    {
                        EnglishName = "Simplified Chinese",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardSimplifiedChineseName),
                        KeyboardLayoutAlphabeticSpecialCharacters = null,
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric(),
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardSimplifiedChineseWelcomeMessage),
                    };
                }

                // Returns the cached Simplified Chinese object. KeyboardService lists it sixth,
                // after Japanese and before Russian, in its KeyboardLanguages collection.
                return _simplifiedChinese;
            }
        }

        /// <summary>
        /// Czech, Polish and Hungarian use the same common layout. It matches French except at page
        /// 2 Row2 Key9, which holds "?" instead of "¿", so Row2 reads "!", "ENT", ",", ".", "-",
        /// ":", "(", ")", "?", "BSP".
        /// </summary>
        public KeyboardLanguage Czech
        {
            get
            {
                // Same build-once pattern, with its own backing field, so building Czech does not
                // build Polish or Hungarian even though their layouts match.
                if (_czech == null)
                {
                    // The Czech-specific parts of this initializer are its localization
                    // identifiers and the CreateCzechAlphaKeyboard call; the common layout
                    // literals are the same as Polish's and Hungarian's.
                    _czech = new KeyboardLanguage
                    {
                        EnglishName = "Czech",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardCzechName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardCzechSpecialCharactersLongPress),

                        #region keyboardLayoutCommon

                        //Common Keyboard Layout

                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                        {
                            KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "a",
                                    Key2 = "b",
                                    Key3 = "c",
                                    Key4 = "d",
                                    Key5 = "e",
                                    Key6 = "f",
                                    Key7 = "g",
                                    Key8 = "h",
                                    Key9 = "i",
                                    Key10 = "j",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "k",
                                    Key2 = "l",
                                    Key3 = "m",
                                    Key4 = "n",
                                    Key5 = "o",
                                    Key6 = "p",
                                    Key7 = "q",
                                    Key8 = "r",
                                    Key9 = "s",
                                    Key10 = "t",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "u",
                                    Key2 = "v",
                                    Key3 = "w",
                                    Key4 = "x",
                                    Key5 = "y",
                                    Key6 = "z",
                                    Key7 = null,
                                    Key8 = "SHIFT",
                                    Key9 = null,
                                    Key10 = "BKSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = ".-",
                                    Key2 = "SPCS",
                                    Key3 = "ENTR",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                }
                            },
                            KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "0",
                                    Key2 = "1",
                                    Key3 = "2",
                                    Key4 = "3",
                                    Key5 = "4",
                                    Key6 = "5",
                                    Key7 = "6",
                                    Key8 = "7",
                                    Key9 = "8",
                                    Key10 = "9"
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "!",
                                    Key2 = "ENT",
                                    Key3 = ",",
                                    Key4 = ".",
                                    Key5 = "-",
                                    Key6 = ":",
                                    Key7 = "(",
                                    Key8 = ")",
                                    Key9 = "?",
                                    Key10 = "BSP"
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "'",
                                    Key2 = "\"",
                                    Key3 = "@",
                                    Key4 = "SHIFT",
                                    Key5 = "#",
                                    Key6 = "$",
                                    Key7 = null,
                                    Key8 = "%",
                                    Key9 = "^",
                                    Key10 = "&",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = null,
                                    Key2 = "",
                                    Key3 = "MM/DD/YY",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                },
                            },
                        },

                        #endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardCzechWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateCzechAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }

                // Returns the cached Czech object, eighth in KeyboardService's KeyboardLanguages
                // collection.
                return _czech;
            }
        }

        /// <summary>
        /// Shares the Czech layout literals. The layout differs from Czech's only in its
        /// localization identifiers and the CreatePolishAlphaKeyboard call.
        /// </summary>
        public KeyboardLanguage Polish
        {
            get
            {
                // Same build-once pattern. If the Polish strings or the factory call fail, _polish
                // stays null and the next read rebuilds the whole initializer.
                if (_polish == null)
                {
                    // KeyModifierLongPressText is read from the Polish long-press identifier, and
                    // WelcomeMessage is assigned after the layout. Every expression still runs
                    // before the object is stored in _polish.
                    _polish = new KeyboardLanguage
                    {
                        EnglishName = "Polish",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardPolishName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardPolishSpecialCharactersLongPress),

                        #region keyboardLayoutCommon

                        //Common Keyboard Layout

                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                        {
                            KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "a",
                                    Key2 = "b",
                                    Key3 = "c",
                                    Key4 = "d",
                                    Key5 = "e",
                                    Key6 = "f",
                                    Key7 = "g",
                                    Key8 = "h",
                                    Key9 = "i",
                                    Key10 = "j",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "k",
                                    Key2 = "l",
                                    Key3 = "m",
                                    Key4 = "n",
                                    Key5 = "o",
                                    Key6 = "p",
                                    Key7 = "q",
                                    Key8 = "r",
                                    Key9 = "s",
                                    Key10 = "t",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "u",
                                    Key2 = "v",
                                    Key3 = "w",
                                    Key4 = "x",
                                    Key5 = "y",
                                    Key6 = "z",
                                    Key7 = null,
                                    Key8 = "SHIFT",
                                    Key9 = null,
                                    Key10 = "BKSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = ".-",
                                    Key2 = "SPCS",
                                    Key3 = "ENTR",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                }
                            },
                            KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "0",
                                    Key2 = "1",
                                    Key3 = "2",
                                    Key4 = "3",
                                    Key5 = "4",
                                    Key6 = "5",
                                    Key7 = "6",
                                    Key8 = "7",
                                    Key9 = "8",
                                    Key10 = "9"
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "!",
                                    Key2 = "ENT",
                                    Key3 = ",",
                                    Key4 = ".",
                                    Key5 = "-",
                                    Key6 = ":",
                                    Key7 = "(",
                                    Key8 = ")",
                                    Key9 = "?",
                                    Key10 = "BSP"
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "'",
                                    Key2 = "\"",
                                    Key3 = "@",
                                    Key4 = "SHIFT",
                                    Key5 = "#",
                                    Key6 = "$",
                                    Key7 = null,
                                    Key8 = "%",
                                    Key9 = "^",
                                    Key10 = "&",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = null,
                                    Key2 = "",
                                    Key3 = "MM/DD/YY",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                },
                            },
                        },

                        #endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardPolishWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreatePolishAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }

                // Returns the cached Polish object, ninth in KeyboardService's KeyboardLanguages
                // collection.
                return _polish;
            }
        }

        /// <summary>
        /// The last language in KeyboardService's KeyboardLanguages collection. Its layout literals
        /// match Czech's and Polish's.
        /// </summary>
        public KeyboardLanguage Hungarian
        {
            get
            {
                // Same build-once pattern. A language added to this class needs its own backing
                // field and getter in this shape, plus an entry in
                // KeyboardService.KeyboardLanguages, to be listed there.
                if (_hungarian == null)
                {
                    // The Hungarian-specific parts are its localization identifiers and the
                    // CreateHungarianAlphaKeyboard call. The numeric page is asked for from
                    // GetUnitKeyboardNumeric, as in every other language.
                    _hungarian = new KeyboardLanguage
                    {
                        EnglishName = "Hungarian",
                        Name = resourceService.GetString(LocalizationIdentifiers.KeyboardHungarianName),
                        KeyModifierLongPressText = resourceService.GetString(LocalizationIdentifiers.KeyboardHungarianSpecialCharactersLongPress),

                        #region keyboardLayoutCommon

                        //Common Keyboard Layout

                        KeyboardLayoutCommon = new KeyboardLayoutLanguage()
                        {
                            KeyboardPage1 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "a",
                                    Key2 = "b",
                                    Key3 = "c",
                                    Key4 = "d",
                                    Key5 = "e",
                                    Key6 = "f",
                                    Key7 = "g",
                                    Key8 = "h",
                                    Key9 = "i",
                                    Key10 = "j",
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "k",
                                    Key2 = "l",
                                    Key3 = "m",
                                    Key4 = "n",
                                    Key5 = "o",
                                    Key6 = "p",
                                    Key7 = "q",
                                    Key8 = "r",
                                    Key9 = "s",
                                    Key10 = "t",
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "u",
                                    Key2 = "v",
                                    Key3 = "w",
                                    Key4 = "x",
                                    Key5 = "y",
                                    Key6 = "z",
                                    Key7 = null,
                                    Key8 = "SHIFT",
                                    Key9 = null,
                                    Key10 = "BKSP",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = ".-",
                                    Key2 = "SPCS",
                                    Key3 = "ENTR",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                }
                            },
                            KeyboardPage2 = new KeyboardLayoutLanguage.KeyboardPage()
                            {
                                Row1 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "0",
                                    Key2 = "1",
                                    Key3 = "2",
                                    Key4 = "3",
                                    Key5 = "4",
                                    Key6 = "5",
                                    Key7 = "6",
                                    Key8 = "7",
                                    Key9 = "8",
                                    Key10 = "9"
                                },
                                Row2 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "!",
                                    Key2 = "ENT",
                                    Key3 = ",",
                                    Key4 = ".",
                                    Key5 = "-",
                                    Key6 = ":",
                                    Key7 = "(",
                                    Key8 = ")",
                                    Key9 = "?",
                                    Key10 = "BSP"
                                },
                                Row3 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = "'",
                                    Key2 = "\"",
                                    Key3 = "@",
                                    Key4 = "SHIFT",
                                    Key5 = "#",
                                    Key6 = "$",
                                    Key7 = null,
                                    Key8 = "%",
                                    Key9 = "^",
                                    Key10 = "&",
                                },
                                Row4 = new KeyboardLayoutLanguage.Row()
                                {
                                    Key1 = null,
                                    Key2 = "",
                                    Key3 = "MM/DD/YY",
                                    Key4 = null,
                                    Key5 = null,
                                    Key6 = null,
                                    Key7 = null,
                                    Key8 = null,
                                    Key9 = null,
                                    Key10 = null,
                                },
                            },
                        },

                        #endregion
                        WelcomeMessage = resourceService.GetString(LocalizationIdentifiers.KeyboardHungarianWelcomeMessage),
                        KeyboardLayoutAlphabeticSpecialCharacters = _keyboardPageFactory.CreateHungarianAlphaKeyboard(),
                        KeyboardLayoutNumeric = _keyboardPageFactory.GetUnitKeyboardNumeric()
                    };
                }

                // Returns the cached Hungarian object.
                return _hungarian;
            }
        }
    }
    /// <summary>
    /// Partial class for Keyboard languages Metadata
    /// </summary>
    public partial class KeyboardLanguages
    {
        /// <summary>
        /// Standard has no backing field; it forwards to the English getter. The first read of
        /// either one builds English, and both then return the same object.
        /// </summary>
        public KeyboardLanguage Standard
        {
            // Any change to which language counts as Standard is made here. It would not change
            // KeyboardService's starting language, which reads English directly.
            get { return English; }
        }

        #region "Private Data"
        /// <summary>
        /// The null initializer runs before the constructor body, which overwrites it with
        /// LocalizationService.Current before any getter can run.
        /// </summary>
        private ILocalizationService resourceService = null;
        /// <summary>
        /// Each language field below is null until its getter first completes a build, and nothing
        /// in this class resets one. A built language object lives as long as this instance.
        /// </summary>
        private KeyboardLanguage _english;
        private KeyboardLanguage _german;
        private KeyboardLanguage _french;
        private KeyboardLanguage _spanish;
        private KeyboardLanguage _russian;
        /// <summary>
        /// Japanese and Simplified Chinese are held like the others, even though their objects
        /// carry no common layout and a null alphabetic page.
        /// </summary>
        private KeyboardLanguage _japanese;
        private KeyboardLanguage _simplifiedChinese;
        private KeyboardLanguage _czech;
        private KeyboardLanguage _polish;
        private KeyboardLanguage _hungarian;
        /// <summary>
        /// Read-only, so every language built by one instance comes from the factory passed to the
        /// constructor; KeyboardService passes the factory it was itself given.
        /// </summary>
        private readonly IKeyboardPageFactory _keyboardPageFactory;
        #endregion "Private Data"
    }

}
