// Stands in for the engine's rendering types: renderers, meshes, materials, sprites, textures, particle systems — plain holders of what is set.

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public Material sharedMaterial;

        /// <summary>The renderer's own copy of its material, made on first access (as the engine does).</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    sharedMaterial = new Material(sharedMaterial) { owner = this };
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] points)
        {
            System.Array.Copy(points, positions, Mathf.Min(points.Length, positions.Length));
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                color = source.color;
            }
        }

        /// <summary>
        /// The value is dropped in this stub, unlike Unity, which stores it on the material for the
        /// shader and for GetFloat.
        /// </summary>
        public void SetFloat(string property, float value)
        {
        }

        /// <summary>
        /// The offset is dropped in this stub, unlike Unity, which sets it on the named texture of
        /// the material.
        /// </summary>
        public void SetTextureOffset(string property, Vector2 offset)
        {
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// A plain field here, so callers share the array itself, unlike Unity, whose vertices
        /// property hands back a copy.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        /// <summary>Each vertex normal is the normalized sum of the face normals of its triangles.</summary>
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
                Vector3 n = Vector3.Cross(b - a, c - a);
                normals[triangles[i]] += n;
                normals[triangles[i + 1]] += n;
                normals[triangles[i + 2]] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
        }

        /// <summary>Bounds are not kept: nothing here reads them.</summary>
        public void RecalculateBounds()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class ParticleSystem : Component
    {
    }
}
