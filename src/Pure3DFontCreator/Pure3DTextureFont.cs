/*
 * Wraps a Pure3D texture-font chunk as a TextureFont. The constructor indexes the glyph records
 * from the font's glyph-list child by code and collects the font's texture children as pages.
 * Metric properties read straight from the font chunk's data, and character and glyph lookups both
 * go through the code dictionary. Page images are decoded on first request, cached per index, and
 * released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalnoZo.Radical.Pure3DFontCreator
{
    public class Pure3DTextureFont : TextureFont, IDisposable
    {
        private readonly Pure3D.Chunk TextureFontChunk;
        private readonly Pure3D.Chunk[] TextureChunks;
        private bool disposedValue;

        /// <summary>
        /// Cache of decoded page images keyed by texture index; the font owns these images and
        /// disposes them, so callers should not dispose what GetPageImage returns.
        /// </summary>
        private readonly Dictionary<int, System.Drawing.Image> PageImages = new Dictionary<int, System.Drawing.Image>();
        /// <summary>
        /// Glyphs keyed by character code, filled once in the constructor and only read afterwards.
        /// </summary>
        private readonly Dictionary<int, Glyph> GlyphsByCode = new Dictionary<int, Glyph>();

        public Pure3DTextureFont(Pure3D.Chunk TextureFontChunk)
        {
            this.TextureFontChunk = TextureFontChunk;

            Pure3D.Chunk GlyphListChunk = Pure3D.Utility.FindChunk(this.TextureFontChunk, Pure3D.Chunk.Types.TextureGlyphList);

            // Page index N is the Nth texture child in chunk order, which is what a glyph's
            // TextureNum is matched against in GetPageImage.
            TextureChunks = Pure3D.Utility.FindChunks(this.TextureFontChunk, Pure3D.Chunk.Types.Texture).ToArray();

            foreach (Pure3D.Chunk.TextureGlyphListData.Glyph Glyph in ((Pure3D.Chunk.TextureGlyphListData)GlyphListChunk.Data2).Glyphs)
            {
                // Dictionary.Add throws ArgumentException if two glyph records share a code, so a
                // font with duplicate codes fails to load.
                GlyphsByCode.Add(Glyph.Code, new Glyph(this, Glyph, Glyph.Code));
            }
        }

        private System.Drawing.Image CreatePageImage(int Index)
        {
            System.Drawing.Image Image = Pure3D.Utility.CreateTextureChunkImage(TextureChunks[Index]);

            // WinXP doesn't support transparent PNGs; Convert it to a 32-bit BMP
            if (Environment.OSVersion.Version < new Version(6, 1))
            {
                System.Drawing.Bitmap bm = new System.Drawing.Bitmap(Image);
                Image.Dispose();
                Image = bm;
            }

            return Image;
        }

        public override string Name { get { return ((Pure3D.Chunk.TextureFontData)TextureFontChunk.Data2).Name; } }
        public override float Height { get { return ((Pure3D.Chunk.TextureFontData)TextureFontChunk.Data2).FontHeight; } }
        public override float Baseline { get { return ((Pure3D.Chunk.TextureFontData)TextureFontChunk.Data2).FontBaseLine; } }
        public override float Size { get { return ((Pure3D.Chunk.TextureFontData)TextureFontChunk.Data2).FontSize; } }

        /// <summary>
        /// Yields lazily, upcasting each stored glyph to Font.IGlyph; order follows the
        /// dictionary's enumeration.
        /// </summary>
        public override IEnumerable<KeyValuePair<int, Font.IGlyph>> CharacterToGlyphMap
        {
            get
            {
                foreach (KeyValuePair<int, Glyph> Pair in GlyphsByCode)
                {
                    yield return new KeyValuePair<int, Font.IGlyph>(Pair.Key, Pair.Value);
                }
            }
        }

        public override Font.ICharacter GetCharacter(int Code)
        {
            Glyph LoadedGlyph;
            // When the code is absent, TryGetValue leaves LoadedGlyph null, so callers get null
            // rather than an exception.
            GlyphsByCode.TryGetValue(Code, out LoadedGlyph);
            return LoadedGlyph;
        }
        public override Font.IGlyph GetGlyph(ushort GlyphIndex)
        {
            if (GlyphIndex == 0)
            {
                System.Diagnostics.Debugger.Break();
            }
            // Glyph indexes for pure3d fonts == char code for now
            Glyph LoadedGlyph;
            // The ushort index is used directly as a character-code key, so GetGlyph(65) returns
            // the same object as GetCharacter(65).
            GlyphsByCode.TryGetValue(GlyphIndex, out LoadedGlyph);
            return LoadedGlyph;
        }
        public override Font.IGlyph GetFallbackGlyph()
        {
            // Looks up a fixed code and returns its glyph, or null through the null-conditional
            // operator when the font has no such character.
            return GetCharacter(32639)?.Glyph;
        }

        public override System.Drawing.Image GetPageImage(int Index)
        {
            System.Drawing.Image Image;
            // A missing index is decoded once and cached; an index outside the texture array
            // throws from CreatePageImage before anything is cached.
            if (!PageImages.TryGetValue(Index, out Image))
            {
                Image = CreatePageImage(Index);
                PageImages.Add(Index, Image);
            }
            return Image;
        }

        public override int PageCount { get { return TextureChunks.Length; } }

        protected class Glyph : TextureFont.Glyph, Font.ICharacter
        {
            public readonly Pure3D.Chunk.TextureGlyphListData.Glyph GlyphRecord;
            public int Code { get; }

            public Glyph(Pure3DTextureFont LoadedTextureFont, Pure3D.Chunk.TextureGlyphListData.Glyph Glyph, int Code) : base(LoadedTextureFont)
            {
                this.GlyphRecord = Glyph;
                this.Code = Code;
            }

            public override int PageIndex { get { return GlyphRecord.TextureNum; } }
            public override System.Drawing.PointF BottomLeft { get { return new System.Drawing.PointF(GlyphRecord.BottomLeft.X, GlyphRecord.BottomLeft.Y); } }
            public override System.Drawing.PointF TopRight { get { return new System.Drawing.PointF(GlyphRecord.TopRight.X, GlyphRecord.TopRight.Y); } }
            public override float LeftBearing { get { return GlyphRecord.LeftBearing; } }
            public override float Width { get { return GlyphRecord.Width; } }
            public override float Advance { get { return GlyphRecord.Advance; } }
            Font.IGlyph Font.ICharacter.Glyph { get { return this; } }
            /// <summary>
            /// The rectangle starts at the baseline offset above the origin and spans the full font
            /// height, e.g. Baseline 12, Height 16, Width 8 gives (0, -12, 8, 16).
            /// </summary>
            public override System.Drawing.RectangleF Bounds { get { return new System.Drawing.RectangleF(0, -this.Font.Baseline, this.Width, this.Font.Height); } }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (System.Drawing.Image img in PageImages.Values)
                    {
                        img.Dispose();
                    }
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
