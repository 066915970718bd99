/*
 * Shows a font picker strip: a font name list, a size list with its own text parser, bold, italic
 * and underline toggles, grow and shrink buttons, and optional color and full-dialog buttons. The
 * current font lives in m_Font and is replaced, never edited, because System.Drawing.Font is
 * immutable; every user action builds a new Font and then raises ControlledFontChanged, which in
 * turn raises PropertyValueChanged. UpdateControls pushes m_Font back into the child controls with
 * the combo selection handlers detached, so programmatic refreshes do not loop back into font
 * changes. Size text is parsed as a number followed by an optional point or millimeter suffix, and
 * the size list is rebuilt whenever the font's unit differs from m_Unit. LayoutControl packs the
 * children right to left and runs on resize and when either optional button is shown or hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Globalization;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Utility class that define a user control allowing to select character fonts.
	/// It consist of a drop-down list for the font name, a drop-down list for the font size,
	/// 3 check buttons for the font style and a additionally control for selecting a color
	/// </summary>
	public class SmartFontControl : UserControl
	{
        /// <summary>
        /// Digits only, so the numeric part ends after the last digit: in "12.5 pt" the last digit
        /// '5' sits at index 3, giving a split at 4 and the number text "12.5".
        /// </summary>
        private static readonly char[] s_NumericCharacters = new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };

        /// <summary>
        /// Lower bound, inclusive, checked by SetNewFontSizeIfChanged, IncreaseDecreaseFont and
        /// ValidateFontSize in whatever unit the size is given.
        /// </summary>
        private const float MinimumFontSize = 1;
        /// <summary>
        /// Upper bound, inclusive, used alongside MinimumFontSize; sizes outside the range are
        /// ignored silently by the setters and reported only by ValidateFontSize.
        /// </summary>
        private const float MaximumFontSize = 1638;

        //The currently chosen font
        private Font m_Font;
        //the unit currently chosen for the font
        private GraphicsUnit m_Unit;
        //Member variables for the ShowColor property
        private bool m_ShowColor;
        //Member variables for the ShowStandardFontDialog property
        private bool m_ShowStandardFontDialog;

        /// <summary>
        /// Forwards subscriptions to the private m_PropertyValueChanged event; raised after every
        /// font change and after color picker changes.
        /// </summary>
        public event EventHandler PropertyValueChanged
        {
            add { m_PropertyValueChanged += value; }
            remove { m_PropertyValueChanged -= value; }
        }

        /// <summary>
        /// Occurs when the font was changed. When this even occurs the properties of this
        /// class have already been updated to the new font. In other words,  
        /// this control has the new font and hence the developer doesn't have to
        /// explicity assign his font properties.
        /// </summary>
        public event EventHandler ControlledFontChanged
        {
            add { m_ControlledFontChanged += value; }
            remove { m_ControlledFontChanged -= value; }
        }

        /// <summary>
        /// Raised when the color picker reports a change or when the full font dialog returns a
        /// different color.
        /// </summary>
        public event EventHandler ControlledColorChanged
        {
            add { m_ControlledColorChanged += value; }
            remove { m_ControlledColorChanged -= value; }
        }

        /// <summary>
        /// Raises ControlledFontChanged first and then PropertyValueChanged, so handlers of the
        /// general event run after the font-specific ones.
        /// </summary>
        protected virtual void OnControlledFontChanged()
        {
            if (m_ControlledFontChanged != null)
            {
                m_ControlledFontChanged(this, EventArgs.Empty);
            }
            OnPropertyValueChanged();
        }

        /// <summary>
        /// Does not raise PropertyValueChanged itself; colorPickerButton_ColorChanged raises that
        /// separately.
        /// </summary>
        protected virtual void OnControlledColorChanged()
        {
            if (m_ControlledColorChanged != null)
            {
                m_ControlledColorChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPropertyValueChanged()
        {
            if (m_PropertyValueChanged != null)
            {
                m_PropertyValueChanged(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// Setting this refreshes the child controls but raises no change event. Null is accepted
        /// and disables every font control through EnableDisableControls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font ControlledFont
        {
            get
            {
                return m_Font;
            }

            set
            {
                m_Font = value;
                UpdateControls();
            }
        }


        // Event handles

        private event EventHandler m_PropertyValueChanged;

        private event EventHandler m_ControlledFontChanged;

        private event EventHandler m_ControlledColorChanged;


        [Category("Behavior"),
        Description("Gets or sets a value indicating whether this control displays the color choice")]
        [DefaultValue(false)]
        public bool ShowColor
        {
            get { return m_ShowColor; }
            // Re-layout runs only when the value actually changes, because LayoutControl also
            // toggles the color button's visibility.
            set
            {
                if (value != m_ShowColor)
                {
                    m_ShowColor = value;
                    LayoutControl();
                }
            }
        }

        /// <summary>
        /// No backing field: the color is stored in the picker button, which therefore holds the
        /// state for this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
        {
            get { return colorPickerButton.Color; }
            set { colorPickerButton.Color = value; }
        }

        [Category("Behavior"),
        Description("Gets or sets a value indicating whether this control displays the standard font dialog choice")]
        [DefaultValue(false)]
        public bool ShowStandardFontDialog
        {
            get { return m_ShowStandardFontDialog; }
            // Same pattern as ShowColor: a change shows or hides the dialog button and repositions
            // every child.
            set
            {
                if (value != m_ShowStandardFontDialog)
                {
                    m_ShowStandardFontDialog = value;
                    LayoutControl();
                }
            }
        }


        #region Style and theme


        [Category("Appearance")]
        public VisualStyle Style
        {
            get { return m_Style; }
            // Pushes the style to both combo boxes and maps it, through
            // StyleToButtonAppearanceConverter, to a button appearance shared by all seven
            // buttons.
            set
            {
                m_Style = value;

                comboBoxAdvName.IgnoreThemeBackground = true;
                comboBoxAdvName.Style = m_Style;
                comboBoxAdvSize.IgnoreThemeBackground = true;
                comboBoxAdvSize.Style = m_Style;

                ButtonAppearance appear = StyleToButtonAppearanceConverter(m_Style);
                buttonAdvBold.UseVisualStyle = true;
                buttonAdvBold.Appearance = appear;
                buttonAdvItalic.UseVisualStyle = true;
                buttonAdvItalic.Appearance = appear;
                buttonAdvUnderline.UseVisualStyle = true;
                buttonAdvUnderline.Appearance = appear;
                buttonAdvMore.UseVisualStyle = true;
                buttonAdvMore.Appearance = appear;
                buttonAdvIncrease.UseVisualStyle = true;
                buttonAdvIncrease.Appearance = appear;
                buttonAdvDecrease.UseVisualStyle = true;
                buttonAdvDecrease.Appearance = appear;
                colorPickerButton.UseVisualStyle = true;
                colorPickerButton.Appearance = appear;
            }
        }
        /// <summary>
        /// Initial value only; the child controls are not themed until the Style setter is first
        /// called.
        /// </summary>
        private VisualStyle m_Style = VisualStyle.Office2007;


        [Category("Appearance")]
        public Office2007Theme Office2007ColorTheme
        {
            get { return m_Office2007ColorTheme; }
            // Copies the theme onto every child; the buttons expose it as a color scheme, the
            // combos as a color theme.
            set
            {
                m_Office2007ColorTheme = value;

                comboBoxAdvName.Office2007ColorTheme = m_Office2007ColorTheme;
                comboBoxAdvSize.Office2007ColorTheme = m_Office2007ColorTheme;
                buttonAdvBold.Office2007ColorScheme = m_Office2007ColorTheme;
                buttonAdvItalic.Office2007ColorScheme = m_Office2007ColorTheme;
                buttonAdvUnderline.Office2007ColorScheme = m_Office2007ColorTheme;
                buttonAdvMore.Office2007ColorScheme = m_Office2007ColorTheme;
                buttonAdvIncrease.Office2007ColorScheme = m_Office2007ColorTheme;
                buttonAdvDecrease.Office2007ColorScheme = m_Office2007ColorTheme;
                colorPickerButton.Office2007ColorScheme = m_Office2007ColorTheme;
            }
        }
        private Office2007Theme m_Office2007ColorTheme = Office2007Theme.Default;


        #endregion


        /// <summary>
        /// InitializeComponent must run first because InitControls fills and sizes the child
        /// controls it creates.
        /// </summary>
        public SmartFontControl()
        {
            InitializeComponent();
            InitControls();
        }



        #region Initialisation

        /// <summary>
        /// Fills the name list with the installed families, builds the point-size list, and
        /// disables the editors because m_Font is still null here.
        /// </summary>
        private void InitControls()
        {
            // add all installed fonts into the font name combobox
            InstalledFontCollection installedFonts = new InstalledFontCollection();
            comboBoxAdvName.Items.Clear();
            foreach (FontFamily fontFamily in installedFonts.Families)
            {
                comboBoxAdvName.Items.Add(fontFamily.Name);
            }
            InitFontSizeCombo(GraphicsUnit.Point);
            // update
            EnableDisableControls(m_Font);

            // Buttons are sized from the name combo's height, so this must run before
            // LayoutControl, which relies on their widths.
            AdaptBottonsSizeToComboBoxHeight();
            LayoutControl();
        }


        /// <summary>
        /// Makes each button a square as tall as the name combo; the color button is 1.8 times as
        /// wide, truncated, so a height of 21 gives 37.
        /// </summary>
        private void AdaptBottonsSizeToComboBoxHeight()
        {
            int commonSide = comboBoxAdvName.Height;
            buttonAdvMore.Size = new Size(commonSide, commonSide);
            colorPickerButton.Size = new System.Drawing.Size((int)(commonSide * 1.8), commonSide);
            buttonAdvUnderline.Size = new System.Drawing.Size(commonSide, commonSide);
            buttonAdvItalic.Size = new System.Drawing.Size(commonSide, commonSide);
            buttonAdvBold.Size = new System.Drawing.Size(commonSide, commonSide);
            buttonAdvDecrease.Size = new System.Drawing.Size(commonSide, commonSide);
            buttonAdvIncrease.Size = new System.Drawing.Size(commonSide, commonSide);
        }


        private void SmartFontControl_SizeChanged(object sender, EventArgs e)
        {
            LayoutControl();
        }


        /// <summary>
        /// Places children from the right edge leftwards, leaving 2 pixels between groups, and
        /// gives the name combo whatever width remains. For a width of 300, buttons of 21, a color
        /// button of 37 and both optional buttons shown: more at 279, color at 240, underline 217,
        /// italic 196, bold 175, decrease 152, increase 131; a 60-wide size box would then sit at
        /// 69 and the name box get 67.
        /// </summary>
        private void LayoutControl()
        {
            colorPickerButton.Visible = m_ShowColor;
            buttonAdvMore.Visible = m_ShowStandardFontDialog;

            // lay out the control
            this.SuspendLayout();
            // Visibility is set before layout, and a hidden button takes no space because its
            // branch below is skipped.
            int remainingWidth = this.Width;
            // layout ShowStandardFontDialogButton
            if (m_ShowStandardFontDialog)
            {
                remainingWidth -= buttonAdvMore.Size.Width;
                buttonAdvMore.Left = remainingWidth;
                remainingWidth -= 2;
            }
            // layout ShowColorButton 
            if (m_ShowColor)
            {
                remainingWidth -= colorPickerButton.Size.Width;
                colorPickerButton.Left = remainingWidth;
                remainingWidth -= 2;
            }
            // layout Underline style
            remainingWidth -= buttonAdvUnderline.Size.Width;
            buttonAdvUnderline.Left = remainingWidth;
            // layout Italic style
            remainingWidth -= buttonAdvItalic.Size.Width;
            buttonAdvItalic.Left = remainingWidth;
            // layout Bold style
            remainingWidth -= buttonAdvBold.Size.Width;
            buttonAdvBold.Left = remainingWidth;
            remainingWidth -= 2;
            // layout decrease size
            remainingWidth -= buttonAdvDecrease.Size.Width;
            buttonAdvDecrease.Left = remainingWidth;
            // layout increase size
            remainingWidth -= buttonAdvIncrease.Size.Width;
            buttonAdvIncrease.Left = remainingWidth;
            remainingWidth -= 2;
            // layout cboSize
            remainingWidth -= comboBoxAdvSize.Size.Width;
            comboBoxAdvSize.Left = remainingWidth;
            remainingWidth -= 2;
            // layout cboName
            comboBoxAdvName.Width = remainingWidth;

            // ResumeLayout(true) runs the pending layout now so the new positions take effect at
            // once.
            this.ResumeLayout(true);
        }

        #endregion


        #region Size-to-string and string-to-size Conversion

        /// <summary>
        /// Builds size-list entries such as "12 pt"; TryParseFontSize reads the same shape back.
        /// </summary>
        private string SizeToString(double size, string unit)
        {
            return string.Format("{0} {1}", size, unit, CultureInfo.CurrentCulture);
        }


        /// <summary>
        /// Units other than point and millimeter get an empty unit text, so the number is followed
        /// only by a space.
        /// </summary>
        private string FontSizeToString(Font font)
        {
            string unit = string.Empty;
            if (font.Unit == GraphicsUnit.Point)
            {
                unit = Resources.Unit_pt;
            }
            else if (font.Unit == GraphicsUnit.Millimeter)
            {
                unit = Resources.Unit_mm;
            }
            return string.Format("{0} {1}", font.Size, unit, CultureInfo.CurrentCulture);
        }

        #endregion


        #region Drop-Down Combo Initialization and Updates

        /// <summary>
        /// Rebuilds the size list for a unit and records that unit in m_Unit, which also serves as
        /// the default unit when typed sizes have no suffix.
        /// </summary>
        private void InitFontSizeCombo(GraphicsUnit unit)
        {
            m_Unit = unit;
            this.comboBoxAdvSize.Items.Clear();
            if (unit == GraphicsUnit.Millimeter)
            {

                // Millimeter list: quarter steps from 1 to 8, half steps up to 10, then whole
                // steps, giving 1, 1.25, … 7.75, 8, 8.5, 9, 9.5, 10, 11, … 20. Quarter steps are
                // exact in binary, so the loop reaches 20 exactly.
                for (double size = 1.0; size <= 20.0; )
                {
                    // add the size into the combo box
                    comboBoxAdvSize.Items.Add(SizeToString(size, Resources.Unit_mm));
                    // increment the size
                    if (size < 8)
                    {
                        size += 0.25;
                    }
                    else if (size < 10)
                    {
                        size += 0.5;
                    }
                    else
                    {
                        size += 1.0;
                    }
                }
            }
            else
            {
                // Point list traced through the steps: 6 to 12 by 1, 14 to 28 by 2, then 36, 48
                // and 72; the next step from 72 gives 96 and ends the loop.
                for (int size = 6; size <= 72;)
                {
                    // add font size into the combo box
                    comboBoxAdvSize.Items.Add(SizeToString(size, Resources.Unit_pt));
                    // increment the size
                    if (size < 12)
                    {
                        size += 1;
                    }
                    else if (size < 28)
                    {
                        size += 2;
                    }
                    else if (size < 36)
                    {
                        size += 8;
                    }
                    else if (size < 48)
                    {
                        size += 12;
                    }
                    else
                    {
                        size += 24;
                    }
                }
            }
        }


        /// <summary>
        /// Detaches the combo selection handlers while writing text into the combos, so the refresh
        /// does not build a new font or raise events; the finally block reattaches them even if a
        /// step throws.
        /// </summary>
        private void UpdateControls()
        {
            RemoveEventHandler();
            try
            {
                // a different font unit was chosen in the ChangeSizeDialog, so we need to update the font size drop-down
                if (m_Font != null && m_Unit != m_Font.Unit)
                {
                    // Rebuilds the size list only when the unit changed, for example after the
                    // font dialog or a typed "4 mm" switches from points to millimeters.
                    InitFontSizeCombo(m_Font.Unit);
                }
                EnableDisableControls(m_Font);
                if (m_Font != null)
                {
                    // make sure that this control matches the new font basically
                    comboBoxAdvName.Text = m_Font.Name;
                    comboBoxAdvSize.Text = FontSizeToString(m_Font);
                    UpdateCheckButtons(m_Font);
                    // A freshly applied font clears any error icon left from an earlier rejected
                    // entry.
                    errorProvider.Clear();
                }
            }
            finally
            {
                AddEventHandler();
            }
        }


        /// <summary>
        /// Removal and re-adding are paired in UpdateControls, so each handler stays subscribed
        /// once.
        /// </summary>
        private void RemoveEventHandler()
        {
            comboBoxAdvName.SelectedIndexChanged -= comboBoxAdvName_SelectedIndexChanged;
            comboBoxAdvSize.SelectedIndexChanged -= comboBoxAdvSize_SelectedIndexChanged;
        }

        private void AddEventHandler()
        {
            comboBoxAdvName.SelectedIndexChanged += comboBoxAdvName_SelectedIndexChanged;
            comboBoxAdvSize.SelectedIndexChanged += comboBoxAdvSize_SelectedIndexChanged;
        }


        /// <summary>
        /// Mirrors the font's style flags onto the three toggle buttons; it does not enable or
        /// disable them.
        /// </summary>
        private void UpdateCheckButtons(Font font)
        {
            buttonAdvBold.State = font.Bold ? ButtonAdvState.Pressed : ButtonAdvState.Normal;
            buttonAdvItalic.State = font.Italic ? ButtonAdvState.Pressed : ButtonAdvState.Normal;
            buttonAdvUnderline.State = font.Underline ? ButtonAdvState.Pressed : ButtonAdvState.Normal;
        }


        /// <summary>
        /// Based on the currently available fonts, it enables or disables the controls
        /// in the SmartFontControl
        /// </summary>
        /// <param name="font"></param>
        private void EnableDisableControls(Font font)
        {
            // A style button is enabled only when the current family offers that style, since
            // building a Font with an unavailable style is rejected by the Font constructor.
            comboBoxAdvName.Enabled = (font != null);
            comboBoxAdvSize.Enabled = (font != null);
            buttonAdvBold.Enabled = (font != null && font.FontFamily.IsStyleAvailable(FontStyle.Bold));
            buttonAdvItalic.Enabled = (font != null && font.FontFamily.IsStyleAvailable(FontStyle.Italic));
            buttonAdvUnderline.Enabled = (font != null && font.FontFamily.IsStyleAvailable(FontStyle.Underline));
            buttonAdvMore.Enabled = (font != null);
            buttonAdvIncrease.Enabled = (font != null);
            buttonAdvDecrease.Enabled = (font != null);
        }

        #endregion


        #region Setting New Font Parameters

        /// <summary>
        /// Out-of-range sizes return without any message. The size comparison uses a tiny tolerance
        /// instead of exact equality, and a unit change alone also counts as a change, so "12 pt"
        /// to "12 mm" builds a new font.
        /// </summary>
        private void SetNewFontSizeIfChanged(double newSize, GraphicsUnit newUnit)
        {
            float newSizeAsFloat = (float)newSize;
            if (newSizeAsFloat < MinimumFontSize || newSizeAsFloat > MaximumFontSize)
            {
                return;
            }
            if (m_Font.Unit != newUnit || Math.Abs(m_Font.Size - newSizeAsFloat) > 0.000000000001)
            {
                Font newFont = new System.Drawing.Font(m_Font.Name, (float)newSize, m_Font.Style, newUnit);
                m_Font = newFont;
                // Refreshes the controls before notifying, so the size text and the size list's
                // unit already match the new font when listeners run.
                UpdateControls();
                OnControlledFontChanged();
            }
        }

        /// <summary>
        /// Keeps name, size and unit and swaps only the style; the Font constructor may throw
        /// ArgumentException for a style the family lacks, which the button handlers catch.
        /// </summary>
        private void SetNewFontStyleIfChanged(FontStyle newStyle)
        {
            if (m_Font.Style != newStyle)
            {
                Font newFont = new System.Drawing.Font(m_Font.Name, m_Font.Size, newStyle, m_Font.Unit);
                // Unlike the size path, the controls are not refreshed here, because the clicked
                // toggle button already shows the new state.
                m_Font = newFont;
                OnControlledFontChanged();
            }
        }

        #endregion


        #region Other helper Functions

        /// <summary>
        /// Step size depends on the current size: 0.25 below 7, 0.5 below 12, otherwise 1. So 11.5
        /// grows to 12, 12 shrinks to 11 and 7 shrinks to 6.5.
        /// </summary>
        private void IncreaseDecreaseFont(bool increase)
        {
            float oldSize = m_Font.Size;
            float newSize;
            if (oldSize < 7)
            {
                newSize = increase ? oldSize + (float)0.25 : oldSize - (float)0.25;
            }
            else if (oldSize < 12)
            {
                newSize = increase ? oldSize + (float)0.5 : oldSize - (float)0.5;
            }
            else
            {
                newSize = increase ? oldSize + 1 : oldSize - 1;
            }
            if (newSize < MinimumFontSize || newSize > MaximumFontSize)
            {
                return;
            }

            // Applied in the font's own unit.
            SetNewFontSizeIfChanged(newSize, m_Font.Unit);
        }


        /// <summary>
        /// Maps the control style to a button look; OneNote and NativeXP share one appearance,
        /// Office2003 and Office2007 share another, and every other style uses the default.
        /// </summary>
        private ButtonAppearance StyleToButtonAppearanceConverter(VisualStyle style)
        {
            switch (style)
            {
                case VisualStyle.Office2000:
                    return ButtonAppearance.Office2000;
                case VisualStyle.OneNote:
                case VisualStyle.NativeXP:
                    return ButtonAppearance.XPCustom;
                case VisualStyle.Office2003:
                case VisualStyle.Office2007:
                    return ButtonAppearance.Office2003;
                case VisualStyle.Metro:
                default:
                    return ButtonAppearance.Default;
            }
        }

        #endregion
        

        #region UserInterface Codes

        /// <summary>
        /// The case-insensitive comparison skips rebuilding when the chosen entry names the current
        /// family. Size, style and unit are carried over to the new family, and the style buttons
        /// are refreshed because the new family may render them differently.
        /// </summary>
        private void comboBoxAdvName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (String.Compare(m_Font.Name, comboBoxAdvName.Text, true, CultureInfo.CurrentCulture) != 0)
            {
                try
                {
                    Font newFont = new Font(comboBoxAdvName.Text,
                        m_Font.Size, m_Font.Style, m_Font.Unit);
                    m_Font = newFont;
                    UpdateCheckButtons(m_Font);
                    // notify that the font has changed
                    OnControlledFontChanged();
                }
                catch (ArgumentException ex)
                {
                    this.errorProvider.SetError(this.comboBoxAdvName, ex.Message);
                    return;
                }
                errorProvider.Clear();
            }
        }


        /// <summary>
        /// A selection from the list is applied at once; text that does not parse is ignored here
        /// and reported later by validation.
        /// </summary>
        private void comboBoxAdvSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // get the new size
            double newSize;
            GraphicsUnit newUnit;
            if (TryParseFontSize(comboBoxAdvSize.Text, out newSize, out newUnit))
            {
                this.errorProvider.Clear();
                SetNewFontSizeIfChanged(newSize, newUnit);
            }
        }

        /// <summary>
        /// Tries to parse a font size description such as "12 pt".
        /// </summary>
        /// <param name="sizeDescription">The size description.</param>
        /// <param name="newSize">The new size.</param>
        /// <param name="newUnit">The new unit.</param>
        /// <returns></returns>
        private bool TryParseFontSize(string sizeDescription, out double newSize, out GraphicsUnit newUnit)
        {
            // Defaults mean a size with no suffix is read in the unit of the current size list.
            newSize = 0;
            newUnit = m_Unit;
            // Cuts the text after its last digit: "12 pt" gives 2, so "12" is the number and " pt"
            // the unit part. Text with no digit gives 0 and fails.
            int firstNonNumeric = sizeDescription.LastIndexOfAny(s_NumericCharacters) + 1;
            if (firstNonNumeric < 1)
            {
                return false;
            }

            // try to see whether a unit has been provided
            if (sizeDescription.Length > firstNonNumeric)
            {
                string unit = sizeDescription.Substring(firstNonNumeric);
                // The suffix test looks at the end of the whole text, case-insensitively; any
                // other trailing text makes parsing fail.
                if (sizeDescription.EndsWith(Resources.Unit_mm, true, CultureInfo.CurrentCulture))
                {
                    newUnit = GraphicsUnit.Millimeter;
                }
                else if (sizeDescription.EndsWith(Resources.Unit_pt, true, CultureInfo.CurrentCulture))
                {
                    newUnit = GraphicsUnit.Point;
                }
                else
                {
                    return false;
                }
            }
            string sizeString = sizeDescription.Substring(0, firstNonNumeric);
            // Parsing uses the current culture, so the decimal separator follows the user's
            // locale.
            return double.TryParse(sizeString, NumberStyles.Float, CultureInfo.CurrentCulture, out newSize);
            
        }

        /// <summary>
        /// Same rules as TryParseFontSize, but each failure throws with a localized message so
        /// ValidateFontSize can show the reason.
        /// </summary>
        private void ParseFontSize(string sizeDescription, out double newSize, out GraphicsUnit newUnit)
        {
            // assign current defaults new font and unit (in case we can not parse the
            // sizeDescription
            newSize = 0;
            newUnit = m_Unit;

            // Empty or null text is rejected before any index is computed.
            if (String.IsNullOrEmpty(sizeDescription))
            {
                throw new ArgumentException(Resources.EmptyValueError);
            }

            // find the first character that isn't a number
            int firstNonNumeric = sizeDescription.LastIndexOfAny(s_NumericCharacters) + 1;
            if (firstNonNumeric <= 0)
            {
                // no number was specified. Notify the user that they need to specify a number
                throw new ArgumentException(Resources.ValueNotNumberError);
            }
            // try to see whether a unit has been provided
            if (sizeDescription.Length > firstNonNumeric)
            {
                string unit = sizeDescription.Substring(firstNonNumeric);
                if (sizeDescription.EndsWith(Resources.Unit_mm, true, CultureInfo.CurrentCulture))
                {
                    newUnit = GraphicsUnit.Millimeter;
                }
                else if (sizeDescription.EndsWith(Resources.Unit_pt, true, CultureInfo.CurrentCulture))
                {
                    newUnit = GraphicsUnit.Point;
                }
                else
                {
                    throw new ArgumentException(Resources.NotSupportedUnitError);
                }
            }
            // Parse out the size
            string sizeString = sizeDescription.Substring(0, firstNonNumeric);
            // Text such as "1x2" passes the digit search but fails here with a FormatException,
            // which ValidateFontSize catches separately.
            newSize = double.Parse(sizeString, NumberStyles.Float, CultureInfo.CurrentCulture);
        }


        /// <summary>
        /// Cancelling keeps focus in the size box until the text is valid or Escape restores it.
        /// </summary>
        private void comboBoxAdvSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateFontSize();
        }


        /// <summary>
        /// Checks syntax first, then the range, and shows the first problem on the size box; on
        /// success it clears every error icon, including ones on other controls.
        /// </summary>
        private bool ValidateFontSize()
        {
            // get the new size
            double newSize;
            GraphicsUnit newUnit;
            string errMessage;

            // check that there is valid syntax
            try
            {
                ParseFontSize(comboBoxAdvSize.Text, out newSize, out newUnit);
            }
            catch (FormatException ex)
            {
                this.errorProvider.SetError(this.comboBoxAdvSize, ex.Message);

                return false;
            }
            catch (ArgumentException ex)
            {
                this.errorProvider.SetError(this.comboBoxAdvSize, ex.Message);

                return false;
            }

            // check that the size is in valid range
            if(newSize < MinimumFontSize || newSize > MaximumFontSize)
            {
                // The message template receives both limits, formatted for the current culture.
                errMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueOutOfRangeError, MinimumFontSize, MaximumFontSize);
                this.errorProvider.SetError(this.comboBoxAdvSize, errMessage);

                return false;
            }

            this.errorProvider.Clear();
            return true;
        }


        /// <summary>
        /// Runs only after validation passed, so the text is known to parse; the size is applied in
        /// its own unit.
        /// </summary>
        private void comboBoxAdvSize_Validated(object sender, System.EventArgs e)
        {
            // get the new size
            double newSize;
            GraphicsUnit newUnit;
            if (TryParseFontSize(comboBoxAdvSize.Text, out newSize, out newUnit))
            {
                SetNewFontSizeIfChanged(newSize, newUnit);
            }
        }

        /// <summary>
        /// Enter validates and applies the typed size; Escape discards the edit and restores the
        /// text from the current font.
        /// </summary>
        private void comboBoxAdvSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            const char carriageReturn = '\r';
            const char escape = (char)27;
            if (e.KeyChar == carriageReturn)
            {
                // If validation fails the error icon is already set and the typed text is left for
                // the user to correct.
                if (!ValidateFontSize())
                {
                    return;
                }
                // get the new size
                double newSize;
                GraphicsUnit newUnit = m_Unit;
                if (TryParseFontSize(comboBoxAdvSize.Text, out newSize, out newUnit))
                {
                    SetNewFontSizeIfChanged(newSize, newUnit);
                    return;
                }
            }
            else if (e.KeyChar == escape)
            {
                errorProvider.Clear();
                comboBoxAdvSize.Text = FontSizeToString(m_Font);
            }
        }

        /// <summary>
        /// Reads the button's state after the click: when pressed, OR adds Bold; otherwise XOR
        /// clears Bold when the current style has it. Other style flags are kept either way.
        /// </summary>
        private void buttonAdvBold_Click(object sender, System.EventArgs e)
        {
            FontStyle newStyle = m_Font.Style;
            //If IsChecked property is true the bitwise operation 
            //will apply a bitwise OR, which preserves the other flags.
            //otherwise it applies a bitwise XOR, which also removes the flag
            if (((int)buttonAdvBold.State & (int)ButtonAdvState.Pressed) == (int)ButtonAdvState.Pressed)
            {
                newStyle |= FontStyle.Bold;
            }
            else
            {
                newStyle ^= FontStyle.Bold;
            }
            try
            {
                SetNewFontStyleIfChanged(newStyle);
            }
            catch (ArgumentException ex)
            {
                this.errorProvider.SetError(this.buttonAdvBold, ex.Message);
                return;
            }
            errorProvider.Clear();
        }


        /// <summary>
        /// Same flag logic as the bold handler, applied to Italic; a rejected style is shown on the
        /// italic button.
        /// </summary>
        private void buttonAdvItalic_Click(object sender, System.EventArgs e)
        {
            FontStyle newStyle = m_Font.Style;
            //If IsChecked property is true the bitwise operation 
            //will apply a bitwise OR, which preserves the other flags.
            //otherwise it applies a bitwise XOR, which also removes the flag
            if (((int)buttonAdvItalic.State & (int)ButtonAdvState.Pressed) == (int)ButtonAdvState.Pressed)
            {
                newStyle |= FontStyle.Italic;
            }
            else
            {
                newStyle ^= FontStyle.Italic;
            }
            try
            {
                SetNewFontStyleIfChanged(newStyle);
            }
            catch (ArgumentException ex)
            {
                this.errorProvider.SetError(this.buttonAdvItalic, ex.Message);
                return;
            }
            errorProvider.Clear();
        }


        /// <summary>
        /// Same flag logic as the bold handler, applied to Underline.
        /// </summary>
        private void buttonAdvUnderline_Click(object sender, System.EventArgs e)
        {
            FontStyle newStyle = m_Font.Style;
            //If IsChecked property is true the bitwise operation 
            //will apply a bitwise OR, which preserves the other flags.
            //otherwise it applies a bitwise XOR, which also removes the flag
            if (((int)buttonAdvUnderline.State & (int)ButtonAdvState.Pressed) == (int)ButtonAdvState.Pressed)
            {
                newStyle |= FontStyle.Underline;
            }
            else
            {
                newStyle ^= FontStyle.Underline;
            }
            try
            {
                SetNewFontStyleIfChanged(newStyle);
            }
            catch (ArgumentException ex)
            {
                this.errorProvider.SetError(this.buttonAdvUnderline, ex.Message);
                return;
            }
            errorProvider.Clear();
        }


        /// <summary>
        /// Growth is applied in the font's current unit and ignored past MaximumFontSize.
        /// </summary>
        private void buttonAdvIncrease_Click(object sender, System.EventArgs e)
        {
            IncreaseDecreaseFont(true);
        }


        private void buttonAdvDecrease_Click(object sender, EventArgs e)
        {
            IncreaseDecreaseFont(false);
        }

        /// <summary>
        /// Raises the general change event before the color-specific one.
        /// </summary>
        private void colorPickerButton_ColorChanged(object sender, System.EventArgs e)
        {
            OnPropertyValueChanged();
            OnControlledColorChanged();
        }


        /// <summary>
        /// Opens the standard font dialog seeded with the current font, and with the color only
        /// when the color button is shown. On OK the color event is raised before the font event,
        /// and the controls are refreshed before listeners are told.
        /// </summary>
        private void buttonAdvMore_Click(object sender, System.EventArgs e)
        {
            FontDialog fontDlg = new FontDialog();
            fontDlg.Font = m_Font;
            fontDlg.ShowColor = this.ShowColor;
            if (this.ShowColor)
            {
                fontDlg.Color = this.Color;
            }
            if (fontDlg.ShowDialog() == DialogResult.OK)
            {
                m_Font = fontDlg.Font;
                if (this.ShowColor && fontDlg.Color != this.Color)
                {
                    this.Color = fontDlg.Color;
                    OnControlledColorChanged();
                }
                UpdateControls();
                OnControlledFontChanged();
            }
        }

        #endregion



        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // components holds the error provider; the child controls are disposed by the base
            // class as members of Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Child controls created in InitializeComponent; their positions and widths are later
        /// overwritten by LayoutControl.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxAdvName;
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxAdvSize;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAdvBold;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAdvItalic;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAdvUnderline;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAdvIncrease;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAdvDecrease;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAdvMore;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private Mivotor.Common.Controls.ColorPickerButton colorPickerButton;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartFontControl));
            this.buttonAdvUnderline = new Syncfusion.Windows.Forms.ButtonAdv();
            this.buttonAdvItalic = new Syncfusion.Windows.Forms.ButtonAdv();
            this.buttonAdvBold = new Syncfusion.Windows.Forms.ButtonAdv();
            this.comboBoxAdvName = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.comboBoxAdvSize = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.buttonAdvIncrease = new Syncfusion.Windows.Forms.ButtonAdv();
            this.buttonAdvDecrease = new Syncfusion.Windows.Forms.ButtonAdv();
            this.buttonAdvMore = new Syncfusion.Windows.Forms.ButtonAdv();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.colorPickerButton = new Mivotor.Common.Controls.ColorPickerButton();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAdvUnderline
            // 
            resources.ApplyResources(this.buttonAdvUnderline, "buttonAdvUnderline");
            this.buttonAdvUnderline.Image = global::Mivotor.Common.Controls.Properties.Resources.FontUnderline_16x16;
            this.buttonAdvUnderline.Name = "buttonAdvUnderline";
            this.buttonAdvUnderline.PushButton = true;
            this.buttonAdvUnderline.ResetStateOnLostFocus = false;
            this.buttonAdvUnderline.UseVisualStyle = true;
            this.buttonAdvUnderline.Click += new System.EventHandler(this.buttonAdvUnderline_Click);
            // 
            // buttonAdvItalic
            // 
            resources.ApplyResources(this.buttonAdvItalic, "buttonAdvItalic");
            this.buttonAdvItalic.Image = global::Mivotor.Common.Controls.Properties.Resources.FontItalic_16x16;
            this.buttonAdvItalic.Name = "buttonAdvItalic";
            this.buttonAdvItalic.PushButton = true;
            this.buttonAdvItalic.ResetStateOnLostFocus = false;
            this.buttonAdvItalic.UseVisualStyle = true;
            this.buttonAdvItalic.Click += new System.EventHandler(this.buttonAdvItalic_Click);
            // 
            // buttonAdvBold
            // 
            resources.ApplyResources(this.buttonAdvBold, "buttonAdvBold");
            this.buttonAdvBold.Image = global::Mivotor.Common.Controls.Properties.Resources.FontBold_16x16;
            this.buttonAdvBold.Name = "buttonAdvBold";
            this.buttonAdvBold.PushButton = true;
            this.buttonAdvBold.ResetStateOnLostFocus = false;
            this.buttonAdvBold.UseVisualStyle = true;
            this.buttonAdvBold.Click += new System.EventHandler(this.buttonAdvBold_Click);
            // 
            // comboBoxAdvName
            // 
            resources.ApplyResources(this.comboBoxAdvName, "comboBoxAdvName");
            this.comboBoxAdvName.Name = "comboBoxAdvName";
            this.comboBoxAdvName.SelectedIndexChanged += new System.EventHandler(this.comboBoxAdvName_SelectedIndexChanged);
            // 
            // comboBoxAdvSize
            // 
            resources.ApplyResources(this.comboBoxAdvSize, "comboBoxAdvSize");
            this.comboBoxAdvSize.AutoComplete = false;
            this.comboBoxAdvSize.Name = "comboBoxAdvSize";
            this.comboBoxAdvSize.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxAdvSize_Validating);
            this.comboBoxAdvSize.Validated += new System.EventHandler(this.comboBoxAdvSize_Validated);
            this.comboBoxAdvSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxAdvSize_SelectedIndexChanged);
            this.comboBoxAdvSize.KeyPress += new KeyPressEventHandler(this.comboBoxAdvSize_KeyPress);
            // 
            // buttonAdvIncrease
            // 
            resources.ApplyResources(this.buttonAdvIncrease, "buttonAdvIncrease");
            this.buttonAdvIncrease.Image = global::Mivotor.Common.Controls.Properties.Resources.IncreaseFontSize_16x16;
            this.buttonAdvIncrease.Name = "buttonAdvIncrease";
            this.buttonAdvIncrease.UseVisualStyle = true;
            this.buttonAdvIncrease.Click += new System.EventHandler(this.buttonAdvIncrease_Click);
            // 
            // buttonAdvDecrease
            // 
            resources.ApplyResources(this.buttonAdvDecrease, "buttonAdvDecrease");
            this.buttonAdvDecrease.Image = global::Mivotor.Common.Controls.Properties.Resources.DecreaseFontSize_16x16;
            this.buttonAdvDecrease.Name = "buttonAdvDecrease";
            this.buttonAdvDecrease.UseVisualStyle = true;
            this.buttonAdvDecrease.Click += new System.EventHandler(this.buttonAdvDecrease_Click);
            // 
            // buttonAdvMore
            // 
            resources.ApplyResources(this.buttonAdvMore, "buttonAdvMore");
            this.buttonAdvMore.Name = "buttonAdvMore";
            this.buttonAdvMore.UseVisualStyle = true;
            this.buttonAdvMore.Click += new System.EventHandler(this.buttonAdvMore_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // colorPickerButton
            // 
            resources.ApplyResources(this.colorPickerButton, "colorPickerButton");
            this.colorPickerButton.AutomaticColor = System.Drawing.Color.Black;
            this.colorPickerButton.Color = System.Drawing.Color.Empty;
            this.colorPickerButton.Image = global::Mivotor.Common.Controls.Properties.Resources.Fontcolor_16x16;
            this.colorPickerButton.Name = "colorPickerButton";
            this.colorPickerButton.UseVisualStyle = true;
            this.colorPickerButton.ColorChanged += new System.EventHandler(this.colorPickerButton_ColorChanged);
            // 
            // SmartFontControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.colorPickerButton);
            this.Controls.Add(this.buttonAdvMore);
            this.Controls.Add(this.buttonAdvDecrease);
            this.Controls.Add(this.buttonAdvIncrease);
            this.Controls.Add(this.comboBoxAdvSize);
            this.Controls.Add(this.buttonAdvUnderline);
            this.Controls.Add(this.buttonAdvItalic);
            this.Controls.Add(this.buttonAdvBold);
            this.Controls.Add(this.comboBoxAdvName);
            this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.Name = "SmartFontControl";
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.SmartFontControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion


    }
}
