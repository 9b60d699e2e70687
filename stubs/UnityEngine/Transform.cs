// Stand-in of the engine's Transform: local position, rotation and scale under a parent, the
// world values computed from them, children enumerated in order, Find by path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform trsfParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal List<Transform> ChildrenSnapshot() { return new List<Transform>(children); }
		public IEnumerator GetEnumerator() { return ChildrenSnapshot().GetEnumerator(); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.trsfParent) if (t == p) return true; return false; }
		public Transform root { get { Transform t = this; while (t.trsfParent != null) t = t.trsfParent; return t; } }

		// setting the parent keeps the world position and rotation
		public Transform parent
		{
			get { return trsfParent; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (trsfParent != null) trsfParent.children.Remove(this);
				trsfParent = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.bTemplate && !gameObject.bTemplate) Engine.MakeTemplate(gameObject);
				}
				// Only the world position and rotation are restored; localScale is left as it was,
				// so the world scale changes under a scaled parent, whereas Unity's parent setter
				// also adjusts the local scale to keep the world scale.
				position = p; rotation = r;
			}
		}

		public Vector3 lossyScale { get { return trsfParent == null ? localScale : Vector3.Scale(trsfParent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return trsfParent == null ? localPosition : trsfParent.TransformPoint(localPosition); }
			set { localPosition = trsfParent == null ? value : trsfParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return trsfParent == null ? localRotation : trsfParent.rotation * localRotation; }
			set { localRotation = trsfParent == null ? value : Quaternion.Inverse(trsfParent.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(Vector3 v, Space relativeTo) { position += relativeTo == Space.Self ? rotation * v : v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			Transform o = (Transform)src;
			localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
			foreach (Transform c in o.children)
			{
				Transform mine = (Transform)map[c];
				mine.trsfParent = this;
				children.Add(mine);
			}
		}
	}
}
