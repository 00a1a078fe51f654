namespace EvleTro
{
    /// <summary>
    /// What an EvleTroClient needs to know about its 8000 scale: where it is, the model and version,
    /// how many records go in one request, and the decimal places the JSON values are written with.
    /// </summary>
    public class HTTPScaleInfo
    {
        public string strIP;
        public int nPort;
        public int nModel;
        public string strVer;
        public int sendCount;
        public int nPriceDecimal;
        public int nWeightDecimal;
        public int nPercentDecimal;
        public int nNutriDecimal;
    }
}
