/*
 * Extension methods on BinaryWriter, BinaryReader and Type, each passing its arguments unchanged
 * to a static helper in Utility or, for colours and compressed quaternions, in Pure3D. They let
 * chunk code put the BigEndian flag after the value, as in Writer.Write(Width, BigEndian), while
 * the byte-order handling stays in those helpers. No state is kept here, so calls can be made in
 * any order.
 */
using System;
using System.IO;
using System.Reflection;
using SharpDX;
using DalnoZo.Radical;

namespace DalnoZo
{
	/// <summary>
	/// The reader and writer calls with a trailing BigEndian flag, handed on to Utility and Pure3D.
	/// </summary>
	public static class UtilityExtensions
	{
		/// <summary>
		/// The trailing bool keeps these overloads apart from BinaryWriter's own one-argument Write
		/// methods; dropping the flag binds to the built-in method, which always writes
		/// little-endian regardless of the file's byte order.
		/// </summary>
		public static void Write(this BinaryWriter Writer, uint Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, int Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, ushort Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, float Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, Vector2 Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, Vector3 Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, Matrix Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, Quaternion Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		public static void Write(this BinaryWriter Writer, SymmetricMatrix3x3 Value, bool BigEndian) { Utility.Write(Writer, Value, BigEndian); }
		/// <summary>
		/// Colour alone goes to Pure3D rather than Utility, so it uses the same layout that
		/// Pure3D.ReadColour expects on the read side.
		/// </summary>
		public static void Write(this BinaryWriter Writer, Color Value, bool BigEndian) { Pure3D.Write(Writer, Value, BigEndian); }
		public static void WriteFourCC(this BinaryWriter Writer, string Value, bool BigEndian) { Utility.WriteFourCC(Writer, Value, BigEndian); }

		/// <summary>
		/// As with the writers, calling Reader.ReadUInt32() without the flag binds to
		/// BinaryReader's built-in method, which always reads little-endian.
		/// </summary>
		public static uint ReadUInt32(this BinaryReader Reader, bool BigEndian) { return Utility.ReadUInt32(Reader, BigEndian); }
		public static int ReadInt32(this BinaryReader Reader, bool BigEndian) { return Utility.ReadInt32(Reader, BigEndian); }
		public static ushort ReadUInt16(this BinaryReader Reader, bool BigEndian) { return Utility.ReadUInt16(Reader, BigEndian); }
		public static float ReadSingle(this BinaryReader Reader, bool BigEndian) { return Utility.ReadSingle(Reader, BigEndian); }
		public static Vector2 ReadVector2(this BinaryReader Reader, bool BigEndian) { return Utility.ReadVector2(Reader, BigEndian); }
		public static Vector3 ReadVector3(this BinaryReader Reader, bool BigEndian) { return Utility.ReadVector3(Reader, BigEndian); }
		public static Matrix ReadMatrix(this BinaryReader Reader, bool BigEndian) { return Utility.ReadMatrix(Reader, BigEndian); }
		public static Quaternion ReadQuaternion(this BinaryReader Reader, bool BigEndian) { return Utility.ReadQuaternion(Reader, BigEndian); }
		public static SymmetricMatrix3x3 ReadSymmetricMatrix3x3(this BinaryReader Reader, bool BigEndian) { return Utility.ReadSymmetricMatrix3x3(Reader, BigEndian); }
		public static string ReadFourCC(this BinaryReader Reader, bool BigEndian) { return Utility.ReadFourCC(Reader, BigEndian); }
		/// <summary>
		/// Spelled ReadColour to match the Pure3D method it forwards to, even though it returns
		/// SharpDX's Color type.
		/// </summary>
		public static Color ReadColour(this BinaryReader Reader, bool BigEndian) { return Pure3D.ReadColour(Reader, BigEndian); }
		public static Pure3D.CompressedQuaternion ReadCompressedQuaternion(this BinaryReader Reader, bool BigEndian) { return Pure3D.ReadCompressedQuaternion(Reader, BigEndian); }

		/// <summary>
		/// Performs no reading or writing; it only forwards the field lookup to Utility.
		/// </summary>
		public static FieldInfo[] GetFieldsInDeclarationOrder(this Type Type) { return Utility.GetFieldsInDeclarationOrder(Type); }
	}
}
