// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE interop), written from this library's calls.
// The event data classes and handler delegates of the control's events.

namespace AxCM7RE
{
	/// <summary>Data of the ObjClick event.</summary>
	public class DF1Events_ObjClickEvent
	{
		/// <summary>objID.</summary>
		public int objID;

		/// <summary>Creates the event data.</summary>
		public DF1Events_ObjClickEvent(int objID)
		{
			this.objID = objID;
		}
	}

	/// <summary>Handler of the ObjClick event.</summary>
	public delegate void DF1Events_ObjClickEventHandler(object sender, DF1Events_ObjClickEvent e);

	/// <summary>Data of the ObjDblClick event.</summary>
	public class DF1Events_ObjDblClickEvent
	{
		/// <summary>objID.</summary>
		public int objID;

		/// <summary>Creates the event data.</summary>
		public DF1Events_ObjDblClickEvent(int objID)
		{
			this.objID = objID;
		}
	}

	/// <summary>Handler of the ObjDblClick event.</summary>
	public delegate void DF1Events_ObjDblClickEventHandler(object sender, DF1Events_ObjDblClickEvent e);

	/// <summary>Data of the Click event.</summary>
	public class DF1Events_ClickEvent
	{
		/// <summary>nRow.</summary>
		public int nRow;
		/// <summary>nCol.</summary>
		public int nCol;

		/// <summary>Creates the event data.</summary>
		public DF1Events_ClickEvent(int nRow, int nCol)
		{
			this.nRow = nRow;
			this.nCol = nCol;
		}
	}

	/// <summary>Handler of the Click event.</summary>
	public delegate void DF1Events_ClickEventHandler(object sender, DF1Events_ClickEvent e);

	/// <summary>Data of the DblClick event.</summary>
	public class DF1Events_DblClickEvent
	{
		/// <summary>nRow.</summary>
		public int nRow;
		/// <summary>nCol.</summary>
		public int nCol;

		/// <summary>Creates the event data.</summary>
		public DF1Events_DblClickEvent(int nRow, int nCol)
		{
			this.nRow = nRow;
			this.nCol = nCol;
		}
	}

	/// <summary>Handler of the DblClick event.</summary>
	public delegate void DF1Events_DblClickEventHandler(object sender, DF1Events_DblClickEvent e);

	/// <summary>Data of the RClick event.</summary>
	public class DF1Events_RClickEvent
	{
		/// <summary>nRow.</summary>
		public int nRow;
		/// <summary>nCol.</summary>
		public int nCol;

		/// <summary>Creates the event data.</summary>
		public DF1Events_RClickEvent(int nRow, int nCol)
		{
			this.nRow = nRow;
			this.nCol = nCol;
		}
	}

	/// <summary>Handler of the RClick event.</summary>
	public delegate void DF1Events_RClickEventHandler(object sender, DF1Events_RClickEvent e);

	/// <summary>Data of the RDblClick event.</summary>
	public class DF1Events_RDblClickEvent
	{
		/// <summary>nRow.</summary>
		public int nRow;
		/// <summary>nCol.</summary>
		public int nCol;

		/// <summary>Creates the event data.</summary>
		public DF1Events_RDblClickEvent(int nRow, int nCol)
		{
			this.nRow = nRow;
			this.nCol = nCol;
		}
	}

	/// <summary>Handler of the RDblClick event.</summary>
	public delegate void DF1Events_RDblClickEventHandler(object sender, DF1Events_RDblClickEvent e);

	/// <summary>Data of the KeyDown event.</summary>
	public class DF1Events_KeyDownEvent
	{
		/// <summary>keyCode.</summary>
		public int keyCode;
		/// <summary>shift.</summary>
		public int shift;

		/// <summary>Creates the event data.</summary>
		public DF1Events_KeyDownEvent(int keyCode, int shift)
		{
			this.keyCode = keyCode;
			this.shift = shift;
		}
	}

	/// <summary>Handler of the KeyDown event.</summary>
	public delegate void DF1Events_KeyDownEventHandler(object sender, DF1Events_KeyDownEvent e);

	/// <summary>Data of the MouseDown event.</summary>
	public class DF1Events_MouseDownEvent
	{
		/// <summary>button.</summary>
		public int button;
		/// <summary>x.</summary>
		public int x;
		/// <summary>y.</summary>
		public int y;

		/// <summary>Creates the event data.</summary>
		public DF1Events_MouseDownEvent(int button, int x, int y)
		{
			this.button = button;
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>Handler of the MouseDown event.</summary>
	public delegate void DF1Events_MouseDownEventHandler(object sender, DF1Events_MouseDownEvent e);

	/// <summary>Data of the MouseUp event.</summary>
	public class DF1Events_MouseUpEvent
	{
		/// <summary>button.</summary>
		public int button;
		/// <summary>x.</summary>
		public int x;
		/// <summary>y.</summary>
		public int y;

		/// <summary>Creates the event data.</summary>
		public DF1Events_MouseUpEvent(int button, int x, int y)
		{
			this.button = button;
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>Handler of the MouseUp event.</summary>
	public delegate void DF1Events_MouseUpEventHandler(object sender, DF1Events_MouseUpEvent e);

	/// <summary>Data of the EndRangeMove event.</summary>
	public class DF1Events_EndRangeMoveEvent
	{
		/// <summary>copyFlag.</summary>
		public int copyFlag;
		/// <summary>cancel.</summary>
		public int cancel;

		/// <summary>Creates the event data.</summary>
		public DF1Events_EndRangeMoveEvent(int copyFlag)
		{
			this.copyFlag = copyFlag;
		}
	}

	/// <summary>Handler of the EndRangeMove event.</summary>
	public delegate void DF1Events_EndRangeMoveEventHandler(object sender, DF1Events_EndRangeMoveEvent e);

	/// <summary>Data of the EndFillRange event.</summary>
	public class DF1Events_EndFillRangeEvent
	{
		/// <summary>cancel.</summary>
		public int cancel;

		/// <summary>Creates the event data.</summary>
		public DF1Events_EndFillRangeEvent()
		{
		}
	}

	/// <summary>Handler of the EndFillRange event.</summary>
	public delegate void DF1Events_EndFillRangeEventHandler(object sender, DF1Events_EndFillRangeEvent e);

	/// <summary>Data of the StartEdit event.</summary>
	public class DF1Events_StartEditEvent
	{
		/// <summary>cancel.</summary>
		public int cancel;

		/// <summary>Creates the event data.</summary>
		public DF1Events_StartEditEvent()
		{
		}
	}

	/// <summary>Handler of the StartEdit event.</summary>
	public delegate void DF1Events_StartEditEventHandler(object sender, DF1Events_StartEditEvent e);

	/// <summary>Data of the EndEdit event.</summary>
	public class DF1Events_EndEditEvent
	{
		/// <summary>editString.</summary>
		public string editString;
		/// <summary>cancel.</summary>
		public int cancel;

		/// <summary>Creates the event data.</summary>
		public DF1Events_EndEditEvent(string editString)
		{
			this.editString = editString;
		}
	}

	/// <summary>Handler of the EndEdit event.</summary>
	public delegate void DF1Events_EndEditEventHandler(object sender, DF1Events_EndEditEvent e);
}
