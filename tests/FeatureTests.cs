/*
 * Checks the main behaviour of the UI library and the Steamworks records from end to end. Most
 * facts build objects on the host's stage, step frames with simulated Input, and then assert on
 * object state, on event names logged by listeners, or on the Graphics and GL records of what was
 * drawn. The display tree, event routing, controls, text layout, tweens, drawing, atlas lookup,
 * shutdown and callback records are each driven this way. The static Button, CheckBox and EditBox
 * builders are internal so that EdgeCaseTests can build the same controls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Example;
using Steamworks;
using UI;
using UnityEngine;
using Xunit;
using EventType = UI.EventType;

namespace Tests
{
    public class FeatureTests
    {
        private readonly Host host = new Host();

        /// <summary>
        /// Logs every eventID reaching obj as label:target name, so one list shows both the event
        /// and the object it was aimed at, whichever ancestor is listening.
        /// </summary>
        private static void Record(UIObject obj, List<string> log, int eventID, string label)
        {
            obj.AddEventListener(eventID, e => log.Add(label + ":" + e.target.name));
        }

        private UIBitmap Bitmap(string frame, float x = 0, float y = 0, string name = null)
        {
            UIBitmap b = new UIBitmap(host.atlas, frame);
            b.position = new Vector2(x, y);
            if (name != null) b.name = name;
            return b;
        }

        /// <summary>
        /// Four bitmaps, one per state: normal, over, down and locked. ButtonSwapsItsVisualsInPlace
        /// expects the button to show one of them at a time as child 0.
        /// </summary>
        internal static UIButton Button(Host host)
        {
            UIAtlas a = host.atlas;
            return new UIButton(new UIBitmap(a, "buttonNormal.png"), new UIBitmap(a, "buttonOver.png"),
                new UIBitmap(a, "buttonDown.png"), new UIBitmap(a, "buttonLocked.png"));
        }

        internal static UICheckBox CheckBox(Host host, float y)
        {
            UIAtlas a = host.atlas;
            UICheckBox box = new UICheckBox(new UIBitmap(a, "checkNormal.png"), new UIBitmap(a, "checkOver.png"),
                new UIBitmap(a, "checkDown.png"), new UIBitmap(a, "checkLocked.png"), new UIBitmap(a, "checkMark.png"), new UIText(a));
            // Each box sits at its own y, so the radio test's clicks at y 5 and y 55 reach
            // different boxes.
            box.labelText.SetWidth(0);
            box.position = new Vector2(0, y);
            host.stage.AddChild(box);
            return box;
        }

        internal static UIEditBox EditBox(Host host)
        {
            // An empty font name and size 0 are passed. AtlasesAndFontsAreFoundByIdNameAndCode
            // expects a font that is not found by name and size to give the atlas's first font.
            UIEditBox edit = new UIEditBox(host.atlas, "panel", 200, 30, host.atlas.GetFontData("", 0), Color.white);
            host.stage.AddChild(edit);
            return edit;
        }

        [Fact]
        public void DisplayTreeCombinesTransformsAndColoursAndHitsTheLastChildFirst()
        {
            List<string> log = new List<string>();
            UISprite parent = new UISprite();
            parent.position = new Vector2(100, 50);
            parent.SetScale(2);
            parent.color = new Color(1, 1, 1, 0.5f);
            UIBitmap a = Bitmap("bar.png", name: "a");
            UIBitmap b = Bitmap("buttonNormal.png", 10, 0);
            // Only parent is added to and removed from the stage, yet the log expects both stage
            // events to reach a with a as target.
            Record(a, log, EventType.stageAdd, "add");
            Record(a, log, EventType.stageRemove, "remove");
            parent.AddChild(a);
            // Index 5 is past the end while parent holds one child, yet b is still added after a,
            // since the hit test below returns b before a.
            parent.AddChildAt(b, 5);
            host.stage.AddChild(parent);

            // b's local (10, 0) is doubled by the parent's scale and then offset by its position:
            // 100 + 2 × 10 = 120 and 50 + 0 = 50.
            Assert.Equal(new Vector2(120, 50), b.globalPosition);
            Rect r = parent.GetBounds();
            // The bounds start at the parent's position and are in stage units: 400 by 60 is twice
            // the children's local 200 by 30.
            Assert.Equal((100f, 50f, 400f, 60f), (r.x, r.y, r.width, r.height));
            // p maps into the parent at ((130 − 100) / 2, (60 − 50) / 2) = (15, 5). The last
            // child, b, is hit first; a hidden child is passed over, then a disabled one, which
            // leaves the stage.
            Vector2 p = new Vector2(130, 60);
            Assert.Same(b, host.stage.HitTestPoint(p));
            b.visible = false;
            Assert.Same(a, host.stage.HitTestPoint(p));
            a.enabled = false;
            Assert.Same(host.stage, host.stage.HitTestPoint(p));

            b.visible = true;
            b.color = new Color(1, 0, 0, 1);
            host.Frame();
            // colors[4] is expected to be b's red, its alpha multiplied by the parent's 0.5.
            Assert.Equal(new Color(1, 0, 0, 0.5f), Graphics.drawn[0].colors[4]);
            host.stage.RemoveChild(parent);
            Assert.Equal(new[] { "add:a", "remove:a" }, log);
        }

        [Fact]
        public void MouseEventsReachTheHitObjectAndClickGoesToTheCommonAncestor()
        {
            List<string> log = new List<string>();
            UISprite box = new UISprite();
            box.name = "box";
            box.AddChild(Bitmap("buttonNormal.png", 0, 0, "a"));
            box.AddChild(Bitmap("buttonNormal.png", 150, 0, "b"));
            host.stage.AddChild(box);
            Record(box, log, EventType.MouseOver, "Over");
            Record(box, log, EventType.MouseOut, "Out");
            Record(box, log, EventType.MouseMove, "Move");
            Record(box, log, EventType.MouseLeftDown, "Down");
            Record(box, log, EventType.MouseLeftUp, "Up");
            Record(box, log, EventType.MouseLeftClick, "Click");
            Record(box, log, EventType.MouseRightDown, "RightDown");
            Record(box, log, EventType.MouseRightUp, "RightUp");
            Record(box, log, EventType.MouseMiddleDown, "MiddleDown");
            Record(box, log, EventType.MouseMiddleUp, "MiddleUp");
            box.AddEventListener(EventType.MouseScroll, e => log.Add("Scroll:" + e.eventData));

            host.MouseAt(10, 10);
            // The first frame at (10, 10) enters box and moves over a, which logs Over:box and
            // then Move:a.
            host.Frame();
            Input.SetMouseButton(0, true);
            host.Frame();
            // The press on a gives it focus.
            Assert.Equal("a", host.stage.focusObject.name);
            // Moving onto b stays inside box, so only Move:b is logged. Releasing over b sends Up
            // to b and the click to box, the nearest ancestor that a, where the press began, and b
            // share.
            host.MouseAt(160, 10);
            host.Frame();
            Input.SetMouseButton(0, false);
            host.Frame();
            // Buttons 1 and 2 give the right and then the middle down and up events, all on b,
            // which is still under the pointer.
            for (int button = 1; button <= 2; button++)
            {
                Input.SetMouseButton(button, true);
                host.Frame();
                Input.SetMouseButton(button, false);
                host.Frame();
            }
            // The scroll amount travels as eventData, and the axis goes back to 0 before the next
            // frame, so only one Scroll is expected.
            Input.SetAxis("Mouse ScrollWheel", 0.5f);
            host.Frame();
            Input.SetAxis("Mouse ScrollWheel", 0);
            // Moving away logs Out:box alone. No Over or Out for a or b appears anywhere in the
            // expected log.
            host.MouseAt(500, 500);
            host.Frame();

            Assert.Equal(new[] { "Over:box", "Move:a", "Down:a", "Move:b", "Up:b", "Click:box", "RightDown:b", "RightUp:b",
                "MiddleDown:b", "MiddleUp:b", "Scroll:0.5", "Out:box" }, log);
        }

        [Fact]
        public void KeysGoToTheFocusedObjectAndItsAncestorsAndSetTheModifiers()
        {
            List<string> log = new List<string>();
            UISprite panel = new UISprite();
            UIEmptyObject field = new UIEmptyObject();
            field.name = "field";
            panel.AddChild(field);
            host.stage.AddChild(panel);
            // Keys go to the focused field and reach panel's listeners with field as target.
            host.stage.focusObject = field;
            panel.AddEventListener(EventType.KeyDown, e => log.Add("down:" + ((KeyboardEvent)e).key + ":" + e.target.name));
            panel.AddEventListener(EventType.KeyUp, e => log.Add("up:" + ((KeyboardEvent)e).key));

            Input.SetKey(KeyCode.LeftShift, true);
            Input.SetKey(KeyCode.LeftAlt, true);
            // Shift and Alt pressed in the same frame set both flags. RightControl then counts for
            // isControlDown, just as the left keys count for the other two.
            host.Frame();
            Assert.True(host.main.isShiftDown);
            Assert.True(host.main.isAltDown);
            Assert.False(host.main.isControlDown);
            Input.SetKey(KeyCode.LeftShift, false);
            Input.SetKey(KeyCode.LeftAlt, false);
            Input.SetKey(KeyCode.RightControl, true);
            host.Frame();
            Assert.False(host.main.isShiftDown);
            Assert.True(host.main.isControlDown);

            // Keys that change in the same frame are expected as LeftAlt then LeftShift going down
            // but LeftShift then LeftAlt going up, so this assert depends on that order.
            Assert.Equal(new[] { "down:LeftAlt:field", "down:LeftShift:field", "up:LeftShift", "up:LeftAlt", "down:RightControl:field" }, log);
        }

        [Fact]
        public void ButtonSwapsItsVisualsInPlaceAndIgnoresTheMouseWhenLocked()
        {
            UIButton button = Button(host);
            UIObject normal = button.normalObject, over = button.overObject, down = button.downObject;
            host.stage.AddChild(button);
            host.MouseAt(10, 10);
            host.Frame();
            // Hovering puts the over visual at child 0, and pressing swaps in the down visual.
            // Releasing goes back to Over because the pointer is still on the button.
            Assert.Equal(EButtonState.Over, button.state);
            Assert.Same(over, button.GetChildAt(0));
            Input.SetMouseButton(0, true);
            host.Frame();
            Assert.Same(down, button.GetChildAt(0));
            Input.SetMouseButton(0, false);
            host.Frame();
            Assert.Equal(EButtonState.Over, button.state);
            host.MouseAt(500, 500);
            host.Frame();
            Assert.Same(normal, button.GetChildAt(0));

            // Locking shows lockedObject at once. A later click leaves the state Locked and the
            // button with a single child.
            button.locked = true;
            Assert.Same(button.lockedObject, button.GetChildAt(0));
            host.Click(10, 10);
            Assert.Equal(EButtonState.Locked, button.state);
            Assert.Equal(1, button.numChildren);
        }

        [Fact]
        public void CheckBoxFlipsOnPressAndTheRadioGroupKeepsOneChosenAndLocked()
        {
            UICheckBox first = CheckBox(host, 0), second = CheckBox(host, 50);
            UIRadioGroupController group = new UIRadioGroupController();
            group.AddElements(first, second);
            List<string> changes = new List<string>();
            first.OnStateChanged += (box, on) => changes.Add("first:" + on);

            // Clicking the first box selects it and the group locks it. It then has three
            // children, one more than it has while unselected.
            host.Click(5, 5);
            Assert.True(first.selected);
            Assert.Same(first, group.currentElement);
            Assert.Equal(EButtonState.Locked, first.state);
            Assert.Equal(3, first.numChildren);

            // Choosing the second box deselects and unlocks the first, which goes back to Normal
            // with two children.
            host.Click(5, 55);
            Assert.False(first.selected);
            Assert.False(first.locked);
            Assert.Equal(EButtonState.Normal, first.state);
            Assert.Equal(2, first.numChildren);
            Assert.True(second.selected);
            Assert.True(second.locked);

            // A click on the locked second box changes nothing, and OnStateChanged fired for the
            // first box only at its two real changes.
            host.Click(5, 55);
            Assert.True(second.selected);
            Assert.Equal(new[] { "first:True", "first:False" }, changes);
        }

        [Fact]
        public void EditBoxTypesRepeatsAndBlinksWhileFocused()
        {
            UIEditBox edit = EditBox(host);
            // The test treats child 2 of the edit box as its cursor.
            UIObject cursor = edit.GetChildAt(2);
            int changes = 0;
            edit.OnTextChanged += t => changes++;

            // Clicking inside the 200 by 30 box focuses it and shows the cursor.
            host.Click(50, 15);
            Assert.Same(edit, host.stage.focusObject);
            Assert.True(cursor.visible);
            host.Key(KeyCode.H);
            Input.SetKey(KeyCode.RightShift, true);
            host.Key(KeyCode.I);
            Input.SetKey(KeyCode.RightShift, false);
            host.Key(KeyCode.Space);
            host.Key(KeyCode.Alpha7);
            host.Key(KeyCode.Backspace);
            Assert.Equal("hI ", edit.text);
            Assert.Equal(5, changes);

            // Holding B gives one b at the press and two more once 0.8 + 2 × 0.06 s have passed.
            // After the release, another second adds none.
            Input.SetKey(KeyCode.B, true);
            host.Frame();
            host.Run(0.8f + 0.06f * 2);
            Input.SetKey(KeyCode.B, false);
            host.Frame();
            host.Run(1);
            Assert.Equal("hI bbb", edit.text);

            bool shown = cursor.visible;
            // While the box is focused, 0.5 s is expected to flip the cursor's visibility.
            host.Run(0.5f);
            Assert.NotEqual(shown, cursor.visible);

            // A click outside takes focus away and hides the cursor, which stays hidden as time
            // passes.
            host.Click(500, 500);
            Assert.False(cursor.visible);
            host.Run(1);
            Assert.False(cursor.visible);
        }

        [Fact]
        public void TextWrapsMeasuresKerningAndChangesFont()
        {
            UIText text = new UIText(host.atlas);
            text.text = "AVA To";
            // "AVA To" measures 39 on one row.
            Assert.Equal(39, text.textWidth);
            Assert.Equal(1, text.linesCount);
            // At width 30 the text takes two rows, the wider of them 20.
            text.SetWidth(30);
            Assert.Equal(2, text.linesCount);
            Assert.Equal(20, text.textWidth);
            text.text = "ab\ncd";
            // Two rows in the first font measure 32.
            Assert.Equal(32, text.textHeight);

            // The new font array adds Big, which shares the first font's glyphs and kernings, so
            // SetFont finds it by name and size and the two rows then measure 64, 32 each.
            UIFontData small = host.atlas.atlasData.fonts[0];
            UIFontData big = new UIFontData { name = "Big", size = 32, chars = small.chars, kernings = small.kernings };
            host.atlas.atlasData.fonts = new[] { small, big };
            text.SetFont("Big", 32);
            Assert.Same(big, text.font);
            Assert.Equal(64, text.textHeight);

            // Kerning next to the spaces, as drawn: 8 - 1 + 4 - 3 + 8.
            text.font = new UIFontData { name = "Spaced", size = 16, chars = small.chars, kernings = new[]
            {
                new UIKerningPair { firstID = ' ', secondID = 'V', amount = -3 },
                new UIKerningPair { firstID = 'A', secondID = ' ', amount = -1 },
                new UIKerningPair { firstID = 'A', secondID = 'V', amount = -2 }
            } };
            text.SetWidth(100);
            text.text = "A V";
            // The A–V pair of −2 is not applied, because A and V are not next to each other here.
            // The total stays 16 with multiLine off.
            Assert.Equal(16, text.textWidth);
            text.multiLine = false;
            Assert.Equal(16, text.textWidth);
        }

        [Fact]
        public void TweensReachTheirTargetsSendTheirTypeAndStop()
        {
            UIEmptyObject obj = new UIEmptyObject();
            host.stage.AddChild(obj);
            List<object> finished = new List<object>();
            // The listener on event 125 collects eventData. Each tween that reaches its end is
            // expected to add its ETweenType, and a stopped tween adds none.
            obj.AddEventListener(125, e => finished.Add(e.eventData));
            Color red = new Color(1, 0, 0, 1), black = new Color(0, 0, 0, 1);

            obj.MoveTo(new Vector2(100, 50), 1);
            host.Run(0.5f);
            // Halfway through the 1-second move to (100, 50), x is about 50, compared to one
            // decimal place.
            Assert.Equal(50, obj.position.x, 1);
            host.Run(0.6f);
            // A further 0.6 s runs past the end, and the position is expected to land exactly on
            // the target.
            Assert.Equal(new Vector2(100, 50), obj.position);
            obj.ColorFromTo(red, black, 0.2f);
            obj.BorderColorFromTo(red, black, 0.2f);
            host.Run(0.3f);
            Assert.Equal(black, obj.color);
            Assert.Equal(black, obj.borderColor);
            obj.ColorTo(red, 0.2f);
            obj.BorderColorTo(red, 0.2f);
            host.Run(0.3f);
            Assert.Equal(red, obj.color);
            Assert.Equal(red, obj.borderColor);
            // Colour and border tweens started together end in the same update, and the border's
            // type is expected first each time, even though the colour tween was started first.
            Assert.Equal(new object[] { ETweenType.Move, ETweenType.BorderColor, ETweenType.Color, ETweenType.BorderColor, ETweenType.Color }, finished);

            obj.MoveTo(Vector2.zero, 1);
            obj.ColorTo(black, 1);
            obj.BorderColorTo(black, 1);
            host.Run(0.2f);
            // Stopping freezes each property where it is and sends no ETweenType, so the count
            // stays at 5.
            obj.StopMoveTween();
            obj.StopColorTween();
            obj.StopBorderColorTween();
            Vector2 position = obj.position;
            Color color = obj.color, border = obj.borderColor;
            host.Run(1);
            Assert.Equal(position, obj.position);
            Assert.Equal(color, obj.color);
            Assert.Equal(border, obj.borderColor);
            Assert.Equal(5, finished.Count);
        }

        [Fact]
        public void SheetAnimationPlaysItsFramesAndStopsOrLoops()
        {
            UISheetAnimation run = new UISheetAnimation(host.atlas, host.atlas.GetSheetImages("run", ".png", 4));
            run.framesPerSecond = 10;
            host.Run(0.15f);
            // At 10 frames per second, 0.15 s reaches frame 1 and 0.35 s reaches frame 3, the last
            // of four, where the non-looping animation stops.
            Assert.Equal(1, run.currentFrameIndex);
            host.Run(0.2f);
            Assert.Equal(3, run.currentFrameIndex);
            Assert.False(run.isPlaying);

            UISheetAnimation loop = new UISheetAnimation(host.atlas, host.atlas.GetSheetImages("run", ".png", 4));
            loop.framesPerSecond = 10;
            loop.loopType = ELoopType.Loop;
            host.Run(0.35f);
            Assert.True(loop.isPlaying);
            // The looping copy, given the same 0.35 s, is expected back at frame 0 and still
            // playing.
            Assert.Equal(0, loop.currentFrameIndex);

            // A frame index outside 0 to 3 is clamped to the nearer end.
            run.currentFrameIndex = 10;
            Assert.Equal(3, run.currentFrameIndex);
            run.currentFrameIndex = -2;
            Assert.Equal(0, run.currentFrameIndex);
        }

        [Fact]
        public void ProgressBarTrimsItsQuadAndUVs()
        {
            UIProgressBar bar = new UIProgressBar(host.atlas, "bar.png");
            UIAtlasFrame frame = host.atlas.GetImageProperties("bar.png");
            bar.progress = 0.25f;
            // A quarter of progress keeps 50 pixels of the 200-pixel frame. UV[1] moves a quarter
            // of the way from UV[0], and UV[0] stays fixed.
            Assert.Equal(50, bar.GetBounds().width);
            Assert.Equal(frame.UV[0] + (frame.UV[1] - frame.UV[0]) * 0.25f, bar.UV[1]);
            Assert.Equal(frame.UV[0], bar.UV[0]);

            // Left keeps the right end instead: the quad starts at 150 = 200 − 50, UV[0] moves to
            // three quarters, and UV[1] stays fixed.
            bar.type = EProgressBarType.Left;
            Assert.Equal(150, bar.GetBounds().x);
            Assert.Equal(frame.UV[0] + (frame.UV[1] - frame.UV[0]) * 0.75f, bar.UV[0]);
            Assert.Equal(frame.UV[1], bar.UV[1]);

            // Up keeps the bottom quarter: the quad starts at y 15, and UV[0] lies a quarter of
            // the way from UV[3] towards it, with UV[3] unchanged.
            bar.type = EProgressBarType.Up;
            Assert.Equal(15, bar.GetBounds().y);
            Assert.Equal(frame.UV[3] + (frame.UV[0] - frame.UV[3]) * 0.25f, bar.UV[0]);
            Assert.Equal(frame.UV[3], bar.UV[3]);
        }

        [Fact]
        public void NinePieceBackgroundKeepsCornersAndStretchesTheRest()
        {
            UITiledBackground panel = new UITiledBackground(host.atlas, "panel", 150, 80);
            // Corners stay 6 pixels square while the rest stretches: 144 = 150 − 6, −74 = −(80 −
            // 6), and the last vertex, 34, lands on the far corner (150, −80). y grows downwards
            // as negative values.
            panel.UpdateVisualTransform();
            Assert.Equal(new Vector3(6, -6, 0), panel.vertices[2]);
            Assert.Equal(new Vector3(144, 0, 0), panel.vertices[8]);
            Assert.Equal(new Vector3(144, -74, 0), panel.vertices[18]);
            Assert.Equal(new Vector3(150, -80, 0), panel.vertices[34]);
            // Vertices 16 and 18 span the middle piece from (6, −6) to (144, −74), so it covers
            // everything inside the border, and vertex 18 takes the middle frame's UV[2]. The
            // top-left piece's inner corner, vertex 2, meets vertex 16.
            Assert.Equal(panel.vertices[2], panel.vertices[16]);
            Assert.Equal(host.atlas.GetImageProperties("panelMiddleCenter.png").UV[2], panel.UV[18]);
        }

        [Fact]
        public void BitmapDrawsAnAtlasFrameInsideItsTrimOrAWholeTexture()
        {
            UIBitmap frame = Bitmap("run0.png", 10, 10);
            // run0.png counts 32 pixels wide for the bounds, but its quad covers only the trimmed
            // 22 by 32 pixels, from (14, −10) to (36, −42), 4 pixels right of the position (10,
            // 10).
            frame.UpdateVisualTransform();
            Assert.Equal(32, frame.GetBounds().width);
            Assert.Equal(new Vector3(14, -10, 0), frame.vertices[0]);
            Assert.Equal(new Vector3(36, -42, 0), frame.vertices[2]);

            Material mat = new Material(Shader.Find("Photo"));
            mat.mainTexture = new Texture2D(64, 32);
            // Built from a material alone, the bitmap takes the texture's 64 by 32 size and UVs
            // over the whole texture, starting at (0, 1) at its top left.
            UIBitmap whole = new UIBitmap(mat);
            Assert.Equal(64, whole.width);
            Assert.Equal(32, whole.height);
            Assert.Equal(new Vector2(0, 1), whole.UV[0]);
        }

        [Fact]
        public void DrawingBatchesByMaterialBetweenEnterAndExitFrame()
        {
            List<string> log = new List<string>();
            host.stage.AddEventListener(EventType.EnterFrame, e => log.Add("enter:" + Graphics.drawn.Count));
            host.stage.AddEventListener(EventType.ExitFrame, e => log.Add("exit:" + Graphics.drawn.Count));
            Material photo = new Material(Shader.Find("Photo"));
            photo.mainTexture = new Texture2D(64, 32);
            host.stage.AddChild(Bitmap("bar.png"));
            host.stage.AddChild(Bitmap("bar.png"));
            host.stage.AddChild(new UIBitmap(photo));
            UIBitmap bordered = Bitmap("bar.png", 0, 100);
            bordered.borders = true;
            host.stage.AddChild(bordered);
            host.stage.AddChild(Bitmap("bar.png"));

            // EnterFrame is expected before anything is drawn and ExitFrame after all four draw
            // calls.
            host.Frame();
            Assert.Equal(new[] { "enter:0", "exit:4" }, log);
            // The first two bars share one call of 4 triangles, and the photo material gets its
            // own call. The bordered bar and the bar after it are drawn in separate calls of 2
            // triangles each.
            Assert.Equal(new[] { 4, 2, 2, 2 }, Graphics.drawn.ConvertAll(d => d.visibleTriangles));
            Assert.Same(photo, Graphics.drawn[1].material);
            // The one bordered bitmap gives 8 line points. Point 1 is its corner at (200, −100): x
            // from the bar's 200 width, and y from the bitmap's y of 100, negated.
            Assert.Equal(8, GL.lines.Count);
            Assert.Equal(new Vector3(200, -100, 0), GL.lines[1]);
        }

        [Fact]
        public void AtlasesAndFontsAreFoundByIdNameAndCode()
        {
            // GetAtlas finds an atlas by atlasID, here 3, and gives null for an id that no atlas
            // has.
            host.atlas.atlasID = 3;
            Assert.Same(host.atlas, UIAtlasManager.GetAtlas(3));
            Assert.Null(UIAtlasManager.GetAtlas(4));
            // A missing name and size give the atlas's first font. '~' is expected back as the
            // space glyph, while 'q' is found as itself.
            UIFontData font = host.atlas.GetFontData("Missing", 99);
            Assert.Same(host.atlas.atlasData.fonts[0], font);
            Assert.Equal(' ', font.GetChar('~').id);
            Assert.Equal('q', font.GetChar('q').id);
            // Pairs are matched in order: V then A gives −2, while V, B and B, A have no pair and
            // give 0.
            Assert.Equal(-2, font.GetKerningPair('V', 'A'));
            Assert.Equal(0, font.GetKerningPair('V', 'B'));
            Assert.Equal(0, font.GetKerningPair('B', 'A'));
        }

        [Fact]
        public void ShutDownClearsTheAtlasesAndTakesFocusAwayStoppingTheEditBoxTimers()
        {
            UIEditBox edit = EditBox(host);
            host.Click(50, 15);
            Input.SetKey(KeyCode.A, true);
            host.Frame();
            // Stopping the host gives focus back to the stage and hides the edit box's cursor.
            // GetAtlas(0) is then expected to throw NullReferenceException.
            host.Stop();
            Assert.Same(host.stage, host.stage.focusObject);
            Assert.False(edit.GetChildAt(2).visible);
            Assert.Throws<NullReferenceException>(() => UIAtlasManager.GetAtlas(0));
            // Holding A for 2 s after the stop adds nothing: the text stays a single a and the
            // cursor stays hidden.
            host.Run(2);
            Assert.Equal("a", edit.text);
            Assert.False(edit.GetChildAt(2).visible);
        }

        [Fact]
        public void SteamworksRecordsCarryTheirIdentityAndReadFromNativeBytes()
        {
            // Every type in the assembly of CallbackMsg_t that carries CallbackIdentityAttribute
            // must hold the same number in its static k_iCallback field.
            foreach (Type t in typeof(CallbackMsg_t).Assembly.GetTypes())
            {
                CallbackIdentityAttribute id = (CallbackIdentityAttribute)Attribute.GetCustomAttribute(t, typeof(CallbackIdentityAttribute));
                if (id != null) Assert.Equal(id.Identity, (int)t.GetField("k_iCallback").GetValue(null));
            }
            // The 20 bytes follow the AvatarImageLoaded_t layout pinned in EdgeCaseTests: the
            // 64-bit SteamID 42 at offset 0, then m_iImage 2, m_iWide 64 and m_iTall 32 at offsets
            // 8, 12 and 16.
            IntPtr p = Marshal.AllocHGlobal(20);
            Marshal.WriteInt64(p, 0, 42L);
            Marshal.WriteInt32(p, 8, 2);
            Marshal.WriteInt32(p, 12, 64);
            Marshal.WriteInt32(p, 16, 32);
            CallbackMsg_t msg = new CallbackMsg_t { m_iCallback = 334, m_pubParam = p, m_cubParam = 20 };
            // Callbacks.Read is expected to turn message 334 with this payload into an
            // AvatarImageLoaded_t.
            AvatarImageLoaded_t avatar = (AvatarImageLoaded_t)Callbacks.Read(msg);
            Marshal.FreeHGlobal(p);
            Assert.Equal((42UL, 2, 64, 32), (avatar.m_steamID.m_SteamID, avatar.m_iImage, avatar.m_iWide, avatar.m_iTall));
        }
    }
}
