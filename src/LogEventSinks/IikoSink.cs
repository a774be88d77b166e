/*
 * Forwards rendered Serilog events to the host's PluginContext.Log. Error and Fatal map to Error,
 * along with the exception when present. Information maps to Info, and every other level maps to
 * Warn.
 */
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;
using System;

namespace Plugin.LogEventSinks
{
	public class IikoSink : ILogEventSink
	{
		private readonly IFormatProvider _formatProvider;

		public IikoSink(IFormatProvider formatProvider)
		{
			_formatProvider = formatProvider;
		}

		public void Emit(LogEvent logEvent)
		{
			var message = logEvent.RenderMessage(_formatProvider);
			// Only Error and Fatal events pass their exception on; exceptions attached to lower
			// levels are dropped.
			if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
			{
				PluginContext.Log.Error(message, logEvent.Exception);
				return;
			}

			if (logEvent.Level >= LogEventLevel.Error)
			{
				PluginContext.Log.Error(message);
				return;
			}

			if (logEvent.Level == LogEventLevel.Information)
			{
				PluginContext.Log.Info(message);
				return;
			}

			// Verbose, Debug and Warning map to Warn.
			PluginContext.Log.Warn(message);
		}
	}
}
