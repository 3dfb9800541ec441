using System;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.Database
{
	partial class VersionInfo
		{
		/// <summary>
		/// activate new instance
		/// </summary>
		public VersionInfo()
			{
			}
		/// <summary>
		/// activate new instance
		/// </summary>
		/// <param name="versionedObject">versioned object</param>
		/// <param name="majorVersion">major version</param>
		/// <param name="minorVersion">minor version</param>
		/// <param name="buildNumber">build number</param>
		/// <param name="revision">revision number</param>
		public VersionInfo(string versionedObject, int majorVersion, int minorVersion, int buildNumber, int revision)
			{
			// The property setter rejects names longer than VersionedObject_Max_Length (255) with
			// ArgumentException. A non-null name also makes IsNew false.
			VersionedObject = versionedObject.ThrowIfNullOrEmpty("versionedObject");
			MajorVersion = majorVersion;
			MinorVersion = minorVersion;
			BuildNumber = buildNumber;
			Revision = revision;
			}
		/// <summary>
		/// generated version number
		/// </summary>
		public string VersionNumber
			{
			get
				{
					return StringHelper.Format("{0}.{1}.{2}.{3}", MajorVersion, MinorVersion, BuildNumber, Revision);
				}
			}
		/// <summary>
		/// compare version number
		/// </summary>
		/// <param name="info">version info</param>
		public int CompareVersionNumber(VersionInfo info)
			{
			info.ThrowIfNull("info");
			if (MajorVersion < info.MajorVersion || (MajorVersion == info.MajorVersion && MinorVersion < info.MinorVersion) ||
			  (MajorVersion == info.MajorVersion && MinorVersion == info.MinorVersion && BuildNumber < info.BuildNumber) ||
			  (MajorVersion == info.MajorVersion && MinorVersion == info.MinorVersion && BuildNumber == info.BuildNumber && Revision < info.Revision))
				{
				return -1;
				}
			if (MajorVersion > info.MajorVersion || (MajorVersion == info.MajorVersion && MinorVersion > info.MinorVersion) ||
			  (MajorVersion == info.MajorVersion && MinorVersion == info.MinorVersion && BuildNumber > info.BuildNumber) ||
			  (MajorVersion == info.MajorVersion && MinorVersion == info.MinorVersion && BuildNumber == info.BuildNumber && Revision > info.Revision))
				{
				return 1;
				}
			return 0;
			}
		/// <summary>
		/// Object Equal
		/// </summary>
		/// <param name="obj">object for comparer</param>
		/// <returns>equal or not</returns>
		public override bool Equals(object obj)
			{
			// Anything that is not a VersionInfo, including null, yields false.
			return Equals(obj as VersionInfo);
			}
		/// <summary>
		/// Compare to the rhs
		/// </summary>
		/// <param name="versionInfo">info to be compared with</param>
		/// <returns>equal or not</returns>
		public bool Equals(VersionInfo versionInfo)
			{
			if (ReferenceEquals(versionInfo, null))
				return false;
			// The name is part of equality, so the same version of two different objects is not
			// equal.
			return MajorVersion == versionInfo.MajorVersion && MinorVersion == versionInfo.MinorVersion &&
			  BuildNumber == versionInfo.BuildNumber && Revision == versionInfo.Revision && String.Equals(VersionedObject, versionInfo.VersionedObject);
			}
		/// <summary>
		/// Generate a hash code
		/// </summary>
		/// <returns>hash code based on the</returns>
		public override int GetHashCode()
			{
			const int indexSeed = 17;
			const int factor = 23;
			int hash = indexSeed;
			// Uses the same fields as Equals, so equal instances hash alike. Major 1 alone gives
			// 17*23+1 = 392, and larger values may wrap in the default unchecked context.
			hash = hash * factor + MajorVersion.GetHashCode();
			hash = hash * factor + MinorVersion.GetHashCode();
			hash = hash * factor + BuildNumber.GetHashCode();
			hash = hash * factor + Revision.GetHashCode();
			hash = hash * factor + (VersionedObject == null ? 0 : VersionedObject.GetHashCode());
			return hash;
			}
		/// <summary>
		/// Compare to another instance
		/// </summary>
		/// <remarks>
		/// if the VersionedObject is identical, the version numbers will be compared instead
		/// </remarks>
		/// <param name="other">other property</param>
		/// <returns>0 if same; -1 if less; 1 if greater</returns>
		public int CompareTo(VersionInfo other)
			{
			if (ReferenceEquals(other, null))
				return 1;
			if (Equals(other))
				return 0;
			// Orders by name first with ordinal comparison, a null name before any other. Versions
			// only break ties.
			int comparer = String.CompareOrdinal(VersionedObject,other.VersionedObject);
			if (comparer == 0)
				comparer = CompareVersionNumber(other);
			return comparer;
			}
		/// <summary>
		/// static method "Compare"
		/// </summary>
		/// <param name="first">first object</param>
		/// <param name="second">second object</param>
		/// <returns>0 if same; -1 if less; 1 if greater</returns>
		public static int Compare(VersionInfo first, VersionInfo second)
			{
			if (ReferenceEquals(first, second))
				return 0;
			//Order nulls first in order
			if (ReferenceEquals(first, null))
				return -1;
			// A non-null first against a null second gives 1 from CompareTo, so nulls sort first
			// either way.
			return first.CompareTo(second);
			}
		/// <summary>
		/// static  operator ==(left, right)
		/// </summary>
		/// <param name="left">left object</param>
		/// <param name="right">right object</param>
		/// <returns>check result</returns>
		public static bool operator ==(VersionInfo left, VersionInfo right)
			{
			if (ReferenceEquals(left, null))
				return ReferenceEquals(right, null);
			// Equals returns false for a null right side, so only two nulls compare equal.
			return left.Equals(right);
			}
		/// <summary>
		/// static operator !=( left, right)
		/// </summary>
		/// <param name="left">left object</param>
		/// <param name="right">right object</param>
		/// <returns>check result</returns>
		public static bool operator !=(VersionInfo left, VersionInfo right)
			{
			return !(left == right);
			}
		/// <summary>
		/// static operator &lt;(left, right)
		/// </summary>
		/// <param name="left">left object</param>
		/// <param name="right">right object</param>
		/// <returns>check result</returns>
		public static bool operator <(VersionInfo left, VersionInfo right)
			{
			// Goes through Compare, so a null left operand is less than any instance.
			return Compare(left, right) < 0;
			}
		/// <summary>
		/// operator >(left, right)
		/// </summary>
		/// <param name="left">left object</param>
		/// <param name="right">right object</param>
		/// <returns>check result</returns>
		public static bool operator >(VersionInfo left, VersionInfo right)
			{
			return Compare(left, right) > 0;
			}
		/// <summary>
		/// string representation
		/// </summary>
		public override string ToString()
			{
			return StringHelper.Format("VersionedObject: {0} Version: {1}",VersionedObject,VersionNumber);
			}
		}
}
