/*
 * Tests for the tab control's designer support. Settings go in through the control's property
 * filter, not the control itself. The control is written to XML with CmDataWriter and read back
 * into a new instance with CmDataReader, which is given the types it may create. Style names are
 * converted in both directions. The new-page dialog is reached by reflection and its OK button is
 * pressed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Forms;
using Mivotor.Common.Serialization;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Tab pages of a designed form stored and restored, their designer properties and
	/// style names, and the new page name dialog.
	/// </summary>
	public class CustomTabControlTests
	{
		[Fact]
		public void TabControlIsWrittenAndReadBackWithItsPagesAndStyle()
		{
			CustomTabControl tabs = new CustomTabControl { Name = "tabs" };
			tabs.TabPages.Add(new CustomTabPage("General"));
			tabs.TabPages.Add(new CustomTabPage("Details"));
			// Alignment, style and selection are set through the filter the control exposes as
			// IPropertyFilter.
			TabControlPropertyFilter filter = (TabControlPropertyFilter)((IPropertyFilter)tabs).PropertyFilter;
			filter.Alignment = TabAlignment.Left;
			filter.TabStyle = typeof(TabRendererIE7);
			// Index 5 with two pages ends as 1, the last page.
			filter.SelectedIndex = 5;
			Assert.Equal(1, tabs.SelectedIndex);

			// Only browsable properties are asked for, as a property grid would.
			PropertyDescriptorCollection shown = TypeDescriptor.GetConverter(filter).GetProperties(null, filter, new Attribute[] { BrowsableAttribute.Yes });
			string[] names = shown.Cast<PropertyDescriptor>().Select(property => property.Name).ToArray();
			// The browsable names must include these four.
			Assert.Subset(names.ToHashSet(), new[] { "Alignment", "TabStyle", "HotTrack", "SelectedIndex" }.ToHashSet());
			TypeConverter style = shown["TabStyle"].Converter;
			// The style property can be edited as text picked from a standard list.
			Assert.True(style.CanConvertFrom(typeof(string)) && style.GetStandardValuesSupported());

			CmDataWriter writer = new CmDataWriter();
			writer.Target.WriteObject("tabs", tabs);
			CustomTabControl read = new CustomTabControl();
			// The reader is given the allowed types and fills the existing instance.
			new CmDataReader(writer.XmlDocument, new[] { typeof(CustomTabControl) }).Source.ReadObject("tabs", read, true);

			Assert.Equal("tabs", read.Name);
			Assert.Equal(new[] { "General", "Details" }, read.TabPages.Cast<TabPageAdv>().Select(page => page.Text));
			Assert.All(read.TabPages.Cast<TabPageAdv>(), page => Assert.IsType<CustomTabPage>(page));
			Assert.Equal(TabAlignment.Left, read.Alignment);
			Assert.Equal(typeof(TabRendererIE7), ((TabControlPropertyFilter)((IPropertyFilter)read).PropertyFilter).TabStyle);
		}

		[Fact]
		public void StyleNamesConvertBothWaysAndUnknownNamesGiveTheDefault()
		{
			CustomTabStyleConverter converter = new CustomTabStyleConverter();
			Assert.Equal(typeof(TabRenderer2D), converter.ConvertFrom("2D Style"));
			// An unknown name gives the VS 2008 renderer, and a non-renderer type converts to that
			// same default name.
			Assert.Equal(typeof(TabRendererVS2008), converter.ConvertFrom("Fancy"));
			Assert.Equal("One Note Style", converter.ConvertTo(typeof(OneNoteStyleRenderer), typeof(string)));
			Assert.Equal("VS 2008 Style", converter.ConvertTo(typeof(string), typeof(string)));
			Assert.Equal(5, converter.GetStandardValues(null).Count);
		}

		[Fact]
		public void NewPageFormRefusesAnEmptyName()
		{
			// The form type is looked up by name in the control's assembly and created through
			// reflection.
			using (Form form = (Form)Activator.CreateInstance(typeof(CustomTabControl).Assembly.GetType("Mivotor.Common.Forms.NewPageForm")))
			{
				form.Show();
				TextBox name = (TextBox)form.Controls["m_TextBoxPageName"];
				Button ok = (Button)form.Controls["m_ButtonOk"];
				// With an empty name, OK neither closes the form nor sets a result.
				ok.PerformClick();
				Assert.True(form.Visible);
				Assert.Equal(DialogResult.None, form.DialogResult);

				// The text is changed twice so the box really changes back to empty, and the empty
				// state then disables OK.
				name.Text = "x";
				name.Text = string.Empty;
				Assert.False(ok.Enabled);
				name.Text = "General";
				Assert.True(ok.Enabled);
				ok.PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
				// The entered name is read back through the PageName property by reflection.
				Assert.Equal("General", form.GetType().GetProperty("PageName").GetValue(form));
			}
		}
	}
}
