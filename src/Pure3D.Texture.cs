/*
 * Describes a texture record: enums that name textures, pixel formats, hardware formats and wrap
 * modes, plus public fields for a texture's name, colour format, data offset, hardware format and
 * owning chunk index. Five of these fields round-trip through a line-based text format.
 * WritePure3DNames writes one labelled line per field, and ReadPure3DNames reads them back in the
 * same fixed order, so the two methods must change together. Each label comes from a *Pure3DString
 * method, and those labels are also used to strip the prefix when a line is parsed. InGameName is
 * kept separately, and its setter shifts the value it is given before storing it.
 */
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;

namespace DalnoZo.Radical
{
    public static partial class Pure3D
    {
        public partial class Texture
        {
            /// <summary>
            /// Members are numbered by position from None = 0, and these numbers are what the text
            /// lines and the InGameName setter work with. Inserting, removing or reordering a
            /// member changes the meaning of every stored number after it and moves the thresholds
            /// the setter compares against.
            /// </summary>
            public enum Names
            {
                None,
                Billboard,
                BillboardStar,
                DropShadow,
                BillboardSmoke,
                BillboardStarDay,
                exclam_comic,
                BillboardDustPuff,
                BillboardJetFlare,
                BillboardSpurtFlare,
                BillboardHeadLightBeam,
                Char_Fire01,
                Char_Mud01,
                DashLine,
                SpeedStreak_Night,
                Thresher_Smoke,
                Char_Smoke01,
                Font_Stunt,
                FMV_sbn_phil,
                FMV_sbn_slim,
                FMV_sbn_whit,
                FMV_sbn_allsign,
                headLight_6,
                headLight_5,
                headLight_4,
                headLight_3,
                headLight_2,
                headLight_1,
                Font_wrldsurf,
                Font_wsmenu,
                Font_wsname,
                Font_wstag,
                Splash_Luminous,
                star5,
                Font_FeCarTitle,
                Font_Arial,
                Font_Tw38Bd,
                Bamse,

