using Mivotor.Common.Controls.Properties;
using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Checkbox combobox with "all" option
    /// </summary>
    public class AllOptionCheckedComboBox : Common.Controls.CheckedComboBox
    {
        /// <summary>
        /// Get "all" option local text
        /// </summary>
        public string All { get { return Resources.AllOption; } }

        /// <summary>
        /// Get or set combobox text
        /// </summary>
        public override string Text
        {
            get
            {
                // Text shows the "all" label when the all entry is checked or when nothing is
                // checked, so an empty selection reads the same as selecting everything.
                if (m_ItemCheckStates[m_AllIndex] == CheckState.Checked || CheckedItems.Count <= 0)
                {
                    return Resources.AllOption;
                }
                else
                {
                    return base.Text;
                }
            }
        }

        /// <summary>
        /// ToolTip title when "All" option is checked
        /// </summary>
        public string ToolTipTitleAll { get; set; }

        /// <summary>
        /// ToolTip title when some options are checked
        /// </summary>
        public string ToolTipTitleSelected { get; set; }

        /// <summary>
        /// Creates a new instance of the AllOptionCheckedComboBox Class
        /// </summary>
        public AllOptionCheckedComboBox()
            : base()
        {
            //Initialize "All" option
            m_AllIndex = this.Items.Add(Resources.AllOption);
            // m_ItemCheckStates is keyed by item index. The all entry needs a state before the
            // Text getter or the tooltip reads it, or the dictionary lookup throws.
            m_ItemCheckStates.Add(m_AllIndex, CheckState.Unchecked);

            //Tool tip
            ToolTipTitleAll = Resources.ToolTipTitleAll;
            ToolTipTitleSelected = Resources.ToolTipTitleSelected;

            this.MouseHover += new EventHandler(AllOptionCheckedComboBox_MouseHover);
        }

        ToolTip toolTip = new ToolTip();
        /// <summary>
        /// ToolTip shows up on mouse over
        /// </summary>
        private void AllOptionCheckedComboBox_MouseHover(Object sender, EventArgs e)
        {
            // The same ToolTip instance is reused on every hover. RemoveAll drops the previous
            // text before the current list is set.
            toolTip.RemoveAll();
            toolTip.UseFading = true;
            toolTip.ShowAlways = true;
            toolTip.AutoPopDelay = 3000;//3 seconds
            toolTip.InitialDelay = 500;//1/2 second
            toolTip.ReshowDelay = 0;

            string content = string.Empty;
            if (m_ItemCheckStates[m_AllIndex] == CheckState.Checked || CheckedItems.Count <= 0)
            {
                toolTip.ToolTipTitle = ToolTipTitleAll;
                content = Resources.AllOption;
            }
            else
            {
                toolTip.ToolTipTitle = ToolTipTitleSelected;
                // Each checked item goes on its own line, and a newline is left after the last
                // one.
                foreach (var Item in this.CheckedItems)
                {
                    string option = Item.ToString();
                    content += option + '\n';
                }
            }

            toolTip.SetToolTip(this, content);          
        }

        /// <summary>
        /// Removes all items, overidden from base class
        /// Used to reinit the "All" option
        /// </summary>
        public override void ClearItems()
        {
            base.ClearItems();

            // The all entry is added again after clearing so that m_AllIndex and its state entry
            // match the new list.
            m_AllIndex = this.Items.Add(Resources.AllOption);
            m_ItemCheckStates.Add(m_AllIndex, CheckState.Unchecked);
        }

        /// <summary>
        /// Change check state of the given item
        /// </summary>
        /// <param name="index">index of the list item</param>
        /// <param name="checkState">new check state of the item</param>
        /// <param name="eventTriggered">if false, all event processing is skipped</param>
        public void SetItemCheckState(int index, CheckState checkState, bool eventTriggered)
        {
            if (index < 0 || index >= Items.Count)
                throw new ArgumentOutOfRangeException("index");
            // Items added after construction may have no state entry yet. They start as Unchecked
            // so the lookups below do not throw.
            if (!m_ItemCheckStates.ContainsKey(index))
                m_ItemCheckStates.Add(index, CheckState.Unchecked);

            if (m_ItemCheckStates[index] != checkState)
            {
                ItemCheckEventArgs ice = new ItemCheckEventArgs(index, checkState, m_ItemCheckStates[index]);
                if(eventTriggered)
                    OnItemCheck(ice);
                // OnItemCheck handlers may change ice.NewValue. The stored state follows the value
                // they leave, and nothing is stored or redrawn if that value equals the current
                // state.
                if (ice.NewValue != m_ItemCheckStates[index])
                {
                    m_ItemCheckStates[index] = ice.NewValue;
                    if (!m_RedrawItemsTimer.Enabled)
                        m_RedrawItemsTimer.Start();
                    if (eventTriggered)
                        m_ItemCheckChanged.RaiseEvent(this);
                }
            }
        }

        /// <summary>
        /// Handles a user change and keeps the all entry consistent: checking it checks every item,
        /// unchecking it unchecks every item, unchecking any item clears it, and checking the last
        /// unchecked item sets it.
        /// </summary>
        public override void SetItemCheckState(int index, CheckState checkState)
        {
            if (index < 0 || index >= Items.Count)
                throw new ArgumentOutOfRangeException("index");
           
            // Only the one call that follows an Up/Down key is dropped. The flag is cleared so
            // later changes apply.
            if (m_UpDownKeyPressed)
            {
                //up down key event should be ignored as we are not selecting anything from the dropdown
                m_UpDownKeyPressed = false;
                return;
            }          

            if (index == m_AllIndex) // "All" option is clicked by user
            {
                Text = Resources.AllOption;
                if (CheckState.Checked == checkState)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        if (i != m_AllIndex)
                        {
                            // Items are set with events suppressed, so handlers see only the all
                            // entry's own change rather than one event per item.
                            SetItemCheckState(i, CheckState.Checked, false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        if (i != m_AllIndex)
                        {
                            SetItemCheckState(i, CheckState.Unchecked, false);
                        }
                    }
                }
                Text = Resources.AllOption;
            }

            // Uncheck "All" option automatically
            if (index != m_AllIndex && CheckState.Unchecked == checkState
                && m_ItemCheckStates[m_AllIndex] == CheckState.Checked)
            {
                SetItemCheckState(m_AllIndex, CheckState.Unchecked, false);
            }

            // Change "All" option to Checked, if all items are checked
            SetItemCheckState(index, checkState, true);
            // This runs after the clicked item is stored, so the scan below sees its new state.
            if (index != m_AllIndex && checkState == CheckState.Checked
                && m_ItemCheckStates[m_AllIndex] == CheckState.Unchecked)
            {
                bool AllChecked = true;
                for (int i = 0; i < Items.Count; i++)
                {
                    // An item with no entry counts as Unchecked, so an untouched item keeps the
                    // all entry unchecked.
                    if (!m_ItemCheckStates.ContainsKey(i))
                        m_ItemCheckStates.Add(i, CheckState.Unchecked);
                    if (i != m_AllIndex && m_ItemCheckStates[i] == CheckState.Unchecked)
                    {
                        AllChecked = false;
                    }
                }
                if(AllChecked)
                    SetItemCheckState(m_AllIndex, CheckState.Checked, true);
            }

            // Redraw items
            if (!m_RedrawingItems)
            {
                // The flag stops a nested refresh while RefreshItems is running.
                m_RedrawingItems = true;
                RefreshItems();
                m_RedrawingItems = false;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool bnormalUpDownChecking = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.Up || keyData == Keys.Down)
            {
                m_UpDownKeyPressed = true;
            }

            if (keyData == Keys.Return)
            {
                //when enter is pressed check or uncheck the item
                if (this.SelectedIndex >= 0 && this.SelectedIndex < Items.Count)
                {
                    bool isChecked = this.GetItemChecked(this.SelectedIndex);
                    this.SetItemChecked(this.SelectedIndex, !isChecked);
                }
                // Return is always reported as handled, even when no item is selected.
                bnormalUpDownChecking = true;
            }
            return bnormalUpDownChecking;
        }
        private int m_AllIndex;
        /// <summary>
        /// Indicates whether up&down key is pressed
        /// Used to ignore those actions as well as the close&check event trigerring during up/down key preesing
        /// </summary>
        private bool m_UpDownKeyPressed;
    }
}
