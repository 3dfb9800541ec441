using System.IO;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class AlibiMemoryTests
    {
        /// <summary>
        /// The alibi memory history of a balance whose bridge has an alibi memory (XPR4002S), with a file server
        /// configured: More actions offers export, status, retention period and delete-all; the status popup shows the
        /// memory; the retention popup is editable, refuses 5000 days (over the 3650 the memory takes) and stores 365,
        /// which the status popup then shows, also after a restart; the export to the file server chosen in the options
        /// popup tries that server (the OS stand-in connects no network share, so the access test reports the network
        /// error).
        /// </summary>
        [Fact]
        public void TheAlibiStatusAndRetentionPopupsShowAndStoreAndTheExportGoesToTheFileServer()
        {
            string output, log;
            var root = StartTests.MakeTerminalRoot();
            var views = StartTests.Run(root,
                "/s:IsLicenseAgreed=true /m:SimulatedBalanceModelDesignation=XPR4002S /s:FileServerEnabled=true /s:FileServerAddress=fileserver /s:FileServerShareName=share", new[]
            {
                "wait 18", "key LeftFlyIn", "press AlibiMemoryHistoryCommand", "wait 3", "press MoreActionsCommand", "show ContentViewModels Text",
                "press ContentViewModels[1].Command", "wait 2", "show UsedMemory", "show AlibiMemoryRetentionPeriod", "press CancelCommand",
                "press MoreActionsCommand", "press ContentViewModels[2].Command", "wait 1", "show IsEnabled", "type AlibiMemoryRetentionPeriod 5000",
                "show VisibleStatusBar Message", "type AlibiMemoryRetentionPeriod 365", "press ApplyCommand", "wait 1", "press MoreActionsCommand",
                "press ContentViewModels[1].Command", "wait 2", "show AlibiMemoryRetentionPeriod", "press CancelCommand", "press MoreActionsCommand",
                "press ContentViewModels[0].Command", "wait 1", "check IsFileServerSelected", "press NextCommand", "wait 5", "quit"
            }, out output);
            var restarted = StartTests.Run(root, "/m:SimulatedBalanceModelDesignation=XPR4002S", new[]
            {
                "wait 18", "key LeftFlyIn", "press AlibiMemoryHistoryCommand", "wait 3", "press MoreActionsCommand",
                "press ContentViewModels[1].Command", "wait 2", "show AlibiMemoryRetentionPeriod", "quit"
            }, out log);

            Assert.Contains("[show] ContentViewModels 4 Text: PopupTaskMoreActionsDeleteAllAlibiMemoryRecords", views);
            Assert.Contains("[show] UsedMemory: 0 %", views);
            Assert.Contains("[show] AlibiMemoryRetentionPeriod: 3650 GlobalExpiryModeDays", views);
            Assert.Contains("[show] IsEnabled: true", views);
            Assert.Contains("[show] VisibleStatusBar Message: GlobalStatusValueOutOfRangeWithoutUnit", views);
            Assert.Contains("[show] AlibiMemoryRetentionPeriod: 365 GlobalExpiryModeDays", views);
            Assert.Contains("[view] MainPageFileService: PRIRONOR.DaVinci.Gui.FileGuiServiceFileServerTestAccess", views);
            Assert.Contains("Could not create network connection", output);
            Assert.Contains("[show] AlibiMemoryRetentionPeriod: 365 GlobalExpiryModeDays", restarted);
        }

        /// <summary>
        /// With the mock setting MockAlibiIsEnabled on, the default XPR6U records a main result in its alibi memory: the
        /// left fly-in shows the alibi memory, its history lists the record, the status names the newest record's date and
        /// the export to the USB disk writes the record.
        /// </summary>
        [Fact]
        public void TheMockSettingMockAlibiIsEnabledRecordsAMainResultThatTheHistoryStatusAndExportShow()
        {
            string output;
            var root = StartTests.MakeTerminalRoot();
            Directory.CreateDirectory(Path.Combine(root, "UsbDisk"));
            var views = StartTests.Run(root, "/s:IsLicenseAgreed=true /m:MockAlibiIsEnabled=true", new[]
            {
                "wait 18", "press AddResultCommand", "wait 2", "key LeftFlyIn", "show IsAlibiMemoryButtonVisible", "press AlibiMemoryHistoryCommand",
                "wait 2", "show ShownItems Title", "press MoreActionsCommand", "press ContentViewModels[1].Command", "wait 2", "show NewestRecord",
                "press CancelCommand", "press MoreActionsCommand", "press ContentViewModels[0].Command", "wait 2", "select UsbSources 1",
                "press ConfirmCommand", "wait 3", "quit"
            }, out output);

            Assert.Contains("[show] IsAlibiMemoryButtonVisible: true", views);
            Assert.Contains("[show] ShownItems 1 Title: AlibiMemoryDataTitlePrefix 1", views);
            Assert.Matches(@"\[show\] NewestRecord: \w{3} \d+ \d{4}", views);
            var export = Directory.GetFiles(Path.Combine(root, "UsbDisk", "SAMPLE INSTRUMENTS", "Alibi"), "*.csv");
            Assert.Matches(@"\n30314729,000001,", File.ReadAllText(Assert.Single(export)));
        }
    }
}
