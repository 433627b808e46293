/*
 * Stores a quaternion as four signed 16-bit components in a fixed 8-byte layout and converts it to
 * and from SharpDX.Quaternion by scaling each component by 32767. Widening to float is implicit.
 * Narrowing back needs an explicit cast and truncates toward zero, so a round trip can drift by
 * one step.
 */
using System;
using System.Runtime.InteropServices;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        /// <summary>
        /// Size = 8 equals four 2-byte fields with no padding, so eight raw bytes map directly onto
        /// X, Y, Z, W in order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        public struct CompressedQuaternion
        {
            public Int16 X, Y, Z, W;

            public CompressedQuaternion(Int16 X, Int16 Y, Int16 Z, Int16 W)
            {
                this.X = X;
                this.Y = Y;
                this.Z = Z;
                this.W = W;
            }

            public static implicit operator SharpDX.Quaternion(CompressedQuaternion Value)
            {
                return new SharpDX.Quaternion
                {
                    X = Value.X / 32767.0f,
                    Y = Value.Y / 32767.0f,
                    Z = Value.Z / 32767.0f,
                    W = Value.W / 32767.0f,
                };
            }

            /// <summary>
            /// Example: 0.5 * 32767 = 16383.5, which truncates to 16383, and 16383 / 32767 gives
            /// about 0.49998 rather than 0.5.
            /// </summary>
            public static explicit operator CompressedQuaternion(SharpDX.Quaternion Value)
            {
                return new CompressedQuaternion
                {
                    X = (Int16)(Value.X * 32767.0f),
                    Y = (Int16)(Value.Y * 32767.0f),
                    Z = (Int16)(Value.Z * 32767.0f),
                    W = (Int16)(Value.W * 32767.0f),
                };
            }

            override public String ToString()
            {
                return String.Format(System.Globalization.CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2} W:{3}", X, Y, Z, W);
            }
        }
    }
}
