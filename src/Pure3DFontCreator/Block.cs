using System;
using System.Collections.Generic;
using System.IO;

namespace DalnoZo.Radical.Pure3DFontCreator {
    public class Block {
        public readonly int StartCode;
        public readonly int EndCode;
        public readonly string BlockName;

        public override string ToString() {
            return "U+" + this.StartCode.ToString("X") + "-U+" + this.EndCode.ToString("X") + " (" + this.BlockName + ")";
        }

        public Block(int StartCode, int EndCode, string BlockName) {
            this.StartCode = StartCode;
            this.EndCode = EndCode;
            this.BlockName = BlockName;
        }

        public bool Contains(int Code) {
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
                    int Index = Line.IndexOf("..");
                    if (Index == -1) {
                        throw new FormatException();
                    }
                    int StartCode = Int32.Parse(Line.Substring(0, Index), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                    int Index2 = Index + 2;
                    int Index3 = Line.IndexOf("; ", Index2);
                    if (Index3 == -1) {
                        throw new FormatException();
                    }
                    int EndCode = Int32.Parse(Line.Substring(Index2, Index3 - Index2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                    int Index4 = Index3 + 2;
                    string BlockName = Line.Substring(Index4);
                    Blocks.Add(new Block(StartCode, EndCode, BlockName));
                }
            }
            return Blocks;
        }
    }
}
