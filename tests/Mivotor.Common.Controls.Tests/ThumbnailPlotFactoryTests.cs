using System;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The thumbnail plot factory (its implementations live in assemblies absent here).
	/// </summary>
	public class ThumbnailPlotFactoryTests
	{
		[Fact]
		public void RejectsUnknownTypeAndFailsWithoutThePlotAssembly()
		{
			Assert.Throws<NotSupportedException>(() => ThumbnailPlotFactory.CreatePlot<object>((ThumbnailType)99));
			Assert.Throws<ArgumentNullException>(() => ThumbnailPlotFactory.CreatePlot<object>(ThumbnailType.ChromatogramThumbnail));
		}
	}
}
