using Zaldetor;
using Zaldetor.Ethernet;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Zaldetor.Serial;
using System;

namespace Cl5kJr
{
  internal class Ingredient
  {
    private const int m_nSizeOfByte = 1;
    private const int m_nSizeOfUInt16 = 2;
    private const int m_nSizeOfUInt32 = 4;
    private int UserLevel;

    public Ingredient(int nUserLevel)
    {
      this.UserLevel = nUserLevel;
    }

    public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = (byte[]) null;
      int nWorkType;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nWorkType = (scaleConnect as Client).WorkType;
          break;
        case 2:
          nWorkType = (scaleConnect as Port).WorkType;
          break;
        default:
          nWorkType = 0;
          break;
      }
      switch (nWorkType)
      {
        case 1000:
          btBuffer = this.Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case 2002:
          this.SetNextUploadNo(scaleConnect, ref sendData);
          btBuffer = this.Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case 5000:
          btBuffer = this.Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
          break;
      }
      return btBuffer;
    }

    public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData recvData = (IData) null;
      int nWorkType;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nWorkType = (scaleConnect as Client).WorkType;
          break;
        case 2:
          nWorkType = (scaleConnect as Port).WorkType;
          break;
        default:
          nWorkType = 0;
          break;
      }
      switch (nWorkType)
      {
        case 1000:
          recvData = this.Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
        case 2002:
          recvData = this.Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          nCommState = this.ChangeStateForUploadAll(nCommState);
          break;
        case 5000:
          recvData = this.Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
      }
      return recvData;
    }

    private void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
    {
      int nCount;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nCount = (scaleConnect as Client).CountOnMultiSend;
          break;
        case 2:
          nCount = (scaleConnect as Port).CountOnMultiSend;
          break;
        default:
          nCount = 0;
          break;
      }
      (sendData as Zaldetor.Scale.Data.Structure.Ingredient).nNo = (ushort) (nCount + 1);
    }

    private int ChangeStateForUploadAll(int nCommState)
    {
      int nRet = nCommState;
      switch (nCommState)
      {
        case -99:
          nCommState = nRet = 1;
          break;
        case 1:
          nCommState = nRet = -101;
          break;
      }
      return nCommState;
    }

    public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = (byte[]) null;
      byte[] btName = (byte[]) null;
      byte[] btExtra = new byte[4096];
      int nReserved = 0;
      int nStxIdx = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      uint nNo = ingredient.nNo;
      if (ingredient.nNo < 1U)
      {
        nResult = -1003;
        return btBuffer;
      }
      Buffer.BlockCopy((Array) BitConverter.GetBytes('W'), 0, (Array) btExtra, nStxIdx, 1);
      int nStx2Idx = nStxIdx + 1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('M'), 0, (Array) btExtra, nStx2Idx, 1);
      int nReservedIdx = nStx2Idx + 1;
      int nReservedSize = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nReserved), 0, (Array) btExtra, nReservedIdx, nReservedSize);
      int nSelIdx = nReservedIdx + nReservedSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(','), 0, (Array) btExtra, nSelIdx, 1);
      int nPackLenIdx = nSelIdx + 1;
      ushort nPackLen = 404;
      int nPackLenSize = 2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nPackLen), 0, (Array) btExtra, nPackLenIdx, nPackLenSize);
      int nSep1Idx = nPackLenIdx + nPackLenSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) btExtra, nSep1Idx, 1);
      int nNoIdx = nSep1Idx + 1;
      int nNoSize = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nNo), 0, (Array) btExtra, nNoIdx, nNoSize);
      int nNameIdx = nNoIdx + nNoSize;
      int nNameSize = 400;
      if (!string.IsNullOrEmpty(ingredient.strName))
      {
        btName = Language.GetBufferAsCodePage(ingredient.strName, nLanguage);
        if (btName.Length >= nNameSize)
        {
          btName[399] = (byte) 0;
          Buffer.BlockCopy((Array) btName, 0, (Array) btExtra, nNameIdx, nNameSize);
        }
        else
          Buffer.BlockCopy((Array) btName, 0, (Array) btExtra, nNameIdx, btName.Length);
      }
      int nSep2Idx = nNameIdx + nNameSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) btExtra, nSep2Idx, 1);
      int nChksumIdx = nSep2Idx + 1;
      int nCheckIdx = nChksumIdx;
      btExtra[nChksumIdx] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx);
      int nEndIdx = nChksumIdx + 1;
      btExtra[nEndIdx] = (byte) 13;
      int nTotSize = nEndIdx + 1;
      if (btBuffer == null)
        btBuffer = new byte[nTotSize];
      Buffer.BlockCopy((Array) btExtra, 0, (Array) btBuffer, 0, nTotSize);
      nResult = 1;
      return btBuffer;
    }

    public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = (byte[]) null;
      byte[] btExtra = new byte[4096];
      int nStxIdx = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('R'), 0, (Array) btExtra, nStxIdx, 1);
      int nStx2Idx = nStxIdx + 1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('M'), 0, (Array) btExtra, nStx2Idx, 1);
      int nReservedIdx = nStx2Idx + 1;
      uint nReserved = 0;
      int nReservedSize = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nReserved), 0, (Array) btExtra, nReservedIdx, nReservedSize);
      int nSelIdx = nReservedIdx + nReservedSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(','), 0, (Array) btExtra, nSelIdx, 1);
      int nPackLenIdx = nSelIdx + 1;
      ushort nPackLen = 4;
      int nPackLenSize = 2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nPackLen), 0, (Array) btExtra, nPackLenIdx, nPackLenSize);
      int nSep1Idx = nPackLenIdx + nPackLenSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) btExtra, nSep1Idx, 1);
      int nNoIdx = nSep1Idx + 1;
      uint nNo = ingredient.nNo;
      int nNoSize = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nNo), 0, (Array) btExtra, nNoIdx, nNoSize);
      int nSep2Idx = nNoIdx + nNoSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) btExtra, nSep2Idx, 1);
      int nChksumIdx = nSep2Idx + 1;
      int nCheckIdx = nChksumIdx;
      btExtra[nChksumIdx] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx - 2);
      int nEndIdx = nChksumIdx + 1;
      btExtra[nEndIdx] = (byte) 13;
      int nTotSize = nEndIdx + 1;
      if (btBuffer == null)
        btBuffer = new byte[nTotSize];
      Buffer.BlockCopy((Array) btExtra, 0, (Array) btBuffer, 0, nTotSize);
      if (btBuffer.Length > 0)
        nResult = 1;
      else
        nResult = 0;
      return btBuffer;
    }

    public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = (byte[]) null;
      byte[] btExtra = new byte[4096];
      int nStxIdx = 0;
      int nSize = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      if (ingredient.nNo < 1U)
      {
        nResult = -1003;
        return btBuffer;
      }
      uint nNo = ingredient.nNo;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('W'), 0, (Array) btExtra, nStxIdx, 1);
      int nStx2Idx = nStxIdx + 1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('M'), 0, (Array) btExtra, nStx2Idx, 1);
      int nReservedIdx = nStx2Idx + 1;
      int nReserved = 0;
      int nReservedSize = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nReserved), 0, (Array) btExtra, nReservedIdx, nReservedSize);
      int nSelIdx = nReservedIdx + nReservedSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(','), 0, (Array) btExtra, nSelIdx, 1);
      int nPackLenIdx = nSelIdx + 1;
      ushort nPackLen = 4;
      int nPackLenSize = 2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nPackLen), 0, (Array) btExtra, nPackLenIdx, nPackLenSize);
      int nSep1Idx = nPackLenIdx + nPackLenSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) btExtra, nSep1Idx, 1);
      int nNoIdx = nSep1Idx + 1;
      nSize = 4;
      int nNoSize = nSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nNo), 0, (Array) btExtra, nNoIdx, nNoSize);
      int nSep2Idx = nNoIdx + nSize;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) btExtra, nSep2Idx, 1);
      int nChksumIdx = nSep2Idx + 1;
      nSize = nChksumIdx;
      btExtra[nChksumIdx] = CHECKSUM.GetBccSum(btExtra, 2, nSize);
      int nEndIdx = nChksumIdx + 1;
      btExtra[nEndIdx] = (byte) 13;
      int nTotSize = nEndIdx + 1;
      if (btBuffer == null)
        btBuffer = new byte[nTotSize];
      Buffer.BlockCopy((Array) btExtra, 0, (Array) btBuffer, 0, nTotSize);
      nResult = 1;
      return btBuffer;
    }

    public IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = new Zaldetor.Scale.Data.Structure.Ingredient();
      if (btNowBuffer == null || nNowSize == 0)
      {
        nCommState = -97;
        ingredient.nNo = 0U;
        return (IData) ingredient;
      }
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
      {
        return (IData) ingredient;
      }
      byte[] btBuffer = (byte[]) null;
      int nRecvCurSize = 0;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case 2:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if ((int) btBuffer[0] == 71 && (int) btBuffer[1] == 77)
      {
        byte bccSum = CHECKSUM.GetBccSum(btBuffer, 2, nRecvCurSize - 4);
        if (((int) btBuffer[nRecvCurSize - 2] & (int) byte.MaxValue) == (int) bccSum)
        {
          nCommState = 1;
          ingredient.nNo = 1U;
        }
        else
        {
          nCommState = -254;
          ingredient.nNo = 0U;
          nResult = 1;
        }
      }
      else
      {
        ushort nPackLen;
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        int nReplyCode;
        if ((int) nPackLen == 5)
        {
          nReplyCode = (int) btBuffer[14];
        }
        else
        {
          nReplyCode = -84;
        }
        int nErrCode = nReplyCode;
        switch (nErrCode)
        {
          case 153:
            nCommState = -89;
            break;
          case 149:
            nCommState = -95;
            break;
          default:
            nCommState = nErrCode == 254 ? -254 : nErrCode;
            break;
        }
        ingredient.nNo = 0U;
        nResult = 1;
      }
      return (IData) ingredient;
    }

    public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData recvData = (IData) null;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) null;
      byte[] btName = (byte[]) null;
      int nSize = 0;
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
        return (IData) ingredient;
      byte[] btBuffer = (byte[]) null;
      int nRecvCurSize;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          recvData = (scaleConnect as Client).BackupSendData.arrData[0];
          break;
        case 2:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          recvData = (scaleConnect as Port).BackupSendData.arrData[0];
          break;
        default:
          nRecvCurSize = 0;
          break;
      }
      ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) recvData;
      if ((int) btBuffer[0] == 87)
      {
        byte bccSum = CHECKSUM.GetBccSum(btBuffer, 2, nRecvCurSize - 4);
        if (((int) btBuffer[nRecvCurSize - 2] & (int) byte.MaxValue) == (int) bccSum)
        {
          nCommState = 1;
          if ((int) btBuffer[1] == 77)
          {
            uint nRecvNo = BitConverter.ToUInt32(btBuffer, 10);
            ingredient.nNo = Convert.ToUInt16(nRecvNo);
            nSize = 400;
            int nNameIdx = 14;
            btName = new byte[400];
            Array.Copy((Array) btBuffer, nNameIdx, (Array) btName, 0, nSize);
            ingredient.strName = Language.GetUnicodStringOfBuffer(btName, nLanguage, -1).Trim(new char[1]);
            if ((int) ingredient.nNo == 0)
              nCommState = -99;
            else if ((int) ingredient.nNo == (int) ushort.MaxValue)
              nCommState = -95;
          }
        }
        else
        {
          nCommState = -254;
          nResult = 1;
        }
      }
      else
      {
        ushort nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        nCommState = (int) nPackLen == 5 ? -((int) btBuffer[14]) : -84;
        ingredient.nNo = 0U;
        nResult = 1;
      }
      return (IData) ingredient;
    }

    public IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = new Zaldetor.Scale.Data.Structure.Ingredient();
      if (btNowBuffer == null || nNowSize == 0)
      {
        nCommState = -97;
        ingredient.nNo = 0U;
        return (IData) ingredient;
      }
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
      {
        return (IData) ingredient;
      }
      byte[] btBuffer = (byte[]) null;
      int nRecvCurSize = 0;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case 2:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if ((int) btBuffer[0] == 71 && (int) btBuffer[1] == 77)
      {
        byte bccSum = CHECKSUM.GetBccSum(btBuffer, 2, nRecvCurSize - 4);
        if (((int) btBuffer[nRecvCurSize - 2] & (int) byte.MaxValue) == (int) bccSum)
        {
          nCommState = 1;
          ingredient.nNo = 1U;
        }
        else
        {
          nCommState = -254;
          ingredient.nNo = 0U;
          nResult = 1;
        }
      }
      else
      {
        ushort nPackLen;
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        int nReplyCode;
        if ((int) nPackLen == 5)
        {
          nReplyCode = (int) btBuffer[14];
        }
        else
        {
          nReplyCode = -84;
        }
        int nErrCode = nReplyCode;
        switch (nErrCode)
        {
          case 153:
            nCommState = -89;
            break;
          case 149:
            nCommState = -95;
            break;
          default:
            nCommState = nErrCode == 254 ? -254 : nErrCode;
            break;
        }
        ingredient.nNo = 0U;
        nResult = 1;
      }
      return (IData) ingredient;
    }

    private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
    {
      int nRet = 8;
      int nRecvCurSize = 0;
      int EndOfRecv = 0;
      int nWorkType = 0;
      byte[] btBuffer = (byte[]) null;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          EndOfRecv = (scaleConnect as Client).m_nRecvExpectSize;
          nWorkType = (scaleConnect as Client).WorkType;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case 2:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          EndOfRecv = (scaleConnect as Port).m_nRecvExpectSize;
          nWorkType = (scaleConnect as Port).WorkType;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if (nRecvSize > 0 && (btRecvBuffer == null || btBuffer == null || nRecvSize > btRecvBuffer.Length || nRecvCurSize < 0 || nRecvSize > btBuffer.Length - nRecvCurSize))
      {
        switch (scaleConnect.GetKind())
        {
          case 1:
            Array.Clear((Array) btBuffer, 0, btBuffer.Length);
            (scaleConnect as Client).m_nRecvCurSize = 0;
            (scaleConnect as Client).m_nRecvExpectSize = 0;
            break;
          case 2:
            Array.Clear((Array) btBuffer, 0, btBuffer.Length);
            (scaleConnect as Port).m_nRecvCurSize = 0;
            (scaleConnect as Port).m_nRecvExpectSize = 0;
            break;
        }
        return 0;
      }
      if (nRecvCurSize > 0 && nRecvSize > 0)
      {
        Array.Copy((Array) btRecvBuffer, 0, (Array) btBuffer, nRecvCurSize, nRecvSize);
        nRecvCurSize += nRecvSize;
      }
      else if (nRecvSize > 0)
      {
        Array.Clear((Array) btBuffer, 0, btBuffer.Length);
        Array.Copy((Array) btRecvBuffer, 0, (Array) btBuffer, 0, nRecvSize);
        nRecvCurSize = nRecvSize;
      }
      else
        return nRet;
      switch (scaleConnect.GetKind())
      {
        case 1:
          (scaleConnect as Client).m_nRecvCurSize = nRecvCurSize;
          break;
        case 2:
          (scaleConnect as Port).m_nRecvCurSize = nRecvCurSize;
          break;
      }
      if (EndOfRecv == 0 && nRecvCurSize > 10)
      {
        if (nWorkType == 2000 || nWorkType == 2001 || nWorkType == 2002)
        {
          if ((int) btBuffer[0] != 87 && (int) btBuffer[0] != 78)
          {
            switch (scaleConnect.GetKind())
            {
              case 1:
                Array.Clear((Array) btBuffer, 0, btBuffer.Length);
                (scaleConnect as Client).m_nRecvCurSize = 0;
                (scaleConnect as Client).m_nRecvExpectSize = 0;
                break;
              case 2:
                Array.Clear((Array) btBuffer, 0, btBuffer.Length);
                (scaleConnect as Port).m_nRecvCurSize = 0;
                (scaleConnect as Port).m_nRecvExpectSize = 0;
                break;
            }
            return 0;
          }
        }
        else if ((int) btBuffer[0] != 71 && (int) btBuffer[0] != 78)
        {
          switch (scaleConnect.GetKind())
          {
            case 1:
              Array.Clear((Array) btBuffer, 0, btBuffer.Length);
              (scaleConnect as Client).m_nRecvCurSize = 0;
              (scaleConnect as Client).m_nRecvExpectSize = 0;
              break;
            case 2:
              Array.Clear((Array) btBuffer, 0, btBuffer.Length);
              (scaleConnect as Port).m_nRecvCurSize = 0;
              (scaleConnect as Port).m_nRecvExpectSize = 0;
              break;
          }
          return 0;
        }
        int nOffset = 3;
        ushort nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        if ((nWorkType == 2000 || nWorkType == 2001 || nWorkType == 2002) && (int) btBuffer[0] == 82 && (int) btBuffer[1] == 77)
        {
          ushort nUploadPackLen = nPackLen;
          EndOfRecv = (int) nUploadPackLen <= 404 ? nRecvCurSize : (int) (ushort) 404;
        }
        else
        {
          EndOfRecv = (int) nPackLen + 10 + nOffset;
        }
        switch (scaleConnect.GetKind())
        {
          case 1:
            (scaleConnect as Client).m_nRecvExpectSize = EndOfRecv;
            break;
          case 2:
            (scaleConnect as Port).m_nRecvExpectSize = EndOfRecv;
            break;
        }
      }
      if (nRecvCurSize >= EndOfRecv && EndOfRecv > 0)
        nRet = 1;
      return nRet;
    }
  }
}
