using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.Design;

namespace Mivotor.Common.Forms
{
    /// <summary>
    /// Custom tab control designer.
    /// </summary>
    [CLSCompliant(false)]
    public class CustomTabControlDesigner<TPage> : TabControlAdvDesigner where TPage : CustomTabPage
    {
        /// <summary>
        /// Built lazily on the first read of Verbs.
        /// </summary>
        DesignerVerbCollection m_Verbs;
        
        /// <summary>
        /// The verb to remove a tab, to be placed as a designer action
        /// </summary>
        DesignerVerb m_RemoveVerb ;

        /// <summary>
        /// The verb to dock the control in parent, to be placed as a designer action
        /// </summary>
        DesignerVerb m_DockVerb;

        /// <summary>
        /// The verb to undock the control in parent, to be placed as a designer action
        /// </summary>
        DesignerVerb m_UnDockVerb;
        
        DesignerActionListCollection m_Collection;

        /// <summary>
        /// Default constructoring initializing a custom tab control designer.
        /// </summary>
        public CustomTabControlDesigner()
        {
            // Dock and undock share OnDock, which toggles based on the current Dock value.
            m_RemoveVerb = new DesignerVerb("Remove Tab", OnRemove);
            m_DockVerb = new DesignerVerb("Dock in parent container", OnDock);
            m_UnDockVerb = new DesignerVerb("Undock in parent container", OnDock);
            // Returned by ActionLists and left empty, so the base designer's action lists are not
            // shown and the commands come only from the verbs.
            m_Collection = new DesignerActionListCollection();
        }
        

        /// <summary>
        /// Respond to the Remove Tab menu event.
        /// </summary>
        private void OnRemove(object sender, EventArgs eevent)
        {
            RemovePage();
        }


        /// <summary>
        /// Removes page and perform actions for changing the GUI.
        /// </summary>
        protected virtual void RemovePage()
        {
            // The direct cast throws if the component is not a CustomTabControl. The check below
            // only covers a missing component or no tabs.
            CustomTabControl tabControl = (CustomTabControl)(Component);

            // Ensure we have a valid Component
            if (tabControl == null || tabControl.TabPages.Count == 0)
            {
                return;
            }

            MemberDescriptor member = TypeDescriptor.GetProperties(Component)["Controls"];

            // Only the currently selected tab is removed.
            TPage page = tabControl.SelectedTab as TPage;

            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                
            if (host == null)
            {
                return;
            }
                
            // Create a transaction so the removal can be undone as one operation.
            DesignerTransaction trans = null;

            try
            {
                try
                {
                    trans = host.CreateTransaction("Remove" + " " + page.Site.Name + " " + "from" + " " + Component.Site.Name);
                    RaiseComponentChanging(member);
                }
                catch (CheckoutException ce)
                {
                    // A cancelled checkout is ignored and the operation continues; any other
                    // checkout failure propagates.
                    if (ce != CheckoutException.Canceled)
                    {
                        throw ce;
                    }
                }
                       
                // Destroy the page component
                host.DestroyComponent(page);

                // Tell the component change service we have done so...
                RaiseComponentChanged(member, null, null);

                if (m_RemoveVerb != null)
                {
                    // Disables Remove Tab once the last tab is gone.
                    m_RemoveVerb.Enabled = tabControl.TabPages.Count > 0;
                }
            }
            finally
            {
                if (trans != null)
                {
                    // Committed in finally, so the transaction is closed even when a step throws.
                    trans.Commit();
                }
            }
        }


        /// <summary>
        /// Respond to the Add Tab menu event.
        /// </summary>
        private void OnAdd(object sender, EventArgs eevent)
        {
            AddPage();
        }


        /// <summary>
        /// Add page and perform actions for changing the GUI.
        /// </summary>
        protected virtual void AddPage()
        {
            CustomTabControl tabControl = (CustomTabControl)(Component);

            MemberDescriptor member = TypeDescriptor.GetProperties(Component)["Controls"];

            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));

            if (host == null)
            {
                return;
            }
            
            // Create a transaction so the addition can be undone as one operation.
            DesignerTransaction trans = null;
            
