/*
 * Contract for a startable blink service exposing its current on/off phase.
 */
using Microsoft.Practices.CompositeUI;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container
{
    interface IBlinkingService
    {
        bool BlinkingState { get; }

        void Start(WorkItem parentWorkItem);
    }
}
