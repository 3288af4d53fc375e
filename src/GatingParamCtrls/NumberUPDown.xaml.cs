using System;
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.GatingParamCtrls
{
    /// <summary>
    /// 数字输入框: a number typed in or stepped by one with the up and down buttons.
    /// </summary>
    public partial class NumberUPDown : UserControl
    {
        private double numTextValue;

        /// <summary>
        /// Called with the new number when the user changes it; not when code sets NumTextValue.
        /// </summary>
        public Action<double> ChangeValue;

        public NumberUPDown()
        {
            InitializeComponent();
            txtNum.Text = numTextValue.ToString();
        }

        public double NumTextValue
        {
            get { return numTextValue; }
            set
            {
                numTextValue = value;
                txtNum.Text = value.ToString();
            }
        }

        public double Value
        {
            get { return NumTextValue; }
        }

        private void UserChanged(double value)
        {
            NumTextValue = value;
            if (ChangeValue != null)
            {
                ChangeValue(value);
            }
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            UserChanged(numTextValue + 1);
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            UserChanged(numTextValue - 1);
        }

        private void TxtNum_LostFocus(object sender, RoutedEventArgs e)
        {
            double value;
            if (double.TryParse(txtNum.Text, out value))
            {
                UserChanged(value);
            }
            else
            {
                txtNum.Text = numTextValue.ToString();
            }
        }
    }
}
