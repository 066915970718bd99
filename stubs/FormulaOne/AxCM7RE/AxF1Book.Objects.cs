// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE.AxF1Book), written from this library's calls.
// Graphic objects of the current sheet: positions are zero-based fractional column (x) and row (y) edges.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CM7RE;

namespace AxCM7RE
{
	public partial class AxF1Book
	{
		#region Lookup

		private GraphicObject Obj(int id)
		{
			GraphicObject o = Cur.Objects.Find(x => x.Id == id);
			if (o == null) throw new ArgumentException("No object with id " + id + ".", "id");
			return o;
		}

		private List<GraphicObject> SelectedObjects()
		{
			SheetData s = Cur;
			return s.ObjSelection.Select(id => s.Objects.Find(o => o.Id == id)).Where(o => o != null).ToList();
		}

		#endregion

		#region Object selection

		/// <summary>Number of selected objects.</summary>
		public short ObjGetSelectionCount() { return (short)Cur.ObjSelection.Count; }
		/// <summary>Id of selected object i (0-based).</summary>
		public int get_ObjSelection(short index) { return Cur.ObjSelection[index]; }
		/// <summary>Id of selected object i (0-based).</summary>
		public void ObjGetSelection(short index, ref int id) { id = Cur.ObjSelection[index]; }

		/// <summary>Selects only this object (an unknown id leaves nothing selected).</summary>
		public void ObjSetSelection(int id)
		{
			Cur.ObjSelection.Clear();
			ObjAddSelection(id);
		}

		/// <summary>Adds an object to the selection (unknown ids are ignored).</summary>
		public void ObjAddSelection(int id)
		{
			if (Cur.Objects.Exists(o => o.Id == id) && !Cur.ObjSelection.Contains(id)) Cur.ObjSelection.Add(id);
			Invalidate();
		}

		#endregion

		#region Objects

		/// <summary>Gets an object's name; throws for an unknown id.</summary>
		public string get_ObjName(int id) { return Obj(id).Name; }
		/// <summary>Names an object (duplicates allowed).</summary>
		public void set_ObjName(int id, string name) { Obj(id).Name = name ?? ""; }

		/// <summary>Id of the first object with this name, 0 when none.</summary>
		public int ObjNameToID(string name)
		{
			GraphicObject o = Cur.Objects.Find(x => x.Name == name);
			return o != null ? o.Id : 0;
		}

		/// <summary>First object id in creation order, 0 when none.</summary>
		public int ObjFirstID() { return Cur.Objects.Count > 0 ? Cur.Objects[0].Id : 0; }

		/// <summary>Next object id in creation order, 0 after the last; throws for an unknown id.</summary>
		public int ObjNextID(int id)
		{
			int i = Cur.Objects.IndexOf(Obj(id));
			return i + 1 < Cur.Objects.Count ? Cur.Objects[i + 1].Id : 0;
		}

		/// <summary>Kind of an object; throws for an unknown id.</summary>
		public F1ObjTypeConstants ObjGetType(int id) { return (F1ObjTypeConstants)Obj(id).Type; }

		/// <summary>Creates an object with a default name and returns its id.</summary>
		public int ObjCreate(F1ObjTypeConstants type, float x1, float y1, float x2, float y2)
		{
			GraphicObject o = new GraphicObject { Id = m_Book.NextObjectId++, Type = (int)type, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };
			o.Name = type.ToString().Replace("F1ObjType", "") + " " + o.Id;
			Cur.Objects.Add(o);
			m_ZOrder.Add(o.Id);
			Modified = true;
			Invalidate();
			return o.Id;
		}

		/// <summary>Creates a picture object.</summary>
		public int ObjCreatePicture(float x1, float y1, float x2, float y2, int picture, short pictureType, int width, int height)
		{
			int id = ObjCreate(F1ObjTypeConstants.F1ObjTypePicture, x1, y1, x2, y2);
			ObjSetPicture(id, picture, pictureType, width, height);
			return id;
		}

		/// <summary>Sets the picture (a metafile handle) of an object.</summary>
		public void ObjSetPicture(int id, int picture, short pictureType, int width, int height)
		{
			GraphicObject o = Obj(id);
			o.Picture = picture;
			o.PictureType = pictureType;
			o.PictureWidth = width;
			o.PictureHeight = height;
			Invalidate();
		}

		/// <summary>Gets an object's position.</summary>
		public void ObjGetPos(int id, out float x1, out float y1, out float x2, out float y2)
		{
			GraphicObject o = Obj(id);
			x1 = o.X1;
			y1 = o.Y1;
			x2 = o.X2;
			y2 = o.Y2;
		}

		/// <summary>Sets an object's position.</summary>
		public void ObjSetPos(int id, float x1, float y1, float x2, float y2)
		{
			GraphicObject o = Obj(id);
			o.X1 = x1;
			o.Y1 = y1;
			o.X2 = x2;
			o.Y2 = y2;
			Modified = true;
			Invalidate();
		}

