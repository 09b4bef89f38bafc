/*
 * Serves as the base for components that attach behaviour to a WinForms control through the
 * Control property. Assigning Control detaches the old control and attaches the new one, raising
 * ControlDetached, ControlAttached and then ControlChanged. The constructor hooks the first two
 * events so that the control's Form is looked up on attach and forgotten on detach. The Form is
 * found by walking up Parent; if the topmost control has no parent yet, the search resumes once it
 * gains one. The found Form's Load is re-raised as this component's Load, and Activated is a
 * switch that subclasses read and that is announced through ActivatedChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


using CommClassLib.Utils;

namespace CommClassLib.Controls.Decorators
{
    public class CustomDecorator : Component
    {
        protected Form pForm;
        protected System.Windows.Forms.Control _Control;
        protected bool pActivated;

        /// <summary>
        /// The setter raises FormChanged on every assignment, even when the Form is the same.
        /// </summary>
        protected Form Form
        {
            get
            {
                return pForm;
            }
            set
            {
                var o = pForm;

                pForm = value;

                OnFormChanged(o, value);
            }
        }

        public event ChangedEventHandler<Form> FormChanged;
        protected virtual void OnFormChanged(Form o, Form n)
        {
            if (FormChanged != null)
                FormChanged(this, new ChangedEventArgs<Form>(o, n));
        }


        /// <summary>
        /// A null control, or one whose parent chain does not yet reach a Form, leaves Form null
        /// and adds no Load handler.
        /// </summary>
        protected void SetForm(System.Windows.Forms.Control control)
        {
            if (control != null)
            {
                Form = FindForm(control);
            }
            else
            {
                Form = null;
            }

            if (Form != null)
            {
                // Each SetForm call subscribes Load; detaching the control unsubscribes it.
                Form.Load += OnLoad;
            }
        }

        /// <summary>
        /// Recurses through Parent, and a Form is returned as itself even if it has a parent. When
        /// the chain ends at a parentless control that is not a Form, that topmost control gets a
        /// ParentChanged handler and null is returned.
        /// </summary>
        protected Form FindForm(System.Windows.Forms.Control control)
        {
            Form f = null;

            if (control is Form)
            {
                f = (Form)control;
            }
            else
            {
                if (control.Parent != null)
                {
                    f = FindForm(control.Parent);
                }
                else
                {
                    //
                    // Дожидаемся родителя.
                    control.ParentChanged += LastParent_ParentChanged;
                }
            }

            return f;
        }

        /// <summary>
        /// Unsubscribes first, so it runs once per wait, then restarts the search from the control
        /// that just changed parent. If the chain still ends without a Form, FindForm waits again
        /// at the new top.
        /// </summary>
        private void LastParent_ParentChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
            control.ParentChanged -= LastParent_ParentChanged;
            SetForm(control);
        }

        protected void ControlChanged_SetForm(object sender, ValueEventArgs<System.Windows.Forms.Control> e)
        {
            SetForm(e.Value);
        }

        /// <summary>
        /// Walks the detached control's current parent chain removing any pending ParentChanged
        /// wait, then drops the Load handler and clears Form.
        /// </summary>
        private void ControlDetached_ClearForm(object sender, ValueEventArgs<System.Windows.Forms.Control> e)
        {
            for (System.Windows.Forms.Control c = e.Value; c != null; c = c.Parent)
                c.ParentChanged -= LastParent_ParentChanged;
            if (Form != null)
                Form.Load -= OnLoad;
            Form = null;
        }

        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("Элемент управления, на который влияет данный декоратор.")]
        [System.ComponentModel.Browsable(true)]
        public System.Windows.Forms.Control Control
        {
            get
            {
                return _Control;
            }
            set
            {
                System.Windows.Forms.Control o = _Control;
                System.Windows.Forms.Control n = value;

                _Control = value;

                OnControlChanged(o, n);
            }
        }
        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Определяет, активен ли функционал декоратора.")]
        [System.ComponentModel.Browsable(true)]
        public virtual bool Activated
        {
            get
            {
                return pActivated;
            }
            set
            {
                // Assigning the current value raises nothing.
                if ((pActivated != value))
                {

                    bool n = value;
                    bool o = pActivated;

                    pActivated = value;

                    OnActivatedChanged(n, o);
                }
            }
        }

        public event ChangedEventHandler<Boolean> ActivatedChanged;
        /// <summary>
        /// The arguments arrive as (new, old), and the event args are built as (old, new).
        /// </summary>
        protected virtual void OnActivatedChanged(bool n, bool o)
        {
            if (ActivatedChanged != null)
                ActivatedChanged(this, new ChangedEventArgs<bool>(o, n));
        }

        private void OnLoad_Activate(object sender, EventArgs e)
        {
            Activated = true;
        }

        public event ChangedEventHandler<Control> ControlChanged;
        /// <summary>
        /// Detach runs before attach, so a subclass releases the old control before it sets up the
        /// new one. Assigning the same control again detaches it and then attaches it again.
        /// </summary>
        protected virtual void OnControlChanged(Control o, Control n)
        {
            if (o != null)
            {
                OnControlDetached(o);
            }

            if (n != null)
            {
                OnControlAttached(n);
            }

            //
            // Событие
            if (ControlChanged != null)
                ControlChanged(this, new ChangedEventArgs<Control>(o, n));
        }

        public event ValueEventHandler<Control> ControlAttached;
        protected virtual void OnControlAttached(Control control)
        {
            if (ControlAttached != null)
                ControlAttached(this, new ValueEventArgs<Control>(control));
        }

        public event ValueEventHandler<Control> ControlDetached;
        protected virtual void OnControlDetached(Control control)
        {
            if (ControlDetached != null)
                ControlDetached(this, new ValueEventArgs<Control>(control));
        }

        private IContainer components = null;

        public CustomDecorator()
        {
            InitializeComponent();

            ControlAttached += ControlChanged_SetForm;

            ControlDetached += ControlDetached_ClearForm;

            // Set through the field, so construction raises no ActivatedChanged.
            pActivated = true;
        }

        public event EventHandler Load;
        private void OnLoad(object sender, EventArgs e)
        {
            if (Load != null)
                Load(this, e);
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
            components = new Container();
        }
    }
}
