using System.Reflection;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class WeighingMethodTests
    {
        private static object Map(params object[] arguments)
        {
            var types = arguments.Length == 1 ? new[] { typeof(int?) } : new[] { typeof(ExpiryMode), typeof(int) };
            var method = typeof(WeighingMethod).GetMethod("MapExpiryMode", BindingFlags.NonPublic | BindingFlags.Static, null, types, null);
            return method.Invoke(null, arguments);
        }

        [Fact]
        public void StoredExpiryModeReadsBackAsWritten()
        {
            Assert.Equal(ExpiryMode.Days, Map((int?)(int)Map(ExpiryMode.Days, 30)));
            Assert.Equal(30, (int)Map(ExpiryMode.Days, 30));
            Assert.Equal(ExpiryMode.Off, Map((int?)(int)Map(ExpiryMode.Off, 30)));
        }
    }
}
