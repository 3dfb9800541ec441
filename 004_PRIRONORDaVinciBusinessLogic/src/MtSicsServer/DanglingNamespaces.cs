// Stand-in: namespaces that the files of MtSicsServer, MtRpc, WebService, Communication, Printing, ReportConfiguration
// and the other communication folders name in `using` lines but draw no type from.
// Declaring them (empty) here lets those lines resolve; nothing is added to the assembly.
// Names that would hide a type of the same simple name (Properties, Resources, Status, SystemSettings, Database,
// Method, MtSics, CommandActions.Base) are not declared: those `using` lines were taken out of the files instead.
namespace PRIRONOR.DaVinci.Base.Adapters { }
namespace PRIRONOR.DaVinci.Base.Audit { }
namespace PRIRONOR.DaVinci.Base.Configuration { }
namespace PRIRONOR.DaVinci.Base.DataObjectBase { }
namespace PRIRONOR.DaVinci.Base.Extensions { }
namespace PRIRONOR.DaVinci.Base.Messaging { }
namespace PRIRONOR.DaVinci.Base.Security { }
namespace PRIRONOR.DaVinci.Base.Settings { }
namespace PRIRONOR.DaVinci.Base.SicsIds { }
namespace PRIRONOR.DaVinci.Base.SmartCard { }
namespace PRIRONOR.DaVinci.BusinessLogic.Assemblers { }
namespace PRIRONOR.DaVinci.BusinessLogic.AuditTrails { }
namespace PRIRONOR.DaVinci.BusinessLogic.Common.DataContracts { }
namespace PRIRONOR.DaVinci.BusinessLogic.DaVinciConfigurationFacade { }
namespace PRIRONOR.DaVinci.BusinessLogic.DosingDevice { }
namespace PRIRONOR.DaVinci.BusinessLogic.Monitoring { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.Door { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.Automatic { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.Cancel { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.Dosing { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.SampleRackLiftControl.ExtremePosition { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.SampleRackLiftControl.Normal { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.DosingCommandsProvider { }
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.Behaviours { }
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Abbreviations { }
namespace PRIRONOR.DaVinci.BusinessLogic.Weighbridge { }
namespace PRIRONOR.DaVinci.BusinessLogic.WeighingAccessories.ISignet400 { }
namespace PRIRONOR.DaVinci.Devices.Authentication { }
namespace PRIRONOR.DaVinci.Devices.Enums { }
namespace PRIRONOR.DaVinci.Devices.Extensions { }
namespace PRIRONOR.DaVinci.Devices.HostPc { }
namespace PRIRONOR.DaVinci.Devices.Interfaces { }
namespace PRIRONOR.DaVinci.Devices.Loadcell.PhysicalValues { }
namespace PRIRONOR.DaVinci.Devices.Loadcell.Settings { }
namespace PRIRONOR.DaVinci.Devices.MtRpc.Base { }
namespace PRIRONOR.DaVinci.Devices.MtRpc.UsbDevices { }
namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing.Generated { }
namespace PRIRONOR.DaVinci.Devices.Usb.Generated { }
namespace PRIRONOR.DaVinci.LabXContracts.Midl.Error { }
namespace PRIRONOR.DaVinci.WebServiceContracts.LabXServer { }
namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing.Types { }
namespace PRIRONOR.Spectra.BaseFramework.ComponentModel { }
namespace PRIRONOR.Spectra.BaseFramework.GenericTemplatedTypes { }
namespace PRIRONOR.Spectra.BaseFramework.Logging { }
namespace PRIRONOR.Spectra.Communication.Client { }
namespace PRIRONOR.Spectra.Communication.Core { }
namespace PRIRONOR.Spectra.Database.Ioc { }
namespace PRIRONOR.Spectra.MtRpc.Server.Procedures { }
namespace PRIRONOR.Spectra.MtSics.Base { }
namespace PRIRONOR.Spectra.MtSics.Core.SicsConfiguration { }
namespace PhysicalValues { }
