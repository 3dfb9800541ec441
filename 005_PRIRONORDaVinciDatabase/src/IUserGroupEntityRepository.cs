using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for UserGroupEntityRepository
	/// </summary>
	public interface IUserGroupEntityRepository : IRepository<UserGroupEntity>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of UserGroupEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the UserGroupEntity</param>
		/// <returns>List of UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserGroupEntity> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of UserGroupEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the UserGroupEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserGroupEntity> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByUserId

		/// <summary>
		/// Returns a list of UserGroupEntity with matching values
		/// </summary>
		/// <param name="UserId">UserId of the UserGroupEntity</param>
		/// <returns>List of UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserGroupEntity> SelectByUserId(long? UserId);

		/// <summary>
		/// Returns a list of UserGroupEntity with matching values
		/// </summary>
		/// <param name="UserId">UserId of the UserGroupEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserGroupEntity> SelectByUserId(long? UserId, int count);

		#endregion

		#region SelectByGroupId

		/// <summary>
		/// Returns a list of UserGroupEntity with matching values
		/// </summary>
		/// <param name="GroupId">GroupId of the UserGroupEntity</param>
		/// <returns>List of UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserGroupEntity> SelectByGroupId(long? GroupId);

		/// <summary>
		/// Returns a list of UserGroupEntity with matching values
		/// </summary>
		/// <param name="GroupId">GroupId of the UserGroupEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserGroupEntity> SelectByGroupId(long? GroupId, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all UserGroupEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the UserGroupEntity</param>
		/// <returns>Number of deleted UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByUserId

		/// <summary>
		/// Deletes all UserGroupEntity with matching values
		/// </summary>
		/// <param name="UserId">UserId of the UserGroupEntity</param>
		/// <returns>Number of deleted UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByUserId(long UserId);

		#endregion

		#region DeleteByGroupId

		/// <summary>
		/// Deletes all UserGroupEntity with matching values
		/// </summary>
		/// <param name="GroupId">GroupId of the UserGroupEntity</param>
		/// <returns>Number of deleted UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByGroupId(long GroupId);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new UserGroupEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created UserGroupEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			long? UserId,
			long? GroupId,
			DateTime? CreatedAt);

		/// <summary>
		/// Creates a new UserGroupEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			long? UserId,
			long? GroupId,
			DateTime? CreatedAt);

		#endregion

		#endregion
	}
}
