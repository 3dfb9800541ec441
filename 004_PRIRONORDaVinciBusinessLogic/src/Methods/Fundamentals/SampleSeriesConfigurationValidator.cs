/*
 * Checks a sample series configuration and throws ArgumentOutOfRangeException naming the
 * configuration parameter when the manual-feed count is rejected.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public class SampleSeriesConfigurationValidator : IMethodConfigurationValidator<SampleSeriesConfiguration>
    {
        public void Validate(SampleSeriesConfiguration configuration)
        {
            var innerException = MethodsValidation.ValidateNumberOfItemsToFeedManually(configuration.NumberOfItemsToFeedManually);
            // A null or empty message means the value passed; any other text becomes the
            // exception's message.
            if (!string.IsNullOrEmpty(innerException))
            {
                throw new ArgumentOutOfRangeException("configuration", innerException);
            }
        }
    }
}
