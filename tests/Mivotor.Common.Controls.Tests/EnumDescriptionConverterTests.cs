using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;

using Mivotor.Common.Utilities;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Own helper rules: enum descriptions, event raising and the resource classes.
	/// </summary>
	public class EnumDescriptionConverterTests
	{
		[Fact]
		public void ShowsEnumByResourceDescriptionAndParsesItBack()
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(PageOrientation));
			Assert.IsType<EnumDescriptionConverter>(converter);
			string text = converter.ConvertToString(PageOrientation.Portrait);
			Assert.False(string.IsNullOrEmpty(text));
			Assert.Equal(PageOrientation.Portrait, converter.ConvertFromString(text));
			Assert.NotEqual(text, converter.ConvertToString(PageOrientation.Landscape));

			Assert.Equal("UnknownEnumValue", converter.ConvertToString(PageOrientation.UnknownEnumValue));
			Assert.Equal(PageOrientation.UnknownEnumValue, converter.ConvertFromString("UnknownEnumValue"));
		}

		[Fact]
		public void FiresToEachSubscriberAndToleratesNone()
		{
			EventsHelper.Fire((EventHandler)null, this, EventArgs.Empty);
			EventsHelper.Fire<EventArgs>(null, this, EventArgs.Empty);

			object seenSender = null;
			EventArgs seenArgs = null;
			EventHandler handler = (sender, e) => { seenSender = sender; seenArgs = e; };
			EventsHelper.Fire(handler, this, EventArgs.Empty);
			Assert.Same(this, seenSender);
			Assert.Same(EventArgs.Empty, seenArgs);

			int calls = 0;
			EventHandler<EventArgs> generic = (sender, e) => calls++;
			generic += (sender, e) => calls++;
			EventsHelper.Fire(generic, this, EventArgs.Empty);
			Assert.Equal(2, calls);
		}

		[Theory]
		[InlineData("Mivotor.Common.Controls.Properties.Resources", "AllOption")]
		[InlineData("Mivotor.Common.Controls.PlotControls.ColorNameResources", null)]
		[InlineData("Mivotor.Common.Controls.SpreadsheetControl.SpreadsheetControlResources", "Landscape")]
		public void EachResourceClassResolvesAString(string className, string name)
		{
			Type type = typeof(CheckedComboBox).Assembly.GetType(className, true);
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo property = name != null
				? type.GetProperty(name, flags)
				: type.GetProperties(flags).First(p => p.PropertyType == typeof(string));
			string text = (string)property.GetValue(null, null);
			Assert.False(string.IsNullOrEmpty(text));
			ResourceManager manager = (ResourceManager)type.GetProperty("ResourceManager", flags).GetValue(null, null);
			Assert.Equal(text, manager.GetString(property.Name));
		}
	}
}
