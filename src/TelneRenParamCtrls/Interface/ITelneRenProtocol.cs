using LanbeFen.NovelCTParamCtrls.DataBase;

namespace LanbeFen.TelneRenParamCtrls.Interface
{
    /// <summary>
    /// A scan sub-panel: it is handed the scan data it shows and reads it in GetDataSource.
    /// </summary>
    public interface ITelneRenClusterProtocol
    {
        NovelCTClusterDataBase ClusterDataSource { get; set; }

        void GetDataSource();
    }

    /// <summary>
    /// A recon sub-panel: it is handed the recon data it shows and reads it in GetDataSource.
    /// </summary>
    public interface ITelneRenReconProtocol
    {
        NovelCTReconDataBase ReconDataSource { get; set; }

        void GetDataSource();
    }
}
