/*
 * Tests helpers that give forms the product look. ChromeleonColors.Apply changes the process-wide
 * Office2007Colors and Office12ColorTable colours, and FormBackgroundPanel makes panels
 * transparent. Also covered are ListBoxAdv's selection painting, SeparatorLine drawing and
 * mnemonic, AutoSelectNumericUpDownExt selecting its text on entry, and CustomToolTip reactivating
 * on hover. The nested subclasses only expose protected members (OnDrawItem, ProcessMnemonic,
 * OnEnter, OnMouseEnter) so the tests can call them without real input.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Give forms the product look (theme, background panel, list box, separator line,
	/// select-all numeric box, re-showing tooltip).
	/// </summary>
	public class ChromeleonColorsTests
	{
		private class DrawnListBox : ListBoxAdv
		{
			/// <summary>
			/// Draws the item at index as selected into a white 100 x 20 bitmap so pixel colours
			/// can be checked.
			/// </summary>
			public Bitmap DrawSelectedItem(int index)
			{
				Bitmap bitmap = new Bitmap(100, 20);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
					OnDrawItem(new DrawItemEventArgs(graphics, Font, new Rectangle(0, 0, 100, 20), index, DrawItemState.Selected));
				}
				return bitmap;
			}
		}

		private class MnemonicLine : SeparatorLine
		{
			public bool Press(char key)
			{
				return ProcessMnemonic(key);
			}
		}

		private class EnteredNumeric : AutoSelectNumericUpDownExt
		{
			public void Enter()
			{
				OnEnter(EventArgs.Empty);
			}
		}

		private class HoveredButton : Button
		{
			public void Hover()
			{
				OnMouseEnter(EventArgs.Empty);
			}
		}

		[Fact]
		public void ApplyMakesTheCustomisedManagedThemeTheDefault()
		{
			using (Form form = new Form())
			{
				try
				{
					// Apply makes the Managed colour table the default and overwrites several of
					// its colours.
					ChromeleonColors.Apply(form);
					Office2007Colors colors = Office2007Colors.Default;
					Assert.Same(Office2007Colors.GetColorTable(Office2007Theme.Managed), colors);
					Assert.Equal(Color.FromArgb(214, 208, 203).ToArgb(), colors.MenuItemBorderColor.ToArgb());
					Assert.Equal(colors.GroupBarItemColorDark, colors.GroupBarHeaderColorDark);
					Assert.Equal(Color.FromArgb(59, 165, 255).ToArgb(), colors.ButtonPressedBottomColor.ToArgb());
					Assert.Equal(Color.FromArgb(184, 177, 169).ToArgb(), colors.UpDownBorderNormalColor.ToArgb());

					// The Office12ColorTable managed table is a private static field, read by
					// reflection to check that its colours were changed too.
					FieldInfo managed = typeof(Office12ColorTable).GetField("m_managedColors", BindingFlags.Static | BindingFlags.NonPublic);
					Office12ColorTable office12 = (Office12ColorTable)managed.GetValue(null);
					Assert.Equal(Color.FromArgb(8, 105, 181).ToArgb(), office12.MenuButtonPressed.ToArgb());
					Assert.Equal(Color.MidnightBlue, office12.RibbonTabText);
				}
				finally
				{
					// The theme is process-wide; the other tests draw with the stand-in's first default.
					Office2007Colors.DefaultTheme = Office2007Theme.Blue;
				}
			}
		}

		[Fact]
		public void OnlyPanelsAndUserControlsBecomeTransparent()
		{
			using (Form form = new Form())
			{
				// Panels and user controls at every depth, including a panel inside a user
				// control, are made transparent, as is the background panel; the text box, button
				// and form keep red.
				Panel outer = new Panel { BackColor = Color.Red };
				UserControl user = new UserControl { BackColor = Color.Red };
				Panel inner = new Panel { BackColor = Color.Red };
				TextBox text = new TextBox { BackColor = Color.Red };
				Button button = new Button { BackColor = Color.Red };
				FormBackgroundPanel background = new FormBackgroundPanel();
				inner.Controls.Add(text);
				user.Controls.Add(inner);
				outer.Controls.Add(user);
				form.Controls.AddRange(new Control[] { outer, button, background });
				form.BackColor = Color.Red;

				FormBackgroundPanel.SetControlsRecursivelyTransparent(form);
				Assert.All(new Control[] { outer, user, inner, background }, control => Assert.Equal(Color.Transparent, control.BackColor));
				Assert.All(new Control[] { text, button, form }, control => Assert.Equal(Color.Red, control.BackColor));
			}
		}

		[Fact]
		public void ListBoxDrawsOfficeSelectionAndSeparatorLineFollowsItsText()
		{
			using (DrawnListBox list = new DrawnListBox())
			{
				list.Items.Add("First");
				// The draw mode setter is ignored; read through the ListBox type it stays
				// OwnerDrawFixed.
				list.DrawMode = DrawMode.Normal;
				Assert.Equal(DrawMode.OwnerDrawFixed, ((ListBox)list).DrawMode);
				using (Bitmap bitmap = list.DrawSelectedItem(0))
				{
					// The top pixel row at x = 5 is the selection's border colour; with
					// VisualStyle.Office2003 it is SystemColors.Highlight instead.
					Assert.Equal(Color.FromArgb(200, 177, 128).ToArgb(), bitmap.GetPixel(5, 0).ToArgb());
				}
				list.Style = VisualStyle.Office2003;
				using (Bitmap bitmap = list.DrawSelectedItem(0))
				{
					Assert.Equal(SystemColors.Highlight.ToArgb(), bitmap.GetPixel(5, 0).ToArgb());
				}
			}

			using (Form form = new Form())
			{
				MnemonicLine line = new MnemonicLine { Text = "&General", Size = new Size(200, 20), LineColor = Color.Blue, TabIndex = 0 };
				TextBox next = new TextBox { Location = new Point(0, 30), TabIndex = 1 };
				form.Controls.AddRange(new Control[] { line, next });
				form.Show();
				Application.DoEvents();
				using (Bitmap bitmap = new Bitmap(line.Width, line.Height))
				{
					line.DrawToBitmap(bitmap, new Rectangle(Point.Empty, line.Size));
					// With short text the line is drawn across to x = 190 at mid-height.
					Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(190, 9).ToArgb());
				}
				line.Text = new string('W', 60);
				using (Bitmap bitmap = new Bitmap(line.Width, line.Height))
				{
					line.DrawToBitmap(bitmap, new Rectangle(Point.Empty, line.Size));
					// Sixty W's reach x = 190, so the line colour is absent there.
					Assert.NotEqual(Color.Blue.ToArgb(), bitmap.GetPixel(190, 9).ToArgb());
				}

				line.Text = "&General";
				// Mnemonics are ignored until UseMnemonic is set. After that only the marked
				// letter matches, a lowercase key matching the capital G, and focus moves to the
				// next control in tab order.
				Assert.False(line.Press('g'));
				line.UseMnemonic = true;
				Assert.False(line.Press('x'));
				Assert.True(line.Press('g'));
				Assert.True(next.Focused);
			}
		}

		[Fact]
		public void NumericBoxSelectsAllOnEntryAndToolTipResetsOnlyWithCaption()
		{
			using (Form form = new Form())
			{
				EnteredNumeric numeric = new EnteredNumeric { Maximum = 1000, Value = 123 };
				HoveredButton hinted = new HoveredButton();
				HoveredButton plain = new HoveredButton();
				form.Controls.AddRange(new Control[] { numeric, hinted, plain });
				form.Show();
				Application.DoEvents();

				TextBox edit = numeric.Controls.OfType<TextBox>().Single();
				// The caret is put at the start first, so the check shows that entering selects
				// all of 123.
				edit.Select(0, 0);
				numeric.Enter();
				Assert.Equal(0, edit.SelectionStart);
				Assert.Equal("123".Length, edit.SelectionLength);

				using (CustomToolTip tip = new CustomToolTip())
				{
					tip.SetToolTip(hinted, "Hint");
					tip.SetToolTip(plain, "Hint");
					// An empty caption for the plain button leaves it without a caption, while
					// hinted keeps Hint.
					tip.SetToolTip(plain, string.Empty);
					Assert.Equal("Hint", tip.GetToolTip(hinted));

					// Hovering a control without a caption leaves the inactive tip inactive;
					// hovering one with a caption activates it again.
					tip.Active = false;
					plain.Hover();
					Assert.False(tip.Active);
					hinted.Hover();
					Assert.True(tip.Active);
				}
			}
		}
	}
}
