using System;
using System.Security.Permissions;

namespace Mivotor.Common.Controls.SpreadsheetControl {

    /// <summary>
    /// Event data for a cell edit; the edit text and active cell are fixed at construction, while
    /// handlers can set Cancel and register one follow-up action.
    /// </summary>
    public class EditEventArgs : EventArgs {
        private readonly string m_EditString;
        private readonly CellRange m_ActiveCell;

        private Action m_AfterEditAction;
        private EditCancelOption m_Cancel;

        public EditEventArgs(string editString, CellRange activeCell) {
            this.m_EditString = editString;
            this.m_ActiveCell = activeCell;
        }

        /// <summary>
        /// The current value of the cell being edited
        /// </summary>        
        public string EditString {
            get { return this.m_EditString; }
        }
        /// <summary>
        /// The current cell being edited
        /// </summary>        
        public CellRange ActiveCell {
            get { return this.m_ActiveCell; }
        }

        /// <summary>
        /// Gets and sets whether the cell editing was canceled
        /// </summary>        
        public EditCancelOption Cancel {
            // Defaults to the first EditCancelOption value until a handler sets it.
            get { return this.m_Cancel; }
            set { this.m_Cancel = value; }
        }

        /// <summary>
        /// Specifies a method to be called after the edit operation occurs
        /// </summary>        
        public Action AfterEditAction {
            get { return this.m_AfterEditAction; }
            set {
                // Only one handler may register a follow-up action; a second assignment throws,
                // even one assigning null, so an action once set cannot be replaced or cleared.
                if (this.m_AfterEditAction != null) {
                    throw new InvalidOperationException("AfterEditAction is already set");
                }
                this.m_AfterEditAction = value;
            }
        }
    }
}
