/*
 * Starts and stops the plugin inside the host front application. The constructor sets up the
 * global Serilog logger, which writes to Sentry and to the host log. It then initializes the
 * SailPlay plugin context and the view session, and hands the shared subscriptions stack to
 * Main.Run. Any startup exception goes to the host log instead of being thrown. Dispose unwinds in
 * the reverse order: it stops Main, empties the stack, shuts down the view session, and closes the
 * logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Serilog.Events;
using Sentry.Serilog;
using Serilog.Configuration;
using Plugin.SailPlay;
using Plugin.Extensions;
using static Plugin.Consts;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
	[PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
	public sealed class EntryPoint: IFrontPlugin
	{
		/// <summary>
		/// A stack, so Dispose releases the subscriptions in reverse order of registration.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions;

		public EntryPoint()
		{
			subscriptions = new Stack<IDisposable>();

			try
			{
				// The logger is configured first, so the startup Log.Warning below reaches the
				// configured sinks.
				InitializeComponents();

				ViewSession.Initialize();

				Main.Run(subscriptions, ProjectName, ReleaseType, ReleaseVersion);

				Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
					ProjectName, ReleaseVersion, ReleaseType);
			} 
			catch (Exception e)
			{
				// Writes to the host log directly, because the failure may have come from
				// InitializeLogger, leaving Serilog unconfigured.
				PluginContext.Log.Error(e.Message, e);
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();

			SailPlay.PluginContext.Initialize();
		}

		private static void InitializeLogger()
		{
			// Replaces the global static logger. Every event carries the four release properties.
			// Sentry keeps Information and above as breadcrumbs but sends only Warning and above
			// as events.
			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty(nameof(ProjectName), ProjectName)
				.Enrich.WithProperty(nameof(SourceName), SourceName)
				.Enrich.WithProperty(nameof(ReleaseVersion), ReleaseVersion)
				.Enrich.WithProperty(nameof(ReleaseType), ReleaseType)
				.WriteTo.Sentry(item =>
				{
					item.Dsn = SentryDsn;
					item.SendDefaultPii = true;
					item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
					item.MaxBreadcrumbs= 100;
					item.Environment = ReleaseType;
					item.Release = ReleaseVersion;
					item.MinimumBreadcrumbLevel = LogEventLevel.Information;
					item.MinimumEventLevel = LogEventLevel.Warning;
					item.DefaultTags.Add(nameof(ProjectName), ProjectName);
					item.DefaultTags.Add(nameof(SourceName), SourceName);
					item.DefaultTags.Add(nameof(ReleaseVersion), ReleaseVersion);
					item.DefaultTags.Add(nameof(ReleaseType), ReleaseType);
					// Queries the host terminal and restaurant, so PluginContext.Operations must
					// already be usable when the logger is built.
					AddIikoTags(item);
				})
				.WriteTo.IikoSink()
				.CreateLogger();
		}
		private static void AddIikoTags(SentrySerilogOptions item)
		{
			var hostTerminal = PluginContext.Operations.GetHostTerminal();
			item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
			item.DefaultTags.Add("TerminalName", hostTerminal.Name);
			var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
			item.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
			item.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
		}

		public void Dispose()
		{
			try
			{
				// Main is stopped before the subscriptions it was given are disposed.
				Main.Stop();
			} 
			catch (InvalidComObjectException) { }
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Each subscription is disposed in its own try, so one failing Dispose does not skip
			// the rest. InvalidComObjectException is ignored without logging.
			while (subscriptions.Any())
			{
				try
				{
					subscriptions.Pop().Dispose();
				}
				catch (InvalidComObjectException) { }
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

			// Serilog is closed after all shutdown steps, so the final message goes straight to
			// the host log.
			Log.CloseAndFlush();

			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
