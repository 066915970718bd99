/*
 * Shows a Windows Forms progress dialog with a tree of work items. Each item carries a step count
 * that is added to the progress bar's maximum when the item is added. Callers add nodes, either
 * straight into the tree or into a hidden collection that ShowProgressNodes later moves into the
 * tree, and then select, succeed or fail those nodes by id. Marking a node advances the bar by its
 * steps, updates the percent label and sets a check or cross on its parent. Until Finished is
 * called, the cancel button and closing the form set a flag that the caller polls through
 * CancelRequest. Finished turns the button into OK, fills the bar and may close the form,
 * depending on AutoClose and on whether anything failed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    public class ProgressForm : Office2007Form, IProgress
    {
        #region NodeInfo Class.

        /// <summary>
        /// Stored in each tree node's Tag by AddNode. GetNode matches on Id, and CheckNode reads
        /// ProgressSteps when advancing the bar.
        /// </summary>
        protected class NodeInfo
        {
            #region Construction and Destruction

            public NodeInfo(string nodeType, string id, string exportFileName, int progressSteps)
            {
                NodeType = nodeType;
                Id = id;
                ExportFileName = exportFileName;
                ProgressSteps = progressSteps;
            }

            #endregion Construction and Destruction

            #region Properties

            public string Id { get; private set; }
            public int ProgressSteps { get; private set; }
            public string ExportFileName { get; private set; }
            public string NodeType { get; private set; }
            /// <summary>
            /// Written by CheckNode for the marked node, and for its parent once all of the
            /// parent's children succeed or any of them fails.
            /// </summary>
            public bool Succeeded { get; set; }

            #endregion Properties
        }

        #endregion NodeInfo Class.

        #region Private constants

        private const string InjectionImageKey = "InjectionImageKey";
        private const string SucceedImageKey = "SucceedImageKey";
        private const string FailImageKey = "FailImageKey";
        private const string ErrorImageKey = "ErrorImageKey";

        #endregion

        #region Fields

        // define members
        private bool m_CancelRequest;

        /// <summary>
        /// Set only by Finished. CloseProgress reads it so that closing after completion does not
        /// raise a cancel request.
        /// </summary>
        private bool m_IsFinished;
        private SeparatorLine separatorLineProgress;

        private TreeViewAdv treeViewAdv;
        /// <summary>
        /// Holds nodes added with hideNode set until ShowProgressNodes moves them into the tree.
        /// SucceedNode, FailNode and SelectNode do not search this collection.
        /// </summary>
        private TreeNodeAdvCollection m_HiddenNodeCollection;

        /// <summary>
        /// The selected node's text before the timer appends dots. It is written back when another
        /// node is selected, when the node is checked, or in Finished.
        /// </summary>
        private string m_CurrentNodeText;
        private TreeNodeAdv m_CurrentNode;
        private ProgressForm.AutoCloseType m_AutoClose;
        /// <summary>
        /// Set by FailNode or when a node of type "ErrorNode" is added. Finished reads it to decide
        /// whether CloseOnSuccess closes the form.
        /// </summary>
        private bool m_Failed;

        #endregion Fields

        #region Construction and Destruction

        // the form constructor
        // All launching must be done using this constructor!
        protected ProgressForm()
        {
            InitializeComponent();

            // create the image list.
            rightImageList.Images.Add(SucceedImageKey, Properties.Resources.Available);
            // CheckNode compares right image indices against IndexOfKey of these two keys to count
            // succeeded and failed children, so both keys must be present and distinct.
            rightImageList.Images.Add(FailImageKey, Properties.Resources.NotAvailable);
            leftImageList.Images.Add(InjectionImageKey, Properties.Resources.Sample_16x16);
            leftImageList.Images.Add(ErrorImageKey, Properties.Resources.Error_16x16);

            // The maximum starts at 1, and AddNode adds each node's steps to it. For example,
            // nodes with 3 and 2 steps give a maximum of 6.
            progressBar.Minimum = 0;
            progressBar.Maximum = 1;
            // While the bar is in Marquee style, CheckNode does not advance it. ShowProgressNodes,
            // ProgressValue and Finished switch it to Blocks.
            progressBar.Style = ProgressBarStyle.Marquee;
            labelProgressText.Text = String.Empty;

            // Must exist before any AddNode call with hideNode set.
            m_HiddenNodeCollection = new TreeNodeAdvCollection();

            //Bind a close delegate, which on click of cancel will close the progress form
            CancelButton = buttonOkCancel;

            // start the timer.
            timer.Start();
        }

        #endregion Construction and Destruction

        #region Implementation of IProgress

        // Adds all hidden nodes to the node collection.
        // Should be called after all child nodes have been added.
        public void ShowProgressNodes()
        {
            // Every public member returns early once the form is disposed. buttonOkCancel_Click
            // disposes the form, and the caller may keep reporting progress after that.
            if (IsDisposed)
                return;

            // Moving the nodes into treeViewAdv.Nodes makes them reachable by SucceedNode,
            // FailNode and SelectNode, which search only the visible tree.
            foreach (TreeNodeAdv node in (ArrayList)m_HiddenNodeCollection)
            {
                treeViewAdv.Nodes.Add(node);
            }

            ((ArrayList)m_HiddenNodeCollection).Clear();

            treeViewAdv.Visible = false;
            treeViewAdv.ExpandAll();
            if (((ArrayList)treeViewAdv.Nodes).Count > 0)
                treeViewAdv.EnsureVisibleV(treeViewAdv.Nodes[0], true);
            treeViewAdv.Visible = true;

            // Resets the bar to 0 in Blocks style so that each following CheckNode increments it.
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Value = 0;
            labelProgressText.Visible = true;
        }

        // adds a node with no parent
        public void AddNode(string nodeType, string id, string text, int progressSteps, bool hideNode)
        {
            AddNode(nodeType, id, text, String.Empty, progressSteps, hideNode);
        }

        /// <summary>
        /// A non-empty exportFileName makes AddNode shorten long text and show the file name as the
        /// node's help text.
        /// </summary>
        public void AddNode(string nodeType, string id, string text, string exportFileName, int progressSteps, bool hideNode)
        {
            if (IsDisposed)
                return;

            TreeNodeAdvCollection treeNodeCollection;
            if (hideNode)
            {
                treeNodeCollection = m_HiddenNodeCollection;
            }
            else
            {
                treeNodeCollection = treeViewAdv.Nodes;
            }

            // add node
            AddNode(nodeType, treeNodeCollection, id, text, exportFileName, progressSteps);
        }

        // adds a node with parents
        public void AddChildNode(string parentId, string nodeType, string id, string text, int progressSteps, bool hideNode)
        {
            AddChildNode(parentId, nodeType, id, text, String.Empty, progressSteps, hideNode);
        }

        /// <summary>
        /// The parent is looked up only in the collection chosen by hideNode. If it is not found
        /// there, nothing is added.
        /// </summary>
        public void AddChildNode(string parentId, string nodeType, string id, string text, string exportFileName, int progressSteps, bool hideNode)
        {
            if (IsDisposed)
                return;

            TreeNodeAdvCollection treeNodeCollection;
            if (hideNode)
            {
                treeNodeCollection = m_HiddenNodeCollection;
            }
            else
            {
                treeNodeCollection = treeViewAdv.Nodes;
            }

            // get parent node
            TreeNodeAdv parentNode = GetNode(parentId, treeNodeCollection);

            // did we find it?
            if (parentNode != null)
            {
                AddNode(nodeType, parentNode.Nodes, id, text, exportFileName, progressSteps);
            }
        }

        public void SucceedNode(string id)
        {
            if (IsDisposed)
                return;

            // With duplicate ids, GetNode returns the first match in depth-first order.
            TreeNodeAdv node = GetNode(id, treeViewAdv.Nodes);

            // did we find it?
            if (node != null)
            {
                CheckNode(node, true /* succeeded */);
            }
        }

        public void FailNode(string id)
        {
            if (IsDisposed)
                return;

            TreeNodeAdv node = GetNode(id, treeViewAdv.Nodes);

            // did we find it?
            if (node != null)
            {
                CheckNode(node, false /* succeeded */);
                // Set only when the node exists, so failing an unknown id leaves Failed unchanged.
                m_Failed = true;
            }
        }

        public void SelectNode(string id)
        {
            if (IsDisposed)
                return;

            TreeNodeAdv treeNode = GetNode(id, treeViewAdv.Nodes);

            // did we find it?
            if (treeNode != null)
            {
                // Removes the timer's dots from the previously selected node before remembering
                // the new node's plain text.
                if (m_CurrentNode != null && m_CurrentNodeText != null)
                {
                    m_CurrentNode.Text = m_CurrentNodeText;
                }
                m_CurrentNodeText = treeNode.Text;
                m_CurrentNode = treeNode;
                treeViewAdv.SelectedNode = treeNode;
            }
        }

        /// <summary>
        /// The hidden nodes are searched first and the visible tree only if nothing was removed
        /// there. The removed node's steps stay in the progress maximum.
        /// </summary>
        public void RemoveNode(string id)
        {
            if (IsDisposed)
                return;

            // first, look in the hidden nodes.
            bool removed = false;
            if (((ArrayList)m_HiddenNodeCollection).Count > 0)
            {
                TreeNodeAdv treeNode = GetNode(id, m_HiddenNodeCollection);

                // did we find it?
                if (treeNode != null)
                {
                    RemoveNode(treeNode, m_HiddenNodeCollection);
                    removed = true;
                }
            }

            // if it wasn't removed from the hidden list, try to remove it from the shown nodes.
            if (!removed)
            {
                TreeNodeAdv treeNode = GetNode(id, treeViewAdv.Nodes);

                // did we find it?
                if (treeNode != null)
                {
                    RemoveNode(treeNode, treeViewAdv.Nodes);
                }
            }
        }

        /// <summary>
        /// Set by Cancel or by CloseProgress before Finished. The caller is expected to poll it
        /// between units of work.
        /// </summary>
        public bool CancelRequest
        {
            get
            {
                return m_CancelRequest;
            }
        }

        public void RefreshProgress()
        {
            // Processes pending window messages on the calling thread, so the form repaints and a
            // Cancel click can set the flag before the caller next reads CancelRequest.
            Application.DoEvents();
        }

        public virtual void Finished()
        {
            if (IsDisposed)
                return;

            // We always use blocks now. See CheckNode.
            progressBar.Style = ProgressBarStyle.Blocks;
            // Fills the bar whatever the node results were, so the label shows 100%.
            progressBar.Value = progressBar.Maximum;

            buttonOkCancel.Text = Properties.Resources.OK;
            buttonOkCancel.Enabled = true;
            labelProgressText.Text = ProgressInPercent + "%";
            labelProgressText.Visible = true;
            // Lets Enter press the OK button, which then goes through buttonOkCancel_Click.
            AcceptButton = buttonOkCancel;
            buttonOkCancel.Focus();
            m_IsFinished = true;

            timer.Stop();

            // Restores the last animated node's text, because the stopped timer will no longer
            // reset it.
            if (m_CurrentNode != null && m_CurrentNodeText != null)
            {
                m_CurrentNode.Text = m_CurrentNodeText;
            }
            treeViewAdv.SelectedNode = null;
            m_CurrentNode = null;

            // do automatic close: always with CloseAlways, with CloseOnSuccess only
            // if the task did not fail.
            if (AutoClose == AutoCloseType.CloseAlways ||
                (AutoClose == AutoCloseType.CloseOnSuccess && !m_Failed))
            {
                // Close raises OnClosing and so calls CloseProgress. Because m_IsFinished is
                // already true, no cancel request is raised.
                Close();
            }
        }

        #endregion Implementation of IProgress

        #region Methods

        public void Cancel()
        {
            // Only sets the flag. The form stays open, and the caller decides when to stop.
            m_CancelRequest = true;
        }

        #endregion Methods

        #region Properties

        private int ProgressInPercent
        {
            get
            {
                // avoid DivisionByZeroException
                return (progressBar.Maximum > 0) ? (int)((double)progressBar.Value / progressBar.Maximum * 100) : 0;
            }
        }

        protected TreeViewAdv TreeView
        {
            get { return treeViewAdv; }
        }

        protected bool IsFinished
        {
            get
            {
                return m_IsFinished;
            }
        }

        protected ImageList LeftImageList
        {
            get
            {
                return leftImageList;
            }
        }

        protected ImageList RightImageList
        {
            get
            {
                return rightImageList;
            }
        }

        protected int ProgressMax
        {
            get
            {
                return progressBar.Maximum;
            }
            set
            {
                // Values below the current Value are ignored. For example, with Value 5, setting 4
                // leaves the maximum as it is.
                if (value >= progressBar.Value)
                    progressBar.Maximum = value;
            }
        }

        protected int ProgressValue
        {
            get
            {
                return progressBar.Value;
            }
            set
            {
                // Values above Maximum are ignored. An accepted value also switches Marquee to
                // Blocks, so CheckNode increments the bar from then on.
                if (value <= progressBar.Maximum)
                {
                    progressBar.Value = value;
                    // Marquee does not work reliably on batch/sequence. Switch back to blocks.
                    if (progressBar.Style == ProgressBarStyle.Marquee)
                        progressBar.Style = ProgressBarStyle.Blocks;
                }
            }
        }

        /// <summary>
        /// Shows OK but disabled. Only Finished enables the button again.
        /// </summary>
        protected void DeactivateCancelButton()
        {
            buttonOkCancel.Text = Properties.Resources.OK;
            buttonOkCancel.Enabled = false;
        }

        public AutoCloseType AutoClose
        {
            get { return m_AutoClose; }
            set { m_AutoClose = value; }
        }

        public bool Failed
        {
            get { return m_Failed; }
        }

        #endregion Properties

        #region Private methods

        /// <summary>
        /// None means Finished never closes the form by itself.
        /// </summary>
        public enum AutoCloseType
        {
            None,
            CloseAlways,
            CloseOnSuccess
        }

        // make the long node text shorter by collapsing the middle portion.
        private static string ReduceNodeText(string nodeText)
        {
            // settings: constant length of check, displayed len = maxLength - stretchfactor * len(filepath)
            int maxLength = 100;
            // stretchFactor is how far the text exceeds 100 characters. For example, 130
            // characters give 30: characters 60 to 89 are cut and "..." inserted, leaving 103
            // characters.
            int stretchFactor = (nodeText.Length - maxLength);
            if (stretchFactor > 0)
            {
                // currently better use of screen space if deleting from the middle.
                StringBuilder newNodeText = new StringBuilder(nodeText);
                if (nodeText.Length > 60 + stretchFactor)
                {
                    newNodeText.Remove(60, stretchFactor);
                    newNodeText.Insert(60, "...");
                    return newNodeText.ToString();
                }
            }
            return nodeText;
        }

        /// <summary>
        /// Builds the node and tags it with its NodeInfo. It then sets the help text and left
        /// image, adds the node's steps to the bar maximum, and flags failure for "ErrorNode".
        /// </summary>
        private TreeNodeAdv AddNode(string nodeType, TreeNodeAdvCollection treeNodeCollection, string id, string text, string exportFileName, int progressSteps)
        {
            string newNodeText;

            // create the new node
            if (!String.IsNullOrEmpty(exportFileName))
            {
                newNodeText = ReduceNodeText(text);
            }
            else
            {
                newNodeText = text;
            }
            TreeNodeAdv treeNode = new TreeNodeAdv(newNodeText);

            // mark the nodes to be able to easily identify nodes without label (e.g. 'Failed', 'Succeeded')
            treeNode.Tag = new NodeInfo(nodeType, id, exportFileName, progressSteps);

            treeNode.HelpText = exportFileName;

            // A negative index from the overridable GetLeftImageIndex leaves the node with no left
            // image.
            int leftImageIndex = GetLeftImageIndex(nodeType);
            if (leftImageIndex >= 0)
            {
                treeNode.LeftImageIndices = new int[] { leftImageIndex };
            }
            else
            {
                treeNode.LeftImageIndices = new int[] { };
            }
            treeNodeCollection.Add(treeNode);

            // The maximum grows even in Marquee style, so the steps are counted once the bar
            // switches to Blocks.
            progressBar.Maximum += progressSteps;

            RefreshProgress();

            if (nodeType == "ErrorNode")
            {
                m_Failed = true;
            }
            return treeNode;
        }

        /// <summary>
        /// Depth-first and pre-order: a node is tested before its children and returns at the first
        /// match. It expects every node's Tag to be a NodeInfo, which AddNode always sets.
        /// </summary>
        private TreeNodeAdv GetNode(string id, TreeNodeAdvCollection rootNodeCollection)
        {
            // try this level
            foreach (TreeNodeAdv node in (ArrayList)rootNodeCollection)
            {
                if ((node.Tag as NodeInfo).Id == id)
                    return node;

                TreeNodeAdv foundNode = GetNode(id, node.Nodes);
                if (foundNode != null)
                    return foundNode;
            }

            return null;
        }

        // marks a node with a check or a cross.
        private void CheckNode(TreeNodeAdv node, bool succeeded)
        {
            (node.Tag as NodeInfo).Succeeded = succeeded;

            // find index of check image
            if (succeeded)
            {
                node.RightImageIndices = new int[] { rightImageList.Images.IndexOfKey(SucceedImageKey) };
            }
            else
            {
                node.RightImageIndices = new int[] { rightImageList.Images.IndexOfKey(FailImageKey) };
            }

            // Restores the text and clears the current node so the timer stops animating a node
            // that is already done. m_CurrentNodeText itself is kept.
            if (node == m_CurrentNode)
            {
                m_CurrentNode.Text = m_CurrentNodeText;
                m_CurrentNode = null;
            }

            // Check if we're using Marquee style currently which is only used if the ProgressValue was
            // is not used during report generation. The progressbar always uses block style in that case.
            if (progressBar.Style != ProgressBarStyle.Marquee)
            {
                // Advances only in Blocks style. In Marquee style the node's steps are not
                // counted.
                progressBar.Increment((node.Tag as NodeInfo).ProgressSteps);
                labelProgressText.Text = ProgressInPercent + "%";
            }

            RefreshProgress();

            // check if the parent node
            TreeNodeAdv parent = node.Parent;
            // Only the direct parent is updated here. It does not pass through CheckNode, so its
            // own steps are not added and the grandparent is not re-evaluated.
            if (parent != null)
            {
                // check if all branches are checked
                int checkCount = 0;
                int failCount = 0;
                // For example, with three children of which two succeeded and one is unmarked, the
                // parent stays unchanged. One failed child gives the parent a cross. Three
                // succeeded children give it a check.
                foreach (TreeNodeAdv childnode in (ArrayList)parent.Nodes)
                {
                    if (childnode.RightImageIndices != null && childnode.RightImageIndices.Length > 0)
                    {
                        if (childnode.RightImageIndices[0] == rightImageList.Images.IndexOfKey(SucceedImageKey))
                        {
                            checkCount++;
                        }
                        else
                        {
                            if (childnode.RightImageIndices[0] == rightImageList.Images.IndexOfKey(FailImageKey))
                            {
                                failCount++;
                            }
                        }
                    }
                }

                // is the node checked?
                if (checkCount == ((ArrayList)parent.Nodes).Count)
                {
                    // set the check mark
                    parent.RightImageIndices = new int[] { rightImageList.Images.IndexOfKey(SucceedImageKey) };
                    // NodeInfo can be null if we're currently updating the tree view.
                    NodeInfo parentNodeIndicator = parent.Tag as NodeInfo;
                    if (parentNodeIndicator != null)
                    {
                        parentNodeIndicator.Succeeded = true;
                    }
                }
                else
                {
                    if (failCount > 0)
                    {
                        // set the check mark
                        parent.RightImageIndices = new int[] { rightImageList.Images.IndexOfKey(FailImageKey) };
                        // NodeInfo can be null if we're currently updating the tree view.
                        NodeInfo parentNodeIndicator = parent.Tag as NodeInfo;
                        if (parentNodeIndicator != null)
                        {
                            parentNodeIndicator.Succeeded = false;
                        }
                    }
                }
            }
        }

        // overridable for restoring the input values. This is called when the CANCEL button has been
        // pressed, to re-establish the current values for the next launch of the progress dialog.
        protected virtual void CloseProgress()
        {
            // Raises a cancel request only while the task is still running. Closing after Finished
            // has no effect on the flag.
            if (!IsFinished)
                m_CancelRequest = true;
        }

        /// <summary>
        /// Returns right after removing so the enumeration of the changed collection does not
        /// continue. Child collections are searched recursively in the same depth-first order as
        /// GetNode.
        /// </summary>
        private bool RemoveNode(TreeNodeAdv nodeToRemove, TreeNodeAdvCollection nodeCollection)
        {
            // try this level
            foreach (TreeNodeAdv node in (ArrayList)nodeCollection)
            {
                if (node == nodeToRemove)
                {
                    ((ArrayList)nodeCollection).Remove(nodeToRemove);
                    return true;
                }

                if (node.HasChildren)
                {
                    bool found = RemoveNode(nodeToRemove, node.Nodes);
                    if (found)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Derived forms can override this to map more node types. -1 means the node has no left
        /// image.
        /// </summary>
        protected virtual int GetLeftImageIndex(string nodeType)
        {
            if (nodeType == "InjectionNode")
            {
                return leftImageList.Images.IndexOfKey(InjectionImageKey);
            }
            if (nodeType == "ErrorNode")
            {
                return leftImageList.Images.IndexOfKey(ErrorImageKey);
            }
            return -1;
        }

        #endregion Private methods

        #region Form overrides

        /// <summary>
        /// Runs CloseProgress after the base handler, so closing the window before Finished
        /// requests cancellation. The outcome of e.Cancel is not checked.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            CloseProgress();
        }

        /// <summary>
        /// Disposes after closing, so later IProgress calls from the caller return early through
        /// their IsDisposed checks.
        /// </summary>
        private void buttonOkCancel_Click(object sender, EventArgs e)
        {
            CloseProgress();

            Close();

            Dispose();
        }

        #endregion

        private void OnTimerTick(object sender, EventArgs e)
        {
            if (m_CurrentNode != null)
            {
                // Each tick adds two characters. After the text has grown by 8 characters, four "
                // ." groups, the next tick restores the original text. With the 1000 ms interval,
                // that cycle takes five seconds.
                int textExtenstion = m_CurrentNode.Text.Length - m_CurrentNodeText.Length;
                if (textExtenstion > 6)
                {
                    m_CurrentNode.Text = m_CurrentNodeText;
                }
                else
                {
                    m_CurrentNode.Text = m_CurrentNode.Text + " .";
                }
            }
        }

        // dispose event
        protected override void Dispose(bool disposing)
        {
            // Disposes the container holding the image lists, the timer and the background panel
            // before the base form cleans up.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer Generated Stuff

        private IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
        private Label labelProgressText;
        private ImageList rightImageList;
        private Button buttonOkCancel;
        private Timer timer;
        private ImageList leftImageList;
        private FormBackgroundPanel formBackgroundPanel1;

        /// <summary>
        /// Builds the layout from resources, sets the timer to 1000 ms with OnTimerTick, and wires
        /// the button to buttonOkCancel_Click. The constructor then sets up the images and the bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo6 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.separatorLineProgress = new Mivotor.Common.Controls.SeparatorLine();
            this.treeViewAdv = new Syncfusion.Windows.Forms.Tools.TreeViewAdv();
            this.leftImageList = new System.Windows.Forms.ImageList(this.components);
            this.rightImageList = new System.Windows.Forms.ImageList(this.components);
            this.labelProgressText = new System.Windows.Forms.Label();
            this.buttonOkCancel = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.formBackgroundPanel1 = new Mivotor.Common.Controls.FormBackgroundPanel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewAdv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel1)).BeginInit();
            this.formBackgroundPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Value = 50;
            // 
            // separatorLineProgress
            // 
            resources.ApplyResources(this.separatorLineProgress, "separatorLineProgress");
            this.separatorLineProgress.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineProgress.Image = null;
            this.separatorLineProgress.LineColor = System.Drawing.Color.DimGray;
            this.separatorLineProgress.Name = "separatorLineProgress";
            this.separatorLineProgress.TabStop = false;
            // 
            // treeViewAdv
            // 
            resources.ApplyResources(this.treeViewAdv, "treeViewAdv");
            treeNodeAdvStyleInfo6.EnsureDefaultOptionedChild = true;
            this.treeViewAdv.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo6)});
            // 
            // treeViewAdv.HelpTextControl
            // 
            this.treeViewAdv.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewAdv.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("treeViewAdv.HelpTextControl.Location")));
            this.treeViewAdv.HelpTextControl.Name = "helpText";
            this.treeViewAdv.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("treeViewAdv.HelpTextControl.Size")));
            this.treeViewAdv.HelpTextControl.TabIndex = ((int)(resources.GetObject("treeViewAdv.HelpTextControl.TabIndex")));
            this.treeViewAdv.HelpTextControl.Text = resources.GetString("treeViewAdv.HelpTextControl.Text");
            this.treeViewAdv.HideSelection = false;
            this.treeViewAdv.LeftImageList = this.leftImageList;
            this.treeViewAdv.Name = "treeViewAdv";
            this.treeViewAdv.Office2007ScrollBars = true;
            this.treeViewAdv.RightImageList = this.rightImageList;
            this.treeViewAdv.ShowCheckBoxes = false;
            this.treeViewAdv.ThemesEnabled = true;
            // 
            // treeViewAdv.ToolTipControl
            // 
            this.treeViewAdv.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.treeViewAdv.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewAdv.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("treeViewAdv.ToolTipControl.Location")));
            this.treeViewAdv.ToolTipControl.Name = "toolTip";
            this.treeViewAdv.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("treeViewAdv.ToolTipControl.Size")));
            this.treeViewAdv.ToolTipControl.TabIndex = ((int)(resources.GetObject("treeViewAdv.ToolTipControl.TabIndex")));
            this.treeViewAdv.ToolTipControl.Text = resources.GetString("treeViewAdv.ToolTipControl.Text");
            // 
            // leftImageList
            // 
            this.leftImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.leftImageList, "leftImageList");
            this.leftImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // rightImageList
            // 
            this.rightImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.rightImageList, "rightImageList");
            this.rightImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelProgressText
            // 
            resources.ApplyResources(this.labelProgressText, "labelProgressText");
            this.labelProgressText.BackColor = System.Drawing.Color.Transparent;
            this.labelProgressText.Name = "labelProgressText";
            // 
            // buttonOkCancel
            // 
            resources.ApplyResources(this.buttonOkCancel, "buttonOkCancel");
            this.buttonOkCancel.Name = "buttonOkCancel";
            this.buttonOkCancel.UseVisualStyleBackColor = true;
            this.buttonOkCancel.Click += new System.EventHandler(this.buttonOkCancel_Click);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // formBackgroundPanel1
            // 
            this.formBackgroundPanel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.ForwardDiagonal, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(255))))));
            this.formBackgroundPanel1.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.formBackgroundPanel1.BorderColor = System.Drawing.Color.Black;
            this.formBackgroundPanel1.Controls.Add(this.treeViewAdv);
            this.formBackgroundPanel1.Controls.Add(this.labelProgressText);
            this.formBackgroundPanel1.Controls.Add(this.separatorLineProgress);
            this.formBackgroundPanel1.Controls.Add(this.progressBar);
            this.formBackgroundPanel1.Controls.Add(this.buttonOkCancel);
            resources.ApplyResources(this.formBackgroundPanel1, "formBackgroundPanel1");
            this.formBackgroundPanel1.Name = "formBackgroundPanel1";
            this.formBackgroundPanel1.Office2007ColorSchema = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            // 
            // ProgressForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.formBackgroundPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.UseOffice2007SchemeBackColor = true;
            ((System.ComponentModel.ISupportInitialize)(this.treeViewAdv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel1)).EndInit();
            this.formBackgroundPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
