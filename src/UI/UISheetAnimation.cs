/*
 * Frame-by-frame animation over an array of atlas frames, driven by a UITween_SheetAnimation that
 * starts from frame 0 at the default speed as soon as the object is built. Changing
 * currentFrameIndex swaps in that frame's UV and marks the visual transform dirty.
 * UpdateVisualTransform then sizes the quad to the current frame, so width and height can change
 * from frame to frame.
 */
using UnityEngine;
using UnityTimer;

namespace UI
{
	public class UISheetAnimation: UIDrawAbleObject
	{
		/// <summary>
		/// Frames per second given to each new animation.
		/// </summary>
		public static int defaultPlaybackSpeed = 25;

		UIAtlasFrame[] _frames;
		int _currentFrameIndex;

		UITween_SheetAnimation _animationTween;
		int _framesPerSecond = -1;

		public UISheetAnimation (UIAtlas atlas, UIAtlasFrame[] frames) : base(atlas)
		{
			_frames = frames;
			_imageCount = 1;
			vertices = new Vector3[4];
			// Needs at least one frame, since an empty array fails here; the frame's UV array is
			// shared, and this class never writes into it.
			UV = frames[0].UV;

			_animationTween = new UITween_SheetAnimation(this);
			framesPerSecond = defaultPlaybackSpeed;
			_animationTween.Play(0);
		}

		public override float width {
			get {
				return _frames[_currentFrameIndex].w;
			}
		}
		public override float height {
			get {
				return _frames[_currentFrameIndex].h;
			}
		}

		public virtual ELoopType loopType
		{
			get{ return _animationTween.loopType; }
			set{ _animationTween.loopType = value; }
		}

		public virtual bool isPlaying
		{
			get{ return _animationTween._isActive; }
		}
		public virtual int totalFrames
		{
			get {return _frames.Length;}
		}
		public virtual int currentFrameIndex
		{
			get{ return _currentFrameIndex; }
			set {
				int i;
				// Out-of-range indexes are clamped: with 8 frames, 10 becomes 7 and -2 becomes 0.
				if(value >= _frames.Length)
				{
					i = _frames.Length-1;
				}
				else if(value < 0)
				{
					i = 0;
				}
				else
				{
					i = value;
				}
				if(i == _currentFrameIndex) return;
				_currentFrameIndex = i;
				UV = _frames[_currentFrameIndex].UV;
				_visualTransformChanged = true;
			}
		}

		public virtual int framesPerSecond
		{
			get{ return _framesPerSecond; }
			set{ 
				if(_framesPerSecond == value) return;
				_framesPerSecond = value;
				// A running animation is restarted at the current frame, so the new speed
				// continues from where it was.
				if(isPlaying)
				{
					_animationTween.Play(_currentFrameIndex);
				}
			}
		}

		public override void UpdateVisualTransform ()
		{
			if(_transformChanged) UpdateTransform();

			var f = _frames[_currentFrameIndex];

			// _p1 to _p4 keep the full frame rectangle, while the vertices below cover only the
			// part inside the frame's offsets; with w 64, lOffset 4 and rOffset 6 the vertices
			// span x 4 to 58.
			_p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0,0,0));
			_p2 = globalMatrix.MultiplyPoint3x4(new Vector3(f.w,0,0));
			_p3 = globalMatrix.MultiplyPoint3x4(new Vector3(f.w,f.h,0));
			_p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0,f.h,0));

			Vector3 temp = globalMatrix.MultiplyPoint3x4(new Vector3(f.lOffset, f.uOffset, 0));
			vertices[0].Set(temp.x, -temp.y, 0);
			temp = globalMatrix.MultiplyPoint3x4(new Vector3(f.w-f.rOffset, f.uOffset, 0));
			vertices[1].Set(temp.x, -temp.y, 0);
			temp = globalMatrix.MultiplyPoint3x4(new Vector3(f.w-f.rOffset, f.h-f.dOffset, 0));
			vertices[2].Set(temp.x, -temp.y, 0);
			temp = globalMatrix.MultiplyPoint3x4(new Vector3(f.lOffset, f.h-f.dOffset, 0));
			vertices[3].Set(temp.x, -temp.y, 0);
			
			base.UpdateVisualTransform ();
		}
	}
}
