// Plain stand-in for the view session library (Awesome.Iiko.ViewSession), which is not in this
// repository and no registry serves: it only tells the host log that the session opens and closes.
using Resto.Front.Api;

namespace Awesome.Iiko.ViewSession
{
    /// <summary>
    /// The plug-in's view session.
    /// </summary>
    public static class ViewSession
    {
        public static void Initialize()
        {
            PluginContext.Log.Info("View session opened.");
        }

        public static void Shutdown()
        {
            PluginContext.Log.Info("View session closed.");
        }
    }
}
