/*
 * Walks a chunk's children in order and lazily yields the Raw chunks found beneath chosen parent
 * types, each finder choosing a different set of parents. FindRawStoreChunks and FindStoreChunks2 do
 * the recursive descent through container nodes, and the other finders decide which direct
 * children to hand them. Every level stops scanning its own child list when it meets BeforeChunk,
 * so only chunks positioned before it in that list are looked at. Some finders also yield the
 * starting chunk itself as their last result.
 */
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;
using System.Drawing.Imaging;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public static partial class References
        {
            /// <summary>
            /// Depth-first and in child order: a Raw child is yielded, RawContainer and
            /// CollisionVolumeOwner children are searched recursively, and all other types are
            /// ignored; the chunk passed in is never yielded itself. Example: children [Raw A,
            /// RawContainer{Raw B, BeforeChunk, Raw C}, Raw D] yield A, B, D, because the yield
            /// break in the nested call ends only that nested list and the outer loop carries on.
            /// </summary>
            public static IEnumerable<Chunk> FindRawStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    // Ends this level's scan, so no sibling after BeforeChunk is examined or
                    // returned.
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.RawContainer:
                        case Chunk.Types.CollisionVolumeOwner:
                            foreach (Chunk RawChunk in FindRawStoreChunks(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.Raw:
                            yield return Child;
                            break;
                    }
                }
            }

            /// <summary>
            /// Looks only at direct children; for each drawable, scene, lighting, render or
            /// collision-volume child it returns the Raw chunks that FindRawStoreChunks finds beneath
            /// it, which includes descending into CollisionVolumeOwner nodes. A Raw chunk sitting
            /// directly under Chunk is not returned.
            /// </summary>
            public static IEnumerable<Chunk> FindDataChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.CompositeDrawable:
                        case Chunk.Types.SpanableEntity:
                        case Chunk.Types.Scenegraph:
                        case Chunk.Types.InstParticleSystem:
                        case Chunk.Types.SceneLighting:
                        case Chunk.Types.RenderSetup:
                        case Chunk.Types.RenderSession:
                        case Chunk.Types.CollisionVolume:
                            foreach (Chunk RawChunk in FindRawStoreChunks(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                    }
                }
            }

            /// <summary>
            /// Same shape as FindDataChunks but with a different parent set, and it descends with
            /// FindStoreChunks2, so CollisionVolumeOwner nodes under these parents are not entered.
            /// </summary>
            public static IEnumerable<Chunk> FindColourChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.CompositeDrawable:
                        case Chunk.Types.OldBillboardQuadGroup:
                        case Chunk.Types.ParticleSystemFactory:
                        case Chunk.Types.OldFrameController:
                        case Chunk.Types.Scenegraph:
                        case Chunk.Types.InstParticleSystem:
                        case Chunk.Types.SceneLighting:
                        case Chunk.Types.RenderSetup:
                        case Chunk.Types.RenderSession:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                    }
                }
            }

            /// <summary>
            /// Like FindRawStoreChunks, but it recurses only through RawContainer children; every
            /// other non-Raw type, CollisionVolumeOwner included, is skipped.
            /// </summary>
            public static IEnumerable<Chunk> FindStoreChunks2(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.RawContainer:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                        case Chunk.Types.Raw:
                            yield return Child;
                            break;
                    }
                }
            }

            /// <summary>
            /// Collects Raw chunks under CompositeDrawable, OldFrameController and
            /// OldBillboardQuadGroup children; all three cases make the same call.
            /// </summary>
            public static IEnumerable<Chunk> FindBillboardChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.CompositeDrawable:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.OldFrameController:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.OldBillboardQuadGroup:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                    }
                }

                // Chunk itself comes last, after every found Raw chunk; this line is never reached
                // when the loop met BeforeChunk, because the yield break ends the whole iterator.
                yield return Chunk;
            }

            /// <summary>
            /// Collects Raw chunks under CompositeDrawable, OldBillboardQuadGroup and Mesh
            /// children; unlike the billboard and correction finders, it does not append Chunk
            /// itself.
            /// </summary>
            public static IEnumerable<Chunk> FindTextureChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.CompositeDrawable:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.OldBillboardQuadGroup:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.Mesh:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                    }
                }
            }

            /// <summary>
            /// Collects Raw chunks under CompositeDrawable and CollisionObject children, then
            /// appends Chunk itself unless BeforeChunk was reached first.
            /// </summary>
            public static IEnumerable<Chunk> FindPostCorrectChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.CompositeDrawable:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.CollisionObject:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                    }
                }

                yield return Chunk;
            }

            /// <summary>
            /// Billboard quad groups are searched as they are met, while CompositeDrawable and
            /// OldFrameController children are only remembered and searched after the loop.
            /// Example: children [CompositeDrawable X, OldBillboardQuadGroup Q, OldFrameController
            /// F] yield the Raw chunks of Q, then those of F, then Chunk; X is overwritten by F and
            /// never searched.
            /// </summary>
            public static IEnumerable<Chunk> FindPreCorrectChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                // Holds the last CompositeDrawable or OldFrameController seen before BeforeChunk;
                // stays null if there was none.
                Chunk TextureChunk = null;

                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.CompositeDrawable:
                            TextureChunk = Child;
                            break;

                        case Chunk.Types.OldBillboardQuadGroup:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.OldFrameController:
                            TextureChunk = Child;
                            break;
                    }
                }

                // Reached only when the scan finished without meeting BeforeChunk, so the
                // remembered chunk's results always follow the billboard results.
                if (TextureChunk != null)
                    foreach (Chunk RawChunk in FindStoreChunks2(TextureChunk, BeforeChunk))
                        yield return RawChunk;

                yield return Chunk;
            }

            /// <summary>
            /// Every direct child is passed to FindStoreChunks2, because the default branch does
            /// the same as the two named cases. A Raw chunk directly under Chunk is therefore not
            /// yielded itself; only Raw chunks among its own children would be.
            /// </summary>
            public static IEnumerable<Chunk> FindTexturePackerChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (Chunk Child in Chunk.Children)
                {
                    if (Child == BeforeChunk)
                        yield break;

                    switch (Child.Type)
                    {
                        case Chunk.Types.ParticleSystemFactory:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        case Chunk.Types.OldFrameController:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;

                        // Catches every remaining type, so the result is the same as calling
                        // FindStoreChunks2 on each child in order.
                        default:
                            foreach (Chunk RawChunk in FindStoreChunks2(Child, BeforeChunk))
                                yield return RawChunk;
                            break;
                    }
                }
            }
        }
    }
}
