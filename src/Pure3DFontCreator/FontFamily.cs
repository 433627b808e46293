/*
 * Models a font family as a set of typefaces, each of which builds Font objects at a requested
 * size, scale and name. A typeface reports whether it scales freely, whether it has outlines,
 * which fixed sizes it offers, and how many characters it has within a given Block.
 */
using System;
using System.Collections.Generic;

namespace DalnoZo.Radical.Pure3DFontCreator {
    public abstract class FontFamily {
        public abstract IEnumerable<Typeface> Typefaces {
            get;
        }

        public abstract class Typeface {
            public struct AvailableSize {
                public readonly float Size;
                public readonly float Width;
                public readonly float Height;

                public override string ToString() {
                    return this.Width.ToString() + " x " + this.Height.ToString();
                }

                public AvailableSize(float Size, float Width, float Height) {
                    this.Size = Size;
                    this.Width = Width;
                    this.Height = Height;
                }
            }

            public abstract Font CreateFont(float Size, float Scale, string Name);

            /// <summary>
            /// Integer-size overload; it throws NotSupportedException unless a subclass overrides
            /// it.
            /// </summary>
            public virtual Font CreateFont(int Size, float Scale, string Name) {
                throw new NotSupportedException();
            }

            public abstract bool IsScalable {
                get;
            }

            public abstract bool HasOutlines {
                get;
            }

            public abstract AvailableSize[] AvailableSizes {
                get;
            }

            public abstract int GetBlockCharacters(Block Block);
        }
    }
}
