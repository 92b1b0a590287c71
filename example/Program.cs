// The host's part and no more: it begins behind the host's licence check, which it does not make,
// hands the plug-in a host log and operations, creates it, and disposes it on Enter.
using System;
using System.IO;
using Resto.Front.Api;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: Example <terminal name> <restaurant name> <department code>");
                return 1;
            }

            PluginContext.Log = new HostLog(Console.Out);
            PluginContext.Operations = new HostOperations(args[0], args[1], args[2]);
            var plugin = new Plugin.EntryPoint();
            Console.ReadLine();
            plugin.Dispose();
            return 0;
        }
    }

    /// <summary>
    /// The host log: each call on its own line with its level, and the exception when one is given.
    /// </summary>
    public sealed class HostLog : ILog
    {
        private readonly TextWriter _output;

        public HostLog(TextWriter output)
        {
            _output = output;
        }

        public void Info(string message)
        {
            _output.WriteLine("INFO " + message);
        }

        public void Warn(string message)
        {
            _output.WriteLine("WARN " + message);
        }

        public void Error(string message)
        {
            _output.WriteLine("ERROR " + message);
        }

        public void Error(string message, Exception exception)
        {
            _output.WriteLine("ERROR " + message + " | " + exception);
        }
    }

    /// <summary>
    /// The host's terminal, with a new id, and restaurant.
    /// </summary>
    public sealed class HostOperations : IOperations, ITerminal, IRestaurant
    {
        private readonly string _terminalName;
        private readonly string _restaurantName;

        public HostOperations(string terminalName, string restaurantName, string departmentCode)
        {
            _terminalName = terminalName;
            _restaurantName = restaurantName;
            DepartmentCode = departmentCode;
        }

        public Guid Id { get; } = Guid.NewGuid();
        string ITerminal.Name => _terminalName;
        string IRestaurant.Name => _restaurantName;
        public string DepartmentCode { get; }

        public ITerminal GetHostTerminal()
        {
            return this;
        }

        public IRestaurant GetHostRestaurant()
        {
            return this;
        }
    }
}
