// Plain stand-in for the loyalty plugin core (SailPlayPlugin), which is not in this repository and
// no registry serves: no loyalty logic, only a line through Serilog's logger for each call and one
// subscription that the plug-in releases on stop.
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
    /// <summary>
    /// The loyalty core's context.
    /// </summary>
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("Loyalty plugin context initialized.");
        }
    }

    /// <summary>
    /// The loyalty core, started and stopped by the plug-in.
    /// </summary>
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Log.Information("Loyalty plugin started: {ProjectName} {ReleaseType} {ReleaseVersion}", projectName, releaseType, releaseVersion);
            subscriptions.Push(new Subscription());
        }

        public static void Stop()
        {
            Log.Information("Loyalty plugin stopped.");
        }

        private sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
                Log.Information("Loyalty plugin subscription released.");
            }
        }
    }
}
