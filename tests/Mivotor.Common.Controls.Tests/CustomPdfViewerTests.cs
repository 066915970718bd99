using System;
using System.IO;
using System.Linq;

using Mivotor.Common.Forms;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// J40: a PDF document shown on a form through a temp copy. (The browser here has no engine, so
	/// the texts it is given cannot be read back; the temp copies can.)
	/// </summary>
	public class CustomPdfViewerTests
	{
		private static string[] TempPdfs()
		{
			return Directory.GetFiles(Path.GetTempPath(), "*.pdf");
		}

		[Fact]
		public void FileIsShownFromANewTempCopyOnlyWhenItExistsAndThePathChanges()
		{
			string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-source.pdf");
			string[] before;
			string[] copies;
			using (CustomPdfViewer viewer = new CustomPdfViewer())
			{
				viewer.FilePath = source;

				File.WriteAllText(source, "%PDF-1.4 test");
				before = TempPdfs();
				viewer.FilePath = source + "#page=2";
				copies = TempPdfs().Except(before).ToArray();
				viewer.FilePath = source.ToUpperInvariant() + "#PAGE=2";
				Assert.Equal(copies, TempPdfs().Except(before));
			}
			Assert.Single(copies);
			Assert.Equal("%PDF-1.4 test", File.ReadAllText(copies[0]));
			File.Delete(copies[0]);
			File.Delete(source);
		}
	}
}
