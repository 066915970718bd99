using Mivotor.Common.Controls.PlotGridControls;
using Mivotor.Common.Plotting.Model;
using System;
using System.Drawing;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Describes a brush style in a form that can be edited.
	/// </summary>
	public class BrushStyleDescription : IStyleDescription, System.ComponentModel.INotifyPropertyChanged
	{
		private string m_Name = null;
		private Color m_DefaultColor = Color.White;

		private BrushType m_BrushType;
		private IBrushStyleSettings m_BrushStyleSettings;
		/// <summary>
		/// The solid and gradient settings are kept after switching away, so switching back
		/// restores what the user last chose.
		/// </summary>
		private SolidBrushStyleSettings m_SolidBrushStyleSettings;
		private LinearGradientBrushStyleSettings m_LinearGradientBrushStyleSettings;

		/// <summary>
		/// Creates an instance of a brush style description.
		/// </summary>
		/// <param name="name">The name of the style description.</param>
		public BrushStyleDescription(string name)
		{
			m_Name = name;
		}

		#region IDescription

		/// <summary>
		/// Gets the name of this description.
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		/// <summary>
		/// Occurs when the value of this description or of one of its child descriptions changes.
		/// </summary>
		public event EventHandler Changed = null;

		/// <summary>
		/// Notifies of a change.
		/// </summary>
		protected void NotifyChanged()
		{
			if (Changed != null)
				Changed(this, new EventArgs());
		}

		#endregion // IDescription

		#region properties

		/// <summary>
		/// The brush type that have been chosen by the user.
		/// </summary>
		public BrushType BrushType
		{
			get
			{
				return m_BrushType;
			}
			set
			{
				// Assigning the current type does nothing, so Update keeps the existing settings
				// object and only overwrites its values.
				if (value != m_BrushType)
				{
					m_BrushType = value;
					switch (value)
					{
						case BrushType.None:
							this.BrushStyleSettings = null;
							break;
						case BrushType.Solid:
							if (m_SolidBrushStyleSettings == null)
							{
								m_SolidBrushStyleSettings = new SolidBrushStyleSettings(m_DefaultColor);
							}
							this.BrushStyleSettings = m_SolidBrushStyleSettings;
							break;
						case BrushType.Gradient:
							if (m_LinearGradientBrushStyleSettings == null)
							{
								// The gradient default runs from the default color to white and is
								// created only once.
								m_LinearGradientBrushStyleSettings = new LinearGradientBrushStyleSettings(new Color[] { m_DefaultColor, Color.White }, LinearGradientDirection.Diagonal135);
							}
							this.BrushStyleSettings = m_LinearGradientBrushStyleSettings;
							break;
						default:
							throw new ArgumentException("Brushtype " + value.ToString() + " was not found");
					}
					this.NotifyPropertyChanged("BrushType");
					this.NotifyPropertyChanged("BrushTypeSettings");
					NotifyChanged();
				}
			}
		}

		/// <summary>
		/// The brush style setting valid for the brush type which has been chosen by the user.
		/// </summary>
		public IBrushStyleSettings BrushStyleSettings
		{
			get
			{
				return m_BrushStyleSettings;
			}
			private set
			{
				// Reassigning the same cached object would otherwise subscribe the handler a
				// second time.
				if (!ReferenceEquals(value, m_BrushStyleSettings))
				{
					if (m_BrushStyleSettings != null)
					{
						// Detaching the old settings stops their later changes from raising events
						// on this description.
						m_BrushStyleSettings.Changed -= new EventHandler(this.OnBrushStyleSettings_Changed);
					}
					m_BrushStyleSettings = value;
					if (m_BrushStyleSettings != null)
					{
						m_BrushStyleSettings.Changed += new EventHandler(this.OnBrushStyleSettings_Changed);
					}
				}
			}
		}

		#endregion // properties

		#region methods

		/// <summary>
		/// Converts a brush style into a brush style description.
		/// </summary>
		/// <param name="style"></param>
		public void Update(BrushStyle style)
		{
			SolidBrushStyle solidStyle = style as SolidBrushStyle;
			if (solidStyle != null)
			{
				// A transparent solid style is read as no fill, matching the transparent solid
				// style that ConvertToBrushStyle produces for None, so the two conversions
				// round-trip.
				if (solidStyle.Color == Color.Transparent)
				{
					this.BrushType = BrushType.None;
				}
				else
				{
					this.BrushType = BrushType.Solid;
					SolidBrushStyleSettings solidSettings = this.BrushStyleSettings as SolidBrushStyleSettings;
					solidSettings.Color = solidStyle.Color;
				}
			}
			// Styles that are neither solid nor gradient, and null, leave this description
			// unchanged.
			LinearGradientBrushStyle linearGradientStyle = style as LinearGradientBrushStyle;
			if (linearGradientStyle != null)
			{
				this.BrushType = BrushType.Gradient;
				LinearGradientBrushStyleSettings linearGradientSettings = this.BrushStyleSettings as LinearGradientBrushStyleSettings;
				linearGradientSettings.Update(linearGradientStyle.GradientDirection,linearGradientStyle.Colors);
				// This only affects settings objects not yet created; for example, a later first
				// switch to Solid starts with the gradient's first color.
				m_DefaultColor = linearGradientStyle.Colors[0];
			}
		}

		/// <summary>
		/// Converts the brush style description into a brush style.
		/// </summary>
		/// <returns></returns>
		public BrushStyle ConvertToBrushStyle()
		{
			BrushStyle style = null;
			if (this.BrushType == BrushType.None)
			{
				style = new SolidBrushStyle(Color.Transparent);
			}
			else if (this.BrushType == BrushType.Solid)
			{
				SolidBrushStyleSettings settings = this.BrushStyleSettings as SolidBrushStyleSettings;
				style = new SolidBrushStyle(settings.Color);
			}
			else if (this.BrushType == BrushType.Gradient)
			{
				LinearGradientBrushStyleSettings settings = this.BrushStyleSettings as LinearGradientBrushStyleSettings;
				style = new LinearGradientBrushStyle(settings.GradientDirection,settings.Colors);
			}
			// This is null for any brush type other than the three handled above.
			return style;
		}

		#endregion // methods

		#region PropertyChanged

		private System.ComponentModel.PropertyChangedEventHandler m_PropertyChanged = null;

		/// <summary>
		/// Implements INotifyPropertyChanged.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				m_PropertyChanged += value;
			}
			remove
			{
				m_PropertyChanged -= value;
			}
		}

		/// <summary>
		/// Notifies of a property change.
		/// </summary>
		/// <param name="propertyName"></param>
		protected void NotifyPropertyChanged(string propertyName)
		{
			if (m_PropertyChanged != null)
				m_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		#endregion // PropertyChanged

		/// <summary>
		/// Event handler for Changed events coming from the BrushStyleSettings.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnBrushStyleSettings_Changed(object sender, EventArgs e)
		{
			// Edits inside the settings are reported both as a property change and as Changed.
			NotifyPropertyChanged("BrushStyleSettings");
			NotifyChanged();
		}
	}
}