            try
            {
                try
                {
                    trans = host.CreateTransaction("Add" + " " + "tab" + " " + "to" + " " + Component.Site.Name);
                    RaiseComponentChanging(member);
                }
                catch (CheckoutException ce)
                {
                    if (ce != CheckoutException.Canceled)
                    {
                        throw ce;
                    }
                }

                // The dialog runs inside the transaction. Cancelling it creates no page, and the
                // transaction still commits.
                NewPageForm form = new NewPageForm();

                if (form.ShowDialog(tabControl) == DialogResult.OK)
                {                        
                    // Create new component
                    TPage newPage = (TPage)host.CreateComponent(typeof(TPage));
                                                
                    INameCreationService nameCreationService = host.GetService(typeof(INameCreationService)) as INameCreationService;
                                
                    IContainer container = tabControl as IContainer;

                    // The name service is used only when the tab control is an IContainer.
                    // Otherwise the name is "m_" plus a GUID in "N" form, which is 32 hex digits
                    // without hyphens.
                    if (nameCreationService != null && container != null)
                    {
                        // Use the nameCreationService we retrieved to create a new name for us based on the type.
                        newPage.Name = nameCreationService.CreateName(container, typeof(TPage));
                    }
                    else
                    {
                        newPage.Name = "m_" + Guid.NewGuid().ToString("N");
                    }

                    // The dialog allows OK only with a non-empty name.
                    newPage.Text = form.PageName;
                            
                    // Add new Page
                    tabControl.Controls.Add(newPage);

                    // Tell the component change service we have done so...
                    RaiseComponentChanged(member, null, null);

                    if (m_RemoveVerb != null)
                    {
                        m_RemoveVerb.Enabled = tabControl.TabPages.Count > 0;
                    }
                }
            }
            finally
            {
                if (trans != null)
                {
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Respond to the event to dock a control in a window.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="eevent">The real event.</param>
        private void OnDock(object sender, EventArgs eevent)
        {
            CustomTabControl control = (CustomTabControl)(Component);

            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));

            if (host != null)
            {
                DesignerTransaction trans = null;

                try
                {
                    trans = host.CreateTransaction("Dock" + Component.Site.Name);
                    
                    // Toggle: a filled control becomes undocked, anything else becomes filled. The
                    // two verbs are swapped so only the applicable one is enabled.
                    if ((control.Dock & DockStyle.Fill) == DockStyle.Fill)
                    {
                        m_DockVerb.Enabled = true;
                        m_UnDockVerb.Enabled = false;
                        control.Dock = DockStyle.None;
                    }
                    else
                    {
                        m_DockVerb.Enabled = false;
                        m_UnDockVerb.Enabled = true;
                        control.Dock = DockStyle.Fill;
                    }
                }
                finally
                {
                    if (trans != null)
                    {
                        trans.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Remove unserializable child control
        /// </summary>
        public void RemoveUnserializableChildControls()
        {
            base.RemoveUnserializableChildControls();
        }

        /// <summary>
        /// Initializes existing component.
        /// </summary>
        /// <param name="defaultValues">Default collection</param>
        public override void InitializeExistingComponent(IDictionary defaultValues)
        {
            base.InitializeExistingComponent(defaultValues);
        }

        /// <summary>
        /// Initializes new component.
        /// </summary>
        /// <param name="defaultValues">Default collection</param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
        }


        /// <summary>
        /// Handles the cursor set
        /// </summary>
        protected override void OnSetCursor()
        {
            base.OnSetCursor();
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <param name="component">component to commit.</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
        }

        /// <summary>
        /// Provide the hit testing
        /// </summary>
        /// <param name="point">Point at which to check hit test.</param>
        /// <returns>Returns whether component hit or not</returns>
        protected override bool GetHitTest(Point point)
        {
            bool value = base.GetHitTest(point);
            return value;
        }

        /// <summary>
        /// Returns and Sets the Action List Collection
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                return m_Collection;
            }
        }

        /// <summary>
        /// Custom verbs for user.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The enabled states here reflect the control when the verbs are first requested.
                // After that, only the remove, add and dock handlers update them.
                if (m_Verbs == null)
                {
                    m_Verbs = new DesignerVerbCollection();
                    m_Verbs.Add(m_DockVerb);
                    m_Verbs.Add(m_UnDockVerb);
                    DesignerVerb insertPageVerb = new DesignerVerb("Add Tab", OnAdd);
                    m_Verbs.Add(insertPageVerb);
                    m_Verbs.Add(m_RemoveVerb);
                    
                    // If the control is not a CustomTabControl, the verbs keep their default
                    // enabled state.
                    CustomTabControl ctl = Control as CustomTabControl;
                    
                    //Enable / Disable verbs based on control's status
                    if (ctl != null)
                    {
                        if (ctl.TabPages != null)
                        {
                            m_RemoveVerb.Enabled = ctl.TabPages.Count > 0;
                        }
                        else
                        {
                            m_RemoveVerb.Enabled = false;    
                        }

                        if ((ctl.Dock & DockStyle.Fill) == DockStyle.Fill)
                        {
                            m_UnDockVerb.Enabled = true;
                            m_DockVerb.Enabled = false;
                        }
                        else 
                        {
                            m_UnDockVerb.Enabled = false;
                            m_DockVerb.Enabled = true;
                        }
                    }
                }

                return m_Verbs;
            }
        }
    }
}
