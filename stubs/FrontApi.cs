// Stand-in for the host's plug-in API (Resto.Front.Api): the members the plug-in calls.
// The loading host sets PluginContext and implements the interfaces.
using System;

namespace Resto.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	public static class PluginContext
	{
		public static ILog Log { get; set; }

		public static IOperationService Operations { get; set; }
	}

	public interface ILog
	{
		void Info(string message);

		void Warn(string message);

		void Error(string message);

		void Error(string message, Exception exception);
	}

	public interface IOperationService
	{
		ITerminal GetHostTerminal();

		IRestaurant GetHostRestaurant();
	}

	public interface ITerminal
	{
		Guid Id { get; }

		string Name { get; }
	}

	public interface IRestaurant
	{
		string Name { get; }

		string DepartmentCode { get; }
	}
}

namespace Resto.Front.Api.Attributes
{
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
		}
	}
}
