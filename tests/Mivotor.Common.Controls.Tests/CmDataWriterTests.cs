using System;
using System.Collections.Generic;
using System.Xml;

using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.Serialization;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Own helper rules: the Cm serialization (contracts, conditions, lists, enum adapters, missing values,
	/// unknown content kept, legacy CM6 cell formats).
	/// </summary>
	public class CmDataWriterTests
	{
		[CmDataContract]
		public class Sample : ICmExtensibleDataObject
		{
			[CmDataMember( MemberName = "Name" )]
			public string Name;

			[CmDataMember( MemberName = "Secret", Condition = "Clipboard" )]
			public int Secret;

			[CmDataMember( MemberName = "Tags" )]
			public List<string> Tags = new List<string>();

			[CmDataMember( MemberName = "Day" )]
			public EnumSerializationAdapter<DayOfWeek> Day;

			public CmExtensionDataObject ExtensionData { get; set; }
		}

		private static XmlDocument Write( Sample sample, bool clipboard )
		{
			CmDataWriter writer = new CmDataWriter();
			if (clipboard)
			{
				writer.Target.Conditions.DefineValue( "Clipboard", true );
			}
			writer.Target.WriteObject( "Sample", sample );
			return writer.XmlDocument;
		}

		private static Sample Read( XmlDocument document, bool clipboard )
		{
			CmDataReader reader = new CmDataReader( document, new[] { typeof( Sample ) } );
			if (clipboard)
			{
				reader.Source.Conditions.DefineValue( "Clipboard", true );
			}
			return reader.Source.ReadKnownObject<Sample>( "Sample", true );
		}

		[Fact]
		public void WritesAndReadsContractWithConditionListAndEnumAdapter()
		{
			Sample sample = new Sample
			{
				Name = "Peak",
				Secret = 42,
				Tags = new List<string> { "a", "b" },
				Day = new EnumSerializationAdapter<DayOfWeek>( DayOfWeek.Friday )
			};

			Sample copy = Read( Write( sample, true ), true );
			Assert.Equal( "Peak", copy.Name );
			Assert.Equal( 42, copy.Secret );
			Assert.Equal( new[] { "a", "b" }, copy.Tags );
			Assert.Equal( DayOfWeek.Friday, copy.Day.Value );

			XmlDocument withoutCondition = Write( sample, false );
			Assert.DoesNotContain( "Secret", withoutCondition.OuterXml );
			Assert.Equal( 0, Read( Write( sample, true ), false ).Secret );
		}

		[Fact]
		public void MissingValueIsFalseOrThrowsAndUnknownContentIsKept()
		{
			XmlDocument document = Write( new Sample { Name = "Peak" }, false );
			CmDataReader reader = new CmDataReader( document, new[] { typeof( Sample ) } );
			string text;
			Assert.False( reader.Source.ReadString( "Nothing", out text, false ) );
			Assert.Throws<MissingSerializationValueException>( () => reader.Source.ReadString( "Nothing", out text, true ) );
			Assert.Null( reader.Source.ReadKnownObject<Sample>( "Nothing", false ) );

			XmlElement extra = document.CreateElement( "FutureSetting" );
			extra.InnerText = "kept";
			document.DocumentElement.AppendChild( extra );
			Sample read = Read( document, false );
			Assert.Equal( "Peak", read.Name );
			Assert.NotNull( read.ExtensionData );
			Assert.Contains( "<FutureSetting>kept</FutureSetting>", Write( read, false ).OuterXml );
		}

		[Fact]
		public void ReadsLegacyCm6CellFormat()
		{
			XmlDocument legacy = new XmlDocument();
			legacy.LoadXml( "<Format Pattern=\"1\" ForegroundColor=\"255\" Left=\"2\" FontName=\"Arial\"><Bold>1</Bold></Format>" );
			CellAttributes attributes = new CellAttributes();
			attributes.ReadXml( legacy.DocumentElement );

			CmDataWriter writer = new CmDataWriter();
			writer.Target.WriteObject( "Cell", attributes );
			string xml = writer.XmlDocument.OuterXml;
			Assert.Contains( "<Pattern>1</Pattern>", xml );
			Assert.Contains( "<ForegroundColor>255</ForegroundColor>", xml );
			Assert.Contains( "<BorderLeft>2</BorderLeft>", xml );
			Assert.Contains( "<FontName>Arial</FontName>", xml );
			Assert.Contains( "<FontBold>true</FontBold>", xml );
		}
	}
}
