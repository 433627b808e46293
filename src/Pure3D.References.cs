using DalnoZo.Radical;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public static partial class References
        {
            public enum Resources
            {
                Drawable,
                Texture,
                Shader,
                Skeleton,
                Skin,
                Animation,
                OldFrameController,
                Intersection,
                RoadDataSegment,
                Locator2,
                AnimatedObject,
                Camera,
                ExpressionMixer,
                Light,
                CompositeDrawable,
                Scenegraph,
                BillboardQuadGroup,
                Effect,
                Mesh,
                ParticleSystemFactory,
                AnimatedObjectFactory
            }

            public static IEnumerable<Chunk> FindReferencedChunks(Chunk Chunk, Func<Resources, string, Chunk, string, bool, Chunk> FindChunkCallback, HashSet<Chunk> Found = null)
            {
                if (Found == null)
                {
                    Found = new HashSet<Chunk>();
                }

                Found.Add(Chunk);

                var ChunkType = Chunk.Data2.GetType();
                var NamedData = Chunk.Data2 as Chunk.INamedData;
                if (NamedData != null)
                {
                    var Attributes = (ResourceReferenceAttribute[])ChunkType.GetCustomAttributes(typeof(ResourceReferenceAttribute), false);
                    if (Attributes.Length > 0)
                    {
                        var Name = NamedData.GetName();
                        var Attribute = Attributes[0];
                        var Resource = Attribute.GetResource(Chunk.Data2);
                        if (Resource.HasValue)
                        {
                            foreach (var ReferencedChunk in FindReferencedChunks(Resource.Value, Name, Chunk, "Name", Attribute.ShouldIgnoreMissing(), FindChunkCallback, Found)) yield return ReferencedChunk;
                        }
                    }
                }

                var Fields = ChunkType.GetFields();
                for (int I = 0; I < Fields.Length; I++)
                {
                    var Field = Fields[I];
                    var Value = Field.GetValue(Chunk.Data2);
                    var Type = Value.GetType();

                    var ChildCountAttributes = (Pure3D.Chunk.Data.ChildCountAttribute[])Field.GetCustomAttributes(typeof(Pure3D.Chunk.Data.ChildCountAttribute), false);

                    var Attributes = (ResourceReferenceAttribute[])Field.GetCustomAttributes(typeof(ResourceReferenceAttribute), false);

                    if (Type.IsArray)
                    {
                        if (Type.GetElementType() == typeof(String))
                        {
                            if (Attributes.Length > 0)
                            {
                                var Attribute = Attributes[0];
                                var Resource = Attribute.GetResource(Chunk.Data2);
                                if (Resource.HasValue)
                                {
                                    var Array = (String[])Value;

                                    foreach (var Item in Array)
                                    {
                                        foreach (var ReferencedChunk in FindReferencedChunks(Resource.Value, Item, Chunk, Field.Name, Attribute.ShouldIgnoreMissing(), FindChunkCallback, Found)) yield return ReferencedChunk;
                                    }
                                }
                            }
                        }
                    }
                    else if (Type.IsGenericType)
                    {
                        if ((Type.GetGenericTypeDefinition() == typeof(List<>)) && (Type.GetGenericArguments()[0] == typeof(String)))
                        {
                            if (Attributes.Length > 0)
                            {
                                var Attribute = Attributes[0];
                                var Resource = Attribute.GetResource(Chunk.Data2);
                                if (Resource.HasValue)
                                {
                                    var List = (List<String>)Value;

                                    foreach (var Item in List)
                                    {
                                        foreach (var ReferencedChunk in FindReferencedChunks(Resource.Value, Item, Chunk, Field.Name, Attribute.ShouldIgnoreMissing(), FindChunkCallback, Found)) yield return ReferencedChunk;
                                    }
                                }
                            }
                        }
                    }
                    else if ((Type == typeof(String)) && (Attributes.Length > 0))
                    {
                        var Attribute = Attributes[0];
                        var Resource = Attribute.GetResource(Chunk.Data2);
                        if (Resource.HasValue)
                        {
                            var String = (string)Value;
                            foreach (var ReferencedChunk in FindReferencedChunks(Resource.Value, String, Chunk, Field.Name, Attribute.ShouldIgnoreMissing(), FindChunkCallback, Found)) yield return ReferencedChunk;
                        }
                    }
                }

                foreach (var Child in Chunk.Children)
                {
                    Found.Add(Child);

                    foreach (var ReferencedChunk in FindReferencedChunks(Child, FindChunkCallback, Found)) yield return ReferencedChunk;
                }
            }

            public static IEnumerable<Chunk> FindReferencedChunks(Resources Resource, String Name, Chunk Chunk, String FieldName, Boolean IgnoreMissing, Func<Resources, String, Chunk, String, Boolean, Chunk> FindChunkCallback, HashSet<Chunk> Found = null)
            {
                if (!String.Equals(Name, "", StringComparison.Ordinal))
                {
                    var ReferencedChunk = FindChunkCallback(Resource, Name, Chunk, FieldName, IgnoreMissing);
                    if (ReferencedChunk != null)
                    {
                        if (!Found.Contains(ReferencedChunk))
                        {
                            foreach (var SubReferencedChunk in FindReferencedChunks(ReferencedChunk, FindChunkCallback, Found)) yield return SubReferencedChunk;

                            Found.Add(ReferencedChunk);
                            yield return ReferencedChunk;
                        }
                    }
                }
            }

            public static IEnumerable<Chunk> FindWorldSphereStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                var FoundGroup = (Group)Chunk.Parent;
                var FoundChunks = new List<Chunk>();

                FoundChunks.Add(Chunk.Previous);
                FoundChunks.Add(Chunk.Next);

                if (FoundChunks[0] == null || FoundChunks[0].Type != Chunk.Types.BoundingBox)
                {
                    FoundChunks[0] = null;
                }

                if (FoundChunks[1] == null || FoundChunks[1].Type != Chunk.Types.BoundingBox)
                {
                    FoundChunks[1] = null;
                }

                foreach (var FoundChunk in FoundChunks)
                {
                    if (FoundChunk != null)
                    {
                        if (FoundGroup != null)
                        {
                            foreach (var Child in FoundGroup.Children)
                            {
                                if ((Child != FoundChunk) && (Child != BeforeChunk) && (Child != Chunk) && (Child.Type == Chunk.Types.Json))
                                {
                                    foreach (var SubFoundChunk in FindStoreChunks2(Child, BeforeChunk)) yield return SubFoundChunk;
                                }
                            }
                        }

                        foreach (var SubFoundChunk in FindStoreChunks2(FoundChunk, BeforeChunk)) yield return SubFoundChunk;
                    }
                }
            }

            public static IEnumerable<Chunk> FindBreakableObjectStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var BreakableObjectCollisionObject in Chunk.FindTypes(Chunk.Types.BreakableObjectCollisionObject, Chunk.Types.Composite).Where(c => c != BeforeChunk))
                {
                    foreach (var ChildChunk in BreakableObjectCollisionObject.Children.Where(c => c.Type == Chunk.Types.Json && c != BeforeChunk))
                    {
                        foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                    }
                }
            }

            public static IEnumerable<Chunk> FindAnimDynaPhysStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var AdpBounds in Chunk.FindTypes(Chunk.Types.AdpBounds).Where(c => c != BeforeChunk))
                {
                    foreach (var ChildChunk in AdpBounds.Children.Where(c => c.Type == Chunk.Types.Json && c != BeforeChunk))
                    {
                        foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                    }
                }
            }

            public static IEnumerable<Chunk> FindAnimStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var KeyArray in Chunk.FindTypes(Chunk.Types.KeyArray).Where(c => c != BeforeChunk))
                {
                    foreach (var ChildChunk in KeyArray.Children.Where(c => ((c.Type == Chunk.Types.Json) || (c.Type == Chunk.Types.Group)) && (c != BeforeChunk)))
                    {
                        foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                    }
                }
            }

            public static IEnumerable<Chunk> FindDynaPhysStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var Sphere in Chunk.FindTypes(Chunk.Types.Sphere).Where(c => c != BeforeChunk))
                {
                    foreach (var ChildChunk in Sphere.Children.Where(c => c.Type == Chunk.Types.Json && c != BeforeChunk))
                    {
                        foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                    }
                }
            }

            public static IEnumerable<Chunk> FindAnimCollStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var ChildChunk in Chunk.FindTypes(Chunk.Types.Composite).Where(c => c != BeforeChunk))
                {
                    foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                }
            }

            public static IEnumerable<Chunk> FindLensFlareStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var LensFlareClass in Chunk.FindTypes(Chunk.Types.LensFlareClass).Where(c => c != BeforeChunk))
                {
                    foreach (var ChildChunk in LensFlareClass.Children.Where(c => c.Type == Chunk.Types.Json && c != BeforeChunk))
                    {
                        foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                    }
                }
            }

            public static IEnumerable<Chunk> FindInstParticleSystemStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                foreach (var Chunks in new List<Chunk>()
                {
                    Chunk.FindAnyType(Chunk.Types.Emitter),
                    Chunk.FindAnyType(Chunk.Types.Keys),
                    Chunk.FindAnyType(Chunk.Types.Geometry),
                })
                {
                    if ((Chunks != null) && (Chunks != BeforeChunk))
                    {
                        foreach (var ChildChunk in Chunks.Children.Where(c => c.Type == Chunk.Types.Json && c != BeforeChunk))
                        {
                            foreach (var SubChunk in FindStoreChunks2(ChildChunk, BeforeChunk)) yield return SubChunk;
                        }
                    }
                }
            }

            public static IEnumerable<Chunk> FindStoreChunks2(Chunk Root, Chunk BeforeChunk)
            {
                foreach (var Child in Root.Children)
                {
                    if (Child == BeforeChunk)
                    {
                        break;
                    }

                    foreach (var SubChunk in FindStoreChunks2(Child, BeforeChunk)) yield return SubChunk;
                }
            }

            public static IEnumerable<Chunk> FindStoreChunks(Chunk Chunk, Chunk BeforeChunk)
            {
                switch (Chunk.Type)
                {
                    case Chunk.Types.Set:
                        yield return Chunk; yield break;
                    case Chunk.Types.BreakableObject:
                        foreach (var FoundStoreChunks in FindBreakableObjectStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.AnimDynaPhys:
                        foreach (var FoundStoreChunks in FindAnimDynaPhysStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.Anim:
                        foreach (var FoundStoreChunks in FindAnimStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.DynaPhys:
                        foreach (var FoundStoreChunks in FindDynaPhysStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.AnimColl:
                        foreach (var FoundStoreChunks in FindAnimCollStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.LensFlare:
                        foreach (var FoundStoreChunks in FindLensFlareStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.InstParticleSystem:
                        foreach (var FoundStoreChunks in FindInstParticleSystemStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    case Chunk.Types.WorldSphere:
                        foreach (var FoundStoreChunks in FindWorldSphereStoreChunks(Chunk, BeforeChunk)) yield return FoundStoreChunks; yield break;
                    default:
                        yield return Chunk; yield break;
                }
            }
        }
    }
}
