/*
 * Static helpers for binary input and output and for Windows Forms UI. Readers and writers take a
 * BigEndian flag and otherwise keep BinaryReader/BinaryWriter's little-endian layout. Integers
 * pass through IPAddress host/network order conversion, floats have their bytes reversed, and
 * vectors, matrices and quaternions are consecutive floats. Alignment helpers compute padding to
 * the next multiple, and string helpers cover fixed-length or zero-terminated ASCII,
 * four-character codes and UTF-16 surrogate pairs. Win32 calls supply file titles, list-view group
 * hit testing and the active window, each with a fallback when the native library or entry point
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using SharpDX;
using System.Diagnostics;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace DalnoZo
{
	/// <summary>
	/// Abstract and made only of static members, so it cannot be instantiated directly and acts as
	/// a container for helpers.
	/// </summary>
	public abstract class Utility
	{
		#region Methods
		/// <summary>
		/// Pads String with zero bytes to exactly Length. A string of Length characters gets no
		/// terminating zero, and a longer one makes CopyTo throw.
		/// </summary>
		public static void WriteZeroTerminatedASCIIString(BinaryWriter Writer, string String, int Length)
		{
			byte[] Bytes = new byte[Length];
			ASCIIEncoding.ASCII.GetBytes(String).CopyTo(Bytes, 0);
			Writer.Write(Bytes);
		}

		/// <summary>
		/// Consumes Length bytes (fewer at stream end), then cuts the text at the first zero; with
		/// no zero the whole array becomes text.
		/// </summary>
		public static string ReadZeroTerminatedASCIIString(BinaryReader Reader, int Length)
		{
			byte[] Bytes = Reader.ReadBytes(Length);
			int Index = Array.IndexOf(Bytes, (byte)0);
			return ASCIIEncoding.ASCII.GetString(Bytes, 0, Index != -1 ? Index : Bytes.Length);
		}

		public static bool IsPowerOfTwo(uint x)
		{
			// ~x + 1 is two's-complement negation, so x & -x isolates the lowest set bit, which
			// equals x only when one bit is set: 8 gives 8, but 12 gives 4. Zero is excluded
			// explicitly.
			return (x != 0) && ((x & (~x + 1)) == x);
		}

		/// <summary>
		/// Padding up to the next multiple: 13 with alignment 8 leaves remainder 5, so 3 is
		/// returned and Align gives 16; an aligned address gets 0. Alignment 0 throws
		/// DivideByZeroException.
		/// </summary>
		public static uint GetAlignSize(uint Address, uint Alignment)
		{
			uint Mod = Address % Alignment;
			if (Mod == 0)
				return 0;
			return Alignment - Mod;
		}

		public static uint Align(uint Address, uint Alignment)
		{
			return Address + GetAlignSize(Address, Alignment);
		}

		public static void Align(ref uint Address, uint Alignment)
		{
			Address += GetAlignSize(Address, Alignment);
		}

		public static int GetAlignSize(int Address, int Alignment)
		{
			int Mod = Address % Alignment;
			if (Mod == 0)
				return 0;
			return Alignment - Mod;
		}

		public static int Align(int Address, int Alignment)
		{
			return Address + GetAlignSize(Address, Alignment);
		}

		public static void Align(ref int Address, int Alignment)
		{
			Address += GetAlignSize(Address, Alignment);
		}

		public static long GetAlignSize(long Address, long Alignment)
		{
			long Mod = Address % Alignment;
			if (Mod == 0)
				return 0;
			return Alignment - Mod;
		}

		public static long Align(long Address, long Alignment)
		{
			return Address + GetAlignSize(Address, Alignment);
		}

		public static void Align(ref long Address, long Alignment)
		{
			Address += GetAlignSize(Address, Alignment);
		}

		public static void Write(BinaryWriter Writer, uint Value, bool BigEndian)
		{
			// Casting to int reuses the signed overload and keeps the bits; on a little-endian
			// host 0x01020304 is written as bytes 01 02 03 04.
			Writer.Write(BigEndian ? (uint)IPAddress.HostToNetworkOrder((int)Value) : Value);
		}

		public static void Write(BinaryWriter Writer, int Value, bool BigEndian)
		{
			Writer.Write(BigEndian ? IPAddress.HostToNetworkOrder(Value) : Value);
		}

		public static void Write(BinaryWriter Writer, ushort Value, bool BigEndian)
		{
			Writer.Write(BigEndian ? (ushort)IPAddress.HostToNetworkOrder((short)Value) : Value);
		}

		public static void Write(BinaryWriter Writer, short Value, bool BigEndian)
		{
			Writer.Write(BigEndian ? IPAddress.HostToNetworkOrder(Value) : Value);
		}

		public static void Write(BinaryWriter Writer, float Value, bool BigEndian)
		{
			if (BigEndian) {
				// BitConverter yields host order; writing bytes 3 down to 0 reverses them, giving
				// big-endian output on a little-endian host.
				byte[] bytes = BitConverter.GetBytes(Value);
				Writer.Write(bytes[3]);
				Writer.Write(bytes[2]);
				Writer.Write(bytes[1]);
				Writer.Write(bytes[0]);
				return;
			}
			Writer.Write(Value);
		}

		public static void Write(BinaryWriter Writer, Vector3 Value, bool BigEndian)
		{
			Write(Writer, Value.X, BigEndian);
			Write(Writer, Value.Y, BigEndian);
			Write(Writer, Value.Z, BigEndian);
		}

		public static void Write(BinaryWriter Writer, Vector2 Value, bool BigEndian)
		{
			Write(Writer, Value.X, BigEndian);
			Write(Writer, Value.Y, BigEndian);
		}

		/// <summary>
		/// Row by row, M11 through M44, the same order ReadMatrix uses.
		/// </summary>
		public static void Write(BinaryWriter Writer, Matrix Value, bool BigEndian)
		{
			Write(Writer, Value.M11, BigEndian);
			Write(Writer, Value.M12, BigEndian);
			Write(Writer, Value.M13, BigEndian);
			Write(Writer, Value.M14, BigEndian);
			Write(Writer, Value.M21, BigEndian);
			Write(Writer, Value.M22, BigEndian);
			Write(Writer, Value.M23, BigEndian);
			Write(Writer, Value.M24, BigEndian);
			Write(Writer, Value.M31, BigEndian);
			Write(Writer, Value.M32, BigEndian);
			Write(Writer, Value.M33, BigEndian);
			Write(Writer, Value.M34, BigEndian);
			Write(Writer, Value.M41, BigEndian);
			Write(Writer, Value.M42, BigEndian);
			Write(Writer, Value.M43, BigEndian);
			Write(Writer, Value.M44, BigEndian);
		}

		public static void Write(BinaryWriter Writer, Matrix3x3 Value, bool BigEndian)
		{
			Write(Writer, Value.M11, BigEndian);
			Write(Writer, Value.M12, BigEndian);
			Write(Writer, Value.M13, BigEndian);
			Write(Writer, Value.M21, BigEndian);
			Write(Writer, Value.M22, BigEndian);
			Write(Writer, Value.M23, BigEndian);
			Write(Writer, Value.M31, BigEndian);
			Write(Writer, Value.M32, BigEndian);
			Write(Writer, Value.M33, BigEndian);
		}

		public static void Write(BinaryWriter Writer, Quaternion Value, bool BigEndian)
		{
			// Stored W first; ReadQuaternion reads W first as well and passes it last to the
			// constructor.
			Write(Writer, Value.W, BigEndian);
			Write(Writer, Value.X, BigEndian);
			Write(Writer, Value.Y, BigEndian);
			Write(Writer, Value.Z, BigEndian);
		}

		public static void Write(BinaryWriter Writer, SymmetricMatrix3x3 Value, bool BigEndian)
		{
			Write(Writer, Value.XX, BigEndian);
			Write(Writer, Value.XY, BigEndian);
			Write(Writer, Value.XZ, BigEndian);
			Write(Writer, Value.YY, BigEndian);
			Write(Writer, Value.YZ, BigEndian);
			Write(Writer, Value.ZZ, BigEndian);
		}

		public static ulong ReadUInt64(BinaryReader Reader, bool BigEndian)
		{
			return BigEndian ? (ulong)IPAddress.NetworkToHostOrder((long)Reader.ReadUInt64()) : Reader.ReadUInt64();
		}

		public static long ReadInt64(BinaryReader Reader, bool BigEndian)
		{
			return BigEndian ? IPAddress.NetworkToHostOrder(Reader.ReadInt64()) : Reader.ReadInt64();
		}

		public static uint ReadUInt32(BinaryReader Reader, bool BigEndian)
		{
			// Mirrors Write: the int cast and back reinterpret bits with no range check.
			return BigEndian ? (uint)IPAddress.NetworkToHostOrder((int)Reader.ReadUInt32()) : Reader.ReadUInt32();
		}

		public static int ReadInt32(BinaryReader Reader, bool BigEndian)
		{
			return BigEndian ? IPAddress.NetworkToHostOrder(Reader.ReadInt32()) : Reader.ReadInt32();
		}

		public static ushort ReadUInt16(BinaryReader Reader, bool BigEndian)
		{
			return BigEndian ? (ushort)IPAddress.NetworkToHostOrder((short)Reader.ReadUInt16()) : Reader.ReadUInt16();
		}

		public static short ReadInt16(BinaryReader Reader, bool BigEndian)
		{
			return BigEndian ? IPAddress.NetworkToHostOrder(Reader.ReadInt16()) : Reader.ReadInt16();
		}

		public static float ReadSingle(BinaryReader Reader, bool BigEndian)
		{
			// Reversing the four raw bytes undoes the order Write produced before BitConverter
			// decodes them.
			if (BigEndian) {
				byte[] buf = Reader.ReadBytes(4);
				Array.Reverse(buf);
				return BitConverter.ToSingle(buf, 0);
			}
			return Reader.ReadSingle();
		}

		public static double ReadDouble(BinaryReader Reader, bool BigEndian)
		{
			if (BigEndian) {
				byte[] buf = Reader.ReadBytes(8);
				Array.Reverse(buf);
				return BitConverter.ToDouble(buf, 0);
			}
			return Reader.ReadDouble();
		}

		/// <summary>
		/// Components are read X, Y, Z, the order Write stores them.
		/// </summary>
		public static Vector3 ReadVector3(BinaryReader Reader, bool BigEndian)
		{
			float x = Utility.ReadSingle(Reader, BigEndian);
			float y = Utility.ReadSingle(Reader, BigEndian);
			float z = Utility.ReadSingle(Reader, BigEndian);
			return new Vector3(x, y, z);
		}

		public static Vector2 ReadVector2(BinaryReader Reader, bool BigEndian)
		{
			float x = Utility.ReadSingle(Reader, BigEndian);
			float y = Utility.ReadSingle(Reader, BigEndian);
			return new Vector2(x, y);
		}

		public static Matrix ReadMatrix(BinaryReader Reader, bool BigEndian)
		{
			float m11 = Utility.ReadSingle(Reader, BigEndian);
			float m12 = Utility.ReadSingle(Reader, BigEndian);
			float m13 = Utility.ReadSingle(Reader, BigEndian);
			float m14 = Utility.ReadSingle(Reader, BigEndian);
			float m21 = Utility.ReadSingle(Reader, BigEndian);
			float m22 = Utility.ReadSingle(Reader, BigEndian);
			float m23 = Utility.ReadSingle(Reader, BigEndian);
			float m24 = Utility.ReadSingle(Reader, BigEndian);
			float m31 = Utility.ReadSingle(Reader, BigEndian);
			float m32 = Utility.ReadSingle(Reader, BigEndian);
			float m33 = Utility.ReadSingle(Reader, BigEndian);
			float m34 = Utility.ReadSingle(Reader, BigEndian);
			float m41 = Utility.ReadSingle(Reader, BigEndian);
			float m42 = Utility.ReadSingle(Reader, BigEndian);
			float m43 = Utility.ReadSingle(Reader, BigEndian);
			float m44 = Utility.ReadSingle(Reader, BigEndian);
			return new Matrix(m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, m41, m42, m43, m44);
		}

		public static Matrix3x3 ReadMatrix3x3(BinaryReader Reader, bool BigEndian)
		{
			float m11 = Utility.ReadSingle(Reader, BigEndian);
			float m12 = Utility.ReadSingle(Reader, BigEndian);
			float m13 = Utility.ReadSingle(Reader, BigEndian);
			float m21 = Utility.ReadSingle(Reader, BigEndian);
			float m22 = Utility.ReadSingle(Reader, BigEndian);
			float m23 = Utility.ReadSingle(Reader, BigEndian);
			float m31 = Utility.ReadSingle(Reader, BigEndian);
			float m32 = Utility.ReadSingle(Reader, BigEndian);
			float m33 = Utility.ReadSingle(Reader, BigEndian);
			return new Matrix3x3(m11, m12, m13, m21, m22, m23, m31, m32, m33);
		}

		public static Quaternion ReadQuaternion(BinaryReader Reader, bool BigEndian)
		{
			float w = Utility.ReadSingle(Reader, BigEndian);
			float x = Utility.ReadSingle(Reader, BigEndian);
			float y = Utility.ReadSingle(Reader, BigEndian);
			float z = Utility.ReadSingle(Reader, BigEndian);
			return new Quaternion(x, y, z, w);
		}

		public static SymmetricMatrix3x3 ReadSymmetricMatrix3x3(BinaryReader Reader, bool BigEndian)
		{
			float XX = Utility.ReadSingle(Reader, BigEndian);
			float XY = Utility.ReadSingle(Reader, BigEndian);
			float XZ = Utility.ReadSingle(Reader, BigEndian);
			float YY = Utility.ReadSingle(Reader, BigEndian);
			float YZ = Utility.ReadSingle(Reader, BigEndian);
			float ZZ = Utility.ReadSingle(Reader, BigEndian);
			return new SymmetricMatrix3x3(XX, XY, XZ, YY, YZ, ZZ);
		}

		/// <summary>
		/// Pads to four bytes and writes them reversed for big-endian, so "AB" becomes 00 00 'B'
		/// 'A'; more than four characters make CopyTo throw.
		/// </summary>
		public static void WriteFourCC(BinaryWriter Writer, string Value, bool BigEndian)
		{
			byte[] Bytes = new byte[4];
			ASCIIEncoding.ASCII.GetBytes(Value).CopyTo(Bytes, 0);
			if (BigEndian)
			{
				Writer.Write(Bytes[3]);
				Writer.Write(Bytes[2]);
				Writer.Write(Bytes[1]);
				Writer.Write(Bytes[0]);
			}
			else
				Writer.Write(Bytes);
		}

		public static string ReadFourCC(BinaryReader Reader, bool BigEndian)
		{
			byte[] Bytes = Reader.ReadBytes(4);
			if (BigEndian)
				Array.Reverse(Bytes);
			// After reversing, text ends at the first zero, so 00 00 'B' 'A' read big-endian comes
			// back as "AB".
			int Index = Array.IndexOf(Bytes, (byte)0);
			return ASCIIEncoding.ASCII.GetString(Bytes, 0, Index != -1 ? Index : Bytes.Length);
		}

		public static string FormatVersion(Version Version)
		{
			string Result = Version.Major.ToString();
			Result += "." + Version.Minor.ToString();
			if (Version.Build != 0 || Version.Revision != 0)
			{
				Result += "." + Version.Build.ToString();
				if (Version.Revision != 0)
					Result += "." + Version.Revision.ToString();
			}
			return Result;
		}

		[DllImport("comdlg32.dll", EntryPoint = "GetFileTitle")]
		static extern int NativeGetFileTitle(string lpszFile, StringBuilder lpszTitle, int cbBuf);

		/// <summary>
		/// The first native call passes no buffer and uses its return value as the capacity; the
		/// second fills the buffer. Without comdlg32 or its entry point, the file-name part of the
		/// path is returned.
		/// </summary>
		public static string GetFileTitle(string Path)
		{
			try
			{
				StringBuilder Builder = new StringBuilder(NativeGetFileTitle(Path, null, 0));
				NativeGetFileTitle(Path, Builder, Builder.Capacity);
				return Builder.ToString();
			}
			catch (EntryPointNotFoundException)
			{
				return System.IO.Path.GetFileName(Path);
			}
			catch (DllNotFoundException)
			{
				return System.IO.Path.GetFileName(Path);
			}
		}

		/// <summary>
		/// Format16bppArgb1555 has one alpha bit, so it is handled before the formula. Other alpha
		/// formats are treated as four equal channels: 32bpp gives 8 and 64bpp gives 16. Formats
		/// without alpha give 0.
		/// </summary>
		public static int GetAlphaDepth(PixelFormat PixelFormat)
		{
			if (PixelFormat == PixelFormat.Format16bppArgb1555)
				return 1;
			if (!Image.IsAlphaPixelFormat(PixelFormat))
				return 0;
			int BitsPerPixel = Image.GetPixelFormatSize(PixelFormat);
			System.Diagnostics.Trace.Assert(BitsPerPixel % 4 == 0);
			return BitsPerPixel / 4;
		}

		public static bool IsIndexed(PixelFormat PixelFormat)
		{
			// Indexed is a flag bit inside PixelFormat values, so any format carrying it counts.
			return (PixelFormat & PixelFormat.Indexed) != 0;
		}

		public static int GetNumericUpDownIntegerValue(NumericUpDown NumericUpDown)
		{
			// Value is a decimal; midpoints round away from zero, so 2.5 gives 3 and -2.5 gives
			// -3.
			return (int)Math.Round(NumericUpDown.Value, MidpointRounding.AwayFromZero);
		}
		#endregion

		#region Win32
		/// <summary>
		/// Four ints in the field order of Win32 RECT, so it can be passed by ref to SendMessage;
		/// C# structs default to sequential layout.
		/// </summary>
		private struct Win32Rect
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public Win32Rect(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			public bool IsEmpty
			{
				get
				{
					return left >= right || top >= bottom;
				}
			}

			public static Win32Rect Empty
			{
				get
				{
					return new Win32Rect(0, 0, 0, 0);
				}
			}

			/// <summary>
			/// For right-to-left it swaps left and right; top and bottom stay.
			/// </summary>
			public void Normalize(bool isRtoL)
			{
				if (isRtoL)
				{
					int temp = left;
					left = right;
					right = temp;
				}
			}
		}
		#endregion

		#region ListView
		const int LVM_FIRST = 0x1000;
		/// <summary>
		/// LVGGR_HEADER travels in the rectangle's top field on input to choose which group
		/// rectangle is returned.
		/// </summary>
		const int LVM_GETGROUPRECT = (LVM_FIRST + 98);
		const int LVGGR_HEADER = 1;

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, ref Win32Rect lParam);

		/// <summary>
		/// wParam carries the group id, and the rectangle serves as input and output. Any result
		/// other than 1, or a missing native library or entry point, yields null. Reading
		/// ListView.Handle creates the control's handle if it has none yet.
		/// </summary>
		private static Rectangle? GetListViewGroupRect(ListView ListView, int Id)
		{
			Win32Rect win32Rect = new Win32Rect();
			win32Rect.top = LVGGR_HEADER;

			int result;
			try
			{
				result = SendMessage(ListView.Handle, LVM_GETGROUPRECT, (IntPtr)Id, ref win32Rect);
			}
			catch (EntryPointNotFoundException)
			{
				return null;
			}
			catch (DllNotFoundException)
			{
				return null;
			}
			if (result != 1)
				return null;
			// Converts edge coordinates into position plus width and height.
			return new Rectangle(win32Rect.left, win32Rect.top, win32Rect.right - win32Rect.left, win32Rect.bottom - win32Rect.top);
		}

		private static int GetListViewGroupId(ListViewGroup Group)
		{
			// Reads the non-public instance property named ID through reflection and unboxes it as
			// int.
			return (int)typeof(ListViewGroup).GetProperty("ID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Group, null);
		}

		public static Rectangle? GetListViewGroupRect(ListViewGroup Group)
		{
			return GetListViewGroupRect(Group.ListView, GetListViewGroupId(Group));
		}

		/// <summary>
		/// Returns the first group, in collection order, whose rectangle contains Point. Groups
		/// whose rectangle cannot be fetched are skipped, and null means no match.
		/// </summary>
		public static ListViewGroup GetListViewGroupAt(ListView ListView, Point Point)
		{
			for (int i = 0; i < ListView.Groups.Count; i++)
			{
				// Get rect of current group
				Rectangle? rect = GetListViewGroupRect(ListView.Groups[i]);
				if (rect.HasValue)
				{
					// Check if point is inside
					if (rect.Value.Contains(Point))
					{
						// Return group
						return ListView.Groups[i];
					}
				}
			}
			return null;
		}
		#endregion

		#region ReadZeroTerminatedASCIIString
		/// <summary>
		/// Reads until a zero byte, which is consumed but not included; reaching the end first
		/// makes ReadByte throw EndOfStreamException.
		/// </summary>
		public static string ReadZeroTerminatedASCIIString(BinaryReader Reader)
		{
			string Result = "";
			byte Byte;
			while ((Byte = Reader.ReadByte()) != 0)
				Result += ASCIIEncoding.ASCII.GetString(new byte[] { Byte });
			return Result;
		}
		#endregion

		public static FieldInfo[] GetFieldsInDeclarationOrder(Type Type)
		{
			// GetFields returns only public fields; sorting by MetadataToken puts them in metadata
			// definition order instead of relying on GetFields' order.
			return Type.GetFields().OrderBy(field => field.MetadataToken).ToArray();
		}

		public static double GetNextPowerOfTwo(double Value)
		{
			// Rounds log2 up: 5 gives log 2.32, ceiling 3, result 8, and an exact power such as 8
			// returns itself. Zero gives 0 and negative input NaN.
			return Math.Pow(2, Math.Ceiling(Math.Log(Value, 2)));
		}

		#region UTF16
		/// <summary>
		/// Accepts only code points 0x10000 to 0x10FFFF and needs units to hold two entries.
		/// U+1F600 leaves 0xF600 after subtraction, giving 0xD83D and 0xDE00.
		/// </summary>
		public static void encode_utf16_pair(uint character, ushort[] units)
		{
			// http://en.wikipedia.org/wiki/UTF-16
			if (0x010000 > character || character > 0x10FFFF)
			{
				throw new ArgumentOutOfRangeException();
			}
			uint value = character - 0x10000;
			units[0] = (ushort)(0xD800 + (value >> 10));
			units[1] = (ushort)(0xDC00 + (value & 0x3FF));
		}

		public static uint decode_utf16_pair(ushort[] units)
		{
			if (0xD800 > units[0] || units[0] > 0xDBFF)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (0xDC00 > units[1] || units[1] > 0xDFFF)
			{
				throw new ArgumentOutOfRangeException();
			}
			// Inverse of encoding: 0xD83D, 0xDE00 gives (0x3D << 10) + 0x200 + 0x10000 = 0x1F600;
			// a unit outside its surrogate range throws.
			return 0x10000 + (uint)((units[0] & 0x3FF) << 10) + (uint)(units[1] & 0x3FF);
		}

		/// <summary>
		/// Yields code points lazily. A high surrogate followed by a low one is decoded and both
		/// are consumed; lone surrogates and all other units are yielded as their raw value.
		/// </summary>
		public static IEnumerable<uint> GetCharacters(string String)
		{
			for (int i = 0; i < String.Length; i++)
			{
				if (String[i] >= 0xD800 && String[i] <= 0xDBFF && i + 1 < String.Length && String[i + 1] >= 0xDC00 && String[i + 1] <= 0xDFFF) // surrogate pair
				{
					yield return decode_utf16_pair(new ushort[] { String[i], String[i + 1] });
					i++;
				}
				else // no surrogate pair
				{
					yield return String[i];
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns null when user32 or its entry point is missing; otherwise the handle is wrapped
		/// by NativeWindow.FromHandle, and the result can still be null.
		/// </summary>
		public static IWin32Window GetActiveWindow()
		{
			IntPtr handle;
			try
			{
				handle = NativeGetActiveWindow();
			}
			catch (EntryPointNotFoundException)
			{
				return null;
			}
			catch (DllNotFoundException)
			{
				return null;
			}
			return NativeWindow.FromHandle(handle);
		}

		[DllImport("user32.dll", EntryPoint = "GetActiveWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
		private static extern IntPtr NativeGetActiveWindow();
	}
}
