/*
 * Builds the error strings used by the web-service validators; each helper returns null for valid
 * input or a message that names the parameter. Validate runs a caller-supplied check under an
 * EnglishCultureScope, and both validators hand failures to GetFormatedParameterError.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Validation
{
    /* This class contain helper methods for validation validation of parameters used in WebService commands */
    
    static class WebServiceValidation
    {
        public static string ValidateMandatoryValue(string parameterName, object input)
        {
            if (input == null)
            {
                var mandatoryValueError = GetFormatedParameterError(parameterName, WebServiceValidationResources.MandatoryValue);
                return mandatoryValueError;
            }
			
            return null;
        }

        public static string Validate(string parameterName, Func<string> func)
        {
			string isValidInEnglish;
			// The scope is disposed before the result is formatted, so only func runs inside it.
			using (new EnglishCultureScope())
			{
				isValidInEnglish = func();
			}

            if (isValidInEnglish != null)
            {
                var mandatoryValueError = GetFormatedParameterError(parameterName, isValidInEnglish);
                return mandatoryValueError;
            }

            return null;
        }

        public static string GetFormatedParameterError(string parameterName, string validationErrorMessage, params object[] errorMessageParameters)
        {
            // Both steps use the invariant culture. The message's placeholders are filled from
            // errorMessageParameters first, and then ParameterError receives the parameter name as
            // {0} and the filled message as {1}.
            var validationErrorMessageFormated = string.Format(CultureInfo.InvariantCulture, validationErrorMessage, errorMessageParameters);

            var validationError = string.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.ParameterError, parameterName, validationErrorMessageFormated);

            return validationError;
        }
    }
}