		/// <summary>Twips offset of a fractional column edge.</summary>
		private int XTwips(float x)
		{
			int c = (int)Math.Floor(x);
			return ColTwips(c + 1) + (int)((x - c) * (Cur.HiddenCols.Contains(c + 1) ? 0 : Cur.ColWidth(c + 1)));
		}

		/// <summary>Twips offset of a fractional row edge.</summary>
		private int YTwips(float y)
		{
			int r = (int)Math.Floor(y);
			return RowTwips(r + 1) + (int)((y - r) * (Cur.HiddenRows.Contains(r + 1) ? 0 : Cur.RowHeight(r + 1)));
		}

		/// <summary>The twips rectangle of an object position.</summary>
		public F1Rect ObjPosToTwipsEx(float x1, float y1, float x2, float y2)
		{
			int left = XTwips(Math.Min(x1, x2)), top = YTwips(Math.Min(y1, y2));
			return new F1Rect(left, top, XTwips(Math.Max(x1, x2)) - left, YTwips(Math.Max(y1, y2)) - top);
		}

		/// <summary>The zero-based column and row whose cell holds the twips point (the object coordinate space).</summary>
		public void TwipsToRC(int x, int y, out int row, out int col)
		{
			col = 0;
			for (int t = 0; col < ColCount; col++)
			{
				int w = Cur.HiddenCols.Contains(col + 1) ? 0 : Cur.ColWidth(col + 1);
				if (t + w > x) break;
				t += w;
			}
			row = 0;
			for (int t = 0; row < RowCount; row++)
			{
				int h = Cur.HiddenRows.Contains(row + 1) ? 0 : Cur.RowHeight(row + 1);
				if (t + h > y) break;
				t += h;
			}
		}

		/// <summary>Draws the selected objects on top.</summary>
		public void ObjBringToFront()
		{
			foreach (GraphicObject o in SelectedObjects()) { m_ZOrder.Remove(o.Id); m_ZOrder.Add(o.Id); }
			Invalidate();
		}

		/// <summary>Draws the selected objects below the others.</summary>
		public void ObjSendToBack()
		{
			foreach (GraphicObject o in SelectedObjects()) { m_ZOrder.Remove(o.Id); m_ZOrder.Insert(0, o.Id); }
			Invalidate();
		}

		private readonly List<int> m_ZOrder = new List<int>();

		/// <summary>The current sheet's objects in drawing order.</summary>
		private IEnumerable<GraphicObject> ObjectsInZOrder()
		{
			return Cur.Objects.OrderBy(o => { int i = m_ZOrder.IndexOf(o.Id); return i < 0 ? 0 : i + 1; }).ThenBy(o => Cur.Objects.IndexOf(o));
		}

		#endregion

		#region Outline and fill of the selected objects

		private GraphicObject FirstSelected()
		{
			GraphicObject o = SelectedObjects().FirstOrDefault();
			if (o == null) throw new InvalidOperationException("No object selected.");
			return o;
		}

		private void ForSelected(Action<GraphicObject> action)
		{
			foreach (GraphicObject o in SelectedObjects()) action(o);
			Modified = true;
			Invalidate();
		}

		/// <summary>Outline colour.</summary>
		public Color LineColor { get { return FromBgr(FirstSelected().LineColor); } set { int c = ToBgr(value); ForSelected(o => o.LineColor = c); } }
		/// <summary>Outline style (0xFF: no outline).</summary>
		public short LineStyle { get { return FirstSelected().LineStyle; } set { ForSelected(o => o.LineStyle = value); } }
		/// <summary>Outline weight.</summary>
		public short LineWeight { get { return FirstSelected().LineWeight; } set { ForSelected(o => o.LineWeight = value); } }

		/// <summary>Sets style, colour (0x00BBGGRR) and weight of the outline.</summary>
		public void SetLineStyle(short style, int color, int weight)
		{
			ForSelected(o => { o.LineStyle = style; o.LineColor = color & 0xFFFFFF; o.LineWeight = (short)weight; });
		}

		/// <summary>Fill pattern (F1InteriorPatternConstants code).</summary>
		public short ObjPatternStyle { get { return FirstSelected().PatternStyle; } set { ForSelected(o => o.PatternStyle = value); } }
		/// <summary>Fill foreground colour.</summary>
		public Color ObjPatternFG { get { return FromBgr(FirstSelected().PatternFG); } set { int c = ToBgr(value); ForSelected(o => o.PatternFG = c); } }
		/// <summary>Fill background colour.</summary>
		public Color ObjPatternBG { get { return FromBgr(FirstSelected().PatternBG); } set { int c = ToBgr(value); ForSelected(o => o.PatternBG = c); } }

		#endregion
	}
}
