using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using Mivotor.Common.Utilities;
using AxCM7RE;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Provides a Formula One Spreadsheet part of Chromeleon.
	/// </summary>
	public class FormulaOneSpreadsheet : UserControl
	{
		private AxF1Book m_F1Book;
		private FormulaOneWorkbook m_Workbook;
		private ISheetDialogs m_SheetDialogs;
		private System.ComponentModel.IContainer components;

		public event EventHandler<ExtendedMouseWheelEventArgs> ScrollMouseWheel;

		private MouseWheelSupporter
			m_MouseWheelSupporter = new MouseWheelSupporter();

		public FormulaOneSpreadsheet()
		{
			// The book must exist before the workbook wrapper is built around it and before the
			// handlers below are attached.
			m_F1Book = CreateF1Book();

			InitializeComponent();

			m_Workbook = new FormulaOneWorkbook( m_F1Book );
			(( FormulaOneWorkbook ) m_Workbook).AdaptColorTable();
			m_SheetDialogs = new FormulaOneSheetDialogs( m_Workbook );

			this.MouseWheel += new MouseEventHandler( OnMouseWheel );
			m_F1Book.KeyDownEvent += new AxCM7RE.DF1Events_KeyDownEventHandler( OnF1Book_KeyDownEvent );
		}

		private AxF1Book CreateF1Book()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof(FormulaOneSpreadsheet) );
			AxF1Book f1Book = new AxCM7RE.AxF1Book();
			(( ISupportInitialize ) f1Book).BeginInit();
			this.SuspendLayout();

			// 
			// m_F1Book
			// 
			f1Book.Location = new System.Drawing.Point( 0, 0 );
			f1Book.Name = "m_F1Book";
			// This is set between BeginInit and EndInit so the stored OcxState is applied as the
			// initial state of the ActiveX control.
			f1Book.OcxState = (( System.Windows.Forms.AxHost.State ) (resources.GetObject( "m_F1Book.OcxState" )));
			f1Book.Size = new System.Drawing.Size( 409, 284 );
			f1Book.TabIndex = 0;
			this.Controls.Add( f1Book );

			f1Book.Dock = DockStyle.Fill;
			(( ISupportInitialize ) f1Book).EndInit();
			this.ResumeLayout(false);

			return f1Book;
		}

		/// <summary>
		/// Gets an object that represents the workbook of this control.
		/// </summary>
		public IWorkbook Workbook
		{
			get
			{
				return m_Workbook;
			}
		}

		/// <summary>
		/// Gets an object that provides access to dialog boxes for this workbook's worksheets.
		/// </summary>
		/// <remarks>
		/// Use this object to invoke specific dialog boxes like the Format Cells dialog box for
		/// particular worksheets.
		/// </remarks>
		public ISheetDialogs SheetDialogs
		{
			get
			{
				return m_SheetDialogs;
			}
		}

		private void OnMouseWheel( object sender,
		MouseEventArgs e )
		{
			// With Control held, the grid does not scroll and the wheel is left to
			// ScrollMouseWheel subscribers. Subscribers are always raised and are told whether
			// Control was down.
			if ( !m_Workbook.IsControlKeyDown )
			{
				m_MouseWheelSupporter.Scroll( m_F1Book.Handle, e.Delta );
			}

			if ( ScrollMouseWheel != null )
			{
				ScrollMouseWheel( this,
				new ExtendedMouseWheelEventArgs( e,
				m_Workbook.IsControlKeyDown ) );
			}
		}

		private void OnF1Book_KeyDownEvent( object sender,
		DF1Events_KeyDownEvent e )
		{
			Keys key = ( Keys ) e.keyCode;

			// shift is a bit mask: bit 1 adds Shift, bit 2 adds Control and bit 4 adds Alt.
			// Example: keyCode 67 with shift 2 becomes Keys.C | Keys.Control.
			if ( (e.shift & 1) != 0 )
			{
				key |= Keys.Shift;
			}

			if ( (e.shift & 2) != 0 )
			{
				key |= Keys.Control;
			}

			if ( (e.shift & 4) != 0 )
			{
				key |= Keys.Alt;
			}

			this.OnKeyDown( new KeyEventArgs( key ) );
		}

		protected override void Dispose(bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}

			if ( disposing )
			{
				// Removing a newly created delegate works because delegates compare equal by
				// target and method.
				this.MouseWheel -= new MouseEventHandler( OnMouseWheel );
				m_F1Book.KeyDownEvent -= new AxCM7RE.DF1Events_KeyDownEventHandler( OnF1Book_KeyDownEvent );
				m_Workbook.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager
				resources = new System.ComponentModel.ComponentResourceManager( typeof(FormulaOneSpreadsheet) );
			this.SuspendLayout();
			// 
			// FormulaOneSpreadsheet
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FormulaOneSpreadsheet";
			this.ResumeLayout( false );

		}
		#endregion
	}
}
