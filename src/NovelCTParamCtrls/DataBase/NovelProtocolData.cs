namespace LanbeFen.NovelCTParamCtrls.DataBase
{
    /// <summary>
    /// The scout (TOPO) scan settings the panel shows and GetTOPOParams reads.
    /// </summary>
    public class NovelTopoProtocolData : NovelCTClusterDataBase
    {
    }

    /// <summary>
    /// The scout (TOPO) recon settings the panel shows and GetTOPOParams reads.
    /// </summary>
    public class NovelTopoReconProtoData : NovelCTReconDataBase
    {
    }

    /// <summary>
    /// The axial scan settings the panel shows and GetAxialParams reads.
    /// </summary>
    public class NovelAxialProtocolData : NovelCTClusterDataBase
    {
    }

    /// <summary>
    /// The axial recon settings the panel shows and GetAxialParams reads.
    /// </summary>
    public class NovelAxialReconProtoData : NovelCTReconDataBase
    {
    }

    /// <summary>
    /// The helical scan settings the panel shows and GetHelicalParams reads.
    /// </summary>
    public class NovelHelicalProtocolData : NovelCTClusterDataBase
    {
    }

    /// <summary>
    /// The helical recon settings the panel shows and GetHelicalParams reads.
    /// </summary>
    public class NovelHelicalReconProtoData : NovelCTReconDataBase
    {
    }
}
