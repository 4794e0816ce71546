/*
 * Keeps the running tweens in a growable array of weak references; Update advances each live tween
 * and drops entries whose tween has been collected.
 */
using System;

namespace UI
{
    internal class TweenManager
    {
        /// <summary>
        /// Only the first _activeTweensCount slots are active; slots beyond that may hold spare
        /// WeakReference objects for reuse.
        /// </summary>
        private WeakReference[] _activeTweens;
        private int _activeTweensCount;

        private const int INIT_TWEENS_COUNT = 10;
        private const int TWEENS_COUNT_STEP = 10;

        public TweenManager()
        {
            _activeTweens = new WeakReference[INIT_TWEENS_COUNT];
            _activeTweensCount = 0;
        }

        public bool Register(UITween_Base tween)
        {
            if (tween == null) return false;

            for (var i = 0; i < _activeTweensCount; i++)
            {
                // Duplicates are rejected, so a tween is updated at most once per frame.
                if (_activeTweens[i].Target == tween) return false;
            }

            if (_activeTweensCount == _activeTweens.Length)
            {
                // Grows by ten slots at a time, e.g. from 10 to 20 when the eleventh tween
                // registers.
                var newTweens = new WeakReference[_activeTweensCount + TWEENS_COUNT_STEP];
                for (var i = 0; i < _activeTweensCount; i++)
                {
                    newTweens[i] = _activeTweens[i];
                }
                _activeTweens = newTweens;
            }
            // Reuses a WeakReference left past the end by RemoveAt instead of allocating a new
            // one.
            if (_activeTweens[_activeTweensCount] == null)
            {
                _activeTweens[_activeTweensCount] = new WeakReference(tween);
            }
            else
            {
                _activeTweens[_activeTweensCount].Target = tween;
            }
            _activeTweensCount++;
            return true;
        }

        public bool Unregister(UITween_Base tween)
        {
            if (tween == null) return false;

            for (var i = 0; i < _activeTweensCount; i++)
            {
                if (_activeTweens[i].Target == tween)
                {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        private void RemoveAt(int index)
        {
            // Order is not preserved: the last active entry takes the freed slot, and the removed
            // reference moves just past the end.
            _activeTweensCount--;
            if (_activeTweensCount != index)
            {
                //把与最后一位的交换掉
                var wr = _activeTweens[_activeTweensCount];
                _activeTweens[_activeTweensCount] = _activeTweens[index];
                _activeTweens[index] = wr;
            }
        }

        public void Update(float dt)
        {
            // Walks backward, so a RemoveAt at n only swaps in an entry that has already been
            // updated this frame.
            for (int n = _activeTweensCount - 1; n >= 0; n--)
            {
                var wr = _activeTweens[n];
                if (wr.IsAlive)
                {
                    (wr.Target as UITween_Base).Update(dt);
                }
                else
                {
                    RemoveAt(n);
                }
            }
        }
    }
}
