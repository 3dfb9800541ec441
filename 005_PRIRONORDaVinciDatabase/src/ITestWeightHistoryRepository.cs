using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for TestWeightHistoryRepository
	/// </summary>
	public interface ITestWeightHistoryRepository : IRepository<TestWeightHistory>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of TestWeightHistory with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TestWeightHistory</param>
		/// <returns>List of TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new ICollection<TestWeightHistory> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of TestWeightHistory with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TestWeightHistory</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new ICollection<TestWeightHistory> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByOriginalId

		/// <summary>
		/// Returns a list of TestWeightHistory with matching values
		/// </summary>
		/// <param name="OriginalId">OriginalId of the TestWeightHistory</param>
		/// <returns>List of TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TestWeightHistory> SelectByOriginalId(long? OriginalId);

		/// <summary>
		/// Returns a list of TestWeightHistory with matching values
		/// </summary>
		/// <param name="OriginalId">OriginalId of the TestWeightHistory</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TestWeightHistory> SelectByOriginalId(long? OriginalId, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all TestWeightHistory with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TestWeightHistory</param>
		/// <returns>Number of deleted TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByOriginalId

		/// <summary>
		/// Deletes all TestWeightHistory with matching values
		/// </summary>
		/// <param name="OriginalId">OriginalId of the TestWeightHistory</param>
		/// <returns>Number of deleted TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByOriginalId(long OriginalId);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new TestWeightHistory based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created TestWeightHistory</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			long? OriginalId,
			long? OriginalRevision,
			DateTime? CreatedAt,
			string Name,
			int? WeightClass,
			decimal? NominalWeight,
			int? NominalWeightUnit,
			decimal? ActualWeight,
			int? ActualWeightUnit,
			string WeightId,
			string WeightSetId,
			string CertificateId,
			DateTime? CertificateDate,
			DateTime? NextCalibrationDate,
			Guid? ExternalId,
			Guid? ModificationId,
			int? NominalWeightPrecision,
			int? ActualWeightPrecision,
			string DosingHeadId,
			string DosingHeadType,
			bool? IsCombinedWeight);

		/// <summary>
		/// Creates a new TestWeightHistory based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			long? OriginalId,
			long? OriginalRevision,
			DateTime? CreatedAt,
			string Name,
			int? WeightClass,
			decimal? NominalWeight,
			int? NominalWeightUnit,
			decimal? ActualWeight,
			int? ActualWeightUnit,
			string WeightId,
			string WeightSetId,
			string CertificateId,
			DateTime? CertificateDate,
			DateTime? NextCalibrationDate,
			Guid? ExternalId,
			Guid? ModificationId,
			int? NominalWeightPrecision,
			int? ActualWeightPrecision,
			string DosingHeadId,
			string DosingHeadType,
			bool? IsCombinedWeight);

		#endregion

		#endregion
		long SelectMaxOriginalId();
		long SelectMaxCombinedWeightOriginalId();
		ICollection<TestWeightHistory> SelectByModificationId(Guid modificationId);
	}
}