                AwardsShow_Textures_Billboard,
                Font_ArialNarrow,
                Font_Frontend,
                Font_menu,
                Font_menu2,
                Font_menularge,
                Font_menumed,
                Font_parkname,
                Font_scripts,
                Font_subtitle,
                Font_superbase,
                Font_superbase_med,
                Font_superbase_small,
                Font_supercash,
                Font_supercash_small,
                Font_wsdrop,
                Font_wslabel,
                Font_wsmessage,
                Font_wstime,
                Font_wstitle,
                BlokDot,
                floor,
                glowdot,
                glowdot_16,
                glowdot_32,
                legobulb_cool,
                legobulb_pink,
                legobulb_warm,
                lightning_core,
                lightning_edge,
                lightning_mirrored,
                lightning_purple,
                loglo,
                Panel_Stat_InGame,
                skylight,
                spotlight,
                star,
                Smoke_A,
                Splash_A,
                weather_fog,
                weather_liquid,
                weather_precip,
                Lr32_milk,
                CharSheet1,
                Buns_Soda,
                Buns_Popcorn,
                Buns_Nacho,
                Buns_hotdog,
                Tear_tex1,
                Font_asylum,
                BgArr_UniCornleft,
                track,
                BgArr_UniCornRight,
                finish_noborder,
                flyer_bumper,
                BgArr_UniCorn,
                Decals_4Head,
                finish,
                softspot,
                ShakeBurst,
                Bubblemod,
                chromemod,
                Rim_12s,
                Rim_scratch,
                concrete_gray,
                ccexplode,
                wall_bottom,
                softspot_side,
                vignette,
                asylum_sign,
                Brick_Red,
                Glass_3,
                jukeboxatl,
                wall,
                window,
                ccexplode01,
                ccexplode02,
                ccexplode03,
                dottedline,
                clouds2,
                test_texture,
                glow1,
                icon_keyRft,
                icon_boxRft,
                icon_Rft,
                BgArr_UniCornMask,
                icon_map,
                smallshadow,
                icon_wrench,
                icon_info,
                icon_circleslash,
                icon_warning,
                icon_star,
                icon_car,
                icon_money,
                icon_arrowdown,
                icon_unlock,
                numbers_1,
                numbers_2,
                numbers_3,
                numbers_4,
                numbers_5,
                numbers_6,
                numbers_7,
                numbers_8,
                numbers_9,
                numbers_0,
                icon_qmark,
                burnt_2,
                burnt_1,
                icon_location,
                icon_lock,
                icon_map_zoom,
                map_points,
                frogger,
                bertman,
                chickenhouse,
                helicoper,
                hulklabgate01,
                icon_arrowup,
                keyboard_letters,
                map_points_ingame,
                map_points_ingame_primary,
                Dust_puff,
                Exhaust_trail,
                exclam,
                arrow_up,
                icon_wrenchmapper,
                numbers_10,
                numbers_11,
                icon_circlecheck,
                Numbers_small,
                numbers_12,
                icon_reddot,
                icon_hidden,
                carhud_nitro01,
                carhud_nitro02,
                carhud_nitro03,
                carhud_nitro04,
                numbers_13,
                numbers_14,
                numbers_15,
                numbers_16,
                icon_arrowleft,
                icon_arrowright,
                numbers_17,
                Admbuild_simpsonslogo,
                Admbuild_start,
                Admbuild_pause,
                MapBlock,
                font_med,
                font_med_sys,
                font_small,
                font_small_sys,
                font_bold,
                font_bold_outline,
                Barney_logo,
                Barney_rough,
                Wiggum_coffee,
                Wiggum_logo,
                Burn_debris,
                Burn_burning,
                Burn_map_waste,
                Burn_map_death,
                Burn_testtex,
                Burn_art,
                Smoke_stack,
                Burnouts_Brakelight_light,
                Skidmark_light,
                skidmark_light_longer,
                Burnouts_Brakelight_bulb,
                Skidmark_long_light,
                skidmark_long_onlight,
                skidmark_long_offlight,
                skidmark_long_light_temp,
                minimap_points,
                font_big,
                Barney_eyebrow,
                Barney_tank,
                Button_Wall,
                Blackout_glow,
                Icons_Power,
                Arrows,
                Barney_Nose,
                Barney_Squashed,
                Hilight,
                Icons,
                Blackout,
                Burn_barney,
                CoverArt_background,
                CoverArt_Platform,
                nitro_particle1,
                Goddess_Drool,
                Goddess_FX,
                Goddess_Goddess,
                Goddess_Barkley,
                Milk_Liden,
                thunder_lightning,
                Rick_tex,
                Cloud01,
                Pipecausingpollution_test,
                AUDIO_FILE,
                Maggie,
                Tender_burningMan,
                Gen_Skidmark,
                Prom11_Baby01,
                Prom11_Baby02,
                Prom11_Burns,
                Top_Sign_Font,
                Lf12_Imperial_Facade,
                Lf12_Imperial_Jizzmobile,
                Lf12_Imperial_PeepleShed,
                Burn_Lava,
                Rubber_Grain,
                Side_Splash,
                Under_Lava,
                Scratches,
                Shadow_Maggie,
                Font_3dfn35,
                Gamma_Board,
                Interface_Papers,
                Micro_Font,
                Gamma_Board_VR,
                Gamma_Rods,
                Gamma_Jugs_Lenses,
                Mash_Chalkboard,
                Gamma_Magnet1,
                Mash_Chalk,
                Mash_Mag_Board,
                Mash_Equations,
                Levelselectbook_bookblt,
                Levelselectbook,
                bk_jams_titlescreen,
                til_bk_jams_awards,
                bk_raceway,
                SAG_buttons,
                bk_jams,
                JohnWaters,
                sl11_gold,
                sl15_posters,
                sl14_badges,
                sl13_dogtags,
                sl12_symbols,
                sl16_pass,
                Gengras_eyebrow,
                glint,
                Dome_Death,
                Dome_Powerup,
                Dome_Damage,
                Burn_TireTrack,
                lava,
                Medium_Door,
                Silver_Trim,
                Small_Door,
                Bertwheel_tire,
                Bertwheel_tire_Clean,
                buckleup,
                BarneyName_logo,
                font_wssmall,
                Admiral_admiral,
                Admiral_door,
                Admiral_foamy,
                Polishing_polish,
                Num_1,
                Num_2,
                Num_3,
                Num_4,
                Num_5,
                Num_6,
                Num_7,
                Num_8,
                Num_9,
                Num_0,
                Face_Around,
                Clock_Face_Flat,
                Target_A,
                Scroll,
                Paper_Moon,
                Submarine,
                exclaim_mark,
                Mid_med_colour,
                Sprite_Mid_Phile,
                Bone_Breaker,
                Cemetery,
                Hunter_slab01,
                Hunter_fence_wall_gates,
                HuntAgent_Buttons,
                Bertwheel_tire_Side,
                buckleup_lit,
                HimSoft_Idle,
                BOAT_Joypad1,
                BOAT_Pusher_Wheel,
                Boat_textures,
                HIM_BAM_CMB,
                Burn_building_temp,
                Burns_Bunker_Note0,
                Burns_Bunker_Note1,
                Burns_Bunker_Note2,
                farm_door,
                soviet_propaganda_poster_template,
                garage,
                hg_weapons01_old,
                soviet_propaganda_poster_template_small,
                Burn_wall_wood03,
                Burn_wall_armor,
                Burn_wall_paper,
                Burn_wall_ivory,
                Burn_wall_wood01,
                Burn_wall_wood02,
                Bouncer_Bouncer,
                Bouncer_Grill,
                Bouncer_Logo1,
                Bouncer_Logo2,
                Bouncer_Logo3,
                Bouncer_Paper_Idle,
                Ski_main,
                gamma_door,
                ski_main_UV,
                ski_secret_mask,
                SKIIGA_IDLE,
                Doh_Sprite_Mid_dohb,
                Doh_Sprite_Mid_dohw,
                Doh_Sprite_Mid_dohy,
                Doh_Sprite_Mid_dohr,
                sg_small_door,
                Doh_sprites_Spornk,
                Doh_sprite_Burns_Barney,
                Barney_Bourbon,
                Doh_sprites_Burnsy,
                Barney_Logo2,
                MirrorTipper,
                greasy,
                greasy_fx,
                sglow,
                specs,
                door_width,
                Fan,
                Pig01,
                usmvTunnel,
                Pig02,
                Redstick3_Firebar01,
                Redstick3_Sentinelwheel,
                Redstick3_Sentinelwheel_Basket,
                Sign01,
                Votingbooth,
                Sign02,
                Yougotalot,
                seal_stamp_01,
                font_3dfn35,
                font_vector,
                Chains,
                Boathouse03,
                track_speed,
                Bamse_pats,
                Fart01,
                Heavy_Truck_Bumpers,
                billboard_star,
                BOAT_Joypad2,
                me_couch_face,
                me_couch_weapon,
                black_blood,
                dt_license,
                dt_block,
                dt_id,
                cupid,
                cupid_arrows,
                raster_dot,
                Dirt_Particle_01,
                Door,
                flamejet,
                fist,
                Highlight_Single1,
                Highlight_Single_Mochi,
                Hmswallonshellsga,
                jug_leftover,
                jukebox,
                kamate,
                kamate2,
                Hilight_Single_comp,
                lightninglines,
                Lightsaber,
                matt,
                Metal_Cage_Light_Temp,
                MrSparkle_Smile_Comp,
                Mrspscratches0003,
                Mrspscratches0002,
                Mrspscratches0001,
                Mrspscratches0011,
                Mrspscratches0012,
                Mrspscratches0013,
                Mrspscratches0012old,
                Mrspscratches0014,
                Mrspscratches0015,
                Mrspscratches0016,
                Mrspscratches0017,
                MrSparkle_Flesh_Temp,
                MrSparkle_Smile_Temp,
                no_icon,
                P_SmokeWisp,
                Personal_Sg_Comp,
                Personal_Sg_Comp_TEMP,
                arrow,
                Purchase_Squares_Highlight,
                Quit,
                ResidentialIdle,
                Ribbon,
                Space,
                SFX,
                SlosserDial,
                so_boathouse,
                SpaceFormitile,
                S_Waller_Comp_Normal,
                Waller_Idle_Comp,
                PaynessCrabFullScreen,
                Bottle_opener_left,
                Bottle_opener_off,
                soviet_graffiti_2,
                burns_voice_bunker_note_4,
                soviet_barrels,
                soviet_venture,
                soviet_calendar,
                soviet_sign_small,
                Ring,
                rm1,
                rm2,
                rm3,
                rm4,
                rm5,
                rm6,
                rm7,
                rm8,
                rm9,
                rm10,
                rm11,
                rm12,
                rm13,
                rm14,
                rm15,
                rm16,
                rm17,
                Sprite_Mass_1,
                Sprite_Mass_2,
                Sprite_Mass_3,
                Sprite_Mass_4,
                Sprite_Mass_5,
                Sprite_Mass_6,
                Sprite_Mass_7,
                Sprite_Mass_8,
                Sprite_Mass_9,
                Sprite_Mass_10,
                Sprite_Mass_11,
                Sprite_Mass_12,
                Sprite_Mass_13,
                Sprite_Mass_14,
                Sprite_Mass_15,
                Sprite_Mass_16,
                Sprite_Mass_17,
                Sprite_Mass_18,
                Sprite_Mass_19,
                Sprite_Mass_20,
                Sprite_Mass_21,
                mayor_ballot,
                Grass_Particle_01,
                argh01,
                argh02,
                argh03,
                argh04,
                hellostitial02,
                hellomysite,
            }

