/*
 * Checks that StringCollectionEditor shows Items one per line, each followed by a newline, and
 * that only OK writes the edited lines back. Setting Items to null keeps the current list
 * instance. Find searches for controls by name at every nesting level, and Single throws if a name
 * matches no control or more than one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Editing a list of strings one per line.
	/// </summary>
	public class StringCollectionEditorTests
	{
		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		[Fact]
		public void OkDropsBlankLinesAndCancelKeepsList()
		{
			string nl = Environment.NewLine;
			List<string> original = new List<string> { "a", "b" };
			using (StringCollectionEditor editor = new StringCollectionEditor { Items = original })
			{
				editor.Show();
				TextBox text = Find<TextBox>(editor, "m_TextList");
				Assert.Equal("a" + nl + "b" + nl, text.Text);
				editor.Items = null;
				Assert.Same(original, editor.Items);

				// OK drops the empty middle line, so the lines a, empty and c come back as a and
				// c.
				text.Text = "a" + nl + nl + "c";
				Find<Button>(editor, "m_Ok").PerformClick();
				Assert.Equal(DialogResult.OK, editor.DialogResult);
				Assert.Equal(new[] { "a", "c" }, editor.Items);
			}
			using (StringCollectionEditor editor = new StringCollectionEditor { Items = original })
			{
				editor.Show();
				Find<TextBox>(editor, "m_TextList").Text = "z";
				Find<Button>(editor, "m_Cancel").PerformClick();
				Assert.Equal(DialogResult.Cancel, editor.DialogResult);
				Assert.Same(original, editor.Items);
			}
		}
	}
}
