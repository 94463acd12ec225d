// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local and world
// position, rotation and scale. A RectTransform is a UI transform whose world position is in screen
// pixels, centred on its rectangle.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionField;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = Vector3.one;

		public Vector3 localPosition {
			get { return localPositionField; }
			set { localPositionField = value; }
		}

		public Vector3 localScale {
			get { return localScaleField; }
			set { localScaleField = value; }
		}

		public Transform parent {
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public Vector3 position {
			get { return (object)parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = (object)parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = (object)parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return (object)parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Turns by Euler angles about the object's own axes.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotationField = localRotationField * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
			return (object)parentField == null ? p : parentField.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = (object)parentField == null ? point : parentField.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotationField) * (p - localPositionField);
			return new Vector3(Divide(p.x, localScaleField.x), Divide(p.y, localScaleField.y), Divide(p.z, localScaleField.z));
		}

		/// <summary>
		/// A local vector in world space, scaled and rotated but not moved.
		/// </summary>
		public Vector3 TransformVector(float x, float y, float z) {
			return TransformPoint(new Vector3(x, y, z)) - TransformPoint(Vector3.zero);
		}

		static float Divide(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		/// <summary>
		/// Moves this transform under p (or to the root for null); with worldPositionStays the world
		/// position, rotation and scale are kept.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentField) || ReferenceEquals(p, this)) {
				return;
			}
			for (Transform a = p; (object)a != null; a = a.parentField) {
				if (ReferenceEquals(a, this)) {
					return;
				}
			}
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if ((object)parentField != null) {
				parentField.children.Remove(this);
			}
			parentField = p;
			if ((object)p != null) {
				p.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				localScaleField = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			Engine.ActivityChanged(go, wasActive);
		}
	}

	public sealed class RectTransform : Transform {
		internal Vector2 sizeDeltaField = new Vector2(100f, 100f);
		internal Vector2 pivotField = new Vector2(0.5f, 0.5f);

		public enum Axis {
			Horizontal,
			Vertical
		}

		public Vector2 anchoredPosition {
			get { return new Vector2(localPositionField.x, localPositionField.y); }
			set { localPositionField = new Vector3(value.x, value.y, localPositionField.z); }
		}

		public Vector2 sizeDelta {
			get { return sizeDeltaField; }
			set { sizeDeltaField = value; }
		}

		/// <summary>
		/// The point of the rectangle that sits at the transform's position, (0, 0) its bottom-left.
		/// </summary>
		public Vector2 pivot {
			get { return pivotField; }
			set { pivotField = value; }
		}

		public Rect rect {
			get { return new Rect(-sizeDeltaField.x * pivotField.x, -sizeDeltaField.y * pivotField.y, sizeDeltaField.x, sizeDeltaField.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			if (axis == Axis.Horizontal) {
				sizeDeltaField.x = size;
			}
			else {
				sizeDeltaField.y = size;
			}
		}

		/// <summary>
		/// Bottom-left, top-left, top-right and bottom-right, in world space.
		/// </summary>
		public void GetWorldCorners(Vector3[] fourCornersArray) {
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}
	}
}
