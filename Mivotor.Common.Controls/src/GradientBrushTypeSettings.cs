/*
 * Holds a gradient's colour list and direction and turns them into a GDI+ linear-gradient brush
 * laid out on the unit square, which callers such as the brush cell renderer stretch over the area
 * they fill. The colours are spread evenly along the axis through a ColorBlend. Update replaces
 * both values and raises Changed, while Clone returns a copy with its own colour array. The
 * companion extension class converts between GradientType and LinearGradientMode, reads the mode
 * back from a brush's transform and gives localized names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Mivotor.Common.Controls
{
    public class GradientBrushTypeSettings : IBrushTypeSettings, ICloneable
    {
        #region Constructors ---------------------------------------------------------------

        /// <summary>
        /// Stores the caller's array itself, so later changes the caller makes to it show through
        /// Colors; Changed is not raised here.
        /// </summary>
        public GradientBrushTypeSettings(Color[] colors, GradientType gradientType)
        {
            m_Colors = colors;
            m_GradientType = gradientType;
        }

        private GradientBrushTypeSettings(GradientBrushTypeSettings other)
        {
            // Each colour is copied into a new array, so the clone and the original do not share
            // one array.
            m_Colors = new Color[other.Colors.Length];
            for (int i = 0; i < m_Colors.Length; i++)
            {
                m_Colors[i] = other.Colors[i];
            }
            m_GradientType = other.GradientType;
        }

        #endregion

        public GradientType GradientType
        {
            get { return m_GradientType; }
        }

        public Color[] Colors
        {
            get { return m_Colors; }
        }

        /// <summary>
        /// Both values are replaced together, and only then is Changed raised, once.
        /// </summary>
        public void Update(GradientType gradientType, Color[] colors)
        {
            m_GradientType = gradientType;
            m_Colors = colors;

            NotifyChanged();
        }

        private ColorBlend CreateColorBlend()
        {
            ColorBlend cb = new ColorBlend(Colors.Length);
            cb.Colors = Colors;
            // Positions are evenly spaced from 0 to 1: three colours give 0, 0.5 and 1, and a
            // single colour gives just 0.
            float[] positions = new float[Colors.Length];

            positions[0] = 0f;
            for (int i = 1; i < positions.Length; i++)
            {
                positions[i] = ((float)i / (positions.Length - 1));
            }

            cb.Positions = positions;
            return cb;
        }

        public override string ToString()
        {
            return "Gradient Brush";
        }

        public Brush CreateBrush()
        {
            // The gradient should be between these two points.
            var p1 = new Point(0,0);
            var p2 = new Point(0,0);
            // Each case sets the gradient axis from p1 to p2 in unit coordinates with y pointing
            // down. Vertical runs bottom to top, BackwardDiagonal bottom-right to top-left and
            // ForwardDiagonal bottom-left to top-right. Horizontal and any other value run left to
            // right.
            switch(GradientType)
            {
                case GradientType.Vertical:
                    p1 = new Point(0,1);
                    p2 = new Point(0,0);
                    break;
                case GradientType.BackwardDiagonal:
                    p1 = new Point(1,1);
                    p2 = new Point(0,0);
                    break;
                case GradientType.ForwardDiagonal:
                    p1 = new Point(0,1);
                    p2 = new Point(1,0);
                    break;
                case GradientType.Horizontal:
                default:
                    p1 = new Point(0,0);
                    p2 = new Point(1,0);
                    break;
            }

            // Colors[0] and Colors[1] are read here, so at least two colours are needed; the
            // InterpolationColors blend then decides the colours along the axis.
            return
                new LinearGradientBrush(p1, p2, Colors[0], Colors[1])
                    {
                        InterpolationColors = CreateColorBlend()
                    };
        }

        #region Event notifiers ------------------------------------------------------------

        public event EventHandler Changed;

        /// <summary>
        /// Raised only when a handler is attached, with this settings object as the sender.
        /// </summary>
        private void NotifyChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        #endregion


        #region ICloneable Members

        public object Clone()
        {
            return new GradientBrushTypeSettings(this);
        }

        #endregion

        #region Member fields --------------------------------------------------------------

        private Color[] m_Colors;
        private GradientType m_GradientType;

        #endregion
    }

    /// <summary> Helper extension methods for GradientType enum </summary>
    public static class GradientType_Extensions
    {
        /// <summary> Converts the GradientType to a localized string. </summary>
        public static string ToLocalizedString(this GradientType gradientType)
        {
            // The text comes from whatever type converter is attached to GradientType.
            var converter = TypeDescriptor.GetConverter(typeof(GradientType));
            return converter.ConvertToString(gradientType);
        }

        /// <summary> Convert from GradientType datatype to LinearGradientMode </summary>
        public static LinearGradientMode ConvertToLinearGradientMode(this GradientType gradientType)
        {
            // Any value other than the four directions, such as UnknownEnumValue, throws an
            // ArgumentException that names it.
            switch (gradientType)
            {
                case GradientType.Horizontal: return LinearGradientMode.Horizontal;
                case GradientType.Vertical: return LinearGradientMode.Vertical;
                case GradientType.BackwardDiagonal: return LinearGradientMode.BackwardDiagonal;
                case GradientType.ForwardDiagonal: return LinearGradientMode.ForwardDiagonal;
                default: throw new ArgumentException("Unknown GradientType." + gradientType.ToString());
            }
        }

        /// <summary>
        /// A brush does not keep the mode it was made with; the mode shows in the angle by which
        /// the brush's transform turns the gradient axis: 0 horizontal, 90 vertical, between them
        /// forward diagonal, beyond 90 backward diagonal. The sign of the angle is dropped, as
        /// CreateBrush runs its axes upwards (negative angles) where the modes run downwards.
        /// </summary>
        public static LinearGradientMode GetLinearGradientMode(this LinearGradientBrush brush)
        {
            float[] elements = brush.Transform.Elements;
            // Only the first two matrix elements are used. With elements 0 and -1, atan2(-1, 0) is
            // -90 degrees, which becomes 90 after Abs and gives Vertical. A one-degree tolerance
            // lets 0.5 count as Horizontal and 89.5 as Vertical, while 45 gives ForwardDiagonal
            // and 135 BackwardDiagonal.
            double angle = Math.Abs(Math.Atan2(elements[1], elements[0]) * 180 / Math.PI);
            if (angle < 1)
            {
                return LinearGradientMode.Horizontal;
            }
            if (Math.Abs(angle - 90) < 1)
            {
                return LinearGradientMode.Vertical;
            }
            return angle < 90 ? LinearGradientMode.ForwardDiagonal : LinearGradientMode.BackwardDiagonal;
        }

        public static GradientType ConvertToGradientType(this LinearGradientMode linGradientMode)
        {
            // The reverse of ConvertToLinearGradientMode, except that an unmatched mode yields
            // UnknownEnumValue instead of throwing.
            switch (linGradientMode)
            {
                case LinearGradientMode.Horizontal: return GradientType.Horizontal;
                case LinearGradientMode.Vertical: return GradientType.Vertical;
                case LinearGradientMode.BackwardDiagonal: return GradientType.BackwardDiagonal;
                case LinearGradientMode.ForwardDiagonal: return GradientType.ForwardDiagonal;
                default: return GradientType.UnknownEnumValue;
            }
        }
    }
}
