/*
 * Events run in two stages: EventBase carries the ID, data and propagation flags and walks a list
 * of UI objects, and EventDispatcher keeps per-ID handler arrays and calls them for each object.
 * StopPropagation ends the walk after the current object, while StopPropagationImmidiately also
 * stops the current object's remaining handlers. Handler arrays are replaced rather than edited,
 * so adding or removing handlers while a dispatch is running does not disturb the array being
 * iterated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ActionEvent = System.Action<UI.EventBase>;

namespace UI
{
    public class EventBase
    {
        public EventBase(int eventID)
        {
            this.eventID = eventID;
        }

        public UIObject target
        {
            get; private set;
        }

        public UIObject currentTarget
        {
            get; private set;
        }

        public void StopPropagation()
        {
            _cancelled = true;
        }

        /// <summary>
        /// Sets both flags: _interrupted halts the handler loop in DispatchEvent, and _cancelled
        /// halts the object walk.
        /// </summary>
        public void StopPropagationImmidiately()
        {
            _interrupted = true;
            _cancelled = true;
        }

        public readonly int eventID;
        public object eventData;
        private bool _cancelled;
        internal bool _interrupted;   //比StopPropagation更彻底的中断，包括执行队列也会中断

        internal void ExecuteEvent(UIObject obj)
        {
            // Single-object dispatch makes the object both target and current target and clears
            // only _interrupted; _cancelled is left as it was because there is no list to stop.
            currentTarget = target = obj;
            _interrupted = false;
            obj.DispatchEvent(this);
        }

        /// <summary>
        /// objects[0] becomes target, so the list must be non-empty and ordered from the
        /// originating object outward.
        /// </summary>
        internal void ExecuteEvent(List<UIObject> objects)
        {
            // Both flags are reset so an event instance can be reused for later dispatches.
            _cancelled = false;
            _interrupted = false;

            target = objects[0];

            int numObjects = objects.Count;
            UIObject obj;
            for (int i = 0; i < numObjects; i++)
            {
                // Checked before each object, so a handler calling StopPropagation still lets the
                // rest of its own object's handlers run.
                if (_cancelled) break;

                obj = objects[i];
                currentTarget = obj;
                obj.DispatchEvent(this);
            }
        }
    }

    public abstract class EventDispatcher
    {
        /// <summary>
        /// Each array is treated as immutable once stored.
        /// </summary>
        private readonly Dictionary<int, ActionEvent[]> _listeners = new Dictionary<int, ActionEvent[]>();
        protected EventDispatcher() {}

        ////事件监听////
        public virtual void AddEventListener(int eventID, ActionEvent handler)
        {
            ActionEvent[] listeners;
            ActionEvent[] newListeners;
            // Builds a new, longer array instead of appending, so a running DispatchEvent keeps
            // its old snapshot; the same handler can be added more than once.
            if (_listeners.TryGetValue(eventID, out listeners))
            {
                int count = listeners.Length;
                newListeners = new ActionEvent[count + 1];

                for (int i = 0; i < count; ++i)
                {
                    newListeners[i] = listeners[i];
                }
                newListeners[count] = handler;
                _listeners[eventID] = newListeners;
            }
            else
            {
                newListeners = new ActionEvent[1];
                newListeners[0] = handler;
                _listeners.Add(eventID, newListeners);
            }
        }

        public virtual void RemoveEventListener(int eventID, ActionEvent handler)
        {
            ActionEvent[] listeners;
            if (_listeners.TryGetValue(eventID, out listeners))
            {
                int index = -1;
                int count = listeners.Length;
                // Only the first matching entry is removed; an unknown handler or ID does nothing.
                for (int i = 0; i < count; ++i)
                {
                    if (listeners[i] == handler)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0) return;

                // Removing the last handler drops the ID entirely, so no empty arrays are kept.
                if (count == 1)
                {
                    _listeners.Remove(eventID);
                    return;
                }

                var newListeners = new ActionEvent[count - 1];
                for (int i = 0; i < index; ++i)
                {
                    newListeners[i] = listeners[i];
                }
                for (int i = index + 1; i < count; ++i)
                {
                    newListeners[i - 1] = listeners[i];
                }
                _listeners[eventID] = newListeners;
            }
        }

        public virtual void DispatchEvent(EventBase e)
        {
            ActionEvent[] listeners;
            // Iterates the array captured at entry, so handlers added during this dispatch are not
            // called until the next one.
            if (_listeners.TryGetValue(e.eventID, out listeners))
            {
                int count = listeners.Length;
                for (int i = 0; i < count; ++i)
                {
                    if (e._interrupted) break;
                    listeners[i](e);
                }
            }
        }
    }
}
