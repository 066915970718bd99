using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
  /// <summary>
  ///   A combo box with special cases for specific choices with specific meanings.
  /// </summary>
  /// <remarks>
  ///   View model based ComboBox that can display a set of choices with different meanings, i.e. different
  ///   values, as text or with additional data, e.g. symbolic meaning or short description.
  /// </remarks>
  public class SpecialCaseComboBox : Syncfusion.Windows.Forms.Tools.ComboBoxAdv
  {
    /// <summary>
    /// The view model owns the selected special case, the stored value and the displayed text; the
    /// control only mirrors its notifications into the Syncfusion base text and items.
    /// </summary>
    private readonly ViewModel m_ViewModel;

    public SpecialCaseComboBox()
    {
      m_ViewModel = new ViewModel();
      // Subscribing before any Populate call ensures the first choice list and text reach the
      // control through the same handler as later changes.
      m_ViewModel.PropertyChanged += OnViewModelPropertyChanged;
      // Typed text that is never selected from the list or confirmed with Return is committed when
      // the edit box loses focus.
      TextBox.LostFocus += OnTextBoxLostFocus;
    }

    /// <summary>
    ///   Gets or sets the displayed text of this <see cref="ComboBox" />.
    /// </summary>
    /// <value>The text displayed in the control.</value>
    /// <remarks>
    ///   Set this value to change the text displayed in the control.
    /// </remarks>
    public override string Text
    {
      get { return base.Text; }
      // Setting the text goes through the view model, so a special-case display name such as
      // "None" also sets the matching stored value; the base text changes only through the
      // notification.
      set { m_ViewModel.DisplayedText = value; }
    }

    /// <summary>
    ///   Gets or sets the value of this <see cref="SpecialCaseComboBox" />.
    /// </summary>
    /// <value>The value of this control.</value>
    public string TextValue
    {
      get { return m_ViewModel.TextValue; }
      set
      {
        m_ViewModel.TextValue = value;
        // A value assigned by code is treated as the baseline, so a later commit raises
        // ValueChangeCommitted only when the user has changed it.
        m_ViewModel.ClearValueChanged();
      }
    }

    /// <summary>
    ///   Is this the result of user interaction or prog
    /// </summary>
    private bool IsUserInteraction
    {
      // Depth is zero only outside a view model notification; a selection commit raised while the
      // control is being updated from the view model is therefore ignored.
      get { return m_ViewModel.PropertyChangedEventDepth == 0; }
    }

    /// <summary>
    ///   Gets/sets whether to trim leading white space from user-entered text.
    /// </summary>
    /// <value>
    ///   <see langword="true" /> if leading white space should be trimmed; <see langword="false" /> otherwise.
    /// </value>
    [DefaultValue(false)]
    public bool TrimLeadingWhitespace
    {
      get { return m_ViewModel.TrimLeadingWhitespace; }
      set { m_ViewModel.TrimLeadingWhitespace = value; }
    }

    /// <summary>
    ///   Gets/sets whether to trim trailing white space from user-entered text.
    /// </summary>
    /// <value>
    ///   <see langword="true" /> if trailing white space should be trimmed; <see langword="false" /> otherwise.
    /// </value>
    [DefaultValue(false)]
    public bool TrimTrailingWhitespace
    {
      get { return m_ViewModel.TrimTrailingWhitespace; }
      set { m_ViewModel.TrimTrailingWhitespace = value; }
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case ViewModel.PropertyDisplayedChoices:
          PopulateComboBoxItems();
          break;
        case ViewModel.PropertyDisplayedText:
          // SetText is used instead of base.Text so that a repeated identical value is still
          // pushed to the display.
          SetText(m_ViewModel.DisplayedText);
          break;
        case ViewModel.EventDisplayedTextTrimmed:
          SetText(m_ViewModel.DisplayedText);
          // After whitespace is trimmed the caret is moved to the end of the shortened text.
          SelectionStart = Text.Length;
          break;
      }
    }

    /// <summary>
    /// This method exists to work around anomalous behavior of the SyncFusion ComboBoxAdv control in which
    /// it <b>won't set</b> the displayed text if the new text value is the same as the old one.
    /// </summary>
    /// <param name="text"></param>
    private void SetText(string text)
    {
      // Clearing first forces the base control to accept the new text even when it equals the
      // current text.
      base.Text = null;
      base.Text = text;
    }

    private void PopulateComboBoxItems()
    {
      // Clearing the items can clear or change the displayed text, so it is saved and put back
      // afterwards.
      string oldText = Text;

      Items.Clear();
      foreach (var choice in m_ViewModel.DisplayedChoices)
      {
        Items.Add(choice);
      }
      base.Text = oldText;

      //  Set the height of the drop-down window to its preferred height, taking into account the height of the contained items.
      int ddHeight = ListBox.ItemHeight*Math.Min(Items.Count, MaxDropDownItems);
      ListBox.ClientSize = new System.Drawing.Size(ListBox.PreferredSize.Width, ddHeight);
    }

    /// <summary>
    /// Initialize the ComboBox with a special case to display instead of an empty string in a list of values.
    /// </summary>
    /// <remarks>
    /// This overload is convenient when only one special case applies to the set of values in the control.
    /// </remarks>
    /// <param name="specialCaseForEmptyString"></param>
    /// <param name="regularChoices"></param>
    public void Populate(string specialCaseForEmptyString, IEnumerable<string> regularChoices)
    {
      // The special case maps the given display name to the empty stored value, so an empty value
      // shows as that name.
      m_ViewModel.Populate(new List<SpecialCase> {new SpecialCase(specialCaseForEmptyString, string.Empty)}, regularChoices);
    }

    /// <summary>
    /// Initialize the ComboBox with special cases and the set of regular values for this combo box to display as
    /// choices.
    /// </summary>
    /// <param name="specialCases">Set of special case displays and their corresponding values. Values must be unique.</param>
    /// <param name="regularChoices">Set of normal choices.</param>
    public void Populate(IEnumerable<SpecialCase> specialCases, IEnumerable<string> regularChoices)
    {
      m_ViewModel.Populate(specialCases, regularChoices);
    }

    /// <summary>
    /// This event is only raised when the user has interacted with the user interface to trigger the event.
    /// </summary>
    /// <remarks>
    /// In particular, it does not get raised if the text value is assigned by code.
    /// </remarks>
    public event EventHandler ValueChangeCommitted
    {
      add { m_ViewModel.ValueChangeCommitted += value; }
      remove { m_ViewModel.ValueChangeCommitted -= value; }
    }

    /// <summary>
    ///   Raises the <see cref="ComboBoxBase.SelectionChangeCommitted" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    /// <remarks>
    ///   This method exists to ensure the value changed event is only raised in response to user action. It also serves to
    ///   separate a semantic value assigned by code from a displayed value assigned directly by using the Text property in
    ///   contexts when the value to be displayed doesn't exactly represent the value to be entered.
    /// </remarks>
    protected override void OnSelectionChangeCommitted(EventArgs e)
    {
      base.OnSelectionChangeCommitted(e);
      if (IsUserInteraction)
      {
        // Commits always run CommitDisplayTextChange here, but the event is raised only if the
        // stored value actually changed.
        m_ViewModel.CommitDisplayTextChange(Text);
      }
    }

    protected void OnTextBoxLostFocus(object sender, EventArgs e)
    {
      // The comparison skips a commit when focus leaves without an edit, so no spurious change
      // event fires.
      m_ViewModel.CommitDisplayTextChangeIfChanged(Text);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (IsReturnKey(e.KeyCode))
      {
        // Return commits immediately; other keys only leave a special case and the commit waits
        // for selection, Return or focus loss.
        m_ViewModel.CommitDisplayTextChange(Text);
      }
      else
      {
        m_ViewModel.OnKeyDown();
      }
      base.OnKeyDown(e);
    }

    private static bool IsReturnKey(Keys keyCode)
    {
      return keyCode == Keys.Return || keyCode == Keys.Return;
    }

    /// <summary>
    ///   Represents the semantics of a special case display/value pair.
    /// </summary>
    /// <remarks>
    ///   The concrete examples that led to the creation of this control were:
    ///   <list type="unordered">
    ///     <item>
    ///       Configuration/Audit/SaveOnEveryRunDaysToKeepLogs
    ///       <list type="unordered">
    ///         <item>
    ///           Displayed value: Forever   Keeps chromeleon.log in an hour/day/month/year file format. User can optionally archive log
    ///           files afterwards (special case display: "Forever")
    ///         </item>
    ///         <item>
    ///           1   Keeps chromeleon.log rotated across specified number of files. User can optionally archive log files
    ///           afterwards
    ///         </item>
    ///         <item>
    ///           0   Does not create chromeleon.log - no rotation or archival (special case display with empty value: "None")
    ///         </item>
    ///       </list>
    ///     </item>
    ///     <item>
    ///       Instruments/Pump/MixerID
    ///       <list type="unordered">
    ///         <item>Displayed value: System   Mixer is whatever is connected to this pump channel (special case display: "System")</item>
    ///         <item>1</item>
    ///         <item>2</item>
    ///       </list>
    ///     </item>
    ///   </list>
    /// </remarks>
    public class SpecialCase
    {
      public SpecialCase(string displayName, string value)
      {
        if (string.IsNullOrEmpty(displayName))
        {
          // Display names must be non-empty, because an empty display name could not be told apart
          // from typed empty text.
          throw new ArgumentException("displayName");
        }
        if (value == null)
        {
          // An empty value is allowed and marks the special case chosen for empty or trimmed-empty
          // input.
          throw new ArgumentException("value");
        }
        DisplayName = displayName;
        Value = value;
      }

      public string DisplayName { get; private set; }

      public string Value { get; private set; }

      public override int GetHashCode()
      {
        // Equality compares both strings, so the hash combines both to stay consistent with
        // Equals.
        return DisplayName.GetHashCode() ^ Value.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as SpecialCase);
      }

      public bool Equals(SpecialCase other)
      {
        return other != null && other.DisplayName == DisplayName && other.Value == Value;
      }

      public static bool operator ==(SpecialCase a, SpecialCase b)
      {
        // object.Equals handles nulls on either side before calling the override.
        return Equals(a, b);
      }

      public static bool operator !=(SpecialCase a, SpecialCase b)
      {
        return !Equals(a, b);
      }
    }

    /// <summary>
    /// View model for dynamically adjusting the combo box's displayed choices based on user interaction with
    /// the user interface.
    /// </summary>
    /// <remarks>
    /// The key goal of this design is to allow changing the list of <see cref="DisplayedChoices">displayed choices</see> based on user
    /// interaction with the user interface rather than programmatically via filtering. For example, with a
    /// combo box populated with "White", "Black", and "Red", the presence of "Black" in the list should
    /// <i>not</i> prevent the user from entering "John Q. Black" as the value. That is, it is a drop-down
    /// choice list rather than a simple filtered autocomplete list.
    /// </remarks>
    public class ViewModel : INotifyPropertyChanged
    {
      private List<SpecialCase> m_SpecialCases = new List<SpecialCase>();
      private List<string> m_RegularChoices = new List<string>();
      private List<string> m_DisplayedChoices = new List<string>();
      private string m_DisplayedText;
      private string m_TextValue;
      private SpecialCase m_SpecialCase;
      private bool m_TrimTrailingWhitespace;
      private bool m_TrimLeadingWhitespace;

      /// <summary>
      /// Indicates whether the value has been changed in some way as a result of the view model's behavior.
      /// </summary>
      public bool IsValueChanged { get; private set; }

      public SpecialCase SpecialCase
      {
        get { return m_SpecialCase; }
        private set
        {
          if (m_SpecialCase != value)
          {
            m_SpecialCase = value;
            OnPropertyChanged(PropertySpecialCase);
          }
        }
      }

      public bool IsSpecialCase
      {
        get { return m_SpecialCase != null; }
      }

      public string DisplayedText
      {
        get { return m_DisplayedText; }
        set
        {
          if (!string.Equals(m_DisplayedText, value))
          {
            // Text that equals a special-case display name is stored as that case's value;
            // otherwise the text itself is the value.
            var specialCase = m_SpecialCases.FirstOrDefault(p => p.DisplayName == value);
            SetTexts(specialCase, value);
          }
        }
      }

      public string TextValue
      {
        get { return m_TextValue; }
        set
        {
          if (!string.Equals(m_TextValue, value))
          {
            // A stored value equal to a special-case value is shown by its display name, for
            // example an empty value shown as "None".
            var specialCase = m_SpecialCases.FirstOrDefault(p => p.Value == value);
            SetTexts(specialCase, value);
          }
        }
      }

      public List<string> DisplayedChoices
      {
        get { return m_DisplayedChoices; }
        private set
        {
          // Sequence comparison keeps a re-population with the same choices from rebuilding the
          // item list.
          if (!AreEqual(m_DisplayedChoices, value))
          {
            m_DisplayedChoices = value;
            OnPropertyChanged(PropertyDisplayedChoices);
          }
        }
      }

      public List<string> RegularChoices
      {
        get { return m_RegularChoices; }
        private set
        {
          if (!AreEqual(m_RegularChoices, value))
          {
            m_RegularChoices = value;
            OnPropertyChanged(PropertyRegularChoices);
          }
        }
      }

      /// <summary>
      /// Map of user-facing displayed value (e.g. empty string) to representative semantic value (e.g. "NONE")
      /// </summary>
      public List<SpecialCase> SpecialCases
      {
        get { return m_SpecialCases; }
        private set
        {
          // A null value would throw here; Populate always passes a list.
          if (!m_SpecialCases.SequenceEqual(value))
          {
            m_SpecialCases = value;
            OnPropertyChanged(PropertySpecialCases);
          }
        }
      }

      /// <summary>
      /// Non-zero indicates that property changed events are being processed at the time the value is retrieved
      /// </summary>
      /// <remarks>
      /// The mechanism to check event stack depth is used to determine whether text changes are responses to
      /// user actions or actions triggered by other parts of the program. This is necessary to properly
      /// distinguish discrete semantic values with multiple possible display values and
      /// SelectionChangedCommitted events that stem from user actions from those events that result from
      /// coding dependencies from the conversion of semantic values to their textual equivalents.
      /// </remarks>
      public int PropertyChangedEventDepth { get; private set; }

      public bool TrimTrailingWhitespace
      {
        get { return m_TrimTrailingWhitespace; }
        set
        {
          if (m_TrimTrailingWhitespace != value)
          {
            m_TrimTrailingWhitespace = value;
            OnPropertyChanged(PropertyTrimTrailingWhitespace);
          }
        }
      }

      public bool TrimLeadingWhitespace
      {
        get { return m_TrimLeadingWhitespace; }
        set
        {
          if (m_TrimLeadingWhitespace != value)
          {
            m_TrimLeadingWhitespace = value;
            OnPropertyChanged(PropertyTrimLeadingWhitespace);
          }
        }
      }

      #region Property Changed Event Handling

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged(string propertyName)
      {
        var changed = PropertyChanged;
        if (changed != null)
        {
          try // finally handler to ensure count is decremented appropriately
          {
            // Depth counts nested notifications so handlers can tell changes made by the control
            // from user input; finally keeps it balanced if a handler throws.
            PropertyChangedEventDepth++;
            changed(this, new PropertyChangedEventArgs(propertyName));
          }
          finally
          {
            PropertyChangedEventDepth--;
          }
        }
      }

      #endregion

      public const string PropertyDisplayedText = "DisplayedText";
      public const string PropertySpecialCase = "SpecialCase";
      public const string PropertyRegularChoices = "RegularChoices";
      public const string PropertyDisplayedChoices = "DisplayedChoices";
      public const string PropertySpecialCases = "SpecialCases";
      public const string PropertyTextValue = "TextValue";
      public const string PropertyTrimLeadingWhitespace = "TrimLeadingWhitespace";
      public const string PropertyTrimTrailingWhitespace = "TrimTrailingWhitespace";

      /// <summary>
      /// A notification name with no matching property; it tells the control to redisplay text
      /// shortened by trimming.
      /// </summary>
      public const string EventDisplayedTextTrimmed = "DisplayedTextTrimmed";

      public void OnKeyDown()
      {
        if (IsSpecialCase)
        {
          // Clear special case to allow exit from special case restrictions quickly
          DisplayedText = string.Empty;
        }
      }

      public void CommitDisplayTextChange(string newDisplayText)
      {
        string trimmedDisplayedText = newDisplayText;
        if (m_TrimLeadingWhitespace && trimmedDisplayedText != null) trimmedDisplayedText = trimmedDisplayedText.TrimStart();
        if (m_TrimTrailingWhitespace && trimmedDisplayedText != null) trimmedDisplayedText = trimmedDisplayedText.TrimEnd();
        // With both trim options on, "  5 " becomes "5" and trimmed is true; null input stays null
        // and counts as untrimmed.
        bool trimmed = !string.Equals(trimmedDisplayedText, newDisplayText);
        if (string.IsNullOrEmpty(trimmedDisplayedText))
        {
          // Empty input selects the special case whose value is empty if there is one; otherwise
          // both the value and the text become the empty or null input.
          SetTexts(m_SpecialCases.FirstOrDefault(p => string.IsNullOrEmpty(p.Value)), trimmedDisplayedText);
        }
        else
        {
          DisplayedText = trimmedDisplayedText;
        }
        // The trim notification comes after the texts are set so the control shows the trimmed
        // text.
        if (trimmed) OnPropertyChanged(EventDisplayedTextTrimmed);
        // Only a real change to the stored value since the last clear raises the event, which also
        // resets the flag.
        if (IsValueChanged) OnValueChangeCommitted();
      }

      /// <summary>
      /// This method is only used to manage the timing of SelectionChangedCommitted events when programmatic
      /// values are set in concert with text value changes that are distinct semantic representations of the
      /// same value. For example, an empty string in the display text represents a value of "System" when the
      /// combo box contains such a choice. This method exists to avoid misdirected SelectionChangedCommmitted
      /// events foiling validation/data binding mechanisms that use the selection commit as a trigger.
      /// </summary>
      /// <param name="newDisplayText"></param>
      public void CommitDisplayTextChangeIfChanged(string newDisplayText)
      {
        // The comparison is made against the display name, so leaving a box that shows "System"
        // unchanged does not commit.
        if (!Equals(newDisplayText, DisplayedText))
        {
          CommitDisplayTextChange(newDisplayText);
        }
      }

      public void Populate(IEnumerable<SpecialCase> specialCases, IEnumerable<string> regularChoices)
      {
        // Null inputs become empty lists. Special cases keep their given order, and their values
        // should be unique because lookups take the first match.
        SpecialCases = specialCases != null ? specialCases.ToList() : new List<SpecialCase>();
        RegularChoices = regularChoices != null ? regularChoices.ToList() : new List<string>();
        DisplayedChoices = ComputeDisplayedChoices();
        var matchingSpecialCase = m_SpecialCases.FirstOrDefault(p => p.Value == m_TextValue);
        // The current value is re-resolved against the new special cases, so a stored value may
        // now be shown by a display name.
        SetTexts(matchingSpecialCase, m_TextValue);
      }

      private static bool AreEqual(IEnumerable<string> a, IEnumerable<string> b)
      {
        return a.SequenceEqual(b);
      }

      /// <summary>
      /// Raise change events on displayed text and semantic value, synchronizing displayed text, semantic value, and "special case" objects.
      /// Send no changed events unless the text is changed. This avoids marking a document as dirty unnecessarily.
      /// </summary>
      /// <param name="specialCase">Value to expose semantically</param>
      /// <param name="text">Text to expose visually</param>
      private void SetTexts(SpecialCase specialCase, string text)
      {
        // Setting the special case first, then the value, then the display text keeps each
        // notification consistent with the earlier fields.
        if (specialCase != null)
        {
          SpecialCase = specialCase;
          SetTextValue(specialCase.Value);
          SetDisplayedText(specialCase.DisplayName);
        }
        else
        {
          SpecialCase = null;
          SetTextValue(text);
          SetDisplayedText(text);
        }
      }

      private void SetTextValue(string value)
      {
        if (m_TextValue != value)
        {
          m_TextValue = value;
          // The flag stays set until a commit or an assignment by code clears it.
          IsValueChanged = true;
          OnPropertyChanged(PropertyTextValue);
        }
      }

      private void SetDisplayedText(string value)
      {
        if (m_DisplayedText != value)
        {
          m_DisplayedText = value;
          OnPropertyChanged(PropertyDisplayedText);
        }
      }

      private List<string> ComputeDisplayedChoices()
      {
        var displayedChoices = new List<string>();
        displayedChoices.AddRange(SpecialCases.Select(sc => sc.DisplayName));
        // Special cases stay first in their given order; regular choices follow sorted, for
        // example "None", then "1", "2".
        displayedChoices.AddRange(m_RegularChoices.OrderBy(v => v));
        return displayedChoices;
      }

      #region Value Changed Event Handling

      public event EventHandler ValueChangeCommitted;

      private void OnValueChangeCommitted()
      {
        // The flag is cleared before handlers run, so a handler that sets a value starts a new
        // change cycle.
        ClearValueChanged();
        var changed = ValueChangeCommitted;
        if (changed != null)
        {
          changed(this, EventArgs.Empty);
        }
      }

      public void ClearValueChanged()
      {
        IsValueChanged = false;
      }

      #endregion
    }
  }
}
