using System;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Hides the selections, the formula bar and the scrollbars of a workbook
    /// and restores their previous state when disposed.
    /// </summary>
    public class SuppressCurrentCellChange : IDisposable
    {
        private bool m_ShowSelections;
        private bool m_ShowFormulaBar;
        private bool m_ShowScrollbars;
        private IWorkbook m_Workbook;

        /// <summary>
        /// Initializes a new instance of the <see cref="SuppressCurrentCellChange"/> class.
        /// </summary>
        /// <param name="workbook">The workbook that needs the range selection switch.</param>
        public SuppressCurrentCellChange(IWorkbook workbook)
        {
            // State is captured before it is changed so Dispose can put back exactly what was
            // there, including values that were already false.
            m_Workbook = workbook;
            m_ShowSelections = workbook.ShowSelections;
            m_ShowFormulaBar = workbook.ShowFormulaBar;
            m_ShowScrollbars = workbook.ShowScrollbars;
            
            workbook.ShowSelections = false;
            workbook.ShowFormulaBar = false;
            workbook.ShowScrollbars = false;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Restores the captured values whether or not they were changed meanwhile; a second
            // Dispose applies them again.
            m_Workbook.ShowSelections = m_ShowSelections;
            m_Workbook.ShowFormulaBar = m_ShowFormulaBar;
            m_Workbook.ShowScrollbars = m_ShowScrollbars;
        }
    }
}
