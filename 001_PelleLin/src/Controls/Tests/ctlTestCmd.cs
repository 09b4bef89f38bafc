/*
 * Command panel whose whole layout, including a nested module view, comes from
 * InitializeComponent.
 */
using System.Windows.Forms;

namespace PelleLin.Controls.Tests
{
    public partial class ctlTestCmd : UserControl
    {
        
        
        public ctlTestCmd()
        {
            InitializeComponent();


        }


    }
}
