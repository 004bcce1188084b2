/*
 * Draws geometry, sheets and nest results through CadScene and CadView into bitmaps. Each method
 * builds a scene, fits the view to it and renders into the bitmap's width and one pixel less than
 * its height. Depending on the method, the image is stored on the geometry, returned as a Bitmap,
 * or encoded as PNG bytes with quality 50 using the codec GetCodec finds. RenderResultBytes first
 * lays the result's sheets out in a grid through ArrangeLayouts.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using App.Editing.Elements;

namespace AtlasManaged
{
	public sealed class PreviewHelper
	{
		/// <summary>
		/// Produces a square image of size pixels and stores it as the geometry's Preview rather
		/// than returning it.
		/// </summary>
		public static void RenderGeometryPreview(ManagedGeometry geometry, int size)
		{
			Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				CadView cadView = new CadView(new CadScene(geometry));
				cadView.FitToScene(false);
				cadView.Render(graphics, new Size(size, size - 1));
				graphics.Save();
				MemoryStream stream = new MemoryStream();
				bitmap.Save(stream, ImageFormat.Bmp);
				geometry.Preview = bitmap;
				graphics.Dispose();
			}
		}

		/// <summary>
		/// Scans the installed decoders for one whose FormatID equals the format's Guid, and
		/// returns null when none matches.
		/// </summary>
		private static ImageCodecInfo GetCodec(ImageFormat format)
		{
			ImageCodecInfo[] imageDecoders = ImageCodecInfo.GetImageDecoders();
			foreach (ImageCodecInfo imageCodecInfo in imageDecoders)
			{
				if (imageCodecInfo.FormatID == format.Guid)
				{
					return imageCodecInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// The geometry is drawn gray on white with anti-aliasing, and its original colour is
		/// restored after rendering, so the caller's geometry keeps its colour.
		/// </summary>
		public static byte[] RenderGeometryBytes(LayeredGeometry layeredGeometry, int size)
		{
			Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				CadScene cadScene = new CadScene();
				Color colour = layeredGeometry.NestGeometry.Colour;
				layeredGeometry.NestGeometry.Colour = Color.Gray;
				cadScene.AddLayeredGeometry(layeredGeometry, true);
				CadView cadView = new CadView(cadScene);
				cadView.FitToScene(false);
				graphics.Clear(Color.White);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				cadView.PrepareAndRender(graphics, new Size(size, size - 1), false, true, 0.9f, false);
				graphics.Save();
				layeredGeometry.NestGeometry.Colour = colour;
				MemoryStream memoryStream = new MemoryStream();
				EncoderParameters encoderParameters = new EncoderParameters();
				encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 50L);
				bitmap.Save(memoryStream, GetCodec(ImageFormat.Png), encoderParameters);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Every layout goes into one scene, so all sheets of the result appear together, fitted to
		/// the square.
		/// </summary>
		public static Bitmap RenderResultBitmap(Result result, int size)
		{
			Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				CadScene cadScene = new CadScene();
				foreach (LayeredSheet layout in result.Layouts)
				{
					cadScene.AddLayeredSheet(layout, true, false, -1.0);
				}
				CadView cadView = new CadView(cadScene);
				cadView.FitToScene(false);
				cadView.Render(graphics, new Size(size, size - 1));
				graphics.Save();
				MemoryStream memoryStream = new MemoryStream();
				bitmap.Save(memoryStream, ImageFormat.Bmp);
				graphics.Dispose();
			}
			return bitmap;
		}

		public static byte[] RenderResultBytes(Result source, int width, int height)
		{
			// Layout, translation and recolouring are applied to the object Clone returns rather
			// than to source.
			Result result = source.Clone();
			bool flag = false;
			// When any layout is used more than once, a taller row gap is passed to ArrangeLayouts
			// and the flag goes on to AddLayeredSheet.
			if (result.Layouts.Exists((LayeredSheet layeredSheet) => layeredSheet.NestQuantity > 1))
			{
				flag = true;
			}
			ArrangeLayouts(result, width, height, flag);
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.Clear(Color.Black);
				CadScene cadScene = new CadScene();
				for (int i = 0; i < result.Layouts.Count; i++)
				{
					LayeredSheet layeredSheet = result.Layouts[i];

					layeredSheet.Sheet.Colour = Color.DarkRed;
					cadScene.AddLayeredSheet(layeredSheet, true, flag, -1.0);
					// When Offcuts is not empty it is indexed by layout position, so it needs an
					// entry for each layout.
					if (result.Offcuts.Count > 0 && result.Offcuts[i].Geometry != null)
					{
						result.Offcuts[i].Geometry.Colour = Color.FromArgb(128, 0, 255, 0);
						cadScene.AddShape(result.Offcuts[i].Geometry);
					}
				}
				CadView cadView = new CadView(cadScene);
				cadView.FitToScene(false);
				cadView.Render(graphics, new Size(width, height - 1));
				graphics.Save();
				MemoryStream memoryStream = new MemoryStream();
				EncoderParameters encoderParameters = new EncoderParameters();
				encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 50L);
				bitmap.Save(memoryStream, GetCodec(ImageFormat.Png), encoderParameters);
				graphics.Dispose();
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Draws a single sheet on a black background with no recolouring.
		/// </summary>
		public static byte[] RenderSheetBytes(LayeredSheet layeredSheet, int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.Clear(Color.Black);
				CadScene cadScene = new CadScene();
				cadScene.AddLayeredSheet(layeredSheet, true, false, -1.0);
				CadView cadView = new CadView(cadScene);
				cadView.FitToScene(false);
				cadView.Render(graphics, new Size(width, height - 1));
				graphics.Save();
				MemoryStream memoryStream = new MemoryStream();
				EncoderParameters encoderParameters = new EncoderParameters();
				encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 50L);
				bitmap.Save(memoryStream, GetCodec(ImageFormat.Png), encoderParameters);
				graphics.Dispose();
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Lays the sheets out in a grid, with cell size taken from the first sheet. Each cell adds
		/// 5% of that sheet's smaller side, or a quarter of its height times 1.1 when multiQuantity
		/// is set, as the vertical gap. Every row count from 1 to count is tried with columns =
		/// ceil(count / rows), and the fit scale is the smaller of width / (columns × cellWidth)
		/// and height / (rows × cellHeight). Three 1000×500 sheets in 300×200 give cells of
		/// 1025×525 and scales of 0.098, 0.146 and 0.127, so 2 rows of 2 win.
		/// </summary>
		public static void ArrangeLayouts(Result result, double width, double height, bool multiQuantity)
		{
			int count = result.Layouts.Count;
			if (count == 0)
			{
				return;
			}
			double margin = Math.Min(result.Layouts[0].Sheet.Width, result.Layouts[0].Sheet.Height) * 0.05;
			double verticalGap = margin;
			if (multiQuantity)
			{
				verticalGap = result.Layouts[0].Sheet.Height / 4.0 * 1.1;
			}
			double cellWidth = result.Layouts[0].Sheet.Width + margin;
			double cellHeight = result.Layouts[0].Sheet.Height + verticalGap;
			double bestScale = -1E+07;
			int bestRows = -1;
			int bestColumns = -1;
			for (int i = 1; i < count + 1; i++)
			{
				int rows = i;
				int columns = (int)Math.Ceiling((double)count / (double)i);
				double scaleX = width / ((double)columns * cellWidth);
				double scaleY = height / ((double)rows * cellHeight);
				double scale = Math.Min(scaleX, scaleY);
				// A strict comparison keeps the smaller row count on ties.
				if (scale > bestScale)
				{
					bestScale = scale;
					bestRows = i;
					bestColumns = columns;
				}
			}
			// Placement starts at the top row's height and fills left to right. Each sheet's
			// MinX/MinY corner is moved to the cell origin, and its offcut is moved by the same
			// amount.
			double x = 0.0;
			double y = (double)bestRows * cellHeight;
			int column = 0;
			for (int index = 0; index < result.Layouts.Count; index = index + 1)
			{
				LayeredSheet layeredSheet = result.Layouts[index];
				double placementX = x - layeredSheet.Sheet.MinX;
				double placementY = y - layeredSheet.Sheet.MinY;
				layeredSheet.Translate(placementX, placementY);
				if (result.Offcuts.Count > 0 && result.Offcuts[index].Geometry != null)
				{
					result.Offcuts[index].Geometry.Translate(placementX, placementY);
				}
				x += cellWidth;
				column++;
				if (column != bestColumns)
				{
					continue;
				}
				column = 0;
				x = 0.0;
				y -= cellHeight;
			}
		}

		/// <summary>
		/// The sheet is recoloured dark red and the offcut half-transparent green on the objects
		/// passed in, and they keep these colours after return.
		/// </summary>
		public static byte[] RenderSheetWithOffcutBytes(LayeredSheet layeredSheet, Offcut offcut, int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.Clear(Color.Black);
				CadScene cadScene = new CadScene();
				layeredSheet.Sheet.Colour = Color.DarkRed;
				cadScene.AddLayeredSheet(layeredSheet, true, false, -1.0);
				if (offcut.Geometry != null)
				{
					offcut.Geometry.Colour = Color.FromArgb(128, 0, 255, 0);
					cadScene.AddShape(offcut.Geometry);
				}
				CadView cadView = new CadView(cadScene);
				cadView.FitToScene(false);
				cadView.Render(graphics, new Size(width, height - 1));
				graphics.Save();
				MemoryStream memoryStream = new MemoryStream();
				EncoderParameters encoderParameters = new EncoderParameters();
				encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 50L);
				bitmap.Save(memoryStream, GetCodec(ImageFormat.Png), encoderParameters);
				graphics.Dispose();
				return memoryStream.ToArray();
			}
		}
	}
}
