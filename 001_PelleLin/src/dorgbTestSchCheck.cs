using System;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.UserControls;

namespace PelleLin
{
    /// <summary>
    /// Скачущий список группы с оиднчной сэлекцией и описанием для выбора технологии тестирования применимой для схемы подключения
    ///</summary>
    public class dorgbTestSchCheck : CommClassLib.UserControls.DropOutGroupRadioBox
    {

        private Label lb;
        /// <summary>
        /// Текст описания технологии тестирования
        ///</summary>
        public string Description
        {
            get
            {
                return lb.Text;
            }
            set
            {
                lb.Text = value;
                StringFormat sf = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
                // The text is measured with two extra lines of "X" appended, so the label reserves
                // about two more line heights than the description needs; MeasureTrailingSpaces
                // keeps trailing spaces in the width calculation. The 5-pixel margin keeps the
                // wrapping width inside the box.
                lb.Size = lb.CreateGraphics().MeasureString(lb.Text + "\n" + "X" + "\n" + "X", lb.Font, MyWidth - 5, sf).ToSize();
                lb.Location = new Point(5, 5);
                // The expanded height of the group follows the label bottom, so it is recalculated
                // whenever the description changes.
                SetMaxSize(MyWidth, lb.Location.Y + lb.Height);
            }
        }

        /// <summary>
        /// элемент управления
        ///</summary>
        public UserControl Control
        {
            get;
            private set;
        }

        /// <summary>
        /// Конструктор
        ///</summary>
        /// <param name="name">Название технологии тестирования в заголовке</param>
        /// <param name="width">Ширина группы</param>
        /// <param name="control">Связанный элемент управления для технологии тестирования</param>
        public dorgbTestSchCheck(string name, int width, UserControl control)
        {
            lb = new Label();
            lb.Text = "";
            StringFormat sf = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            // The label is sized for empty text at this point, so the initial maximum size covers
            // only the two reserved lines until Description is set.
            lb.Size = lb.CreateGraphics().MeasureString(lb.Text + "\n" + "X" + "\n" + "X", lb.Font, width - 5, sf).ToSize();
            lb.Location = new Point(5, 5);
            AddControl(lb);

            SetMaxSize(width, lb.Location.Y + lb.Height);

            SetText(name);

            Control = control;

            this.SizeChanged += DorgbTestSchCheck_SizeChanged;
        }

        /// <summary>
        /// Resizing can change MyWidth and therefore the wrapping, so the label and maximum height
        /// are measured again.
        /// </summary>
        private void DorgbTestSchCheck_SizeChanged(object sender, EventArgs e)
        {
            Size size = this.Size;
            StringFormat sf = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            lb.Size = lb.CreateGraphics().MeasureString(lb.Text + "\n" + "X" + "\n" + "X", lb.Font, MyWidth - 5, sf).ToSize();
            lb.Location = new Point(5, 5);
            SetMaxSize(MyWidth, lb.Location.Y + lb.Height);
        }
    }
}
