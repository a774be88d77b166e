// Example host: does the POS front program's part and no more. The POS creates the plug-in only after
// its own licence check for the plug-in's module; this starts behind that check and checks nothing.
using System;
using Plugin;
using Resto.Front.Api;

PluginContext.Log = new ConsoleLog();
PluginContext.Operations = new HostOperations(args);
using (new EntryPoint())
{
	Console.ReadLine();
}

public sealed class ConsoleLog : ILog
{
	public void Info(string message)
	{
		Console.WriteLine("Info " + message);
	}

	public void Warn(string message)
	{
		Console.WriteLine("Warn " + message);
	}

	public void Error(string message)
	{
		Console.WriteLine("Error " + message);
	}

	public void Error(string message, Exception exception)
	{
		Console.WriteLine("Error " + message + Environment.NewLine + exception);
	}
}

/// <summary>
/// Answers the terminal name from the first argument and the restaurant from the second and third;
/// a missing argument makes the lookup throw.
/// </summary>
public sealed class HostOperations : IOperationService
{
	private readonly string[] args;

	public HostOperations(string[] args)
	{
		this.args = args;
	}

	public ITerminal GetHostTerminal()
	{
		return new Terminal { Id = Guid.NewGuid(), Name = args[0] };
	}

	public IRestaurant GetHostRestaurant()
	{
		return new Restaurant { Name = args[1], DepartmentCode = args[2] };
	}
}

public sealed class Terminal : ITerminal
{
	public Guid Id { get; set; }

	public string Name { get; set; }
}

public sealed class Restaurant : IRestaurant
{
	public string Name { get; set; }

	public string DepartmentCode { get; set; }
}
