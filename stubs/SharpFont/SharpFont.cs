// Stand-in for the SharpFont FreeType binding (not served by NuGet here): only the members that
// Pure3DFontCreator calls, each handing on to Debian's libfreetype6 (libfreetype.so.6) by DllImport.
// The structure layouts are those of FreeType's public headers on 64-bit Linux (FT_Long is 64 bits).
using System;
using System.Runtime.InteropServices;

namespace SharpFont
{
	public class FreeTypeException : Exception
	{
		public FreeTypeException(int Error) : base("FreeType error " + Error)
		{
		}
	}

	[Flags]
	public enum LoadFlags
	{
		Color = 1 << 20,
	}

	public enum LoadTarget
	{
		Normal = 0,
	}

	public enum RenderMode
	{
		Normal = 0,
	}

	public struct Fixed26Dot6
	{
		private readonly long Value;

		private Fixed26Dot6(long Value)
		{
			this.Value = Value;
		}

		public static Fixed26Dot6 FromRawValue(long Value)
		{
			return new Fixed26Dot6(Value);
		}

		public long ToRawValue()
		{
			return Value;
		}

		public static explicit operator Fixed26Dot6(float Value)
		{
			return new Fixed26Dot6((long)Math.Round(Value * 64.0));
		}

		public static explicit operator float(Fixed26Dot6 Value)
		{
			return Value.Value / 64f;
		}

		public static Fixed26Dot6 operator +(Fixed26Dot6 A, Fixed26Dot6 B)
		{
			return new Fixed26Dot6(A.Value + B.Value);
		}
	}

	internal static class FT
	{
		const string Dll = "libfreetype.so.6";

		[DllImport(Dll)] public static extern int FT_Init_FreeType(out IntPtr Library);
		[DllImport(Dll)] public static extern int FT_Done_FreeType(IntPtr Library);
		[DllImport(Dll)] public static extern int FT_New_Face(IntPtr Library, byte[] Path, IntPtr FaceIndex, out IntPtr Face);
		[DllImport(Dll)] public static extern int FT_Done_Face(IntPtr Face);
		[DllImport(Dll)] public static extern int FT_Set_Charmap(IntPtr Face, IntPtr CharMap);
		[DllImport(Dll)] public static extern UIntPtr FT_Get_First_Char(IntPtr Face, out uint GlyphIndex);
		[DllImport(Dll)] public static extern UIntPtr FT_Get_Next_Char(IntPtr Face, UIntPtr CharCode, out uint GlyphIndex);
		[DllImport(Dll)] public static extern uint FT_Get_Char_Index(IntPtr Face, UIntPtr CharCode);
		[DllImport(Dll)] public static extern int FT_Select_Size(IntPtr Face, int StrikeIndex);
		[DllImport(Dll)] public static extern int FT_Set_Char_Size(IntPtr Face, IntPtr Width, IntPtr Height, uint HorizontalResolution, uint VerticalResolution);
		[DllImport(Dll)] public static extern int FT_Load_Glyph(IntPtr Face, uint GlyphIndex, int LoadFlags);
		[DllImport(Dll)] public static extern int FT_Render_Glyph(IntPtr Slot, int RenderMode);

		public static void Check(int Error)
		{
			if (Error != 0)
				throw new FreeTypeException(Error);
		}

		// FT_FaceRec, up to the fields that are read.
		[StructLayout(LayoutKind.Sequential)]
		public struct FaceRec
		{
			public IntPtr num_faces, face_index, face_flags, style_flags, num_glyphs;
			public IntPtr family_name, style_name;
			public int num_fixed_sizes;
			public IntPtr available_sizes;
			public int num_charmaps;
			public IntPtr charmaps;
			public IntPtr generic_data, generic_finalizer;
			public IntPtr bbox_xMin, bbox_yMin, bbox_xMax, bbox_yMax;
			public ushort units_per_EM;
			public short ascender, descender, height, max_advance_width, max_advance_height, underline_position, underline_thickness;
			public IntPtr glyph, size, charmap;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct BitmapSizeRec
		{
			public short height, width;
			public IntPtr size, x_ppem, y_ppem;
		}

		// FT_SizeRec: face, generic, then FT_Size_Metrics.
		[StructLayout(LayoutKind.Sequential)]
		public struct SizeRec
		{
			public IntPtr face, generic_data, generic_finalizer;
			public ushort x_ppem, y_ppem;
			public IntPtr x_scale, y_scale, ascender, descender, height, max_advance;
		}

		// FT_GlyphSlotRec, up to the bitmap.
		[StructLayout(LayoutKind.Sequential)]
		public struct GlyphSlotRec
		{
			public IntPtr library, face, next;
			public uint glyph_index;
			public IntPtr generic_data, generic_finalizer;
			public IntPtr width, height, horiBearingX, horiBearingY, horiAdvance, vertBearingX, vertBearingY, vertAdvance;
			public IntPtr linearHoriAdvance, linearVertAdvance, advance_x, advance_y;
			public int format;
			public BitmapRec bitmap;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct BitmapRec
		{
			public uint rows, width;
			public int pitch;
			public IntPtr buffer;
			public ushort num_grays;
			public byte pixel_mode, palette_mode;
			public IntPtr palette;
		}

