/*
 * Presents selected CustomWebBrowser settings in a property grid. Getters read the wrapped browser
 * directly, and each setter forwards through the same-named descriptor in the inherited
 * PropertyCollection to the inherited Control. Unlike the other filters, it declares no ReadFrom
 * or WriteTo of its own. It also hides several inherited control properties from the grid.
 */
using System.Windows.Forms;
using Mivotor.Common.Globalization;
using Mivotor.Common.Serialization;
using System.ComponentModel;
using System.Drawing;

namespace Mivotor.Common.Forms
{
    [TypeConverter( typeof( PropertiesDeluxeTypeConverter ) )]
    [GlobalizedType( BaseName = "Mivotor.Common.Controls.Properties.Resources" ), CmDataContract()]
    public class WebbrowserPropertyFilter : ControlPropertyFilter
    {
        #region Constructors
        /// <summary>
        /// Holds the same browser the base class received; the WebBrowser property keeps it in step
        /// with Control.
        /// </summary>
        private CustomWebBrowser m_WebBrowser;
        public WebbrowserPropertyFilter( CustomWebBrowser webBrowser )
            : base( webBrowser )
        {
            m_WebBrowser = webBrowser;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Creates an empty CustomWebBrowser on first access when none was supplied, and assigns it
        /// to Control so setters and getters address one instance.
        /// </summary>
        protected CustomWebBrowser WebBrowser
        {
            get
            {
                if ( m_WebBrowser == null )
                {
                    m_WebBrowser = new CustomWebBrowser();
                    Control = m_WebBrowser;
                }
                return m_WebBrowser;
            }
            set
            {
                m_WebBrowser = value;
                Control = m_WebBrowser;
            }
        }

        /// <summary>
        /// Gets/sets the AllowNavigation(allows user to navigate to a hyperlink) of the browser
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "AllowNavigationDisplayName",
                   DescriptionId = "AllowNavigationDescription",
                   CategoryId = "BehaviorCategory" )]
        public virtual bool AllowNavigation
        {
            get { return WebBrowser.AllowNavigation; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "AllowNavigation", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the URI of the webpage loaded by the browser
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "StartUrlDisplayName",
                   DescriptionId = "StartUrlDescription",
                   CategoryId = "BehaviorCategory" )]
        public virtual string UriOriginalString
        {
            get
            {
                return WebBrowser.UriOriginalString;
            }
            set
            {
                // The string is passed through as given; the filter does no URI parsing or
                // checking of its own.
                PropertyDescriptor descProp = PropertyCollection.Find( "UriOriginalString", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }


        /// <summary>
        /// Gets/sets whether the ScrollBarsEnabled(enables scrollbars if required) of the browser
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "ScrollBarsEnabledName",
                   DescriptionId = "ScrollBarsEnabledDescription",
                   CategoryId = "BehaviorCategory" )]
        public virtual bool ScrollBarsEnabled
        {
            get { return WebBrowser.ScrollBarsEnabled; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "ScrollBarsEnabled", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// These overrides are auto-properties: they hide the inherited settings from the grid and
        /// keep their own values, so assigning them through this filter does not reach the browser
        /// control.
        /// </summary>
        [Browsable( false )]
        public override bool TabStop { get; set; }
        [Browsable( false )]
        public override int TabIndex { get; set; }
        [Browsable( false )]
        public override Color BackColor { get; set; }
        [Browsable( false )]
        public override Image BackgroundImage { get; set; }
        [Browsable( false )]
        public override ImageLayout BackgroundImageLayout { get; set; }
            
        #endregion
    }
}
