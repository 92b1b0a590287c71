/*
 * Tests create the plug-in's EntryPoint against the example's HostLog and HostOperations, capture
 * everything the host log writes in a StringWriter, and assert on its lines. xUnit builds a new
 * PluginTests for each test, so the constructor resets PluginContext before every one.
 */
using System;
using System.IO;
using Example;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

// The tests share PluginContext, Serilog's Log.Logger and the Sentry SDK.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// Holds all output of HostLog, so assertions read the host log as plain text.
        /// </summary>
        private readonly StringWriter _hostLog = new StringWriter();

        /// <summary>
        /// Restores both context values each time, undoing the null Operations that the third test
        /// sets.
        /// </summary>
        public PluginTests()
        {
            PluginContext.Log = new HostLog(_hostLog);
            PluginContext.Operations = new HostOperations("Front 1", "Cafe Nord", "DEP-42");
        }

        private string[] HostLogLines()
        {
            // Splitting on Environment.NewLine matches what WriteLine appends, and
            // RemoveEmptyEntries drops the empty piece after the final newline.
            return _hostLog.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartWritesTheLoyaltyStartUpLineThroughTheLogger()
        {
            var plugin = new EntryPoint();
            plugin.Dispose();

            // Serilog renders string property values in quotes, so each constant is wrapped in
            // them.
            Assert.Contains($"INFO Loyalty plugin started: \"{Consts.ProjectName}\" \"{Consts.ReleaseType}\" \"{Consts.ReleaseVersion}\"", HostLogLines());
        }

        [Fact]
        public void StopReleasesInOrderAndEndsWithPluginStopped()
        {
            var plugin = new EntryPoint();
            // Discards the start-up lines, so the exact sequence checked below is only what
            // Dispose writes.
            _hostLog.GetStringBuilder().Clear();
            plugin.Dispose();

            Assert.Equal(new[]
            {
                "INFO Loyalty plugin stopped.",
                "INFO Loyalty plugin subscription released.",
                "INFO View session closed.",
                "INFO Plugin stopped."
            }, HostLogLines());
        }

        [Fact]
        public void StartWithoutHostContextLogsTheErrorAndDoesNotRunTheLoyaltyCore()
        {
            Log.Logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger();
            // With Operations null, the first host line is expected to be the
            // NullReferenceException message logged as an error.
            PluginContext.Operations = null;

            var plugin = new EntryPoint();

            Assert.StartsWith("ERROR Object reference not set", HostLogLines()[0]);
            Assert.DoesNotContain("Loyalty plugin", _hostLog.ToString());
            plugin.Dispose();
        }

        [Fact]
        public void IikoSinkWritesEachLevelAsItsCommentSays()
        {
            var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger();
            var exception = new InvalidOperationException("boom");

            // Fatal is expected as ERROR, and an exception follows " | " as HostLog.Error(message,
            // exception) writes it.
            logger.Error(exception, "error with exception");
            logger.Error("error");
            logger.Fatal(exception, "fatal");
            logger.Information("information");
            logger.Warning("warning");

            Assert.Equal(new[]
            {
                "ERROR error with exception | System.InvalidOperationException: boom",
                "ERROR error",
                "ERROR fatal | System.InvalidOperationException: boom",
                "INFO information",
                "WARN warning"
            }, HostLogLines());
        }
    }
}
