using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Represents a custom <b>PictureBox</b> control.
	/// It is a wrapper of class <c>System.Windows.Forms.PictureBox</c>.
	/// </summary>
	/// <remarks>
	/// Besides the features provided by the class <c>System.Windows.Forms.PictureBox</c>, this class also provides
	/// the support of serialization and deserialization of its instances.
	/// </remarks>
	[CmDataContract]
	public class CustomPictureBox : System.Windows.Forms.PictureBox, IControlCmSerializable
	{
		/// <summary>
		/// Initializes a new instance of the CustomPictureBox class.
		/// </summary>
		public CustomPictureBox()
		{
			// The designer host wrapper is created after InitializeComponent, and the
			// serializable-control accessors depend on it.
			InitializeComponent();
			m_DesignerHost = new DesignerHostWrapper( this );
		}

		#region IControlCmSerializable implementation		

		[CmDataMember( MemberName = "Controls", SerializeUnknownTypeAs = typeof( UnknownControl ) )]
		private List<IControlCmSerializable> SerializableControls
		{
			get { return ControlSerializationHelper.GetSerializableControls( this ); }
			set { ControlSerializationHelper.SetSerializableControls( this, value, m_DesignerHost.Host ); }
		}

		/// <summary>
		/// Subclasses override this to write their own serialization id while still using the same
		/// interface implementation.
		/// </summary>
		protected virtual string SerializationId
		{
			get { return ( "CustomPictureBox" ); }
		}

        string IControlCmSerializable.SerializationId
        {
            get { return SerializationId; }
        }

        /// <summary>
        /// Setting the host also passes it on to every serializable child, so nested controls share
        /// one designer host.
        /// </summary>
        protected virtual IDesignerHost DesignerHost
        {
            get
            {
                return m_DesignerHost.Host;
            }
            set
            {
                m_DesignerHost.Host = value;

                // Each serializable child is cast to IHostableControl; a child that does not
                // implement it throws here.
                foreach (IControlCmSerializable control in this.SerializableControls)
                {
                    ((IHostableControl)control).DesignerHost = value;
                }
            }
        }

        IDesignerHost IHostableControl.DesignerHost
        {
            get { return DesignerHost; }
            set { DesignerHost = value; }
        }

        /// <summary>
        /// Reads the object data from a serialization source.
        /// </summary>
        /// <param name="source">The source, that is prepared to read property data from the serialized representation
        /// of the current object.</param>
        protected virtual void ReadFrom( ICmSerializationSource source )
        {
            ControlSerializationHelper.ReadStandardControlProperties( this, source );
        }

        void ICmSerializable.ReadFrom( ICmSerializationSource source )
        {
            ReadFrom( source );
        }

        /// <summary>
        /// Writes the object data to a serialization target.
        /// </summary>
        /// <param name="target">The target, that is prepared to receive property data to build the serialized
        /// representation of the current object.</param>
        protected virtual void WriteTo( ICmSerializationTarget target )
        {
            ControlSerializationHelper.WriteStandardControlProperties( this, target );
        }

        void ICmSerializable.WriteTo( ICmSerializationTarget target )
        {
            WriteTo( target );
        }

        CmExtensionDataObject ICmExtensibleDataObject.ExtensionData
        {
            get { return m_ExtensionData; }
            set { m_ExtensionData = value; }
        }

        #endregion // IControlCmSerializable

        #region Implementation

        private DesignerHostWrapper m_DesignerHost;
        private CmExtensionDataObject m_ExtensionData;

        /// <summary>
        /// The field to indicate whether the instance to dispose is disposed before.
        /// </summary>
        protected bool m_Disposed;

        /// <summary>
        /// Disposes the components, then delegates the further work to the base class.
        /// </summary>
        /// <param name="disposing">Indicates whether the object references will be disposed. If true, object references
        /// will be disposed.</param>
        protected override void Dispose( bool disposing )
        {
            // Guards against a second dispose; the flag is set even when disposing is false, so a
            // finalizer pass prevents a later explicit dispose.
            if (!m_Disposed)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose( disposing );

                m_Disposed = true;
            }
        }

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Replace this function with Designer generated InitializeComponent code, if required.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion // Implementation
    }
}
