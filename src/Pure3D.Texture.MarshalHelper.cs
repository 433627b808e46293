/*
 * Reads a block of bytes at a given offset in a byte array into a struct by copying it through
 * temporary unmanaged memory. It also declares a 196-byte struct whose four-byte integer
 * fields sit at fixed byte offsets within such a block.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public partial class Texture
        {
            /// <summary>
            /// A utility class to quickly use the InteropServices.Marshal class.
            /// </summary>
            class MarshalHelper
            {
                /// <summary>
                /// Copies Marshal.SizeOf(T) bytes from buffer, starting at offset, into a new
                /// unmanaged block, builds a T from that block and then frees it, also when buffer
                /// holds fewer than offset plus that size bytes and Marshal.Copy throws.
                /// </summary>
                public static T ReadStructure<T>(byte[] buffer, int offset)
                {
                    object ret;
                    int size = Marshal.SizeOf(typeof(T));
                    IntPtr ptr = Marshal.AllocHGlobal(size);

                    try
                    {
                        Marshal.Copy(buffer, offset, ptr, size);

                        ret = Marshal.PtrToStructure(ptr, typeof(T));
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                    return (T)ret;
                }
            }



            /// <summary>
            /// Size fixes the struct at 196 bytes, so ReadStructure always copies exactly that
            /// many; bytes between the listed offsets are skipped.
            /// </summary>
            [StructLayout(LayoutKind.Explicit, Size = 196)]
            struct StructDDSColorKey
            {
                [FieldOffset(8)]
                public int ddsdWidth;
                [FieldOffset(16)]
                public int ddsdHeight;
                [FieldOffset(24)]
                public int ddsdLinearSize;
                [FieldOffset(28)]
                public int ddsdMipMapCount;
                [FieldOffset(76)]
                public int dwFlags;
                [FieldOffset(80)]
                public int dwFourCC;
                [FieldOffset(84)]
                public int dwRGBBitCount;
                [FieldOffset(88)]
                public int dwRBitMask;
                [FieldOffset(92)]
                public int dwGBitMask;
                [FieldOffset(96)]
                public int dwBBitMask;
                [FieldOffset(100)]
                public int dwRGBAlphaBitMask;
                [FieldOffset(108)]
                public int dwTextureStage;
            }
        }


        

    }
}
