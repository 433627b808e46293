/*
 * Loads font files through FreeType via SharpFont, groups their faces into families by family
 * name, and turns a chosen face into a Font whose glyphs are rendered as GDI+ bitmaps.
 * FreeTypeFontFamily scans a file or directory. It opens each face only long enough to copy its
 * style name, character map and strike sizes into a Typeface, which keeps just the file path and
 * face index. Typeface.CreateFont reopens the face from that path and hands ownership to a
 * FreeTypeFont. The font applies the FreeType size, then builds and caches a Character per code
 * and a Glyph per glyph index on demand, dividing metrics by MetricsScale so they come out in
 * units of the requested size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using SharpFont.Gdi;

namespace DalnoZo.Radical.Pure3DFontCreator
{
    public class FreeTypeFont : Font, IDisposable
    {
        /// <summary>
        /// FreeType face that all glyphs are loaded from; SetSize changes its current size.
        /// </summary>
        private readonly SharpFont.Face Face;
        /// <summary>
        /// When true, Dispose also disposes Face; Typeface.CreateFont passes true because the face
        /// it opens belongs only to this font.
        /// </summary>
        private readonly bool DisposeFace;
        public override float Size { get; }
        /// <summary>
        /// Factor a scalable face is enlarged by before rendering; Draw later shrinks the bitmap
        /// back by the same factor.
        /// </summary>
        private readonly float Scale;
        private readonly Dictionary<int, Character> Characters = new Dictionary<int, Character>();
        private readonly Dictionary<ushort, Glyph> Glyphs = new Dictionary<ushort, Glyph>();
        public override string Name { get; }
        public override float Height { get; }
        public override float Baseline { get; }
        /// <summary>
        /// Divisor applied to every FreeType metric so results are in units of Size. It is Scale
        /// for a scalable face and 1 for a fixed strike, because Size is then the strike's own
        /// size.
        /// </summary>
        private float MetricsScale;
        /// <summary>
        /// -1 = scalable
        /// </summary>
        private int SizeIndex;
        /// <summary>
        /// Scalable constructor: SizeIndex -1 makes SetSize set a character size of Size * Scale.
        /// Example: Size 12 with Scale 4 renders at 48 and divides metrics by 4, so Height stays in
        /// size-12 units.
        /// </summary>
        public FreeTypeFont(SharpFont.Face Face, bool DisposeFace, float Size, float Scale, string Name)
        {
            this.Face = Face;
            this.DisposeFace = DisposeFace;
            this.Size = Size;
            this.Scale = Scale;
            this.Name = Name;

            this.SizeIndex = -1;
            SetSize();

            this.Height = (float)this.Face.Size.Metrics.Height / MetricsScale;
            // The descender is negative (below the baseline), so adding it to the line height
            // gives the distance from the line top down to the baseline. Example: height 60 and
            // descender -14 give 46 before scaling.
            this.Baseline = (float)(this.Face.Size.Metrics.Height + this.Face.Size.Metrics.Descender) / MetricsScale;
        }
        /// <summary>
        /// Fixed-size constructor: Size is an index into the face's AvailableSizes strikes, and the
        /// reported Size becomes that strike's size, so Scale does not affect the metrics.
        /// </summary>
        public FreeTypeFont(SharpFont.Face Face, bool DisposeFace, int Size, float Scale, string Name)
        {
            this.Face = Face;
            this.DisposeFace = DisposeFace;
            this.SizeIndex = Size;
            this.Scale = Scale;
            this.Name = Name;
            this.Size = (float)this.Face.AvailableSizes[this.SizeIndex].Size;

            SetSize();

            this.Height = (float)this.Face.Size.Metrics.Height / MetricsScale;
            this.Baseline = (float)(this.Face.Size.Metrics.Height + this.Face.Size.Metrics.Descender) / MetricsScale;
        }
        /// <summary>
        /// Applies this font's size to Face. A fixed strike is selected by index; a scalable face
        /// gets Size * Scale as a 26.6 fixed-point character size.
        /// </summary>
        private void SetSize()
        {
            if (this.SizeIndex != -1)
            {
                this.Face.SelectSize(this.SizeIndex);
                this.MetricsScale = (float)this.Face.AvailableSizes[this.SizeIndex].Size / Size;
            }
            else
            {
                if (this.Face.IsScalable)
                {
                    Face.SetCharSize((SharpFont.Fixed26Dot6)(this.Size * this.Scale), (SharpFont.Fixed26Dot6)(this.Size * this.Scale), 0, 0);
                    this.MetricsScale = this.Scale;
                }
                else System.Diagnostics.Debugger.Break();
            }
        }
        /// <summary>
        /// Walks the face's active charmap from its first code and stops when FreeType returns
        /// glyph index 0. The enumeration is lazy, and each glyph goes through GetGlyph, so a full
        /// enumeration renders and caches every mapped glyph.
        /// </summary>
        public override IEnumerable<KeyValuePair<int, IGlyph>> CharacterToGlyphMap
        {
            get
            {
                uint GlyphIndex;
                var CharCode = this.Face.GetFirstChar(out GlyphIndex);
                while (GlyphIndex != 0)
                {
                    yield return new KeyValuePair<int, IGlyph>((int)CharCode, GetGlyph((ushort)GlyphIndex));

                    CharCode = this.Face.GetNextChar(CharCode, out GlyphIndex);
                }
            }
        }
        private Font.Character CreateCharacter(int Code)
        {
            uint GlyphIndex = Face.GetCharIndex((uint)Code);
            // Glyph index 0 means the code is not in the charmap.
            if (GlyphIndex == 0) return null;
            return new Font.Character(Code, GetGlyph((ushort)GlyphIndex));
        }
        /// <summary>
        /// Caches per code, including null results, so each missing code is looked up in the
        /// charmap only once.
        /// </summary>
        public override ICharacter GetCharacter(int Code)
        {
            Character Character;
            if (!Characters.TryGetValue(Code, out Character))
            {
                Character = CreateCharacter(Code);
                Characters.Add(Code, Character);
            }
            return Character;
        }
        public override IGlyph GetFallbackGlyph()
        {
            // Glyph index 0 is the face's missing-glyph slot in FreeType.
            return GetGlyph(0);
        }
        private Glyph CreateGlyph(ushort GlyphIndex)
        {
            return new Glyph(this, GlyphIndex);
        }
        /// <summary>
        /// Each glyph index is rendered once and kept until Dispose, which releases the cached
        /// bitmaps.
        /// </summary>
        public override IGlyph GetGlyph(ushort GlyphIndex)
        {
            Glyph Glyph;
            if (!Glyphs.TryGetValue(GlyphIndex, out Glyph))
            {
                Glyph = CreateGlyph(GlyphIndex);
                Glyphs.Add(GlyphIndex, Glyph);
            }
            return Glyph;
        }
        /// <summary>
        /// One rendered glyph: a white bitmap of the enlarged rendering, plus metrics divided back
        /// to the font's size.
        /// </summary>
        private class Glyph : Font.Glyph, IDisposable
        {
            public override float LeftBearing { get; }
            public override float Width { get; }
            public override float Advance { get; }
            private readonly Bitmap Bitmap;
            private readonly float Height;
            private readonly float HorizontalBearingY;
            public Glyph(FreeTypeFont Font, ushort GlyphIndex) : base(Font)
            {
                // Face has a single glyph slot, so the size is reapplied first. The glyph is then
                // loaded and rendered, and every value below is read from that slot before
                // anything else is loaded.
                Font.SetSize();
                Font.Face.LoadGlyph(GlyphIndex, SharpFont.LoadFlags.Color, SharpFont.LoadTarget.Normal);
                Font.Face.Glyph.RenderGlyph(SharpFont.RenderMode.Normal);
                // Empty glyphs such as spaces render to a zero-sized bitmap. They keep a null
                // Bitmap, so Draw does nothing for them, while their Advance still counts.
                if (Font.Face.Glyph.Bitmap.Width > 0 && Font.Face.Glyph.Bitmap.Rows > 0)
                    this.Bitmap = Font.Face.Glyph.Bitmap.ToGdipBitmap(System.Drawing.Color.White);
                else
                    this.Bitmap = null;
                this.LeftBearing = (float)Font.Face.Glyph.Metrics.HorizontalBearingX / Font.MetricsScale;
                this.Width = (float)Font.Face.Glyph.Metrics.Width / Font.MetricsScale;
                this.Advance = (float)Font.Face.Glyph.Metrics.HorizontalAdvance / Font.MetricsScale;
                this.Height = (float)Font.Face.Glyph.Metrics.Height / Font.MetricsScale;
                // HorizontalBearingY is the rise from the baseline to the glyph's top edge; Bounds
                // and Draw subtract it so the top sits above a baseline origin.
                this.HorizontalBearingY = (float)Font.Face.Glyph.Metrics.HorizontalBearingY / Font.MetricsScale;
            }
            public override RectangleF Bounds
            {
                get
                {
                    // Relative to a baseline origin with y growing downward, so the top edge is
                    // negative.
                    return new RectangleF(0, -HorizontalBearingY, Width, Height);
                }
            }
            public override void Draw(Graphics Graphics, Color Colour, PointF Point)
            {
                if (this.Bitmap == null) return;
                // The bitmap is white, so scaling each channel by the colour's component over 255
                // turns it into Colour, and white needs no matrix. Example: a half-transparent
                // pure red gives diagonal 1, 0, 0, 0.5.
                var ImageAttributes = new ImageAttributes();
                if (Colour != Color.White)
                    ImageAttributes.SetColorMatrix(new ColorMatrix(new float[][] {
                new float[]{Colour.R/255f,0,0,0,0},
                new float[]{0,Colour.G/255f,0,0,0},
                new float[]{0,0,Colour.B/255f,0,0},
                new float[]{0,0,0,Colour.A/255f,0},
                new float[]{0,0,0,0,1},
            }), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                // Point is the baseline origin. The rectangle is in font-size units, so a bitmap
                // rendered at Scale times that size is shrunk into it; e.g. a 40-pixel-wide bitmap
                // with Width 10 is drawn at a quarter size.
                var Rectangle = new RectangleF(Point.X, Point.Y - HorizontalBearingY, Width, Height);
                // This DrawImage overload takes the upper-left, upper-right and lower-left
                // destination corners, in that order.
                var DestinationPoints = new[] {
            new PointF(Rectangle.X, Rectangle.Y),
            new PointF(Rectangle.X+Rectangle.Width, Rectangle.Y),
            new PointF(Rectangle.X, Rectangle.Y+Rectangle.Height),
        };
                var SourceRectangle = new RectangleF(0, 0, Bitmap.Width, Bitmap.Height);
                Graphics.DrawImage(Bitmap, DestinationPoints, SourceRectangle, GraphicsUnit.Pixel, ImageAttributes);
                ImageAttributes.Dispose();
            }
            #region IDisposable Support
            private bool disposedValue = false;
            /// <summary>
            /// Only the bitmap is owned; calls after the first do nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                        Bitmap?.Dispose();
                    disposedValue = true;
                }
            }
            public void Dispose()
            {
                Dispose(true);
            }
            #endregion
        }
        #region IDisposable Support
        private bool disposedValue = false;
        /// <summary>
        /// Disposes every cached glyph bitmap, and the face only when DisposeFace is set.
        /// Characters share these same glyphs, so they need no separate step.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var KeyAndValue in Glyphs)
                        KeyAndValue.Value.Dispose();
                    if (this.DisposeFace)
                        Face.Dispose();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
    /// <summary>
    /// Groups the Typefaces that share one FreeType family name.
    /// </summary>
    public class FreeTypeFontFamily : FontFamily
    {
        private readonly string Name;
        /// <summary>
        /// Adds every usable face in one file to FontFamilies. Opening with face index -1 only asks
        /// FreeType how many faces the file holds. A file FreeType cannot open, such as a non-font
        /// in a scanned directory, is skipped silently.
        /// </summary>
        private static void GetFontFamilies(string Path, Dictionary<string, FreeTypeFontFamily> FontFamilies)
        {
            SharpFont.Face PreFace;
            try
            {
                PreFace = new SharpFont.Face((SharpFont.Library)Program.Library, Path, -1);
            }
            catch (SharpFont.FreeTypeException)
            {
                return;
            }
            try
            {
                // Each face is opened only long enough to build its Typeface, and the finally
                // disposes it even after continue, so Typeface must copy everything it needs while
                // the face is open.
                for (int I = 0; I < PreFace.FaceCount; I++)
                {
                    SharpFont.Face Face;
                    try
                    {
                        Face = new SharpFont.Face((SharpFont.Library)Program.Library, Path, I);
                    }
                    catch (SharpFont.FreeTypeException)
                    {
                        continue;
                    }
                    try
                    {
                        // A face with neither outlines nor bitmap strikes cannot be sized by
                        // FreeTypeFont, so it is left out.
                        if (!Face.IsScalable && !Face.HasFixedSizes)
                        {
                            continue;
                        }
                        // With no charmap selected, the charmap walk finds no characters, so the
                        // first charmap is chosen before Typeface reads them.
                        if (Face.CharMap == null)
                        {
                            if (Face.CharmapsCount > 0)
                                Face.SetCharmap(Face.CharMaps[0]);
                            else
                                System.Diagnostics.Debugger.Break();
                        }
                        FreeTypeFontFamily FontFamily;
                        // Family names are compared ordinally, so names that differ only in case
                        // form separate families.
                        if (!FontFamilies.TryGetValue(Face.FamilyName, out FontFamily))
                        {
                            FontFamily = new FreeTypeFontFamily(Face.FamilyName);
                            FontFamilies.Add(Face.FamilyName, FontFamily);
                        }
                        FontFamily._Typefaces.Add(new Typeface(FontFamily, Face, Path, I));
                    }
                    finally
                    {
                        Face.Dispose();
                    }
                }
            }
            finally
            {
                PreFace.Dispose();
            }
        }
        private static IEnumerable<FreeTypeFontFamily> GetFontFamilies(Dictionary<string, FreeTypeFontFamily> FontFamilies)
        {
            return FontFamilies.Values;
        }
        /// <summary>
        /// Rescans every system font file on each read and returns a new set of families.
        /// </summary>
        public static IEnumerable<FreeTypeFontFamily> SystemFontFamilies
        {
            get
            {
                Dictionary<string, FreeTypeFontFamily> FontFamilies = new Dictionary<string, FreeTypeFontFamily>(StringComparer.Ordinal);
                foreach (var Path in Utility.GetSystemFonts())
                    GetFontFamilies(Path, FontFamilies);
                return GetFontFamilies(FontFamilies);
            }
        }
        public static IEnumerable<FontFamily> GetFontFamilies(string Path)
        {
            Dictionary<string, FreeTypeFontFamily> FontFamilies = new Dictionary<string, FreeTypeFontFamily>(StringComparer.Ordinal);
            // A directory is searched recursively and every file in it is tried; any other path is
            // treated as a single font file.
            if ((System.IO.File.GetAttributes(Path) & System.IO.FileAttributes.Directory) != 0)//The given path is a directory
                foreach (var SubPath in System.IO.Directory.GetFiles(Path, "*", System.IO.SearchOption.AllDirectories))
                    GetFontFamilies(SubPath, FontFamilies);
            else
                GetFontFamilies(Path, FontFamilies);
            return GetFontFamilies(FontFamilies);
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Filled only by GetFontFamilies during a scan.
        /// </summary>
        public readonly List<Typeface> _Typefaces = new List<Typeface>();
        public FreeTypeFontFamily(string Name)
        {
            this.Name = Name;
        }
        public override IEnumerable<FontFamily.Typeface> Typefaces
        {
            get
            {
                return this._Typefaces;
            }
        }
        /// <summary>
        /// Describes one face of a file by path and face index, with its character map and strike
        /// sizes copied at scan time.
        /// </summary>
        public class Typeface : FontFamily.Typeface
        {
            public override bool HasOutlines { get; }
            public override FontFamily.Typeface.AvailableSize[] AvailableSizes { get; }
            private readonly FreeTypeFontFamily FontFamily;
            private readonly string Name;
            private readonly string Path;
            private readonly int Index;
            public override string ToString()
            {
                return Name;
            }
            private readonly Dictionary<int, ushort> CharacterToGlyphMap = new Dictionary<int, ushort>();
            /// <summary>
            /// Face must already have a charmap selected, as GetFontFamilies ensures, or the map
            /// stays empty. AvailableSizes stays null when the face has no fixed strikes.
            /// </summary>
            public Typeface(FreeTypeFontFamily FontFamily, SharpFont.Face Face, string Path, int Index)
            {
                this.FontFamily = FontFamily;
                this.Name = Face.StyleName;
                this.Path = Path;
                this.Index = Index;
                {
                    uint GlyphIndex;
                    var CharCode = Face.GetFirstChar(out GlyphIndex);
                    while (GlyphIndex != 0)
                    {
                        CharacterToGlyphMap.Add((int)CharCode, (ushort)GlyphIndex);
                        CharCode = Face.GetNextChar(CharCode, out GlyphIndex);
                    }
                }
                this.HasOutlines = Face.IsScalable;
                if (Face.HasFixedSizes)
                {
                    var AvailableSizes = new List<FontFamily.Typeface.AvailableSize>();
                    foreach (var AvailableSize in Face.AvailableSizes)
                        AvailableSizes.Add(new FontFamily.Typeface.AvailableSize((float)AvailableSize.Size, AvailableSize.NominalWidth, AvailableSize.NominalHeight));
                    this.AvailableSizes = AvailableSizes.ToArray();
                }
                else
                    this.AvailableSizes = null;
            }
            /// <summary>
            /// Opens a fresh face from Path and Index and gives the new font ownership of it. The
            /// fresh face needs the same charmap fallback used during scanning.
            /// </summary>
            public override Font CreateFont(float Size, float Scale, string Name)
            {
                var Face = new SharpFont.Face((SharpFont.Library)Program.Library, Path, Index);
                if (Face.CharMap == null)
                {
                    if (Face.CharmapsCount > 0)
                        Face.SetCharmap(Face.CharMaps[0]);
                    else
                        System.Diagnostics.Debugger.Break();
                }
                return new FreeTypeFont(Face, true, Size, Scale, Name);
            }
            /// <summary>
            /// Size here is an index into AvailableSizes and selects a fixed strike.
            /// </summary>
            public override Font CreateFont(int Size, float Scale, string Name)
            {
                var Face = new SharpFont.Face((SharpFont.Library)Program.Library, Path, Index);
                if (Face.CharMap == null)
                {
                    if (Face.CharmapsCount > 0)
                        Face.SetCharmap(Face.CharMaps[0]);
                    else
                        System.Diagnostics.Debugger.Break();
                }
                return new FreeTypeFont(Face, true, Size, Scale, Name);
            }
            /// <summary>
            /// Counts mapped codes from StartCode to EndCode inclusive, skipping code 0. Example: a
            /// block from 0x20 to 0x7E with every code mapped gives 95.
            /// </summary>
            public override int GetBlockCharacters(Block Block)
            {
                int Characters = 0;
                for (int CharCode = Block.StartCode; CharCode < Block.EndCode + 1; CharCode++)
                    if (CharCode != 0 && CharacterToGlyphMap.ContainsKey(CharCode))
                        Characters++;
                return Characters;
            }
            public override bool IsScalable
            {
                get
                {
                    return true;
                }
            }
        }
    }
}
