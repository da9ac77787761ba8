namespace dynaROCK_MiniRemote
{
    /// <summary>
    /// Header fields of a measurement series as READ_CR_GROUP answers them.
    /// </summary>
    public struct GroupHeader
    {
        public short DataCount;
        public string Probetype;
        public string Material;
        public string UpperLimit;
        public string LowerLimit;
        public string Norm;
        public string Scale;
    }
}
