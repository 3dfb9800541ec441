/*
 * Holds automatic feeder settings that can only be set through the constructor, plus a validator
 * for the two integer settings. Each Change method returns the same instance when the value is
 * unchanged. Otherwise it builds a new instance that copies the other six values, so callers must
 * keep the returned object. No Change method alters the plausibility-definable flag, which is
 * fixed at construction. The validator checks plausibility limits first and then the number of
 * items to feed. Both checks go through MethodsValidation and stop at the first failure.
 */
using System.Diagnostics.CodeAnalysis;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  public class AutomaticFeederConfiguration
  {
    /// <summary>
    /// Carried unchanged into every instance a Change method creates; read through
    /// AutomaticFeederIsPlausibilityDefinable.
    /// </summary>
    private readonly bool _isPlausibilityDefinable;

    public AutomaticFeederConfiguration(bool automaticFeederIsDefinable, bool automaticFeederSupport, int automaticFeederNumberOfItemsToFeed, bool isPlausibilityDefinable,
      int automaticFeederPlausibilityLimits, bool automaticFeederDischarge, FeedRate? automaticFeederFeedRate)
    {
      AutomaticFeederIsDefinable = automaticFeederIsDefinable;
      AutomaticFeederSupport = automaticFeederSupport;
      AutomaticFeederNumberOfItemsToFeed = automaticFeederNumberOfItemsToFeed;
      _isPlausibilityDefinable = isPlausibilityDefinable;
      AutomaticFeederPlausibilityLimits = automaticFeederPlausibilityLimits;
      AutomaticFeederDischarge = automaticFeederDischarge;
      AutomaticFeederFeedRate = automaticFeederFeedRate;
    }

    public bool AutomaticFeederIsDefinable { get; private set; }

    public bool AutomaticFeederSupport { get; private set; }

    public int AutomaticFeederNumberOfItemsToFeed { get; private set; }

    public int AutomaticFeederPlausibilityLimits { get; private set; }
    
    public bool AutomaticFeederDischarge { get; private set; }

    public FeedRate? AutomaticFeederFeedRate { get; private set; }

    public bool AutomaticFeederIsPlausibilityDefinable
    {
      get { return _isPlausibilityDefinable; }
    }

    public AutomaticFeederConfiguration ChangeAutomaticFeederIsDefinable(bool value)
    {
      // An unchanged value gives back this same reference rather than a copy.
      return AutomaticFeederIsDefinable == value 
        ? this 
        : new AutomaticFeederConfiguration(value, AutomaticFeederSupport, AutomaticFeederNumberOfItemsToFeed, _isPlausibilityDefinable, 
          AutomaticFeederPlausibilityLimits, AutomaticFeederDischarge, AutomaticFeederFeedRate);
    }

    public AutomaticFeederConfiguration ChangeIsSupportEnabled(bool value)
    {
      return AutomaticFeederSupport == value 
        ? this 
        : new AutomaticFeederConfiguration(AutomaticFeederIsDefinable, value, AutomaticFeederNumberOfItemsToFeed, _isPlausibilityDefinable, 
          AutomaticFeederPlausibilityLimits, AutomaticFeederDischarge, AutomaticFeederFeedRate);
    }

    /// <summary>
    /// No range check happens here; a new instance is created even for values the validator would
    /// reject.
    /// </summary>
    public AutomaticFeederConfiguration ChangeNumberOfItemsToFeed(int value)
    {
      return AutomaticFeederNumberOfItemsToFeed == value 
        ? this 
        : new AutomaticFeederConfiguration(AutomaticFeederIsDefinable, AutomaticFeederSupport, value, _isPlausibilityDefinable, AutomaticFeederPlausibilityLimits, 
          AutomaticFeederDischarge, AutomaticFeederFeedRate);
    }

    public AutomaticFeederConfiguration ChangePlausibilityLimits(int value)
    {
      return AutomaticFeederPlausibilityLimits == value 
        ? this 
        : new AutomaticFeederConfiguration(AutomaticFeederIsDefinable, AutomaticFeederSupport, AutomaticFeederNumberOfItemsToFeed, _isPlausibilityDefinable, value,
          AutomaticFeederDischarge, AutomaticFeederFeedRate);
    }
    
    public AutomaticFeederConfiguration ChangeIsDischarged(bool value)
    {
      return AutomaticFeederDischarge == value 
        ? this 
        : new AutomaticFeederConfiguration(AutomaticFeederIsDefinable, AutomaticFeederSupport, AutomaticFeederNumberOfItemsToFeed, _isPlausibilityDefinable, 
          AutomaticFeederPlausibilityLimits, value, AutomaticFeederFeedRate);
    }

    public AutomaticFeederConfiguration ChangeFeedRate(FeedRate? value)
    {
      // Nullable equality treats two nulls as equal, so passing null when the rate is already null
      // returns this. Passing null when a rate is set, or the reverse, creates a new instance.
      return AutomaticFeederFeedRate == value 
        ? this 
        : new AutomaticFeederConfiguration(AutomaticFeederIsDefinable, AutomaticFeederSupport, AutomaticFeederNumberOfItemsToFeed, _isPlausibilityDefinable, 
          AutomaticFeederPlausibilityLimits, AutomaticFeederDischarge, value);
    }
  }

  /// <summary>
  /// Only the plausibility limits and the number of items to feed are checked; the flags and feed
  /// rate are not.
  /// </summary>
  public class AutomaticFeederConfigurationValidator : IMethodConfigurationValidator<AutomaticFeederConfiguration>
  {
    public void Validate(AutomaticFeederConfiguration configuration)
    {
      // A null or empty message means the value passed; any text becomes the exception message,
      // with "configuration" as the parameter name.
      string message = MethodsValidation.ValidateAutomaticFeederPlausibilityLimits(configuration.AutomaticFeederPlausibilityLimits);
      if (!string.IsNullOrEmpty(message))
        throw new System.ArgumentOutOfRangeException("configuration", message);

      // Runs only when the plausibility limits passed, so a configuration with both values invalid
      // reports only the plausibility failure.
      message = MethodsValidation.ValidateAutomaticFeederNumberOfItemsToFeed(configuration.AutomaticFeederNumberOfItemsToFeed);
      if (!string.IsNullOrEmpty(message))
        throw new System.ArgumentOutOfRangeException("configuration", message);
    }
  }
}
