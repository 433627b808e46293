/*
 * Matches resource kinds to chunk types and collects named chunks from a chunk tree. FindChunk
 * runs IsResource and a name check over the chunks that FindStoreChunks yields, in the order it
 * yields them. FindReferencedChunks reads the reference attributes on a chunk's public data fields
 * through reflection. It hands each named reference to a caller-supplied callback to resolve it to
 * a chunk, then walks that chunk the same way. One HashSet is shared through the whole recursion,
 * so each chunk is visited only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalnoZo
{
    namespace Radical
    {
        public static partial class Pure3D
        {
            public static partial class References
            {
                /// <summary>
                /// Several kinds accept more than one chunk type, so a Skin request also matches a
                /// CompositeDrawable chunk and a Texture request also matches a Set. A kind with no
                /// case here always gives false.
                /// </summary>
                public static bool IsResource(Resources Resource, Chunk.Types Type)
                {
                    switch (Resource)
                    {
                        // Drawable accepts the widest set of types, including Skin,
                        // CompositeDrawable, Scenegraph and AnimatedObject. Each of those also
                        // answers its own kind, so one chunk can satisfy several kinds at once.
                        case Resources.Drawable:
                            if (Type == Chunk.Types.Sprite)
                                return true;
                            else if (Type == Chunk.Types.Mesh)
                                return true;
                            else if (Type == Chunk.Types.ParticleSystem2)
                                return true;
                            else if (Type == Chunk.Types.CompositeDrawable)
                                return true;
                            else if (Type == Chunk.Types.Skin)
                                return true;
                            else if (Type == Chunk.Types.Scenegraph)
                                return true;
                            else if (Type == Chunk.Types.OldBillboardQuadGroup)
                                return true;
                            else if (Type == Chunk.Types.Fence)
                                return true;
                            else if (Type == Chunk.Types.Anim)
                                return true;
                            else if (Type == Chunk.Types.LensFlare)
                                return true;
                            else if (Type == Chunk.Types.WorldSphere)
                                return true;
                            else if (Type == Chunk.Types.AnimatedObject)
                                return true;
                            else if (Type == Chunk.Types.AnimDynaPhys)
                                return true;
                            else if (Type == Chunk.Types.AnimColl)
                                return true;
                            else if (Type == Chunk.Types.StaticEntity)
                                return true;
                            else if (Type == Chunk.Types.StaticPhys)
                                return true;
                            else if (Type == Chunk.Types.AnimDynaPhys)
                                return true;
                            break;

                        // Example: IsResource(Resources.Texture, Chunk.Types.Set) returns true at
                        // the second check, while IsResource(Resources.Shader, Chunk.Types.Set)
                        // falls to the final false.
                        case Resources.Texture:
                            if (Type == Chunk.Types.Texture)
                                return true;
                            else if (Type == Chunk.Types.Set)
                                return true;
                            break;

                        case Resources.Shader:
                            if (Type == Chunk.Types.Shader)
                                return true;
                            break;

                        case Resources.Skeleton:
                            if (Type == Chunk.Types.Skeleton)
                                return true;
                            break;

                        case Resources.Skin:
                            if (Type == Chunk.Types.Skin)
                                return true;
                            else if (Type == Chunk.Types.CompositeDrawable)
                                return true;
                            break;

                        case Resources.Animation:
                            if (Type == Chunk.Types.Animation)
                                return true;
                            break;

                        case Resources.OldFrameController:
                            if (Type == Chunk.Types.OldFrameController)
                                return true;
                            break;

                        case Resources.Intersection:
                            if (Type == Chunk.Types.Intersection)
                                return true;
                            break;

                        case Resources.RoadDataSegment:
                            if (Type == Chunk.Types.RoadDataSegment)
                                return true;
                            break;

                        case Resources.Locator2:
                            if (Type == Chunk.Types.Locator2)
                                return true;
                            break;

                        case Resources.AnimatedObject:
                            if (Type == Chunk.Types.AnimatedObject)
                                return true;
                            break;

                        case Resources.Camera:
                            if (Type == Chunk.Types.Camera)
                                return true;
                            break;

                        case Resources.ExpressionMixer:
                            if (Type == Chunk.Types.ExpressionMixer)
                                return true;
                            break;

                        case Resources.Light:
                            if (Type == Chunk.Types.Light)
                                return true;
                            break;

                        case Resources.CompositeDrawable:
                            if (Type == Chunk.Types.CompositeDrawable)
                                return true;
                            break;

                        case Resources.Scenegraph:
                            if (Type == Chunk.Types.Scenegraph)
                                return true;
                            break;

                        // The kind names differ from the chunk type names in these cases:
                        // BillboardQuadGroup is served by OldBillboardQuadGroup chunks and Effect
                        // by ParticleSystem2 chunks.
                        case Resources.BillboardQuadGroup:
                            if (Type == Chunk.Types.OldBillboardQuadGroup)
                                return true;
                            break;

                        case Resources.Effect:
                            if (Type == Chunk.Types.ParticleSystem2)
                                return true;
                            break;

                        case Resources.ParticleSystemFactory:
                            if (Type == Chunk.Types.ParticleSystemFactory)
                                return true;
                            break;

                        case Resources.AnimatedObjectFactory:
                            if (Type == Chunk.Types.AnimatedObjectFactory)
                                return true;
                            break;
                    }

                    // Reached by every case whose checks all fail and by every kind the switch has
                    // no case for.
                    return false;
                }

                /// <summary>
                /// Yields chunks lazily, so nothing is walked until the caller enumerates.
                /// BeforeChunk is an exclusive end marker: with the null default it never equals a
                /// real chunk, and the whole tree is listed.
                /// </summary>
                public static IEnumerable<DalnoZo.Radical.Pure3D.Chunk> FindStoreChunks(DalnoZo.Radical.Pure3D.Chunk Root, Chunk BeforeChunk = null)
                {
                    // If the search starts at the marker itself, nothing is yielded at all.
                    if (object.Equals(Root, BeforeChunk))
                        yield break;

                    switch (Root.Type)
                    {
                        // For this group of types the entries come from FindStoreChunks2 and the
                        // root is yielded after them, so a Mesh's entries come before the Mesh.
                        // Root.Children is not walked on this path.
                        case Chunk.Types.Mesh:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.CompositeDrawable:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.Skeleton:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.LensFlare:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.AnimatedObject:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.Animation:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.OldFrameController:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.MultiController:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.OldBillboardQuadGroup:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.ParticleSystem2:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        case Chunk.Types.ParticleSystemFactory:
                            foreach (var Child in FindStoreChunks2(Root, BeforeChunk))
                                yield return Child;
                            yield return Root;
                            break;

                        // All other types are listed root first, then each child is walked
                        // recursively with the same marker, giving a depth-first pre-order.
                        default:
                            yield return Root;

                            foreach (var Child in Root.Children)
                            {
                                // Meeting the marker ends this level's loop, so BeforeChunk and
                                // every later sibling are left out. The enclosing levels still go
                                // on with their own remaining children.
                                if (object.Equals(Child, BeforeChunk))
                                    yield break;

                                foreach (var Descendant in FindStoreChunks(Child, BeforeChunk))
                                    yield return Descendant;
                            }
                            break;
                    }
                }

                /// <summary>
                /// Returns the first chunk in FindStoreChunks order whose type fits the requested
                /// kind and whose name equals Name. When several chunks share a name, the earliest
                /// one wins. Passing BeforeChunk limits the search to chunks listed before it.
                /// </summary>
                public static DalnoZo.Radical.Pure3D.Chunk FindChunk(DalnoZo.Radical.Pure3D.Chunk Root, Resources Resource, string Name, Chunk BeforeChunk = null)
                {
                    foreach (var Chunk in FindStoreChunks(Root, BeforeChunk))
                    {
                        if (IsResource(Resource, Chunk.Type))
                        {
                            // A chunk whose data exposes no name is skipped even when its type
                            // matches.
                            var NamedData = Chunk.Data2 as Chunk.INamedData;

                            if (NamedData != null)
                            {
                                // string.Equals on two strings compares ordinally, so the match is
                                // case-sensitive.
                                if (string.Equals(NamedData.GetName(), Name))
                                    return Chunk;
                            }
                        }
                    }

                    // Null means no match, which is also the result when BeforeChunk is Root.
                    return null;
                }

                /// <summary>
                /// Placed on data fields that hold the name of another resource.
                /// FindReferencedChunks finds these attributes through reflection and asks them
                /// which kind the name refers to.
                /// </summary>
                public abstract class ResourceReferenceAttribute : System.Attribute
                {
                    /// <summary>
                    /// Takes the owning data object so a subclass can pick the kind from other
                    /// field values. A null result makes the field be skipped.
                    /// </summary>
                    public abstract Resources? GetResource(Chunk.Data Data);
                    /// <summary>
                    /// This flag is only handed on to the resolve callback; this code does not act
                    /// on it.
                    /// </summary>
                    public abstract bool ShouldIgnoreMissing();

                    public ResourceReferenceAttribute()
                    {
                    }
                }

                /// <summary>
                /// Always reports the same kind, whatever the data holds. For example, a field
                /// marked ResourceReference2(Resources.Texture) is always resolved as a texture
                /// name.
                /// </summary>
                public class ResourceReference2Attribute : ResourceReferenceAttribute
                {
                    public Resources Resource;
                    public bool IgnoreMissing;

                    public ResourceReference2Attribute(Resources Resource, bool IgnoreMissing = false)
                    {
                        this.Resource = Resource;
                        this.IgnoreMissing = IgnoreMissing;
                    }

                    public override Resources? GetResource(Chunk.Data Data)
                    {
                        return Resource;
                    }

                    public override bool ShouldIgnoreMissing()
                    {
                        return IgnoreMissing;
                    }
                }

                /// <summary>
                /// Handles one named reference. If Chunk reports the resource as available, Chunk
                /// itself is yielded. Otherwise the callback resolves the name, and the resulting
                /// chunk is walked in turn.
                /// </summary>
                private static IEnumerable<Chunk> FindReferencedChunks(Resources Resource, string Name, Chunk Chunk, string FieldName, bool IgnoreMissing, Func<Resources, string, Chunk, string, bool, Chunk> FindChunkCallback, HashSet<Chunk> Found)
                {
                    if (Chunk.IsResourceAvailable(Resource))
                    {
                        yield return Chunk;
                    }
                    else if (FindChunkCallback != null)
                    {
                        // The callback gets the kind, the name, the referencing chunk, the field
                        // name and the ignore-missing flag. It alone decides what happens to a
                        // name it cannot resolve, and a null result ends this reference quietly.
                        var Target = FindChunkCallback(Resource, Name, Chunk, FieldName, IgnoreMissing);

                        if (Target != null)
                        {
                            // Passing the same Found set means a target that was already walked,
                            // or that refers back to a chunk on the current path, yields nothing
                            // again.
                            foreach (var ReferencedChunk in FindReferencedChunks(Target, FindChunkCallback, Found))
                                yield return ReferencedChunk;
                        }
                    }
                }

                /// <summary>
                /// Walks Chunk's own reference fields first, then its children, all with one shared
                /// Found set. Example: if A's field names texture "Wood", which A does not hold,
                /// and the callback returns chunk T, then T's fields and children are walked next.
                /// After that come A's children.
                /// </summary>
                public static IEnumerable<Chunk> FindReferencedChunks(Chunk Chunk, Func<Resources, string, Chunk, string, bool, Chunk> FindChunkCallback, HashSet<Chunk> Found = null)
                {
                    // A top-level call starts a fresh set. A chunk already in a set that was
                    // passed in yields nothing, which ends reference cycles.
                    if (Found == null)
                        Found = new HashSet<Chunk>();
                    else if (Found.Contains(Chunk))
                        yield break;

                    // The chunk is added before its fields are read, so a reference that leads
                    // back to it stops here.
                    Found.Add(Chunk);

                    if (Chunk.Data2 != null)
                    {
                        // GetFields with no binding flags returns only public fields, so
                        // references kept in non-public fields or in properties are not followed.
                        foreach (var FieldDetail in Chunk.Data2.GetType().GetFields())
                        {
                            // Subclasses count because the lookup asks for inherited attribute
                            // types too. Only the first reference attribute on a field is used.
                            var ResourceReferenceAttribute = FieldDetail.GetCustomAttributes(typeof(ResourceReferenceAttribute), true).FirstOrDefault() as ResourceReferenceAttribute;

                            if (ResourceReferenceAttribute != null)
                            {
                                // A null value or a non-string value becomes an empty name and is
                                // skipped.
                                var BaseName = (FieldDetail.GetValue(Chunk.Data2) as string) ?? "";

                                if (BaseName.Length > 0)
                                {
                                    var Resource = ResourceReferenceAttribute.GetResource(Chunk.Data2);

                                    if (Resource != null)
                                    {
                                        foreach (var ReferencedChunk in FindReferencedChunks(Resource.Value, BaseName, Chunk, FieldDetail.Name, ResourceReferenceAttribute.ShouldIgnoreMissing(), FindChunkCallback, Found))
                                            yield return ReferencedChunk;
                                    }
                                }
                            }
                        }
                    }

                    // Children are walked after all of this chunk's references, and they share the
                    // Found set, so a chunk reached through a reference earlier is not walked
                    // again here.
                    foreach (var ChildChunk in Chunk.Children)
                    {
                        foreach (var ReferencedChunk in FindReferencedChunks(ChildChunk, FindChunkCallback, Found))
                            yield return ReferencedChunk;
                    }
                }
            }
        }
    }
}
