/*
 * Shows the device's FPA screen pages as text in a label. A read starts from the button or from a
 * one-second timer that runs while the checkbox is ticked. When the connection is good, a read
 * script runs and, if it succeeds, Device.FPAScreenPages is copied into Pages; otherwise the pages
 * the device already holds are copied at once. Setting Pages raises PropertyChanged, whose handler
 * redraws the label on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using CommClassLib.Scripts;
using CommClassLib.RequestManager;
using CommClassLib.Device;
using CommClassLib.Containers;
using CommClassLib.Utils;
using System.Threading;
using System.Drawing.Imaging;

namespace PelleLin
{
    public partial class FPAinfoForm : Form
    {
        /// <summary>
        /// Shared singletons; the form only reads and drives their state and owns none of it.
        /// </summary>
        private static ScriptMachine ScriptMachine = ScriptMachine.Instance;
        private static Device_t Device = Device_t.Instance;
        private static RequestManager_t RequestManager = RequestManager_t.Instance;

        private delegate void DoRefresh();

        private List<string> _Pages;
        private System.Windows.Forms.Timer Source_Timer;

        public FPAinfoForm()
        {
            InitializeComponent();
            Source_Timer = new System.Windows.Forms.Timer();
            Source_Timer.Interval = 1000;
            Source_Timer.Tick += new EventHandler(Source_Timer_Tick);
            // PropertyChanged has no subscriber yet, so this assignment draws nothing; the
            // explicit Refresh() below paints the first text.
            Pages = Device.FPAScreenPages;
            this.PropertyChanged += new EventHandler(this.Refresh);
            panelScreen.VerticalScroll.Visible = true;
            Refresh();
        }

        public event EventHandler PropertyChanged;
        protected void OnPropertyChanged()
        {
            EventArgs e = new EventArgs();
            PropertyChanged?.Invoke(this, e);
        }


        private void FPAScreenRead(object sender, EventArgs e)
        {
            FPAScreenRead();
        }
        /// <summary>
        /// Only a Good connection starts a script; in any other state no request is made and the
        /// already held pages are shown again.
        /// </summary>
        private void FPAScreenRead()
        {
            if (RequestManager.Connection == t_ConnectionStat.Good)//запрещается выполнение скрипта если линия занята другим скриптом
            {
                ScriptMachine.Execute(CommScripts.ReadFPAScreen());
                ScriptMachine.Stack[0].Finished += FPAScreenRefresh;
            }
            else
                Pages = Device.FPAScreenPages;
        }
        private void FPAScreenRefresh(object sender, ScriptResultArgs res)
        {
            // A failed script leaves Pages untouched, so the label keeps its last text.
            if (res.Success)
                Pages = Device.FPAScreenPages;
        }

        /// <summary>
        /// The setter raises PropertyChanged even when the same list is assigned again, so every
        /// read redraws.
        /// </summary>
        public List<string> Pages { get { return _Pages; } set { _Pages = value; OnPropertyChanged(); } }

        private void Source_Timer_Tick(object sender, EventArgs e)
        {
            FPAScreenRead();
        }

        protected void Refresh(object obj, EventArgs e)
        {
            // Invoke blocks the caller until Refresh() has run on the thread that owns the form.
            if (this.InvokeRequired)
                this.Invoke(new DoRefresh(Refresh));
            else
                Refresh();
        }
        public override void Refresh()
        {
            lblScreen.Text = "";
            // Each page is followed by a blank line: pages "A" and "B" give "A\n\nB\n\n". An empty
            // list leaves the label empty.
            for (int i = 0; i < Pages.Count; i++)
                lblScreen.Text += Pages[i] + "\n\n";
            base.Refresh();
        }

        private void cbAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (cbAutoUpdate.Checked)
                Source_Timer.Start();
            else
                Source_Timer.Stop();
        }

        private void FPAinfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unchecking raises CheckedChanged, which also stops the timer, so no tick can start a
            // read after the form closes.
            cbAutoUpdate.Checked = false;
            Source_Timer.Stop();
            button1.Enabled = true;
        }

    }
}
