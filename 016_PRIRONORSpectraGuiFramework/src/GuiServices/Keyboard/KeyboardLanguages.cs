/*
 * Builds each keyboard language on its first property read and caches it in a private field, so
 * later reads return the same instance, along with any page or ActiveKeyboardPage changes callers
 * have made to it. Every page comes from the IKeyboardPageFactory passed to the constructor. The
 * nine named languages other than Russian go through CreateStandardKeyboardLanguage, which adds
 * additional-character, superscript and subscript pages for the given identifier and makes Page1
 * active. Russian also gets Page2 and the Extended variants of those three pages, while the four
 * numeric properties get only Page1 and share the identifier "123".
 */
using System;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    public class KeyboardLanguages
    {
        #region Constants

        /// <summary>
        /// Identifier strings that become KeyboardLanguageIdentifier and are the argument given to
        /// the factory's additional, superscript and subscript page methods.
        /// </summary>
        public const string KeyboardLanguageIdentifierGerman = "DE";
        public const string KeyboardLanguageIdentifierEnglish = "EN";
        public const string KeyboardLanguageIdentifierFrench = "FR";
        public const string KeyboardLanguageIdentifierCzech = "CZ";
        public const string KeyboardLanguageIdentifierHungarian = "HU";
        public const string KeyboardLanguageIdentifierPolish = "PL";
        public const string KeyboardLanguageIdentifierRussian = "RU";
        public const string KeyboardLanguageIdentifierSpanish = "ES";
        public const string KeyboardLanguageIdentifierSimplifiedChinese = "ZH_CHS";
        public const string KeyboardLanguageIdentifierJapanese = "JP";
        /// <summary>
        /// Shared by all four numeric languages, so the identifier alone does not tell them apart;
        /// callers distinguish them by which property they read.
        /// </summary>
        public const string KeyboardLanguageIdentifierNumeric = "123";

        #endregion

        #region Private Fields

        /// <summary>
        /// Source of every page; it is not null-checked here, so a null factory only fails, with a
        /// NullReferenceException, on the first language read.
        /// </summary>
        private readonly IKeyboardPageFactory _keyboardPageFactory;

        /// <summary>
        /// Per-language caches, null until the matching property is first read; a factory call that
        /// throws leaves its field null, so the next read tries again.
        /// </summary>
        private KeyboardLanguage _englishKeyboardLanguage;
        private KeyboardLanguage _germanKeyboardLanguage;
        private KeyboardLanguage _frenchKeyboardLanguage;
        private KeyboardLanguage _spanishKeyboardLanguage;
        private KeyboardLanguage _numericIntegerKeyboardLanguage;
        private KeyboardLanguage _numericIntegerSignedKeyboardLanguage;
        private KeyboardLanguage _numericDecimalKeyboardLanguage;
        private KeyboardLanguage _numericDecimalSignedKeyboardLanguage;
        private KeyboardLanguage _japaneseKeyboardLanguage;
        private KeyboardLanguage _simplifiedChineseKeyboardLanguage;
        private KeyboardLanguage _russianKeyboardLanguage;
        private KeyboardLanguage _czechKeyboardLanguage;
        private KeyboardLanguage _polishKeyboardLanguage;
        private KeyboardLanguage _hungarianKeyboardLanguage;

        #endregion

        public KeyboardLanguages(IKeyboardPageFactory keyboardPageFactory)
        {
            this._keyboardPageFactory = keyboardPageFactory;
        }

        public KeyboardLanguage English
        {
            get
            {
                // Returns the cached instance; only the first read, or a read after a failed
                // build, reaches the factory.
                if (_englishKeyboardLanguage != null)
                {
                    return _englishKeyboardLanguage;
                }

                // The lambda defers the CreatePage1English call until
                // CreateStandardKeyboardLanguage runs it, so Page1 is created before the other
                // three pages, following the initializer's order.
                _englishKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierEnglish, () =>
                {
                    return this._keyboardPageFactory.CreatePage1English();
                });

                return _englishKeyboardLanguage;
            }
        }

        /// <summary>
        /// Built like English, with the Japanese first page and identifier "JP" passed to the
        /// shared page methods.
        /// </summary>
        public KeyboardLanguage Japanese
        {
            get
            {
                if (_japaneseKeyboardLanguage != null)
                {
                    return _japaneseKeyboardLanguage;
                }

                _japaneseKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierJapanese, () =>
                {
                    return this._keyboardPageFactory.CreatePage1Japanese();
                });

                return _japaneseKeyboardLanguage;
            }
        }

        /// <summary>
        /// Same lazy build, with identifier "ZH_CHS" handed to the additional, superscript and
        /// subscript page methods.
        /// </summary>
        public KeyboardLanguage SimplifiedChinese
        {
            get
            {
                if (_simplifiedChineseKeyboardLanguage != null)
                {
                    return _simplifiedChineseKeyboardLanguage;
                }

                _simplifiedChineseKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierSimplifiedChinese, () =>
                {
                    return this._keyboardPageFactory.CreatePage1SimplifiedChinese();
                });

                return _simplifiedChineseKeyboardLanguage;
            }
        }

        /// <summary>
        /// Once built, every read returns this one German instance, so a page switch made through
        /// ActiveKeyboardPage persists across reads.
        /// </summary>
        public KeyboardLanguage German
        {
            get
            {
                if (_germanKeyboardLanguage != null)
                {
                    return _germanKeyboardLanguage;
                }

                _germanKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierGerman, () =>
                {
                    return this._keyboardPageFactory.CreatePage1German();
                });

                return _germanKeyboardLanguage;
            }
        }

        /// <summary>
        /// Only the page-1 factory method and the identifier "FR" differ from the other standard
        /// languages.
        /// </summary>
        public KeyboardLanguage French
        {
            get
            {
                if (_frenchKeyboardLanguage != null)
                {
                    return _frenchKeyboardLanguage;
                }

                _frenchKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierFrench, () =>
                {
                    return this._keyboardPageFactory.CreatePage1French();
                });

                return _frenchKeyboardLanguage;
            }
        }

        /// <summary>
        /// Standard build: the Spanish first page plus the three shared page kinds for "ES", with
        /// Page2 left null.
        /// </summary>
        public KeyboardLanguage Spanish
        {
            get
            {
                if (_spanishKeyboardLanguage != null)
                {
                    return _spanishKeyboardLanguage;
                }

                _spanishKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierSpanish, () =>
                {
                    return this._keyboardPageFactory.CreatePage1Spanish();
                });

                return _spanishKeyboardLanguage;
            }
        }

        /// <summary>
        /// Uses identifier "CZ" for its extra pages; the first page comes from the Czech-specific
        /// factory method.
        /// </summary>
        public KeyboardLanguage Czech
        {
            get
            {
                if (_czechKeyboardLanguage != null)
                {
                    return _czechKeyboardLanguage;
                }

                _czechKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierCzech, () =>
                {
                    return this._keyboardPageFactory.CreatePage1Czech();
                });

                return _czechKeyboardLanguage;
            }
        }

        /// <summary>
        /// Lazily built through the shared helper with "PL"; later reads skip the factory entirely.
        /// </summary>
        public KeyboardLanguage Polish
        {
            get
            {
                if (_polishKeyboardLanguage != null)
                {
                    return _polishKeyboardLanguage;
                }

                _polishKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierPolish, () =>
                {
                    return this._keyboardPageFactory.CreatePage1Polish();
                });

                return _polishKeyboardLanguage;
            }
        }

        /// <summary>
        /// Last of the standard languages; identical flow to English with the Hungarian first page
        /// and identifier "HU".
        /// </summary>
        public KeyboardLanguage Hungarian
        {
            get
            {
                if (_hungarianKeyboardLanguage != null)
                {
                    return _hungarianKeyboardLanguage;
                }

                _hungarianKeyboardLanguage = CreateStandardKeyboardLanguage(KeyboardLanguageIdentifierHungarian, () =>
                {
                    return this._keyboardPageFactory.CreatePage1Hungarian();
                });

                return _hungarianKeyboardLanguage;
            }
        }

        /// <summary>
        /// Built inline instead of through CreateStandardKeyboardLanguage: it is the only language
        /// here with Page2, and its three extra pages come from the Extended factory methods.
        /// </summary>
        public KeyboardLanguage Russian
        {
            get
            {
                if (_russianKeyboardLanguage != null)
                {
                    return _russianKeyboardLanguage;
                }

                // Page creation runs in initializer order, Page1 through SubscriptPage; if any
                // call throws, the field is never assigned and the next read rebuilds everything.
                _russianKeyboardLanguage = new KeyboardLanguage(KeyboardLanguageIdentifierRussian)
                {
                    Page1 = this._keyboardPageFactory.CreatePage1Russian(),
                    Page2 = this._keyboardPageFactory.CreatePage2Russian(),
                    AdditionalCharactersPage = this._keyboardPageFactory.CreatePageAdditionalCharactersExtended(KeyboardLanguageIdentifierRussian),
                    SuperscriptPage = this._keyboardPageFactory.CreatePageSuperscriptExtended(KeyboardLanguageIdentifierRussian),
                    SubscriptPage = this._keyboardPageFactory.CreatePageSubscriptExtended(KeyboardLanguageIdentifierRussian)
                };

                // Set after construction because the object initializer cannot refer to the
                // instance it is building; Page1 is the starting page, as for the standard
                // languages.
                _russianKeyboardLanguage.ActiveKeyboardPage = _russianKeyboardLanguage.Page1;

                return _russianKeyboardLanguage;
            }
        }

        /// <summary>
        /// Same caching with the null check inverted; only Page1 is assigned, so Page2, the three
        /// extra pages and ActiveKeyboardPage keep their default of null.
        /// </summary>
        public KeyboardLanguage NumericDecimal
        {
            get
            {
                if (_numericDecimalKeyboardLanguage == null)
                {
                    _numericDecimalKeyboardLanguage = new KeyboardLanguage(KeyboardLanguageIdentifierNumeric)
                    {
                        Page1 = this._keyboardPageFactory.CreatePage1NumericDecimal(),
                    };
                }

                return _numericDecimalKeyboardLanguage;
            }
        }

        /// <summary>
        /// A separate cached instance from NumericDecimal although both carry "123";
        /// KeyboardContextMappingKey compares languages by reference, so keys built on each stay
        /// distinct.
        /// </summary>
        public KeyboardLanguage NumericDecimalSigned
        {
            get
            {
                if (_numericDecimalSignedKeyboardLanguage == null)
                {
                    _numericDecimalSignedKeyboardLanguage = new KeyboardLanguage(KeyboardLanguageIdentifierNumeric)
                    {
                        Page1 = this._keyboardPageFactory.CreatePage1NumericDecimalSigned(),
                    };
                }

                return _numericDecimalSignedKeyboardLanguage;
            }
        }

        /// <summary>
        /// Page1 comes from the integer page method; the instance differs from both decimal
        /// languages and from NumericIntegerSigned.
        /// </summary>
        public KeyboardLanguage NumericInteger
        {
            get
            {
                if (_numericIntegerKeyboardLanguage == null)
                {
                    _numericIntegerKeyboardLanguage = new KeyboardLanguage(KeyboardLanguageIdentifierNumeric)
                    {
                        Page1 = this._keyboardPageFactory.CreatePage1NumericInteger(),
                    };
                }

                return _numericIntegerKeyboardLanguage;
            }
        }

        /// <summary>
        /// Fourth numeric language, again with only Page1, taken from the signed integer page
        /// method.
        /// </summary>
        public KeyboardLanguage NumericIntegerSigned
        {
            get
            {
                if (_numericIntegerSignedKeyboardLanguage == null)
                {
                    _numericIntegerSignedKeyboardLanguage = new KeyboardLanguage(KeyboardLanguageIdentifierNumeric)
                    {
                        Page1 = this._keyboardPageFactory.CreatePage1NumericIntegerSigned(),
                    };
                }

                return _numericIntegerSignedKeyboardLanguage;
            }
        }

        /// <summary>
        /// Shared builder for the nine non-Russian languages: page1Factory supplies the
        /// language-specific first page, and languageIdentifier becomes the identifier and is
        /// passed to the three other page methods. Each call returns a new instance; caching is
        /// left to the calling property.
        /// </summary>
        private KeyboardLanguage CreateStandardKeyboardLanguage(string languageIdentifier, Func<KeyboardPage> page1Factory)
        {
            var result = new KeyboardLanguage(languageIdentifier)
            {
                Page1 = page1Factory(),
                AdditionalCharactersPage = this._keyboardPageFactory.CreatePageAdditionalCharacters(languageIdentifier),
                SuperscriptPage = this._keyboardPageFactory.CreatePageSuperscript(languageIdentifier),
                SubscriptPage = this._keyboardPageFactory.CreatePageSubscript(languageIdentifier)
            };

            // Makes the first page active, so a freshly built standard language reports Page1 as
            // its ActiveKeyboardPage.
            result.ActiveKeyboardPage = result.Page1;

            return result;
        }

    }
}
