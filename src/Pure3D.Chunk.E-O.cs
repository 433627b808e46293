using System;
using System.Collections.Generic;
using DalnoZo;
using System.IO;
using System.Windows.Forms;

namespace DalnoZo.Radical
{
    /// <summary>
    /// Reads and writes Radical's "Pure3D" model format.
    /// </summary>
    public static partial class Pure3D
    {
        #region Classes
        /// <summary>
        /// A generic chunk in a Pure3D file.
        /// </summary>
        public partial class Chunk : ICloneable
        {
            #region Subclasses
            /// <summary>
            /// Represents a block of channel data for an entity channel.
            /// </summary>
            public partial class EntityChannelData : ChannelData
            {
                /// <summary>
                /// Extends resource search for entity channel.
                /// </summary>
                public class ResourceReferenceAttribute : References.ResourceReferenceAttribute
                {
                    #region Constructors
                    /// <summary>
                    /// Creates a new entity channel resource reference search.
                    /// </summary>
                    public ResourceReferenceAttribute()
                    {
                    }
                    #endregion

                    #region Functions
                    #region GetResource
                    /// <summary>
                    /// Gets the kind of resource this reference is.
                    /// </summary>
                    /// <param name="Data">Data to get resource info on.</param>
                    /// <returns>Resource type, if any.</returns>
                    public override References.Resources? GetResource(Data Data)
                    {
                        if (((EntityChannelData)Data).Param == "TEX")
                            return References.Resources.Texture;
                        return null;
                    }
                    #endregion
                    #region ShouldIgnoreMissing
                    /// <summary>
                    /// Gets whether to ignore this reference if it cannot be found.
                    /// </summary>
                    /// <returns>Should ignore.</returns>
                    public override bool ShouldIgnoreMissing()
                    {
                        return false;
                    }
                    #endregion
                    #endregion
                }
            }
            /// <summary>
            /// Represents a block of channel data for a single-float channel.
            /// </summary>
            public class Float1ChannelData : ChannelData
            {
                #region Fields
                /// <summary>
                /// Float values in this channel.
                /// </summary>
                public List<float> Values = new List<float>();
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    for (uint i = 0; i < NumFrames; i++)
                        Values.Add(Utility.ReadSingle(Reader, BigEndian));
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    for (uint i = 0; i < NumFrames; i++)
                        Utility.Write(Writer, Values[(int)i], BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Gets the length of the chunk's data on disk.
                /// </summary>
                /// <returns>Data length.</returns>
                public override long GetLength()
                {
                    long length = base.GetLength();
                    length += 4 * NumFrames; // Array
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    Float1ChannelData clone = (Float1ChannelData)base.Clone();
                    clone.Values = new List<float>(clone.Values);
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// Represents a block of channel data for a double-float channel.
            /// </summary>
            public class Float2ChannelData : ChannelData
            {
                #region Fields
                /// <summary>
                /// Float values in this channel.
                /// </summary>
                public List<SharpDX.Vector2> Values = new List<SharpDX.Vector2>();
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    for (uint i = 0; i < NumFrames; i++)
                        Values.Add(Utility.ReadVector2(Reader, BigEndian));
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    for (uint i = 0; i < NumFrames; i++)
                        Utility.Write(Writer, Values[(int)i], BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Gets the length of the chunk's data on disk.
                /// </summary>
                /// <returns>Data length.</returns>
                public override long GetLength()
                {
                    long length = base.GetLength();
                    length += 8 * NumFrames; // Array
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    Float2ChannelData clone = (Float2ChannelData)base.Clone();
                    clone.Values = new List<SharpDX.Vector2>(clone.Values);
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing a history of changes.
            /// </summary>
            public class HistoryData : Data
            {
                #region Fields
                /// <summary>
                /// List of messages.
                /// </summary>
                public List<string> History = new List<string>();
                #endregion

                #region Properties
                /// <summary>
                /// Gets or sets the number of lines.
                /// </summary>
                [Name("Number of lines")]
                public ushort NumLines
                {
                    get { return (ushort)History.Count; }
                    set
                    {
                        if (value < History.Count)
                            History.RemoveRange(value, History.Count - value);
                        else if (value > History.Count)
                        {
                            while (History.Count < value)
                                History.Add("");
                        }
                    }
                }
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    ushort NumLines = Utility.ReadUInt16(Reader, BigEndian);
                    for (int i = 0; i < NumLines; i++)
                    {
                        History.Add(ReadString(Reader));
                    }
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, NumLines, BigEndian);
                    for (int i = 0; i < NumLines; i++)
                        Pure3D.Write(Writer, History[i]);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Gets the length of the chunk's data on disk.
                /// </summary>
                /// <returns>Data length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 2; // Number of lines
                    for (int i = 0; i < NumLines; i++)
                    {
                        length += Pure3D.GetLength(History[i]);
                    }
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    HistoryData clone = (HistoryData)base.Clone();
                    clone.History = new List<string>(clone.History);
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// Image data.
            /// </summary>
            public class ImageData : NamedData
            {
                #region Subclasses
                /// <summary>
                /// Types of images supported (mostly).
                /// </summary>
                public enum Formats : uint
                {
                    /// <summary>
                    /// Raw format.
                    /// </summary>
                    Raw = 0,
                    /// <summary>
                    /// Portable Network Graphics (.png).
                    /// </summary>
                    [Name("Portable Network Graphics")]
                    PNG = 1,
                    /// <summary>
                    /// Truevision TGA (.tga).
                    /// </summary>
                    [Name("Truevision TGA")]
                    TGA = 2,
                    /// <summary>
                    /// Windows bitmap (.bmp).
                    /// </summary>
                    BMP = 3,
                    /// <summary>
                    /// Radical proprietary video format (.ipu).
                    /// </summary>
                    IPU = 4,
                    /// <summary>
                    /// S3 DirectX compressed texture format.
                    /// </summary>
                    DXT = 5,
                    /// <summary>
                    /// S3 DirectX compressed texture format (1-bit).
                    /// </summary>
                    DXT1 = 6,
                    /// <summary>
                    /// S3 DirectX compressed texture format (2-bit).
                    /// </summary>
                    DXT2 = 7,
                    /// <summary>
                    /// S3 DirectX compressed texture format (3-bit).
                    /// </summary>
                    DXT3 = 8,
                    /// <summary>
                    /// S3 DirectX compressed texture format (4-bit).
                    /// </summary>
                    DXT4 = 9,
                    /// <summary>
                    /// S3 DirectX compressed texture format (5-bit).
                    /// </summary>
                    DXT5 = 10,
                    /// <summary>
                    /// Sony PlayStation 2 indexed/palettised texture format (4-bit).
                    /// </summary>
                    [Name("PlayStation 2 (4-bit)")]
                    PS24Bit = 11,
                    /// <summary>
                    /// Sony PlayStation 2 indexed/palettised texture format (8-bit).
                    /// </summary>
                    [Name("PlayStation 2 (8-bit)")]
                    PS28Bit = 12,
                    /// <summary>
                    /// Sony PlayStation 2 indexed/palettised texture format (16-bit).
                    /// </summary>
                    [Name("PlayStation 2 (16-bit)")]
                    PS216Bit = 13,
                    /// <summary>
                    /// Sony PlayStation 2 indexed/palettised texture format (32-bit).
                    /// </summary>
                    [Name("PlayStation 2 (32-bit)")]
                    PS232Bit = 14,
                    /// <summary>
                    /// Nintendo GameCube indexed/palettised texture format (4-bit).
                    /// </summary>
                    [Name("GameCube (4-bit)")]
                    GC4Bit = 15,
                    /// <summary>
                    /// Nintendo GameCube indexed/palettised texture format (8-bit).
                    /// </summary>
                    [Name("GameCube (8-bit)")]
                    GC8Bit = 16,
                    /// <summary>
                    /// Nintendo GameCube indexed/palettised texture format (16-bit).
                    /// </summary>
                    [Name("GameCube (16-bit)")]
                    GC16Bit = 17,
                    /// <summary>
                    /// Nintendo GameCube indexed/palettised texture format (32-bit).
                    /// </summary>
                    [Name("GameCube (32-bit)")]
                    GC32Bit = 18,
                    /// <summary>
                    /// Nintendo GameCube proprietary texture format (DXT1).
                    /// </summary>
                    [Name("GameCube (DXT1)")]
                    GCDXT1 = 19,
                    /// <summary>
                    /// Sony PlayStation Portable indexed/palettised texture format (4-bit).
                    /// </summary>
                    [Name("PlayStation Portable (4-bit)")]
                    PSP4Bit = 25,
                    /// <summary>
                    /// Other data.
                    /// </summary>
                    Other = 20,
                    Invalid = 21
                }
                #endregion

                #region Fields
                /// <summary>
                /// Format version.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Image width.
                /// </summary>
                public uint Width;
                /// <summary>
                /// Image height.
                /// </summary>
                public uint Height;
                /// <summary>
                /// Bits per pixel.
                /// </summary>
                [Name("Bits per pixel")]
                public uint Bpp;
                /// <summary>
                /// Indexed/palettised image.
                /// </summary>
                [Name("Palettised")]
                [BooleanAttribute]
                public uint Palettized;
                /// <summary>
                /// Image contains alpha transparency.
                /// </summary>
                [Name("Has alpha")]
                [BooleanAttribute]
                public uint HasAlpha;
                /// <summary>
                /// Format type.
                /// </summary>
                public Formats Format;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    Width = Utility.ReadUInt32(Reader, BigEndian);
                    Height = Utility.ReadUInt32(Reader, BigEndian);
                    Bpp = Utility.ReadUInt32(Reader, BigEndian);
                    Palettized = Utility.ReadUInt32(Reader, BigEndian);
                    HasAlpha = Utility.ReadUInt32(Reader, BigEndian);
                    Format = (Formats)Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, Width, BigEndian);
                    Utility.Write(Writer, Height, BigEndian);
                    Utility.Write(Writer, Bpp, BigEndian);
                    Utility.Write(Writer, Palettized, BigEndian);
                    Utility.Write(Writer, HasAlpha, BigEndian);
                    Utility.Write(Writer, (uint)Format, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += base.GetLength();
                    length += 4; // Version
                    length += 4; // Width
                    length += 4; // Height
                    length += 4; // BPP
                    length += 4; // Palettised
                    length += 4; // Has alpha
                    length += 4; // Format
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// Image data.
            /// </summary>
            public class ImageDataData : Data
            {
                #region Fields
                /// <summary>
                /// Image data.
                /// </summary>
                [Name("Image data")]
                [Data]
                public Byte[] ImageData;
                #endregion

                #region Properties
                /// <summary>
                /// Gets the size of the image data.
                /// </summary>
                [Name("Image data size")]
                public uint ImageDataSize
                {
                    get { return (uint)ImageData.LongLength; }
                }
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    uint ImageDataSize = Utility.ReadUInt32(Reader, BigEndian);
                    ImageData = Reader.ReadBytes((int)ImageDataSize);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, ImageDataSize, BigEndian);
                    Writer.Write(ImageData);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // Data size
                    length += ImageData.Length; // Image data
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    ImageDataData clone = (ImageDataData)base.Clone();
                    clone.ImageData = (Byte[])clone.ImageData.Clone();
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// Chunk containing a list of indices.
            /// </summary>
            public class IndexListData : Data
            {
                #region Fields
                /// <summary>
                /// List of indices.
                /// </summary>
                public uint[] Indices;
                #endregion

                #region Properties
                /// <summary>
                /// Gets the number of indices.
                /// </summary>
                [Name("Number of indices")]
                public uint NumIndices
                {
                    get { return (uint)Indices.LongLength; }
                }
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    uint NumIndices = Utility.ReadUInt32(Reader, BigEndian);
                    Indices = new uint[NumIndices];
                    for (uint k = 0; k < NumIndices; k++)
                        Indices[k] = Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, NumIndices, BigEndian);
                    for (uint k = 0; k < NumIndices; k++)
                        Utility.Write(Writer, Indices[k], BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // NumIndices
                    length += 4 * NumIndices; // Array
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    IndexListData clone = (IndexListData)base.Clone();
                    clone.Indices = (uint[])clone.Indices.Clone();
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A block of channel data for an integer channel.
            /// </summary>
            public class IntChannelData : ChannelData
            {
                #region Fields
                /// <summary>
                /// Values of the channel.
                /// </summary>
                public List<uint> Values = new List<uint>();
                #endregion
                
                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    for (uint i = 0; i < NumFrames; i++)
                        Values.Add(Utility.ReadUInt32(Reader, BigEndian));
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    for (uint i = 0; i < NumFrames; i++)
                        Utility.Write(Writer, Values[(int)i], BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Gets the length of the chunk's data on disk.
                /// </summary>
                /// <returns>Data length.</returns>
                public override long GetLength()
                {
                    long length = base.GetLength();
                    length += 4 * NumFrames; // Array
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    IntChannelData clone = (IntChannelData)base.Clone();
                    clone.Values = new List<uint>(clone.Values);
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing light data.
            /// </summary>
            public class LightData : NamedData
            {
                #region Subclasses
                /// <summary>
                /// Different types of light.
                /// </summary>
                public enum Types : uint
                {
                    /// <summary>
                    /// The ambient light.
                    /// </summary>
                    Ambient,
                    /// <summary>
                    /// A directional light (sun!).
                    /// </summary>
                    Directional = 2
                }
                #endregion

                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Type of light.
                /// </summary>
                public Types Type;
                /// <summary>
                /// Colour of the light.
                /// </summary>
                public SharpDX.Color Colour;
                /// <summary>
                /// Constant element of light falloff equation.
                /// </summary>
                public float Constant;
                /// <summary>
                /// Linear element of light falloff equation.
                /// </summary>
                public float Linear;
                /// <summary>
                /// Squared element of light falloff equation.
                /// </summary>
                public float Squared;
                /// <summary>
                /// Light enabled.
                /// </summary>
                [Boolean]
                public uint Enabled;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    Type = (Types)Utility.ReadUInt32(Reader, BigEndian);
                    Colour = ReadColour(Reader, BigEndian);
                    Constant = Utility.ReadSingle(Reader, BigEndian);
                    Linear = Utility.ReadSingle(Reader, BigEndian);
                    Squared = Utility.ReadSingle(Reader, BigEndian);
                    Enabled = Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, (uint)Type, BigEndian);
                    Pure3D.Write(Writer, Colour, BigEndian);
                    Utility.Write(Writer, Constant, BigEndian);
                    Utility.Write(Writer, Linear, BigEndian);
                    Utility.Write(Writer, Squared, BigEndian);
                    Utility.Write(Writer, Enabled, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += base.GetLength();
                    length += 4; // Version
                    length += 4; // Type
                    length += 4; // Colour
                    length += 4; // Attenuation constant
                    length += 4; // Attenuation linear
                    length += 4; // Attenuation squared
                    length += 4; // Enabled?
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// ADT LightDirection (MAP_DIR)
            /// </summary>
            public class LightDirectionData : Data
            {
                #region Fields
                /// <summary>
                /// Direction of the light.
                /// </summary>
                public SharpDX.Vector3 Direction;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Direction = Utility.ReadVector3(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Direction, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 12; // Direction
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing a list of lights.
            /// </summary>
            public class LightGroupData : NamedData
            {
                #region Fields
                /// <summary>
                /// List of light names.
                /// </summary>
                [References.ResourceReference2(References.Resources.Light, false)]
                public string[] Lights;
                #endregion

                #region Properties
                /// <summary>
                /// Gets the number of lights.
                /// </summary>
                [Name("Number of lights")]
                public uint NumLights
                {
                    get { return (uint)Lights.Length; }
                }
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    uint NumLights = Utility.ReadUInt32(Reader, BigEndian);
                    Lights = new string[NumLights];
                    for (uint i = 0; i < NumLights; i++)
                    {
                        Lights[i] = ReadString(Reader);
                    }
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Utility.Write(Writer, NumLights, BigEndian);
                    for (uint i = 0; i < NumLights; i++)
                        Pure3D.Write(Writer, Lights[i]);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += base.GetLength();
                    length += 4;
                    for (uint i = 0; i < NumLights; i++)
                    {
                        length += Pure3D.GetLength(Lights[i]);
                    }
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    LightGroupData clone = (LightGroupData)base.Clone();
                    clone.Lights = (string[])clone.Lights.Clone();
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// ADT LightPosition (MAP_POS)
            /// </summary>
            public class LightPositionData : Data
            {
                #region Fields
                /// <summary>
                /// Position of the light.
                /// </summary>
                public SharpDX.Vector3 Position;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Position = Utility.ReadVector3(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Position, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 12; // Position
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// ADT LightShadow (MAP_SHD)
            /// </summary>
            public class LightShadowData : Data
            {
                #region Fields
                /// <summary>
                /// The light casts shadows.
                /// </summary>
                [Boolean]
                public uint Shadow;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Shadow = Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Shadow, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // Shadow
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing mesh data.
            /// </summary>
            public class MeshData : NamedData
            {
                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Number of primitive groups.
                /// </summary>
                [Name("Number of primitive groups")]
                [ChildCountAttribute(Types.OldPrimGroup)]
                public uint NumPrimGroups;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    NumPrimGroups = Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, NumPrimGroups, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += base.GetLength();
                    length += 4; // Version
                    length += 4; // Num primitive groups
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing multicontroller metadata.
            /// </summary>
            public class MultiControllerData : NamedData
            {
                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Time length of the controller.
                /// </summary>
                public float Length;
                /// <summary>
                /// Frame rate of the controller.
                /// </summary>
                [Name("Frame rate")]
                public float Framerate;
                /// <summary>
                /// Number of tracks in the controller.
                /// </summary>
                [Name("Number of tracks")]
                public uint NumTracks;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    this.Length = Utility.ReadSingle(Reader, BigEndian);
                    Framerate = Utility.ReadSingle(Reader, BigEndian);
                    NumTracks = Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, Length, BigEndian);
                    Utility.Write(Writer, Framerate, BigEndian);
                    Utility.Write(Writer, NumTracks, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += base.GetLength();
                    length += 4; // Version
                    length += 4; // Length
                    length += 4; // Framerate
                    length += 4; // Number of controller tracks
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing the child tracks of a multicontroller.
            /// </summary>
            public class MultiControllerTracksData : Data
            {
                #region Subclasses
                /// <summary>
                /// Represents a track entry in a multicontroller tracks chunk.
                /// </summary>
                public class Track
                {
                    /// <summary>
                    /// Start time.
                    /// </summary>
                    [Name("Start time")]
                    public float StartTime;
                    /// <summary>
                    /// End time.
                    /// </summary>
                    [Name("End time")]
                    public float EndTime;
                    /// <summary>
                    /// Scale.
                    /// </summary>
                    public float Scale;
                    /// <summary>
                    /// Name of the track.
                    /// </summary>
                    public string Name;

                    #region Functions
                    #region Read
                    /// <summary>
                    /// Reads data from a binary reader.
                    /// </summary>
                    /// <param name="Reader">Binary reader to read from.</param>
                    /// <param name="BigEndian">Whether the data is big-endian.</param>
                    public void Read(BinaryReader Reader, bool BigEndian)
                    {
                        Name = ReadString(Reader);
                        StartTime = Utility.ReadSingle(Reader, BigEndian);
                        EndTime = Utility.ReadSingle(Reader, BigEndian);
                        Scale = Utility.ReadSingle(Reader, BigEndian);
                    }
                    #endregion
                    #region Write
                    /// <summary>
                    /// Writes data to a binary writer.
                    /// </summary>
                    /// <param name="Writer">Binary writer to write to.</param>
                    /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                    public void Write(BinaryWriter Writer, bool BigEndian)
                    {
                        Pure3D.Write(Writer, Name);
                        Utility.Write(Writer, StartTime, BigEndian);
                        Utility.Write(Writer, EndTime, BigEndian);
                        Utility.Write(Writer, Scale, BigEndian);
                    }
                    #endregion
                    #region GetLength
                    /// <summary>
                    /// Gets the length in bytes.
                    /// </summary>
                    /// <returns>Length.</returns>
                    public long GetLength()
                    {
                        long length = 0;
                        length += Pure3D.GetLength(Name);
                        length += 4; // Start
                        length += 4; // End
                        length += 4; // Scale
                        return length;
                    }
                    #endregion
                    #endregion
                }
                #endregion

                #region Fields
                /// <summary>
                /// List of controller tracks.
                /// </summary>
                public List<Track> Tracks = new List<Track>();
                #endregion

                #region Properties
                /// <summary>
                /// Gets the number of controller tracks.
                /// </summary>
                public uint NumTracks
                {
                    get { return (uint)Tracks.Count; }
                }
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    uint NumTracks = Utility.ReadUInt32(Reader, BigEndian);
                    for (int i = 0; i < NumTracks; i++)
                    {
                        Track track = new Track();
                        track.Read(Reader, BigEndian);
                        Tracks.Add(track);
                    }
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, NumTracks, BigEndian);
                    foreach (Track track in Tracks)
                    {
                        track.Write(Writer, BigEndian);
                    }
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // Number of tracks
                    foreach (Track track in Tracks)
                    {
                        length += track.GetLength();
                    }
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk with a name.
            /// </summary>
            public class NamedData : Data, INamedData
            {
                #region Fields
                /// <summary>
                /// Name of this chunk.
                /// </summary>
                public string Name;
                #endregion

                #region Functions
                #region GetName
                /// <summary>
                /// Gets the name of this chunk.
                /// </summary>
                /// <returns>Chunk name.</returns>
                public string GetName()
                {
                    return Name;
                }
                #endregion
                #region SetName
                /// <summary>
                /// Sets the name of this chunk.
                /// </summary>
                /// <param name="Name">New chunk name.</param>
                public void SetName(string Name)
                {
                    this.Name = Name;
                }
                #endregion
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Name = ReadString(Reader);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Pure3D.Write(Writer, Name);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += Pure3D.GetLength(Name);
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk with a name and data.
            /// </summary>
            public class NamedDataData : NamedData
            {
                #region Fields
                /// <summary>
                /// The unknown data inside this chunk.
                /// </summary>
                [Data]
                public Byte[] Data;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    long p = Reader.BaseStream.Position;

                    base.Read(Reader, Length, BigEndian);
                    Data = Reader.ReadBytes((int)(Length - (Reader.BaseStream.Position - p)));
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(Data);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += base.GetLength();
                    length += Data.Length; // Unknown data
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    NamedDataData clone = (NamedDataData)base.Clone();
                    clone.Data = (Byte[])clone.Data.Clone();
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing a list of normals.
            /// </summary>
            public class NormalListData : Data
            {
                #region Fields
                /// <summary>
                /// List of normals.
                /// </summary>
                public SharpDX.Vector3[] Normals;
                #endregion

                #region Properties
                /// <summary>
                /// Gets the number of normals.
                /// </summary>
                [Name("Number of normals")]
                public uint NumNormals
                {
                    get { return (uint)Normals.LongLength; }
                }
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    uint NumNormals = Utility.ReadUInt32(Reader, BigEndian);
                    Normals = new SharpDX.Vector3[NumNormals];
                    for (uint k = 0; k < NumNormals; k++)
                        Normals[k] = Utility.ReadVector3(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, NumNormals, BigEndian);
                    for (uint k = 0; k < NumNormals; k++)
                        Utility.Write(Writer, Normals[k], BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // NumNormals
                    length += 3 * 4 * NumNormals; // Normals
                    return length;
                }
                #endregion
                #region Clone
                /// <summary>
                /// Clones this instance.
                /// </summary>
                /// <returns>A clone of this instance.</returns>
                public override object Clone()
                {
                    NormalListData clone = (NormalListData)base.Clone();
                    clone.Normals = (SharpDX.Vector3[])clone.Normals.Clone();
                    return clone;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// Describes how old billboard is displayed.
            /// </summary>
            public class OldBillboardDisplayInfoData : Data
            {
                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Rotation of the quad.
                /// </summary>
                public SharpDX.Quaternion Rotation;
                /// <summary>
                /// How to cut out of the quad.
                /// </summary>
                [Name("Cut off mode")]
                [FourCC]
                public string CutOffMode;
                /// <summary>
                /// UV range of each edge.
                /// </summary>
                [Name("UV offset range")]
                public SharpDX.Vector2 UVOffsetRange;
                /// <summary>
                /// Range in source texture.
                /// </summary>
                [Name("Source range")]
                public float SourceRange;
                [Name("Edge range")]
                public float EdgeRange;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    Rotation = Utility.ReadQuaternion(Reader, BigEndian);
                    CutOffMode = Utility.ReadFourCC(Reader, BigEndian);
                    UVOffsetRange = Utility.ReadVector2(Reader, BigEndian);
                    SourceRange = Utility.ReadSingle(Reader, BigEndian);
                    EdgeRange = Utility.ReadSingle(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, Rotation, BigEndian);
                    Utility.WriteFourCC(Writer, CutOffMode, BigEndian);
                    Utility.Write(Writer, UVOffsetRange, BigEndian);
                    Utility.Write(Writer, SourceRange, BigEndian);
                    Utility.Write(Writer, EdgeRange, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // Version
                    length += 16; // Rotation
                    length += 4; // Cut-off mode
                    length += 8; // UV offset range
                    length += 4; // Source range
                    length += 4; // Edge range
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// Whether old billboard should have perspective.
            /// </summary>
            public class OldBillboardPerspectiveInfoData : Data
            {
                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Whether the billboard has perspective.
                /// </summary>
                [Boolean]
                public uint Perspective;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    Perspective = Utility.ReadUInt32(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, Perspective, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // Version
                    length += 4; // Perspective
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A single old billboard quad.
            /// </summary>
            public class OldBillboardQuadData : NamedData
            {
                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Billboard mode.
                /// </summary>
                [Name("Billboard mode")]
                [FourCC]
                public string BillboardMode;
                /// <summary>
                /// Translation.
                /// </summary>
                public SharpDX.Vector3 Translation;
                /// <summary>
                /// Colour.
                /// </summary>
                public SharpDX.Color Colour;
                /// <summary>
                /// UV1.
                /// </summary>
                [Name("UV 1")]
                public SharpDX.Vector2 Uv0;
                /// <summary>
                /// UV2.
                /// </summary>
                [Name("UV 2")]
                public SharpDX.Vector2 Uv1;
                /// <summary>
                /// UV3.
                /// </summary>
                [Name("UV 3")]
                public SharpDX.Vector2 Uv2;
                /// <summary>
                /// UV4.
                /// </summary>
                [Name("UV 4")]
                public SharpDX.Vector2 Uv3;
                /// <summary>
                /// Width.
                /// </summary>
                public float Width;
                /// <summary>
                /// Height.
                /// </summary>
                public float Height;
                /// <summary>
                /// Distance.
                /// </summary>
                public float Distance;
                /// <summary>
                /// UV offset.
                /// </summary>
                [Name("UV offset")]
                public SharpDX.Vector2 UVOffset;
                #endregion

                #region Functions
                #region Read
                /// <summary>
                /// Reads data from a BinaryReader.
                /// </summary>
                /// <param name="Reader">BinaryReader to read from.</param>
                /// <param name="Length">Length of the chunk being read.</param>
                /// <param name="BigEndian">Whether the stream is big-endian.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    base.Read(Reader, Length, BigEndian);
                    BillboardMode = Utility.ReadFourCC(Reader, BigEndian);
                    Translation = Utility.ReadVector3(Reader, BigEndian);
                    Colour = ReadColour(Reader, BigEndian);
                    Uv0 = Utility.ReadVector2(Reader, BigEndian);
                    Uv1 = Utility.ReadVector2(Reader, BigEndian);
                    Uv2 = Utility.ReadVector2(Reader, BigEndian);
                    Uv3 = Utility.ReadVector2(Reader, BigEndian);
                    Width = Utility.ReadSingle(Reader, BigEndian);
                    Height = Utility.ReadSingle(Reader, BigEndian);
                    Distance = Utility.ReadSingle(Reader, BigEndian);
                    UVOffset = Utility.ReadVector2(Reader, BigEndian);
                }
                #endregion
                #region Write
                /// <summary>
                /// Writes data to a BinaryWriter.
                /// </summary>
                /// <param name="Writer">BinaryWriter to write to.</param>
                /// <param name="BigEndian">Whether to write in big-endian mode.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Version, BigEndian);
                    base.Write(Writer, BigEndian);
                    Utility.WriteFourCC(Writer, BillboardMode, BigEndian);
                    Utility.Write(Writer, Translation, BigEndian);
                    Pure3D.Write(Writer, Colour, BigEndian);
                    Utility.Write(Writer, Uv0, BigEndian);
                    Utility.Write(Writer, Uv1, BigEndian);
                    Utility.Write(Writer, Uv2, BigEndian);
                    Utility.Write(Writer, Uv3, BigEndian);
                    Utility.Write(Writer, Width, BigEndian);
                    Utility.Write(Writer, Height, BigEndian);
                    Utility.Write(Writer, Distance, BigEndian);
                    Utility.Write(Writer, UVOffset, BigEndian);
                }
                #endregion
                #region GetLength
                /// <summary>
                /// Calculates the length of the data in this chunk.
                /// </summary>
                /// <returns>Length.</returns>
                public override long GetLength()
                {
                    long length = 0;
                    length += 4; // Version
                    length += base.GetLength();
                    length += 4; // Billboard mode
                    length += 12; // Translation
                    length += 4; // Colour
                    length += 8; // UV0
                    length += 8; // UV1
                    length += 8; // UV2
                    length += 8; // UV3
                    length += 4; // Width
                    length += 4; // Height
                    length += 4; // Distance
                    length += 8; // UV Offset
                    return length;
                }
                #endregion
                #endregion
            }
            /// <summary>
            /// A chunk containing a group of old billboard quads.
            /// </summary>
            public partial class OldBillboardQuadGroupData : NamedData
            {
                #region Fields
                /// <summary>
                /// Version of the chunk.
                /// </summary>
                public uint Version;
                /// <summary>
                /// Shader name.
                /// </summary>
                [References.ResourceReference2(References.Resources.Shader, false)]
                public string Shader;
                /// <summary>
                /// Z-test enabled.
                /// </summary>
                [Name("Z test")]
                [Boolean]
                public uint ZTest;
                /// <summary>
                /// Z-writes enabled.
                /// </summary>
                [Name("Z write")]
                [Boolean]
                public uint ZWrite;
                /// <summary>
                /// Fog enabled.
                /// </summary>
                [Boolean]
                public uint Fog;
                /// <summary>
                /// Child quads.
                /// </summary>
                [Name("Number of quads")]
                [ChildCount(Types.OldBillboardQuad)]
                public uint NumQuads;
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
