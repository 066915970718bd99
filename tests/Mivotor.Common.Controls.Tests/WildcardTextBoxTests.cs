/*
 * Checks that WildcardTextBox lists each wildcard as a menu item whose text is the pattern, a tab
 * and the description. It also checks that a picked pattern goes in at the inner text box's caret
 * and that an item disappears when its wildcard leaves WildcardList. The menu is read through
 * reflection, so renaming the private field breaks these tests.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Mivotor.Common.Utilities;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Wildcards picked from the button menu are inserted into the text.
	/// </summary>
	public class WildcardTextBoxTests
	{
		private class Wildcard : IWildcard
		{
			public string Pattern { get; set; }

			public string Description { get; set; }
		}

		private static Menu.MenuItemCollection MenuItems(WildcardTextBox box)
		{
			FieldInfo field = typeof(WildcardTextBox).GetField("m_ContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
			return ((ContextMenu)field.GetValue(box)).MenuItems;
		}

		[Fact]
		public void PickedWildcardIsInsertedAtTheCaretAndRemovedWildcardLeavesTheMenu()
		{
			WildcardTextBox box = new WildcardTextBox { Text = "ab" };
			box.WildcardList.Add(new Wildcard { Pattern = "{x}", Description = "X" });
			box.WildcardList.Add(new Wildcard { Pattern = "{y}", Description = "Y" });
			Assert.Equal(new[] { "{x} \t X", "{y} \t Y" }, MenuItems(box).Cast<MenuItem>().Select(item => item.Text));

			TextBox textBox = box.Controls[0].Controls.OfType<TextBox>().Single();
			textBox.SelectionStart = 1;
			MenuItems(box)[0].PerformClick();
			// A caret at 1 sits between a and b, which is where {x} goes.
			Assert.Equal("a{x}b", box.Text);
			Assert.Equal(5, textBox.SelectionStart);

			box.WildcardList.RemoveAt(0);
			Assert.Equal("{y}", MenuItems(box).Cast<MenuItem>().Single().Name);
			// The box does not keep the height it is given.
			box.Height = 100;
			Assert.True(box.Height < 100);
		}
	}
}
