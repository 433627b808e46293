/*
 * Declares the Resources enumeration inside the nested References class, naming 21 kinds of
 * resource.
 */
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
            /// <summary>
            /// Members take implicit values from 0 upward in declaration order, so Drawable is 0,
            /// Mesh is 18 and AnimatedObjectFactory is 20. Inserting or reordering members shifts
            /// every later value.
            /// </summary>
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
        }
    }
}
