/*
 * Compile-time constants shared by the plugin: the host license module id, logging endpoints, and
 * project and release identifiers used as log properties and tags.
 */
namespace Plugin
{
	public static class Consts
	{
		public const int PluginLicenseModuleId = 21016318;
		public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.vendor.example/15";
		public const string ElkUrl = "https://logs.vendor.example";
		public const string ReleaseVersion = "10.11.19";
		public const string ReleaseType = "dev";
		public const string ProjectName = "iiko-sailplay";
		public const string SourceName = "plugin";
		public const string PluginName = "Plugin.SailPlayPlugin";
	}
}
