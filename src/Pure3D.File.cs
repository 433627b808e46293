/*
 * Reads and writes a chunked binary file. The stream constructor checks a leading signature for
 * compression and byte order, unwraps compressed data through CompressedStream, reads two header
 * lengths and has the root chunk read its children up to the computed end. Save writes an
 * uncompressed signature, the two lengths and the children, which the constructor can read back.
 * The Utility helpers search only a chunk's direct children, by type, name, index or shader
 * parameter, and can turn a texture chunk's image bytes into an Image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DalnoZo.Radical {
    public static partial class Pure3D {
        public class File {
            /// <summary>
            /// Each big-endian constant is the byte-reversed form of its little-endian partner, so
            /// one little-endian ReadUInt32 tells both the kind of file and its byte order.
            /// </summary>
            internal const uint Signature = 0xFF443350;
            const uint SignatureCompressed = 0x5A443350;
            const uint SignatureBigEndian = 0x503344FF;
            const uint SignatureCompressedBigEndian = 0x5033445A;

            /// <summary>
            /// BigEndian governs the inner chunk data, while CompressedBigEndian governs only the
            /// compressed wrapper's size field and stream.
            /// </summary>
            bool BigEndian;
            public bool Compressed;
            bool CompressedBigEndian;
            public Chunk RootChunk;

            public File() : this(false) {
            }

            private File(bool BigEndian) {
                this.BigEndian = BigEndian;
                RootChunk = new Chunk(this, Chunk.Types.Root, null, null);
            }

            public File(Stream Stream) : this(Stream, false) {
            }

            private File(Stream Stream, bool AllowBigEndian) {
                BinaryReader BinaryReader = new BinaryReader(Stream);

                // The data length read below is added to this position to find where the file
                // ends.
                long StartPosition = BinaryReader.BaseStream.Position;

                uint Signature = BinaryReader.ReadUInt32();
                if (Signature == File.Signature) {
                    Compressed = false;
                    BigEndian = false;
                } else if (Signature == SignatureCompressed) {
                    Compressed = true;
                    CompressedBigEndian = false;
                } else if (Signature == SignatureBigEndian) {
                    Compressed = false;
                    BigEndian = true;
                } else if (Signature == SignatureCompressedBigEndian) {
                    Compressed = true;
                    CompressedBigEndian = true;
                } else {
                    throw new FileLoadException();
                }
                if (Compressed) {
                    // After the wrapper's size field, all further reads go through the
                    // decompressing stream, whose content must start with an uncompressed
                    // signature.
                    uint DataSize = DalnoZo.Utility.ReadUInt32(BinaryReader, CompressedBigEndian);
                    Stream = new CompressedStream(BinaryReader, (int)DataSize, CompressedBigEndian);
                    BinaryReader = new BinaryReader(Stream);

                    Signature = BinaryReader.ReadUInt32();
                    if (Signature == File.Signature) {
                        BigEndian = false;
                    } else if (Signature == SignatureBigEndian) {
                        BigEndian = true;
                    } else {
                        throw new FileLoadException();
                    }
                }

                // The public stream constructor passes false, so big-endian data is detected here
                // and then rejected.
                if (!AllowBigEndian && BigEndian) {
                    throw new FileLoadException();
                }

                // Example: start 0, header length 12 and data length 100 mean the reader already
                // sits at byte 12 after these reads, so no seek is needed, and the children are
                // read up to byte 100.
                uint HeaderLength = DalnoZo.Utility.ReadUInt32(BinaryReader, BigEndian);
                System.Diagnostics.Trace.Assert(HeaderLength >= 12);

                uint DataLength = DalnoZo.Utility.ReadUInt32(BinaryReader, BigEndian);
                System.Diagnostics.Trace.Assert(HeaderLength <= DataLength);

                long EndPosition = StartPosition + DataLength;
                System.Diagnostics.Trace.Assert(EndPosition <= BinaryReader.BaseStream.Length);

                RootChunk = new Chunk(this, Chunk.Types.Root, null, null);
                RootChunk.StartPosition = StartPosition;

                // A header longer than the bytes read is reported and its extra bytes are skipped
                // by seeking.
                if (BinaryReader.BaseStream.Position != StartPosition + HeaderLength) {
                    System.Diagnostics.Trace.Assert(false);
                    BinaryReader.BaseStream.Seek(StartPosition + HeaderLength, SeekOrigin.Begin);
                }

                RootChunk.ReadChildren(BinaryReader, DataLength, EndPosition, BigEndian);

                // If the children stopped short of or past the declared end, the mismatch is
                // reported and the reader is moved to the end so later reads line up.
                if (BinaryReader.BaseStream.Position != EndPosition) {
                    System.Diagnostics.Trace.Assert(false);
                    BinaryReader.BaseStream.Seek(EndPosition, SeekOrigin.Begin);
                }
            }

            public void Save(Stream Stream) {
                BinaryWriter BinaryWriter = new BinaryWriter(Stream);
                // Signature here is the uncompressed constant, so Compressed has no effect on what
                // Save writes.
                DalnoZo.Utility.Write(BinaryWriter, Signature, BigEndian);

                // These two fields are read back by the constructor as header length and data
                // length, so the second must cover the root data plus all children.
                long RootDataLength = RootChunk.GetDataLength();
                DalnoZo.Utility.Write(BinaryWriter, (uint)(RootDataLength), BigEndian);

                long ChildrenLength = RootChunk.GetChildrenLength();
                long RootLength = RootDataLength + ChildrenLength;
                DalnoZo.Utility.Write(BinaryWriter, (uint)(RootLength), BigEndian);

                RootChunk.WriteChildren(BinaryWriter, BigEndian);
            }

            public long GetLength() {
                return RootChunk.GetLength();
            }
        }

        public abstract class Utility : DalnoZo.Utility {
            /// <summary>
            /// Only direct children are checked, and the first match in child order is returned;
            /// the name comparison is case-sensitive.
            /// </summary>
            public static Chunk FindChunk(Chunk Parent, Chunk.Types Type, string Name) {
                return Parent.Children.Find(delegate(Chunk Chunk) {
                    return Chunk.Type == Type && Chunk.Data2 is Chunk.INamedData && String.Equals(((Chunk.INamedData)Chunk.Data2).GetName(), Name, StringComparison.Ordinal);
                });
            }

            public static Chunk FindChunk(Chunk Parent, Chunk.Types Type, uint Index) {
                return Parent.Children.Find(delegate(Chunk Chunk) {
                    return Chunk.Type == Type && Chunk.Data2 is Chunk.IIndexData && ((Chunk.IIndexData)Chunk.Data2).GetIndex() == Index;
                });
            }

            public static Chunk FindChunk(Chunk Parent, Chunk.Types Type) {
                return Parent.Children.Find(delegate(Chunk Chunk) {
                    Chunk.Types ChunkType = Chunk.Type;
                    return ChunkType == Type;
                });
            }

            public static IEnumerable<Chunk> FindChunks(Chunk Parent, Chunk.Types Type) {
                foreach (Chunk Chunk in Parent.Children) {
                    if (Chunk.Type == Type) {
                        yield return Chunk;
                    }
                }
            }

            public static Chunk FindShaderParameterChunk(Chunk Chunk, Chunk.Types Type, string Parameter) {
                return Chunk.Children.Find(delegate(Chunk Chunk2) {
                    return Chunk2.Type == Type && Chunk2.Data2 is Chunk.ShaderParamData && String.Equals(((Chunk.ShaderParamData)Chunk2.Data2).Param, Parameter, StringComparison.Ordinal);
                });
            }

            public static IEnumerable<Chunk> GetInstanceOldScenegraphTransformChunks(Chunk InstanceListChunk) {
                // Each nested FindChunk takes the first child of the given type, so only the first
                // branch of the first root is followed, and only its transform's children that are
                // themselves transforms are yielded.
                foreach (Chunk Chunk in Utility.FindChunk(Utility.FindChunk(Utility.FindChunk(Utility.FindChunk(InstanceListChunk, Chunk.Types.Scenegraph), Chunk.Types.OldScenegraphRoot), Chunk.Types.OldScenegraphBranch), Chunk.Types.OldScenegraphTransform).Children) {
                    if (Chunk.Type == Chunk.Types.OldScenegraphTransform) {
                        yield return Chunk;
                    }
                }
            }

            public static Image CreateTextureChunkImage(Chunk TextureChunk) {
                // The image bytes come from the first ImageData child of the first Image child of
                // the texture chunk.
                Chunk ImageChunk = Utility.FindChunk(TextureChunk, Chunk.Types.Image);
                // The image reads from the stream for its whole life, so the stream stays open.
                MemoryStream MemoryStream = new MemoryStream(((Chunk.ImageDataData)Utility.FindChunk(ImageChunk, Chunk.Types.ImageData).Data2).ImageData);
                return Image.FromStream(MemoryStream);
            }
        }
    }
}
