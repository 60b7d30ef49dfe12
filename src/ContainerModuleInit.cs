/*
 * Loads the container module. It creates a named container work item under the injected parent,
 * copies the parent's startup state into it and lets an optional loader attach children. It then
 * starts the blinking service against the container.
 */
using Microsoft.Practices.CompositeUI;
using Welbetor.IA.iPCS.Platform.View.Graphic.Common.CustomLoader;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container
{
    public class ContainerModuleInit : ModuleInit
    {
        private WorkItem parentWorkItem;
        private ICustomWorkItemLoader customLoader;

        [ServiceDependency]
        public WorkItem ParentWorkItem 
        {
            set { parentWorkItem = value; }
            get { return parentWorkItem; }
        }

        [ServiceDependency]
        public ICustomWorkItemLoader CustomLoader
        {
            set { customLoader = value; }
        }

        public override void Load()
        {
            base.Load();

            ContainerWorkItem containerWI = parentWorkItem.WorkItems.AddNew<ContainerWorkItem>("ContainerWorkItem");
            containerWI.Initialize();
            
            containerWI.SetState();

            // The loader is optional, and with none injected no child work items are loaded here.
            if (customLoader != null)
                customLoader.LoadChildWorkItem("ContainerWorkItem", containerWI);

            // The service is looked up on the parent, but Start searches the container's own child
            // work items for the engine work item.
            IBlinkingService blinkingService = parentWorkItem.Services.Get<ContainerBlinkingService>();
            blinkingService.Start(containerWI);
        }
    }
}
