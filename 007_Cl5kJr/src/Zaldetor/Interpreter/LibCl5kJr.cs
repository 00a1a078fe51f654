/*
 * Routes scale communication by data kind. The first constructor builds one generator per kind
 * from a LibConfig. GenerateSendData then picks a generator to build an outgoing packet, and
 * InterpreteRecvData picks one to parse a received buffer. Both read the kind from the
 * connection's WorkData, casting to Ethernet.Client when GetKind() is 1, so WorkData must be set
 * before either call. It should also stay unchanged between sending and parsing the reply. Result
 * codes and communication state travel back through ref parameters that the generators fill in.
 */
using System.Drawing;       // Image Operation Lib.
//////////////////////////////////////////////////////////////////////////
using System.IO;            // File Access Lib.


using static Zaldetor.Scale.Data;       // Zaldetor::Interpreter LibBase
using Zaldetor.Interpreter;
using Zaldetor;

namespace Zaldetor.Interpreter
{
	public class LibCl5kJr
	{
		/// <summary>
		/// Returned in nResult by GenerateSendData when the connection's WorkData matches no
		/// generator.
		/// </summary>
		private const int RESULT_NOT_SUPPORT_IN_THISMODEL = -1007;

		/// <summary>
		/// Each generator is created once in the first constructor and reused for every send and
		/// receive call, rather than built per packet.
		/// </summary>
		private Cl5kJr.Plu pluGenerator;
		private Cl5kJr.Group groupGenerator;
		private Cl5kJr.SaleMsg salemsgGenerator;
		private Cl5kJr.VersionInfo verGenerator;
		private Cl5kJr.Origin originGenerator;
		private Cl5kJr.Ingredient ingredientGenerator;
		private Cl5kJr.Barcode barcodeGenerator;
		private Cl5kJr.Tax taxGenerator;
		private Cl5kJr.Store storeGenerator;
		private Cl5kJr.ScrollMsg scrmsgGenerator;
		private Cl5kJr.LabelCaption labelcaptionGenerator;
		private Cl5kJr.Symbol symbolGenerator;
		private Cl5kJr.Clerk clerkGenerator;
		private Cl5kJr.Nutrition nutritionGenerator;
		private Cl5kJr.Key keyGenerator;
		private Cl5kJr.Report reportGenerator;
		private Cl5kJr.Label labelGenerator;

		public LibCl5kJr(LibConfig dataSchema)
		{
            // Only the Plu generator receives a table schema, fetched with the same number 11 that
            // selects it in both dispatchers. Every other generator gets just the user level.
            pluGenerator = new Cl5kJr.Plu(dataSchema.UserLevel, dataSchema.GetTableSchema(11));          // Plu DataType : 11;
			groupGenerator = new Cl5kJr.Group(dataSchema.UserLevel);       // Group DataType : 13;
			salemsgGenerator = new Cl5kJr.SaleMsg(dataSchema.UserLevel);     // SaleMsg DataType : 15;
			verGenerator = new Cl5kJr.VersionInfo(dataSchema.UserLevel);    // VersionInfo DataType : 58;
			originGenerator = new Cl5kJr.Origin(dataSchema.UserLevel);      // Origin DataType : 17;
			ingredientGenerator = new Cl5kJr.Ingredient(dataSchema.UserLevel); // Ingredient DataType : 22;
			barcodeGenerator = new Cl5kJr.Barcode(dataSchema.UserLevel);    // Barcode DataType : 19;
			taxGenerator = new Cl5kJr.Tax(dataSchema.UserLevel);         // Tax DataType : 14;
			storeGenerator = new Cl5kJr.Store(dataSchema.UserLevel);       // Store DataType : 38;
			scrmsgGenerator = new Cl5kJr.ScrollMsg(dataSchema.UserLevel);    // ScrollMsg DataType : 41;
			labelcaptionGenerator = new Cl5kJr.LabelCaption(dataSchema.UserLevel); // LabelCaption DataType : 42;
			symbolGenerator = new Cl5kJr.Symbol(dataSchema.UserLevel);      // Symbol DataType : 21;
			clerkGenerator = new Cl5kJr.Clerk(dataSchema.UserLevel);       // Clerk DataType : 45;
			nutritionGenerator = new Cl5kJr.Nutrition(dataSchema.UserLevel);  // Nutrition DataType : 24;
			// Selected when WorkData is 3 in both dispatchers.
			keyGenerator = new Cl5kJr.Key(dataSchema.UserLevel);
            
            // This single instance serves all report kinds 61 through 69. Only the connection
            // passed in each call carries which of them is active.
            reportGenerator = new Cl5kJr.Report(dataSchema.UserLevel);     //Report DataType : 61,62,63,64,65,66,67,68,69
            // Selected when WorkData is 6 in both dispatchers.
            labelGenerator = new Cl5kJr.Label(dataSchema.UserLevel);
        }
        
