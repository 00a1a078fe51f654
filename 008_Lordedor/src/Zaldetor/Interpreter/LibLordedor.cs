/*
 * Gives the program two entry points: GenerateSendData, which builds an outgoing payload string,
 * and InterpretRecvData, which turns a reply into records. Both take the command from
 * ScaleDevice.WorkData, and the handler they call reads WorkType from the same object, so both
 * values must be set before either call. Outcomes travel back through nResult or nResultOfParse,
 * passed by reference so a handler can write them. Some commands get a fixed result here and no
 * handler call, and several result codes are forced after a handler returns.
 */
using System;
using System.Net.Json;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using Lordedor;

namespace Zaldetor.Interpreter
{
    /// <summary>
    /// Dispatcher that picks a Lordedor handler by the command in ScaleDevice.WorkData; each handler
    /// then branches again on WorkType.
    /// </summary>
    public class LibLordedor
    {
        /// <summary>
        /// Only GenerateSendData uses this. InterpretRecvData has no default case and leaves
        /// nResultOfParse as passed for unknown commands.
        /// </summary>
        private const int RESULT_NOT_SUPPORT_IN_THISMODEL = -1007;

        public LibLordedor(LibConfig dataSchema)
        {
            dataSchema = LibConfig.Instance;
        }

        /// <summary>
        /// Builds the outgoing payload for the current command. nResult starts at 0 and is set only
        /// by the handler or by the fixed cases below; an unlisted command (a record the 8000 has
        /// none of) returns an empty string with nResult -1007, "Not support in this model".
        /// </summary>
        public string GenerateSendData(int nLanguage, IConnect scaleConnect, IData[] iData, ref int nResult )
        {
            // Resetting to 0 makes a handler that meets an unknown WorkType report 0 instead of
            // the caller's old value. For example, Barcode with a WorkType outside 1000, 2002,
            // 5000 and 5001 sets nothing, so the call returns the empty string with nResult 0.
            nResult = 0;
            Zaldetor.Scale.Data.Structure sendData = new Zaldetor.Scale.Data.Structure();

            // The explicit cast throws InvalidCastException before any handler runs if
            // scaleConnect is not a ScaleDevice.
            var nCommand = ((ScaleDevice)scaleConnect).WorkData;
            string _postString = "";
                

            // Cases mix literal numbers and DwrCommand members. C# rejects duplicate case values
            // at compile time, so a literal equal to a member used elsewhere in this switch would
            // not build.
            switch (nCommand)
            {
                ////PLU
                case 11:
                    // Record commands here are literals, while InterpretRecvData matches
                    // DwrCommand members, for example 19 here against DWR_BARCODE there, or 47
                    // against DWR_CATEGORY_NAME. A handler is reached on both paths only when the
                    // literal and the member are equal.
                    _postString = Lordedor.Plu.MakeSendData(scaleConnect, iData,ref nResult);
                    break;
                case 12:
                    _postString = Lordedor.Depart.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 17:
                    _postString = Lordedor.Origin.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 13:
                    _postString = Lordedor.Group.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 15:
                    _postString = Lordedor.SaleMsg.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 19:
                    _postString = Lordedor.Barcode.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 14:
                    _postString = Lordedor.Tax.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 21:
                    _postString = Lordedor.Symbol.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 20:
                    _postString = Lordedor.Tare.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 1001:
                    _postString = Lordedor.Plu_image.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 47:
                    _postString = Lordedor.CategoryName.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 38:
                    _postString = Lordedor.Store.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 45:
                    _postString = Lordedor.Clerk.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_FBTN:
                    _postString = Lordedor.Key.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_FBTN_8000:
                    _postString = Lordedor.KeyPadSize.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                // File transfers get no payload: nResult becomes 1 and the empty string is
                // returned.
                case (int)DwrCommand.DWR_FILE_SEND:
                case (int)DwrCommand.DWR_FILE_SEND_8000:
                    nResult = 1;
                    break;
                // Both label commands use the Label handler on send. On receive, DWR_LBL_8000 is
                // answered with a fixed record instead.
                case (int)DwrCommand.DWR_LBL:
                    _postString = Lordedor.Label.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_LBL_8000:
                    _postString = Lordedor.Label.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_ADJ_PRICE:
                    _postString = Lordedor.PriceCorrection.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                // Answered here with nResult 1 and an empty payload; no handler is called.
                case (int)DwrCommand.DWR_ADJ_PRICE_8000://93
                    nResult = 1;
                    break;
                case (int)DwrCommand.DWR_HD_SCROLL:
                    _postString = Lordedor.ScrollMsg.MakeSendData(scaleConnect, iData, ref nResult);
                    // ScrollMsg's own nResult is overwritten with 1 after it returns, so only its
                    // payload string is kept.
                    nResult = 1;
                    break;
                // Nine commands share the Report handler, and their result is forced to 1
                // afterwards, as with ScrollMsg.
                case (int)DwrCommand.DWR_HD_VERSION:
                case (int)DwrCommand.DWR_HD_USERNAME:
                case (int)DwrCommand.DWR_HD_DATETIME:
                case (int)DwrCommand.DWR_HD_LOGO:
                case (int)DwrCommand.DWR_HD_LOGO_V:
                case (int)DwrCommand.DWR_HD_LOGO_H:
                case (int)DwrCommand.DWR_HD_LOGO_G:
                case (int)DwrCommand.DWR_HD_LANEID:
                case (int)DwrCommand.DWR_HD_TEL:
                    _postString = Lordedor.Report.MakeSendData(scaleConnect, iData, ref nResult);
                    nResult = 1;
                    break;
                case (int)DwrCommand.DWR_PARM_8000:
                    _postString = Lordedor.Parameter8000.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case 96:
                    _postString = Lordedor.SparSaleScreenSetting.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_DATA_KR_TRACEABILITY://31
                    _postString = Lordedor.KrTraceability.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEGRADE://46
                    _postString = Lordedor.KTraceGrade.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEPART://48
                    _postString = Lordedor.KTracePart.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACESLAUGHT://34
                    _postString = Lordedor.KTraceSlaught.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEUSE://35
                    _postString = Lordedor.KTraceUse.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEINGR://22
                    _postString = Lordedor.Ingredient.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                case (int)DwrCommand.DWR_SCALE_DATE:
                    _postString = Lordedor.ScaleDate.MakeSendData(scaleConnect, iData, ref nResult);
                    break;
                default:
                    nResult = RESULT_NOT_SUPPORT_IN_THISMODEL;
                    break;
            }

            // _postString stays "" for the fixed-result cases and the default. A handler may also
            // return null, as Barcode and CategoryName do for WorkType 2002.
            return _postString;
        }

        
        /// <summary>
        /// Commands with no case return null and leave nResultOfParse as the caller passed it,
        /// because nothing resets it first as GenerateSendData does with nResult.
        /// </summary>
        public IData[] InterpretRecvData(object rcvDTO, ref IConnect clientInfo, ref int nResultOfParse )
        {
            IData[] iData = null;

            // clientInfo is passed on by reference, so a handler may replace the connection the
            // caller holds.
            var nCommand = ((ScaleDevice)clientInfo).WorkData;
            
            switch (nCommand)
            {
                case (int)DwrCommand.DWR_DEPARTMENT:
                    iData = Lordedor.Depart.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_PLU:
                    iData = Lordedor.Plu.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_ORIGIN:
                    iData = Lordedor.Origin.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_GROUP:
                    iData = Lordedor.Group.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_SALE_MSG:
                    iData = Lordedor.SaleMsg.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_BARCODE:
                    iData = Lordedor.Barcode.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_TAX:
                    iData = Lordedor.Tax.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_TARE:
                    iData = Lordedor.Tare.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_SYMBOL:
                    iData = Lordedor.Symbol.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_IMG_DATA_8000:
                    iData = Lordedor.Plu_image.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_CATEGORY_NAME:
                    iData = Lordedor.CategoryName.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_VERSION_INFO:
                    iData = Lordedor.VersionInfo.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_STORE_INFO:
                    iData = Lordedor.Store.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_CLERK_INFO:
                    iData = Lordedor.Clerk.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_FBTN:
                    iData = Lordedor.Key.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_FBTN_8000:
                    iData = Lordedor.KeyPadSize.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_ADJ_PRICE:
                    iData = Lordedor.PriceCorrection.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_HD_SCROLL:
                    // Here ScrollMsg sets the parse result itself, whereas on send its result is
                    // forced to 1.
                    iData = Lordedor.ScrollMsg.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_LBL:
                case (int)DwrCommand.DWR_ADJ_PRICE_8000:
                case (int)DwrCommand.DWR_FILE_SEND_8000:
                    // Three commands share this branch. Equals on rcvDTO matches only an object
                    // equal to the string "fileSend"; that reply gets a one-slot array holding
                    // null and no handler runs.
                    if (rcvDTO.Equals("fileSend"))
                    {
                        nResultOfParse = 1;
                        return new IData[1];
                    }
                    else
                    {
                        // The result is set to 1 before Label.RecvData runs, so the handler starts
                        // from 1 and may overwrite it.
                        nResultOfParse = 1;
                        iData = Lordedor.Label.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    }
                    break;
                case (int)DwrCommand.DWR_LBL_8000:
                    // Whatever rcvDTO holds, a single new Upload_Label_info_8000 is returned with
                    // result 1, and no handler is called.
                    nResultOfParse = 1;
                    return new IData[] { new Upload_Label_info_8000() };
                case (int)DwrCommand.DWR_HD_VERSION:
                case (int)DwrCommand.DWR_HD_USERNAME:
                case (int)DwrCommand.DWR_HD_DATETIME:
                case (int)DwrCommand.DWR_HD_LOGO:
                case (int)DwrCommand.DWR_HD_LOGO_V:
                case (int)DwrCommand.DWR_HD_LOGO_H:
                case (int)DwrCommand.DWR_HD_LOGO_G:
                case (int)DwrCommand.DWR_HD_LANEID:
                case (int)DwrCommand.DWR_HD_TEL:
                    // Unlike on send, the Report receive path leaves nResultOfParse to the
                    // handler.
                    iData = Lordedor.Report.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_PARM_8000:
                    iData = Lordedor.Parameter8000.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_SPAR_SALE_SCREEN_SETTING:
                    iData = Lordedor.SparSaleScreenSetting.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_DATA_KR_TRACEABILITY://31 
                    iData = Lordedor.KrTraceability.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEGRADE:
                    iData = Lordedor.KTraceGrade.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEPART:
                    iData = Lordedor.KTracePart.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACESLAUGHT:
                    iData = Lordedor.KTraceSlaught.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEUSE:
                    iData = Lordedor.KTraceUse.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_DATA_KT_TRACEINGR:
                    iData = Lordedor.Ingredient.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
                case (int)DwrCommand.DWR_SCALE_DATE:
                    iData = Lordedor.ScaleDate.RecvData(rcvDTO, ref clientInfo, ref nResultOfParse);
                    break;
            }

            return iData;
        }

    }
}