		public static Fixed26Dot6 Fixed(IntPtr Value)
		{
			return Fixed26Dot6.FromRawValue((long)Value);
		}
	}

	public class Library : IDisposable
	{
		internal IntPtr Handle;

		public Library()
		{
			FT.Check(FT.FT_Init_FreeType(out Handle));
		}

		public void Dispose()
		{
			if (Handle != IntPtr.Zero)
				FT.FT_Done_FreeType(Handle);
			Handle = IntPtr.Zero;
		}
	}

	public class CharMap
	{
		internal readonly IntPtr Handle;

		internal CharMap(IntPtr Handle)
		{
			this.Handle = Handle;
		}
	}

	public class BitmapSize
	{
		public readonly Fixed26Dot6 Size;
		public readonly short NominalWidth;
		public readonly short NominalHeight;

		internal BitmapSize(FT.BitmapSizeRec Rec)
		{
			Size = FT.Fixed(Rec.size);
			NominalWidth = Rec.width;
			NominalHeight = Rec.height;
		}
	}

	public class SizeMetrics
	{
		public readonly Fixed26Dot6 Height;
		public readonly Fixed26Dot6 Descender;

		internal SizeMetrics(FT.SizeRec Rec)
		{
			Height = FT.Fixed(Rec.height);
			Descender = FT.Fixed(Rec.descender);
		}
	}

	public class FTSize
	{
		public readonly SizeMetrics Metrics;

		internal FTSize(IntPtr Handle)
		{
			Metrics = new SizeMetrics(Marshal.PtrToStructure<FT.SizeRec>(Handle));
		}
	}

	public class GlyphMetrics
	{
		public readonly Fixed26Dot6 Width, Height, HorizontalBearingX, HorizontalBearingY, HorizontalAdvance;

		internal GlyphMetrics(FT.GlyphSlotRec Rec)
		{
			Width = FT.Fixed(Rec.width);
			Height = FT.Fixed(Rec.height);
			HorizontalBearingX = FT.Fixed(Rec.horiBearingX);
			HorizontalBearingY = FT.Fixed(Rec.horiBearingY);
			HorizontalAdvance = FT.Fixed(Rec.horiAdvance);
		}
	}

	/// <summary>A rendered glyph bitmap; its pixels are copied when it is read.</summary>
	public class FTBitmap
	{
		public readonly int Width;
		public readonly int Rows;
		public readonly int Pitch;
		public readonly byte PixelMode;
		public readonly byte[] Buffer;

		internal FTBitmap(FT.BitmapRec Rec)
		{
			Width = (int)Rec.width;
			Rows = (int)Rec.rows;
			Pitch = Rec.pitch;
			PixelMode = Rec.pixel_mode;
			Buffer = new byte[Math.Abs(Pitch) * Rows];
			if (Buffer.Length > 0)
				Marshal.Copy(Rec.buffer, Buffer, 0, Buffer.Length);
		}
	}

	public class GlyphSlot
	{
		private readonly IntPtr Handle;

		internal GlyphSlot(IntPtr Handle)
		{
			this.Handle = Handle;
		}

		private FT.GlyphSlotRec Rec
		{
			get { return Marshal.PtrToStructure<FT.GlyphSlotRec>(Handle); }
		}

		public GlyphMetrics Metrics
		{
			get { return new GlyphMetrics(Rec); }
		}

		public FTBitmap Bitmap
		{
			get { return new FTBitmap(Rec.bitmap); }
		}

		public void RenderGlyph(RenderMode Mode)
		{
			FT.Check(FT.FT_Render_Glyph(Handle, (int)Mode));
		}
	}

	public class Face : IDisposable
	{
		private IntPtr Handle;

		public Face(Library Library, string Path, int FaceIndex)
		{
			var PathBytes = System.Text.Encoding.UTF8.GetBytes(Path + "\0");
			FT.Check(FT.FT_New_Face(Library.Handle, PathBytes, (IntPtr)FaceIndex, out Handle));
		}

		private FT.FaceRec Rec
		{
			get { return Marshal.PtrToStructure<FT.FaceRec>(Handle); }
		}

		public int FaceCount { get { return (int)Rec.num_faces; } }
		public bool IsScalable { get { return ((long)Rec.face_flags & 1) != 0; } }
		public bool HasFixedSizes { get { return ((long)Rec.face_flags & 2) != 0; } }
		public string FamilyName { get { return Marshal.PtrToStringAnsi(Rec.family_name); } }
		public string StyleName { get { return Marshal.PtrToStringAnsi(Rec.style_name); } }
		public int CharmapsCount { get { return Rec.num_charmaps; } }
		public FTSize Size { get { return new FTSize(Rec.size); } }
		public GlyphSlot Glyph { get { return new GlyphSlot(Rec.glyph); } }

