/*
 * Exposes a chosen set of split container settings to a property grid and to the Cm serialization
 * layer. It wraps a CustomSplitContainer that is passed to the constructor or created on first
 * use. Getters read the wrapped control directly, while each setter looks up the same-named
 * descriptor in the inherited PropertyCollection and applies the value to the inherited Control,
 * so SplitContainer and Control must refer to the same object. Setters for orientation, distance,
 * width and minimum panel sizes catch some exceptions from the control and trace them; the width
 * and minimum-size setters also show an error box instead of rethrowing. ReadFrom and WriteTo
 * persist just FixedPanel and Orientation as enum name strings, and restoring goes through the
 * public setters, so the orientation checks run again.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using Mivotor.Common.Globalization;
using Mivotor.Common.Serialization;
using System.Diagnostics;
using Mivotor.Common.Controls.Properties;
using System.Reflection;

namespace Mivotor.Common.Forms
{
    /// <summary>
    /// Because setters go through a descriptor lookup, a name missing from PropertyCollection
    /// silently turns the assignment into a no-op, while the matching getter still reports the
    /// control's value.
    /// </summary>
    [TypeConverter( typeof( PropertiesDeluxeTypeConverter ) )]
    [GlobalizedType( BaseName = "Mivotor.Common.Controls.Properties.Resources" ), CmDataContract()]
    public class SplitterPropertyFilter : ControlPropertyFilter, ICmSerializable
    {
        // Ids
        private static readonly String m_OrientationId = "Orientation";
        private static readonly String m_FixedPanelId = "FixedPanel";

        #region Constructors
        /// <summary>
        /// Holds the same control the base class received; the SplitContainer property keeps this
        /// field and the inherited Control pointing at one instance.
        /// </summary>
        private CustomSplitContainer m_SplitContainer;
        public SplitterPropertyFilter( CustomSplitContainer splitContainer )
            : base( splitContainer )
        {
            m_SplitContainer = splitContainer;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the wrapped control, creating an empty CustomSplitContainer on first access if
        /// none was given, and assigns it to Control too, so descriptor-based setters act on the
        /// same instance the getters read.
        /// </summary>
        protected CustomSplitContainer SplitContainer
        {
            get
            {
                if ( m_SplitContainer == null )
                {
                    m_SplitContainer = new CustomSplitContainer();
                    Control = m_SplitContainer;
                }
                return m_SplitContainer;
            }
            set
            {
                // Assigning here retargets every later getter and setter, because Control is
                // updated together with the field.
                m_SplitContainer = value;
                Control = m_SplitContainer;
            }
        }

        /// <summary>
        /// Gets/sets the orientation of the splitter
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "OrientationDisplayName",
                   DescriptionId = "OrientationDescription",
                   CategoryId = "BehaviorCategory" )]
        public Orientation Orientation
        {
            get { return SplitContainer.Orientation; }
            set
            {

                try
                {
                    // Validation runs only at design time; at run time the value is handed to the
                    // control unchecked, and any InvalidOperationException is traced below.
                    if ( SplitContainer.IsDesignMode() )
                    {
                        // The length is measured along the axis the splitter moves on after the
                        // change: width for Vertical, height for Horizontal. For example,
                        // switching to Vertical with Width 100, both minimum sizes 25 and
                        // SplitterWidth 4 compares 100 against a required 54, so the first check
                        // passes.
                        int pnelLength = 0;
                        if ( value == Orientation.Vertical )
                            pnelLength = SplitContainer.Width;
                        else
                            pnelLength = SplitContainer.Height;
                        //Check for splitter's orientation violation
                        if ( pnelLength < ( SplitContainer.Panel1MinSize + SplitContainer.Panel2MinSize + SplitContainer.SplitterWidth ) )
                        {
                            // There is not enough room for both minimum panel sizes plus the
                            // splitter bar, so the descriptor is never called and the orientation
                            // is left as it was.
                            MessageBox.Show( Resources.InvalidOrientationCheck1, Assembly.GetExecutingAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                        else if ( SplitContainer.SplitterDistance < SplitContainer.Panel1MinSize ||
                                  SplitContainer.SplitterDistance > ( pnelLength - SplitContainer.Panel2MinSize ) )
                        {
                            // Reached when the current distance would not fit the new length; with
                            // the numbers above, the distance must lie between 25 and 75,
                            // otherwise the orientation is not applied and an error box is shown.
                            MessageBox.Show( Resources.InvalidOrientationCheck1, Assembly.GetExecutingAssembly().GetName().Name,
                                             MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                        else
                        {
                            // The new orientation is applied through the descriptor only when both
                            // checks pass.
                            PropertyDescriptor descProp = PropertyCollection.Find( "Orientation", false );

                            if ( descProp != null )
                                descProp.SetValue( Control, value );
                        }
                    }
                    else
                    {
                        PropertyDescriptor descProp = PropertyCollection.Find( "Orientation", false );
                        if ( descProp != null )
                            descProp.SetValue( Control, value );
                    }
                    // Repaints after rejected attempts as well as applied ones; it is skipped only
                    // when an InvalidOperationException escapes the assignment.
                    SplitContainer.Refresh();
                }
                catch ( InvalidOperationException exception )
                {
                    // The failure is only traced; the setter returns normally without rethrowing.
                    Trace.WriteLine( exception.Message );
                }
            }
        }

        /// <summary>
        /// Gets/sets the Distance of the splitter
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "SplitterDistanceDisplayName",
                   DescriptionId = "SplitterDistanceDescription",
                   CategoryId = "LayoutCategory" )]
        [CmDataMember()]
        public int SplitterDistance
        {
            get { return SplitContainer.SplitterDistance; }
            set
            {

                // There is a problem of splitterDistance being changed before this code is applied
                // Which might result in splitter Width inconsistence
                // So lets cache the existing splitter Distance and apply onload
                if (SplitContainer.StoredSplitterDistance == int.MinValue)
                {
                    // StoredSplitterDistance uses int.MinValue as its unset marker, so only the
                    // first distance assigned through this filter is kept there; later assignments
                    // change the control but leave the stored value alone.
                    SplitContainer.StoredSplitterDistance = value;
                }

                try
                {
                    // Out-of-range and invalid-operation failures from the control are traced and
                    // swallowed, so a rejected distance produces no visible error, unlike the
                    // width and minimum-size setters.
                    PropertyDescriptor descProp = PropertyCollection.Find( "SplitterDistance", false );

                    if ( descProp != null )
                        descProp.SetValue( Control, value );
                }
                catch ( ArgumentOutOfRangeException exception )
                {
                    Trace.WriteLine( exception.Message );
                }
                catch ( InvalidOperationException exception )
                {
                    Trace.WriteLine( exception.Message );
                }
            }
        }

        /// <summary>
        /// Gets/sets the width of the splitter
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "SplitterWidthDisplayName",
                   DescriptionId = "SplitterWidthDescription",
                   CategoryId = "LayoutCategory" )]
        [CmDataMember()]
        public int SplitterWidth
        {
            get { return SplitContainer.SplitterWidth; }
            set
            {

                try
                {

                    // A rejected width is not applied; the ArgumentOutOfRangeException is traced
                    // and turned into an error box, and other exception types are not caught.
                    PropertyDescriptor descProp = PropertyCollection.Find( "SplitterWidth", false );

                    if ( descProp != null )
                        descProp.SetValue( Control, value );
                }
                catch ( ArgumentOutOfRangeException exception )
                {
                    Trace.WriteLine( exception.Message );
                    String msg;
                    // Picks the vertical or horizontal message text from the orientation at the
                    // moment of failure and formats it with 1 as its single argument.
                    if ( SplitContainer.Orientation == Orientation.Vertical )
                        msg = String.Format( CultureInfo.CurrentCulture, Resources.SplitterWidthVerticalError, 1 );
                    else
                        msg = String.Format( CultureInfo.CurrentCulture, Resources.SplitterWidthHorizontalError, 1 );

                    MessageBox.Show( msg, Assembly.GetExecutingAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
        }

        /// <summary>
        /// Gets/sets the FixedPanel of the splitter
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "FixedPanelDisplayName",
                   DescriptionId = "FixedPanelDescription",
                   CategoryId = "LayoutCategory" )]
        public FixedPanel FixedPanel
        {
            get { return SplitContainer.FixedPanel; }
            set
            {

                // There is no exception handling here, so anything the control throws for
                // FixedPanel reaches the caller, including ReadFrom.
                PropertyDescriptor descProp = PropertyCollection.Find( "FixedPanel", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the IsSplitterFixed of the splitter
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "IsSplitterFixedDisplayName",
                   DescriptionId = "IsSplitterFixedDescription",
                   CategoryId = "LayoutCategory" )]
        [CmDataMember()]
        public bool IsSplitterFixed
        {
            get { return SplitContainer.IsSplitterFixed; }
            set
            {

                // Follows the FixedPanel pattern: a missing descriptor drops the value, and
                // exceptions are not caught.
                PropertyDescriptor descProp = PropertyCollection.Find( "IsSplitterFixed", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }
        /// <summary>
        /// Gets/sets the Panel1Collapsed of the splitter
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "Panel1CollapsedDisplayName",
                   DescriptionId = "Panel1CollapsedDescription",
                   CategoryId = "LayoutCategory" )]
        public bool Panel1Collapsed
        {
            get { return SplitContainer.Panel1Collapsed; }
            set
            {

                // Same descriptor pattern with no exception handling; any exception from the
                // control reaches the caller.
                PropertyDescriptor descProp = PropertyCollection.Find( "Panel1Collapsed", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the Panel2Collapsed of the splitter
        /// </summary>
        [GlobalizedProperty( DisplayNameId = "Panel2CollapsedDisplayName",
                   DescriptionId = "Panel2CollapsedDescription",
                   CategoryId = "LayoutCategory" )]
        [CmDataMember()]
        public bool Panel2Collapsed
        {
            get { return SplitContainer.Panel2Collapsed; }
            set
            {

                PropertyDescriptor descProp = PropertyCollection.Find( "Panel2Collapsed", false );

                if ( descProp != null )
                    descProp.SetValue( Control, value );
            }
        }

        /// <summary>
        /// Gets/sets the Panel1MinSize of the splitter
        /// </summary>
        /// 
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "Panel1MinSizeDisplayName",
           DescriptionId = "Panel1MinSizeDescription",
           CategoryId = "LayoutCategory" )]
        public int Panel1MinSize
        {
            get { return SplitContainer.Panel1MinSize; }
            set
            {

                try
                {
                    // An out-of-range minimum size is traced and reported in an
                    // orientation-specific box formatted with 0 as its argument; other exception
                    // types are not caught here.
                    PropertyDescriptor descProp = PropertyCollection.Find( "Panel1MinSize", false );

                    if ( descProp != null )
                        descProp.SetValue( Control, value );
                }
                catch ( ArgumentOutOfRangeException exception )
                {
                    Trace.WriteLine( exception.Message );
                    String msg;
                    if ( SplitContainer.Orientation == Orientation.Vertical )
                        msg = String.Format( CultureInfo.CurrentCulture, Resources.SplitterPanel1MinSizeVerticalError, 0 );
                    else
                        msg = String.Format( CultureInfo.CurrentCulture, Resources.SplitterPanel1MinSizeHorizontalError, 0 );
                    MessageBox.Show( msg, Assembly.GetExecutingAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
        }

        /// <summary>
        /// Gets/sets the Panel2MinSize of the splitter
        /// </summary>
        [CmDataMember()]
        [GlobalizedProperty( DisplayNameId = "Panel2MinSizeDisplayName",
                   DescriptionId = "Panel2MinSizeDescription",
                   CategoryId = "LayoutCategory" )]
        public int Panel2MinSize
        {
            get { return SplitContainer.Panel2MinSize; }
            set
            {

                try
                {
                    // Handles the same out-of-range case as Panel1MinSize and additionally traces
                    // and swallows InvalidOperationException.
                    PropertyDescriptor descProp = PropertyCollection.Find( "Panel2MinSize", false );

                    if ( descProp != null )
                        descProp.SetValue( Control, value );
                }
                catch ( ArgumentOutOfRangeException exception )
                {
                    Trace.WriteLine( exception.Message );
                    String msg;
                    if ( SplitContainer.Orientation == Orientation.Vertical )
                        msg = String.Format( CultureInfo.CurrentCulture, Resources.SplitterPanel2MinSizeVerticalError, 0 );
                    else
                        msg = String.Format( CultureInfo.CurrentCulture, Resources.SplitterPanel2MinSizeHorizontalError, 0 );

                    MessageBox.Show( msg, Assembly.GetExecutingAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
                catch ( InvalidOperationException exception )
                {
                    Trace.WriteLine( exception.Message );
                }
            }
        }
        #endregion

        #region ICmSerializable Members

        /// <summary>
        /// Restores FixedPanel first and Orientation second, parsing each enum name with
        /// Enum.Parse. Enum.Parse throws for a name that is not a member, so a damaged FixedPanel
        /// value aborts the read before Orientation is applied.
        /// </summary>
        void ICmSerializable.ReadFrom( ICmSerializationSource source )
        {
            // FixedPanel
            {
                String fixedPanelString;
                source.ReadString( m_FixedPanelId, out fixedPanelString, true );
                FixedPanel = ( FixedPanel ) System.Enum.Parse( typeof( FixedPanel ), fixedPanelString );
            }
            // Orientation
            {
                String orientationString;
                source.ReadString( m_OrientationId, out orientationString, true );
                // Assigning through the property runs the design-time size checks, so a stored
                // orientation that no longer fits is rejected with an error box instead of being
                // applied.
                Orientation = ( Orientation ) System.Enum.Parse( typeof( Orientation ), orientationString );
            }
        }

        /// <summary>
        /// Writes the enum names as text, for example "Vertical" or "Panel1", which is the form
        /// ReadFrom parses back.
        /// </summary>
        void ICmSerializable.WriteTo( ICmSerializationTarget target )
        {
            // FixedPanel
            {
                target.WriteString( m_FixedPanelId, FixedPanel.ToString() );
            }
            // Orientation
            {
                target.WriteString( m_OrientationId, Orientation.ToString() );
            }
        }
        #endregion
    }
}
