namespace PRIRONOR.DaVinci.Database
{
	using System;
	
	/// <summary>
	/// This file was generated using the SQLEntityCore Code Generator version 4.1.177.4.
	/// Please do not make changes to this file (it will be overwritten the next time it's generated).
	/// </summary>
	public class ItemTemplateEntity : System.ICloneable
	{
		#region References
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public const string MethodId_Reference = "MethodEntity.EntityId";
		
		#endregion

		#region String max length constants
		/// <summary>
		/// Defines the max length of the ResultIdValue1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public const int ResultIdValue1_Max_Length = 32;
		
		/// <summary>
		/// Defines the max length of the ResultIdValue2 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public const int ResultIdValue2_Max_Length = 32;
		
		/// <summary>
		/// Defines the max length of the ResultIdValue3 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public const int ResultIdValue3_Max_Length = 32;
		
		/// <summary>
		/// Defines the max length of the String1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public const int String1_Max_Length = 512;
		
		/// <summary>
		/// Defines the max length of the String2 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public const int String2_Max_Length = 512;
		
		#endregion

		#region Member variables
		/// <summary>
		/// The EntityId property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private long? _EntityId;

		/// <summary>
		/// The MethodId property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private long _MethodId;

		/// <summary>
		/// The SortOrder property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private long _SortOrder;

		/// <summary>
		/// The CreatedAt property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private System.DateTime _CreatedAt;

		/// <summary>
		/// The Status property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int _Status;

		/// <summary>
		/// The ItemType property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int _ItemType;

		/// <summary>
		/// The ResultIdValue1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private string _ResultIdValue1;

		/// <summary>
		/// The ResultIdValue2 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private string _ResultIdValue2;

		/// <summary>
		/// The ResultIdValue3 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private string _ResultIdValue3;

		/// <summary>
		/// The TargetWeight property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _TargetWeight;

		/// <summary>
		/// The TargetWeightUnit property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _TargetWeightUnit;

		/// <summary>
		/// The DisplayUnit property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int _DisplayUnit;

		/// <summary>
		/// The TargetWeightPrecision property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _TargetWeightPrecision;

		/// <summary>
		/// The LowerTolerance property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _LowerTolerance;

		/// <summary>
		/// The UpperTolerance property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _UpperTolerance;

		/// <summary>
		/// The LowerToleranceUnit property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _LowerToleranceUnit;

		/// <summary>
		/// The UpperToleranceUnit property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _UpperToleranceUnit;

		/// <summary>
		/// The LowerTolerancePrecision property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _LowerTolerancePrecision;

		/// <summary>
		/// The UpperTolerancePrecision property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _UpperTolerancePrecision;

		/// <summary>
		/// The Decimal1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _Decimal1;

		/// <summary>
		/// The Decimal2 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _Decimal2;

		/// <summary>
		/// The Decimal3 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _Decimal3;

		/// <summary>
		/// The Decimal4 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _Decimal4;

		/// <summary>
		/// The Decimal5 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private decimal? _Decimal5;

		/// <summary>
		/// The Int1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int1;

		/// <summary>
		/// The Int2 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int2;

		/// <summary>
		/// The Int3 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int3;

		/// <summary>
		/// The Int4 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int4;

		/// <summary>
		/// The Int5 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int5;

		/// <summary>
		/// The String1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private string _String1;

		/// <summary>
		/// The String2 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private string _String2;

		/// <summary>
		/// The Int6 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int6;

		/// <summary>
		/// The Int7 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int7;

		/// <summary>
		/// The Int8 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int8;

		/// <summary>
		/// The Bool1 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private bool? _Bool1;

		/// <summary>
		/// The Int9 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int9;

		/// <summary>
		/// The Int10 property.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		private int? _Int10;

		#endregion
		
		#region Properties

