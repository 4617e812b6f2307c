using UnityEngine;

namespace Serialize {
    /// <summary>
    /// Plain float pair that converts both ways with Vector2, for use where Vector2 itself cannot
    /// be serialized.
    /// </summary>
    public struct SerializableVector2 {
		public float x;
		public float y;

		// Constructor
		public SerializableVector2(float rX, float rY) {
			x = rX;
			y = rY;
		}
		
		// Override ToString, because it seems like a good idea
		public override string ToString() {
			return string.Format("[{0}, {1}]", x, y);
		}

		// Below is some custom casting operators. So that this class is more like a primitive type like Vector or Color
		// Implicit operator to convert from SerializableVector2 to Vector2
		public static implicit operator Vector2(SerializableVector2 rValue) {
			return new Vector2(rValue.x, rValue.y);
		}
		
		// Implicit operator to convert from Vector2 to SerializableVector2
		public static implicit operator SerializableVector2(Vector2 rValue) {
			return new SerializableVector2(rValue.x, rValue.y);
		}
    }
}
