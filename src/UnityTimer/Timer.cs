/*
 * Interval timers on the engine clock: a callback first runs delay seconds after SetInterval, then
 * every interval seconds until RemoveInterval. UIMain.Update ticks them once a frame; a callback
 * may remove its own or another interval.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityTimer
{
    public static class Timer
    {
        private class Interval
        {
            public int handle;
            public Action callback;
            public float nextTime;
            public float interval;
            public bool removed;
        }

        private static readonly List<Interval> _intervals = new List<Interval>();
        private static int _nextHandle;

        public static int SetInterval(Action callback, float delay, float interval)
        {
            Interval i = new Interval();
            i.handle = _nextHandle++;
            i.callback = callback;
            i.nextTime = Time.realtimeSinceStartup + delay;
            i.interval = interval;
            _intervals.Add(i);
            return i.handle;
        }

        public static void RemoveInterval(int handle)
        {
            for (int n = _intervals.Count - 1; n >= 0; n--)
            {
                if (_intervals[n].handle == handle)
                {
                    _intervals[n].removed = true;
                    _intervals.RemoveAt(n);
                }
            }
        }

        /// <summary>
        /// Runs each callback whose time has come, as many times as its interval fits into the
        /// time passed; intervals set during the tick wait for the next one.
        /// </summary>
        internal static void Update()
        {
            float now = Time.realtimeSinceStartup;
            Interval[] current = _intervals.ToArray();
            for (int n = 0; n < current.Length; n++)
            {
                Interval i = current[n];
                while (!i.removed && i.nextTime <= now)
                {
                    i.nextTime += i.interval;
                    i.callback();
                }
            }
        }
    }
}
