using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.MainApplication.Startup;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class UpdateSettingsTests
    {
        [Fact]
        public void LaunchArgumentsOfTheFormTypeKeyValueReachTheMatchingProviderAndOthersAreIgnored()
        {
            var container = new IocContainer();
            container.RegisterStaticInstance<ILockTransactionScopeFactory>(new TransactionService());
            ServiceLocator.Initialize(container, "UpdateSettingsTests");
            var provider = new RecordingConfiguration();
            MockSettings.Provider = provider;

            new TerminalApplicationStarter(container).UpdateSettings(new[] { "/M:SimulatedScale=on", "/mock:Other=", "m:NoSlash=1", "/x:Key=1" });

            Assert.Equal(new[] { "SimulatedScale=on", "Other=" }, provider.Set);
        }

        /// <summary>Test double: records the string properties set on it.</summary>
        private class RecordingConfiguration : IConfiguration
        {
            public readonly List<string> Set = new List<string>();

            public void SetProperty(string propertyName, string value) { Set.Add(propertyName + "=" + value); }

            public void ReadConfiguration() { }
            public string GetProperty(string propertyName, string defaultValue) { return defaultValue; }
            public T GetProperty<T>(string propertyName, T defaultValue) where T : struct, IConvertible { return defaultValue; }
            public T? GetProperty<T>(string propertyName, T? defaultValue) where T : struct, IConvertible { return defaultValue; }
            public T GetEnumProperty<T>(string propertyName, T defaultValue) where T : struct, IConvertible { return defaultValue; }
            public T? GetEnumProperty<T>(string propertyName, T? defaultValue) where T : struct, IConvertible { return defaultValue; }
            public void SetProperty<T>(string propertyName, T value) where T : struct, IConvertible { throw new NotSupportedException(); }
            public void SetProperty<T>(string propertyName, T? value) where T : struct, IConvertible { throw new NotSupportedException(); }
            public void SetEnumProperty<T>(string propertyName, T value) where T : struct, IConvertible { throw new NotSupportedException(); }
            public void SetEnumProperty<T>(string propertyName, T? value) where T : struct, IConvertible { throw new NotSupportedException(); }
        }
    }
}
