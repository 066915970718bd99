/*
 * Tests check a property filter over a Panel, the round trip of a picture box through the Cm
 * writer and reader, and a property filter over a split container. The panel filter must list only
 * a fixed set of browsable properties, with display names and categories. Its setters must write
 * through to the panel and, once the panel is sited, notify the site's change service. The
 * splitter filter must record the first splitter distance it is given and ignore a negative one.
 * It must also write orientation, fixed panel, splitter width and collapse state and read them
 * back into a fresh container.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Forms;
using Mivotor.Common.Serialization;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Designed-form controls stored and restored, and their designer properties filtered.
	/// </summary>
	public class PanelPropertyFilterTests
	{
		/// <summary>
		/// A designer's site, reduced to the change notifications the component model sends it.
		/// </summary>
		private class ChangeRecordingSite : ISite, IComponentChangeService
		{
			/// <summary>
			/// Name of the member passed to the most recent OnComponentChanged call; stays null
			/// until one arrives, so the assertion proves a notification happened.
			/// </summary>
			public string Changed;

			public IComponent Component { get { return null; } }
			public IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			/// <summary>
			/// Answers only IComponentChangeService, with itself, so anything that looks up the
			/// change service through the site reaches OnComponentChanged; every other service
			/// request gets null.
			/// </summary>
			public object GetService(Type serviceType) { return serviceType == typeof(IComponentChangeService) ? this : null; }

			/// <summary>
			/// The change events accept and discard handlers; the tests read only the Changed
			/// field.
			/// </summary>
			public event ComponentEventHandler ComponentAdded { add { } remove { } }
			public event ComponentEventHandler ComponentAdding { add { } remove { } }
			public event ComponentChangedEventHandler ComponentChanged { add { } remove { } }
			public event ComponentChangingEventHandler ComponentChanging { add { } remove { } }
			public event ComponentEventHandler ComponentRemoved { add { } remove { } }
			public event ComponentEventHandler ComponentRemoving { add { } remove { } }
			public event ComponentRenameEventHandler ComponentRename { add { } remove { } }
			/// <summary>
			/// Keeps just the member's name; the component and both values are ignored.
			/// </summary>
			public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue) { Changed = member.Name; }
			public void OnComponentChanging(object component, MemberDescriptor member) { }
		}

		[Fact]
		public void FilterShowsLocalizedPropertiesAndSetsThemThroughTheComponentModel()
		{
			Panel panel = new Panel();
			PanelPropertyFilter filter = new PanelPropertyFilter(panel);

			// The properties are asked for through the filter's type converter with a
			// Browsable(true) filter, so the names below are exactly the set a property grid would
			// show.
			PropertyDescriptorCollection shown = TypeDescriptor.GetConverter(filter)
				.GetProperties(null, filter, new Attribute[] { BrowsableAttribute.Yes });
			string[] names = new string[shown.Count];
			for (int i = 0; i < shown.Count; i++)
				names[i] = shown[i].Name;
			// Sorted so that only the set of names is compared, not the order the collection
			// returns them in.
			Array.Sort(names);
			Assert.Equal(new[] { "AutoScroll", "AutoScrollMinSize", "BackColor", "BackgroundImage", "BackgroundImageLayout", "BorderStyle", "TabIndex", "TabStop" }, names);
			Assert.Equal("Border Style", shown["BorderStyle"].DisplayName);
			Assert.Equal("Behavior", shown["TabStop"].Category);

			// A second panel with a site: setting BackColor through a new filter must change the
			// panel and also reach the site's change service, which records "BackColor".
			Panel sited = new Panel();
			ChangeRecordingSite site = new ChangeRecordingSite();
			sited.Site = site;
			new PanelPropertyFilter(sited).BackColor = Color.Red;
			Assert.Equal(Color.Red, sited.BackColor);
			Assert.Equal("BackColor", site.Changed);

			// On the unsited panel the setters still write straight through, and BackColor reads
			// back through the filter.
			filter.BorderStyle = BorderStyle.Fixed3D;
			filter.BackColor = Color.Red;
			filter.TabIndex = 4;
			Assert.Equal(BorderStyle.Fixed3D, panel.BorderStyle);
			Assert.Equal(Color.Red, filter.BackColor);
			Assert.Equal(4, panel.TabIndex);
		}

		[Fact]
		public void PictureBoxIsWrittenAndReadBackWithItsChildren()
		{
			// The outer box carries a name and bounds that must survive, plus two children: a
			// nested CustomPictureBox and a Label.
			CustomPictureBox box = new CustomPictureBox { Name = "logo", Bounds = new Rectangle(10, 20, 120, 80) };
			box.Controls.Add(new CustomPictureBox { Name = "inner", Bounds = new Rectangle(5, 6, 30, 40) });
			box.Controls.Add(new Label());
			Assert.Equal("CustomPictureBox", ((IControlCmSerializable)box).SerializationId);

			CmDataWriter writer = new CmDataWriter();
			writer.Target.WriteObject("box", box);
			CustomPictureBox read = new CustomPictureBox();
			// The reader is given CustomPictureBox as its only type and reads into an empty box.
			new CmDataReader(writer.XmlDocument, new[] { typeof(CustomPictureBox) }).Source.ReadObject("box", read, true);

			Assert.Equal("logo", read.Name);
			Assert.Equal(new Rectangle(10, 20, 120, 80), read.Bounds);
			// Of the two children added before writing, exactly one is present after reading.
			Assert.Single(read.Controls.Cast<Control>());
		}

		[Fact]
		public void SplitterFilterKeepsTheFirstDistanceDropsImpossibleOnesAndStoresItsSettings()
		{
			CustomSplitContainer container = new CustomSplitContainer { Size = new Size(400, 200) };
			SplitterPropertyFilter filter = new SplitterPropertyFilter(container);
			// With no site the container does not report design mode.
			Assert.False(container.IsDesignMode());

			// Traced: 100, then 150, then -1. The container ends at 150, so the -1 is not applied,
			// while StoredSplitterDistance keeps the first value, 100.
			filter.SplitterDistance = 100;
			filter.SplitterDistance = 150;
			filter.SplitterDistance = -1;
			Assert.Equal(150, container.SplitterDistance);
			Assert.Equal(100, container.StoredSplitterDistance);

			filter.Orientation = Orientation.Horizontal;
			filter.FixedPanel = FixedPanel.Panel2;
			filter.SplitterWidth = 6;
			filter.Panel1Collapsed = true;
			CmDataWriter writer = new CmDataWriter();
			writer.Target.WriteObject("splitter", filter);
			CustomSplitContainer readContainer = new CustomSplitContainer { Size = new Size(400, 200) };
			// A null type list is passed here, and the settings are read into a new filter over a
			// fresh 400 by 200 container.
			new CmDataReader(writer.XmlDocument, null).Source.ReadObject("splitter", new SplitterPropertyFilter(readContainer), true);
			Assert.Equal(Orientation.Horizontal, readContainer.Orientation);
			Assert.Equal(FixedPanel.Panel2, readContainer.FixedPanel);
			Assert.Equal(6, readContainer.SplitterWidth);
			Assert.True(readContainer.Panel1Collapsed);
		}
	}
}
