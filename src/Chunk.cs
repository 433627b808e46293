/*
 * Defines the binary payloads of several chunk kinds, the chunk type numbers and two small
 * interfaces. Each payload class keeps three members in lockstep. Read consumes fields from a
 * BinaryReader in a fixed order, Write emits the same fields in the same order, and GetLength
 * returns the byte count that Write will produce. Classes deriving from NamedData call the base
 * member first, so the base fields always come before their own; classes deriving from Data start
 * directly at their first field. The BigEndian flag is passed to the DalnoZo.Utility helpers for
 * every multi-byte value, and single bytes and strings are handled without it.
 */
namespace DalnoZo.Radical {
    public static partial class Pure3D {
        public partial class Chunk : System.ICloneable {
            public static partial class TheSimpsonsHitAndRun {
                public partial class RoadData : Pure3D.Chunk.NamedData {
                    /// <summary>
                    /// An explicit public parameterless constructor with an empty body, so creating
                    /// an instance only runs the base constructor. The class adds no fields of its
                    /// own in this declaration.
                    /// </summary>
                    public RoadData() {
                    }
                }
                /// <summary>
                /// Payload with a fixed layout after the base fields: three uints followed by three
                /// Vector3 values, 4+4+4+12+12+12 = 48 bytes. Its size never depends on the field
                /// values, only on what the base writes.
                /// </summary>
                public class RoadDataSegmentData : Pure3D.Chunk.NamedData {
                    public uint Unknown;
                    public uint Lanes;
                    /// <summary>
                    /// The Name attribute supplies the label shown for this field, so the C#
                    /// identifier and the display text can differ.
                    /// </summary>
                    [Chunk.Data.Name("Unknown 2")]
                    public uint Unknown2;
                    [Chunk.Data.Name("Position 1")]
                    public SharpDX.Vector3 Position1;
                    [Chunk.Data.Name("Position 2")]
                    public SharpDX.Vector3 Position2;
                    [Chunk.Data.Name("Position 3")]
                    public SharpDX.Vector3 Position3;
                    
                    /// <summary>
                    /// Reads the base fields first, then the six fields in the same order that
                    /// Write emits them. Length is only forwarded to the base; this class reads a
                    /// fixed number of bytes whatever Length says. Reordering any line here without
                    /// the matching change in Write and GetLength breaks round-tripping.
                    /// </summary>
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        Unknown = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        Lanes = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        Unknown2 = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        // Each ReadVector3 consumes 12 bytes, which matches the 12 counted for
                        // each Position in GetLength.
                        Position1 = DalnoZo.Utility.ReadVector3(Reader, BigEndian);
                        Position2 = DalnoZo.Utility.ReadVector3(Reader, BigEndian);
                        Position3 = DalnoZo.Utility.ReadVector3(Reader, BigEndian);
                    }
                    
                    /// <summary>
                    /// Mirrors Read exactly: base fields, then Unknown, Lanes, Unknown2 and the
                    /// three positions, each with the same endianness flag.
                    /// </summary>
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                        DalnoZo.Utility.Write(Writer, Lanes, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown2, BigEndian);
                        DalnoZo.Utility.Write(Writer, Position1, BigEndian);
                        DalnoZo.Utility.Write(Writer, Position2, BigEndian);
                        DalnoZo.Utility.Write(Writer, Position3, BigEndian);
                    }
                    
