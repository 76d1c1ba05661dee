/*
 * A ComboBox that keeps recently chosen entries in a block at the top of its own item list and
 * draws each item itself. When focus leaves, the typed text is matched against the items or added
 * to them, as a plain string or, with ItemsAreTextpair set, as a TextPair. RememberLast then moves
 * the selection into the top block. Each item is drawn by taking a snapshot of the shared TextBox
 * from TextBoxHidden, placed in this control's parent. SaveRememberedItems and
 * RestoreRememberedItems carry the block's texts across ClearItems and a refill, matching them
 * back by ToString.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Squirrel {

	public class ComboBoxRememberLast : ComboBox {
       
        /// <summary>
        /// When false, RememberLast returns at once. It is exposed as Track and switched off
        /// briefly while RememberLast sets Text itself.
        /// </summary>
        private bool m_bTracking;
        private int m_MaxRememberedItems;
        /// <summary>
        /// Entries at indices 0 to count-1 form the remembered block. Drawing and RememberLast both
        /// assume the block sits at the top of Items.
        /// </summary>
        private int m_RememberedItemsCount;
        /// <summary>
        /// Index captured on Enter and compared with SelectedIndex in RememberLast. The value set
        /// in the constructor is replaced on the first Enter.
        /// </summary>
        private int m_LastSelInd;
        private bool m_bItemsAreTextpair = false;
        /// <summary>
        /// Texts of the remembered block taken by SaveRememberedItems. It stays null until the
        /// first save.
        /// </summary>
        private string[] m_SavedItems = null;

		public ComboBoxRememberLast()	{

            m_LastSelInd = -74;
            m_bTracking = true;
            m_RememberedItemsCount = 0;
            m_MaxRememberedItems = 4;
            // OwnerDrawFixed hands all item painting to the DrawItem handler below.
            DrawMode = DrawMode.OwnerDrawFixed;
            DrawItem += new DrawItemEventHandler(this.ComboBoxRememberLast_DrawItem);
            Enter += new System.EventHandler(this.ComboBoxRememberLast_Enter);
            LostFocus += new System.EventHandler(this.ComboBoxRememberLast_LostFocus);
            //// this reduce flicker significantly - redraw happens after all drawed not like a sequentially drawing
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		public bool Track{
			get {
				return m_bTracking;	
			}
			set {
				m_bTracking = value;
			}
		}

        public bool ItemsAreTextpair {
            get {
                return m_bItemsAreTextpair;
            }
            set {
                m_bItemsAreTextpair = value;
            }
        }

        private void ComboBoxRememberLast_DrawItem(object sender, DrawItemEventArgs e) {
            Rectangle r = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
            // Composes off screen at origin (0,0) in an item-sized bitmap, then copies it to
            // e.Bounds in one call.
            Bitmap bmp = new Bitmap(r.Width, r.Height);
            Graphics gr = Graphics.FromImage(bmp);

            Brush brSelect = null;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                // 2 pixels highlight color
                brSelect = new System.Drawing.SolidBrush(SystemColors.Highlight);
            }
            else {
                brSelect = new System.Drawing.SolidBrush(this.BackColor);
            }

            //// text for Item
            string sText = e.Index > -1 ? Items[e.Index].ToString() : "";

            ////get default rendering of item 
            Bitmap bmpDef = getDefaultDrawnBitmap(sText, (e.State & DrawItemState.Selected) == DrawItemState.Selected);

            ////offset of inner text in 10x22 default render
            int l = 1, t = 3;
            // The snapshot is shifted 1 pixel left and 3 up so the textbox's inner text lands at
            // the item's top-left. The clip keeps everything inside r.
            gr.SetClip(r);
            gr.DrawImageUnscaled(bmpDef, r.Left - l, r.Top - t, r.Width, r.Height);
            // Overwrites the leftmost 2 pixels of the snapshot: highlight color when selected,
            // BackColor otherwise.
            gr.FillRectangle(brSelect, new Rectangle(0, 0, 2, r.Height));
            gr.ResetClip();

            ////highlight delimiter of last item in list
            if (m_RememberedItemsCount > 0 && e.Index == m_RememberedItemsCount - 1) {
                // Drawn at Bottom-1 so the line falls inside the bitmap. With a count of 3 it goes
                // under index 2, separating the block from the rest of the list.
                gr.DrawLine(Pens.LightGray, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
            }

            ////draw result into target Graphics
            e.Graphics.DrawImageUnscaled(bmp, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);

            // All four GDI objects are created for every item drawn, so each one is released here.
            brSelect.Dispose();
            bmpDef.Dispose();
            gr.Dispose();
            bmp.Dispose();
        }

        ////get a snapshot of item if it would be drawn by default rendering
        private Bitmap getDefaultDrawnBitmap(string text, bool high) {

            ////we have to re-parent hidden textbox into list tree to get-access to list item colors

            TextBox tb = TextBoxHidden.GetControl();
            // Parenting the shared textbox next to this control lets it take the parent's colors.
            // Top -200 places it outside the visible area.
            tb.Parent = Parent;
            tb.Top = -200;
            tb.Width = Width + 32;          ////allow measure text width up to 32 pixels beyond ComboBox width
            tb.Text = text;
            tb.Visible = true;
            if (high) {
                tb.ForeColor = SystemColors.HighlightText;
                tb.BackColor = SystemColors.Highlight;
            }
            else {
                tb.ForeColor = ForeColor;
                tb.BackColor = BackColor;
            }

            //// snapshot textbox content
            Bitmap bmp = new Bitmap(tb.Width, tb.Height);
            // The caller owns and disposes the returned bitmap. The textbox stays visible and
            // parented after the call.
            tb.DrawToBitmap(bmp, new Rectangle(0, 0, tb.Width, tb.Height));

            return bmp;
        }

        private void ComboBoxRememberLast_Enter(object sender, EventArgs e) {
            // Records the selection at focus time so RememberLast reorders only when the selection
            // changed while focused.
            m_LastSelInd = SelectedIndex;
        }

        private void ComboBoxRememberLast_LostFocus(object sender, EventArgs e) {
            string sTemp = "";
            // For hint controls InternalText is read instead, so a displayed hint is never added
            // as an item.
            if (this is IHintText) {
                sTemp = (this as IHintText).InternalText;
            }
            else {
                sTemp = Text;
            }

            if (!m_bItemsAreTextpair) {
                if (!Items.Contains(sTemp) && !string.IsNullOrEmpty(sTemp)) {
                    int ind = Items.Add(sTemp);
                    SelectedIndex = ind;
                }
            }else {
                bool bFound = false;
                for (int i = 0; i < Items.Count; i++) {
                    object ob = Items[i];
                    // This cast requires every item to be a TextPair whenever ItemsAreTextpair is
                    // set.
                    if (((TextPair)ob).Name == sTemp) {
                        bFound = true;
                        SelectedIndex = i;
                        break;
                    }
                }
                if (!bFound && !string.IsNullOrEmpty(sTemp)) {
                    TextPair tp = new TextPair(sTemp, sTemp);
                    int ind = Items.Add(tp);
                    SelectedIndex = ind;
                }
            }
            RememberLast();
        }

		private void RememberLast(){
			if (!m_bTracking || m_LastSelInd == SelectedIndex){
				return;	
			}
			object ob = SelectedItem;
			if (ob == null || string.IsNullOrEmpty(ob.ToString())){
				return;	
			}
			// The search covers the block only, by reference. A hit moves the entry to index 0,
			// leaves the count unchanged, and re-sets Text with tracking paused.
			for (int i = 0; i < m_RememberedItemsCount; i++){
				if (Items[i] == ob){
					Items.RemoveAt(i);
					Items.Insert(0, ob);
                    bool bTrack = m_bTracking;
                    m_bTracking = false;
                    Text = ob.ToString();
                    m_bTracking = bTrack;
					return;	
				}
			}
			// An item from outside the block is inserted at the top as a second reference, so it
			// also stays in its original place. With the count at 4 (the maximum), index 3, the
			// oldest block entry, is removed first and the count stays 4.
			if (m_RememberedItemsCount < m_MaxRememberedItems){
				Items.Insert(0, ob);
				m_RememberedItemsCount++;
			}
			else{
				Items.RemoveAt(m_MaxRememberedItems - 1);
				Items.Insert(0, ob);
			}


		}

        public void ClearItems() {
            // The count must be reset together with the items, or drawing and RememberLast would
            // treat later items as remembered.
            Items.Clear();
            m_RememberedItemsCount = 0;
        }

        public void SaveRememberedItems() {
            // Nothing is saved when the block or the list is empty, and any earlier saved array is
            // then kept.
            if (m_RememberedItemsCount > 0) {
                if (Items.Count > 0) {
                    m_SavedItems = new string[m_RememberedItemsCount];
                    for (int i = 0; i < m_RememberedItemsCount; i++) {
                        m_SavedItems[i] = Items[i].ToString();
                    }
                }
            }
        }
        public void RestoreRememberedItems() {
            if (m_SavedItems != null) {
                int c = m_SavedItems.Length;
                // Each entry goes in at the top, so the last one goes first to keep the saved order.
                for (int i = c - 1; i >= 0; i--) {
                    // Inserts the existing item object that has matching text. Texts with no match
                    // are skipped and do not add to the count. Example: saved ["b","a"] gives "a"
                    // first, then "b" above it.
                    object o = findItemWithText(m_SavedItems[i]);
                    if (o != null) {
                        Items.Insert(0, o);
                        m_RememberedItemsCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item whose ToString equals searchName, or null when none does.
        /// </summary>
        private object findItemWithText(string searchName) {
            int c = Items.Count;
            for (int i = 0; i < c; i++) {
                if (Items[i].ToString() == searchName) {
                    return Items[i];
                }
            }
            return null;
        }
 	
	}
}
