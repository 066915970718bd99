/*
 * Shows a borderless TextBox over a filter item drawn inside a caption item of a RichListBox, so
 * the user can edit the filter text in place. The constructor keeps both items and follows the
 * filter item's DrawRectangleChanged to move the box. ShowParameterValueEditControl then builds
 * the box, copies the filter item's text, font and invalid state, then positions, adds and focuses
 * it. Each text change raises FilterChanged. Losing focus, Enter or Escape (which first clears the
 * text) unhooks, removes and disposes the box, and InvalidFilterText drives its fore color through
 * TextColor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace Mivotor.Common.Controls
{
    public class FilterTextBoxInplaceEditor
    {
        private RichListBoxItemFilterTextBox m_FilterBox;
        private RichListBoxCaptionItem m_NavigatorCaptionItem;
        private TextBox m_Control;
        /// <summary>
        /// Whether the filter text is shown as invalid; it selects the red or window-text color
        /// returned by TextColor.
        /// </summary>
        private bool m_InvalidFilterText;

        private static readonly Color m_ValidFilterTextColor = SystemColors.WindowText;
        private static readonly Color m_InvalidFilterTextColor = Color.Red;
        private static readonly Color m_PromptFilterTextColor = SystemColors.GrayText;

        public RichListBoxCaptionItem NavigatorCaptionItem
        {
            get { return m_NavigatorCaptionItem; }
        }

        public RichListBoxItemFilterTextBox FilterTextBoxObject
        {
            get { return m_FilterBox; }
        }

        public TextBox FilterTextBoxControl
        {
            get { return m_Control; }
        }

        public bool InvalidFilterText
        {
            get
            {
                return m_InvalidFilterText;
            }
            set
            {
                // Only a real change recolors the live box; with no box shown, the value is just
                // stored and applied when the next box is created.
                if( m_InvalidFilterText != value )
                {
                    m_InvalidFilterText = value;
                    if( m_Control != null )
                    {
                        m_Control.ForeColor = TextColor;
                    }
                }
            }
        }

        public Color TextColor
        {
            get
            {
                if( InvalidFilterText )
                {
                    return m_InvalidFilterTextColor;
                }

                return m_ValidFilterTextColor;
            }
        }
        [SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" )]
        public bool IsDisposed { get { return m_IsDisposed; } }


        /// <summary>
        /// Both items are required; the DrawRectangleChanged subscription lets an open box follow
        /// its filter item when that item is laid out again.
        /// </summary>
        public FilterTextBoxInplaceEditor( RichListBoxItemFilterTextBox filterItem, RichListBoxCaptionItem navigatorCaptionItem )
        {
            if( filterItem == null )
            {
                throw new ArgumentNullException( "filterItem" );
            }
            if( navigatorCaptionItem == null )
            {
                throw new ArgumentNullException( "navigatorCaptionItem" );
            }

            m_FilterBox = filterItem;
            m_FilterBox.DrawRectangleChanged += OnFilterTextBoxObjectDrawRectangleChanged;

            m_NavigatorCaptionItem = navigatorCaptionItem;
        }

        public void ShowParameterValueEditControl( RichListBox listBox )
        {
            if( listBox == null )
            {
                return;
            }

            // Each call builds a fresh TextBox and stores it in m_Control, which is null again
            // once the box is hidden.
            m_Control = CreateTextBox();
            PrepareAndShowControl( listBox );
        }

        private TextBox CreateTextBox()
        {
            TextBox ctrl = new TextBox();
            ctrl.Text = FilterTextBoxObject.Text;
            ctrl.Cursor = Cursors.IBeam;
            ctrl.BorderStyle = BorderStyle.None;
            ctrl.BackColor = NavigatorCaptionItem.ListBox.BackColor;
            ctrl.ForeColor = TextColor;
            ctrl.LostFocus += OnFilterTextBoxLostFocus;
            ctrl.TextChanged += OnFilterTextBoxTextChanged;
            ctrl.KeyDown += OnFilterTextBoxKeyDown;

            return ctrl;
        }

        private void PrepareAndShowControl( RichListBox listBox )
        {
            FilterTextBoxControl.Font = FilterTextBoxObject.Font;
            InvalidFilterText = FilterTextBoxObject.InvalidFilterText;
            // Assigned explicitly because the setter above recolors only when the flag actually
            // changes.
            FilterTextBoxControl.ForeColor = TextColor;

            SetControlPosition( listBox );

            // The box becomes a child of the list box, so the bounds from SetControlPosition are
            // in list box coordinates.
            listBox.Controls.Add( FilterTextBoxControl );
            FilterTextBoxControl.Show();
            FilterTextBoxControl.Focus();
        }

        private void SetControlPosition( RichListBox listBox )
        {
            if( FilterTextBoxControl == null )
            {
                return;
            }

            // The box sits at the caption item's rectangle plus the filter item's drawing offset,
            // inset by 6 and 3 pixels and 28 pixels narrower. For example, a caption at (0,40) and
            // a draw rectangle (10,2,120,18) give bounds (16,45,92,18).
            int navigatorCaptionItemIdx = listBox.Items.IndexOf( NavigatorCaptionItem );
            Rectangle navigatorCaptionItemRect = listBox.GetItemRectangle( navigatorCaptionItemIdx );

            Rectangle textBoxRect = FilterTextBoxObject.DrawRectangle;
            FilterTextBoxControl.SetBounds( navigatorCaptionItemRect.X + textBoxRect.X + 6, navigatorCaptionItemRect.Y + textBoxRect.Y + 3, textBoxRect.Width - 28, textBoxRect.Height );
        }

        private void HideFilterTextBoxControl()
        {
            if( m_Control != null )
            {
                // Handlers are detached first so that focus loss caused by hiding or removing the
                // box does not call back into this method while it is still running.
                m_Control.LostFocus -= OnFilterTextBoxLostFocus;
                m_Control.TextChanged -= OnFilterTextBoxTextChanged;
                m_Control.KeyDown -= OnFilterTextBoxKeyDown;

                m_Control.Hide();

                Control parent = m_Control.Parent;
                if( parent != null )
                {
                    parent.Controls.Remove( m_Control );
                }
                m_Control.Dispose();
                // Null marks that no box is shown, which SetControlPosition and the
                // DrawRectangleChanged handler check.
                m_Control = null;
            }
        }

        private void OnFilterTextBoxLostFocus( object sender, EventArgs e )
        {
            HideFilterTextBoxControl();
        }

        private void OnFilterTextBoxTextChanged( object sender, EventArgs e )
        {
            // Every edit, keystroke by keystroke, raises FilterChanged, and no text is written
            // back to FilterTextBoxObject in this class.
            OnFilterChanged( e );
        }

        private void OnFilterTextBoxKeyDown( object sender, KeyEventArgs e )
        {
            switch( e.KeyValue )
            {
                case ( int )Keys.Escape:
                    {
                        // Clearing the text raises TextChanged, and so FilterChanged with an empty
                        // filter, before the box goes away. Enter, by contrast, keeps the typed
                        // text.
                        m_Control.Text = string.Empty;
                        HideFilterTextBoxControl();
                        e.Handled = true;
                        break;
                    }
                case ( int )Keys.Enter:
                    {
                        HideFilterTextBoxControl();
                        break;
                    }
            }
        }

        private void OnFilterTextBoxObjectDrawRectangleChanged( object sender, EventArgs e )
        {
            // The filter item can move while no box is shown, so repositioning happens only for a
            // live box inside a known list box.
            if( FilterTextBoxControl != null && NavigatorCaptionItem != null && NavigatorCaptionItem.ListBox != null )
            {
                SetControlPosition( NavigatorCaptionItem.ListBox );
            }
        }

        #region OnFilterChanged
        /// <summary>
        /// Private backing event exposed through the explicit FilterChanged accessors below.
        /// </summary>
        private event EventHandler<EventArgs> m_FilterChanged;
        protected virtual void OnFilterChanged( EventArgs e )
        {
            if( m_FilterChanged != null )
            {
                m_FilterChanged( this, e );
            }
        }


        public event EventHandler<EventArgs> FilterChanged
        {
            add { m_FilterChanged += value; }
            remove { m_FilterChanged -= value; }
        }
        #endregion

        #region Dispose pattern

        private bool m_IsDisposed;


        /// <summary>
        /// Runs at most once. Only an explicit Dispose releases the TextBox, and the finalizer path
        /// just sets the flag.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if( !m_IsDisposed )
            {
                if( disposing )
                {
                    if( m_Control != null )
                    {
                        m_Control.Dispose();
                        m_Control = null;
                    }
                }
                m_IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose( true );
            // After an explicit Dispose there is nothing left for the finalizer to do.
            GC.SuppressFinalize( this );
        }

        ~FilterTextBoxInplaceEditor()
        {
            Dispose( false );
        }

        [SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" )]
        protected void AssertNotDisposed() { if( IsDisposed ) { throw new ObjectDisposedException( "DetectionSettingInPlaceEditor is disposed" ); } }
        #endregion
    }
}