            /// <summary>
            /// Starts as None; it is changed only through the InGameName setter, never by reading
            /// or writing the text lines.
            /// </summary>
            private Names _InGameName = Names.None;
            public Names InGameName
            {
                get
                {
                    return _InGameName;
                }
                // The getter does not undo this shift, so reading the property back can return a
                // different member than the one assigned.
                set
                {
                    // The checks run in sequence on the value as already shifted, so one step can
                    // push a value over a later threshold; test_texture is tested twice. Example:
                    // assigning headLight_6 (22) fails the test_texture check, becomes 23 at the
                    // FMV_sbn_allsign check and 27 at the headLight_6 check, and no later
                    // threshold is that low, so headLight_1 is stored. Values near the end of the
                    // enum can be shifted past its last member, leaving a number with no declared
                    // name.
                    if (value > Names.test_texture)
                        value++;

                    if (value > Names.FMV_sbn_allsign)
                        value++;

                    if (value > Names.headLight_6)
                        value += 4;

                    if (value > Names.Font_wslabel)
                        value++;

                    if (value > Names.Lr32_milk)
                        value += 3;

                    if (value > Names.Font_asylum)
                        value += 4;

                    if (value > Names.test_texture)
                        value++;

                    if (value > Names.glow1)
                        value += 22;

                    if (value > Names.numbers_17)
                        value += 14;

                    if (value > Names.MapBlock)
                        value += 20;

                    if (value > Names.Num_0)
                        value += 5;

                    if (value > Names.Gamma_Magnet1)
                        value++;

                    if (value > Names.sl16_pass)
                        value += 3;

                    if (value > Names.lava)
                        value += 2;

                    if (value > Names.Small_Door)
                        value += 3;

                    if (value > Names.soviet_sign_small)
                        value += 6;

                    if (value > Names.Space)
                        value += 7;

                    _InGameName = value;
                }
            }

