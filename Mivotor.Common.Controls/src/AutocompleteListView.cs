/*
 * Draws a scrollable, owner-painted list of autocomplete completions grouped under bold headers,
 * with the matched part of each id and description in a bold font. SetItems measures every
 * completion into text segments and files it under its group. It then lays the groups out top to
 * bottom, fills the flat m_Items list in layout order and sets the scroll size. OnPaint draws from
 * the positions stored by layout and draws the selected row after the others. Mouse presses,
 * double clicks and navigation keys find rows through their stored Top and Bottom, change the
 * selection and raise SelectedItemChanged or ItemActivate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;


namespace Mivotor.Common.Controls
{
    public class AutocompleteListView : Panel
    {
        /// <summary>
        /// Spacing used by LayoutItems, RenderItem and DrawImage. The item padding is also the left
        /// edge of group headers and the inset of the selection bar.
        /// </summary>
        private const int GapAfterGroup = 8;
        private const int GapBetweenGroupHeaderAndItems = 5;
        private const int GapBetweenIdAndDescription = 10;
        private const int GapBetweenLines = 2;
        private const int ItemPadding = 10;

        private const int IdIdent = 8;
        private const int GroupIdent = 0;

        private const int GroupLeft = ItemPadding;
        private const int GapAfterImages = 3;

        /// <summary>
        /// Id text is italic and description text uses the control font, and the bold variants draw
        /// each matched range. All are taken from Font once in the constructor, so a later Font
        /// change leaves them as they were.
        /// </summary>
        private Font m_IdFont;
        private Font m_IdMatchFont;
        private Font m_DescriptionFont;
        private Font m_DescriptionMatchFont;
        private Font m_GroupFont;
        /// <summary>
        /// Widest id and widest description over all items, set while measuring and used by
        /// LayoutItems to line every description up in one column.
        /// </summary>
        private float m_MaxIdWidth;
        private float m_MaxDescriptionWidth;
        private float m_DescriptionLeft;
        private float m_IdLeft;
        /// <summary>
        /// Group names in display order; this is null until the first SetItems, and OnPaint checks
        /// for that before drawing.
        /// </summary>
        private List<string> m_GroupNames;
        private Dictionary<string, Group> m_Groups;
        /// <summary>
        /// Items flattened in layout order by LayoutItems; keyboard navigation, EnsureVisible and
        /// Completions index into it.
        /// </summary>
        private List<Item> m_Items;
        private ImageAttributes m_NormalImageAttibutes;
        private ImageAttributes m_SelectedImageAttributes;
        private Item m_SelectedItem;
        private System.ComponentModel.IContainer components;

        public AutocompleteListView()
        {
            InitializeComponent();
            
            m_IdFont = new Font(Font, FontStyle.Italic);
            m_IdMatchFont = new Font(Font, FontStyle.Italic | FontStyle.Bold);

            m_GroupFont = new Font(Font, FontStyle.Bold);
            m_DescriptionFont = Font;
            m_DescriptionMatchFont = new Font(Font, FontStyle.Bold);
            DoubleBuffered = true;

            m_NormalImageAttibutes = new ImageAttributes();

            m_SelectedImageAttributes = new ImageAttributes();
            // A new ColorMatrix starts as identity, so scaling its three diagonal colour entries
            // multiplies each pixel channel by the matching highlight channel, tinting selected
            // images. For example, a highlight red of 51 scales every red value by 0.2.
            ColorMatrix colorMatrix = new ColorMatrix();
            colorMatrix.Matrix00 = SystemColors.Highlight.R / 255f; 
            colorMatrix.Matrix11 = SystemColors.Highlight.G / 255f; 
            colorMatrix.Matrix22 = SystemColors.Highlight.B / 255f; 
            m_SelectedImageAttributes.SetColorMatrix(colorMatrix);
        }

        public ImageList ImageList
        {
            get;
            set;
        }

        static readonly StringFormat s_SegmentFormat = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormat.GenericTypographic.FormatFlags | StringFormatFlags.MeasureTrailingSpaces };

        static SizeF MeasureString(Graphics graphics, string text, Font font)
        {
            // The typographic format measures without the default padding but with trailing blanks, so
            // widths add up exactly when segments are drawn side by side with the same format.
            return graphics.MeasureString(text, font, 1000, s_SegmentFormat);
        }

        /// <summary>
        /// Replaces the whole content and clears the selection without raising SelectedItemChanged.
        /// Measuring must run before layout, because layout reads the widths, groups and m_Items
        /// list that measuring creates.
        /// </summary>
        public void SetItems(IEnumerable<string> groupNames, IEnumerable<AutocompleteItem> items)
        {
            m_SelectedItem = null;
            m_GroupNames = groupNames.ToList();

            using (Graphics graphics = CreateGraphics())
            {
                CreateAndMeasureItems(graphics, m_GroupNames, items);
                LayoutItems(graphics, m_GroupNames, items);
            }
            
            Invalidate();
        }
        
        void CreateAndMeasureItems(Graphics graphics, IEnumerable<string> groupNames, IEnumerable<AutocompleteItem> completions)
        {
            m_Groups = CreateGroups(graphics, groupNames);
            m_MaxDescriptionWidth = 0;
            m_MaxIdWidth = 0;

            int itemCount = 0;
            
            // Rows are at least as tall as the image list's images, so icons fit even beside short
            // text.
            int imageHeight = ImageList != null ? ImageList.ImageSize.Height : 0;
            foreach (AutocompleteItem completion in completions)
            {
                Item item = new Item(graphics, completion, this, imageHeight);
                m_MaxIdWidth = Math.Max(m_MaxIdWidth, item.IdSegments.Size.Width);
                m_MaxDescriptionWidth = Math.Max(m_MaxDescriptionWidth, item.DescriptionSegments.Size.Width);

                // Each completion's Group must be one of the given names, or this dictionary
                // lookup throws KeyNotFoundException.
                Group group = m_Groups[completion.Group];
                group.Add(item);
                ++itemCount;
            }
            // The list is only sized here; LayoutItems adds the items in group order, which may
            // differ from the order the completions arrive in.
            m_Items = new List<Item>(itemCount);
        }

        Dictionary<string, Group> CreateGroups(Graphics graphics, IEnumerable<string> groupNames)
        {
            // Duplicate group names make ToDictionary throw.
            return groupNames
                .Select(name => new Group(graphics, name, m_GroupFont))
                .ToDictionary(c => c.Name);
        }

        /// <summary>
        /// Holds a group's header text, its measured size and its laid-out Top, and as list
        /// contents its items in arrival order.
        /// </summary>
        class Group : List<Item>
        {
            public string Name
            {
                get;
                private set;
            }

            public SizeF NameSize
            {
                get;
                private set;
            }

            public float Top
            {
                get;
                internal set;
            }

            public Group(Graphics graphics, string name, Font groupFont)
            {
                Name = name;
                NameSize = MeasureString(graphics, name, groupFont);
            }
        }

        class TextSegment
        {
            public Font Font
            {
                get;
                private set;
            }

            public string Text
            {
                get;
                private set;
            }

            public float Width
            {
                get;
                private set;
            }

            public float Height
            {
                get;
                private set;
            }

            public TextSegment(Graphics graphics, Font font, string text)
            {
                Font = font;
                Text = text;

                SizeF textSize = MeasureString(graphics, text, font);
                // One extra pixel per segment keeps the bold match text from touching the text
                // after it, since typographic measuring leaves no padding.
                Width = textSize.Width + 1;
                Height = textSize.Height;
            }
        }

        /// <summary>
        /// A line of adjacent segments drawn left to right; its size is the sum of the segment
        /// widths and the height of the tallest segment.
        /// </summary>
        class TextSegments
        {
            TextSegment[] m_Segments;

            public SizeF Size
            {
                get;
                private set;
            }

            public TextSegments(params TextSegment[] segments)
            {
                m_Segments = segments;
                Size = ComputeSize();
            }

            private SizeF ComputeSize()
            {
                float width = 0;
                float height = 0;

                foreach(var segment in m_Segments)
                { 
                    width += segment.Width;
                    height = Math.Max(height, segment.Height);
                }

                return new SizeF(width, height);
            }

            public void Draw(Graphics graphics, Brush brush, float x, float y)
            {
                // Each segment starts where the previous segment's measured width, including its
                // extra pixel, ends.
                float xx = x;

                foreach (var segment in m_Segments)
                {
                    graphics.DrawString(segment.Text, segment.Font, brush, xx, y, s_SegmentFormat);
                    xx += segment.Width;
                }
            }
        }

        /// <summary>
        /// One row: the completion, its pre-measured id and description segments, and the Top
        /// assigned by LayoutItems.
        /// </summary>
        class Item
        {
            public AutocompleteItem Completion
            {
                get;
                private set;
            }

            public float Top
            {
                get;
                internal set;
            }

            public float Height
            {
                get;
                private set;
            }

            public float Bottom
            {
                get { return Top + Height; }
            }

            public float VerticalCenter
            {
                // Offsets the text by half the spare height so the id line sits centred in the
                // row, and the description is drawn at the same y. With a 16-high row and 13-high
                // id text, the text starts at Top + 1.5.
                get { return Top + (Height - IdSegments.Size.Height) / 2; }
            }

            public TextSegments IdSegments
            {
                get;
                private set;
            }

            public TextSegments DescriptionSegments
            {
                get;
                private set;
            }

            public Item(Graphics graphics, AutocompleteItem completion, AutocompleteListView view, int imageHeight)
            {
                Completion = completion;

                IdSegments = CreateSegments(graphics, completion.IdMatch, completion.Id, view.m_IdFont, view.m_IdMatchFont);
                DescriptionSegments = CreateSegments(graphics, completion.DescriptionMatch, completion.Description, view.m_DescriptionFont, view.m_DescriptionMatchFont);

                // The row height is the tallest of the image, the id and the description.
                Height = Math.Max(imageHeight, Math.Max(IdSegments.Size.Height, DescriptionSegments.Size.Height));
            }

            private static TextSegments CreateSegments(Graphics graphics, StringRange match, string text, Font font, Font matchFont)
            {
                // Splits the text into the part before the match, the match in the bold font, and
                // the rest; Last + 1 equals Start + Length. For "Button" with match (0, 3) this
                // gives "", "But" and "ton". The match must lie inside the text, or Substring
                // throws.
                if (!match.IsEmpty)
                {
                    return new TextSegments(
                        new TextSegment(graphics, font, text.Substring(0, match.Start)),
                        new TextSegment(graphics, matchFont, match.SubstringOf(text)),
                        new TextSegment(graphics, font, text.Substring(match.Last + 1)));
                }
                else
                {
                    return new TextSegments(
                        new TextSegment(graphics, font, text));
                }
            }
        }

        void LayoutItems(Graphics graphics, List<string> groupNames, IEnumerable<AutocompleteItem> items)
        {
            // Walks a running y offset through headers and rows, storing each Top. Starting at 10,
            // a 13-high header and two 16-high rows give a group Top of 10, row Tops of 28 and 46,
            // and the next group at 70.
            float top = ItemPadding;
            float maxGroupNameWidth = 0;

            foreach(var groupName in groupNames)
            {
                Group group = m_Groups[groupName];
                maxGroupNameWidth = Math.Max(maxGroupNameWidth, group.NameSize.Width);

                group.Top = top;
                top += group.NameSize.Height + GapBetweenGroupHeaderAndItems;

                foreach (Item item in group)
                {
                    m_Items.Add(item);
                    item.Top = top;
                    top += item.Height + GapBetweenLines;
                }

                // A nonempty group takes back its last row's line gap, so only the group gap
                // follows it; an empty group still adds the full group gap.
                top += GapAfterGroup - GapBetweenLines * Math.Sign(group.Count);
            }

            // Ids start at the group left edge plus the indent, shifted past the image column when
            // an image list is set. Descriptions start one gap past the widest id.
            m_IdLeft = GroupLeft + IdIdent;

            if (ImageList != null)
            {
                m_IdLeft += ImageList.ImageSize.Width + GapAfterImages;
            }

            m_DescriptionLeft = m_IdLeft + m_MaxIdWidth + GapBetweenIdAndDescription;
            float maxItemWidth = m_DescriptionLeft + m_MaxDescriptionWidth + ItemPadding;
            maxGroupNameWidth += GroupLeft + ItemPadding;

            // The scroll area must fit both the widest row and the widest header;
            // AutoScrollMinSize makes the panel scroll when the client area is smaller.
            int contentWidth = (int)Math.Max(maxItemWidth, maxGroupNameWidth);
            int contentHeight = (int)(top + 10);
            AutoScroll = true;
            BorderStyle = BorderStyle.FixedSingle;
            AutoScrollMinSize = new Size(contentWidth, contentHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Point scrollPosition = AutoScrollPosition;

            // The background is filled before the transform, so it covers the client area whatever
            // the scroll position.
            graphics.FillRectangle(SystemBrushes.Window, 0, 0, Width, Height);

            // AutoScrollPosition is zero or negative, so shifting by it maps the content
            // coordinates stored by layout onto the visible area.
            graphics.TranslateTransform(scrollPosition.X, scrollPosition.Y);

            if (m_GroupNames != null)
            {
                foreach (var groupName in m_GroupNames)
                {
                    Group group = m_Groups[groupName];
                    RenderGroup(graphics, group);
                }
            }

            // RenderGroupItems skips the selected row, so it is drawn once, after all the other
            // rows.
            if (m_SelectedItem != null)
            {
                RenderItem(graphics, m_SelectedItem);
            }
        }

        void RenderGroup(Graphics graphics, Group group)
        {
            graphics.DrawString(group.Name, m_GroupFont, SystemBrushes.WindowText, GroupLeft, group.Top, StringFormat.GenericTypographic);

            RenderGroupItems(graphics, group);
        }

        void RenderGroupItems(Graphics graphics, Group group)
        {
            foreach (Item item in group)
            {
                if (item != m_SelectedItem)
                {
                    RenderItem(graphics, item);
                }
            }
        }

        void RenderItem(Graphics graphics, Item item)
        {
            if (item == m_SelectedItem)
            {
                // The highlight bar spans the control width minus padding on both sides, in
                // content coordinates. Both the id and the description of the selected row use the
                // highlight text colour.
                graphics.FillRectangle(SystemBrushes.Highlight, ItemPadding, item.Top, Width - 2 * ItemPadding, item.Height);
                RenderItemTexts(graphics, item, SystemBrushes.HighlightText, SystemBrushes.HighlightText);
                DrawImage(graphics, item, m_SelectedImageAttributes);
            }
            else
            {
                RenderItemTexts(graphics, item, SystemBrushes.GrayText, SystemBrushes.WindowText);
                DrawImage(graphics, item, m_NormalImageAttibutes);
            }
        }

        void DrawImage(Graphics graphics, Item item, ImageAttributes imageAttributes)
        {
            if (ImageList != null)
            {
                // Each completion's ImageIndex must be a valid index into ImageList when one is
                // set.
                Image image = ImageList.Images[item.Completion.ImageIndex];
                // Images sit at the group left edge plus the id indent, one unit below the row
                // top, at their natural size.
                Rectangle imageBounds = new Rectangle(GroupLeft + IdIdent, (int)(item.Top + 1), image.Width, image.Height);

                graphics.DrawImage(image, imageBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
            }
        }

        void RenderItemTexts(Graphics graphics, Item item, Brush idBrush, Brush descriptionBrush)
        {
            item.IdSegments.Draw(graphics, idBrush, m_IdLeft, item.VerticalCenter);
            item.DescriptionSegments.Draw(graphics, descriptionBrush, m_DescriptionLeft, item.VerticalCenter); 
        }

        /// <summary>
        /// Setting an equal value does nothing; a change raises SelectedItemChanged and then
        /// repaints.
        /// </summary>
        Item SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }
            set
            {
                if (m_SelectedItem != value)
                {
                    m_SelectedItem = value;
                    OnSelectedItemChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Hidden from the designer. Reading it gives null when nothing is selected. Setting it
        /// selects the first item whose completion is == to the value, or clears the selection when
        /// none is. AllItems reads m_Groups, so setting it needs SetItems to have run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutocompleteItem SelectedCompletion
        {
            get
            {
                return m_SelectedItem != null ? m_SelectedItem.Completion : null;
            }
            set
            {
                if (SelectedCompletion != value)
                {
                    SelectedItem = AllItems.FirstOrDefault(item => item.Completion == value);
                }
            }
        }

        public event EventHandler SelectedItemChanged;
        public event EventHandler ItemActivate;

        protected virtual void OnSelectedItemChanged()
        {
            RaiseIfNotNull(SelectedItemChanged);
        }

        protected virtual void OnItemActivate()
        {
            RaiseIfNotNull(ItemActivate);
        }

        /// <summary>
        /// The delegate arrives as an argument, so the null check and the call use the same
        /// reference even if handlers change in between.
        /// </summary>
        void RaiseIfNotNull(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A press outside every row leaves the selection unchanged; the selection changes before
        /// base raises MouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Item item = GetItemUnderClient(e.X, e.Y);
            if (item != null)
            {
                SelectedItem = item;
            }
            base.OnMouseDown(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // The event carries no position, so the current cursor position is mapped into client
            // coordinates.
            Point point = PointToClient(MousePosition);
            Item item = GetItemUnderClient(point.X, point.Y);
            if (item != null)
            {
                SelectedItem = item;
                OnItemActivate();
            }
        }

        /// <summary>
        /// Undoes the scroll: with the view scrolled down 40, AutoScrollPosition.Y is -40 and a
        /// client y of 5 becomes content y 45.
        /// </summary>
        Item GetItemUnderClient(float clientX, float clientY)
        {
            Point scrollPosition = AutoScrollPosition;
            return GetItemUnder(clientX - scrollPosition.X, clientY - scrollPosition.Y);
        }

        Item GetItemUnder(float x, float y)
        {
            // Only y is tested, and both row edges count; the line gap between rows matches no
            // item.
            return AllItems.FirstOrDefault(item => item.Top <= y && y <= item.Bottom);
        }

        /// <summary>
        /// Yields items group by group in m_Groups enumeration order, which need not match the
        /// layout order in m_Items.
        /// </summary>
        IEnumerable<Item> AllItems
        {
            get
            {
                foreach (Group eachGroup in m_Groups.Values)
                {
                    foreach (Item eachItem in eachGroup)
                    {
                        yield return eachItem;
                    }
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Marks the key handled only when ProcessKey recognises it.
            e.Handled = ProcessKey(e.KeyCode);
        }

        /// <summary>
        /// Home and End jump to the ends, Up and Down move one row, and PageUp and PageDown move
        /// five. Any other key returns false.
        /// </summary>
        public bool ProcessKey(Keys key)
        {
            bool handled = true;

            switch (key)
            {
                case Keys.Home:
                    SelectItemByIndex(0);
                    break;
                case Keys.Up:
                    StepToItem(-1);
                    break;
                case Keys.PageUp:
                    StepToItem(-5);
                    break;
                case Keys.Down:
                    StepToItem(1);
                    break;
                case Keys.PageDown:
                    StepToItem(5);
                    break;
                case Keys.End:
                    SelectItemByIndex(m_Items.Count - 1);
                    break;

                default:
                    handled = false;
                    break;
            }

            return handled;
        }

        void SelectItemByIndex(int index)
        {
            // Clamps the index into range: with 3 items, 7 becomes 2 and -4 becomes 0. With no
            // items the clamp gives -1 and nothing is selected.
            index = Math.Min(m_Items.Count - 1, Math.Max(0, index));
            if (index >= 0)
            {
                Item item = m_Items[index];
                SelectedItem = item;
                EnsureVisible(item);
            }
        }

        void EnsureVisible(Item item)
        {
            if (item != null)
            {
                Point position = AutoScrollPosition;
                // A row above the view is scrolled to the top edge, and a row below it to the
                // bottom edge; the first and last rows scroll fully to the start or end so the
                // padding shows. With a client height of 100, scroll 0 and a row bottom of 130,
                // the view scrolls to 30.
                if (item.Top + position.Y < 0)
                {
                    if (item == m_Items.First())
                    {
                        ScrollToVerticalPosition(0);
                    }
                    else
                    {
                        ScrollToVerticalPosition((int)item.Top);
                    }
                }
                else if (item.Bottom + position.Y > ClientSize.Height)
                {
                    if (item == m_Items.Last())
                    {
                        ScrollToVerticalPosition(AutoScrollMinSize.Height - ClientSize.Height);
                    }
                    else
                    {
                        ScrollToVerticalPosition((int)(item.Bottom - ClientSize.Height));
                    }
                }
            }
        }

        private void ScrollToVerticalPosition(int y)
        {
            // The AutoScrollPosition getter returns negated offsets while the setter takes
            // positive ones, so X is negated to keep the horizontal position.
            AutoScrollPosition = new Point(-AutoScrollPosition.X, y);
        }

        public void ProcessMouseWheelEvent(MouseEventArgs e)
        {
            // Runs the panel's own wheel handling, scrolling the list as if the wheel event had
            // arrived here.
            OnMouseWheel(e);
        }

        void StepToItem(int delta)
        {
            // IndexOf returns -1 when nothing is selected, and the step then counts from the first
            // row, so Down selects the second row and Up the first.
            int index = m_Items.IndexOf(SelectedItem);

            if (index == -1 && m_Items.Count > 0)
            {
                index = 0;
            }

            if (index != -1)
            {
                SelectItemByIndex(index + delta);
            }
        }

        public IEnumerable<AutocompleteItem> Completions
        {
            get
            {
                // Evaluated lazily over the m_Items list current when the property is read, in
                // layout order.
                return m_Items.Select(item => item.Completion);
            }
        }

        public void SelectAndEnsureVisible(AutocompleteItem completion)
        {
            SelectedCompletion = completion;
            // EnsureVisible ignores null, so a completion that matches no item just clears the
            // selection.
            EnsureVisible(SelectedItem);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutocompleteListView));

            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "AutocompleteListView";
            this.ResumeLayout(false);

        }
    }
}
