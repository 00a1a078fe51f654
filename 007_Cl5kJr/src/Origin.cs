using System;
using Zaldetor;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Ethernet = Zaldetor.Ethernet;
using Serial = Zaldetor.Serial;

namespace Cl5kJr
{
  #region Origin
  /// <summary>
  /// Protocol handler for place-of-origin records on the scale. Every request is framed the same
  /// way: two ASCII header bytes, four zero bytes, ',', a little-endian UInt16 command id, ':', a
  /// UInt32 record number, an optional payload, ':', a BCC byte and a closing 0x0D.
  /// </summary>
  class Origin
  {
    const int m_nSizeOfByte = 1;
    const int m_nSizeOfUInt16 = 2;
    const int m_nSizeOfUInt32 = 4;
    const int MAX_PACKET_SIZE = 4096;
    const int MIN_PACKET_SIZE = 10;

    int UserLevel;
    public Origin(int nUserLevel)
    {
      UserLevel = nUserLevel;
    }

    /// <summary>
    /// TCP/IP 소켓, 입력, 시리얼포트 주변기기 각 명령 종류에 대한 DATA 또는 SCALE의 패킷 스트림을 만드는 함수
    /// HIGH LEVEL에서 명령 종류에 대한 인터페이스를 호출 하여, LOW LEVEL의 프로토콜 EMULATING을 수행하고 DATA 패킷을 반환한다.
    /// Functions to make I/F packet stream for each scales' command.
    /// caller can make device_protocal packet without knowledge of device interface protocol.
    /// </summary>
    /// <param name="nLanguage"></param>
    /// <param name="scaleConnect">TCPIP Socket, Serial Port Priphel : Client or Port</param>
    /// <param name="sendData">명령(수신,송신 데이터) 패킷(IData), Command packet data(for both send and recv)</param>
    /// <param name="nResult"> ref 산출 결과(int 값) 포인터, results(int) by reference</param>
    /// <returns>소켓으로 송신 명령 패킷의 버퍼 포인터, packet buffer to send for connection scale(TCP or Serial). </returns>
    public byte[] MakePacket(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      int nWorkType = 0;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nWorkType = (int)((Ethernet.Client)scaleConnect).WorkType;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nWorkType = (int)((Serial.Port)scaleConnect).WorkType;
      }

      switch (nWorkType)
      {
        case (int)WorkType.DOWNLOAD:
          btBuffer = Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case (int)WorkType.MULTI_UPLOAD:
          // The record number is overwritten from the connection's multi-send counter before the
          // request is built, so any nNo the caller put in sendData is ignored for MULTI_UPLOAD.
          SetNextUploadNo(scaleConnect, ref sendData);
          btBuffer = Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
          break;
        case (int)WorkType.DELETE:
          btBuffer = Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
          break;
      }

      return btBuffer;
    }

    /// <summary>
    /// TCP/IP 소켓, 입력, 시리얼포트 주변기기 각 명령 종류에 대한 DATA 또는 SCALE의 패킷 스트림 수신을 수행하는 함수
    /// HIGH LEVEL에서 명령 종류에 대한 인터페이스를 호출 하여, LOW LEVEL의 프로토콜 EMULATING을 수행하고 DATA 또는 COMM 패킷을 반환한다.
    /// Functions to receive and interpret packets from I/F
    /// caller can get packet data and communication state from output_parameters of this function.
    /// </summary>
    /// <param name="nLanguage"></param>
    /// <param name="btRecvBuffer">소켓으로 수신 받은 명령 패킷의 버퍼 포인터, packet buffer from connection scale(TCP or Serial).</param>
    /// <param name="nRecvSize">소켓으로 수신 받은 명령 패킷의 버퍼 크기</param>
    /// <param name="scaleConnect">TCPIP Socket, Serial Port Priphel</param>
    /// <param name="nResult"> ref 산출 결과(int 값) 포인터, results(int) by reference</param>
    /// <param name="nCommState"> ref 통신 결과 상태(int 값) ref, communication state on reference</param>
    /// <returns> ref 수신 명령 패킷(IData), recieved command packet data on reference, normally, recv data packet is not same to send data packet.</returns>
    public IData RecvPacket(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData recvData = null;
      int nWorkType = 0;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nWorkType = ((Ethernet.Client)scaleConnect).WorkType;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nWorkType = ((Serial.Port)scaleConnect).WorkType;
      }

