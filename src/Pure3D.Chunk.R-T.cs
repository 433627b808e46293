/*
 * Holds the payload classes for one group of chunk types, each of which reads, writes and measures
 * its own bytes in one of two ways. ReflectionData subclasses declare only public fields. The base
 * class hands the runtime type to static Read and Write overloads and finds the length by summing
 * the sizes of the fields in declaration order. Every other class hand-codes Read, Write and
 * GetLength, and those three must list the same fields in the same order. The BigEndian flag is
 * passed to each numeric read and write, while strings go through ReadString and Pure3D.Write
 * without it.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;
using DalnoZo;
using SharpDX;

namespace DalnoZo.Radical
{
    /// <summary>
    /// Pure3D file/chunk format support.
    /// </summary>
    public static partial class Pure3D
    {
        /// <summary>
        /// Pure3D chunk class.
        /// </summary>
        public partial class Chunk : ICloneable
        {
            public partial class ReflectionData : Data
            {
                #region GetLength

                // When we begin to encounter an array field, it means that we need to
                // determine its total length.

                /// <summary>Returns the total length of a value.</summary>
                /// <param name="Value">value.</param>
                /// <param name="Object">The object.</param>
                /// <returns>Total length.</returns>
                private static long GetLength(object Value, FieldInfo Field, object Object)
                {
                    // Sizes one value by its own runtime type rather than the field's declared
                    // type, so each element of an array is measured by what it actually holds.
                    // Field and Object are passed on unchanged so the four-argument overload still
                    // knows which field and owning object the value came from. Value must not be
                    // null, because GetType on a null reference throws NullReferenceException.
                    return GetLength(Value, Value.GetType(), Field, Object);
                }

                /// <summary>Returns the total length of a field.</summary>
                /// <param name="Field">The field.</param>
                /// <param name="Object">The object.</param>
                /// <returns>Total length.</returns>
                private static long GetLength(FieldInfo Field, object Object)
                {
                    // The field's current value is read from the owning object and must be
                    // non-null, since GetType is called on it at once. Null string or array fields
                    // therefore cannot be measured.
                    object Value = Field.GetValue(Object);
                    Type ValueType = Value.GetType();

                    // When we encounter an array, we must find its length.
                    if (ValueType.IsArray)
                    {
                        // An array field must carry a LengthFieldAttribute, inherited ones
                        // included. Without one, indexing [0] into the empty result throws
                        // IndexOutOfRangeException.
                        LengthFieldAttribute LengthAttribute = (LengthFieldAttribute)Field.GetCustomAttributes(typeof(LengthFieldAttribute), true)[0];
                        // The element count is taken from the sibling field named by the
                        // attribute, looked up on the type that declares the array. That field
                        // must be declared uint, because unboxing any other type throws
                        // InvalidCastException. A misspelled name gives a null FieldInfo and a
                        // NullReferenceException.
                        uint Length = (uint)Field.DeclaringType.GetField(LengthAttribute.Name).GetValue(Object);
                        Array Values = (Array)Value;

                        // Only dimension 0 is counted, so the array is treated as one-dimensional.
                        long LongLength = Values.GetLongLength(0);
                        // Cross-checks the stored count against the real array size. On a mismatch
                        // Trace.Assert reports a failure through the trace listeners. The loop
                        // below never uses the count field.
                        Trace.Assert(Length == LongLength);

                        long TotalLength = 0;
                        // Sums the sizes of the elements one by one rather than multiplying a
                        // single size by the count, because elements may differ in length. For
                        // example, three elements measuring 12, 12 and 20 bytes give 44.
                        for(int i=0; i<LongLength; i++)
                        {
                            object Element = Values.GetValue(i);
                            // Each element goes through the value overload, so it is sized by its
                            // own runtime type while still being tied to the array's field and
                            // owner.
                            TotalLength += GetLength(Element, Field, Object);
                        }
                        return TotalLength;
                    }
                    else
                    {
                        // A non-array field is sized directly, reusing the type already fetched
                        // for the array test.
                        return GetLength(Value, ValueType, Field, Object);
                    }
                }

                /// <summary>Returns the total length of a type.</summary>
                /// <param name="Type">Type.</param>
                /// <param name="Object">The object.</param>
                /// <returns>Total length.</returns>
                private static long GetLength(Type Type, object Object)
                {
                    // When the field is just a bunch of values, sum the lengths of all the fields.
                    long TotalLength = 0;
                    // The total is the sum over every field in declaration order. For
                    // AnimatedObjectAnimationData it is the sizes of Version, Name, FrameRate and
                    // NumOldFrameControllers added together. Adding, removing or retyping a public
                    // field in a subclass changes this result.
                    foreach(FieldInfo Field in Type.GetFieldsInDeclarationOrder())
                    {
                        // Each field goes through the field overload, so array fields get the
                        // count check and the per-element sum.
                        TotalLength += GetLength(Field, Object);
                    }
                    return TotalLength;
                }

                #endregion

                #region Methods

                /// <summary>Gets the name of the data.</summary>
                /// <returns>The name.</returns>
                public string GetName()
                {
                    // GetField with no binding flags finds a public field named exactly "Name" on
                    // the runtime type, inherited ones included. Subclasses that declare a public
                    // Name field support this call. Those without one, such as
                    // OldParticleAnimationData, reach the exception below.
                    FieldInfo Field = GetType().GetField("Name");
                    if(Field == null)
                    {
                        throw new NotSupportedException();
                    }
                    // The cast requires the Name field to be declared string.
                    return (string)Field.GetValue(this);
                }

                /// <summary>Sets the name of the data.</summary>
                /// <param name="Name">The name.</param>
                public void SetName(string Name)
                {
                    // Uses the same exact-name lookup as GetName. SetValue throws
                    // ArgumentException if the field's type cannot take a string.
                    FieldInfo Field = GetType().GetField("Name");
                    if(Field != null)
                    {
                        Field.SetValue(this, Name);
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                }

                /// <summary>
                /// A hook that runs after every reflective Read, once all fields are filled, but
                /// not after Write. It is empty here, and each override in this file only calls
                /// base, so none of these types validates anything yet. New overrides should keep
                /// the base call so checks stay chained.
                /// </summary>
                protected virtual void Check()
                {

                }

                #endregion

                #region Overrides

                /// <summary>
                /// Reads the chunk data.
                /// </summary>
                /// <param name="Reader">The <see cref="BinaryReader"/> stream.</param>
                /// <param name="Length">The length.</param>
                /// <param name="BigEndian">The endian-ness.</param>
                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // Length is not passed on. How many bytes are consumed depends only on the
                    // fields of the runtime type, so a chunk whose declared length differs from
                    // that layout is not caught here.
                    Read(GetType(), this, Reader, BigEndian);
                    // Runs after the fields are filled so that an override can inspect the values
                    // just read.
                    Check();
                }

                /// <summary>
                /// Writes the chunk data.
                /// </summary>
                /// <param name="Writer">The <see cref="BinaryWriter"/> stream.</param>
                /// <param name="BigEndian">The endian-ness.</param>
                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    // Writes the fields of the runtime type through the static overload. Check is
                    // not called on this path.
                    Write(GetType(), this, Writer, BigEndian);
                }

                /// <summary>
                /// Gets the data length.
                /// </summary>
                /// <returns>The length.</returns>
                public override long GetLength()
                {
                    // Uses GetType rather than typeof(ReflectionData), so the fields the subclass
                    // declares are the ones summed.
                    return GetLength(GetType(), this);
                }

                #endregion

                /// <summary>
                /// Placed on an array field in a ReflectionData subclass to name the uint field
                /// that holds its element count. The field-length overload reads that field and
                /// asserts it matches the array size.
                /// </summary>
                public class LengthFieldAttribute : Attribute
                {
                    #region Fields

                    /// <summary>
                    /// A field name matched exactly and case-sensitively by GetField on the array's
                    /// declaring type.
                    /// </summary>
                    public string Name;

                    #endregion

                    #region Constructor

                    public LengthFieldAttribute(string Name)
                    {
                        this.Name = Name;
                    }

                    #endregion
                }
            }

            /// <summary>The animated object factory chunk data.</summary>
            public class AnimatedObjectFactoryData : ReflectionData, INamedData
            {
                #region Fields

                /// <summary>
                /// Like every ReflectionData subclass, this class's public fields are its whole
                /// payload. The base class reads, writes and measures them by reflection, so the
                /// field set, their types and their declaration order define the chunk. The public
                /// string Name lets GetName and SetName work.
                /// </summary>
                public uint Version;
                public string Name;

                [Name("Composite drawable name")]
                [References.ResourceReference2(References.Resources.CompositeDrawable, false)]
                public string CompositeDrawableName;

                [Name("Number of animations")]
                [ChildCount(Types.AnimatedObjectAnimation)]
                public uint NumAnimations;

                #endregion

                /// <summary>
                /// Adds no checks, because the override only forwards to the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The animated object data chunk data.</summary>
            public class AnimatedObjectData : ReflectionData, INamedData
            {
                #region Fields

                /// <summary>
                /// The fields are handled by reflection in declaration order, with Version first
                /// and Name second, as in most of the neighbouring reflection types.
                /// </summary>
                public uint Version;
                public string Name;

                [Name("Factory name")]
                [References.ResourceReference2(References.Resources.AnimatedObjectFactory, true)]
                public string FactoryName;

                /// <summary>
                /// A plain uint that carries no ChildCount or reference attribute.
                /// </summary>
                [Name("Starting animation")]
                public uint StartingAnimation;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The animated object animation chunk data.</summary>
            public class AnimatedObjectAnimationData : ReflectionData, INamedData
            {
                #region Fields

                /// <summary>
                /// Version, then Name, then FrameRate as a float, then a child count.
                /// </summary>
                public uint Version;
                public string Name;

                [Name("Frame rate")]
                public float FrameRate;

                [Name("Number of old frame controllers")]
                [ChildCount(Types.OldFrameController)]
                public uint NumOldFrameControllers;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The StateProp V1 data chunk data.</summary>
            public class StatePropDataV1Data : ReflectionData, INamedData
            {
                #region Fields

                /// <summary>
                /// The field order is Version, Name, then the factory name and the state count.
                /// </summary>
                public uint Version;
                public string Name;

                [Name("Object factory name")]
                [References.ResourceReference2(References.Resources.AnimatedObjectFactory, false)]
                public string ObjectFactoryName;

                [Name("Number of states")]
                [ChildCount(Types.StatePropStateDataV1)]
                public uint NumStates;

                #endregion
                
                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The StateProp V1 state data chunk data.</summary>
            public class StatePropStateDataV1Data : ReflectionData, INamedData
            {
                #region Fields

                /// <summary>
                /// Unlike most reflection types here, this one has no Version field, so Name is the
                /// first field measured.
                /// </summary>
                public string Name;

                [Name("Auto transition")]
                [Boolean]
                public uint AutoTransition;

                [Name("Out state")]
                public uint OutState;

                /// <summary>
                /// The four uint counts that follow are each tagged ChildCount for a different
                /// child type.
                /// </summary>
                [Name("Number of drawables")]
                [ChildCount(Types.StatePropVisibilitiesData)]
                public uint NumDrawables;

                [Name("Number of frame controllers")]
                [ChildCount(Types.StatePropFrameControllerData)]
                public uint NumFrameControllers;

                [Name("Number of events")]
                [ChildCount(Types.StatePropEventData)]
                public uint NumEvents;

                [Name("Number of callbacks")]
                [ChildCount(Types.StatePropCallbackData)]
                public uint NumCallbacks;

                /// <summary>
                /// A float that comes after all four counts in declaration order.
                /// </summary>
                [Name("Out frame")]
                public float OutFrame;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The StateProp visibilities data chunk data.</summary>
            public class StatePropVisibilitiesDataData : ReflectionData, INamedData
            {
                #region Fields

                /// <summary>
                /// Visible is a plain uint with no Boolean attribute, unlike the flags in the frame
                /// controller type below.
                /// </summary>
                public string Name;
                public uint Visible;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The StateProp frame controller data chunk data.</summary>
            public class StatePropFrameControllerDataData : ReflectionData, INamedData
            {
                #region Fields

                public string Name;

                /// <summary>
                /// Cyclic and HoldFrame are uint fields marked Boolean, and NumberOfCycles sits
                /// between them.
                /// </summary>
                [Boolean]
                public uint Cyclic;

                [Name("Number of cycles")]
                public uint NumberOfCycles;

                [Name("Hold frame")]
                [Boolean]
                public uint HoldFrame;

                [Name("Minimum frame")]
                public float MinFrame;

                [Name("Maximum frame")]
                public float MaxFrame;

                [Name("Relative speed")]
                public float RelativeSpeed;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The StateProp event data chunk data.</summary>
            public class StatePropEventDataData : ReflectionData, INamedData
            {
                #region Fields

                public string Name;
                /// <summary>
                /// State is unsigned while EventEnum below is a signed int.
                /// </summary>
                public uint State;

                [Name("Event enum")]
                public int EventEnum;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The StateProp callback data chunk data.</summary>
            public class StatePropCallbackDataData : ReflectionData, INamedData
            {
                #region Fields

                public string Name;

                /// <summary>
                /// A signed int, followed by OnFrame as a float.
                /// </summary>
                [Name("Event enum")]
                public int EventEnum;

                [Name("On frame")]
                public float OnFrame;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The old particle system factory data chunk data.</summary>
            public class ParticleSystemFactoryData : ReflectionData, INamedData
            {
                #region Fields

                public uint Version;
                public string Name;

                [Name("Frame rate")]
                public float FrameRate;

                [Name("Number of anim frames")]
                public uint NumAnimFrames;

                [Name("Number of OL frames")]
                public uint NumOLFrames;

                /// <summary>
                /// CycleAnim and EnableSorting are declared ushort, unlike the uint Boolean fields
                /// in the other types, so each contributes the size of a ushort rather than a uint.
                /// </summary>
                [Name("Cycle anim")]
                [Boolean]
                public ushort CycleAnim;

                [Name("Enable sorting")]
                [Boolean]
                public ushort EnableSorting;

                [Name("Number of emitters")]
                [ChildCount(Types.OldSpriteEmitter)]
                public uint NumEmitters;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The particle system data chunk data.</summary>
            public class ParticleSystem2Data : ReflectionData, INamedData
            {
                #region Fields

                public uint Version;
                public string Name;

                /// <summary>
                /// FactoryName carries a reference attribute but no Name attribute.
                /// </summary>
                [References.ResourceReference2(References.Resources.ParticleSystemFactory, false)]
                public string FactoryName;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The old base emitter data chunk data.</summary>
            public class OldBaseEmitterData : ReflectionData, INamedData
            {
                #region Fields

                public uint Version;
                public string Name;

                [Name("Particle type")]
                [FourCC]
                public string ParticleType;

                [Name("Generator type")]
                [FourCC]
                public string GeneratorType;

                [Name("Z test")]
                [Boolean]
                public uint ZTest;

                [Name("Z write")]
                [Boolean]
                public uint ZWrite;

                /// <summary>
                /// Fog is marked Boolean but, unlike the other flags here, has no Name attribute.
                /// </summary>
                [Boolean]
                public uint Fog;

                [Name("Maximum particles")]
                public uint MaxParticles;

                [Name("Infinite life")]
                [Boolean]
                public uint InfiniteLife;

                [Name("Rotational cohesion")]
                public float RotationalCohesion;

                [Name("Translational cohesion")]
                public float TranslationalCohesion;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The old sprite emitter data chunk data.</summary>
            public class OldSpriteEmitterData : ReflectionData, INamedData
            {
                #region Fields

                public uint Version;
                public string Name;

                [Name("Shader name")]
                [References.ResourceReference2(References.Resources.Shader, false)]
                public string ShaderName;

                /// <summary>
                /// AngleMode and TextureAnimMode are FourCC-marked strings, with the float Angle
                /// between them.
                /// </summary>
                [Name("Angle mode")]
                [FourCC]
                public string AngleMode;

                public float Angle;

                [Name("Texture anim mode")]
                [FourCC]
                public string TextureAnimMode;

                [Name("Number of texture frames")]
                public uint NumTextureFrames;

                [Name("Texture frame rate")]
                public uint TextureFrameRate;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The old particle animation data chunk data.</summary>
            public class OldParticleAnimationData : ReflectionData
            {
                #region Fields

                /// <summary>
                /// This type declares no Name field and does not implement INamedData, so GetName
                /// and SetName throw NotSupportedException for it. The same holds for the other
                /// types below that hold only Version or plain uints.
                /// </summary>
                public uint Version;

                #endregion

                /// <summary>
                /// Adds no checks beyond the empty base hook.
                /// </summary>
                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The old emitter animation data chunk data.</summary>
            public class OldEmitterAnimationData : ReflectionData
            {
                #region Fields

                /// <summary>
                /// This type has only Version, with no Name, so GetName and SetName throw
                /// NotSupportedException.
                /// </summary>
                public uint Version;

                #endregion

                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The old generator animation data chunk data.</summary>
            public class OldGeneratorAnimationData : ReflectionData
            {
                #region Fields

                /// <summary>
                /// This type has only Version, with no Name, so GetName and SetName throw
                /// NotSupportedException.
                /// </summary>
                public uint Version;

                #endregion

                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The Old particle instancing info data chunk data.</summary>
            public class OldParticleInstancingInfoData : ReflectionData
            {
                #region Fields

                /// <summary>
                /// Version is followed by MaxInstances, and there is no Name field.
                /// </summary>
                public uint Version;

                [Name("Maximum instances")]
                public uint MaxInstances;

                #endregion

                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>The animation size data chunk data.</summary>
            public class AnimationSizeData : ReflectionData
            {
                #region Fields
                /// <summary>
                /// Five uint fields with no Name field, measured in declaration order.
                /// </summary>
                public uint Version;
                public uint PC;

                [Name("PlayStation 2")]
                public uint PS2;

                [Name("Xbox")]
                public uint XBOX;

                [Name("GameCube")]
                public uint GC;

                #endregion

                protected override void Check()
                {
 	                base.Check();
                }
            }

            /// <summary>
            /// Hand-coded, and derived straight from Data with no name, so the payload is the
            /// single uint below.
            /// </summary>
            public class RenderStatusData : Data
            {
                #region Fields

                [Name("Cast shadow")]
                [Boolean]
                public uint CastShadow;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // Length is ignored, and exactly four bytes are consumed whatever length the
                    // chunk declares.
                    CastShadow = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(CastShadow, BigEndian);
                }

                public override long GetLength()
                {
                    // Four bytes, for the one uint CastShadow.
                    return 0

                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The scenegraph data chunk data.</summary>
            public class ScenegraphData : NamedData
            {
                #region Fields

                /// <summary>
                /// A uint stored after the name that NamedData handles.
                /// </summary>
                public uint Unknown;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // The base reads its fields first, so Unknown follows them. Write and
                    // GetLength keep the same order.
                    base.Read(Reader, Length, BigEndian);
                    Unknown = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(Unknown, BigEndian);
                }

                public override long GetLength()
                {
                    // The base length plus 4 for Unknown.
                    return 0

                        + base.GetLength()
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The shader colour param data chunk data.</summary>
            public class ShaderColourParamData : ShaderParamData
            {
                #region Fields

                /// <summary>
                /// The colour value stored after the Param code inherited from ShaderParamData.
                /// </summary>
                public SharpDX.Color Value;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    // Read after the base has consumed the four-byte Param code.
                    Value = ReadColour(Reader, BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Pure3D.Write(Writer, Value, BigEndian);
                }

                public override long GetLength()
                {
                    // The base's four-byte Param plus 4 for the colour, 8 bytes in all.
                    return 0

                        + base.GetLength()
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The shader data chunk data.</summary>
            public class ShaderData : NamedData
            {
                #region Fields

                /// <summary>
                /// Read and written in the order Version, PddiShaderName, HasTranslucency,
                /// VertexNeeds, VertexMask, NumParams, after the base's name.
                /// </summary>
                public uint Version;

                [Name("Pure3D Device Driver Interface shader name")]
                public string PddiShaderName;

                [Name("Has translucency")]
                [Boolean]
                public uint HasTranslucency;

                [Name("Vertex needs")]
                public uint VertexNeeds;

                [Name("Vertex mask")]
                public uint VertexMask;

                /// <summary>
                /// Tagged ChildCount with no type argument, unlike the counts elsewhere that name a
                /// child type.
                /// </summary>
                [Name("Number of parameters")]
                [ChildCount]
                public uint NumParams;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // The base's fields come first, so every field of this class follows them.
                    base.Read(Reader, Length, BigEndian);

                    Version = Reader.ReadUInt32(BigEndian);
                    // Strings are read without the endian flag, unlike the uint fields around this
                    // one.
                    PddiShaderName = ReadString(Reader);
                    HasTranslucency = Reader.ReadUInt32(BigEndian);
                    VertexNeeds = Reader.ReadUInt32(BigEndian);
                    VertexMask = Reader.ReadUInt32(BigEndian);
                    NumParams = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    // Write mirrors Read step for step. Changing the order in one method without
                    // the other two breaks round trips.
                    base.Write(Writer, BigEndian);

                    Writer.Write(Version, BigEndian);
                    Pure3D.Write(Writer, PddiShaderName);
                    Writer.Write(HasTranslucency, BigEndian);
                    Writer.Write(VertexNeeds, BigEndian);
                    Writer.Write(VertexMask, BigEndian);
                    Writer.Write(NumParams, BigEndian);
                }

                public override long GetLength()
                {
                    // The base length, plus 4 for Version, plus the string's own length, plus 16
                    // for the four trailing uints. For example, if the base measures 10 and the
                    // string 8, the total is 10 + 4 + 8 + 16 = 38.
                    return 0

                        + base.GetLength()
                        + 4
                        + Pure3D.GetLength(PddiShaderName)
                        + 4
                        + 4
                        + 4
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The shader float param data chunk data.</summary>
            public class ShaderFloatParamData : ShaderParamData
            {
                #region Fields

                /// <summary>
                /// A float stored after the Param code.
                /// </summary>
                public float Value;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    // Read after the four-byte Param code the base consumes.
                    Value = Reader.ReadSingle(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(Value, BigEndian);
                }

                public override long GetLength()
                {
                    // 4 for Param plus 4 for the float, 8 bytes.
                    return 0

                        + base.GetLength()
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The shader int param data chunk data.</summary>
            public class ShaderIntParamData : ShaderParamData
            {
                #region Fields

                /// <summary>
                /// A uint stored after the Param code.
                /// </summary>
                public uint Value;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    // Read after the four-byte Param code the base consumes.
                    Value = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Writer.Write(Value, BigEndian);
                }

                public override long GetLength()
                {
                    // 4 for Param plus 4 for the uint, 8 bytes.
                    return 0

                        + base.GetLength()
                        + 4
                    ;
                }
                #endregion
            }

            /// <summary>The shader param data chunk data.</summary>
            public class ShaderParamData : Data
            {
                #region Fields

                /// <summary>
                /// The shared base for the colour, float, int and texture parameter types, which
                /// all call base first so this code precedes their value.
                /// </summary>
                [Name("Parameter")]
                [FourCC]
                public string Param;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // Reads the parameter code with the endian flag, and GetLength below counts it
                    // as four bytes.
                    Param = Reader.ReadFourCC(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.WriteFourCC(Param, BigEndian);
                }

                public override long GetLength()
                {
                    // Four bytes for the Param code, which each subclass adds its value size to.
                    return 0

                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The shader texture param data chunk data.</summary>
            public class ShaderTextureParamData : ShaderParamData
            {
                #region Fields

                /// <summary>
                /// A string value that carries a texture reference attribute.
                /// </summary>
                [References.ResourceReference2(References.Resources.Texture, false)]
                public string Value;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);
                    // Read after the Param code, without the endian flag, as with other strings.
                    Value = ReadString(Reader);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);
                    Pure3D.Write(Writer, Value);
                }

                public override long GetLength()
                {
                    // 4 for Param plus the string's length from Pure3D.GetLength, so it varies
                    // with Value.
                    return 0

                        + base.GetLength()
                        + Pure3D.GetLength(Value)
                    ;
                }

                #endregion
            }

            /// <summary>The skeleton data chunk data.</summary>
            public class SkeletonData : NamedData
            {
                #region Fields

                /// <summary>
                /// Version and NumJoints follow the base's fields in the same order in all three
                /// methods.
                /// </summary>
                public uint Version;

                [Name("Number of joints")]
                [ChildCount(Types.SkeletonJoint)]
                public uint NumJoints;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    base.Read(Reader, Length, BigEndian);

                    Version = Reader.ReadUInt32(BigEndian);
                    NumJoints = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);

                    Writer.Write(Version, BigEndian);
                    Writer.Write(NumJoints, BigEndian);
                }

                public override long GetLength()
                {
                    // The base length plus 8 for the two uints.
                    return 0

                        + base.GetLength()
                        + 4
                        + 4
                    ;
                }

                #endregion
            }

            
            /// <summary>The skeleton joint bone preserve data chunk data.</summary>
            public class SkeletonJointBonePreserveData : Data
            {
                #region Fields

                /// <summary>
                /// A plain uint with no Boolean attribute, so the whole four bytes are kept as
                /// read.
                /// </summary>
                [Name("Preserve bone lengths")]
                public uint PreserveBoneLengths;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // Derived from Data with no name, so the payload is just this one uint and
                    // Length is ignored.
                    PreserveBoneLengths = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(PreserveBoneLengths, BigEndian);
                }

                public override long GetLength()
                {
                    // Four bytes, for the one uint.
                    return 0

                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The skeleton joint data chunk data.</summary>
            public class SkeletonJointData : NamedData
            {
                #region Fields

                /// <summary>
                /// Parent is unsigned while DOF and the four axis fields are signed ints.
                /// </summary>
                public uint Parent;
                public int DOF;

                [Name("Free axis")]
                public int FreeAxis;

                [Name("Primary axis")]
                public int PrimaryAxis;

                [Name("Secondary axis")]
                public int SecondaryAxis;

                [Name("Twist axis")]
                public int TwistAxis;

                /// <summary>
                /// A SharpDX Matrix of 16 floats, which GetLength counts as 64 bytes.
                /// </summary>
                [Name("Rest pose")]
                public Matrix RestPose;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // The base's fields come first, then the six integers and the matrix, in the
                    // order Write and GetLength repeat.
                    base.Read(Reader, Length, BigEndian);

                    Parent = Reader.ReadUInt32(BigEndian);
                    DOF = Reader.ReadInt32(BigEndian);
                    FreeAxis = Reader.ReadInt32(BigEndian);
                    PrimaryAxis = Reader.ReadInt32(BigEndian);
                    SecondaryAxis = Reader.ReadInt32(BigEndian);
                    TwistAxis = Reader.ReadInt32(BigEndian);
                    RestPose = Reader.ReadMatrix(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    base.Write(Writer, BigEndian);

                    Writer.Write(Parent, BigEndian);
                    Writer.Write(DOF, BigEndian);
                    Writer.Write(FreeAxis, BigEndian);
                    Writer.Write(PrimaryAxis, BigEndian);
                    Writer.Write(SecondaryAxis, BigEndian);
                    Writer.Write(TwistAxis, BigEndian);
                    Writer.Write(RestPose, BigEndian);
                }

                public override long GetLength()
                {
                    // The base length, plus six 4-byte integers (24), plus 64 for the matrix,
                    // which is the base plus 88.
                    return 0

                        + base.GetLength()
                        + 4
                        + 4
                        + 4
                        + 4
                        + 4
                        + 4
                        + 64
                    ;
                }

                #endregion
            }

            /// <summary>The skeleton joint mirror map data chunk data.</summary>
            public class SkeletonJointMirrorMapData : Data
            {
                #region Fields

                /// <summary>
                /// A uint index followed by three float axis values, and no name.
                /// </summary>
                [Name("Mapped joint index")]
                public uint MappedJointIndex;

                [Name("X axis map")]
                public float XAxisMap;

                [Name("Y axis map")]
                public float YAxisMap;

                [Name("Z axis map")]
                public float ZAxisMap;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // Exactly 16 bytes are consumed, and Length is ignored.
                    MappedJointIndex = Reader.ReadUInt32(BigEndian);
                    XAxisMap = Reader.ReadSingle(BigEndian);
                    YAxisMap = Reader.ReadSingle(BigEndian);
                    ZAxisMap = Reader.ReadSingle(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    Writer.Write(MappedJointIndex, BigEndian);
                    Writer.Write(XAxisMap, BigEndian);
                    Writer.Write(YAxisMap, BigEndian);
                    Writer.Write(ZAxisMap, BigEndian);
                }

                public override long GetLength()
                {
                    // Four 4-byte fields, 16 bytes.
                    return 0

                        + 4
                        + 4
                        + 4
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The skin data chunk data.</summary>
            public class SkinData : MeshData
            {
                #region Fields

                /// <summary>
                /// The only field this class adds to MeshData.
                /// </summary>
                [Name("Skeleton name")]
                [References.ResourceReference2(References.Resources.Skeleton, false)]
                public string SkeletonName;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // The MeshData base Read is not called, so this override alone defines the
                    // skin layout: Name, Version, SkeletonName, then NumPrimGroups. Name, Version
                    // and NumPrimGroups are the inherited members.
                    Name = ReadString(Reader);
                    Version = Reader.ReadUInt32(BigEndian);
                    SkeletonName = ReadString(Reader);
                    NumPrimGroups = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    // Like Read, this bypasses the base and writes the four fields in the same
                    // order.
                    Pure3D.Write(Writer, Name);
                    Writer.Write(Version, BigEndian);
                    Pure3D.Write(Writer, SkeletonName);
                    Writer.Write(NumPrimGroups, BigEndian);
                }

                public override long GetLength()
                {
                    // Measures the same four fields without base.GetLength. The two string lengths
                    // plus 4 each for Version and NumPrimGroups.
                    return 0

                        + Pure3D.GetLength(Name)
                        + 4
                        + Pure3D.GetLength(SkeletonName)
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The texture data chunk data.</summary>
            public class TextureData : NamedData
            {
                #region Fields

                /// <summary>
                /// Nine uint fields that follow the base's name, in the same order in Read, Write
                /// and GetLength.
                /// </summary>
                public uint Version;
                public uint Width;
                public uint Height;

                [Name("Bits per pixel")]
                public uint Bpp;

                [Name("Alpha depth")]
                public uint AlphaDepth;

                /// <summary>
                /// Tagged as the count of child Image chunks.
                /// </summary>
                [Name("Number of mipmaps")]
                [ChildCount(Types.Image)]
                public uint NumMipMaps;

                [Name("Texture type")]
                public uint TextureType;

                public uint Usage;
                public uint Priority;

                #endregion

                #region Overrides

                public override void Read(BinaryReader Reader, long Length, bool BigEndian)
                {
                    // The base's fields are read first, then all nine uints.
                    base.Read(Reader, Length, BigEndian);

                    Version = Reader.ReadUInt32(BigEndian);
                    Width = Reader.ReadUInt32(BigEndian);
                    Height = Reader.ReadUInt32(BigEndian);
                    Bpp = Reader.ReadUInt32(BigEndian);
                    AlphaDepth = Reader.ReadUInt32(BigEndian);
                    NumMipMaps = Reader.ReadUInt32(BigEndian);

                    // The three uints after NumMipMaps continue the same sequence, and the blank
                    // line in each method marks the same spot.
                    TextureType = Reader.ReadUInt32(BigEndian);
                    Usage = Reader.ReadUInt32(BigEndian);
                    Priority = Reader.ReadUInt32(BigEndian);
                }

                public override void Write(BinaryWriter Writer, bool BigEndian)
                {
                    // Writes the base's fields, then the nine uints in the order Read uses.
                    base.Write(Writer, BigEndian);

                    Writer.Write(Version, BigEndian);
                    Writer.Write(Width, BigEndian);
                    Writer.Write(Height, BigEndian);
                    Writer.Write(Bpp, BigEndian);
                    Writer.Write(AlphaDepth, BigEndian);
                    Writer.Write(NumMipMaps, BigEndian);

                    Writer.Write(TextureType, BigEndian);
                    Writer.Write(Usage, BigEndian);
                    Writer.Write(Priority, BigEndian);
                }

                public override long GetLength()
                {
                    // The base length plus nine 4-byte uints, which is the base plus 36.
                    return 0

                        + base.GetLength()
                        + 4
                        + 4
                        + 4
                        + 4
                        + 4
                        + 4

                        + 4
                        + 4
                        + 4
                    ;
                }

                #endregion
            }

            /// <summary>The texture font data chunk data.</summary>
            public partial class TextureFontData : NamedData
            {
                #region Fields

                /// <summary>
                /// Version, then the Shader string, then four float metrics and a uint texture
                /// count.
                /// </summary>
                public uint Version;
                /// <summary>
                /// A plain string with no reference attribute, unlike the shader name fields in the
                /// emitter types.
                /// </summary>
                public string Shader;

                [Name("Size")]
                public float FontSize;

                [Name("Width")]
                public float FontWidth;

                [Name("Height")]
                public float FontHeight;

                [Name("Baseline")]
                public float FontBaseLine;

                /// <summary>
                /// Tagged as the count of child Texture chunks.
                /// </summary>
                [Name("Number of textures")]
                [ChildCount(Types.Texture)]
                public uint NumTextures;

                #endregion
            }
        }
    }
}
