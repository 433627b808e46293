/*
 * Reads, writes, sizes and clones chunk payloads for locators, locator matrices, paths and roads.
 * LocatorData.Read takes a type number and a payload size in 32-bit words, and CreateData picks a
 * Data subclass for that type. That object parses its own fields, and the stream is then checked
 * against where the size said the payload should end. Write and GetLength ask the same object for
 * its word count, so the size written always matches what follows it. Shared helpers move data in
 * 4-byte words, reversing each word's bytes when BigEndian is set, and size strings as
 * zero-terminated ASCII padded to whole words.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using DalnoZo;
using DalnoZo.Radical;
using SharpDX;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public partial class Chunk : ICloneable
        {
            public static partial class TheSimpsonsHitAndRun
            {
                public partial class LocatorData : NamedData
                {
                    /// <summary>
                    /// Base for locator payloads: the Length given to Read and the value returned
                    /// by GetLength are counts of 32-bit words, not bytes. Each subclass must write
                    /// exactly GetLength words, because the enclosing LocatorData writes that count
                    /// ahead of the payload.
                    /// </summary>
                    public abstract class Data : ICloneable
                    {
                        public abstract void Read( BinaryReader Reader, long Length, bool BigEndian );

                        public abstract void Write( BinaryWriter Writer, bool BigEndian );

                        public abstract long GetLength();

                        /// <summary>
                        /// MemberwiseClone is a shallow copy, so subclasses holding arrays override
                        /// this and copy the array themselves; otherwise the clone and the original
                        /// would share and mutate the same buffer.
                        /// </summary>
                        public virtual object Clone()
                        {
                            return MemberwiseClone();
                        }
                    }

                    /// <summary>
                    /// Keeps a payload as raw bytes so it can be written back unchanged; the byte
                    /// array is always a whole number of words when it comes from Read.
                    /// </summary>
                    public class DataData : Data
                    {
                        [Pure3D.Chunk.Data.DataAttribute]
                        public byte[] Data;

                        public override void Read(System.IO.BinaryReader Reader, long Length, bool BigEndian)
                        {
                            // Reads Length words, Length * 4 bytes, with each word byte-reversed
                            // on big-endian input, so the buffer is stored in little-endian word
                            // order.
                            this.Data = ReadBytes(Reader, Length, BigEndian);
                        }

                        public override void Write(System.IO.BinaryWriter Writer, bool BigEndian)
                        {
                            // The Write helper reverses each word again for big-endian output,
                            // restoring the original on-disk order.
                            LocatorData.Write(Writer, this.Data, BigEndian);
                        }

                        public override long GetLength()
                        {
                            // Converts the byte count back to words; for example, a 12-byte buffer
                            // reports 3 words.
                            return this.Data.Length / 4;
                        }

                        public override object Clone()
                        {
                            UnknownData NewObject = (UnknownData)base.Clone();
                            // Copies the byte array so edits to the clone's Data do not reach the
                            // original.
                            NewObject.Data = (byte[])NewObject.Data.Clone();
                            return NewObject;
                        }
                    }

                    /// <summary>
                    /// Returned by CreateData for any type number it does not map, including 11, so
                    /// such payloads survive a read and write round trip as raw words.
                    /// </summary>
                    public class UnknownData : DataData
                    {
                    }

                    /// <summary>
                    /// One required word followed by an optional second word; the word count alone
                    /// decides whether Parameter exists.
                    /// </summary>
                    public class Type0Data : Data
                    {
                        public uint Event;
                        public uint? Parameter;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            Event = Utility.ReadUInt32( Reader, BigEndian );
                            // A payload of one word leaves Parameter null; two or more words read
                            // it. Any extra words are skipped by LocatorData.Read's end-position
                            // check.
                            Parameter = ( Length < 2 ? null : (uint?)Utility.ReadUInt32( Reader, BigEndian ) );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            Utility.Write( Writer, Event, BigEndian );
                            // Writing Parameter only when set keeps Write in step with GetLength,
                            // which returns 1 or 2 to match.
                            if( Parameter != null ) Utility.Write( Writer, (uint)Parameter, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += 1;
                            if( Parameter != null ) Length += 1;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// The whole payload is one string, so its word count is whatever the string
                    /// and its padding occupy.
                    /// </summary>
                    public class Type1Data : Data
                    {
                        public string Unknown;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            // Reads every word of the payload as text, treating it as
                            // zero-terminated.
                            Unknown = ReadString( Reader, (int)Length, BigEndian, true );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            LocatorData.Write( Writer, Unknown, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            // Counts the string's ASCII bytes plus a terminator, rounded up to
                            // whole words, as computed in the static GetLength helper.
                            Length += LocatorData.GetLength( Unknown );
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Carries no payload: nothing is read or written and the size is zero words.
                    /// </summary>
                    public class Type2Data : Data
                    {
                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Payload of a rotation, an optional parked-car value and an optional free-car
                    /// name, in that order. Each optional part is present only if the word count
                    /// reaches it.
                    /// </summary>
                    public class Type3Data : Data
                    {
                        public float Rotation;
                        [Name( "Parked car" ), Pure3D.Chunk.Data.Boolean]
                        public uint? ParkedCar
                        {
                            get {return ParkedCar2;}
                            // Clearing ParkedCar also clears FreeCar, because Write can only emit
                            // FreeCar after ParkedCar's word; a FreeCar without ParkedCar could
                            // not be stored.
                            set
                            {
                                ParkedCar2 = value;
                                if( value == null ) FreeCar2 = null;
                            }
                        }
                        private uint? ParkedCar2;
                        [Name( "Free car" ), Pure3D.Chunk.Data.Nullable]
                        public string FreeCar
                        {
                            get {return FreeCar2;}
                            // Setting a FreeCar name while ParkedCar is null sets ParkedCar to 0,
                            // so the name has the word it must follow when written.
                            set
                            {
                                FreeCar2 = value;
                                if( value != null && ParkedCar2 == null ) ParkedCar2 = 0;
                            }
                        }
                        private string FreeCar2;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            // The backing fields are assigned directly here, bypassing the
                            // setters. The length tests already keep the same rule, since a
                            // payload of three or more words also satisfies the two-word test.
                            Rotation = Utility.ReadSingle( Reader, BigEndian );
                            ParkedCar2 = ( Length < 2 ? null : (uint?)Utility.ReadUInt32( Reader, BigEndian ) );
                            // The name fills every word after the first two; for example, a 5-word
                            // payload gives the name 3 words.
                            FreeCar2 = ( Length < 3 ? null : ReadString( Reader, (int)Length - 2, BigEndian, true ) );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            Utility.Write( Writer, Rotation, BigEndian );
                            // FreeCar is nested inside the ParkedCar check to match the on-disk
                            // order. GetLength uses the same nesting, so the two always agree.
                            if( ParkedCar2 != null )
                            {
                                Utility.Write( Writer, (uint)ParkedCar2, BigEndian );
                                if( FreeCar2 != null ) LocatorData.Write( Writer, FreeCar2, BigEndian );
                            }
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += 1;
                            if( ParkedCar2 != null )
                            {
                                Length += 1;
                                if( FreeCar2 != null ) Length += LocatorData.GetLength( FreeCar2 );
                            }
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Carries no payload: zero words in both directions.
                    /// </summary>
                    public class Type4Data : Data
                    {
                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Stores its payload as raw bytes and exposes it as a string through GetString
                    /// and GetBytes, so the stored form is whatever GetBytes produces from the
                    /// text.
                    /// </summary>
                    public class Type5Data : Data
                    {
                        private byte[] Data;
                        [Name( "Dyna load data" )]
                        public string DynaLoadData
                        {
                            get
                            {
                                return GetString( Data, true );
                            }
                            set
                            {
                                Data = GetBytes( value );
                            }
                        }

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            // Reads the full payload as bytes, byte-reversing each word on
                            // big-endian input, in the same way as DataData.
                            this.Data = ReadBytes( Reader, Length, BigEndian );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            LocatorData.Write( Writer, this.Data, BigEndian );
                        }

                        public override long GetLength()
                        {
                            // The word count comes from the byte length; for example, 16 bytes
                            // gives 4 words.
                            return this.Data.Length / 4;
                        }

                        public override object Clone()
                        {
                            Type5Data NewData = (Type5Data)base.Clone();
                            // Copies the byte array so the clone's text can change without
                            // affecting the original.
                            NewData.Data = (byte[])NewData.Data.Clone();
                            return NewData;
                        }
                    }

                    /// <summary>
                    /// Payload of zero or one word; an empty payload leaves Occlusions null and
                    /// writes nothing back.
                    /// </summary>
                    public class Type6Data : Data
                    {
                        public uint? Occlusions;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            Occlusions = ( Length < 1 ? null : (uint?)Utility.ReadUInt32( Reader, BigEndian ) );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            if( Occlusions != null ) Utility.Write( Writer, (uint)Occlusions, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            if( Occlusions != null ) Length += 1;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// An interior name followed by a 3x3 matrix of nine single-precision values.
                    /// </summary>
                    public class Type7Data : Data
                    {
                        [Name( "Interior name" )]
                        public string InteriorName;
                        public Matrix3x3 Matrix;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            // This ReadString overload ignores Length and reads words until one
                            // contains a zero byte, so the name's size comes from the data itself.
                            InteriorName = ReadString( Reader, BigEndian );
                            Matrix = Utility.ReadMatrix3x3( Reader, BigEndian );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            LocatorData.Write( Writer, InteriorName, BigEndian );
                            Utility.Write( Writer, Matrix, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += LocatorData.GetLength( InteriorName );
                            // The 3x3 matrix adds 9 words, one per element.
                            Length += 9;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// A bare 3x3 matrix: always 9 words, and Length is not consulted.
                    /// </summary>
                    public class Type8Data : Data
                    {
                        public Matrix3x3 Matrix;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            Matrix = Utility.ReadMatrix3x3( Reader, BigEndian );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            Utility.Write( Writer, Matrix, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += 9;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Three strings followed by two 32-bit values; the array always has three
                    /// entries after Read.
                    /// </summary>
                    public class Type9Data : Data
                    {
                        public string[] Unknown = new string[3];
                        [Name( "Unknown 2" )]
                        public uint Unknown2;
                        [Name( "Unknown 3" )]
                        public uint Unknown3;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            int Index = 0;
                            // Everything except the last two words is decoded as one block of text
                            // without stopping at zeros, so zero characters remain as separators.
                            string UnknownString = ReadString( Reader, (int)Length - 2, BigEndian, false );
                            for( int i = 0; i < UnknownString.Length; )
                            {
                                // Splits the block at zero characters. A run of zeros, such as
                                // padding after a string, produces zero-length parts, which are
                                // skipped rather than stored.
                                int End = UnknownString.IndexOf( '\0', i );
                                if( End == -1 ) End = UnknownString.Length;
                                int PartLength = End - i;
                                if( PartLength == 0 )
                                {
                                    i++;
                                    continue;
                                }
                                Unknown[Index] = UnknownString.Substring( i, PartLength );
                                // At most three parts are kept; text after the third part is
                                // ignored. For example, "ab\0\0cde\0f\0\0\0" gives "ab", "cde" and
                                // "f".
                                if( ++Index >= 3 ) break;
                                i += PartLength + 1;
                            }
                            // Slots not filled by the text become empty strings, so Write and
                            // GetLength never meet a missing entry.
                            for( ; Index < 3; Index++ ) Unknown[Index] = "";
                            // The two trailing values are read after the text block, which Length
                            // - 2 sized to leave exactly two words.
                            Unknown2 = Utility.ReadUInt32( Reader, BigEndian );
                            Unknown3 = Utility.ReadUInt32( Reader, BigEndian );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            // Each string is written as its own zero-terminated, word-padded
                            // block, so the text block's size on output is the sum of the three
                            // blocks.
                            for( int i = 0; i < Unknown.Length; i++ ) LocatorData.Write( Writer, Unknown[i], BigEndian );
                            Utility.Write( Writer, Unknown2, BigEndian );
                            Utility.Write( Writer, Unknown3, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            // Uses the same per-string sizing as Write, followed by one word for
                            // each trailing value.
                            for( int i = 0; i < Unknown.Length; i++ ) Length += LocatorData.GetLength( Unknown[i] );
                            Length += 1;
                            Length += 1;
                            return Length;
                        }

                        public override object Clone()
                        {
                            Type9Data NewObject = (Type9Data)base.Clone();
                            // Copies the array so replacing an entry in the clone leaves the
                            // original's entries alone.
                            NewObject.Unknown = (string[])NewObject.Unknown.Clone();
                            return NewObject;
                        }
                    }

                    /// <summary>
                    /// Three single-precision values; a fixed 3 words regardless of Length.
                    /// </summary>
                    public class Type10Data : Data
                    {
                        public float FOV;
                        public float Unknown;
                        [Name( "Unknown 2" )]
                        public float Unknown2;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            FOV = Utility.ReadSingle( Reader, BigEndian );
                            Unknown = Utility.ReadSingle( Reader, BigEndian );
                            Unknown2 = Utility.ReadSingle( Reader, BigEndian );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            Utility.Write( Writer, FOV, BigEndian );
                            Utility.Write( Writer, Unknown, BigEndian );
                            Utility.Write( Writer, Unknown2, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += 1;
                            Length += 1;
                            Length += 1;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Camera-like payload: a fixed 6-word prefix, then fields that exist only when
                    /// the word count reaches them.
                    /// </summary>
                    public class Type12Data : Data
                    {
                        [Flags]
                        public enum Flags3 : uint
                        {
                            Unknown = 1 << 0,
                            [Name( "Unknown 2" )]
                            Unknown2 = 1 << 1,
                        }

                        [Flags]
                        public enum Flags4 : uint
                        {
                            [Name( "In car only" )]
                            InCarOnly = 1 << 0,
                            [Name( "On foot only" )]
                            OnFootOnly = 1 << 1,
                        }

                        [Name( "Target position" )]
                        public Vector3 TargetPosition;
                        public float FOV;
                        [Name( "Target speed" )]
                        public float TargetSpeed;
                        [Name( "Follow player" )]
                        public uint FollowPlayer;
                        [Name( "Transition speed" )]
                        public float? TransitionSpeed;
                        public Flags3? Flags;
                        [Name( "Jump cut" )]
                        public uint? JumpCut;
                        [Name( "Flags 2" )]
                        public Flags4 Flags2;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            // The fixed part is the Vector3 (3 words) plus FOV, TargetSpeed and
                            // FollowPlayer, 6 words in total.
                            TargetPosition = Utility.ReadVector3( Reader, BigEndian );
                            FOV = Utility.ReadSingle( Reader, BigEndian );
                            TargetSpeed = Utility.ReadSingle( Reader, BigEndian );
                            FollowPlayer = Utility.ReadUInt32( Reader, BigEndian );
                            // Word 7 holds TransitionSpeed and word 8 holds Flags; shorter
                            // payloads leave each of them null.
                            TransitionSpeed = ( Length < 7 ? null : (float?)Utility.ReadSingle( Reader, BigEndian ) );
                            Flags = ( Length < 8 ? null : (Flags3?)Utility.ReadUInt32( Reader, BigEndian ) );
                            // JumpCut and Flags2 are read together, and JumpCut being non-null is
                            // what tells Write and GetLength that Flags2 is present.
                            if( Length >= 9 )
                            {
                                JumpCut = Utility.ReadUInt32( Reader, BigEndian );
                                Flags2 = (Flags4)Utility.ReadUInt32( Reader, BigEndian );
                            }
                            else
                            {
                                // Flags2 has no null state, so here it keeps whatever value it
                                // already had and is simply not written.
                                JumpCut = null;
                            }
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            Utility.Write( Writer, TargetPosition, BigEndian );
                            Utility.Write( Writer, FOV, BigEndian );
                            Utility.Write( Writer, TargetSpeed, BigEndian );
                            Utility.Write( Writer, FollowPlayer, BigEndian );
                            // Optional fields are written in read order and only when non-null,
                            // giving the same word count as GetLength.
                            if( TransitionSpeed != null ) Utility.Write( Writer, (float)TransitionSpeed, BigEndian );
                            if( Flags != null ) Utility.Write( Writer, (uint)Flags, BigEndian );
                            if( JumpCut != null )
                            {
                                Utility.Write( Writer, (uint)JumpCut, BigEndian );
                                Utility.Write( Writer, (uint)Flags2, BigEndian );
                            }
                        }

                        /// <summary>
                        /// Counts 6 fixed words plus one for each optional field present, and 2 for
                        /// the JumpCut and Flags2 pair; with all fields set the result is 10.
                        /// </summary>
                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += 3;
                            Length += 1;
                            Length += 1;
                            Length += 1;
                            if( TransitionSpeed != null ) Length += 1;
                            if( Flags != null ) Length += 1;
                            if( JumpCut != null )
                            {
                                Length += 1;
                                Length += 1;
                            }
                            return Length;
                        }
                    }

                    /// <summary>
                    /// A single word holding the ped group.
                    /// </summary>
                    public class Type13Data : Data
                    {
                        [Name( "Ped group" )]
                        public uint PedGroup;

                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                            PedGroup = Utility.ReadUInt32( Reader, BigEndian );
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                            Utility.Write( Writer, PedGroup, BigEndian );
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            Length += 1;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Carries no payload: zero words in both directions.
                    /// </summary>
                    public class Type14Data : Data
                    {
                        public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                        {
                        }

                        public override void Write( BinaryWriter Writer, bool BigEndian )
                        {
                        }

                        public override long GetLength()
                        {
                            long Length = 0;
                            return Length;
                        }
                    }

                    /// <summary>
                    /// Word count of a string stored as ASCII plus a zero terminator and padded to
                    /// 4 bytes. For example, "abc" gives (3 + 1 + 3) / 4 = 1 word, and "abcd" gives
                    /// (4 + 1 + 3) / 4 = 2 words.
                    /// </summary>
                    protected static long GetLength( string String )
                    {
                        return ( Encoding.ASCII.GetByteCount( String ) + 1 + 4 - 1 ) / 4;
                    }

                    /// <summary>
                    /// Reads Length words as Length * 4 bytes. On big-endian input each 4-byte word
                    /// is reversed so the buffer is in little-endian word order.
                    /// </summary>
                    protected static byte[] ReadBytes( BinaryReader Reader, long Length, bool BigEndian )
                    {
                        if( BigEndian )
                        {
                            byte[] Buffer = new byte[Length * 4];
                            byte[] Word = new byte[4];
                            for( int i = 0; i < Length; i++ )
                            {
                                Reader.BaseStream.Read( Word, 0, 4 );
                                Array.Reverse( Word );
                                Array.Copy( Word, 0, Buffer, i * 4, 4 );
                            }
                            return Buffer;
                        }
                        else
                        {
                            // On little-endian input the bytes are already in the stored order and
                            // are taken in one call.
                            return Reader.ReadBytes( (int)Length * 4 );
                        }
                    }

                    /// <summary>
                    /// Reads a zero-terminated string word by word, so the string plus its padding
                    /// consumes whole words and the next field starts on a word boundary.
                    /// </summary>
                    protected static string ReadString( BinaryReader Reader, bool BigEndian )
                    {
                        string Result = "";
                        byte[] Buffer = new byte[4];
                        int End;
                        do
                        {
                            // A word that cannot be read in full throws EndOfStreamException
                            // instead of returning a partial string.
                            if( Reader.BaseStream.Read( Buffer, 0, 4 ) < 4 ) throw new EndOfStreamException();
                            if( BigEndian ) Array.Reverse( Buffer );
                            End = Array.IndexOf<byte>( Buffer, (byte)'\0' );
                            // Appends characters up to the first zero byte in the word, or all
                            // four if it has none. The loop ends at the first word containing a
                            // zero; for example, a word "ab\0\0" adds "ab" and stops.
                            Result += Encoding.ASCII.GetString( Buffer, 0, ( End != -1 ? End : Buffer.Length ) );
                        } while( End == -1 );
                        return Result;
                    }

                    /// <summary>
                    /// Reads exactly Length words and leaves conversion and any handling of zero
                    /// characters to GetString.
                    /// </summary>
                    protected static string ReadString( BinaryReader Reader, long Length, bool BigEndian, bool NullTerminated )
                    {
                        return GetString( ReadBytes( Reader, Length, BigEndian ), NullTerminated );
                    }

                    /// <summary>
                    /// The reverse of ReadBytes: on big-endian output each 4-byte group is reversed
                    /// again before writing, so data read from a big-endian stream is written back
                    /// in its original byte order.
                    /// </summary>
                    protected static void Write( BinaryWriter Writer, byte[] Bytes, bool BigEndian )
                    {
                        if( BigEndian )
                        {
                            // The loop covers Bytes.Length / 4 whole words; for example, 8 bytes
                            // become 2 reversed words.
                            long Length = (long)Bytes.Length / 4;
                            byte[] Buffer = new byte[4];
                            for( int i = 0; i < Length; i++ )
                            {
                                Array.Copy( Bytes, i * 4, Buffer, 0, 4 );
                                Array.Reverse( Buffer );
                                Writer.BaseStream.Write( Buffer, 0, 4 );
                            }
                        }
                        else
                        {
                            Writer.Write( Bytes );
                        }
                    }

                    protected static void Write( BinaryWriter Writer, string String, bool BigEndian )
                    {
                        // Strings go through GetBytes and then the word-wise byte writer, so their
                        // byte order follows the same per-word rule as raw payloads.
                        Write( Writer, GetBytes( String ), BigEndian );
                    }

                    /// <summary>
                    /// Derived from the current payload each time it is read, so the size written
                    /// by Write cannot disagree with the payload object written after it.
                    /// </summary>
                    [Name( "Data length" )]
                    public uint DataLength
                    {
                        get
                        {
                            return (uint)Data2.GetLength();
                        }
                    }

                    /// <summary>
                    /// Maps a locator type number to the payload class that parses it. Any number
                    /// without a case, including 11, gets UnknownData, which keeps the raw words.
                    /// </summary>
                    public static Data CreateData( uint Type )
                    {
                        switch( Type )
                        {
                            case 0:
                                return new Type0Data();
                            case 1:
                                return new Type1Data();
                            case 2:
                                return new Type2Data();
                            case 3:
                                return new Type3Data();
                            case 4:
                                return new Type4Data();
                            case 5:
                                return new Type5Data();
                            case 6:
                                return new Type6Data();
                            case 7:
                                return new Type7Data();
                            case 8:
                                return new Type8Data();
                            case 9:
                                return new Type9Data();
                            case 10:
                                return new Type10Data();
                            case 12:
                                return new Type12Data();
                            case 13:
                                return new Type13Data();
                            case 14:
                                return new Type14Data();
                            default:
                                return new UnknownData();
                        }
                    }

                    /// <summary>
                    /// Reads the named-chunk header, then the type and payload word count, then the
                    /// payload, then the position and trigger-volume count that follow it.
                    /// </summary>
                    public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                    {
                        base.Read( Reader, Length, BigEndian);

                        Type = Utility.ReadUInt32( Reader, BigEndian );

                        uint DataLength = Utility.ReadUInt32( Reader, BigEndian );
                        // Remembers where the payload starts so its end can be checked against the
                        // declared word count.
                        long Position2 = Reader.BaseStream.Position;
                        Data2 = CreateData( Type );
                        Data2.Read( Reader, DataLength, BigEndian );
                        // The payload must occupy exactly 4 * DataLength bytes; for example, a
                        // start at byte 100 with 3 words must end at byte 112.
                        long EndPosition = Position2 + 4 * DataLength;
                        // If the payload class read more or fewer bytes than declared, the assert
                        // reports it and the seek moves to the declared end, so Position and
                        // NumTriggerVolumes are still read from the right offset.
                        if( Reader.BaseStream.Position != EndPosition )
                        {
                            Trace.Assert( false );
                            Reader.BaseStream.Seek( EndPosition, SeekOrigin.Begin );
                        }

                        Position = Utility.ReadVector3( Reader, BigEndian );
                        NumTriggerVolumes = Utility.ReadUInt32( Reader, BigEndian );
                    }

                    public override void Write( BinaryWriter Writer, bool BigEndian )
                    {
                        base.Write( Writer, BigEndian );
                        Utility.Write( Writer, Type, BigEndian );
                        // Writes the count from the DataLength property, which asks Data2 for its
                        // size, so the count always describes the payload written next.
                        Utility.Write( Writer, DataLength, BigEndian );
                        Data2.Write( Writer, BigEndian );
                        Utility.Write( Writer, Position, BigEndian );
                        Utility.Write( Writer, NumTriggerVolumes, BigEndian );
                    }

                    /// <summary>
                    /// Returns bytes, not words: the base header, 4 for the type, 4 for the word
                    /// count, the payload words times 4, 12 for the position and 4 for the
                    /// trigger-volume count.
                    /// </summary>
                    public override long GetLength()
                    {
                        long Length = 0;
                        Length += base.GetLength();
                        Length += 4;
                        Length += 4;
                        Length += Data2.GetLength() * 4;
                        Length += 12;
                        Length += 4;
                        return Length;
                    }

                    public override object Clone()
                    {
                        LocatorData NewChunk = (LocatorData)base.Clone();
                        // Clones the payload object too, so the new chunk does not share Data2
                        // with the original.
                        NewChunk.Data2 = (Data)NewChunk.Data2.Clone();
                        return NewChunk;
                    }
                }

                /// <summary>
                /// Unlike the locator payloads above, this is a chunk whose size is in bytes: one
                /// 4x4 matrix.
                /// </summary>
                public class LocatorMatrixData : Data
                {
                    public Matrix Matrix;

                    public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                    {
                        Matrix = Utility.ReadMatrix( Reader, BigEndian );
                    }

                    public override void Write( BinaryWriter Writer, bool BigEndian )
                    {
                        Utility.Write( Writer, Matrix, BigEndian );
                    }

                    public override long GetLength()
                    {
                        long Length = 0;
                        // Sixteen single-precision values of 4 bytes each give 64 bytes.
                        Length += 64;
                        return Length;
                    }
                }

                /// <summary>
                /// A count followed by that many 3D positions. The count is derived from the array
                /// when writing, so it always matches the number of positions written.
                /// </summary>
                public class PathData : Data
                {
                    [Name( "Number of positions" )]
                    public uint NumPositions
                    {
                        get
                        {
                            return (uint)Positions.Length;
                        }
                    }
                    public Vector3[] Positions;

                    public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                    {
                        // The stored count sets the array size, and each position is read as one
                        // Vector3.
                        uint NumPositions = Utility.ReadUInt32( Reader, BigEndian );
                        Positions = new Vector3[NumPositions];
                        for( int i = 0; i < NumPositions; i++ ) Positions[i] = Utility.ReadVector3( Reader, BigEndian );
                    }

                    public override void Write( BinaryWriter Writer, bool BigEndian )
                    {
                        Utility.Write( Writer, NumPositions, BigEndian );
                        for( int i = 0; i < NumPositions; i++ ) Utility.Write( Writer, Positions[i], BigEndian );
                    }

                    public override long GetLength()
                    {
                        long Length = 0;
                        Length += 4;
                        // Each position takes 12 bytes; for example, 3 positions give 4 + 36 = 40
                        // bytes.
                        Length += NumPositions * 12;
                        return Length;
                    }

                    public override object Clone()
                    {
                        PathData NewChunk = (PathData)base.Clone();
                        // Copies the positions array so edits to the clone's path do not change
                        // the original.
                        NewChunk.Positions = (Vector3[])NewChunk.Positions.Clone();
                        return NewChunk;
                    }
                }

                public partial class RoadData : NamedData
                {
                    public uint Unknown;
                    [Name( "Start intersection" ), Pure3D.References.ResourceReference2( Pure3D.References.Resources.Intersection, false )]
                    public string StartIntersection;
                    [Name( "End intersection" ), Pure3D.References.ResourceReference2( Pure3D.References.Resources.Intersection, false )]
                    public string EndIntersection;
                    [Name( "Maximum cars" )]
                    public uint MaximumCars;
                    [Name( "Unknown 2" )]
                    public byte Unknown2;
                    [Name( "Unknown 3" )]
                    public byte Unknown3;
                    [Name( "No reset" ), Pure3D.Chunk.Data.Boolean]
                    public byte NoReset;
                    [Name( "Unknown 4" )]
                    public byte Unknown4;

                    /// <summary>
                    /// Reads the named-chunk header, then the road fields in stored order. The two
                    /// names go through Pure3D.ReadString, which takes no byte-order flag.
                    /// </summary>
                    public override void Read( BinaryReader Reader, long Length, bool BigEndian )
                    {
                        base.Read( Reader, Length, BigEndian );
                        Unknown = Utility.ReadUInt32( Reader, BigEndian );
                        StartIntersection = Pure3D.ReadString( Reader );
                        EndIntersection = Pure3D.ReadString( Reader );
                        MaximumCars = Utility.ReadUInt32( Reader, BigEndian );
                        // The last four fields are single bytes, read and written without
                        // byte-order handling.
                        Unknown2 = Reader.ReadByte();
                        Unknown3 = Reader.ReadByte();
                        NoReset = Reader.ReadByte();
                        Unknown4 = Reader.ReadByte();
                    }

                    public override void Write( BinaryWriter Writer, bool BigEndian )
                    {
                        base.Write( Writer, BigEndian );
                        Utility.Write( Writer, Unknown, BigEndian );
                        Pure3D.Write( Writer, StartIntersection );
                        Pure3D.Write( Writer, EndIntersection );
                        Utility.Write( Writer, MaximumCars, BigEndian );
                        Writer.Write( Unknown2 );
                        Writer.Write( Unknown3 );
                        Writer.Write( NoReset );
                        Writer.Write( Unknown4 );
                    }

                    /// <summary>
                    /// Returns bytes: the header, 4 for Unknown, the two names as sized by
                    /// Pure3D.GetLength, 4 for MaximumCars and 1 for each of the four byte fields.
                    /// </summary>
                    public override long GetLength()
                    {
                        long Length = 0;
                        Length += base.GetLength();
                        Length += 4;
                        Length += Pure3D.GetLength( StartIntersection );
                        Length += Pure3D.GetLength( EndIntersection);
                        Length += 4;
                        Length += 1;
                        Length += 1;
                        Length += 1;
                        Length += 1;
                        return Length;
                    }
                }
            }
        }
    }
}
