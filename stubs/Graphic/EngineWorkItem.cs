// Stand-in for the graphic engine, a renderer that is not rebuilt here: it loads a loose-XAML
// graphic into the container's workspace and raises the engine's topics, and no more.
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine
{
    /// <summary>
    /// The engine's work item. It holds no field of a WPF type, so that it loads where only
    /// WindowsBase is present.
    /// </summary>
    public class EngineWorkItem : WorkItem
    {
        public const string BlinkingStatusTopic = "Event://iPCS//Graphic//Engine//BlinkingStatus";
        public const string WindowStatusChangedTopic = "Event://iPCS//Graphic//Engine//WindowStatusChanged";
        public const string WindowActiveTopic = "Event://iPCS//Graphic//Engine//WindowActive";
        public const string GraphicFileUnloadedTopic = "Event://iPCS//Graphic//Engine//GraphicFileUnloaded";

        private object graphicViewMainContent;

        public event EventHandler<ObjectSelectedEventArgs> ObjectSelected;

        public FrameworkElement GraphicViewMainContent
        {
            get { return (FrameworkElement)graphicViewMainContent; }
        }

        /// <summary>
        /// Loads the graphic file that the container's command line names and shows it in the
        /// root's "contentWorkspace"; a command line that does not parse leaves the content as it was.
        /// </summary>
        public void ReLoad()
        {
            CommandParsingService parseCmd = new CommandParsingService();
            if (!parseCmd.ParseCommand(Convert.ToString(Parent.State["CommandLineArguments"])))
                return;

            FrameworkElement content;
            using (FileStream stream = File.OpenRead(parseCmd.CommandArgument.GraphicFile))
            {
                content = (FrameworkElement)XamlReader.Load(stream);
            }
            content.PreviewMouseDown += Content_PreviewMouseDown;
            graphicViewMainContent = content;

            RootWorkItem.Workspaces["contentWorkspace"].Show(content);
        }

        /// <summary>Returns the tag name that the element carries in its Tag, or null.</summary>
        public string GetDataItem(FrameworkElement element)
        {
            return element.Tag as string;
        }

        public void RaiseBlinkingStatusEvent(bool blinkingState)
        {
            RootWorkItem.EventTopics[BlinkingStatusTopic].Fire(this, new DataEventArgs<bool>(blinkingState));
        }

        public void RaiseWindowStatusChangedEvent(WindowState windowState)
        {
            RootWorkItem.EventTopics[WindowStatusChangedTopic].Fire(this, new DataEventArgs<WindowState>(windowState));
        }

        public void RaiseWindowActiveEvent(bool isActive)
        {
            RootWorkItem.EventTopics[WindowActiveTopic].Fire(this, new DataEventArgs<bool>(isActive));
        }

        public void RaiseGraphicFileUnloadedEvent()
        {
            RootWorkItem.EventTopics[GraphicFileUnloadedTopic].Fire(this, EventArgs.Empty);
        }

        private void Content_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ObjectSelected != null)
                ObjectSelected(this, new ObjectSelectedEventArgs(e.OriginalSource));
        }
    }

    public class ObjectSelectedEventArgs : EventArgs
    {
        public ObjectSelectedEventArgs(object selectedObject)
        {
            SelectedObject = selectedObject;
        }

        public object SelectedObject { get; private set; }
    }
}
