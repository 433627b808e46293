/*
 * Converts WPF geometry into GDI+ paths by walking each figure and re-adding its segments. It also
 * answers font questions for the tool: how many codes in a block a typeface maps, a typeface's
 * English name, and the font files listed in the registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Markup;
using System.Windows.Media;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	public static class Utility
	{
		public static GraphicsPath GetGraphicsPath(PathGeometry PathGeometry)
		{
			var Path = new GraphicsPath();
			foreach (var Figure in PathGeometry.Figures)
			{
				Path.StartFigure();
				// WPF segments omit their start point, so LastPoint tracks the pen and each GDI+
				// call starts where the previous segment ended.
				var LastPoint = new PointF((float)Figure.StartPoint.X, (float)Figure.StartPoint.Y);
				foreach (var Segment in Figure.Segments)
				{
					if (Segment as PolyBezierSegment != null)
					{
						var PolyBezierSegment = (PolyBezierSegment)Segment;
						// AddBeziers wants a start point followed by three points per curve, so
						// prepending LastPoint to a segment of 3n points gives 3n+1.
						var Points = new PointF[1 + PolyBezierSegment.Points.Count];
						Points[0] = LastPoint;
						for (int Index = 0; Index < PolyBezierSegment.Points.Count; Index++)
						{
							Points[1 + Index] = new PointF(
								(float)PolyBezierSegment.Points[Index].X,
								(float)PolyBezierSegment.Points[Index].Y);
						}
						Path.AddBeziers(Points);
						LastPoint = Points[Points.Length - 1];
					}
					else if (Segment as LineSegment != null)
					{
						var LineSegment = (LineSegment)Segment;
						var Point = new PointF((float)LineSegment.Point.X, (float)LineSegment.Point.Y);
						Path.AddLine(LastPoint, Point);
						LastPoint = Point;
					}
					else if (Segment as PolyLineSegment != null)
					{
						var PolyLineSegment = (PolyLineSegment)Segment;
						var Points = new PointF[1 + PolyLineSegment.Points.Count];
						Points[0] = LastPoint;
						for (int Index = 0; Index < PolyLineSegment.Points.Count; Index++)
						{
							Points[1 + Index] = new PointF(
								(float)PolyLineSegment.Points[Index].X,
								(float)PolyLineSegment.Points[Index].Y);
						}
						Path.AddLines(Points);
						LastPoint = Points[Points.Length - 1];
					}
					else if (Segment as BezierSegment != null)
					{
						var BezierSegment = (BezierSegment)Segment;
						var Point1 = new PointF((float)BezierSegment.Point1.X, (float)BezierSegment.Point1.Y);
						var Point2 = new PointF((float)BezierSegment.Point2.X, (float)BezierSegment.Point2.Y);
						var Point3 = new PointF((float)BezierSegment.Point3.X, (float)BezierSegment.Point3.Y);
						Path.AddBezier(LastPoint, Point1, Point2, Point3);
						LastPoint = Point3;
					}
					else if (Segment as ArcSegment != null)
					{
						// Arcs, quadratic curves and any other segment type throw, so the caller
						// gets no partial path.
						throw new NotSupportedException();
					}
					else if (Segment as PolyQuadraticBezierSegment != null)
					{
						throw new NotSupportedException();
					}
					else
					{
						throw new NotSupportedException();
					}
				}
				// Every figure is closed, whether or not the WPF figure was marked closed.
				Path.CloseFigure();
			}
			return Path;
		}

		public static GraphicsPath GetGraphicsPath(Geometry Geometry)
		{
			// The outlined geometry is a PathGeometry, so any Geometry reuses the segment walk
			// above.
			return GetGraphicsPath(Geometry.GetOutlinedPathGeometry());
		}

		public static int GetGlyphTypefaceBlockCharacters(GlyphTypeface GlyphTypeface, Block Block)
		{
			var Result = 0;
			// EndCode is inclusive, hence the +1; a block from 0x20 to 0x7F checks 96 codes.
			for (int Index = Block.StartCode; Index < Block.EndCode + 1; Index++)
			{
				// Index != 0    We exclude character #0 (a non-printing control character).
				if (Index != 0)
				{
					if (GlyphTypeface.CharacterToGlyphMap.ContainsKey(Index))
					{
						Result++;
					}
				}
			}
			return Result;
		}

		public static string GetName(IDictionary<System.Windows.Markup.XmlLanguage, string> Names)
		{
			// The indexer throws if the typeface has no en-us name.
			return Names[System.Windows.Markup.XmlLanguage.GetLanguage("en-us")];
		}

		public static IEnumerable<string> GetSystemFonts()
		{
			// As an iterator, this opens the registry key on first enumeration and closes it when
			// enumeration finishes or is disposed. Each value is a file name joined to the Fonts
			// folder.
			var Path = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
			using (var Subkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts", false))
			{
				foreach (var Name in Subkey.GetValueNames())
				{
					var File = (string)Subkey.GetValue(Name);
					yield return System.IO.Path.Combine(Path, File);
				}
			}
		}
	}
}
