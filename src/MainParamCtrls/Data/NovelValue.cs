namespace LanbeFen.MainParamCtrls.Data
{
    /// <summary>
    /// One selectable item. ToString returns Name, so a combo box bound without a display path
    /// shows Name.
    /// </summary>
    public class NovelValue
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string Descriptions { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Returns null when Name was never set, which shows as blank text in a list.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
