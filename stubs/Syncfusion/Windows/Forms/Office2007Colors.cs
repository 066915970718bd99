// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// The colours of one Office 2007 theme, each derived from the theme's base colour. One shared
	/// table exists per theme; the Managed table follows the colour given to ApplyManagedColors.
	/// </summary>
	public class Office2007Colors
	{
		private static readonly Dictionary<Office2007Theme, Office2007Colors> s_Tables = new Dictionary<Office2007Theme, Office2007Colors>();
		private static Office2007Theme s_DefaultTheme = Office2007Theme.Blue;

		private Color m_GroupBarBorderColor;
		private Color m_GroupBarClientAreaBackground;
		private Color m_GroupBarHeaderColorDark;
		private Color m_GroupBarHeaderColorLight;
		private Color m_GroupBarHeaderTextColor;
		private Color m_GroupBarHighlightColorDark;
		private Color m_GroupBarHighlightColorLight;
		private Color m_GroupBarItemColorDark;
		private Color m_GroupBarItemColorLight;
		private Color m_GroupBarItemTextColor;
		private Color m_GroupBarSelectedColorDark;
		private Color m_GroupBarSelectedColorLight;
		private Color m_GroupBarSelectedHighlightColorDark;
		private Color m_GroupBarSelectedHighlightColorLight;
		private Color m_GroupBarSelectedTopColorDark;
		private Color m_GroupBarSelectedTopColorLight;
		private Color m_MenuItemBorderColor;
		private Color m_MenuItemDarkColor;
		private Color m_MenuItemLightColor;
		private Color m_ButtonDefaultBorderColor;
		private Color m_ButtonDefaultBottomColor;
		private Color m_ButtonDefaultInternalBorderColor;
		private Color m_ButtonDefaultTopColor;
		private Color m_ButtonDisabledBorderColor;
		private Color m_ButtonDisabledBottomColor;
		private Color m_ButtonDisabledTopColor;
		private Color m_ButtonPressedBorderColor;
		private Color m_ButtonPressedBottomColor;
		private Color m_ButtonPressedInternalBorderColor;
		private Color m_ButtonPressedTopColor;
		private Color m_ButtonSelectedBorderColor;
		private Color m_ButtonSelectedBottomColor;
		private Color m_ButtonSelectedInternalBorderColor;
		private Color m_ButtonSelectedTopColor;
		private Color m_ColorUIAdvBackColor;
		private Color m_UpDownArrowEndColor;
		private Color m_UpDownArrowStartColor;
		private Color m_UpDownBackgroundDisabledEndColor;
		private Color m_UpDownBackgroundDisabledStartColor;
		private Color m_UpDownBackgroundHotBottomEndColor;
		private Color m_UpDownBackgroundHotBottomStartColor;
		private Color m_UpDownBackgroundHotTopEndColor;
		private Color m_UpDownBackgroundHotTopStartColor;
		private Color m_UpDownBackgroundNormalColor;
		private Color m_UpDownBackgroundNormalEndColor;
		private Color m_UpDownBackgroundNormalStartColor;
		private Color m_UpDownBackgroundPressedBottomEndColor;
		private Color m_UpDownBackgroundPressedBottomStartColor;
		private Color m_UpDownBackgroundPressedTopEndColor;
		private Color m_UpDownBackgroundPressedTopStartColor;
		private Color m_UpDownBorderDisabledColor;
		private Color m_UpDownBorderHotColor;
		private Color m_UpDownBorderNormalColor;
		private Color m_UpDownBorderPressedColor;
		private Color m_UpDownInnerBorderHotEndColor;
		private Color m_UpDownInnerBorderHotStartColor;
		private Color m_UpDownInnerBorderPressedEndColor;
		private Color m_UpDownInnerBorderPressedStartColor;

		private Office2007Colors(Color baseColor)
		{
			Fill(baseColor);
		}

		#region Static members

		/// <summary>
		/// Sets the theme that Default stands for.
		/// </summary>
		public static Office2007Theme DefaultTheme
		{
			set { s_DefaultTheme = value; }
		}

		/// <summary>
		/// Gets the table of the default theme.
		/// </summary>
		public static Office2007Colors Default
		{
			get { return GetColorTable(s_DefaultTheme); }
		}

		/// <summary>
		/// Gets the shared table of <paramref name="theme"/>; Default and unnamed values give the
		/// default theme's table.
		/// </summary>
		public static Office2007Colors GetColorTable(Office2007Theme theme)
		{
			if (theme != Office2007Theme.Blue && theme != Office2007Theme.Silver && theme != Office2007Theme.Black && theme != Office2007Theme.Managed)
			{
				theme = s_DefaultTheme == Office2007Theme.Default ? Office2007Theme.Blue : s_DefaultTheme;
			}
			lock (s_Tables)
			{
				Office2007Colors table;
				if (!s_Tables.TryGetValue(theme, out table))
				{
					table = new Office2007Colors(BaseColorOf(theme));
					s_Tables.Add(theme, table);
				}
				return table;
			}
		}

		/// <summary>
		/// Derives the Managed table from <paramref name="baseColor"/> and repaints
		/// <paramref name="form"/>.
		/// </summary>
		public static void ApplyManagedColors(Form form, Color baseColor)
		{
			GetColorTable(Office2007Theme.Managed).Fill(baseColor);
			if (form != null)
			{
				form.Invalidate(true);
			}
		}

		private static Color BaseColorOf(Office2007Theme theme)
		{
			switch (theme)
			{
				case Office2007Theme.Silver:
					return Color.FromArgb(208, 212, 221);
				case Office2007Theme.Black:
					return Color.FromArgb(83, 83, 83);
				case Office2007Theme.Managed:
					return Color.FromArgb(165, 165, 165);
				default:
					return Color.FromArgb(141, 178, 227);
			}
		}

		private static Color Blend(Color from, Color to, float amount)
		{
			return Color.FromArgb(
				(int)(from.R + (to.R - from.R) * amount),
				(int)(from.G + (to.G - from.G) * amount),
				(int)(from.B + (to.B - from.B) * amount));
		}

		#endregion

		private void Fill(Color baseColor)
		{
			m_GroupBarBorderColor = Blend(baseColor, Color.Black, 0.2f);
			m_GroupBarClientAreaBackground = Blend(baseColor, Color.White, 0.85f);
			m_GroupBarHeaderColorDark = Blend(baseColor, Color.White, 0.4f);
			m_GroupBarHeaderColorLight = Blend(baseColor, Color.White, 0.7f);
			m_GroupBarHeaderTextColor = Blend(baseColor, Color.Black, 0.7f);
			m_GroupBarHighlightColorDark = Blend(baseColor, Color.White, 0.3f);
			m_GroupBarHighlightColorLight = Blend(baseColor, Color.White, 0.6f);
			m_GroupBarItemColorDark = Blend(baseColor, Color.White, 0.5f);
			m_GroupBarItemColorLight = Blend(baseColor, Color.White, 0.8f);
			m_GroupBarItemTextColor = Blend(baseColor, Color.Black, 0.7f);
			m_GroupBarSelectedColorDark = Blend(baseColor, Color.Black, 0.1f);
			m_GroupBarSelectedColorLight = Blend(baseColor, Color.White, 0.2f);
			m_GroupBarSelectedHighlightColorDark = Blend(baseColor, Color.Black, 0.2f);
			m_GroupBarSelectedHighlightColorLight = Blend(baseColor, Color.White, 0.1f);
			m_GroupBarSelectedTopColorDark = Blend(baseColor, Color.Black, 0.1f);
			m_GroupBarSelectedTopColorLight = Blend(baseColor, Color.White, 0.3f);
			m_MenuItemBorderColor = Blend(baseColor, Color.Black, 0.2f);
			m_MenuItemDarkColor = Blend(baseColor, Color.White, 0.4f);
			m_MenuItemLightColor = Blend(baseColor, Color.White, 0.8f);
			m_ButtonDefaultBorderColor = Blend(baseColor, Color.Black, 0.4f);
			m_ButtonDefaultBottomColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonDefaultInternalBorderColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonDefaultTopColor = Blend(baseColor, Color.White, 0.6f);
			m_ButtonDisabledBorderColor = Blend(baseColor, Color.Black, 0.4f);
			m_ButtonDisabledBottomColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonDisabledTopColor = Blend(baseColor, Color.White, 0.6f);
			m_ButtonPressedBorderColor = Blend(baseColor, Color.Black, 0.4f);
			m_ButtonPressedBottomColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonPressedInternalBorderColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonPressedTopColor = Blend(baseColor, Color.White, 0.6f);
			m_ButtonSelectedBorderColor = Blend(baseColor, Color.Black, 0.4f);
			m_ButtonSelectedBottomColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonSelectedInternalBorderColor = Blend(baseColor, Color.White, 0.3f);
			m_ButtonSelectedTopColor = Blend(baseColor, Color.White, 0.6f);
			m_ColorUIAdvBackColor = Blend(baseColor, Color.White, 0.9f);
			m_UpDownArrowEndColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownArrowStartColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownBackgroundDisabledEndColor = Blend(baseColor, Color.White, 0.3f);
			m_UpDownBackgroundDisabledStartColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundHotBottomEndColor = Blend(baseColor, Color.White, 0.3f);
			m_UpDownBackgroundHotBottomStartColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundHotTopEndColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundHotTopStartColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundNormalColor = Blend(baseColor, Color.White, 0.3f);
			m_UpDownBackgroundNormalEndColor = Blend(baseColor, Color.White, 0.3f);
			m_UpDownBackgroundNormalStartColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundPressedBottomEndColor = Blend(baseColor, Color.White, 0.3f);
			m_UpDownBackgroundPressedBottomStartColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundPressedTopEndColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBackgroundPressedTopStartColor = Blend(baseColor, Color.White, 0.6f);
			m_UpDownBorderDisabledColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownBorderHotColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownBorderNormalColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownBorderPressedColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownInnerBorderHotEndColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownInnerBorderHotStartColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownInnerBorderPressedEndColor = Blend(baseColor, Color.Black, 0.4f);
			m_UpDownInnerBorderPressedStartColor = Blend(baseColor, Color.Black, 0.4f);
		}

		#region Colours

		/// <summary>Gets or sets the GroupBarBorderColor colour.</summary>
		public Color GroupBarBorderColor { get { return m_GroupBarBorderColor; } set { m_GroupBarBorderColor = value; } }
		/// <summary>Gets or sets the GroupBarClientAreaBackground colour.</summary>
		public Color GroupBarClientAreaBackground { get { return m_GroupBarClientAreaBackground; } set { m_GroupBarClientAreaBackground = value; } }
		/// <summary>Gets or sets the GroupBarHeaderColorDark colour.</summary>
		public Color GroupBarHeaderColorDark { get { return m_GroupBarHeaderColorDark; } set { m_GroupBarHeaderColorDark = value; } }
		/// <summary>Gets or sets the GroupBarHeaderColorLight colour.</summary>
		public Color GroupBarHeaderColorLight { get { return m_GroupBarHeaderColorLight; } set { m_GroupBarHeaderColorLight = value; } }
		/// <summary>Gets or sets the GroupBarHeaderTextColor colour.</summary>
		public Color GroupBarHeaderTextColor { get { return m_GroupBarHeaderTextColor; } set { m_GroupBarHeaderTextColor = value; } }
		/// <summary>Gets or sets the GroupBarHighlightColorDark colour.</summary>
		public Color GroupBarHighlightColorDark { get { return m_GroupBarHighlightColorDark; } set { m_GroupBarHighlightColorDark = value; } }
		/// <summary>Gets or sets the GroupBarHighlightColorLight colour.</summary>
		public Color GroupBarHighlightColorLight { get { return m_GroupBarHighlightColorLight; } set { m_GroupBarHighlightColorLight = value; } }
		/// <summary>Gets or sets the GroupBarItemColorDark colour.</summary>
		public Color GroupBarItemColorDark { get { return m_GroupBarItemColorDark; } set { m_GroupBarItemColorDark = value; } }
		/// <summary>Gets or sets the GroupBarItemColorLight colour.</summary>
		public Color GroupBarItemColorLight { get { return m_GroupBarItemColorLight; } set { m_GroupBarItemColorLight = value; } }
		/// <summary>Gets or sets the GroupBarItemTextColor colour.</summary>
		public Color GroupBarItemTextColor { get { return m_GroupBarItemTextColor; } set { m_GroupBarItemTextColor = value; } }
		/// <summary>Gets or sets the GroupBarSelectedColorDark colour.</summary>
		public Color GroupBarSelectedColorDark { get { return m_GroupBarSelectedColorDark; } set { m_GroupBarSelectedColorDark = value; } }
		/// <summary>Gets or sets the GroupBarSelectedColorLight colour.</summary>
		public Color GroupBarSelectedColorLight { get { return m_GroupBarSelectedColorLight; } set { m_GroupBarSelectedColorLight = value; } }
		/// <summary>Gets or sets the GroupBarSelectedHighlightColorDark colour.</summary>
		public Color GroupBarSelectedHighlightColorDark { get { return m_GroupBarSelectedHighlightColorDark; } set { m_GroupBarSelectedHighlightColorDark = value; } }
		/// <summary>Gets or sets the GroupBarSelectedHighlightColorLight colour.</summary>
		public Color GroupBarSelectedHighlightColorLight { get { return m_GroupBarSelectedHighlightColorLight; } set { m_GroupBarSelectedHighlightColorLight = value; } }
		/// <summary>Gets or sets the GroupBarSelectedTopColorDark colour.</summary>
		public Color GroupBarSelectedTopColorDark { get { return m_GroupBarSelectedTopColorDark; } set { m_GroupBarSelectedTopColorDark = value; } }
		/// <summary>Gets or sets the GroupBarSelectedTopColorLight colour.</summary>
		public Color GroupBarSelectedTopColorLight { get { return m_GroupBarSelectedTopColorLight; } set { m_GroupBarSelectedTopColorLight = value; } }
		/// <summary>Gets or sets the MenuItemBorderColor colour.</summary>
		public Color MenuItemBorderColor { get { return m_MenuItemBorderColor; } set { m_MenuItemBorderColor = value; } }
		/// <summary>Gets or sets the MenuItemDarkColor colour.</summary>
		public Color MenuItemDarkColor { get { return m_MenuItemDarkColor; } set { m_MenuItemDarkColor = value; } }
		/// <summary>Gets or sets the MenuItemLightColor colour.</summary>
		public Color MenuItemLightColor { get { return m_MenuItemLightColor; } set { m_MenuItemLightColor = value; } }
		/// <summary>Gets the ButtonDefaultBorderColor colour.</summary>
		public Color ButtonDefaultBorderColor { get { return m_ButtonDefaultBorderColor; } }
		/// <summary>Gets the ButtonDefaultBottomColor colour.</summary>
		public Color ButtonDefaultBottomColor { get { return m_ButtonDefaultBottomColor; } }
		/// <summary>Gets the ButtonDefaultInternalBorderColor colour.</summary>
		public Color ButtonDefaultInternalBorderColor { get { return m_ButtonDefaultInternalBorderColor; } }
		/// <summary>Gets the ButtonDefaultTopColor colour.</summary>
		public Color ButtonDefaultTopColor { get { return m_ButtonDefaultTopColor; } }
		/// <summary>Gets the ButtonDisabledBorderColor colour.</summary>
		public Color ButtonDisabledBorderColor { get { return m_ButtonDisabledBorderColor; } }
		/// <summary>Gets the ButtonDisabledBottomColor colour.</summary>
		public Color ButtonDisabledBottomColor { get { return m_ButtonDisabledBottomColor; } }
		/// <summary>Gets the ButtonDisabledTopColor colour.</summary>
		public Color ButtonDisabledTopColor { get { return m_ButtonDisabledTopColor; } }
		/// <summary>Gets the ButtonPressedBorderColor colour.</summary>
		public Color ButtonPressedBorderColor { get { return m_ButtonPressedBorderColor; } }
		/// <summary>Gets the ButtonPressedBottomColor colour.</summary>
		public Color ButtonPressedBottomColor { get { return m_ButtonPressedBottomColor; } }
		/// <summary>Gets the ButtonPressedInternalBorderColor colour.</summary>
		public Color ButtonPressedInternalBorderColor { get { return m_ButtonPressedInternalBorderColor; } }
		/// <summary>Gets the ButtonPressedTopColor colour.</summary>
		public Color ButtonPressedTopColor { get { return m_ButtonPressedTopColor; } }
		/// <summary>Gets the ButtonSelectedBorderColor colour.</summary>
		public Color ButtonSelectedBorderColor { get { return m_ButtonSelectedBorderColor; } }
		/// <summary>Gets the ButtonSelectedBottomColor colour.</summary>
		public Color ButtonSelectedBottomColor { get { return m_ButtonSelectedBottomColor; } }
		/// <summary>Gets the ButtonSelectedInternalBorderColor colour.</summary>
		public Color ButtonSelectedInternalBorderColor { get { return m_ButtonSelectedInternalBorderColor; } }
		/// <summary>Gets the ButtonSelectedTopColor colour.</summary>
		public Color ButtonSelectedTopColor { get { return m_ButtonSelectedTopColor; } }
		/// <summary>Gets the ColorUIAdvBackColor colour.</summary>
		public Color ColorUIAdvBackColor { get { return m_ColorUIAdvBackColor; } }
		/// <summary>Gets the UpDownArrowEndColor colour.</summary>
		public Color UpDownArrowEndColor { get { return m_UpDownArrowEndColor; } }
		/// <summary>Gets the UpDownArrowStartColor colour.</summary>
		public Color UpDownArrowStartColor { get { return m_UpDownArrowStartColor; } }
		/// <summary>Gets the UpDownBackgroundDisabledEndColor colour.</summary>
		public Color UpDownBackgroundDisabledEndColor { get { return m_UpDownBackgroundDisabledEndColor; } }
		/// <summary>Gets the UpDownBackgroundDisabledStartColor colour.</summary>
		public Color UpDownBackgroundDisabledStartColor { get { return m_UpDownBackgroundDisabledStartColor; } }
		/// <summary>Gets the UpDownBackgroundHotBottomEndColor colour.</summary>
		public Color UpDownBackgroundHotBottomEndColor { get { return m_UpDownBackgroundHotBottomEndColor; } }
		/// <summary>Gets the UpDownBackgroundHotBottomStartColor colour.</summary>
		public Color UpDownBackgroundHotBottomStartColor { get { return m_UpDownBackgroundHotBottomStartColor; } }
		/// <summary>Gets the UpDownBackgroundHotTopEndColor colour.</summary>
		public Color UpDownBackgroundHotTopEndColor { get { return m_UpDownBackgroundHotTopEndColor; } }
		/// <summary>Gets the UpDownBackgroundHotTopStartColor colour.</summary>
		public Color UpDownBackgroundHotTopStartColor { get { return m_UpDownBackgroundHotTopStartColor; } }
		/// <summary>Gets the UpDownBackgroundNormalColor colour.</summary>
		public Color UpDownBackgroundNormalColor { get { return m_UpDownBackgroundNormalColor; } }
		/// <summary>Gets the UpDownBackgroundNormalEndColor colour.</summary>
		public Color UpDownBackgroundNormalEndColor { get { return m_UpDownBackgroundNormalEndColor; } }
		/// <summary>Gets the UpDownBackgroundNormalStartColor colour.</summary>
		public Color UpDownBackgroundNormalStartColor { get { return m_UpDownBackgroundNormalStartColor; } }
		/// <summary>Gets the UpDownBackgroundPressedBottomEndColor colour.</summary>
		public Color UpDownBackgroundPressedBottomEndColor { get { return m_UpDownBackgroundPressedBottomEndColor; } }
		/// <summary>Gets the UpDownBackgroundPressedBottomStartColor colour.</summary>
		public Color UpDownBackgroundPressedBottomStartColor { get { return m_UpDownBackgroundPressedBottomStartColor; } }
		/// <summary>Gets the UpDownBackgroundPressedTopEndColor colour.</summary>
		public Color UpDownBackgroundPressedTopEndColor { get { return m_UpDownBackgroundPressedTopEndColor; } }
		/// <summary>Gets the UpDownBackgroundPressedTopStartColor colour.</summary>
		public Color UpDownBackgroundPressedTopStartColor { get { return m_UpDownBackgroundPressedTopStartColor; } }
		/// <summary>Gets the UpDownBorderDisabledColor colour.</summary>
		public Color UpDownBorderDisabledColor { get { return m_UpDownBorderDisabledColor; } }
		/// <summary>Gets the UpDownBorderHotColor colour.</summary>
		public Color UpDownBorderHotColor { get { return m_UpDownBorderHotColor; } }
		/// <summary>Gets the UpDownBorderNormalColor colour.</summary>
		public Color UpDownBorderNormalColor { get { return m_UpDownBorderNormalColor; } }
		/// <summary>Gets the UpDownBorderPressedColor colour.</summary>
		public Color UpDownBorderPressedColor { get { return m_UpDownBorderPressedColor; } }
		/// <summary>Gets the UpDownInnerBorderHotEndColor colour.</summary>
		public Color UpDownInnerBorderHotEndColor { get { return m_UpDownInnerBorderHotEndColor; } }
		/// <summary>Gets the UpDownInnerBorderHotStartColor colour.</summary>
		public Color UpDownInnerBorderHotStartColor { get { return m_UpDownInnerBorderHotStartColor; } }
		/// <summary>Gets the UpDownInnerBorderPressedEndColor colour.</summary>
		public Color UpDownInnerBorderPressedEndColor { get { return m_UpDownInnerBorderPressedEndColor; } }
		/// <summary>Gets the UpDownInnerBorderPressedStartColor colour.</summary>
		public Color UpDownInnerBorderPressedStartColor { get { return m_UpDownInnerBorderPressedStartColor; } }

		#endregion
	}
}
