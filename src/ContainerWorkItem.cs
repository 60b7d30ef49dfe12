/*
 * Manages the debug container window for the graphic engine. On a load-container event it closes
 * and drops any existing window and refreshes the state copied from the parent. It then creates a
 * new window registered in the root work item, wires the window to the engine work item, reloads
 * the engine and shows the window. Finally it makes any open debug window owned by the new window
 * and sizes the window from the command line. On a close event it closes the window unless the
 * window is already closing. The window's closing handler releases the debug window and tells the
 * engine that the graphic file was unloaded.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Windows;
using EngineResources = Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Properties.Resources;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container
{
    public class ContainerWorkItem : WorkItem
    {
        public void Initialize()
        { }

        [EventSubscription("Event://iPCS//Graphic//Debug//LoadContainerWindow", Thread = ThreadOption.UserInterface)]
        public void ReLoad(object sender, DataEventArgs<bool> args)
        {
            // The window is kept in the root work item's items under a fixed name, so this finds
            // the window from the previous load, if there is one.
            MyContainer shellWindow = RootWorkItem.Items.Get<MyContainer>("MyContainer");

            if (shellWindow != null)
            {
                shellWindow.Close();

                // Removing the old window frees the name, so that AddNew below can register a
                // fresh window under it.
                RootWorkItem.Items.Remove(shellWindow);
            }

            SetState();

            shellWindow = RootWorkItem.Items.AddNew<MyContainer>("MyContainer");

            shellWindow.AddUIExtension(RootWorkItem);

            // Setting this property moves the window's object-selection subscription onto this
            // engine work item.
            shellWindow.EngineWI = this.WorkItems.Get<EngineWorkItem>("EngineWorkItem");

            // The window's OnClosing override raises Closing only on its first close, after it has
            // unregistered its toolbar site, so this handler runs once per window.
            shellWindow.Closing += new System.ComponentModel.CancelEventHandler(shellWindow_Closing);

            shellWindow.EngineWI.ReLoad();

            shellWindow.Show();

            // A debug window stored in root state is made owned by the new container, which keeps
            // it above the container; the closing handler clears this ownership again.
            if (RootWorkItem.State["DebugWindowState"] != null)
            {
                Window debugWin = RootWorkItem.State["DebugWindowState"] as Window;
                if (debugWin != null)
                {
                    debugWin.Owner = shellWindow;
                    debugWin.Activate();
                }
            }

            SetWindowSize(shellWindow);          
        }

        public void SetWindowSize(MyContainer shellWindow)
        {
            WindowSizes windowSize = GetWindowSize();

            switch (windowSize)
            {
                case WindowSizes.FULL:
                    shellWindow.WindowState = System.Windows.WindowState.Maximized;
                    break;
                case WindowSizes.HALF:
                    shellWindow.WindowState = System.Windows.WindowState.Normal;

                    System.Drawing.Rectangle rcWindow = System.Windows.Forms.SystemInformation.WorkingArea;
                    // HALF uses half of the screen working area; for example, a 1920x1040 working
                    // area gives a 960x520 window.
                    shellWindow.Width = rcWindow.Width / 2;
                    shellWindow.Height = rcWindow.Height / 2;
                    break;
                case WindowSizes.NATIVE:
                    shellWindow.WindowState = System.Windows.WindowState.Normal;

                    // NATIVE fits the window to the engine's main content, with 25 extra in width
                    // and 75 in height; for example, 800x600 content gives an 825x675 window.
                    shellWindow.Width = shellWindow.EngineWI.GraphicViewMainContent.Width + 25;
                    shellWindow.Height = shellWindow.EngineWI.GraphicViewMainContent.Height + 75;
                    break;
                // Any other value, including the SCALING fallback, only restores the window and
                // leaves its size unchanged.
                default:
                    shellWindow.WindowState = System.Windows.WindowState.Normal;
                    break;
            }
        }

        [EventSubscription("Event://iPCS//Graphic//Debug//CloseDebugWindow", Thread = ThreadOption.UserInterface)]
        public void ClosedWindow(object sender, DataEventArgs<bool> args)
        {
            MyContainer shellWindow = RootWorkItem.Items.Get<MyContainer>("MyContainer");

            if (shellWindow != null)
            {
                // The check keeps Close from being called again while the window's own close is
                // already under way.
                if (!shellWindow.Isclosing)
                    shellWindow.Close();
            }
        }        

        #region Event Handlers

        public void shellWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EngineWorkItem engine = this.WorkItems.Get<EngineWorkItem>("EngineWorkItem");

            if (RootWorkItem.State["DebugWindowState"] != null)
            {
                Window debugWin = RootWorkItem.State["DebugWindowState"] as Window;
                if (debugWin != null)
                {
                    // Clearing the owner keeps the debug window from being closed together with
                    // the container, because WPF closes owned windows along with their owner.
                    debugWin.Owner = null;
                }
            }

            if (engine != null)
            {
                engine.RaiseGraphicFileUnloadedEvent();
            }
        }

        #endregion Event Handlers

        #region Internal Methods

        public void SetState()
        {
            // Values are copied from the parent one by one, so later changes in the parent appear
            // here only after SetState runs again, which ReLoad does on each load.
            State["CommandLineArguments"] = Parent.State["CommandLineArguments"];
            State["IsDebuggingState"] = Parent.State["IsDebuggingState"];
            State["IsDebugMode"] = Parent.State["IsDebugMode"];
            State["DebugWindowSize"] = Parent.State["DebugWindowSize"];
            State["DebugWindowParam"] = Parent.State["DebugWindowParam"];
        }
        #endregion Internal Methods

        #region Private Methods
        
        private WindowSizes GetWindowSize()
        {
            // SCALING is returned when the command line fails to parse, after the user has been
            // shown an error box.
            WindowSizes windowSize = WindowSizes.SCALING;

            CommandParsingService parseCmd = new CommandParsingService();

            if (parseCmd.ParseCommand(Parent.State["CommandLineArguments"].ToString()))
            {
                windowSize = parseCmd.CommandArgument.WindowSize;
            }
            else
            {
                MessageBox.Show(EngineResources.ErrorCommandLineParameter,
                                EngineResources.MessageBoxCaption_CommandLineParameterError);
            }

            return windowSize;
        }
             
        #endregion Private Methods
    }
}
