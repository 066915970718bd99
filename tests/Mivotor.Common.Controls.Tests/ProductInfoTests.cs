/*
 * Pins the product version, its string form, the short name and the data-layer version, and shows
 * that each read of Version gives a distinct Version object.
 */
using System;

using Brimerel.Chromeleon;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The product identity.
	/// </summary>
	public class ProductInfoTests
	{
		[Fact]
		public void ShowsVersionNamesAndDataLayerVersion()
		{
			Assert.Equal(new Version(7, 2, 5, 9678), ProductInfo.Version);
			Assert.Equal("7.2.5.9678", ProductInfo.VersionString);
			Assert.Equal("Chromeleon 7.2 SR5", ProductInfo.ShortName);
			Assert.Equal(new Version(7, 2, 5, 14), ProductInfo.DataLayerVersion);
			Assert.NotSame(ProductInfo.Version, ProductInfo.Version);
		}
	}
}
