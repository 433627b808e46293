/*
 * Gives byte layouts to Pure3D chunk payloads. Classes that derive from DataData take no fields of
 * their own. TextureFontData and TextureGlyphListData read, write and measure their fields field
 * by field, with BigEndian choosing the byte order each time. Within each class, Read, Write and
 * GetLength list the fields in the same order, so GetLength must change with any field added to
 * Write. TextureGlyphListData stores a count followed by fixed-size glyph records, and Clone gives
 * the copy its own glyph list.
 */
using System.Collections.Generic;
using System.IO;
using SharpDX;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public partial class Chunk
        {
            // Payloads whose layout nothing in the project tells: kept as raw bytes, so a read file saves back unchanged.
            public class UnknownData : DataData { }
            public class UVListData : DataData { }
            public class VertexShaderData : DataData { }
            public class Vector1DOFChannelData : DataData { }
            public class Vector2DOFChannelData : DataData { }
            public class Vector3DOFChannelData : DataData { }

            public static partial class TheSimpsonsRoadRage
            {
                public class GridData : DataData { }
                public class GridCellData : DataData { }
                public class Locator2Data : DataData { }
                public class Spline2Data : DataData { }
                public class NAVData : DataData { }
                public class IntersectMeshData : DataData { }
                public class IntersectMesh2Data : DataData { }
                public class BlackMagicData : DataData { }
                public class Image2Data : DataData { }
                public class ImageData2Data : DataData { }
                public class TextureAnimationData : DataData { }
                public class TextureAnimation2Data : DataData { }
                public class TextureAnimation3Data : DataData { }
                public class PhAABBData : DataData { }

                public partial class PhCylinderData
                {
                    public float CylinderRadius;
                    public float Length;
                }
            }

            public partial class TextureFontData
            {
                /// <summary>
                /// Version is read before base.Read, so in the stream the version word comes ahead
                /// of the base class's fields. Write and GetLength keep this same order, and a
                /// change to one must be made in all three.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Reader.ReadUInt32(BigEndian);
                    base.Read(Reader, Length, BigEndian);
                    // The shader name uses Pure3D's string encoding, so its byte count comes from
                    // Pure3D.GetLength rather than a fixed size.
                    Shader = ReadString(Reader);
                    FontSize = Reader.ReadSingle(BigEndian);
                    FontWidth = Reader.ReadSingle(BigEndian);
                    FontHeight = Reader.ReadSingle(BigEndian);
                    FontBaseLine = Reader.ReadSingle(BigEndian);
                    // NumTextures is taken from the stream as a plain value and is not checked
                    // against any texture list here.
                    NumTextures = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(Version, BigEndian);
                    base.Write(Writer, BigEndian);
                    Pure3D.Write(Writer, Shader);
                    Writer.Write(FontSize, BigEndian);
                    Writer.Write(FontWidth, BigEndian);
                    Writer.Write(FontHeight, BigEndian);
                    Writer.Write(FontBaseLine, BigEndian);
                    Writer.Write(NumTextures, BigEndian);
                }

                public override long GetLength()
                {
                    // Apart from the base fields and the shader string, the size is a fixed 24
                    // bytes: the 4-byte version plus five 4-byte fields.
                    return 4 + base.GetLength() + Pure3D.GetLength(Shader) + 4 + 4 + 4 + 4 + 4;
                }
            }

            /// <summary>The glyphs of a texture font: where each one lies on its texture page, and its metrics.</summary>
            public class TextureGlyphListData : Data
            {
                /// <summary>
                /// Each glyph takes 40 bytes on disk: a 4-byte texture number, two 8-byte vectors,
                /// four 4-byte floats and a 4-byte code.
                /// </summary>
                public struct Glyph
                {
                    public int TextureNum;
                    public Vector2 BottomLeft;
                    public Vector2 TopRight;
                    public float LeftBearing;
                    public float RightBearing;
                    public float Width;
                    public float Advance;
                    public int Code;
                }

                /// <summary>
                /// Glyphs is the only store. NumGlyphs is computed from its Count, so the written
                /// count always matches the records that follow it.
                /// </summary>
                public List<Glyph> Glyphs = new List<Glyph>();

                [Name("Number of glyphs")]
                public uint NumGlyphs
                {
                    get
                    {
                        return (uint)Glyphs.Count;
                    }
                }

                /// <summary>
                /// The stored count, not Length, controls the loop, and a count of zero reads no
                /// records. Glyphs are appended without clearing the list, so reading into an
                /// instance that already has glyphs keeps the old ones.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    uint NumGlyphs = Reader.ReadUInt32(BigEndian);
                    for (uint i = 0; i < NumGlyphs; i++)
                    {
                        Glyph Glyph;
                        // TextureNum and Code are read as unsigned and cast to int. Values above
                        // int.MaxValue turn negative, but Write casts them back to uint, so the
                        // bits save back unchanged.
                        Glyph.TextureNum = (int)Reader.ReadUInt32(BigEndian);
                        Glyph.BottomLeft = Reader.ReadVector2(BigEndian);
                        Glyph.TopRight = Reader.ReadVector2(BigEndian);
                        Glyph.LeftBearing = Reader.ReadSingle(BigEndian);
                        Glyph.RightBearing = Reader.ReadSingle(BigEndian);
                        Glyph.Width = Reader.ReadSingle(BigEndian);
                        Glyph.Advance = Reader.ReadSingle(BigEndian);
                        Glyph.Code = (int)Reader.ReadUInt32(BigEndian);
                        Glyphs.Add(Glyph);
                    }
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(NumGlyphs, BigEndian);
                    foreach (Glyph Glyph in Glyphs)
                    {
                        Writer.Write((uint)Glyph.TextureNum, BigEndian);
                        Writer.Write(Glyph.BottomLeft, BigEndian);
                        Writer.Write(Glyph.TopRight, BigEndian);
                        Writer.Write(Glyph.LeftBearing, BigEndian);
                        Writer.Write(Glyph.RightBearing, BigEndian);
                        Writer.Write(Glyph.Width, BigEndian);
                        Writer.Write(Glyph.Advance, BigEndian);
                        Writer.Write((uint)Glyph.Code, BigEndian);
                    }
                }

                public override long GetLength()
                {
                    // Worked example: with 3 glyphs the length is 4 + 3 × 40 = 124 bytes.
                    return 4 + NumGlyphs * (4 + 2 * 4 + 2 * 4 + 4 + 4 + 4 + 4 + 4);
                }

                public override object Clone()
                {
                    TextureGlyphListData Clone = (TextureGlyphListData)base.Clone();
                    // A new list is made so that adding or removing glyphs on the clone leaves the
                    // original alone. Glyph is a struct, so the copied elements are separate
                    // values.
                    Clone.Glyphs = new List<Glyph>(Glyphs);
                    return Clone;
                }
            }
        }
    }
}
