namespace Zaldetor
{
    /// <summary>
    /// 패킷 BCC 계산. Both take the buffer, the first byte and the number of bytes covered.
    /// </summary>
    public static class CHECKSUM
    {
        /// <summary>
        /// Exclusive-or of the nCount bytes from nStart (CL5000 ASCII frames).
        /// </summary>
        public static byte GetBcc(byte[] arrBuffer, int nStart, int nCount)
        {
            byte btBcc = 0;
            for (int i = nStart; i < nStart + nCount && i < arrBuffer.Length; i++)
                btBcc ^= arrBuffer[i];
            return btBcc;
        }

        /// <summary>
        /// Sum, modulo 256, of the nCount bytes from nStart (CL5000J binary frames).
        /// </summary>
        public static byte GetBccSum(byte[] arrBuffer, int nStart, int nCount)
        {
            byte btBcc = 0;
            for (int i = nStart; i < nStart + nCount && i < arrBuffer.Length; i++)
                btBcc += arrBuffer[i];
            return btBcc;
        }
    }
}