		/// <summary>
		/// Get the EntityId.
		/// </summary>
		/// <value>The EntityId.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the MethodId.
		/// </summary>
		/// <value>The MethodId.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public long MethodId
		{
			get
			{
				return _MethodId;
			}
			set
			{
				_MethodId = value;
			}
		}
		
		/// <summary>
		/// Get or set the SortOrder.
		/// </summary>
		/// <value>The SortOrder.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the CreatedAt.
		/// </summary>
		/// <value>The CreatedAt.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public System.DateTime CreatedAt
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
		/// Get or set the Status.
		/// </summary>
		/// <value>The Status.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int Status
		{
			get
			{
				return _Status;
			}
			set
			{
				_Status = value;
			}
		}
		
		/// <summary>
		/// Get or set the ItemType.
		/// </summary>
		/// <value>The ItemType.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int ItemType
		{
			get
			{
				return _ItemType;
			}
			set
			{
				_ItemType = value;
			}
		}
		
		/// <summary>
		/// Get or set the ResultIdValue1.
		/// </summary>
		/// <value>The ResultIdValue1.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public string ResultIdValue1
		{
			get
			{
				return _ResultIdValue1;
			}
			set
			{
				if( value != null && value.Length > 32 )
				{
					throw new System.ArgumentException(@"Max length for ResultIdValue1 is 32");
				}
				_ResultIdValue1 = value;
			}
		}
		
		/// <summary>
		/// Get or set the ResultIdValue2.
		/// </summary>
		/// <value>The ResultIdValue2.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public string ResultIdValue2
		{
			get
			{
				return _ResultIdValue2;
			}
			set
			{
				if( value != null && value.Length > 32 )
				{
					throw new System.ArgumentException(@"Max length for ResultIdValue2 is 32");
				}
				_ResultIdValue2 = value;
			}
		}
		
		/// <summary>
		/// Get or set the ResultIdValue3.
		/// </summary>
		/// <value>The ResultIdValue3.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public string ResultIdValue3
		{
			get
			{
				return _ResultIdValue3;
			}
			set
			{
				if( value != null && value.Length > 32 )
				{
					throw new System.ArgumentException(@"Max length for ResultIdValue3 is 32");
				}
				_ResultIdValue3 = value;
			}
		}
		
		/// <summary>
		/// Get or set the TargetWeight.
		/// </summary>
		/// <value>The TargetWeight.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the TargetWeightUnit.
		/// </summary>
		/// <value>The TargetWeightUnit.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the DisplayUnit.
		/// </summary>
		/// <value>The DisplayUnit.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int DisplayUnit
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
		/// Get or set the TargetWeightPrecision.
		/// </summary>
		/// <value>The TargetWeightPrecision.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the LowerTolerance.
		/// </summary>
		/// <value>The LowerTolerance.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the UpperTolerance.
		/// </summary>
		/// <value>The UpperTolerance.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the LowerToleranceUnit.
		/// </summary>
		/// <value>The LowerToleranceUnit.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the UpperToleranceUnit.
		/// </summary>
		/// <value>The UpperToleranceUnit.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the LowerTolerancePrecision.
		/// </summary>
		/// <value>The LowerTolerancePrecision.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the UpperTolerancePrecision.
		/// </summary>
		/// <value>The UpperTolerancePrecision.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Decimal1.
		/// </summary>
		/// <value>The Decimal1.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Decimal2.
		/// </summary>
		/// <value>The Decimal2.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Decimal3.
		/// </summary>
		/// <value>The Decimal3.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Decimal4.
		/// </summary>
		/// <value>The Decimal4.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Decimal5.
		/// </summary>
		/// <value>The Decimal5.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Int1.
		/// </summary>
		/// <value>The Int1.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Int2.
		/// </summary>
		/// <value>The Int2.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Int3.
		/// </summary>
		/// <value>The Int3.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Int4.
		/// </summary>
		/// <value>The Int4.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Int5.
		/// </summary>
		/// <value>The Int5.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the String1.
		/// </summary>
		/// <value>The String1.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public string String1
		{
			get
			{
				return _String1;
			}
			set
			{
				if( value != null && value.Length > 512 )
				{
					throw new System.ArgumentException(@"Max length for String1 is 512");
				}
				_String1 = value;
			}
		}
		
