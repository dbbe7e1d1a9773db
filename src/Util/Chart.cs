using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ProEdit2.Util
{
	public class ChartValue
	{
		public string Name;
		public float Value;

		public ChartValue(string name, float value)
		{
			Name = name;
			Value = value;
		}
	}

	/// <summary>
	/// Local path of an image file drawn scaled behind the whole chart.
	/// </summary>
	public class ChartBackground
	{
		public string Path;

		public ChartBackground(string path)
		{
			Path = path;
		}
	}

	public class ChartHeadline
	{
		public string Headline;
	}

	/// <summary>
	/// Draws a list of ChartValue items as a bar, line, area or pie chart into a bitmap.
	/// </summary>
	public class Chart
	{
		public ChartBackground chartBackground = null;
		public ChartHeadline chartHeadline = new ChartHeadline();
		public bool ShowPieValues = false;
		public bool RenderLabelBoard = false;

		private ChartTypes type;
		private int width;
		private int height;
		private ArrayList values = new ArrayList();
		private static Color[] palette = { Color.Red, Color.Blue, Color.Green, Color.Orange,
			Color.Purple, Color.Teal, Color.Gold, Color.SaddleBrown };

		public Chart(ChartTypes type, int width, int height)
		{
			this.type = type;
			this.width = width;
			this.height = height;
		}

		public void AddDataArray(ArrayList values)
		{
			this.values.AddRange(values);
		}

		public Image Render()
		{
			// The caller owns the returned bitmap and must dispose of it.
			Bitmap bitmap = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(bitmap);
			Font font = new Font(FontFamily.GenericSansSerif, 8);
			g.Clear(Color.White);
			if (chartBackground != null)
			{
				using (Image img = Image.FromFile(chartBackground.Path))
					g.DrawImage(img, 0, 0, width, height);
			}

			// 4 px margin on each side. For example, 200 x 100 gives a 192 x 92 area at (4, 4).
			Rectangle area = new Rectangle(4, 4, width - 8, height - 8);
			string headline = chartHeadline.Headline;
			if (headline != null && headline != "")
			{
				using (Font bold = new Font(font, FontStyle.Bold))
				{
					g.DrawString(headline, bold, Brushes.Black, (width - g.MeasureString(headline, bold).Width) / 2, 2);
					// Moves the plot area below the headline line and its 2 px gap.
					area.Y += bold.Height + 2;
					area.Height -= bold.Height + 2;
				}
			}

			// Keeps the sizes at least 1 when the chart is tiny or taken up by the headline.
			area.Width = Math.Max(area.Width, 1);
			area.Height = Math.Max(area.Height, 1);

			g.SmoothingMode = SmoothingMode.AntiAlias;
			switch (type)
			{
				case ChartTypes.LineChart:
				case ChartTypes.AreaChart:
					DrawLine(g, font, area, type == ChartTypes.AreaChart);
					break;
				case ChartTypes.PieChart:
				case ChartTypes.PieChart3D:
					DrawPie(g, font, area, type == ChartTypes.PieChart3D);
					break;
				default:
					g.SmoothingMode = SmoothingMode.None;
					// Every type not listed, plain bars included, ends here. Only
					// VerticalBarChart3D gets depth.
					DrawBars(g, font, area, type == ChartTypes.VerticalBarChart3D);
					break;
			}
			font.Dispose();
			g.Dispose();
			return bitmap;
		}

		// Negative values count as zero.
		private float Value(int i)
		{
			return Math.Max(0f, ((ChartValue)values[i]).Value);
		}

		private static Color Dark(Color c)
		{
			// Two thirds of each channel, always opaque. For example, (255, 128, 0) becomes (170,
			// 85, 0).
			return Color.FromArgb(c.R * 2 / 3, c.G * 2 / 3, c.B * 2 / 3);
		}

		/// <summary>
		/// Writes the names under their slots and returns the height left above them.
		/// </summary>
		private int DrawNames(Graphics g, Font font, Rectangle area)
		{
			// Keeps one font line plus a 2 px gap under the plot for the names.
			int plotHeight = area.Height - font.Height - 2;
			// Max(..., 1) avoids dividing by zero on an empty list.
			float slot = (float)area.Width / Math.Max(values.Count, 1);
			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			sf.Alignment = StringAlignment.Center;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			for (int i = 0; i < values.Count; i++)
				g.DrawString(((ChartValue)values[i]).Name, font, Brushes.Black, new RectangleF(area.X + i * slot, area.Y + plotHeight + 2, slot, font.Height), sf);
			g.DrawLine(Pens.Gray, area.X, area.Y + plotHeight, area.Right, area.Y + plotHeight);
			return plotHeight;
		}

		private float Max()
		{
			float max = 0;
			for (int i = 0; i < values.Count; i++)
				max = Math.Max(max, Value(i));
			return max;
		}

		private void DrawBars(Graphics g, Font font, Rectangle area, bool threeD)
		{
			int plotHeight = DrawNames(g, font, area);
			int bottom = area.Y + plotHeight;
			float slot = (float)area.Width / Math.Max(values.Count, 1);
			float barWidth = slot * 0.7f;
			// A third of the bar width, at most 10 px. For example, a 30 px slot gives a 21 px bar
			// and a 7 px depth.
			float depth = threeD ? Math.Min(barWidth / 3, 10) : 0;
			float max = Max();
			// Leaves room at the top for the depth. When all values are zero, scale is 0 and every
			// bar is flat.
			float scale = max > 0 ? (plotHeight - depth) / max : 0;
			for (int i = 0; i < values.Count; i++)
			{
				// Centres the bar together with its depth inside the slot.
				float x = area.X + i * slot + (slot - barWidth - depth) / 2;
				float h = Value(i) * scale;
				Color c = palette[i % palette.Length];
				// Top and side face as one darker outline behind the front face.
				if (threeD && h > 0)
				{
					using (Brush dark = new SolidBrush(Dark(c)))
						g.FillPolygon(dark, new PointF[] { new PointF(x, bottom - h), new PointF(x + depth, bottom - h - depth),
							new PointF(x + barWidth + depth, bottom - h - depth), new PointF(x + barWidth + depth, bottom - depth),
							new PointF(x + barWidth, bottom) });
				}
				using (Brush b = new SolidBrush(c))
					g.FillRectangle(b, x, bottom - h, barWidth, h);
			}
		}

		private void DrawLine(Graphics g, Font font, Rectangle area, bool fill)
		{
			// Stops before DrawNames, so an empty line chart gets no axis and slot never divides
			// by zero.
			if (values.Count == 0)
				return;
			int plotHeight = DrawNames(g, font, area);
			int bottom = area.Y + plotHeight;
			float slot = (float)area.Width / values.Count;
			float max = Max();
			// The 4 px headroom keeps the 6 px dot of the largest value inside the plot.
			float scale = max > 0 ? (plotHeight - 4) / max : 0;
			PointF[] points = new PointF[values.Count];
			for (int i = 0; i < values.Count; i++)
				points[i] = new PointF(area.X + i * slot + slot / 2, bottom - Value(i) * scale);

			if (fill)
			{
				PointF[] polygon = new PointF[points.Length + 2];
				points.CopyTo(polygon, 0);
				// Closes the area down to the baseline under the last point, then under the first.
				polygon[points.Length] = new PointF(points[points.Length - 1].X, bottom);
				polygon[points.Length + 1] = new PointF(points[0].X, bottom);
				using (Brush b = new SolidBrush(Color.LightSteelBlue))
					g.FillPolygon(b, polygon);
			}
			// DrawLines needs at least two points. A single value shows only its dot.
			if (points.Length > 1)
			{
				using (Pen pen = new Pen(Color.DimGray, 2))
					g.DrawLines(pen, points);
			}
			for (int i = 0; i < points.Length; i++)
			{
				using (Brush b = new SolidBrush(palette[i % palette.Length]))
					g.FillEllipse(b, points[i].X - 3, points[i].Y - 3, 6, 6);
			}
		}

		/// <summary>
		/// Turns an angle on a circle into the matching angle on the pie ellipse, so slice areas stay proportional.
		/// </summary>
		private static float Flatten(float angle, Rectangle pie)
		{
			double r = angle * Math.PI / 180;
			// For example, a 100 x 50 pie turns 45° into atan(0.5), about 26.6°. A round pie keeps
			// every angle.
			return (float)(Math.Atan2(Math.Sin(r) * pie.Height, Math.Cos(r) * pie.Width) * 180 / Math.PI);
		}

		private void DrawPie(Graphics g, Font font, Rectangle area, bool threeD)
		{
			float sum = 0;
			for (int i = 0; i < values.Count; i++)
				sum += Value(i);
			int size = Math.Min(area.Width, area.Height);
			// A 3D pie is half as tall, with size/8 layers below it. For example, size 160 gives
			// an 80 px ellipse and 20 layers.
			int ellipseHeight = threeD ? Math.Max(size / 2, 1) : size;
			int depth = threeD ? size / 8 : 0;
			Rectangle pie = new Rectangle(area.X + (area.Width - size) / 2, area.Y + (area.Height - ellipseHeight - depth) / 2, size, ellipseHeight);
			// When all values are zero or the list is empty, only the outline is drawn, so sum is
			// never a divisor.
			if (sum <= 0)
			{
				g.DrawEllipse(Pens.Gray, pie);
				return;
			}

			// Draws from the lowest layer up, so the full-colour top (d == 0) is painted last,
			// over the darker sides.
			for (int d = depth; d >= 0; d--)
			{
				// -90 starts the first slice at twelve o'clock.
				float start = -90;
				for (int i = 0; i < values.Count; i++)
				{
					float sweep = Value(i) / sum * 360;
					float from = Flatten(start, pie);
					// Brings the difference into [0, 360). For a single value, the 360° sweep
					// flattens to 0, and the next line makes it 360 again.
					float flatSweep = ((Flatten(start + sweep, pie) - from) % 360 + 360) % 360;
					if (sweep > 180 && flatSweep < 180)
						flatSweep += 360;
					start += sweep;
					// start has already advanced, so a zero value only skips its own drawing.
					if (sweep == 0)
						continue;
					Color c = palette[i % palette.Length];
					using (Brush b = new SolidBrush(d == 0 ? c : Dark(c)))
						g.FillPie(b, pie.X, pie.Y + d, pie.Width, pie.Height, from, flatSweep);
				}
			}
		}
	}
}
