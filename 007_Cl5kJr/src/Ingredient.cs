/*
 * Builds request packets for ingredient records and interprets the scale's replies, over either an
 * Ethernet Client or a serial Port connection. MakePacket and RecvPacket read the connection's
 * WorkType and pick the matching download, upload-all or delete-one builder and interpreter. Every
 * request uses one frame: two command bytes, four reserved zero bytes, a separator, a two-byte
 * payload length, a separator, the payload, a separator, a checksum byte and a 13 terminator.
 * Replies arrive in chunks, and CheckRecvPacket gathers them into the connection's own receive
 * buffer and size fields, so each interpreter reads the whole packet from the connection rather
 * than from the chunk it was handed.
 */
using Zaldetor;
using Zaldetor.Ethernet;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Zaldetor.Serial;
using System;

namespace Cl5kJr
{
  /// <summary>
  /// All receive progress is kept on the IConnect passed into each call, so the class holds no
  /// per-transfer state of its own apart from UserLevel.
  /// </summary>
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

    /// <summary>
    /// When the work type matches none of the three cases, btBuffer stays null and nResult is left
    /// as it was passed in, so callers get null with no result code.
    /// </summary>
    public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      int nWorkType;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nWorkType = (scaleConnect as Client).WorkType;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nWorkType = (scaleConnect as Port).WorkType;
          break;
        default:
          nWorkType = 0;
          break;
      }
      switch (nWorkType)
      {
        case Zaldetor.ScaleDevice.RUN_DOWNLOAD:
          btBuffer = this.Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case Zaldetor.ScaleDevice.RUN_UPLOAD_ALL:
          // Upload-all asks for records one at a time, so the record number is set from the
          // connection's send count before the packet is built.
          this.SetNextUploadNo(scaleConnect, ref sendData);
          btBuffer = this.Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case Zaldetor.ScaleDevice.RUN_DELETE1:
          btBuffer = this.Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
          break;
      }
      return btBuffer;
    }

    /// <summary>
    /// Feeds one received chunk to the interpreter for the current work type; the outcome goes back
    /// through nCommState, which for upload-all is remapped afterwards by ChangeStateForUploadAll.
    /// </summary>
    public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData recvData = null;
      int nWorkType;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nWorkType = (scaleConnect as Client).WorkType;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nWorkType = (scaleConnect as Port).WorkType;
          break;
        default:
          nWorkType = 0;
          break;
      }
      switch (nWorkType)
      {
        case Zaldetor.ScaleDevice.RUN_DOWNLOAD:
          recvData = this.Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
        case Zaldetor.ScaleDevice.RUN_UPLOAD_ALL:
          recvData = this.Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          nCommState = this.ChangeStateForUploadAll(nCommState);
          break;
        case Zaldetor.ScaleDevice.RUN_DELETE1:
          recvData = this.Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
      }
      return recvData;
    }

    /// <summary>
    /// Sets the record number to CountOnMultiSend + 1, e.g. a count of 0 asks for record 1 and a
    /// count of 4 for record 5; the ushort cast wraps, so a count of 65535 yields 0. The object
    /// behind sendData is changed in place and the ref itself is never reassigned.
    /// </summary>
    private void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
    {
      int nCount;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nCount = (scaleConnect as Client).CountOnMultiSend;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nCount = (scaleConnect as Port).CountOnMultiSend;
          break;
        default:
          nCount = 0;
          break;
      }
      (sendData as Zaldetor.Scale.Data.Structure.Ingredient).nNo = (ushort) (nCount + 1);
    }

    /// <summary>
    /// Maps -99 to 1 and 1 to -101, and passes every other state through unchanged. Traced with
    /// Interprete4Upload: a reply whose record number is 0 sets -99 and comes out as 1, while a
    /// valid non-zero record sets 1 and comes out as -101.
    /// </summary>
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

    /// <summary>
    /// Builds a 417-byte write frame: the payload length 404 covers the 4-byte number at index 10
    /// plus the 400-byte name at index 14, followed by a separator at 414, the checksum at 415 and
    /// 13 at 416. btExtra is a fresh 4096-byte array, so any name bytes not written stay zero.
    /// </summary>
    public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      byte[] btName = null;
      byte[] btExtra = new byte[4096];
      int nReserved = 0;
      int nStxIdx = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      uint nNo = ingredient.nNo;
      // Record number 0 is rejected with -1003 and a null buffer before anything is built.
      if (ingredient.nNo < 1U)
      {
        nResult = -1003;
        return btBuffer;
      }
      // BitConverter.GetBytes on a char gives two bytes; copying only the first keeps the
      // character's low byte, which is its ASCII code on a little-endian host.
      Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btExtra, nStxIdx, 1);
      int nStx2Idx = nStxIdx + 1;
      Buffer.BlockCopy(BitConverter.GetBytes('M'), 0, btExtra, nStx2Idx, 1);
      int nReservedIdx = nStx2Idx + 1;
      int nReservedSize = 4;
      Buffer.BlockCopy(BitConverter.GetBytes(nReserved), 0, btExtra, nReservedIdx, nReservedSize);
      int nSelIdx = nReservedIdx + nReservedSize;
      Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btExtra, nSelIdx, 1);
      int nPackLenIdx = nSelIdx + 1;
      // 404 is the 4-byte record number plus the 400-byte name field.
      ushort nPackLen = 404;
      int nPackLenSize = 2;
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLen), 0, btExtra, nPackLenIdx, nPackLenSize);
      int nSep1Idx = nPackLenIdx + nPackLenSize;
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nSep1Idx, 1);
      int nNoIdx = nSep1Idx + 1;
      int nNoSize = 4;
      Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, btExtra, nNoIdx, nNoSize);
      int nNameIdx = nNoIdx + nNoSize;
      int nNameSize = 400;
      if (!string.IsNullOrEmpty(ingredient.strName))
      {
        btName = Language.GetBufferAsCodePage(ingredient.strName, nLanguage);
        // A name of 400 or more encoded bytes is cut to 400 with its last byte forced to 0, so the
        // field always ends in a zero; a shorter name is copied whole and padded by the zeroed
        // array. The zero is written into btName itself.
        if (btName.Length >= nNameSize)
        {
          btName[399] = 0;
          Buffer.BlockCopy(btName, 0, btExtra, nNameIdx, nNameSize);
        }
        else
          Buffer.BlockCopy(btName, 0, btExtra, nNameIdx, btName.Length);
      }
      int nSep2Idx = nNameIdx + nNameSize;
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nSep2Idx, 1);
      int nChksumIdx = nSep2Idx + 1;
      int nCheckIdx = nChksumIdx;
      // The BCC starts at index 2, past the two command bytes; the bound passed here is 415, the
      // checksum's own index.
      btExtra[nChksumIdx] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx);
      int nEndIdx = nChksumIdx + 1;
      btExtra[nEndIdx] = 13;
      // nTotSize is 417, covering indices 0 through 416.
      int nTotSize = nEndIdx + 1;
      if (btBuffer == null)
        btBuffer = new byte[nTotSize];
      Buffer.BlockCopy(btExtra, 0, btBuffer, 0, nTotSize);
      nResult = 1;
      return btBuffer;
    }

    /// <summary>
    /// Builds a 17-byte read frame whose only payload is the 4-byte record number, so the payload
    /// length is 4. This builder does not reject record number 0.
    /// </summary>
    public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      byte[] btExtra = new byte[4096];
      int nStxIdx = 0;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) sendData;
      Buffer.BlockCopy(BitConverter.GetBytes('R'), 0, btExtra, nStxIdx, 1);
      int nStx2Idx = nStxIdx + 1;
      Buffer.BlockCopy(BitConverter.GetBytes('M'), 0, btExtra, nStx2Idx, 1);
      int nReservedIdx = nStx2Idx + 1;
      uint nReserved = 0;
      int nReservedSize = 4;
      Buffer.BlockCopy(BitConverter.GetBytes(nReserved), 0, btExtra, nReservedIdx, nReservedSize);
      int nSelIdx = nReservedIdx + nReservedSize;
      Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btExtra, nSelIdx, 1);
      int nPackLenIdx = nSelIdx + 1;
      ushort nPackLen = 4;
      int nPackLenSize = 2;
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLen), 0, btExtra, nPackLenIdx, nPackLenSize);
      int nSep1Idx = nPackLenIdx + nPackLenSize;
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nSep1Idx, 1);
      int nNoIdx = nSep1Idx + 1;
      uint nNo = ingredient.nNo;
      int nNoSize = 4;
      Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, btExtra, nNoIdx, nNoSize);
      int nSep2Idx = nNoIdx + nNoSize;
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nSep2Idx, 1);
      int nChksumIdx = nSep2Idx + 1;
      int nCheckIdx = nChksumIdx;
      // The bound passed here is 15 - 2 = 13, the same bound the interpreters compute for a
      // 17-byte packet as size - 4.
      btExtra[nChksumIdx] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx - 2);
      int nEndIdx = nChksumIdx + 1;
      btExtra[nEndIdx] = 13;
      int nTotSize = nEndIdx + 1;
      if (btBuffer == null)
        btBuffer = new byte[nTotSize];
      Buffer.BlockCopy(btExtra, 0, btBuffer, 0, nTotSize);
      // btBuffer is always 17 bytes at this point, so nResult ends as 1.
      if (btBuffer.Length > 0)
        nResult = 1;
      else
        nResult = 0;
      return btBuffer;
    }

    /// <summary>
    /// Builds a write frame like the download one but carrying only the record number, so the
    /// payload length is 4 and the packet is 17 bytes; record number 0 is rejected with -1003 and a
    /// null buffer.
    /// </summary>
    public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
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
      Buffer.BlockCopy(BitConverter.GetBytes('W'), 0, btExtra, nStxIdx, 1);
      int nStx2Idx = nStxIdx + 1;
      Buffer.BlockCopy(BitConverter.GetBytes('M'), 0, btExtra, nStx2Idx, 1);
      int nReservedIdx = nStx2Idx + 1;
      int nReserved = 0;
      int nReservedSize = 4;
      Buffer.BlockCopy(BitConverter.GetBytes(nReserved), 0, btExtra, nReservedIdx, nReservedSize);
      int nSelIdx = nReservedIdx + nReservedSize;
      Buffer.BlockCopy(BitConverter.GetBytes(','), 0, btExtra, nSelIdx, 1);
      int nPackLenIdx = nSelIdx + 1;
      ushort nPackLen = 4;
      int nPackLenSize = 2;
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLen), 0, btExtra, nPackLenIdx, nPackLenSize);
      int nSep1Idx = nPackLenIdx + nPackLenSize;
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nSep1Idx, 1);
      int nNoIdx = nSep1Idx + 1;
      nSize = 4;
      int nNoSize = nSize;
      Buffer.BlockCopy(BitConverter.GetBytes(nNo), 0, btExtra, nNoIdx, nNoSize);
      int nSep2Idx = nNoIdx + nSize;
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nSep2Idx, 1);
      int nChksumIdx = nSep2Idx + 1;
      nSize = nChksumIdx;
      // nSize now holds the checksum index, 15, which is passed as the checksum bound.
      btExtra[nChksumIdx] = CHECKSUM.GetBccSum(btExtra, 2, nSize);
      int nEndIdx = nChksumIdx + 1;
      btExtra[nEndIdx] = 13;
      int nTotSize = nEndIdx + 1;
      if (btBuffer == null)
        btBuffer = new byte[nTotSize];
      Buffer.BlockCopy(btExtra, 0, btBuffer, 0, nTotSize);
      nResult = 1;
      return btBuffer;
    }

    /// <summary>
    /// Returns an Ingredient whose nNo serves only as a status flag, 1 for an accepted reply and 0
    /// otherwise; the scale's outcome goes out through nCommState.
    /// </summary>
    public IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = new Zaldetor.Scale.Data.Structure.Ingredient();
      // An empty chunk sets -97 and returns without touching nResult.
      if (btNowBuffer == null || nNowSize == 0)
      {
        nCommState = -97;
        ingredient.nNo = 0U;
        return ingredient;
      }
      // A result of 0 means the receive buffer was reset and 8 that more bytes are needed; either
      // way the blank record is returned.
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
      {
        return ingredient;
      }
      // From here on the method reads the whole accumulated packet kept on the connection, not the
      // chunk.
      byte[] btBuffer = null;
      int nRecvCurSize = 0;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      // A reply starting 71, 77 is treated as success only if its checksum matches: the checksum
      // is the byte before the final terminator and is compared with the BCC from index 2 with
      // bound size - 4. For an 18-byte reply that is byte 16 against the BCC with bound 14.
      if (btBuffer[0] == 71 && btBuffer[1] == 77)
      {
        byte bccSum = CHECKSUM.GetBccSum(btBuffer, 2, nRecvCurSize - 4);
        if ((btBuffer[nRecvCurSize - 2] & byte.MaxValue) == bccSum)
        {
          nCommState = 1;
          ingredient.nNo = 1U;
        }
        else
        {
          nCommState = -254;
          ingredient.nNo = 0U;
          // nResult stays 1 on a checksum mismatch; the failure is reported only through
          // nCommState -254.
          nResult = 1;
        }
      }
      else
      {
        // Any other reply is read as an error frame: with payload length 5 the code is byte 14,
        // the first payload byte, and any other length gives -84.
        ushort nPackLen;
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        int nReplyCode;
        if (nPackLen == 5)
        {
          nReplyCode = btBuffer[14];
        }
        else
        {
          nReplyCode = -84;
        }
        int nErrCode = nReplyCode;
        // Codes 153 and 149 map to -89 and -95, 254 maps to -254, and every other code passes
        // through as it is, e.g. 17 stays 17 and the -84 fallback stays -84.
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
      return ingredient;
    }

    /// <summary>
    /// Fills in the record object from BackupSendData.arrData[0] instead of a new one, so the
    /// returned object is that same instance. This method has no empty-chunk check and returns null
    /// while the packet is incomplete or after it was discarded.
    /// </summary>
    public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData recvData = null;
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = null;
      byte[] btName = null;
      int nSize = 0;
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
        return ingredient;
      byte[] btBuffer = null;
      int nRecvCurSize;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          recvData = (scaleConnect as Client).BackupSendData.arrData[0];
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          recvData = (scaleConnect as Port).BackupSendData.arrData[0];
          break;
        default:
          nRecvCurSize = 0;
          break;
      }
      ingredient = (Zaldetor.Scale.Data.Structure.Ingredient) recvData;
      // A reply starting 87 with a matching checksum sets state 1, but the record is filled only
      // when byte 1 is also 77; otherwise it is returned as it was sent.
      if (btBuffer[0] == 87)
      {
        byte bccSum = CHECKSUM.GetBccSum(btBuffer, 2, nRecvCurSize - 4);
        if ((btBuffer[nRecvCurSize - 2] & byte.MaxValue) == bccSum)
        {
          nCommState = 1;
          if (btBuffer[1] == 77)
          {
            // The 32-bit number at index 10 must fit in 16 bits, or Convert.ToUInt16 throws
            // OverflowException.
            uint nRecvNo = BitConverter.ToUInt32(btBuffer, 10);
            ingredient.nNo = Convert.ToUInt16(nRecvNo);
            nSize = 400;
            int nNameIdx = 14;
            btName = new byte[400];
            Array.Copy(btBuffer, nNameIdx, btName, 0, nSize);
            // Trim with a single default char removes the '\0' padding from both ends of the
            // decoded name.
            ingredient.strName = Language.GetUnicodStringOfBuffer(btName, nLanguage, -1).Trim(new char[1]);
            // Number 0 gives -99, which ChangeStateForUploadAll turns into 1, and 65535 gives -95;
            // any other number keeps state 1.
            if (ingredient.nNo == 0)
              nCommState = -99;
            else if (ingredient.nNo == ushort.MaxValue)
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
        // Error codes are negated directly here, e.g. a byte 14 of 153 gives -153, without the
        // remapping the other interpreters apply.
        nCommState = nPackLen == 5 ? -btBuffer[14] : -84;
        ingredient.nNo = 0U;
        nResult = 1;
      }
      return ingredient;
    }

    /// <summary>
    /// Decodes the delete reply the same way as the download reply: nNo 1 for success and 0
    /// otherwise, with the scale's code or -97, -254 or -84 in nCommState.
    /// </summary>
    public IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      Zaldetor.Scale.Data.Structure.Ingredient ingredient = new Zaldetor.Scale.Data.Structure.Ingredient();
      if (btNowBuffer == null || nNowSize == 0)
      {
        nCommState = -97;
        ingredient.nNo = 0U;
        return ingredient;
      }
      nResult = this.CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
      {
        return ingredient;
      }
      byte[] btBuffer = null;
      int nRecvCurSize = 0;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      if (btBuffer[0] == 71 && btBuffer[1] == 77)
      {
        byte bccSum = CHECKSUM.GetBccSum(btBuffer, 2, nRecvCurSize - 4);
        if ((btBuffer[nRecvCurSize - 2] & byte.MaxValue) == bccSum)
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
        if (nPackLen == 5)
        {
          nReplyCode = btBuffer[14];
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
      return ingredient;
    }

    /// <summary>
    /// Appends one chunk to the connection's receive buffer and returns 1 when the packet is
    /// complete, 8 when more bytes are needed or the chunk is empty, and 0 when the buffer was
    /// reset. The expected size is worked out once from the header and saved in m_nRecvExpectSize,
    /// so later chunks are measured against it without reading the header again.
    /// </summary>
    private int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
    {
      int nRet = 8;
      int nRecvCurSize = 0;
      int EndOfRecv = 0;
      int nWorkType = 0;
      byte[] btBuffer = null;
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          nRecvCurSize = (scaleConnect as Client).m_nRecvCurSize;
          EndOfRecv = (scaleConnect as Client).m_nRecvExpectSize;
          nWorkType = (scaleConnect as Client).WorkType;
          btBuffer = (scaleConnect as Client).m_arrRecvBuffer;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          nRecvCurSize = (scaleConnect as Port).m_nRecvCurSize;
          EndOfRecv = (scaleConnect as Port).m_nRecvExpectSize;
          nWorkType = (scaleConnect as Port).WorkType;
          btBuffer = (scaleConnect as Port).m_arrRecvBuffer;
          break;
      }
      // A chunk that cannot fit, because it is longer than its own array or than the space left
      // after the bytes already held, discards everything gathered so far.
      if (nRecvSize > 0 && (btRecvBuffer == null || btBuffer == null || nRecvSize > btRecvBuffer.Length || nRecvCurSize < 0 || nRecvSize > btBuffer.Length - nRecvCurSize))
      {
        switch (scaleConnect.GetKind())
        {
          case Zaldetor.ScaleDevice.KIND_ETH:
            Array.Clear(btBuffer, 0, btBuffer.Length);
            (scaleConnect as Client).m_nRecvCurSize = 0;
            (scaleConnect as Client).m_nRecvExpectSize = 0;
            break;
          case Zaldetor.ScaleDevice.KIND_SERIAL:
            Array.Clear(btBuffer, 0, btBuffer.Length);
            (scaleConnect as Port).m_nRecvCurSize = 0;
            (scaleConnect as Port).m_nRecvExpectSize = 0;
            break;
        }
        return 0;
      }
      // Bytes already held mean this chunk continues a packet; otherwise it starts one, and the
      // buffer is cleared first so stale bytes from an earlier packet cannot mix into it.
      if (nRecvCurSize > 0 && nRecvSize > 0)
      {
        Array.Copy(btRecvBuffer, 0, btBuffer, nRecvCurSize, nRecvSize);
        nRecvCurSize += nRecvSize;
      }
      else if (nRecvSize > 0)
      {
        Array.Clear(btBuffer, 0, btBuffer.Length);
        Array.Copy(btRecvBuffer, 0, btBuffer, 0, nRecvSize);
        nRecvCurSize = nRecvSize;
      }
      else
        return nRet;
      // The new size is written back to the connection before the header check so the interpreters
      // see it.
      switch (scaleConnect.GetKind())
      {
        case Zaldetor.ScaleDevice.KIND_ETH:
          (scaleConnect as Client).m_nRecvCurSize = nRecvCurSize;
          break;
        case Zaldetor.ScaleDevice.KIND_SERIAL:
          (scaleConnect as Port).m_nRecvCurSize = nRecvCurSize;
          break;
      }
      // The header is checked only once, while no expected size is known and more than 10 bytes
      // are held, so the length field at indices 7 and 8 is present.
      if (EndOfRecv == 0 && nRecvCurSize > 10)
      {
        // For these work types the first byte must be 87 or 78, and for all others 71 or 78,
        // matching the values the interpreters branch on; any other first byte resets the buffer
        // and returns 0.
        if (nWorkType == Zaldetor.ScaleDevice.RUN_ASCII || nWorkType == Zaldetor.ScaleDevice.RUN_ALL_USERLEVEL || nWorkType == Zaldetor.ScaleDevice.RUN_UPLOAD_ALL)
        {
          if (btBuffer[0] != 87 && btBuffer[0] != 78)
          {
            switch (scaleConnect.GetKind())
            {
              case Zaldetor.ScaleDevice.KIND_ETH:
                Array.Clear(btBuffer, 0, btBuffer.Length);
                (scaleConnect as Client).m_nRecvCurSize = 0;
                (scaleConnect as Client).m_nRecvExpectSize = 0;
                break;
              case Zaldetor.ScaleDevice.KIND_SERIAL:
                Array.Clear(btBuffer, 0, btBuffer.Length);
                (scaleConnect as Port).m_nRecvCurSize = 0;
                (scaleConnect as Port).m_nRecvExpectSize = 0;
                break;
            }
            return 0;
          }
        }
        else if (btBuffer[0] != 71 && btBuffer[0] != 78)
        {
          switch (scaleConnect.GetKind())
          {
            case Zaldetor.ScaleDevice.KIND_ETH:
              Array.Clear(btBuffer, 0, btBuffer.Length);
              (scaleConnect as Client).m_nRecvCurSize = 0;
              (scaleConnect as Client).m_nRecvExpectSize = 0;
              break;
            case Zaldetor.ScaleDevice.KIND_SERIAL:
              Array.Clear(btBuffer, 0, btBuffer.Length);
              (scaleConnect as Port).m_nRecvCurSize = 0;
              (scaleConnect as Port).m_nRecvExpectSize = 0;
              break;
          }
          return 0;
        }
        // nOffset counts the three trailing bytes: separator, checksum and terminator.
        int nOffset = 3;
        ushort nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        if ((nWorkType == Zaldetor.ScaleDevice.RUN_ASCII || nWorkType == Zaldetor.ScaleDevice.RUN_ALL_USERLEVEL || nWorkType == Zaldetor.ScaleDevice.RUN_UPLOAD_ALL) && btBuffer[0] == 82 && btBuffer[1] == 77)
        {
          // For a reply starting 82, 77 in these work types, the expected size is whatever has
          // arrived so far when the length field is 404 or less, and 404 otherwise.
          EndOfRecv = nPackLen <= 404 ? nRecvCurSize : 404;
        }
        else
        {
          // Otherwise the expected size is 10 header bytes plus the payload plus 3, e.g. a payload
          // of 5 gives 18 and a payload of 404 gives 417.
          EndOfRecv = nPackLen + 10 + nOffset;
        }
        switch (scaleConnect.GetKind())
        {
          case Zaldetor.ScaleDevice.KIND_ETH:
            (scaleConnect as Client).m_nRecvExpectSize = EndOfRecv;
            break;
          case Zaldetor.ScaleDevice.KIND_SERIAL:
            (scaleConnect as Port).m_nRecvExpectSize = EndOfRecv;
            break;
        }
      }
      // The packet is complete once at least the expected number of bytes has arrived; while the
      // expected size is still 0 the method keeps returning 8.
      if (nRecvCurSize >= EndOfRecv && EndOfRecv > 0)
        nRet = 1;
      return nRet;
    }
  }
}
