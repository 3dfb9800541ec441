using System;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// This class represents a row of an item of a task in the database and is for passing data around only.
   /// </summary>
   public class ItemEntity : ICloneable
   {
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const string TaskId_Reference = "TaskEntity.EntityId";

      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const string ItemTemplateId_Reference = "ItemTemplateEntity.EntityId";

      /// <summary>
      /// Character size of Column ResultIdValue1 type nvarchar
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const int ResultIdValue1_Max_Length = 32;

      /// <summary>
      /// Character size of Column ResultIdValue2 type nvarchar
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const int ResultIdValue2_Max_Length = 32;

      /// <summary>
      /// Character size of Column ResultIdValue3 type nvarchar
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const int ResultIdValue3_Max_Length = 32;

      /// <summary>
      /// Character size of Column Comment type nvarchar
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const int Comment_Max_Length = 512;

      /// <summary>
      /// Character size of Column String1 type nvarchar
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const int String1_Max_Length = 512;

      /// <summary>
      /// Character size of Column String2 type nvarchar
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public const int String2_Max_Length = 512;

      /// <summary>
      /// Backing Database Field for EntityId
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private long? _EntityId = null;

      /// <summary>
      /// Backing Database Field for TaskId
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private long _TaskId;

      /// <summary>
      /// Backing Database Field for ItemTemplateId
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private long _ItemTemplateId;

      /// <summary>
      /// Backing Database Field for SortOrder
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private long _SortOrder;

      /// <summary>
      /// Backing Database Field for CreatedAt
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private DateTime _CreatedAt;

      /// <summary>
      /// Backing Database Field for ResultIdValue1
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private string _ResultIdValue1;

      /// <summary>
      /// Backing Database Field for ResultIdValue2
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private string _ResultIdValue2;

      /// <summary>
      /// Backing Database Field for ResultIdValue3
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private string _ResultIdValue3;

      /// <summary>
      /// Backing Database Field for Excluded
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private bool _Excluded;

      /// <summary>
      /// Backing Database Field for Comment
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private string _Comment;

      /// <summary>
      /// Backing Database Field for TargetWeight
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _TargetWeight;

      /// <summary>
      /// Backing Database Field for TargetWeightUnit
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _TargetWeightUnit;

      /// <summary>
      /// Backing Database Field for DisplayUnit
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _DisplayUnit;

      /// <summary>
      /// Backing Database Field for TargetWeightPrecision
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _TargetWeightPrecision;

      /// <summary>
      /// Backing Database Field for LowerTolerance
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _LowerTolerance;

      /// <summary>
      /// Backing Database Field for UpperTolerance
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _UpperTolerance;

      /// <summary>
      /// Backing Database Field for LowerToleranceUnit
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _LowerToleranceUnit;

      /// <summary>
      /// Backing Database Field for UpperToleranceUnit
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _UpperToleranceUnit;

      /// <summary>
      /// Backing Database Field for LowerTolerancePrecision
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _LowerTolerancePrecision;

      /// <summary>
      /// Backing Database Field for UpperTolerancePrecision
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _UpperTolerancePrecision;

      /// <summary>
      /// Backing Database Field for Decimal1
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _Decimal1;

      /// <summary>
      /// Backing Database Field for Decimal2
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _Decimal2;

      /// <summary>
      /// Backing Database Field for Decimal3
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _Decimal3;

      /// <summary>
      /// Backing Database Field for Decimal4
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _Decimal4;

      /// <summary>
      /// Backing Database Field for Decimal5
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private decimal? _Decimal5;

      /// <summary>
      /// Backing Database Field for Int1
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _Int1;

      /// <summary>
      /// Backing Database Field for Int2
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _Int2;

      /// <summary>
      /// Backing Database Field for Int3
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _Int3;

      /// <summary>
      /// Backing Database Field for Int4
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _Int4;

      /// <summary>
      /// Backing Database Field for Int5
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _Int5;

      /// <summary>
      /// Backing Database Field for String1
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private string _String1;

      /// <summary>
      /// Backing Database Field for String2
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private string _String2;

      /// <summary>
      /// Backing Database Field for Int6
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      private int? _Int6;

      /// <summary>
      /// Sets and gets the value EntityId.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public long? EntityId
      {
         get
         {
            return _EntityId;
         }
         internal set
         {
            _EntityId = value;
         }
      }

      /// <summary>
      /// Sets and gets the value TaskId.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public long TaskId
      {
         get
         {
            return _TaskId;
         }
         set
         {
            _TaskId = value;
         }
      }

      /// <summary>
      /// Sets and gets the value ItemTemplateId.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public long ItemTemplateId
      {
         get
         {
            return _ItemTemplateId;
         }
         set
         {
            _ItemTemplateId = value;
         }
      }

      /// <summary>
      /// Sets and gets the value SortOrder.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public long SortOrder
      {
         get
         {
            return _SortOrder;
         }
         set
         {
            _SortOrder = value;
         }
      }

      /// <summary>
      /// Sets and gets the value CreatedAt.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public DateTime CreatedAt
      {
         get
         {
            return _CreatedAt;
         }
         set
         {
            _CreatedAt = value;
         }
      }

      /// <summary>
      /// Sets and gets the value ResultIdValue1.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public string ResultIdValue1
      {
         get
         {
            return _ResultIdValue1;
         }
         set
         {
            if (value != null && value.Length > 32)
            {
               throw new ArgumentException("Max length for ResultIdValue1 is 32");
            }

            _ResultIdValue1 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value ResultIdValue2.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public string ResultIdValue2
      {
         get
         {
            return _ResultIdValue2;
         }
         set
         {
            if (value != null && value.Length > 32)
            {
               throw new ArgumentException("Max length for ResultIdValue2 is 32");
            }

            _ResultIdValue2 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value ResultIdValue3.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public string ResultIdValue3
      {
         get
         {
            return _ResultIdValue3;
         }
         set
         {
            if (value != null && value.Length > 32)
            {
               throw new ArgumentException("Max length for ResultIdValue3 is 32");
            }

            _ResultIdValue3 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Excluded.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public bool Excluded
      {
         get
         {
            return _Excluded;
         }
         set
         {
            _Excluded = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Comment.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public string Comment
      {
         get
         {
            return _Comment;
         }
         set
         {
            if (value != null && value.Length > 512)
            {
               throw new ArgumentException("Max length for Comment is 512");
            }

            _Comment = value;
         }
      }

      /// <summary>
      /// Sets and gets the value TargetWeight.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? TargetWeight
      {
         get
         {
            return _TargetWeight;
         }
         set
         {
            _TargetWeight = value;
         }
      }

      /// <summary>
      /// Sets and gets the value TargetWeightUnit.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? TargetWeightUnit
      {
         get
         {
            return _TargetWeightUnit;
         }
         set
         {
            _TargetWeightUnit = value;
         }
      }

      /// <summary>
      /// Sets and gets the value DisplayUnit.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? DisplayUnit
      {
         get
         {
            return _DisplayUnit;
         }
         set
         {
            _DisplayUnit = value;
         }
      }

      /// <summary>
      /// Sets and gets the value TargetWeightPrecision.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? TargetWeightPrecision
      {
         get
         {
            return _TargetWeightPrecision;
         }
         set
         {
            _TargetWeightPrecision = value;
         }
      }

      /// <summary>
      /// Sets and gets the value LowerTolerance.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? LowerTolerance
      {
         get
         {
            return _LowerTolerance;
         }
         set
         {
            _LowerTolerance = value;
         }
      }

      /// <summary>
      /// Sets and gets the value UpperTolerance.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? UpperTolerance
      {
         get
         {
            return _UpperTolerance;
         }
         set
         {
            _UpperTolerance = value;
         }
      }

      /// <summary>
      /// Sets and gets the value LowerToleranceUnit.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? LowerToleranceUnit
      {
         get
         {
            return _LowerToleranceUnit;
         }
         set
         {
            _LowerToleranceUnit = value;
         }
      }

      /// <summary>
      /// Sets and gets the value UpperToleranceUnit.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? UpperToleranceUnit
      {
         get
         {
            return _UpperToleranceUnit;
         }
         set
         {
            _UpperToleranceUnit = value;
         }
      }

      /// <summary>
      /// Sets and gets the value LowerTolerancePrecision.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? LowerTolerancePrecision
      {
         get
         {
            return _LowerTolerancePrecision;
         }
         set
         {
            _LowerTolerancePrecision = value;
         }
      }

      /// <summary>
      /// Sets and gets the value UpperTolerancePrecision.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? UpperTolerancePrecision
      {
         get
         {
            return _UpperTolerancePrecision;
         }
         set
         {
            _UpperTolerancePrecision = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Decimal1.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? Decimal1
      {
         get
         {
            return _Decimal1;
         }
         set
         {
            _Decimal1 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Decimal2.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? Decimal2
      {
         get
         {
            return _Decimal2;
         }
         set
         {
            _Decimal2 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Decimal3.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? Decimal3
      {
         get
         {
            return _Decimal3;
         }
         set
         {
            _Decimal3 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Decimal4.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? Decimal4
      {
         get
         {
            return _Decimal4;
         }
         set
         {
            _Decimal4 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Decimal5.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public decimal? Decimal5
      {
         get
         {
            return _Decimal5;
         }
         set
         {
            _Decimal5 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Int1.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? Int1
      {
         get
         {
            return _Int1;
         }
         set
         {
            _Int1 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Int2.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? Int2
      {
         get
         {
            return _Int2;
         }
         set
         {
            _Int2 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Int3.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? Int3
      {
         get
         {
            return _Int3;
         }
         set
         {
            _Int3 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Int4.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? Int4
      {
         get
         {
            return _Int4;
         }
         set
         {
            _Int4 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Int5.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? Int5
      {
         get
         {
            return _Int5;
         }
         set
         {
            _Int5 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value String1.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public string String1
      {
         get
         {
            return _String1;
         }
         set
         {
            if (value != null && value.Length > 512)
            {
               throw new ArgumentException("Max length for String1 is 512");
            }

            _String1 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value String2.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public string String2
      {
         get
         {
            return _String2;
         }
         set
         {
            if (value != null && value.Length > 512)
            {
               throw new ArgumentException("Max length for String2 is 512");
            }

            _String2 = value;
         }
      }

      /// <summary>
      /// Sets and gets the value Int6.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public int? Int6
      {
         get
         {
            return _Int6;
         }
         set
         {
            _Int6 = value;
         }
      }

      /// <summary>
      /// Creates a copy of this object. The new object is not part of the database before save.
      /// </summary>
      /// <returns>Copy of this Object</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public object Clone()
      {
         return new ItemEntity
         {
            TaskId = TaskId,
            ItemTemplateId = ItemTemplateId,
            SortOrder = SortOrder,
            CreatedAt = CreatedAt,
            ResultIdValue1 = ResultIdValue1,
            ResultIdValue2 = ResultIdValue2,
            ResultIdValue3 = ResultIdValue3,
            Excluded = Excluded,
            Comment = Comment,
            TargetWeight = TargetWeight,
            TargetWeightUnit = TargetWeightUnit,
            DisplayUnit = DisplayUnit,
            TargetWeightPrecision = TargetWeightPrecision,
            LowerTolerance = LowerTolerance,
            UpperTolerance = UpperTolerance,
            LowerToleranceUnit = LowerToleranceUnit,
            UpperToleranceUnit = UpperToleranceUnit,
            LowerTolerancePrecision = LowerTolerancePrecision,
            UpperTolerancePrecision = UpperTolerancePrecision,
            Decimal1 = Decimal1,
            Decimal2 = Decimal2,
            Decimal3 = Decimal3,
            Decimal4 = Decimal4,
            Decimal5 = Decimal5,
            Int1 = Int1,
            Int2 = Int2,
            Int3 = Int3,
            Int4 = Int4,
            Int5 = Int5,
            String1 = String1,
            String2 = String2,
            Int6 = Int6
         };
      }

      /// <summary>
      /// This is the default constructor 
      /// </summary>
      public ItemEntity()
      {
         CreatedAt = DateTime.UtcNow;
      }

      /// <summary>
      /// Returns true if this Entity is not yet known to the database. This means, it was not retrieved from the database or saved to database yet.
      /// </summary>
      /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      public bool IsNew
      {
         get
         {
            return EntityId == null;
         }
      }
   }
}
