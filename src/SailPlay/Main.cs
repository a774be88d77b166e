using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
	/// <summary>
	/// The plug-in's main part. It registers nothing with the host yet, so Run pushes no subscription.
	/// </summary>
	public static class Main
	{
		public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
			string releaseVersion)
		{
			Log.Information("Main part started: {ProjectName} {ReleaseType} {ReleaseVersion}",
				projectName, releaseType, releaseVersion);
		}

		public static void Stop()
		{
			Log.Information("Main part stopped");
		}
	}
}
