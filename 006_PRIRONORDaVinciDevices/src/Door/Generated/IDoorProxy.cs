namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.MtRpc;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDoorProxy : IProxy
    {
        void MoveRadialDoor(Command command);
        
        void MoveRadialDoor(Command command, Nullable<Int32> millisecondsTimeout);
        
        void MoveLinearDoors(UInt16[] identifierIndex, Byte[] openingWidthInPercent);
        
        void MoveLinearDoors(UInt16[] identifierIndex, Byte[] openingWidthInPercent, Nullable<Int32> millisecondsTimeout);
        
        Status GetCurrentStatus(Identifier identifier);
        
        Status GetCurrentStatus(Identifier identifier, Nullable<Int32> millisecondsTimeout);
        
        Byte GetCurrentOpeningWidth(Identifier identifier);
        
        Byte GetCurrentOpeningWidth(Identifier identifier, Nullable<Int32> millisecondsTimeout);
        
        void SetPushPullOpeningWidth(Identifier identifier, Byte openingWidth);
        
        void SetPushPullOpeningWidth(Identifier identifier, Byte openingWidth, Nullable<Int32> millisecondsTimeout);
        
        void EnablePushPull(Identifier identifier, Boolean enable);
        
        void EnablePushPull(Identifier identifier, Boolean enable, Nullable<Int32> millisecondsTimeout);
        
        Model GetModel();
        
        Model GetModel(Nullable<Int32> millisecondsTimeout);
    }
}
