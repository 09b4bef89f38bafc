/*
 * Base panel for a typed editor field that ties an on-screen value to a ValueFacade<T> source
 * through read, write and validation delegates. Read pulls a value from the source, pushes it into
 * the editor with SetValue on success and raises Readed. Write takes the editor's value with
 * GetValue, stores it in the source between the BeforeWrite and Writing events, and then reads
 * back. Visibility, enablement and read-only state are kept as counters, so several independent
 * callers can hide, disable or lock the field and each undoes only its own request. Derived
 * controls supply GetValue, SetValue, OnRepos and RefreshHighlights. The constructor wires reads,
 * writes and visibility changes to highlight refresh, and size changes to re-layout.
 */
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls
{
    [Browsable(false)]
    public class FieldControl<T> : Panel, IFieldControl
    {
        /// <summary>
        /// Holds the read, write and validation delegates and the values behind them. Every read,
        /// write, highlight and AcceptChanges call goes through this instance, which the
        /// constructor creates and IFieldControl.Source can replace.
        /// </summary>
        protected ValueFacade<T> Source { get; set; }
        public List<object> Args { get { return Source.Args; } }

        public ValueFacade<T>.GetDelegate ReadFunc
        {
            get { return Source.GetFunc; }
            set { Source.GetFunc = value; }
        }
        public ValueFacade<T>.SetDelegate WriteFunc
        {
            get { return Source.SetFunc; }
            set { Source.SetFunc = value; }
        }
        public ValueFacade<T>.ValidationDelegate ValidationFunc
        {
            protected get { return Source.ValidationFunc; }
            set { Source.ValidationFunc = value; }
        }
        IValueFacade IFieldControl.Source { get => Source; set => Source = (ValueFacade<T>)value; }

        /// <summary>
        /// Receives this field and two flags that both start true. Clearing visible hides the
        /// field, and clearing enabled disables it.
        /// </summary>
        public delegate void ReactDelegate(IFieldControl f, ref bool visible, ref bool enabled);
        public ReactDelegate ReactFunc;
        protected bool React_PrevEnabled = true;
        protected bool React_PrevVisible = true;
        /// <summary>
        /// Only a change from the previous outcome touches the counters, so each reaction adds or
        /// removes exactly one hide or disable. Example: if ReactFunc clears enabled,
        /// MarkEnabled(false) takes the count from 1 to 0 and disables the field; when it later
        /// leaves enabled true, MarkEnabled(true) restores 1.
        /// </summary>
        protected void React()
        {
            bool v = true;
            bool e = true;
            ReactFunc?.Invoke(this, ref v, ref e);
            if (React_PrevEnabled != e)
            {
                MarkEnabled(e);
                React_PrevEnabled = e;
            }
            if (React_PrevVisible != v)
            {
                Hide(!v);
                React_PrevVisible = v;
            }
        }
        /// <summary>
        /// Handler form used for other fields' events. Off the UI thread it marshals with Invoke,
        /// and it skips the reaction if the window handle does not exist yet.
        /// </summary>
        protected void React(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                if (IsHandleCreated) Invoke(new MethodInvoker(React));
            }
            else
            {
                React();
            }
        }
        /// <summary>
        /// Re-evaluates ReactFunc whenever the other field reads or writes, and once immediately so
        /// the initial state matches.
        /// </summary>
        public void ReactToField<T2>(FieldControl<T2> f)
        {
            f.Readed += React;
            f.Writing += React;
            React();
        }
        protected new ControlCollection Controls { get { return base.Controls; } }
        public ObservableList<Control> AdditionalControls;
        /// <summary>
        /// Mirrors edits of AdditionalControls into the panel's child controls, removing the
        /// replaced control and adding the new one, then re-lays out.
        /// </summary>
        private void AdditionalControls_OnChanged(object sender, ObservableArgs<int, Control> e)
        {
            if (e.Old != null)
            {
                Controls.Remove(e.Old);
            }
            if (e.New != null)
            {
                Controls.Add(e.New);
            }
            Repos();
        }

        public T Read()
        {
            bool result;
            object[] output;
            return Read(out result, out output);
        }
        object IFieldControl.Read()
        {
            return Read();
        }
        object IFieldControl.Read(out bool result, out object[] output)
        {
            return Read(out result, out output);
        }
        public void Read(object sender, EventArgs e)
        {
            Read();
        }
        /// <summary>
        /// Without ReadFunc nothing is read or raised, and the result is default(T) with result
        /// false. Otherwise the previous value comes from the last Readed arguments, only a
        /// successful get is pushed into the editor, and OnRead fires either way.
        /// </summary>
        public virtual T Read(out bool result, out object[] output)
        {
            var v = default(T);
            result = false;
            output = null;
            if (ReadFunc != null)
            {
                v = Source.Get(out result, out output);
                var o = Readed_LastArgs.New; //Value
                if (result)
                {
                    SetValue(v);
                }
                OnRead(o, v, result);
            }
            return v;
        }
        /// <summary>
        /// Hide is called only when success flips relative to the last read. A failing read
        /// therefore adds one hide and the next successful read removes it again; the arguments are
        /// stored for the next comparison.
        /// </summary>
        protected void OnRead(T o, T n, bool res)
        {
            var e = new ChangedResultEventArgs<T>(o, n, res);
            if (res != Readed_LastArgs.Result)
            {
                Hide(!res);
            }
            Readed?.Invoke(this, e);
            Readed_LastArgs = e;
        }
        public event ChangedResultEventHandler<T> Readed;
        protected ChangedResultEventArgs<T> Readed_LastArgs = new ChangedResultEventArgs<T>();

        public void Write(T v)
        {
            SetValue(v);
            Write();
        }
        /// <summary>
        /// Does nothing without WriteFunc. Takes the editor value, raises BeforeWrite, stores the
        /// value in the source, raises the interface and typed Writing events, and remembers the
        /// arguments as the next old value. It then reads back so the editor shows what the source
        /// now holds.
        /// </summary>
        public virtual void Write()
        {
            if (WriteFunc != null)
            {
                var v = GetValue();
                var o = Writing_LastArgs.New; //Value
                BeforeWrite?.Invoke
                (
                    this,
                    new ChangedResultEventArgs<T>(o, v, true)
                );
                Source.Set(v);
                IFieldControl_Writing?.Invoke
                (
                    this,
                    new ChangedResultEventArgs<T>(o, v, true)
                );
                Writing?.Invoke
                (
                    this,
                    new ChangedResultEventArgs<T>(o, v, true)
                );
                Writing_LastArgs = new ChangedResultEventArgs<T>(o, v, true);
                Read();
            }
        }
        public void Write(object sender, EventArgs e)
        {
            Write();
        }
        event EventHandler IFieldControl.Writing
        {
            add { IFieldControl_Writing += value; }
            remove { IFieldControl_Writing -= value; }
        }
        private event EventHandler IFieldControl_Writing;
        public event ChangedResultEventHandler<T> Writing;
        public event ChangedResultEventHandler<T> BeforeWrite;
        protected ChangedResultEventArgs<T> Writing_LastArgs = new ChangedResultEventArgs<T>();

        /// <summary>
        /// The base throws, so each derived control has to override GetValue and SetValue, which
        /// Read and Write depend on.
        /// </summary>
        public virtual T GetValue()
        {
            throw new Exception("Функция не реализована.");
        }
        public virtual void SetValue(T v)
        {
            throw new Exception("Функция не реализована.");
        }
        object IFieldControl.GetValue()
        {
            return GetValue();
        }
        public virtual string GetValueStr()
        {
            return GetValue().ToString();
        }
        /// <summary>
        /// Casts to T, so a value of another type throws InvalidCastException.
        /// </summary>
        public void SetValue(object v)
        {
            SetValue((T)v);
        }

        public virtual void AcceptChanges()
        {
            Source.AcceptChanges();
        }

        public EventHandler Reposing;
        /// <summary>
        /// Runs only once the handle exists. OnRepos and then Reposing run on the UI thread,
        /// through Invoke when called from another thread.
        /// </summary>
        public void Repos()
        {
            if (IsHandleCreated)
            {
                if (!InvokeRequired)
                {
                    OnRepos();
                    if (Reposing != null)
                    {
                        EventArgs e = new EventArgs();
                        Reposing(this, e);
                    }
                }
                else
                {
                    Invoke(new MethodInvoker
                    (() =>
                    {
                        OnRepos();
                        if (Reposing != null)
                        {
                            EventArgs e = new EventArgs();
                            Reposing(this, e);
                        }
                    }));
                }
            }
        }
        protected void Repos(object sender, EventArgs e)
        {
            Repos();
        }
        protected virtual void OnRepos()
        {
            throw new Exception();
        }

        /// <summary>
        /// Asks the source whether its value is valid and changed, and hands both flags to the
        /// derived control's highlighting.
        /// </summary>
        internal void RefreshHighlights()
        {
            bool v = Source.IsValid();
            bool c = Source.IsChanged();
            RefreshHighlights(v, c);
        }
        internal virtual void RefreshHighlights(bool isValid, bool isChanged)
        {
            throw new Exception("Функция не реализована.");
        }
        protected void RefreshHighlights(object sender, EventArgs e)
        {
            RefreshHighlights();
        }


        private bool _Hidden = false;
        /// <summary>
        /// Setting the same value does nothing; a change sets Visible to the opposite and raises
        /// HiddenChanged.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return _Hidden;
            }
            set
            {
                if (_Hidden != value)
                {
                    _Hidden = value;
                    Visible = !value;
                    HiddenChanged?.Invoke(this, new EventArgs());
                }
            }
        }
        public event EventHandler HiddenChanged;
        protected int _HiddenCount = 0;
        /// <summary>
        /// Counts hide requests so independent callers can nest them. Hide, Hide, Show leaves the
        /// count at 1 and the field hidden; the field shows again only when the net count reaches
        /// zero.
        /// </summary>
        public virtual void Hide(bool v)
        {
            if (v)
            {
                _HiddenCount++;
            }
            else
            {
                _HiddenCount--;
            }
            Hidden = _HiddenCount > 0;
        }
        public void Hide()
        {
            Hide(true);
        }
        public void Show()
        {
            Hide(false);
        }

        /// <summary>
        /// Starts at 1, so the field stays enabled until disables outnumber enables by one. For
        /// example, a single UnmarkEnabled brings the count to 0 and disables the field.
        /// </summary>
        protected int _EnabledCount = 1;
        public virtual void MarkEnabled(bool v)
        {
            if (v)
            {
                _EnabledCount++;
            }
            else
            {
                _EnabledCount--;
            }
            Enabled = _EnabledCount > 0;
        }
        public void MarkEnabled()
        {
            MarkEnabled(true);
        }
        public void UnmarkEnabled()
        {
            MarkEnabled(false);
        }

        private bool _Readonly = false;
        public bool Readonly
        {
            get
            {
                return _Readonly;
            }
            protected set
            {
                // Calls OnReadonlyChanged only when the value actually differs.
                var o = Readonly;
                var v = value;
                if (o != v)
                {
                    _Readonly = value;
                    OnReadonlyChanged(o, v);
                }
            }
        }
        public event ChangedEventHandler<bool> ReadonlyChanged;
        /// <summary>
        /// Overrides can react to the change and call the base to keep ReadonlyChanged raised.
        /// </summary>
        protected virtual void OnReadonlyChanged(bool o, bool n)
        {
            OnReadonlyChangedEvent(o, n);
        }
        protected virtual void OnReadonlyChangedEvent(bool o, bool n)
        {
            var e = new ChangedEventArgs<bool>(o, n);
            ReadonlyChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Starts at 1, so one UnmarkReadonly brings it to 0 and clears Readonly, while one
        /// MarkReadonly brings it to 2 and sets it. Readonly itself reads false until the first
        /// such call.
        /// </summary>
        private int _ReadonlyCount = 1;
        public virtual void MarkReadonly(bool v)
        {
            if (v)
            {
                _ReadonlyCount++;
            }
            else
            {
                _ReadonlyCount--;
            }
            Readonly = _ReadonlyCount > 0;
        }
        public void MarkReadonly()
        {
            MarkReadonly(true);
        }
        public void UnmarkReadonly()
        {
            MarkReadonly(false);
        }

        int IFieldControl.Width { get => Width; set => Width = value; }
        int IFieldControl.Height { get => Height; set => Height = value; }
        Point IFieldControl.Location { get => Location; set => Location = value; }
        event EventHandler IFieldControl.SizeChanged
        {
            add
            {
                SizeChanged += value;
            }

            remove
            {
                SizeChanged -= value;
            }
        }
        bool IFieldControl.Visible => Visible;
        event EventHandler IFieldControl.VisibleChanged
        {
            add
            {
                VisibleChanged += value;
            }

            remove
            {
                VisibleChanged -= value;
            }
        }

        /// <summary>
        /// Creates the source and the observed child list, refreshes highlights after each read,
        /// write and visibility change, and re-lays out on every resize.
        /// </summary>
        protected FieldControl() : base()
        {
            Source = new ValueFacade<T>();
            AdditionalControls = new ObservableList<Control>();
            AdditionalControls.Changed += AdditionalControls_OnChanged;
            Readed += RefreshHighlights;
            Writing += RefreshHighlights;
            VisibleChanged += RefreshHighlights;
            SizeChanged += Repos;
        }
    }
}
