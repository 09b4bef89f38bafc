/*
 * Shows a collapsible group of fields: a header label, a fold button and a FieldsPanel holding the
 * child fields. Read and Write are passed to the panel, and GetValue and SetValue do nothing.
 * Folding shows or hides the panel; Size_Refresh and Repos then set the group height to the panel
 * bottom or the header bottom. Changes to Fields attach or detach per-field Writing and
 * HiddenChanged handlers. The group hides itself when no field is visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.FieldControl
{
    public class FieldControlGrp : FieldControl<object[]>
    {
        protected FieldControlLabel Header;
        public CustomButton FoldButton;

        /// <summary>
        /// Starts true, so the constructor's Folded = false is a real change and runs
        /// OnFoldedChanged, which sets the button text, shows the panel and does the first layout.
        /// </summary>
        private bool _Folded = true;
        /// <summary>
        /// Records the fold button visibility that OnRepos last applied, so the 23 px header
        /// adjustment happens once per change.
        /// </summary>
        protected bool FoldButton_PrevVisible = false;
        /// <summary>
        /// The visibility last passed to Hide, so Hide runs only when it flips.
        /// </summary>
        private bool Visible_Prev = true;


        #region Props
        public override string Text
        {
            get { return Header.Text; }
            set { Header.Text = value; }
        }
        public Font Font
        {
            get { return Header.Font; }
            set { Header.Font = value; }
        }

        public FieldsPanel Panel { get; protected set; }
        public ObservableList<IFieldControl> Fields => Panel.Fields;
        /// <summary>
        /// Collects the Source value of each field whose Get succeeds, and succeeds if at least one
        /// value came back. Example: three fields where the second fails give a two-item array and
        /// success true.
        /// </summary>
        private object[] Source_Read(object[] args, ref bool success, ref object[] output)
        {
            List<object> result = new List<object>();
            foreach (var field in Fields)
            {
                var val = field.Source.Get(out success);
                if(success)
                    result.Add(val);
            }
            output = null;
            success = result.Count > 0;
            return result.ToArray();
        }
        private void Source_Write(object[] arr, object[] args, ref object[] output)
        {

        }

        public bool Folded
        {
            get => _Folded;
            set
            {
                var o = _Folded;
                var n = value;
                if (o != n)
                {
                    _Folded = n;
                    // _Folded is already updated here; only the UI change is marshalled to the
                    // control's thread through the blocking Invoke.
                    if (!InvokeRequired)
                    {
                        OnFoldedChanged(o, n);
                    }
                    else
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            OnFoldedChanged(o, n);
                        }));
                    }
                }
            }
        }
        protected virtual void OnFoldedChanged(bool o, bool n)
        {
            if (!n)
            {
                FoldButton.Text = "-";
                Panel.Visible = true;
            }
            else
            {
                FoldButton.Text = "+";
                Panel.Visible = false;
            }
            Repos();
        }

        #endregion
        #region Events
        private void FoldButton_OnClick(object sender, EventArgs e)
        {
            Folded = !Folded;
        }

        /// <summary>
        /// Keeps the group's height equal to the panel's bottom, or the header's bottom while the
        /// panel is hidden, whenever the panel resizes or is shown or hidden.
        /// </summary>
        private void Size_Refresh(object sender, EventArgs e)
        {
            var h = Panel.Visible ? Panel.Bottom : Header.Bottom;
            if (Height != h)
            {
                Height = h;
            }
        }
        #endregion

        public override void AcceptChanges()
        {
            Source.AcceptChanges();
            foreach (var field in Fields)
            {
                field.AcceptChanges();
            }
        }

        public FieldControlGrp()
        {
            ReadFunc = Source_Read;

            #region Components
            Header = new FieldControlLabel();
            Controls.Add(Header);

            Panel = new FieldsPanel
            {
                AutoSize = true,
                AutoScroll = false
            };
            Controls.Add(Panel);

            FoldButton = new CustomButton
            {
                Size = new Size(20, 20),
                Appearance =
                {
                    BorderColorBlocked = SystemColors.ActiveBorder,
                    BorderColorIdle = SystemColors.ActiveBorder,
                    Rotation = 0,
                    Smoothing = 1f,
                    Shape = Shapes.Semicircle,
                },
                TextAlign = ContentAlignment.MiddleCenter,
                State = CustomButton.States.Idle,
            };
            FoldButton.Click += FoldButton_OnClick;
            Controls.Add(FoldButton);
            #endregion


            #region Events
            Fields.Changed += RefreshHighlights_OnFieldsChanged;

            Panel.SizeChanged += Size_Refresh;
            Panel.VisibleChanged += Size_Refresh;

            FoldButton.VisibleChanged += Repos;

            Fields.Changed += Visible_OnFieldsChanged;
            #endregion

            #region Precalcs
            Folded = false;
            #endregion
        }

        public override object[] Read(out bool result, out object[] output)
        {
            object[] res = null;
            result = false;
            output = null;

            res = Panel.Read(out result);
            var arg = Readed_LastArgs.New;
            OnRead(arg, res, result);
            return res;
        }
        public override void Write()
        {
            Panel.Write();
        }
        public override object[] GetValue()
        {
            return null;
        }
        public override void SetValue(object[] v)
        {
            
        }

        internal override void RefreshHighlights(bool isValid, bool isChanged)
        {
            Header.RefreshHighlights(isValid, isChanged);
        }
        private void RefreshHighlights_OnFieldsChanged(object sender, ObservableArgs<int, IFieldControl> e)
        {
            if (e.Old != null)
            {
                e.Old.Writing -= RefreshHighlights;
            }
            if (e.New != null)
            {
                e.New.Writing += RefreshHighlights;
            }
            RefreshHighlights();
        }

        protected override void OnRepos()
        {
            // The header element loses 23 px (the 20 px button plus a 3 px gap) when the button
            // appears and gets them back when it hides.
            if (FoldButton_PrevVisible != FoldButton.Visible)
            {
                FoldButton_PrevVisible = FoldButton.Visible;
                if(FoldButton.Visible)
                    Header.Element.Width -= 23;
                else
                    Header.Element.Width += 23;
            }


            // Example: Width 300 with the 20 px button gives a 277 px header and puts the button
            // at Left 277.
            int wdH = FoldButton.Visible ? Width - FoldButton.Width - 3 : Width;
            // When the width is unchanged, Repos is called directly so the header still lays
            // itself out.
            if (Header.Width != wdH) Header.Width = wdH; else Header.Repos();
            Header.Left = 0;
            Header.Top = (Header.Size.Height - Header.Height) / 2;

            FoldButton.Left = Width - FoldButton.Width - 3;
            FoldButton.Top = (Header.Height - FoldButton.Height) / 2;

            // The panel spans the client width directly under the header.
            if (Panel.Width != ClientSize.Width) Panel.Width = ClientSize.Width; else Panel.Repos();
            Panel.Left = Header.Left;
            Panel.Top = Header.Bottom;

            if (!Panel.Visible)
            {
                Height = Header.Bottom;
            }
            else
            {
                Height = Math.Max(Header.Bottom, Panel.Bottom);
            }
        }

        public override void MarkEnabled(bool v)
        {
            base.MarkEnabled(v);
            // The flag is applied to the group first, then to each field.
            foreach (var field in Panel.Fields)
            {
                field.MarkEnabled(v);
            }
        }
        public override void MarkReadonly(bool v)
        {
            base.MarkReadonly(v);
            foreach (var field in Fields)
            {
                field.MarkReadonly(v);
            }
        }

        private void Visible_OnFieldsChanged(object sender, ObservableArgs<int, IFieldControl> e)
        {
            if (e.Old != null)
                e.Old.HiddenChanged -= Visible_OnFieldVisibleChanged;
            if (e.New != null)
                e.New.HiddenChanged += Visible_OnFieldVisibleChanged;
            // Recomputes at once so adding a hidden field or removing the last visible one updates
            // the group.
            Visible_OnFieldVisibleChanged(sender, e);
        }
        private void Visible_OnFieldVisibleChanged(object sender, EventArgs e)
        {
            // The loop stops at the first field that is not hidden. Empty Fields leaves visible
            // false, so an empty group hides itself.
            var visible = false;
            foreach (var field in Fields)
            {
                visible = !field.Hidden;
                if (visible)
                    break;
            }
            if (visible != Visible_Prev)
            {
                Hide(!visible);
                Visible_Prev = visible;
            }
        }
    }
}
