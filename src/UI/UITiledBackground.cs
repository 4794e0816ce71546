/*
 * Builds a stretchable nine-piece panel: nine atlas frames named from one base name supply the
 * UVs, and UpdateVisualTransform lays out nine quads (36 vertices, four per piece) so the corners
 * keep their frame size while the edges and centre stretch to fill the width and height. Changing
 * the base name, width or height only raises _visualTransformChanged, and the geometry is rebuilt
 * on the next UpdateVisualTransform. Pieces are numbered row by row from upper left (0) to lower
 * right (8), and piece n owns vertices and UVs n*4 to n*4+3.
 */
using UnityEngine;

namespace UI
{
    public class UITiledBackground : UIDrawAbleObject
    {
        public UITiledBackground(UIAtlas atlas, string baseImageName, float width = 200f, float height = 100f) : base(atlas)
        {
            _imageCount = 9;
            _width = width;
            _height = height;
            // The UV and vertex arrays must exist before the baseImageName assignment below,
            // because its setter writes the UVs straight into UV.
            UV = new Vector2[36];
            vertices = new Vector3[36];
            this.baseImageName = baseImageName;
        }

        private string _baseImageName;
        public virtual string baseImageName
        {
            get { return _baseImageName; }
            set
            {
                // Setting the same name again is a no-op, so the frames are not looked up twice
                // and no rebuild is flagged.
                if (_baseImageName == value) return;
                _baseImageName = value;
                // Each lookup goes through a dictionary indexer, so a missing piece, such as
                // "PanelUpperLeft.png" for base name "Panel", throws instead of leaving a gap.
                _images[0] = atlas.GetImageProperties(value + "UpperLeft.png");
                _images[1] = atlas.GetImageProperties(value + "UpperCenter.png");
                _images[2] = atlas.GetImageProperties(value + "UpperRight.png");
                _images[3] = atlas.GetImageProperties(value + "MiddleLeft.png");
                _images[4] = atlas.GetImageProperties(value + "MiddleCenter.png");
                _images[5] = atlas.GetImageProperties(value + "MiddleRight.png");
                _images[6] = atlas.GetImageProperties(value + "LowerLeft.png");
                _images[7] = atlas.GetImageProperties(value + "LowerCenter.png");
                _images[8] = atlas.GetImageProperties(value + "LowerRight.png");
                {
                    int i;
                    UIAtlasFrame fr;
                    // Copies each frame's four UVs in the frame's own corner order, which matches
                    // the vertex order used for every quad: top-left, top-right, bottom-right,
                    // bottom-left in local coordinates.
                    for (var n = 0; n < 9; n++)
                    {
                        i = n * 4;
                        fr = _images[n];
                        UV[i] = fr.UV[0];
                        UV[i + 1] = fr.UV[1];
                        UV[i + 2] = fr.UV[2];
                        UV[i + 3] = fr.UV[3];
                    }
                }
                _visualTransformChanged = true;
            }
        }
        private float _width;
        public override float width { get { return _width; } }
        public void SetWidth(float width)
        {
            // Only a real change marks the geometry dirty.
            if (_width == width) return;
            _visualTransformChanged = true;
            _width = width;
        }
        private float _height;
        public override float height { get { return _height; } }
        public void SetHeight(float height)
        {
            if (_height == height) return;
            _visualTransformChanged = true;
            _height = height;
        }

