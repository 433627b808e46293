using System.Collections.Generic;
using System.Linq;

namespace DalnoZo.Radical {
    using ChunkData = Pure3D.Chunk.Data;
    using Types = Pure3D.Chunk.Types;
    
    public static partial class Pure3D {
        public static partial class References {
            private static IEnumerable<Pure3D.Chunk> FindWorldSphereStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var mesh in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Mesh && !(testChunk.Data is ChunkData.WorldSphereStore)))
                    yield return mesh;
                foreach (var oldBillboardQuadGroup in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.OldBillboardQuadGroup && !(testChunk.Data is ChunkData.WorldSphereStore)))
                    yield return oldBillboardQuadGroup;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindBreakableObjectStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var renderStatus in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.RenderStatus && !(testChunk.Data is ChunkData.BreakableObjectStore)))
                    yield return renderStatus;
                foreach (var intersectMesh2 in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.IntersectMesh2 && !(testChunk.Data is ChunkData.BreakableObjectStore)))
                    yield return intersectMesh2;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindAnimObjWrapperStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var animatedObject in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.AnimatedObject && !(testChunk.Data is ChunkData.AnimObjWrapperStore)))
                    yield return animatedObject;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindAnimDynaPhysWrapperStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var locator in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Locator && !(testChunk.Data is ChunkData.AnimDynaPhysWrapperStore)))
                    yield return locator;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindAnimDynaPhysStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var renderStatus in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.RenderStatus && !(testChunk.Data is ChunkData.AnimDynaPhysStore)))
                    yield return renderStatus;
                foreach (var mesh in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Mesh && !(testChunk.Data is ChunkData.AnimDynaPhysStore)))
                    yield return mesh;
                foreach (var locator in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Locator && !(testChunk.Data is ChunkData.AnimDynaPhysStore)))
                    yield return locator;
                foreach (var oldBillboardQuadGroup in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.OldBillboardQuadGroup && !(testChunk.Data is ChunkData.AnimDynaPhysStore)))
                    yield return oldBillboardQuadGroup;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindAnimStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var renderStatus in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.RenderStatus && !(testChunk.Data is ChunkData.AnimStore)))
                    yield return renderStatus;
                foreach (var mesh in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Mesh && !(testChunk.Data is ChunkData.AnimStore)))
                    yield return mesh;
                foreach (var locator in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Locator && !(testChunk.Data is ChunkData.AnimStore)))
                    yield return locator;
                foreach (var oldBillboardQuadGroup in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.OldBillboardQuadGroup && !(testChunk.Data is ChunkData.AnimStore)))
                    yield return oldBillboardQuadGroup;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindDynaPhysStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var renderStatus in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.RenderStatus && !(testChunk.Data is ChunkData.DynaPhysStore)))
                    yield return renderStatus;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindAnimCollStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var renderStatus in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.RenderStatus && !(testChunk.Data is ChunkData.AnimCollStore)))
                    yield return renderStatus;
                foreach (var mesh in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Mesh && !(testChunk.Data is ChunkData.AnimCollStore)))
                    yield return mesh;
                foreach (var locator in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Locator && !(testChunk.Data is ChunkData.AnimCollStore)))
                    yield return locator;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindLensFlareStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var animatedObject in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.AnimatedObject && !(testChunk.Data is ChunkData.LensFlareStore)))
                    yield return animatedObject;
                foreach (var locator in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Locator && !(testChunk.Data is ChunkData.LensFlareStore)))
                    yield return locator;
                foreach (var locatorMatrix in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.LocatorMatrix && !(testChunk.Data is ChunkData.LensFlareStore)))
                    yield return locatorMatrix;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindInstParticleSystemStoreChunks(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var animatedObject in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.AnimatedObject && !(testChunk.Data is ChunkData.InstParticleSystemStore)))
                    yield return animatedObject;
                foreach (var locator in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Locator && !(testChunk.Data is ChunkData.InstParticleSystemStore)))
                    yield return locator;
            }
            
            private static IEnumerable<Pure3D.Chunk> FindStoreChunks2(Pure3D.Chunk Chunk, Pure3D.Chunk BeforeChunk) {
                foreach (var attributes in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.Ph && !(testChunk.Data is ChunkData.StoreChunks2)))
                    yield return attributes;
                foreach (var animatedObject in Chunk.Children.TakeWhileChunkPositionNot(BeforeChunk).Where(testChunk => testChunk.Type == Types.AnimatedObject && !(testChunk.Data is ChunkData.StoreChunks2)))
                    yield return animatedObject;
            }
        }
    }
}
