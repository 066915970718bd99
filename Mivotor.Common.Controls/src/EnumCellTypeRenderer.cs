/*
 * Combo-box cell renderer for enum values that lists the enum's display strings and converts the
 * chosen string back into the enum. Each time a cell is initialized, ApplyListBoxStyle restores
 * the drop-down button and button bar captured at construction. It also rebuilds the string list
 * when the value's type changes. Mouse selection, index selection, saving and validation all go
 * through the TypeConverter of the cell value's type, so list text and stored value match. When
 * IsReadOnly reports true, the button is not drawn, the list does not open and editing does not
 * start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syncfusion.Windows.Forms.Grid;
using Mivotor.Common;

namespace Mivotor.Common.Controls
{
	public class EnumCellTypeRenderer : GridComboBoxCellRenderer
	{
        /// <summary>
        /// Button bar size and drop-down button are captured at construction so ApplyListBoxStyle
        /// can put them back on every initialize.
        /// </summary>
        private Size m_ButtonBarSize =Size.Empty;
        private Syncfusion.Windows.Forms.Grid.GridCellButton m_TempButton;
        private Syncfusion.Windows.Forms.Grid.GridCellModelBase m_Model;
        /// <summary>
        /// Display strings for m_LocalizedType. The list is cleared and refilled in place, never
        /// replaced, because it is the list box's data source.
        /// </summary>
        private List<string> m_LocalizedStrings = new List<string>();
        private Type m_LocalizedType;
		public EnumCellTypeRenderer( Syncfusion.Windows.Forms.Grid.GridControlBase grid, Syncfusion.Windows.Forms.Grid.GridCellModelBase cellModel)
            :
			base( grid, cellModel)
		{
            m_TempButton = this.DropDownButton;
            m_Model = cellModel;
            m_ButtonBarSize = m_Model.ButtonBarSize;
		}
		protected override void OnDrawCellButton( GridCellButton button, System.Drawing.Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
		{
            if (!IsReadOnly())
            {
                base.OnDrawCellButton(button, g, rowIndex, colIndex, bActive, style);
            }
		}

		protected override void OnShowDropDown()
		{
			if( !IsReadOnly() )
			{
				base.OnShowDropDown();
			}
		}
		protected override bool OnStartEditing()
		{
			if( IsReadOnly() )
			{
				return( false );
			}
			return( base.OnStartEditing() );
		}
		protected override bool OnSaveChanges()
		{
			object cellValue = Grid.Model[ RowIndex,ColIndex].CellValue;
			if( cellValue != null && cellValue.GetType().IsEnum )
			{
				TypeConverter typeConverter =TypeDescriptor.GetConverter(cellValue.GetType());
				// The conditions short-circuit left to right, so NotifyChanging runs before the
				// text check and can veto the change. Empty text falls through to the base save.
				if( typeConverter != null && CurrentCell.NotifyChanging() && 
					this.ControlText != null && this.ControlText.Length > 0 )
				{
					// The stored value is the enum converted from the displayed text, not the text
					// itself.
					Grid.Model[ RowIndex, ColIndex].CellValue = typeConverter.ConvertFrom( this.ControlText );
					CurrentCell.NotifyChanged();
					return( true );
				}
			}
			return( base.OnSaveChanges() );
		}
		protected override bool OnValidate()
		{
			object cellValue = Grid.Model[ RowIndex,ColIndex].CellValue;
			Type enumType = cellValue.GetType();
			TypeConverter converter = TypeDescriptor.GetConverter(enumType); 
			// Validation succeeds only when the converter returns a non-null value for the typed
			// text.
			object o = converter.ConvertFrom( this.ControlText );
			if( o != null  )
			{
				return( true );
			}
			else
			{
				return( false );
			}
		}
		protected override void SynchronizeDisplayText(int index)
		{
			if( this.ControlValue.GetType().IsEnum )
			{
				TypeConverter typeConverter = TypeDescriptor.GetConverter( this.ControlValue.GetType() );
				// The list item at index is converted to the enum, and value and text are set
				// together so they cannot disagree.
				String enumValue = ListBoxPart.Items[index] as String;
				Object dataValue = typeConverter.ConvertFrom( enumValue );
				if( dataValue != null)
				{
					this.ControlValue = dataValue;
					this.ControlText = enumValue;
				}
				else
				{
                    throw new Exception( "Failed to convert enum");
				}
			}
			else
			{
				base.SynchronizeDisplayText(index);
			}

		}
		protected override void OnKeyDown( KeyEventArgs e)
		{
			// Handled is set before the base call rather than returning early, so the base handler
			// still receives these keys.
			if( e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back )
			{
				// Disable ability to clear control
				e.Handled = true; 
			}
			base.OnKeyDown(e);
		}
		protected override void ListBoxMouseUp( object sender, MouseEventArgs e)
		{
			object cellValue = Grid.Model[ RowIndex,ColIndex].CellValue;
			if( cellValue.GetType().IsEnum )
			{
				String valueText = null;
				if( ListBoxPart.SelectedItem != null )
				{
					valueText = ListBoxPart.SelectedItem.ToString();
				}
				// With no selected item or empty text the value is left unchanged, but the
				// drop-down still closes as Done.
				if( valueText != null && valueText.Length > 0 )
				{
					TypeConverter typeConverter =TypeDescriptor.GetConverter(cellValue.GetType());
					Object dataValue = typeConverter.ConvertFrom( valueText );
					this.ControlValue = dataValue;
				}
				CurrentCell.CloseDropDown( PopupCloseType.Done );
			}
			else
			{
				base.ListBoxMouseUp( sender, e);
			}

		}
		protected override void OnInitialize( int rowIndex, int colIndex)
		{
			base.OnInitialize( rowIndex, colIndex);
			ApplyListBoxStyle();
		}

		public override bool ProcessMouseWheel( MouseEventArgs e )
		{
			if( IsDroppedDown )
			{
				// Each wheel event scrolls the open list by one row: a negative Delta moves down
				// and anything else moves up. Returning false leaves wheel handling for a closed
				// list to the caller.
				if( e.Delta < 0)
				{
					ListBoxPart.TopIndex += 1;
				}
				else
				{
					ListBoxPart.TopIndex -= 1;
				}
				return true;
			}
			return false;
		}
        private void ApplyListBoxStyle()
        {
            m_Model.ButtonBarSize = m_ButtonBarSize;
            // Removing the button before adding it keeps it from being listed twice when
            // initialize runs repeatedly.
            RemoveButton(m_TempButton);
            if (!(m_TempButton is null))
            {
                AddButton(m_TempButton);
            }

            // Strings are rebuilt only when the value's enum type differs from the cached one, so
            // moving between two cells of the same enum reuses the list.
            if (ControlValue.GetType() != m_LocalizedType )
            {
                m_LocalizedType = ControlValue.GetType();
                m_LocalizedStrings.Clear();
                TypeConverter enumConverter = TypeDescriptor.GetConverter(ControlValue);
                ICollection standardValues = enumConverter.GetStandardValues();
                
                foreach (object value in standardValues)
                {
                    if (value.ToString() != "UnknownEnumValue")
                    {
                        // Entries are the converter's string form, which OnSaveChanges and
                        // SynchronizeDisplayText convert back with ConvertFrom.
                        m_LocalizedStrings.Add(enumConverter.ConvertTo(value, typeof(String)) as String);
                    }
                }
            }
            ListBoxPart.DataSource = m_LocalizedStrings;
            DisableTextBox = true;            
            CurrentStyle.DropDownStyle = Syncfusion.Windows.Forms.Grid.GridDropDownStyle.Editable;
        }
	}
}