        /// <summary>
        /// Indexed 0 to 8 in the same row-by-row order as the quads; only the corner frames (0, 2,
        /// 6, 8) decide geometry, the others contribute UVs only.
        /// </summary>
        private UIAtlasFrame[] _images = new UIAtlasFrame[9];
        public override void UpdateVisualTransform()
        {
            // Brings globalMatrix up to date first, since every vertex below is transformed by it.
            if (_transformChanged)
                UpdateTransform();

            // Outer corners of the whole panel in transformed space.
            _p1 = globalMatrix.MultiplyPoint3x4(new Vector3(0f, 0f, 0f));
            _p2 = globalMatrix.MultiplyPoint3x4(new Vector3(_width, 0f, 0f));
            _p3 = globalMatrix.MultiplyPoint3x4(new Vector3(_width, _height, 0f));
            _p4 = globalMatrix.MultiplyPoint3x4(new Vector3(0f, _height, 0f));

            // Upper-left corner quad sized by its frame; with a 200x100 panel and a 10x10 frame it
            // spans local (0,0) to (10,10).
            var fr = _images[0];
            vertices[0] = _p1;
            vertices[1] = globalMatrix.MultiplyPoint3x4(new Vector3(fr.w, 0f, 0f));
            vertices[2] = globalMatrix.MultiplyPoint3x4(new Vector3(fr.w, fr.h, 0f));
            vertices[3] = globalMatrix.MultiplyPoint3x4(new Vector3(0f, fr.h, 0f));

            // Upper-right corner sits flush with the right edge; a frame 10 wide spans x 190 to
            // 200.
            fr = _images[2];
            vertices[8] = globalMatrix.MultiplyPoint3x4(new Vector3(_width - fr.w, 0f, 0f));
            vertices[9] = globalMatrix.MultiplyPoint3x4(new Vector3(_width, 0f, 0f));
            vertices[10] = globalMatrix.MultiplyPoint3x4(new Vector3(_width, fr.h, 0f));
            vertices[11] = globalMatrix.MultiplyPoint3x4(new Vector3(_width - fr.w, fr.h, 0f));

            fr = _images[6];
            vertices[24] = globalMatrix.MultiplyPoint3x4(new Vector3(0f, _height - fr.h, 0f));
            vertices[25] = globalMatrix.MultiplyPoint3x4(new Vector3(fr.w, _height - fr.h, 0f));
            vertices[26] = globalMatrix.MultiplyPoint3x4(new Vector3(fr.w, _height, 0f));
            vertices[27] = globalMatrix.MultiplyPoint3x4(new Vector3(0f, _height, 0f));

            fr = _images[8];
            vertices[32] = globalMatrix.MultiplyPoint3x4(new Vector3(_width - fr.w, _height - fr.h, 0f));
            vertices[33] = globalMatrix.MultiplyPoint3x4(new Vector3(_width, _height - fr.h, 0f));
            vertices[34] = globalMatrix.MultiplyPoint3x4(new Vector3(_width, _height, 0f));
            vertices[35] = globalMatrix.MultiplyPoint3x4(new Vector3(_width - fr.w, _height, 0f));

            // The remaining five quads reuse corner vertices, so edges and centre stretch between
            // the corners and share their exact positions with no seams; the upper-centre quad
            // runs from the upper-left corner's right edge to the upper-right corner's left edge.
            vertices[4] = vertices[1];
            vertices[5] = vertices[8];
            vertices[6] = vertices[11];
            vertices[7] = vertices[2];

            vertices[12] = vertices[3];
            vertices[13] = vertices[2];
            vertices[14] = vertices[25];
            vertices[15] = vertices[24];

            vertices[20] = vertices[11];
            vertices[21] = vertices[10];
            vertices[22] = vertices[33];
            vertices[23] = vertices[32];

            vertices[28] = vertices[25];
            vertices[29] = vertices[32];
            vertices[30] = vertices[35];
            vertices[31] = vertices[26];

            // The centre quad is bounded by the inner vertex of each of the four corners.
            vertices[16] = vertices[2];
            vertices[17] = vertices[11];
            vertices[18] = vertices[32];
            vertices[19] = vertices[25];

            //fix up y coordinates
            for (var i = 0; i < 36; i++)
            {
                // Local layout y grows downward from the top edge, so negating y after the
                // transform makes the panel extend toward negative world y.
                vertices[i].y *= -1f;
            }

            base.UpdateVisualTransform();
        }

    }
}