            /// <summary>
            /// Numbered by position from RGBA8888 = 0; the number is what goes between the brackets
            /// in the "Texture PixelFormat" line, so member order must not change.
            /// </summary>
            public enum ColourFormats
            {
                RGBA8888,
                RGBA4444,
                RGBA5551,
                RGB565,
                Greyscale,
                Alpha4,
                Alpha8,
                PS2Index4,
                PS2Index8,
                DXT_1,
                DXT_3_5,
                BGRA8888,
            }

            /// <summary>
            /// Unknown = 0 is the default for a new texture. Values are written and read by number,
            /// so for example DXT_3 is stored as 6.
            /// </summary>
            public enum InGameFormats
            {
                Unknown,
                RGBA8888,
                RGBA4444,
                RGBA5551,
                DXT_1_NoAlpha,
                DXT_1_BinaryAlpha,
                DXT_3,
                DXT_5,
                PS2_Tex4,
                PS2_Tex8,
                BGRA8888,
                RGB565,
                Alpha8,
            }

            public enum ColourWrappingFormats
            {
                Wrap,
                Mirror,
                Clamp,
            }

            /// <summary>
            /// Stored exactly as given, with no masking or checks; it is not part of the text
            /// lines.
            /// </summary>
            UInt32 _InGameAndOtherFlags = 0;
            public UInt32 InGameAndOtherFlags
            {
                get
                {
                    return _InGameAndOtherFlags;
                }
                set
                {
                    _InGameAndOtherFlags = value;
                }
            }

