/*
 * Acts as the host's plugin entry point. The constructor first builds a Serilog logger that writes
 * to an HTTP endpoint, Sentry and the host's own log. It then initializes the view session and the
 * plugin context, and starts SailPlayPlugin.Plugin with a shared stack of disposables. Dispose
 * undoes this in reverse order: it stops the plugin, disposes the stack newest first, shuts down
 * the view session, and then flushes and closes the logger. Start-up exceptions are logged to the
 * host log and not rethrown, so any steps after the failing one are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Sentry.Serilog;

namespace Plugin
{
    /// <summary>
    ///     Данный класс представляет собой точку входа в плагин.
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Passed to SailPlayPlugin.Plugin.Run; Dispose pops and disposes whatever it holds, newest
        /// first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        ///     Создает экземпляр плагина.
        /// </summary>
        public EntryPoint()
        {
            // Created before the try so that Dispose can still drain it if start-up throws.
            subscriptions = new Stack<IDisposable>();
            try
            {
                // Runs first so the logger exists before the view session and Run; the logger
                // setup itself queries the host through PluginContext.Operations.
                InitializeComponents();
                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (Exception e)
            {
                // Writes to the host log rather than Serilog, because Log.Logger is not replaced
                // if InitializeLogger itself threw.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo
                .Http(Consts.ElkUrl, queueLimitBytes: null)
                .WriteTo
                .Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and above are kept only as breadcrumbs; Warning and above become
                    // Sentry events. For example, an Information message shows up only as a
                    // breadcrumb on a later Warning event.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    // Reads the host terminal and restaurant once, while the logger is being
                    // configured. An exception here reaches the constructor's catch and skips
                    // ViewSession.Initialize and Run.
                    AddIikoTags(item);
                })
                .WriteTo
                .IikoSink()
                .CreateLogger();
        }
        
        private static void AddIikoTags(SentrySerilogOptions item) {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);
            
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        ///     Освобождает ресурсы плагина.
        /// </summary>
        public void Dispose()
        {
            // Each teardown stage has its own try so that a failure in one stage does not skip the
            // later ones.
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
                // ignore
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Pop happens before Dispose, so an item whose Dispose throws is still removed and the
            // loop terminates.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    // ignore
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }


            // Flushes Serilog after teardown so messages from the earlier stages are sent; the
            // final message goes to the host log directly because Serilog is closed by then.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
