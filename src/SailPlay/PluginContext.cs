/*
 * Initialize only writes one information line through Serilog's static Log.
 */
using Serilog;

namespace Plugin.SailPlay
{
	public static class PluginContext
	{
		public static void Initialize()
		{
			Log.Information("Plugin context initialized");
		}
	}
}