		public CharMap CharMap
		{
			get { return Rec.charmap == IntPtr.Zero ? null : new CharMap(Rec.charmap); }
		}

		public CharMap[] CharMaps
		{
			get
			{
				var Result = new CharMap[Rec.num_charmaps];
				for (int I = 0; I < Result.Length; I++)
					Result[I] = new CharMap(Marshal.ReadIntPtr(Rec.charmaps, I * IntPtr.Size));
				return Result;
			}
		}

		public BitmapSize[] AvailableSizes
		{
			get
			{
				var Result = new BitmapSize[Rec.num_fixed_sizes];
				var Size = Marshal.SizeOf<FT.BitmapSizeRec>();
				for (int I = 0; I < Result.Length; I++)
					Result[I] = new BitmapSize(Marshal.PtrToStructure<FT.BitmapSizeRec>(Rec.available_sizes + I * Size));
				return Result;
			}
		}

		public void SetCharmap(CharMap CharMap)
		{
			FT.Check(FT.FT_Set_Charmap(Handle, CharMap.Handle));
		}

		public uint GetFirstChar(out uint GlyphIndex)
		{
			return (uint)FT.FT_Get_First_Char(Handle, out GlyphIndex);
		}

		public uint GetNextChar(uint CharCode, out uint GlyphIndex)
		{
			return (uint)FT.FT_Get_Next_Char(Handle, (UIntPtr)CharCode, out GlyphIndex);
		}

		public uint GetCharIndex(uint CharCode)
		{
			return FT.FT_Get_Char_Index(Handle, (UIntPtr)CharCode);
		}

		public void SelectSize(int StrikeIndex)
		{
			FT.Check(FT.FT_Select_Size(Handle, StrikeIndex));
		}

		public void SetCharSize(Fixed26Dot6 Width, Fixed26Dot6 Height, uint HorizontalResolution, uint VerticalResolution)
		{
			FT.Check(FT.FT_Set_Char_Size(Handle, (IntPtr)Width.ToRawValue(), (IntPtr)Height.ToRawValue(), HorizontalResolution, VerticalResolution));
		}

		public void LoadGlyph(uint GlyphIndex, LoadFlags Flags, LoadTarget Target)
		{
			FT.Check(FT.FT_Load_Glyph(Handle, GlyphIndex, (int)Flags | (int)Target));
		}

		public void Dispose()
		{
			if (Handle != IntPtr.Zero)
				FT.FT_Done_Face(Handle);
			Handle = IntPtr.Zero;
		}
	}
}

namespace SharpFont.Gdi
{
	using System.Drawing;
	using System.Drawing.Imaging;

	public static class FTBitmapExtensions
	{
		/// <summary>
		/// A 32-bit ARGB copy of a rendered glyph in one colour, its coverage as alpha
		/// (grey-level, one-bit and BGRA FreeType bitmaps).
		/// </summary>
		public static Bitmap ToGdipBitmap(this FTBitmap FTBitmap, Color Colour)
		{
			// Every result here is a 32-bit ARGB bitmap, and any pixel mode other than one-bit (1)
			// or BGRA (7) is read as one coverage byte per pixel. SharpFont's own ToGdipBitmap
			// instead returns indexed bitmaps for its mono and grey modes, and throws for modes it
			// does not support.
			var Bitmap = new Bitmap(FTBitmap.Width, FTBitmap.Rows, PixelFormat.Format32bppArgb);
			var Pixels = new int[FTBitmap.Width * FTBitmap.Rows];
			var Pitch = Math.Abs(FTBitmap.Pitch);
			for (int Y = 0; Y < FTBitmap.Rows; Y++)
			{
				var Row = (FTBitmap.Pitch < 0 ? FTBitmap.Rows - 1 - Y : Y) * Pitch;
				for (int X = 0; X < FTBitmap.Width; X++)
				{
					int Argb;
					if (FTBitmap.PixelMode == 1)
						Argb = ((FTBitmap.Buffer[Row + X / 8] >> (7 - X % 8)) & 1) != 0 ? Colour.ToArgb() : 0;
					else if (FTBitmap.PixelMode == 7)
						Argb = BitConverter.ToInt32(FTBitmap.Buffer, Row + X * 4);
					else
						Argb = Color.FromArgb(FTBitmap.Buffer[Row + X] * Colour.A / 255, Colour).ToArgb();
					Pixels[Y * FTBitmap.Width + X] = Argb;
				}
			}
			var Data = Bitmap.LockBits(new Rectangle(0, 0, Bitmap.Width, Bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int Y = 0; Y < FTBitmap.Rows; Y++)
				System.Runtime.InteropServices.Marshal.Copy(Pixels, Y * FTBitmap.Width, Data.Scan0 + Y * Data.Stride, FTBitmap.Width);
			Bitmap.UnlockBits(Data);
			return Bitmap;
		}
	}
}
