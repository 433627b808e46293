/*
 * Adapts a WPF GlyphTypeface to Font and draws each glyph as a vector outline filled through GDI+.
 * GlyphTypeface metrics are in em units, so each one is multiplied by Size. Characters and glyphs
 * are built on first request and cached per code and per glyph index, and an unmapped code caches
 * as null.
 */
using System;
using System.Collections.Generic;

namespace DalnoZo.Radical.Pure3DFontCreator
{
    public class WindowsPresentationFoundationFont : Font
    {
        private readonly float _Size;
        private readonly System.Windows.Media.GlyphTypeface GlyphTypeface;
        private readonly string _Name;
        public override string Name
        {
            get { return _Name; }
        }
        public override float Height
        {
            // Em-relative value times size: a Height of 1.2 at size 20 gives 24.
            get { return (float)GlyphTypeface.Height * _Size; }
        }
        public override float Baseline
        {
            get { return (float)GlyphTypeface.Baseline * _Size; }
        }
        public override float Size
        {
            get { return _Size; }
        }
        /// <summary>
        /// Yields every mapped character lazily, and each glyph is built through the GetGlyph
        /// cache.
        /// </summary>
        public override IEnumerable<KeyValuePair<int, IGlyph>> CharacterToGlyphMap
        {
            get
            {
                foreach (var KeyAndValue in GlyphTypeface.CharacterToGlyphMap)
                    yield return new KeyValuePair<int, IGlyph>(KeyAndValue.Key, GetGlyph(KeyAndValue.Value));
            }
        }
        private readonly Dictionary<int, Character> Characters = new Dictionary<int, Character>();
        private readonly Dictionary<ushort, Glyph> Glyphs = new Dictionary<ushort, Glyph>();
        public WindowsPresentationFoundationFont(float Size, System.Windows.Media.GlyphTypeface GlyphTypeface, string Name)
        {
            this._Size = Size;
            this.GlyphTypeface = GlyphTypeface;
            this._Name = Name;
        }
        /// <summary>
        /// The outline is produced at Size and converted to a GDI+ path. The advance width, given
        /// in ems, is scaled the same way; for example, 0.5 at size 20 gives 10.
        /// </summary>
        private Glyph CreateGlyph(ushort GlyphIndex)
        {
            var Path = this.GlyphTypeface.GetGlyphOutline(GlyphIndex, _Size, _Size);
            var AdvanceWidth = GlyphTypeface.AdvanceWidths[GlyphIndex];
            var GraphicsPath = Utility.GetGraphicsPath(Path);
            return new Glyph(this, GraphicsPath, (float)AdvanceWidth * this._Size);
        }
        /// <summary>
        /// Returns null for codes the typeface does not map; GetCharacter caches that null as well.
        /// </summary>
        private Character CreateCharacter(int Code)
        {
            ushort GlyphIndex;
            if (!GlyphTypeface.CharacterToGlyphMap.TryGetValue(Code, out GlyphIndex))
                return null;
            return new Character(Code, GetGlyph(GlyphIndex));
        }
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
        public override IGlyph GetFallbackGlyph()
        {
            // Glyph index 0 is the font's missing-glyph slot.
            return GetGlyph(0);
        }
        private class Glyph : Font.Glyph
        {
            public override System.Drawing.RectangleF Bounds { get; }
            private readonly System.Drawing.Drawing2D.GraphicsPath GraphicsPath;
            private readonly float _Advance;
            /// <summary>
            /// Bounds are the path's bounds widened by one unit on each side and rounded outward to
            /// whole numbers. Example: a left edge of 2.3 and a right edge of 7.6 become 1 and 9,
            /// giving width 8. LeftBearing and Width both come from these widened bounds.
            /// </summary>
            public Glyph(WindowsPresentationFoundationFont Font, System.Drawing.Drawing2D.GraphicsPath GraphicsPath, float Advance) : base(Font)
            {
                this.GraphicsPath = GraphicsPath;
                this._Advance = Advance;
                var Bounds = this.GraphicsPath.GetBounds();
                const float GrowPixels = 1;
                float Left = (float)Math.Floor(Bounds.Left - GrowPixels);
                float Top = (float)Math.Floor(Bounds.Top - GrowPixels);
                float Right = (float)Math.Ceiling(Bounds.Right + GrowPixels);
                float Bottom = (float)Math.Ceiling(Bounds.Bottom + GrowPixels);
                this.Bounds = new System.Drawing.RectangleF(Left, Top, Right - Left, Bottom - Top);
            }
            public override float LeftBearing
            {
                get
                {
                    return Bounds.Left;
                }
            }
            public override float Width
            {
                get
                {
                    return this.Bounds.Width;
                }
            }
            public override float Advance
            {
                get
                {
                    return _Advance;
                }
            }
            /// <summary>
            /// Shifts the origin so the widened left bound lands on Point.X and the path's y origin
            /// on Point.Y. Save and Restore put the caller's transform back even if filling throws.
            /// </summary>
            public override void Draw(System.Drawing.Graphics Graphics, System.Drawing.Color Colour, System.Drawing.PointF Point)
            {
                if (this.GraphicsPath == null)
                    return;
                var State = Graphics.Save();
                try
                {
                    Graphics.TranslateTransform(Point.X - Bounds.Left, Point.Y);
                    using (var Brush = new System.Drawing.SolidBrush(Colour))
                        Graphics.FillPath(Brush, this.GraphicsPath);
                }
                finally
                {
                    Graphics.Restore(State);
                }
            }
        }
    }
}
