using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for SystemSettingsEntityRepository
	/// </summary>
	public interface ISystemSettingsEntityRepository : IRepository<SystemSettingsEntity>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of SystemSettingsEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the SystemSettingsEntity</param>
		/// <returns>List of SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<SystemSettingsEntity> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of SystemSettingsEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the SystemSettingsEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<SystemSettingsEntity> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByKey

		/// <summary>
		/// Returns a list of SystemSettingsEntity with matching values
		/// </summary>
		/// <param name="Key">Key of the SystemSettingsEntity</param>
		/// <returns>List of SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<SystemSettingsEntity> SelectByKey(string Key);

		/// <summary>
		/// Returns a list of SystemSettingsEntity with matching values
		/// </summary>
		/// <param name="Key">Key of the SystemSettingsEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<SystemSettingsEntity> SelectByKey(string Key, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all SystemSettingsEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the SystemSettingsEntity</param>
		/// <returns>Number of deleted SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByKey

		/// <summary>
		/// Deletes all SystemSettingsEntity with matching values
		/// </summary>
		/// <param name="Key">Key of the SystemSettingsEntity</param>
		/// <returns>Number of deleted SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByKey(string Key);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new SystemSettingsEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created SystemSettingsEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			DateTime? CreatedAt,
			string Key,
			string Value);

		/// <summary>
		/// Creates a new SystemSettingsEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			DateTime? CreatedAt,
			string Key,
			string Value);

		#endregion

		#endregion
	}
}
