// Stand-in for Sentry.Serilog, Serilog's error-tracking sink, which no registry serves here.
// The served Sentry SDK does the work: this starts it, hands it each log event and closes it.
using System;
using Sentry;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
	public class SentrySerilogOptions : SentryOptions
	{
		/// <summary>
		/// Left unset, this stays at Verbose, so every log event becomes a breadcrumb;
		/// Sentry.Serilog defaults it to Information.
		/// </summary>
		public LogEventLevel MinimumBreadcrumbLevel { get; set; }

		/// <summary>
		/// Left unset, this stays at Verbose, so every level is captured as an event here;
		/// Sentry.Serilog defaults it to Error.
		/// </summary>
		public LogEventLevel MinimumEventLevel { get; set; }
	}

	public static class SentrySinkExtensions
	{
		public static LoggerConfiguration Sentry(
			this LoggerSinkConfiguration loggerConfiguration,
			Action<SentrySerilogOptions> configure)
		{
			var options = new SentrySerilogOptions();
			configure(options);
			return loggerConfiguration.Sink(new SentrySink(options));
		}
	}

	public sealed class SentrySink : ILogEventSink, IDisposable
	{
		// Indexed by Serilog's LogEventLevel, Verbose to Fatal.
		private static readonly SentryLevel[] EventLevels =
		{
			SentryLevel.Debug, SentryLevel.Debug, SentryLevel.Info, SentryLevel.Warning, SentryLevel.Error, SentryLevel.Fatal
		};

		private static readonly BreadcrumbLevel[] BreadcrumbLevels =
		{
			BreadcrumbLevel.Debug, BreadcrumbLevel.Debug, BreadcrumbLevel.Info, BreadcrumbLevel.Warning, BreadcrumbLevel.Error, BreadcrumbLevel.Fatal
		};

		private readonly SentrySerilogOptions _options;
		private readonly IDisposable _sdk;

		public SentrySink(SentrySerilogOptions options)
		{
			_options = options;
			_sdk = SentrySdk.Init(options);
		}

		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage();
			if (logEvent.Level >= _options.MinimumEventLevel)
			{
				SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
				{
					Message = message,
					Level = EventLevels[(int)logEvent.Level]
				});
			}

			if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
			{
				SentrySdk.AddBreadcrumb(message, level: BreadcrumbLevels[(int)logEvent.Level]);
			}
		}

		public void Dispose()
		{
			_sdk.Dispose();
		}
	}
}
