// Example host: does the shell's part in loading the container module, and no more.
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Welbetor.IA.iPCS.Platform.View.Graphic.Common.CustomLoader;
using Welbetor.IA.iPCS.Platform.View.Graphic.Engine;
using Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container;

namespace ContainerHost
{
    /// <summary>
    /// Builds a root work item as a shell would, loads the container module into it, then runs the
    /// WPF dispatcher on the main thread until a shutdown is requested.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Started when the class is initialized, so each logged blink time is counted from about
        /// program start.
        /// </summary>
        private static readonly Stopwatch sinceStart = Stopwatch.StartNew();

        /// <summary>Puts the engine under the work item that the module hands in.</summary>
        private class EngineLoader : ICustomWorkItemLoader
        {
            /// <summary>
            /// The key is ignored, and the engine is always added under the work item handed in
            /// with the id "EngineWorkItem".
            /// </summary>
            public void LoadChildWorkItem(string key, WorkItem workItem)
            {
                workItem.WorkItems.AddNew<EngineWorkItem>("EngineWorkItem");
            }
        }

        /// <summary>
        /// Added through root.Items, so the work item builds it and subscribes both methods to the
        /// root's shared topics.
        /// </summary>
        public class EngineTopicsSubscriber
        {
            [EventSubscription(EngineWorkItem.BlinkingStatusTopic)]
            public void OnBlinkingStatus(object sender, DataEventArgs<bool> e)
            {
                // The format right-aligns the milliseconds in six characters, so a blink of true
                // after 1012 ms prints "  1012 ms: True".
                Console.WriteLine("{0,6} ms: {1}", sinceStart.ElapsedMilliseconds, e.Data);
            }

            [EventSubscription(EngineWorkItem.GraphicFileUnloadedTopic)]
            public void OnGraphicFileUnloaded(object sender, EventArgs e)
            {
                // The subscription uses the default Publisher thread option, so this stops the
                // dispatcher of the thread that fires the topic; that ends Dispatcher.Run in Main
                // only when the engine fires it on the main thread.
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
            }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            // Services and the loader go in before the module is built, because BuildNew sets
            // [ServiceDependency] properties only once, at build time.
            WorkItem root = new WorkItem();
            // The arguments are joined with spaces; for example, {"Graphic.xaml", "HALF"} becomes
            // "Graphic.xaml HALF".
            root.State["CommandLineArguments"] = string.Join(" ", args);
            root.Services.AddNew<ContainerBlinkingService>();
            root.Services.Add<ICustomWorkItemLoader>(new EngineLoader());
            root.Items.AddNew<EngineTopicsSubscriber>();

            root.Items.AddNew<ContainerModuleInit>().Load();

            // The container window is WPF, which runs on Windows only.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                root.EventTopics["Event://iPCS//Graphic//Debug//LoadContainerWindow"].Fire(null, new DataEventArgs<bool>(true));

            // Blocks here, running the main thread's message loop until OnGraphicFileUnloaded
            // requests shutdown.
            Dispatcher.Run();
        }
    }
}
