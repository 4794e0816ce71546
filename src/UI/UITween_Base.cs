/*
 * Timed animations drive a progress value from 0 to 1 over a duration, and each subclass maps
 * progress onto a position, colour, border colour or sprite frame of its target. Activate
 * registers the tween with the shared TweenManager, which calls Update with the frame's elapsed
 * time; _leftTime counts down the time left in the current pass. Non-looping tweens snap to their
 * end value, unregister and send event 125 to the target carrying the tween type, while Loop and
 * PingPong wrap the leftover time into the next pass.
 */
using UnityEngine;

namespace UI
{
    internal abstract class UITween_Base
    {
        protected UIObject _target;
        internal bool _isActive;
        private float _leftTime;
        public readonly ETweenType type;
        private float _duration = 1f;
        private ELoopType _loopType;
        private bool _direction = true;

        public UITween_Base(UIObject target, ETweenType type)
        {
            _target = target;
            _isActive = false;
            this.type = type;
        }

        /// <summary>
        /// One event instance is shared by every tween, so eventData is overwritten on each finish.
        /// </summary>
        private static EventBase _motionFinishEvent = new EventBase(125);
        public virtual void Update(float dt)
        {
            switch (_loopType)
            {
                case ELoopType.None:
                    // Snaps to the exact end value (1 forward, 0 reversed) rather than
                    // overshooting, and deactivates before the event is sent so handlers see the
                    // tween as stopped and may restart it.
                    if (_leftTime <= dt)
                    {
                        if (_direction)
                        {
                            progress = 1f;
                        }
                        else
                        {
                            progress = 0f;
                        }
                        Deactivate();

                        //派送事件
                        _motionFinishEvent.eventData = type;
                        _motionFinishEvent.ExecuteEvent(_target);
                        return;
                    }
                    break;
                case ELoopType.Loop:
                    // Carries leftover time into new passes: with duration 1, 0.2 left and dt 0.5,
                    // dt becomes 0.3 and _leftTime 1, then 0.7 after the subtraction below, giving
                    // progress 0.3.
                    while (_leftTime <= dt)
                    {
                        dt -= _leftTime;
                        _leftTime = _duration;
                    }
                    break;
                case ELoopType.PingPong:
                    // Each finished pass flips direction: the same numbers played forward end with
                    // direction reversed and 0.7 left, so progress is 0.7 and now falling.
                    while (_leftTime < dt)
                    {
                        _direction = !_direction;
                        dt -= _leftTime;
                        _leftTime = _duration;
                    }
                    break;
                default:
                    Debug.LogError("Unknown loop type:" + _loopType);
                    break;
            }

            _leftTime -= dt;
            if (direction)
            {
                // Forward progress counts elapsed time; reversed progress counts remaining time,
                // so it runs from 1 down to 0.
                progress = 1f - _leftTime / _duration;
            }
            else
            {
                progress = _leftTime / _duration;
            }
        }

        protected virtual void Activate(float duration)
        {
            // A zero or negative duration leaves the tween untouched and unregistered.
            if (duration <= 0f)
            {
                return;
            }

            if (!_isActive)
            {
                _isActive = true;
                UIMain.instance._tweenManager.Register(this);
            }
            // Restarting always begins a fresh forward pass over the full duration.
            _duration = _leftTime = duration;
            _direction = true;
        }

        protected virtual void Seek(float progress)
        {
            if (progress > 1f) progress = 1f;
            else if (progress < 0f) progress = 0f;

            if (_direction)
            {
                // E.g. duration 2, progress 0.25, forward: 1.5 s left; reversed: 0.5 s left. Both
                // give progress 0.25 on the next Update.
                _leftTime = _duration - progress * _duration;
            }
            else
            {
                _leftTime = progress * _duration;
            }
            this.progress = progress;
        }

        protected internal abstract float progress { set; }
        public virtual bool direction
        {
            get { return _direction; }
            set {
                if (_direction == value) return;
                if (_isActive)
                {
                    // Mirrors the remaining time so progress does not jump: forward with 0.7 of 1
                    // left (progress 0.3) becomes reversed with 0.3 left, still progress 0.3.
                    _leftTime = _duration - _leftTime;
                }
                _direction = value;
            }
        }

