/*
 * Adds a WriteTo.IikoSink() extension that registers an IikoSink, with an optional format
 * provider, on a Serilog configuration.
 */
using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            var sink = new IikoSink(formatProvider);
            // A Verbose minimum with no level switch means the sink receives every event that
            // passes the logger's own level.
            return loggerConfiguration.Sink(sink, LogEventLevel.Verbose, null);
        }
    }
}
