/*
 * Drives a shared blink signal. Once started, a dispatcher timer repeatedly reports the current
 * on/off state to the engine work item, then flips the state and sets how long until the next
 * tick, so the on phase and the off phase last different times.
 */
using System;
using Microsoft.Practices.CompositeUI;
using System.Windows.Threading;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.Engine.Container
{
    [Service]
    public class ContainerBlinkingService : IBlinkingService
    {
        private WorkItem engineWorkItem;
        private DispatcherTimer blinkingTimer;
        
        private const int showInterval = 600;
        
        private const int hideInterval = 400;

        public bool BlinkingState { get { return this.blinkingState; } }

        private bool blinkingState = true;

        public void Start(WorkItem parentWorkItem)
        {
            this.engineWorkItem = parentWorkItem.WorkItems.Get<EngineWorkItem>("EngineWorkItem");

            // Without an engine work item no timer is created, so no blink events are ever raised.
            if (this.engineWorkItem != null)
            {
                this.blinkingTimer = new DispatcherTimer();
                this.blinkingTimer.Interval = new TimeSpan(0, 0, 1);
                this.blinkingTimer.Tick += this.BlinkingTimer_Elapsed;

                this.blinkingTimer.Start();
            }
        }

        public void BlinkingTimer_Elapsed(object sender, EventArgs args)
        {
            ((EngineWorkItem)engineWorkItem).RaiseBlinkingStatusEvent(blinkingState);

            // After raising true, the next tick comes 600 ms later, and after raising false it
            // comes 400 ms later, so each on/off cycle takes one second once the first one-second
            // wait has passed.
            if (this.blinkingState)
            {
                blinkingTimer.Interval = new TimeSpan(0, 0, 0, 0, showInterval);
            }
            else
            {
                blinkingTimer.Interval = new TimeSpan(0, 0, 0, 0, hideInterval);
            }

            this.blinkingState = !this.blinkingState;
        }
    }
}
