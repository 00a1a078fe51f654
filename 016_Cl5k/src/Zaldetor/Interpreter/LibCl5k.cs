using static Zaldetor.Scale.Data;

namespace Zaldetor.Interpreter
{
	/// <summary>
	/// Front end of the CL5000 (ASCII protocol) generators, as LibCl5kJr is for the CL5000J: it
	/// routes each send or receive by the connection's current WorkData to the generator of that
	/// data kind. Only Parameter8000 and PriceCorrection have a Cl5k generator; any other kind
	/// gives no packet and nResult = -1007 ("Not support in this model").
	/// </summary>
	public class LibCl5k
	{
		private const int RESULT_NOT_SUPPORTED = -1007;

		private LibConfig m_libConfig;
		private Zaldetor.Scale.DtNutriDataRecvFromDBDelegate m_dgtDtNutriRecvFromDB;

		public LibCl5k(LibConfig dataSchema)
		{
			m_libConfig = dataSchema;
		}

		/// <summary>
		/// Kept for generators that look up the host's nutrition data while decoding.
		/// </summary>
		public void SetDtNutriRecvFromDB(Zaldetor.Scale.DtNutriDataRecvFromDBDelegate dgtDtNutriRecvFromDB)
		{
			m_dgtDtNutriRecvFromDB = dgtDtNutriRecvFromDB;
		}

		public byte[] GenerateSendData(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
		{
			byte[] btSend = null;

			switch (GetWorkData(scaleConnect))
			{
				case Structure.Parameter8000.Code:
					btSend = Cl5k.Parameter8000.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
					break;
				case Structure.PriceCorrection.Code:
					btSend = Cl5k.PriceCorrection.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
					break;
				default:
					nResult = RESULT_NOT_SUPPORTED;
					break;
			}

			return btSend;
		}

		public IData InterpreteRecvData(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect clientInfo, ref int nResult, ref int nCommState)
		{
			IData retData = null;

			switch (GetWorkData(clientInfo))
			{
				case Structure.Parameter8000.Code:
					retData = Cl5k.Parameter8000.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
					break;
				case Structure.PriceCorrection.Code:
					retData = Cl5k.PriceCorrection.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
					break;
			}

			return retData;
		}

		/// <summary>
		/// WorkData of an Ethernet or serial link; 0 (no generator) for any other kind.
		/// </summary>
		private int GetWorkData(IConnect scaleConnect)
		{
			if (scaleConnect.GetKind() == 1) return ((ScaleDevice)(Ethernet.Client)scaleConnect).WorkData;
			else if (scaleConnect.GetKind() == 2) return ((ScaleDevice)(Serial.Port)scaleConnect).WorkData;
			return 0;
		}
	}
}
