using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for TypeDataEntityRepository
	/// </summary>
	public interface ITypeDataEntityRepository : IRepository<TypeDataEntity>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of TypeDataEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TypeDataEntity</param>
		/// <returns>List of TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TypeDataEntity> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of TypeDataEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TypeDataEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TypeDataEntity> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByKey

		/// <summary>
		/// Returns a list of TypeDataEntity with matching values
		/// </summary>
		/// <param name="Key">Key of the TypeDataEntity</param>
		/// <returns>List of TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TypeDataEntity> SelectByKey(string Key);

		/// <summary>
		/// Returns a list of TypeDataEntity with matching values
		/// </summary>
		/// <param name="Key">Key of the TypeDataEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<TypeDataEntity> SelectByKey(string Key, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all TypeDataEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the TypeDataEntity</param>
		/// <returns>Number of deleted TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByKey

		/// <summary>
		/// Deletes all TypeDataEntity with matching values
		/// </summary>
		/// <param name="Key">Key of the TypeDataEntity</param>
		/// <returns>Number of deleted TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByKey(string Key);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new TypeDataEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created TypeDataEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			string Key,
			string Value,
			DateTime? CreatedAt);

		/// <summary>
		/// Creates a new TypeDataEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			string Key,
			string Value,
			DateTime? CreatedAt);

		#endregion

		#endregion
	}
}