                    /// <summary>
                    /// Adds the 48 fixed bytes to the base length. For example, if the base reports
                    /// 10 bytes, the result is 10+4+4+4+12+12+12 = 58. The bracket only groups the
                    /// first addition and does not change the sum.
                    /// </summary>
                    public override long GetLength() {
                        return ( base.GetLength()
                                + 4)
                                + 4
                                + 4
                                + 12
                                + 12
                                + 12
                                ;
                    }
                }
                /// <summary>
                /// Payload made of a string followed by two matrices. Its length varies with the
                /// string, unlike the fixed-size payloads around it.
                /// </summary>
                public class RoadSegmentData : Pure3D.Chunk.NamedData {
                    /// <summary>
                    /// The ResourceReference2 attribute marks this string as referring to a
                    /// RoadDataSegment resource. The stored value is just the string read from the
                    /// stream; nothing in this class checks that such a resource exists.
                    /// </summary>
                    [Chunk.Data.Name("Road data segment"), Pure3D.References.ResourceReference2(Pure3D.References.Resources.RoadDataSegment, false)]
                    public string RoadDataSegment;
                    /// <summary>
                    /// Each SharpDX.Matrix is written as 16 floats, or 64 bytes, which is the 64
                    /// counted per matrix in GetLength.
                    /// </summary>
                    public SharpDX.Matrix Transform;
                    public SharpDX.Matrix Unknown;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        // The string is read with Pure3D.ReadString, which takes no endianness
                        // flag, so only the two matrices depend on BigEndian.
                        RoadDataSegment = Pure3D.ReadString(Reader);
                        Transform = DalnoZo.Utility.ReadMatrix(Reader, BigEndian);
                        Unknown = DalnoZo.Utility.ReadMatrix(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        // Written with Pure3D.Write, the counterpart of ReadString, so the
                        // string's encoding on disk matches what Read expects.
                        Pure3D.Write(Writer, RoadDataSegment);
                        DalnoZo.Utility.Write(Writer, Transform, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                    }
                    
                    /// <summary>
                    /// The size is the base length, plus the string's encoded size from
                    /// Pure3D.GetLength, plus 128 for the two matrices. Because the string part is
                    /// recomputed from RoadDataSegment on each call, changing the string changes
                    /// the result.
                    /// </summary>
                    public override long GetLength() {
                        return ( base.GetLength()
                                + Pure3D.GetLength(RoadDataSegment))
                                + 64
                                + 64
                                ;
                    }
                }
                /// <summary>
                /// Payload of a 4-byte uint followed by a single byte, giving the base length plus
                /// 5.
                /// </summary>
                public class SetData : Pure3D.Chunk.NamedData {
                    public uint Unknown;
                    /// <summary>
                    /// ChildCount ties this value to the number of Texture child chunks. Because
                    /// the field is a byte, it can only hold 0 to 255.
                    /// </summary>
                    [Chunk.Data.Name("Number of textures"), Chunk.Data.ChildCount(Pure3D.Chunk.Types.Texture)]
                    public byte NumTextures;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        Unknown = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        // A single byte has no byte order, so it is read directly from the reader
                        // rather than through the endian-aware helper.
                        NumTextures = Reader.ReadByte();
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                        // Writes exactly one byte because the field is typed as byte, which
                        // matches the 1 counted in GetLength.
                        Writer.Write(NumTextures);
                    }
                    
                    /// <summary>
                    /// For example, a base length of 12 gives 12 + 4 + 1 = 17.
                    /// </summary>
                    public override long GetLength() {
                        return ( base.GetLength()
                                + 4)
                                + 1
                                ;
                    }
                }
                /// <summary>
                /// Payload of two uints after the base fields, always the base length plus 8 bytes.
                /// </summary>
                public class StaticEntityData : Pure3D.Chunk.NamedData {
                    public uint Unknown;
                    [Chunk.Data.Name("Render order")]
                    public uint RenderOrder;
                    
                    /// <summary>
                    /// Unknown is read before RenderOrder, and Write keeps that same order.
                    /// </summary>
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        Unknown = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        RenderOrder = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                        DalnoZo.Utility.Write(Writer, RenderOrder, BigEndian);
                    }
                    
                    public override long GetLength() {
                        return ( base.GetLength()
                                + 4)
                                + 4
                                ;
                    }
                }
                /// <summary>
                /// Adds a single uint after the base fields, so its length is the base length plus
                /// 4.
                /// </summary>
                public class StaticPhysData : Pure3D.Chunk.NamedData {
                    public uint Unknown;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        Unknown = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                    }
                    
