/*
 * Holds compile-time constants the entry point uses for its license attribute, its log
 * destinations, and the project, source and release values attached to log output.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://public_key@sentry.example/1";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "2.5.18";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}