      switch (nWorkType)
      {
        case (int)WorkType.DOWNLOAD:
          recvData = Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
        case (int)WorkType.MULTI_UPLOAD:
          recvData = Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          // Upload replies are run through ChangeStateForUploadAll so the caller's loop sees
          // "record received" and "end of list" as different states.
          nCommState = ChangeStateForUploadAll(nCommState);
          break;
        case (int)WorkType.DELETE:
          recvData = Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, ref nResult, ref nCommState);
          break;
      }

      return recvData;
    }

    /// <summary>
    /// Counter + 1 means the first request in a multi-send asks for record 1. Example: after 4
    /// records have been sent, record 5 is requested. The UInt16 cast wraps a counter of 65535 to
    /// 0.
    /// </summary>
    void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
    {
      int nCount = 0;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nCount = ((Ethernet.Client)scaleConnect).CountOnMultiSend;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nCount = ((Serial.Port)scaleConnect).CountOnMultiSend;
      }

      ((Zaldetor.Scale.Data.Structure.Origin)sendData).nNo = (UInt16)(nCount + 1);

      return;
    }

    /// <summary>
    /// Remaps states for upload-all. -99 ("record number 0 returned") becomes 1, and 1 (success)
    /// becomes -101. Every other state passes through unchanged.
    /// </summary>
    int ChangeStateForUploadAll(int nCommState)
    {
      int nRet = nCommState;

      switch (nCommState)
      {
        case -99:
          nRet = 1;
          break;
        case 1:
          nRet = -101;
          break;
      }

      return nRet;
    }

    #region make_packet_data_for_tcpip_with_application_level_protocol
    /// <summary>
    /// 저울연결 소켓(또는 시리얼포트)로 보낼 DOWNLOAD 타입의 명령 패킷 버퍼 포인터를 만드는 함수
    /// make scale connection socket(or serial port) send packet buffer for DOWNLOAD type
    /// </summary>
    /// <param name="nLanguage">언어 지원을 위한 코드페이지 키</param>
    /// <param name="sendData">명령(송신 데이터) 패킷(IData)</param>
    /// <param name="nResult">ref 산출 결과(int 값) 포인터</param>
    /// <returns>소켓으로 송신 명령 패킷의 버퍼 포인터</returns>
    public byte[] Make4Download(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      byte[] btName = null;
      byte[] btExtra = new byte[MAX_PACKET_SIZE];
      uint nPackLength = 0;
      UInt16 nCmd = 0;
      int nCheckIdx = 0;
      int nTotSize = 0; // 전체 버퍼 크기 설정
      int nSize = 0; // 버퍼에 실제 채워질 크기
      Zaldetor.Scale.Data.Structure.Origin data = null;

      data = (Zaldetor.Scale.Data.Structure.Origin)sendData;

      // This value is discarded; nPackLength is reset to 0 below before it is written.
      nPackLength = data.nNo;
      if (data.nNo < 1)
      {
        nResult = -1003;
        return btBuffer;
      }

      // STX
      Buffer.BlockCopy(BitConverter.GetBytes((byte)'W'), 0, btExtra, nTotSize, m_nSizeOfByte); //57  //message verify byte
      nTotSize += m_nSizeOfByte;
      Buffer.BlockCopy(BitConverter.GetBytes((byte)'O'), 0, btExtra, nTotSize, m_nSizeOfByte); //4F
      nTotSize += m_nSizeOfByte;
      // Reserved
      nPackLength = 0;
      nSize = sizeof(uint);
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLength), 0, btExtra, nTotSize, nSize); //00 00 00 00
      nTotSize += nSize;
      // SEL
      Buffer.BlockCopy(BitConverter.GetBytes((byte)',' ), 0, btExtra, nTotSize, m_nSizeOfByte);//2C 
      nTotSize += m_nSizeOfByte;
      // CMD ID  
      nCmd = 0x24;
      nSize = sizeof(UInt16);
      Buffer.BlockCopy(BitConverter.GetBytes(nCmd), 0, btExtra, nTotSize, nSize);//24 00  
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes((byte)':'), 0, btExtra, nTotSize, m_nSizeOfByte);  //3A
      nTotSize += m_nSizeOfByte;
      // ACK
      nSize = sizeof(UInt32);
      // data.nNo is written as 4 bytes here, and Make4Upload and Make4DeleteOne rely on the same
      // width. Changing the field's type changes the byte count and the frame layout.
      Buffer.BlockCopy(BitConverter.GetBytes(data.nNo), 0, btExtra, nTotSize, nSize);//65 00 00 00
      nTotSize += nSize;
      // NAME
      nSize = 32;
      if (!string.IsNullOrEmpty(data.strName))
      {
        btName = Zaldetor.Scale.Language.GetBufferAsCodePage(data.strName, nLanguage);
                // An encoded name of 32 bytes or more is cut to 31 bytes plus a 0 terminator, so
                // the scale always sees a terminated string. Shorter names are zero-padded by the
                // fresh buffer.
                if (btName.Length >= nSize)
        {
          // 이런꼼수를....ㅠㅠ
          btName[31] = 0;
          Buffer.BlockCopy(btName, 0, btExtra, nTotSize, nSize);
        }
        else
        {
          Buffer.BlockCopy(btName, 0, btExtra, nTotSize, btName.Length);
        }
      }
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes(':'), 0, btExtra, nTotSize, m_nSizeOfByte);  //3A
      nTotSize += m_nSizeOfByte;
      //Checksum
      nCheckIdx = nTotSize;
      // BCC starts after the two header bytes and runs for nCheckIdx bytes as passed to GetBccSum.
      btExtra[nTotSize] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx);
      nTotSize += m_nSizeOfByte;
      // End
      btExtra[nTotSize] = 0x0D;
      nTotSize += m_nSizeOfByte;

      // 사이즈만큼 버퍼 만든다
      if (btBuffer == null)
      {
        // btExtra is a 4096-byte scratch area; only the first nTotSize bytes form the frame that
        // is sent.
        btBuffer = new byte[nTotSize];
      }

      Buffer.BlockCopy(btExtra, 0, btBuffer, 0, nTotSize);

      nResult = 1;

      return btBuffer;
    }

    /// <summary>
    /// 저울연결 소켓(또는 시리얼포트)로 보낼 MULTI_UPLOAD 타입의 명령 패킷 버퍼 포인터를 만드는 함수
    /// make scale connection socket(or serial port) send packet buffer for UPLOAD type
    /// </summary>
    /// <param name="nLanguage">언어 지원을 위한 코드페이지 키</param>
    /// <param name="sendData">명령(송신 데이터) 패킷(IData)</param>
    /// <param name="nResult">ref 산출 결과(int 값) 포인터</param>
    /// <returns>소켓으로 송신 명령 패킷의 버퍼 포인터</returns>
    public byte[] Make4Upload(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      byte[] btExtra = new byte[MAX_PACKET_SIZE]; ;
      uint nPackLength = 0;
      UInt16 nCmd = 0;
      int nCheckIdx = 0;
      int nTotSize = 0; // 전체 버퍼 크기 설정
      int nSize = 0; // 버퍼에 실제 채워질 크기
      Zaldetor.Scale.Data.Structure.Origin data = null;

      data = (Zaldetor.Scale.Data.Structure.Origin)sendData;

      // STX
      Buffer.BlockCopy(BitConverter.GetBytes((byte)'R'), 0, btExtra, nTotSize, m_nSizeOfByte); //52
      nTotSize += m_nSizeOfByte;
      Buffer.BlockCopy(BitConverter.GetBytes((byte)'O'), 0, btExtra, nTotSize, m_nSizeOfByte);//4F
      nTotSize += m_nSizeOfByte;
      // Length
      nPackLength = 0;
      nSize = sizeof(uint);
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLength), 0, btExtra, nTotSize, nSize); //00 00 00 00
      nTotSize += nSize;
      // SEL
      Buffer.BlockCopy(BitConverter.GetBytes((byte)',' ), 0, btExtra, nTotSize, m_nSizeOfByte);//2C
      nTotSize += m_nSizeOfByte;
      // CMD ID  
      nCmd = 0x04;
      nSize = sizeof(UInt16);
      Buffer.BlockCopy(BitConverter.GetBytes(nCmd), 0, btExtra, nTotSize, nSize);//04 00
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes((byte)':'), 0, btExtra, nTotSize, m_nSizeOfByte);//3A
      nTotSize += m_nSizeOfByte;
      // ACK
      nPackLength = data.nNo;
      nSize = sizeof(uint);
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLength), 0, btExtra, nTotSize, nSize);//data.nNo
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes((byte)':'), 0, btExtra, nTotSize, m_nSizeOfByte);//3A
      nTotSize += m_nSizeOfByte;
      //Checksum
      nCheckIdx = nTotSize;
      // The count passed for the checksum here is nCheckIdx - 2, unlike the download and delete
      // builders, which pass nCheckIdx.
      btExtra[nTotSize] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx - 2);//2/06
      nTotSize += m_nSizeOfByte;
      // End
      btExtra[nTotSize] = 0x0D;
      nTotSize += m_nSizeOfByte;

      // 사이즈만큼 버퍼 만든다
      if (btBuffer == null)
      {
        btBuffer = new byte[nTotSize];
      }

      Buffer.BlockCopy(btExtra, 0, btBuffer, 0, nTotSize);

      // The buffer is always 17 bytes long at this point, so nResult is always 1.
      if (btBuffer.Length > 0)
      {
        nResult = 1;
      }
      else
      {
        nResult = 0;
      }
      return btBuffer;
    }

    /// <summary>
    /// 저울연결 소켓(또는 시리얼포트)로 보낼 DELETE_ONE 타입의 명령 패킷 버퍼 포인터를 만드는 함수
    /// make scale connection socket(or serial port) send packet buffer for DELETE_ONE type
    /// </summary>
    /// <param name="nLanguage">언어 지원을 위한 코드페이지 키</param>
    /// <param name="sendData">명령(송신 데이터) 패킷(IData)</param>
    /// <param name="nResult">ref 산출 결과(int 값) 포인터</param>
    /// <returns>소켓으로 송신 명령 패킷의 버퍼 포인터</returns>
    public byte[] Make4DeleteOne(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
    {
      byte[] btBuffer = null;
      byte[] btExtra = new byte[MAX_PACKET_SIZE]; ;
      int nTotSize = 0; // 전체 버퍼 크기 설정
      int nSize = 0; // 버퍼에 실제 채워질 크기
      int nCheckIdx = 0;
      int nPackLength = 0;
      UInt16 nCmd = 0;
      uint nAck = 0;
      Zaldetor.Scale.Data.Structure.Origin data = null;

      data = (Zaldetor.Scale.Data.Structure.Origin)sendData;

      if (data.nNo < 1)
      {
        nResult = -1003;
        return btBuffer;
      }

      nAck = data.nNo;

      // STX
      Buffer.BlockCopy(BitConverter.GetBytes((byte)'W'), 0, btExtra, nTotSize, m_nSizeOfByte);//57
      nTotSize += m_nSizeOfByte;
      Buffer.BlockCopy(BitConverter.GetBytes((byte)'O'), 0, btExtra, nTotSize, m_nSizeOfByte);//4F
      nTotSize += m_nSizeOfByte;
      // Reserved
      nPackLength = 0;
      nSize = sizeof(int);
      Buffer.BlockCopy(BitConverter.GetBytes(nPackLength), 0, btExtra, nTotSize, nSize); //00 00 00 00
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes((byte)',' ), 0, btExtra, nTotSize, m_nSizeOfByte);//2C
      nTotSize += m_nSizeOfByte;
      // CMD ID
      nCmd = 0x0004;
      nSize = sizeof(UInt16);
      Buffer.BlockCopy(BitConverter.GetBytes(nCmd), 0, btExtra, nTotSize, nSize);
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes((byte)':'), 0, btExtra, nTotSize, m_nSizeOfByte);//3A
      nTotSize += m_nSizeOfByte;
      // ACK
      nSize = sizeof(uint);
      Buffer.BlockCopy(BitConverter.GetBytes(nAck), 0, btExtra, nTotSize, nSize);
      nTotSize += nSize;
      // Separator
      Buffer.BlockCopy(BitConverter.GetBytes((byte)':'), 0, btExtra, nTotSize, m_nSizeOfByte);//3A
      nTotSize += m_nSizeOfByte;
      //Checksum
      nCheckIdx = nTotSize;
      btExtra[nTotSize] = CHECKSUM.GetBccSum(btExtra, 2, nCheckIdx);//2/06
      nTotSize += m_nSizeOfByte;
      // End
      btExtra[nTotSize] = 0x0D;//0D
      nTotSize += m_nSizeOfByte;

      if (btBuffer == null)
      {
        btBuffer = new byte[nTotSize];
      }

      Buffer.BlockCopy(btExtra, 0, btBuffer, 0, nTotSize);

      nResult = 1;

      return btBuffer;
    }
    #endregion

    #region interprete_packet_data_for_tcpip_with_application_level_protocol
    /// <summary>
    /// 저울연결 소켓(또는 시리얼포트)로 받은 DOWNLOAD 타입의 명령 패킷 버퍼를 읽어 반환인 IData에 속성을 설정하는 함수
    /// receive scale connection socket(or serial port) packet buffer (for DOWNLOAD type)
    /// </summary>
    /// <param name="nLanguage">언어 지원을 위한 코드페이지 키</param>
    /// <param name="btNowBuffer">명령(수신 데이터) 패킷의 버퍼 포인터</param>
    /// <param name="nNowSize">버퍼 크기</param>
    /// <param name="scaleConnect">TCPIP Socket, Serial Port Priphel</param>
    /// <param name="nResult">ref 산출 결과(int 값) 포인터</param>
    /// <param name="nCommState">ref 통신 결과 상태(int 값) 포인터</param>
    /// <returns>수신 명령 패킷(IData)</returns>
    public IData Interprete4Dowlnoad(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      // 다운로드
      Zaldetor.Scale.Data.Structure.Origin recvData = new Zaldetor.Scale.Data.Structure.Origin();

      // An empty receive sets state -97 without touching nResult.
      if (btNowBuffer == null || nNowSize == 0)
      {
        nCommState = -97;
        recvData.nNo = 0;
        return recvData;
      }

      // CheckRecvPacket gathers fragments into the connection's own buffer. Everything below reads
      // that buffer, not btNowBuffer.
      nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

      if (nResult != 1)
      {
        return recvData;
      }
      byte btChksum;
      byte[] btBuffer = null;
      int nCount = 0;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nCount = ((Ethernet.Client)scaleConnect).m_nRecvCurSize;
        btBuffer = ((Ethernet.Client)scaleConnect).m_arrRecvBuffer;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nCount = ((Serial.Port)scaleConnect).m_nRecvCurSize;
        btBuffer = ((Serial.Port)scaleConnect).m_arrRecvBuffer;
      }

      // An ACK starts with 'G','O'.
      if (btBuffer[0] == 0x47 && btBuffer[1] == 0x4F)
      {
        // ACK_EXTA	
        btChksum = CHECKSUM.GetBccSum(btBuffer, 2, nCount - 4);
        if ((btBuffer[nCount - 2] & 0xFF) == btChksum)//Response, checksum OK
        {
          nCommState = 1;
          recvData.nNo = 1;
        }
        else
        {
          nCommState = -254;
          recvData.nNo = 0;
          // nResult 1 marks the exchange as finished even though the checksum failed; the failure
          // is carried only in nCommState -254.
          nResult = 1;
        }
      }
      else
        // NAK
      {
        UInt16 nPackLen = 0;
        int nTemp;
        // NAK body: a UInt16 length at offset 7. Only when that length is 5 is the scale's error
        // code read from byte 14; any other length maps to -84.
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        if (nPackLen == 5)
        {
          nTemp = btBuffer[14];
        }
        else
        {
          nTemp = -84;
        }

        // Known scale codes are turned into this library's negative states. Unknown codes pass
        // through as positive values, so callers cannot assume states are negative or 1.
        switch (nTemp)
        {
          case 153://Indicator Preparing Error
            nCommState = -89;
            break;
          case 149://Downloading Data Error
            nCommState = -95;
            break;
          case 254:
            nCommState = -254;
            break;
          default:
            nCommState = nTemp;
            break;
        }
        recvData.nNo = 0;
        nResult = 1;
      }

      return recvData;
    }

    /// <summary>
    /// 저울연결 소켓(또는 시리얼포트)로 받은 UPLOAD 타입의 명령 패킷 버퍼를 읽어 반환인 IData에 속성을 설정하는 함수
    /// receive scale connection socket(or serial port) packet buffer (for UPLOAD type)
    /// </summary>
    /// <param name="nLanguage">언어 지원을 위한 코드페이지 키</param>
    /// <param name="btNowBuffer">명령(수신 데이터) 패킷의 버퍼 포인터</param>
    /// <param name="nNowSize">버퍼 크기</param>
    /// <param name="scaleConnect">TCPIP Socket, Serial Port Priphel</param>
    /// <param name="nResult">ref 산출 결과(int 값) 포인터</param>
    /// <param name="nCommState">ref 통신 결과 상태(int 값) 포인터</param>
    /// <returns>수신 명령 패킷(IData)</returns>
    public IData Interprete4Upload(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      IData recvData = null;
      Zaldetor.Scale.Data.Structure.Origin origin = null;
      byte[] btName = null;
      byte btChksum;
      UInt16 nPackLen = 0;
      int nCount = 0;
      UInt32 nRecvNo;
      int nSize, nSizeOrigin;

      nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
      if (nResult != 1)
      {
        // On an incomplete or discarded packet this returns null, not an empty record.
        return origin;
      }

      byte[] btBuffer = null;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nCount = ((Ethernet.Client)scaleConnect).m_nRecvCurSize;
        btBuffer = ((Ethernet.Client)scaleConnect).m_arrRecvBuffer;
        recvData = ((Ethernet.Client)scaleConnect).BackupSendData.arrData[0];
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nCount = ((Serial.Port)scaleConnect).m_nRecvCurSize;
        btBuffer = ((Serial.Port)scaleConnect).m_arrRecvBuffer;
        recvData = ((Serial.Port)scaleConnect).BackupSendData.arrData[0];
      }

      origin = (Zaldetor.Scale.Data.Structure.Origin)recvData;

      nSizeOrigin = 0;

      if (btBuffer[0] == 0x57)
      {
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        btChksum = CHECKSUM.GetBccSum(btBuffer, 2, nCount - 4);//2/06
        if ((btBuffer[nCount - 2] & 0xFF) == btChksum)//Response, checksum OK
        {
          nCommState = 1;

          if (btBuffer[1] == 0x4F)
          {
            // The record number is at offset 10 as a UInt32. Convert.ToUInt16 throws
            // OverflowException for values above 65535.
            nRecvNo = BitConverter.ToUInt32(btBuffer, 10);
            origin.nNo = System.Convert.ToUInt16(nRecvNo);

            nSize = 32;
            nSizeOrigin = 14;
            btName = new byte[nSize];
            // The name is the 32 bytes at offset 14. Trailing NULs from the zero padding are
            // trimmed after decoding.
            Array.Copy(btBuffer, nSizeOrigin, btName, 0, nSize);
            origin.strName = Zaldetor.Scale.Language.GetUnicodStringOfBuffer(btName, nLanguage, -1).Trim(new char[] { '\0' });  // byte[]를 컴퓨터에서 아는 유니코드 기반 string으로 변경

            // Record number 0 and 0xFFFF carry special meanings from the scale: end of list and
            // error.
            if (origin.nNo == 0)
            {
              nCommState = -99;
            }
            else if (origin.nNo == 0xFFFF)
            {
              nCommState = -95;
            }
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
        // A NAK in upload mode reports the negated raw scale code, e.g. code 149 becomes -149. The
        // download and delete interpreters map codes instead.
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);

        if (nPackLen == 5)
        {
          nCommState = -btBuffer[14];
        }
        else
        {
          nCommState = -84;
        }

        origin.nNo = 0;
        nResult = 1;
      }

      return origin;
    }

    /// <summary>
    /// 저울연결 소켓(또는 시리얼포트)로 받은 DELETE_ONE 타입의 명령 패킷 버퍼를 읽어 반환인 IData에 속성을 설정하는 함수
    /// receive scale connection socket(or serial port) packet buffer (for DELETE_ONE type)
    /// </summary>
    /// <param name="nLanguage">언어 지원을 위한 코드페이지 키</param>
    /// <param name="btNowBuffer">인터페이스 버퍼</param>
    /// <param name="nNowSize">버퍼 크기</param>
    /// <param name="scaleConnect">TCPIP Socket, Serial Port Priphel</param>
    /// <param name="nResult">ref 산출 결과(int 값) 포인터</param>
    /// <param name="nCommState">ref 통신 결과 상태(int 값) 포인터</param>
    /// <returns>수신 명령 패킷(IData)</returns>
    public IData Interprete4DeleteOne(int nLanguage, byte[] btNowBuffer, int nNowSize, ref IConnect scaleConnect, ref int nResult, ref int nCommState)
    {
      Zaldetor.Scale.Data.Structure.Origin recvData = new Zaldetor.Scale.Data.Structure.Origin();

      if (btNowBuffer == null || nNowSize == 0)
      {
        nCommState = -97;
        recvData.nNo = 0;
        return recvData;
      }

      nResult = CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);

      if (nResult != 1)
      {
        return recvData;
      }
      byte btChksum;
      byte[] btBuffer = null;
      int nCount = 0;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nCount = ((Ethernet.Client)scaleConnect).m_nRecvCurSize;
        btBuffer = ((Ethernet.Client)scaleConnect).m_arrRecvBuffer;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nCount = ((Serial.Port)scaleConnect).m_nRecvCurSize;
        btBuffer = ((Serial.Port)scaleConnect).m_arrRecvBuffer;
      }

      if (btBuffer[0] == 0x47 && btBuffer[1] == 0x4F)
      {
        // ACK_EXTA	
        btChksum = CHECKSUM.GetBccSum(btBuffer, 2, nCount - 4);
        if ((btBuffer[nCount - 2] & 0xFF) == btChksum)//Response, checksum OK
        {
          nCommState = 1;
          recvData.nNo = 1;
        }
        else
        {
          nCommState = -254;
          recvData.nNo = 0;
          nResult = 1;
        }
      }
      else
        // NAK
      {
        UInt16 nPackLen = 0;
        int nTemp;
        nPackLen = BitConverter.ToUInt16(btBuffer, 7);
        if (nPackLen == 5)
        {
          nTemp = btBuffer[14];
        }
        else
        {
          nTemp = -84;
        }

        switch (nTemp)
        {
          case 153://Indicator Preparing Error
            nCommState = -89;
            break;
          case 149://Downloading Data Error
            nCommState = -95;
            break;
          case 254:
            nCommState = -254;
            break;
          default:
            nCommState = nTemp;
            break;
        }
        recvData.nNo = 0;
        nResult = 1;
      }

      return recvData;
    }
    #endregion

    #region check_packet_data
    /// <summary>
    /// 수신된 패킷에 대해서 0x47, 0x4F로 시작하는 패킷인지 체크하는 루틴
    /// 국내 실사용 저울 지원 명령 목록에서는 이 루틴에서 체크
    /// </summary>
    /// <param name="btRecvBuffer">수신 버퍼</param>
    /// <param name="nRecvSize">수신 버퍼 크기</param>
    /// <param name="scaleConnect">TCPIP Socket, Serial Port Priphel</param>
    /// <returns>버퍼에 대해 패킷 체크가 완료되었는지 확인해주는 자료</returns>
    int CheckRecvPacket(byte[] btRecvBuffer, int nRecvSize, ref IConnect scaleConnect)
    {
      int nRet = 8;
      int nRecvCurSize = 0;
      int nRecvExpectSize = 0;
      int nWorkType = 0;

      byte[] btBuffer = null;

      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        nRecvCurSize = ((Ethernet.Client)scaleConnect).m_nRecvCurSize;
        nRecvExpectSize = ((Ethernet.Client)scaleConnect).m_nRecvExpectSize;
        nWorkType = ((Ethernet.Client)scaleConnect).WorkType;
        btBuffer = ((Ethernet.Client)scaleConnect).m_arrRecvBuffer;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        nRecvCurSize = ((Serial.Port)scaleConnect).m_nRecvCurSize;
        nRecvExpectSize = ((Serial.Port)scaleConnect).m_nRecvExpectSize;
        nWorkType = ((Serial.Port)scaleConnect).WorkType;
        btBuffer = ((Serial.Port)scaleConnect).m_arrRecvBuffer;
      }

      // Data that would overrun either array empties the accumulation buffer and resets both
      // counters, so the next fragment starts a new packet.
      if (nRecvSize > 0 && (nRecvSize > btRecvBuffer.Length || Math.Max(nRecvCurSize, 0) + nRecvSize > btBuffer.Length))
      {
        if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
        {
          Array.Clear(btBuffer, 0, btBuffer.Length);
          ((Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
          ((Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
        }
        else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
        {
          Array.Clear(btBuffer, 0, btBuffer.Length);
          ((Serial.Port)scaleConnect).m_nRecvCurSize = 0;
          ((Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
        }
        return 0;
      }

      // A nonzero current size means this fragment continues a packet. Otherwise the buffer is
      // cleared and the fragment starts a new one.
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
      {
        return nRet;
      }
      // The size is saved back before the header checks so a partial packet survives until the
      // next call.
      if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
      {
        ((Ethernet.Client)scaleConnect).m_nRecvCurSize = nRecvCurSize;
      }
      else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
      {
        ((Serial.Port)scaleConnect).m_nRecvCurSize = nRecvCurSize;
      }

      // The expected size is fixed once, when more than 10 bytes have arrived and no size is known
      // yet. Upload replies must start with 0x57 or 0x4E, other replies with 0x47 or 0x4E;
      // anything else is dropped.
      if (nRecvExpectSize == 0 && nRecvCurSize > MIN_PACKET_SIZE)
      {
        if ((nWorkType == (int)WorkType.UPLOAD) || (nWorkType == (int)WorkType.UPLOAD_ALL) || (nWorkType == (int)WorkType.MULTI_UPLOAD))
        {
          if (btBuffer[0] != 0x57 && btBuffer[0] != 0x4E)
          {
            if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
            {
              Array.Clear(btBuffer, 0, btBuffer.Length);
              ((Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
              ((Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
            }
            else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
            {
              Array.Clear(btBuffer, 0, btBuffer.Length);
              ((Serial.Port)scaleConnect).m_nRecvCurSize = 0;
              ((Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
            }
            return 0;
          }
        }
        else if (btBuffer[0] != 0x47 && btBuffer[0] != 0x4E)
        {
          if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
          {
            Array.Clear(btBuffer, 0, btBuffer.Length);
            ((Ethernet.Client)scaleConnect).m_nRecvCurSize = 0;
            ((Ethernet.Client)scaleConnect).m_nRecvExpectSize = 0;
          }
          else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
          {
            Array.Clear(btBuffer, 0, btBuffer.Length);
            ((Serial.Port)scaleConnect).m_nRecvCurSize = 0;
            ((Serial.Port)scaleConnect).m_nRecvExpectSize = 0;
          }
          return 0;
        }
        int nOffset = 3;
        UInt16 nTemp = 0;
        // Only the low byte of the length at offset 7 is used.
        nTemp = Convert.ToUInt16(btBuffer[7]);

        if (((nWorkType == (int)WorkType.UPLOAD) || (nWorkType == (int)WorkType.UPLOAD_ALL) || (nWorkType == (int)WorkType.MULTI_UPLOAD))
          && btBuffer[0] == 0x57 && btBuffer[1] == 0x4F)
        {
          // Upload 'W','O' replies are capped at 36 bytes. Shorter ones expect their length plus
          // 13 bytes of framing.
          if (nTemp > 36)
          {
            nRecvExpectSize = 36;
          }
          else
          {
            nRecvExpectSize = nTemp + 10 + nOffset;
          }
        }
        else
        {
          // The body length plus 13 bytes of framing. Example: a length byte of 5 expects 18
          // bytes.
          nRecvExpectSize = nTemp + 10 + nOffset;
        }


        if (scaleConnect.GetKind() == (int)ConnectKind.Ethernet)
        {
          ((Ethernet.Client)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
        }
        else if (scaleConnect.GetKind() == (int)ConnectKind.Serial)
        {
          ((Serial.Port)scaleConnect).m_nRecvExpectSize = nRecvExpectSize;
        }
      }
      // Stays 8 until at least the expected number of bytes has been gathered.
      if (nRecvCurSize >= nRecvExpectSize && nRecvExpectSize > 0)
      {
        nRet = 1;
      }

      return nRet;
    }
    #endregion
  }
  #endregion
}