                    public override long GetLength() {
                        return ( base.GetLength()
                                + 4)
                                ;
                    }
                }
                /// <summary>
                /// Unlike the NamedData payloads, this one derives from Data and makes no base
                /// calls, so its bytes start with Unknown. It is followed by a length-prefixed
                /// array of single-byte surface types.
                /// </summary>
                public class SurfaceTypeListData : Pure3D.Chunk.Data {
                    public uint Unknown;
                    [Chunk.Data.Name("Surface types")]
                    public byte[] SurfaceTypes;
                    
                    /// <summary>
                    /// Derived from the array length on every access rather than stored, so the
                    /// count written always matches the bytes written. SurfaceTypes must be
                    /// non-null before this property, Write or GetLength is used, because reading
                    /// Length from a null array throws.
                    /// </summary>
                    [Chunk.Data.Name("Number of surface types")]
                    public uint NumSurfaceTypes {
                        get {
                            return (uint)SurfaceTypes.Length;
                        }
                    }
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        Unknown = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        // The count from the stream is used only to size the read and is not kept;
                        // afterwards the array length takes over as the count.
                        var numSurfaceTypes = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        // BinaryReader.ReadBytes returns fewer bytes than requested when the
                        // stream ends first. In that case the array, and therefore
                        // NumSurfaceTypes, holds the shorter length actually read.
                        SurfaceTypes = Reader.ReadBytes((int)numSurfaceTypes);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                        // The count is written from the array length and placed before the bytes,
                        // so a later Read gets the size it needs to read the array back.
                        DalnoZo.Utility.Write(Writer, NumSurfaceTypes, BigEndian);
                        Writer.Write(SurfaceTypes);
                    }
                    
                    /// <summary>
                    /// Eight bytes of header, the Unknown uint and the count, plus one byte per
                    /// surface type. For example, 3 surface types give 4 + 4 + 3 = 11.
                    /// </summary>
                    public override long GetLength() {
                        return (4
                                + 4)
                                + NumSurfaceTypes;
                    }
                    
                    /// <summary>
                    /// After the base clone, SurfaceTypes is replaced by a copy of the array.
                    /// Without that step the clone and the original would share one array, and
                    /// editing one would change the other.
                    /// </summary>
                    public override object Clone() {
                        var surfaceTypeListData = (Pure3D.Chunk.TheSimpsonsHitAndRun.SurfaceTypeListData)base.Clone();
                        surfaceTypeListData.SurfaceTypes = (byte[])SurfaceTypes.Clone();
                        return surfaceTypeListData;
                    }
                }
                /// <summary>
                /// A fixed 28-byte payload with no base fields: a uint count followed by two
                /// Vector3 values, named Minimum and Maximum.
                /// </summary>
                public class TreeData : Pure3D.Chunk.Data {
                    /// <summary>
                    /// Stored exactly as read and written back unchanged. Unlike the ChildCount
                    /// fields, it has no attribute linking it to child chunks, and nothing here
                    /// keeps it in step with them.
                    /// </summary>
                    [Chunk.Data.Name("Number of children")]
                    public uint NumChildren;
                    public SharpDX.Vector3 Minimum;
                    public SharpDX.Vector3 Maximum;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        NumChildren = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        Minimum = DalnoZo.Utility.ReadVector3(Reader, BigEndian);
                        Maximum = DalnoZo.Utility.ReadVector3(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        DalnoZo.Utility.Write(Writer, NumChildren, BigEndian);
                        DalnoZo.Utility.Write(Writer, Minimum, BigEndian);
                        DalnoZo.Utility.Write(Writer, Maximum, BigEndian);
                    }
                    
                    public override long GetLength() {
                        return (4
                                + 12)
                                + 12
                                ;
                    }
                }
                /// <summary>
                /// A fixed 37-byte payload: one signed byte for the axis, one float, then eight
                /// uint limits, 1 + 4 + 8×4.
                /// </summary>
                public class TreeNode2Data : Pure3D.Chunk.Data {
                    /// <summary>
                    /// Backed by sbyte so that an Axes value maps directly to the single signed
                    /// byte on disk. None uses -1, which an unsigned byte could not hold.
                    /// </summary>
                    public enum Axes : sbyte {
                        None = -1,
                        X = 0,
                        Y = 1,
                        Z = 2,
                    }
                    
                    [Chunk.Data.Name("Split axis")]
                    public Axes SplitAxis;
                    [Chunk.Data.Name("Split position")]
                    public float SplitPosition;
                    [Chunk.Data.Name("Static entity limit")]
                    public uint StaticEntityLimit;
                    [Chunk.Data.Name("Static phys entity limit")]
                    public uint StaticPhysEntityLimit;
                    [Chunk.Data.Name("Intersect entity limit")]
                    public uint IntersectEntityLimit;
                    [Chunk.Data.Name("Dyna phys entity limit")]
                    public uint DynaPhysEntityLimit;
                    [Chunk.Data.Name("Fence entity limit")]
                    public uint FenceEntityLimit;
                    [Chunk.Data.Name("Road segment entity limit")]
                    public uint RoadSegmentEntityLimit;
                    [Chunk.Data.Name("Path segment entity limit")]
                    public uint PathSegmentEntityLimit;
                    [Chunk.Data.Name("Anim entity limit")]
                    public uint AnimEntityLimit;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        // Casting to an enum does not validate the value, so a byte outside -1 to
                        // 2 is still stored as it is and written back unchanged.
                        SplitAxis = (Axes)Reader.ReadSByte();
                        // SplitPosition is the only float in this payload, and it goes through the
                        // endian-aware ReadSingle like the uints.
                        SplitPosition = DalnoZo.Utility.ReadSingle(Reader, BigEndian);
                        StaticEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        StaticPhysEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        IntersectEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        DynaPhysEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        FenceEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        RoadSegmentEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        PathSegmentEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        AnimEntityLimit = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        // Casting back to sbyte makes Writer.Write pick its one-byte overload,
                        // matching the 1 counted in GetLength.
                        Writer.Write((sbyte)SplitAxis);
                        DalnoZo.Utility.Write(Writer, SplitPosition, BigEndian);
                        // The eight limits are written in the same order that Read assigns them;
                        // their positions in the stream are what tell them apart.
                        DalnoZo.Utility.Write(Writer, StaticEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, StaticPhysEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, IntersectEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, DynaPhysEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, FenceEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, RoadSegmentEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, PathSegmentEntityLimit, BigEndian);
                        DalnoZo.Utility.Write(Writer, AnimEntityLimit, BigEndian);
                    }
                    
                    /// <summary>
                    /// For example, 1 + 4 + 8×4 = 37 bytes whatever the field values are.
                    /// </summary>
                    public override long GetLength() {
                        return (1
                                + 4)
                                + 4
                                + 4
                                + 4
                                + 4
                                + 4
                                + 4
                                + 4
                                + 4
                                ;
                    }
                }
                /// <summary>
                /// An 8-byte payload with no base fields: an unsigned count followed by a signed
                /// 32-bit value.
                /// </summary>
                public class TreeNodeData : Pure3D.Chunk.Data {
                    [Chunk.Data.Name("Number of children")]
                    public uint NumChildren;
                    /// <summary>
                    /// Read and written as a signed Int32, so negative values round-trip unchanged.
                    /// </summary>
                    [Chunk.Data.Name("Parent offset")]
                    public int ParentOffset;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        NumChildren = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        ParentOffset = DalnoZo.Utility.ReadInt32(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        DalnoZo.Utility.Write(Writer, NumChildren, BigEndian);
                        DalnoZo.Utility.Write(Writer, ParentOffset, BigEndian);
                    }
                    
                    public override long GetLength() {
                        return (4
                                + 4)
                                ;
                    }
                }
                /// <summary>
                /// Payload of a uint, a Vector3 and a Matrix after the base fields, giving the base
                /// length plus 4 + 12 + 64 = 80 bytes.
                /// </summary>
                public class TriggerVolumeData : Pure3D.Chunk.NamedData {
                    /// <summary>
                    /// Stored as a full 4-byte uint, and the Boolean attribute only marks how it is
                    /// presented. Any value, including ones other than 0 and 1, is written back as
                    /// read.
                    /// </summary>
                    [Chunk.Data.Name("Is rect"), Chunk.Data.Boolean]
                    public uint IsRect;
                    [Chunk.Data.Name("Half extents")]
                    public SharpDX.Vector3 HalfExtents;
                    public SharpDX.Matrix Matrix;
                    
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        IsRect = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        HalfExtents = DalnoZo.Utility.ReadVector3(Reader, BigEndian);
                        // The matrix takes 64 bytes, the largest part of this payload.
                        Matrix = DalnoZo.Utility.ReadMatrix(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        DalnoZo.Utility.Write(Writer, IsRect, BigEndian);
                        DalnoZo.Utility.Write(Writer, HalfExtents, BigEndian);
                        DalnoZo.Utility.Write(Writer, Matrix, BigEndian);
                    }
                    
                    /// <summary>
                    /// For example, a base length of 16 gives 16 + 4 + 12 + 64 = 96.
                    /// </summary>
                    public override long GetLength() {
                        return ( base.GetLength()
                                + 4)
                                + 12
                                + 64
                                ;
                    }
                }
                /// <summary>
                /// Payload of three uints after the base fields, giving the base length plus 12.
                /// </summary>
                public class WorldSphereData : Pure3D.Chunk.NamedData {
                    public uint Unknown;
                    /// <summary>
                    /// The two counts carry ChildCount attributes for Mesh and
                    /// OldBillboardQuadGroup children. They are plain stored values here and are
                    /// written back exactly as read.
                    /// </summary>
                    [Chunk.Data.Name("Number of meshes"), Chunk.Data.ChildCount(Pure3D.Chunk.Types.Mesh)]
                    public uint NumMeshes;
                    [Chunk.Data.Name("Number of old billboard quad groups"), Chunk.Data.ChildCount(Pure3D.Chunk.Types.OldBillboardQuadGroup)]
                    public uint NumOldBillboardQuadGroups;
                    
                    /// <summary>
                    /// Unknown comes first, then the mesh count and then the billboard group count,
                    /// the same order that Write uses.
                    /// </summary>
                    public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian) {
                        base.Read(Reader, Length, BigEndian);
                        Unknown = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        NumMeshes = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                        NumOldBillboardQuadGroups = DalnoZo.Utility.ReadUInt32(Reader, BigEndian);
                    }
                    
                    public override void Write(System.IO.BinaryWriter Writer, bool BigEndian) {
                        base.Write(Writer, BigEndian);
                        DalnoZo.Utility.Write(Writer, Unknown, BigEndian);
                        DalnoZo.Utility.Write(Writer, NumMeshes, BigEndian);
                        DalnoZo.Utility.Write(Writer, NumOldBillboardQuadGroups, BigEndian);
                    }
                    
                    public override long GetLength() {
                        return ( base.GetLength()
                                + 4)
                                + 4
                                + 4
                                ;
                    }
                }
            }
            /// <summary>
            /// A pair of accessors for reading and replacing a uint index. A type implementing it
            /// decides where the index is stored.
            /// </summary>
            public interface IIndexData {
                uint GetIndex();
                void SetIndex(uint Index);
            }
            /// <summary>
            /// A pair of accessors for reading and replacing a string name, mirroring IIndexData
            /// for names.
            /// </summary>
            public interface INamedData {
                string GetName();
                void SetName(string Name);
            }
            /// <summary>
            /// Maps each chunk kind to its numeric identifier as a uint. The members used elsewhere
            /// in this file include Texture, Mesh and OldBillboardQuadGroup in the ChildCount
            /// attributes. Renaming a member leaves its number unchanged, but editing a number
            /// changes which chunk that member matches.
            /// </summary>
            public enum Types : uint {
                /// <summary>
                /// Root has by far the largest value and sits first. The order of members has no
                /// effect, because only each member's assigned number matters.
                /// </summary>
                Root = 4282659664,
                Grid = 4096,
                GridCell = 4097,
                Locator2 = 4099,
                TriggerVolume2 = 4100,
                Spline2 = 4101,
                NAV = 4102,
                IntersectMesh = 4104,
                IntersectMesh2 = 4105,
                BlackMagic = 4133,
                Camera = 8704,
                LightGroup = 9088,
                Texture2 = 13568,
                Image2 = 13584,
                ImageData2 = 13585,
                TextureAnimation = 13600,
                TextureAnimation2 = 13601,
                TextureAnimation3 = 17056,
                Skeleton = 17664,
                SkeletonJoint = 17665,
                SkeletonJointMirrorMap = 17667,
                SkeletonJointBonePreserve = 17668,
                CompositeDrawable = 17682,
                CompositeDrawableSkinList = 17683,
                CompositeDrawablePropList = 17684,
                CompositeDrawableSkin = 17685,
                CompositeDrawableProp = 17686,
                CompositeDrawableEffectList = 17687,
                CompositeDrawableEffect = 17688,
                CompositeDrawableSortOrder = 17689,
                MultiController = 18592,
                MultiControllerTracks = 18593,
                History = 28672,
                ExportInfo = 28720,
                ExportInfoNamedString = 28721,
                ExportInfoNamedInt = 28722,
                PhInertiaMatrix = 49153,
                PhVolume = 49154,
                PhSphere = 49155,
                PhCylinder = 49156,
                PhOBB = 49157,
                PhAABB = 49159,
                PhVector = 49168,
                Ph = 49425,
                Mesh = 65536,
                Skin = 65537,
                OldPrimGroup = 65538,
                BBox = 65539,
                BSphere = 65540,
                PositionList = 65541,
                NormalList = 65542,
                UVList = 65543,
                ColourList = 65544,
                IndexList = 65546,
                MatrixList = 65547,
                WeightList = 65548,
                MatrixPalette = 65549,
                OldOffsetList = 65550,
                PackedNormalList = 65552,
                VertexShader = 65553,
                PrimGroupMemoryImageVertex = 65554,
                PrimGroupMemoryImageIndex = 65555,
                RenderStatus = 65559,
                OldExpressionOffsets = 65560,
                Shader = 69632,
                ShaderTextureParam = 69634,
                ShaderIntParam = 69635,
                ShaderFloatParam = 69636,
                ShaderColourParam = 69637,
                GameAttr = 73728,
                GameAttrIntParam = 73729,
                Light = 77824,
                LightDirection = 77825,
                LightPosition = 77826,
                LightShadow = 77828,
                LightIlluminationType = 77832,
                Locator3 = 81920,
                ParticleSystem = 86016,
                ParticleSystemFactory = 88064,
                ParticleSystem2 = 88065,
                OldBaseEmitter = 88069,
                OldSpriteEmitter = 88070,
                OldParticleAnimation = 88072,
                OldEmitterAnimation = 88073,
                OldGeneratorAnimation = 88074,
                OldParticleInstancingInfo = 88075,
                OldBillboardQuad = 94209,
                OldBillboardQuadGroup = 94210,
                OldBillboardDisplayInfo = 94211,
                OldBillboardPerspectiveInfo = 94212,
                FrontendProject = 98304,
                FrontendScreen = 98305,
                FrontendPage = 98306,
                FrontendLayer = 98307,
                FrontendGroup = 98308,
                FrontendMultiSprite = 98310,
                FrontendMultiText = 98311,
                FrontendPure3dObject = 98312,
                FrontendPolygon = 98313,
                FrontendStringTextBible = 98315,
                FrontendStringHardCoded = 98316,
                FrontendTextBible = 98317,
                FrontendLanguage = 98318,
                FrontendImageResource = 98560,
                FrontendPure3dResource = 98561,
                FrontendTextStyleResource = 98564,
                FrontendTextBibleResource = 98565,
                /// <summary>
                /// Texture is the member named by SetData's ChildCount attribute, so SetData's byte
                /// count refers to chunks with this number.
                /// </summary>
                Texture = 102400,
                Image = 102401,
                ImageData = 102402,
                Sprite = 102405,
                AnimatedObjectFactory = 131072,
                AnimatedObject = 131073,
                AnimatedObjectAnimation = 131074,
                Expression = 135168,
                ExpressionGroup = 135169,
                ExpressionMixer = 135170,
                TextureFont = 139264,
                TextureGlyphList = 139265,
                Scenegraph = 1179904,
                OldScenegraphRoot = 1179905,
                OldScenegraphBranch = 1179906,
                OldScenegraphTransform = 1179907,
                OldScenegraphVisibility = 1179908,
                OldScenegraphDrawable = 1179911,
                OldScenegraphLightGroup = 1179913,
                OldScenegraphSortOrder = 1179914,
                Animation = 1183744,
                AnimationGroup = 1183745,
                AnimationGroupList = 1183746,
                AnimationSize = 1183748,
                AnimationHeader = 1183750,
                AnimationChannelCount = 1183751,
                Float1Channel = 1184000,
                Float2Channel = 1184001,
                Vector1DOFChannel = 1184002,
                Vector2DOFChannel = 1184003,
                Vector3DOFChannel = 1184004,
                QuaternionChannel = 1184005,
                EntityChannel = 1184007,
                BoolChannel = 1184008,
                ColourChannel = 1184009,
                IntChannel = 1184014,
                ChannelInterpolationMode = 1184016,
                CompressedQuaternionChannel = 1184017,
                OldFrameController = 1184256,
                FrameController = 1184257,
                MultiController2 = 1184258,
                MultiControllerTrack = 1184259,
                OldVectorOffsetList = 1184513,
                OldVertexAnimKeyFrame = 1184516,
                Fence2 = 50331648,
                RoadSegment = 50331650,
                Road = 50331651,
                Intersection = 50331652,
                Locator = 50331653,
                TriggerVolume = 50331654,
                Spline = 50331655,
                InstanceList = 50331656,
                RoadDataSegment = 50331657,
                Path = 50331659,
                LocatorMatrix = 50331660,
                SurfaceTypeList = 50331662,
                FollowCameraData = 50331904,
                WalkerCameraData = 50331905,
                Set = 50331920,
                CollisionEffect = 50333184,
                ATC = 50333186,
                BreakableObject = 50335744,
                InstParticleSystem = 50335745,
                StaticEntity = 66060288,
                StaticPhys = 66060289,
                DynaPhys = 66060290,
                Intersect = 66060291,
                Tree = 66060292,
                TreeNode = 66060293,
                TreeNode2 = 66060294,
                Fence = 66060295,
                AnimColl = 66060296,
                InstStatEntity = 66060297,
                InstStatPhys = 66060298,
                WorldSphere = 66060299,
                Anim = 66060300,
                LensFlare = 66060301,
                AnimDynaPhys = 66060302,
                AnimDynaPhysWrapper = 66060303,
                AnimObjWrapper = 66060304,
                CollisionObject = 117506048,
                CollisionVolume = 117506049,
                CollisionSphere = 117506050,
                CollisionCylinder = 117506051,
                CollisionOBB = 117506052,
                CollisionWall = 117506053,
                CollisionAABB = 117506054,
                CollisionVector = 117506055,
                CollisionVolumeOwner = 117506081,
                CollisionVolumeOwnerName = 117506082,
                CollisionObjectAttribute = 117506083,
                PhysicsObject = 117510144,
                PhysicsInertiaMatrix = 117510145,
                PhysicsVector = 117510146,
                PhysicsJoint = 117510176,
                StatePropDataV1 = 134348800,
                StatePropStateDataV1 = 134348801,
                StatePropVisibilitiesData = 134348802,
                StatePropFrameControllerData = 134348803,
                StatePropEventData = 134348804,
                StatePropCallbackData = 134348805,
                /// <summary>
                /// Raw through RenderSession use the small values 1 to 6 and follow the largest
                /// values in the list, another case where the declared order differs from the
                /// numeric order.
                /// </summary>
                Raw = 1,
                RawContainer = 2,
                SpanableEntity = 3,
                SceneLighting = 4,
                RenderSetup = 5,
                RenderSession = 6,
            }
        }
    }
}
