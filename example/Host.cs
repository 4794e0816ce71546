/*
 * Plays the engine's part for the UI: builds the objects a scene would hold (the UI root with
 * UIMain, two cameras, an atlas with blank placeholder frames and one font made in code), sets
 * the screen, the clock and the input, and calls Awake, Update, OnPostRender and OnDestroy in the
 * engine's order.
 */
using System.Collections.Generic;
using UnityEngine;
using UI;

namespace Example
{
    public class Host
    {
        public const float FrameTime = 1f / 60f;
        private const int TextureSize = 256;

        public GameObject root;
        public UIMain main;
        public UIAtlas atlas;
        public GameObject uiCameraObject, hackCameraObject;

        private int _packX, _packY, _packRowHeight;

        public Host(int screenWidth = 1024, int screenHeight = 768, bool useZoom = false)
        {
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            Time.realtimeSinceStartup = 0;
            Input.Reset();
            Graphics.drawn.Clear();
            GL.lines.Clear();

            root = new GameObject("UI");
            main = root.AddComponent<UIMain>();
            main.useZoom = useZoom;

            uiCameraObject = new GameObject("UICamera");
            uiCameraObject.AddComponent<Camera>();
            hackCameraObject = new GameObject("UICameraHack");
            hackCameraObject.AddComponent<Camera>();
            main.normalCameraObject = uiCameraObject.transform;
            main.hackCameraObject = hackCameraObject.transform;

            GameObject atlasObject = new GameObject("Atlas");
            atlasObject.transform.SetParent(root.transform);
            atlas = atlasObject.AddComponent<UIAtlas>();
            UIAtlasData data = atlasObject.AddComponent<UIAtlasData>();
            atlas.atlasData = data;
            atlas.material = new Material(Shader.Find("UI/Atlas"));
            atlas.material.mainTexture = new Texture2D(TextureSize, TextureSize);
            data.frames = MakeFrames();
            data.fonts = new[] { MakeFont() };

            root.SendMessage("Awake");
        }

        public UIStage stage { get { return main.stage; } }

        /// <summary>
        /// Advances the clock, runs Update on the root, then OnPostRender on the hack camera and
        /// on the UI camera, and ends the input frame.
        /// </summary>
        public void Frame(float seconds = FrameTime)
        {
            Time.realtimeSinceStartup += seconds;
            root.SendMessage("Update");
            hackCameraObject.SendMessage("OnPostRender");
            uiCameraObject.SendMessage("OnPostRender");
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames until the given seconds have passed.
        /// </summary>
        public void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
        }

        /// <summary>
        /// Puts the mouse on a stage point (y down from the top), as screen pixels from the
        /// bottom-left.
        /// </summary>
        public void MouseAt(float x, float y)
        {
            Input.mousePosition = new Vector3(x * main.screenScale, Screen.height - y * main.screenScale, 0);
        }

        public void Click(float x, float y)
        {
            MouseAt(x, y);
            Input.SetMouseButton(0, true);
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
        }

        public void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            Frame();
            Input.SetKey(key, false);
            Frame();
        }

        public void Stop()
        {
            root.SendMessage("OnDestroy");
        }

        /// <summary>
        /// Blank placeholder art: a button and a check box in four states, a check mark, a
        /// nine-piece panel, a progress bar and a four-frame run cycle.
        /// </summary>
        private UIAtlasFrame[] MakeFrames()
        {
            List<UIAtlasFrame> frames = new List<UIAtlasFrame>();
            foreach (string state in new[] { "Normal", "Over", "Down", "Locked" })
            {
                frames.Add(Frame("button" + state + ".png", 100, 30));
                frames.Add(Frame("check" + state + ".png", 20, 20));
            }
            frames.Add(Frame("checkMark.png", 20, 20));
            foreach (string row in new[] { "Upper", "Middle", "Lower" })
            {
                int h = row == "Middle" ? 2 : 6;
                frames.Add(Frame("panel" + row + "Left.png", 6, h));
                frames.Add(Frame("panel" + row + "Center.png", 2, h));
                frames.Add(Frame("panel" + row + "Right.png", 6, h));
            }
            frames.Add(Frame("bar.png", 200, 20));
            for (int i = 0; i < 4; i++)
            {
                UIAtlasFrame f = Frame("run" + i + ".png", 32, 32);
                f.lOffset = 4;
                f.rOffset = 6;
                frames.Add(f);
            }
            return frames.ToArray();
        }

        /// <summary>
        /// Glyphs 8 pixels wide (the space 4) and 16 high; the space comes first as the default
        /// glyph, and the kerning pairs are sorted as GetKerningPair expects.
        /// </summary>
        private UIFontData MakeFont()
        {
            List<UIFontChar> chars = new List<UIFontChar>();
            string glyphs = " -_abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            foreach (char c in glyphs)
            {
                int advance = c == ' ' ? 4 : 8;
                chars.Add(new UIFontChar { id = c, advance = advance, frame = Frame(null, advance, 16) });
            }
            UIFontData font = new UIFontData();
            font.name = UIText.defaultFontName;
            font.size = UIText.defaultFontSize;
            font.chars = chars.ToArray();
            font.kernings = new[]
            {
                new UIKerningPair { firstID = 'A', secondID = 'V', amount = -2 },
                new UIKerningPair { firstID = 'T', secondID = 'o', amount = -1 },
                new UIKerningPair { firstID = 'V', secondID = 'A', amount = -2 }
            };
            return font;
        }

        /// <summary>
        /// Packs frames left to right in rows over the texture; UVs run from the top-left corner
        /// clockwise, with v = 1 at the top.
        /// </summary>
        private UIAtlasFrame Frame(string name, int w, int h)
        {
            if (_packX + w > TextureSize)
            {
                _packX = 0;
                _packY += _packRowHeight;
                _packRowHeight = 0;
            }
            float u0 = _packX / (float)TextureSize, u1 = (_packX + w) / (float)TextureSize;
            float v0 = 1 - _packY / (float)TextureSize, v1 = 1 - (_packY + h) / (float)TextureSize;
            _packX += w;
            if (h > _packRowHeight) _packRowHeight = h;

            UIAtlasFrame frame = new UIAtlasFrame();
            frame.name = name;
            frame.w = w;
            frame.h = h;
            frame.UV = new[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u1, v1), new Vector2(u0, v1) };
            return frame;
        }
    }
}
