/*
 * Exercises the sheet's graphical object renderer through a SpreadsheetHost. Objects are added by
 * cell range and come back as name strings, and every later call takes that name: format, select,
 * click, remove. Each event handler is attached just before the call that should raise it, and its
 * arguments are caught in a local for the assertions. The last test also checks the bounds of the
 * cell-range constructor and the graphics helper's pixel/twip and colour conversions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Graphical objects on a sheet: shapes and pictures, their formats, selection, clicks and removal.
	/// </summary>
	public class FormulaOneGraphicalObjectRendererTests
	{
		[Fact]
		public void PlacesFormatsSelectsAndRemovesObjects()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (Bitmap bitmap = new Bitmap(20, 10))
			{
				IGraphicalObjectRenderer o = host.Sheet.GraphicalObjectRenderer;
				// AddShape and CreatePicture each return the new object's name, and GetAllObjects
				// is expected to list the names in creation order.
				string shape = o.AddShape(ShapeType.Rectangle, new GraphicalObjectCellRange(1, 1, 3, 4));
				string picture = o.CreatePicture(new GraphicalObjectCellRange(5, 5, 8, 8));
				o.UpdatePicture(picture, bitmap);
				Assert.Equal(new[] { shape, picture }, o.GetAllObjects());
				GraphicalObjectCellRange at = o.GetObjectCoordinates(shape);
				// Coordinates read back as the same four doubles that were given, in left, top,
				// right, bottom order.
				Assert.Equal(new[] { 1.0, 1.0, 3.0, 4.0 }, new[] { at.Left, at.Top, at.Right, at.Bottom });

				o.SetObjectFill(shape, new FillFormat(Color.Yellow, PatternStyle.Solid, Color.Black));
				// Colours are compared through ToArgb because a named Color such as Color.Yellow
				// is not Equal to an unnamed colour of the same value.
				Assert.Equal(Color.Yellow.ToArgb(), o.GetObjectFill(shape).FillColor.ToArgb());
				o.SetObjectOutline(shape, new LineFormat(Color.Red, LineStyle.Dashed, 1));
				Assert.Equal(LineStyle.Dashed, o.GetObjectOutline(shape).LineStyle);
				Assert.Equal(Color.Red.ToArgb(), o.GetObjectOutline(shape).Color.ToArgb());

				List<ObjectSelectionChangedEventArgs> selections = new List<ObjectSelectionChangedEventArgs>();
				o.ObjectSelectionChanged += (sender, e) => selections.Add(e);
				// Exclusive selection must leave the picture unselected, and the handler attached
				// just before must have run at least once.
				o.SelectObject(shape, SelectionType.Exclusive);
				Assert.True(o.IsObjectSelected(shape));
				Assert.False(o.IsObjectSelected(picture));
				Assert.NotEmpty(selections);

				ObjectClickEventArgs clicked = null;
				o.ObjectClicked += (sender, e) => clicked = e;
				// A press and release at the same point, host.Mouse(6, 6), lies inside the
				// picture's 5 to 8 range and counts as a click. It must raise ObjectClicked with
				// the picture's name and select the picture.
				host.Drag(host.Mouse(6, 6), host.Mouse(6, 6));
				Assert.Equal(picture, clicked.ClickedObject);
				Assert.True(o.IsObjectSelected(picture));

				ObjectRemovedEventArgs removed = null;
				o.ObjectRemoved += (sender, e) => removed = e;
				// The removed name is reported through ObjectRemoved, and afterwards only the
				// picture is listed.
				o.RemoveObject(shape, true);
				Assert.Equal(new[] { shape }, removed.RemovedObjects);
				Assert.Equal(new[] { picture }, o.GetAllObjects());
			}
		}

		[Fact]
		public void SendsAnObjectBehindTheOthers()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IGraphicalObjectRenderer o = host.Sheet.GraphicalObjectRenderer;
				// Front is added second and overlaps back, so it is drawn on top until it is
				// moved. Both fills are solid, so the sampled pixel shows exactly one of the two
				// colours.
				string back = o.AddShape(ShapeType.Rectangle, new GraphicalObjectCellRange(1, 1, 3, 4));
				string front = o.AddShape(ShapeType.Rectangle, new GraphicalObjectCellRange(2, 2, 4, 5));
				o.SetObjectFill(back, new FillFormat(Color.Yellow, PatternStyle.Solid, Color.Black));
				o.SetObjectFill(front, new FillFormat(Color.Blue, PatternStyle.Solid, Color.Black));
				o.SelectObject(front, SelectionType.Exclusive);
				// SendObjectToBack takes no argument and acts on the selection made just before.
				// With integer division the sampled pixel is x = 40 + 6400 / 2 / 15 = 253 and y =
				// 20 + 765 / 15 = 71. Yellow there means back is now on top.
				o.SendObjectToBack();
				// The middle of the overlap (columns 2-3, rows 2-4) below the 40 x 20 pixel headings.
				Assert.Equal(Color.Yellow.ToArgb(), host.Snap().GetPixel(40 + 1280 * 5 / 2 / 15, 20 + 255 * 3 / 15).ToArgb());
			}
		}

		[Fact]
		public void IgnoresUnnamedObjectsAndRejectsCoordinatesOffTheSheet()
		{
			// A negative left, a negative fractional top and a right edge of 65536 each throw
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => new GraphicalObjectCellRange(-1, 0, 1, 1));
			Assert.Throws<ArgumentException>(() => new GraphicalObjectCellRange(0, -0.5, 1, 1));
			Assert.Throws<ArgumentException>(() => new GraphicalObjectCellRange(0, 0, 65536, 1));

			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IGraphicalObjectRenderer o = host.Sheet.GraphicalObjectRenderer;
				bool clicked = false;
				o.ObjectClicked += (sender, e) => clicked = true;
				// This object is created directly in the book and given an empty name. A click on
				// it still selects it in the book, but the renderer must not raise ObjectClicked
				// for it.
				int id = host.Book.ObjCreate(CM7RE.F1ObjTypeConstants.F1ObjTypeRectangle, 1, 1, 2, 2);
				host.Book.set_ObjName(id, string.Empty);
				host.Drag(host.Mouse(1, 1), host.Mouse(1, 1));
				Assert.Equal(1, host.Book.ObjGetSelectionCount());
				Assert.False(clicked);
			}

			Rectangle pixels = new Rectangle(10, 20, 96, 48);
			// Pixels to twips and back must give the same rectangle, so the two conversions have
			// to round consistently.
			Assert.Equal(pixels, GraphicsHelper.TwipsToPixel(GraphicsHelper.PixelToTwips(pixels)));
			// The format's colour value keeps red in the low byte and blue in the high byte, so
			// red maps to 0x0000FF and 0xFF0000 reads back as blue.
			Assert.Equal(0x0000FFu, GraphicsHelper.ConvertToF1Color(Color.Red));
			Assert.Equal(Color.Blue.ToArgb(), GraphicsHelper.ConvertFromF1Color(0xFF0000).ToArgb());
		}
	}
}
