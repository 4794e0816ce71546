/*
 * States and kinds used by the buttons, tweens and progress bar. OneShoot, the tweens' default
 * loop type, plays once like None.
 */
namespace UI
{
    public enum EButtonState
    {
        Normal,
        Over,
        Down,
        Locked
    }

    public enum ELoopType
    {
        None,
        Loop,
        PingPong,
        OneShoot = None
    }

    public enum ETweenType
    {
        Move,
        Color,
        BorderColor,
        SheetAnimation
    }

    public enum EProgressBarType
    {
        Right,
        Left,
        Up
    }
}
