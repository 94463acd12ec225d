// Stand-in for Unity's rendering and effect components: nothing is drawn; each keeps the state the
// game sets and reads back (enabled flags, colours, materials, texts, particles and
// animation clips).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public sealed class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
		}
	}

	public sealed class Sprite : Object {
	}

	public class Material : Object {
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public Material() {
			color = Color.white;
			mainTextureScale = new Vector2(1f, 1f);
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component {
		Material sharedMaterialField;
		[NonSerialized] Material ownMaterial;

		public bool enabled { get; set; } = true;

		/// <summary>
		/// This renderer's own copy of its material, made on first use, so changing it leaves the
		/// shared one alone.
		/// </summary>
		public Material material {
			get {
				if (ownMaterial == null) {
					ownMaterial = sharedMaterialField != null ? new Material(sharedMaterialField) : new Material();
					sharedMaterialField = ownMaterial;
				}
				return ownMaterial;
			}
			set {
				sharedMaterialField = value;
				ownMaterial = null;
			}
		}
	}

	public sealed class LineRenderer : Renderer {
		/// <summary>
		/// SetVertexCount, SetPosition and SetColors keep nothing in this stub, unlike Unity's
		/// LineRenderer, which stores the points and colours and draws the line through them.
		/// </summary>
		public void SetVertexCount(int count) {
		}

		public void SetPosition(int index, Vector3 position) {
		}

		public void SetColors(Color start, Color end) {
		}
	}

	public sealed class TrailRenderer : Renderer {
	}

	public sealed class TextMesh : Component {
		public string text { get; set; }
	}

	public sealed class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get; set; } = 1f;
		public RenderTexture targetTexture { get; set; }

		/// <summary>Draws nothing.</summary>
		public void Render() {
		}
	}

	public enum LightShadows {
		None,
		Soft
	}

	public sealed class Light : Behaviour {
		public LightShadows shadows { get; set; } = LightShadows.Soft;
	}

	public sealed class ParticleSystem : Component {
		bool playing;

		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// Unlike Unity, where Play() also starts the child systems, this overload starts only this
		/// one; Stop likewise stops only this one, where Unity's Stop() stops the children too.
		/// </summary>
		public void Play() {
			playing = true;
		}

		public void Play(bool withChildren) {
			playing = true;
			if (withChildren) {
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
					p.playing = true;
				}
			}
		}

		public void Stop() {
			playing = false;
		}

		/// <summary>With restart, the system starts over, stopped.</summary>
		public void Simulate(float t, bool withChildren, bool restart) {
			// Time t and withChildren are ignored here, where Unity advances the particles by t
			// and leaves the system paused.
			if (restart) {
				playing = false;
			}
		}
	}

	public enum WrapMode {
		Once
	}

	public sealed class AnimationClip : Object {
	}

	[Serializable]
	public sealed class AnimationState {
		public string name { get; internal set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get { return states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState state = new AnimationState();
			state.name = newName;
			states.Add(state);
		}

		public void Play() {
		}

		public void Stop() {
		}
	}

	public interface ICanvasRaycastFilter {
	}
}
