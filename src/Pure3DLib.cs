/*
 * Parses, serializes and sizes the payloads of individual chunks in a binary scene format, with
 * one Data subclass per chunk kind, all nested inside Chunk. Every payload follows one contract:
 * Read pulls fields from a BinaryReader in a fixed order, Write emits the same fields in the same
 * order, and GetLength returns the byte count Write will produce. The three methods must be
 * changed together whenever a field is added or resized. The BigEndian flag is passed to every
 * numeric helper so one class handles both byte orders. Subclasses of NamedData and ChannelData
 * call the base first, so the inherited fields come before their own, and Clone overrides copy
 * lists and arrays so a clone shares none with its source.
 */
using System;
using System.Collections.Generic;
using SharpDX;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using DalnoZo;
using DalnoZo.Radical;
using Microsoft.Win32;
using System.ComponentModel;
using System.Collections;
using System.Windows.Media;

namespace DalnoZo.Radical {
    public static partial class Pure3D {
        public partial class Chunk : ICloneable {
            /// <summary>
            /// Sphere payload: a 12-byte Vector3 centre followed by a 4-byte Single radius, 16
            /// bytes in all, with no header of its own.
            /// </summary>
            public class BSphereData : Data {
                public Vector3 Centre;
                public Single Radius;

                /// <summary>
                /// Centre is read before Radius, and Write keeps that order; swapping one side
                /// alone would put the radius into the centre's first component when a file is read
                /// back.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Centre = Reader.ReadVector3(BigEndian);
                    Radius = Reader.ReadSingle(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Centre, BigEndian);
                    Writer.Write(Radius, BigEndian);
                }

                /// <summary>
                /// 12 for the three singles of the Vector3 plus 4 for the radius gives 16, which
                /// must equal the bytes Write emits.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 12;
                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Base layout for per-frame channels: version, a four-character parameter code, a
            /// frame count and one UInt16 per frame. Subclasses append one value per frame after
            /// this header and size those values with NumFrames.
            /// </summary>
            public class ChannelData : Data {
                public UInt32 Version;
                [Name("Parameter"), FourCC]
                public String Param;
                /// <summary>
                /// The count is derived from Frames and has no setter, so the count written always
                /// matches the number of frames written; the count in the stream only drives the
                /// read loop.
                /// </summary>
                [Name("Number of frames")]
                public UInt32 NumFrames {
                    get {
                        return (UInt32) Frames.Count;
                    }
                }
                public List<UInt16> Frames = new List<UInt16>();

                /// <summary>
                /// Frames is appended to and never cleared, so Read expects a freshly constructed
                /// instance. The count goes into a local because NumFrames cannot be assigned.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Version = Reader.ReadUInt32(BigEndian);
                    Param = Reader.ReadFourCC(BigEndian);
                    UInt32 _NumFrames = Reader.ReadUInt32(BigEndian);

                    for (int i = 0; i < _NumFrames; i++)
                        Frames.Add(Reader.ReadUInt16(BigEndian));
                }

                /// <summary>
                /// The count is taken from the live list, so frames added or removed after reading
                /// are reflected in the header automatically.
                /// </summary>
                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Version, BigEndian);
                    Writer.WriteFourCC(Param, BigEndian);
                    Writer.Write(NumFrames, BigEndian);
                    for (int i = 0; i < NumFrames; i++)
                        Writer.Write(Frames[i], BigEndian);
                }

                /// <summary>
                /// 4 for the version, 4 for the FourCC code and 4 for the count, then 2 per frame;
                /// with 5 frames this gives 12 + 10 = 22. UInt32 times int promotes to Int64 in C#,
                /// so a large frame count does not wrap.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;
                    Length += 4;
                    Length += 4;

                    Length += NumFrames * 2;

