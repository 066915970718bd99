namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// An object that keeps the data a read did not understand, so that it is written again.
	/// </summary>
	public interface ICmExtensibleDataObject
	{
		/// <summary>
		/// Gets or sets the data kept from the last read.
		/// </summary>
		CmExtensionDataObject ExtensionData { get; set; }
	}
}
