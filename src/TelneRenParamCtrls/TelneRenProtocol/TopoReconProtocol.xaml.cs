using System.Windows.Controls;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// TopoReconProtocol.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class TopoReconProtocol : UserControl, ITelneRenReconProtocol
    {
        #region 常量成员
        #endregion

        #region 变量成员

        #endregion

        #region 属性成员

        /// <summary>
        /// 获取或设置覆盖数据源
        /// </summary>
        public NovelCTReconDataBase ReconDataSource { get; set; }
        #endregion

        public TopoReconProtocol()
        {
            InitializeComponent();
        }

        #region 私有Funcs
        #endregion

        #region 事件触发
        #endregion

        #region 实现接口

        /// <summary>
        /// Nothing to read: every field is bound to the data source.
        /// </summary>
        public void GetDataSource()
        {
        }

        #endregion

        #region 重载函数
        #endregion
    }
}
