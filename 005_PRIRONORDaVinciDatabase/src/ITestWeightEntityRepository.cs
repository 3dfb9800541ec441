using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for TestWeightEntityRepository
	/// </summary>
	public interface ITestWeightEntityRepository : IRepository<TestWeightEntity>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of TestWeightEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TestWeightEntity</param>
		/// <returns>List of TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new ICollection<TestWeightEntity> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of TestWeightEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TestWeightEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new ICollection<TestWeightEntity> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByName

		/// <summary>
		/// Returns a list of TestWeightEntity with matching values
		/// </summary>
		/// <param name="Name">Name of the TestWeightEntity</param>
		/// <returns>List of TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TestWeightEntity> SelectByName(string Name);

		/// <summary>
		/// Returns a list of TestWeightEntity with matching values
		/// </summary>
		/// <param name="Name">Name of the TestWeightEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TestWeightEntity> SelectByName(string Name, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all TestWeightEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TestWeightEntity</param>
		/// <returns>Number of deleted TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByName

		/// <summary>
		/// Deletes all TestWeightEntity with matching values
		/// </summary>
		/// <param name="Name">Name of the TestWeightEntity</param>
		/// <returns>Number of deleted TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByName(string Name);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new TestWeightEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created TestWeightEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			long? SortOrder,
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
			int? Revision,
			Guid? ExternalId,
			Guid? ModificationId,
			int? NominalWeightPrecision,
			int? ActualWeightPrecision);

		/// <summary>
		/// Creates a new TestWeightEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			long? SortOrder,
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
			int? Revision,
			Guid? ExternalId,
			Guid? ModificationId,
			int? NominalWeightPrecision,
			int? ActualWeightPrecision);

		#endregion

		#endregion
	}
}
