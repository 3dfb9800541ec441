/*
 * Holds, as an immutable value, which RFID tag field feeds each of three result identifiers,
 * together with the fields that may be chosen. Each Change method returns a new instance with one
 * slot replaced, or the same instance when the value is unchanged, so a reference comparison with
 * the old instance shows whether anything changed. Equality compares the available-field sequence
 * by reference and the three slots by value.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	public class RfidTagFieldConfiguration
	{
		public RfidTagFieldConfiguration(IEnumerable<IdentifierRfidTagField> availableRfidTagFields, IdentifierRfidTagField resultId1RfidTagField, IdentifierRfidTagField resultId2RfidTagField, IdentifierRfidTagField resultId3RfidTagField)
		{
			// The sequence is stored as given, not copied; every instance produced by the Change
			// methods shares this same reference.
			AvailableRfidTagFields = availableRfidTagFields;
			ResultId1RfidTagField = resultId1RfidTagField;
			ResultId2RfidTagField = resultId2RfidTagField;
			ResultId3RfidTagField = resultId3RfidTagField;
		}

		public IEnumerable<IdentifierRfidTagField> AvailableRfidTagFields { get; private set; }

		public IdentifierRfidTagField ResultId1RfidTagField { get; private set; }

		public IdentifierRfidTagField ResultId2RfidTagField { get; private set; }

		public IdentifierRfidTagField ResultId3RfidTagField { get; private set; }

		public RfidTagFieldConfiguration ChangeResultId1RfidTagField(IdentifierRfidTagField newResultId1RfidTagField)
		{
			if (ResultId1RfidTagField != newResultId1RfidTagField)
			{
				return new RfidTagFieldConfiguration(AvailableRfidTagFields, newResultId1RfidTagField, ResultId2RfidTagField, ResultId3RfidTagField);
			}

			return this;
		}

		public RfidTagFieldConfiguration ChangeResultId2RfidTagField(IdentifierRfidTagField newResultId2RfidTagField)
		{
			if (ResultId2RfidTagField != newResultId2RfidTagField)
			{
				return new RfidTagFieldConfiguration(AvailableRfidTagFields, ResultId1RfidTagField, newResultId2RfidTagField, ResultId3RfidTagField);
			}

			return this;
		}

		public RfidTagFieldConfiguration ChangeResultId3RfidTagField(IdentifierRfidTagField newResultId3RfidTagField)
		{
			if (ResultId3RfidTagField != newResultId3RfidTagField)
			{
				return new RfidTagFieldConfiguration(AvailableRfidTagFields, ResultId1RfidTagField, ResultId2RfidTagField, newResultId3RfidTagField);
			}

			return this;
		}

		/// <summary>
		/// The field sequence is compared by reference, so two configurations built from separately
		/// created but identical sequences are unequal.
		/// </summary>
		private bool Equals(RfidTagFieldConfiguration other)
		{
			return ReferenceEquals(AvailableRfidTagFields, other.AvailableRfidTagFields) && ResultId1RfidTagField == other.ResultId1RfidTagField && ResultId2RfidTagField == other.ResultId2RfidTagField && ResultId3RfidTagField == other.ResultId3RfidTagField;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Comparing exact runtime types keeps a derived-class instance from ever equaling a
			// base instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((RfidTagFieldConfiguration)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Each step multiplies the running hash by 397 and XORs in the next slot, with
				// overflow wrapping inside unchecked.
				int hashCode = AvailableRfidTagFields.GetHashCode();
				hashCode = (hashCode * 397) ^ ResultId1RfidTagField.GetHashCode();
				hashCode = (hashCode * 397) ^ ResultId2RfidTagField.GetHashCode();
				hashCode = (hashCode * 397) ^ ResultId3RfidTagField.GetHashCode();
				return hashCode;
			}
		}
	}
}
