// Stand-in for the platform's loader interface; the host hands in the implementation.
using Microsoft.Practices.CompositeUI;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Common.CustomLoader
{
    /// <summary>Adds the child work items that a module's work item runs with.</summary>
    public interface ICustomWorkItemLoader
    {
        void LoadChildWorkItem(string key, WorkItem workItem);
    }
}
