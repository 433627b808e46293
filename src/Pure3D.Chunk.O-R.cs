/*
 * Holds the binary layouts of several Pure3D chunk payloads: old-style billboard, frame
 * controller, primitive group and scenegraph nodes, packed normals, physics data, position lists,
 * primitive group memory images and quaternion animation channels. Each class reads its fields
 * from a BinaryReader in a fixed order, honouring the endianness flag. Write emits the same fields
 * in the same order, and GetLength returns the byte count that Write produces, so all three
 * methods must change together whenever a field is added or moved. Classes that own arrays or
 * lists override Clone so a copy gets its own collection. The ReflectionData helpers at the end
 * walk an object's fields by reflection in declaration order to read, write and size them
 * generically, recursing into nested types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using DalnoZo;
using DalnoZo.Radical;
using SharpDX;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public partial class Chunk : ICloneable
        {
            public partial class OldBillboardQuadGroupData : NamedData
            {
                /// <summary>
                /// Reads Version before the base NamedData fields, which is the reverse of
                /// PhysicsObjectData. Write and GetLength follow the same order, so moving this
                /// line alone would shift every later field by four bytes.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Version = Reader.ReadUInt32(BigEndian);
                    base.Read(Reader, Length, BigEndian);
                    // The shader name uses the shared Pure3D string encoding, so its size comes
                    // from Pure3D.GetLength rather than a fixed width.
                    this.Shader = ReadString(Reader);
                    this.ZTest = Reader.ReadUInt32(BigEndian);
                    this.ZWrite = Reader.ReadUInt32(BigEndian);
                    this.Fog = Reader.ReadUInt32(BigEndian);
                    this.NumQuads = Reader.ReadUInt32(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.Version, BigEndian);
                    base.Write(Writer, BigEndian);
                    Pure3D.Write(Writer, this.Shader);
                    Writer.Write(this.ZTest, BigEndian);
                    Writer.Write(this.ZWrite, BigEndian);
                    Writer.Write(this.Fog, BigEndian);
                    Writer.Write(this.NumQuads, BigEndian);
                }
                
                /// <summary>
                /// Adds 4 for Version, the base size, the encoded shader string, then 4 bytes each
                /// for ZTest, ZWrite, Fog and NumQuads, which is 20 fixed bytes plus the two
                /// variable parts.
                /// </summary>
                public override long GetLength()
                {
                    return 4 + base.GetLength() + Pure3D.GetLength(this.Shader) + 4 + 4 + 4 + 4;
                }
            }
            
            /// <summary>
            /// Holds a frame controller whose Type four-character code decides which kind of
            /// resource HierarchyName points to. The nested attribute below does that lookup.
            /// </summary>
            public class OldFrameControllerData : NamedData
            {
                public uint Version;
                /// <summary>
                /// Marks Type as a fixed four-byte code rather than a length-prefixed string, which
                /// is why GetLength counts it as a flat 4.
                /// </summary>
                [Data.FourCC]
                public string Type;
                [Data.Name("Frame offset")]
                public float FrameOffset;
                /// <summary>
                /// The resource kind for this name is not fixed. It is resolved per instance from
                /// Type by ResourceReferenceAttribute.
                /// </summary>
                [Data.Name("Hierarchy name"), OldFrameControllerData.ResourceReference]
                public string HierarchyName;
                [Data.Name("Animation name"), References.ResourceReference2(References.Resources.Animation)]
                public string AnimationName;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Version = Reader.ReadUInt32(BigEndian);
                    base.Read(Reader, Length, BigEndian);
                    this.Type = Reader.ReadFourCC(BigEndian);
                    this.FrameOffset = Reader.ReadSingle(BigEndian);
                    this.HierarchyName = ReadString(Reader);
                    this.AnimationName = ReadString(Reader);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.Version, BigEndian);
                    base.Write(Writer, BigEndian);
                    Writer.WriteFourCC(this.Type, BigEndian);
                    Writer.Write(this.FrameOffset, BigEndian);
                    Pure3D.Write(Writer, this.HierarchyName);
                    Pure3D.Write(Writer, this.AnimationName);
                }
                
                public override long GetLength()
                {
                    // Counts 4 for Version, the base, 4 for the FourCC Type and 4 for FrameOffset,
                    // then the two encoded strings. The FourCC is always 4 bytes whatever the
                    // string holds.
                    return 4 + base.GetLength() + 4 + 4 + Pure3D.GetLength(this.HierarchyName) + Pure3D.GetLength(this.AnimationName);
                }
                
                /// <summary>
                /// Resolves the reference on HierarchyName by reading the owning object's Type. It
                /// assumes the Data passed in is an OldFrameControllerData, since the cast would
                /// throw for any other type.
                /// </summary>
                public class ResourceReferenceAttribute : References.ResourceReferenceAttribute
                {
                    public override References.Resources? GetResource(Pure3D.Chunk.Data Data)
                    {
                        OldFrameControllerData frame = (OldFrameControllerData)Data;
                        
                        // Several codes share a target: "PVIS" and "PTRN" both give
                        // CompositeDrawable, "SVIS" and "STRN" both give Scenegraph, and "TEX" and
                        // "SHAD" both give Shader. Any code not listed gives null, meaning no
                        // resource kind. For example, Type "LITE" resolves the hierarchy name as a
                        // Light.
                        switch (frame.Type)
                        {
                            case "AOBJ":
                                return References.Resources.AnimatedObject;
                            case "CAM":
                                return References.Resources.Camera;
                            case "EXP":
                                return References.Resources.ExpressionMixer;
                            case "LITE":
                                return References.Resources.Light;
                            case "PVIS":
                            case "PTRN":
                                return References.Resources.CompositeDrawable;
                            case "SVIS":
                            case "STRN":
                                return References.Resources.Scenegraph;
                            case "TEX":
                                return References.Resources.Shader;
                            case "BQG":
                                return References.Resources.BillboardQuadGroup;
                            case "EFX":
                                return References.Resources.Effect;
                            case "VRTX":
                                return References.Resources.Mesh;
                            case "SHAD":
                                return References.Resources.Shader;
                            default:
                                return null;
                        }
                    }
                    
                    /// <summary>
                    /// Returns false, so a hierarchy name that cannot be found is not ignored by
                    /// whatever consumes this attribute.
                    /// </summary>
                    public override bool ShouldIgnoreMissing()
                    {
                        return false;
                    }
                }
            }
            
            /// <summary>
            /// Describes an old primitive group header: a shader name, primitive and vertex
            /// formats, and element counts. It has no base name fields, so Read starts directly
            /// with Version.
            /// </summary>
            public class OldPrimGroupData : Data
            {
                public uint Version;
                [Data.Name("Shader name"), References.ResourceReference2(References.Resources.Shader)]
                public string ShaderName;
                [Data.Name("Primitive type")]
                public PrimitiveTypes PrimitiveType;
                [Data.Name("Vertex type")]
                public VertexTypes VertexType;
                [Data.Name("Number of vertices")]
                public uint NumVertices;
                [Data.Name("Number of indices")]
                public uint NumIndices;
                [Data.Name("Number of matrices")]
                public uint NumMatrices;
                
                /// <summary>
                /// Stored on disk as a uint. Read casts without checking, so a value outside 0 to 3
                /// is kept as is and written back unchanged.
                /// </summary>
                public enum PrimitiveTypes : uint
                {
                    [Data.Name("Triangle list")]
                    TriangleList = 0,
                    [Data.Name("Triangle strip")]
                    TriangleStrip = 1,
                    [Data.Name("Line list")]
                    LineList = 2,
                    [Data.Name("Line strip")]
                    LineStrip = 3
                }
                
                /// <summary>
                /// A bit set of the vertex components present. For example, 0x131 decodes as UVs0 |
                /// Normals | Colours | Weights (0x1 + 0x10 + 0x20 + 0x100). Bit 0x40 has no name,
                /// and any unnamed bits survive a read and write round trip through the casts.
                /// </summary>
                [Flags]
                public enum VertexTypes : uint
                {
                    [Data.Name("UVs 0")]
                    UVs0 = 0x1,
                    [Data.Name("UVs 1")]
                    UVs1 = 0x2,
                    [Data.Name("UVs 2")]
                    UVs2 = 0x4,
                    [Data.Name("UVs 3")]
                    UVs3 = 0x8,
                    Normals = 0x10,
                    Colours = 0x20,
                    Matrices = 0x80,
                    Weights = 0x100,
                    Unknown = 0x2000
                }

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Version = Reader.ReadUInt32(BigEndian);
                    this.ShaderName = ReadString(Reader);
                    this.PrimitiveType = (PrimitiveTypes)Reader.ReadUInt32(BigEndian);
                    this.VertexType = (VertexTypes)Reader.ReadUInt32(BigEndian);
                    this.NumVertices = Reader.ReadUInt32(BigEndian);
                    this.NumIndices = Reader.ReadUInt32(BigEndian);
                    this.NumMatrices = Reader.ReadUInt32(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.Version, BigEndian);
                    Pure3D.Write(Writer, this.ShaderName);
                    Writer.Write((uint)this.PrimitiveType, BigEndian);
                    Writer.Write((uint)this.VertexType, BigEndian);
                    Writer.Write(this.NumVertices, BigEndian);
                    Writer.Write(this.NumIndices, BigEndian);
                    Writer.Write(this.NumMatrices, BigEndian);
                }
                
                public override long GetLength()
                {
                    // Adds 4 for Version, the encoded shader name and 4 bytes each for the five
                    // uint fields that follow.
                    return 4 + Pure3D.GetLength(this.ShaderName) + 4 + 4 + 4 + 4 + 4;
                }
            }
            
            /// <summary>
            /// A scenegraph branch carries only its name and the number of child chunks.
            /// OldScenegraphTransformData extends it, so any change here also shifts that layout.
            /// </summary>
            public class OldScenegraphBranchData : NamedData
            {
                /// <summary>
                /// Tagged as the child count, marking this field as the number of child chunks
                /// under the branch.
                /// </summary>
                [Data.Name("Number of children"), Data.ChildCount]
                public uint NumChildren;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    this.NumChildren = Reader.ReadUInt32(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(this.NumChildren, BigEndian);
                }
                
                public override long GetLength()
                {
                    return base.GetLength() + 4;
                }
            }
            
            /// <summary>
            /// A scenegraph leaf that names a drawable and whether it is translucent.
            /// </summary>
            public class OldScenegraphDrawableData : NamedData
            {
                [Data.Name("Drawable name"), References.ResourceReference2(References.Resources.Drawable)]
                public string DrawableName;
                /// <summary>
                /// Kept as a uint so that any stored value round-trips exactly. The Boolean
                /// attribute only marks it as a flag.
                /// </summary>
                [Data.Name("Is translucent"), Data.Boolean]
                public uint IsTranslucent;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    this.DrawableName = ReadString(Reader);
                    this.IsTranslucent = Reader.ReadUInt32(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Pure3D.Write(Writer, this.DrawableName);
                    Writer.Write(this.IsTranslucent, BigEndian);
                }
                
                public override long GetLength()
                {
                    return base.GetLength() + Pure3D.GetLength(this.DrawableName) + 4;
                }
            }
            
            /// <summary>
            /// A root node with no payload. Read and Write touch no bytes, and GetLength returns 0,
            /// so the chunk consists of its header alone.
            /// </summary>
            public class OldScenegraphRootData : Data
            {
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                }
                
                public override long GetLength()
                {
                    return 0;
                }
            }
            
            /// <summary>
            /// A single float sort order, exactly 4 bytes.
            /// </summary>
            public class OldScenegraphSortOrderData : Data
            {
                [Data.Name("Sort order")]
                public float SortOrder;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.SortOrder = Reader.ReadSingle(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.SortOrder, BigEndian);
                }
                
                public override long GetLength()
                {
                    return 4;
                }
            }
            
            /// <summary>
            /// The layout is the branch fields (name, then child count) followed by a 4x4 matrix,
            /// so base.Read must run first.
            /// </summary>
            public class OldScenegraphTransformData : OldScenegraphBranchData
            {
                public Matrix Transform;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    this.Transform = Reader.ReadMatrix(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(this.Transform, BigEndian);
                }
                
                public override long GetLength()
                {
                    // A Matrix is 16 floats, so the transform adds 64 bytes to the branch size.
                    return base.GetLength() + (4 * 16);
                }
            }
            
            /// <summary>
            /// Stores one byte per normal. The count is not kept separately but derived from the
            /// array length, so Normals must be set before NumNormals, Write or GetLength is used.
            /// </summary>
            public class PackedNormalListData : Data
            {
                public byte[] Normals;
                
                [Data.Name("Number of normals")]
                public uint NumNormals
                {
                    get
                    {
                        return (uint)Normals.Length;
                    }
                }
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // This local hides the property. The on-disk count is only used to size the
                    // read, and afterwards the property reports the length of the array actually
                    // read.
                    uint NumNormals = Reader.ReadUInt32(BigEndian);
                    // If the stream ends early, ReadBytes returns fewer bytes, and NumNormals then
                    // reflects the shorter array. A count above int.MaxValue turns negative in the
                    // cast, and ReadBytes throws.
                    this.Normals = Reader.ReadBytes((int)NumNormals);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.NumNormals, BigEndian);
                    Writer.Write(this.Normals);
                }
                
                /// <summary>
                /// A 4-byte count plus one byte per normal. For example, 100 normals take 104
                /// bytes.
                /// </summary>
                public override long GetLength()
                {
                    return 4 + this.NumNormals;
                }
                
                public override object Clone()
                {
                    PackedNormalListData Clone = (PackedNormalListData)base.Clone();
                    // Gives the clone its own copy of the byte array, so editing the clone's
                    // normals does not change this instance.
                    Clone.Normals = (byte[])this.Normals.Clone();
                    return Clone;
                }
            }
            
            /// <summary>
            /// Holds a single symmetric 3x3 matrix, whose size is hard-coded below.
            /// </summary>
            public class PhysicsInertiaMatrixData : Data
            {
                public SymmetricMatrix3x3 Matrix;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Matrix = Reader.ReadSymmetricMatrix3x3(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(Matrix, BigEndian);
                }
                
                public override long GetLength()
                {
                    // Evaluates to 24 bytes, which must equal what ReadSymmetricMatrix3x3 consumes
                    // and what the matching Write emits.
                    return 3 * 4 + 4 + 4 + 4;
                }
            }
            
            /// <summary>
            /// A fixed 24-byte record of six 4-byte fields, read and written in declaration order.
            /// </summary>
            public class PhysicsJointData : Data
            {
                public uint Index;
                public float Volume;
                public float Stiffness;
                [Data.Name("Maximum angle")]
                public float MaxAngle;
                [Data.Name("Minimum angle")]
                public float MinAngle;
                public uint DOF;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Index = Reader.ReadUInt32(BigEndian);
                    this.Volume = Reader.ReadSingle(BigEndian);
                    this.Stiffness = Reader.ReadSingle(BigEndian);
                    this.MaxAngle = Reader.ReadSingle(BigEndian);
                    this.MinAngle = Reader.ReadSingle(BigEndian);
                    this.DOF = Reader.ReadUInt32(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.Index, BigEndian);
                    Writer.Write(this.Volume, BigEndian);
                    Writer.Write(this.Stiffness, BigEndian);
                    Writer.Write(this.MaxAngle, BigEndian);
                    Writer.Write(this.MinAngle, BigEndian);
                    Writer.Write(this.DOF, BigEndian);
                }
                
                public override long GetLength()
                {
                    return 4 + 4 + 4 + 4 + 4 + 4;
                }
            }
            
            /// <summary>
            /// Unlike the Old* classes, the base name fields come first and Version follows them.
            /// Read, Write and GetLength all keep that order.
            /// </summary>
            public class PhysicsObjectData : NamedData
            {
                public uint Version;
                [Data.Name("Material name")]
                public string MaterialName;
                [Data.Name("Number of joints")]
                public uint NumJoints;
                public float Volume;
                [Data.Name("Resting sensitivity")]
                public float RestingSensitivity;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    this.Version = Reader.ReadUInt32(BigEndian);
                    this.MaterialName = ReadString(Reader);
                    this.NumJoints = Reader.ReadUInt32(BigEndian);
                    this.Volume = Reader.ReadSingle(BigEndian);
                    this.RestingSensitivity = Reader.ReadSingle(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(this.Version, BigEndian);
                    Pure3D.Write(Writer, this.MaterialName);
                    Writer.Write(this.NumJoints, BigEndian);
                    Writer.Write(this.Volume, BigEndian);
                    Writer.Write(this.RestingSensitivity, BigEndian);
                }
                
                /// <summary>
                /// The base size, then 4 for Version, the encoded material name and 4 bytes each
                /// for NumJoints, Volume and RestingSensitivity.
                /// </summary>
                public override long GetLength()
                {
                    return base.GetLength() + 4 + Pure3D.GetLength(this.MaterialName) + 4 + 4 + 4;
                }
            }
            
            /// <summary>
            /// A single Vector3 stored as three 4-byte floats, 12 bytes in all.
            /// </summary>
            public class PhysicsVectorData : Data
            {
                public Vector3 Vector;
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Vector = Reader.ReadVector3(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.Vector, BigEndian);
                }
                
                public override long GetLength()
                {
                    return 3 * 4;
                }
            }
            
            /// <summary>
            /// A counted list of Vector3 positions. As with the packed normals, the count is
            /// derived from the array, so Positions must be set before NumPositions, Write or
            /// GetLength is used.
            /// </summary>
            public class PositionListData : Data
            {
                public Vector3[] Positions;
                
                [Data.Name("Number of positions")]
                public uint NumPositions
                {
                    get
                    {
                        return (uint)this.Positions.Length;
                    }
                }
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    uint NumPositions = Reader.ReadUInt32(BigEndian);
                    // Allocates the full array from the stored count before reading any elements,
                    // so the count fixes how many vectors are consumed.
                    this.Positions = new Vector3[NumPositions];
                    for (uint i = 0; i < NumPositions; i++)
                        this.Positions[i] = Reader.ReadVector3(BigEndian);
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(this.NumPositions, BigEndian);
                    for (uint i = 0; i < this.NumPositions; i++)
                        Writer.Write(this.Positions[i], BigEndian);
                }
                
                /// <summary>
                /// A 4-byte count plus 12 bytes per position. For example, 10 positions give 4 +
                /// 120 = 124 bytes.
                /// </summary>
                public override long GetLength()
                {
                    return 4 + (this.NumPositions * (4 * 3));
                }
                
                public override object Clone()
                {
                    PositionListData Clone = (PositionListData)base.Clone();
                    // Replaces the clone's array with a copy of it, so the two instances do not
                    // share position storage.
                    Clone.Positions = (Vector3[])Clone.Positions.Clone();
                    return Clone;
                }
            }
            
            /// <summary>
            /// Carries an opaque memory image blob with a version and parameter. The blob is kept
            /// as raw bytes and never byte-swapped.
            /// </summary>
            public class PrimGroupMemoryImageIndexData : Data
            {
                public uint Version;
                [Data.Name("Parameter")]
                public uint Param;
                [Data.Name("Memory image index")]
                public byte[] MemoryImageIndex;
                /// <summary>
                /// Records the endianness the chunk was read with. Write compares against it.
                /// </summary>
                [Data.Hidden]
                public bool BigEndian;
                
                [Data.Name("Memory image index size")]
                public uint MemoryImageIndexSize
                {
                    get
                    {
                        return (uint)this.MemoryImageIndex.Length;
                    }
                }
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Version = Reader.ReadUInt32(BigEndian);
                    this.Param = Reader.ReadUInt32(BigEndian);
                    // This local hides the property. The stored size only drives the read, and
                    // afterwards the property reports the length of the array.
                    uint MemoryImageIndexSize = Reader.ReadUInt32(BigEndian);
                    this.MemoryImageIndex = Reader.ReadBytes((int)MemoryImageIndexSize);
                    // The blob is stored exactly as read. Remembering the endianness here lets
                    // Write detect an attempt to emit it in the other byte order.
                    this.BigEndian = BigEndian;
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    // The blob is written verbatim with no byte swapping, so writing in a
                    // different endianness than it was read with fails this assertion instead of
                    // silently mixing byte orders.
                    Trace.Assert(BigEndian == this.BigEndian);
                    Writer.Write(this.Version, BigEndian);
                    Writer.Write(this.Param, BigEndian);
                    Writer.Write(this.MemoryImageIndexSize, BigEndian);
                    Writer.Write(this.MemoryImageIndex);
                }
                
                /// <summary>
                /// 12 bytes for Version, Param and the size, plus the blob length. For example, a
                /// 256-byte blob gives 268 bytes.
                /// </summary>
                public override long GetLength()
                {
                    return 4 + 4 + 4 + this.MemoryImageIndex.Length;
                }
                
                public override object Clone()
                {
                    PrimGroupMemoryImageIndexData Clone = (PrimGroupMemoryImageIndexData)base.Clone();
                    // Copies the blob array held by the clone, so edits to one instance's bytes do
                    // not show in the other.
                    Clone.MemoryImageIndex = (byte[])Clone.MemoryImageIndex.Clone();
                    return Clone;
                }
            }
            
            /// <summary>
            /// Same layout and endianness rule as the index image above, but holding the vertex
            /// blob.
            /// </summary>
            public class PrimGroupMemoryImageVertexData : Data
            {
                public uint Version;
                [Data.Name("Parameter")]
                public uint Param;
                [Data.Name("Memory image vertex")]
                public byte[] MemoryImageVertex;
                [Data.Hidden]
                public bool BigEndian;
                
                [Data.Name("Memory image vertex size")]
                public uint MemoryImageVertexSize
                {
                    get
                    {
                        return (uint)this.MemoryImageVertex.Length;
                    }
                }
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    this.Version = Reader.ReadUInt32(BigEndian);
                    this.Param = Reader.ReadUInt32(BigEndian);
                    uint MemoryImageVertexSize = Reader.ReadUInt32(BigEndian);
                    this.MemoryImageVertex = Reader.ReadBytes(((int)MemoryImageVertexSize));
                    this.BigEndian = BigEndian;
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    // The vertex blob is written verbatim, so the output endianness must match the
                    // endianness recorded when it was read.
                    Trace.Assert(BigEndian == this.BigEndian);
                    Writer.Write(this.Version, BigEndian);
                    Writer.Write(this.Param, BigEndian);
                    Writer.Write(this.MemoryImageVertexSize, BigEndian);
                    Writer.Write(this.MemoryImageVertex);
                }
                
                public override long GetLength()
                {
                    // 12 fixed bytes plus the vertex blob length.
                    return 4 + 4 + 4 + this.MemoryImageVertex.Length;
                }
                
                public override object Clone()
                {
                    PrimGroupMemoryImageVertexData Clone = (PrimGroupMemoryImageVertexData)base.Clone();
                    Clone.MemoryImageVertex = (byte[])Clone.MemoryImageVertex.Clone();
                    return Clone;
                }
            }
            
            /// <summary>
            /// An animation channel holding one quaternion per frame. The frame count comes from
            /// the ChannelData base fields.
            /// </summary>
            public class QuaternionChannelData : ChannelData
            {
                /// <summary>
                /// Starts empty. Read appends to it, so reading into an instance that already holds
                /// values adds to them.
                /// </summary>
                public List<Quaternion> Values = new List<Quaternion>();
                
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // Must run first: it reads the base fields, which include NumFrames, and the
                    // loop below depends on that value.
                    base.Read(Reader, Length, BigEndian);
                    
                    for (int i = 0; i < this.NumFrames; i++)
                        this.Values.Add(Reader.ReadQuaternion(BigEndian));
                }
                
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    
                    // Writes exactly NumFrames entries, so Values must hold at least that many.
                    // Extra entries beyond NumFrames are not written.
                    for (int i = 0; i < this.NumFrames; i++)
                        Writer.Write(this.Values[i], BigEndian);
                }
                
                public override long GetLength()
                {
                    // Each quaternion is four 4-byte floats. For example, 30 frames add 480 bytes
                    // to the base size.
                    return base.GetLength() + (this.NumFrames * 4 * 4);
                }
                
                public override object Clone()
                {
                    QuaternionChannelData Clone = (QuaternionChannelData)base.Clone();
                    // Builds a new list from the clone's values, so adding or removing keyframes
                    // in the clone does not affect this instance.
                    Clone.Values = new List<Quaternion>(Clone.Values);
                    return Clone;
                }
            }
            
            public partial class ReflectionData : Data
            {
                /// <summary>
                /// Reads one value of the given type. Scalar types, strings and Vector3 are read
                /// directly. Any other type must have a parameterless constructor, and is then
                /// filled field by field through the recursive overload; otherwise
                /// NotSupportedException is thrown.
                /// </summary>
                private static object Read(Type Type, FieldInfo Field, object Object, BinaryReader Reader, bool BigEndian)
                {
                    if (Type == typeof(uint))
                        return Reader.ReadUInt32(BigEndian);
                    else if (Type == typeof(string))
                    {
                        // The FourCC check looks at the field, not the value type. For an array
                        // field the same attribute therefore applies to every string element, and
                        // a marked string takes exactly 4 bytes instead of the length-prefixed
                        // encoding.
                        if (Field.GetCustomAttributes(typeof(Chunk.Data.FourCCAttribute), true).Length > 0)
                            return Reader.ReadFourCC(BigEndian);
                        else
                            return ReadString(Reader);
                    }
                    else if (Type == typeof(float))
                        return Reader.ReadSingle(BigEndian);
                    else if (Type == typeof(int))
                        return Reader.ReadInt32(BigEndian);
                    else if (Type == typeof(ushort))
                        return Reader.ReadUInt16(BigEndian);
                    else if (Type == typeof(Vector3))
                        return Reader.ReadVector3(BigEndian);
                    else
                    {
                        ConstructorInfo Constructor = Type.GetConstructor(new Type[] {});
                        if (Constructor != null)
                        {
                            // Creates the nested object, fills its fields from the stream in
                            // declaration order, then returns it for the caller to assign.
                            object NewObject = Constructor.Invoke(new object[] {});
                            Read(Type, NewObject, Reader, BigEndian);
                            return NewObject;
                        }
                        else
                            throw new System.NotSupportedException();
                    }
                }
                
                /// <summary>
                /// Reads the value for one field. Arrays get their element count from a sibling
                /// field named by LengthFieldAttribute; all other types are delegated to the
                /// type-based overload.
                /// </summary>
                private static object Read(FieldInfo Field, object Object, BinaryReader Reader, bool BigEndian)
                {
                    Type Type = Field.FieldType;
                    
                    if (Type.IsArray)
                    {
                        // Every array field must carry a LengthFieldAttribute. Without one,
                        // indexing the empty attribute array throws.
                        LengthFieldAttribute LengthField = (LengthFieldAttribute)Field.GetCustomAttributes(typeof(LengthFieldAttribute), true)[0];
                        // The count is taken from the object being filled. Because fields are read
                        // in declaration order, the length field must be declared before the
                        // array, and it must hold a uint or the unboxing cast throws.
                        uint Length = (uint)Field.DeclaringType.GetField(LengthField.Name).GetValue(Object);
                        // Builds an array of the declared element type and fills it element by
                        // element, reusing the scalar and nested-type dispatch for each element.
                        System.Array Array = System.Array.CreateInstance(Type.GetElementType(), (int)Length);
                        for (int i = 0; i < Length; i++)
                            Array.SetValue(Read(Type.GetElementType(), Field, Object, Reader, BigEndian), i);
                        return Array;
                    }
                    else
                        return Read(Type, Field, Object, Reader, BigEndian);
                }
                
                /// <summary>
                /// Fills every field of Object by reading the stream in field declaration order, so
                /// the declaration order of a reflected type is its binary layout.
                /// </summary>
                private static void Read(Type Type, object Object, BinaryReader Reader, bool BigEndian)
                {
                    FieldInfo[] Fields = Utility.GetFieldsInDeclarationOrder(Type);
                    foreach (FieldInfo Field in Fields)
                        Field.SetValue(Object, Read(Field, Object, Reader, BigEndian));
                }
                
                /// <summary>
                /// Mirrors the read dispatch: the same scalar types and FourCC rule, with each
                /// value unboxed to the type it is written as. Any other type is written by
                /// recursing into its fields.
                /// </summary>
                private static void Write(object Value, Type Type, FieldInfo Field, object Object, BinaryWriter Writer, bool BigEndian)
                {
                    if (Type == typeof(uint))
                        Writer.Write((uint)Value, BigEndian);
                    else if (Type == typeof(string))
                    {
                        if (Field.GetCustomAttributes(typeof(Chunk.Data.FourCCAttribute), true).Length > 0)
                            Writer.WriteFourCC((string)Value, BigEndian);
                        else
                            Pure3D.Write(Writer, (string)Value);
                    }
                    else if (Type == typeof(float))
                        Writer.Write((float)Value, BigEndian);
                    else if (Type == typeof(int))
                        Writer.Write((int)Value, BigEndian);
                    else if (Type == typeof(ushort))
                        Writer.Write((ushort)Value, BigEndian);
                    else if (Type == typeof(Vector3))
                        Writer.Write((Vector3)Value, BigEndian);
                    else
                        Write(Type, Value, Writer, BigEndian);
                }
                
                /// <summary>
                /// Dispatches on the runtime type of the value rather than the declared field type.
                /// This is used for array elements, whose static type is object.
                /// </summary>
                private static void Write(object Value, FieldInfo Field, object Object, BinaryWriter Writer, bool BigEndian)
                {
                    Write(Value, Value.GetType(), Field, Object, Writer, BigEndian);
                }
                
                private static void Write(FieldInfo Field, object Object, BinaryWriter Writer, bool BigEndian)
                {
                    // Each field must be non-null, since the runtime type is taken from the value
                    // and calling GetType on null throws.
                    object Value = Field.GetValue(Object);
                    Type Type = Value.GetType();
                    
                    if (Type.IsArray)
                    {
                        // Finds the count field named by the attribute, as on the read side. That
                        // field must be a uint.
                        LengthFieldAttribute LengthField = (LengthFieldAttribute)Field.GetCustomAttributes(typeof(LengthFieldAttribute), true)[0];
                        uint ExpectedLength = (uint)Field.DeclaringType.GetField(LengthField.Name).GetValue(Object);
                        System.Array Array = (System.Array)Value;
                        long Length = Array.GetLongLength(0);
                        // Checks that the stored count agrees with the real array length, so the
                        // written count and the written elements cannot disagree.
                        Trace.Assert(ExpectedLength == Length);
                        for (int i = 0; i < Length; i++)
                            Write(Array.GetValue(i), Field, Object, Writer, BigEndian);
                    }
                    else
                        Write(Value, Type, Field, Object, Writer, BigEndian);
                }
                
                /// <summary>
                /// Writes every field in declaration order, which keeps the output in the same
                /// layout that the reading overload expects.
                /// </summary>
                private static void Write(Type Type, object Object, BinaryWriter Writer, bool BigEndian)
                {
                    FieldInfo[] Fields = Utility.GetFieldsInDeclarationOrder(Type);
                    foreach (FieldInfo Field in Fields)
                        Write(Field, Object, Writer, BigEndian);
                }
                
                /// <summary>
                /// Returns the encoded size of one value, matching what Write emits. Fixed-width
                /// types are sized directly, while a string depends on its FourCC marking. Any
                /// other type is passed to the two-argument GetLength overload with its value.
                /// </summary>
                private static long GetLength(object Value, Type Type, FieldInfo Field, object Object)
                {
                    if (Type == typeof(uint))
                        return 4;
                    else if (Type == typeof(string))
                    {
                        // A FourCC-marked string is always 4 bytes, while an ordinary string is
                        // sized with the same Pure3D encoding that Write uses.
                        if (Field.GetCustomAttributes(typeof(Chunk.Data.FourCCAttribute), true).Length > 0)
                            return 4;
                        else
                            return Pure3D.GetLength((string)Value);
                    }
                    else if (Type == typeof(float))
                        return 4;
                    else if (Type == typeof(int))
                        return 4;
                    else if (Type == typeof(ushort))
                        return 2;
                    else if (Type == typeof(Vector3))
                        return 3 * 4;
                    else
                        return GetLength(Type, Value);
                }
            }
        }
    }
}
