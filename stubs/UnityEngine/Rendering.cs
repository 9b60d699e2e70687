// Stand-in of the engine's cameras, renderers, meshes, particle emitters, lights and render
// settings. Nothing is drawn: a camera is a perspective projection onto the 1024x768 screen, and
// a renderer is visible while its object's position lies inside an enabled camera's view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives scripts the engine's camera projection and visibility messages without drawing;
	/// materials, meshes, lights and render settings only hold their values.
	/// </summary>
	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float[] layerCullDistances = new float[32];
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.bActive && go.tag == "MainCamera" && go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f), aspect = (float)Screen.width / Screen.height;
			float x = (position.x / Screen.width * 2f - 1f) * tan * aspect, y = (position.y / Screen.height * 2f - 1f) * tan;
			// The engine starts this ray on the near clipping plane; here it starts at the
			// camera's position.
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f), aspect = (float)Screen.width / Screen.height;
			float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3((l.x / (z * tan * aspect) + 1f) * 0.5f * Screen.width, (l.y / (z * tan) + 1f) * 0.5f * Screen.height, l.z);
		}
		internal bool Sees(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return s.z > nearClipPlane && s.z < farClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}

		// OnBecameVisible and OnBecameInvisible for the renderers whose visibility changed
		internal static void UpdateVisibility()
		{
			List<Camera> cams = new List<Camera>();
			List<Renderer> rdrs = new List<Renderer>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.bActive) continue;
				foreach (Component c in go.components)
				{
					if (c is Camera && ((Camera)c).enabled) cams.Add((Camera)c);
					if (c is Renderer) rdrs.Add((Renderer)c);
				}
			}
			foreach (Renderer r in rdrs)
			{
				bool bSeen = r.enabled && cams.Exists(cam => cam.Sees(r.transform.position));
				if (bSeen == r.isVisible) continue;
				r.isVisible = bSeen;
				foreach (Component s in r.gameObject.components.ToArray())
					if (s is MonoBehaviour && s.bStarted) Engine.Call(s, bSeen ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			Camera o = (Camera)src;
			fieldOfView = o.fieldOfView; nearClipPlane = o.nearClipPlane; farClipPlane = o.farClipPlane; layerCullDistances = (float[])o.layerCullDistances.Clone();
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector4[] tangents = new Vector4[0];
	}

	public class Renderer : Component
	{
		bool bEnabled = true;
		Material mat;
		public bool enabled { get { return bEnabled; } set { bEnabled = value; } }
		public bool isVisible { get; internal set; }
		// each renderer gets its own copy of its material when the code asks for it
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			Renderer o = (Renderer)src;
			bEnabled = o.bEnabled;
			if (o.mat != null) mat = new Material { color = o.mat.color };
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public bool updateWhenOffscreen;
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); sharedMesh = ((SkinnedMeshRenderer)src).sharedMesh; }
	}

	// counts the particles it has emitted; none is drawn
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int particleCount;
		/// <summary>
		/// The engine's Emit spawns a random count of particles and particleCount falls as they
		/// die; here each call adds exactly one and the count never falls.
		/// </summary>
		public void Emit() { particleCount++; }
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { emit = ((ParticleEmitter)src).emit; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			intensity = ((Light)src).intensity; color = ((Light)src).color;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static float fogStartDistance, fogEndDistance = 300f;
	}
}
