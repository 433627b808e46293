using System.Drawing;
using System.Windows.Forms;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	/// <summary>
	/// Draws its Text with the glyphs of a Font (the fallback glyph for a character the font lacks).
	/// </summary>
	public class Preview : Control
	{
		private Font _GlyphFont;

		public Font GlyphFont
		{
			get { return _GlyphFont; }
			set { _GlyphFont = value; Invalidate(); }
		}

		public Preview()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			ForeColor = Color.Black;
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (GlyphFont != null)
				DrawText(e.Graphics, GlyphFont, Text, ForeColor, new PointF(4, 4));
		}

		/// <summary>
		/// Lays the text out from Origin, the top left of its first line: each glyph is drawn on the
		/// baseline at the pen position plus its left bearing, and the pen moves on by its advance.
		/// </summary>
		public static void DrawText(Graphics Graphics, Font Font, string Text, Color Colour, PointF Origin)
		{
			var Pen = new PointF(Origin.X, Origin.Y + Font.Baseline);
			for (int Index = 0; Index < Text.Length; Index += char.IsSurrogatePair(Text, Index) ? 2 : 1)
			{
				if (Text[Index] == '\r')
					continue;
				if (Text[Index] == '\n')
				{
					Pen = new PointF(Origin.X, Pen.Y + Font.Height);
					continue;
				}
				var Character = Font.GetCharacter(char.ConvertToUtf32(Text, Index));
				var Glyph = Character != null ? Character.Glyph : Font.GetFallbackGlyph();
				if (Glyph == null)
					continue;
				// A glyph with no width (a space) has nothing to draw.
				if (Glyph.Width > 0)
					Glyph.Draw(Graphics, Colour, new PointF(Pen.X + Glyph.LeftBearing, Pen.Y));
				Pen.X += Glyph.Advance;
			}
		}
	}
}
