/*
 * Maps LineWidth values to localized labels, to millimetres and to points, and maps a measured
 * width back to the nearest LineWidth. It also defines the grid cell model whose renderer draws
 * these widths. Both lookup tables list the same widths in the same order. Every conversion is a
 * linear scan over one of them, with a three-quarter-point default.
 */
using System;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
	public static class LineWidth_Extensions
	{
		/// <summary>
		/// Default widths used whenever a lookup finds no entry: 0.26 mm and 0.75 pt.
		/// </summary>
		public const float ThreeQuarterPtMMValue = 0.26f;
		public const float ThreeQuarterPtPtValue = 0.75f;

		public static string ToLocalizedString(this LineWidth lineWidth)
		{
			switch (lineWidth)
			{
				case LineWidth.QuarterPt:
					return Properties.Resources.LineWidth_QuarterPt;
				case LineWidth.HalfPt:
					return Properties.Resources.LineWidth_HalfPt;
				case LineWidth.ThreeQuarterPt:
					return Properties.Resources.LineWidth_ThreeQuarterPt;
				case LineWidth.OnePt:
					return Properties.Resources.LineWidth_OnePt;
				case LineWidth.OneAndHalfPt:
					return Properties.Resources.LineWidth_OneAndHalfPt;
				case LineWidth.TwoAndQuarterPt:
					return Properties.Resources.LineWidth_TwoAndQuarterPt;
				case LineWidth.ThreePt:
					return Properties.Resources.LineWidth_ThreePt;
				case LineWidth.FourAndHalfPt:
					return Properties.Resources.LineWidth_FourAndHalfPt;
				case LineWidth.SixPt:
					return Properties.Resources.LineWidth_SixPt;
				// Values without a case above have no resource string and show their enum name
				// instead.
				default:
					return lineWidth.ToString();
			}
		} 

		private struct LineWidthValuePair
		{
			private LineWidth m_LineWidth;
			private float m_Value;

			public LineWidth LineWidth
			{
				get { return m_LineWidth; }
			}

			public float Value
			{
				get { return m_Value; }
				set { m_Value = value; }
			}

			public LineWidthValuePair(LineWidth lineWidth, float value)
			{
				m_LineWidth = lineWidth;
				m_Value = value;
			}
		}

		/// <summary>
		/// Each millimetre entry is the point size times about 0.353 mm per point; for example, 1.5
		/// pt gives 0.529 and 6 pt gives 2.117.
		/// </summary>
		private static LineWidthValuePair[] s_LineWidthMMValuePairs = new LineWidthValuePair[]
		{
			new LineWidthValuePair(LineWidth.QuarterPt, 0.088f),
			new LineWidthValuePair(LineWidth.HalfPt, 0.176f),
			new LineWidthValuePair(LineWidth.ThreeQuarterPt, ThreeQuarterPtMMValue),
			new LineWidthValuePair(LineWidth.OnePt, 0.353f),
			new LineWidthValuePair(LineWidth.OneAndHalfPt, 0.529f),
			new LineWidthValuePair(LineWidth.TwoAndQuarterPt, 0.794f),
			new LineWidthValuePair(LineWidth.ThreePt, 1.058f),
			new LineWidthValuePair(LineWidth.FourAndHalfPt, 1.588f),
			new LineWidthValuePair(LineWidth.SixPt, 2.117f),
		};

		/// <summary>
		/// Point sizes are built from 0.75 pt: QuarterPt 0.25, HalfPt 0.5, OnePt 1.0, and so on up
		/// to SixPt 6.0.
		/// </summary>
		private static LineWidthValuePair[] s_LineWidthPtValuePairs = new LineWidthValuePair[]
		{
			new LineWidthValuePair(LineWidth.QuarterPt, ThreeQuarterPtPtValue / 3),
			new LineWidthValuePair(LineWidth.HalfPt, ThreeQuarterPtPtValue / 3 * 2),
			new LineWidthValuePair(LineWidth.ThreeQuarterPt, ThreeQuarterPtPtValue),
			new LineWidthValuePair(LineWidth.OnePt, ThreeQuarterPtPtValue / 3 * 4),
			new LineWidthValuePair(LineWidth.OneAndHalfPt, ThreeQuarterPtPtValue * 2),
			new LineWidthValuePair(LineWidth.TwoAndQuarterPt, ThreeQuarterPtPtValue * 3),
			new LineWidthValuePair(LineWidth.ThreePt, ThreeQuarterPtPtValue * 4),
			new LineWidthValuePair(LineWidth.FourAndHalfPt, ThreeQuarterPtPtValue * 6),
			new LineWidthValuePair(LineWidth.SixPt, ThreeQuarterPtPtValue * 8),
		};

		public static double ConvertToMM(this LineWidth lineWidth)
		{
			foreach (LineWidthValuePair valuePair in s_LineWidthMMValuePairs)
			{
				if (lineWidth == valuePair.LineWidth)
				{
					return valuePair.Value;
				}
			}
			// Any value missing from the table returns the three-quarter-point width instead of
			// throwing.
			return ThreeQuarterPtMMValue;
		}

		public static double ConvertToPT(this LineWidth lineWidth)
		{
			foreach (LineWidthValuePair valuePair in s_LineWidthPtValuePairs)
			{
				if (lineWidth == valuePair.LineWidth)
				{
					return valuePair.Value;
				}
			}
			return .75;
		}

		/// <summary>
		/// Picks the table entry closest to widthMM, and the strict less-than keeps the earlier,
		/// thinner entry on a tie. For 0.3 mm the gaps are 0.04 to ThreeQuarterPt and 0.053 to
		/// OnePt, so ThreeQuarterPt wins. NaN input matches no entry and returns ThreeQuarterPt.
		/// </summary>
		public static LineWidth ConvertToLineWidth(this float widthMM)
		{
			double minDifference = double.MaxValue;
			LineWidth lineWidth = LineWidth.ThreeQuarterPt;
			foreach (LineWidthValuePair valuePair in s_LineWidthMMValuePairs)
			{
				double difference = Math.Abs(widthMM - valuePair.Value);
				if (difference < minDifference)
				{
					minDifference = difference;
					lineWidth = valuePair.LineWidth;
				}
			}
			return lineWidth;
		}

		/// <summary>
		/// Runs the same nearest-match search against the point table. For 1.1 the gaps are 0.1 to
		/// OnePt and 0.4 to OneAndHalfPt, so OnePt is returned.
		/// </summary>
		public static LineWidth ConvertToLineWidthUsingPoints(this float widthPixel)
		{
			double minDifference = double.MaxValue;
			LineWidth lineWidth = LineWidth.ThreeQuarterPt;
			foreach (LineWidthValuePair valuePair in s_LineWidthPtValuePairs)
			{
				double difference = Math.Abs(widthPixel - valuePair.Value);
				if (difference < minDifference)
				{
					minDifference = difference;
					lineWidth = valuePair.LineWidth;
				}
			}
			return lineWidth;
		}
	}

	public class LineWidthComboBoxCellModel : GridComboBoxCellModel
	{
		protected LineWidthComboBoxCellModel( SerializationInfo info, StreamingContext context ) : 
			base ( info, context )
		{}

		public LineWidthComboBoxCellModel(GridModel grid) : base(grid)
		{
			// Turning AllowFloating off keeps each cell's content from floating over neighbouring
			// cells.
			this.AllowFloating = false;
		}

		public override GridCellRendererBase CreateRenderer(GridControlBase control)
		{
			return new LineWidthComboBoxCellRenderer(control, this);
		}
	}
}
