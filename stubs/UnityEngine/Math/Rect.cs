// Stand-in for Unity's Rect (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        float mX, mY, mW, mH;
        public Rect(float x, float y, float width, float height) { mX = x; mY = y; mW = width; mH = height; }
        public Rect(Rect r) { mX = r.mX; mY = r.mY; mW = r.mW; mH = r.mH; }

        public float x { get { return mX; } set { mX = value; } }
        public float y { get { return mY; } set { mY = value; } }
        public float width { get { return mW; } set { mW = value; } }
        public float height { get { return mH; } set { mH = value; } }
        public float xMin { get { return mX; } set { float xm = xMax; mX = value; mW = xm - mX; } }
        public float yMin { get { return mY; } set { float ym = yMax; mY = value; mH = ym - mY; } }
        public float xMax { get { return mX + mW; } set { mW = value - mX; } }
        public float yMax { get { return mY + mH; } set { mH = value - mY; } }
        public Vector2 center { get { return new Vector2(mX + mW / 2f, mY + mH / 2f); } set { mX = value.x - mW / 2f; mY = value.y - mH / 2f; } }
        public Vector2 position { get { return new Vector2(mX, mY); } set { mX = value.x; mY = value.y; } }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }

        public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
        public bool Contains(Vector3 p) { return Contains(new Vector2(p.x, p.y)); }

        public static bool operator ==(Rect a, Rect b) { return a.mX == b.mX && a.mY == b.mY && a.mW == b.mW && a.mH == b.mH; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object o) { return o is Rect r && this == r; }
        public override int GetHashCode() { return HashCode.Combine(mX, mY, mW, mH); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mW, mH); }
    }
}
