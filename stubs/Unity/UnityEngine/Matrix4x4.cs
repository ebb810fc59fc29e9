// Stand-in for Unity's API: UnityEngine.Matrix4x4, a 4x4 transform matrix kept as four columns.
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        private Vector4 column0;
        private Vector4 column1;
        private Vector4 column2;
        private Vector4 column3;

        private Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            this.column0 = column0;
            this.column1 = column1;
            this.column2 = column2;
            this.column3 = column3;
        }

        public Vector4 GetColumn(int index)
        {
            switch (index)
            {
                case 0: return column0;
                case 1: return column1;
                case 2: return column2;
                case 3: return column3;
                default: throw new IndexOutOfRangeException("Invalid column index!");
            }
        }

        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            float x = rotation.x, y = rotation.y, z = rotation.z, w = rotation.w;
            var right = new Vector4(1f - 2f * (y * y + z * z), 2f * (x * y + w * z), 2f * (x * z - w * y), 0f);
            var up = new Vector4(2f * (x * y - w * z), 1f - 2f * (x * x + z * z), 2f * (y * z + w * x), 0f);
            var forward = new Vector4(2f * (x * z + w * y), 2f * (y * z - w * x), 1f - 2f * (x * x + y * y), 0f);
            return new Matrix4x4(right * scale.x, up * scale.y, forward * scale.z, new Vector4(position.x, position.y, position.z, 1f));
        }

        public Vector3 MultiplyPoint(Vector3 point)
        {
            float px = column0.x * point.x + column1.x * point.y + column2.x * point.z + column3.x;
            float py = column0.y * point.x + column1.y * point.y + column2.y * point.z + column3.y;
            float pz = column0.z * point.x + column1.z * point.y + column2.z * point.z + column3.z;
            float pw = column0.w * point.x + column1.w * point.y + column2.w * point.z + column3.w;
            return new Vector3(px / pw, py / pw, pz / pw);
        }
    }
}
