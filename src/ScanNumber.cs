namespace LanbeFen
{
    /// <summary>
    /// One choice of a combo box: its number, the code it stands for and the text shown.
    /// </summary>
    public class ScanNumber
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Desc { get; set; }
    }
}
