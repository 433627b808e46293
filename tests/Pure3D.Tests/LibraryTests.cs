/*
 * Builds Pure3D files byte by byte, reads them through Pure3D.File and checks the typed chunk
 * tree, compressed input, refused signatures and a byte-exact save. Each chunk header is three
 * 32-bit values: type, the length of header plus own data, and that length plus all children. It
 * also checks the References lookups over hand-built trees, texture name round trips, and chunk
 * naming and cloning. The byte helpers are shared by every test, and Sample is parsed afresh by
 * each test that uses it, so no test sees another's changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalnoZo.Radical;
using Xunit;
using Chunk = DalnoZo.Radical.Pure3D.Chunk;
using References = DalnoZo.Radical.Pure3D.References;
using Types = DalnoZo.Radical.Pure3D.Chunk.Types;

namespace Pure3DTests
{
    public class LibraryTests
    {
        /// <summary>
        /// Concatenates the parts in order; the helpers below build every file image from it.
        /// </summary>
        static byte[] Join(IEnumerable<byte[]> Parts) { return Parts.SelectMany(Part => Part).ToArray(); }
        /// <summary>
        /// Each value becomes four bytes in BitConverter's machine byte order, which is the order
        /// the reader is expected to accept.
        /// </summary>
        static byte[] U32(params uint[] Values) { return Join(Values.Select(BitConverter.GetBytes)); }
        static byte[] F32(params float[] Values) { return Join(Values.Select(BitConverter.GetBytes)); }
        /// <summary>
        /// Writes a length byte, then the text padded with zeros to a multiple of four. For
        /// example, "Font" gives 5 bytes with prefix 4, "Font_0" gives 9 bytes with prefix 8 and
        /// two zero pad bytes, and "" gives the single byte 0.
        /// </summary>
        static byte[] Str(string Text)
        {
            var Bytes = new byte[1 + ((Text.Length + 3) & ~3)];
            Bytes[0] = (byte)(Bytes.Length - 1);
            Encoding.ASCII.GetBytes(Text).CopyTo(Bytes, 1);
            return Bytes;
        }
        /// <summary>
        /// The second header value counts the 12 header bytes plus Data, and the third also counts
        /// the children. For example, the Grid chunk with 6 data bytes and no children gets 18 and
        /// 18.
        /// </summary>
        static byte[] ChunkBytes(Types Type, byte[] Data, params byte[][] Children)
        {
            var ChildBytes = Join(Children);
            return Join(new[] { U32((uint)Type, (uint)(12 + Data.Length), (uint)(12 + Data.Length + ChildBytes.Length)), Data, ChildBytes });
        }
        /// <summary>
        /// The file header has the same shape as a chunk header: signature, 12 for a header with no
        /// data of its own, then the total size.
        /// </summary>
        static byte[] FileBytes(params byte[][] Chunks)
        {
            var ChunkBytes = Join(Chunks);
            return Join(new[] { U32(0xFF443350, 12, (uint)(12 + ChunkBytes.Length)), ChunkBytes });
        }

        // A texture font with one page and one glyph, an unknown chunk, and a few other payloads.
        static readonly byte[] Sample = FileBytes(
            ChunkBytes(Types.TextureFont, Join(new[] { U32(0), Str("Font"), Str(""), F32(32, 0, 37, 30), U32(1) }),
                ChunkBytes(Types.Texture, Join(new[] { Str("Font_0"), U32(0, 4, 4, 32, 8, 1, 0, 0, 0) }),
                    ChunkBytes(Types.Image, Join(new[] { Str("Font_0"), U32(0, 4, 4, 32, 0, 1, 1) }),
                        ChunkBytes(Types.ImageData, Join(new[] { U32(3), new byte[] { 1, 2, 3 } })))),
                ChunkBytes(Types.TextureGlyphList, Join(new[] { U32(1, 0), F32(0, 0.5f, 0.25f, 1, 1, 2, 10, 12), U32('A') }))),
            ChunkBytes((Types)0x12345678, new byte[] { 9, 8, 7, 6, 5 }),
            ChunkBytes(Types.Float1Channel, Join(new[] { U32(0), Encoding.ASCII.GetBytes("TRAN"), U32(1), new byte[] { 7, 0 }, F32(1.5f) })),
            ChunkBytes(Types.PhysicsInertiaMatrix, F32(1, 2, 3, 4, 5, 6)),
            ChunkBytes(Types.PhCylinder, F32(0.5f, 2)),
            ChunkBytes(Types.Grid, new byte[] { 1, 2, 3, 4, 5, 6 }));

        /// <summary>
        /// Parses the whole image from memory, so a parse error surfaces as an exception from this
        /// call.
        /// </summary>
        static Pure3D.File Read(byte[] Bytes)
        {
            return new Pure3D.File(new MemoryStream(Bytes));
        }

        /// <summary>
        /// Returns exactly what Save wrote, so tests can compare it with the input byte for byte.
        /// </summary>
        static byte[] Save(Pure3D.File File)
        {
            var Stream = new MemoryStream();
            File.Save(Stream);
            return Stream.ToArray();
        }

        /// <summary>
        /// Lists every descendant depth-first, each parent before its children, and leaves out
        /// Chunk itself. Under Sample's root this gives the font, texture, image, image data, glyph
        /// list, then the later top-level chunks.
        /// </summary>
        static IEnumerable<Chunk> All(Chunk Chunk)
        {
            return Chunk.Children.SelectMany(Child => new[] { Child }.Concat(All(Child)));
        }

        // Literal-only blocks: each run of up to 15 bytes is its length followed by the bytes.
        static byte[] Compress(byte[] Plain)
        {
            // Each run adds one length byte, so a 40-byte input gives runs of 15, 15 and 10 and a
            // 43-byte block.
            var Block = new List<byte>();
            for (int Index = 0; Index < Plain.Length; Index += 15)
            {
                var Run = Plain.Skip(Index).Take(15).ToArray();
                Block.Add((byte)Run.Length);
                Block.AddRange(Run);
            }
            // The header holds the signature, the plain length, the block length and the plain
            // length again. For 40 plain bytes this gives 40, 43, 40.
            return Join(new[] { U32(0x5A443350, (uint)Plain.Length, (uint)Block.Count, (uint)Plain.Length), Block.ToArray() });
        }

        [Fact]
        public void ReadsATypedChunkTree()
        {
            // The second TextureFont float (0) is never asserted; only the other three are.
            var File = Read(Sample);
            var FontChunk = File.RootChunk.Children[0];
            var Font = (Chunk.TextureFontData)FontChunk.Data2;
            // NumTextures comes from the final U32(1) of the font data.
            Assert.Equal(new object[] { "Font", 32f, 37f, 30f, 1u }, new object[] { Font.Name, Font.FontSize, Font.FontHeight, Font.FontBaseLine, Font.NumTextures });
            Assert.Equal(new[] { "Texture", "TextureGlyphList" }, FontChunk.Children.Select(Child => Child.Type.ToString()));
            Assert.Equal(new byte[] { 1, 2, 3 }, ((Chunk.ImageDataData)FontChunk.Children[0].Children[0].Children[0].Data2).ImageData);
            // Single fails unless the glyph list holds exactly the one glyph whose count U32(1, 0)
            // declares.
            var Glyph = ((Chunk.TextureGlyphListData)FontChunk.Children[1].Data2).Glyphs.Single();
            Assert.Equal(new object[] { 'A', 0, 0.5f, 0.25f, 1f, 10f, 12f }, new object[] { (char)Glyph.Code, Glyph.TextureNum, Glyph.BottomLeft.Y, Glyph.TopRight.X, Glyph.TopRight.Y, Glyph.Width, Glyph.Advance });
            // A type with no known layout keeps its five data bytes unchanged as UnknownData.
            Assert.Equal(new byte[] { 9, 8, 7, 6, 5 }, ((Chunk.UnknownData)File.RootChunk.Children[1].Data2).Data);
            // ZZ is the last of the six inertia floats.
            Assert.Equal(6f, ((Chunk.PhysicsInertiaMatrixData)File.RootChunk.Children[3].Data2).Matrix.ZZ);
            // Length is the second of the cylinder's two floats.
            Assert.Equal(2f, ((Chunk.TheSimpsonsRoadRage.PhCylinderData)File.RootChunk.Children[4].Data2).Length);
        }

        [Fact]
        public void ReadsACompressedFileAsThePlainOne()
        {
            // Compressed stays true after reading, yet Save still yields the plain Sample bytes.
            var File = Read(Compress(Sample));
            Assert.True(File.Compressed);
            Assert.Equal(Sample, Save(File));
        }

        [Fact]
        public void RefusesBigEndianAndUnknownSignatures()
        {
            // This is the file signature with its four bytes reversed.
            Assert.Throws<FileLoadException>(() => Read(Join(new[] { U32(0x503344FF, 12, 12) })));
            // The reversed signature is still refused when it arrives inside a compressed wrapper.
            Assert.Throws<FileLoadException>(() => Read(Compress(U32(0x503344FF, 12, 12))));
            Assert.Throws<FileLoadException>(() => Read(Encoding.ASCII.GetBytes("not a Pure3D file")));
            // A file that ends inside a locator's interior name, which has no terminator yet.
            Assert.Throws<EndOfStreamException>(() => Read(FileBytes(ChunkBytes(Types.Locator, Join(new[] { Str("L"), U32(7, 3), Encoding.ASCII.GetBytes("abcd") })))));
        }

        [Fact]
        public void SavesTheBytesItRead()
        {
            var File = Read(Sample);
            // The first check compares whole files; the loop then checks every chunk's own data on
            // its own.
            Assert.Equal(Sample, Save(File));
            foreach (var Chunk in All(File.RootChunk))
            {
                var Stream = new MemoryStream();
                // GetLength must predict exactly the byte count Write emits, since chunk headers
                // are sized from it.
                Chunk.Data2.Write(new BinaryWriter(Stream), false);
                Assert.Equal(Chunk.Data2.GetLength(), Stream.Length);
            }
        }

        static Chunk Named(Types Type, Chunk.NamedData Data, string Name, params Chunk[] Children)
        {
            // The name is set before the chunk is built and children are appended afterwards, so
            // the caller passes a fresh data object each time.
            Data.Name = Name;
            var Chunk = new Chunk(Type, Data);
            Chunk.Children.AddRange(Children);
            return Chunk;
        }

        static Chunk TextureParam(string Texture)
        {
            // References found in this parameter are reported with FieldName "Value", as the
            // expected list below shows.
            return new Chunk(Types.ShaderTextureParam, new Chunk.ShaderTextureParamData { Param = "TEX", Value = Texture });
        }

        [Fact]
        public void FindsChunksByKindAndNameAndFollowsReferencesOnce()
        {
            var Grain = Named(Types.Texture, new Chunk.TextureData(), "grain");
            var Wood = Named(Types.Texture, new Chunk.TextureData(), "wood", TextureParam("grain"));
            var Shader = Named(Types.Shader, new Chunk.ShaderData(), "shader", TextureParam("wood"), TextureParam("wood"), TextureParam("missing"));
            var Root = new Chunk(Types.Root, null);
            // Root holds a mesh named "wood" before the texture Wood and a second texture named
            // "wood" after it, so kind and order both matter.
            Root.Children.AddRange(new[] { Shader, Named(Types.Mesh, new Chunk.MeshData(), "wood"), Wood, Named(Types.Texture, new Chunk.TextureData(), "wood"), Grain });

            // The mesh named "wood" comes first but is skipped because it is not a texture.
            Assert.Same(Wood, References.FindChunk(Root, References.Resources.Texture, "wood"));
            // Name matching is case-sensitive.
            Assert.Null(References.FindChunk(Root, References.Resources.Texture, "Wood"));
            // With Wood as the last argument the search stops there, so the later texture also
            // named "wood" is not returned either.
            Assert.Null(References.FindChunk(Root, References.Resources.Texture, "wood", Wood));
            Assert.Same(Shader, References.FindChunk(Root, References.Resources.Shader, "shader"));

            var Asked = new List<string>();
            // ToList forces the lazy enumeration, which is what makes the callback run.
            References.FindReferencedChunks(Shader, (Resource, Name, Chunk, FieldName, IgnoreMissing) =>
            {
                Asked.Add(Resource + " " + Name + " " + FieldName);
                return References.FindChunk(Root, Resource, Name);
            }).ToList();
            // The resolver is asked for every reference, including the repeated "wood". Grain,
            // reached through Wood's own parameter, is asked only once, so an already visited
            // chunk is not descended into again. The unresolved "missing" is still asked.
            Assert.Equal(new[] { "Texture wood Value", "Texture grain Value", "Texture wood Value", "Texture missing Value" }, Asked);
        }

        [Fact]
        public void FindsAMeshsOwnStoreChunksBeforeTheMesh()
        {
            var Raw = new Chunk(Types.Raw, new Chunk.UnknownData());
            var Mesh = Named(Types.Mesh, new Chunk.MeshData(), "mesh", Raw);
            var Root = new Chunk(Types.Root, null);
            Root.Children.Add(Mesh);
            // The mesh's Raw child is listed ahead of the mesh itself, after the root.
            Assert.Equal(new[] { Root, Raw, Mesh }, References.FindStoreChunks(Root));
        }

        static Chunk Tree(Types Type, params Chunk[] Children)
        {
            // UnknownData gives each chunk no name, so only types and positions decide the results
            // below.
            var Chunk = new Chunk(Type, new Chunk.UnknownData());
            Chunk.Children.AddRange(Children);
            return Chunk;
        }

        [Fact]
        public void RawChunkFindersSearchTheirParentsAndStopAtBeforeChunk()
        {
            Chunk A = Tree(Types.Raw), B = Tree(Types.Raw), C = Tree(Types.Raw), D = Tree(Types.Raw), E = Tree(Types.Raw), F = Tree(Types.Raw), G = Tree(Types.Raw), H = Tree(Types.Raw);
            var Before = Tree(Types.Raw);
            // A sits directly under the composite, B is inside a RawContainer in it, and C is
            // inside a CollisionVolumeOwner in it.
            var Composite = Tree(Types.CompositeDrawable, A, Tree(Types.RawContainer, B), Tree(Types.CollisionVolumeOwner, C));
            var Billboard = Tree(Types.OldBillboardQuadGroup, D);
            var Controller = Tree(Types.OldFrameController, E);
            var Mesh = Tree(Types.Mesh, F);
            var Volume = Tree(Types.CollisionVolume, G, Tree(Types.CollisionVolumeOwner, H, Before, Tree(Types.Raw)));
            // The Raw directly under Root is in no expected list. The last composite's Raw
            // (Root.Children[6].Children[0]) follows Before in tree order, yet it is in every
            // list.
            var Root = Tree(Types.Root, Tree(Types.Raw), Composite, Billboard, Controller, Mesh, Volume, Tree(Types.CompositeDrawable, Tree(Types.Raw)));

            // Neither Before nor the Raw after it in the owner is returned, while H, which
            // precedes Before there, is.
            Assert.Equal(new[] { A, B, C, G, H, Root.Children[6].Children[0] }, References.FindDataChunks(Root, Before));
            Assert.Equal(new[] { A, B, D, E, Root.Children[6].Children[0] }, References.FindColourChunks(Root, Before));
            // Root itself ends this list and the post- and pre-correct lists, but no other.
            Assert.Equal(new[] { A, B, D, E, Root.Children[6].Children[0], Root }, References.FindBillboardChunks(Root, Before));
            Assert.Equal(new[] { A, B, D, F, Root.Children[6].Children[0] }, References.FindTextureChunks(Root, Before));
            Assert.Equal(new[] { A, B, Root.Children[6].Children[0], Root }, References.FindPostCorrectChunks(Root, Before));
            Assert.Equal(new[] { D, Root.Children[6].Children[0], Root }, References.FindPreCorrectChunks(Root, Before));
            Assert.Equal(new[] { A, B, D, E, F, G, Root.Children[6].Children[0] }, References.FindTexturePackerChunks(Root, Before));
            // With Billboard as the stop chunk, D, E, the later composite's Raw and Root all drop
            // out.
            Assert.Equal(new[] { A, B }, References.FindBillboardChunks(Root, Billboard));
            // With B as the stop chunk only B drops out; A, D, E and the later Raw remain.
            Assert.Equal(new[] { A, D, E, Root.Children[6].Children[0] }, References.FindColourChunks(Root, B));
        }

        [Fact]
        public void TextureNamesReadBackWhatWasWritten()
        {
            // ChunkIndex 7 is compared as 7u below, so the read-back type must be unsigned.
            var Texture = new Pure3D.Texture { Name = (Pure3D.Texture.Names)3, ColourFormat = Pure3D.Texture.ColourFormats.RGB565, DataStaticOffset = 128, InGameFormat = Pure3D.Texture.InGameFormats.RGBA4444, ChunkIndex = 7 };
            var Stream = new MemoryStream();
            var Writer = new StreamWriter(Stream);
            Texture.WritePure3DNames(Writer);
            // Flush pushes the buffered text into the MemoryStream before it is rewound; without
            // it the reader would see an empty stream.
            Writer.Flush();
            Stream.Position = 0;
            var ReadBack = new Pure3D.Texture();
            ReadBack.ReadPure3DNames(new StreamReader(Stream));
            Assert.Equal(new object[] { Texture.Name, Texture.ColourFormat, 128, Texture.InGameFormat, 7u }, new object[] { ReadBack.Name, ReadBack.ColourFormat, ReadBack.DataStaticOffset, ReadBack.InGameFormat, ReadBack.ChunkIndex });
        }

        [Fact]
        public void NamesTypesAndClonesChunks()
        {
            var File = Read(Sample);
            var Texture = File.RootChunk.Children[0].Children[0];
            Assert.Equal("Font_0", Texture.GetName());
            // ToString gives the quoted name followed by the type in brackets.
            Assert.Equal("\"Font_0\" (Texture)", Texture.ToString());
            // An unknown type prints as "Unknown" followed by its value in hex.
            Assert.Equal("Unknown 12345678", File.RootChunk.Children[1].ToString());
            Assert.Equal("TextureGlyphList", Chunk.GetTypeName2(Types.TextureGlyphList));

            // The edits below touch the clone's name, an image data byte, the glyph list and a
            // channel's frame and value arrays.
            var Clone = (Chunk)File.RootChunk.Children[0].Clone();
            ((Chunk.TextureFontData)Clone.Data2).Name = "Other";
            ((Chunk.ImageDataData)Clone.Children[0].Children[0].Children[0].Data2).ImageData[0] = 99;
            ((Chunk.TextureGlyphListData)Clone.Children[1].Data2).Glyphs.Clear();
            var Channel = (Chunk.Float1ChannelData)((Chunk)File.RootChunk.Children[2].Clone()).Data2;
            Channel.Frames[0] = 8;
            Channel.Values[0] = 2.5f;
            // The saved bytes still equal Sample, so Clone copied every one of those arrays and
            // lists rather than sharing them.
            Assert.Equal(Sample, Save(File));
        }
    }
}
