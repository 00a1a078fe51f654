/*
 * Finds offsets in a received byte buffer. GetStartPosition returns the index just past the first
 * '.' that follows a '?'. GetDataPosition starts from that offset and returns the index just past
 * the next ':'. Both return 0 for a null or empty buffer or when no marker is found, so 0 means
 * "not found".
 */
namespace Cl5kJr
{
	class RecvHandler
	{
        public static int GetStartPosition(byte[] btRecvData, int nRecvSize)
        {
            int nStart = 0;

            if (btRecvData == null || nRecvSize < 1)
            {
                return nStart;
            }

            

            // A '?' with no later '.' leaves nStart at 0, and the scan goes on to the next '?'.
            // For "?a.b:c" the '?' is at 0 and the '.' at 2, so the result is 3.
            for (int nCnt = 0; nCnt < nRecvSize; nCnt++)
            {                
                if (btRecvData[nCnt] == 0x3f)       // '?'
                {
                    for(int nCnt2=nCnt+1; nCnt2<nRecvSize ; nCnt2++)
                    {
                        if(btRecvData[nCnt2] == 0x2e)    // '.'
                        {
                            nStart = nCnt2 + 1;
                            break;
                        }
                    }

                    if(nStart > 0)
                    {
                        break;
                    }
                }
            }

            return nStart;
        }



        public static int GetDataPosition(byte[] btRecvData, int nRecvSize)
        {
            int nDist = 0;

            if (btRecvData == null || nRecvSize < 1)
            {
                return nDist;
            }


            int nStart = GetStartPosition(btRecvData, nRecvSize);

            // A missing marker yields 0 rather than a negative value, so the ':' search then
            // starts from the beginning of the buffer. For "?a.b:c" the search starts at 3 and
            // finds ':' at 4, giving 5.
            if(nStart<0 || nStart>nRecvSize)
            {
                return nDist;
            }

            for (int nCnt = nStart; nCnt < nRecvSize; nCnt++)
            {
                if (btRecvData[nCnt] == 0x3a) // ':'
                {
                    nDist = nCnt + 1;
                    break;
                }
            }

            return nDist;
        }

        
    }
}
