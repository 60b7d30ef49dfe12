/*
 * The debug container window that hosts the engine's graphic view. It registers its toolbar as a
 * UI extension site on a given work item and tracks the element that the engine reports as
 * selected. On Enter or a left double-click it shows that element's tag name, unless the element
 * is a command source. It forwards activation and window-state changes to the engine work item and
 * fades out disabled toolbar items. On its first close it unregisters the site, removes the
 * content workspace and clears its content, and it cancels any later close requests.
 * AddUIExtension must be called before the window closes, because OnClosing uses the work item
 * that it stores.
 */
using Microsoft.Practices.CompositeUI;
using Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container.Properties;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container
{
    public partial class MyContainer : Window
    {
        private WorkItem rootWorkItem;
        private EngineWorkItem engineWI;
        private FrameworkElement selectedElement;
        /// <summary>
        /// Set on the first close; it is used to cancel repeated closes, and the container work
        /// item reads it before calling Close.
        /// </summary>
        private bool isclosing = false;

        public bool Isclosing { get { return isclosing; } }
        
        public EngineWorkItem EngineWI
        {
            get { return engineWI; }
            // The setter moves the subscription from the old engine to the new one, so selection
            // events from a replaced engine stop reaching this window.
            set
            {
                if (engineWI != null)
                {
                    this.engineWI.ObjectSelected -= this.EngineWI_ObjectSelected;
                }

                this.engineWI = value;
                this.engineWI.ObjectSelected += this.EngineWI_ObjectSelected;
            }
        }

        public MyContainer()
        {
            this.InitializeComponent();
            Title = Properties.Resources.DebugWindow_Title;
        }

        public void AddUIExtension(WorkItem item)
        {
            this.rootWorkItem = item;
            // Contribute the site for adding tools
            this.rootWorkItem.UIExtensionSites.RegisterSite("EngineToolbar", this.toolBar);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A later close request is cancelled before it reaches base, so the Closing event and
            // its handlers fire only once.
            if (isclosing)
            {
                e.Cancel = true;
                return;
            }

            isclosing = true;

            // Uncontribute the site
            this.rootWorkItem.UIExtensionSites.UnregisterSite("EngineToolbar");
            
            // The content workspace is removed from the root work item together with the toolbar
            // site, so neither registration outlives this window.
            this.rootWorkItem.Workspaces.Remove(this.rootWorkItem.Workspaces["contentWorkspace"]);

            if (this.engineWI != null)
            {
                this.engineWI.ObjectSelected -= this.EngineWI_ObjectSelected;
            }

            // Clearing the toolbar and the grid detaches the contributed tools and the content
            // from this window before it closes.
            toolBar.Items.Clear();
            mainGrid.Children.Clear();

            base.OnClosing(e);
        }

        protected override void OnStateChanged(System.EventArgs e)
        {
            base.OnStateChanged(e);
            if (engineWI != null)
            {
                engineWI.RaiseWindowStatusChangedEvent(this.WindowState);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter shows the tag name only when an element is selected and that element is
                // not a command source.
                if (selectedElement != null && !(selectedElement is ICommandSource))
                {
                    DisplayTagNameInMsgBox();
                }
            }

            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Only a left-button double-click counts; single clicks and other buttons fall through
            // to base handling.
            if ((e.ClickCount == 2) && (e.LeftButton == MouseButtonState.Pressed) && !(selectedElement is ICommandSource))
            {
                if (selectedElement != null && !(selectedElement is ICommandSource))
                {
                    DisplayTagNameInMsgBox();
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            if (this.engineWI != null)
            {
                this.engineWI.RaiseWindowActiveEvent(true);
            }
            base.OnActivated(e);
        }

        protected override void OnDeactivated(EventArgs e)
        {
            if (this.engineWI != null)
            {
                this.engineWI.RaiseWindowActiveEvent(false);
            }
            base.OnDeactivated(e);
        }

        #region Event Handlers
        private void EngineWI_ObjectSelected(object sender, ObjectSelectedEventArgs e)
        {
            // Selected objects must be FrameworkElements, because any other type makes this cast
            // throw.
            this.selectedElement = (FrameworkElement)e.SelectedObject;
        }
        
        #endregion

        #region Private Methods
        private void DisplayTagNameInMsgBox()
        {
            // When the engine finds no data item for the element, the resource's no-tag message is
            // shown instead.
            string tagName = this.engineWI.GetDataItem(this.selectedElement);
            if (tagName == null)
                tagName = Properties.Resources.NoTagNameFoundMsg;

            System.Windows.MessageBox.Show(tagName, Properties.Resources.TagNameMsgBox_Caption,
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }
        #endregion
        
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // Opacity is applied once after rendering to match each item's current enabled state,
            // and after that IsEnabledChanged keeps it in sync; items that are not UIElements are
            // skipped.
            foreach (var item in this.toolBar.Items)
            {
                UIElement toolbarItem = item as UIElement;
             
                SetToolBarItemOpacity(toolbarItem);

                if (toolbarItem != null)
                {
                    toolbarItem.IsEnabledChanged += ToolbarItem_IsEnabledChanged;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            foreach (var item in this.toolBar.Items)
            {
                UIElement toolbarItem = item as UIElement;

                if (toolbarItem != null)
                {
                    toolbarItem.IsEnabledChanged -= ToolbarItem_IsEnabledChanged;
                }
            }
        }

        private static void ToolbarItem_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement toolbarItem = sender as UIElement;

            SetToolBarItemOpacity(toolbarItem);
        }

        private static void SetToolBarItemOpacity(UIElement toolbarItem)
        {
            if (toolbarItem != null)
            {
                // Enabled items are fully opaque, and disabled items drop to 0.25 opacity, which
                // leaves them a quarter visible.
                if (toolbarItem.IsEnabled)
                {
                    toolbarItem.Opacity = 1.0;
                }
                else
                {
                    toolbarItem.Opacity = 0.25;
                }
            }
        }
    }
}
