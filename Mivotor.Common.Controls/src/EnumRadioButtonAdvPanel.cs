/*
 * Keeps a list of every RadioButtonAdv inside the panel, including ones inside nested containers,
 * and reports any of their check changes through a single RadioButtonCheckedChanged event.
 * CheckedTagValue reads and sets the selection through each button's Tag, so a bound value such as
 * an enum member picks the button whose Tag equals it. Whenever a control is added or removed, the
 * panel scans its control tree again and diffs the result against the stored list, so each
 * button's CheckChanged handler is attached only once and is detached when the button leaves.
 * Containers are subscribed too, so buttons added to them later also trigger a scan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Common.Utilities;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    public class EnumRadioButtonAdvPanel : Panel
    {
        /// <summary>
        /// Stays null until the first scan; afterwards it holds the result of the last scan and is
        /// the base for working out which handlers to add and remove.
        /// </summary>
        private List<RadioButtonAdv> m_RadioButtons;

        /// <summary>
        /// Explicit accessors store subscribers here, and OnRadioButtonCheckChanged invokes them
        /// with the radio button that changed as sender.
        /// </summary>
        private EventHandler m_RadioButtonCheckedChangedHandler;
        public event EventHandler RadioButtonCheckedChanged
        {
            add { m_RadioButtonCheckedChangedHandler += value; }
            remove { m_RadioButtonCheckedChangedHandler -= value; }
        }

        /// <summary>
        /// Data binding can use this property, but the designer neither shows it in the property
        /// grid nor writes it into generated code.
        /// </summary>
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object CheckedTagValue
        {
            get
            {
                // Scans on demand, so the property also works before any ControlAdded notification
                // has filled the list.
                if (m_RadioButtons == null)
                {
                    UpdateRadioButtonList();
                }
                // With several checked buttons in different containers, the first one in
                // depth-first order wins; with none checked the result is null.
                RadioButtonAdv radioButton = m_RadioButtons.FirstOrDefault(radioButtonL => radioButtonL.Checked);
                return radioButton?.Tag;
            }
            set
            {
                // A null value is ignored, so it never clears the current selection.
                if (value != null)
                {
                    if (m_RadioButtons == null)
                    {
                        UpdateRadioButtonList();
                    }
                    // Equals on the boxed value compares enum members by type and value. If no Tag
                    // matches, nothing changes.
                    RadioButtonAdv radioButton =
                        m_RadioButtons.FirstOrDefault(radioButtonL => value.Equals(radioButtonL.Tag));
                    // Only an unchecked match is set, so an already checked button is left as it
                    // is.
                    if (radioButton != null && radioButton.Checked == false)
                    {
                        radioButton.Checked = true;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the panel's handler from every button found in the current control
                // tree.
                UnhookRadioButtons(GetAllRadioButtons());
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the panel's direct children. Nested containers report through the private
        /// overloads below.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            AddControl(e.Control);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            RemoveControl(e.Control);
        }

        /// <summary>
        /// Subscribed by HookControl to nested containers, so removals deep in the tree also
        /// refresh the list.
        /// </summary>
        private void OnControlRemoved(object sender, ControlEventArgs e)
        {
            RemoveControl(e.Control);
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            AddControl(e.Control);
        }

        private void OnRadioButtonCheckChanged(object sender, EventArgs e)
        {
            EventsHelper.Fire(m_RadioButtonCheckedChangedHandler, sender, e);
        }

        /// <summary>
        /// Adding a container refreshes the list, so radio buttons it already holds when it is
        /// added are picked up at once.
        /// </summary>
        private void AddControl(Control control)
        {
            if (control is RadioButtonAdv)
            {
                UpdateRadioButtonList();
            }
            else
            {
                // The container is subscribed before the scan, so buttons added to it later are
                // also tracked.
                HookControl(control);
                UpdateRadioButtonList();
            }
        }

        private void RemoveControl(Control control)
        {
            if (control is RadioButtonAdv)
            {
                UpdateRadioButtonList();
            }
            else
            {
                // Unsubscribes the container before the scan, which then unhooks the buttons it
                // took with it.
                UnhookControl(control);
                UpdateRadioButtonList();
            }
        }

        private void HookControl(Control control)
        {
            control.ControlAdded += OnControlAdded;
            control.ControlRemoved += OnControlRemoved;
        }

        private void UnhookControl(Control control)
        {
            control.ControlAdded -= OnControlAdded;
            control.ControlRemoved -= OnControlRemoved;
        }

        /// <summary>
        /// Example: stored {A, B} and scan {B, C} unhooks A, hooks C and stores {B, C}. On the
        /// first call every button found is hooked.
        /// </summary>
        private void UpdateRadioButtonList()
        {
            IEnumerable<RadioButtonAdv> radioButtons = GetAllRadioButtons();

            if (m_RadioButtons != null)
            {
                // unhook removed radio buttons
                UnhookRadioButtons(m_RadioButtons.Except(radioButtons));
            }

            // hook added radio buttons
            HookRadioButtons(m_RadioButtons == null ? radioButtons : radioButtons.Except(m_RadioButtons));

            m_RadioButtons = radioButtons.ToList();
        }

        private void UnhookRadioButtons(IEnumerable<RadioButtonAdv> radioButtons)
        {
            foreach (RadioButtonAdv radioButton in radioButtons)
            {
                radioButton.CheckChanged -= OnRadioButtonCheckChanged;
            }
        }

        private void HookRadioButtons(IEnumerable<RadioButtonAdv> radioButtons)
        {
            foreach (RadioButtonAdv radioButton in radioButtons)
            {
                radioButton.CheckChanged += OnRadioButtonCheckChanged;
            }
        }

        private IEnumerable<RadioButtonAdv> GetAllRadioButtons()
        {
            return GetAllRadioButtons(Controls);
        }

        /// <summary>
        /// Depth-first search. The children of a RadioButtonAdv are not searched, and containers
        /// with no children are skipped.
        /// </summary>
        private IEnumerable<RadioButtonAdv> GetAllRadioButtons(Control.ControlCollection controls)
        {
            List<RadioButtonAdv> result = new List<RadioButtonAdv>();
            foreach (Control control in controls)
            {
                RadioButtonAdv radioButton = control as RadioButtonAdv;
                if (radioButton != null)
                {
                    result.Add(radioButton);
                }
                else if (control.Controls.Count > 0)
                {
                    result.AddRange(GetAllRadioButtons(control.Controls));
                }
            }
            return result;
        }
    }
}
