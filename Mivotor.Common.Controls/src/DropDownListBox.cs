using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Provides a <see cref="ListBox"/> that can be embedded in a <see cref="PopupHost"/> for use as a DropDownEditor.
    /// </summary>
    public class DropDownListBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownListBox"/> class.
        /// </summary>
        public DropDownListBox()
        {
            // IntegralHeight is off so the popup height set from GetPreferredPopupHeight is kept
            // rather than snapped to whole rows.
            m_ListBox = new ListBox();
            m_ListBox.BorderStyle = BorderStyle.Fixed3D;
            m_ListBox.IntegralHeight = false;
            m_ListBox.MouseClick += DropDownListBox_MouseClick;
            m_ListBox.KeyDown += DropDownListBox_KeyDown;

            m_Host = new PopupHost();
            m_Host.FormBorderStyle = FormBorderStyle.None;
            m_Host.CloseOnEscape = true;
            m_Host.Content = m_ListBox;
        }
        #region Host Content

        /// <summary>
        /// Gets the <see cref="PopupHost"/> that hosts this controls UI.
        /// This property can be used to style the host or to close it manually.
        /// </summary>
        public PopupHost PopupHost
        {
            get { return m_Host; }
        }

        /// <summary>
        /// Gets the <see cref="ListBox"/> that control that is hosted in the <see cref="PopupHost"/>.
        /// This returns the PopupHost.Content property.
        /// </summary>
        public ListBox ListBox
        {
            get { return m_ListBox; }
        }

        /// <summary>
        /// Gets the preferred height of the embedded <see cref="ListBox"/> control.
        /// </summary>
        /// <param name="maxEntries">The maximum number of entries shown in the popup</param>
        /// <returns>The preferred popup height</returns>
        public int GetPreferredPopupHeight(int maxEntries)
        {
            //special cases the height
            //  of the popup to prevent it from becoming huge
            if (m_ListBox.Items.Count > maxEntries)
            {
                return m_ListBox.ItemHeight * maxEntries;
            }

            return m_ListBox.PreferredHeight;
        }

        #endregion
        #region String Selection
        public string SelectedString
        {
            get
            {
                return m_ListBox.SelectedItem as string;
            }
            set
            {
                // Only string items are matched, ignoring case; when nothing matches, the current
                // selection is left unchanged.
                var itemMatch = m_ListBox.Items.OfType<string>().FirstOrDefault(str => str.Equals(value, StringComparison.InvariantCultureIgnoreCase));
                if (itemMatch != null)
                {
                    m_ListBox.SelectedItem = itemMatch;
                }
            }
        }

        /// <summary>
        /// Selects the item in the list by the name given.  
        /// Uses the string comparison as the comparison technique.
        /// If no item is matched, the first item is selected.
        /// </summary>
        public void SelectItemOrFirst(string name, StringComparison comparison)
        {
            var itemMatch = m_ListBox.Items.OfType<string>().FirstOrDefault(str => str.Equals(name, comparison));
            if (itemMatch != null)
            {
                m_ListBox.SelectedItem = itemMatch;
            }
            else if (m_ListBox.Items.Count > 0)
            {
                // Falls back to the first item when there is no match, and an empty list leaves
                // nothing selected.
                m_ListBox.SelectedIndex = 0;
            }
        }

        #endregion
        #region Key and Mouse Event Handling

        void DropDownListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                // False closes the popup without accepting a value, and true on Return accepts the
                // current selection.
                m_Host.ClosePopup(false);
            }
            else if (e.KeyData == Keys.Return)
            {
                m_Host.ClosePopup(true);
            }
        }

        private void DropDownListBox_MouseClick(object sender, MouseEventArgs e)
        {
            // A click that leaves no item selected, such as one below the last item, closes the
            // popup without accepting a value.
            if (m_ListBox.SelectedIndex >= 0)
            {
                m_Host.ClosePopup(true);
            }
            else
            {
                m_Host.ClosePopup(false);
            }
        }

        #endregion
        #region Private Variables

        private PopupHost m_Host;
        private ListBox m_ListBox;

        #endregion

    }
}
