// Stand-in for the Composite UI Application Block (CAB): the collections a work item holds.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Objects a work item owns, each under an id.</summary>
    public class ManagedObjectCollection
    {
        private readonly WorkItem owner;
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        internal ManagedObjectCollection(WorkItem owner)
        {
            this.owner = owner;
        }

        public T AddNew<T>()
        {
            return AddNew<T>(Guid.NewGuid().ToString());
        }

        public T AddNew<T>(string id)
        {
            T built = (T)owner.BuildNew(typeof(T));
            objects.Add(id, built);
            return built;
        }

        /// <summary>Returns the object under the id, or null when there is none of that type.</summary>
        public T Get<T>(string id) where T : class
        {
            object found;
            objects.TryGetValue(id, out found);
            return found as T;
        }

        public void Remove(object item)
        {
            foreach (KeyValuePair<string, object> entry in objects)
            {
                if (ReferenceEquals(entry.Value, item))
                {
                    objects.Remove(entry.Key);
                    return;
                }
            }
        }
    }

    /// <summary>Services by type; a work item looks in its own, then in its parents'.</summary>
    public class ServiceCollection
    {
        private readonly WorkItem owner;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        internal ServiceCollection(WorkItem owner)
        {
            this.owner = owner;
        }

        public void Add<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public T AddNew<T>()
        {
            T built = (T)owner.BuildNew(typeof(T));
            Add(built);
            return built;
        }

        public T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        internal object Get(Type type)
        {
            object service;
            if (services.TryGetValue(type, out service))
                return service;
            return owner.Parent == null ? null : owner.Parent.Services.Get(type);
        }
    }

    /// <summary>Values by key; a missing key reads null.</summary>
    public class State
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                object value;
                values.TryGetValue(key, out value);
                return value;
            }
            set { values[key] = value; }
        }
    }

    /// <summary>UI elements that others may extend, by site name.</summary>
    public class UIExtensionSiteCollection
    {
        private readonly Dictionary<string, object> sites = new Dictionary<string, object>();

        public void RegisterSite(string siteName, object uiElement)
        {
            sites.Add(siteName, uiElement);
        }

        public void UnregisterSite(string siteName)
        {
            sites.Remove(siteName);
        }
    }

    /// <summary>Workspaces by name; a missing name reads null.</summary>
    public class WorkspaceCollection
    {
        private readonly Dictionary<string, IWorkspace> workspaces = new Dictionary<string, IWorkspace>();

        public IWorkspace this[string name]
        {
            get
            {
                IWorkspace workspace;
                workspaces.TryGetValue(name, out workspace);
                return workspace;
            }
        }

        internal void Add(string name, IWorkspace workspace)
        {
            workspaces[name] = workspace;
        }

        public void Remove(IWorkspace workspace)
        {
            foreach (KeyValuePair<string, IWorkspace> entry in workspaces)
            {
                if (ReferenceEquals(entry.Value, workspace))
                {
                    workspaces.Remove(entry.Key);
                    return;
                }
            }
        }
    }
}

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>A place in the UI that shows smart parts.</summary>
    public interface IWorkspace
    {
        void Show(object smartPart);
    }
}