        public LibCl5kJr(LibConfig dataSchema, int nDataType)
        {
        }
        

		/// <summary>
		/// Picks the generator from the WorkData set on the connection, not from sendData, so the
		/// caller must set the work type on the connection before calling. An unmatched WorkData
		/// returns null with nResult -1007 (not supported in this model).
		/// </summary>
		public byte[] GenerateSendData(int nLanguage, IConnect scaleConnect, IData sendData, ref int nResult)
        {
            // Stays null when the default branch runs, so callers get no packet together with the
            // -1007 result.
            byte[] btSend = null;

            int nDataType = 0;
            // The cast goes through the concrete connection type to ScaleDevice, so a connection
            // that is not that type throws InvalidCastException. Any kind other than 1 is treated
            // as a serial port here.
            if (scaleConnect.GetKind() == 1) nDataType = ((ScaleDevice)(Ethernet.Client)scaleConnect).WorkData;
            else nDataType = ((ScaleDevice)(Serial.Port)scaleConnect).WorkData;

            // For example, WorkData 11 calls pluGenerator.MakePacket. WorkData 0 matches no case,
            // so nResult becomes -1007 and null is returned.
            switch (nDataType)
            {
                // =========================================================================
                // Plu 관련
                case 11: //Plu.DataType

                    // Each branch passes nResult through untouched, so the chosen generator alone
                    // decides the result code for supported kinds.
                    btSend = pluGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Group 관련
                case 13: //Group.DataType

                    btSend = groupGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // SaleMsg 관련
                case 15: //SaleMsg.DataType

					btSend = salemsgGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // VersionInfo 관련
                case 58: //VersionInfo.DataType

					btSend = verGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Origin 관련
                case 17: //Origin.DataType

					btSend = originGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Ingredient 관련
                case 22: //Ingredient.DataType

					btSend = ingredientGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Barcode 관련
                case 19: //Barcode.DataType

					btSend = barcodeGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Tax 관련
                case 14: //Tax.DataType

					btSend = taxGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;
                
                // =========================================================================
                // Store 관련
                case 38: //Store.DataType

					btSend = storeGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // ScrollMsg 관련
                case 41: //ScrollMsg.DataType

					btSend = scrmsgGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // LabelCaption 관련
                case 42: //LabelCaption.DataType

					btSend = labelcaptionGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Symbol 관련
                case 21: //Symbol.DataType

					btSend = symbolGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Clerk 관련
                case 45: //Clerk.DataType

					btSend = clerkGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Nutrition 관련
                case 24: //Nutrition.DataType

					btSend = nutritionGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Key 관련
                case 3: //Key.DataType

					btSend = keyGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // =========================================================================
                // Report 관련
                case 61:
                // Kinds 61 through 68 fall through to one call on the shared report generator.
                case 62:
                case 63:
                case 64:
                case 65:
                case 66:
                case 67:
                case 68:

					btSend = reportGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // Kind 69 has its own label but makes the same call with the same arguments as 61
                // through 68, so its output is identical.
                case 69:



					btSend = reportGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                case 6: // Label.DataType

					btSend = labelGenerator.MakePacket(nLanguage, scaleConnect, sendData, ref nResult);
                    break;

                // A kind with no generator here (department, tare, scanner map ...) gives no packet.
                default:
                    // This is the only place this method writes nResult itself.
                    nResult = RESULT_NOT_SUPPORT_IN_THISMODEL;
                    break;
            }

            return btSend;
        }

