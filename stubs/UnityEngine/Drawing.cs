/*
 * Stand-in of the Unity engine (not the engine itself): materials, textures and meshes, with
 * Graphics and GL keeping a record of what was drawn instead of rendering it.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        internal static Material _passMaterial;

        public Material(Shader shader) { name = shader.name; }

        public Texture mainTexture { get; set; }

        public void SetColor(string propertyName, Color color) { }

        /// <summary>
        /// Makes this the material of what is drawn next.
        /// </summary>
        public bool SetPass(int pass)
        {
            _passMaterial = this;
            return true;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public Vector2[] uv1 { get; set; }
        public int[] triangles { get; set; }
        public Color[] colors { get; set; }

        public void MarkDynamic() { }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            uv1 = new Vector2[0];
            triangles = new int[0];
            colors = new Color[0];
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// One drawn mesh: its material and copies of its arrays as they were when drawn.
        /// </summary>
        public class DrawCall
        {
            public Material material;
            public Vector3[] vertices;
            public int[] triangles;
            public Color[] colors;

            /// <summary>
            /// Triangles with three distinct corners; zeroed index triples draw nothing.
            /// </summary>
            public int visibleTriangles
            {
                get
                {
                    int n = 0;
                    for (int i = 0; i + 2 < triangles.Length; i += 3)
                    {
                        if (triangles[i] != triangles[i + 1] && triangles[i + 1] != triangles[i + 2]) n++;
                    }
                    return n;
                }
            }
        }

        public static readonly List<DrawCall> drawn = new List<DrawCall>();

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
            drawn.Add(new DrawCall
            {
                material = Material._passMaterial,
                vertices = (Vector3[])mesh.vertices.Clone(),
                triangles = (int[])mesh.triangles.Clone(),
                colors = (Color[])mesh.colors.Clone()
            });
        }
    }

    public static class GL
    {
        public const int LINES = 1;

        /// <summary>
        /// Every vertex sent between Begin(LINES) and End, in order: each pair is one line.
        /// </summary>
        public static readonly List<Vector3> lines = new List<Vector3>();
        private static int _mode = -1;

        public static void Begin(int mode) { _mode = mode; }

        public static void Vertex(Vector3 v)
        {
            if (_mode == LINES) lines.Add(v);
        }

        public static void End() { _mode = -1; }
    }
}
