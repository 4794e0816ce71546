/*
 * Pins down edge cases of the UI library and of the Steamworks records. It covers how propagation
 * stops, when a click or focus is refused, where text wraps and how rows align, how tweens and
 * sheet animations handle time left over, what the edit box ignores, and how hit tests and bounds
 * treat transforms and empty containers. Each fact sets up objects, drives them through the host
 * or straight through the tween manager, and asserts on the state that results.
 */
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
    public class EdgeCaseTests
    {
        /// <summary>
        /// xUnit creates a new EdgeCaseTests for every fact, so each test gets a Host of its own.
        /// </summary>
        private readonly Host host = new Host();

        [Fact]
        public void PropagationStopsAfterTheObjectOrAtOnceAndHandlerChangesWaitForTheNextDispatch()
        {
            List<string> log = new List<string>();
            UISprite outer = new UISprite();
            UIEmptyObject inner = new UIEmptyObject();
            outer.AddChild(inner);
            host.stage.AddChild(outer);
            System.Action<EventBase> late = e => log.Add("late");
            // The first listener adds late and stops propagation during the dispatch. The expected
            // log shows that inner's second listener still runs, outer's does not, and late waits
            // for the next click.
            inner.AddEventListener(EventType.MouseLeftDown, e => { log.Add("first"); inner.AddEventListener(EventType.MouseLeftDown, late); e.StopPropagation(); });
            inner.AddEventListener(EventType.MouseLeftDown, e => log.Add("second"));
            outer.AddEventListener(EventType.MouseLeftDown, e => log.Add("outer"));
            host.Click(10, 10);
            Assert.Equal(new[] { "first", "second" }, log);

            log.Clear();
            host.Click(10, 10);
            // On the second click late, added during the first click, runs after second. The copy
            // that first adds again during this click is not expected to log a second late.
            Assert.Equal(new[] { "first", "second", "late" }, log);

            log.Clear();
            UIEmptyObject other = new UIEmptyObject();
            other.position = new Vector2(0, 200);
            host.stage.AddChild(other);
            // Unlike StopPropagation, StopPropagationImmidiately is expected to skip the later
            // listeners on other itself as well as the stage above it.
            other.AddEventListener(EventType.MouseLeftDown, e => { log.Add("now"); e.StopPropagationImmidiately(); });
            other.AddEventListener(EventType.MouseLeftDown, e => log.Add("never"));
            host.stage.AddEventListener(EventType.MouseLeftDown, e => log.Add("stage"));
            // A UIEmptyObject is 200 by 100 by default, as BoundsSkipAnEmptyContainer expects, so
            // other, at y 200, covers (10, 250).
            host.Click(10, 250);
            Assert.Equal(new[] { "now" }, log);
        }

        [Fact]
        public void NoClickWithoutACommonAncestorAndFocusRefusedWhenDisabled()
        {
            List<string> log = new List<string>();
            UIEmptyObject pressed = new UIEmptyObject();
            host.stage.AddChild(pressed);
            host.stage.AddEventListener(EventType.MouseLeftClick, e => log.Add("click"));
            host.MouseAt(10, 10);
            Input.SetMouseButton(0, true);
            host.Frame();
            // The press lands on pressed, which then leaves the tree before the release. It shares
            // no ancestor with the stage under the release, so no MouseLeftClick is expected, not
            // even on the stage.
            host.stage.RemoveChild(pressed);
            Input.SetMouseButton(0, false);
            host.Frame();
            Assert.Empty(log);

            UIEmptyObject closed = new UIEmptyObject();
            closed.focusEnabled = false;
            host.stage.AddChild(closed);
            // With focusEnabled false, closed refuses focus, and focus is expected to end on the
            // stage rather than on closed.
            host.stage.focusObject = closed;
            Assert.Same(host.stage, host.stage.focusObject);
        }

        /// <summary>
        /// Gives a UIText on the host's atlas whose wrap width and alignment are set before its
        /// text.
        /// </summary>
        private UIText Text(string s, float width, TextAnchor alignment = TextAnchor.UpperLeft)
        {
            UIText t = new UIText(host.atlas);
            t.SetWidth(width);
            t.alignment = alignment;
            t.text = s;
            return t;
        }

        [Fact]
        public void TextWrapRules()
        {
            // "aa bbb" is expected to need exactly 45 pixels: at 44 bbb moves to a second row, and
            // at 45 both words fit on one.
            Assert.Equal(2, Text("aa bbb", 44).linesCount);
            Assert.Equal(1, Text("aa bbb", 45).linesCount);
            // With four spaces before b the text still splits into two rows, and the widest is
            // expected to be 40, the same width expected below for "  aaaaa" on one row.
            UIText spaces = Text("aaaaa    b", 44);
            Assert.Equal(2, spaces.linesCount);
            Assert.Equal(40, spaces.textWidth);
            UIText indented = Text("  aaaaa", 44);
            Assert.Equal(1, indented.linesCount);
            Assert.Equal(40, indented.textWidth);
            // Ten leading spaces and one a are expected to fit a single row 40 wide.
            Assert.Equal(1, Text("          a", 40).linesCount);
            // A single hyphenated word is still expected to wrap into two rows at width 30, the
            // wider of them 24.
            UIText hyphen = Text("re-do", 30);
            Assert.Equal(2, hyphen.linesCount);
            Assert.Equal(24, hyphen.textWidth);
            UIText single = Text("aa bbb\ncc", 20);
            // With multiLine off, neither the 20-pixel width nor the newline starts a new row, and
            // all of "aa bbb\ncc" is measured as one row 60 wide.
            single.multiLine = false;
            Assert.Equal(1, single.linesCount);
            Assert.Equal(60, single.textWidth);
        }

        [Fact]
        public void RightAndCentreAlignmentUseEachRowsWidth()
        {
            UIText right = Text("a\nbbb", 100, TextAnchor.UpperRight);
            right.UpdateVisualTransform();
            // The a row starts at 92 and the bbb row at 76, 16 apart, so each row is pushed right
            // by its own width rather than by the widest row's.
            Assert.Equal(92, right.vertices[0].x);
            Assert.Equal(76, right.vertices[4].x);
            UIText centre = Text("bbb", 99, TextAnchor.MiddleCenter);
            centre.UpdateVisualTransform();
            // Centred in 99 pixels, the single row is expected to start at x 38 and, for
            // MiddleCenter, at y −42.
            Assert.Equal(38, centre.vertices[0].x);
            Assert.Equal(-42, centre.vertices[0].y);
        }

        [Fact]
        public void TweenLoopTypesCarryTheLeftoverTime()
        {
            UIEmptyObject obj = new UIEmptyObject();
            List<object> finished = new List<object>();
            // The listener on event 125 collects eventData. Only the non-looping tween below is
            // expected to add to it, once, with ETweenType.Color.
            obj.AddEventListener(125, e => finished.Add(e.eventData));
            Color black = new Color(0, 0, 0, 1), grey = new Color(0.5f, 0.5f, 0.5f, 1);

            obj.ColorFromTo(black, Color.white, 1, ELoopType.Loop);
            // A 1-second Loop tween given 2.25 s wraps twice and keeps the leftover 0.25 s, so the
            // colour sits a quarter of the way from black to white.
            host.main._tweenManager.Update(2.25f);
            Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1), obj.color);
            obj.ColorFromTo(black, Color.white, 1, ELoopType.PingPong);
            // With PingPong, 1.25 s is 0.25 s into the way back from white, which leaves 0.75.
            host.main._tweenManager.Update(1.25f);
            Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1), obj.color);
            Assert.Empty(finished);

            obj.ColorFromTo(black, grey, 1, ELoopType.None);
            // Without looping, 5 s on a 1-second tween ends at grey and goes no further.
            host.main._tweenManager.Update(5);
            Assert.Equal(grey, obj.color);
            Assert.Equal(new object[] { ETweenType.Color }, finished);
        }

        [Fact]
        public void SheetAnimationKeepsItsFrameWhenTheSpeedChanges()
        {
            UISheetAnimation run = new UISheetAnimation(host.atlas, host.atlas.GetSheetImages("run", ".png", 4));
            run.framesPerSecond = 10;
            host.main._tweenManager.Update(0.25f);
            // At 10 frames per second, 0.25 s is 2.5 frames, so the animation shows frame 2.
            Assert.Equal(2, run.currentFrameIndex);
            run.framesPerSecond = 5;
            // Lowering the speed keeps frame 2. Working the frame out again from 0.25 s at 5
            // frames per second would give frame 1.
            Assert.Equal(2, run.currentFrameIndex);
            host.main._tweenManager.Update(0.1f);
            // At 5 frames per second a frame lasts 0.2 s, so a further 0.1 s stays on frame 2, and
            // 0.15 s more moves on to 3.
            Assert.Equal(2, run.currentFrameIndex);
            host.main._tweenManager.Update(0.15f);
            Assert.Equal(3, run.currentFrameIndex);
        }

        [Fact]
        public void EditBoxLimitsIgnoresModifiedKeysAndStopsRepeating()
        {
            UIEditBox edit = FeatureTests.EditBox(host);
            // With maxChars 2 the third key, C, is expected to be dropped, and Backspace on the
            // empty box leaves it empty.
            edit.maxChars = 2;
            host.Click(50, 15);
            host.Key(KeyCode.Backspace);
            Assert.Equal("", edit.text);
            host.Key(KeyCode.A);
            host.Key(KeyCode.B);
            host.Key(KeyCode.C);
            Assert.Equal("ab", edit.text);
            // Backspace pressed while Alt or Control is held is expected to delete nothing.
            foreach (KeyCode modifier in new[] { KeyCode.LeftAlt, KeyCode.LeftControl })
            {
                Input.SetKey(modifier, true);
                host.Key(KeyCode.Backspace);
                Input.SetKey(modifier, false);
                host.Frame();
            }
            Assert.Equal("ab", edit.text);

            // Backspace is held while Escape is pressed and released in later frames, then 2 s
            // pass. Only one character is expected to go, so the Escape press stops the held key
            // from repeating.
            Input.SetKey(KeyCode.Backspace, true);
            host.Frame();
            Input.SetKey(KeyCode.Escape, true);
            host.Frame();
            Input.SetKey(KeyCode.Escape, false);
            host.Run(2);
            Assert.Equal("a", edit.text);

            // Taking focus away while Backspace is held is expected to stop the repeat as well, so
            // "xyz" loses only its last character.
            host.Key(KeyCode.Backspace);
            edit.text = "xyz";
            Input.SetKey(KeyCode.Backspace, true);
            host.Frame();
            host.stage.focusObject = null;
            host.Run(2);
            Assert.Equal("xy", edit.text);
        }

        [Fact]
        public void ChildIndexesPastTheEnd()
        {
            UISprite box = new UISprite();
            box.AddChild(new UIEmptyObject());
            // With one child, index 1 is past the end: GetChildAt gives null and RemoveChildAt
            // gives false, while index 0 still removes the child.
            Assert.Null(box.GetChildAt(1));
            Assert.False(box.RemoveChildAt(1));
            Assert.True(box.RemoveChildAt(0));
            Assert.Equal(0, box.numChildren);
        }

        [Fact]
        public void BoundsSkipAnEmptyContainer()
        {
            UISprite box = new UISprite();
            box.AddChild(new UISprite());
            UIEmptyObject area = new UIEmptyObject();
            area.position = new Vector2(10, 20);
            box.AddChild(area);
            // The empty UISprite at the origin is expected not to count. If it did, x and y would
            // be 0, so the 200 by 100 comes from area alone.
            Rect r = box.GetBounds();
            Assert.Equal((10f, 20f, 200f, 100f), (r.x, r.y, r.width, r.height));
        }

        [Fact]
        public void HitTestsFollowRotationScaleAndMirroring()
        {
            UIEmptyObject area = new UIEmptyObject();
            area.SetWidth(100);
            area.SetHeight(10);
            area.position = new Vector2(50, 50);
            // Turned 90 degrees about its position, the 100 by 10 strip runs 100 along y from (50,
            // 50) and 10 across x to its left. So (45, 90) hits, while (90, 55), which lies inside
            // the unturned strip, misses.
            area.rotation = 90;
            host.stage.AddChild(area);
            Assert.Same(area, area.HitTestPoint(new Vector2(45, 90)));
            Assert.Null(area.HitTestPoint(new Vector2(90, 55)));

            area.rotation = 0;
            // A scale of −2 mirrors the strip and doubles its width, so it spans x −150 to 50 at y
            // 50 to 60. (−100, 55) and (40, 52) hit; (60, 55) lies right of the origin and misses.
            area.scale = new Vector2(-2, 1);
            Assert.Same(area, area.HitTestPoint(new Vector2(-100, 55)));
            Assert.Same(area, area.HitTestPoint(new Vector2(40, 52)));
            Assert.Null(area.HitTestPoint(new Vector2(60, 55)));
        }

        [Fact]
        public void SteamworksRecordsFollowTheirPacking()
        {
            // AvatarImageLoaded_t holds an 8-byte SteamID and three 4-byte ints. That puts
            // m_iImage at 8 and makes 20 bytes in all, with no padding after the last int.
            Assert.Equal(20, Marshal.SizeOf<AvatarImageLoaded_t>());
            Assert.Equal(8, (int)Marshal.OffsetOf<AvatarImageLoaded_t>("m_iImage"));
            Assert.Equal(72, Marshal.SizeOf<AppProofOfPurchaseKeyResponse_t>());
            Assert.Equal(8, (int)Marshal.OffsetOf<AppProofOfPurchaseKeyResponse_t>("m_rgchKey"));
            Assert.Equal(16, Marshal.SizeOf<ClanOfficerListResponse_t>());
            Assert.Equal(24, Marshal.SizeOf<CallbackMsg_t>());
            Assert.Equal(8, (int)Marshal.OffsetOf<CallbackMsg_t>("m_pubParam"));
            Assert.Equal(24, Marshal.SizeOf<ComputeNewPlayerCompatibilityResult_t>());
            Assert.Equal(16, (int)Marshal.OffsetOf<ComputeNewPlayerCompatibilityResult_t>("m_SteamIDCandidate"));
        }
    }
}
