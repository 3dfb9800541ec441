/*
 * Checks that an antistatic configuration agrees with its static-detect mode and throws
 * InvalidOperationException with a reason when it does not. A null mode counts as Disabled.
 * Disabled requires both static-detect values to be absent. Enabled requires balance support, a
 * threshold that passes the shared range check, and a display-error value.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  public class AntistaticConfigurationValidator : IMethodConfigurationValidator<AntistaticConfiguration>
  {
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
    public void Validate(AntistaticConfiguration configuration)
    {
      // Because null falls back to Disabled, a configuration with no mode set must also leave the
      // threshold and display-error values empty.
      switch (configuration.StaticDetectMode ?? StaticDetectMode.Disabled)
      {
      case StaticDetectMode.Disabled:
        ValidateValuesWithoutStaticDetect(configuration);
        return;
      case StaticDetectMode.Enabled:
        ValidateValuesWithStaticDetect(configuration);
        return;
      }

      // Reached only for a mode value outside the two handled cases.
      throw new InvalidOperationException("Unknown static detect mode: " + configuration.StaticDetectMode);
    }

    private static void ValidateValuesWithStaticDetect(AntistaticConfiguration configuration)
    {
      // Balance support is checked before any value, so on an unsupported balance this is the
      // error reported even when values are missing.
      if (!configuration.IsStaticDetectSupportedByBalance)
        throw new InvalidOperationException("StaticDetect is not supported by balance model");

      if (!configuration.StaticDetectDetectionThreshold.HasValue)
        throw new InvalidOperationException("StaticDetectDetectionThreshold must have a value");

      // A null or empty message means the threshold is in range; any other text is appended to the
      // exception message.
      string msg = MethodsValidation.ValidateAntistaticStaticDetectDetectionThreshold(configuration.StaticDetectDetectionThreshold.Value);
      if (!String.IsNullOrEmpty(msg))
        throw new InvalidOperationException("StaticDetectDetectionThreshold is invalid: " + msg);

      if (!configuration.StaticDetectDisplayApproximateWeighingError.HasValue)
        throw new InvalidOperationException("StaticDetectDisplayApproximateWeighingError must have a value");
    }

    private static void ValidateValuesWithoutStaticDetect(AntistaticConfiguration configuration)
    {
      if (configuration.StaticDetectDetectionThreshold.HasValue)
        throw new InvalidOperationException("StaticDetectDetectionThreshold must not have a value");

      if (configuration.StaticDetectDisplayApproximateWeighingError.HasValue)
        throw new InvalidOperationException("StaticDetectDisplayApproximateWeighingError must not have a value");
    }
  }
}
