// Stand-in for the Composite UI Application Block (CAB): a small working replacement written from
// its callers, with only the members they call.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A node of the work item tree: it holds child work items, items, services, state, UI
    /// extension sites and workspaces; the event topics are shared by the whole tree.
    /// </summary>
    public class WorkItem
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly EventTopicCollection eventTopics = new EventTopicCollection();

        public WorkItem()
        {
            WorkItems = new ManagedObjectCollection(this);
            Items = new ManagedObjectCollection(this);
            Services = new ServiceCollection(this);
            Services.Add<WorkItem>(this);
            State = new State();
            UIExtensionSites = new UIExtensionSiteCollection();
            Workspaces = new WorkspaceCollection();
        }

        public WorkItem Parent { get; private set; }

        public WorkItem RootWorkItem { get { return Parent == null ? this : Parent.RootWorkItem; } }

        public ManagedObjectCollection WorkItems { get; private set; }

        public ManagedObjectCollection Items { get; private set; }

        public ServiceCollection Services { get; private set; }

        public State State { get; private set; }

        public UIExtensionSiteCollection UIExtensionSites { get; private set; }

        public WorkspaceCollection Workspaces { get; private set; }

        public EventTopicCollection EventTopics { get { return RootWorkItem.eventTopics; } }

        /// <summary>
        /// Creates an object owned by this work item: a work item gets this one as its parent,
        /// [ServiceDependency] properties get this work item's services, [EventSubscription]
        /// methods are subscribed and workspace fields are added to Workspaces by field name.
        /// </summary>
        internal object BuildNew(Type type)
        {
            object built = Activator.CreateInstance(type);
            WorkItem child = built as WorkItem;
            if (child != null)
                child.Parent = this;

            foreach (PropertyInfo property in type.GetProperties(Instance))
            {
                if (property.IsDefined(typeof(ServiceDependencyAttribute), true))
                    property.SetValue(built, Services.Get(property.PropertyType), null);
            }

            foreach (MethodInfo method in type.GetMethods(Instance))
            {
                foreach (EventSubscriptionAttribute subscription in SubscriptionsOf(method))
                    EventTopics[subscription.Topic].Subscribe(built, method, subscription.Thread);
            }

            for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
            {
                foreach (FieldInfo field in declaring.GetFields(Instance | BindingFlags.DeclaredOnly))
                {
                    IWorkspace workspace = field.GetValue(built) as IWorkspace;
                    if (workspace != null)
                        Workspaces.Add(field.Name, workspace);
                }
            }

            return built;
        }

        /// <summary>
        /// Under Mono, reading the attributes of a method whose signature names a missing assembly
        /// (WPF) throws; such a method cannot be called there, so it subscribes to nothing.
        /// </summary>
        private static object[] SubscriptionsOf(MethodInfo method)
        {
            try
            {
                return method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true);
            }
            catch (FileNotFoundException)
            {
                return new object[0];
            }
        }
    }

    /// <summary>
    /// The base of a module's entry class; the shell calls Load once the module is built.
    /// </summary>
    public abstract class ModuleInit
    {
        public virtual void Load()
        { }
    }

    /// <summary>Marks a class that the shell registers as a service.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    { }

    /// <summary>Marks a property that is set to the owning work item's service of its type.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ServiceDependencyAttribute : Attribute
    { }
}
