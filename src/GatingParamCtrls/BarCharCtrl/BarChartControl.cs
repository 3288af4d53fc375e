using System.Windows.Controls;

namespace LanbeFen.GatingParamCtrls.BarCharCtrl
{
    /// <summary>
    /// 心跳信息柱状图; the host fills it.
    /// </summary>
    public class BarChartControl : UserControl
    {
    }
}
