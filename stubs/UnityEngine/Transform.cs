// Stand-in for Unity's Transform: a parent, ordered children and a local position, scale and
// z rotation. The world position composes the parents' position and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.destroyed && gameObject.builder == null) Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			if (wasActive != gameObject.activeInHierarchy) gameObject.RefreshTree();
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				if (_parent != null) s = Vector3.Scale(s, _parent.lossyScale);
				return s;
			}
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			return position + Vector3.Scale(local, lossyScale);
		}

		public Vector3 position
		{
			// Parent rotation is left out, so a rotated parent does not turn its children as in
			// Unity.
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(localPosition, _parent.lossyScale); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale;
				Vector3 d = value - _parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Vector3 eulerAngles
		{
			// This reads the local rotation, where Unity's eulerAngles is the world rotation.
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>The local x axis; setting it turns the object about z to face the vector.</summary>
		public Vector3 right
		{
			get { return localRotation * Vector3.right; }
			set { eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg); }
		}

		public Transform Find(string childName)
		{
			foreach (Transform c in children) if (c.gameObject.name == childName) return c;
			return null;
		}
	}
}
