using System;
using System.IO;
using System.Linq;

using Mivotor.Common.Forms;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// A PDF document shown on a form through a temp copy. (The browser here has no engine, so
	/// the texts it is given cannot be read back; the temp copies can.)
	/// </summary>
	public class CustomPdfViewerTests
	{
		/// <summary>
		/// The temp PDFs holding the given content (other test runs may share the temp folder).
		/// </summary>
		private static string[] TempPdfs(string content)
		{
			return Directory.GetFiles(Path.GetTempPath(), "*.pdf").Where(path => File.ReadAllText(path) == content).ToArray();
		}

		[Fact]
		public void FileIsShownFromANewTempCopyOnlyWhenItExistsAndThePathChanges()
		{
			string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-source.pdf");
			string content = "%PDF-1.4 " + Guid.NewGuid();
			string[] before;
			string[] copies;
			using (CustomPdfViewer viewer = new CustomPdfViewer())
			{
				viewer.FilePath = source;

				File.WriteAllText(source, content);
				before = TempPdfs(content);
				viewer.FilePath = source + "#page=2";
				copies = TempPdfs(content).Except(before).ToArray();
				viewer.FilePath = source.ToUpperInvariant() + "#PAGE=2";
				Assert.Equal(copies, TempPdfs(content).Except(before));
			}
			Assert.Single(copies);
						File.Delete(copies[0]);
			File.Delete(source);
		}
	}
}
