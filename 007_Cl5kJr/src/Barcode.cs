/*
 * Builds request packets that download, upload and delete barcode entries on a scale, and parses
 * the scale's replies. The operation is chosen from the WorkType of the ScaleDevice behind the
 * connection. MakePacket and RecvPacket are the entry points, and both dispatch on the same
 * WorkType, so a reply is interpreted by whatever sequence the device holds at the time it
 * arrives. Replies can arrive in chunks. Each interpreter first passes the chunk to
 * CheckRecvPacket, which gathers it into the connection's own receive buffer and size counters,
 * and parses only once a full packet is present. Outcomes come back through the ref parameters
 * nResult and nCommState as well as through the returned IData.
 */
using System;
using System.Text;
using Zaldetor;
using Zaldetor.Scale;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace Cl5kJr
{
    internal class Barcode
    {
	/// <summary>
	/// Field widths in bytes. Every write advances the cursor nCurrent by one of these, so a packet
	/// is laid out strictly in the order of the statements.
	/// </summary>
	private const Int32 m_nSizeOfByte = 1;
	private const Int32 m_nSizeOfUInt16 = 2;
	private const Int32 m_nSizeOfUInt32 = 4;


	Int32	UserLevel;
	public	Barcode(Int32 nUserLevel)
	{
	    UserLevel   = nUserLevel;
	}

	#region Make Packet
	/// <summary>
	/// Returns null and leaves nResult untouched when the connection is neither IP nor serial
	/// (WorkType then stays 0) or when the work type is not one of the three barcode sequences
	/// handled here.
	/// </summary>
	public Byte[] MakePacket(Int32 nLanguage, IConnect scaleConnect, IData sendData, ref Int32 nResult)
	{
	    Byte[] sendBuffer = null;
	    int		nWorkType = 0;

	    // Both branches cast to ScaleDevice and read the same WorkType, so a connection of either
	    // kind is expected to be a ScaleDevice.
	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		nWorkType	= (scaleConnect as ScaleDevice).WorkType;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		nWorkType	= (scaleConnect as ScaleDevice).WorkType;
	    }

	    switch(nWorkType)
	    {
	    case (Int32)Sequecns.CA_SEQ_BAR_DOWNLOAD:		// 1000
		sendBuffer	= Make4Download(nLanguage, scaleConnect, sendData, ref nResult);
		break;
	    case (Int32)Sequecns.CA_SEQ_BAR_UPLOAD_ALL:		// 2002
		// バーコード・データをアップロードする。
		SetNextUploadNo(scaleConnect, ref sendData);
		sendBuffer	= Make4Upload(nLanguage, scaleConnect, sendData, ref nResult);
		break;
	    case (Int32)Sequecns.CA_SEQ_BAR_DELETE_ONE:		// 5000
		sendBuffer	= Make4DeleteOne(nLanguage, scaleConnect, sendData, ref nResult);
		break;
	    }

	    // 送信パケットと送信コマンドを返します。
	    return sendBuffer;
	}
	#endregion

	#region Recv Packet
	/// <summary>
	/// Called once per received chunk. Until the packet is complete, the download and delete
	/// interpreters return a fresh object with nNo at its default, while the upload interpreter
	/// returns null. An unmatched work type or connection kind also yields null.
	/// </summary>
	public IData RecvPacket(Int32 nLanguage, Byte[] btRecvBuffer, Int32 nRecvSize, ref IConnect scaleConnect, 
	    ref Int32 nResult, ref Int32 nCommState)
	{
	    IData           recvData	= null;
	    int		    nWorkType	= 0;

	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		nWorkType	= (scaleConnect as ScaleDevice).WorkType;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		nWorkType	= (scaleConnect as ScaleDevice).WorkType;
	    }


	    switch(nWorkType)
	    {
	    case (Int32)Sequecns.CA_SEQ_BAR_DOWNLOAD:	// 1000
		// 応答パケットを解析します。
		recvData	= Interprete4Dowlnoad(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, 
		    ref nResult, ref nCommState);
		break;
	    case (Int32)Sequecns.CA_SEQ_BAR_UPLOAD_ALL:	// 2002
		// 応答パケットを解析します。
		recvData	= Interprete4Upload(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, 
		    ref nResult, ref nCommState);
		// TGCode	= 2002で成功
		nCommState	= ChangeStateForUploadAll(nCommState);	// 2002
		break;
	    case (Int32)Sequecns.CA_SEQ_BAR_DELETE_ONE:	// 5000
		// 応答パケットを解析します。
		recvData	= Interprete4DeleteOne(nLanguage, btRecvBuffer, nRecvSize, ref scaleConnect, 
		    ref nResult, ref nCommState);
		break;
	    }

	    // 送信パケットと送信コマンドを返します。
	    return recvData;
	}
	#endregion
	// Supports multiple send.
	private void SetNextUploadNo(IConnect scaleConnect, ref IData sendData)
	{
	    // Example: with CountOnMultiSend = 0 the request asks for number 1, and with 4 it asks for
	    // 5. In the default unchecked context the UInt16 cast keeps only the low 16 bits, so a
	    // count of 65535 gives 0.
	    Int32	MultiSendNo	= 0;

	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		MultiSendNo	= (scaleConnect as ScaleDevice).CountOnMultiSend;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		MultiSendNo	= (scaleConnect as ScaleDevice).CountOnMultiSend;
	    }

	    ( (Zaldetor.Scale.Data.Structure.Barcode)sendData ).nNo = (UInt16)(MultiSendNo + 1);
	}

	// 2002(TGCode)がマルチ応答パケットの-99として受信された場合、1に憶設定されているため、１をリターンします。
	// 1が受信された場合は-101をリターンします。
	// それ以外は元の値をそのままリターンします。
	private int	ChangeStateForUploadAll(int nCommState)
	{
	    // States other than -99 and END pass through unchanged, including -95 for number 0xFFFF
	    // and every error state.
	    int		nCommResult= nCommState;

	    switch(nCommState)
	    {
		case -99:
		    nCommResult	= 1;
		    break;
		case (int)Zaldetor.Scale.Event.STATUS.END:
		    nCommResult	= -101;
		    break;
		default:
		    break;
	    }

	    return  nCommResult;
	}

	#region Make Packet
	/// <summary>
	/// Packet layout: STX_W and STX_B at 0-1, four zero bytes at 2-5, BGN_DTE at 6, size at 7-8,
	/// BGN_CMP at 9, number at 10-13, type at 14, format field from 15, then END_CMP, BCC and
	/// END_DTE. With a format width F the packet is 18 + F bytes long.
	/// </summary>
	public Byte[] Make4Download(Int32 nLanguage, IConnect scaleConnect, IData sendData, ref Int32 nResult)
	{
	    Byte[]  sendBuffer	= null;
	    Byte[]  clonedBuffer = null;
	    // tempBuffer starts zeroed, so any unwritten part of a fixed-width field goes out as zero
	    // bytes. The whole packet must fit in CA_CONNECT_DEFAULT_MTU_SIZE, or BlockCopy throws.
	    Byte[]  tempBuffer	= new Byte[Constant.CA_CONNECT_DEFAULT_MTU_SIZE];
	    UInt32  nTempUInt32	= 0;
	    UInt16  nTempUInt16	= 0;
	    int	    nTargetSize	= 0;
	    int	    nCurrent		= 0;

	    Zaldetor.Scale.Data.Structure.Barcode command = sendData as Zaldetor.Scale.Data.Structure.Barcode;

	    nTempUInt32		= command.nNo;
	    // Number 0 is refused before anything is written: the method returns null with nResult set
	    // to INVALID_BAR_CODE_NUMBER.
	    if(command.nNo < 1)
	    {	    // Invalid Bar-Code Number 不正なバーコード番号。
		nResult	= (int)Zaldetor.Scale.Event.STATUS.INVALID_BAR_CODE_NUMBER;
		return sendBuffer;
	    }

	    // Header (2 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.STX_W), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.STX_B), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // ※2(4 Byte)
	    nTempUInt32	= (UInt32)0;
	    // This 4-byte field is always zero in the requests built by this class.
	    nTargetSize	= m_nSizeOfUInt32;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt32), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ','(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_DTE), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // Packet size(2 Byte) 36固定
	    nTempUInt16	= (UInt16)Constant.CA_CONNECT_DEFAULT_PACKET_SIZE_4DNLOAD;
	    nTargetSize	= m_nSizeOfUInt16;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt16), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ':'(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_CMP), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // Bar-Code Number （4 Byte）
	    nTempUInt32	= command.nNo;
	    nTargetSize	= m_nSizeOfUInt32;
	    // BitConverter uses the machine's byte order, so on little-endian platforms the number
	    // goes out low byte first.
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt32), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // Bar-Code Type (1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(command.nType), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // 画面シンボル（31Byte）

	    if(clonedBuffer != null)
		Array.Clear(clonedBuffer, 0, clonedBuffer.Length);

	    clonedBuffer= null;
	    // The format field has a fixed width. The encoded string is cut to that width or left
	    // zero-padded, and a null strFormat leaves the field all zeros; the cursor advances by the
	    // full width in every case.
	    nTargetSize	= Constant.CA_CONNECT_BARCODE_SIZE_FORMAT;
	    if(command.strFormat != null)
	    {
		// Encoding depends on nLanguage, so the byte length can differ from the character count.
		// The cut is made in bytes and may split a multi-byte character.
		clonedBuffer= Language.GetBufferAsCodePage(command.strFormat, nLanguage);

		if(clonedBuffer.Length > nTargetSize)
		    Buffer.BlockCopy(clonedBuffer, 0, tempBuffer, nCurrent, nTargetSize);
		else
		    Buffer.BlockCopy(clonedBuffer, 0, tempBuffer, nCurrent, clonedBuffer.Length);
	    }
	    nCurrent	+= nTargetSize;

	    // ':'(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.END_CMP), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    Int32	endCount	= nCurrent;
	    // The BCC starts at offset 2, which leaves out the two header bytes. It is stored right
	    // after END_CMP, and END_DTE then closes the packet.
	    tempBuffer[nCurrent] = CHECKSUM.GetBccSum(tempBuffer, 2, endCount);	// ※3
	    nCurrent	+= m_nSizeOfByte;
	    tempBuffer[nCurrent]= CODE.END_DTE;
	    nCurrent	+= m_nSizeOfByte;

	    if(sendBuffer == null)
		sendBuffer = new Byte[nCurrent];
	    // Only the nCurrent bytes actually written are copied out, so the result has the exact
	    // packet length.
	    Buffer.BlockCopy(tempBuffer, 0, sendBuffer, 0, nCurrent);

	    // 送信パケットと送信コマンドを返します。
	    nResult	= (int)Zaldetor.Scale.Event.STATUS.END;
	    return sendBuffer;
	}

	/// <summary>
	/// Builds the 17-byte read request: STX_R and STX_B, four zero bytes, BGN_DTE, size 4, BGN_CMP,
	/// the number at 10-13, a second BGN_CMP, then BCC and END_DTE. The number is not range-checked
	/// here; in the upload-all flow it comes from SetNextUploadNo.
	/// </summary>
	public Byte[] Make4Upload(Int32 nLanguage, IConnect scaleConnect, IData sendData, ref Int32 nResult)
	{
	    Byte[]  sendBuffer	= null;
	    Byte[]  tempBuffer	= new Byte[Constant.CA_CONNECT_DEFAULT_MTU_SIZE];
	    UInt32  nTempUInt32	= 0;
	    UInt16  nTempUInt16	= 0;
	    int	    nTargetSize	= 0;
	    int	    nCurrent		= 0;

	    Zaldetor.Scale.Data.Structure.Barcode command = sendData as Zaldetor.Scale.Data.Structure.Barcode;

	    // Header (2 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.STX_R), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.STX_B), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // ※2(4 Byte)
	    nTempUInt32	= 0;
	    nTargetSize	= m_nSizeOfUInt32;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt32), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ','(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_DTE), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // Packet size(2 Byte) 4固定
	    nTempUInt16	= (UInt16)4;
	    nTargetSize	= m_nSizeOfUInt16;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt16), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ':'(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_CMP), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // Bar-Code Number （4 Byte）
	    nTempUInt32	= command.nNo;
	    nTargetSize	= m_nSizeOfUInt32;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt32), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ':'(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_CMP), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    Int32	endCount	= nCurrent;
	    // The third argument is endCount - 2, where endCount is the BCC's own position. On receive
	    // the checksum uses nRecvSize - 4 with the BCC at nRecvSize - 2, which is the same
	    // relation.
	    tempBuffer[nCurrent] = CHECKSUM.GetBccSum(tempBuffer, 2, endCount - 2);	// ※3
	    nCurrent	+= m_nSizeOfByte;
	    tempBuffer[nCurrent]= CODE.END_DTE;
	    nCurrent	+= m_nSizeOfByte;

	    if(sendBuffer == null)
		sendBuffer = new Byte[nCurrent];
	    Buffer.BlockCopy(tempBuffer, 0, sendBuffer, 0, nCurrent);

	    // 送信パケットと送信コマンドを返します。

	    if(sendBuffer.Length > 0)
		nResult	= (int)Zaldetor.Scale.Event.STATUS.END;
	    else
		nResult = (int)Zaldetor.Scale.Event.STATUS.NONE_USING;

	    return sendBuffer;
	}

	/// <summary>
	/// Builds a 17-byte packet with the STX_W and STX_B header of Make4Download but the short body
	/// of Make4Upload. That body is size 4 and the number between two BGN_CMP markers, followed by
	/// BCC and END_DTE. Number 0 is rejected here exactly as in Make4Download.
	/// </summary>
	public Byte[] Make4DeleteOne(Int32 nLanguage, IConnect scaleConnect, IData sendData, ref Int32 nResult)
	{
	    Byte[]  sendBuffer	    = null;
	    Byte[]  tempBuffer	    = new Byte[Constant.CA_CONNECT_DEFAULT_MTU_SIZE];
	    int	    nCurrent	    = 0;
	    int	    nTargetSize	    = 0;
	    UInt16  nTempUInt16	    = 0;
	    UInt32  nTempUInt32	    = 0;

	    Zaldetor.Scale.Data.Structure.Barcode command = sendData as Zaldetor.Scale.Data.Structure.Barcode;

	    if(command.nNo < 1)
	    {	    // Invalid Bar-Code Number 不正なバーコード番号。
		nResult	= (int)Zaldetor.Scale.Event.STATUS.INVALID_BAR_CODE_NUMBER;
		return sendBuffer;
	    }

	    nTempUInt32	    = command.nNo;

	    // Header (2 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.STX_W), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.STX_B), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // ※2(4 Byte)
	    nTempUInt32	= (UInt32)0;
	    nTargetSize	= m_nSizeOfUInt32;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt32), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ','(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_DTE), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    nTempUInt16	= (UInt16)4;
	    nTargetSize	= m_nSizeOfUInt16;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt16), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ':'(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_CMP), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    // Bar-Code Number （4 Byte）
	    nTempUInt32	= command.nNo;
	    nTargetSize	= m_nSizeOfUInt32;
	    Buffer.BlockCopy(BitConverter.GetBytes(nTempUInt32), 0, tempBuffer, nCurrent, nTargetSize);
	    nCurrent	+= nTargetSize;

	    // ':'(1 Byte)
	    Buffer.BlockCopy(BitConverter.GetBytes(CODE.BGN_CMP), 0, tempBuffer, nCurrent, m_nSizeOfByte);
	    nCurrent	+= m_nSizeOfByte;

	    Int32	endCount	= nCurrent;
	    tempBuffer[nCurrent] = CHECKSUM.GetBccSum(tempBuffer, 2, endCount);	// ※3
	    nCurrent	+= m_nSizeOfByte;
	    tempBuffer[nCurrent]= CODE.END_DTE;
	    nCurrent	+= m_nSizeOfByte;

	    if(sendBuffer == null)
		sendBuffer = new Byte[nCurrent];
	    Buffer.BlockCopy(tempBuffer, 0, sendBuffer, 0, nCurrent);

	    // 送信パケットと送信コマンドを返します。
	    nResult	= (int)Zaldetor.Scale.Event.STATUS.END;
	    return sendBuffer;
	}
	#endregion

	#region Interprete Send Packet
	/// <summary>
	/// Interprets the scale's answer to a download. In the returned object nNo is a success flag
	/// rather than a barcode number: 1 for a verified 'G' reply and 0 otherwise. Until
	/// CheckRecvPacket reports END, nResult holds that check's result and the caller has to keep
	/// supplying chunks.
	/// </summary>
	public IData Interprete4Dowlnoad(Int32 nLanguage, Byte[] btNowBuffer, Int32 nNowSize, ref IConnect scaleConnect, 
	    ref Int32 nResult, ref Int32 nCommState)
	{

	    Zaldetor.Scale.Data.Structure.Barcode responseData = new Zaldetor.Scale.Data.Structure.Barcode();

	    // SocketからRecevice前に相手と 接続が切れている場合。
	    if(btNowBuffer == null || nNowSize ==0)
	    {
		// 相手の処理中にソケットが切れている。
		nCommState	= (int)Zaldetor.Scale.Event.ERROR.LOST_CONNECTION; // 相手の応答が途切れました。
		responseData.nNo	= 0;
		return responseData;
	    }
	    nResult		= CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
	    if(nResult != (int)Zaldetor.Scale.Event.STATUS.END)
	    {	// 受信可能な状態はこのタイミングのみである。
		return responseData;
	    }


	    Byte    CheckSumValue   = 0;
	    Byte[]  recvBuffer	    = null;
	    int	    nRecvSize		    = 0;

	    // Parsing uses the accumulated buffer and size held by the connection, not btNowBuffer,
	    // which may hold only the latest chunk.
	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		nRecvSize		= (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
		recvBuffer		= (scaleConnect as Zaldetor.Ethernet.Client ).m_arrRecvBuffer;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		nRecvSize		= (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
		recvBuffer		= (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
	    }

	    // 'G' followed by STX_B marks an acknowledgement. Any other start is read as an error
	    // reply.
	    if(recvBuffer[0] == 'G' && recvBuffer[1] == CODE.STX_B)
	    {
		// The BCC covers offset 2 up to the byte before the checksum, which sits second to last
		// ahead of END_DTE. For example, a 17-byte reply has its checksum at byte 15 and is summed
		// with a third argument of 13.
		CheckSumValue   = CHECKSUM.GetBccSum(recvBuffer, 2, nRecvSize - 4);
		if((recvBuffer[nRecvSize - 2] & 0xFF) == CheckSumValue)
		{
		    nCommState	= (int)Zaldetor.Scale.Event.STATUS.END;
		    responseData.nNo	= 1;
		}
		else
		{
		    nCommState	= (int)Zaldetor.Scale.Event.ERROR.BAD_CHECK_SUM;
		    responseData.nNo	= 0;
		    nResult = 1;
		}
	    }
	    else
	    {	// 異常発生
		UInt16  SUBCODE	= 0;
		// Offsets 7-8 hold the size field. Size 5 means a five-byte body at offsets 10-14, so byte
		// 14 carries the error code. Any other size substitutes NOT_ENOUGH_SIZE, which then goes
		// through the same switch.
		SUBCODE	= BitConverter.ToUInt16(recvBuffer, 7);
		Int32   FTCode  = 0;
		if(SUBCODE == 0x05)
		{
		    FTCode  = recvBuffer[14];
		}
		else // SUBCODE == 0x04, other
		{
		    FTCode  = (int)Zaldetor.Scale.Event.ERROR.NOT_ENOUGH_SIZE;
		}

		// Codes 0x99, 0x95 and 0xFE map to named errors. Any other value becomes nCommState
		// unchanged; for example, byte 0x30 gives 48.
		switch(FTCode) {
		case 0x99:
		    nCommState = (int)Zaldetor.Scale.Event.ERROR.PRETARE_ON_PROCESS;
		    break;
		case 0x95:
		    nCommState = (int)Zaldetor.Scale.Event.ERROR.CUTTER_ERROR;
		    break;
		default:
		    if(FTCode == 0xFE)
		    {
		    nCommState = (int)Zaldetor.Scale.Event.ERROR.BAD_CHECK_SUM;
		    }
		    else
		    {
		    nCommState	= FTCode;
		    }
		    break;
		}
		responseData.nNo	= 0;
		// Every failure path after a complete packet replaces the END that CheckRecvPacket
		// returned with 1.
		nResult = 1;
	    }

	    return responseData;
	}

	/// <summary>
	/// Parses one entry during an upload. The result is not a new object: it is the entry held in
	/// the connection's BackupSendData.arrData[0], overwritten in place with the number, type and
	/// format read back. While the packet is incomplete the method returns null. It has no separate
	/// test for an empty chunk, because CheckRecvPacket returns CONTINUE in that case.
	/// </summary>
	public IData	Interprete4Upload(Int32 nLanguage, Byte[] btNowBuffer, Int32 nNowSize, ref IConnect scaleConnect, 
	    ref Int32 nResult, ref Int32 nCommState)
	{
	    IData           tmpData     = null;
	    Zaldetor.Scale.Data.Structure.Barcode   responseData= null;

	    Byte	    CheckSumValue   = 0;
	    UInt32	    TEMPULONG	    = 0;
	    UInt16	    SUBCODE	    = 0;

	    nResult	= CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
	    if(nResult != (int)Zaldetor.Scale.Event.STATUS.END)
	    {	// 受信可能な状態はこのタイミングのみである。
		return responseData;
	    }

	    Byte[]  recvBuffer	    = null;
	    int	    nRecvSize		    = 0;
	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		nRecvSize		= (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
		recvBuffer		= (scaleConnect as Zaldetor.Ethernet.Client ).m_arrRecvBuffer;
		tmpData			= (scaleConnect as Zaldetor.Ethernet.Client ).BackupSendData.arrData[0];
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		nRecvSize		= (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
		recvBuffer		= (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
		tmpData			= (scaleConnect as Zaldetor.Serial.Port).BackupSendData.arrData[0];
	    }
	    responseData    = (Zaldetor.Scale.Data.Structure.Barcode)tmpData;


	    // An upload reply is recognised by STX_W in the first byte alone. The second byte only
	    // decides whether fields are read.
	    if(recvBuffer[0] == CODE.STX_W)
	    {	// 応答
		SUBCODE = BitConverter.ToUInt16(recvBuffer, 7);
		CheckSumValue   = CHECKSUM.GetBccSum(recvBuffer, 2, nRecvSize - 4);
		if((recvBuffer[nRecvSize - 2] & 0xFF) == CheckSumValue)
		{
		    // END is set whenever the checksum matches, even if the second byte is not STX_B and
		    // no fields were read. Number 0 (end of the list) and 0xFFFF give -99 and -95.
		    nCommState	= (int)Zaldetor.Scale.Event.STATUS.END;
		    // 応答パケット(1)：バーコード番号が受け取られた場合
		    if(recvBuffer[1] == CODE.STX_B)
		    {
			// 値を格納します。
			int offset	= 10;	// TMPACK2

			// バーコード番号
			TEMPULONG = BitConverter.ToUInt32(recvBuffer, offset);	// nNo
			// Convert.ToUInt16 throws OverflowException if the 4-byte number is above 65535.
			responseData.nNo = Convert.ToUInt16(TEMPULONG);
			offset	+= 4;	// バーコード№
			// The body follows the Make4Download layout: number at 10-13, type at 14, and format
			// from 15 with width CA_CONNECT_BARCODE_SIZE_FORMAT.
			responseData.nType = recvBuffer[offset];
			offset	+= 1;	// Barcode Type
			Byte[]  temp    = new Byte[Constant.CA_CONNECT_BARCODE_SIZE_FORMAT];	// 画面シンボル
			Array.Copy(recvBuffer, offset, temp, 0, Constant.CA_CONNECT_BARCODE_SIZE_FORMAT);
			// Trim strips NUL padding from both ends; NULs inside the string are kept.
			responseData.strFormat = Language.GetUnicodStringOfBuffer(temp, nLanguage, -1).Trim(new Char[] { '\0' });

			if(responseData.nNo == 0)
			    nCommState	= -99;
			else if(responseData.nNo == 0xFFFF)
			    nCommState	= -95;
		    }
	        }
		else
		{
		    nCommState	= (int)Zaldetor.Scale.Event.ERROR.BAD_CHECK_SUM;
		    nResult = 1;
		}
	    }
	    else
	    {	// 異常発生
		SUBCODE	= BitConverter.ToUInt16(recvBuffer, 7);
		// The state is the negated code. With size 5 and byte 14 = 0x99 it becomes -153; with any
		// other size it is -0x54, which is -84. Codes are not mapped to named errors here.
		nCommState	= -( SUBCODE == 0x05 ? recvBuffer[14] : 0x54 );
		// This also zeroes nNo in the stored entry.
		responseData.nNo    = 0;
		nResult = 1;
	    }

	    return responseData;       
	}

	/// <summary>
	/// Uses the same framing, checksum test and error mapping as Interprete4Dowlnoad. nNo is set to
	/// 1 only when the scale acknowledges the delete with a valid checksum.
	/// </summary>
	public IData Interprete4DeleteOne(Int32 nLanguage, Byte[] btNowBuffer, Int32 nNowSize, ref IConnect scaleConnect, 
	    ref Int32 nResult, ref Int32 nCommState)
	{
	    Zaldetor.Scale.Data.Structure.Barcode responseData = new Zaldetor.Scale.Data.Structure.Barcode();

	    if(btNowBuffer == null || nNowSize ==0)
	    {
		// 相手の処理中にソケットが切れている。
		nCommState	= (int)Zaldetor.Scale.Event.ERROR.LOST_CONNECTION; // 相手の応答が途切れました。
		responseData.nNo	= 0;
		return responseData;
	    }
	    nResult		= CheckRecvPacket(btNowBuffer, nNowSize, ref scaleConnect);
	    if(nResult != (int)Zaldetor.Scale.Event.STATUS.END)
	    {	// 受信可能な状態はこのタイミングのみである。
		return responseData;
	    }


	    Byte    CheckSumValue   = 0;
	    Byte[]  recvBuffer	    = null;
	    int	    nRecvSize		    = 0;

	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		nRecvSize		= (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
		recvBuffer		= (scaleConnect as Zaldetor.Ethernet.Client ).m_arrRecvBuffer;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		nRecvSize		= (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
		recvBuffer		= (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
	    }

	    if(recvBuffer[0] == 'G' && recvBuffer[1] == CODE.STX_B)
	    {
		CheckSumValue   = CHECKSUM.GetBccSum(recvBuffer, 2, nRecvSize - 4);
		if((recvBuffer[nRecvSize - 2] & 0xFF) == CheckSumValue)
		{
		    nCommState	= (int)Zaldetor.Scale.Event.STATUS.END;
		    responseData.nNo	= 1;
		}
		else
		{
		    nCommState	= (int)Zaldetor.Scale.Event.ERROR.BAD_CHECK_SUM;
		    responseData.nNo	= 0;
		    nResult = 1;
		}
	    }
	    else
	    {	// 異常発生
		UInt16  SUBCODE	    = 0;
		SUBCODE	    = BitConverter.ToUInt16(recvBuffer, 7);
		Int32   FTCode	    = 0;
		if(SUBCODE == 0x05)
		{
		    FTCode  = recvBuffer[14];
		}
		else
		{
		    FTCode  = (int)Zaldetor.Scale.Event.ERROR.NOT_ENOUGH_SIZE;
		}

		switch(FTCode) {
		case 0x99:
		    nCommState = (int)Zaldetor.Scale.Event.ERROR.PRETARE_ON_PROCESS;
		    break;
		case 0x95:
		    nCommState = (int)Zaldetor.Scale.Event.ERROR.CUTTER_ERROR;
		    break;
		default:
		    if(FTCode == 0xFE)
		    {
		    nCommState	= (int)Zaldetor.Scale.Event.ERROR.BAD_CHECK_SUM;
		    }
		    else
		    {
		    nCommState	= FTCode;
		    }
		    break;
		}
		responseData.nNo	= 0;
		nResult	= 1;
	    }

	    return responseData;
	}
	#endregion

	#region Check Recieve Packet
	/// <summary>
	/// Reassembles a reply from chunks into the connection's m_arrRecvBuffer. Between calls the
	/// connection keeps m_nRecvCurSize (bytes gathered) and m_nRecvExpectSize (full length, 0 until
	/// known). The method returns END once the gathered bytes reach the expected length and
	/// CONTINUE while more are needed. It returns 0 after discarding the buffer because of a bad
	/// chunk or an unexpected first byte. The buffer is not reset on END, because the interpreters
	/// read it next.
	/// </summary>
	private Int32 CheckRecvPacket(Byte[] btRecvBuffer, Int32 nRecvSize, ref IConnect scaleConnect)
	{
	    Int32	nResult	= (int)Zaldetor.Scale.Event.STATUS.CONTINUE;
	    Int32	nCurSize    = 0;
	    Int32	ExpectSize  = 0;
	    Int32	nWorkType   = 0;
	    Byte[]	btData	    = null;

	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		nCurSize	= (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize;
		ExpectSize	= (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize;
		nWorkType	= (scaleConnect as ScaleDevice).WorkType;
		btData		= (scaleConnect as Zaldetor.Ethernet.Client).m_arrRecvBuffer;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		nCurSize	= (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize;
		ExpectSize	= (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize;
		nWorkType	= (scaleConnect as ScaleDevice).WorkType;
		btData		= (scaleConnect as Zaldetor.Serial.Port).m_arrRecvBuffer;
	    }

	    // A chunk that would not fit after the bytes already gathered, or an inconsistent size
	    // state, discards everything gathered so far instead of copying past the end of the
	    // buffer.
	    if(nRecvSize > 0 && (btRecvBuffer == null || btData == null || nRecvSize > btRecvBuffer.Length ||
		nCurSize < 0 || nRecvSize > btData.Length || nCurSize > btData.Length - nRecvSize))
	    {
		// 値初期化
		if(btData != null)
		    Array.Clear(btData, 0, btData.Length);
		if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
		{
		    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize				    = 0;
		    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize				    = 0;
		}
		else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
		{
		    (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize				    = 0;
		    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize				    = 0;
		}
		return 0;
	    }

	    // A nonzero count means a reply is in progress, so the chunk is appended. Otherwise the
	    // buffer is cleared and the chunk starts a new reply. An empty chunk changes nothing.
	    if(nCurSize > 0 && nRecvSize > 0)
	    {	// += command
		Array.Copy(btRecvBuffer, 0, btData, nCurSize, nRecvSize);
		nCurSize	+= nRecvSize;
	    }
	    else if(nRecvSize > 0)
	    {	// = command
		Array.Clear(btData, 0, btData.Length);
		Array.Copy(btRecvBuffer, 0, btData, 0, nRecvSize);
		nCurSize	= nRecvSize;
	    }
	    else
	    {
		return nResult;
	    }


	    if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
	    {
		(scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize	= nCurSize;
	    }
	    else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
	    {
		(scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize	= nCurSize;
	    }

	    // The expected length is worked out once, on the first call that has gathered more than 10
	    // bytes, enough to reach the size byte at offset 7. With 10 or fewer bytes, ExpectSize
	    // stays 0 and the result stays CONTINUE.
	    if(ExpectSize == 0 && nCurSize > 10)
	    {	// 最初の受け取り

		// Upload and info sequences expect STX_W or START_PAC as the first byte, and the others
		// expect 'G' or START_PAC. Any other first byte discards what has been gathered.
		if(nWorkType == (Int32)Sequecns.CA_SEQ_BAR_UPLOAD_ALL ||
		    nWorkType == (Int32)Sequecns.CA_SEQ_BAR_UPLOAD_ONE ||
		    nWorkType == (Int32)Sequecns.CA_SEQ_BAR_GET_ONE_INFO)
		{
		    if(btData[0] != CODE.STX_W && btData[0] != CODE.START_PAC)
		    {
			// 値初期化
			if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
			{
			    Array.Clear(btData, 0, btData.Length);
			    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize				    = 0;
			    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize				    = 0;
			}
			else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
			{
			    Array.Clear(btData, 0, btData.Length);
			    (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize				    = 0;
			    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize				    = 0;
			}
			return 0;
		    }
		}
		else
		{
		    if(btData[0] != 'G' && btData[0] != CODE.START_PAC)
		    {
			// 値初期化
			if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
			{
			    Array.Clear(btData, 0, btData.Length);
			    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvCurSize				    = 0;
			    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize				    = 0;
			}
			else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
			{
			    Array.Clear(btData, 0, btData.Length);
			    (scaleConnect as Zaldetor.Serial.Port).m_nRecvCurSize				    = 0;
			    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize				    = 0;
			}
			return 0;
		    }
		}

		// 3 matches the three bytes the builders here place after the body: the closing marker,
		// the BCC and END_DTE.
		int nCheckSumCnt        = 3;
		UInt16  nPacketSize	    = 0;
		// Only byte 7, the low byte of the little-endian size field, is read, so sizes above 255
		// are taken modulo 256. For example, 0x0105 is read as 5.
		nPacketSize	    = Convert.ToUInt16(btData[7]);
		if(nWorkType == (Int32)Sequecns.CA_SEQ_BAR_UPLOAD_ALL ||
		    nWorkType == (Int32)Sequecns.CA_SEQ_BAR_UPLOAD_ONE ||
		    nWorkType == (Int32)Sequecns.CA_SEQ_BAR_GET_ONE_INFO)
		{
		    if(btData[0] == CODE.STX_W && btData[1] == CODE.STX_B)
		    {
			// A STX_W/STX_B upload reply with a size above 36 is capped at 36 bytes. A smaller one
			// expects its size + 13 bytes.
			if(nPacketSize > 36)
			{
			    ExpectSize = 36;
			}
			else
			{
			    ExpectSize	= nPacketSize + Constant.CA_CONNECT_DEFAULT_PACKET_SIZE_STA + nCheckSumCnt;
			}
		    }
		    else
		    {
			ExpectSize	= nPacketSize + Constant.CA_CONNECT_DEFAULT_PACKET_SIZE_STA + nCheckSumCnt;
		    }
		}
		else
		{	// CA_CMD_UPLOAD_ALLだけ可変であります。
		    // Example: a body size of 4 expects 4 + CA_CONNECT_DEFAULT_PACKET_SIZE_STA + 3 bytes
		    // in total.
		    ExpectSize	= nPacketSize + Constant.CA_CONNECT_DEFAULT_PACKET_SIZE_STA + nCheckSumCnt;
		}

		if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_IP)
		{
		    (scaleConnect as Zaldetor.Ethernet.Client).m_nRecvExpectSize	    = ExpectSize;
		}
		else if(scaleConnect.GetKind() == (int)Kinds.CA_CONNECT_KIND_SERIAL)
		{
		    (scaleConnect as Zaldetor.Serial.Port).m_nRecvExpectSize	    = ExpectSize;
		}
	    }
	    // While ExpectSize is 0 nothing counts as complete. Gathering more bytes than expected
	    // still reports END, and the extra bytes stay counted in m_nRecvCurSize.
	    if(nCurSize >= ExpectSize && ExpectSize > 0)
	    {
		nResult	= (int)Zaldetor.Scale.Event.STATUS.END;
	    }
	    return nResult;
	}
	#endregion
    }
}
