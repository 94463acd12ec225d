// Stand-in for Unity's Object: a destroyed object compares equal to null, Destroy takes effect at
// the end of the frame (or t game seconds later), and Instantiate copies as Unity does (see
// Engine.Clone).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objectName = "";

		/// <summary>Set once Destroy has taken effect.</summary>
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) {
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			// Uses the short type name, as in "Cube (GameObject)", where Unity writes the
			// namespace-qualified one, "Cube (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj) {
			Engine.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			Engine.DontDestroyOnLoad(target);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.FindObjectOfType(typeof(T)) as T;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.FindObjectsOfType<T>();
		}

		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate(original, position, rotation);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}
}
