/*
 * Reads, writes and sizes the payloads of TheSimpsonsRoadRage chunk types, where Read, Write and
 * GetLength in each class must agree on field order and sizes so that GetLength matches what Write
 * emits. PhInertiaMatrixData, PhOBBData, PhSphereData and PhVectorData pass every call straight to
 * their base classes, keeping those layouts under their own types. PhCylinderData and PhData
 * change the layout instead: the first swaps the base layout for two floats, the second puts a
 * 32-bit value before the name. Multi-byte values follow the BigEndian flag through Utility.
 */
using System.IO;
using SharpDX;

namespace DalnoZo.Radical
{
	partial class Pure3D
	{
		public partial class Chunk
		{
			public static partial class TheSimpsonsRoadRage
			{
				public partial class PhCylinderData : CollisionSphereData
				{
					/// <summary>
					/// base.Read isn't called, so the payload is just CylinderRadius then Length as
					/// floats, 8 bytes. this.Length is needed because the Length parameter hides
					/// the member of the same name.
					/// </summary>
					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						CylinderRadius = Utility.ReadSingle(Reader, BigEndian);
						this.Length = Utility.ReadSingle(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, CylinderRadius, BigEndian);
						// Write has no Length parameter, so Length here is the member.
						Utility.Write(Writer, Length, BigEndian);
					}

					public override long GetLength()
					{
						return 4L + 4L;
					}
				}

				public class PhData : NamedData
				{
					public uint Unknown;
					[Data.Name("Unknown 2")]
					public string Unknown2;
					[Data.Name("Unknown 3")]
					[Data.Boolean]
					public ushort Unknown3;
					[Data.Name("Volume")]
					public float Volume;
					[Data.Name("Unknown 4")]
					public float Unknown4;
					[Data.Name("Unknown 5")]
					public uint Unknown5;
					[Data.Name("Unknown 6")]
					public uint Unknown6;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						// Unknown comes before the NamedData part, so it must be read before
						// base.Read and written before base.Write; swapping them would shift every
						// later field.
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						base.Read(Reader, Length, BigEndian);
						Unknown2 = Pure3D.ReadString(Reader);
						// Unknown3 is a 16-bit value, 2 bytes, shown as a boolean through its
						// attribute.
						Unknown3 = Utility.ReadUInt16(Reader, BigEndian);
						Volume = Utility.ReadSingle(Reader, BigEndian);
						Unknown4 = Utility.ReadSingle(Reader, BigEndian);
						Unknown5 = Utility.ReadUInt32(Reader, BigEndian);
						Unknown6 = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, Unknown, BigEndian);
						base.Write(Writer, BigEndian);
						Pure3D.Write(Writer, Unknown2);
						Utility.Write(Writer, Unknown3, BigEndian);
						Utility.Write(Writer, Volume, BigEndian);
						Utility.Write(Writer, Unknown4, BigEndian);
						Utility.Write(Writer, Unknown5, BigEndian);
						Utility.Write(Writer, Unknown6, BigEndian);
					}

					public override long GetLength()
					{
						// If Pure3D.GetLength gives 5 for Unknown2, the total is 4 + base + 5 + 2
						// + 16, i.e. the base plus 27 bytes.
						return 4L + base.GetLength() + Pure3D.GetLength(Unknown2) + 2L + 4L + 4L + 4L + 4L;
					}
				}

				public class PhInertiaMatrixData : PhysicsInertiaMatrixData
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

				public class PhOBBData : CollisionOBBData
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

				public class PhSphereData : CollisionSphereData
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

