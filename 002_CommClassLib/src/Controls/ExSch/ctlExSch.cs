using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CommClassLib.Controls.ExSch
{
    public class ctlExSch : Panel
    {
        private ctlExSchHeader ctlHeader;

        private Panel pnlElements;
        /// <summary>
        /// Maps each command to its row control. Repositioning and the row images walk Values in
        /// the order of the commands in Commands.
        /// </summary>
        private Dictionary<ExCommand, ctlExCommand> ctlCommands;

        #region Свойства
        /// <summary>
        /// Коллекция команд, которые должны быть отображены.
        /// </summary>
        private ObservableList<ExCommand> _Command = null;
        public ObservableList<ExCommand> Commands
        {
            get
            {
                return _Command;
            }
            set
            {
                var old = _Command;
                var nev = value;

                // The same list assigned again raises no event and keeps the single Changed
                // subscription.
                if (old != nev)
                {
                    _Command = value;

                    OnCommandChanged(old, nev);
                }
            }
        }
        #endregion

        #region События
        //
        // Пораждается изменением коллекции команд.
        public event ChangedEventHandler<ObservableList<ExCommand>> CommandChanged;
        protected void OnCommandChanged(ObservableList<ExCommand> o, ObservableList<ExCommand> n)
        {
            // Unsubscribing from the old list stops it from adding rows to this panel. Rows
            // already created for the old list are removed, and the new list's commands get theirs.
            if (o != null)
            {
                o.Changed -= ctlCommands_ItemsChanged;
                foreach (ExCommand cmd in new List<ExCommand>(ctlCommands.Keys))
                    ctlCommands_ItemsChanged(o, new ObservableArgs<int, ExCommand>(o.IndexOf(cmd), cmd, null));
            }

            if (n != null)
            {
                n.Changed += ctlCommands_ItemsChanged;
                for (int i = 0; i < n.Count; i++)
                    ctlCommands_ItemsChanged(n, new ObservableArgs<int, ExCommand>(i, null, n[i]));
            }

            ChangedEventArgs<ObservableList<ExCommand>> e = new ChangedEventArgs<ObservableList<ExCommand>>(o, n);

            if (CommandChanged != null)
                CommandChanged(this, e);
        }
        #endregion


        //
        // Событие, которое пораждает коллекция команд
        // при изменении. В нём создаются соответствующие
        // контролы.
        private void ctlCommands_ItemsChanged(object sender, ObservableArgs<int, ExCommand> e)
        {
            // Collection changes may arrive from another thread (see OnOwnThread).
            OnOwnThread(new MethodInvoker(() =>
            {
                // A replacement carries both Old and New: the old row is removed first, then the
                // new one is added. An Old value with no row throws KeyNotFoundException, and
                // adding the same New twice throws ArgumentException.
                if (e.Old != null)
                { //
                    // Удаление команды
                    ctlExCommand old = ctlCommands[e.Old];

                    // The handler is detached before disposal so that disposing the row does not
                    // trigger a relayout that still includes it; the remaining rows are laid out
                    // again once it is gone.
                    old.SizeChanged -= ctlCommands_Repos;
                    ctlCommands.Remove(e.Old);
                    pnlElements.Controls.Remove(old);
                    old.Dispose();
                    ctlCommands_Repos(this, EventArgs.Empty);
                }

                if (e.New != null)
                {
                    //
                    // Добавление команды
                    ctlExCommand ctl = new ctlExCommand();

                    ctl.SizeChanged += ctlCommands_Repos;
                    ctlCommands.Add(e.New, ctl);
                    pnlElements.Controls.Add(ctl);

                    // Command is set after the row is registered and subscribed, so the resize it
                    // causes already triggers a relayout.
                    ctl.Command = e.New;
                }
            }));
        }

        // From another thread the change is passed to the panel's thread with Invoke, which blocks
        // the caller until the UI has applied it; on the panel's own thread, or before its handle
        // is created, it is applied directly.
        private void OnOwnThread(MethodInvoker change)
        {
            if (InvokeRequired)
                this.Invoke(change);
            else
                change();
        }

        //
        // Событие, которое пораждает каждая создаваемая в панели команд команда
        // при изменении размера. Изменяет расположение начиная c того
        // элемента, размер которого изменился
        private void ctlCommands_Repos(object sender, EventArgs e)
        {
            // The full stack is rebuilt on any row resize, not just the rows below the one that
            // changed.
            OnOwnThread(new MethodInvoker(() =>
            {
                int rPos = 0;
                int vPos = 0;

                // AutoScrollPosition is read as negative and set as positive. Scrolling to the
                // origin first makes the Locations absolute; Math.Abs then restores the earlier
                // offset.
                Point position = pnlElements.AutoScrollPosition;

                pnlElements.AutoScrollPosition = Point.Empty;
                foreach (ctlExCommand ctl in ctlCommands.Values.OrderBy(c => Commands?.IndexOf(c.Command)))
                {
                    ctl.Location = new Point(rPos, vPos);
                    vPos = ctl.Bottom;
                }
                pnlElements.AutoScrollPosition = new Point(0, Math.Abs(position.Y));
            }));
        }

        /// <summary>
        /// Заново заполняет панель на основе коллекции команд.
        /// </summary>
        public void Refill()
        {
            // Throws if Commands is null.
            foreach (ExCommand command in Commands)
                Refill(command);
        }

        /// <summary>
        /// Обновляет элемент для переданной команды.
        /// </summary>
        /// <param name="cmd">Команда, элемент для которой надо обновить.</param>
        public void Refill(ExCommand cmd)
        {
            // Throws KeyNotFoundException for a command that has no row.
            ctlExCommand ctl = ctlCommands[cmd];
            ctl.Refill();
        }

        #region Methpds
        //
        // Возвращает изображение панели
        public Bitmap GetBitmap()
        {
            // The caller owns and must dispose the returned bitmaps. Only the visible area is
            // captured; for each row separately, use GetBitmapsLst.
            Bitmap bp = new Bitmap(Width, Height);
            DrawToBitmap(bp, new Rectangle(0, 0, bp.Width, bp.Height));
            DrawChildren(this, bp, Point.Empty);
            return bp;
        }
        //
        // Возвращает список изображений для каждого элемента панели
        public List<Bitmap> GetBitmapsLst()
        {
            List<Bitmap> list = new List<Bitmap>();
            foreach (ctlExCommand ctl in ctlCommands.Values.OrderBy(c => Commands?.IndexOf(c.Command)))
            {
                Bitmap bp = new Bitmap(ctl.Width, ctl.Height);
                ctl.DrawToBitmap(bp, new Rectangle(0, 0, bp.Width, bp.Height));
                DrawChildren(ctl, bp, Point.Empty);
                list.Add(bp);
            }
            return list;
        }
        //
        // Mono рисует в DrawToBitmap только сам элемент: видимые дочерние рисуются поверх на своих местах.
        // По порядку Controls: символ рисуется раньше своих подписей, текст которых он задаёт при отрисовке
        private static void DrawChildren(Control ctl, Bitmap bp, Point at)
        {
            foreach (Control child in ctl.Controls)
            {
                if (!child.Visible)
                    continue;
                Rectangle r = new Rectangle(at.X + child.Left, at.Y + child.Top, child.Width, child.Height);
                child.DrawToBitmap(bp, r);
                DrawChildren(child, bp, r.Location);
            }
        }
        #endregion

        public ctlExSch()
        {
            //
            // Заголовок
            ctlHeader = new ctlExSchHeader();
            ctlHeader.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top;
            Controls.Add(ctlHeader);


            pnlElements = new Panel();
            ctlCommands = new Dictionary<ExCommand, ctlExCommand>();
            //
            // Панель ввода команд
            pnlElements.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
            // Width and Height are still the Panel defaults here, and the anchors keep the element
            // area filling the space below the header as the panel is resized.
            pnlElements.Size = new Size(Width, Height - ctlHeader.Height);
            pnlElements.Location = new Point(0, ctlHeader.Bottom);
            pnlElements.AutoScroll = true;
            Controls.Add(pnlElements);
        }
    }

    /// <summary>
    /// Заголовок схемы
    /// </summary>
    public class ctlExSchHeader : Control
    {
        public ctlExSchHeader()
        {
            Size = new Size(600, 64);
            Paint += ctlExSchHeader_OnPaint;
        }

        private void ctlExSchHeader_OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            ctlExPrerenders p = ctlExPrerenders.Instance;

            //
            // Карандаш и фломастер
            Pen pen = new Pen(Color.Gray, 2);
            Brush brush = Brushes.Black;
            //
            Font font = Font;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // Номер команды           
            int delim1 = 12; // 12 Через этот отступ рисуем разделитель. Будет также границей для следующего блока
            // Each divider sits halfway between the right edge of an icon column and the next
            // column start. The trailing comments give the starts: 110, 210 and 350.
            int delim2 = 30 + p.CmdPort.Width + (110 - (30 + p.CmdPort.Width)) / 2; // 110
            //
            g.DrawLine(pen, delim1, 0, delim1, Height);
            g.DrawLine(pen, delim2, 0, delim2, Height);
            g.DrawString("Номер команды", font, brush, new Rectangle(delim1, 0, delim2 - delim1, Height), format);

            // Группа разрешающих ключей
            int delim1_1 = delim2;
            int delim2_1 = 110 + p.Key.Width + (210 - (110 + p.Key.Width)) / 2; // 210
            //
            g.DrawLine(pen, delim2_1, 0, delim2_1, Height);
            g.DrawString("Группа разрешающих ключей", font, brush, new Rectangle(delim1_1, 0, delim2_1 - delim1_1, Height), format);

            // Группа основных ключей
            int delim1_2 = delim2_1;
            int delim2_2 = 210 + p.Key.Width + (350 - (210 + p.Key.Width)) / 2; // 350
            //
            g.DrawLine(pen, delim2_2, 0, delim2_2, Height);
            g.DrawString("Группа основных ключей", font, brush, new Rectangle(delim1_2, 0, delim2_2 - delim1_2, Height), format);

            // Электромагнитное реле
            int delim1_3 = delim2_2;
            // The relay column spans the coil, the contact, 30 px, the 62 px of wiring from the
            // contact control, and a 10 px margin.
            int delim2_3 = 350 + p.RelayCoil.Width + p.RelayContact.Width + 30 + 62 + 10;
            //
            g.DrawLine(pen, delim2_3, 0, delim2_3, Height);
            g.DrawString("Реле", font, brush, new Rectangle(delim1_3, 0, delim2_3 - delim1_3, Height), format);

            // Нижняя линия
            g.DrawLine(pen, 0, Height - pen.Width / 2, Width, Height - pen.Width / 2);
        }
    }
}
