using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Interface for SoftwareHistoryRepository
   /// </summary>
   public interface ISoftwareHistoryRepository : IRepository<SoftwareHistory>
   {

      #region Functions

      #region SelectByEntityId

      /// <summary>
      /// Returns a list of SoftwareHistory with matching values
      /// </summary>
      /// <param name="EntityId">EntityId of the SoftwareHistory</param>
      /// <returns>List of SoftwareHistory</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<SoftwareHistory> SelectByEntityId(long? EntityId);

      /// <summary>
      /// Returns a list of SoftwareHistory with matching values
      /// </summary>
      /// <param name="EntityId">EntityId of the SoftwareHistory</param>
      /// <param name="count">number of returned entities</param>
      /// <returns>List of SoftwareHistory</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      ICollection<SoftwareHistory> SelectByEntityId(long? EntityId, int count);

      #endregion

      #region DeleteByEntityId

      /// <summary>
      /// Deletes all SoftwareHistory with matching values
      /// </summary>
      /// <param name="EntityId">EntityId of the SoftwareHistory</param>
      /// <returns>Number of deleted SoftwareHistory</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      int DeleteByEntityId(long EntityId);

      #endregion

      #region Create

      /// <summary>
      /// Creates a new SoftwareHistory based on given values.
      /// To persist the entity you need to call Save method on the same repository.
      /// </summary>
      /// <returns>The newly created SoftwareHistory</returns>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      long? Create(
         DateTime? CreatedAt,
         string Name,
         string Number,
         string Version,
         string UserName,
         int? Mode,
         string HardwareId);

      /// <summary>
      /// Creates a new SoftwareHistory based on given values.
      /// To persist the entity you need to call Save method on the same repository.
      /// </summary>
      [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
      void Create(
         long? EntityId,
         DateTime? CreatedAt,
         string Name,
         string Number,
         string Version,
         string UserName,
         int? Mode,
         string HardwareId);

      #endregion

      #endregion
   }
}