            /// <summary>
            /// This, not InGameName, is the name written to and read from the text lines.
            /// </summary>
            public Names Name = Names.None;

            /// <summary>
            /// Each label text is used both to write a line and to strip its prefix on reading, so
            /// editing a label changes which lines ReadPure3DNames accepts.
            /// </summary>
            public string NamePure3DString()
            {
                return "Texture name & properties";
            }

            public ColourFormats ColourFormat = ColourFormats.RGBA8888;

            public string ColourFormatPure3DString()
            {
                return "Texture PixelFormat";
            }

            /// <summary>
            /// Defaults to 0, and it also becomes 0 when the offset line cannot be parsed.
            /// </summary>
            public Int32 DataStaticOffset = 0;
            public Int32 DataNegativeOffset = 0;

            public string DataStaticOffsetPure3DString()
            {
                return "Offset to texture data";
            }

            public InGameFormats InGameFormat = InGameFormats.Unknown;

            public string InGameFormatPure3DString()
            {
                return "Hardware format";
            }

            /// <summary>
            /// Unsigned, so it is parsed with UInt32.Parse, which throws on a negative or
            /// non-numeric value.
            /// </summary>
            public UInt32 ChunkIndex = 0;

            public string ChunkIndexPure3DString()
            {
                return "Index of chunk this Pure3D texture belongs to";
            }

            /// <summary>
            /// Each *ToPure3DString helper drops the first label-length-plus-two characters,
            /// meaning the label and the ": " separator, and returns the rest as is. A string
            /// shorter than that makes Substring throw, and the label text itself is not checked.
            /// </summary>
            public string NameToPure3DString(string Name)
            {
                return Name.Substring(NamePure3DString().Length + 2);
            }

            public string ColourFormatToPure3DString(string ColourFormat)
            {
                return ColourFormat.Substring(ColourFormatPure3DString().Length + 2);
            }

            /// <summary>
            /// Example: "Offset to texture data: 128" has a 22-character label, so Substring(24)
            /// returns "128".
            /// </summary>
            public string DataStaticOffsetToPure3DString(string DataStaticOffset)
            {
                return DataStaticOffset.Substring(DataStaticOffsetPure3DString().Length + 2);
            }

            public string InGameFormatToPure3DString(string InGameFormat)
            {
                return InGameFormat.Substring(InGameFormatPure3DString().Length + 2);
            }

