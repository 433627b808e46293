/*
 * Maps each chunk type to a new data object, and defines how several chunk payloads are read,
 * written and sized. CreateData is the single factory: given a Types value, it returns a new,
 * empty Data instance. That instance's Read fills it from a BinaryReader, and its Write and
 * GetLength produce the same bytes back. Each payload class reads and writes its fields in one
 * fixed order through the Utility helpers, passing the BigEndian flag through so the same code
 * handles either byte order. GetLength must add up exactly the bytes Write emits. The named
 * classes call into NamedData at the same point in all three methods so the layout stays aligned.
 */
using System;
using System.IO;
using SharpDX;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public partial class Chunk : ICloneable
        {
            #region Data Creation

            /// <summary>
            /// Returns a new instance on every call, so two chunks never share a payload object.
            /// Any type not listed falls to the default branch and gets UnknownData, so a new Types
            /// member has no effect here until a case is added for it. Several types map to the
            /// same class; for example, ExportInfoNamedString and ExportInfoNamedInt both yield
            /// NamedDataData. The returned object alone therefore cannot tell which type it was
            /// created for.
            /// </summary>
            public static Data CreateData(Types Type)
            {
                switch (Type)
                {
                    case Types.Grid:
                        // Grid through BlackMagic come first; their data classes sit in a nested
                        // namespace and are chosen purely by the type code, not by anything in the
                        // chunk's bytes.
                        return new TheSimpsonsRoadRage.GridData();

                    case Types.GridCell:
                        return new TheSimpsonsRoadRage.GridCellData();

                    case Types.Locator2:
                        return new TheSimpsonsRoadRage.Locator2Data();

                    case Types.TriggerVolume2:
                        return new TheSimpsonsRoadRage.TriggerVolume2Data();

                    case Types.Spline2:
                        return new TheSimpsonsRoadRage.Spline2Data();

                    case Types.NAV:
                        return new TheSimpsonsRoadRage.NAVData();

                    case Types.IntersectMesh:
                        return new TheSimpsonsRoadRage.IntersectMeshData();

                    case Types.IntersectMesh2:
                        return new TheSimpsonsRoadRage.IntersectMesh2Data();

                    case Types.BlackMagic:
                        return new TheSimpsonsRoadRage.BlackMagicData();

                    #region Unsorted (much of this is RR already)

                    case Types.Camera:
                        return new CameraData();

                    case Types.LightGroup:
                        return new LightGroupData();

                    // Texture2, Image2 and ImageData2 use their own classes, separate from the
                    // Texture, Image and ImageData handlers further down, so the numbered and
                    // unnumbered types are never parsed by the same code.
                    case Types.Texture2:
                        return new TheSimpsonsRoadRage.Texture2Data();

                    case Types.Image2:
                        return new TheSimpsonsRoadRage.Image2Data();

                    case Types.ImageData2:
                        return new TheSimpsonsRoadRage.ImageData2Data();

                    case Types.TextureAnimation:
                        return new TheSimpsonsRoadRage.TextureAnimationData();

                    case Types.TextureAnimation2:
                        return new TheSimpsonsRoadRage.TextureAnimation2Data();

                    case Types.TextureAnimation3:
                        return new TheSimpsonsRoadRage.TextureAnimation3Data();

                    case Types.Skeleton:
                        return new SkeletonData();

                    case Types.SkeletonJoint:
                        return new SkeletonJointData();

                    case Types.SkeletonJointMirrorMap:
                        return new SkeletonJointMirrorMapData();

                    case Types.SkeletonJointBonePreserve:
                        return new SkeletonJointBonePreserveData();

                    case Types.CompositeDrawable:
                        return new CompositeDrawableData();

                    case Types.CompositeDrawableSkinList:
                        return new CompositeDrawableSkinListData();

                    case Types.CompositeDrawablePropList:
                        return new CompositeDrawablePropListData();

                    case Types.CompositeDrawableSkin:
                        return new CompositeDrawableSkinData();

                    case Types.CompositeDrawableProp:
                        return new CompositeDrawablePropData();

                    case Types.CompositeDrawableEffectList:
                        return new CompositeDrawableEffectListData();

                    case Types.CompositeDrawableEffect:
                        return new CompositeDrawableEffectData();

                    case Types.CompositeDrawableSortOrder:
                        return new CompositeDrawableSortOrderData();

                    case Types.MultiController:
                        return new MultiControllerData();

                    case Types.MultiControllerTracks:
                        return new MultiControllerTracksData();

                    // ExportInfo gets the plain NamedData base class rather than a subclass, so
                    // only the fields NamedData handles are parsed for it. Its named string and
                    // int entries below use NamedDataData instead.
                    case Types.ExportInfo:
                        return new NamedData();

                    case Types.ExportInfoNamedString:
                        return new NamedDataData();

                    case Types.ExportInfoNamedInt:
                        return new NamedDataData();

                    case Types.History:
                        return new HistoryData();

                    case Types.Ph:
                        return new TheSimpsonsRoadRage.PhData();

                    case Types.PhInertiaMatrix:
                        return new TheSimpsonsRoadRage.PhInertiaMatrixData();

                    case Types.PhVolume:
                        return new TheSimpsonsRoadRage.PhVolumeData();

                    case Types.PhSphere:
                        return new TheSimpsonsRoadRage.PhSphereData();

                    case Types.PhCylinder:
                        return new TheSimpsonsRoadRage.PhCylinderData();

                    case Types.PhOBB:
                        return new TheSimpsonsRoadRage.PhOBBData();

                    case Types.PhAABB:
                        return new TheSimpsonsRoadRage.PhAABBData();

                    case Types.PhVector:
                        return new TheSimpsonsRoadRage.PhVectorData();

                    case Types.Mesh:
                        return new MeshData();

                    case Types.Skin:
                        return new SkinData();

                    case Types.OldPrimGroup:
                        return new OldPrimGroupData();

                    case Types.BBox:
                        return new BBoxData();

                    case Types.BSphere:
                        return new BSphereData();

                    case Types.PositionList:
                        return new PositionListData();

                    case Types.NormalList:
                        return new NormalListData();

                    case Types.UVList:
                        return new UVListData();

                    case Types.ColourList:
                        return new ColourListData();

                    case Types.IndexList:
                        return new IndexListData();

                    // MatrixList, WeightList, MatrixPalette and OldOffsetList all get UnknownData,
                    // the same object the default branch returns, so they are handled exactly like
                    // unlisted types even though they have named cases.
                    case Types.MatrixList:
                        return new UnknownData();

                    case Types.WeightList:
                        return new UnknownData();

                    case Types.MatrixPalette:
                        return new UnknownData();

                    case Types.OldOffsetList:
                        return new UnknownData();

                    case Types.PackedNormalList:
                        return new PackedNormalListData();

                    case Types.VertexShader:
                        return new VertexShaderData();

                    case Types.PrimGroupMemoryImageVertex:
                        return new PrimGroupMemoryImageVertexData();

                    case Types.PrimGroupMemoryImageIndex:
                        return new PrimGroupMemoryImageIndexData();

                    case Types.RenderStatus:
                        return new RenderStatusData();

                    case Types.OldExpressionOffsets:
                        return new UnknownData();

                    case Types.Shader:
                        return new ShaderData();

                    case Types.ShaderTextureParam:
                        return new ShaderTextureParamData();

                    case Types.ShaderIntParam:
                        return new ShaderIntParamData();

                    case Types.ShaderFloatParam:
                        return new ShaderFloatParamData();

                    case Types.ShaderColourParam:
                        return new ShaderColourParamData();

                    case Types.Light:
                        return new LightData();

                    case Types.LightDirection:
                        return new LightDirectionData();

                    case Types.LightPosition:
                        return new LightPositionData();

                    case Types.LightShadow:
                        return new LightShadowData();

                    case Types.LightIlluminationType:
                        return new UnknownData();

                    // ParticleSystem is handled by NamedDataData, while ParticleSystemFactory and
                    // ParticleSystem2 below each get a dedicated class; the choice rests only on
                    // the Types value.
                    case Types.ParticleSystem:
                        return new NamedDataData();

                    case Types.ParticleSystemFactory:
                        return new ParticleSystemFactoryData();

                    case Types.ParticleSystem2:
                        return new ParticleSystem2Data();

                    case Types.OldBaseEmitter:
                        return new OldBaseEmitterData();

                    case Types.OldSpriteEmitter:
                        return new OldSpriteEmitterData();

                    case Types.OldParticleAnimation:
                        return new OldParticleAnimationData();

                    case Types.OldEmitterAnimation:
                        return new OldEmitterAnimationData();

                    case Types.OldGeneratorAnimation:
                        return new OldGeneratorAnimationData();

                    case Types.OldParticleInstancingInfo:
                        return new OldParticleInstancingInfoData();

                    case Types.OldBillboardQuad:
                        return new OldBillboardQuadData();

                    case Types.OldBillboardQuadGroup:
                        return new OldBillboardQuadGroupData();

                    case Types.OldBillboardDisplayInfo:
                        return new OldBillboardDisplayInfoData();

                    case Types.OldBillboardPerspectiveInfo:
                        return new OldBillboardPerspectiveInfoData();

                    // Most front-end chunk types share NamedDataData; FrontendStringTextBible and
                    // FrontendStringHardCoded are the exceptions and get UnknownData.
                    case Types.FrontendProject:
                        return new NamedDataData();

                    case Types.FrontendScreen:
                        return new NamedDataData();

                    case Types.FrontendPage:
                        return new NamedDataData();

                    case Types.FrontendLayer:
                        return new NamedDataData();

                    case Types.FrontendGroup:
                        return new NamedDataData();

                    case Types.FrontendMultiSprite:
                        return new NamedDataData();

                    case Types.FrontendMultiText:
                        return new NamedDataData();

                    case Types.FrontendPure3dObject:
                        return new NamedDataData();

                    case Types.FrontendPolygon:
                        return new NamedDataData();

                    case Types.FrontendStringTextBible:
                        return new UnknownData();

                    case Types.FrontendStringHardCoded:
                        return new UnknownData();

                    case Types.FrontendTextBible:
                        return new NamedDataData();

                    case Types.FrontendLanguage:
                        return new NamedDataData();

                    case Types.FrontendImageResource:
                        return new NamedDataData();

                    case Types.FrontendPure3dResource:
                        return new NamedDataData();

                    case Types.FrontendTextStyleResource:
                        return new NamedDataData();

                    case Types.FrontendTextBibleResource:
                        return new NamedDataData();

                    case Types.Texture:
                        return new TextureData();

                    case Types.Image:
                        return new ImageData();

                    case Types.ImageData:
                        return new ImageDataData();

                    case Types.Sprite:
                        return new NamedDataData();

                    case Types.AnimatedObjectFactory:
                        return new AnimatedObjectFactoryData();

                    case Types.AnimatedObject:
                        return new AnimatedObjectData();

                    case Types.AnimatedObjectAnimation:
                        return new AnimatedObjectAnimationData();

                    case Types.Expression:
                        return new UnknownData();

                    case Types.ExpressionGroup:
                        return new UnknownData();

                    case Types.ExpressionMixer:
                        return new UnknownData();

                    case Types.TextureFont:
                        return new TextureFontData();

                    case Types.TextureGlyphList:
                        return new TextureGlyphListData();

                    case Types.Scenegraph:
                        return new ScenegraphData();

                    case Types.OldScenegraphRoot:
                        return new OldScenegraphRootData();

                    case Types.OldScenegraphBranch:
                        return new OldScenegraphBranchData();

                    case Types.OldScenegraphTransform:
                        return new OldScenegraphTransformData();

                    case Types.OldScenegraphVisibility:
                        return new NamedDataData();

                    case Types.OldScenegraphDrawable:
                        return new OldScenegraphDrawableData();

                    case Types.OldScenegraphLightGroup:
                        return new NamedDataData();

                    case Types.OldScenegraphSortOrder:
                        return new OldScenegraphSortOrderData();

                    // The Animation, AnimationGroup and AnimationGroupList handlers returned here
                    // are the classes defined further down in this class, as is the
                    // BoolChannelData returned below.
                    case Types.Animation:
                        return new AnimationData();

                    case Types.AnimationGroup:
                        return new AnimationGroupData();

                    case Types.AnimationGroupList:
                        return new AnimationGroupListData();

                    case Types.AnimationSize:
                        return new AnimationSizeData();

                    case Types.Float1Channel:
                        return new Float1ChannelData();

                    case Types.Float2Channel:
                        return new Float2ChannelData();

                    case Types.Vector1DOFChannel:
                        return new Vector1DOFChannelData();

                    case Types.Vector2DOFChannel:
                        return new Vector2DOFChannelData();

                    case Types.Vector3DOFChannel:
                        return new Vector3DOFChannelData();

                    case Types.QuaternionChannel:
                        return new QuaternionChannelData();

                    case Types.EntityChannel:
                        return new EntityChannelData();

                    case Types.BoolChannel:
                        return new BoolChannelData();

                    case Types.ColourChannel:
                        return new ColourChannelData();

                    case Types.IntChannel:
                        return new IntChannelData();

                    case Types.ChannelInterpolationMode:
                        return new ChannelInterpolationModeData();

                    case Types.CompressedQuaternionChannel:
                        return new CompressedQuaternionChannelData();

                    case Types.OldFrameController:
                        return new OldFrameControllerData();

                    case Types.OldVectorOffsetList:
                        return new UnknownData();

                    case Types.OldVertexAnimKeyFrame:
                        return new UnknownData();
                    #endregion

                    #region ToB
                    // World types from Fence2 down to StatePropCallbackData mostly get dedicated
                    // classes; FollowCameraData, WalkerCameraData and LensFlare are the exceptions
                    // in this group and get UnknownData.
                    case Types.Fence2:
                        return new TheSimpsonsHitAndRun.Fence2Data();

                    case Types.RoadSegment:
                        return new TheSimpsonsHitAndRun.RoadSegmentData();

                    case Types.Road:
                        return new TheSimpsonsHitAndRun.RoadData();

                    case Types.Intersection:
                        return new TheSimpsonsHitAndRun.IntersectionData();

                    case Types.Locator:
                        return new TheSimpsonsHitAndRun.LocatorData();

                    case Types.TriggerVolume:
                        return new TheSimpsonsHitAndRun.TriggerVolumeData();

                    case Types.InstanceList:
                        return new TheSimpsonsHitAndRun.InstanceListData();

                    case Types.RoadDataSegment:
                        return new TheSimpsonsHitAndRun.RoadDataSegmentData();

                    case Types.Path:
                        return new TheSimpsonsHitAndRun.PathData();

                    case Types.LocatorMatrix:
                        return new TheSimpsonsHitAndRun.LocatorMatrixData();

                    case Types.SurfaceTypeList:
                        return new TheSimpsonsHitAndRun.SurfaceTypeListData();

                    case Types.FollowCameraData:
                        return new UnknownData();

                    case Types.WalkerCameraData:
                        return new UnknownData();

                    case Types.Set:
                        return new TheSimpsonsHitAndRun.SetData();

                    case Types.CollisionEffect:
                        return new TheSimpsonsHitAndRun.CollisionEffectData();

                    case Types.ATC:
                        return new TheSimpsonsHitAndRun.ATCData();

                    case Types.BreakableObject:
                        return new TheSimpsonsHitAndRun.BreakableObjectData();

                    case Types.InstParticleSystem:
                        return new TheSimpsonsHitAndRun.InstParticleSystemData();

                    case Types.StaticEntity:
                        return new TheSimpsonsHitAndRun.StaticEntityData();

                    case Types.StaticPhys:
                        return new TheSimpsonsHitAndRun.StaticPhysData();

                    case Types.DynaPhys:
                        return new TheSimpsonsHitAndRun.DynaPhysData();

                    case Types.Intersect:
                        return new TheSimpsonsHitAndRun.IntersectData();

                    case Types.Tree:
                        return new TheSimpsonsHitAndRun.TreeData();

                    case Types.TreeNode:
                        return new TheSimpsonsHitAndRun.TreeNodeData();

                    case Types.TreeNode2:
                        return new TheSimpsonsHitAndRun.TreeNode2Data();

                    case Types.Fence:
                        return new TheSimpsonsHitAndRun.FenceData();

                    case Types.AnimColl:
                        return new TheSimpsonsHitAndRun.AnimCollData();

                    case Types.InstStatEntity:
                        return new TheSimpsonsHitAndRun.InstStatEntityData();

                    case Types.InstStatPhys:
                        return new TheSimpsonsHitAndRun.InstStatPhysData();

                    case Types.WorldSphere:
                        return new TheSimpsonsHitAndRun.WorldSphereData();

                    case Types.Anim:
                        return new TheSimpsonsHitAndRun.AnimData();

                    case Types.LensFlare:
                        return new UnknownData();

                    case Types.AnimDynaPhys:
                        return new TheSimpsonsHitAndRun.AnimDynaPhysData();

                    case Types.AnimDynaPhysWrapper:
                        return new TheSimpsonsHitAndRun.AnimDynaPhysWrapperData();

                    case Types.AnimObjWrapper:
                        return new TheSimpsonsHitAndRun.AnimObjWrapperData();

                    case Types.CollisionObject:
                        return new CollisionObjectData();

                    case Types.CollisionVolume:
                        return new CollisionVolumeData();

                    case Types.CollisionSphere:
                        return new CollisionSphereData();

                    case Types.CollisionCylinder:
                        return new CollisionCylinderData();

                    case Types.CollisionOBB:
                        return new CollisionOBBData();

                    case Types.CollisionWall:
                        return new CollisionWallData();

                    case Types.CollisionAABB:
                        return new CollisionAABBData();

                    case Types.CollisionVector:
                        return new CollisionVectorData();

                    case Types.CollisionVolumeOwner:
                        return new CollisionVolumeOwnerData();

                    case Types.CollisionVolumeOwnerName:
                        return new CollisionVolumeOwnerNameData();

                    case Types.CollisionObjectAttribute:
                        return new CollisionObjectAttributeData();

                    case Types.PhysicsObject:
                        return new PhysicsObjectData();

                    case Types.PhysicsInertiaMatrix:
                        return new PhysicsInertiaMatrixData();

                    case Types.PhysicsVector:
                        return new PhysicsVectorData();

                    case Types.PhysicsJoint:
                        return new PhysicsJointData();

                    case Types.StatePropDataV1:
                        return new StatePropDataV1Data();

                    case Types.StatePropStateDataV1:
                        return new StatePropStateDataV1Data();

                    case Types.StatePropVisibilitiesData:
                        return new StatePropVisibilitiesDataData();

                    case Types.StatePropFrameControllerData:
                        return new StatePropFrameControllerDataData();

                    case Types.StatePropEventData:
                        return new StatePropEventDataData();

                    case Types.StatePropCallbackData:
                        return new StatePropCallbackDataData();
                    #endregion

                    // Reached for any Types value with no case, including numeric values that
                    // match no enum member, so the factory never returns null and never throws for
                    // an unrecognised type.
                    default:
                        return new UnknownData();
                }
            }

            #endregion

            #region Nested Types

            #region Unsorted (much of this is RR already)

            /// <summary>
            /// Payload of an Animation chunk: a version word, the NamedData fields, a
            /// four-character animation type, the frame count and rate as floats, and a cyclic
            /// flag. The version comes before the inherited name fields, so Read, Write and
            /// GetLength each handle the base part second, not first.
            /// </summary>
            public class AnimationData : NamedData
            {
                #region Declarations

                public uint Version = 0;
                /// <summary>
                /// Handled as a FourCC; GetLength counts it as 4 bytes, so the written form must be
                /// exactly four bytes for the computed size to match what Write produces.
                /// </summary>
                [Data.Name("Animation type"), Data.FourCC] public string AnimationType;
                /// <summary>
                /// Stored as a 32-bit float rather than an integer, so a fractional frame count
                /// round-trips unchanged.
                /// </summary>
                [Data.Name("Number of frames")] public float NumFrames = 0;
                [Data.Name("Frame rate")] public float FrameRate = 0;
                /// <summary>
                /// Kept as a 4-byte uint while tagged Data.Boolean, so the width on disk stays 4
                /// bytes; any value read from a file is kept as it is rather than narrowed to 0 or
                /// 1.
                /// </summary>
                [Data.Boolean] public uint Cyclic = 0;

                #endregion

                #region FileIO Methods

                /// <summary>
                /// Reads fields in file order, and this order must match Write exactly. Reading the
                /// base fields before the version would start the name 4 bytes early and shift
                /// every later field.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    base.Read(Reader, Length, BigEndian);
                    // The FourCC follows the named fields directly, so it relies on base.Read
                    // consuming exactly the bytes base.Write would produce.
                    AnimationType = Utility.ReadFourCC(Reader, BigEndian);
                    NumFrames = Utility.ReadSingle(Reader, BigEndian);
                    FrameRate = Utility.ReadSingle(Reader, BigEndian);
                    Cyclic = Utility.ReadUInt32(Reader, BigEndian);
                }

                /// <summary>
                /// Mirrors Read: it writes the same fields in the same order, each honouring
                /// BigEndian, so a chunk read and written back with the same flag keeps its layout.
                /// </summary>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Version, BigEndian);
                    base.Write(Writer, BigEndian);
                    Utility.WriteFourCC(Writer, AnimationType, BigEndian);
                    Utility.Write(Writer, NumFrames, BigEndian);
                    Utility.Write(Writer, FrameRate, BigEndian);
                    Utility.Write(Writer, Cyclic, BigEndian);
                }

                /// <summary>
                /// Adds up the written sizes: version 4, the base NamedData length, FourCC 4, two
                /// floats of 4 each, and the cyclic word 4. With a base length of B the total is 20
                /// + B; for B = 10 that gives 30. The leading 0 adds nothing.
                /// </summary>
                public override long GetLength()
                {
                    return 0 + 4 + base.GetLength() + 4 + 4 + 4 + 4;
                }

                #endregion
            }

            /// <summary>
            /// Payload of an AnimationGroup chunk: a version word, the NamedData fields, a group
            /// identifier and a channel count. As in AnimationData, the version precedes the
            /// inherited fields in all three methods.
            /// </summary>
            public class AnimationGroupData : NamedData
            {
                #region Declarations

                public uint Version = 0;
                [Data.Name("Group identifier")] public uint GroupId = 0;
                /// <summary>
                /// Tagged Data.ChildCount with no type argument, unlike NumGroups in
                /// AnimationGroupListData, which names AnimationGroup. The value is read and
                /// written as stored; nothing here compares it with the number of child chunks
                /// actually present.
                /// </summary>
                [Data.Name("Number of channels"), Data.ChildCount] public uint NumChannels = 0;

                #endregion

                #region FileIO Methods

                /// <summary>
                /// Reads the version, then the named fields through the base class, then the group
                /// id and channel count, each a 32-bit unsigned integer in the requested byte
                /// order.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    base.Read(Reader, Length, BigEndian);
                    GroupId = Utility.ReadUInt32(Reader, BigEndian);
                    NumChannels = Utility.ReadUInt32(Reader, BigEndian);
                }

                /// <summary>
                /// Writes in the same order Read consumes, so the base fields sit between the
                /// version and the group id on disk.
                /// </summary>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Version, BigEndian);
                    base.Write(Writer, BigEndian);
                    Utility.Write(Writer, GroupId, BigEndian);
                    Utility.Write(Writer, NumChannels, BigEndian);
                }

                /// <summary>
                /// Version 4 plus base length plus group id 4 plus channel count 4, that is 12 + B;
                /// with B = 10 the payload is 22 bytes.
                /// </summary>
                public override long GetLength()
                {
                    return 0 + 4 + base.GetLength() + 4 + 4;
                }

                #endregion
            }

            /// <summary>
            /// Payload of an AnimationGroupList chunk: only a version word and a group count, with
            /// no name, so it derives from Data directly instead of NamedData.
            /// </summary>
            public class AnimationGroupListData : Data
            {
                #region Declarations

                public uint Version = 0;
                /// <summary>
                /// The count's ChildCount tag names AnimationGroup as the child type; like the
                /// other counts, the value is kept exactly as read.
                /// </summary>
                [Data.Name("Number of groups"), Data.ChildCount(Types.AnimationGroup)] public uint NumGroups = 0;

                #endregion

                #region FileIO Methods

                /// <summary>
                /// Reads two 32-bit unsigned integers, version then count, so the payload is a
                /// fixed 8 bytes whatever the file holds.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Version = Utility.ReadUInt32(Reader, BigEndian);
                    NumGroups = Utility.ReadUInt32(Reader, BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Version, BigEndian);
                    Utility.Write(Writer, NumGroups, BigEndian);
                }

                /// <summary>
                /// Always 8: two 4-byte fields, independent of their values.
                /// </summary>
                public override long GetLength()
                {
                    return 0 + 4 + 4;
                }

                #endregion
            }

            /// <summary>
            /// Bounding-box payload: two Vector3 corners, Low then High, each made of three 32-bit
            /// floats.
            /// </summary>
            public class BBoxData : Data
            {
                #region Declarations

                /// <summary>
                /// Both corners start at the origin, so a newly created box is a single point until
                /// Read fills it or the caller sets the corners.
                /// </summary>
                public Vector3 Low = Vector3.Zero;
                public Vector3 High = Vector3.Zero;

                #endregion

                #region FileIO Methods

                /// <summary>
                /// Low is read before High, and Write keeps the same order; values are stored as
                /// read, with no swapping of components between the two corners.
                /// </summary>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    Low = Utility.ReadVector3(Reader, BigEndian);
                    High = Utility.ReadVector3(Reader, BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Utility.Write(Writer, Low, BigEndian);
                    Utility.Write(Writer, High, BigEndian);
                }

                /// <summary>
                /// Each Vector3 is three 4-byte floats, giving 12 + 12 = 24 bytes whatever the
                /// corners hold.
                /// </summary>
                public override long GetLength()
                {
                    return 0 + 12 + 12;
                }

                #endregion
            }

            public partial class BoolChannelData : Data
            {
                #region Declarations

                /// <summary>
                /// Version word of the boolean channel, a 32-bit unsigned value like the version
                /// fields of the animation classes above.
                /// </summary>
                public uint Version = 0;
                /// <summary>
                /// The channel's parameter as a four-character code, in the same FourCC form
                /// AnimationData uses for its animation type.
                /// </summary>
                [Data.Name("Parameter"), Data.FourCC] public string Param;
                /// <summary>
                /// Starting state of the channel, held in a 16-bit field tagged Data.Boolean, so it
                /// is 2 bytes wide, unlike the 4-byte Cyclic flag in AnimationData.
                /// </summary>
                [Data.Name("Start state"), Data.Boolean] public ushort StartState = 0;

                /// <summary>
                /// Has no setter and no backing field: it returns Frames.Count cast to uint on
                /// every access, so it always matches the collection and changes only when frames
                /// are added or removed.
                /// </summary>
                [Data.Name("Number of frames")] public uint NumFrames { get { return (uint)Frames.Count; } }

                #endregion
            }

            #endregion

            #endregion
        }
    }
}