		/// <summary>
		/// Get or set the String2.
		/// </summary>
		/// <value>The String2.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public string String2
		{
			get
			{
				return _String2;
			}
			set
			{
				if( value != null && value.Length > 512 )
				{
					throw new System.ArgumentException(@"Max length for String2 is 512");
				}
				_String2 = value;
			}
		}
		
		/// <summary>
		/// Get or set the Int6.
		/// </summary>
		/// <value>The Int6.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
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
		/// Get or set the Int7.
		/// </summary>
		/// <value>The Int7.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int? Int7
		{
			get
			{
				return _Int7;
			}
			set
			{
				_Int7 = value;
			}
		}
		
		/// <summary>
		/// Get or set the Int8.
		/// </summary>
		/// <value>The Int8.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int? Int8
		{
			get
			{
				return _Int8;
			}
			set
			{
				_Int8 = value;
			}
		}
		
		/// <summary>
		/// Get or set the Bool1.
		/// </summary>
		/// <value>The Bool1.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public bool? Bool1
		{
			get
			{
				return _Bool1;
			}
			set
			{
				_Bool1 = value;
			}
		}
		
		/// <summary>
		/// Get or set the Int9.
		/// </summary>
		/// <value>The Int9.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int? Int9
		{
			get
			{
				return _Int9;
			}
			set
			{
				_Int9 = value;
			}
		}
		
		/// <summary>
		/// Get or set the Int10.
		/// </summary>
		/// <value>The Int10.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public int? Int10
		{
			get
			{
				return _Int10;
			}
			set
			{
				_Int10 = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Member of the ICloneable interface.
		/// </summary>
		/// <returns></returns>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public object Clone()
		{
			return new ItemTemplateEntity()
			{
			MethodId = this.MethodId,
			SortOrder = this.SortOrder,
			CreatedAt = this.CreatedAt,
			Status = this.Status,
			ItemType = this.ItemType,
			ResultIdValue1 = this.ResultIdValue1,
			ResultIdValue2 = this.ResultIdValue2,
			ResultIdValue3 = this.ResultIdValue3,
			TargetWeight = this.TargetWeight,
			TargetWeightUnit = this.TargetWeightUnit,
			DisplayUnit = this.DisplayUnit,
			TargetWeightPrecision = this.TargetWeightPrecision,
			LowerTolerance = this.LowerTolerance,
			UpperTolerance = this.UpperTolerance,
			LowerToleranceUnit = this.LowerToleranceUnit,
			UpperToleranceUnit = this.UpperToleranceUnit,
			LowerTolerancePrecision = this.LowerTolerancePrecision,
			UpperTolerancePrecision = this.UpperTolerancePrecision,
			Decimal1 = this.Decimal1,
			Decimal2 = this.Decimal2,
			Decimal3 = this.Decimal3,
			Decimal4 = this.Decimal4,
			Decimal5 = this.Decimal5,
			Int1 = this.Int1,
			Int2 = this.Int2,
			Int3 = this.Int3,
			Int4 = this.Int4,
			Int5 = this.Int5,
			String1 = this.String1,
			String2 = this.String2,
			Int6 = this.Int6,
			Int7 = this.Int7,
			Int8 = this.Int8,
			Bool1 = this.Bool1,
			Int9 = this.Int9,
			Int10 = this.Int10,
			};
		}

		/// <summary>
		/// Determine if this is a new object (not yet persisted to database). 
		/// </summary>
		/// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4" )]
		public bool IsNew
		{
			get
			{
				return !this.EntityId.HasValue;
			}
		}
		#endregion


		#region Default Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ItemTemplateEntity()
		{
			CreatedAt = System.DateTime.UtcNow;
		}
		#endregion
	}
}
