/*
 * Tests for enum pickers that list values by description: a combo box, a flags combo with tick
 * boxes, a radio-button panel keyed by Tag, and a grid cell model. Fruit supplies one member
 * marked not browsable and one named UnknownEnumValue, and both are expected to stay out of the
 * lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Utilities;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Picking enum values by their description (combo, flags combo, radio panel, grid cell).
	/// </summary>
	public class EnumComboBoxTests
	{
		/// <summary>
		/// Hidden is left out of the list because it is not browsable. UnknownEnumValue is left out
		/// by its name.
		/// </summary>
		public enum Fruit
		{
			Apple,
			[Browsable(false)]
			Hidden,
			Pear,
			UnknownEnumValue
		}

		[Fact]
		public void ListsEnumValuesAndSelectsByValue()
		{
			EnumComboBox box = new EnumComboBox { EnumType = typeof(DayOfWeek) };
			Assert.Equal(7, box.Items.Count);
			// Before any selection, both combo variants report null.
			Assert.Null(box.SelectedEnumValue);
			Assert.Null(new EnumComboBoxAdv { EnumType = typeof(DayOfWeek) }.SelectedEnumValue);
			box.SelectedEnumValue = DayOfWeek.Friday;
			Assert.Equal("Friday", box.SelectedItem);
			Assert.Equal(DayOfWeek.Friday, box.SelectedEnumValue);
		}

		[Fact]
		public void HidesUnbrowsableAndUnknownMembersAndKeepsSelectionForUnlistedValue()
		{
			EnumComboBox box = new EnumComboBox { EnumType = typeof(Fruit) };
			Assert.Equal(new object[] { "Apple", "Pear" }, box.Items.Cast<object>().ToArray());
			box.SelectedEnumValue = Fruit.Pear;
			// Hidden is not listed, so setting it leaves the selection on Pear.
			box.SelectedEnumValue = Fruit.Hidden;
			Assert.Equal(Fruit.Pear, box.SelectedEnumValue);
		}

		[Fact]
		public void FlaggedComboTicksBitsAndCombinesThem()
		{
			FlaggedEnumComboBox box = new FlaggedEnumComboBox { EnumType = typeof(AnchorStyles) };
			box.SelectedEnumValue = AnchorStyles.Top | AnchorStyles.Left;
			// None has value 0, so it counts as ticked for this non-zero value.
			Assert.True(box.GetItemChecked(box.Items.IndexOf("None")));
			Assert.True(box.GetItemChecked(box.Items.IndexOf("Top")));
			Assert.False(box.GetItemChecked(box.Items.IndexOf("Bottom")));

			// Ticking Right adds its bit to the combined value.
			box.SetItemChecked(box.Items.IndexOf("Right"), true);
			Assert.Equal(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, box.SelectedEnumValue);

			// DayOfWeek has no FlagsAttribute, so the flags combo lists nothing and reports null.
			FlaggedEnumComboBox plain = new FlaggedEnumComboBox { EnumType = typeof(DayOfWeek) };
			Assert.Equal(0, plain.Items.Count);
			Assert.Null(plain.SelectedEnumValue);
		}

		[Fact]
		public void RadioPanelChecksButtonByTagAndIgnoresNull()
		{
			// The panel finds radio buttons by their Tag, including pear inside a nested panel.
			EnumRadioButtonAdvPanel panel = new EnumRadioButtonAdvPanel();
			RadioButtonAdv apple = new RadioButtonAdv { Tag = Fruit.Apple };
			RadioButtonAdv pear = new RadioButtonAdv { Tag = Fruit.Pear };
			Panel inner = new Panel();
			panel.Controls.Add(apple);
			panel.Controls.Add(inner);
			inner.Controls.Add(pear);
			int changes = 0;
			panel.RadioButtonCheckedChanged += (sender, e) => changes++;

			panel.CheckedTagValue = Fruit.Pear;
			Assert.True(pear.Checked);
			Assert.Equal(Fruit.Pear, panel.CheckedTagValue);
			Assert.True(changes > 0);

			// Null is ignored, and Pear stays checked.
			panel.CheckedTagValue = null;
			Assert.Equal(Fruit.Pear, panel.CheckedTagValue);

			// A button added later inside a new panel still raises RadioButtonCheckedChanged.
			Panel late = new Panel();
			RadioButtonAdv added = new RadioButtonAdv { Tag = Fruit.Apple };
			late.Controls.Add(added);
			panel.Controls.Add(late);
			changes = 0;
			added.Checked = true;
			Assert.True(changes > 0);
		}

		[Fact]
		public void GridCellShowsProductEnumByItsResourceDescription()
		{
			GridGroupingControl grid = new GridGroupingControl();
			EnumCellTypeModel model = new EnumCellTypeModel(grid.TableModel);
			grid.TableModel.CellModels.Add("Enum", model);
			// The cell shows PageOrder.TopToBottom as the description text "Top to bottom".
			Assert.Equal("Top to bottom", model.GetFormattedText(new GridStyleInfo(), PageOrder.TopToBottom, 0));
		}
	}
}