        /// <summary>
        /// Parses btRecvBuffer with the generator matching the connection's WorkData. It passes
        /// clientInfo, nResult and nCommState by reference so the generator can update connection
        /// state and report progress. Unlike GenerateSendData there is no default branch: an
        /// unmatched kind returns null and leaves nResult and nCommState exactly as the caller
        /// passed them.
        /// </summary>
        public IData InterpreteRecvData(int nLanguage, byte[] btRecvBuffer, int nRecvSize, ref IConnect clientInfo, ref int nResult, ref int nCommState)
        {
            IData retData = null;

            int nDataType = 0;
            // Kind 1 maps to Ethernet.Client and kind 2 to Serial.Port. Any other kind leaves
            // nDataType at 0, which matches no case, so the method returns null.
            if (clientInfo.GetKind() == 1) nDataType = ((ScaleDevice)(Ethernet.Client)clientInfo).WorkData;
            else if (clientInfo.GetKind() == 2) nDataType = ((ScaleDevice)(Serial.Port)clientInfo).WorkData;

            // The cases mirror GenerateSendData, so the reply to a packet built for, say, WorkData
            // 42 is parsed by the same labelcaptionGenerator instance.
            switch (nDataType)
            {
                // =========================================================================
                // Plu 관련
                case 11: //Plu.DataType

					// The generator may replace clientInfo through the ref parameter. Callers
					// should use the variable they passed after the call returns.
					retData = pluGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Group 관련
                case 13: //Group.DataType

					retData = groupGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // SaleMsg 관련
                case 15: //SaleMsg.DataType

					retData = salemsgGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // VersionInfo 관련
                case 58: //VersionInfo.DataType

					retData = verGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Origin 관련
                case 17: //Origin.DataType

					retData = originGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Ingredient 관련
                case 22: //Ingredient.DataType

					retData = ingredientGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Barcode 관련
                case 19: //Barcode.DataType

					retData = barcodeGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Tax 관련
                case 14: //Tax.DataType

					retData = taxGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Store 관련
                case 38: //Store.DataType

					retData = storeGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // ScrollMsg 관련
                case 41: //ScrollMsg.DataType

					retData = scrmsgGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // LabelCaption 관련
                case 42: //LabelCaption.DataType

					retData = labelcaptionGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Symbol 관련
                case 21: //Symbol.DataType

					retData = symbolGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Clerk 관련
                case 45: //Clerk.DataType

					retData = clerkGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Nutrition 관련
                case 24: //Nutrition.DataType

					retData = nutritionGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

                // =========================================================================
                // Key 관련
                case 3: //Key.DataType

					retData = keyGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
                    break;

				// =========================================================================
				// Report관련
				case 61:
				case 62:
				case 63:
				case 64:
				case 65:
				case 66:
				case 67:
				case 68:
				// Unlike the send side, kind 69 shares the single report branch here.
				case 69:
					retData = reportGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
					break;


                //Label DataType.
                case 6:
					// Label replies, WorkData 6, are parsed by the same labelGenerator that built
					// the outgoing label packet.
					retData = labelGenerator.RecvPacket(nLanguage, btRecvBuffer, nRecvSize, ref clientInfo, ref nResult, ref nCommState);
					break;
            }

            // Null here means either the kind was unmatched or the generator itself produced no
            // data. nResult and nCommState are the only way to tell the two apart.
            return retData;
        }


        
	}
}
