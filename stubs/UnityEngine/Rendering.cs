// Stand-in for the engine's rendering and audio: nothing is drawn or heard; materials, textures, texts and sounds keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		public Material sharedMaterial;
		public bool enabled = true;
		[NonSerialized] bool ownMaterial;

		public Material material {
			get {
				if (!ownMaterial) {
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string propertyName, float value) {
			floats[propertyName] = value;
		}

		// Host side: reads back what SetFloat kept (0 when never set).
		public float GetFloat(string propertyName) {
			float value;
			floats.TryGetValue(propertyName, out value);
			return value;
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		readonly Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			if (x >= 0 && x < width && y >= 0 && y < height)
				pixels[y * width + x] = color;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Coordinates outside the texture give a default Color here, where Unity clamps or repeats
		/// them by the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) {
			return x >= 0 && x < width && y >= 0 && y < height ? pixels[y * width + x] : new Color();
		}
	}

	public class Mesh : Object {
		Vector2[] uvs = new Vector2[0];

		public Vector2[] uv {
			get { return (Vector2[])uvs.Clone(); }
			set { uvs = (Vector2[])value.Clone(); }
		}
	}

	public class MeshFilter : Component {
		Mesh meshField;

		public Mesh mesh {
			get {
				if (meshField == null)
					meshField = new Mesh();
				return meshField;
			}
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Vector2 pixelOffset;
		public Font font;
		Material materialField;

		public Material material {
			get {
				if (materialField == null)
					materialField = new Material();
				return materialField;
			}
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	public class Font : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;

		public bool isPlaying { get; private set; }
		// Host side: the clip of the last PlayOneShot.
		public AudioClip lastOneShot { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop here, whereas in Unity it turns false when a clip that
		/// does not loop ends.
		/// </summary>
		public void Play() {
			isPlaying = true;
			Debug.Log(gameObject.name + " plays " + (clip ? clip.name : "no clip") + " at volume " + volume);
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			lastOneShot = clip;
			Debug.Log(gameObject.name + " plays one shot " + (clip ? clip.name : "no clip") + " at volume " + volume * volumeScale);
		}
	}
}
