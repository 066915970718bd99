/*
 * Wraps a CustomTabControl for property grid editing and Cm serialization, forwarding each setter
 * to the control through the same-named descriptor in the inherited PropertyCollection. The tab
 * renderer is exposed as a Type and edited through CustomTabStyleConverter, which maps a fixed set
 * of display names to renderer types and back. On save the style is written twice: under TabStyle
 * with a reduced name set that maps some renderers to the 3D name, and under TabStyleNew with the
 * full set. On load, TabStyleNew is preferred and TabStyle is the fallback. ReadFrom and WriteTo
 * also persist alignment, the tab panel back color and the border style.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Mivotor.Common.Globalization;
using System.Drawing;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
     [TypeConverter( typeof( PropertiesDeluxeTypeConverter ) )]
     [CLSCompliant( false )]
    [GlobalizedType( BaseName = "Mivotor.Common.Controls.Properties.Resources" ), CmDataContract()]
    public class TabControlPropertyFilter : ControlPropertyFilter, ICmSerializable
    {
        #region Constructors
        /// <summary>
        /// Holds the same instance the base class received; the TabControl property keeps it in
        /// step with Control.
        /// </summary>
        private CustomTabControl m_TabControl;
        public TabControlPropertyFilter( CustomTabControl tabControl )
            : base( tabControl )
        {
            m_TabControl = tabControl;
        }
        #endregion
        #region Serialization Ids
        /// <summary>
        /// Keys shared by ReadFrom and WriteTo; the two style keys hold the reduced and the full
        /// name sets respectively.
        /// </summary>
        private static readonly String m_AlignmentId = "Alignment";
        private static readonly String m_TabPanelBackColorId = "TabPanelBackColor";
        private static readonly String m_TabStyleId = "TabStyle";
        private static readonly string m_TabStyleNewId = "TabStyleNew";
        #endregion
        #region Properties

        /// <summary>
        /// Creates an empty CustomTabControl on first access when none was supplied, and assigns it
        /// to Control so setters and getters address the same control.
        /// </summary>
        protected CustomTabControl TabControl
        {
            get
            {
                if ( m_TabControl == null )
                {
                    m_TabControl = new CustomTabControl();
                    Control = m_TabControl;
                }
                return m_TabControl;
            }
            set
            {
                m_TabControl = value;
                Control = m_TabControl;
            }
        }

        /// <summary>
        /// Gets/sets the alignment of the tabstrip
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "AlignmentDisplayName",
                   DescriptionId = "AlignmentDescription",
                   CategoryId = "AppearanceCategory" )]
        public TabAlignment Alignment
        {
            get { return TabControl.Alignment; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "Alignment", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }
        /// <summary>
        /// Gets/Sets the tabPage backcolor
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "TabPanelBackColorDisplayName",
            DescriptionId = "TabPanelBackColorDescription",
            CategoryId = "AppearanceCategory" )]
        public Color TabPanelBackColor
        {
            get { return TabControl.TabPanelBackColor; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "TabPanelBackColor", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the Renderer of the tabstyle
        /// </summary>
        [TypeConverter( typeof( CustomTabStyleConverter ) )]
        [GlobalizedProperty( DisplayNameId = "TabStyleDisplayName",
                   DescriptionId = "TabStyleDescription",
                   CategoryId = "AppearanceCategory" )]
        public Type TabStyle
        {
            get
            {
            	return TabControl.TabStyle;
            }

            set
            {
                // The value is a renderer Type; the grid edits it as a name through
                // CustomTabStyleConverter, and the control receives the Type itself.
                PropertyDescriptor descProp = PropertyCollection.Find( "TabStyle", false );

                if( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the HotTrack of the tabstyle
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "HotTrackDisplayName",
                   DescriptionId = "HotTrackDescription",
                   CategoryId = "AppearanceCategory" )]
        public bool HotTrack
        {
            get { return TabControl.HotTrack; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "HotTrack", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }
    
        /// <summary>
        /// Gets/sets the ThemesEnabled of the tabstyle
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "ThemesEnabledDisplayName",
                   DescriptionId = "ThemesEnabledDescription",
                   CategoryId = "AppearanceCategory" )]
        public bool ThemesEnabled
        {
            get { return TabControl.ThemesEnabled; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "ThemesEnabled", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the index of the selected tab.
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "SelectedIndexDisplayName",
                  DescriptionId = "SelectedIndexDescription",
                  CategoryId = "AppearanceCategory" )]
         [CmDataMember()]
        public int SelectedIndex
        {
            get { return TabControl.SelectedIndex; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "SelectedIndex", false );

                if ( descProp != null )
                {
                    // Values at or above the page count are clamped to the last page, so 5 with
                    // three pages becomes 2; with no pages the result is -1. Values below zero are
                    // passed on unchanged.
                    int selectedIndex = value;
                    // Adjust the index value if it is above range
                    if ( TabControl.TabPages.Count <= selectedIndex )
                        selectedIndex = TabControl.TabPages.Count - 1;

                    descProp.SetValue( Control, selectedIndex );
                }
            }
        }

        /// <summary>
        /// Indicates the border style for the control.
        /// </summary>
        [DefaultValue( BorderStyle.Fixed3D )]
        [GlobalizedProperty( DisplayNameId = "BorderStyleDisplayName",
                   DescriptionId = "BorderStyleDescription",
                   CategoryId = "AppearanceCategory" )]
        public virtual BorderStyle BorderStyle
        {
            // Fixed3D is both the declared default here and the fallback that ReadFrom passes to
            // ControlSerializationHelper.
            get { return TabControl.BorderStyle; }
            set
            {
                PropertyDescriptor descProp = PropertyCollection.Find( "BorderStyle", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        #endregion
        #region ICmSerializable Members

        void ICmSerializable.ReadFrom( ICmSerializationSource source )
        {
            // Alignment is read as an enum name; Enum.Parse throws if it is not a TabAlignment
            // member, which stops the rest of the read.
            String alignmentString;
            source.ReadString( m_AlignmentId, out alignmentString, true );
            Alignment = ( TabAlignment ) Enum.Parse( typeof( TabAlignment ), alignmentString );
            String tabStyleString;
            //In the previous versions TabRenderer2D and TabRenderer3D had the same string 2D Style
            //From Synched version, support for OneNote and Internet Explorer 7 style is added; Hence modified the strings to 2D Style, 3D Style
            if ( !source.ReadString( m_TabStyleNewId, out tabStyleString, false ) )
                source.ReadString(m_TabStyleId, out tabStyleString, true);
            
            // A name not in the converter's table resolves to the VS 2008 renderer instead of
            // failing.
            CustomTabStyleConverter converter = new CustomTabStyleConverter();
            this.TabStyle = converter.ConvertFrom(tabStyleString) as Type;
            Color tabColor;
            // The back color is optional: it is applied only when the read reports success,
            // otherwise the control keeps its current color.
            if( source.ReadColor( m_TabPanelBackColorId, out tabColor, false) )
                TabPanelBackColor = tabColor;

            // Falls back to Fixed3D, matching the property's declared default.
            BorderStyle = ControlSerializationHelper.ReadBorderStyle( source, BorderStyle.Fixed3D );
        }

        void ICmSerializable.WriteTo( ICmSerializationTarget target )
        {
            target.WriteString( m_AlignmentId, Alignment.ToString() );
            CustomTabStyleConverter converter = new CustomTabStyleConverter();
            // For example, a TabRendererVS2008 style is written as "3D Style" here and as "VS 2008
            // Style" under TabStyleNew, so the older key holds only the 2D, 3D or One Note names.
            target.WriteString(m_TabStyleId, converter.ConvertTo70(TabStyle));
            target.WriteString( m_TabStyleNewId, converter.ConvertTo( TabStyle, typeof( string ) ).ToString() );
            target.WriteColor( m_TabPanelBackColorId, TabPanelBackColor );
            ControlSerializationHelper.WriteBorderStyle( BorderStyle, target );
        }
        #endregion
    }

    /// <summary>
    /// Converts type to string and string to Type. 
    /// </summary>
     [CLSCompliant( false )]
    public class CustomTabStyleConverter : Syncfusion.Windows.Forms.Tools.Design.TabStyleConverter
    {
        #region Fields
        /// <summary>
        /// These display names double as serialized values and as the grid's standard values, so
        /// renaming one makes previously saved styles resolve to the default.
        /// </summary>
        private static readonly string m_2DStyle = "2D Style";
        private static readonly string m_3DStyle = "3D Style";
        private static readonly string m_OneNoteStyle = "One Note Style";
        private static readonly string m_Explorer7Style = "Internet Explorer 7 Style";
        private static readonly string m_VS2008Style = "VS 2008 Style";
        /// <summary>
        /// Fallback for the reduced set written under the old key, while m_DefaultStyle is the
        /// fallback for the full set.
        /// </summary>
        private static readonly string m_70DefaultStyle = m_3DStyle;
        private static readonly string m_DefaultStyle = m_VS2008Style;
        /// <summary>
        /// Static, so one dictionary is shared by every converter instance; each constructor clears
        /// and refills it with the same five entries.
        /// </summary>
        private static Dictionary<string, Type> m_RendererDict;
        #endregion
        #region Constructor
        public CustomTabStyleConverter()
        {
            m_RendererDict = new Dictionary<string, Type>();
            FillDictionary();
        } 
        #endregion

        #region Methods
        private void FillDictionary()
        {
            m_RendererDict.Clear();
            m_RendererDict.Add( m_2DStyle, typeof( Syncfusion.Windows.Forms.Tools.TabRenderer2D ) );
            m_RendererDict.Add( m_3DStyle, typeof( Syncfusion.Windows.Forms.Tools.TabRenderer3D ) );
            m_RendererDict.Add( m_OneNoteStyle, typeof( Syncfusion.Windows.Forms.Tools.OneNoteStyleRenderer ) );
            m_RendererDict.Add( m_VS2008Style, typeof( Syncfusion.Windows.Forms.Tools.TabRendererVS2008 ) );
            m_RendererDict.Add( m_Explorer7Style, typeof( Syncfusion.Windows.Forms.Tools.TabRendererIE7 ) );
        }
       #endregion
        #region Overrides

        /// <summary>
        /// Any string resolves to a Type: a known name gives its renderer, and any other string
        /// gives TabRendererVS2008. Values that are not strings go to the base converter.
        /// </summary>
        public override object ConvertFrom( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
        {
            string style = value as string;
            if ( style != null )
            {
                if ( m_RendererDict.ContainsKey( style ) )
                    return m_RendererDict[ style ];

                return m_RendererDict[ m_DefaultStyle ];
            }
            return base.ConvertFrom( context, culture, value );
        }
       
        /// <summary>
        /// Reverse lookup by linear search over the five entries; a Type not in the table is
        /// reported as "VS 2008 Style", so a round trip turns an unlisted renderer into the VS 2008
        /// one.
        /// </summary>
        public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
        {
            Type styleType = value as Type;
            if( styleType != null && destinationType == typeof( string ))
            {
                foreach( KeyValuePair<string, Type> item in m_RendererDict )
                {
                    if( item.Value == styleType )
                        return item.Key;
                }
                return m_DefaultStyle;
            }
            return base.ConvertTo( context, culture, value, destinationType );
        }

        /// <summary>
        /// Returns the name only for the 2D, 3D and One Note renderers; the VS 2008 and Internet
        /// Explorer 7 renderers, and any other type, yield "3D Style".
        /// </summary>
        internal string ConvertTo70(Type styleType)
        {
            foreach( KeyValuePair<string, Type> item in m_RendererDict )
            {
                if( item.Value == styleType )
                {
                    if (styleType == typeof(Syncfusion.Windows.Forms.Tools.TabRenderer2D) ||
                        styleType == typeof(Syncfusion.Windows.Forms.Tools.TabRenderer3D) ||
                        styleType == typeof(Syncfusion.Windows.Forms.Tools.OneNoteStyleRenderer))
                        return item.Key;
                }
            }
            return m_70DefaultStyle;
        }

        /// <summary>
        /// Offers the dictionary keys as the choices in the grid's drop-down list.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues( System.ComponentModel.ITypeDescriptorContext context )
        {
            return new TypeConverter.StandardValuesCollection( m_RendererDict.Keys );
        }
        #endregion
    }
}
