// Stand-in for Unity's engine: physics (state only; rays against box colliders), camera, particles, audio, animation, meshes, materials, sprites and PNG textures
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public RigidbodyInterpolation interpolation;
	}

	public class ConstantForce : Behaviour { public Vector3 force; }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				var z = Vector3.Scale(s, size);
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(z.x), Math.Abs(z.y), Math.Abs(z.z)));
			}
		}
	}

	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			var d = direction.normalized;
			var hits = new List<RaycastHit>();
			// Only enabled BoxColliders are tested, as axis-aligned boxes that ignore rotation,
			// unlike Unity, which casts against every collider type and its rotated shape.
			foreach (var g in Engine.Live().Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).ToList())
				foreach (var b in g.comps.OfType<BoxCollider>())
					if (b.enabled && Hit(b.bounds, origin, d, out float t) && t <= maxDistance)
						hits.Add(new RaycastHit { collider = b, distance = t, point = origin + d * t });
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Hit(Bounds b, Vector3 o, Vector3 d, out float t)
		{
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			Vector3 mn = b.min, mx = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) { t = 0; return false; } continue; }
				float a = (mn[i] - o[i]) / d[i], c = (mx[i] - o[i]) / d[i];
				t0 = Math.Max(t0, Math.Min(a, c)); t1 = Math.Min(t1, Math.Max(a, c));
			}
			t = t0;
			return t0 <= t1 && t0 >= 0;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera").SelectMany(g => g.comps.OfType<Camera>()).FirstOrDefault(c => c.enabled);
	}

	public class ParticleSystem : Component
	{
		bool emit = true;
		Mesh shapeMesh;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// Does nothing here, while Unity advances the particles by the given time.
		/// </summary>
		public void Simulate(float t) { }
		public EmissionModule emission => new EmissionModule(this);
		public ShapeModule shape => new ShapeModule(this);
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get => ps.emit; set => ps.emit = value; }
		}
		public struct ShapeModule
		{
			readonly ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
			public Mesh mesh { get => ps.shapeMesh; set => ps.shapeMesh = value; }
		}
	}

	public class AudioClip : Object
	{
		AudioClip() { }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		/// <summary>
		/// Nothing starts playing on awake here even with playOnAwake set, unlike Unity.
		/// </summary>
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() => isPlaying = true;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[1];
		public Material material { get => materials.FirstOrDefault(); set { if (materials.Length == 0) materials = new Material[1]; materials[0] = value; } }
	}
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh { get => sharedMesh; set => sharedMesh = value; } }
	public class Mesh : Object { public Bounds bounds; }

	public class Shader : Object
	{
		Shader() { }
		/// <summary>
		/// Always returns a new shader, unlike Unity, which gives null for an unknown name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; color = source.color; }
	}

	public class Sprite : Object
	{
		Sprite() { }
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width => w;
		public int height => h;
	}

	public class Texture2D : Texture
	{
		Color[] px;
		public Texture2D(int width, int height) => Init(width, height);
		void Init(int width, int height) { w = width; h = height; px = new Color[w * h]; }
		public Color GetPixel(int x, int y) => px[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = color; }
		public void SetPixels(Color[] colors) => Array.Copy(colors, px, Math.Min(colors.Length, px.Length));
		/// <summary>
		/// Empty here, since pixels are read straight from memory; in Unity, Apply uploads changes
		/// to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new byte[(w * 4 + 1) * h];
			for (int y = 0, k = 0; y < h; y++)
			{
				raw[k++] = 0;
				for (int x = 0; x < w; x++)
				{
					var c = px[(h - 1 - y) * w + x];
					foreach (var v in new[] { c.r, c.g, c.b, c.a }) raw[k++] = (byte)Math.Round(Mathf.Clamp01(v) * 255);
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
			var hdr = new byte[13];
			Be(hdr, 0, w); Be(hdr, 4, h); hdr[8] = 8; hdr[9] = 6;
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(o, "IHDR", hdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		public bool LoadImage(byte[] data)
		{
			try
			{
				if (data == null || data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
				int pos = 8, W = 0, H = 0, type = 0;
				var idat = new MemoryStream();
				while (pos + 8 <= data.Length)
				{
					int len = Rbe(data, pos);
					var name = Encoding.ASCII.GetString(data, pos + 4, 4);
					if (name == "IHDR")
					{
						W = Rbe(data, pos + 8); H = Rbe(data, pos + 12); type = data[pos + 17];
						if (data[pos + 16] != 8 || data[pos + 20] != 0) return false;
					}
					else if (name == "IDAT") idat.Write(data, pos + 8, len);
					else if (name == "IEND") break;
					pos += 12 + len;
				}
				// Only 8-bit truecolor PNGs, with or without alpha, decode here; other PNG types
				// and JPEG return false before the texture is touched, while Unity's LoadImage
				// decodes them.
				int bpp = type == 6 ? 4 : type == 2 ? 3 : 0;
				if (bpp == 0 || W <= 0 || H <= 0) return false;
				idat.Position = 0;
				var raw = new MemoryStream();
				using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
				var b = raw.ToArray();
				int stride = W * bpp;
				byte[] prev = new byte[stride], cur = new byte[stride];
				Init(W, H);
				for (int y = 0; y < H; y++)
				{
					int f = b[y * (stride + 1)];
					Array.Copy(b, y * (stride + 1) + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= bpp ? cur[i - bpp] : 0, u = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
						cur[i] = (byte)(cur[i] + (f == 1 ? a : f == 2 ? u : f == 3 ? (a + u) / 2 : f == 4 ? Paeth(a, u, c) : 0));
					}
					for (int x = 0; x < W; x++)
					{
						int k = x * bpp;
						px[(H - 1 - y) * W + x] = new Color(cur[k] / 255f, cur[k + 1] / 255f, cur[k + 2] / 255f, bpp == 4 ? cur[k + 3] / 255f : 1);
					}
					(prev, cur) = (cur, prev);
				}
				return true;
			}
			catch (Exception) { return false; }
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
		static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n =>
		{
			uint c = (uint)n;
			for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			return c;
		}).ToArray();
		static void Be(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static int Rbe(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		static void Chunk(Stream o, string type, byte[] data)
		{
			var b = new byte[data.Length + 8];
			Be(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
			data.CopyTo(b, 8);
			uint c = 0xFFFFFFFF;
			for (int i = 4; i < b.Length; i++) c = crcTable[(c ^ b[i]) & 0xFF] ^ (c >> 8);
			var crc = new byte[4];
			Be(crc, 0, (int)~c);
			o.Write(b); o.Write(crc);
		}
	}
}
