// Stands in for Microsoft.AppCenter, .Analytics and .Crashes: a reporting service that accepts every call and sends nothing.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose
    }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; }

        public static void Start(string appSecret, params Type[] services)
        {
        }

        public static Task SetEnabledAsync(bool enabled) => Task.CompletedTask;
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static Task SetEnabledAsync(bool enabled) => Task.CompletedTask;
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static Task SetEnabledAsync(bool enabled) => Task.CompletedTask;
    }
}
