using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Serialization helpers for controls: their serializable children and their standard properties.
	/// </summary>
	public static class ControlSerializationHelper
	{
		private const string NameId = "Name";
		private const string TextId = "Text";
		private const string LeftId = "Left";
		private const string TopId = "Top";
		private const string WidthId = "Width";
		private const string HeightId = "Height";
		private const string DockId = "Dock";
		private const string AnchorId = "Anchor";
		private const string TabIndexId = "TabIndex";
		private const string EnabledId = "Enabled";
		private const string AutoScrollId = "AutoScroll";
		private const string AutoScrollMinSizeId = "AutoScrollMinSize";
		private const string BorderStyleId = "BorderStyle";

		#region Child controls

		/// <summary>
		/// Gets the children of the parent that are <see cref="IControlCmSerializable"/>, in their order.
		/// </summary>
		public static List<IControlCmSerializable> GetSerializableControls( Control parent )
		{
			List<IControlCmSerializable> controls = new List<IControlCmSerializable>();
			foreach (Control child in parent.Controls)
			{
				IControlCmSerializable serializable = child as IControlCmSerializable;
				if (serializable != null)
				{
					controls.Add( serializable );
				}
			}
			return controls;
		}

		/// <summary>
		/// Replaces the serializable children of the parent: the current ones are removed, then each new one is given
		/// the designer host and added, in order. A null list leaves none.
		/// </summary>
		public static void SetSerializableControls( Control parent, List<IControlCmSerializable> controls, IDesignerHost host )
		{
			foreach (IControlCmSerializable current in GetSerializableControls( parent ))
			{
				parent.Controls.Remove( (Control)current );
			}
			if (controls == null)
			{
				return;
			}
			foreach (IControlCmSerializable serializable in controls)
			{
				serializable.DesignerHost = host;
				Control control = serializable as Control;
				if (control != null)
				{
					parent.Controls.Add( control );
				}
			}
		}

		/// <summary>
		/// Removes all children of the parent.
		/// </summary>
		public static void DeleteChildControls( Control parent )
		{
			for (int index = parent.Controls.Count - 1; index >= 0; index--)
			{
				parent.Controls.RemoveAt( index );
			}
		}

		#endregion

		#region Standard properties

		/// <summary>
		/// Reads the standard control properties written by <see cref="WriteStandardControlProperties"/>; an absent
		/// value leaves the property unchanged.
		/// </summary>
		public static void ReadStandardControlProperties( Control control, ICmSerializationSource source )
		{
			string text;
			int number;
			bool flag;
			if (source.ReadString( NameId, out text, false ) && text != null)
			{
				control.Name = text;
			}
			if (source.ReadString( TextId, out text, false ))
			{
				control.Text = text;
			}
			Rectangle bounds = control.Bounds;
			if (source.ReadInteger( LeftId, out number, false ))
			{
				bounds.X = number;
			}
			if (source.ReadInteger( TopId, out number, false ))
			{
				bounds.Y = number;
			}
			if (source.ReadInteger( WidthId, out number, false ))
			{
				bounds.Width = number;
			}
			if (source.ReadInteger( HeightId, out number, false ))
			{
				bounds.Height = number;
			}
			control.Bounds = bounds;
			if (source.ReadString( DockId, out text, false ) && !string.IsNullOrEmpty( text ))
			{
				control.Dock = (DockStyle)Enum.Parse( typeof( DockStyle ), text );
			}
			if (source.ReadString( AnchorId, out text, false ) && !string.IsNullOrEmpty( text ))
			{
				control.Anchor = (AnchorStyles)Enum.Parse( typeof( AnchorStyles ), text );
			}
			if (source.ReadInteger( TabIndexId, out number, false ))
			{
				control.TabIndex = number;
			}
			if (source.ReadBoolean( EnabledId, out flag, false ))
			{
				control.Enabled = flag;
			}
		}

		/// <summary>
		/// Writes the standard control properties: name, text, bounds, dock, anchor, tab index and enabled state.
		/// </summary>
		public static void WriteStandardControlProperties( Control control, ICmSerializationTarget target )
		{
			target.WriteString( NameId, control.Name );
			target.WriteString( TextId, control.Text );
			target.WriteInteger( LeftId, control.Left );
			target.WriteInteger( TopId, control.Top );
			target.WriteInteger( WidthId, control.Width );
			target.WriteInteger( HeightId, control.Height );
			target.WriteString( DockId, control.Dock.ToString() );
			target.WriteString( AnchorId, control.Anchor.ToString() );
			target.WriteInteger( TabIndexId, control.TabIndex );
			target.WriteBoolean( EnabledId, control.Enabled );
		}

		/// <summary>
		/// Reads the auto-scroll flag; false when absent.
		/// </summary>
		public static bool ReadAutoScroll( ICmSerializationSource source )
		{
			bool autoScroll;
			return source.ReadBoolean( AutoScrollId, out autoScroll, false ) && autoScroll;
		}

		/// <summary>
		/// Writes the auto-scroll flag.
		/// </summary>
		public static void WriteAutoScroll( bool autoScroll, ICmSerializationTarget target )
		{
			target.WriteBoolean( AutoScrollId, autoScroll );
		}

		/// <summary>
		/// Reads the auto-scroll minimum size; empty when absent.
		/// </summary>
		public static Size ReadAutoScrollMinSize( ICmSerializationSource source )
		{
			ICmSerializationSource sizeSource = source.GetSubSource( AutoScrollMinSizeId, false );
			if (sizeSource == null)
			{
				return Size.Empty;
			}
			int width;
			int height;
			sizeSource.ReadInteger( WidthId, out width, false );
			sizeSource.ReadInteger( HeightId, out height, false );
			return new Size( width, height );
		}

		/// <summary>
		/// Writes the auto-scroll minimum size.
		/// </summary>
		public static void WriteAutoScrollMinSize( Size size, ICmSerializationTarget target )
		{
			ICmSerializationTarget sizeTarget = target.AddSubTarget( AutoScrollMinSizeId );
			sizeTarget.WriteInteger( WidthId, size.Width );
			sizeTarget.WriteInteger( HeightId, size.Height );
		}

		/// <summary>
		/// Reads a border style; the default value when absent.
		/// </summary>
		public static BorderStyle ReadBorderStyle( ICmSerializationSource source, BorderStyle defaultValue )
		{
			string text;
			if (source.ReadString( BorderStyleId, out text, false ) && !string.IsNullOrEmpty( text ))
			{
				return (BorderStyle)Enum.Parse( typeof( BorderStyle ), text );
			}
			return defaultValue;
		}

		/// <summary>
		/// Writes a border style.
		/// </summary>
		public static void WriteBorderStyle( BorderStyle borderStyle, ICmSerializationTarget target )
		{
			target.WriteString( BorderStyleId, borderStyle.ToString() );
		}

		#endregion
	}
}
