namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.MtRpc;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDoorServer : IServer
    {
        void MoveRadialDoor(Command command);
        
        void MoveLinearDoors(UInt16[] identifierIndex, Byte[] openingWidthInPercent);
        
        Status GetCurrentStatus(Identifier identifier);
        
        Byte GetCurrentOpeningWidth(Identifier identifier);
        
        void SetPushPullOpeningWidth(Identifier identifier, Byte openingWidth);
        
        void EnablePushPull(Identifier identifier, Boolean enable);
        
        Model GetModel();
    }
}
