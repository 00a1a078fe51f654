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
      byte[] numArray = (byte[]) null;
      int num;
      switch (scaleConnect.GetKind())
      {
        case 1:
          num = (scaleConnect as Client).WorkType;
          break;
        case 2:
          num = (scaleConnect as Port).WorkType;
          break;
        default:
          num = 0;
          break;
      }
      switch (num)
      {
        case 1000:
          numArray = this.Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case 2002:
          this.SetNextUploadNo(scaleConnect, ref sendData);
          numArray = this.Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case 5000:
          numArray = this.Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
          break;
      }
      return numArray;
    }

    public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData interprete4Dowlnoad = (IData) null;
      int num;
      switch (scaleConnect.GetKind())
      {
        case 1:
          num = (scaleConnect as Client).WorkType;
          break;
        case 2:
          num = (scaleConnect as Port).WorkType;
          break;
        default:
          num = 0;
          break;
      }
      switch (num)
      {
        case 1000:
          interprete4Dowlnoad = this.Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
        case 2002:
          interprete4Dowlnoad = this.Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          nCommState = this.ChangeStateForUploadAll(nCommState);
          break;
        case 5000:
          interprete4Dowlnoad = this.Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
      }
      return interprete4Dowlnoad;
    }

    private void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
    {
      int num;
      switch (scaleConnect.GetKind())
      {
        case 1:
          num = (scaleConnect as Client).CountOnMultiSend;
          break;
        case 2:
          num = (scaleConnect as Port).CountOnMultiSend;
          break;
        default:
          num = 0;
          break;
      }
      (sendData as Zaldetor.Scale.Data.Structure.Ingredient).nNo = (ushort) (num + 1);
    }

    private int ChangeStateForUploadAll(int nCommState)
    {
      int num = nCommState;
      switch (nCommState)
      {
        case -99:
          nCommState = num = 1;
          break;
        case 1:
          nCommState = num = -101;
          break;
      }
      return nCommState;
    }

    public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] buffer = (byte[]) null;
      byte[] bytesAsCodePage = (byte[]) null;
      byte[] numArray = new byte[4096];
      int num3 = 0;
      int startIndex = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      uint nNo = ingredient.nNo;
      if (ingredient.nNo < 1U)
      {
        nResult = -1003;
        return buffer;
      }
      Buffer.BlockCopy((Array) BitConverter.GetBytes('W'), 0, (Array) numArray, startIndex, 1);
      int num4 = startIndex + 1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('M'), 0, (Array) numArray, num4, 1);
      int num5 = num4 + 1;
      int count2 = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num3), 0, (Array) numArray, num5, count2);
      int num6 = num5 + count2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(','), 0, (Array) numArray, num6, 1);
      int num7 = num6 + 1;
      ushort num8 = 404;
      int count3 = 2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num8), 0, (Array) numArray, num7, count3);
      int num9 = num7 + count3;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) numArray, num9, 1);
      int num10 = num9 + 1;
      int count4 = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nNo), 0, (Array) numArray, num10, count4);
      int num11 = num10 + count4;
      int count5 = 400;
      if (!string.IsNullOrEmpty(ingredient.strName))
      {
        bytesAsCodePage = Language.GetBufferAsCodePage(ingredient.strName, nLanguage);
        if (bytesAsCodePage.Length >= count5)
        {
          bytesAsCodePage[399] = (byte) 0;
          Buffer.BlockCopy((Array) bytesAsCodePage, 0, (Array) numArray, num11, count5);
        }
        else
          Buffer.BlockCopy((Array) bytesAsCodePage, 0, (Array) numArray, num11, bytesAsCodePage.Length);
      }
      int num12 = num11 + count5;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) numArray, num12, 1);
      int num13 = num12 + 1;
      int count6 = num13;
      numArray[num13] = CHECKSUM.GetBccSum(numArray, 2, count6);
      int num14 = num13 + 1;
      numArray[num14] = (byte) 13;
      int num15 = num14 + 1;
      if (buffer == null)
        buffer = new byte[num15];
      Buffer.BlockCopy((Array) numArray, 0, (Array) buffer, 0, num15);
      nResult = 1;
      return buffer;
    }

    public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] buffer1 = (byte[]) null;
      byte[] buffer2 = new byte[4096];
      int startIndex = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('R'), 0, (Array) buffer2, startIndex, 1);
      int num3 = startIndex + 1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('M'), 0, (Array) buffer2, num3, 1);
      int num4 = num3 + 1;
      uint num5 = 0;
      int count1 = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num5), 0, (Array) buffer2, num4, count1);
      int num6 = num4 + count1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(','), 0, (Array) buffer2, num6, 1);
      int num7 = num6 + 1;
      ushort num8 = 4;
      int count2 = 2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num8), 0, (Array) buffer2, num7, count2);
      int num9 = num7 + count2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) buffer2, num9, 1);
      int num10 = num9 + 1;
      uint num11 = ingredient.nNo;
      int count3 = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num11), 0, (Array) buffer2, num10, count3);
      int num12 = num10 + count3;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) buffer2, num12, 1);
      int num13 = num12 + 1;
      int count4 = num13;
      buffer2[num13] = CHECKSUM.GetBccSum(buffer2, 2, count4 - 2);
      int num14 = num13 + 1;
      buffer2[num14] = (byte) 13;
      int num15 = num14 + 1;
      if (buffer1 == null)
        buffer1 = new byte[num15];
      Buffer.BlockCopy((Array) buffer2, 0, (Array) buffer1, 0, num15);
      if (buffer1.Length > 0)
        nResult = 1;
      else
        nResult = 0;
      return buffer1;
    }

    public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] buffer = (byte[]) null;
      byte[] numArray = new byte[4096];
      int num1 = 0;
      int num2 = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      if (ingredient.nNo < 1U)
      {
        nResult = -1003;
        return buffer;
      }
      uint nNo = ingredient.nNo;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('W'), 0, (Array) numArray, num1, 1);
      int num5 = num1 + 1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes('M'), 0, (Array) numArray, num5, 1);
      int num6 = num5 + 1;
      int num7 = 0;
      int count1 = 4;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num7), 0, (Array) numArray, num6, count1);
      int num8 = num6 + count1;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(','), 0, (Array) numArray, num8, 1);
      int num9 = num8 + 1;
      ushort num10 = 4;
      int count2 = 2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(num10), 0, (Array) numArray, num9, count2);
      int num11 = num9 + count2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) numArray, num11, 1);
      int num12 = num11 + 1;
      num2 = 4;
      int count3 = num2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(nNo), 0, (Array) numArray, num12, count3);
      int num13 = num12 + num2;
      Buffer.BlockCopy((Array) BitConverter.GetBytes(':'), 0, (Array) numArray, num13, 1);
      int num14 = num13 + 1;
      num2 = num14;
      numArray[num14] = CHECKSUM.GetBccSum(numArray, 2, num2);
      int num15 = num14 + 1;
      numArray[num15] = (byte) 13;
      int num16 = num15 + 1;
      if (buffer == null)
        buffer = new byte[num16];
      Buffer.BlockCopy((Array) numArray, 0, (Array) buffer, 0, num16);
      nResult = 1;
      return buffer;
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
      byte[] numArray = (byte[]) null;
      int num1 = 0;
      switch (scaleConnect.GetKind())
      {
        case 1:
          num1 = (scaleConnect as Client).m_nRecvCurSize;
          numArray = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case 2:
          num1 = (scaleConnect as Port).m_nRecvCurSize;
          numArray = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if ((int) numArray[0] == 71 && (int) numArray[1] == 77)
      {
        byte bccSum = CHECKSUM.GetBccSum(numArray, 2, num1 - 4);
        if (((int) numArray[num1 - 2] & (int) byte.MaxValue) == (int) bccSum)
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
        ushort int16;
        int16 = BitConverter.ToUInt16(numArray, 7);
        int num2;
        if ((int) int16 == 5)
        {
          num2 = (int) numArray[14];
        }
        else
        {
          num2 = -84;
        }
        int num4 = num2;
        switch (num4)
        {
          case 153:
            nCommState = -89;
            break;
          case 149:
            nCommState = -95;
            break;
          default:
            nCommState = num4 == 254 ? -254 : num4;
            break;
        }
        ingredient.nNo = 0U;
        nResult = 1;
      }
      return (IData) ingredient;
    }

    public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData ingredient1 = (IData) null;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient2 = (Zaldetor.Scale.Data.Structure.Ingredient) null;
      byte[] data1 = (byte[]) null;
      int num = 0;
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
        return (IData) ingredient2;
      byte[] numArray = (byte[]) null;
      int nRecvCurSize;
      switch (scaleConnect.GetKind())
      {
        case 1:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          numArray = (scaleConnect as Client).m_arrRecvBuffer;
          ingredient1 = (scaleConnect as Client).BackupSendData.arrData[0];
          break;
        case 2:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          numArray = (scaleConnect as Port).m_arrRecvBuffer;
          ingredient1 = (scaleConnect as Port).BackupSendData.arrData[0];
          break;
        default:
          nRecvCurSize = 0;
          break;
      }
      ingredient2 = (Zaldetor.Scale.Data.Structure.Ingredient) ingredient1;
      if ((int) numArray[0] == 87)
      {
        byte bccSum = CHECKSUM.GetBccSum(numArray, 2, nRecvCurSize - 4);
        if (((int) numArray[nRecvCurSize - 2] & (int) byte.MaxValue) == (int) bccSum)
        {
          nCommState = 1;
          if ((int) numArray[1] == 77)
          {
            uint int32 = BitConverter.ToUInt32(numArray, 10);
            ingredient2.nNo = Convert.ToUInt16(int32);
            num = 400;
            int index = 14;
            data1 = new byte[400];
            Array.Copy((Array) numArray, index, (Array) data1, 0, num);
            ingredient2.strName = Language.GetUnicodStringOfBuffer(data1, nLanguage, -1).Trim(new char[1]);
            if ((int) ingredient2.nNo == 0)
              nCommState = -99;
            else if ((int) ingredient2.nNo == (int) ushort.MaxValue)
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
        ushort int16 = BitConverter.ToUInt16(numArray, 7);
        nCommState = (int) int16 == 5 ? -((int) numArray[14]) : -84;
        ingredient2.nNo = 0U;
        nResult = 1;
      }
      return (IData) ingredient2;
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
      byte[] numArray = (byte[]) null;
      int num1 = 0;
      switch (scaleConnect.GetKind())
      {
        case 1:
          num1 = (scaleConnect as Client).m_nRecvCurSize;
          numArray = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case 2:
          num1 = (scaleConnect as Port).m_nRecvCurSize;
          numArray = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if ((int) numArray[0] == 71 && (int) numArray[1] == 77)
      {
        byte bccSum = CHECKSUM.GetBccSum(numArray, 2, num1 - 4);
        if (((int) numArray[num1 - 2] & (int) byte.MaxValue) == (int) bccSum)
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
        ushort int16;
        int16 = BitConverter.ToUInt16(numArray, 7);
        int num2;
        if ((int) int16 == 5)
        {
          num2 = (int) numArray[14];
        }
        else
        {
          num2 = -84;
        }
        int num4 = num2;
        switch (num4)
        {
          case 153:
            nCommState = -89;
            break;
          case 149:
            nCommState = -95;
            break;
          default:
            nCommState = num4 == 254 ? -254 : num4;
            break;
        }
        ingredient.nNo = 0U;
        nResult = 1;
      }
      return (IData) ingredient;
    }

    private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
    {
      int num1 = 8;
      int index1 = 0;
      int EndOfRecv = 0;
      int num2 = 0;
      byte[] buffer1 = (byte[]) null;
      switch (scaleConnect.GetKind())
      {
        case 1:
          index1 = (scaleConnect as Client).m_nRecvCurSize;
          EndOfRecv = (scaleConnect as Client).m_nRecvExpectSize;
          num2 = (scaleConnect as Client).WorkType;
          buffer1 = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case 2:
          index1 = (scaleConnect as Port).m_nRecvCurSize;
          EndOfRecv = (scaleConnect as Port).m_nRecvExpectSize;
          num2 = (scaleConnect as Port).WorkType;
          buffer1 = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if (nRecvSize > 0 && (btRecvBuffer == null || buffer1 == null || nRecvSize > btRecvBuffer.Length || index1 < 0 || nRecvSize > buffer1.Length - index1))
      {
        switch (scaleConnect.GetKind())
        {
          case 1:
            Array.Clear((Array) buffer1, 0, buffer1.Length);
            (scaleConnect as Client).m_nRecvCurSize = 0;
            (scaleConnect as Client).m_nRecvExpectSize = 0;
            break;
          case 2:
            Array.Clear((Array) buffer1, 0, buffer1.Length);
            (scaleConnect as Port).m_nRecvCurSize = 0;
            (scaleConnect as Port).m_nRecvExpectSize = 0;
            break;
        }
        return 0;
      }
      if (index1 > 0 && nRecvSize > 0)
      {
        Array.Copy((Array) btRecvBuffer, 0, (Array) buffer1, index1, nRecvSize);
        index1 += nRecvSize;
      }
      else if (nRecvSize > 0)
      {
        Array.Clear((Array) buffer1, 0, buffer1.Length);
        Array.Copy((Array) btRecvBuffer, 0, (Array) buffer1, 0, nRecvSize);
        index1 = nRecvSize;
      }
      else
        return num1;
      switch (scaleConnect.GetKind())
      {
        case 1:
          (scaleConnect as Client).m_nRecvCurSize = index1;
          break;
        case 2:
          (scaleConnect as Port).m_nRecvCurSize = index1;
          break;
      }
      if (EndOfRecv == 0 && index1 > 10)
      {
        if (num2 == 2000 || num2 == 2001 || num2 == 2002)
        {
          if ((int) buffer1[0] != 87 && (int) buffer1[0] != 78)
          {
            switch (scaleConnect.GetKind())
            {
              case 1:
                Array.Clear((Array) buffer1, 0, buffer1.Length);
                (scaleConnect as Client).m_nRecvCurSize = 0;
                (scaleConnect as Client).m_nRecvExpectSize = 0;
                break;
              case 2:
                Array.Clear((Array) buffer1, 0, buffer1.Length);
                (scaleConnect as Port).m_nRecvCurSize = 0;
                (scaleConnect as Port).m_nRecvExpectSize = 0;
                break;
            }
            return 0;
          }
        }
        else if ((int) buffer1[0] != 71 && (int) buffer1[0] != 78)
        {
          switch (scaleConnect.GetKind())
          {
            case 1:
              Array.Clear((Array) buffer1, 0, buffer1.Length);
              (scaleConnect as Client).m_nRecvCurSize = 0;
              (scaleConnect as Client).m_nRecvExpectSize = 0;
              break;
            case 2:
              Array.Clear((Array) buffer1, 0, buffer1.Length);
              (scaleConnect as Port).m_nRecvCurSize = 0;
              (scaleConnect as Port).m_nRecvExpectSize = 0;
              break;
          }
          return 0;
        }
        int num3 = 3;
        ushort num5 = BitConverter.ToUInt16(buffer1, 7);
        if ((num2 == 2000 || num2 == 2001 || num2 == 2002) && (int) buffer1[0] == 82 && (int) buffer1[1] == 77)
        {
          ushort num6 = num5;
          EndOfRecv = (int) num6 <= 404 ? index1 : (int) (ushort) 404;
        }
        else
        {
          EndOfRecv = (int) num5 + 10 + num3;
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
      if (index1 >= EndOfRecv && EndOfRecv > 0)
        num1 = 1;
      return num1;
    }
  }
}
