using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Interface for TaskEntityRepository
   /// </summary>
   public interface ITaskEntityRepository : IRepository<TaskEntity>
   {

      #region Functions

      #region SelectByEntityId

      /// <summary>
      /// Returns a list of TaskEntity with matching values
      /// </summary>
      /// <param name="EntityId">EntityId of the TaskEntity</param>
      /// <returns>List of TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<TaskEntity> SelectByEntityId(long? EntityId);

      /// <summary>
      /// Returns a list of TaskEntity with matching values
      /// </summary>
      /// <param name="EntityId">EntityId of the TaskEntity</param>
      /// <param name="count">number of returned entities</param>
      /// <returns>List of TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<TaskEntity> SelectByEntityId(long? EntityId, int count);

      #endregion

      #region SelectByMethodId

      /// <summary>
      /// Returns a list of TaskEntity with matching values
      /// </summary>
      /// <param name="MethodId">MethodId of the TaskEntity</param>
      /// <returns>List of TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<TaskEntity> SelectByMethodId(long? MethodId);

      /// <summary>
      /// Returns a list of TaskEntity with matching values
      /// </summary>
      /// <param name="MethodId">MethodId of the TaskEntity</param>
      /// <param name="count">number of returned entities</param>
      /// <returns>List of TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<TaskEntity> SelectByMethodId(long? MethodId, int count);

      #endregion

      #region SelectByStatus

      /// <summary>
      /// Returns a list of TaskEntity with matching values
      /// </summary>
      /// <param name="Status">Status of the TaskEntity</param>
      /// <returns>List of TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<TaskEntity> SelectByStatus(int? Status);

      /// <summary>
      /// Returns a list of TaskEntity with matching values
      /// </summary>
      /// <param name="Status">Status of the TaskEntity</param>
      /// <param name="count">number of returned entities</param>
      /// <returns>List of TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<TaskEntity> SelectByStatus(int? Status, int count);

      #endregion

      #region DeleteByEntityId

      /// <summary>
      /// Deletes all TaskEntity with matching values
      /// </summary>
      /// <param name="EntityId">EntityId of the TaskEntity</param>
      /// <returns>Number of deleted TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      int DeleteByEntityId(long EntityId);

      #endregion

      #region DeleteByMethodId

      /// <summary>
      /// Deletes all TaskEntity with matching values
      /// </summary>
      /// <param name="MethodId">MethodId of the TaskEntity</param>
      /// <returns>Number of deleted TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      int DeleteByMethodId(long MethodId);

      #endregion

      #region DeleteByStatus

      /// <summary>
      /// Deletes all TaskEntity with matching values
      /// </summary>
      /// <param name="Status">Status of the TaskEntity</param>
      /// <returns>Number of deleted TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      int DeleteByStatus(int Status);

      #endregion

      #region Create

      /// <summary>
      /// Creates a new TaskEntity based on given values.
      /// To persist the entity you need to call Save method on the same repository.
      /// </summary>
      /// <returns>The newly created TaskEntity</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      long? Create(
         long? MethodId,
         long? SortOrder,
         DateTime? CreatedAt,
         string CreatedBy,
         int? Status,
         string TaskIdValue1,
         string TaskIdValue2,
         string TaskIdValue3,
         int? Int1,
         DateTime? Date1,
         DateTime? Date2,
         int? Int2,
         decimal? Decimal1,
         int? Int3,
         decimal? Decimal2,
         string String1,
         decimal? Decimal3);

      /// <summary>
      /// Creates a new TaskEntity based on given values.
      /// To persist the entity you need to call Save method on the same repository.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      void Create(
         long? EntityId,
         long? MethodId,
         long? SortOrder,
         DateTime? CreatedAt,
         string CreatedBy,
         int? Status,
         string TaskIdValue1,
         string TaskIdValue2,
         string TaskIdValue3,
         int? Int1,
         DateTime? Date1,
         DateTime? Date2,
         int? Int2,
         decimal? Decimal1,
         int? Int3,
         decimal? Decimal2,
         string String1,
         decimal? Decimal3);

      #endregion

      /// <summary>
      /// Deletes all TaskEntity with the same MethodGroup.
      /// </summary>
      int DeleteByMethodGroup(long methodGroup);
      
      #endregion
   }
}
