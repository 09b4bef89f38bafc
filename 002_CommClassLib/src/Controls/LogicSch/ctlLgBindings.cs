/*
 * Shows one bindings set as two side-by-side tables. Setting Source raises SourceChanged, and the
 * handler hooked in the constructor passes Source.In to the input table and Source.Out to the
 * output table, or null to both when Source is null. Refill redraws both tables from whatever
 * lists they currently hold, so it is the call to use after the lists' contents change without a
 * new Source being assigned.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;

using CommClassLib.Utils;
using CommClassLib.Device;

namespace CommClassLib.Controls.LogicSch
{
    /// <summary> Контроллер табицы основного набора задних соединений
    /// </summary>
    public partial class ctlLgBindings : UserControl
    {
        LgBindings _Source;
        /// <summary> Таблица задних соединений
        /// </summary>
        public LgBindings Source
        {
            set
            {
                var o = _Source;
                var n = value;
                // Reference comparison: assigning the same instance again raises no event and does
                // not push its lists to the child tables again.
                if (o != n)
                {
                    _Source = value;
                    OnSourceChanged(o, n);
                }
            }
            get
            {
                return _Source;
            }
        }
        public event ChangedEventHandler<LgBindings> SourceChanged;
        protected void OnSourceChanged(LgBindings o, LgBindings n)
        {
            var e = new ChangedEventArgs<LgBindings>(o, n);
            if (SourceChanged != null)
            {
                SourceChanged(this, e);
            }
        }


        /// <summary> Обновить(перезапись) всех таблиц
        /// </summary>
        public void Refill()
        {
            ctlLgRouterInTable.Refill();
            ctlLgRouterOutTable.Refill();
        }

        public ctlLgBindings()
        {
            InitializeComponent();

            // Because _Source starts null and the designer never assigns it, the child tables stay
            // empty until Source is first set to a non-null value.
            SourceChanged += ctlLgRouter_SourceChanged;
        }
        private void ctlLgRouter_SourceChanged(object sender, ChangedEventArgs<LgBindings> e)
        {
            if (Source != null)
            {
                ctlLgRouterInTable.Source = Source.In;
                ctlLgRouterOutTable.Source = Source.Out;
            }
            else
            {
                ctlLgRouterInTable.Source = null;
                ctlLgRouterOutTable.Source = null;
            }
        }
    }
}
