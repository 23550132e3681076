// Stand-in for UnityEngine.Bounds (Unity engine): an axis-aligned box given by its centre and size, as BoxCollider.bounds returns it.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 boxCenter;
        private Vector3 boxExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            boxCenter = center;
            boxExtents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return boxCenter; }
            set { boxCenter = value; }
        }

        public Vector3 size
        {
            get { return boxExtents * 2f; }
            set { boxExtents = value * 0.5f; }
        }

        // Half the size.
        public Vector3 extents
        {
            get { return boxExtents; }
            set { boxExtents = value; }
        }

        // True when the point is inside the box or on its surface.
        public bool Contains(Vector3 point)
        {
            return Math.Abs(point.x - boxCenter.x) <= Math.Abs(boxExtents.x)
                && Math.Abs(point.y - boxCenter.y) <= Math.Abs(boxExtents.y)
                && Math.Abs(point.z - boxCenter.z) <= Math.Abs(boxExtents.z);
        }
    }
}
