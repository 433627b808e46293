/*
 * Reads, writes and sizes the binary payloads of the TheSimpsonsHitAndRun chunk types. In each
 * class Read and Write walk the fields in one fixed order, and GetLength adds up the bytes Write
 * emits, so a field added to one of the three must be added to all. Multi-byte values follow the
 * BigEndian flag through Utility. Classes built on NamedData let the base handle its part first
 * and append their own fields after it. ATCData and IntersectData write a 32-bit count before
 * their items, and their Clone overrides copy those collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SharpDX;

namespace DalnoZo.Radical
{
	partial class Pure3D
	{
		public partial class Chunk
		{
			public static partial class TheSimpsonsHitAndRun
			{
				/// <summary>
				/// Holds an Index and a Count; the IIndexData methods read and replace only Index,
				/// and neither touches Count.
				/// </summary>
				public class BreakableObjectData : ReflectionData, IIndexData
				{
					public uint Index;
					public uint Count;

					protected override void Check()
					{
						base.Check();
					}

					public uint GetIndex()
					{
						return Index;
					}

					public void SetIndex(uint Index)
					{
						this.Index = Index;
					}
				}

				/// <summary>
				/// Same shape as BreakableObjectData: GetIndex and SetIndex work on Index alone.
				/// </summary>
				public class InstParticleSystemData : ReflectionData, IIndexData
				{
					public uint Index;
					public uint Count;

					protected override void Check()
					{
						base.Check();
					}

					public uint GetIndex()
					{
						return Index;
					}

					public void SetIndex(uint Index)
					{
						this.Index = Index;
					}
				}

				/// <summary>
				/// Payload is the NamedData part followed by two 32-bit values, Unknown then
				/// RenderOrder, each byte-ordered by BigEndian.
				/// </summary>
				public class AnimCollData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					/// <summary>
					/// The base part is read first, so the two values start right after it in the
					/// stream; Write keeps the same order.
					/// </summary>
					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						// Eight bytes on top of the base: a base length of 10 gives 18.
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Same layout as AnimCollData: base part, then Unknown and RenderOrder as 32-bit
				/// values.
				/// </summary>
				public class AnimData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Same base-plus-two-uint layout, 8 bytes after the base part.
				/// </summary>
				public class AnimDynaPhysData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Same base-plus-two-uint layout as AnimCollData.
				/// </summary>
				public class AnimDynaPhysWrapperData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Unknown and RenderOrder are single bytes here, so only 2 bytes follow the base
				/// part.
				/// </summary>
				public class AnimObjWrapperData : NamedData
				{
					public byte Unknown;
					[Data.Name("Render order")]
					public byte RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						// Single bytes have no byte order, so BigEndian plays no part for them.
						Unknown = Reader.ReadByte();
						RenderOrder = Reader.ReadByte();
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Writer.Write(Unknown);
						Writer.Write(RenderOrder);
					}

					public override long GetLength()
					{
						return base.GetLength() + 1L + 1L;
					}
				}

				/// <summary>
				/// A 32-bit entry count followed by each Entry in turn, with no other fields.
				/// </summary>
				public class ATCData : Data
				{
					public List<Entry> Entries = new List<Entry>();

					[Data.Name("Number of entries")]
					public uint NumEntries
					{
						// Derived from the list, so the count Write emits always matches the
						// entries it writes.
						get { return (uint)Entries.Count; }
					}

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						// Reads the count, then that many entries, adding each to the end of
						// Entries; a count of 0 adds nothing.
						uint count = Utility.ReadUInt32(Reader, BigEndian);
						for (int i = 0; i < count; i++)
						{
							Entry entry = new Entry();
							entry.Read(Reader, BigEndian);
							Entries.Add(entry);
						}
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, NumEntries, BigEndian);
						foreach (Entry entry in Entries)
						{
							entry.Write(Writer, BigEndian);
						}
					}

					public override long GetLength()
					{
						// 4 bytes for the count plus each entry's length; with no entries this is
						// 4.
						long length = 4L;
						foreach (Entry entry in Entries)
						{
							length += entry.GetLength();
						}
						return length;
					}

					public override object Clone()
					{
						ATCData clone = (ATCData)base.Clone();
						// Gives the clone a new list of cloned entries, so adding, removing or
						// editing entries on the clone leaves the original's alone.
						clone.Entries = clone.Entries.ConvertAll(entry => (Entry)entry.Clone());
						return clone;
					}

					/// <summary>
					/// Three strings then three floats; Read, Write and GetLength all use the order
					/// SoundResouceDataName, Particle, BreakableObject, Friction, Mass, Elasticity.
					/// </summary>
					public class Entry : ICloneable
					{
						[Data.Name("Sound resource data name")]
						public string SoundResouceDataName;
						public string Particle;
						[Data.Name("Breakable object")]
						public string BreakableObject;
						public float Friction;
						public float Mass;
						public float Elasticity;

						public Entry()
						{
						}

						public Entry(string SoundResouceDataName, string Particle, string BreakableObject, float Friction, float Mass, float Elasticity)
						{
							this.SoundResouceDataName = SoundResouceDataName;
							this.Particle = Particle;
							this.BreakableObject = BreakableObject;
							this.Friction = Friction;
							this.Mass = Mass;
							this.Elasticity = Elasticity;
						}

						/// <summary>
						/// The strings take no BigEndian flag; only the floats depend on byte
						/// order.
						/// </summary>
						public void Read(BinaryReader Reader, bool BigEndian)
						{
							SoundResouceDataName = Pure3D.ReadString(Reader);
							Particle = Pure3D.ReadString(Reader);
							BreakableObject = Pure3D.ReadString(Reader);
							Friction = Utility.ReadSingle(Reader, BigEndian);
							Mass = Utility.ReadSingle(Reader, BigEndian);
							Elasticity = Utility.ReadSingle(Reader, BigEndian);
						}

						public void Write(BinaryWriter Writer, bool BigEndian)
						{
							Pure3D.Write(Writer, SoundResouceDataName);
							Pure3D.Write(Writer, Particle);
							Pure3D.Write(Writer, BreakableObject);
							Utility.Write(Writer, Friction, BigEndian);
							Utility.Write(Writer, Mass, BigEndian);
							Utility.Write(Writer, Elasticity, BigEndian);
						}

						public long GetLength()
						{
							// The three string lengths as Pure3D.GetLength reports them, plus 12
							// bytes for the floats.
							return Pure3D.GetLength(SoundResouceDataName) + Pure3D.GetLength(Particle) + Pure3D.GetLength(BreakableObject) + 4L + 4L + 4L;
						}

						public object Clone()
						{
							// A shallow copy suffices, since the fields are immutable strings and
							// floats.
							return MemberwiseClone();
						}
					}
				}

				/// <summary>
				/// Two 32-bit values then a string, with no NamedData part; the length is 8 plus
				/// the string's length.
				/// </summary>
				public class CollisionEffectData : Data
				{
					[Data.Name("Classtype ID")]
					public uint ClasstypeID;
					[Data.Name("ATC entry")]
					public uint ATCEntry;
					[Data.Name("Sound resource data name")]
					public string SoundResouceDataName;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						ClasstypeID = Utility.ReadUInt32(Reader, BigEndian);
						ATCEntry = Utility.ReadUInt32(Reader, BigEndian);
						SoundResouceDataName = Pure3D.ReadString(Reader);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, ClasstypeID, BigEndian);
						Utility.Write(Writer, ATCEntry, BigEndian);
						Pure3D.Write(Writer, SoundResouceDataName);
					}

					public override long GetLength()
					{
						return 4L + 4L + Pure3D.GetLength(SoundResouceDataName);
					}
				}

				/// <summary>
				/// Same base-plus-two-uint layout as AnimCollData.
				/// </summary>
				public class DynaPhysData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Three vectors in the order Start, End, Normal.
				/// </summary>
				public class Fence2Data : Data
				{
					public Vector3 Start;
					public Vector3 End;
					public Vector3 Normal;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						Start = Utility.ReadVector3(Reader, BigEndian);
						End = Utility.ReadVector3(Reader, BigEndian);
						Normal = Utility.ReadVector3(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, Start, BigEndian);
						Utility.Write(Writer, End, BigEndian);
						Utility.Write(Writer, Normal, BigEndian);
					}

					public override long GetLength()
					{
						// Each Vector3 takes 12 bytes (three floats), so the payload is always 36
						// bytes.
						return 12L + 12L + 12L;
					}
				}

				/// <summary>
				/// No payload: reading consumes nothing, writing emits nothing and the length is 0.
				/// </summary>
				public class FenceData : Data
				{
					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
					}

					public override long GetLength()
					{
						return 0L;
					}
				}

				/// <summary>
				/// Carries only the NamedData part; each override passes straight to the base.
				/// </summary>
				public class InstanceListData : NamedData
				{
					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength();
					}
				}

				/// <summary>
				/// Same base-plus-two-uint layout.
				/// </summary>
				public class InstStatEntityData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Same base-plus-two-uint layout.
				/// </summary>
				public class InstStatPhysData : NamedData
				{
					public uint Unknown;
					[Data.Name("Render order")]
					public uint RenderOrder;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						RenderOrder = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, RenderOrder, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L;
					}
				}

				/// <summary>
				/// Three counted arrays in a row: 32-bit indices, then positions, then normals as
				/// vectors, each preceded by its own 32-bit count.
				/// </summary>
				public class IntersectData : Data
				{
					/// <summary>
					/// The arrays are null on a new instance, and the count properties, Write,
					/// GetLength and Clone all read them, so they must be set first.
					/// </summary>
					public uint[] Indices;
					public Vector3[] Positions;
					public Vector3[] Normals;

					[Data.Name("Number of indices")]
					public uint NumIndices
					{
						get { return (uint)Indices.Length; }
					}

					[Data.Name("Number of positions")]
					public uint NumPositions
					{
						get { return (uint)Positions.Length; }
					}

					[Data.Name("Number of normals")]
					public uint NumNormals
					{
						get { return (uint)Normals.Length; }
					}

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						// Each count is read just before its items, so the arrays fill strictly in
						// sequence; a count of 0 gives an empty array.
						uint indexCount = Utility.ReadUInt32(Reader, BigEndian);
						Indices = new uint[indexCount];
						for (uint i = 0; i < indexCount; i++)
						{
							Indices[i] = Utility.ReadUInt32(Reader, BigEndian);
						}
						uint positionCount = Utility.ReadUInt32(Reader, BigEndian);
						Positions = new Vector3[positionCount];
						for (uint i = 0; i < positionCount; i++)
						{
							Positions[i] = Utility.ReadVector3(Reader, BigEndian);
						}
						uint normalCount = Utility.ReadUInt32(Reader, BigEndian);
						Normals = new Vector3[normalCount];
						for (uint i = 0; i < normalCount; i++)
						{
							Normals[i] = Utility.ReadVector3(Reader, BigEndian);
						}
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, NumIndices, BigEndian);
						for (uint i = 0; i < NumIndices; i++)
						{
							Utility.Write(Writer, Indices[i], BigEndian);
						}
						Utility.Write(Writer, NumPositions, BigEndian);
						for (uint i = 0; i < NumPositions; i++)
						{
							Utility.Write(Writer, Positions[i], BigEndian);
						}
						Utility.Write(Writer, NumNormals, BigEndian);
						for (uint i = 0; i < NumNormals; i++)
						{
							Utility.Write(Writer, Normals[i], BigEndian);
						}
					}

					public override long GetLength()
					{
						// For 3 indices, 2 positions and 2 normals: 4 + 12 + 4 + 24 + 4 + 24 = 72
						// bytes.
						return 4L + NumIndices * 4u + 4L + NumPositions * 12u + 4L + NumNormals * 12u;
					}

					public override object Clone()
					{
						// Gives the clone its own arrays; Vector3 is a struct, so copying an array
						// copies the values.
						IntersectData clone = (IntersectData)base.Clone();
						clone.Indices = (uint[])clone.Indices.Clone();
						clone.Positions = (Vector3[])clone.Positions.Clone();
						clone.Normals = (Vector3[])clone.Normals.Clone();
						return clone;
					}
				}

				/// <summary>
				/// Base part, then a Vector3 Position, a float Radius and a 32-bit
				/// TrafficBehaviour.
				/// </summary>
				public class IntersectionData : NamedData
				{
					public Vector3 Position;
					public float Radius;
					[Data.Name("Traffic behaviour")]
					public uint TrafficBehaviour;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Position = Utility.ReadVector3(Reader, BigEndian);
						Radius = Utility.ReadSingle(Reader, BigEndian);
						TrafficBehaviour = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Position, BigEndian);
						Utility.Write(Writer, Radius, BigEndian);
						Utility.Write(Writer, TrafficBehaviour, BigEndian);
					}

					public override long GetLength()
					{
						// 12 bytes for Position plus 4 each for Radius and TrafficBehaviour, 20 in
						// all after the base part.
						return base.GetLength() + 12L + 4L + 4L;
					}
				}

				public partial class LocatorData : NamedData
				{
					public uint Type;
					[Chunk.Data.Name("Data")]
					public Data Data2;
					public Vector3 Position;
					[Chunk.Data.Name("Number of trigger volumes")]
					public uint NumTriggerVolumes;

					/// <summary>
					/// Turns ASCII bytes into a string; with NullTerminated set it stops at the
					/// first zero byte, or uses the whole array if there is none. Bytes 'H', 'i',
					/// 0, 0 give "Hi"; with NullTerminated false the two zeros stay in the string
					/// as NUL characters.
					/// </summary>
					protected static string GetString(byte[] Bytes, bool NullTerminated)
					{
						if (NullTerminated)
						{
							int end = Array.IndexOf(Bytes, (byte)0);
							return Encoding.ASCII.GetString(Bytes, 0, end != -1 ? end : Bytes.Length);
						}
						return Encoding.ASCII.GetString(Bytes);
					}

					/// <summary>
					/// Encodes String as ASCII into a zero-filled array with room for a terminating
					/// zero, so GetString with NullTerminated set reads back the same text.
					/// </summary>
					protected static byte[] GetBytes(string String)
					{
						// The +1 reserves the terminator: "Hi" encodes to 2 bytes, giving 3.
						int length = Encoding.ASCII.GetByteCount(String) + 1;
						// The extra bytes come from Utility.GetAlignSize for alignment 4; new
						// arrays are zeroed, so the terminator and any extra bytes need no
						// explicit writes.
						byte[] bytes = new byte[length + Utility.GetAlignSize(length, 4)];
						Encoding.ASCII.GetBytes(String).CopyTo(bytes, 0);
						return bytes;
					}
				}
			}
		}
	}
}
