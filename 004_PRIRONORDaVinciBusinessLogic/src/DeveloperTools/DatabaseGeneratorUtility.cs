/*
 * Seeds the application's databases with generated sample records: calibrations, tolerance
 * profiles, weighing methods with item templates, test weights, routine tests and peripherals,
 * then several hundred history rows of each kind, and finally user groups, permissions and users.
 * FillDatabaseWithTestData runs every step inside one TransactionScope and reaches Complete only
 * if no step throws. The steps share state through list fields, so later steps read what earlier
 * ones stored: adjustment and step histories pick from the reloaded test weight history, audit
 * trail parameters point at saved audit trail rows, and routine test histories cycle through the
 * created tests. Call order therefore matters. Most Fill methods also return early once their list
 * field is set, so a second run on the same instance skips them.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO.Ports;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Communication;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Peripherals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Transactions;

    /// <summary>
    /// Silences the class-coupling analysis rule, which this class trips because it references many
    /// entity, service and peripheral types.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DatabaseGeneratorUtility
    {
        /// <summary>
        /// Record counts per generator step. Each one is the loop bound of the Fill or Create
        /// method that produces that kind of record.
        /// </summary>
        private const int CalibrationRecordsToGenerate = 20;
        private const int GroupRecordsToGenerate = 30;
        /// <summary>
        /// Upper bound only. FillRealGroupPermissions stops drawing for a group at the first
        /// repeated id, so a group can end up with one, two or three permissions.
        /// </summary>
        private const int PermissionRecordsToGeneratePerGroup = 3;

        private const int UserRecordsToGenerate = 30;

        /// <summary>
        /// Also reused outside method creation: it is the random range for adjustment temperatures
        /// and the total length of the random audit trail strings.
        /// </summary>
        private const int MethodRecordsToGenerate = 50;

        private const int ItemTemplatesRecordsToGenerate = 20;

        private const int PeripheralsRecordsToGenerate = 10;

        private const int RoutineTestRecordsToGenerate = 10;

        private const int RoutineTestWeightsRecordsToGenerate = 30;

        private const int ToleranceProfileRecordsToGenerate = 20;

        /// <summary>
        /// Shared count for the test weight history, adjustment, audit trail parameter, routine
        /// test, service and software history loops.
        /// </summary>
        private const int HistoryRecordsToGenerate = 500;

        /// <summary>
        /// Audit trail rows are spread over 100 day offsets, so 5000 rows give 50 per day.
        /// </summary>
        private const int AuditTrailRecordsToGenerate = 5000;

        /// <summary>
        /// Resolved once in the constructor. Every direct repository Save in this class goes
        /// through it.
        /// </summary>
        private readonly DaVinciDatabase _daVinciDatabase;

        /// <summary>
        /// Filled by FillRealGroups. FillRealGroupPermissions and FillRealUsers iterate it, so it
        /// must be set before they run.
        /// </summary>
        private System.Collections.Generic.List<GroupEntity> _realGroups;

        /// <summary>
        /// Stays null until FillRealUsers runs, which happens last. Until then GetUserName and
        /// GetRandomUserName return placeholder names.
        /// </summary>
        private System.Collections.Generic.List<UserEntity> _users;

        private System.Collections.Generic.List<IWeighingMethod> _realMethods;

        /// <summary>
        /// Read by FillToleranceProfiles to attach calibrations to profiles, which is why
        /// calibrations are created first.
        /// </summary>
        private System.Collections.Generic.List<ICalibrationInformation> _realCalibrations;

        private System.Collections.Generic.List<ToleranceProfile> _realToleranceProfiles;

        /// <summary>
        /// Source for routine test histories, which cycle through these tests by index.
        /// </summary>
        private System.Collections.Generic.List<BaseRoutineTest> _realTests;

        /// <summary>
        /// Stored test weights whose ActualWeight is changed repeatedly by
        /// CreateTestWeightHistoryEntry.
        /// </summary>
        private System.Collections.Generic.List<IInternalIndividualTestWeight> _realTestWeights;

        /// <summary>
        /// History rows loaded back from the database after the weight changes. Adjustment history
        /// and weight step history draw their referenced weights from this list.
        /// </summary>
        private System.Collections.Generic.List<TestWeightHistory> _historicalTestWeights;

        /// <summary>
        /// Set only after all audit trail rows are saved. If a save throws partway, the flag stays
        /// false and the next run generates the audit trail again.
        /// </summary>
        private bool _auditTrailHistoryCreated;

        /// <summary>
        /// The saved audit trail rows. Parameter history rows take their AuditTrailId from these
        /// entities.
        /// </summary>
        private System.Collections.Generic.List<AuditTrailHistory> _autitTrailHistories;

        /// <summary>
        /// Rebuilt on each FillPeripherals call. CreatePeripheral counts the printers in it to
        /// choose the next printer model.
        /// </summary>
        private System.Collections.Generic.List<IPeripheral> _peripherals;

        /// <summary>
        /// Builds the anti-static kit and switch peripherals. The other peripheral kinds use static
        /// creation methods on their own classes.
        /// </summary>
        private readonly IPeripheralDeviceFactory _deviceFactory;

        /// <summary>
        /// One unseeded generator shared by all instances, so names and values differ between runs.
        /// </summary>
        private static readonly Random Random = new Random();

        public DatabaseGeneratorUtility(IPeripheralDeviceFactory deviceFactory)
        {
            // A missing factory is rejected here, before any generation starts.
            _deviceFactory = ParameterHelper.ThrowIfNull(deviceFactory, "deviceFactory");
            // The database must be registered in the default service locator before this object is
            // constructed.
            _daVinciDatabase = Base.Ioc.ServiceLocator.Default.GetInstance<DaVinciDatabase>();
        }

        public void FillDatabaseWithTestData()
        {
            // All data and history steps share this scope, so records are kept together or not at
            // all, depending on Complete being reached.
            using (var transactionScope = new TransactionScope())
            {
                // Must run before FillHistoryDatabase, which reads _realTestWeights and _realTests
                // produced here.
                FillDaVinciDatabase();

                // Runs before the users exist, so on a first run every history user name is a
                // placeholder such as "User 7" or "System".
                FillHistoryDatabase();

                if (TypeDataSettings.IsXsrTerminal == false)
                {
                    // This would crash on XSR termninals. Methods could still be exported, but not reimported.
                    FillRealUserManagement();
                }

                // Reached only when every preceding step returned without throwing.
                transactionScope.Complete();
            }
        }

        private void FillDaVinciDatabase()
        {
            // Calibrations come before tolerance profiles because FillToleranceProfiles picks
            // calibrations from _realCalibrations.
            FillCalibrations();
            FillToleranceProfiles();
            // Method and test creation are handed to ServiceLock.Instance.DoSafe as delegates
            // instead of being called directly.
            ServiceLock.Instance.DoSafe(FillMethods);
            ServiceLock.Instance.DoSafe(FillTests);
            // Not guarded by a list check, so every run adds ten more peripherals with the same
            // serial numbers.
            FillPeripherals();
        }

        private void FillCalibrations()
        {
            // The list is set even when no tolerance service exists. An empty list still counts as
            // done, so later calls skip.
            if (_realCalibrations != null)
            {
                return;
            }

            _realCalibrations = new System.Collections.Generic.List<ICalibrationInformation>();

            IToleranceProfileService toleranceProfileService;
            // A missing service is tolerated. The null check below then skips generation, leaving
            // the list empty.
            Base.Ioc.ServiceLocator.Default.TryGetInstance(out toleranceProfileService);
            if (toleranceProfileService != null)
            {
                for (var i = 0; i < CalibrationRecordsToGenerate; i++)
                {
                    var calibration = CalibrationInformation.CreateNewCalibrationInformation();
                    // The two-digit index keeps ids ordered, for example CertificateId00 through
                    // CertificateId19.
                    calibration.CertificateId = StringHelper.Format("CertificateId{0:00}", i);
                    toleranceProfileService.AddOrUpdateCalibration(calibration);

                    _realCalibrations.Add(calibration);
                }
            }
        }

        private void FillRealUserManagement()
        {
            // Groups, permissions and users below are added in both branches. Only the reset and
            // the enabling depend on this check.
            if (SystemSettings.Security.UserManagementEnabled == false)
            {
                // This would overwrite existing groups and users, so only insert new users if user management
                // is not enabled at all.
                Base.Ioc.ServiceLocator.Default.GetInstance<IAuthenticationService>().Reset(string.Empty);
                // Enabled right after the reset, so the generated groups and users go into a user
                // management that is switched on.
                SystemSettings.Security.UserManagementEnabled = true;
            }

            // Order is fixed: permissions and user memberships both need the EntityId of the saved
            // groups.
            FillRealGroups();
            FillRealGroupPermissions();
            FillRealUsers();
        }

        private void FillRealGroups()
        {
            // Returns if groups were already generated on this instance, so repeated runs do not
            // add a second set.
            if (_realGroups != null)
            {
                return;
            }

            _realGroups = new System.Collections.Generic.List<GroupEntity>();

            for (var i = 0; i < GroupRecordsToGenerate; i++)
            {
                var group = new GroupEntity
                                {
                                    // Create an unique group name but keep the index.
                                    CreatedAt = DateTime.Now,
                                    GroupName = StringHelper.Format("{1}{0:00}", i, RandomString("GP_", 10))
                                };

                // Later steps read EntityId.Value of these groups, so they depend on Save giving
                // each group its id.
                _daVinciDatabase.UserManagementDal.GroupEntityRepository.Save(group);
                _realGroups.Add(group);
            }
        }

        private void FillRealGroupPermissions()
        {
            // The largest numeric value among the Operation members. Random.Next(maxOperation)
            // then draws ids from 0 up to one below that value.
            var maxOperation = EnumHelper.GetValues<Operation>().Cast<int>().Max();

            foreach (var group in _realGroups)
            {
                var permissions = new System.Collections.Generic.List<int>();
                // Collects distinct ids for this group. Drawing 4, 7, 4 ends the loop with {4, 7},
                // because a repeated draw breaks out instead of retrying.
                while (permissions.Count < PermissionRecordsToGeneratePerGroup)
                {
                    var p = Random.Next(maxOperation);
                    if (permissions.Contains(p))
                    {
                        break;
                    }
                    permissions.Add(p);
                }

                foreach (var permission in permissions)
                {
                    // ReSharper disable PossibleInvalidOperationException
                    var groupPermission = new GroupPermissionEntity
                                              {
                                                  CreatedAt = DateTime.Now,
                                                  PermissionId = permission,
                                                  GroupId = group.EntityId.Value
                                              };

                    // One GroupPermissionEntity per collected id, each pointing at the group's
                    // stored id.
                    _daVinciDatabase.UserManagementDal.GroupPermissionEntityRepository.Save(groupPermission);
                }
            }
        }

        private void FillRealUsers()
        {
            // Returns if users were already created on this instance, which also keeps _realGroups
            // from being reused for a second user set.
            if (_users != null)
            {
                return;
            }

            _users = new System.Collections.Generic.List<UserEntity>();

            for (var i = 0; i < UserRecordsToGenerate; i++)
            {
                var user = new UserEntity
                               {
                                   // Create an unique user name but keep the index.
                                   CreatedAt = DateTime.Now,
                                   UserName = StringHelper.Format("{1}{0:00}", i, RandomString("USR_", 10)),
                                   FirstName = StringHelper.Format("FirstName{0:00}", i),
                                   LastName = StringHelper.Format("LastName{0:00}", i),
                                   IsActive = true
                               };

                // Saved before the membership row is built, because UserGroupEntity needs
                // user.EntityId.Value.
                _daVinciDatabase.UserManagementDal.UserEntityRepository.Save(user);
                _users.Add(user);

                var group = Random.Next(_realGroups.Count - 1);

                var userGroup = new UserGroupEntity
                                    {
                                        // ReSharper disable PossibleInvalidOperationException
                                        CreatedAt = DateTime.Now,
                                        GroupId = _realGroups[group].EntityId.Value,
                                        UserId = user.EntityId.Value
                                    };

                // Each user gets exactly one membership row linking it to a group from
                // _realGroups.
                _daVinciDatabase.UserManagementDal.UserGroupEntityRepository.Save(userGroup);
            }
        }

        private void FillMethods()
        {
            // Returns once this instance has run method generation. The count check in
            // CreateRealMethod also limits work across instances.
            if (_realMethods != null)
            {
                return;
            }

            // Every generated method is saved inside CreateRealMethod itself.
            var realMethod = CreateRealMethod();

            _realMethods = new System.Collections.Generic.List<IWeighingMethod> { realMethod };
        }

        private IWeighingMethod CreateRealMethod()
        {
            var methodFactory = Base.Ioc.ServiceLocator.Default.GetInstance<IMethodFactory>();

            // The loop starts from the number of existing method rows and fills up to
            // MethodRecordsToGenerate. With 12 methods present, indexes 12 to 49 are created,
            // which is 38 new methods. With 50 or more present, none are created.
            var currentMethodCount = _daVinciDatabase.MethodDal.MethodEntityRepository.ToList().Count;

            for (var i = currentMethodCount; i < MethodRecordsToGenerate; i++)
            {
                // On every 4th method generate a predefined item method, with ItemTemplate records to go with it.
                var mod = i % 4;

                IWeighingMethod method;
                if (mod < 2)
                {
                    method = methodFactory.CreateGeneralWeighingMethod();
                    method.MethodName = StringHelper.Format("{0}GeneralW{1:000}", mod == 1 ? "Pre " : string.Empty, i);
                    method.PredefinedItems = mod == 1;
                }
                else
                {
                    method = methodFactory.CreateSimpleFormulationMethod();
                    method.MethodName = StringHelper.Format("{0}SimpleF{1:000}", mod == 3 ? "Pre " : string.Empty, i);
                    method.PredefinedItems = mod == 3;
                }

                if (method.PredefinedItems)
                {
                    if (TypeDataSettings.IsXsrTerminal)
                    {
                        // XSR only supports one result id, so only create one generally not 3.
                        method.ResultIdCount = 1;
                        method.ResultIdMode1 = IdentifierSuffix.None;
                        method.ResultIdName1 = StringHelper.Format("FirstResultIdName{0:000}", i);
                    }
                    else
                    {
                        // Non-XSR terminals get all three result id slots. CreateItemTemplates
                        // fills a value for each slot up to ResultIdCount.
                        method.ResultIdCount = 3;
                        method.ResultIdMode1 = IdentifierSuffix.None;
                        method.ResultIdMode2 = IdentifierSuffix.None;
                        method.ResultIdMode3 = IdentifierSuffix.None;
                        method.ResultIdName1 = StringHelper.Format("FirstResultIdName{0:000}", i);
                        method.ResultIdName2 = StringHelper.Format("SecondResultIdName{0:000}", i);
                        method.ResultIdName3 = StringHelper.Format("ThirdResultIdName{0:000}", i);
                    }

                    // Removes any item templates already on the method, so only the generated set
                    // remains.
                    var itemTemplateList = method.ItemTemplates;
                    foreach (var itemTemplate in itemTemplateList)
                    {
                        method.DeleteItemTemplate(itemTemplate);
                    }

                    // Templates read ResultIdCount and the names set above, so they must be
                    // created after those assignments.
                    CreateItemTemplates(method);
                }

                // Each method is saved individually as soon as it is configured.
                Base.Ioc.ServiceLocator.Default.GetInstance<IWeighingMethodService>().SaveChanges(method);
            }

            return null;
        }

        private static void CreateItemTemplates(IWeighingMethod method)
        {
            for (var j = 0; j < ItemTemplatesRecordsToGenerate; j++)
            {
                // The cast assumes the method produces weighing result templates. Any other
                // template type would throw an InvalidCastException here.
                var weighingResultItemTemplate = (IWeighingResultItemTemplate)method.CreateItemTemplate();


                // Slots up to ResultIdCount get "name number", and the rest stay null. With
                // ResultIdCount 1 and ResultIdName1 "FirstResultIdName013", template j = 0 gets
                // "FirstResultIdName013 001" in slot one and null in slots two and three.
                weighingResultItemTemplate.ResultIdValue1 = method.ResultIdCount > 0
                    ? StringHelper.Format("{0} {1:000}", method.ResultIdName1, j + 1)
                    : null;

                weighingResultItemTemplate.ResultIdValue2 = method.ResultIdCount > 1
                    ? StringHelper.Format("{0} {1:000}", method.ResultIdName2, j + 1)
                    : null;

                weighingResultItemTemplate.ResultIdValue3 = method.ResultIdCount > 2
                    ? StringHelper.Format("{0} {1:000}", method.ResultIdName3, j + 1)
                    : null;

                // The template is attached only after all three slots are set.
                method.AddItemTemplate(weighingResultItemTemplate);
            }
        }

        private void FillPeripherals()
        {
            // Reset on every call, so the printer count used for model rotation only counts
            // peripherals from this run.
            _peripherals = new System.Collections.Generic.List<IPeripheral>();

            for (var i = 0; i < PeripheralsRecordsToGenerate; i++)
            {
                CreatePeripheral(i);
            }
        }

        private void CreatePeripheral(int index)
        {
            // Five-digit serial from the index, for example "SNR00007" for index 7.
            var serialNumber = StringHelper.Format("SNR{0:00000}", index);
            Peripheral peripheral;

            PeripheralType[] peripheralTypes =
                {
                    PeripheralType.Printer,
                    PeripheralType.ElectronicSwitch,
                    PeripheralType.FootSwitch,
                    PeripheralType.LabelSwitch,
                    PeripheralType.AntiStaticKit,
                    PeripheralType.BarcodeScanner,
                    PeripheralType.MtSicsClient
                };

            // The index cycles through the seven types. Ten peripherals give indexes 0 to 6 once
            // each, then 7 to 9 wrap to printer, electronic switch and foot switch. That makes two
            // of each of those three and one of each other type.
            var type = peripheralTypes[index % peripheralTypes.Length];
            PrinterModel[] printerModels =
                {
                    PrinterModel.TM_T88V,
                    PrinterModel.TM_U295,
                    PrinterModel.TM_P20,
                    PrinterModel.TM_U220,
                    PrinterModel.TM_T20
                };

            switch (type)
            {
                case PeripheralType.MtSicsClient:
                    peripheral = CreateMtSicsClient(index, serialNumber);
                    break;
                case PeripheralType.Printer:
                    // Since this emulates a predefined set of printers, printing should work.
                    var currentPrinterModel = printerModels[_peripherals.OfType<Printer>().Count() % printerModels.Length];
                    peripheral = CreatePrinter(index, serialNumber, currentPrinterModel);
                    break;
                case PeripheralType.BarcodeScanner:
                    peripheral = CreateBarcodeScanner(index, serialNumber);
                    break;
                case PeripheralType.ElectronicSwitch:
                case PeripheralType.FootSwitch:
                case PeripheralType.LabelSwitch:
                    peripheral = CreateSwitch(index, serialNumber, type);
                    break;
                case PeripheralType.AntiStaticKit:
                    peripheral = CreateAntiStaticKit(index, serialNumber);
                    break;
                default:
                    // Only reachable if peripheralTypes gains a type that has no case here.
                    throw new ArgumentOutOfRangeException("Unexpected peripheral type: " + type);
            }

            // Saved before being added to _peripherals, whose contents drive later printer model
            // choices.
            peripheral.Save(false);
            _peripherals.Add(peripheral);
        }

        private Peripheral CreateAntiStaticKit(int index, string serialNumber)
        {
            // The factory result is cast to Peripheral here and to IAntistaticKit below. A
            // different returned type fails at the cast.
            Peripheral peripheral = (Peripheral)_deviceFactory.CreatePeripheral(0x0EB8, 0x2105, serialNumber);

            // The name is "ASK_" plus 8 random characters, with the index appended.
            PopulatePeripheral(peripheral, RandomString("ASK_", 12) + index);

            var antiStaticKit = (IAntistaticKit)peripheral;
            antiStaticKit.Activation = AntistaticKitActivation.Off;

            return peripheral;
        }

        private Peripheral CreateSwitch(int index, string serialNumber, PeripheralType switchType)
        {
            Peripheral peripheral;
            // Each switch kind uses its own id pair for the factory and its own name prefix. The
            // shared action assignment below runs for all three.
            switch (switchType)
            {
                case PeripheralType.ElectronicSwitch:
                    peripheral = (Peripheral)_deviceFactory.CreatePeripheral(0x0EB8, 0x2103, serialNumber);
                    PopulatePeripheral(peripheral, RandomString("ES_", 12) + index);
                    break;
                case PeripheralType.FootSwitch:
                    peripheral = (Peripheral)_deviceFactory.CreatePeripheral(0x0EB8, 0x2104, serialNumber);
                    PopulatePeripheral(peripheral, RandomString("FS_", 12) + index);
                    break;
                case PeripheralType.LabelSwitch:
                    peripheral = (Peripheral)_deviceFactory.CreatePeripheral(0x0EB8, 0x210B, serialNumber);
                    PopulatePeripheral(peripheral, RandomString("LB_", 12) + index);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("switchType", "Unexpected switch type: " + switchType);
            }

            // The action is drawn at random from the SwitchAction values.
            var actions = EnumHelper.GetValues<SwitchAction>();
            var swtch = (ISwitch)peripheral;
            swtch.Action = actions[Random.Next(actions.Length - 1)];

            return peripheral;
        }

        private static Peripheral CreateBarcodeScanner(int index, string serialNumber)
        {
            var name = "bs" + index;

            // The scanner is built from a synthetic device-change event that describes a
            // keyboard-class device named "bs" plus the index, not through the device factory.
            var eventArgs = new UsbDeviceChangedEventArgs(name, name, DeviceClass.Keyboard, true, 0x05F9, 0x2206, serialNumber);
            var barcodeScanner = (BarcodeScanner)BarcodeScanner.CreateUsbDevice(eventArgs);

            PopulatePeripheral(barcodeScanner, RandomString("BS_", 12) + index);

            // The model is set after naming, independent of the event data.
            barcodeScanner.Model = BarcodeScannerModel.InfinityCDi;

            return barcodeScanner;
        }

        private static Peripheral CreateMtSicsClient(int index, string serialNumber)
        {
            var peripheral = (MtSicsClient)MtSicsClient.CreateUsbDevice(
                0x0403,
                0x6001,
                serialNumber,
                (serialPort, endOfLine) => null,
                (serverDescription, sicsPort) => null,
                sicsPort => null);

            // RS232 settings are applied before naming. The two populate steps touch different
            // properties, so their order does not change the result.
            PopulateRs232Peripheral(peripheral);

            PopulatePeripheral(peripheral, RandomString("SICS_", 12) + index);

            return peripheral;
        }

        private static Peripheral CreatePrinter(int index, string serialNumber, PrinterModel model)
        {
            switch (model)
            {
                case PrinterModel.TM_U295:
                    // Every model except the one handled below goes through CreateFtdiPrinter,
                    // which also applies the RS232 settings.
                    return CreateFtdiPrinter(index, FtdiDevice.TM_U295, serialNumber);
                case PrinterModel.TM_U220:
                    return CreateFtdiPrinter(index, FtdiDevice.TM_U220, serialNumber);
                case PrinterModel.TM_P20:

                    // HINT: Currently there is no real usb device for TM-P20; use a FTDI printer instead!

                    var printer = (Printer)PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.Printer.CreateUsbDevice(
                        0x0403,
                        0x6001,
                        serialNumber);

                    // This branch builds the printer through CreateUsbDevice and only calls
                    // PopulatePrinter, so it receives no RS232 settings.
                    PopulatePrinter(index, printer);

                    return printer;
                case PrinterModel.TM_T20:
                    return CreateFtdiPrinter(index, FtdiDevice.TM_T20, serialNumber);
                case PrinterModel.TM_T88V:
                    return CreateFtdiPrinter(index, FtdiDevice.TM_T88V, serialNumber);
                default:
                    // Only reachable if printerModels gains a model that has no case here.
                    throw new ArgumentOutOfRangeException("Unexpected printer model: " + model);
            }
        }

        private static Printer CreateFtdiPrinter(int index, FtdiDevice device, string serialNumber)
        {
            var printer = (Printer)Printer.CreateFtdiDevice(0x0403, 0x6001, serialNumber, device);

            // Printer naming and defaults are applied first, then the serial line settings.
            PopulatePrinter(index, printer);

            PopulateRs232Peripheral(printer);

            return printer;
        }

        private static void PopulateRs232Peripheral(IRs232Peripheral peripheral)
        {
            // Fixed line settings shared by the FTDI printers and the SICS client: 9600 baud,
            // XOn/XOff handshake, the No8 mode and one stop bit.
            peripheral.Baudrate = 9600;
            peripheral.Handshake = Handshake.XOnXOff;
            peripheral.Mode = Rs232Mode.No8;
            peripheral.StopBits = StopBits.One;
        }

        private static void PopulatePrinter(int index, Printer peripheral)
        {
            // Generated printers are stored disabled.
            peripheral.IsEnabled = false;
            // The prefix "PRT " includes a space, so the name is that prefix plus 8 random
            // characters, with the index appended.
            PopulatePeripheral(peripheral, RandomString("PRT ", 12) + index);
            peripheral.Category = PrinterCategory.StripPrinter;
            peripheral.CharacterSet = PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer.CharacterSet.Cp858;
            peripheral.EndOfLine = EndOfLine.Cr;
        }

        private static void PopulatePeripheral(IPeripheral peripheral, string name)
        {
            // The same generated string is used for all three name properties.
            peripheral.Name = name;
            peripheral.FriendlyName = name;
            peripheral.DeviceName = name;
        }

        private void FillTests()
        {
            ITestWeightService testWeightService;
            Base.Ioc.ServiceLocator.Default.TryGetInstance(out testWeightService);
            if (testWeightService != null)
            {
                // The guard sits inside the service check. Without an ITestWeightService, neither
                // test weights nor routine tests are created and _realTestWeights stays null.
                if (_realTestWeights != null)
                {
                    return;
                }

                // Weights are created before routine tests. Both later feed the history steps.
                FillTestWeights(testWeightService);
                FillRoutineTests();
            }
        }

        private void FillRoutineTests()
        {
            _realTests = new System.Collections.Generic.List<BaseRoutineTest>();
            var routineTestService = Base.Ioc.ServiceLocator.Default.GetInstance<IRoutineTestService>();

            if (routineTestService != null)
            {
                for (var i = 0; i < RoutineTestRecordsToGenerate; i++)
                {
                    BaseRoutineTest test;
                    // The pattern of i % 5 is: 0 and 1 give sensitivity tests with constructor
                    // argument 1 and 2, 2 and 3 give repeatability tests with argument false and
                    // true, and 4 gives an eccentricity test. Ten tests therefore give two of each
                    // pattern.
                    var mod = i % 5;

                    switch (mod)
                    {
                        case 0:
                            test = new SensitivityTest(1, false)
                                       {
                                           Name = StringHelper.Format("{1}{0:00}", i, RandomString("SE", 10))
                                       };
                            break;
                        case 1:
                            test = new SensitivityTest(2, false)
                                       {
                                           Name = StringHelper.Format("{1}{0:00}", i, RandomString("SE", 10))
                                       };
                            break;
                        case 2:
                            test = new RepeatabilityTest(false)
                                       {
                                           Name = StringHelper.Format("{1}{0:00}", i, RandomString("RP", 10)),
                                           RepetitionCount = i % 9 + 2
                                       };
                            break;
                        case 3:
                            test = new RepeatabilityTest(true)
                                       {
                                           Name = StringHelper.Format("{1}{0:00}", i, RandomString("RP", 10)),
                                           RepetitionCount = i % 9 + 2
                                       };
                            break;
                        case 4:
                            test = new EccentricityTest
                                       {
                                           Name = StringHelper.Format("{1}{0:00}", i, RandomString("EC", 10))
                                       };
                            break;
                        default:
                            throw new NotSupportedException();
                    }

                    foreach (var weightStep in test.TestSteps.OfType<WeightTestStep>())
                    {
                        weightStep.NominalWeightUnit = WeightUnit.Milligram;
                        // Nominal weights stay in the same 1 to 4 mg range as FillTestWeights. The
                        // weight lookup in FillRoutineTestStepHistory relies on this when it
                        // filters the history weights by nominal value.
                        weightStep.NominalWeight = i % 4 + 1;
                    }

                    foreach (var tareStep in test.TestSteps.OfType<TareTestStep>())
                    {
                        tareStep.TareValueUnit = WeightUnit.Milligram;
                        // Every tare step gets 1 mg and the name "Tare" plus the two-digit test
                        // index.
                        tareStep.TareValue = 1;
                        tareStep.TareName = StringHelper.Format("Tare{0:00}", i);
                    }

                    // Each test is added through DoSafe and only then recorded in _realTests.
                    ServiceLock.Instance.DoSafe(() => routineTestService.AddTest(test));

                    _realTests.Add(test);
                }
            }
        }

        private void FillTestWeights(ITestWeightService testWeightService)
        {
            _realTestWeights = new System.Collections.Generic.List<IInternalIndividualTestWeight>();
            for (var i = 0; i < RoutineTestWeightsRecordsToGenerate; i++)
            {
                var testWeight = testWeightService.CreateIndividualTestWeight();
                // One random body is shared by the id and the name, so both differ only by their
                // "Id" and "T" prefixes and stay paired.
                var formattedType = RandomString("W", 10);
                testWeight.WeightId = StringHelper.Format("Id{1}{0:00}", i, formattedType);
                testWeight.Name = StringHelper.Format("T{1}{0:00}", i, formattedType);
                // Nominal weights cycle 1, 2, 3, 4 mg. Odd indexes get class Own and even ones E1,
                // so i = 5 gives 2 mg Own and i = 4 gives 1 mg E1.
                testWeight.NominalWeight = i % 4 + 1;
                testWeight.NominalWeightUnit = WeightUnit.Milligram;
                testWeight.WeightClass = i % 2 > 0 ? WeightClass.Own : WeightClass.E1;
                testWeightService.AddIndividualTestWeight(testWeight);
                // The cast to the internal interface is what later allows ActualWeight changes and
                // Save on these weights.
                _realTestWeights.Add((IInternalIndividualTestWeight)testWeight);
            }
        }

        private void FillToleranceProfiles()
        {
            if (_realToleranceProfiles != null)
            {
                return;
            }

            _realToleranceProfiles = new System.Collections.Generic.List<ToleranceProfile>();
            IToleranceProfileService toleranceProfileService;
            Base.Ioc.ServiceLocator.Default.TryGetInstance(out toleranceProfileService);

            if (toleranceProfileService != null)
            {
                // Uses a local generator, separate from the shared static one.
                var generator = new Random();

                for (var i = 0; i < ToleranceProfileRecordsToGenerate; i++)
                {
                    // Next(20) - 1 gives -1 to 18. A result of -1, or any index past the
                    // calibration list, leaves the profile without a calibration. A draw of 0
                    // gives no calibration, and a draw of 7 gives the seventh calibration.
                    var index = generator.Next(ToleranceProfileRecordsToGenerate) - 1;
                    ICalibrationInformation calibration = null;
                    // With no calibrations generated, every profile is stored without a
                    // calibration.
                    if (index > -1 && _realCalibrations != null && index < _realCalibrations.Count)
                    {
                        calibration = _realCalibrations[index];
                    }

                    var toleranceprofile = ToleranceProfile.CreateNewProfile();
                    toleranceprofile.Calibration = calibration;
                    toleranceprofile.Name = StringHelper.Format("{1}{0:00}", i, RandomString("TP", 10));
                    toleranceProfileService.AddOrUpdateToleranceProfile(toleranceprofile);
                }
            }
        }

        private void FillHistoryDatabase()
        {
            // Test weight history comes first because adjustment history and step history read
            // _historicalTestWeights. The audit trail comes before its parameters because
            // parameter rows need saved audit trail ids.
            FillTestWeightHistory();
            FillAdjustmentHistory();
            FillAuditTrailHistory();
            FillAuditTrailParameterHistory();
            // Routine test history runs through DoSafe, like test creation.
            ServiceLock.Instance.DoSafe(FillRealRoutineTestHistory);
            FillServiceHistory();
            FillSoftwareHistory();
        }

        private void FillTestWeightHistory()
        {
            for (var i = 0; i < HistoryRecordsToGenerate; i++)
            {
                // Each call changes and saves one weight. The 500 calls are spread over the
                // generated weights at random.
                CreateTestWeightHistoryEntry();
            }

            // Rebuilt from the database, so it holds the stored history rows of every generated
            // weight, whichever run produced them.
            _historicalTestWeights = new System.Collections.Generic.List<TestWeightHistory>();
            foreach (var weight in _realTestWeights)
            {
                // ReSharper disable PossibleInvalidOperationException
                _historicalTestWeights.AddRange(_daVinciDatabase.QualityManagementDal.TestWeightHistoryRepository.SelectByOriginalId(weight.EntityId.Value));
            }
        }

        private void CreateTestWeightHistoryEntry()
        {
            var weight = _realTestWeights[Random.Next(_realTestWeights.Count - 1)];

            var previousActualWeight = weight.ActualWeight;
            // Draws again until the value differs from the previous one, so every Save records a
            // change.
            while (previousActualWeight == weight.ActualWeight)
            {
                // ActualWeight is the nominal weight times k / 1000, with k from 0 to 99. A 3 mg
                // weight with k = 42 becomes 0.126.
                weight.ActualWeight = weight.NominalWeight * ((decimal)Random.Next(0, 100) / 1000);
            }

            // The unit follows the nominal unit, so actual and nominal weights stay in the same
            // unit.
            weight.ActualWeightUnit = weight.NominalWeightUnit;

            weight.Save();
        }

        private void FillAdjustmentHistory()
        {
            for (var i = 0; i < HistoryRecordsToGenerate; i++)
            {
                var history = CreateAdjustmentHistoryEntry(i);

                _daVinciDatabase.QualityManagementDal.AdjustmentHistoryRepository.Save(history);
            }
        }

        private AdjustmentHistory CreateAdjustmentHistoryEntry(int index)
        {
            // Indexes with index % 4 below 3 record an internal adjustment. Every fourth entry (3,
            // 7, 11 and so on) references a historical test weight.
            var isAdjustmentWithInternal = (index % 4) < 3;

            var triggers = EnumHelper.GetValues<AdjustmentTrigger>();
            var outcomes = EnumHelper.GetValues<AdjustmentOutcome>();

            // Unary minus binds before %, so this is (-index) % 100, which is 0 or negative. Index
            // 250 gives -50, which is 50 days back.
            var creationTime = DateTime.Now.AddDays(-index % 100);
            // The end time is 0 to 45 minutes after the start, in 5-minute steps from index % 10.
            var timestamp = creationTime.AddMinutes((index % 10) * 5);
            // The offset of one skips the first AdjustmentOutcome value. With five values, index 6
            // picks element 6 % 4 + 1 = 3.
            var result = outcomes[index % (outcomes.Length - 1) + 1];
            var hasFinalResult = result == AdjustmentOutcome.Passed || result == AdjustmentOutcome.Failed;
            // As-found data appears for index % 10 from 4 to 7, and as-left data for 2 to 5. Index
            // 14 therefore has both, and index 12 only as-left.
            var hasAsFoundResult = (index % 10) >= 4 && (index % 10) <= 7;
            var hasAsLeftResult = (index % 10) >= 2 && (index % 10) <= 5;
            // Historical weights are picked round-robin by index.
            var weight = _historicalTestWeights[index % _historicalTestWeights.Count];
            var history = new AdjustmentHistory
                              {
                                  CreatedAt = creationTime,
                                  StartDate = creationTime,
                                  EndDate = timestamp,
                                  Timestamp = timestamp,
                                  TestWeightId = isAdjustmentWithInternal ? (long?)null : weight.EntityId,
                                  ReferenceWeight = isAdjustmentWithInternal ? (decimal?)6.00023m : weight.ActualWeight,
                                  ReferenceWeightUnit =
                                      isAdjustmentWithInternal ? (int?)WeightUnit.Milligram : weight.ActualWeightUnit,
                                  AdjustmentType = isAdjustmentWithInternal ? 0 : 1,
                                  Method = isAdjustmentWithInternal ? (int)PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod.UserInternalCal : (int)PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod.UserExternalTest,
                                  Trigger = (int)triggers[index % triggers.Length],
                                  UserName = GetUserName(index),
                                  Result = (int)result,
                                  InLevel = index % 5 < 4,
                                  Temperature = 25m + (decimal)Random.Next(MethodRecordsToGenerate) / 10m,
                                  Temperature2 = 25m + (decimal)Random.Next(MethodRecordsToGenerate) / 10m,
                                  ErrorLimitUnit = (int)WeightUnit.Gram,
                                  ErrorLimit = 0.1m,
                                  AdjustedValue = hasFinalResult ? ((decimal)Random.Next(-10, 10) / 100) : 0,
                                  AsFoundResult = hasAsFoundResult ? (int?)(Random.Next(4) < 4 ? 1 : 3) : null,
                                  AsFoundDeviationUnit = hasAsFoundResult ? (int?)WeightUnit.Milligram : null,
                                  AsFoundDeviation =
                                      hasAsFoundResult ? ((decimal)Random.Next(-10, 10) / 100) : 0,
                                  AsLeftResult = hasAsLeftResult ? (int?)(Random.Next(4) < 4 ? 1 : 3) : null,
                                  AsLeftDeviationUnit = hasAsLeftResult ? (int?)WeightUnit.Milligram : null,
                                  AsLeftDeviation =
                                      hasAsLeftResult ? ((decimal)Random.Next(-10, 10) / 100) : 0,
                                  BridgeUptime = 10000,
                                  WeighingMode = 0,
                                  EnvironmentMode = 2,
                                  ValueReleaseMode = 2,
                                  ZeroDriftCompensation = true
                              };

            return history;
        }

        private void FillAuditTrailHistory()
        {
            if (_auditTrailHistoryCreated)
            {
                // We don't need more than one audit trail table.
                return;
            }

            _autitTrailHistories = new System.Collections.Generic.List<AuditTrailHistory>();
            for (var i = 0; i < AuditTrailRecordsToGenerate; i++)
            {
                // The day offset cycles through 0 to 99, one day apart.
                var history = CreateAuditTrailHistoryEntry(i % 100);

                _daVinciDatabase.QualityManagementDal.AuditTrailHistoryRepository.Save(history);
                // Kept in memory so the parameter rows can take the ids these saves produced.
                _autitTrailHistories.Add(history);
            }

            _auditTrailHistoryCreated = true;
        }

        private AuditTrailHistory CreateAuditTrailHistoryEntry(int dayOffset)
        {
            var userName = GetRandomUserName();
            // Audit trail timestamps go back whole days from now, with no time-of-day spread.
            var date = DateTime.Now.AddDays(-dayOffset);
            var history = new AuditTrailHistory
                              {
                                  CreatedAt = date,
                                  Timestamp = date,
                                  UserName = userName,
                                  Action = RandomString("Action", MethodRecordsToGenerate),
                                  ObjectName = RandomString("ObjectName", MethodRecordsToGenerate),
                                  ObjectKey = RandomString("ObjectKey", MethodRecordsToGenerate)
                              };
            return history;
        }

        private void FillAuditTrailParameterHistory()
        {
            for (var i = 0; i < HistoryRecordsToGenerate; i++)
            {
                var history = CreateAuditTrailParameterHistoryEntry(i);

                _daVinciDatabase.QualityManagementDal.AuditTrailParameterHistoryRepository.Save(history);
            }
        }

        private AuditTrailParameterHistory CreateAuditTrailParameterHistoryEntry(int index)
        {
            // Parameter i points at audit trail row i % count. With 5000 audit rows, the 500
            // parameters land on the first 500 rows.
            var trailId = _autitTrailHistories[index % _autitTrailHistories.Count];
            var history = new AuditTrailParameterHistory
                              {
                                  // ReSharper disable PossibleInvalidOperationException
                                  CreatedAt = DateTime.Now,
                                  AuditTrailId = trailId.EntityId.Value,
                                  Name = RandomString("Name", 32),
                                  OldValue = RandomString("OldValue", 32),
                                  NewValue = RandomString("NewValue", 32)
                              };
            return history;
        }

        private void FillRealRoutineTestHistory()
        {
            for (var i = 0; i < HistoryRecordsToGenerate; i++)
            {
                // Each call saves one history row followed by its step rows.
                CreateRoutineTestHistory(i);
            }
        }

        private void CreateRoutineTestHistory(int index)
        {
            var userName = GetRandomUserName();
            // Tests are used round-robin. Ten tests give 50 histories each.
            var test = _realTests[index % _realTests.Count];
            // Values 1 to 4 in rotation. DetermineStepResult throws for any result outside its
            // four handled members, so these numbers must map to them.
            var result = (RoutineTestResult)(index % 4 + 1);
            // ReSharper disable PossibleInvalidOperationException
            var creationTime = DateTime.Now.AddDays(-index % 100);
            var history = new RoutineTestHistory
                              {
                                  OriginalId = test.TestId.Value,
                                  OriginalRevision = test.Revision,
                                  Name = test.Name,
                                  Abbreviation = test.Abbreviation,
                                  UserName = userName,
                                  CreatedAt = creationTime,
                                  StartDate = creationTime,
                                  EndDate = creationTime.AddMinutes((index % 10) * 5),
                                  Result = (int)result,
                                  InLevel =
                                      result == RoutineTestResult.Passed && result == RoutineTestResult.PassedWithWarning || Random.Next(0, 2) < 2,
                                  StandardDeviation = (index % 10) / 1000m,
                                  Temperature = 22m + (index % 10) / 1000m,
                                  Trigger = Random.Next(0, 2) < 2 ? (int)RoutineTestTrigger.Manual : (int)RoutineTestTrigger.Automatic
                              };
            // Saved before the steps because each step row stores history.EntityId.Value.
            _daVinciDatabase.QualityManagementDal.RoutineTestHistoryRepository.Save(history);
            FillRoutineTestStepHistory(test, history);
            // ReSharper restore PossibleInvalidOperationException
        }

        private void FillRoutineTestStepHistory(BaseRoutineTest routineTest, RoutineTestHistory routineTestHistory)
        {
            int repetitions;
            // Sets how many passes are made over the test's steps: one for eccentricity,
            // RepetitionCount for repeatability, and five for sensitivity.
            switch (routineTest.TestType)
            {
                case RoutineTestType.Eccentricity:
                    repetitions = 1;
                    break;
                case RoutineTestType.Repeatability:
                    repetitions = ((RepeatabilityTest)routineTest).RepetitionCount;
                    break;
                case RoutineTestType.Sensitivity:
                    repetitions = 5;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unexpected test type: " + routineTest.TestType);
            }

            var previousStepResult = RoutineTestStepResult.Ok;
            // Counts every saved step across all passes. A test with two steps and three passes
            // gives rows numbered 1 to 6.
            var resultCounter = 1;
            RoutineTestStepHistory lastTareTestStepHistory = null;

            // ReSharper disable PossibleInvalidOperationException
            for (var i = 0; i < repetitions; i++)
            {
                foreach (var testStep in routineTest.TestSteps)
                {
                    // Sensitivity tests record their tare steps only in the first pass. The later
                    // four passes contain only the other steps.
                    if (routineTest.TestType == RoutineTestType.Sensitivity && testStep.StepType == RoutineTestStepType.Tare && i > 0)
                    {
                        continue;
                    }

                    // The result chain carries across passes, so one failed or unknown step makes
                    // every later row Unknown.
                    previousStepResult = DetermineStepResult(previousStepResult, testStep, routineTestHistory);
                    var history = new RoutineTestStepHistory
                                      {
                                          RoutineTestId = routineTestHistory.EntityId.Value,
                                          OriginalId = i == 0 ? testStep.StepId.Value : -1,
                                          CreatedAt = routineTestHistory.CreatedAt,
                                          StepType = (int)testStep.StepType,
                                          Result = (int)previousStepResult,
                                          ResultId = testStep.StepType + resultCounter.ToString(),
                                          ResultTimestamp = routineTestHistory.StartDate,
                                          InLevel = routineTestHistory.InLevel,
                                          StableWeight = true,
                                          GrossWeightPrecision = 6,
                                          NetWeightPrecision = 6,
                                          TareWeightPrecision = 6
                                      };

                    if (testStep is ZeroTestStep)
                    {
                        history.GrossWeight = 0.0001m;
                        history.NetWeight = 0.0001m;
                        history.WeightUnit = (int)WeightUnit.Milligram;
                        // A zero step clears the remembered tare, so following weight steps get a
                        // tare of 0.
                        lastTareTestStepHistory = null;
                    }

                    var tareStep = testStep as TareTestStep;
                    if (tareStep != null)
                    {
                        history.GrossWeight = tareStep.TareValue;
                        history.NetWeight = tareStep.TareValue;
                        history.WeightUnit = (int?)tareStep.TareValueUnit;
                        history.TareName = tareStep.TareName;
                        history.TareWeight = history.NetWeight;
                        history.TareUnit = (int?)tareStep.TareValueUnit;

                        // Remembered so later weight steps in the same or following passes can add
                        // this tare to their gross weight.
                        lastTareTestStepHistory = history;
                    }

                    var weightTestStep = testStep as WeightTestStep;
                    if (weightTestStep != null)
                    {
                        // Only historical weights whose nominal value equals the step's nominal
                        // value are used for the reference.
                        var compatibleWeights = _historicalTestWeights
                            .Where(weight => weight.NominalWeight == weightTestStep.NominalWeight.Value)
                            .ToArray();
                        var selectedWeight = compatibleWeights[Random.Next(compatibleWeights.Length)];
                        history.TestWeightId = selectedWeight.EntityId;
                        history.WeightUnit = (int?)weightTestStep.NominalWeightUnit;
                        // Net weight is the nominal weight plus 0 to 0.099. With nominal 2, a draw
                        // of 37 and a remembered tare of 1, net is 2.037 and gross is 3.037.
                        history.NetWeight = weightTestStep.NominalWeight.Value + (decimal)Random.Next(0, 100) / 1000;
                        history.TareWeight = lastTareTestStepHistory != null
                                                 ? lastTareTestStepHistory.TareWeight
                                                 : 0;
                        history.GrossWeight = history.NetWeight + history.TareWeight;
                        // Weight rows use the fixed word "Weight" plus the counter instead of the
                        // step type name.
                        history.ResultId = "Weight" + resultCounter;
                        history.ErrorLimit = weightTestStep.ErrorToleranceValue;
                        history.ErrorLimitUnit = (int?)weightTestStep.ErrorToleranceUnit;
                    }

                    _daVinciDatabase.QualityManagementDal.RoutineTestStepHistoryRepository.Save(history);
                    resultCounter++;
                }
            }
        }

        private static RoutineTestStepResult DetermineStepResult(RoutineTestStepResult previousStepResult,
                                                                 BaseRoutineTestStep step,
                                                                 RoutineTestHistory routineTestHistory)
        {
            // While the chain is Ok or Warning, zero steps stay Ok and all other steps take their
            // result from the overall test result. Once any step is Error or Unknown, every later
            // step is Unknown. For a failed test with zero, weight, weight, the results are Ok,
            // Error, Unknown.
            if (previousStepResult == RoutineTestStepResult.Ok || previousStepResult == RoutineTestStepResult.Warning)
            {
                switch (step.StepType)
                {
                    case RoutineTestStepType.Zero:
                        previousStepResult = RoutineTestStepResult.Ok;
                        break;
                    default:
                        // ReSharper disable PossibleInvalidOperationException
                        var result = (RoutineTestResult)routineTestHistory.Result;
                        switch (result)
                        {
                            case RoutineTestResult.Passed:
                                previousStepResult = RoutineTestStepResult.Ok;
                                break;
                            case RoutineTestResult.PassedWithWarning:
                                previousStepResult = RoutineTestStepResult.Warning;
                                break;
                            case RoutineTestResult.Failed:
                                previousStepResult = RoutineTestStepResult.Error;
                                break;
                            case RoutineTestResult.Unknown:
                                previousStepResult = RoutineTestStepResult.Unknown;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("Unexpected test result: " + result);
                        }
                        // ReSharper restore PossibleInvalidOperationException
                        break;
                }
            }
            else
            {
                previousStepResult = RoutineTestStepResult.Unknown;
            }

            return previousStepResult;
        }

        private void FillServiceHistory()
        {
            for (var i = 0; i < HistoryRecordsToGenerate; i++)
            {
                // Same day-offset scheme as the adjustment history: index 150 lands 50 days back.
                var creationTime = DateTime.Now.AddDays(-i % 100);

                var history = new ServiceHistory
                                  {
                                      CreatedAt = creationTime,
                                      LastServiceDate = creationTime,
                                      NextServiceDate = creationTime.AddDays(1),
                                      UserName = GetUserName(i)
                                  };

                _daVinciDatabase.ServiceDal.ServiceHistoryRepository.Save(history);
            }
        }

        private void FillSoftwareHistory()
        {
            for (var i = 0; i < HistoryRecordsToGenerate; i++)
            {
                var softwareHistory = CreateSoftwareHistory(i);
                _daVinciDatabase.SettingDal.SoftwareHistoryRepository.Save(softwareHistory);
            }
        }

        private SoftwareHistory CreateSoftwareHistory(int index)
        {
            var softwareHistory = new SoftwareHistory
                                      {
                                          CreatedAt = DateTime.Now,
                                          Name = StringHelper.Format("Software{0:0000}", index),
                                          Number = StringHelper.Format("Number{0:0000}", index),
                                          Version = StringHelper.Format("01.01.01.{0:0000}", index),
                                          UserName = GetUserName(index),
                                          HardwareId = StringHelper.Format("HWID{0:000000}", index)
                                      };

            return softwareHistory;
        }

        private static string RandomString(string prefix, int fieldLength)
        {
            const string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

            // Appends fieldLength minus the prefix length random uppercase letters or digits, so
            // the result is exactly fieldLength long. For example, "GP_" with 10 gives 7 random
            // characters. A prefix as long as fieldLength gets nothing appended, and a longer one
            // makes Enumerable.Repeat throw ArgumentOutOfRangeException.
            return prefix + new string(
                Enumerable.Repeat(Chars, fieldLength - prefix.Length)
                .Select(s => s[Random.Next(s.Length)])
                .ToArray());
        }

        private string GetRandomUserName()
        {
            // Returns "System" until FillRealUsers has run on this instance. After that it returns
            // a randomly picked user name.
            return _users == null ? "System" : _users[Random.Next(_users.Count - 1)].UserName;
        }

        private string GetUserName(int index)
        {
            // Returns "User " plus the index while no users exist. After that it rotates through
            // the generated users by index.
            return _users == null ? "User " + index : _users[index % _users.Count].UserName;
        }
    }
}
