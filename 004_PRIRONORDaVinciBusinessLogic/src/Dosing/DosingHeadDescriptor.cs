/*
 * Holds a dosing head's id, UID, type, designation and location, set only in the constructor, with
 * equality and hashing based solely on HeadId, so descriptors with the same id match even when
 * their other fields differ.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public class DosingHeadDescriptor : IEquatable<DosingHeadDescriptor>
    {
        public DosingHeadDescriptor(Guid headId, DosingHead.DosingHeadType dosingHeadType, string headTypeDesignation, string headUid, DosingHead.DosingHeadLocation dosingHeadLocation)
        {
            HeadId = headId;
            DosingHeadType = dosingHeadType;
            HeadTypeDesignation = headTypeDesignation;
            HeadUid = headUid;
            DosingHeadLocation = dosingHeadLocation;
        }

        public Guid HeadId { get; private set; }
        public string HeadUid { get; private set; }
        public DosingHead.DosingHeadType DosingHeadType { get; private set; }
        public string HeadTypeDesignation { get; private set; }
        public DosingHead.DosingHeadLocation DosingHeadLocation { get; private set; }

        public bool Equals(DosingHeadDescriptor other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Only HeadId is compared; HeadUid, type, designation and location are ignored.
            return HeadId.Equals(other.HeadId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a derived instance never equals a base one, even with the
            // same HeadId.
            if (obj.GetType() != GetType()) return false;
            return Equals((DosingHeadDescriptor)obj);
        }

        public override int GetHashCode()
        {
            // Hashing only HeadId keeps hashes consistent with Equals for dictionary and set
            // lookups.
            return HeadId.GetHashCode();
        }

        public static bool operator ==(DosingHeadDescriptor left, DosingHeadDescriptor right)
        {
            // Static object.Equals treats two nulls as equal and one null as unequal before
            // calling the override.
            return Equals(left, right);
        }

        public static bool operator !=(DosingHeadDescriptor left, DosingHeadDescriptor right)
        {
            return !Equals(left, right);
        }
    }
}
