// Plain stand-in for the point-of-sale host's plugin API (Resto.Front.Api), which no registry
// serves: only the members that the plug-in calls, so that it builds and runs outside the host.
// It checks, grants and fakes no licence; that check is the host's.
using System;

namespace Resto.Front.Api
{
    /// <summary>
    /// A plug-in that the host creates and disposes.
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>
    /// The host's own log.
    /// </summary>
    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    /// <summary>
    /// What the host tells the plug-in about where it runs.
    /// </summary>
    public interface IOperations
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

    /// <summary>
    /// What the host hands the plug-in; the host sets it before it creates the plug-in.
    /// </summary>
    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperations Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Names the licence module that the host checks before it loads the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
