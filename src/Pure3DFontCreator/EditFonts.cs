/*
 * Shows the texture fonts found in Pure3D files. Open reads each file, adds a row for every
 * TextureFont chunk with a Pure3DTextureFont kept in the row's Tag, and reports the unreadable
 * files together. Selecting a row, or the first row opened when none is selected, calls ShowFont,
 * which puts one picture per page in PagePanel and gives the font to the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	/// <summary>
	/// The window that lists the texture fonts of Pure3D files, shows the chosen one's pages and
	/// draws a preview text with its glyphs.
	/// </summary>
	public class EditFonts : Form
	{
		internal readonly ListView FontList = new ListView { Dock = DockStyle.Top, Height = 180, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
		internal readonly FlowLayoutPanel PagePanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DimGray };
		internal readonly TextBox PreviewText = new TextBox { Dock = DockStyle.Top, Text = "The quick brown fox jumps over the lazy dog" };
		internal readonly Preview Preview = new Preview { Dock = DockStyle.Fill };

		public EditFonts()
		{
			Text = "Pure3D texture fonts";
			Size = new Size(900, 640);
			foreach (var Column in new[] { "File", "Name", "Size", "Height", "Baseline", "Glyphs", "Pages" })
				FontList.Columns.Add(Column, Column == "File" ? 260 : 90);

			var PreviewPanel = new Panel { Dock = DockStyle.Bottom, Height = 160 };
			PreviewPanel.Controls.Add(Preview);
			PreviewPanel.Controls.Add(PreviewText);
			// The Fill panel is added first so it is docked last, between the preview at the
			// bottom and the list and menu at the top.
			Controls.Add(PagePanel);
			Controls.Add(PreviewPanel);
			Controls.Add(FontList);

			var Menu = new MenuStrip();
			var FileMenu = new ToolStripMenuItem("&File");
			FileMenu.DropDownItems.Add("&Open...", null, OpenMenu_Click);
			FileMenu.DropDownItems.Add("E&xit", null, (Sender, E) => Close());
			Menu.Items.Add(FileMenu);
			Controls.Add(Menu);
			MainMenuStrip = Menu;

			FontList.SelectedIndexChanged += FontList_SelectedIndexChanged;
			PreviewText.TextChanged += (Sender, E) => Preview.Text = PreviewText.Text;
			Preview.Text = PreviewText.Text;
		}

		public void Initialise()
		{
		}

		/// <summary>
		/// Lists every TextureFont chunk of each file; the files that are not Pure3D files are told
		/// together in one Message after the others are open.
		/// </summary>
		public void Open(string[] Paths)
		{
			var Failed = new List<string>();
			foreach (var Path in Paths)
			{
				try
				{
					Pure3D.File File;
					using (var Stream = System.IO.File.OpenRead(Path))
						File = new Pure3D.File(Stream);
					// A file may hold several TextureFont chunks, and each one becomes its own
					// row.
					foreach (var Chunk in Pure3D.Utility.FindChunks(File.RootChunk, Pure3D.Chunk.Types.TextureFont))
					{
						var Font = new Pure3DTextureFont(Chunk);
						var Glyphs = 0;
						// The glyphs are counted by walking the map, since only enumeration is
						// used here.
						foreach (var Glyph in Font.CharacterToGlyphMap)
							Glyphs++;
						FontList.Items.Add(new ListViewItem(new[] { Path, Font.Name, Font.Size.ToString(), Font.Height.ToString(), Font.Baseline.ToString(), Glyphs.ToString(), Font.PageCount.ToString() }) { Tag = Font });
					}
				}
				catch (Exception Exception) when (Exception is IOException || Exception is InvalidDataException)
				{
					Failed.Add(Path + ": " + Exception.Message);
				}
			}
			// A row selected earlier is kept, so opening more files does not change what is shown.
			if (FontList.SelectedItems.Count == 0 && FontList.Items.Count > 0)
			{
				FontList.Items[0].Selected = true;
				ShowFont((Pure3DTextureFont)FontList.Items[0].Tag);
			}
			if (Failed.Count > 0)
				Message.Show("These files are not Pure3D files:\n" + string.Join("\n", Failed), null, Message.Buttons.OK, Message.Icon.Warning, this);
		}

		private void OpenMenu_Click(object Sender, EventArgs E)
		{
			using (var Dialog = new OpenFileDialog { Filter = "Pure3D files|*.p3d|All files|*.*", Multiselect = true })
			{
				if (Dialog.ShowDialog(this) == DialogResult.OK)
					Open(Dialog.FileNames);
			}
		}

		private void FontList_SelectedIndexChanged(object Sender, EventArgs E)
		{
			if (FontList.SelectedItems.Count > 0)
				ShowFont((Pure3DTextureFont)FontList.SelectedItems[0].Tag);
		}

		private void ShowFont(Pure3DTextureFont Font)
		{
			// The previous pages are removed before the chosen font's pages are added.
			PagePanel.Controls.Clear();
			for (int Index = 0; Index < Font.PageCount; Index++)
			{
				var Image = Font.GetPageImage(Index);
				PagePanel.Controls.Add(new PictureBox { Image = Image, Size = Image.Size, BackColor = Color.Black });
			}
			Preview.GlyphFont = Font;
		}
	}
}
