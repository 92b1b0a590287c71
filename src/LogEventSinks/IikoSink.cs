using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    /// <summary>
    /// Forwards Serilog events to the host's own log.
    /// </summary>
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            // A null format provider renders with the current culture.
            var logMessage = logEvent.RenderMessage(_formatProvider);

            // Error and Fatal are written as errors and Information keeps its level; Verbose, Debug
            // and Warning are all written as warnings.
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
                PluginContext.Log.Error(logMessage, logEvent.Exception);
            else if (logEvent.Level >= LogEventLevel.Error)
                PluginContext.Log.Error(logMessage);
            else if (logEvent.Level == LogEventLevel.Information)
                PluginContext.Log.Info(logMessage);
            else
                PluginContext.Log.Warn(logMessage);
        }
    }
}
