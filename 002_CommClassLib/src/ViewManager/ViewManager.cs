/*
 * Keeps one registry of the application's open forms, keyed by ViewManFormKeyInfo, and reached
 * through the lazily created Instance. Forms are created on first request from the type in their
 * key, get closing handlers chosen by their designation, and leave the registry when they close.
 * Closing the main form while device settings have changed redirects to a registered ending form
 * instead. Closing the main or the start form runs the one-time shutdown and notifies
 * ViewManClosedDelegate. Refresh requests are posted to forms through BeginInvoke, and two static
 * helpers build toolbar buttons with rescaled images.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.UserControls;

using System.Drawing;
namespace CommClassLib.ViewManager
{
    public class ViewManager
    {
        /// <summary>
        /// Created on the first read of Instance; the constructor is private, so Instance is the
        /// only way to get a manager.
        /// </summary>
        private static ViewManager instance = null;

        public delegate void OnRefreshView(t_view_man_refresh_view_type _type);
        /// <summary>
        /// Public multicast field that forms add their refresh handlers to; NeedRefreshView posts
        /// it to a matching open form.
        /// </summary>
        public OnRefreshView RefreshViewDelegate = null;

        public delegate void OnViewManClosed();
        public OnViewManClosed ViewManClosedDelegate = null;

        /// <summary>
        /// Open forms by key. Entries are added in show_form and removed in _form_FormClosed.
        /// </summary>
        IDictionary<ViewManFormKeyInfo, Form> ApplicationForms = null;
        /// <summary>
        /// Set on the first ViewManClosed call, so the shutdown steps run at most once.
        /// </summary>
        bool ResourcesClosed = false;

        /// <summary>
        /// The device singleton, read when the main form closes to see whether settings have
        /// changed.
        /// </summary>
        Device_t device = Device_t.Instance;
        public List<ViewManFormKeyInfo> RegisteredFormTypes;

        private ViewManager()
        {
            ApplicationForms = new Dictionary<ViewManFormKeyInfo, Form>();
            RegisteredFormTypes = new List<ViewManFormKeyInfo>();
        }

        /// <summary>
        /// Only a form that equals the target of the last handler gets the call. For example, if
        /// forms A and then B added handlers, only B matches. The whole delegate, with both
        /// handlers, is then queued on B's thread through BeginInvoke.
        /// </summary>
        public void NeedRefreshView(t_view_man_refresh_view_type _type)
        {
            if(RefreshViewDelegate != null)
            {
                foreach(ViewManFormKeyInfo curkey in ApplicationForms.Keys)
                {
                    Form curform = ApplicationForms[curkey];
                    if(curform != null && RefreshViewDelegate != null)
                    {
                        // The target of the last handler: under Mono a combined delegate has no Target
                        Delegate[] handlers = RefreshViewDelegate.GetInvocationList();
                        object target = handlers[handlers.Length - 1].Target;
                        if(target != null)
                            if(target.Equals(curform))
                                curform.BeginInvoke(RefreshViewDelegate, _type);
                    }
                }
            }
        }



        /// <summary>
        /// On the first call, marks resources closed, runs CloseResources, then calls
        /// ViewManClosedDelegate if one is set; later calls do nothing.
        /// </summary>
        private void ViewManClosed()
        {

            if (!ResourcesClosed)
            {
                ResourcesClosed = true;
                CloseResources();

                if (ViewManClosedDelegate != null)
                {
                    ViewManClosedDelegate();
                }
            }
        }

        public string GetLibAssemblyVersion()
        {
            System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            Version currentAssemblyName = currentAssembly.GetName().Version;
            return currentAssemblyName.ToString();
        }

        /// <summary>
        /// Returns the Form type registered for a designation. A found entry whose designation is
        /// view_man_form_types_none gives null.
        /// </summary>
        private Type GetRegisteredFormTypeByDesignation(t_view_man_form_designation _des)
        {
            Type curtype = null;
            ViewManFormKeyInfo curform =
            RegisteredFormTypes.Find(x => x._des == _des);
            if (curform._des != t_view_man_form_designation.view_man_form_types_none)
            {
                curtype = curform._type;
            }
            return curtype;
        }

        public static ViewManager Instance
        {
            get
            {
                return instance ?? (instance = new ViewManager());
            }
        }

        /// <summary>
        /// Acts only when sender's type derives from Form; an instance of Form itself fails
        /// IsSubclassOf. Returns true when the key is registered and Close was called on its form.
        /// </summary>
        public bool CloseForm(object sender, ViewManFormKeyInfo _formkey)
        {
            bool ret_value = false;
            if (sender.GetType().IsSubclassOf(typeof(Form)))
            {

                if (ApplicationForms.Keys.Contains(_formkey))
                {
                    Form form = ApplicationForms[_formkey];
                    form.Close();
                    ret_value = true;
                }
            }
            return ret_value;
        }

        /// <summary>
        /// With _hide_others, hides the sender and every registered form except those designated
        /// main, then shows or creates the target. Returns null when sender's type does not derive
        /// from Form.
        /// </summary>
        public object ShowForm(object sender, ViewManFormKeyInfo _formkey, bool _hide_others)
        {
            object ret_value = null;
            if (sender.GetType().IsSubclassOf(typeof(Form)))
            {
                if (_hide_others)
                {
                    Form sendform = sender as Form;
                    sendform.Hide();

                    foreach (ViewManFormKeyInfo curkey in ApplicationForms.Keys)
                    {
                        if (curkey._des != t_view_man_form_designation.view_man_form_types_main)
                        {
                            ApplicationForms[curkey].Hide();
                        }
                    }

                }
                ret_value = show_form(_formkey, true);
            }
            return ret_value;
        }

        public object ShowForm(ViewManFormKeyInfo _formkey)
        {
            return show_form(_formkey, true);
        }

        public object ShowForm(ViewManFormKeyInfo _formkey, bool visible)
        {
            return show_form(_formkey, visible);
        }
        private bool FormAlreadyCreated(ViewManFormKeyInfo _formkey)
        {
            foreach(var curform in ApplicationForms.Keys)
            {
                if (curform._des == _formkey._des &&
                curform._name == _formkey._name &&
                curform._type == _formkey._type)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// An existing form is reused and shown only when visible is true. Otherwise the key's type
        /// is built through its parameterless constructor. Start forms get the start handlers and
        /// every other designation gets the general ones. The form is then named, tagged and
        /// registered before it is shown.
        /// </summary>
        private object show_form(ViewManFormKeyInfo _formkey, bool visible)
        {
            Form frm = null;
            bool exist = ApplicationForms.Keys.Contains(_formkey);
            if (exist)
            {
                frm = ApplicationForms[_formkey];
                if (visible) frm.Show();
            }
            else
            {
                frm = Activator.CreateInstance(_formkey._type) as Form;
                switch (_formkey._des)
                {
                    case t_view_man_form_designation.view_man_form_types_start:
                        frm.FormClosing += new FormClosingEventHandler(_start_FormClosing);
                        frm.FormClosed += new FormClosedEventHandler(_start_FormClosed);
                        break;
                    default:
                        {
                            frm.FormClosed += new FormClosedEventHandler(_form_FormClosed);
                            frm.FormClosing += new FormClosingEventHandler(_form_FormClosing);
                        }
                        break;
                }

                // The closing handlers later find this form's key by matching Name and runtime
                // type, so the name must stay equal to the key's name.
                frm.Name = _formkey._name;
                frm.Tag = _formkey._des;

                ApplicationForms.Add(_formkey, frm);

                if (visible) frm.Show();
            }
            return frm;
        }

        /// <summary>
        /// Removes the first key whose name and type match the closed form. The break right after
        /// Remove is needed because the dictionary must not be enumerated further once it has been
        /// changed. Closing the main form also triggers the one-time shutdown.
        /// </summary>
        private void _form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form sender_form = sender as Form;
            foreach (ViewManFormKeyInfo formkey in ApplicationForms.Keys)
            {
                if (formkey._name == sender_form.Name)
                    if (formkey._type == sender_form.GetType())
                    {
                        ApplicationForms.Remove(formkey);
                        switch (formkey._des)
                        {
                            case t_view_man_form_designation.view_man_form_types_main:
                                ViewManClosed();
                                break;
                            default:
                                break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The main form's close is cancelled only when the settings or the switching data changed
        /// and an ending form type is registered. In that case the ending form is shown, with the
        /// main form and the others hidden. Otherwise the close goes ahead.
        /// </summary>
        private void _form_FormClosing(object sender, FormClosingEventArgs e)
        {

            Form sender_form = sender as Form;
            foreach (ViewManFormKeyInfo formkey in ApplicationForms.Keys)
            {
                if (formkey._name == sender_form.Name)
                    if (formkey._type == sender_form.GetType())
                        if (formkey._des == t_view_man_form_designation.view_man_form_types_main)
                        {
                            if (device.CommonDevInfo.isSettingsWasChanged ||
                            device.CommonDevInfo.isCommMXWasChanged)
                            {
                                Type end_form = GetRegisteredFormTypeByDesignation(t_view_man_form_designation.view_man_form_types_ending);
                                if (end_form != null)
                                {
                                    ShowForm(sender_form, new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_ending,
                                        "EndingForm", end_form), true);
                                    e.Cancel = true;
                                }
                            }
                            break;
                        }
            }
        }

        /// <summary>
        /// Does nothing; closing the start form is never cancelled.
        /// </summary>
        private void _start_FormClosing(object sender, FormClosingEventArgs e)
        { }

        /// <summary>
        /// Closing the start form ends the manager just as closing the main form does.
        /// </summary>
        private void _start_FormClosed(object sender, FormClosedEventArgs e)
        {
            ViewManClosed();
        }
        public void CloseResources()
        { }

        /// <summary>
        /// The button's image is rescaled to the given size and placed above its text.
        /// </summary>
        public static ToolStripButton CreateToolStripButton(Image _image, String _text,
            int _width, int _height)
        {
            ToolStripButton button = new ToolStripButton(_text, _image);
            button.Image = ResizeImage(_image, _width, _height);

            button.TextImageRelation = TextImageRelation.ImageAboveText;
            button.Text = _text;

            return button;
        }

        /// <summary>
        /// Draws the source image stretched onto a new bitmap of exactly _width by _height without
        /// keeping its aspect ratio, so a 64×32 image resized to 24×24 is squeezed horizontally.
        /// Only the Graphics object is disposed; the source stays with the caller, and the returned
        /// bitmap belongs to the caller.
        /// </summary>
        public static Image ResizeImage(Image _img, int _width, int _height)
        {
            Image image;

            Bitmap destbitmap = new Bitmap(_width, _height);
            Graphics gr = Graphics.FromImage(destbitmap);

            gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            gr.DrawImage(_img, 0, 0, _width, _height);

            gr.Dispose();
            image = destbitmap;
            return image;
        }
    }
}
