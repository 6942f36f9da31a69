// Stand-in for UnityEngine.Matrix4x4: the affine matrices Transform hands out and MultiplyPoint3x4.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        /// <summary>
        /// Only the affine part is held; Unity's matrix also stores a fourth row.
        /// </summary>
        Vector3 _column0;
        Vector3 _column1;
        Vector3 _column2;
        Vector3 _translation;

        internal Matrix4x4(Vector3 column0, Vector3 column1, Vector3 column2, Vector3 translation)
        {
            _column0 = column0;
            _column1 = column1;
            _column2 = column2;
            _translation = translation;
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4(q * new Vector3(s.x, 0f, 0f), q * new Vector3(0f, s.y, 0f), q * new Vector3(0f, 0f, s.z), pos);
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) { return _column0 * p.x + _column1 * p.y + _column2 * p.z + _translation; }
    }
}
