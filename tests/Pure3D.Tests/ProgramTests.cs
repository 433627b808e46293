/*
 * Drives the font creator's CreateFont and EditFonts windows through their controls against the
 * DejaVu fonts in /usr/share/fonts. Checks cover the family, typeface and block lists, and the
 * preview's ink measured on rendered bitmaps. They also check that a saved texture font reads back
 * with matching glyphs and metrics, and that the modal messages for bad input say the right thing.
 * Every test shares the static Program.Library, and saved files go to uniquely named temporary
 * paths.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalnoZo.Radical;
using DalnoZo.Radical.Pure3DFontCreator;
using Xunit;

namespace Pure3DTests
{
    // The windows as Program starts them, with FreeType loaded as Program.Run does it; the
    // system font list comes from MONO_REGISTRY_PATH (stubs/registry).
    public class ProgramTests
    {
        const string Fonts = "/usr/share/fonts/truetype/dejavu";
        const string Sans = Fonts + "/DejaVuSans.ttf";

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before each one; the null check
        /// creates the library once for all tests, and it is never disposed here.
        /// </summary>
        public ProgramTests()
        {
            if (Program.Library == null)
                Program.Library = new SharpFont.Library();
        }

        static CreateFont Start(string Path = null)
        {
            // Initialise must run before OpenFont, since it fills the lists that opening a font
            // replaces.
            var Window = new CreateFont();
            Window.Initialise();
            if (Path != null)
                Window.OpenFont(Path);
            return Window;
        }

        // Runs Action while a timer closes the first modal box it opens; returns that box's texts.
        static string CloseMessage(Action Action)
        {
            string Shown = null;
            // The timer ticks inside the message loop that the modal box runs, so it can close the
            // box while Action is still blocked.
            var Timer = new Timer { Interval = 50 };
            Timer.Tick += (Sender, E) =>
            {
                var Box = Application.OpenForms.Cast<Form>().FirstOrDefault(Form => Form.Modal);
                if (Box == null)
                    return;
                Timer.Stop();
                // The texts are taken from every non-public instance string field of the box and
                // joined with newlines.
                Shown = string.Join("\n", Box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(Field => Field.FieldType == typeof(string)).Select(Field => Field.GetValue(Box)));
                Box.Close();
            };
            Timer.Start();
            Action();
            // Stops the timer even if no box ever opened; Shown is then null.
            Timer.Stop();
            return Shown;
        }

        static Rectangle Ink(DalnoZo.Radical.Pure3DFontCreator.Font Font, string Text)
        {
            // Text is drawn in black at (10, 10) on a white 400 by 150 bitmap.
            using (var Bitmap = new Bitmap(400, 150))
            {
                using (var Graphics = System.Drawing.Graphics.FromImage(Bitmap))
                {
                    Graphics.Clear(Color.White);
                    Preview.DrawText(Graphics, Font, Text, Color.Black, new PointF(10, 10));
                }
                int Left = int.MaxValue, Top = int.MaxValue, Right = -1, Bottom = -1;
                for (int Y = 0; Y < Bitmap.Height; Y++)
                    for (int X = 0; X < Bitmap.Width; X++)
                        if (Bitmap.GetPixel(X, Y).R < 128)
                        {
                            Left = Math.Min(Left, X); Top = Math.Min(Top, Y); Right = Math.Max(Right, X); Bottom = Math.Max(Bottom, Y);
                        }
                // Right and Bottom are made exclusive. For example, ink in columns 12 to 30 gives
                // Left 12, Right 31 and Width 19, and no ink gives Rectangle.Empty.
                return Right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(Left, Top, Right + 1, Bottom + 1);
            }
        }

        static string[] Texts(ListBox List)
        {
            return List.Items.Cast<object>().Select(Item => Item.ToString()).ToArray();
        }

        static ListViewItem BlockItem(CreateFont Window, string Name)
        {
            // Single throws unless exactly one block row has that name.
            return Window.BlockList.Items.Cast<ListViewItem>().Single(Item => ((Block)Item.Tag).BlockName == Name);
        }

        [Fact]
        public void StartListsTheSystemFontsAndTheBlocks()
        {
            var Window = Start();
            Assert.Equal(new[] { "DejaVu Sans", "DejaVu Sans Mono", "DejaVu Serif" }, Texts(Window.FamilyList));
            Assert.Equal("DejaVu Sans", Window.FamilyList.SelectedItem.ToString());
            Assert.Equal(new[] { "Bold", "Book" }, Texts(Window.TypefaceList).OrderBy(Name => Name));
            // The second column is the number of characters the selected face has in the block: 95
            // for Basic Latin, and 0 for Syriac.
            Assert.Equal("95", BlockItem(Window, "Basic Latin").SubItems[1].Text);
            Assert.Equal("0", BlockItem(Window, "Syriac").SubItems[1].Text);
            Assert.True(Window.BlockList.Items.Count > 300);
        }

        [Fact]
        public void StartWithAFontFileOrFolderListsItsFamilies()
        {
            var Window = Start(Sans);
            // Opening one file replaces the system list with that file's families and selects the
            // first.
            Assert.Equal(new[] { "DejaVu Sans" }, Texts(Window.FamilyList));
            Assert.Equal(0, Window.FamilyList.SelectedIndex);
            Assert.Equal(new[] { "Book" }, Texts(Window.TypefaceList));
            // Opening a folder lists the families of all its fonts.
            Window.OpenFont(Fonts);
            Assert.Contains("DejaVu Serif", Texts(Window.FamilyList));
        }

        [Fact]
        public void PreviewDrawsTheTextWithTheChosenTypefaceAndSize()
        {
            var Window = Start(Sans);
            Window.PreviewText.Text = "Hg";
            // Setting SizeNumber alone must resize the preview font, as the next line checks.
            Window.SizeNumber.Value = 40;
            Assert.Equal(40f, Window.Preview.GlyphFont.Size);
            var Large = Ink(Window.Preview.GlyphFont, Window.Preview.Text);
            Window.SizeNumber.Value = 20;
            var Small = Ink(Window.Preview.GlyphFont, Window.Preview.Text);
            Assert.InRange(Large.Height, 36, 44);
            Assert.InRange(Small.Height, 17, 23);
            // Doubling the size must double the ink width to within 4 pixels.
            Assert.InRange(Large.Width, 2 * Small.Width - 4, 2 * Small.Width + 4);
            // A character the font lacks is drawn with its fallback glyph.
            Assert.False(Ink(Window.Preview.GlyphFont, "\uE000").IsEmpty);
            using (var Bitmap = new Bitmap(Window.Preview.Width, Window.Preview.Height))
            {
                Window.Preview.DrawToBitmap(Bitmap, new Rectangle(Point.Empty, Bitmap.Size));
                // Row 20 of the control's own drawing must contain ink.
                Assert.Contains(Enumerable.Range(0, Bitmap.Width), X => Bitmap.GetPixel(X, 20).R < 128);
            }
        }

        static string Saved(string Name)
        {
            // The GUID prefix keeps paths distinct across tests; the files are not deleted.
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + Name);
        }

        static Pure3DTextureFont ReadTextureFont(string Path)
        {
            using (var Stream = File.OpenRead(Path))
                return new Pure3DTextureFont(Pure3D.Utility.FindChunk(new Pure3D.File(Stream).RootChunk, Pure3D.Chunk.Types.TextureFont));
        }

        [Fact]
        public void SaveWritesATextureFontThatReadsBackWithTheSameGlyphs()
        {
            var Window = Start(Sans);
            Window.SizeNumber.Value = 24;
            Window.NameText.Text = "Sans24";
            BlockItem(Window, "Latin-1 Supplement").Checked = true;
            var Path = Saved(".p3d");
            Assert.True(Window.SaveFont(Path));

            var Font = ReadTextureFont(Path);
            var Source = Window.Preview.GlyphFont;
            Assert.Equal(new object[] { "Sans24", 24f, Source.Height, Source.Baseline }, new object[] { Font.Name, Font.Size, Font.Height, Font.Baseline });
            // 95 Basic Latin characters plus the 96 of Latin-1 Supplement.
            Assert.Equal(95 + 96, Font.CharacterToGlyphMap.Count());
            Assert.Equal(2, Font.PageCount);
            // U+00FF lands on the second page (index 1).
            Assert.Equal(1, ((TextureFont.Glyph)Font.GetCharacter(0xFF).Glyph).PageIndex);
            Assert.Equal(Source.GetCharacter('W').Glyph.Advance, Font.GetCharacter('W').Glyph.Advance);
            // U+0100 is outside both checked blocks, so the saved font lacks it.
            Assert.Null(Font.GetCharacter(0x100));
            foreach (var Text in new[] { "A gW", "\u00FF" })
            {
                var Expected = Ink(Source, Text);
                var Actual = Ink(Font, Text);
                // Each edge of the saved font's ink must lie within one pixel of the source's.
                Assert.InRange(Actual.Left, Expected.Left - 1, Expected.Left + 1);
                Assert.InRange(Actual.Top, Expected.Top - 1, Expected.Top + 1);
                Assert.InRange(Actual.Right, Expected.Right - 1, Expected.Right + 1);
                Assert.InRange(Actual.Bottom, Expected.Bottom - 1, Expected.Bottom + 1);
            }
        }

        [Fact]
        public void SaveWithoutBlocksOrNameTellsAndWritesNothing()
        {
            var Window = Start(Sans);
            // Unchecks the only block checked by default, leaving none.
            BlockItem(Window, "Basic Latin").Checked = false;
            var Path = Saved(".p3d");
            var Result = true;
            Assert.Contains("block", CloseMessage(() => Result = Window.SaveFont(Path)));
            Assert.False(Result);
            BlockItem(Window, "Basic Latin").Checked = true;
            // A name of only whitespace is refused like an empty one.
            Window.NameText.Text = " ";
            Assert.Contains("name", CloseMessage(() => Result = Window.SaveFont(Path)));
            Assert.False(Result);
            // Neither refused save created the file.
            Assert.False(File.Exists(Path));
        }

        [Fact]
        public void EditFontsListsTheFontsOfPure3DFilesAndReportsOtherFiles()
        {
            var Good = Saved(".p3d");
            Assert.True(Start(Sans).SaveFont(Good));
            var Bad = Saved(".p3d");
            File.WriteAllText(Bad, "not a Pure3D file");

            var Window = new EditFonts();
            Window.Initialise();
            // Bad is listed first, so the loop must report it and still go on to Good.
            var Shown = CloseMessage(() => Window.Open(new[] { Bad, Good }));
            Assert.Contains(Bad, Shown);
            Assert.DoesNotContain(Good, Shown);
            var Item = Window.FontList.Items.Cast<ListViewItem>().Single();
            // Columns 0, 1, 2, 5 and 6 hold path, family, size, character count and page count;
            // Good was saved with defaults, giving size 32, 95 characters and 2 pages.
            Assert.Equal(new[] { Good, "DejaVu Sans", "32", "95", "2" }, new[] { 0, 1, 2, 5, 6 }.Select(Index => Item.SubItems[Index].Text));
            Assert.True(Item.Selected);
            Assert.Equal(2, Window.PagePanel.Controls.Count);
            // The selected item's Tag is the font the preview shows.
            Assert.Same(Item.Tag, Window.Preview.GlyphFont);
        }
    }
}
