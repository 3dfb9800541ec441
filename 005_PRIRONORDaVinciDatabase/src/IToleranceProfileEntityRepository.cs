using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for ToleranceProfileEntityRepository
	/// </summary>
	public interface IToleranceProfileEntityRepository : IRepository<ToleranceProfileEntity>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the ToleranceProfileEntity</param>
		/// <returns>List of ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new ICollection<ToleranceProfileEntity> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the ToleranceProfileEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new ICollection<ToleranceProfileEntity> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByCalibrationId

		/// <summary>
		/// Returns a list of ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="CalibrationId">CalibrationId of the ToleranceProfileEntity</param>
		/// <returns>List of ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ToleranceProfileEntity> SelectByCalibrationId(long? CalibrationId);

		/// <summary>
		/// Returns a list of ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="CalibrationId">CalibrationId of the ToleranceProfileEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ToleranceProfileEntity> SelectByCalibrationId(long? CalibrationId, int count);

		#endregion

		#region SelectByName

		/// <summary>
		/// Returns a list of ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="Name">Name of the ToleranceProfileEntity</param>
		/// <returns>List of ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ToleranceProfileEntity> SelectByName(string Name);

		/// <summary>
		/// Returns a list of ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="Name">Name of the ToleranceProfileEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<ToleranceProfileEntity> SelectByName(string Name, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the ToleranceProfileEntity</param>
		/// <returns>Number of deleted ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		new int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByCalibrationId

		/// <summary>
		/// Deletes all ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="CalibrationId">CalibrationId of the ToleranceProfileEntity</param>
		/// <returns>Number of deleted ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByCalibrationId(long CalibrationId);

		#endregion

		#region DeleteByName

		/// <summary>
		/// Deletes all ToleranceProfileEntity with matching values
		/// </summary>
		/// <param name="Name">Name of the ToleranceProfileEntity</param>
		/// <returns>Number of deleted ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByName(string Name);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new ToleranceProfileEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created ToleranceProfileEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			long? CalibrationId,
			long? SortOrder,
			DateTime? CreatedAt,
			string Name,
			Guid? ExternalId,
			Guid? ModificationId,
			int? IndicatorColor,
			string IndicatorText,
			int? AllowedUnits,
			bool? IsDefault,
			bool? IsExternalModified,
			bool? IsGWPTest,
			int? EnvironmentMode,
			int? WeighingMode,
			int? ValueReleaseMode,
			int? Readability,
			bool? ZeroDriftCompensation,
			int? MW_Type,
			string MW_CertificateId,
			decimal? MW_WeighingTolerance,
			int? MW_WeighingTolerancePrecision,
			decimal? MW_SafetyFactor,
			int? MW_SafetyFactorPrecision,
			decimal? MW_ExpansionFactor,
			decimal? MW_TareWeight1,
			int? MW_TareWeightPrecision1,
			int? MW_TareWeightUnit1,
			decimal? MW_SmallestNetWeight1,
			int? MW_SmallestNetWeightPrecision1,
			int? MW_SmallestNetWeightUnit1,
			decimal? MW_TareWeight2,
			int? MW_TareWeightPrecision2,
			int? MW_TareWeightUnit2,
			decimal? MW_SmallestNetWeight2,
			int? MW_SmallestNetWeightPrecision2,
			int? MW_SmallestNetWeightUnit2,
			decimal? MW_TareWeight3,
			int? MW_TareWeightPrecision3,
			int? MW_TareWeightUnit3,
			decimal? MW_SmallestNetWeight3,
			int? MW_SmallestNetWeightPrecision3,
			int? MW_SmallestNetWeightUnit3);

		/// <summary>
		/// Creates a new ToleranceProfileEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			long? CalibrationId,
			long? SortOrder,
			DateTime? CreatedAt,
			string Name,
			Guid? ExternalId,
			Guid? ModificationId,
			int? IndicatorColor,
			string IndicatorText,
			int? AllowedUnits,
			bool? IsDefault,
			bool? IsExternalModified,
			bool? IsGWPTest,
			int? EnvironmentMode,
			int? WeighingMode,
			int? ValueReleaseMode,
			int? Readability,
			bool? ZeroDriftCompensation,
			int? MW_Type,
			string MW_CertificateId,
			decimal? MW_WeighingTolerance,
			int? MW_WeighingTolerancePrecision,
			decimal? MW_SafetyFactor,
			int? MW_SafetyFactorPrecision,
			decimal? MW_ExpansionFactor,
			decimal? MW_TareWeight1,
			int? MW_TareWeightPrecision1,
			int? MW_TareWeightUnit1,
			decimal? MW_SmallestNetWeight1,
			int? MW_SmallestNetWeightPrecision1,
			int? MW_SmallestNetWeightUnit1,
			decimal? MW_TareWeight2,
			int? MW_TareWeightPrecision2,
			int? MW_TareWeightUnit2,
			decimal? MW_SmallestNetWeight2,
			int? MW_SmallestNetWeightPrecision2,
			int? MW_SmallestNetWeightUnit2,
			decimal? MW_TareWeight3,
			int? MW_TareWeightPrecision3,
			int? MW_TareWeightUnit3,
			decimal? MW_SmallestNetWeight3,
			int? MW_SmallestNetWeightPrecision3,
			int? MW_SmallestNetWeightUnit3);

		#endregion

		#endregion
	}
}
