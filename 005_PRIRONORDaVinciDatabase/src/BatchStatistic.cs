using System;
using PRIRONOR.Spectra.Core;
using PRIRONOR.Spectra.Database;
using System.Data.Common;

namespace PRIRONOR.DaVinci.Database
{
	#region BatchStatistic class

	public class BatchStatistic : ICloneable
	{
		#region Members

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _EntityId;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private global::System.DateTime _CreatedAt;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private global::System.Int64 _MethodGroup;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private global::System.Int64 _BatchNr;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private global::System.Int64 _NumberOfUsedResults;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private global::System.Int64 _TaskCount;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.DateTime> _StartDate;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.DateTime> _EndDate;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Minimum;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Maximum;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _TotalSum;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _DeltaSum;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _DeltaSquareSum;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _FirstWeight;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _SmallestPrecision;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveUpperTolerance;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveFirstUpperTolerance2;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveFirstUpperTolerance1;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveNominal4;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveNominal3;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveNominal2;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberAboveNominal1;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowNominal1;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowNominal2;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowNominal3;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowNominal4;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowFirstLowerTolerance1;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowFirstLowerTolerance2;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Int64> _NumberBelowLowerTolerance;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task1Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task2Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task3Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task4Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task5Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task6Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task7Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task8Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task9Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task10Average;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task1Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task2Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task3Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task4Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task5Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task6Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task7Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task8Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task9Range;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		private Nullable<global::System.Decimal> _Task10Range;

		#endregion //Members


