using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import
{
  /// <summary>
  /// Represents the needed information about a method.
  /// </summary>
  public struct MethodInfo
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MethodInfo"/> struct.
    /// </summary>
    /// <param name="entity">Method entity</param>
    public MethodInfo(MethodEntity entity)
      : this()
    {
      //if added, need to change equality methods !!!
      MethodName = entity.MethodName;
      // The cast does not check that the stored value is a defined MethodType member.
      MethodType = (MethodType)entity.MethodType;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the name of the method.
    /// </summary>
    public string MethodName
    {
      get;
      internal set;
    }

    /// <summary>
    /// Gets or sets the type of the method.
    /// </summary>
    public MethodType MethodType
    {
      get;
      internal set;
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Indicates if the passed parameter are equal.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(MethodInfo other)
    {
      // The string comparison is ordinal and case-sensitive. Two null names, as in a default
      // instance, count as equal.
      return MethodName == other.MethodName && MethodType == other.MethodType;
    }

    /// <summary>Indicates if the passed parameter are equal.</summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      // A null or any other type returns false.
      if (!(obj is MethodInfo))
        return false;
      return Equals((MethodInfo)obj);
    }

    /// <summary>Indicates if the passed parameter are equal.</summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static bool operator ==(MethodInfo left, MethodInfo right)
    {
      return left.Equals(right);
    }

    /// <summary>Indicates if the passed parameter are equal.</summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static bool operator !=(MethodInfo left, MethodInfo right)
    {
      return !left.Equals(right);
    }

    /// <summary>
    /// Calculates the hash code for the current instance.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      // The hash comes from ToString, so it must cover exactly the fields Equals compares. Because
      // name and type are joined without a separator, different pairs can give the same text; that
      // only causes a hash collision, not false equality.
      return ToString().GetHashCode();
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    public override string ToString()
    {
      return StringHelper.Format("{0}{1}", MethodName, MethodType);
    }

    #endregion Methods
  }
}
