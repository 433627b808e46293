/*
 * Base for fonts whose glyphs are cut from page images. A glyph copies its texture rectangle from
 * its page into a box one glyph wide and one font tall, resting on the baseline at the given point
 * and tinted by the colour.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	public abstract class TextureFont : Font
	{
		public abstract int PageCount { get; }
		public abstract Image GetPageImage(int Index);

		protected TextureFont()
			: base()
		{
		}

		#region Font.Glyph
		public abstract class Glyph : Font.Glyph
		{
			public abstract int PageIndex { get; }
			public abstract PointF BottomLeft { get; }
			public abstract PointF TopRight { get; }

			public Glyph(TextureFont Font)
				: base(Font)
			{
			}

			public override void Draw(Graphics Graphics, Color Colour, PointF Point)
			{
				var ImageAttributes = new ImageAttributes();
				// White is the identity tint; any other colour scales each channel, so (255, 128,
				// 0, 255) halves green and removes blue.
				if (Colour != Color.White)
				{
					ImageAttributes.SetColorMatrix(new ColorMatrix(new float[5][] {
						new float[5] { Colour.R / 255f, 0, 0, 0, 0 },
						new float[5] { 0, Colour.G / 255f, 0, 0, 0 },
						new float[5] { 0, 0, Colour.B / 255f, 0, 0 },
						new float[5] { 0, 0, 0, Colour.A / 255f, 0 },
						new float[5] { 0, 0, 0, 0, 1 } }),
						ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				}
				var Image = ((TextureFont)Font).GetPageImage(PageIndex);
				var Area = new RectangleF(Point.X, Point.Y - Font.Baseline, Width, Font.Height);
				var DestinationPoints = new PointF[3] {
					new PointF(Area.X, Area.Y),
					new PointF(Area.X + Area.Width, Area.Y),
					new PointF(Area.X, Area.Y + Area.Height) };
				// Texture Y grows upward from the bottom, so the source top is flipped: TopRight.Y
				// 0.75 and BottomLeft.Y 0.5 on a 256-pixel page give y 64 and height 64.
				var SourceRectangle = new RectangleF(
					BottomLeft.X * Image.Width,
					(1 - TopRight.Y) * Image.Height,
					(TopRight.X - BottomLeft.X) * Image.Width,
					(TopRight.Y - BottomLeft.Y) * Image.Height);
				Graphics.DrawImage(Image, DestinationPoints, SourceRectangle, GraphicsUnit.Pixel, ImageAttributes);
				ImageAttributes.Dispose();
			}
		}
		#endregion
	}
}
