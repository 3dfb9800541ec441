namespace PRIRONOR.Spectra.BaseFramework
{
  using System;

  /// <summary>
  /// Argument checks that return the checked value.
  /// </summary>
  public static class ParameterHelper
  {
    public static T ThrowIfNull<T>(this T value, string name)
    {
      if (value == null)
      {
        throw new ArgumentNullException(name);
      }

      return value;
    }

    public static string ThrowIfNullOrEmpty(this string value, string name)
    {
      if (string.IsNullOrEmpty(ThrowIfNull(value, name)))
      {
        throw new ArgumentException("The argument must not be empty.", name);
      }

      return value;
    }

    public static TCollection ThrowIfNullOrEmpty<TCollection>(this TCollection value, string name)
      where TCollection : class, System.Collections.ICollection
    {
      if (ThrowIfNull(value, name).Count == 0)
      {
        throw new ArgumentException("The argument must not be empty.", name);
      }

      return value;
    }

    public static string ThrowIfNullOrWhiteSpace(this string value, string name)
    {
      if (string.IsNullOrWhiteSpace(ThrowIfNull(value, name)))
      {
        throw new ArgumentException("The argument must not be empty or white space.", name);
      }

      return value;
    }

    public static void ThrowIf(bool condition, string name)
    {
      if (condition)
      {
        throw new ArgumentException("The argument is not valid.", name);
      }
    }
  }
}
