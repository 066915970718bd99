/*
 * Lets a user reorder columns, show or hide them, set a frozen column count and edit the selected
 * column's properties in a property grid. OnLoad fills the embedded ColumnsVisibilityControl from
 * the IColumnsManagementInfo, measures a narrow and a wide dialog width and applies the read-only
 * flags. After that, changes flow back through DoApply, which rebuilds the info object's column
 * list and raises ColumnsUpdate. The frozen-count box is validated against the visible column
 * count, and Close is refused while it shows an error. Moves and applied changes mark the dialog
 * dirty, which makes the closing result OK instead of Cancel.
 */
using Mivotor.Common.Utilities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    public partial class DisplayColumnsDialog : Form
    {
        /// <summary>
        /// Raised at the end of each DoApply with the shared info object.
        /// </summary>
        public event EventHandler<DataEventArgs<IColumnsManagementInfo>> ColumnsUpdate
        {
            add { m_Update += value; }
            remove { m_Update -= value; }
        }

        /// <summary>
        /// Both read-only flags default to false.
        /// </summary>
        public DisplayColumnsDialog(IColumnsManagementInfo columnsManagementInfo, int frozenColumnsCount, Func<bool> master, IChromeleonHelpProvider helpProvider)
            : this(columnsManagementInfo, frozenColumnsCount, master, false, false, helpProvider) { }

        /// <summary>
        /// A null help provider leaves m_HelpProvider null, so both help handlers then do nothing.
        /// </summary>
        public DisplayColumnsDialog(IColumnsManagementInfo columnsManagementInfo, int frozenColumnsCount, Func<bool> master, bool readOnlyProperties, bool readOnlyColumns, IChromeleonHelpProvider helpProvider)
        {
            m_FrozenColumnsCount = frozenColumnsCount;
            m_ColumnsManagementInfo = columnsManagementInfo;
            m_Master = master;
            m_ReadOnlyProperties = readOnlyProperties;
            m_ReadOnlyColumns = readOnlyColumns;
            if (helpProvider != null)
            {
                m_HelpProvider = helpProvider;
            }

            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Starts true, so the first ResizePerShowPropertyState call from OnLoad collapses the grid
        /// and the dialog opens narrow.
        /// </summary>
        private bool m_ShowProperties = true;
        #endregion

        #region Event handlers

        private void OnLoad(object sender, EventArgs eventArgs)
        {
            // Count notifications raised while the list is filled reach OnVisibleCountChange,
            // which applies nothing until m_Intialized is set at the end of this method.
            m_ColumnsVisibilityControl.VisibleCountUpdate += OnVisibleCountChange;
            m_ColumnsVisibilityControl.SelectionChange += OnVisibilityControlSelection;

            if (m_ColumnsManagementInfo != null)
            {
                m_ColumnsVisibilityControl.SetColumnsVisibilityManagement(
                    new ReadOnlyCollection<IColumnVisibilityManagement>(m_ColumnsManagementInfo.ColumnVisibilityManagement));
            }

            m_TextBoxFrozen.Text = m_FrozenColumnsCount.ToString(System.Globalization.CultureInfo.CurrentCulture);

            // Half the outer-minus-client width stands for one border; for example, 816 outer and
            // 800 client gives 16, shifted right once to 8.
            int widthError = this.Width - this.ClientSize.Width;
            widthError >>= 1;

            // The narrow width ends where the grid starts, plus a margin equal to the column
            // list's left offset and one border.
            m_MinWidthNoShowProperties = m_PropertyGrid.Location.X + m_ColumnsVisibilityControl.Location.X +
                                         widthError;

            // The designed size serves as the wide minimum and as the first width to restore.
            m_MinWidthShowProperties = this.Size.Width;
            m_PreviousShowPropertiesWidth = this.Size.Width;

            // The custom variables button needs a callback and write access to both properties and
            // columns.
            m_ButtonCustomVariables.Visible = m_Master != null && !m_ReadOnlyProperties && !m_ReadOnlyColumns;
            m_ButtonShowProperties.Visible = CollectionHasProperties();

            // When no column carries properties, the grid is hidden permanently. The form is
            // resized to the narrow width with no maximum, and the move buttons and column list
            // are re-anchored so they follow resizing.
            if (m_ButtonShowProperties.Visible == false)
            {
                MinimumSize = new Size(m_MinWidthNoShowProperties, MinimumSize.Height);
                MaximumSize = new Size(0, 0);

                Size sizeNoProperties = this.Size;
                sizeNoProperties.Width = m_MinWidthNoShowProperties;
                Size = sizeNoProperties;

                m_ButtonMoveDown.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                m_ButtonMoveUp.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                m_ColumnsVisibilityControl.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;

                m_PropertyGrid.Visible = false;
            }
            else
            {
                // Because m_ShowProperties starts true, this single toggle opens the dialog
                // collapsed.
                ResizePerShowPropertyState();
            }

            m_PropertyGrid.Enabled = !m_ReadOnlyProperties && !m_ReadOnlyColumns;
            m_ColumnsVisibilityControl.AllowDrop = !m_ReadOnlyColumns;
            m_ButtonMoveDown.Visible = !m_ReadOnlyColumns;
            m_ButtonMoveUp.Visible = !m_ReadOnlyColumns;


            // Set last so that only changes made after setup reach DoApply.
            m_Intialized = true;
        }

        private void OnHelpButtonClicked(object sender, CancelEventArgs e)
        {
            if (m_HelpProvider != null)
            {
                m_HelpProvider.InvokeHelp(HelpTopic.TableColumns);
            }
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (m_HelpProvider != null)
            {
                m_HelpProvider.InvokeHelp(HelpTopic.TableColumns);
            }
        }

        private void OnShowPropertiesClick(object sender, EventArgs e)
        {
            ResizePerShowPropertyState();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The result reflects whether anything was moved or applied, not which button closed
            // the form; opening and closing with no change returns Cancel.
            DialogResult = m_Dirty ? DialogResult.OK : DialogResult.Cancel;

            base.OnClosing(e);
        }

        private void OnButtonCloseClick(object sender, EventArgs e)
        {
            // While the frozen-count box carries an error, focus goes back to it instead of
            // closing.
            if (m_ErrorProviderFrozenColumns.GetError(m_TextBoxFrozen).Length == 0)
            {
                Close();
            }
            else
            {
                m_TextBoxFrozen.Focus();
            }
        }

        private void OnButtonMoveUpClick(object sender, EventArgs e)
        {
            m_ColumnsVisibilityControl.MoveUp();
            m_Dirty = true;
        }

        private void OnButtonMoveDownClick(object sender, EventArgs e)
        {
            m_ColumnsVisibilityControl.MoveDown();
            m_Dirty = true;
        }

        /// <summary>
        /// Pushes the dialog state into the shared info object: the frozen count first, then the
        /// column list rebuilt as the control's current arrangement followed by the columns marked
        /// Removed. It then fires ColumnsUpdate and marks the dialog dirty.
        /// </summary>
        private void DoApply()
        {
            m_ColumnsManagementInfo.FrozenColumns = m_FrozenColumnsCount;

            var removedColumns = m_ColumnsManagementInfo.ColumnVisibilityManagement.Where(x => x.ColumnChangeState == ColumnChangeState.Removed).Select(x => x); // Note: Order is important
            // ToArray runs the query now; left deferred, it would be evaluated after the Clear
            // below and yield no removed columns.
            var cvm = removedColumns.ToArray();

            var cvmVisible = m_ColumnsVisibilityControl.GetColumnsVisibilityManagement();

            m_ColumnsManagementInfo.ColumnVisibilityManagement.Clear();

            foreach (var x in cvmVisible)
            {
                m_ColumnsManagementInfo.ColumnVisibilityManagement.Add(x);
            }

            // Removed columns are appended after the arranged ones, so they stay in the list.
            foreach (var x in cvm)
            {
                m_ColumnsManagementInfo.ColumnVisibilityManagement.Add(x);
            }

            var d = new DataEventArgs<IColumnsManagementInfo>(m_ColumnsManagementInfo);
            EventsHelper.Fire(m_Update, this, d);
            m_Dirty = true;
        }

        private void OnCustomVariables(object sender, EventArgs e)
        {
            // A true result from the callback reloads the control from the info object's current
            // list; false leaves the control as it is.
            if (m_Master != null && m_Master())
            {
                m_ColumnsVisibilityControl.SetColumnsVisibilityManagement(new ReadOnlyCollection<IColumnVisibilityManagement>(m_ColumnsManagementInfo.ColumnVisibilityManagement));
            }
        }

        private void OnVisibilityControlSelection(object sender, DataEventArgs<ReadOnlyCollection<IColumnVisibilityManagement>> e)
        {
            // The grid is cleared on every selection change and refilled only for a single
            // selection, so selecting two columns leaves it empty.
            m_PropertyGrid.SelectedObject = null;
            if (1 == e.Data.Count)
            {
                AssignProperties(e.Data[0]);
            }
        }

        private void OnVisibleCountChange(object sender, DataEventArgs<int> e)
        {
            // The tooltip always shows the new upper bound. An error is set only when the typed
            // value parses and exceeds the new count, for example 5 frozen with 3 visible columns.
            SetFrozenColumnsToolTip(e.Data);
            int frozen = 0;
            bool b = int.TryParse(m_TextBoxFrozen.Text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out frozen);
            if (b && e.Data < frozen)
            {
                var textError = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.FrozenColumnsRangeError, m_ColumnsVisibilityControl.VisibleColumnCount);
                m_ErrorProviderFrozenColumns.SetError(m_TextBoxFrozen, textError);
            }
            // Skipped while OnLoad fills the list, so loading does not count as a change.
            if (m_Intialized)
            {
                DoApply();
            }
        }

        private void OnPropertyGridValidated(object sender, EventArgs e)
        {
            DoApply();
        }

        private void OnTextBoxFrozenValidated(object sender, EventArgs e)
        {
            // Validated follows only a Validating that was not cancelled, so the value is in
            // range; the error is cleared and the new count is applied.
            m_ErrorProviderFrozenColumns.SetError((Control)sender, string.Empty);
            DoApply();
        }

        private void OnTextBoxFrozenValidating(object sender, CancelEventArgs e)
        {
            int frozen = 0;

            // The accepted range is 0 through the visible column count. With 4 visible columns, 0
            // to 4 pass, while 5, -1 or "abc" fail and leave m_FrozenColumnsCount unchanged.
            if (int.TryParse(m_TextBoxFrozen.Text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out frozen) &&
                frozen <= m_ColumnsVisibilityControl.VisibleColumnCount && frozen >= 0)
            {
                m_FrozenColumnsCount = frozen;
                return;
            }

            var textError = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.FrozenColumnsRangeError, m_ColumnsVisibilityControl.VisibleColumnCount);
            m_ErrorProviderFrozenColumns.SetError((Control)sender, textError);
            // Under AutoValidate.EnableAllowFocusChange, focus can still leave the box; the error
            // then blocks Close.
            e.Cancel = true;
        }
        #endregion

        #region Functions
        private bool CollectionHasProperties()
        {
            // True when the info exists and at least one column carries a properties object.
            return m_ColumnsManagementInfo != null &&
                   m_ColumnsManagementInfo.ColumnVisibilityManagement.Any(cvm => cvm.Properties != null);
        }

        /// <summary>
        /// Toggles between two layouts. Collapsed hides the grid and locks the width, because
        /// minimum and maximum are both the narrow width. Expanded shows the grid, restores the
        /// width remembered at collapse and lifts the maximum.
        /// </summary>
        private void ResizePerShowPropertyState()
        {
            Size s = Size;

            if (m_ShowProperties)
            {
                m_PreviousShowPropertiesWidth = s.Width;

                m_ShowProperties = false;

                m_PropertyGrid.Visible = false;

                s.Width = m_MinWidthNoShowProperties;
                m_ButtonShowProperties.Text = Properties.Resources.More;

                MinimumSize = new Size(m_MinWidthNoShowProperties, MinimumSize.Height);

                MaximumSize = new Size(m_MinWidthNoShowProperties, int.MaxValue);
            }
            else
            {
                m_ShowProperties = true;

                m_PropertyGrid.Visible = true;

                s.Width = m_PreviousShowPropertiesWidth;
                m_ButtonShowProperties.Text = Properties.Resources.Less;

                MinimumSize = new Size(m_MinWidthShowProperties, MinimumSize.Height);

                MaximumSize = new Size(0, 0);
            }
            Size = s;
        }

        private void SetFrozenColumnsToolTip(int max)
        {
            // Uses the same range message as the validation error, filled with the current visible
            // count.
            var textError = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                          Properties.Resources.FrozenColumnsRangeError, max);
            m_ToolTip.SetToolTip(m_TextBoxFrozen, textError);
        }

        private void AssignProperties(IColumnVisibilityManagement columnVisibilityManagement)
        {
            // A null entry leaves the grid as the caller cleared it; ExpandAllGridItems opens
            // nested property groups.
            if (columnVisibilityManagement != null)
            {
                m_PropertyGrid.SelectedObject = columnVisibilityManagement.Properties;
                m_PropertyGrid.ExpandAllGridItems();
            }
        }

        #endregion

        /// <summary>
        /// Width with the grid hidden, measured in OnLoad.
        /// </summary>
        private int m_MinWidthNoShowProperties;
        /// <summary>
        /// Designed width, used as the minimum while the grid is shown.
        /// </summary>
        private int m_MinWidthShowProperties;

        /// <summary>
        /// Width to restore when the grid is shown again.
        /// </summary>
        private int m_PreviousShowPropertiesWidth;

        private bool m_Intialized;
        private readonly IColumnsManagementInfo m_ColumnsManagementInfo;

        /// <summary>
        /// Callback behind the custom variables button; the button is hidden when it is null.
        /// </summary>
        private Func<bool> m_Master;
        private int m_FrozenColumnsCount;
        /// <summary>
        /// Set by moves and by every DoApply; OnClosing reads it to choose the dialog result.
        /// </summary>
        private bool m_Dirty;

        private EventHandler<DataEventArgs<IColumnsManagementInfo>> m_Update;

        private readonly bool m_ReadOnlyProperties;
        private readonly bool m_ReadOnlyColumns;

        #region IChromeleonHelpProvider implementation
        private IChromeleonHelpProvider m_HelpProvider;
        #endregion
    }
}
