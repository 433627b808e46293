/*
 * Describes a font abstractly: subclasses supply its name, height, baseline and size, look up
 * characters by code point and glyphs by index, and provide a fallback glyph. A Character pairs a
 * code point with the glyph that draws it, and CharacterToGlyphMap gives the same pairing as a
 * sequence. The Glyph base class keeps the font it belongs to, so its Size combines the glyph's
 * own width with the font-wide height. Subclasses supply the bearing, width, advance, bounds and
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DalnoZo.Radical.Pure3DFontCreator {
    public abstract class Font {
        public abstract string Name {
            get;
        }

        public abstract float Height {
            get;
        }

        public abstract float Baseline {
            get;
        }

        public abstract float Size {
            get;
        }

        public interface ICharacter {
            int Code {
                get;
            }

            IGlyph Glyph {
                get;
            }
        }

        public interface IGlyph {
            float LeftBearing {
                get;
            }

            float Width {
                get;
            }

            float Advance {
                get;
            }

            SizeF Size {
                get;
            }

            RectangleF Bounds {
                get;
            }

            /// <summary>
            /// Renders the glyph in the given colour on a System.Drawing Graphics surface. Each
            /// implementation decides where the glyph sits relative to Point.
            /// </summary>
            void Draw(Graphics Graphics, Color Colour, PointF Point);
        }

        public class Character : ICharacter {
            public int Code {
                get;
                private set;
            }

            public IGlyph Glyph {
                get;
                private set;
            }

            public override string ToString() {
                // Char.ConvertFromUtf32 returns a surrogate pair for code points above 0xFFFF. It
                // throws ArgumentOutOfRangeException for surrogate values and for codes past
                // 0x10FFFF.
                return Char.ConvertFromUtf32(Code);
            }

            public Character(int Code, IGlyph Glyph) {
                this.Code = Code;
                this.Glyph = Glyph;
            }
        }

        public abstract ICharacter GetCharacter(int Code);

        public abstract IEnumerable<KeyValuePair<int, IGlyph>> CharacterToGlyphMap {
            get;
        }

        public abstract IGlyph GetGlyph(ushort GlyphIndex);

        public abstract IGlyph GetFallbackGlyph();

        public abstract class Glyph : IGlyph {
            protected readonly Font Font;

            public abstract float LeftBearing {
                get;
            }

            public abstract float Width {
                get;
            }

            public abstract float Advance {
                get;
            }

            public SizeF Size {
                get {
                    // Every glyph of one font therefore has the font's Height and differs only in
                    // Width.
                    return new SizeF(this.Width, this.Font.Height);
                }
            }

            public abstract RectangleF Bounds {
                get;
            }

            public abstract void Draw(Graphics Graphics, Color Colour, PointF Point);

            public Glyph(Font Font) {
                this.Font = Font;
            }
        }
    }
}
