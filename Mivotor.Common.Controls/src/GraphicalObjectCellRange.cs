/*
 * Places a graphical object on a page grid using fractional cell coordinates, serialized through
 * the four marked edge fields. The public constructors check the bounds and store the edges.
 * ConvertToCellRange floors the edges to a whole-cell CellRange, and IsIncludedBy and the address
 * text build on that conversion. Equality and hashing compare the four raw double edges.
 */
using System;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// class containing the cell range for a graphical object on a file page
    /// </summary>
    [CmDataContract]
    public class GraphicalObjectCellRange 
    {

        #region fields
        /// <summary>
        /// Edges are fractional column and row positions; the MemberName values are the serialized
        /// field names.
        /// </summary>
        [CmDataMemberAttribute(MemberName = "Left")]
        private double m_Left;
        [CmDataMemberAttribute(MemberName = "Top")]
        private double m_Top;
        [CmDataMemberAttribute(MemberName = "Right")]
        private double m_Right;
        [CmDataMemberAttribute(MemberName = "Bottom")]
        private double m_Bottom;

        /// <summary>
        /// Leaves all four edges at zero without running the bounds checks of the public
        /// constructor.
        /// </summary>
        private GraphicalObjectCellRange()
        {
        }

        /// <summary>
        /// A single point: right equals left and bottom equals top.
        /// </summary>
        public GraphicalObjectCellRange(double left, double top)
            : this(left, top, left, top)
        {
        }

        public GraphicalObjectCellRange(double left, double top, double right, double bottom)
        {
            // Only the outer limits are checked: left and top must be at least 0, and right and
            // bottom at most 65535. Nothing requires left <= right or top <= bottom.
            if (left < 0)
                throw new ArgumentException("The left column is lower than 0");

            if (top < 0)
                throw new ArgumentException("The top row is lower than 0");

            if (bottom > 65535)
                throw new ArgumentException("The bottom row pass the maximum value");

            if (right > 65535)
                throw new ArgumentException("The right column pass the maximum value");

            m_Top = top;
            m_Bottom = bottom;
            m_Left = left;
            m_Right = right;

        }
        #endregion

        #region properties
        public double Left
        {
            get { return m_Left; }
        }
        public double Top
        {
            get { return m_Top; }
        }
        public double Right
        {
            get { return m_Right; }
        }
        public double Bottom
        {
            get { return m_Bottom; }
        }

        /// <summary>
        /// Counts cells inclusively, so Top 2 and Bottom 4 give 3; fractional edges carry through,
        /// so Top 2.5 and Bottom 4.2 give 2.7.
        /// </summary>
        public double Height
        {
            get { return Math.Abs(Bottom - Top + 1); }
        }
        public double Width
        {
            get { return Math.Abs(Right - Left + 1); }
        }

        /// <summary>
        /// Builds the address text from the raw fractional edges, not from the floored range of
        /// ConvertToCellRange.
        /// </summary>
        public string Adress
        {
            get { return CellRange.ConvertToCellAdressFormat(Left, Top, Right, Bottom); }
        }

        #endregion

        #region methods

        /// <summary>
        /// Left and top are floored directly, while right and bottom are nudged down by 0.00001
        /// before flooring. An edge lying exactly on a boundary therefore ends in the previous
        /// cell. Example: Right 5.0 gives floor(4.99999) = 4, while Right 4.7 also gives 4.
        /// </summary>
        public Mivotor.Common.Controls.CellRange ConvertToCellRange()
        {
            int left = (int)Math.Floor(Left);
            int top = (int)Math.Floor(Top);
            //when the right = 4.7 for example, it should return a range of 0 - 4 not 0 - 5
            int right = (int)Math.Floor(Right - 0.00001);
            int bottom = (int)Math.Floor(Bottom - 0.00001);

            //when the right is closer to a pixel boundary than it is to the left
            // then the conversion error will be negative leading to an invalid cell range
            if (right < left)
                right = left;
            // Example: Top 2.0 and Bottom 2.0 give bottom floor(1.99999) = 1, which is below 2, so
            // bottom is raised to 2 and the range stays one cell high.
            if (bottom < top)
                bottom = top;

            return new CellRange(left, top, right, bottom);
        }

        /// <summary>
        /// Works on the floored whole-cell range, with every side compared inclusively. A range
        /// touching otherRange's edges therefore still counts as included, for example 1..3 inside
        /// 1..3.
        /// </summary>
        public bool IsIncludedBy(CellRange otherRange)
        {
            Mivotor.Common.Controls.CellRange rangeConverted = this.ConvertToCellRange();
            if (otherRange.Left <= rangeConverted.Left
                && otherRange.Top <= rangeConverted.Top
                && otherRange.Right >= rangeConverted.Right
                && otherRange.Bottom >= rangeConverted.Bottom)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Compares the four doubles exactly, so edges differing by any rounding amount make the
        /// ranges unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            GraphicalObjectCellRange other = obj as GraphicalObjectCellRange;
            // Comparing with null or another type returns false.
            if (other == null)
                return false;

            if (Left == other.Left
                && Right == other.Right
                && Top == other.Top
                && Bottom == other.Bottom)
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Combines the four edges, so two ranges that are equal under Equals give the same hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplication by 31 may overflow int; unchecked makes it wrap instead of throwing.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + Left.GetHashCode();
                hash = hash * 31 + Top.GetHashCode();
                hash = hash * 31 + Right.GetHashCode();
                hash = hash * 31 + Bottom.GetHashCode();
                return hash;
            }
        }


        /// <summary>
        /// Returns the same address text as the Adress property.
        /// </summary>
        public override string ToString()
        {
            return Adress;
        }
        #endregion
    }
}
