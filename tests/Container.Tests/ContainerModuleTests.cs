/*
 * Tests load the container module into a root work item set up as a host would, then check where
 * the container lands, what the loader receives and how blinks reach a recorder. xUnit creates a
 * new class instance for each test, so every test gets its own root, topics, blinking service and
 * recorder. LoadModule registers the optional loader, builds and loads ContainerModuleInit, and
 * returns whatever sits under "ContainerWorkItem". Timing tests pump a nested dispatcher frame so
 * the service's timer can run, with a stopwatch bounding the wait.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Threading;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Welbetor.IA.iPCS.Platform.View.Graphic.Common.CustomLoader;
using Welbetor.IA.iPCS.Platform.View.Graphic.Engine;
using Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container;
using Xunit;

namespace Container.Tests
{
    /// <summary>
    /// Joins the module as a host does: a root work item with the shell's state and the blinking
    /// service, an optional loader that adds the engine, and ContainerModuleInit built and loaded.
    /// </summary>
    public class ContainerModuleTests
    {
        /// <summary>
        /// Keeps the key and the work item it is handed, so a test can check what the module passed
        /// in.
        /// </summary>
        private class EngineLoader : ICustomWorkItemLoader
        {
            public string Key;
            public WorkItem WorkItem;

            public void LoadChildWorkItem(string key, WorkItem workItem)
            {
                Key = key;
                WorkItem = workItem;
                workItem.WorkItems.AddNew<EngineWorkItem>("EngineWorkItem");
            }
        }

        public class BlinkRecorder
        {
            public readonly List<bool> States = new List<bool>();

            [EventSubscription(EngineWorkItem.BlinkingStatusTopic)]
            public void OnBlinkingStatus(object sender, DataEventArgs<bool> e)
            {
                States.Add(e.Data);
            }
        }

        /// <summary>
        /// Each test instance owns this root, so topic subscriptions and services never carry over
        /// between tests.
        /// </summary>
        private readonly WorkItem root = new WorkItem();
        private readonly BlinkRecorder recorder;

        public ContainerModuleTests()
        {
            root.State["CommandLineArguments"] = "Graphic.xaml NATIVE";
            root.State["IsDebugMode"] = true;
            root.Services.AddNew<ContainerBlinkingService>();
            // Added through Items, so BuildNew subscribes OnBlinkingStatus to the root's
            // BlinkingStatus topic before any blink can fire.
            recorder = root.Items.AddNew<BlinkRecorder>();
        }

        private ContainerWorkItem LoadModule(ICustomWorkItemLoader loader)
        {
            // With a null loader, no ICustomWorkItemLoader is registered at all, which is the case
            // the no-loader test covers.
            if (loader != null)
                root.Services.Add<ICustomWorkItemLoader>(loader);
            root.Items.AddNew<ContainerModuleInit>().Load();
            // Get returns null, not an exception, when nothing is stored under that id or the
            // stored object is of another type.
            return root.WorkItems.Get<ContainerWorkItem>("ContainerWorkItem");
        }

        /// <summary>Runs the dispatcher until a blink arrives or the limit has passed.</summary>
        private void PumpDispatcher(Stopwatch watch, TimeSpan limit)
        {
            DispatcherFrame frame = new DispatcherFrame();
            // Checks every 20 ms and ends the frame at the first tick after a blink arrives or
            // after the limit; with a 4 s limit, the wait ends by about 4.02 s at most.
            DispatcherTimer poll = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
            poll.Tick += (sender, e) =>
            {
                if (recorder.States.Count > 0 || watch.Elapsed > limit)
                {
                    poll.Stop();
                    frame.Continue = false;
                }
            };
            poll.Start();
            // Blocks here, running dispatcher work (including the blinking service's timer) until
            // the tick handler sets Continue to false.
            Dispatcher.PushFrame(frame);
        }

        [Fact]
        public void ModuleLoad_AddsContainerUnderRoot_HandsItToLoader_AndFirstBlinkIsTrueAfterOneSecond()
        {
            EngineLoader loader = new EngineLoader();
            Stopwatch watch = Stopwatch.StartNew();

            ContainerWorkItem container = LoadModule(loader);

            Assert.NotNull(container);
            Assert.Same(root, container.Parent);
            Assert.Equal("Graphic.xaml NATIVE", container.State["CommandLineArguments"]);
            Assert.Equal(true, container.State["IsDebugMode"]);
            Assert.Equal("ContainerWorkItem", loader.Key);
            Assert.Same(container, loader.WorkItem);

            PumpDispatcher(watch, TimeSpan.FromSeconds(4));

            Assert.Equal(new[] { true }, recorder.States);
            // The lower bound of 900 ms allows the first blink 100 ms before one second, and the
            // upper bound matches the pump limit.
            Assert.InRange(watch.ElapsedMilliseconds, 900, 4000);
        }

        [Fact]
        public void BlinkingTimerElapsed_RaisesAlternatingStates_AndFlipsBlinkingState()
        {
            LoadModule(new EngineLoader());
            ContainerBlinkingService service = root.Services.Get<ContainerBlinkingService>();
            List<bool> statesAfter = new List<bool>();

            for (int tick = 0; tick < 3; tick++)
            {
                // Called directly with a null sender, so no dispatcher is needed; each call raises
                // the current state and then flips it.
                service.BlinkingTimer_Elapsed(null, EventArgs.Empty);
                statesAfter.Add(service.BlinkingState);
            }

            // Trace: the state starts true, so the first call raises true and leaves false; the
            // second raises false and leaves true; the third raises true and leaves false.
            Assert.Equal(new[] { true, false, true }, recorder.States);
            Assert.Equal(new[] { false, true, false }, statesAfter);
        }

        [Fact]
        public void ModuleLoad_WithoutLoader_HasNoEngineAndNeverBlinks()
        {
            Stopwatch watch = Stopwatch.StartNew();

            ContainerWorkItem container = LoadModule(null);

            // The engine only ever comes from a loader, so without one the container holds nothing
            // under "EngineWorkItem".
            Assert.Null(container.WorkItems.Get<EngineWorkItem>("EngineWorkItem"));
            PumpDispatcher(watch, TimeSpan.FromSeconds(1.5));
            // With no engine, a 1.5 s pump records no blink at all.
            Assert.Empty(recorder.States);
        }
    }
}
