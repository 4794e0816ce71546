/*
 * Event subclasses that carry a mouse position or a key code alongside the base event ID.
 */
using UnityEngine;

namespace UI
{
    public class MouseEvent : EventBase
    {
        public Vector2 mousePos;

        public MouseEvent(int eventID) : base(eventID) {}
    }

    public class KeyboardEvent : EventBase
    {
        public KeyboardEvent(int eventID, KeyCode key) : base(eventID)
        {
            this.key = key;
        }

        public KeyCode key
        {
            get; internal set;
        }
    }
}