				public class PhVectorData : CollisionVectorData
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
				/// Two 32-bit values, 8 bytes; NumSubVolume is a stored field written back as read,
				/// not counted from anything in this class.
				/// </summary>
				public class PhVolumeData : Data
				{
					public uint Unknown;
					[Data.Name("Number of sub volumes")]
					public uint NumSubVolume;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						NumSubVolume = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, NumSubVolume, BigEndian);
					}

					public override long GetLength()
					{
						return 4L + 4L;
					}
				}

				/// <summary>
				/// Base part followed by ten 32-bit values in declaration order from Unknown to
				/// Unknown5, so the length is the base plus 40 bytes.
				/// </summary>
				public class Texture2Data : NamedData
				{
					public uint Unknown;
					public uint Width;
					public uint Height;
					[Data.Name("Bits per pixel")]
					public uint Bpp;
					[Data.Name("Alpha depth")]
					public uint AlphaDepth;
					[Data.Name("Number of mipmaps")]
					public uint NumMipMaps;
					[Data.Name("Unknown 2")]
					public uint Unknown2;
					[Data.Name("Unknown 3")]
					public uint Unknown3;
					[Data.Name("Unknown 4")]
					public uint Unknown4;
					[Data.Name("Unknown 5")]
					public uint Unknown5;

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Unknown = Utility.ReadUInt32(Reader, BigEndian);
						Width = Utility.ReadUInt32(Reader, BigEndian);
						Height = Utility.ReadUInt32(Reader, BigEndian);
						Bpp = Utility.ReadUInt32(Reader, BigEndian);
						AlphaDepth = Utility.ReadUInt32(Reader, BigEndian);
						NumMipMaps = Utility.ReadUInt32(Reader, BigEndian);
						Unknown2 = Utility.ReadUInt32(Reader, BigEndian);
						Unknown3 = Utility.ReadUInt32(Reader, BigEndian);
						Unknown4 = Utility.ReadUInt32(Reader, BigEndian);
						Unknown5 = Utility.ReadUInt32(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Utility.Write(Writer, Unknown, BigEndian);
						Utility.Write(Writer, Width, BigEndian);
						Utility.Write(Writer, Height, BigEndian);
						Utility.Write(Writer, Bpp, BigEndian);
						Utility.Write(Writer, AlphaDepth, BigEndian);
						Utility.Write(Writer, NumMipMaps, BigEndian);
						Utility.Write(Writer, Unknown2, BigEndian);
						Utility.Write(Writer, Unknown3, BigEndian);
						Utility.Write(Writer, Unknown4, BigEndian);
						Utility.Write(Writer, Unknown5, BigEndian);
					}

					public override long GetLength()
					{
						return base.GetLength() + 4L + 4L + 4L + 4L + 4L + 4L + 4L + 4L + 4L + 4L;
					}
				}

				/// <summary>
				/// Base part, a Type string, a counted array of positions, then Radius and a single
				/// Position, in that order for Read, Write and GetLength.
				/// </summary>
				public class TriggerVolume2Data : NamedData
				{
					public string Type;
					public Vector3[] Positions;
					/// <summary>
					/// Private, but read and written with the other fields, so its value survives a
					/// read-write round trip.
					/// </summary>
					private float Radius;
					public Vector3 Position;

					[Data.Name("Number of positions")]
					public uint NumPositions
					{
						get { return (uint)Positions.Length; }
					}

					public override void Read(BinaryReader Reader, long Length, bool BigEndian)
					{
						base.Read(Reader, Length, BigEndian);
						Type = Pure3D.ReadString(Reader);
						// The count precedes the positions; Write emits NumPositions, derived from
						// the array, so the count always matches the items written.
						uint count = Utility.ReadUInt32(Reader, BigEndian);
						Positions = new Vector3[count];
						for (int i = 0; i < count; i++)
						{
							Positions[i] = Utility.ReadVector3(Reader, BigEndian);
						}
						Radius = Utility.ReadSingle(Reader, BigEndian);
						Position = Utility.ReadVector3(Reader, BigEndian);
					}

					public override void Write(BinaryWriter Writer, bool BigEndian)
					{
						base.Write(Writer, BigEndian);
						Pure3D.Write(Writer, Type);
						Utility.Write(Writer, NumPositions, BigEndian);
						foreach (Vector3 position in Positions)
						{
							Utility.Write(Writer, position, BigEndian);
						}
						Utility.Write(Writer, Radius, BigEndian);
						Utility.Write(Writer, Position, BigEndian);
					}

					public override long GetLength()
					{
						// With 4 positions: base + Type's length + 4 + 48 + 4 + 12, i.e. 68 bytes
						// beyond the base part and the Type string.
						return base.GetLength() + Pure3D.GetLength(Type) + 4L + 12L * Positions.Length + 4L + 12L;
					}

					public override object Clone()
					{
						TriggerVolume2Data clone = (TriggerVolume2Data)base.Clone();
						// Copies the array so the clone's positions can change without touching
						// the original's; Vector3 values are copied with it.
						clone.Positions = (Vector3[])Positions.Clone();
						return clone;
					}
				}
			}
		}
	}
}
