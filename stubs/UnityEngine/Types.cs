// Stand-in for Unity's UnityEngine: the value types and attributes that the game's scripts use.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3 (float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// Only the keys the scripts use; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { A, D, T, Y, LeftArrow, RightArrow }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent (Type type) { this.type = type; }
    }

    // Inspector hints: Unity's editor reads them, the game does not.
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute (float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute (string header) { this.header = header; }
    }

    public class HideInInspector : Attribute { }
}