		#region Properties

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> EntityId
		{
			get { return _EntityId; }
			internal set { _EntityId = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		global::System.DateTime CreatedAt
		{
			get { return _CreatedAt; }
			set { _CreatedAt = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		global::System.Int64 MethodGroup
		{
			get { return _MethodGroup; }
			set { _MethodGroup = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		global::System.Int64 BatchNr
		{
			get { return _BatchNr; }
			set { _BatchNr = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		global::System.Int64 NumberOfUsedResults
		{
			get { return _NumberOfUsedResults; }
			set { _NumberOfUsedResults = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		global::System.Int64 TaskCount
		{
			get { return _TaskCount; }
			set { _TaskCount = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.DateTime> StartDate
		{
			get { return _StartDate; }
			set { _StartDate = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.DateTime> EndDate
		{
			get { return _EndDate; }
			set { _EndDate = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Minimum
		{
			get { return _Minimum; }
			set { _Minimum = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Maximum
		{
			get { return _Maximum; }
			set { _Maximum = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> TotalSum
		{
			get { return _TotalSum; }
			set { _TotalSum = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> DeltaSum
		{
			get { return _DeltaSum; }
			set { _DeltaSum = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> DeltaSquareSum
		{
			get { return _DeltaSquareSum; }
			set { _DeltaSquareSum = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> FirstWeight
		{
			get { return _FirstWeight; }
			set { _FirstWeight = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> SmallestPrecision
		{
			get { return _SmallestPrecision; }
			set { _SmallestPrecision = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveUpperTolerance
		{
			get { return _NumberAboveUpperTolerance; }
			set { _NumberAboveUpperTolerance = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveFirstUpperTolerance2
		{
			get { return _NumberAboveFirstUpperTolerance2; }
			set { _NumberAboveFirstUpperTolerance2 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveFirstUpperTolerance1
		{
			get { return _NumberAboveFirstUpperTolerance1; }
			set { _NumberAboveFirstUpperTolerance1 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveNominal4
		{
			get { return _NumberAboveNominal4; }
			set { _NumberAboveNominal4 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveNominal3
		{
			get { return _NumberAboveNominal3; }
			set { _NumberAboveNominal3 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveNominal2
		{
			get { return _NumberAboveNominal2; }
			set { _NumberAboveNominal2 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberAboveNominal1
		{
			get { return _NumberAboveNominal1; }
			set { _NumberAboveNominal1 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowNominal1
		{
			get { return _NumberBelowNominal1; }
			set { _NumberBelowNominal1 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowNominal2
		{
			get { return _NumberBelowNominal2; }
			set { _NumberBelowNominal2 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowNominal3
		{
			get { return _NumberBelowNominal3; }
			set { _NumberBelowNominal3 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowNominal4
		{
			get { return _NumberBelowNominal4; }
			set { _NumberBelowNominal4 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowFirstLowerTolerance1
		{
			get { return _NumberBelowFirstLowerTolerance1; }
			set { _NumberBelowFirstLowerTolerance1 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowFirstLowerTolerance2
		{
			get { return _NumberBelowFirstLowerTolerance2; }
			set { _NumberBelowFirstLowerTolerance2 = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Int64> NumberBelowLowerTolerance
		{
			get { return _NumberBelowLowerTolerance; }
			set { _NumberBelowLowerTolerance = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task1Average
		{
			get { return _Task1Average; }
			set { _Task1Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task2Average
		{
			get { return _Task2Average; }
			set { _Task2Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task3Average
		{
			get { return _Task3Average; }
			set { _Task3Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task4Average
		{
			get { return _Task4Average; }
			set { _Task4Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task5Average
		{
			get { return _Task5Average; }
			set { _Task5Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task6Average
		{
			get { return _Task6Average; }
			set { _Task6Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task7Average
		{
			get { return _Task7Average; }
			set { _Task7Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task8Average
		{
			get { return _Task8Average; }
			set { _Task8Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task9Average
		{
			get { return _Task9Average; }
			set { _Task9Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task10Average
		{
			get { return _Task10Average; }
			set { _Task10Average = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task1Range
		{
			get { return _Task1Range; }
			set { _Task1Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task2Range
		{
			get { return _Task2Range; }
			set { _Task2Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task3Range
		{
			get { return _Task3Range; }
			set { _Task3Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task4Range
		{
			get { return _Task4Range; }
			set { _Task4Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task5Range
		{
			get { return _Task5Range; }
			set { _Task5Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task6Range
		{
			get { return _Task6Range; }
			set { _Task6Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task7Range
		{
			get { return _Task7Range; }
			set { _Task7Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task8Range
		{
			get { return _Task8Range; }
			set { _Task8Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task9Range
		{
			get { return _Task9Range; }
			set { _Task9Range = value; }
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		Nullable<global::System.Decimal> Task10Range
		{
			get { return _Task10Range; }
			set { _Task10Range = value; }
		}

		#endregion //Properties


		#region ICloneable Members

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		object Clone()
		{
			BatchStatistic newObject = new BatchStatistic();
			// Assign all values to the new instance //
			newObject.CreatedAt = this.CreatedAt;
			newObject.MethodGroup = this.MethodGroup;
			newObject.BatchNr = this.BatchNr;
			newObject.NumberOfUsedResults = this.NumberOfUsedResults;
			newObject.TaskCount = this.TaskCount;
			newObject.StartDate = this.StartDate;
			newObject.EndDate = this.EndDate;
			newObject.Minimum = this.Minimum;
			newObject.Maximum = this.Maximum;
			newObject.TotalSum = this.TotalSum;
			newObject.DeltaSum = this.DeltaSum;
			newObject.DeltaSquareSum = this.DeltaSquareSum;
			newObject.FirstWeight = this.FirstWeight;
			newObject.SmallestPrecision = this.SmallestPrecision;
			newObject.NumberAboveUpperTolerance = this.NumberAboveUpperTolerance;
			newObject.NumberAboveFirstUpperTolerance2 = this.NumberAboveFirstUpperTolerance2;
			newObject.NumberAboveFirstUpperTolerance1 = this.NumberAboveFirstUpperTolerance1;
			newObject.NumberAboveNominal4 = this.NumberAboveNominal4;
			newObject.NumberAboveNominal3 = this.NumberAboveNominal3;
			newObject.NumberAboveNominal2 = this.NumberAboveNominal2;
			newObject.NumberAboveNominal1 = this.NumberAboveNominal1;
			newObject.NumberBelowNominal1 = this.NumberBelowNominal1;
			newObject.NumberBelowNominal2 = this.NumberBelowNominal2;
			newObject.NumberBelowNominal3 = this.NumberBelowNominal3;
			newObject.NumberBelowNominal4 = this.NumberBelowNominal4;
			newObject.NumberBelowFirstLowerTolerance1 = this.NumberBelowFirstLowerTolerance1;
			newObject.NumberBelowFirstLowerTolerance2 = this.NumberBelowFirstLowerTolerance2;
			newObject.NumberBelowLowerTolerance = this.NumberBelowLowerTolerance;
			newObject.Task1Average = this.Task1Average;
			newObject.Task2Average = this.Task2Average;
			newObject.Task3Average = this.Task3Average;
			newObject.Task4Average = this.Task4Average;
			newObject.Task5Average = this.Task5Average;
			newObject.Task6Average = this.Task6Average;
			newObject.Task7Average = this.Task7Average;
			newObject.Task8Average = this.Task8Average;
			newObject.Task9Average = this.Task9Average;
			newObject.Task10Average = this.Task10Average;
			newObject.Task1Range = this.Task1Range;
			newObject.Task2Range = this.Task2Range;
			newObject.Task3Range = this.Task3Range;
			newObject.Task4Range = this.Task4Range;
			newObject.Task5Range = this.Task5Range;
			newObject.Task6Range = this.Task6Range;
			newObject.Task7Range = this.Task7Range;
			newObject.Task8Range = this.Task8Range;
			newObject.Task9Range = this.Task9Range;
			newObject.Task10Range = this.Task10Range;
			return (newObject);

		}

		#endregion

		#region IsNew methods

		[System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public
		bool IsNew
		{
			get { return (!this.EntityId.HasValue); }
		}

		#endregion		
	}

	#endregion // BatchStatistic
}
