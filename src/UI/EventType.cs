/*
 * Ids of the events UIMain and the display objects send. 125 (tween finished), 145 and 146
 * (focus in and out) are used as literals and stay free. The lower-case names are the ids the
 * buttons listen on, the same ones UIMain sends.
 */
namespace UI
{
    public static class EventType
    {
        public const int MouseLeftDown = 100;
        public const int MouseLeftUp = 101;
        public const int MouseLeftClick = 102;
        public const int MouseRightDown = 103;
        public const int MouseRightUp = 104;
        public const int MouseMiddleDown = 105;
        public const int MouseMiddleUp = 106;
        public const int MouseMove = 107;
        public const int MouseOver = 108;
        public const int MouseOut = 109;
        public const int MouseScroll = 110;

        public const int KeyDown = 120;
        public const int KeyUp = 121;

        public const int EnterFrame = 130;
        public const int ExitFrame = 131;

        public const int stageAdd = 140;
        public const int stageRemove = 141;

        public const int mouseOver = MouseOver;
        public const int mouseOut = MouseOut;
        public const int mouseDown = MouseLeftDown;
        public const int mouseUp = MouseLeftUp;
    }
}
