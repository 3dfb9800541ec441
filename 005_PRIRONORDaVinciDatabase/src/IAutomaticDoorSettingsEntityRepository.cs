using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface IAutomaticDoorSettingsEntityRepository : PRIRONOR.Spectra.Database.IRepository<AutomaticDoorSettingsEntity> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AutomaticDoorSettingsEntity> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AutomaticDoorSettingsEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
 
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AutomaticDoorSettingsEntity> SelectByUserId(System.Nullable<long> UserId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<AutomaticDoorSettingsEntity> SelectByUserId(System.Nullable<long> UserId, int count);
 
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);
        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByUserId(long UserId);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<long> UserId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> SettingsType, System.Nullable<int> InnerDoorAutomationAperture, System.Nullable<int> DoorMode, System.Nullable<int> DoorAutomationAperture, System.Nullable<int> DoorKeyLeftAction, System.Nullable<int> DoorKeyRightAction, System.Nullable<int> DoorKeySmartViewAction, System.Nullable<int> SmartSensLeftAction, System.Nullable<int> SmartSensRightAction, System.Nullable<int> DevicesAction, System.Nullable<int> TareZeroResultAction);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<long> UserId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> SettingsType, System.Nullable<int> InnerDoorAutomationAperture, System.Nullable<int> DoorMode, System.Nullable<int> DoorAutomationAperture, System.Nullable<int> DoorKeyLeftAction, System.Nullable<int> DoorKeyRightAction, System.Nullable<int> DoorKeySmartViewAction, System.Nullable<int> SmartSensLeftAction, System.Nullable<int> SmartSensRightAction, System.Nullable<int> DevicesAction, System.Nullable<int> TareZeroResultAction);
    }
}
