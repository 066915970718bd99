using System.ComponentModel.Design;
using System.Windows.Forms;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Stands in for a serialized child control whose type cannot be found. It takes the standard control
	/// properties, keeps everything else it was read with and writes it back unchanged.
	/// </summary>
	public class UnknownControl : Control, IControlCmSerializable, ICmExtensibleDataObject
	{
		private IDesignerHost m_DesignerHost;
		private CmExtensionDataObject m_ExtensionData;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public UnknownControl()
		{
			this.Text = Mivotor.Common.Controls.Properties.Resources.UnknownControl;
		}

		string IControlCmSerializable.SerializationId
		{
			get { return "UnknownControl"; }
		}

		IDesignerHost IHostableControl.DesignerHost
		{
			get { return m_DesignerHost; }
			set { m_DesignerHost = value; }
		}

		CmExtensionDataObject ICmExtensibleDataObject.ExtensionData
		{
			get { return m_ExtensionData; }
			set { m_ExtensionData = value; }
		}

		void ICmSerializable.ReadFrom( ICmSerializationSource source )
		{
			ControlSerializationHelper.ReadStandardControlProperties( this, source );
		}

		void ICmSerializable.WriteTo( ICmSerializationTarget target )
		{
			ControlSerializationHelper.WriteStandardControlProperties( this, target );
		}
	}
}
