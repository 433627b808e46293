/*
 * Reads a list of named code point ranges from text and holds each range as an immutable Block.
 * ReadBlocks reads lines until the reader returns null, cuts each line at '#', skips lines left
 * empty, and parses the rest as hex start, '..', hex end, '; ', name. Contains tests whether a
 * code falls in a range, and FontFamily.Typeface.GetBlockCharacters takes a Block as its input.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DalnoZo.Radical.Pure3DFontCreator {
    public class Block {
        public readonly int StartCode;
        public readonly int EndCode;
        public readonly string BlockName;

        public override string ToString() {
            // Hex digits are not padded, so the range 0000..007F named Basic Latin prints as
            // U+0-U+7F (Basic Latin).
            return "U+" + this.StartCode.ToString("X") + "-U+" + this.EndCode.ToString("X") + " (" + this.BlockName + ")";
        }

        public Block(int StartCode, int EndCode, string BlockName) {
            this.StartCode = StartCode;
            this.EndCode = EndCode;
            this.BlockName = BlockName;
        }

        public bool Contains(int Code) {
            // Both ends are inclusive: for 0..7F, codes 0 and 127 match and 128 does not.
            return Code >= StartCode && Code <= EndCode;
        }

        public static List<Block> ReadBlocks(TextReader Reader) {
            List<Block> Blocks = new List<Block>();
            while (true) {
                string Line = Reader.ReadLine();
                if (Line == null) {
                    break;
                }
                int CommentIndex = Line.IndexOf('#');
                if (CommentIndex != -1) {
                    Line = Line.Substring(0, CommentIndex);
                }
                if (Line.Length > 0) {
                    int DotsIndex = Line.IndexOf("..");
                    if (DotsIndex == -1) {
                        throw new FormatException();
                    }
                    // For "0000..007F; Basic Latin" this yields StartCode 0, EndCode 0x7F (127)
                    // and the name "Basic Latin". Text that is not hex makes Int32.Parse throw
                    // FormatException.
                    int StartCode = Int32.Parse(Line.Substring(0, DotsIndex), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                    int EndCodeIndex = DotsIndex + 2;
                    int SemicolonIndex = Line.IndexOf("; ", EndCodeIndex);
                    if (SemicolonIndex == -1) {
                        throw new FormatException();
                    }
                    int EndCode = Int32.Parse(Line.Substring(EndCodeIndex, SemicolonIndex - EndCodeIndex), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                    // The name is all the text after the first "; " that follows the end code,
                    // including any trailing spaces.
                    string BlockName = Line.Substring(SemicolonIndex + 2);
                    Blocks.Add(new Block(StartCode, EndCode, BlockName));
                }
            }
            return Blocks;
        }
    }
}