            public string ChunkIndexToPure3DString(string ChunkIndex)
            {
                return ChunkIndex.Substring(ChunkIndexPure3DString().Length + 2);
            }

            /// <summary>
            /// Expects the five lines written by WritePure3DNames, in the same order; each ReadLine
            /// takes the next line, so a missing or extra line shifts every later field. At end of
            /// stream ReadLine returns null and the following Trim throws.
            /// </summary>
            public void ReadPure3DNames(StreamReader Reader)
            {
                string TempString;
                int TempInt;

                TempString = Reader.ReadLine().Trim();
                // The value is the number between the first "[" and the first "]", and the member
                // name after the colon is ignored. Example: "Texture name & properties[1]:
                // Billboard" gives "1", which is Names.Billboard. A missing bracket or non-numeric
                // text makes Substring or int.Parse throw, and a number outside the enum is cast
                // without a check.
                Name = (Names)int.Parse(TempString.Substring(TempString.IndexOf("[") + 1, TempString.IndexOf("]") - TempString.IndexOf("[") - 1));

                TempString = Reader.ReadLine().Trim();
                // Parsed the same way as the name: the bracketed number decides the format, and
                // the text after it is ignored.
                ColourFormat = (ColourFormats)int.Parse(TempString.Substring(TempString.IndexOf("[") + 1, TempString.IndexOf("]") - TempString.IndexOf("[") - 1));

                TempString = DataStaticOffsetToPure3DString(Reader.ReadLine().Trim());
                // The TryParse result is ignored, so a malformed offset quietly becomes 0 here,
                // while the bracketed fields throw instead.
                int.TryParse(TempString, out TempInt);
                DataStaticOffset = TempInt;

                TempString = Reader.ReadLine().Trim();
                // Uses the same bracket parsing as the name and colour format lines.
                InGameFormat = (InGameFormats)int.Parse(TempString.Substring(TempString.IndexOf("[") + 1, TempString.IndexOf("]") - TempString.IndexOf("[") - 1));

                // Example: "Index of chunk this Pure3D texture belongs to: 7" becomes "7" after
                // the label and ": " are stripped.
                TempString = ChunkIndexToPure3DString(Reader.ReadLine().Trim());
                ChunkIndex = UInt32.Parse(TempString);
            }

            /// <summary>
            /// Writes five lines in the order ReadPure3DNames expects. Each enum line carries its
            /// number in brackets followed by the member name, for example "Hardware format[6]:
            /// DXT_3". Enum.ToString writes the plain number when a value has no member name, and
            /// the reader only uses the bracketed part anyway.
            /// </summary>
            public void WritePure3DNames(StreamWriter Writer)
            {
                // The bracketed number is what ReadPure3DNames parses back; the name after ": " is
                // there only for a human reader.
                Writer.WriteLine(NamePure3DString() + "[" + (int)Name + "]: " + Name);

                Writer.WriteLine(ColourFormatPure3DString() + "[" + (int)ColourFormat + "]: " + ColourFormat);

                // Offset and chunk-index lines have no brackets, so reading them back relies on
                // stripping the label plus ": ".
                Writer.WriteLine(DataStaticOffsetPure3DString() + ": " + DataStaticOffset);

                Writer.WriteLine(InGameFormatPure3DString() + "[" + (int)InGameFormat + "]: " + InGameFormat);

                // The reader's UInt32.Parse accepts this value back, because it is written as
                // plain unsigned digits.
                Writer.WriteLine(ChunkIndexPure3DString() + ": " + ChunkIndex);
            }
        }

        /// <summary>
        /// Data starts as an empty array rather than null, and Size is a separate field that is not
        /// worked out from Data.Length, so whoever fills one must keep the other matching.
        /// </summary>
        public class MipmapMask
        {
            public byte[] Data = new byte[0];
            public int Size = 0;
        }

        
    }
}
