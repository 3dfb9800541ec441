/*
 * TaskEntity holds one task record as plain properties: a MethodId that points at a method record,
 * a sort order, a creation stamp, a status and a set of generic nullable int, date, decimal and
 * string slots. The string setters check length against limits that match the declared constants
 * and throw ArgumentException before storing. EntityId can only be set from inside the assembly,
 * and IsNew reports whether it is still null. Clone copies every property except EntityId, so a
 * clone always reports IsNew as true.
 */
using System;
namespace PRIRONOR.DaVinci.Database
{
	public class TaskEntity : ICloneable
	{
		// References
		public const string MethodId_Reference = @"MethodEntity.EntityId";
		// Field sizes
		public const int CreatedBy_Max_Length = 32;
		public const int TaskIdValue1_Max_Length = 32;
		public const int TaskIdValue2_Max_Length = 32;
		public const int TaskIdValue3_Max_Length = 32;
		public const int String1_Max_Length = 512;
		/// <summary>
		/// Stays null until code in the same assembly assigns it; IsNew is derived from this.
		/// </summary>
		private long? _EntityId;
		public long? EntityId
		{
			get { return _EntityId; }
			internal set { _EntityId=value; }
		}

		private long _MethodId;
		public long MethodId
		{
			get { return _MethodId; }
			set { _MethodId=value; }
		}

		private long _SortOrder;
		public long SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder=value; }
		}

		private DateTime _CreatedAt;
		public DateTime CreatedAt
		{
			get { return _CreatedAt; }
			set { _CreatedAt=value; }
		}

		private String _CreatedBy;
		public String CreatedBy
		{
			get { return _CreatedBy; }
			set 
			{ 
				// Null is allowed and a 32-character value is accepted, but 33 characters throw
				// and leave the old value in place. The limit is a literal, so editing
				// CreatedBy_Max_Length alone does not change this check.
				if (value != null && value.Length > 32)
					throw new ArgumentException("Max length for CreatedBy is 32");
				_CreatedBy=value; 
			}
		}

		private int _Status;
		public int Status
		{
			get { return _Status; }
			set { _Status=value; }
		}

		private String _TaskIdValue1;
		public String TaskIdValue1
		{
			get { return _TaskIdValue1; }
			set 
			{ 
				if (value != null && value.Length > 32)
					throw new ArgumentException("Max length for TaskIdValue1 is 32");
				_TaskIdValue1=value; 
			}
		}

		private String _TaskIdValue2;
		public String TaskIdValue2
		{
			get { return _TaskIdValue2; }
			set 
			{ 
				if (value != null && value.Length > 32)
					throw new ArgumentException("Max length for TaskIdValue2 is 32");
				_TaskIdValue2=value; 
			}
		}

		private String _TaskIdValue3;
		public String TaskIdValue3
		{
			get { return _TaskIdValue3; }
			set 
			{ 
				if (value != null && value.Length > 32)
					throw new ArgumentException("Max length for TaskIdValue3 is 32");
				_TaskIdValue3=value; 
			}
		}

		private int? _Int1;
		public int? Int1
		{
			get { return _Int1; }
			set { _Int1=value; }
		}

		private DateTime? _Date1;
		public DateTime? Date1
		{
			get { return _Date1; }
			set { _Date1=value; }
		}

		private DateTime? _Date2;
		public DateTime? Date2
		{
			get { return _Date2; }
			set { _Date2=value; }
		}

		private int? _Int2;
		public int? Int2
		{
			get { return _Int2; }
			set { _Int2=value; }
		}

		private decimal? _Decimal1;
		public decimal? Decimal1
		{
			get { return _Decimal1; }
			set { _Decimal1=value; }
		}

		private int? _Int3;
		public int? Int3
		{
			get { return _Int3; }
			set { _Int3=value; }
		}

		private decimal? _Decimal2;
		public decimal? Decimal2
		{
			get { return _Decimal2; }
			set { _Decimal2=value; }
		}

		private String _String1;
		public String String1
		{
			get { return _String1; }
			set 
			{ 
				// Same rule with a 512-character limit.
				if (value != null && value.Length > 512)
					throw new ArgumentException("Max length for String1 is 512");
				_String1=value; 
			}
		}

		private decimal? _Decimal3;
		public decimal? Decimal3
		{
			get { return _Decimal3; }
			set { _Decimal3=value; }
		}

		public object Clone()
		{
			// Object initializer assignments run after the constructor, so the clone keeps the
			// source's CreatedAt rather than the current time. Each setter runs again, but the
			// values already passed their length checks.
			return new TaskEntity()
			{
				MethodId=MethodId,
				SortOrder=SortOrder,
				CreatedAt=CreatedAt,
				CreatedBy=CreatedBy,
				Status=Status,
				TaskIdValue1=TaskIdValue1,
				TaskIdValue2=TaskIdValue2,
				TaskIdValue3=TaskIdValue3,
				Int1=Int1,
				Date1=Date1,
				Date2=Date2,
				Int2=Int2,
				Decimal1=Decimal1,
				Int3=Int3,
				Decimal2=Decimal2,
				String1=String1,
				Decimal3=Decimal3,
			};
		}

		public bool IsNew{ get { return !EntityId.HasValue; } }
		public TaskEntity () 
		{
			// Defaults to the UTC time of construction; callers loading stored rows can overwrite
			// it.
			CreatedAt = DateTime.UtcNow;
		}
	}
}
