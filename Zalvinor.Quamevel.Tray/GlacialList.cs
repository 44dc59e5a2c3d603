/*
 * Provides an owner-drawn, one-column list control with check boxes, images, selection and hot
 * tracking, together with the column, cell, row and collection types it shows. Each row holds
 * exactly one cell, and painting reads only the first column's settings. Inserting into Items,
 * ending an update or resizing calls ItemsChanged, which sizes the vertical scroll bar to the item
 * count and to the rows that fit. The scroll bar's Value is the index of the first row drawn, and
 * OnPaint and the mouse handlers use it to map pixels to rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.ListView
{
    /// <summary>
    /// Each enum has a single member, enough to hold values for the stored-only properties of
    /// GlacialList.
    /// </summary>
    public enum GLActivatedEmbeddedTypes { None }
    public enum GLControlStyles { SuperFlat }
    public enum GLGridLines { gridBoth }
    public enum GLGridLineStyles { gridNone }
    public enum GLGridTypes { gridAlways }
    public enum SortTypes { MergeSort }

    public class ClickEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 리스트 컬럼
    /// </summary>
    public class GLColumn
    {
        public GLActivatedEmbeddedTypes ActivatedEmbeddedType { get; set; }
        /// <summary>
        /// Draws a check box before the image of each row.
        /// </summary>
        public bool CheckBoxes { get; set; }
        public int ImageIndex { get; set; } = -1;
        public string Name { get; set; }
        public bool NumericSort { get; set; }
        public string Text { get; set; }
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public int Width { get; set; } = 100;
    }

    /// <summary>
    /// 리스트 셀
    /// </summary>
    public class GLSubItem
    {
        public string Text { get; set; } = string.Empty;
        public object Tag { get; set; }
        public int ImageIndex { get; set; } = -1;
        public HorizontalAlignment ImageAlignment { get; set; } = HorizontalAlignment.Left;
        public bool Checked { get; set; }
    }

    /// <summary>
    /// 리스트 행. The list has one column, so a row has one cell.
    /// </summary>
    public class GLItem
    {
        /// <summary>
        /// The array starts with one cell and the property cannot be reassigned, so SubItems[0] is
        /// always there; Text reads that cell.
        /// </summary>
        public GLSubItem[] SubItems { get; } = { new GLSubItem() };
        public string Text => SubItems[0].Text;
    }

    public class GLItemCollection : Collection<GLItem>
    {
        private readonly GlacialList owner;

        internal GLItemCollection(GlacialList owner)
        {
            this.owner = owner;
        }

        public void Add(string text)
        {
            GLItem item = new GLItem();
            item.SubItems[0].Text = text;
            Add(item);
        }

        /// <summary>
        /// Add, Insert and the Add(string) overload all go through InsertItem, so each insertion
        /// refreshes the scroll bar and repaints unless an update is open.
        /// </summary>
        protected override void InsertItem(int index, GLItem item)
        {
            base.InsertItem(index, item);
            owner.ItemsChanged();
        }
    }

    /// <summary>
    /// 체크박스와 이미지가 있는 한 컬럼 리스트.
    /// Rows are ItemHeight tall from the top (no header is drawn). A mouse press selects the row
    /// under the pointer (or nothing below the last row) and never changes Checked; the owner
    /// toggles it in its Click handler. The wheel is left to subclasses (see ScrollLine).
    /// </summary>
    public class GlacialList : System.Windows.Forms.Control
    {
        public delegate void ClickedEventHandler(object source, ClickEventArgs e);
        public event ClickedEventHandler SelectedIndexChanged;

        private readonly VScrollBar vScrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false, TabStop = false };
        private readonly List<GLItem> selectedItems = new List<GLItem>();
        /// <summary>
        /// Nesting depth of BeginUpdate calls; ItemsChanged does nothing while it is above zero.
        /// </summary>
        private int updateCount;
        /// <summary>
        /// Index of the row under the pointer, or -1 for none.
        /// </summary>
        private int hotIndex = -1;

        public GlacialList()
        {
            // Double buffering keeps the full repaints from flickering, and ResizeRedraw repaints
            // the whole control after a resize.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Items = new GLItemCollection(this);
            // Scrolling changes only Value, so a repaint is enough to draw from the new top row.
            vScrollBar.ValueChanged += (s, e) => Invalidate();
            Controls.Add(vScrollBar);
        }

        public GLItemCollection Items { get; }
        public IList<GLItem> SelectedItems => selectedItems.AsReadOnly();
        public List<GLColumn> Columns { get; } = new List<GLColumn>();
        public ImageList ImageList { get; set; }
        public int ItemHeight { get; set; } = 18;
        /// <summary>
        /// False only stops the selection being highlighted; a press still selects the row.
        /// </summary>
        public bool Selectable { get; set; } = true;
        public Color SelectionColor { get; set; } = Color.DarkBlue;
        public Color SelectedTextColor { get; set; } = Color.White;
        public bool AlternatingColors { get; set; }
        public Color AlternateBackground { get; set; } = Color.Transparent;
        public bool HotItemTracking { get; set; }
        public Color HotTrackingColor { get; set; } = Color.Blue;
        public bool ShowBorder { get; set; } = true;

        // Kept for the designer code only; the Tray turns header, grid lines, sorting, hover
        // events and embedded editors off, so this control does not implement them.
        public bool AllowColumnResize { get; set; }
        public bool AllowMultiselect { get; set; }
        public bool AutoHeight { get; set; }
        public bool BackgroundStretchToFit { get; set; }
        public GLControlStyles ControlStyle { get; set; }
        public bool FullRowSelect { get; set; }
        public Color GridColor { get; set; }
        public GLGridLines GridLines { get; set; }
        public GLGridLineStyles GridLineStyle { get; set; }
        public GLGridTypes GridTypes { get; set; }
        public int HeaderHeight { get; set; }
        public bool HeaderVisible { get; set; }
        public bool HeaderWordWrap { get; set; }
        public bool HotColumnTracking { get; set; }
        public bool HoverEvents { get; set; }
        public int HoverTime { get; set; }
        public bool ItemWordWrap { get; set; }
        public bool ShowFocusRect { get; set; }
        public SortTypes SortType { get; set; }
        public Color SuperFlatHeaderColor { get; set; }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            // The count never goes below zero, and ItemsChanged refreshes only once it is back to
            // zero; for example, Begin, Begin, End leaves 1 and does nothing, and the second End
            // refreshes.
            if (updateCount > 0)
            {
                updateCount--;
            }
            ItemsChanged();
        }

        /// <summary>
        /// Moves the first shown row by lines (negative = up), kept within the rows.
        /// </summary>
        protected void ScrollLine(int lines)
        {
            // For example, with 10 items and 4 visible rows MaxTopIndex is 6, so Value 5 scrolled
            // 3 lines stops at 6, and Value 1 scrolled -3 stops at 0.
            vScrollBar.Value = Math.Max(0, Math.Min(vScrollBar.Value + lines, MaxTopIndex));
        }

        internal void ItemsChanged()
        {
            if (updateCount > 0)
            {
                return;
            }
            int visibleRows = VisibleRows;
            // A scroll bar's highest reachable Value is Maximum - LargeChange + 1, so with Maximum
            // = Count - 1 and LargeChange = visible rows the thumb stops at MaxTopIndex; with 10
            // items and 4 rows, 9 - 4 + 1 = 6.
            vScrollBar.LargeChange = visibleRows;
            vScrollBar.Maximum = Math.Max(0, Items.Count - 1);
            vScrollBar.Visible = Items.Count > visibleRows;
            // Pulls the top row back when fewer rows are hidden than before, for example after the
            // control grows, so no blank space is left below the last row.
            vScrollBar.Value = Math.Min(vScrollBar.Value, MaxTopIndex);
            Invalidate();
        }

        /// <summary>
        /// Counts whole rows only and is at least 1; a height of 100 with ItemHeight 18 gives 5.
        /// The inner Math.Max guards against an ItemHeight of 0.
        /// </summary>
        private int VisibleRows => Math.Max(1, ClientSize.Height / Math.Max(1, ItemHeight));

        private int MaxTopIndex => Math.Max(0, Items.Count - VisibleRows);

        private int IndexAt(Point point)
        {
            // For example, with top row 3, Y 40 and ItemHeight 18, the index is 3 + 40/18 = 5.
            int index = vScrollBar.Value + point.Y / Math.Max(1, ItemHeight);
            // A Y from -17 to -1 would still divide to 0, so negative Y is rejected explicitly;
            // points below the last row also give -1.
            return point.Y >= 0 && index < Items.Count ? index : -1;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ItemsChanged();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int index = IndexAt(e.Location);
            GLItem item = index >= 0 ? Items[index] : null;
            // Pressing the row that is already selected, or empty space when nothing is selected,
            // changes nothing and raises no event.
            if (item == (selectedItems.Count > 0 ? selectedItems[0] : null))
            {
                return;
            }
            // One row at a time: the owner reads SelectedItems[0] as the row just pressed.
            selectedItems.Clear();
            if (item != null)
            {
                selectedItems.Add(item);
            }
            Invalidate();
            SelectedIndexChanged?.Invoke(this, new ClickEventArgs());
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexAt(e.Location);
            // Repaints only when the pointer moves onto another row, not on every mouse move; with
            // HotItemTracking off, hotIndex is left unchanged.
            if (HotItemTracking && index != hotIndex)
            {
                hotIndex = index;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hotIndex = -1;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // Rows stop short of the scroll bar while it is shown.
            int width = ClientSize.Width - (vScrollBar.Visible ? vScrollBar.Width : 0);
            // With no columns, a default column spanning the row is used, so text gets the full
            // width and no check boxes are drawn.
            GLColumn column = Columns.Count > 0 ? Columns[0] : new GLColumn { Width = width };

            // Starts at the top index and stops after the last item or once y passes the bottom
            // edge; a partly visible last row is still drawn.
            for (int index = vScrollBar.Value, y = 0; index < Items.Count && y < ClientSize.Height; index++, y += ItemHeight)
            {
                GLSubItem cell = Items[index].SubItems[0];
                bool selected = Selectable && selectedItems.Contains(Items[index]);
                Rectangle row = new Rectangle(0, y, width, ItemHeight);
                // Selection wins, then the alternate colour on odd rows. AlternateBackground
                // defaults to Transparent, so alternation shows only once an opaque colour is set.
                Color back = selected ? SelectionColor : (AlternatingColors && index % 2 == 1 ? AlternateBackground : Color.Transparent);
                // Transparent has alpha 0, so the fill is skipped and the BackColor painted by
                // Clear shows through.
                if (back.A > 0)
                {
                    using (SolidBrush brush = new SolidBrush(back))
                    {
                        g.FillRectangle(brush, row);
                    }
                }

                int x = 4;
                if (column.CheckBoxes)
                {
                    // The 13-pixel box is centred vertically; ItemHeight 18 puts it at y + 2.
                    ControlPaint.DrawCheckBox(g, x, y + (ItemHeight - 13) / 2, 13, 13, (cell.Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
                    x += 13 + 4;
                }
                // An out-of-range index, including the default -1, draws no image and takes no
                // space.
                if (ImageList != null && cell.ImageIndex >= 0 && cell.ImageIndex < ImageList.Images.Count)
                {
                    Image image = ImageList.Images[cell.ImageIndex];
                    g.DrawImage(image, x, y + (ItemHeight - image.Height) / 2, image.Width, image.Height);
                    x += image.Width + 4;
                }

                // Selection colours win over hot tracking, which wins over ForeColor.
                Color fore = selected ? SelectedTextColor : (HotItemTracking && index == hotIndex ? HotTrackingColor : ForeColor);
                // For example, column width 100 with a check box and a 16-pixel image gives x = 4
                // + 17 + 20 = 41, so the text gets 59 pixels; the width is never negative.
                Rectangle textBounds = new Rectangle(x, y, Math.Max(0, Math.Min(column.Width, width) - x), ItemHeight);
                // NoPrefix draws & literally instead of as a mnemonic underline, and EndEllipsis
                // shortens text that does not fit.
                TextRenderer.DrawText(g, cell.Text, Font, textBounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }

            if (ShowBorder)
            {
                // The border is drawn last so it sits on top of the row fills.
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }
    }
}