        internal void Deactivate()
        {
            if (_isActive)
            {
                _isActive = false;
                UIMain.instance._tweenManager.Unregister(this);
            }
        }

        public virtual bool isPlaying { get { return _isActive;  } }

        public virtual ELoopType loopType
        {
            get { return _loopType; }
            set {
                if (_loopType == value) return;
                _loopType = value;
            }
        }
    }

    internal class UITween_Move : UITween_Base
    {
        private Vector2 _dPosition;
        private Vector2 _startPosition;

        public UITween_Move(UIObject target) : base(target, ETweenType.Move) {}
        public void MoveTo(Vector2 position, float duration)
        {
            // Stores the displacement, so progress 0.5 places the target halfway between the start
            // and the destination.
            _dPosition = position - _target.position;
            Activate(duration);
        }

        protected override void Activate(float duration)
        {
            // Captured inside Activate, so every restart animates from wherever the target is at
            // that moment.
            _startPosition = _target._position;
            base.Activate(duration);
        }

        protected internal override float progress
        {
            set { _target.position = _startPosition + _dPosition * value; }
        }
    }

    internal class UITween_Color : UITween_Base
    {
        private Color _dColor;
        private Color _startColor;

        public UITween_Color(UIObject target) : base(target, ETweenType.Color) {}
        public void ColorTo(Color color, float duration)
        {
            _dColor = color - _target.color;
            Activate(duration);
        }

        public void ColorFromTo(Color startColor, Color finishColor, float duration)
        {
            _dColor = finishColor - startColor;
            // The start colour is applied before Activate so that Activate captures it as
            // _startColor.
            _target.color = startColor;
            Activate(duration);
        }

        protected override void Activate(float duration)
        {
            _startColor = _target._color;
            base.Activate(duration);
        }

        protected internal override float progress
        {
            set { _target.color = _startColor + _dColor * value; }
        }
    }

    internal class UITween_BorderColor : UITween_Base
    {
        private Color _dColor;
        private Color _startColor;
        private UIDrawAbleObject _animationObject;

        public UITween_BorderColor(UIDrawAbleObject target) : base(target, ETweenType.BorderColor)
        {
            _animationObject = target;
        }

        public void ColorTo(Color color, float duration)
        {
            _dColor = color - _animationObject.borderColor;
            Activate(duration);
        }

        public void ColorFromTo(Color startColor, Color finishColor, float duration)
        {
            _dColor = finishColor - startColor;
            // The start colour is applied before Activate so that Activate captures it as
            // _startColor.
            _animationObject.borderColor = startColor;
            Activate(duration);
        }

        protected override void Activate(float duration)
        {
            _startColor = _animationObject.borderColor;
            base.Activate(duration);
        }

        protected internal override float progress
        {
            set { _animationObject.borderColor = _startColor + _dColor * value; }
        }
    }

    internal class UITween_SheetAnimation : UITween_Base
    {
        private float _currentTime;

        private UISheetAnimation _animationObject;

        public UITween_SheetAnimation(UISheetAnimation target) : base(target, ETweenType.SheetAnimation)
        {
            _animationObject = target;
        }

        public void Play(int startFrame = 0)
        {
            // Covers the span from the first to the last frame: 10 frames at 12 fps give (10 - 1)
            // / 12 = 0.75 s.
            Activate((_animationObject.totalFrames - 1f) / _animationObject.framesPerSecond);
            if (startFrame > 0)
            {
                // Maps a frame to progress: frame 3 of 10 gives 3 / 9, about 0.33.
                Seek(startFrame / (float)(_animationObject.totalFrames - 1));
            }
        }

        protected internal override float progress
        {
            // Truncates, so the last frame shows only at progress 1; with 10 frames, progress 0.99
            // gives (int)8.91 = frame 8.
            set { _animationObject.currentFrameIndex = (int)((_animationObject.totalFrames - 1) * value); }
        }
    }
}
