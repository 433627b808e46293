/*
 * Builds the window that turns a typeface into a Pure3D texture font. Picking a family fills the
 * typeface list and the name; picking a typeface switches between a free size and a list of fixed
 * sizes and recounts each block's characters. Every change of typeface, size, scale or name ends
 * in UpdateFont, which replaces SelectedFont and the preview's font. Saving checks SelectedFont,
 * the checked blocks and the name, then CreateTextureFontFile packs the glyphs onto square pages
 * and builds a TextureFont chunk that holds one Texture per page and the glyph list. No family
 * shows until Initialise or OpenFont has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	/// <summary>
	/// The window that turns a font's typeface into a Pure3D texture font: the user picks the family,
	/// typeface, size, scale, name and Unicode blocks, sees a preview and saves a .p3d file.
	/// </summary>
	public class CreateFont : Form
	{
		internal readonly ListBox FamilyList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		internal readonly ListBox TypefaceList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		internal readonly NumericUpDown SizeNumber = new NumericUpDown { Minimum = 1, Maximum = 512, DecimalPlaces = 1, Value = 32 };
		/// <summary>
		/// Shown in place of SizeNumber only for a typeface without outlines that lists fixed
		/// sizes; UpdateFont passes on its selected index, not a size value.
		/// </summary>
		internal readonly ComboBox SizeList = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
		internal readonly NumericUpDown ScaleNumber = new NumericUpDown { Minimum = 1, Maximum = 16, DecimalPlaces = 1, Value = 1 };
		internal readonly TextBox NameText = new TextBox { Width = 200 };
		internal readonly ListView BlockList = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
		internal readonly TextBox PreviewText = new TextBox { Dock = DockStyle.Top, Text = "The quick brown fox jumps over the lazy dog" };
		internal readonly Preview Preview = new Preview { Dock = DockStyle.Fill };
		/// <summary>
		/// The font built from the current choices, or null when none can be built; UpdateFont
		/// disposes it before replacing it, and SaveFont refuses to write while it is null.
		/// </summary>
		private Font SelectedFont;

		public CreateFont()
		{
			Text = "Create a Pure3D texture font";
			Size = new Size(900, 640);

			var Settings = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.TopDown, AutoSize = true };
			Settings.Controls.AddRange(new Control[] { new Label { Text = "Size", AutoSize = true }, SizeNumber, SizeList, new Label { Text = "Scale", AutoSize = true }, ScaleNumber, new Label { Text = "Name", AutoSize = true }, NameText });
			var Middle = new Panel { Dock = DockStyle.Fill };
			// The Fill control is added before the bottom-docked Settings panel because WinForms
			// docks the last-added control first, so TypefaceList gets only the space that
			// Settings leaves.
			Middle.Controls.Add(TypefaceList);
			Middle.Controls.Add(Settings);
			BlockList.Columns.Add("Block", 260);
			BlockList.Columns.Add("Characters", 80);

			var Table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
			Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
			Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
			Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45));
			Table.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
			Table.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
			Table.Controls.Add(FamilyList, 0, 0);
			Table.Controls.Add(Middle, 1, 0);
			Table.Controls.Add(BlockList, 2, 0);
			var PreviewPanel = new Panel { Dock = DockStyle.Fill };
			PreviewPanel.Controls.Add(Preview);
			PreviewPanel.Controls.Add(PreviewText);
			Table.Controls.Add(PreviewPanel, 0, 1);
			// The preview row spans all three columns under the family, typeface and block lists.
			Table.SetColumnSpan(PreviewPanel, 3);
			Controls.Add(Table);

			var Menu = new MenuStrip();
			var FileMenu = new ToolStripMenuItem("&File");
			FileMenu.DropDownItems.Add("&Open font...", null, OpenMenu_Click);
			FileMenu.DropDownItems.Add("&Save texture font...", null, SaveMenu_Click);
			FileMenu.DropDownItems.Add("E&xit", null, (Sender, E) => Close());
			Menu.Items.Add(FileMenu);
			// Added last so it is docked first and sits above the Fill table.
			Controls.Add(Menu);
			MainMenuStrip = Menu;

			FamilyList.SelectedIndexChanged += FamilyList_SelectedIndexChanged;
			TypefaceList.SelectedIndexChanged += TypefaceList_SelectedIndexChanged;
			SizeNumber.ValueChanged += (Sender, E) => UpdateFont();
			SizeList.SelectedIndexChanged += (Sender, E) => UpdateFont();
			ScaleNumber.ValueChanged += (Sender, E) => UpdateFont();
			NameText.TextChanged += (Sender, E) => UpdateFont();
			PreviewText.TextChanged += (Sender, E) => Preview.Text = PreviewText.Text;
			// Copied once here because TextChanged fires only on later edits.
			Preview.Text = PreviewText.Text;
		}

		public void Initialise()
		{
			// Blocks come from the embedded Blocks resource; a block starting at code 0 is checked
			// by default, and the Characters column stays empty until a typeface is chosen.
			foreach (var Block in Block.ReadBlocks(new StringReader(Properties.Resources.Blocks)))
				BlockList.Items.Add(new ListViewItem(new[] { Block.ToString(), "" }) { Tag = Block, Checked = Block.StartCode == 0 });
			// When Program.Library is set, the families come from FreeType; otherwise they come
			// from WPF.
			ShowFamilies(Program.Library != null ? FreeTypeFontFamily.SystemFontFamilies : GetWindowsPresentationFoundationFamilies());
		}

		// Only reached without FreeType, so the WPF types are not needed otherwise.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static IEnumerable<FontFamily> GetWindowsPresentationFoundationFamilies()
		{
			return WindowsPresentationFoundationFontFamily.SystemFontFamilies;
		}

		public void OpenFont(string Path)
		{
			ShowFamilies(FreeTypeFontFamily.GetFontFamilies(Path));
		}

		private void ShowFamilies(IEnumerable<FontFamily> Families)
		{
			FamilyList.Items.Clear();
			// Families are sorted by their display name, case-insensitively. Selecting the first
			// one starts the chain family → typeface → UpdateFont.
			FamilyList.Items.AddRange(Families.OrderBy(Family => Family.ToString(), StringComparer.OrdinalIgnoreCase).ToArray());
			if (FamilyList.Items.Count > 0)
				FamilyList.SelectedIndex = 0;
		}

		private void OpenMenu_Click(object Sender, EventArgs E)
		{
			using (var Dialog = new OpenFileDialog { Filter = "Fonts|*.ttf;*.otf;*.ttc;*.pfb;*.pcf;*.fon|All files|*.*" })
			{
				if (Dialog.ShowDialog(this) == DialogResult.OK)
					OpenFont(Dialog.FileName);
			}
		}

		private void FamilyList_SelectedIndexChanged(object Sender, EventArgs E)
		{
			var Family = (FontFamily)FamilyList.SelectedItem;
			TypefaceList.Items.Clear();
			if (Family == null)
				return;
			// The name is set while TypefaceList is still empty, so the UpdateFont run by
			// NameText's TextChanged finds no typeface. Any name the user typed is replaced on
			// every change of family.
			NameText.Text = Family.ToString();
			TypefaceList.Items.AddRange(Family.Typefaces.ToArray());
			if (TypefaceList.Items.Count > 0)
				TypefaceList.SelectedIndex = 0;
		}

		private void TypefaceList_SelectedIndexChanged(object Sender, EventArgs E)
		{
			var Typeface = (FontFamily.Typeface)TypefaceList.SelectedItem;
			if (Typeface == null)
				return;
			// A typeface with outlines always uses SizeNumber; one without outlines uses SizeList
			// only if it reports sizes. If it reports none, SizeList stays empty, so UpdateFont
			// leaves SelectedFont null.
			var FixedSizes = !Typeface.HasOutlines && Typeface.AvailableSizes != null;
			SizeList.Items.Clear();
			if (FixedSizes)
				SizeList.Items.AddRange(Typeface.AvailableSizes.Cast<object>().ToArray());
			SizeList.Visible = FixedSizes;
			SizeNumber.Visible = !FixedSizes;
			// Setting the index fires SizeList's handler, which already calls UpdateFont.
			if (FixedSizes)
				SizeList.SelectedIndex = 0;
			foreach (ListViewItem Item in BlockList.Items)
				Item.SubItems[1].Text = Typeface.GetBlockCharacters((Block)Item.Tag).ToString();
			UpdateFont();
		}

		private void UpdateFont()
		{
			(SelectedFont as IDisposable)?.Dispose();
			SelectedFont = null;
			var Typeface = (FontFamily.Typeface)TypefaceList.SelectedItem;
			if (Typeface != null)
			{
				// An outlined typeface is sized by SizeNumber. A fixed-size one gets the index of
				// the chosen size, and with no size chosen SelectedFont stays null.
				if (Typeface.HasOutlines)
					SelectedFont = Typeface.CreateFont((float)SizeNumber.Value, (float)ScaleNumber.Value, NameText.Text);
				else if (SizeList.SelectedIndex >= 0)
					SelectedFont = Typeface.CreateFont(SizeList.SelectedIndex, (float)ScaleNumber.Value, NameText.Text);
			}
			Preview.GlyphFont = SelectedFont;
		}

		private void SaveMenu_Click(object Sender, EventArgs E)
		{
			using (var Dialog = new SaveFileDialog { Filter = "Pure3D files|*.p3d", DefaultExt = "p3d", FileName = NameText.Text })
			{
				if (Dialog.ShowDialog(this) == DialogResult.OK)
					SaveFont(Dialog.FileName);
			}
		}

		/// <summary>
		/// Writes the chosen typeface's characters of the checked blocks as a texture font; a missing
		/// choice is told in a Message and nothing is written.
		/// </summary>
		public bool SaveFont(string Path)
		{
			// The checked blocks, in list order, decide which codes go into the file and in what
			// order.
			var Blocks = BlockList.CheckedItems.Cast<ListViewItem>().Select(Item => (Block)Item.Tag).ToList();
			string Mistake = null;
			// Only the first failing check is reported, in this order: font, blocks, name.
			if (SelectedFont == null)
				Mistake = "Choose a typeface and its size.";
			else if (Blocks.Count == 0)
				Mistake = "Choose at least one block of characters.";
			else if (NameText.Text.Trim().Length == 0)
				Mistake = "Give the font a name.";
			if (Mistake != null)
			{
				Message.Show(Mistake, null, Message.Buttons.OK, Message.Icon.Warning, this);
				return false;
			}
			var File = CreateTextureFontFile(SelectedFont, NameText.Text.Trim(), Blocks);
			// File.Create replaces any existing file at Path.
			using (var Stream = System.IO.File.Create(Path))
				File.Save(Stream);
			return true;
		}

		/// <summary>
		/// Renders each character into a cell as wide as its glyph and as high as the font, row by
		/// row, on power-of-two pages; texture coordinates run from the bottom left of a page.
		/// </summary>
		private static Pure3D.File CreateTextureFontFile(Font Font, string Name, List<Block> Blocks)
		{
			// Codes are taken block by block in ascending order; code 0 is skipped through
			// Math.Max, and codes the font lacks are dropped.
			var Glyphs = new List<KeyValuePair<int, Font.IGlyph>>();
			foreach (var Block in Blocks)
				for (int Code = Math.Max(Block.StartCode, 1); Code <= Block.EndCode; Code++)
				{
					var Character = Font.GetCharacter(Code);
					if (Character != null)
						Glyphs.Add(new KeyValuePair<int, Font.IGlyph>(Code, Character.Glyph));
				}
			// One extra pixel separates the rows: a height of 40.3 gives cells 42 pixels high.
			int CellHeight = (int)Math.Ceiling(Font.Height) + 1;
			int PageSize = 256;
			// The page side doubles from 256 until it holds a cell's height and the widest glyph
			// plus one pixel. For example, a glyph 300.2 wide needs 301.2, so 256 becomes 512.
			while (PageSize < CellHeight || Glyphs.Any(Glyph => PageSize < Glyph.Value.Width + 1))
				PageSize *= 2;

			var Pages = new List<Bitmap>();
			var GlyphList = new Pure3D.Chunk.TextureGlyphListData();
			Graphics Graphics = null;
			// Starting at PageSize makes the first glyph wrap and then overflow the page, so it
			// always opens the first page.
			int X = PageSize, Y = PageSize;
			foreach (var Pair in Glyphs)
			{
				var Glyph = Pair.Value;
				int CellWidth = (int)Math.Ceiling(Glyph.Width) + 1;
				// A cell that does not fit in the rest of the row starts a new row at X = 0.
				if (X + CellWidth > PageSize)
				{
					X = 0;
					Y += CellHeight;
				}
				// For example, with a 256 page and 42-pixel cells, rows start at 0, 42, …, 210;
				// the next row at 252 would end at 294, so a new page is opened and the old page's
				// Graphics is disposed.
				if (Y + CellHeight > PageSize)
				{
					Graphics?.Dispose();
					Pages.Add(new Bitmap(PageSize, PageSize, PixelFormat.Format32bppArgb));
					Graphics = Graphics.FromImage(Pages[Pages.Count - 1]);
					Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					X = Y = 0;
				}
				// Glyphs are drawn in white on a transparent page, at the baseline of the cell's
				// row.
				Glyph.Draw(Graphics, Color.White, new PointF(X, Y + Font.Baseline));
				// V is flipped so that it runs up from the bottom of the page. With PageSize 256,
				// X 10, Y 42 and a font height of 40, BottomLeft is (0.039, 1 − 82/256 = 0.680)
				// and TopRight.V is 1 − 42/256 = 0.836. RightBearing is what the advance leaves
				// after the bearing and width: with advance 10, left bearing 1 and width 7, it is
				// 2.
				GlyphList.Glyphs.Add(new Pure3D.Chunk.TextureGlyphListData.Glyph
				{
					Code = Pair.Key,
					TextureNum = Pages.Count - 1,
					BottomLeft = new SharpDX.Vector2((float)X / PageSize, 1 - (Y + Font.Height) / PageSize),
					TopRight = new SharpDX.Vector2((X + Glyph.Width) / PageSize, 1 - (float)Y / PageSize),
					LeftBearing = Glyph.LeftBearing,
					RightBearing = Glyph.Advance - Glyph.LeftBearing - Glyph.Width,
					Width = Glyph.Width,
					Advance = Glyph.Advance,
				});
				X += CellWidth;
			}
			// With no glyphs, no page is created and NumTextures is 0.
			Graphics?.Dispose();

			var File = new Pure3D.File();
			// Layout: the root holds the TextureFont; the TextureFont holds one Texture per page,
			// each holding an Image with the PNG bytes.
			var FontChunk = new Pure3D.Chunk(File, Pure3D.Chunk.Types.TextureFont, new Pure3D.Chunk.TextureFontData { Name = Name, Shader = "", FontSize = Font.Size, FontHeight = Font.Height, FontBaseLine = Font.Baseline, NumTextures = (uint)Pages.Count }, File.RootChunk);
			File.RootChunk.Children.Add(FontChunk);
			for (int Index = 0; Index < Pages.Count; Index++)
			{
				// Pages are named after the font with their index: Name_0, Name_1 and so on.
				var PageName = Name + "_" + Index;
				var TextureChunk = new Pure3D.Chunk(File, Pure3D.Chunk.Types.Texture, new Pure3D.Chunk.TextureData { Name = PageName, Width = (uint)PageSize, Height = (uint)PageSize, Bpp = 32, AlphaDepth = 8, NumMipMaps = 1 }, FontChunk);
				var ImageChunk = new Pure3D.Chunk(File, Pure3D.Chunk.Types.Image, new Pure3D.Chunk.ImageData { Name = PageName, Width = (uint)PageSize, Height = (uint)PageSize, Bpp = 32, HasAlpha = 1, Format = Pure3D.Chunk.ImageData.Formats.PNG }, TextureChunk);
				using (var Stream = new MemoryStream())
				{
					// Each page is stored as PNG bytes and its Bitmap is disposed once encoded.
					Pages[Index].Save(Stream, ImageFormat.Png);
					ImageChunk.Children.Add(new Pure3D.Chunk(File, Pure3D.Chunk.Types.ImageData, new Pure3D.Chunk.ImageDataData { ImageData = Stream.ToArray() }, ImageChunk));
				}
				Pages[Index].Dispose();
				TextureChunk.Children.Add(ImageChunk);
				FontChunk.Children.Add(TextureChunk);
			}
			// The glyph list comes after all the texture chunks, and its TextureNum values index
			// them in order.
			FontChunk.Children.Add(new Pure3D.Chunk(File, Pure3D.Chunk.Types.TextureGlyphList, GlyphList, FontChunk));
			return File;
		}
	}
}
