/*
 * Wraps TabControl so tabs are managed through an observable list that shadows the base TabPages;
 * each change to that list is mirrored into the base collection, and each added tab gets a number
 * one above the highest number held by a listed tab. It also places a small round close button
 * over each tab header, created on demand on the control's parent, positioned from GetTabRect and
 * kept in sync on drawing, selection, clicks and each page's Paint and TextChanged. Clicking that
 * button removes the tab from the list and then raises TabPageClosed. Tab texts get trailing
 * spaces so the button does not cover them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls
{
    /// <summary> Элемент управления (вкладки), позволяющий закрывать вкладки
    /// </summary>
	public class TabControlExt : TabControl
    {
        /// <summary>
        /// Number per tab, shown in the close-button text and released when the tab leaves the
        /// list.
        /// </summary>
        private Dictionary<TabPage, Int32> TabPagesIndexes;

        /// <summary>
        /// Shares its name with TabControl.TabPages, so code using this type reaches this list; the
        /// base collection is reached only through base.TabPages and follows this list's changes.
        /// </summary>
        public ObservableList<TabPage> TabPages
        {
            get;
            private set;
        }



        /// <summary> Получить индекс вкладки
        /// </summary>
        public Int32 GetTabIndex(TabPage tab)
        {
            // Unknown tabs give -1, which also lets the maximum search below start from zero.
            Int32 indx = -1;
            if (TabPagesIndexes.ContainsKey(tab))
            {
                indx = TabPagesIndexes[tab];
            }
            return indx;
        }

        
        #region Обработчик / Функции : TabPages = Основные

        private void TabPages_Changed(Object sender, ObservableArgs<int, TabPage> e)
        {
            // A change may carry an old tab, a new tab or both; the old one leaves the map and
            // base collection before the new one is added.
            if (e.Old != null)
            {
                TabPagesIndexes.Remove(e.Old);
                base.TabPages.Remove(e.Old);
            }
            if (e.New != null)
            {
                // Numbers come from tabs still in the list, so freed numbers can return: with tabs
                // 0, 1, 2, closing 2 and adding a tab gives 2 again, while closing 0 instead gives
                // 3.
                var MaxIndex = -1;
                foreach (var tab in TabPages)
                {
                    MaxIndex = Math.Max(MaxIndex, GetTabIndex(tab));
                }

                TabPagesIndexes.Add(e.New, MaxIndex + 1);
                // Inserted at e.Key, the position carried by the change, keeping the base order
                // aligned with the list.
                base.TabPages.Insert(e.Key, e.New);
            }
        }
        #endregion



        #region Обработчик : TabPages = Закрытие вкладок - Кнопка

        public event ValueEventHandler<TabPage> TabPageClosed;
        private Dictionary<TabPage, CustomButton> btnClosePage;

        private void btnClosePage_Refill(TabPage tab)
        {
            // Tabs no longer in the list take the else branch, which removes their button.
            if (TabPages.Contains(tab))
            {
                // MaxWidth is both the button's side and the text padding; unselected tabs get 5
                // pixels more.
                Int32 MaxWidth = 20;
                Int32 DrawIndent = MaxWidth;
                if (this.SelectedTab != tab)
                {
                    DrawIndent += 5; // Сдвиг фон у не выбранной вкладки
                }
                btnClosePage_SetTabIndent(tab, DrawIndent);

                CustomButton btn = null;
                if (btnClosePage.ContainsKey(tab)) { btn = btnClosePage[tab]; }
                else 
                {
                    btn = new CustomButton();
                    btn.Tag = tab;
                    // The text is set once at creation, so it keeps the number the tab had then.
                    btn.Text = "x" + GetTabIndex(tab).ToString();
                    btn.Size = new Size(MaxWidth, MaxWidth);
                    btn.Click += btnClosePage_Click;
                    btn.Appearance.Smoothing = 1.0f;
                    btn.Appearance.Shape = Shapes.Semicircle;
                    btn.TextAlign = ContentAlignment.MiddleCenter;
                    btnClosePage[tab] = btn;
                    // Buttons are siblings on Parent, not children of this control, which is why
                    // positions below add this.Left and this.Top; a Parent is needed before the
                    // first refill.
                    this.Parent.Controls.Add(btn);
                    btn.BringToFront();
                }

                Int32 indx = base.TabPages.IndexOf(tab);
                if (indx > -1)
                {
                    Rectangle r = this.GetTabRect(indx);
                    if (this.SelectedTab != tab)
                    {
                        // Сдвиг фон у не выбранной вкладки
                        r.Width -= 3;
                        r.Height += 3;
                    }
                    // Right-aligned 1 pixel inside the tab rectangle and centred vertically: with
                    // Left 10, r.Right 120 and a 20-pixel button, Px is 10 + 99 = 109.
                    Int32 Px = this.Left + (r.Right - btn.Width - 1);
                    Int32 Py = this.Top + ((r.Bottom - btn.Height) / 2);
                    btn.Location = new Point(Px, Py);
                }

                // The button is hidden when its left edge falls outside the control's horizontal
                // span.
                if(btn.Location.X > (this.Left + this.Width) || btn.Location.X < this.Left)
                    btn.Visible = false;
                else
                    btn.Visible = true;
            }
            else
            {
                if (btnClosePage.ContainsKey(tab))
                {
                    var btn = btnClosePage[tab];
                    // The click handler is unhooked and the button disposed and dropped from the
                    // map and parent, so a removed tab leaves no button behind.
                    btn.Click -= btnClosePage_Click;
                    btn.Dispose();
                    btnClosePage.Remove(tab);
                    this.Parent.Controls.Remove(btn);
                }

            }
        }

        private void btnClosePage_SetTabIndent(TabPage tab, Int32 indent)
        {
            Int32 CWidth = 0;
            String spases = "";

            Graphics g = this.CreateGraphics();
            Single w1 = g.MeasureString(" ", this.Font).Width;
            g.Dispose();

            // Adds spaces until their measured width exceeds indent: with a space 3.5 pixels wide
            // and indent 20, five spaces floor to 17 and six to 21, so six are used.
            while (indent >= CWidth)
            {
                spases += " ";
                Single w2 = w1 * spases.Length;
                CWidth = (Int32)Math.Floor(w2);
            }

            // Замена отступа на необходимый
            var st = tab.Text;
            // Trailing spaces are stripped first so repeated refills replace the padding instead
            // of growing it.
            while (st.Length > 0 && st[st.Length - 1] == ' ')
            {
                st = st.Remove(st.Length - 1);
            }
            // Setting Text raises TextChanged, which leads back into btnClosePage_Refill for this
            // tab.
            tab.Text = st + spases;
        }

        private void btnClosePage_Click(object sender, EventArgs e)
        {
            var btn = (CustomButton)sender;
            var tab = (TabPage)btn.Tag;
            // Removing from the list drives the rest: the base control drops the tab and its
            // button is torn down, then TabPageClosed is raised.
            TabPages.Remove(tab);
            if (TabPageClosed != null)
            {
                TabPageClosed(this, new ValueEventArgs<TabPage>(tab));
            }
        }
        private void btnClosePage_OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // Relies on the list and base.TabPages having the same order, since e.Index counts
            // tabs of the base control.
            TabPage tab = this.TabPages[e.Index];
            btnClosePage_Refill(tab);
        }
        private void btnClosePage_Selected(object sender, TabControlEventArgs e)
        {
            // Selection changes every header's padding and position, so all buttons are refilled.
            for (Int32 i = 0; i < this.TabPages.Count; i++)
            {
                TabPage tab = this.TabPages[i];
                btnClosePage_Refill(tab);
            }
        }
        private void btnClosePage_TabPageChanged(object sender, EventArgs e)
        {
            TabPage tab = (TabPage)sender;
            btnClosePage_Refill(tab);
        }
        private void btnClosePage_MouseClick(object sender, EventArgs e)
        {
            for (Int32 i = 0; i < this.TabPages.Count; i++)
            {
                TabPage tab = this.TabPages[i];
                btnClosePage_Refill(tab);
            }
        }
        private void btnClosePage_TabPagesChanged(object sender, ObservableArgs<int, TabPage> e)
        {
            if (e.Old != null)
            {
                // Handlers come off before the refill, which finds the tab gone from the list and
                // removes its button.
                e.Old.Paint -= btnClosePage_TabPageChanged;
                e.Old.TextChanged -= btnClosePage_TabPageChanged;
                btnClosePage_Refill(e.Old);
            }
            if (e.New != null)
            {
                // The new tab is refilled before its Paint and TextChanged are hooked.
                btnClosePage_Refill(e.New);
                e.New.Paint += btnClosePage_TabPageChanged;
                e.New.TextChanged += btnClosePage_TabPageChanged;
            }
        }
        #endregion



        public TabControlExt()
        {
            TabPages = new ObservableList<TabPage>();
            TabPagesIndexes = new Dictionary<TabPage, Int32>();
            // Subscribed before btnClosePage_TabPagesChanged so that, for a plain multicast event,
            // a tab is numbered and inserted into the base control before its button is placed.
            TabPages.Changed += TabPages_Changed;

            // Clicks, selection and item drawing all lead to refilling the close buttons.
            this.Click += btnClosePage_MouseClick;
            this.btnClosePage = new Dictionary<TabPage, CustomButton>();
            this.Selected += btnClosePage_Selected;
            this.DrawItem += btnClosePage_OnDrawItem;
            this.TabPages.Changed += btnClosePage_TabPagesChanged;
        }
    }
}
