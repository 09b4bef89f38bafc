/*
 * Keeps the child controls of a target control in proportion as that control is resized. On
 * attach, each scaler records the control's starting size and location, hooks its resize and child
 * add/remove events, and wraps each child control in a nested AutoScaler, so a tree of scalers
 * follows the control tree. A resize of the target makes Refresh compute width and height factors
 * against the recorded size and hand them to each child scaler's Scale. Setting a child's size
 * there fires that child's own SizeChanged, so the factors travel down level by level. ScaleFont,
 * Direction, Proportionally and Activated are copied down the tree when they are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace CommClassLib.Controls.Decorators
{
    /// <summary>
    /// При пресайзе своего контрола масштабирует внуренние контролы. 
    /// </summary>
    /// 
    [System.ComponentModel.Description("При изменении размера целевого объекта масштабирует его дочерние элементы управления.")]
    [System.ComponentModel.DesignerCategory("Декораторы")]
    public class AutoScaler : CustomDecorator
    {


        #region Внутренние поля

        //
        // Масштабировать шрифты?
        protected bool pScaleFont;

        //
        // Направление масштабирования.
        protected Utils.DirectionHV pDirection;

        //
        // Сохранять пропорции эл-ов при масштабировании эл-ов
        protected bool _Proportionally;

        //
        // Создавать ли дочерние декораторы.
        protected bool _CreateChilds = true;

        #endregion


        #region Внутренние свойства

        //
        // Дочерние авторазмётчики в контроле.
        protected List<AutoScaler> ChildResizers;

        //
        // Изначальная точка контрола
        protected Point OriginPoint;

        //
        // Изначальный размер контрола
        protected Size OriginSize;

        #endregion

        #region Свойства

        /// <summary>
        /// Changing this pushes the new value to every existing child scaler, which pushes it on to
        /// its own children; assigning the current value again does nothing.
        /// </summary>
        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.Description("Масштабировать шрифты?")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool ScaleFont
        {
            get
            {
                return pScaleFont;
            }
            set
            {
                if (value != pScaleFont)
                {
                    pScaleFont = value;

                    foreach (AutoScaler child in ChildResizers)
                        child.ScaleFont = value;
                }
            }
        }

        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.Description("Направление масштабирования.")]
        [System.ComponentModel.DefaultValue(Utils.DirectionHV.Both)]
        [System.ComponentModel.Browsable(true)]
        public Utils.DirectionHV Direction
        {
            get
            {
                return pDirection;
            }
            set
            {
                //
                // Приваиваем и устанавливаем
                // это значение для дочерних элементов.
                pDirection = value;

                // Unlike ScaleFont, the value is pushed to the children even when it has not
                // changed.
                foreach (AutoScaler child in ChildResizers)
                    child.Direction = value;
            }
        }

        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.Description("Сохранять пропорции элементов при масштабировании.")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool Proportionally
        {
            get
            {
                return _Proportionally;
            }
            set
            {
                _Proportionally = value;

                //
                // Изменяем это значение у дочерних элементов.
                foreach (AutoScaler child in ChildResizers)
                    child.Proportionally = value;
            }
        }

        /// <summary>
        /// Control_ControlAdded copies this into each new child scaler as both its Inherit and its
        /// _CreateChilds. With false, the direct children still get scalers while this scaler's
        /// _CreateChilds is true, but those scalers build none of their own.
        /// </summary>
        protected bool _Inherit = true;
        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.Description("Создавать декораторы для дочерних элементов.")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Browsable(true)]
        public bool Inherit
        {
            get
            {
                return _Inherit;
            }
            set
            {
                // Turning it back on while a control is attached adds scalers for the current
                // child controls through Control_ControlAdded, which creates them only while
                // _CreateChilds is true.
                _Inherit = value;
                // Turning Inherit off detaches, disposes and removes all children from ChildResizers.
                if (!Inherit)
                {
                    //
                    // Удаляем все существующие дочерние ресайзеры.
                    foreach (AutoScaler child in ChildResizers)
                    {
                        // Clearing Control first makes each child run OnControlDetached, unhooking
                        // its events and emptying its own subtree, before it is disposed.
                        child.Control = null;
                        child.Dispose();
                    }
                    ChildResizers.Clear();
                }
                else if (Control != null)
                {
                    //
                    // Создаём новые ресайзеры на основе 
                    // существующих дочерних контролов
                    foreach (Control child in Control.Controls)
                        Control_ControlAdded(child);
                }
            }
        }
        #endregion

        #region Методы

        /// <summary>
        /// The recorded size and location are the baseline that every later Scale multiplies. They
        /// are taken once per attach, so resizes made while attached do not move the baseline. The
        /// base call comes last and raises ControlAttached, which CustomDecorator uses to look up
        /// the hosting Form.
        /// </summary>
        protected override void OnControlAttached(Control control)
        {
            //
            // Вытаскиваем начальные данные.
            OriginSize = control.Size;
            OriginPoint = control.Location;

            //
            // Включаем отслеживание произведённых изменений.
            control.SizeChanged += Control_SizeChanged;
            control.ControlAdded += Control_ControlAdded;
            control.ControlRemoved += Control_ControlRemoved;

            // Scalers are created here for controls that are already present; later additions
            // arrive through the ControlAdded handler.
            if (_CreateChilds)
            {
                //
                // Создаём дочерние ресайзеры
                foreach (Control child in control.Controls)
                    Control_ControlAdded(child);
            }

            base.OnControlAttached(control);
        }

        /// <summary>
        /// Removing index 0 until the list is empty detaches each child scaler, which clears its
        /// own subtree in turn. These children leave the list but are not disposed.
        /// </summary>
        protected override void OnControlDetached(Control control)
        {
            //
            // Удаляем начальные данные.
            OriginSize = Size.Empty;
            OriginPoint = Point.Empty;

            //
            // Отключаем отслеживание произведённых изменений.
            control.SizeChanged -= Control_SizeChanged;
            control.ControlAdded -= Control_ControlAdded;
            control.ControlRemoved -= Control_ControlRemoved;
            //
            // Удаляем дочерние ресайзеры.
            while (ChildResizers.Count > 0)
                Control_ControlRemoved(0);

            base.OnControlDetached(control);
        }

        /// <summary>
        /// Рассылка сообщения о изменении Activated дочерним декораторам.
        /// </summary>
        protected virtual void ChildResizers_ChangeActivated(Object sender, EventArgs e)
        {
            // Registered on ActivatedChanged in the constructor, so switching one scaler on or off
            // switches its whole subtree, and a deactivated subtree ignores resizes.
            foreach (AutoScaler child in ChildResizers)
                child.Activated = Activated;
        }

        protected void Control_ControlAdded(object sender, ControlEventArgs e)
        {
            // Adapter from the ControlAdded event to the overload that takes the child control.
            Control_ControlAdded(e.Control);
        }

        /// <summary>
        /// Does nothing while _CreateChilds is false.
        /// </summary>
        protected void Control_ControlAdded(Control child)
        {
            if (_CreateChilds)
            {
                //
                // Создаём новый авторазмётчик для контрола и добавляем его в список дочерних.
                AutoScaler newChild = new AutoScaler();
                newChild.ScaleFont = ScaleFont;
                newChild.Direction = Direction;
                newChild.Inherit = Inherit;
                newChild.Proportionally = Proportionally;

                // All settings, this one included, are copied before Control is assigned, because
                // assigning it runs OnControlAttached, which reads _CreateChilds to decide whether
                // to build grandchildren.
                newChild._CreateChilds = Inherit; // Создаёт ли дочерние декораторы.
                newChild.Control = child;

                ChildResizers.Add(newChild);
            }
        }

        /// <summary>
        /// Linear search for the scaler whose Control is the removed control. If none matches, for
        /// example because no scaler was ever created for it, nothing happens.
        /// </summary>
        protected void Control_ControlRemoved(object sender, ControlEventArgs e)
        {
            int index = -1;

            for (int i = 0; i < ChildResizers.Count; i++)
                if (ChildResizers[i].Control == e.Control)
                {
                    index = i;
                    break;
                }

            if (index > -1)
                Control_ControlRemoved(index);
        }

        /// <summary>
        /// Expects an index within ChildResizers. Clearing Control detaches the scaler and its
        /// subtree before it leaves the list.
        /// </summary>
        protected void Control_ControlRemoved(int index)
        {
            ChildResizers[index].Control = null;
            ChildResizers.RemoveAt(index);
        }

        /// <summary>
        /// Находит определённый дочерний декоратор.
        /// </summary>
        public AutoScaler GetChild(Control ctl)
        {
            // Matches by reference equality on the attached control.
            return GetChild((itm) => itm.Control == ctl);
        }

        /// <summary>
        /// Checks the direct children first, then searches each child's subtree in list order, and
        /// returns the first match or null.
        /// </summary>
        public AutoScaler GetChild(Predicate<AutoScaler> predicate)
        {
            AutoScaler result = ChildResizers.Find(predicate);
            if (result == null)
            {
                for (int i = 0; i < ChildResizers.Count; i++)
                {
                    result = ChildResizers[i].GetChild(predicate);

                    if (result != null) break;
                }
            }

            return result;
        }


        /// <summary>
        /// Масштабирует контрол.
        /// </summary>
        /// <param name="parent">Родительский авторазмётчик.</param>
        /// <param name="scaleXorg">X целевого родительного масштабирования.</param>
        /// <param name="scaleYorg">Y целевого родительного масштабирования.</param>
        protected void Scale(AutoScaler parent, float scaleXorg, float scaleYorg)
        {
            // Called from the parent scaler's Refresh with the parent's factors, and needs this
            // scaler's Control to be attached. Nothing is changed while the control is sited in
            // design mode, so positions edited in the designer are not rewritten.
            if ((Control.Site == null) || (!Control.Site.DesignMode))
            {
                //
                // Получаем данные о масштабировании
                float scalex = scaleXorg;
                float scaley = scaleYorg;

                // Example: factors 1.5 and 1.0 both become 1.0, so the element keeps its shape and
                // grows only as much as the tighter axis allows.
                if (Proportionally)
                {
                    //
                    // Пропорции эл-в переда изменением будут сохранены, если
                    // их масштабирование будет равно по X Y. Поэтому определяем
                    // меньший множитель и присваиваем им его.
                    float min = Math.Min(scalex, scaley);
                    scalex = min;
                    scaley = min;
                }

                // 
                // Устанавливаем размер
                Size oSize = new Size(OriginSize.Width, OriginSize.Height);
                // The Horizon flag scales width and the Vertical flag scales height.
                if ((Direction & Utils.DirectionHV.Horizon) == Utils.DirectionHV.Horizon)
                    oSize.Width = (int)(oSize.Width * scalex);

                // A dimension whose flag is clear keeps its original value, while the position
                // below is scaled on both axes whatever Direction is.
                if ((Direction & Utils.DirectionHV.Vertical) == Utils.DirectionHV.Vertical)
                    oSize.Height = (int)(oSize.Height * scaley);

                //
                // Вычисляем позицию
                Point oPosition = new Point();

                //
                // Растягиваем позицию в соответствии с размером.
                oPosition.X = (int)(OriginPoint.X * scalex);
                oPosition.Y = (int)(OriginPoint.Y * scaley);

                //
                // Компенсируем перемещение элементов за счёт родительского элемента,
                // если у него тоже есть масштабирование."
                oPosition.X += (int)((parent.OriginSize.Width * scaleXorg - parent.OriginSize.Width * scalex) / 2);
                // Adds half the difference between the parent's width at its own factor and at the
                // factor used here, which is zero unless Proportionally lowered a factor. Example:
                // a parent with an original size of 200x100, resized to 300x100, gives factors 1.5
                // and 1.0. The proportional minimum is 1.0, so a child that started at (20,10)
                // with size 40x20 stays 40x20 and moves to (20+50,10) = (70,10), instead of
                // widening to 60x20 at (30,10).
                oPosition.Y += (int)((parent.OriginSize.Height * scaleYorg - parent.OriginSize.Height * scaley) / 2);

                //
                // "Растягиваем" контрол
                //
                Control.Location = oPosition;
                // Setting Size raises the child control's SizeChanged, and this scaler's handler
                // then calls Refresh to scale the next level down.
                Control.Size = oSize;

                if (ScaleFont)
                {
                    // 
                    // Устанавливаем размер шрифта
                    if (!String.IsNullOrEmpty(Control.Text))
                    {
                        // The em size comes from Utils.ViewUtils.GetOptimalFontSize, given the
                        // current font, a Graphics for the control, the text, and the new width
                        // and height. The replacement Font keeps only the family, so it is created
                        // in the regular style.
                        float emSize = Utils.ViewUtils.GetOptimalFontSize(Control.Font,
                            Control.CreateGraphics(),
                            Control.Text,
                            Control.Width,
                            Control.Height,
                            StringFormat.GenericDefault);

                        Font fnt = new Font(Control.Font.FontFamily, emSize);
                        Control.Font = fnt;
                    }
                }
            }
        }

        /// <summary>
        /// Resizes are ignored while Activated is false; CustomDecorator starts it as true.
        /// </summary>
        protected void Control_SizeChanged(object sender, EventArgs e)
        {
            if (Activated)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Can also be called directly to reapply the layout without a resize; it requires an
        /// attached Control. The factors are the current size over the original size, e.g. 300/200
        /// = 1.5. This is float division, so a zero original dimension yields an infinite or NaN
        /// factor instead of an exception.
        /// </summary>
        public void Refresh()
        {
            //
            // Получаем данные о масштабировании
            float scaleX = (float)Control.Size.Width / OriginSize.Width;
            float scaleY = (float)Control.Size.Height / OriginSize.Height;

            //
            // Рассылаем полученные множители и 
            // родительский элемент дочерним элементам
            foreach (AutoScaler child in ChildResizers)
                child.Scale(this, scaleX, scaleY);
        }

        /// <summary>
        /// Создаёт экземпляр авторазмётчика.
        /// </summary>
        public AutoScaler()
        {
            pScaleFont = false;
            pDirection = Utils.DirectionHV.Both;

            // The list must exist before any property setter or Activated change runs, since all
            // of them iterate over it.
            ChildResizers = new List<AutoScaler>();

            ActivatedChanged += ChildResizers_ChangeActivated;
        }

        #endregion
    }
}
