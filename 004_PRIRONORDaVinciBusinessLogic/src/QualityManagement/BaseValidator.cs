using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>Defines the basis type for all BusinessLogic validators.
    /// To add a culture scope to an validator, hand over the target culture
    /// to the base implementation (constructor) of the validator. Inside
    /// all the validation method, you do not have to consider any culture issues.</summary>
    /// <typeparam name="T">Validator type</typeparam>
    public abstract class BaseValidator<T> where T : BaseValidator<T>, new()
    {
        /// <summary>
        /// Fixed English culture for the English singleton, so its messages never follow the user's
        /// current language.
        /// </summary>
        private static readonly CultureInfo EnglishCulture = CultureInfoHelper.GetCultureInfo("en-us");
        
        /// <summary>
        /// One lock guards both lazily created singletons of this closed generic type; each T gets
        /// its own statics.
        /// </summary>
        private static readonly object LockObject = new object();
        private static T _englishValidator;
        private static T _cultureScopeValidator;
        /// <summary>
        /// Null means messages follow whatever culture is current when a validation runs; set means
        /// that culture is forced for every validation.
        /// </summary>
        private CultureInfo _scopeCulture;

        /// <summary>Provides default validators with always English cultured messages.</summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1000:DoNotDeclareStaticMembersOnGenericTypes",
            Justification = "Member is of final type")]
        public static T English
        {
            get
            {
                lock (LockObject)
                {
                    if (_englishValidator == null)
                    {
                        // The object initializer can set the private field because the code runs
                        // inside BaseValidator<T>, which T derives from.
                        var englishValidator = new T { _scopeCulture = EnglishCulture };
                        _englishValidator = englishValidator;
                    }

                    return _englishValidator;
                }
            }
        }

        /// <summary>Provides default validators using the current culture for the messages.</summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1000:DoNotDeclareStaticMembersOnGenericTypes",
            Justification = "Member is of final type")]
        public static T CultureScope
        {
            get
            {
                lock (LockObject)
                {
                    if (_cultureScopeValidator == null)
                    {
                        // No scope culture is set, so this instance translates with the culture
                        // active at call time rather than one captured here.
                        _cultureScopeValidator = new T();
                    }

                    return _cultureScopeValidator;
                }
            }
        }

        /// <summary>
        /// Read on every access from the localization service, so it reflects culture changes made
        /// after construction.
        /// </summary>
        protected CultureInfo CurrentCulture
        {
            get { return ServiceLocator.Default.GetInstance<ILocalization>().Culture; }
        }

        /// <summary>Throws an exception of the given type if the target property is invalid
        /// using this validator.</summary>
        /// <typeparam name="TException">Exception type: must have a constructor with a single <see cref="string"/> parameter (usually supporting the Invariant Culture)
        /// that will not be localized.</typeparam>
        /// <remarks>Will use the current culture to build the message.</remarks>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "Convenient way to define the exception type.")]
        public void IfInvalidThrow<TException>(string paramName, Func<T, string> validateFunc) where TException : Exception
        {
            ParameterHelper.ThrowIfNull(paramName, "paramName");
            ParameterHelper.ThrowIfNull(validateFunc, "validateFunc");

            // The cast relies on the constraint that T derives from BaseValidator<T>; a subclass
            // closing over a different T would pass null to validateFunc.
            string errorMessage = validateFunc(this as T);

            // Translated even when the value is valid, so the localization lookup runs on every
            // call.
            paramName = LocalizationHelper.Translate(paramName);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                var exceptionType = typeof(TException);
                // The two argument exceptions are built directly because their string constructors
                // take the parameter name and message in opposite orders.
                if (exceptionType == typeof(ArgumentOutOfRangeException))
                {
                    throw new ArgumentOutOfRangeException(paramName, errorMessage);
                }
                else if (exceptionType == typeof(ArgumentException))
                {
                    throw new ArgumentException(errorMessage, paramName);
                }

                // If you want to use an explicit cultured message use the exceptionFactory parameter.
                ConstructorInfo exceptionConstructor = exceptionType.GetConstructor(new [] { typeof(string) });
                // Any other exception type needs a public constructor taking one string, which
                // receives the message alone; without it NotSupportedException is thrown instead.
                if (exceptionConstructor == null)
                {
                    throw new NotSupportedException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} has no constructor with a single string parameter.",
                            exceptionType.FullName));
                }

                throw (Exception)exceptionConstructor.Invoke(new object[] { errorMessage });
            }    
        }

        /// <summary>
        /// Use this overload when the exception needs extra arguments or its own message format; it
        /// is thrown only when the message is non-empty.
        /// </summary>
        public void IfInvalidThrow<TException>(Func<T, string> validateFunc, Func<string, TException> exceptionFactory) where TException : Exception
        {
            ParameterHelper.ThrowIfNull(validateFunc, "validateFunc");
            ParameterHelper.ThrowIfNull(exceptionFactory, "exceptionFactory");

            var errorMessage = validateFunc(this as T);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw exceptionFactory(errorMessage);
            }            
        }

        protected string InternalValidate(Func<string> validateFunc)
        {
            ParameterHelper.ThrowIfNull(validateFunc, "validateFunc");

            // Returning directly keeps the caller's ambient culture, which is what the
            // CultureScope singleton relies on.
            if (_scopeCulture == null)
            {
                // use the current cultureScope to evaluate the message
                return validateFunc();
            }

            // force culture scope if in the Cultured validator is used ...
            using (new PRIRONOR.DaVinci.Base.Localization.CultureScope(_scopeCulture))
            {
                // The scope is disposed even if validateFunc throws, so the forced culture never
                // leaks past this call.
                return validateFunc();
            }
        }
    }
}
