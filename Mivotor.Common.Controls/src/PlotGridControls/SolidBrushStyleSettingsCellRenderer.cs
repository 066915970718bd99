/*
 * Lets a grid cell whose value is a SolidBrushStyleSettings be edited with a colour drop-down or
 * by typing a colour. Each handler looks up the settings object from the cell's value and writes
 * the new colour straight into it, which raises its Changed event. The text box is filled through
 * the settings' ToString and parsed back with the matching converter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Mivotor.Common.Controls.PlotControls;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls.PlotGridControls
{
 class SolidBrushStyleSettingsCellRenderer: GridDropDownColorUIAdvCellRenderer
  {
      public SolidBrushStyleSettingsCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base( grid, cellModel )
      {
      }

     public override void DropDownContainerShowingDropDown(object sender, CancelEventArgs e)
     {
       if( DropDownContainer == null)
         return;

       // Preselects the cell's current colour; for any other cell value the picker keeps its
       // previous selection.
       SolidBrushStyleSettings solidBrushStyleSettings = Grid.Model[ RowIndex, ColIndex ].CellValue as SolidBrushStyleSettings;
       if( solidBrushStyleSettings != null)
         ColorPicker.SelectedColor = solidBrushStyleSettings.Color;

       Size ddsize = ColorPicker.Size;

       GridCurrentCellShowingDropDownEventArgs ne = new GridCurrentCellShowingDropDownEventArgs(ddsize);
       // Grid handlers may cancel here, and the drop-down container is then left unsized.
       Grid.RaiseCurrentCellShowingDropDown( ne );
       if(ne.Cancel)
       {
         e.Cancel = true;
         return;
       }

       DropDownContainer.Size = ColorPicker.Size;
     }

     protected override bool OnSaveChanges()
     {
       SolidBrushStyleSettings solidBrushStyleSettings = Grid.Model[ RowIndex, ColIndex ].CellValue as SolidBrushStyleSettings;
       if (solidBrushStyleSettings != null)
       {
         try
         {
           // Any parse failure reports the edit as not saved instead of throwing, and the stored
           // colour stays unchanged.
           Color color = LocalizedChromeleonColorConverter.ColorFromString(this.TextBox.Text);
           solidBrushStyleSettings.Color = color;
           return true;
         }
         catch (Exception)
         {
           return false;
         }
       }
       else
       {
         return false;
       }
     }

     protected override void ColorPicker_Picked(object sender, Syncfusion.Windows.Forms.Tools.ColorPickerUIAdv.ColorPickedEventArgs args)
     {
       if (ColorPicker.SelectedItem != null)
       {
         SolidBrushStyleSettings solidBrushStyleSettings = Grid.Model[ RowIndex, ColIndex ].CellValue as SolidBrushStyleSettings;
         if (solidBrushStyleSettings != null)
         {
           solidBrushStyleSettings.Color = args.Color;
           TextBox.Text = solidBrushStyleSettings.ToString();
           TextBox.SelectionStart = 0;
           TextBox.SelectionLength = 0;
           TextBox.Modified = true;
           TextBox.Focus();

           // The cell is repainted and the change is confirmed right after the pick, without
           // waiting for the user to leave the cell.
           Grid.InvalidateRange(GridRangeInfo.Cell(RowIndex, ColIndex));
           NotifyCurrentCellChanged();
           CurrentCell.ConfirmChanges( true );
         }
       }
     }

     protected override Color  GetColor(int rowIndex, int colIndex, GridStyleInfo style)
     {
       SolidBrushStyleSettings solidBrushStyleSettings = Grid.Model[ rowIndex, colIndex ].CellValue as SolidBrushStyleSettings;
       if( solidBrushStyleSettings != null)
         return solidBrushStyleSettings.Color;

       // Cells that hold no SolidBrushStyleSettings report Color.Empty.
       return Color.Empty;
     }
  
  }
}
