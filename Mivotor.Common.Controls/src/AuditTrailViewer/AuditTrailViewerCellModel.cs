using System;
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls.AuditTrailViewer
{
    /// <summary>
    /// The "AuditTrailImageCell" cell type of the audit trail viewer: a read-only text cell whose
    /// style the owning viewer completes before it is drawn, which puts the row's image into it.
    /// </summary>
    [Serializable]
    public class AuditTrailViewerCellModel : GridStaticCellModel
    {
        [NonSerialized]
        private readonly AuditTrailViewerControl m_Owner;

        /// <summary>
        /// Creates the cell model for a grid model of <paramref name="owner"/>.
        /// </summary>
        public AuditTrailViewerCellModel(GridModel grid, AuditTrailViewerControl owner)
            : base(grid)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Creates the renderer that lets the owner set the image of each cell.
        /// </summary>
        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new AuditTrailViewerCellRenderer(control, this);
        }

        /// <summary>
        /// Draws an audit trail cell after the owner has prepared its style.
        /// </summary>
        private class AuditTrailViewerCellRenderer : GridStaticCellRenderer
        {
            public AuditTrailViewerCellRenderer(GridControlBase grid, AuditTrailViewerCellModel model)
                : base(grid, model)
            {
            }

            protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
            {
                AuditTrailViewerControl owner = ((AuditTrailViewerCellModel)Model).m_Owner;
                if (owner != null)
                {
                    owner.OnPrepareViewStyleInfo(new GridPrepareViewStyleInfoEventArgs(style));
                }
                base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);
            }
        }
    }
}
