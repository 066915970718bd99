/*
 * Holds a named, editable description of a GDI+ brush that is either none, solid or gradient, and
 * converts it to and from real Brush objects. One settings object is active at a time, while solid
 * and gradient settings are cached separately, so switching BrushType away and back restores the
 * earlier settings. Edits inside the active settings are forwarded as a BrushTypeSettings
 * PropertyChanged plus a Changed event. SetDescription reads an existing brush in, CreateBrush
 * builds a new one, and Clone copies the active settings.
 */
namespace Mivotor.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Xml.Serialization;
    using Mivotor.Common.Serialization;

    public class NamedBrushDescription : INamedGdiObjectDescription, INotifyPropertyChanged, ICloneable
    {
        private string m_Name;
        private BrushType m_BrushType;
        private IBrushTypeSettings m_BrushTypeSettings;
        /// <summary>
        /// Per-type caches that survive type switches; each is created lazily from m_DefaultColor
        /// the first time its type is selected.
        /// </summary>
        private SolidBrushTypeSettings m_SolidBrushTypeSettings;
        private GradientBrushTypeSettings m_GradientBrushTypeSettings;
        /// <summary>
        /// Seed color for lazily created solid or gradient settings.
        /// </summary>
        private Color m_DefaultColor;
        private EventHandler _Changed;
        private PropertyChangedEventHandler _PropertyChanged;

        public NamedBrushDescription()
            : this(string.Empty)
        {
        }

        public NamedBrushDescription(string name)
            : this(name, Color.FromArgb(206, 223, 239))
        {
        }

        /// <summary>
        /// Starts as a solid brush of the given color and subscribes so edits to that color raise
        /// this object's events.
        /// </summary>
        public NamedBrushDescription(string name, Color color)
        {
            m_Name = name;
            m_BrushType = BrushType.Solid;
            m_DefaultColor = color;

            m_SolidBrushTypeSettings = new SolidBrushTypeSettings(color);
            m_BrushTypeSettings = m_SolidBrushTypeSettings;
            m_BrushTypeSettings.Changed += OnBrushTypeSettings_Changed;
        }

        /// <summary>
        /// Settings may be null. Only the cache matching brushType is filled, and the `as` cast
        /// leaves it null when the settings object is of another class.
        /// </summary>
        public NamedBrushDescription(string name, BrushType brushType, IBrushTypeSettings brushTypeSettings)
        {
            m_Name = name;
            m_BrushType = brushType;
            m_BrushTypeSettings = brushTypeSettings;
            if (m_BrushTypeSettings != null)
            {
                m_BrushTypeSettings.Changed += OnBrushTypeSettings_Changed;
            }

            if (brushType == BrushType.Solid)
            {
                m_SolidBrushTypeSettings = m_BrushTypeSettings as SolidBrushTypeSettings;
            }

            if (brushType == BrushType.Gradient)
            {
                m_GradientBrushTypeSettings = m_BrushTypeSettings as GradientBrushTypeSettings;
            }
        }

        /// <summary>
        /// Only the active settings are cloned; the cache for the inactive type is not carried into
        /// the copy.
        /// </summary>
        private NamedBrushDescription(NamedBrushDescription other)
            : this(other.Name, other.BrushType, other.BrushTypeSettings != null ? other.BrushTypeSettings.Clone() as IBrushTypeSettings : null)
        {
        }

        public BrushType BrushType
        {
            get
            {
                return m_BrushType;
            }

            set
            {
                // Assigning the current type does nothing and raises no events.
                if (value != m_BrushType)
                {
                    m_BrushType = value;
                    switch (value)
                    {
                        case BrushType.None:
                            {
                                // Caches are kept, so Solid then None then Solid brings back the
                                // earlier solid color.
                                BrushTypeSettings = null;
                                break;
                            }

                        case BrushType.Solid:
                            {
                                if (m_SolidBrushTypeSettings == null)
                                {
                                    m_SolidBrushTypeSettings = new SolidBrushTypeSettings(m_DefaultColor);
                                }

                                BrushTypeSettings = m_SolidBrushTypeSettings;
                                break;
                            }

                        case BrushType.Gradient:
                            {
                                if (m_GradientBrushTypeSettings == null)
                                {
                                    // The default gradient runs from the seed color to white,
                                    // horizontally.
                                    m_GradientBrushTypeSettings = new GradientBrushTypeSettings(new[] { m_DefaultColor, Color.White }, GradientType.Horizontal);
                                }

                                BrushTypeSettings = m_GradientBrushTypeSettings;
                                break;
                            }

                        default:
                            {
                                // Any enum value other than the three handled ones throws.
                                throw new ArgumentException($"Brushtype {value} was not found");
                            }

                    }

                    // Events are raised only after the active settings have been swapped, so
                    // handlers see the new settings.
                    NotifyPropertyChanged("BrushType");
                    NotifyPropertyChanged("BrushTypeSettings");
                    NotifyChanged();
                }
            }
        }

        public IBrushTypeSettings BrushTypeSettings
        {
            get
            {
                return m_BrushTypeSettings;
            }

            // Moves the Changed subscription from the old settings to the new ones so only the
            // active settings forward events; the reference check prevents subscribing the same
            // object twice.
            private set
            {
                if (!ReferenceEquals(value, m_BrushTypeSettings))
                {
                    if (m_BrushTypeSettings != null)
                    {
                        m_BrushTypeSettings.Changed -= OnBrushTypeSettings_Changed;
                    }

                    m_BrushTypeSettings = value;

                    if (m_BrushTypeSettings != null)
                    {
                        m_BrushTypeSettings.Changed += OnBrushTypeSettings_Changed;
                    }
                }
            }
        }

        public void SetDescription(Brush brush)
        {
            var solidBrush = brush as SolidBrush;
            if (solidBrush != null)
            {
                // A transparent solid brush maps to None, matching the transparent brush
                // CreateBrush returns for None.
                if (solidBrush.Color == Color.Transparent)
                {
                    this.BrushType = BrushType.None;
                    return;
                }

                // Switching the type first makes the cached solid settings active, so the cast
                // below sees them.
                this.BrushType = BrushType.Solid;
                var solidBrowshTypeSettings = this.BrushTypeSettings as SolidBrushTypeSettings;
                solidBrowshTypeSettings.Color = solidBrush.Color;
                return;
            }

            var linearBrush = brush as LinearGradientBrush;
            if (linearBrush != null)
            {
                this.BrushType = BrushType.Gradient;
                var gradientBrushTypeSettings = this.BrushTypeSettings as GradientBrushTypeSettings;
                // The brush's gradient mode is converted to a GradientType and its interpolation
                // colors are copied into the gradient settings.
                gradientBrushTypeSettings.Update(linearBrush.GetLinearGradientMode().ConvertToGradientType(), linearBrush.InterpolationColors.Colors);
                return;
            }

            // Any other brush kind, such as a texture, hatch or path gradient brush, is recorded
            // as None.
            this.BrushType = BrushType.None;
        }

        /// <summary>
        /// Builds a new brush on each call, which the caller must dispose; None yields a
        /// transparent solid brush.
        /// </summary>
        public Brush CreateBrush()
        {
            if (this.BrushType == BrushType.None)
            {
                return new SolidBrush(Color.Transparent);
            }

            return BrushTypeSettings.CreateBrush();
        }

        /// <summary>
        /// Copies the color only when the active settings are solid; otherwise the given brush is
        /// left unchanged.
        /// </summary>
        public void UpdateBrush(SolidBrush solidBrush)
        {
            var solidBrushTypeSettings = this.BrushTypeSettings as SolidBrushTypeSettings;
            if (solidBrushTypeSettings != null)
            {
                solidBrush.Color = solidBrushTypeSettings.Color;
            }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public event EventHandler Changed
        {
            add { _Changed += value; }
            remove { _Changed -= value; }
        }

        private void NotifyChanged()
        {
            if (_Changed != null)
            {
                _Changed(this, new EventArgs());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised only by the currently active settings, since the BrushTypeSettings setter moves
        /// the subscription.
        /// </summary>
        private void OnBrushTypeSettings_Changed(object sender, EventArgs e)
        {
            NotifyPropertyChanged("BrushTypeSettings");
            NotifyChanged();
        }

        /// <summary>
        /// The copy starts with no event subscribers because the handler fields are not copied.
        /// </summary>
        public object Clone()
        {
            return new NamedBrushDescription(this);
        }
    }
}
