// Stand-in for UnityEngine.Collider2D (Unity engine): a 2D collider box (transform.position + offset, size scaled by the lossy scale) for trigger and mouse tests.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 LocalSize { get { return Vector2.zero; } }

        void GetBox(out Vector2 center, out Vector2 half)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            // Here the offset is not scaled and rotation is ignored; Unity applies the transform's
            // scale and rotation to both the offset and the box.
            center = new Vector2(p.x + offset.x, p.y + offset.y);
            half = new Vector2(LocalSize.x * Math.Abs(s.x) * 0.5f, LocalSize.y * Math.Abs(s.y) * 0.5f);
        }

        internal override void OnEngineDisable() { EngineLoop.DropContacts(this); }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 ca, ha, cb, hb;
            GetBox(out ca, out ha);
            other.GetBox(out cb, out hb);
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }

        internal bool Contains(Vector3 point)
        {
            Vector2 c, h;
            GetBox(out c, out h);
            return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
        }
    }
}