                    return Length;
                }

                /// <summary>
                /// MemberwiseClone leaves the clone pointing at the same Frames list, so the list
                /// is replaced with a copy. Subclasses reach this through base.Clone, so their
                /// Frames are copied too before they copy their own value lists.
                /// </summary>
                public override Object Clone() {
                    ChannelData Clone = (ChannelData) base.Clone();
                    Clone.Frames = new List<UInt16>(Clone.Frames);
                    return Clone;
                }
            }

            /// <summary>
            /// Camera payload: the NamedData fields, then a version, four singles (field of view,
            /// aspect ratio, near and far clip) and three vectors for position, look and up.
            /// </summary>
            public class CameraData : NamedData {
                public UInt32 Version;
                [Name("Field of view")]
                public Single FieldOfView;
                [Name("Aspect ratio")]
                public Single AspectRatio;
                [Name("Near clip")]
                public Single NearClip;
                [Name("Far clip")]
                public Single FarClip;
                public Vector3 Position;
                public Vector3 Look;
                public Vector3 Up;

                /// <summary>
                /// base.Read runs first so the inherited fields precede the camera fields; Write
                /// and GetLength follow the same order, and moving the base call in only one of
                /// them would shift every later field.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    Version = Reader.ReadUInt32(BigEndian);
                    FieldOfView = Reader.ReadSingle(BigEndian);
                    AspectRatio = Reader.ReadSingle(BigEndian);
                    NearClip = Reader.ReadSingle(BigEndian);
                    FarClip = Reader.ReadSingle(BigEndian);
                    Position = Reader.ReadVector3(BigEndian);
                    Look = Reader.ReadVector3(BigEndian);
                    Up = Reader.ReadVector3(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    Writer.Write(Version, BigEndian);
                    Writer.Write(FieldOfView, BigEndian);
                    Writer.Write(AspectRatio, BigEndian);
                    Writer.Write(NearClip, BigEndian);
                    Writer.Write(FarClip, BigEndian);
                    Writer.Write(Position, BigEndian);
                    Writer.Write(Look, BigEndian);
                    Writer.Write(Up, BigEndian);
                }

                /// <summary>
                /// Base length plus 5 four-byte values (20) plus 3 twelve-byte vectors (36), so the
                /// payload is always 56 bytes longer than the base part.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += 4;
                    Length += 4;
                    Length += 4;
                    Length += 4;
                    Length += 4;
                    Length += 12;
                    Length += 12;
                    Length += 12;

                    return Length;
                }
            }

            /// <summary>
            /// A single UInt32 kept as read and written back unchanged, 4 bytes.
            /// </summary>
            public class CollisionAABBData : Data {
                public UInt32 Nothing;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Nothing = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Nothing, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Cylinder payload: radius, half length and a 16-bit flag marked Boolean, 4 + 4 + 2 =
            /// 10 bytes. The field named Length is hidden by the parameter and local of the same
            /// name in the methods below.
            /// </summary>
            public class CollisionCylinderData : Data {
                [Name("Radius")]
                public Single CylinderRadius;
                [Name("Half length")]
                public Single Length;
                [Name("Flat end"), Boolean]
                public UInt16 FlatEnd;

                /// <summary>
                /// The Length parameter hides the field, so this.Length is needed to store the half
                /// length; the parameter value itself is not used.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    CylinderRadius = Reader.ReadSingle(BigEndian);
                    this.Length = Reader.ReadSingle(BigEndian);
                    FlatEnd = Reader.ReadUInt16(BigEndian);
                }

                /// <summary>
                /// No parameter is named Length here, so the bare name refers to the half-length
                /// field.
                /// </summary>
                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(CylinderRadius, BigEndian);
                    Writer.Write(Length, BigEndian);
                    Writer.Write(FlatEnd, BigEndian);
                }

                /// <summary>
                /// The local Length hides the field, so this sum counts bytes (4 + 4 + 2 = 10) and
                /// never reads the half length.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;
                    Length += 4;
                    Length += 2;

                    return Length;
                }
            }

            /// <summary>
            /// Box payload holding a single Vector3 of half extents, 12 bytes.
            /// </summary>
            public class CollisionOBBData : Data {
                [Name("Half extents")]
                public Vector3 Length;

                /// <summary>
                /// As in the cylinder, this.Length is required because the parameter named Length
                /// hides the field.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    this.Length = Reader.ReadVector3(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Length, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 12;

                    return Length;
                }
            }

            /// <summary>
            /// Attribute payload that interleaves 2-byte flags with 4-byte values, so reading and
            /// writing must follow the exact sequence; total 2 + 4 + 4×2 + 3×4 = 26 bytes. The
            /// flags are UInt16 values marked Boolean, so any 16-bit value is kept as read.
            /// </summary>
            public class CollisionObjectAttributeData : Data {
                [Name("Static attribute"), Boolean]
                public UInt16 StaticAttribute;
                [Name("Default area")]
                public UInt32 DefaultArea;
                [Name("Can roll"), Boolean]
                public UInt16 CanRoll;
                [Name("Can slide"), Boolean]
                public UInt16 CanSlide;
                [Name("Can spin"), Boolean]
                public UInt16 CanSpin;
                [Name("Can bounce"), Boolean]
                public UInt16 CanBounce;
                [Name("Extra attribute 1")]
                public UInt32 ExtraAttribute1;
                [Name("Extra attribute 2")]
                public UInt32 ExtraAttribute2;
                [Name("Extra attribute 3")]
                public UInt32 ExtraAttribute3;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    StaticAttribute = Reader.ReadUInt16(BigEndian);
                    DefaultArea = Reader.ReadUInt32(BigEndian);
                    CanRoll = Reader.ReadUInt16(BigEndian);
                    CanSlide = Reader.ReadUInt16(BigEndian);
                    CanSpin = Reader.ReadUInt16(BigEndian);
                    CanBounce = Reader.ReadUInt16(BigEndian);
                    ExtraAttribute1 = Reader.ReadUInt32(BigEndian);
                    ExtraAttribute2 = Reader.ReadUInt32(BigEndian);
                    ExtraAttribute3 = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(StaticAttribute, BigEndian);
                    Writer.Write(DefaultArea, BigEndian);
                    Writer.Write(CanRoll, BigEndian);
                    Writer.Write(CanSlide, BigEndian);
                    Writer.Write(CanSpin, BigEndian);
                    Writer.Write(CanBounce, BigEndian);
                    Writer.Write(ExtraAttribute1, BigEndian);
                    Writer.Write(ExtraAttribute2, BigEndian);
                    Writer.Write(ExtraAttribute3, BigEndian);
                }

                /// <summary>
                /// Traced in field order: 2 (static) + 4 (area) + 2 + 2 + 2 + 2 (four flags) + 4 +
                /// 4 + 4 (extras) = 26.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 2;
                    Length += 4;
                    Length += 2;
                    Length += 2;
                    Length += 2;
                    Length += 2;
                    Length += 4;
                    Length += 4;
                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Named payload followed by a version, a material-name string and two counts. Its size
            /// varies with the material name.
            /// </summary>
            public class CollisionObjectData : NamedData {
                public UInt32 Version;
                [Name("Material name")]
                public String MaterialName;
                [Name("Number of sub objects")]
                public UInt32 NumSubObject;
                /// <summary>
                /// The ChildCount attribute ties this count to chunks of type CollisionVolumeOwner
                /// through ChildCountAttribute.Includes; here the value is only stored as read, not
                /// computed from any chunks.
                /// </summary>
                [Name("Number of owners"), ChildCount(Types.CollisionVolumeOwner)]
                public UInt32 NumOwner;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    Version = Reader.ReadUInt32(BigEndian);
                    // Strings go through ReadString and Pure3D.Write with no endianness flag,
                    // unlike the numeric fields, and Pure3D.GetLength sizes them, so all three
                    // must use these paired helpers to agree.
                    MaterialName = ReadString(Reader);
                    NumSubObject = Reader.ReadUInt32(BigEndian);
                    NumOwner = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    Writer.Write(Version, BigEndian);
                    Pure3D.Write(Writer, MaterialName);
                    Writer.Write(NumSubObject, BigEndian);
                    Writer.Write(NumOwner, BigEndian);
                }

                /// <summary>
                /// Base length, 12 fixed bytes for the version and two counts, plus whatever
                /// Pure3D.GetLength reports for MaterialName.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += 4;
                    Length += Pure3D.GetLength(MaterialName);
                    Length += 4;
                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// A single Single radius, 4 bytes.
            /// </summary>
            public class CollisionSphereData : Data {
                [Name("Radius")]
                public Single SphereRadius;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    SphereRadius = Reader.ReadSingle(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(SphereRadius, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// A single Vector3, 12 bytes.
            /// </summary>
            public class CollisionVectorData : Data {
                public Vector3 Vector;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Vector = Reader.ReadVector3(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Vector, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 12;

                    return Length;
                }
            }

            /// <summary>
            /// Three 4-byte fields, 12 bytes in all.
            /// </summary>
            public class CollisionVolumeData : Data {
                [Name("Object reference index")]
                public UInt32 ObjectReferenceIndex;
                /// <summary>
                /// The owner index is read with ReadInt32 and written as Int32, so negative values
                /// survive a round trip unchanged.
                /// </summary>
                [Name("Owner index")]
                public Int32 OwnerIndex;
                /// <summary>
                /// Tagged so ChildCountAttribute.Includes matches chunks of type CollisionVolume
                /// for this count; the stored value is not recomputed here.
                /// </summary>
                [Name("Number of sub volumes"), ChildCount(Types.CollisionVolume)]
                public UInt32 NumSubVolume;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    ObjectReferenceIndex = Reader.ReadUInt32(BigEndian);
                    OwnerIndex = Reader.ReadInt32(BigEndian);
                    NumSubVolume = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(ObjectReferenceIndex, BigEndian);
                    Writer.Write(OwnerIndex, BigEndian);
                    Writer.Write(NumSubVolume, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;
                    Length += 4;
                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// A single 4-byte count tagged for CollisionVolumeOwnerName chunks.
            /// </summary>
            public class CollisionVolumeOwnerData : Data {
                [Name("Number of names"), ChildCount(Types.CollisionVolumeOwnerName)]
                public UInt32 NumNames;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    NumNames = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(NumNames, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Adds no fields of its own: each override defers to NamedData, so the payload and its
            /// size are exactly the base's.
            /// </summary>
            public class CollisionVolumeOwnerNameData : NamedData {
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    return Length;
                }
            }

            /// <summary>
            /// Empty payload: nothing is read or written and the size is 0, so the chunk carries no
            /// data bytes of its own.
            /// </summary>
            public class CollisionWallData : Data {
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    // Nothing
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    // Nothing
                }

                public override Int64 GetLength() {
                    return 0;
                }
            }

            /// <summary>
            /// Adds one 4-byte colour per frame after the channel header, so the size is 12 + 6 per
            /// frame; with 3 frames, 12 + 6 + 12 = 30.
            /// </summary>
            public class ColourChannelData : ChannelData {
                public List<SharpDX.Color> Values = new List<SharpDX.Color>();

                /// <summary>
                /// base.Read fills Frames first, so NumFrames already equals the frame count here
                /// and exactly one colour is read per frame.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    for (int i = 0; i < NumFrames; i++)
                        Values.Add(Reader.ReadColour(BigEndian));
                }

                /// <summary>
                /// Values is indexed by frame, so it must hold at least NumFrames entries or Write
                /// throws ArgumentOutOfRangeException after the header has already been written.
                /// </summary>
                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    for (int i = 0; i < NumFrames; i++)
                        Writer.Write(Values[i], BigEndian);
                }

                /// <summary>
                /// The base length already covers the header and 2 bytes per frame; this adds 4 per
                /// colour, each frame being counted once in each part.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += NumFrames * 4;

                    return Length;
                }

                /// <summary>
                /// base.Clone runs ChannelData.Clone, which has already copied Frames, so only
                /// Values is replaced here.
                /// </summary>
                public override Object Clone() {
                    ColourChannelData Clone = (ColourChannelData) base.Clone();
                    Clone.Values = new List<SharpDX.Color>(Clone.Values);
                    return Clone;
                }
            }

            /// <summary>
            /// Colour list: a 4-byte count followed by 4 bytes per colour, held in an array rather
            /// than a list.
            /// </summary>
            public class ColourListData : Data {
                public SharpDX.Color[] Colours;

                /// <summary>
                /// The count comes from the array, so Colours must be assigned, by Read or
                /// directly, before this property, Write, GetLength or Clone are used, or they
                /// throw NullReferenceException.
                /// </summary>
                [Name("Number of colours")]
                public UInt32 NumColours {
                    get {
                        return (UInt32) Colours.Length;
                    }
                }

                /// <summary>
                /// A new array sized by the stored count replaces any earlier one, so unlike the
                /// channel lists, reading twice does not accumulate.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    UInt32 _NumColours = Reader.ReadUInt32(BigEndian);
                    Colours = new SharpDX.Color[_NumColours];

                    for (UInt32 i = 0; i < _NumColours; i++)
                        Colours[i] = Reader.ReadColour(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(NumColours, BigEndian);
                    for (UInt32 i = 0; i < NumColours; i++)
                        Writer.Write(Colours[i], BigEndian);
                }

                /// <summary>
                /// 4 for the count plus 4 per colour; 10 colours give 44. UInt32 times int becomes
                /// Int64, so the product cannot wrap.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    Length += NumColours * 4;

                    return Length;
                }

                /// <summary>
                /// Array.Clone copies the elements, and SharpDX.Color is a struct, so the clone's
                /// colours are independent values.
                /// </summary>
                public override Object Clone() {
                    ColourListData Clone = (ColourListData) base.Clone();
                    Clone.Colours = (SharpDX.Color[]) Clone.Colours.Clone();
                    return Clone;
                }
            }

            /// <summary>
            /// Named payload followed by one string, the skeleton name, which the attribute marks
            /// as a reference to a Skeleton resource.
            /// </summary>
            public class CompositeDrawableData : NamedData {
                [Name("Skeleton name"), References.ResourceReference2(References.Resources.Skeleton, false)]
                public String SkeletonName;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    SkeletonName = ReadString(Reader);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    Pure3D.Write(Writer, SkeletonName);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += Pure3D.GetLength(SkeletonName);

                    return Length;
                }
            }

            /// <summary>
            /// A single 4-byte count tagged for CompositeDrawableEffect chunks.
            /// </summary>
            public class CompositeDrawableEffectListData : Data {
                [Name("Number of elements"), ChildCount(Types.CompositeDrawableEffect)]
                public UInt32 NumElements;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    NumElements = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(NumElements, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// The reference attribute sits on the class rather than on a field, tying this payload
            /// as a whole to the Drawable resource kind.
            /// </summary>
            [References.ResourceReference2(References.Resources.Drawable, false)]
            public class CompositeDrawablePropData : NamedData {
                /// <summary>
                /// Stored as a full UInt32 and, unlike the collision flags, not marked Boolean.
                /// </summary>
                [Name("Is translucent")]
                public UInt32 IsTranslucent;
                [Name("Skeleton joint ID")]
                public UInt32 SkeletonJointID;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    IsTranslucent = Reader.ReadUInt32(BigEndian);
                    SkeletonJointID = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    Writer.Write(IsTranslucent, BigEndian);
                    Writer.Write(SkeletonJointID, BigEndian);
                }

                /// <summary>
                /// Base length plus 4 + 4 for the two UInt32 fields.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += 4;
                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Skin entry: the NamedData fields followed by one UInt32, with the class tied to the
            /// Skin resource kind.
            /// </summary>
            [References.ResourceReference2(References.Resources.Skin, false)]
            public class CompositeDrawableSkinData : NamedData {
                [Name("Is translucent")]
                public UInt32 IsTranslucent;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    IsTranslucent = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    Writer.Write(IsTranslucent, BigEndian);
                }

                /// <summary>
                /// Base length plus 4 for IsTranslucent.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Reuses the prop layout unchanged: same fields, same Read, Write and GetLength, so
            /// both serialize identically.
            /// </summary>
            public class CompositeDrawableEffectData : CompositeDrawablePropData {}

            /// <summary>
            /// A single 4-byte count tagged for CompositeDrawableProp chunks.
            /// </summary>
            public class CompositeDrawablePropListData : Data {
                [Name("Number of elements"), ChildCount(Types.CompositeDrawableProp)]
                public UInt32 NumElements;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    NumElements = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(NumElements, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// A single 4-byte count tagged for CompositeDrawableSkin chunks.
            /// </summary>
            public class CompositeDrawableSkinListData : Data {
                [Name("Number of elements"), ChildCount(Types.CompositeDrawableSkin)]
                public UInt32 NumElements;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    NumElements = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(NumElements, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// One Single sort value, 4 bytes.
            /// </summary>
            public class CompositeDrawableSortOrderData : Data {
                [Name("Sort order")]
                public Single SortOrder;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    SortOrder = Reader.ReadSingle(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(SortOrder, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;

                    return Length;
                }
            }

            /// <summary>
            /// Adds one 8-byte compressed quaternion per frame after the channel header, so the
            /// size is 12 + 10 per frame; 2 frames give 32.
            /// </summary>
            public class CompressedQuaternionChannelData : ChannelData {
                public List<CompressedQuaternion> Values = new List<CompressedQuaternion>();

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    for (int i = 0; i < NumFrames; i++)
                        Values.Add(Reader.ReadCompressedQuaternion(BigEndian));
                }

                /// <summary>
                /// As with colours, Values must hold at least NumFrames entries or indexing throws
                /// partway through the write.
                /// </summary>
                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    for (int i = 0; i < NumFrames; i++)
                        Writer.Write(Values[i], BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    Length += NumFrames * 8;

                    return Length;
                }

                /// <summary>
                /// Frames is copied by ChannelData.Clone through base.Clone; this copies the
                /// quaternion list.
                /// </summary>
                public override Object Clone() {
                    CompressedQuaternionChannelData Clone = (CompressedQuaternionChannelData) base.Clone();
                    Clone.Values = new List<CompressedQuaternion>(Clone.Values);
                    return Clone;
                }
            }

            /// <summary>
            /// Abstract base for every payload. Read receives the payload byte count from the
            /// caller, Write must emit exactly GetLength bytes, and Clone defaults to a shallow
            /// copy that subclasses holding lists or arrays override.
            /// </summary>
            public abstract class Data : ICloneable {
                /// <summary>
                /// Stores the text passed to its constructor; the other attributes below carry no
                /// data.
                /// </summary>
                public class NameAttribute : Attribute {
                    public String Name;

                    public NameAttribute(String Name) {
                        this.Name = Name;
                    }
                }
                /// <summary>
                /// Marker attributes with no members, so only their presence on a field or class
                /// matters.
                /// </summary>
                public class FourCCAttribute : Attribute {}
                public class DataAttribute : Attribute {}
                public class BooleanAttribute : Attribute {}
                public class NullableAttribute : Attribute {}
                public class HiddenAttribute : Attribute {}
                public class NotColourAttribute : Attribute {}
                public class ReadOnlyAttribute : Attribute {}
                public class HexAttribute : Attribute {}
                /// <summary>
                /// Holds a set of chunk Types, where a null set matches every type.
                /// </summary>
                public class ChildCountAttribute : Attribute {
                    public HashSet<Types> Types;
                    /// <summary>
                    /// Copies the sequence into a HashSet, so duplicates collapse and later changes
                    /// to the caller's collection have no effect; a null argument makes the HashSet
                    /// constructor throw ArgumentNullException.
                    /// </summary>
                    public ChildCountAttribute(IEnumerable<Types> Types) {
                        this.Types = new HashSet<Types>(Types);
                    }
                    public ChildCountAttribute(Types Type)
                        : this(new Types[] { Type }) {}
                    /// <summary>
                    /// Leaves Types null, which Includes treats as matching any type.
                    /// </summary>
                    public ChildCountAttribute() {
                        Types = null;
                    }
                    /// <summary>
                    /// With Types {CollisionVolume}, Includes(CollisionVolume) is true and any
                    /// other type is false; with Types null the result is always true.
                    /// </summary>
                    public Boolean Includes(Types Type) {
                        if (Types == null) return true;
                        return Types.Contains(Type);
                    }
                    /// <summary>
                    /// Tests the chunk only by its Type, so a null chunk throws
                    /// NullReferenceException.
                    /// </summary>
                    public Boolean Includes(Chunk Chunk) {
                        return Includes(Chunk.Type);
                    }
                }

                /// <summary>
                /// Length is the payload size supplied by the caller; most payloads ignore it, and
                /// DataData uses it to decide how many bytes to take.
                /// </summary>
                public abstract void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian);
                public abstract void Write(BinaryWriter Writer, Boolean BigEndian);
                public abstract Int64 GetLength();

                /// <summary>
                /// MemberwiseClone copies fields shallowly, so reference-typed fields stay shared
                /// unless a subclass overrides this.
                /// </summary>
                public virtual Object Clone() {
                    return MemberwiseClone();
                }
            }

            /// <summary>
            /// Raw payload kept as an opaque byte array, so any chunk contents can be carried
            /// through unchanged.
            /// </summary>
            public class DataData : Data {
                [Data]
                public Byte[] Data;

                /// <summary>
                /// The cast to Int32 is needed because ReadBytes takes an int count;
                /// BinaryReader.ReadBytes returns fewer bytes if the stream ends first, and
                /// GetLength then reports that shorter size.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Data = Reader.ReadBytes((Int32) Length);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Data);
                }

                /// <summary>
                /// The size is the array length, so Data must be non-null before this or Write is
                /// called.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += Data.Length;

                    return Length;
                }

                /// <summary>
                /// Copies the byte array so edits to the clone's bytes leave the original
                /// untouched; a null Data throws here.
                /// </summary>
                public override Object Clone() {
                    DataData Clone = (DataData) base.Clone();
                    Clone.Data = (Byte[]) Clone.Data.Clone();
                    return Clone;
                }
            }

            public partial class EntityChannelData : ChannelData {
                /// <summary>
                /// One string per frame, marked as a resource reference; strings carry no
                /// endianness flag.
                /// </summary>
                [ResourceReference]
                public List<String> Values = new List<String>();

                /// <summary>
                /// base.Read fills Frames first, so NumFrames strings are read.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    base.Read(Reader, Length, BigEndian);

                    for (int i = 0; i < NumFrames; i++)
                        Values.Add(ReadString(Reader));
                }

                /// <summary>
                /// Every element of Values is written rather than NumFrames of them, so Values must
                /// hold exactly one string per frame for the output to read back the same.
                /// </summary>
                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    base.Write(Writer, BigEndian);

                    foreach (String Value in Values)
                        Pure3D.Write(Writer, Value);
                }

                /// <summary>
                /// Base length plus the encoded size of each string in Values, summed in the same
                /// order Write emits them.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += base.GetLength();

                    foreach (String Value in Values)
                        Length += Pure3D.GetLength(Value);

                    return Length;
                }

                /// <summary>
                /// Frames is copied by the base clone; strings are immutable, so copying the list
                /// is enough for independence.
                /// </summary>
                public override Object Clone() {
                    EntityChannelData Clone = (EntityChannelData) base.Clone();
                    Clone.Values = new List<String>(Clone.Values);
                    return Clone;
                }
            }

            public partial class BoolChannelData : Data {
                /// <summary>
                /// Derives from Data directly, because StartState sits between the parameter and
                /// the frame count, so the ChannelData header layout does not fit. Layout: version,
                /// FourCC, 16-bit start state, count, then one UInt16 per frame.
                /// </summary>
                public List<UInt16> Frames = new List<UInt16>();

                /// <summary>
                /// As in ChannelData, Frames is appended to without clearing, so a fresh instance
                /// is expected, and the stored count only drives the loop.
                /// </summary>
                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Version = Reader.ReadUInt32(BigEndian);
                    Param = Reader.ReadFourCC(BigEndian);
                    StartState = Reader.ReadUInt16(BigEndian);
                    UInt32 _NumFrames = Reader.ReadUInt32(BigEndian);

                    for (int i = 0; i < _NumFrames; i++)
                        Frames.Add(Reader.ReadUInt16(BigEndian));
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Version, BigEndian);
                    Writer.WriteFourCC(Param, BigEndian);
                    Writer.Write(StartState, BigEndian);
                    Writer.Write(NumFrames, BigEndian);
                    for (int i = 0; i < NumFrames; i++)
                        Writer.Write(Frames[i], BigEndian);
                }

                /// <summary>
                /// 4 + 4 + 2 + 4 = 14 header bytes plus 2 per frame; with 4 frames, 14 + 8 = 22.
                /// </summary>
                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;
                    Length += 4;
                    Length += 2;
                    Length += 4;

                    Length += NumFrames * 2;

                    return Length;
                }

                /// <summary>
                /// Replaces the shared Frames list from MemberwiseClone with a copy.
                /// </summary>
                public override Object Clone() {
                    BoolChannelData Clone = (BoolChannelData) base.Clone();
                    Clone.Frames = new List<UInt16>(Clone.Frames);
                    return Clone;
                }
            }

            /// <summary>
            /// Two UInt32 values, 8 bytes; the interpolation flag is a full 32-bit value marked
            /// Boolean and kept as read.
            /// </summary>
            public class ChannelInterpolationModeData : Data {
                public UInt32 Version;
                [Boolean]
                public UInt32 Interpolate;

                public override void Read(BinaryReader Reader, Int64 Length, Boolean BigEndian) {
                    Version = Reader.ReadUInt32(BigEndian);
                    Interpolate = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, Boolean BigEndian) {
                    Writer.Write(Version, BigEndian);
                    Writer.Write(Interpolate, BigEndian);
                }

                public override Int64 GetLength() {
                    Int64 Length = 0;

                    Length += 4;
                    Length += 4;

                    return Length;
                }
            }
        }
    }
}
