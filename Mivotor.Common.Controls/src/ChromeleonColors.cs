/*
 * Applies a custom color scheme to a form through Syncfusion's Office 2007 and Office 12 color
 * tables. Apply sets managed colors from a grey base, takes the Managed theme's color table,
 * overwrites public and nonpublic colors on it, and makes Managed the default theme. It then uses
 * reflection to replace Office12ColorTable's static managed table with an instance of the nested
 * override class, and runs that instance's nonpublic UpdateColors with the same base color. Both
 * color tables are static library state, so each call changes colors shared by every form rather
 * than only the one passed in.
 */
using System;
using System.Drawing;
using Syncfusion.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public class ChromeleonColors
	{
		/// <summary>
		/// The steps run in this order on every call; the table is fetched after
		/// ApplyManagedColors, so the edits apply to whatever table the Managed theme holds at that
		/// point.
		/// </summary>
		public static void Apply(System.Windows.Forms.Form form)
		{
			Color baseColor = Color.FromArgb(165, 165, 165); // A5A5A5
			
			// Set base color for the form
			Office2007Colors.ApplyManagedColors(form, baseColor);
			
			// Set custom chromeleon colors
			s_ChromeleonColors = Office2007Colors.GetColorTable(Syncfusion.Windows.Forms.Office2007Theme.Managed);
			// Edits the returned table in place; s_ChromeleonColors keeps a reference to it.
			CustomizeOffice2007ColorTable(s_ChromeleonColors);
			Office2007Colors.DefaultTheme = Syncfusion.Windows.Forms.Office2007Theme.Managed;
			
			CustomizeOffice12ColorTable(baseColor);
		}

		/// <summary>
		/// Looks up the nonpublic static field m_managedColors by name. If the field is not found,
		/// nothing is replaced; if UpdateColors is not found, the new table is installed but never
		/// updated with the base color.
		/// </summary>
		private static void CustomizeOffice12ColorTable(Color baseColor)
		{
			// Tell the Office12 manager to use our color table
			System.Reflection.FieldInfo field = typeof (Syncfusion.Windows.Forms.Tools.Office12ColorTable).GetField("m_managedColors", 
				System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			
			if (field != null)
			{
				ChromeleonOffice12ColorTable office12ColorTable = new ChromeleonOffice12ColorTable();
				// The target is null because the field is static.
				field.SetValue(null, office12ColorTable);
				
				// Update non-standard colors and hand it off to the supplied color table.
				System.Reflection.MethodInfo method = typeof (Syncfusion.Windows.Forms.Tools.Office12ColorTable).GetMethod("UpdateColors", 
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				
				if (method != null)
				{
					// UpdateColors is looked up as an instance method, so it runs on the new
					// table, with the base color as its only argument.
					method.Invoke(office12ColorTable, new object[]{baseColor});
				}
			}
		}

		/// <summary>
		/// Works in two passes: colors with public setters are assigned directly, then the names in
		/// privateColors are written into their backing fields by reflection.
		/// </summary>
		private static void CustomizeOffice2007ColorTable(Office2007Colors colorTable)
		{
			#region Customize some colors that are not customizable yet
			
			// Copies the item's dark color so that the header matches it rather than taking a new
			// value.
			colorTable.GroupBarHeaderColorDark = colorTable.GroupBarItemColorDark;
			colorTable.GroupBarHighlightColorDark = Color.FromArgb(125, 199, 255);
			colorTable.GroupBarHighlightColorLight = Color.FromArgb(163, 216, 255);
			colorTable.GroupBarItemTextColor = Color.FromArgb(74, 81, 90);
			colorTable.GroupBarSelectedColorDark = Color.FromArgb(57, 170, 255);
			colorTable.GroupBarSelectedColorLight = Color.FromArgb(123, 227, 255);
			colorTable.GroupBarSelectedHighlightColorDark = Color.FromArgb(9, 150, 255);
			colorTable.GroupBarSelectedHighlightColorLight = Color.FromArgb(99, 211, 255);
			colorTable.GroupBarSelectedTopColorDark = Color.FromArgb(57, 170, 255);
			colorTable.GroupBarSelectedTopColorLight = Color.FromArgb(93, 220, 255);
			// These three agree with the Office12 subclass: MenuItemBorder is (214, 208, 203),
			// MenuItemSelectedGradientBegin is (99, 215, 255) and MenuItemSelected is (217, 252,
			// 255).
			colorTable.MenuItemBorderColor = Color.FromArgb(214, 208, 203);
			colorTable.MenuItemDarkColor = Color.FromArgb(99, 215, 255);
			colorTable.MenuItemLightColor = Color.FromArgb(217, 252, 255);

			#endregion
			
			#region Customize some colors using reflection that have been declared but are not customizable yet

			// Keys are public Color property names, and each value goes into the field named m_
			// plus that key. Add throws on a duplicate key, so each name may appear only once.
			System.Collections.Generic.Dictionary<string, Color> privateColors = new System.Collections.Generic.Dictionary<string, Color>();
			privateColors.Add("ButtonDefaultBorderColor", Color.FromArgb(93, 104, 129));
			privateColors.Add("ButtonDefaultBottomColor", Color.FromArgb(208, 212, 221));
			privateColors.Add("ButtonDefaultInternalBorderColor", Color.FromArgb(240, 240, 240));
			privateColors.Add("ButtonDefaultTopColor", Color.FromArgb(223, 227, 231));
			privateColors.Add("ButtonDisabledBorderColor", Color.FromArgb(184, 190, 196));
			privateColors.Add("ButtonDisabledBottomColor", Color.FromArgb(201, 201, 201));
			privateColors.Add("ButtonDisabledTopColor", Color.FromArgb(244, 244, 244));
			// The pressed and selected border colors repeat ButtonPressedBorder (84, 118, 139) and
			// ButtonSelectedBorder (116, 160, 185) from ChromeleonOffice12ColorTable.
			privateColors.Add("ButtonPressedBorderColor", Color.FromArgb(84, 118, 139));
			privateColors.Add("ButtonPressedBottomColor", Color.FromArgb(59, 165, 255));
			privateColors.Add("ButtonPressedInternalBorderColor", Color.FromArgb(126, 170, 195));
			privateColors.Add("ButtonPressedTopColor", Color.FromArgb(182, 214, 231));
			privateColors.Add("ButtonSelectedBorderColor", Color.FromArgb(116, 160, 185));
			privateColors.Add("ButtonSelectedBottomColor", Color.FromArgb(128, 200, 244));
			privateColors.Add("ButtonSelectedInternalBorderColor", Color.FromArgb(250, 251, 255));
			privateColors.Add("ButtonSelectedTopColor", Color.FromArgb(199, 230, 250));
			privateColors.Add("UpDownArrowEndColor", Color.FromArgb(58, 62, 66));
			privateColors.Add("UpDownArrowStartColor", Color.FromArgb(96, 104, 112));
			// Disabled up-down backgrounds reuse the disabled button pair: top 244 and bottom 201.
			privateColors.Add("UpDownBackgroundDisabledEndColor", Color.FromArgb(201, 201, 201));
			privateColors.Add("UpDownBackgroundDisabledStartColor", Color.FromArgb(244, 244, 244));
			privateColors.Add("UpDownBackgroundHotBottomEndColor", Color.FromArgb(149, 226, 255));
			privateColors.Add("UpDownBackgroundHotBottomStartColor", Color.FromArgb(129, 219, 255));
			privateColors.Add("UpDownBackgroundHotTopEndColor", Color.FromArgb(180, 242, 254));
			privateColors.Add("UpDownBackgroundHotTopStartColor", Color.FromArgb(224, 248, 255));
			// All three normal up-down background entries share one color, so start, end and plain
			// normal backgrounds are identical.
			privateColors.Add("UpDownBackgroundNormalColor", Color.FromArgb(236, 234, 232));
			privateColors.Add("UpDownBackgroundNormalEndColor", Color.FromArgb(236, 234, 232));
			privateColors.Add("UpDownBackgroundNormalStartColor", Color.FromArgb(236, 234, 232));
			privateColors.Add("UpDownBackgroundPressedBottomEndColor", Color.FromArgb(71, 190, 255));
			privateColors.Add("UpDownBackgroundPressedBottomStartColor", Color.FromArgb(59, 165, 255));
			privateColors.Add("UpDownBackgroundPressedTopEndColor", Color.FromArgb(182, 214, 231));
			privateColors.Add("UpDownBackgroundPressedTopStartColor", Color.FromArgb(168, 180, 193));
			privateColors.Add("UpDownBorderDisabledColor", Color.FromArgb(200, 200, 200));
			privateColors.Add("UpDownBorderHotColor", Color.FromArgb(155, 204, 221));
			privateColors.Add("UpDownBorderNormalColor", Color.FromArgb(184, 177, 169));
			privateColors.Add("UpDownBorderPressedColor", Color.FromArgb(103, 143, 152));
			privateColors.Add("UpDownInnerBorderHotEndColor", Color.FromArgb(245, 249, 253));
			privateColors.Add("UpDownInnerBorderHotStartColor", Color.FromArgb(254, 254, 254));
			privateColors.Add("UpDownInnerBorderPressedEndColor", Color.FromArgb(141, 223, 255));
			privateColors.Add("UpDownInnerBorderPressedStartColor", Color.FromArgb(168, 180, 193));
			
			Type colorTableType = colorTable.GetType();
			System.Reflection.PropertyInfo[] properties = colorTableType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			System.Reflection.FieldInfo privateField;
			foreach (System.Reflection.PropertyInfo property in properties)
			{
				// A key is written only when a public instance Color property with that exact name
				// and a nonpublic instance field m_ plus that name both exist; for example,
				// UpDownBorderHotColor sets m_UpDownBorderHotColor only if both members are found.
				// Any other key is skipped without error.
				if (property.PropertyType == typeof(Color) && privateColors.ContainsKey(property.Name))
				{
					privateField = colorTableType.GetField("m_" + property.Name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
					if (privateField != null)
					{
						privateField.SetValue(colorTable, privateColors[property.Name]);
					}							
				}				
			}
			#endregion
			
		}

		/// <summary>
		/// Each overridden getter returns a fixed color, and getters that aren't overridden fall
		/// back to the base class. CustomizeOffice12ColorTable installs an instance of this class
		/// as the library's managed Office12 table.
		/// </summary>
		private class ChromeleonOffice12ColorTable : Syncfusion.Windows.Forms.Tools.Office12ColorTable
		{
			public override Color ButtonCheckedGradientBegin
			{
				get {return Color.FromArgb(168, 210, 253);}
			}
			public override Color ButtonCheckedGradientEnd
			{
				get {return Color.FromArgb(97, 197, 255);}
			}
			public override Color ButtonCheckedGradientMiddle
			{
				get {return Color.FromArgb(141, 220, 255);}
			}
			public override Color ButtonCheckedHighlight
			{
				get {return Color.FromArgb(176, 241, 253);}
			}
			public override Color ButtonCheckedHighlightBorder
			{
				// The checked and pressed highlight borders return the same value, (197, 106, 49).
				get {return Color.FromArgb(197, 106, 49);}
			}
			public override Color ButtonPressedBorder
			{
				get {return Color.FromArgb(84, 118, 139);}
			}
			public override Color ButtonPressedGradientBegin
			{
				get {return Color.FromArgb(108, 197, 255);}
			}
			public override Color ButtonPressedGradientEnd
			{
				get {return Color.FromArgb(59, 138, 251);}
			}
			public override Color ButtonPressedGradientMiddle
			{
				get {return Color.FromArgb(109, 177, 255);}
			}
			public override Color ButtonPressedHighlight
			{
				get {return Color.FromArgb(134, 208, 255);}
			}
			public override Color ButtonPressedHighlightBorder
			{
				get {return Color.FromArgb(197, 106, 49);}
			}
			public override Color ButtonSelectedBorder
			{
				get {return Color.FromArgb(116, 160, 185);}
			}
			public override Color ButtonSelectedGradientBegin
			{
				get {return Color.FromArgb(217, 252, 255);}
			}
			public override Color ButtonSelectedGradientEnd
			{
				get {return Color.FromArgb(70, 214, 255);}
			}
			public override Color ButtonSelectedGradientMiddle
			{
				get {return Color.FromArgb(172, 225, 255);}
			}
			public override Color ButtonSelectedHighlight
			{
				get {return Color.FromArgb(174, 235, 255);}
			}
			public override Color ButtonSelectedHighlightBorder
			{
				get {return Color.FromArgb(84, 118, 139);}
			}
			public override Color CheckBackground
			{
				get {return Color.FromArgb(149, 226, 255);}
			}
			public override Color CheckBorder
			{
				get {return Color.FromArgb(49, 150, 247);}
			}
			public override Color CheckPressedBackground
			{
				get {return Color.FromArgb(62, 128, 254);}
			}
			public override Color CheckSelectedBackground
			{
				get {return Color.FromArgb(62, 128, 254);}
			}
			public override Color MenuButtonPressed
			{
				get {return Color.FromArgb(8, 105, 181);}
			}
			public override Color MenuButtonPressedHighlight
			{
				get {return Color.FromArgb(32, 112, 255);}
			}
			public override Color MenuButtonSelected
			{
				get {return Color.FromArgb(16, 160, 224);}
			}
			public override Color MenuButtonSelectedHighlight
			{
				get {return Color.FromArgb(20, 250, 250);}
			}
			public override Color MenuItemBorder
			{
				get {return Color.FromArgb(214, 208, 203);}
			}
			public override Color MenuItemPressedGradientBegin
			{
				get {return Color.FromArgb(217, 252, 255);}
			}
			public override Color MenuItemPressedGradientEnd
			{
				get {return Color.FromArgb(70, 214, 255);}
			}
			public override Color MenuItemPressedGradientMiddle
			{
				get {return Color.Red;}
			}
			public override Color MenuItemSelected
			{
				get {return Color.FromArgb(217, 252, 255);}
			}
			public override Color MenuItemSelectedGradientBegin
			{
				get {return Color.FromArgb(99, 215, 255);}
			}
			public override Color MenuItemSelectedGradientEnd
			{
				get {return Color.FromArgb(249, 197, 161);}
			}
			/// <summary>
			/// Derived through LightLight from ButtonSelectedGradientBegin, so changing that color
			/// changes this one too; the End pair below works the same way.
			/// </summary>
			public override Color SelectedButtonInActiveBegin
			{
				get {return System.Windows.Forms.ControlPaint.LightLight(ButtonSelectedGradientBegin);}
			}
			public override Color SelectedButtonInActiveEnd
			{
				get {return System.Windows.Forms.ControlPaint.LightLight(ButtonSelectedGradientEnd);}
			}
			public override Color RibbonTabText
			{
				get {return Color.MidnightBlue;}
			}
		}

		/// <summary>
		/// Holds the Managed color table that Apply last customized.
		/// </summary>
		private static Office2007Colors s_ChromeleonColors;
	}
}
