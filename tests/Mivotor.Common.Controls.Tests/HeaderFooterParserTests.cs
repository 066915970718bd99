/*
 * Checks the header and footer code helpers. &L, &C and &R start the left, centre and right
 * sections, a section that is missing reads as empty, and merging leaves out empty sections.
 * FormatFrom puts the quoted font name, &B for bold and a two-digit size before the text, and
 * ReadFontAndText parses those codes back even when they appear in another order.
 */
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Controls;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The header and footer codes the page setup reads and writes.
	/// </summary>
	public class HeaderFooterParserTests
	{
		[Fact]
		public void SplitsMergesAndFormatsSections()
		{
			Assert.Equal("ab", HeaderFooterParser.ReadHeaderFooter(HorizontalAlignment.Left, "&Lab&Ccd"));
			Assert.Equal("cd", HeaderFooterParser.ReadHeaderFooter(HorizontalAlignment.Center, "&Lab&Ccd"));
			Assert.Equal(string.Empty, HeaderFooterParser.ReadHeaderFooter(HorizontalAlignment.Right, "&Lab&Ccd"));
			// The empty centre gets no &C, so only the left and right sections appear.
			Assert.Equal("&La&Rc", HeaderFooterParser.MergeToHeaderFooter("a", "", "c"));

			using (Font font = new Font("Arial", 9, FontStyle.Bold))
			{
				string formatted = HeaderFooterParser.FormatFrom("Report", font);
				Assert.Equal("&\"" + font.Name + "\"&B&09Report", formatted);

				Font read;
				string text;
				HeaderFooterParser.ReadFontAndText(formatted, out read, out text);
				Assert.Equal("Report", text);
				Assert.Equal(9, read.Size);
				Assert.True(read.Bold);

				HeaderFooterParser.ReadFontAndText("&B&I&\"" + font.Name + "\"x", out read, out text);
				Assert.Equal("x", text);
				Assert.True(read.Italic);
			}
		}
	}
}
