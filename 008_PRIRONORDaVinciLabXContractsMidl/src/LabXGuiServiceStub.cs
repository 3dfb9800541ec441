namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXGuiServiceStub : StubBase<ILabXGuiServiceServer>, ILabXGuiServiceStub
    {
        
        public const Int32 LabXGuiServiceMtu = 53988828;

        public const short LabXGuiServiceInterfaceId = 2;

        public const byte LabXGuiServiceInterfaceVersion = 0;

        private const byte ShowLoginScreenProcedureIndex = 0;

        private const byte ShowHomeScreenProcedureIndex = 1;

        private const byte ShowContentDialogProcedureIndex = 2;

        private const byte ShowMessageScreenProcedureIndex = 3;

        private const byte ShowWeighingScreenProcedureIndex = 4;

        private const byte ShowInputScreenProcedureIndex = 5;

        private const byte UpdateTopOrRightFlyInScreenProcedureIndex = 6;

        private const byte UpdateLeftFlyInScreenProcedureIndex = 7;

        private const byte SetTaskStateProcedureIndex = 8;

        private const byte SetFlyInStateProcedureIndex = 9;

        private const byte SetHardKeyProcedureIndex = 10;

        private const byte SetSmartTracProcedureIndex = 11;

        private const byte DisplaySystemStateProcedureIndex = 12;

        private const byte ShowTestExecutionUIProcedureIndex = 13;

        private const byte SetUserInactivityDetectionTimeProcedureIndex = 14;

        private const byte ShowInclinometerWizardProcedureIndex = 15;

        private const byte ShowPnPDeviceWizardProcedureIndex = 16;

        private const byte ShowBalanceInfoScreenProcedureIndex = 17;

        private const byte ShowSettingsScreenProcedureIndex = 18;

        private const byte ShowAdjustmentExecutionUIProcedureIndex = 19;

        private const byte SetSmartViewProcedureIndex = 20;

        private const byte ShowContainerScreenProcedureIndex = 21;

        private const byte BeepProcedureIndex = 22;

        private const byte CancelDaVinciScreenProcedureIndex = 23;

        private const byte ShowDosingExecutionUIProcedureIndex = 24;

        private const byte ShowManualOperationScreenProcedureIndex = 25;

        private const byte ShowDosingPositionUIProcedureIndex = 26;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private static readonly System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> ShowMessageScreenRequestHierarchyFactories;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private static readonly System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> ShowLabXWindowRequestBaseHierarchyFactories;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private static readonly System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> ShowContainerScreenRequestHierarchyFactories;

        static LabXGuiServiceStub()
        {
            System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> showMessageScreenRequestFactories = new System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>>();
            showMessageScreenRequestFactories.Add(4, () => new ShowMessageScreenRequest());
            showMessageScreenRequestFactories.Add(7, () => new ShowInputScreenRequest());
            ShowMessageScreenRequestHierarchyFactories = showMessageScreenRequestFactories;

            var showLabXWindowRequestBaseFactories = new System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>>();
            showLabXWindowRequestBaseFactories.Add(0, () => new ShowLabXWindowRequestBase());
            showLabXWindowRequestBaseFactories.Add(1, () => new ShowLoginScreenRequest());
            showLabXWindowRequestBaseFactories.Add(2, () => new ShowHomeScreenRequest());
            showLabXWindowRequestBaseFactories.Add(3, () => new ShowContentDialogRequest());
            showLabXWindowRequestBaseFactories.Add(4, () => new ShowMessageScreenRequest());
            showLabXWindowRequestBaseFactories.Add(5, () => new ShowContainerScreenRequest());
            showLabXWindowRequestBaseFactories.Add(10, () => new UpdateLeftFlyInScreenRequest());
            showLabXWindowRequestBaseFactories.Add(6, () => new ShowWeighingScreenRequest());
            showLabXWindowRequestBaseFactories.Add(9, () => new ShowPnPDeviceWizardRequest());
            showLabXWindowRequestBaseFactories.Add(11, () => new ShowTestExecutionUIRequest());
            showLabXWindowRequestBaseFactories.Add(12, () => new ShowAdjustmentExecutionUIRequest());
            showLabXWindowRequestBaseFactories.Add(13, () => new ShowManualOperationScreenRequest());
            showLabXWindowRequestBaseFactories.Add(14, () => new ShowDosingExecutionUIRequest());
            showLabXWindowRequestBaseFactories.Add(15, () => new ShowSettingsScreenRequest());
            showLabXWindowRequestBaseFactories.Add(16, () => new ShowDosingPositionUIRequest());
            showLabXWindowRequestBaseFactories.Add(7, () => new ShowInputScreenRequest());
            showLabXWindowRequestBaseFactories.Add(8, () => new UpdateTopOrRightFlyInScreenRequest());
            ShowLabXWindowRequestBaseHierarchyFactories = showLabXWindowRequestBaseFactories;

            var showContainerScreenRequestFactories = new System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>>();
            showContainerScreenRequestFactories.Add(5, () => new ShowContainerScreenRequest());
            showContainerScreenRequestFactories.Add(8, () => new UpdateTopOrRightFlyInScreenRequest());
            ShowContainerScreenRequestHierarchyFactories = showContainerScreenRequestFactories;
        }

        public LabXGuiServiceStub(ILabXGuiServiceServer target)
            : 
                base(LabXGuiServiceInterfaceId, LabXGuiServiceInterfaceVersion, target)
        {
        }

        public LabXGuiServiceStub(ILabXGuiServiceServer target, IRpcDispatcher dispatcher)
            : 
                base(LabXGuiServiceInterfaceId, LabXGuiServiceInterfaceVersion, target, dispatcher)
        {
        }

        public LabXGuiServiceStub()
            : 
                base(LabXGuiServiceInterfaceId, LabXGuiServiceInterfaceVersion)
        {
        }

        public sealed override System.Collections.Generic.IEnumerable<RequestHandlerDefinition<ILabXGuiServiceServer>> RequestHandlerDefinitions
        {
            get
            {
                RequestHandlerDefinition<ILabXGuiServiceServer>[] requestHandlerDefinitions = new RequestHandlerDefinition<ILabXGuiServiceServer>[27];
                requestHandlerDefinitions[0] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowLoginScreenProcedureIndex, true, 112785, ShowLoginScreen);
                requestHandlerDefinitions[1] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowHomeScreenProcedureIndex, true, 464631, ShowHomeScreen);
                requestHandlerDefinitions[2] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowContentDialogProcedureIndex, true, 52791836, ShowContentDialog);
                requestHandlerDefinitions[3] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowMessageScreenProcedureIndex, true, 52798002, ShowMessageScreen);
                requestHandlerDefinitions[4] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowWeighingScreenProcedureIndex, true, 81147, ShowWeighingScreen);
                requestHandlerDefinitions[5] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowInputScreenProcedureIndex, true, 52798002, ShowInputScreen);
                requestHandlerDefinitions[6] = new RequestHandlerDefinition<ILabXGuiServiceServer>(UpdateTopOrRightFlyInScreenProcedureIndex, true, LabXGuiServiceMtu, UpdateTopOrRightFlyInScreen);
                requestHandlerDefinitions[7] = new RequestHandlerDefinition<ILabXGuiServiceServer>(UpdateLeftFlyInScreenProcedureIndex, true, 66584, UpdateLeftFlyInScreen);
                requestHandlerDefinitions[8] = new RequestHandlerDefinition<ILabXGuiServiceServer>(SetTaskStateProcedureIndex, true, 2070, SetTaskState);
                requestHandlerDefinitions[9] = new RequestHandlerDefinition<ILabXGuiServiceServer>(SetFlyInStateProcedureIndex, true, 66584, SetFlyInState);
                requestHandlerDefinitions[10] = new RequestHandlerDefinition<ILabXGuiServiceServer>(SetHardKeyProcedureIndex, true, 19, SetHardKey);
                requestHandlerDefinitions[11] = new RequestHandlerDefinition<ILabXGuiServiceServer>(SetSmartTracProcedureIndex, true, 89, SetSmartTrac);
                requestHandlerDefinitions[12] = new RequestHandlerDefinition<ILabXGuiServiceServer>(DisplaySystemStateProcedureIndex, true, 23, DisplaySystemState);
                requestHandlerDefinitions[13] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowTestExecutionUIProcedureIndex, true, 66584, ShowTestExecutionUI);
                requestHandlerDefinitions[14] = new RequestHandlerDefinition<ILabXGuiServiceServer>(SetUserInactivityDetectionTimeProcedureIndex, true, 18, SetUserInactivityDetectionTime);
                requestHandlerDefinitions[15] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowInclinometerWizardProcedureIndex, true, LabXGuiServiceMtu, ShowInclinometerWizard);
                requestHandlerDefinitions[16] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowPnPDeviceWizardProcedureIndex, true, 66584, ShowPnPDeviceWizard);
                requestHandlerDefinitions[17] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowBalanceInfoScreenProcedureIndex, true, LabXGuiServiceMtu, ShowBalanceInfoScreen);
                requestHandlerDefinitions[18] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowSettingsScreenProcedureIndex, true, 66584, ShowSettingsScreen);
                requestHandlerDefinitions[19] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowAdjustmentExecutionUIProcedureIndex, true, 66584, ShowAdjustmentExecutionUI);
                requestHandlerDefinitions[20] = new RequestHandlerDefinition<ILabXGuiServiceServer>(SetSmartViewProcedureIndex, true, 15, SetSmartView);
                requestHandlerDefinitions[21] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowContainerScreenProcedureIndex, true, LabXGuiServiceMtu, ShowContainerScreen);
                requestHandlerDefinitions[22] = new RequestHandlerDefinition<ILabXGuiServiceServer>(BeepProcedureIndex, true, 18, Beep);
                requestHandlerDefinitions[23] = new RequestHandlerDefinition<ILabXGuiServiceServer>(CancelDaVinciScreenProcedureIndex, true, 11, CancelDaVinciScreen);
                requestHandlerDefinitions[24] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowDosingExecutionUIProcedureIndex, true, 66584, ShowDosingExecutionUI);
                requestHandlerDefinitions[25] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowManualOperationScreenProcedureIndex, true, 66584, ShowManualOperationScreen);
                requestHandlerDefinitions[26] = new RequestHandlerDefinition<ILabXGuiServiceServer>(ShowDosingPositionUIProcedureIndex, true, 66584, ShowDosingPositionUI);
                return requestHandlerDefinitions;
            }
        }

        private void ShowLoginScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowLoginScreenRequest parameter = inReader.Read<ShowLoginScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowLoginScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowHomeScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowHomeScreenRequest parameter = inReader.Read<ShowHomeScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowHomeScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowContentDialog(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowContentDialogRequest parameter = inReader.Read<ShowContentDialogRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowContentDialog(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowMessageScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowMessageScreenRequest parameter = inReader.Read<ShowMessageScreenRequest>(ShowMessageScreenRequestHierarchyFactories);

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowMessageScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowWeighingScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowWeighingScreenRequest parameter = inReader.Read<ShowWeighingScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowWeighingScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowInputScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowInputScreenRequest parameter = inReader.Read<ShowInputScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowInputScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void UpdateTopOrRightFlyInScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            UpdateTopOrRightFlyInScreenRequest parameter = inReader.Read<UpdateTopOrRightFlyInScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.UpdateTopOrRightFlyInScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void UpdateLeftFlyInScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            UpdateLeftFlyInScreenRequest parameter = inReader.Read<UpdateLeftFlyInScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.UpdateLeftFlyInScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void SetTaskState(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            SetTaskStateRequest parameter = inReader.Read<SetTaskStateRequest>();

            // Execute target operation
            target.SetTaskState(parameter);
        }

        private void SetFlyInState(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            SetFlyInStateRequest parameter = inReader.Read<SetFlyInStateRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.SetFlyInState(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void SetHardKey(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            SetHardKeyRequest parameter = inReader.Read<SetHardKeyRequest>();

            // Execute target operation
            target.SetHardKey(parameter);
        }

        private void SetSmartTrac(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            SetSmartTracRequest parameter = inReader.Read<SetSmartTracRequest>();

            // Execute target operation
            target.SetSmartTrac(parameter);
        }

        private void DisplaySystemState(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            DisplaySystemStateRequest parameter = inReader.Read<DisplaySystemStateRequest>();

            // Execute target operation
            target.DisplaySystemState(parameter);
        }

        private void ShowTestExecutionUI(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowTestExecutionUIRequest parameter = inReader.Read<ShowTestExecutionUIRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowTestExecutionUI(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void SetUserInactivityDetectionTime(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            SetUserInactivityDetectionTimeRequest parameter = inReader.Read<SetUserInactivityDetectionTimeRequest>();

            // Execute target operation
            target.SetUserInactivityDetectionTime(parameter);
        }

        private void ShowInclinometerWizard(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowLabXWindowRequestBase parameter = inReader.Read<ShowLabXWindowRequestBase>(ShowLabXWindowRequestBaseHierarchyFactories);

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowInclinometerWizard(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowPnPDeviceWizard(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowPnPDeviceWizardRequest parameter = inReader.Read<ShowPnPDeviceWizardRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowPnPDeviceWizard(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowBalanceInfoScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowLabXWindowRequestBase parameter = inReader.Read<ShowLabXWindowRequestBase>(ShowLabXWindowRequestBaseHierarchyFactories);

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowBalanceInfoScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowSettingsScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowSettingsScreenRequest parameter = inReader.Read<ShowSettingsScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowSettingsScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowAdjustmentExecutionUI(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowAdjustmentExecutionUIRequest parameter = inReader.Read<ShowAdjustmentExecutionUIRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowAdjustmentExecutionUI(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void SetSmartView(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            SetSmartViewRequest parameter = inReader.Read<SetSmartViewRequest>();

            // Execute target operation
            target.SetSmartView(parameter);
        }

        private void ShowContainerScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowContainerScreenRequest parameter = inReader.Read<ShowContainerScreenRequest>(ShowContainerScreenRequestHierarchyFactories);

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowContainerScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void Beep(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            BeepRequest parameter = inReader.Read<BeepRequest>();

            // Execute target operation
            target.Beep(parameter);
        }

        private void CancelDaVinciScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.CancelDaVinciScreen();
        }

        private void ShowDosingExecutionUI(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowDosingExecutionUIRequest parameter = inReader.Read<ShowDosingExecutionUIRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowDosingExecutionUI(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowManualOperationScreen(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowManualOperationScreenRequest parameter = inReader.Read<ShowManualOperationScreenRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowManualOperationScreen(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }

        private void ShowDosingPositionUI(ILabXGuiServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Prepare in parameters
            var inReader = new SerializerReader(arguments);
            
            ShowDosingPositionUIRequest parameter = inReader.Read<ShowDosingPositionUIRequest>();

            // Execute target operation
            ShowLabXWindowReply returnValue = target.ShowDosingPositionUI(parameter);

            // Write out parameters and return value
            var writer = new SerializerWriter(response);
            
            writer.Write(returnValue);
        }
    }
}
