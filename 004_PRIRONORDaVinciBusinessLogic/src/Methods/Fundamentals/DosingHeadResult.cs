/*
 * Wraps a DosingHeadResultEntity as a database-backed dosing head result, and its properties read
 * and write the entity directly. Most descriptive setters write only when the value changes and
 * then raise OnPropertyChanged, while the ResultId, ItemId and TaskId links are written without
 * notification. Creation time is stored in UTC and shown in local time. The filling and expiry
 * dates are stored marked Utc and returned marked Unspecified. The audit trail is off, and Reset
 * does nothing.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	internal class DosingHeadResult : DatabaseObject<IInternalDosingHeadResult, DosingHeadResultEntity>, IInternalDosingHeadResult
	{
		#region Constructor
		/// <summary>
		/// The object wraps either a fresh entity or a supplied one, and all of its state lives in
		/// that entity.
		/// </summary>
		public DosingHeadResult() : base(new DosingHeadResultEntity()) { }

		public DosingHeadResult(DosingHeadResultEntity entity) : base(entity) { }
		#endregion

		#region ITransferable Overrides

		public override bool IsNew
		{
			get { return Entity.IsNew; }
		}
		#endregion

		#region IInternalDosingHeadResult Implementation
		public void SetCreatedAt(DateTime localTime)
		{
			// The time is converted to UTC for storage, and CreatedAt converts it back with
			// ToLocalTime, so the round trip depends on the machine's time zone.
			Entity.CreatedAt = localTime.ToUniversalTime();
		}

		public void MarkAsDeleted()
		{
			// This sets the base IsDeleted flag; the entity itself is not touched here.
			IsDeleted = true;
		}
		#endregion

		#region ICreatedAt Implementation
		public DateTime CreatedAt
		{
			get { return Entity.CreatedAt.ToLocalTime(); }
		}
		#endregion

		public override long SortOrder
		{
			// A result whose entity has no EntityId sorts as -1, and assignments to SortOrder are
			// ignored.
			get { return Entity.EntityId ?? -1; }
			set { } // not implemented
		}

		#region IDosingHeadResult Implementation

		public long? DosingHeadResultId
		{
			get { return Entity.EntityId; }
		}

		public long ResultId
		{
			get { return Entity.ResultId; }
			set { Entity.ResultId = value; }
		}

		public long ItemId
		{
			get { return Entity.ItemId; }
			set { Entity.ItemId = value; }
		}

		public long TaskId
		{
			get { return Entity.TaskId; }
			set { Entity.TaskId = value; }
		}

		public string SubstanceName
		{
			get { return Entity.SubstanceName; }
			set { if (Entity.SubstanceName != value) { Entity.SubstanceName = value; OnPropertyChanged("SubstanceName"); } }
		}

		public string LotId
		{
			get { return Entity.LotId; }
			set { if (Entity.LotId != value) { Entity.LotId = value; OnPropertyChanged("LotId"); } }
		}

		public DateTime? HeadFillingDate
		{
			// The setter passes the value through WithDateTimeKind with Utc before comparing and
			// storing it, and the getter passes it through with Unspecified, instead of converting
			// it the way CreatedAt does.
			get { return Entity.HeadFillingDate.HasValue ? (Entity.HeadFillingDate.Value).WithDateTimeKind(DateTimeKind.Unspecified) : (DateTime?)null; }
			set
			{
				if (value.HasValue) value = value.Value.WithDateTimeKind(DateTimeKind.Utc);
				if (value != Entity.HeadFillingDate) { Entity.HeadFillingDate = value; OnPropertyChanged("HeadFillingDate"); }
			}
		}

		public DateTime? ExpiryDate
		{
			get { return Entity.ExpiryDate.HasValue ? (Entity.ExpiryDate.Value).WithDateTimeKind(DateTimeKind.Unspecified) : (DateTime?)null; }
			set
			{
				if (value.HasValue) value = value.Value.WithDateTimeKind(DateTimeKind.Utc);
				if (value != Entity.ExpiryDate) { Entity.ExpiryDate = value; OnPropertyChanged("ExpiryDate"); }
			}
		}

		public string Id1Name
		{
			get { return Entity.Id1Name; }
			set { if (Entity.Id1Name != value) { Entity.Id1Name = value; OnPropertyChanged("Id1Name"); } }
		}

		public string Id1Value
		{
			get { return Entity.Id1Value; }
			set { if (Entity.Id1Value != value) { Entity.Id1Value = value; OnPropertyChanged("Id1Value"); } }
		}
		public string Id2Name
		{
			get { return Entity.Id2Name; }
			set { if (Entity.Id2Name != value) { Entity.Id2Name = value; OnPropertyChanged("Id2Name"); } }
		}

		public string Id2Value
		{
			get { return Entity.Id2Value; }
			set { if (Entity.Id2Value != value) { Entity.Id2Value = value; OnPropertyChanged("Id2Value"); } }
		}
		public string Id3Name
		{
			get { return Entity.Id3Name; }
			set { if (Entity.Id3Name != value) { Entity.Id3Name = value; OnPropertyChanged("Id3Name"); } }
		}

		public string Id3Value
		{
			get { return Entity.Id3Value; }
			set { if (Entity.Id3Value != value) { Entity.Id3Value = value; OnPropertyChanged("Id3Value"); } }
		}

		public decimal? MolarMass
		{
			get { return Entity.MolarMass; }
			set { if (Entity.MolarMass != value) { Entity.MolarMass = value; OnPropertyChanged("MolarMass"); } }
		}

		public decimal? Purity
		{
			get { return Entity.Purity; }
			set { if (Entity.Purity != value) { Entity.Purity = value; OnPropertyChanged("Purity"); } }
		}

		public decimal? Density
		{
			get { return Entity.Density; }
			set { if (Entity.Density != value) { Entity.Density = value; OnPropertyChanged("Density"); } }
		}


		#endregion

		#region IHead Implementation
		public byte[] HeadId
		{
			get { return Entity.HeadId; }
			// A byte[] is compared by reference, so assigning a new array with the same bytes
			// still writes it and raises HeadId.
			set { if (Entity.HeadId != value) { Entity.HeadId = value; OnPropertyChanged("HeadId"); } }
		}

		public string HeadType
		{
			get { return Entity.HeadType; }
			set { if (Entity.HeadType != value) { Entity.HeadType = value; OnPropertyChanged("HeadType"); } }
		}

		public bool IsLiquidHead
		{
			get { return Entity.IsLiquidHead; }
			set { if (Entity.IsLiquidHead != value) { Entity.IsLiquidHead = value; OnPropertyChanged("IsLiquidHead"); } }
		}



		#endregion

		/// <summary>
		/// There is nothing to reset here, since every property reads straight from the entity.
		/// </summary>
		protected internal override void Reset()
		{
		}

		/// <summary>
		/// Always false for this type.
		/// </summary>
		public override bool IsAuditTrailEnabled { get { return false; } }
	}
}
