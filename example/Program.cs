/*
 * Starts the UI on the stand-in engine, puts one of each element on the stage, plays a short
 * session of mouse and keyboard input through the frame loop and prints what came back; then
 * reads three Steamworks callback records from native bytes.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Steamworks;
using UnityEngine;
using UI;

namespace Example
{
    /// <summary>
    /// Main runs the UI session first and the callback reads second; the two parts share no state.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            RunInterface();
            RunCallbacks();
        }

        private static void RunInterface()
        {
            // The Host constructor already sends Awake to the root, so the stage can be read right
            // away.
            Host host = new Host();
            UIStage stage = host.stage;
            UIAtlas atlas = host.atlas;
            Console.WriteLine("stage " + stage.stageWidth + "x" + stage.stageHeight);

            UIButton button = new UIButton(new UIBitmap(atlas, "buttonNormal.png"), new UIBitmap(atlas, "buttonOver.png"),
                new UIBitmap(atlas, "buttonDown.png"), new UIBitmap(atlas, "buttonLocked.png"));
            button.position = new Vector2(20, 20);
            stage.AddChild(button);
            // Each lambda reads button.state when its event fires, not when the listener is added.
            button.AddEventListener(UI.EventType.MouseLeftClick, e => Console.WriteLine("button: click"));
            button.AddEventListener(UI.EventType.MouseOver, e => Console.WriteLine("button: over -> " + button.state));
            button.AddEventListener(UI.EventType.MouseLeftDown, e => Console.WriteLine("button: down -> " + button.state));
            button.AddEventListener(UI.EventType.MouseLeftUp, e => Console.WriteLine("button: up -> " + button.state));
            button.AddEventListener(UI.EventType.MouseOut, e => Console.WriteLine("button: out -> " + button.state));

            UIRadioGroupController group = new UIRadioGroupController();
            UICheckBox[] boxes = new UICheckBox[2];
            for (int i = 0; i < 2; i++)
            {
                UIText label = new UIText(atlas);
                label.text = "Option " + (i + 1);
                // The check frames are 20 by 20, so x 24 leaves a 4 pixel gap after the box, and
                // SetHeight(20) matches the box height.
                label.position = new Vector2(24, 2);
                label.SetHeight(20);
                boxes[i] = new UICheckBox(new UIBitmap(atlas, "checkNormal.png"), new UIBitmap(atlas, "checkOver.png"),
                    new UIBitmap(atlas, "checkDown.png"), new UIBitmap(atlas, "checkLocked.png"), new UIBitmap(atlas, "checkMark.png"), label);
                // The boxes cover x 20 to 40 and y 70 to 90 and 100 to 120, so the clicks at (30,
                // 80) and (30, 110) land one in each.
                boxes[i].position = new Vector2(20, 70 + 30 * i);
                stage.AddChild(boxes[i]);
            }
            group.AddElements(boxes);
            group.OnCurrentElementChanged += box => Console.WriteLine("radio group: chose " + box.labelText.text);

            // "panel" is the prefix of the nine panel frames Host builds, and the font is the only
            // one Host registers.
            UIEditBox edit = new UIEditBox(atlas, "panel", 200, 30, atlas.GetFontData(UIText.defaultFontName, UIText.defaultFontSize), Color.white);
            edit.position = new Vector2(20, 140);
            edit.maxChars = 20;
            stage.AddChild(edit);
            edit.OnTextChanged += t => Console.WriteLine("edit box: \"" + t + "\"");

            UIText text = new UIText(atlas);
            // "AVA" and "To" hit the three kerning pairs in Host's font. At 8 pixels a glyph and 4
            // a space, the 160 width fits about 20 glyphs a row. The \n forces a break.
            text.text = "AVA To wrap a long line of text at the box width\nsecond line";
            text.SetWidth(160);
            text.position = new Vector2(300, 20);
            stage.AddChild(text);
            Console.WriteLine("text: " + text.linesCount + " rows, " + text.textWidth + "x" + text.textHeight);

            UIProgressBar bar = new UIProgressBar(atlas, "bar.png");
            bar.position = new Vector2(300, 200);
            bar.progress = 0.5f;
            stage.AddChild(bar);

            UITiledBackground panel = new UITiledBackground(atlas, "panel", 150, 80);
            panel.position = new Vector2(300, 250);
            stage.AddChild(panel);

            UISheetAnimation run = new UISheetAnimation(atlas, atlas.GetSheetImages("run", ".png", 4));
            run.framesPerSecond = 10;
            run.position = new Vector2(500, 250);
            stage.AddChild(run);

            UIEmptyObject area = new UIEmptyObject();
            area.position = new Vector2(600, 20);
            stage.AddChild(area);
            // 125 is the tween-finished id. Both tweens start at time 0 and last 0.5 s, so they
            // end during host.Run(1f), well before their results are printed.
            area.AddEventListener(125, e => Console.WriteLine("tween finished: " + e.eventData));
            text.AddEventListener(125, e => Console.WriteLine("tween finished: " + e.eventData));
            area.MoveTo(new Vector2(700, 100), 0.5f);
            text.ColorTo(new Color(1, 0, 0, 1), 0.5f);

            // Parking the mouse at (900, 700), away from every element, first makes the move to
            // (50, 35) an entry into the button, which spans x 20 to 120 and y 20 to 50.
            host.MouseAt(900, 700);
            host.Frame();
            host.MouseAt(50, 35);
            host.Frame();
            // Click holds the button for one frame and releases it in the next, so down and up
            // come in separate Updates.
            host.Click(50, 35);
            host.Click(30, 80);
            host.Click(30, 110);
            Console.WriteLine("check boxes: " + boxes[0].selected + "/" + boxes[0].state + ", " + boxes[1].selected + "/" + boxes[1].state);

            // (50, 155) lies inside the edit box, which covers x 20 to 220 and y 140 to 170.
            host.Click(50, 155);
            Console.WriteLine("focus on edit box: " + (stage.focusObject == edit));
            host.Key(KeyCode.H);
            host.Key(KeyCode.I);
            // Shift is held only around the T press, so only that letter is typed with Shift down.
            Input.SetKey(KeyCode.LeftShift, true);
            host.Key(KeyCode.T);
            Input.SetKey(KeyCode.LeftShift, false);
            host.Key(KeyCode.Alpha7);
            // Z stays held for about 60 frames. GetKeyDown is true only in the first one, because
            // Input.EndFrame clears presses. Anything more typed comes from how the edit box
            // treats a held key, capped by maxChars 20.
            Input.SetKey(KeyCode.Z, true);
            host.Run(1f);
            Input.SetKey(KeyCode.Z, false);
            host.Frame();
            host.Key(KeyCode.Backspace);
            Console.WriteLine("edit box text: \"" + edit.text + "\"");

            host.Run(0.5f);
            Console.WriteLine("moved to " + area.position + ", text colour " + text.color);
            Console.WriteLine("animation frame " + run.currentFrameIndex + " of " + run.totalFrames + ", playing " + run.isPlaying);

            // Clearing the draw record leaves only the draw calls of the next frame to list.
            Graphics.drawn.Clear();
            host.Frame();
            foreach (Graphics.DrawCall call in Graphics.drawn)
            {
                Console.WriteLine("drawn: " + call.visibleTriangles + " triangles with " + call.material.name);
            }
            host.Stop();
        }

        private static void RunCallbacks()
        {
            // The 20-byte layout is an 8-byte value at 0 and 32-bit ints at 8, 12 and 16.
            // m_cubParam must equal Marshal.SizeOf of the record type, or Read gives null and
            // Print's record.GetType() throws.
            IntPtr p = Marshal.AllocHGlobal(20);
            Marshal.WriteInt64(p, 0, 76561197960287930L);
            Marshal.WriteInt32(p, 8, 2);
            Marshal.WriteInt32(p, 12, 64);
            Marshal.WriteInt32(p, 16, 32);
            Print(new CallbackMsg_t { m_iCallback = AvatarImageLoaded_t.k_iCallback, m_pubParam = p, m_cubParam = 20 });
            // PtrToStructure has already built a managed record, so the buffer can be freed after
            // Print.
            Marshal.FreeHGlobal(p);

            // 72 bytes: the result at 0, an int at 4 and a 64-byte character block at 8, since 8 +
            // 64 = 72.
            p = Marshal.AllocHGlobal(72);
            Marshal.WriteInt32(p, 0, (int)EResult.k_EResultOK);
            Marshal.WriteInt32(p, 4, 480);
            byte[] key = new byte[64];
            // The zero-filled 64-byte array leaves the bytes after the text as zeros.
            Encoding.ASCII.GetBytes("KEY-1234").CopyTo(key, 0);
            Marshal.Copy(key, 0, p + 8, 64);
            Print(new CallbackMsg_t { m_iCallback = AppProofOfPurchaseKeyResponse_t.k_iCallback, m_pubParam = p, m_cubParam = 72 });
            Marshal.FreeHGlobal(p);

            // 16 bytes: ints at 0 and 4, two 16-bit values at 8 and 10, and an int at 12.
            p = Marshal.AllocHGlobal(16);
            Marshal.WriteInt32(p, 0, 480);
            Marshal.WriteInt32(p, 4, 0x7F000001);
            Marshal.WriteInt16(p, 8, 27015);
            Marshal.WriteInt16(p, 10, 1);
            Marshal.WriteInt32(p, 12, 3);
            Print(new CallbackMsg_t { m_iCallback = ClientGameServerDeny_t.k_iCallback, m_pubParam = p, m_cubParam = 16 });
            Marshal.FreeHGlobal(p);
        }

        private static void Print(CallbackMsg_t msg)
        {
            object record = Callbacks.Read(msg);
            Console.WriteLine("callback " + msg.m_iCallback + ": " + record.GetType().Name);
            // Only public instance fields are listed, in the order reflection returns them.
            foreach (FieldInfo f in record.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(record);
                // CSteamID has no ToString override, so concatenating it would print its type
                // name; its number is printed instead.
                if (v is CSteamID) v = ((CSteamID)v).m_SteamID;
                Console.WriteLine("  " + f.Name + " = " + v);
            }
        }
    }
}
