/*
 * Reads and writes the binary pieces of a Pure3D file: compressed quaternions, colours,
 * length-prefixed padded ASCII strings and a tree of chunks. Each chunk starts with a 12-byte
 * header (type, header-plus-data length, total length including children), then its payload, then
 * child chunks nested inside the total length. Reading goes chunk by chunk, with each child
 * bounded by its parent's end position. Writing recomputes both lengths from the payload and the
 * children, so the tree can be edited before it is saved. Every multi-byte value goes through
 * Utility with an explicit endianness flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using DalnoZo;
using System.Windows.Forms;
using SharpDX;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        /// <summary>
        /// Pad multiple for string bytes; 0 turns padding off, and 4 takes a bitmask fast path in
        /// PadStringLength.
        /// </summary>
        static long StringAlignment = 4;

        /// <summary>
        /// Components go out in W, X, Y, Z order, the same order ReadCompressedQuaternion reads
        /// them.
        /// </summary>
        public static void Write(BinaryWriter Writer, CompressedQuaternion Value, bool BigEndian)
        {
            Utility.Write(Writer, Value.W, BigEndian);
            Utility.Write(Writer, Value.X, BigEndian);
            Utility.Write(Writer, Value.Y, BigEndian);
            Utility.Write(Writer, Value.Z, BigEndian);
        }

        public static CompressedQuaternion ReadCompressedQuaternion(BinaryReader Reader, bool BigEndian)
        {
            var w = Utility.ReadInt16(Reader, BigEndian);
            var x = Utility.ReadInt16(Reader, BigEndian);
            var y = Utility.ReadInt16(Reader, BigEndian);
            var z = Utility.ReadInt16(Reader, BigEndian);
            // The constructor takes W last, even though it was read first from the stream.
            return new CompressedQuaternion(x, y, z, w);
        }

        /// <summary>
        /// Big-endian stores ARGB and little-endian stores BGRA, which is the same 32-bit ARGB
        /// value in each byte order.
        /// </summary>
        public static void Write(BinaryWriter Writer, Color Value, bool BigEndian)
        {
            if (BigEndian)
            {
                Writer.Write(Value.A);
                Writer.Write(Value.R);
                Writer.Write(Value.G);
                Writer.Write(Value.B);
            }
            else
            {
                Writer.Write(Value.B);
                Writer.Write(Value.G);
                Writer.Write(Value.R);
                Writer.Write(Value.A);
            }
        }

        public static Color ReadColour(BinaryReader Reader, bool BigEndian)
        {
            byte r, g, b, a;
            if (BigEndian)
            {
                a = Reader.ReadByte();
                r = Reader.ReadByte();
                g = Reader.ReadByte();
                b = Reader.ReadByte();
            }
            else
            {
                b = Reader.ReadByte();
                g = Reader.ReadByte();
                r = Reader.ReadByte();
                a = Reader.ReadByte();
            }
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Rounds a byte count up to the next multiple of StringAlignment, for example 5 becomes 8,
        /// 8 stays 8 and 0 stays 0.
        /// </summary>
        static long PadStringLength(long Length)
        {
            if (StringAlignment == 4)
            {
                Length = (Length + 3) & ~3;
            }
            else if (StringAlignment != 0)
            {
                Length += Utility.GetAlignSize(Length, StringAlignment);
            }
            return Length;
        }

        /// <summary>
        /// Writes one length byte holding the padded size, then the ASCII bytes followed by zero
        /// padding from the fresh array.
        /// </summary>
        public static void Write(BinaryWriter Writer, string String)
        {
            var BytesNonPad = System.Text.Encoding.ASCII.GetBytes(String);
            // A 5-character name gives an 8-byte array: five characters and three zero bytes.
            var Bytes = new byte[PadStringLength(BytesNonPad.Length)];
            BytesNonPad.CopyTo(Bytes, 0);
            Writer.Write((byte)Bytes.Length);
            Writer.Write(Bytes);
        }

        /// <summary>
        /// The length byte counts padding as well, so the reader consumes the whole padded field
        /// and stops the text at the first zero.
        /// </summary>
        public static string ReadString(BinaryReader Reader)
        {
            var Length = Reader.ReadByte();
            return Utility.ReadZeroTerminatedASCIIString(Reader, Length);
        }

        /// <summary>
        /// Counts the bytes Write produces for the same string: one length byte plus the padded
        /// text, for example 1 + 8 = 9 for 5 characters.
        /// </summary>
        public static long GetLength(string String)
        {
            return sizeof(byte) + PadStringLength(System.Text.Encoding.ASCII.GetByteCount(String));
        }

        public partial class Chunk : ICloneable
        {
            public File File;

            public Types Type;
            public Data Data2;

            public Chunk Parent;

            public List<Chunk> Children = new List<Chunk>();

            /// <summary>
            /// Never returns null: an undefined value such as 0x1234 is shown as "Unknown 1234".
            /// </summary>
            public static string GetTypeName2(Types Type)
            {
                return GetTypeName(Type) ?? ("Unknown " + ((uint)Type).ToString("X"));
            }

            public static string GetTypeName(Types Type)
            {
                return Enum.IsDefined(typeof(Types), Type) ? Type.ToString() : null;
            }

            public bool IsResourceAvailable(References.Resources Resource)
            {
                return References.IsResource(Resource, Type);
            }

            /// <summary>
            /// Stream offset of this chunk's header. It is set only when the chunk is parsed, and
            /// ReadChildren uses it to find the chunk's end.
            /// </summary>
            public long StartPosition;

            public Chunk(File File, Types Type, Data Data, Chunk Parent)
            {
                this.File = File;

                this.Type = Type;
                this.Data2 = Data;

                this.Parent = Parent;
            }

            /// <summary>
            /// Builds a detached chunk with no owning file or parent, for example before it is
            /// added to a Children list.
            /// </summary>
            public Chunk(Types Type, Data Data) : this(null, Type, Data, null)
            {
            }

            /// <summary>
            /// Prim group data takes priority because its shader name is used as the name.
            /// </summary>
            public string GetName()
            {
                var PrimGroupData = Data2 as OldPrimGroupData;
                if (PrimGroupData != null) return PrimGroupData.ShaderName;

                var NamedData = Data2 as INamedData;
                if (NamedData != null) return NamedData.GetName();

                return null;
            }

            /// <summary>
            /// Gives a label such as "\"name\" (TypeName)". Shader parameters are labelled by their
            /// parameter instead of a name.
            /// </summary>
            public override string ToString()
            {
                string s = GetTypeName2(Type);

                var LocatorInfo = Data2 as TheSimpsonsHitAndRun.LocatorData;
                if (LocatorInfo != null) s += " type " + LocatorInfo.Type.ToString();

                var Param = Data2 as ShaderParamData;
                if (Param != null) return "\"" + Param.Param + "\" (" + s + ")";

                var Name = GetName();
                if (Name != null) return "\"" + Name + "\" (" + s + ")";

                return s;
            }


            /// <summary>
            /// The public entry point always reads little-endian.
            /// </summary>
            public Chunk(File File, BinaryReader Reader, long ParentEndPosition, Chunk Parent) : this(File, Reader, false, ParentEndPosition, Parent)
            {
            }

            /// <summary>
            /// Parses the header, then the payload, then children until the end given by the total
            /// length. If the stream position disagrees with the header lengths, it asserts and
            /// seeks to the expected position so the siblings still line up.
            /// </summary>
            private Chunk(File File, BinaryReader Reader, bool BigEndian, long ParentEndPosition, Chunk Parent)
            {
                this.File = File;

                this.StartPosition = Reader.BaseStream.Position;

                this.Type = (Types)Utility.ReadUInt32(Reader, BigEndian);

                var DataLength = Utility.ReadUInt32(Reader, BigEndian);
                // The lengths include the 12 header bytes, so any smaller value cannot be a valid
                // header.
                Trace.Assert(DataLength >= 12);

                var Length = Utility.ReadUInt32(Reader, BigEndian);
                Trace.Assert(DataLength <= Length);

                var EndPosition = StartPosition + Length;
                // A child must not run past the end of its parent.
                Trace.Assert(EndPosition <= ParentEndPosition);

                // Payload size without the header, for example DataLength 52 leaves 40 bytes for
                // Data2.Read.
                long DataLen = DataLength - 12;

                Data2 = CreateData(Type);
                // Parent is assigned before Data2.Read, so it is already set while the payload is
                // read.
                this.Parent = Parent;
                Data2.Read(Reader, DataLen, BigEndian);
				
				// We have to skip reading the unknown bytes of a Hit and Run physics object if it is contained in an instance static physics prop to avoid parsing errors.
				if (Type != Types.PhysicsObject || Parent.Type != Types.InstStatPhys || DataLength != Length)
				{
					if (Reader.BaseStream.Position != StartPosition + DataLength)
					{
						Trace.Assert(false);
						Reader.BaseStream.Seek(StartPosition + DataLength, SeekOrigin.Begin);
					}
				}
				
				
                // The children are bounded by this chunk's EndPosition.
                ReadChildren(Reader, Length, EndPosition, BigEndian);

                if (Reader.BaseStream.Position != EndPosition)
                {
                    Trace.Assert(false);
                    Reader.BaseStream.Seek(EndPosition, SeekOrigin.Begin);
                }
            }

            /// <summary>
            /// Passes this chunk's type down so that a physics object inside an instance static
            /// physics chunk writes its special header.
            /// </summary>
            internal void WriteChildren(BinaryWriter Writer, bool BigEndian)
            {
                foreach (var Child in Children)
                {
                    Child.Write(Writer, BigEndian, Type);
                }
            }

            /// <summary>
            /// The loop stops once the position reaches StartPosition + Length. Each new child
            /// reads its own header and children, which moves the position forward.
            /// </summary>
            internal void ReadChildren(BinaryReader Reader, long Length, long ParentEndPosition, bool BigEndian)
            {
                while (Reader.BaseStream.Position < StartPosition + Length)
                {
                    var Chunk = new Chunk(File, Reader, BigEndian, ParentEndPosition, this);
                    Children.Add(Chunk);
                }
            }

            /// <summary>
            /// ParentType is only needed for the physics-object case. Top-level calls can leave it
            /// null.
            /// </summary>
            public void Write(BinaryWriter Writer, bool BigEndian, Types? ParentType = null)
            {
                Utility.Write(Writer, (uint)Type, BigEndian);
                //If physics object is a child of instance static physics, total length and data length is total len.
                if (Type == Types.PhysicsObject && ParentType == Types.InstStatPhys)
                {
                    // For example, 12 header bytes, 40 payload bytes and 100 bytes of children
                    // give 152 in both fields, the equal-length case the reader checks for.
                    long TotalLength = GetLength();
                    Utility.Write(Writer, (uint)TotalLength, BigEndian);
                    Utility.Write(Writer, (uint)TotalLength, BigEndian);

                }
                else
                {
                    long DataLength = GetDataLength();
                    Utility.Write(Writer, (uint)DataLength, BigEndian);

                    // This recurses through every descendant, so each Write call measures its
                    // subtree again.
                    long ChildrenLength = GetChildrenLength();

                    long Length = DataLength + ChildrenLength;
                    Utility.Write(Writer, (uint)Length, BigEndian);
                }
                if (Data2 != null)
                {
                    Data2.Write(Writer, BigEndian);
                }

                WriteChildren(Writer, BigEndian);
            }

            /// <summary>
            /// Includes the 12-byte header, matching the DataLength field in the stream.
            /// </summary>
            public long GetDataLength()
            {
                long DataLength = 0;
                DataLength += 4; //Type
                DataLength += 4; //DataLength
                DataLength += 4; //Length
                if (Data2 != null)
                {
                    DataLength += Data2.GetLength();
                }
                return DataLength;
            }

            public long GetChildrenLength()
            {
                long ChildrenLength = 0;
                foreach (var Child in Children)
                {
                    ChildrenLength += Child.GetLength();
                }
                return ChildrenLength;
            }

            /// <summary>
            /// Header, payload and all descendants, matching the Length field in the stream.
            /// </summary>
            public long GetLength()
            {
                long Length = 0;
                Length += GetDataLength();
                Length += GetChildrenLength();
                return Length;
            }

            /// <summary>
            /// Deep copy: the payload and every child are cloned recursively and attached to the
            /// given file. The new chunk and each cloned child get a null Parent.
            /// </summary>
            public Chunk Clone(File File)
            {
                var Chunk = new Chunk(File, Type, (Data)this.Data2.Clone(), null);
                // Children are added one at a time, so setting the capacity first avoids growing
                // the list along the way.
                Chunk.Children.Capacity = Children.Count;
                foreach (var Child in Children)
                {
                    var ChildClone = Child.Clone(File);
                    Chunk.Children.Add(ChildClone);
                }
                return Chunk;
            }

            /// <summary>
            /// ICloneable version: keeps the same owning file.
            /// </summary>
            public object Clone()
            {
                return Clone(File);
            }
        }
    }
}
