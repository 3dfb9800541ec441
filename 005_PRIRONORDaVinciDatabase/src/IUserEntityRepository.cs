using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Interface for UserEntityRepository
	/// </summary>
	public interface IUserEntityRepository : IRepository<UserEntity>
	{

		#region Functions

		#region SelectByEntityId

		/// <summary>
		/// Returns a list of UserEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the UserEntity</param>
		/// <returns>List of UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserEntity> SelectByEntityId(long? EntityId);

		/// <summary>
		/// Returns a list of UserEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the UserEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserEntity> SelectByEntityId(long? EntityId, int count);

		#endregion

		#region SelectByUserName

		/// <summary>
		/// Returns a list of UserEntity with matching values
		/// </summary>
		/// <param name="UserName">UserName of the UserEntity</param>
		/// <returns>List of UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserEntity> SelectByUserName(string UserName);

		/// <summary>
		/// Returns a list of UserEntity with matching values
		/// </summary>
		/// <param name="UserName">UserName of the UserEntity</param>
		/// <param name="count">number of returned entities</param>
		/// <returns>List of UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		ICollection<UserEntity> SelectByUserName(string UserName, int count);

		#endregion

		#region DeleteByEntityId

		/// <summary>
		/// Deletes all UserEntity with matching values
		/// </summary>
		/// <param name="EntityId">EntityId of the UserEntity</param>
		/// <returns>Number of deleted UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByEntityId(long EntityId);

		#endregion

		#region DeleteByUserName

		/// <summary>
		/// Deletes all UserEntity with matching values
		/// </summary>
		/// <param name="UserName">UserName of the UserEntity</param>
		/// <returns>Number of deleted UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		int DeleteByUserName(string UserName);

		#endregion

		#region Create

		/// <summary>
		/// Creates a new UserEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		/// <returns>The newly created UserEntity</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		long? Create(
			DateTime? CreatedAt,
			string UserName,
			string FirstName,
			string LastName,
			bool? IsActive,
			byte[] Data1,
			byte[] Data2,
			byte[] Data3,
			int? Language);

		/// <summary>
		/// Creates a new UserEntity based on given values.
		/// To persist the entity you need to call Save method on the same repository.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		void Create(
			long? EntityId,
			DateTime? CreatedAt,
			string UserName,
			string FirstName,
			string LastName,
			bool? IsActive,
			byte[] Data1,
			byte[] Data2,
			byte[] Data3,
			int? Language);

		#endregion

		#endregion
	}
}
