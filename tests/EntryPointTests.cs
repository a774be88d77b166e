using System;
using System.Collections.Generic;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

// PluginContext, Serilog's Log and the Sentry SDK are global: every test is in this one class, so they
// run one at a time.
public sealed class EntryPointTests : ILog
{
	private readonly List<string> lines = new List<string>();

	public EntryPointTests()
	{
		PluginContext.Log = this;
		PluginContext.Operations = new HostOperations(new[] { "Till 1", "Main hall", "D-01" });
	}

	void ILog.Info(string message)
	{
		lines.Add("Info " + message);
	}

	void ILog.Warn(string message)
	{
		lines.Add("Warn " + message);
	}

	void ILog.Error(string message)
	{
		lines.Add("Error " + message);
	}

	void ILog.Error(string message, Exception exception)
	{
		// Only the exception's message follows a bar, which is what the level-routing test matches
		// against.
		lines.Add("Error " + message + " | " + exception.Message);
	}

	[Fact]
	public void LoadsAndUnloads()
	{
		var plugin = new EntryPoint();
		Assert.Contains(lines, line => line.StartsWith("Info Main part started"));
		Assert.Contains(lines, line => line.StartsWith("Warn Start project:"));
		Assert.True(SentrySdk.IsEnabled);

		plugin.Dispose();
		Assert.Equal("Info Plugin stopped.", lines[lines.Count - 1]);
		Assert.False(SentrySdk.IsEnabled);
	}

	[Fact]
	public void RoutesEachLevelToTheHostLog()
	{
		using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger())
		{
			logger.Error(new InvalidOperationException("boom"), "failed");
			logger.Error("failed");
			logger.Information("info");
			logger.Verbose("verbose");
			logger.Debug("debug");
			logger.Warning("warning");
			logger.Fatal(new InvalidOperationException("crash"), "fatal");
		}

		// The expected order follows the calls: Verbose and Debug arrive as Warn, and Fatal
		// arrives as Error with its exception message.
		Assert.Equal(new[]
		{
			"Error failed | boom", "Error failed", "Info info",
			"Warn verbose", "Warn debug", "Warn warning", "Error fatal | crash"
		}, lines);
	}

	[Fact]
	public void SendsWarningsToErrorTrackingWithTheHostTags()
	{
		using (new EntryPoint())
		{
			SentryEvent sent = null;
			// The processor keeps the event and drops it, so nothing leaves the machine.
			SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
			{
				sent = e;
				return null;
			}));
			// An information event must leave the last event id unchanged. A warning must change
			// it even though the processor drops the event.
			var lastEventId = SentrySdk.LastEventId;

			Log.Information("info");
			Assert.Equal(lastEventId, SentrySdk.LastEventId);

			Log.Warning("warning");
			Assert.NotEqual(lastEventId, SentrySdk.LastEventId);
			Assert.Equal(SentryLevel.Warning, sent.Level);
			Assert.Equal("Till 1", sent.Tags["TerminalName"]);
			Assert.Equal("D-01", sent.Tags["DepartmentCode"]);
		}
	}

	[Fact]
	public void LogsAFailingStartAndStillUnloads()
	{
		// With no arguments, either host lookup throws IndexOutOfRangeException, whose message
		// starts with the text checked below.
		PluginContext.Operations = new HostOperations(new string[0]);

		var plugin = new EntryPoint();
		Assert.Contains(lines, line => line.StartsWith("Error Index was outside"));

		plugin.Dispose();
		Assert.Equal("Info Plugin stopped.", lines[lines.Count - 1]);
	}
}
