/*
 * Supplies the font families that WPF lists, for use in place of FreeType. SystemFontFamilies
 * yields a new wrapper for each WPF system family every time it is enumerated. Each wrapper takes
 * its name through Utility.GetName and keeps only the typefaces whose TryGetGlyphTypeface
 * succeeds. Every typeface claims outlines and scaling and reports no fixed sizes, so CreateFont
 * always sizes it through SizeNumber. CreateFont builds a WindowsPresentationFoundationFont from
 * the size, the GlyphTypeface and the name.
 */
using System;
using System.Collections.Generic;

namespace DalnoZo.Radical.Pure3DFontCreator
{
    /// <summary>
    /// The font families that WPF knows, each typeface over its GlyphTypeface; used when FreeType is missing.
    /// </summary>
    public class WindowsPresentationFoundationFontFamily : FontFamily
    {
        private readonly string Name;
        private readonly List<Typeface> _Typefaces = new List<Typeface>();
        public static IEnumerable<WindowsPresentationFoundationFontFamily> SystemFontFamilies
        {
            get
            {
                // The body runs lazily, so the families are read only when enumerated.
                foreach (var MediaFontFamily in System.Windows.Media.Fonts.SystemFontFamilies)
                    yield return new WindowsPresentationFoundationFontFamily(MediaFontFamily);
            }
        }
        public WindowsPresentationFoundationFontFamily(System.Windows.Media.FontFamily MediaFontFamily)
        {
            this.Name = Utility.GetName(MediaFontFamily.FamilyNames);
            foreach (var MediaTypeface in MediaFontFamily.GetTypefaces())
            {
                System.Windows.Media.GlyphTypeface GlyphTypeface;
                // A typeface without a GlyphTypeface is left out, so a family can end up with no
                // typefaces.
                if (MediaTypeface.TryGetGlyphTypeface(out GlyphTypeface))
                    this._Typefaces.Add(new Typeface(Utility.GetName(MediaTypeface.FaceNames), GlyphTypeface));
            }
        }
        public override string ToString()
        {
            return Name;
        }
        public override IEnumerable<FontFamily.Typeface> Typefaces
        {
            get
            {
                return this._Typefaces;
            }
        }
        public class Typeface : FontFamily.Typeface
        {
            private readonly string Name;
            private readonly System.Windows.Media.GlyphTypeface GlyphTypeface;
            public Typeface(string Name, System.Windows.Media.GlyphTypeface GlyphTypeface)
            {
                this.Name = Name;
                this.GlyphTypeface = GlyphTypeface;
            }
            public override string ToString()
            {
                return Name;
            }
            public override Font CreateFont(float Size, float Scale, string Name)
            {
                return new WindowsPresentationFoundationFont(Size, GlyphTypeface, Name);
            }
            public override bool IsScalable
            {
                get
                {
                    return true;
                }
            }
            public override bool HasOutlines
            {
                get
                {
                    return true;
                }
            }
            /// <summary>
            /// Null, together with HasOutlines being true, keeps CreateFont's SizeList hidden.
            /// </summary>
            public override FontFamily.Typeface.AvailableSize[] AvailableSizes
            {
                get
                {
                    return null;
                }
            }
            public override int GetBlockCharacters(Block Block)
            {
                // The count comes from Utility over the GlyphTypeface, for the given block.
                return Utility.GetGlyphTypefaceBlockCharacters(GlyphTypeface, Block);
            }
        }
    }
}
