/*
 * Converts product (PLU) records and their nutrition facts between the program's scale data
 * structures and the JSON exchanged with a networked scale, with the client's WorkType choosing
 * the direction. On the sending side, MakeSendData dispatches to Make4Download or Make4Delete.
 * Make4Download splits the input into PLU and nutrition lists, pairs them by index and serialises
 * each pair as one JSON object. Make4Delete emits an array of department-PLU id strings. On the
 * receiving side, RecvData dispatches to Interprete4Upload, which rebuilds PLU and nutrition
 * objects from a paged reply, or to Interprete4Download, which only counts reply elements. Prices,
 * weights and percentages are decimals in JSON but scaled integers in memory, and which PLU fields
 * are sent depends on the configured table schema and the current user level.
 */
using System;
using System.Collections.Generic;
using System.Net.Json;
using static Zaldetor.Scale.Data.Structure;
using Newtonsoft.Json.Linq;
using static Zaldetor.Scale.Data;

using Zaldetor;
using Zaldetor.Scale;
using EvleTro;

namespace Lordedor
{
    /// <summary>
    /// Holds no state of its own; every member except GetUintValue is static and reads shared
    /// configuration through LibConfig.Instance.
    /// </summary>
    class Plu
    {
        /// <summary>
        /// Read from the shared configuration on every access; SetPluData compares each field's
        /// nLevel against this value to decide whether the field is sent.
        /// </summary>
        static int UserLevel
        {
            get
            {
                return LibConfig.Instance.UserLevel;
            }
        }

        /// <summary>
        /// Fetched from configuration on each access, so every ContainsKey and indexer call below
        /// sees the current schema. Keys are numeric field ids; each FieldInfo's nLevel decides
        /// whether that field is written for the current user.
        /// </summary>
        public static Dictionary<int, FieldInfo> PluSchema { get { return LibConfig.Instance.GetTableSchema(TABLE_DEFINE.PLUTABLE); } }

        /// <summary>
        /// Builds the outgoing JSON body for the current work type; scaleConnect must be an
        /// EvleTroClient or the cast below throws InvalidCastException. A work type not listed in
        /// the switch returns the empty string and leaves nResult as the caller set it.
        /// </summary>
        public static string MakeSendData(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
            String json = "";

            switch (nWorkType)
            {
                // UpLoad sends PLU data to the scale, so the body is the object array built by
                // Make4Download.
                case (int)WORK_TYPE.UpLoad: //단일 등록/ 수정
                    json = Make4Download(scaleConnect, iData, ref nResult);                    
                    break;
                // StopUpLoad sends no body and returns null; the scale's reply for this work type
                // is parsed by Interprete4Upload in RecvData.
                case (int)WORK_TYPE.StopUpLoad:
                    nResult = Result.SUCCESS;
                    return null;
                case (int)WORK_TYPE.Delete: //단일 삭제 처리
                    json = Make4Delete(scaleConnect, iData, ref nResult);
                    nResult = Result.SUCCESS;
                    break;
                // DeleteAll needs no payload, so json stays the empty string it was initialised
                // with.
                case (int)WORK_TYPE.DeleteAll: //전체 삭제 처리
                    nResult = Result.SUCCESS;
                    break;
            }

            
            return json;
        }

        /// <summary>
        /// Maps 0 to null so that zero can be treated as absent; any other value is returned
        /// unchanged.
        /// </summary>
        private uint? GetUintValue(uint value)
        {
            if (value == 0)
                return null;
            return value;
        }

        /// <summary>
        /// Appends the name and value as a numeric JSON member with no scaling.
        /// </summary>
        private static void SetUShortValue(ref JsonObjectCollection items, string name, ushort nValue)
        {
            items.Add(new JsonNumericValue(name, nValue));
        }

        /// <summary>
        /// Appends the string as given, as a named string member.
        /// </summary>
        private static void SetStrValue(ref JsonObjectCollection items, string name, string strValue)
        {
            items.Add(new JsonStringValue(name, strValue));
        }

        /// <summary>
        /// Takes a double, so uint, ushort, int and byte fields can all pass through it; unlike
        /// SetDecimalValue, the number is written without dividing by any decimal factor.
        /// </summary>
        private static void SetUIntValue(ref JsonObjectCollection items, string name, double nValue)
        {
            items.Add(new JsonNumericValue(name, nValue));
        }

        /// <summary>
        /// Appends a named boolean member; in this class it carries useFixedPrice.
        /// </summary>
        private static void SetBoolValue(ref JsonObjectCollection items, string name, bool bValue)
        {
            items.Add(new JsonBooleanValue(name, bValue));
        }

        /// <summary>
        /// Unknown type numbers, including 0, become the empty string. GetWeightUnitType compares
        /// incoming text against these same strings, so a type that is not 1, 2 or 3 is sent as ""
        /// and read back as 0.
        /// </summary>
        private static string GetPluType(int nPluType)
        {
            string type = "";
            if (nPluType == 1) type = "WEIGHT";
            else if (nPluType == 2) type = "COUNT";
            else if (nPluType == 3) type = "PCS";

            return type;
        }

        /// <summary>
        /// Writes the PLU into items one field at a time, and only when the field id exists in
        /// PluSchema and its nLevel lies between 1 and UserLevel inclusive. For example, with
        /// UserLevel 2 a field at level 2 is written, a field at level 3 is skipped, and a field at
        /// level 0 is never written. Members appear in the order of the blocks below, not in
        /// field-id order.
        /// </summary>
        private static void SetPluData(IConnect scaleConnect, ref JsonObjectCollection items, Zaldetor.Scale.Data.Structure.Plu tmpPlu)
        {
            // scaleConnect must be an EvleTroClient; otherwise the as-cast yields null and reading
            // mHttpScaleInfo throws NullReferenceException.
            HTTPScaleInfo scaleInfo = (scaleConnect as EvleTroClient).mHttpScaleInfo;
            int nPriceDecPos = scaleInfo.nPriceDecimal;             // 단가 소수점 위치
            int nWeightDecPos = scaleInfo.nWeightDecimal;           // 중량 소수점 위치
            int nPercentDecPos = scaleInfo.nPercentDecimal;         // 율 소수점 위치
            FieldInfo fieldInfo = null;


            // Every block below repeats this pattern: look up the field id in the schema, then
            // test the level range before writing.
            if (PluSchema.ContainsKey(1))
            {
                fieldInfo = PluSchema[1];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "departmentId", tmpPlu.nDepart);
            }
            if (PluSchema.ContainsKey(2))
            {
                fieldInfo = PluSchema[2];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "productId", tmpPlu.nPLU);
            }
            if (PluSchema.ContainsKey(4))
            {
                fieldInfo = PluSchema[4];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "productType", GetPluType(tmpPlu.nPLUType));
            }
            if (PluSchema.ContainsKey(10))
            {
                fieldInfo = PluSchema[10];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name1", tmpPlu.strName1);
            }
            if (PluSchema.ContainsKey(30))
            {
                fieldInfo = PluSchema[30];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name2", tmpPlu.strName2);
            }
            if (PluSchema.ContainsKey(31))
            {
                fieldInfo = PluSchema[31];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name3", tmpPlu.strName3);
            }
            if (PluSchema.ContainsKey(92))
            {
                fieldInfo = PluSchema[92];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name4", tmpPlu.strName4);
            }
            if (PluSchema.ContainsKey(93))
            {
                fieldInfo = PluSchema[93];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name5", tmpPlu.strName5);
            }
            if (PluSchema.ContainsKey(94))
            {
                fieldInfo = PluSchema[94];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name6", tmpPlu.strName6);
            }
            if (PluSchema.ContainsKey(95))
            {
                fieldInfo = PluSchema[95];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name7", tmpPlu.strName7);
            }
            if (PluSchema.ContainsKey(96))
            {
                fieldInfo = PluSchema[96];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "name8", tmpPlu.strName8);
            }
            if (PluSchema.ContainsKey(11))
            {
                fieldInfo = PluSchema[11];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "itemCode", tmpPlu.nItemCode);
            }
            if (PluSchema.ContainsKey(6))
            {
                fieldInfo = PluSchema[6];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetDecimalValue(ref items, "unitPrice", tmpPlu.nUnitPrice, nPriceDecPos);
            }
            if (PluSchema.ContainsKey(91))
            {
                fieldInfo = PluSchema[91];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetDecimalValue(ref items, "specialPrice", tmpPlu.nSpecialPrice, nPriceDecPos);
            }
            if (PluSchema.ContainsKey(14))
            {
                fieldInfo = PluSchema[14];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "pieces", tmpPlu.nPieces);
            }
            if (PluSchema.ContainsKey(13))
            {
                fieldInfo = PluSchema[13];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetDecimalValue(ref items, "presetTare", tmpPlu.nTare, nWeightDecPos);
            }
            if (PluSchema.ContainsKey(12))
            {
                fieldInfo = PluSchema[12];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "tareId", tmpPlu.nTareNo);
            }
            if (PluSchema.ContainsKey(24))
            {
                fieldInfo = PluSchema[24];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetDecimalValue(ref items, "tarePer", tmpPlu.nPerTare, 2);
            }
            if (PluSchema.ContainsKey(23))
            {
                fieldInfo = PluSchema[23];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetDecimalValue(ref items, "tarePerLimit", tmpPlu.nTareLimit, 2);
            }
            if (PluSchema.ContainsKey(80))
            {
                fieldInfo = PluSchema[80];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "label1Id", tmpPlu.nLabel1);
            }
            if (PluSchema.ContainsKey(81))
            {
                fieldInfo = PluSchema[81];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "label2Id", tmpPlu.nLabel2);
            }
            if (PluSchema.ContainsKey(85))
            {
                fieldInfo = PluSchema[85];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "barcode1Id", tmpPlu.nBarcode1);
            }
            if (PluSchema.ContainsKey(86))
            {
                fieldInfo = PluSchema[86];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "barcode2Id", tmpPlu.nBarcode2);
            }
            if (PluSchema.ContainsKey(15))
            {
                fieldInfo = PluSchema[15];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "symbolId", tmpPlu.nQuatSymbol);
            }
            if (PluSchema.ContainsKey(20))
            {
                fieldInfo = PluSchema[20];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "producedDate", tmpPlu.nProduceDate);
            }
            if (PluSchema.ContainsKey(18))
            {
                fieldInfo = PluSchema[18];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "packedDateDuration", tmpPlu.nPackDate);
            }
            if (PluSchema.ContainsKey(19))
            {
                fieldInfo = PluSchema[19];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "packedTimeDuration", tmpPlu.nPackTime);
            }
            if (PluSchema.ContainsKey(16))
            {
                fieldInfo = PluSchema[16];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "sellByDateDuration", tmpPlu.nSellDate);
            }
            if (PluSchema.ContainsKey(17))
            {
                fieldInfo = PluSchema[17];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "sellByTimeDuration", tmpPlu.nSellTime);
            }
            if (PluSchema.ContainsKey(22))
            {
                fieldInfo = PluSchema[22];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "cookByDate", tmpPlu.nCookDate);
            }
            if (PluSchema.ContainsKey(9))
            {
                fieldInfo = PluSchema[9];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "groupId", tmpPlu.nGroup);
            }
            if (PluSchema.ContainsKey(55))
            {
                fieldInfo = PluSchema[55];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "originId", tmpPlu.nOrigin);
            }
            if (PluSchema.ContainsKey(100))
            {
                fieldInfo = PluSchema[100];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetDecimalValue(ref items, "fixedWeight", tmpPlu.nFixWeight, nWeightDecPos);
            }
            if (PluSchema.ContainsKey(3))
            {
                fieldInfo = PluSchema[3];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "prefix", tmpPlu.strPrefix);
            }
            if (PluSchema.ContainsKey(26))
            {
                fieldInfo = PluSchema[26];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetBoolValue(ref items, "useFixedPrice", tmpPlu.nPriceType == 1 ? true : false);
            }
            if (PluSchema.ContainsKey(8))
            {
                fieldInfo = PluSchema[8];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "taxId", tmpPlu.nTaxNo);
            }
            if (PluSchema.ContainsKey(101))
            {
                fieldInfo = PluSchema[101];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "imgName", tmpPlu.strPictureFile);
            }
            if (PluSchema.ContainsKey(5))
            {
                fieldInfo = PluSchema[5];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "unitWeight", tmpPlu.nWeightUnit);
            }
            if (PluSchema.ContainsKey(78))
            {
                fieldInfo = PluSchema[78];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "packedDateFlag", tmpPlu.nPackedDateFlag);
            }
            if (PluSchema.ContainsKey(79))
            {
                fieldInfo = PluSchema[79];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "packedTimeFlag", tmpPlu.nPackedTimeFlag);
            }
            if (PluSchema.ContainsKey(76))
            {
                fieldInfo = PluSchema[76];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "sellByDateFlag", tmpPlu.nSellByDateFlag);
            }
            if (PluSchema.ContainsKey(77))
            {
                fieldInfo = PluSchema[77];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "sellByTimeFlag", tmpPlu.nSellByTimeFlag);
            }
            if (PluSchema.ContainsKey(25))
            {
                fieldInfo = PluSchema[25];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "ingredientId", tmpPlu.nIngredient);
            }
            if (PluSchema.ContainsKey(99))
            {
                fieldInfo = PluSchema[99];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "ingredient", tmpPlu.strDirectIngredient);
            }
            if (PluSchema.ContainsKey(300))
            {
                fieldInfo = PluSchema[300];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetStrValue(ref items, "ingredient2", tmpPlu.strDirectIngredient2);
            }
            if (PluSchema.ContainsKey(90))
            {
                fieldInfo = PluSchema[90];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUShortValue(ref items, "saleMsgId", tmpPlu.nSaleMSG);
            }
            if (PluSchema.ContainsKey(402))
            {
                fieldInfo = PluSchema[402];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "productCategoryId", tmpPlu.nCategoryNo);
            }
            if (PluSchema.ContainsKey(401))
            {
                fieldInfo = PluSchema[401];
                if (fieldInfo.nLevel > 0 && fieldInfo.nLevel <= UserLevel)
                    SetUIntValue(ref items, "productShortCode", tmpPlu.nShortKeyNo);
            }
        }
        /// <summary>
        /// Writes the same members in the same order as SetPluData, but unconditionally, without
        /// consulting PluSchema or UserLevel.
        /// </summary>
        private static void SetPluDataAll(IConnect scaleConnect, ref JsonObjectCollection items, Zaldetor.Scale.Data.Structure.Plu tmpPlu) 
        {
            HTTPScaleInfo scaleInfo = (scaleConnect as EvleTroClient).mHttpScaleInfo;
            int nPriceDecPos = scaleInfo.nPriceDecimal;             // 단가 소수점 위치
            int nWeightDecPos = scaleInfo.nWeightDecimal;           // 중량 소수점 위치
            int nPercentDecPos = scaleInfo.nPercentDecimal;         // 율 소수점 위치

            SetUShortValue(ref items, "departmentId", tmpPlu.nDepart);
            SetUIntValue(ref items, "productId", tmpPlu.nPLU);
            SetStrValue(ref items, "productType", GetPluType(tmpPlu.nPLUType));
            SetStrValue(ref items, "name1", tmpPlu.strName1);
            SetStrValue(ref items, "name2", tmpPlu.strName2);
            SetStrValue(ref items, "name3", tmpPlu.strName3);
            SetStrValue(ref items, "name4", tmpPlu.strName4);
            SetStrValue(ref items, "name5", tmpPlu.strName5);
            SetStrValue(ref items, "name6", tmpPlu.strName6);
            SetStrValue(ref items, "name7", tmpPlu.strName7);
            SetStrValue(ref items, "name8", tmpPlu.strName8);
            SetUIntValue(ref items, "itemCode", tmpPlu.nItemCode);
            SetDecimalValue(ref items, "unitPrice", tmpPlu.nUnitPrice, nPriceDecPos);
            SetDecimalValue(ref items, "specialPrice", tmpPlu.nSpecialPrice, nPriceDecPos);
            SetUIntValue(ref items, "pieces", tmpPlu.nPieces);
            SetDecimalValue(ref items, "presetTare", tmpPlu.nTare, nWeightDecPos);
            SetUShortValue(ref items, "tareId", tmpPlu.nTareNo);
            SetDecimalValue(ref items, "tarePer", tmpPlu.nPerTare, 2);
            SetDecimalValue(ref items, "tarePerLimit", tmpPlu.nTareLimit, 2);
            SetUShortValue(ref items, "label1Id", tmpPlu.nLabel1);
            SetUShortValue(ref items, "label2Id", tmpPlu.nLabel2);
            SetUShortValue(ref items, "barcode1Id", tmpPlu.nBarcode1);
            SetUShortValue(ref items, "barcode2Id", tmpPlu.nBarcode2);
            SetUIntValue(ref items, "symbolId", tmpPlu.nQuatSymbol);
            SetUShortValue(ref items, "producedDate", tmpPlu.nProduceDate);
            SetUShortValue(ref items, "packedDateDuration", tmpPlu.nPackDate);
            SetUIntValue(ref items, "packedTimeDuration", tmpPlu.nPackTime);
            SetUIntValue(ref items, "sellByDateDuration", tmpPlu.nSellDate);
            SetUShortValue(ref items, "sellByTimeDuration", tmpPlu.nSellTime);
            SetUShortValue(ref items, "cookByDate", tmpPlu.nCookDate);
            SetUShortValue(ref items, "groupId", tmpPlu.nGroup);
            SetUShortValue(ref items, "originId", tmpPlu.nOrigin);
            SetDecimalValue(ref items, "fixedWeight", tmpPlu.nFixWeight, nWeightDecPos);
            SetStrValue(ref items, "prefix", tmpPlu.strPrefix);
            SetBoolValue(ref items, "useFixedPrice", tmpPlu.nPriceType == 1 ? true : false);
            SetUIntValue(ref items, "taxId", tmpPlu.nTaxNo);
            SetStrValue(ref items, "imgName", tmpPlu.strPictureFile);
            SetUShortValue(ref items, "unitWeight", tmpPlu.nWeightUnit);
            SetUShortValue(ref items, "packedDateFlag", tmpPlu.nPackedDateFlag);
            SetUIntValue(ref items, "packedTimeFlag", tmpPlu.nPackedTimeFlag);
            SetUIntValue(ref items, "sellByDateFlag", tmpPlu.nSellByDateFlag);
            SetUIntValue(ref items, "sellByTimeFlag", tmpPlu.nSellByTimeFlag);
            SetUIntValue(ref items, "ingredientId", tmpPlu.nIngredient);
            SetStrValue(ref items, "ingredient", tmpPlu.strDirectIngredient);
            SetStrValue(ref items, "ingredient2", tmpPlu.strDirectIngredient2);            
            SetUShortValue(ref items, "saleMsgId", tmpPlu.nSaleMSG);
            SetUIntValue(ref items, "productCategoryId", tmpPlu.nCategoryNo);
            SetUIntValue(ref items, "productShortCode", tmpPlu.nShortKeyNo);
        }
        /// <summary>
        /// Converts a scaled integer back to its decimal form by dividing by 10 to the power
        /// decimalPointNum. For example, 12345 with 3 decimals gives point 1000 and a value of
        /// 12.345; with 0 decimals the value is sent unchanged.
        /// </summary>
        private static void SetDecimalValue(ref JsonObjectCollection items, string name, uint nValue, int decimalPointNum)
        {
            double dValue = 0;

            int point = 1;
            // Builds the power of ten by repeated multiplication; a count of zero or less leaves
            // point at 1.
            for (int i = 0; i < decimalPointNum; i++)
                point *= 10;

            // Multiplying by 1.0 forces floating-point division; integer division would drop the
            // fraction, turning 1250/100 into 12.
            dValue = (nValue * 1.0)/ point;

            items.Add(new JsonNumericValue(name, dValue));
        }
        /// <summary>
        /// Always adds one nested object named nutriFact to items. When arrValue is null, the
        /// object is added with no members. Otherwise it is filled from the record, and its
        /// arrValue slots match the ones Interprete4Upload fills, so a record keeps the same slots
        /// across a send and a receive.
        /// </summary>
        private static void SetDtNutriData(ref JsonObjectCollection items, Dt_nutrition dtNutri) 
        {
            JsonObjectCollection nutriData = new JsonObjectCollection("nutriFact");
            if (dtNutri.arrValue != null)
            {
                // Same department-PLU id format as Make4Delete: department 3 and PLU 120 give
                // "3-120".
                string nutriId = string.Format("{0}-{1}", dtNutri.deptNo, dtNutri.pluNo);

                SetStrValue(ref nutriData, "id", nutriId);
                SetUIntValue(ref nutriData, "baseSize", dtNutri.nBaseSize);
                SetUIntValue(ref nutriData, "calcium", dtNutri.arrValue[12]);
                SetUIntValue(ref nutriData, "calories", dtNutri.arrValue[0]);
                SetUIntValue(ref nutriData, "caloriesFat", dtNutri.arrValue[1]);
                SetUIntValue(ref nutriData, "carbohydrate", dtNutri.arrValue[7]);
                SetUIntValue(ref nutriData, "cholesterol", dtNutri.arrValue[5]);
                SetStrValue(ref nutriData, "description", dtNutri.strName);
                SetUIntValue(ref nutriData, "dietaryFibers", dtNutri.arrValue[8]);
                SetUIntValue(ref nutriData, "etc", dtNutri.arrValue[15]);
                SetUIntValue(ref nutriData, "iron", dtNutri.arrValue[14]);
                SetUIntValue(ref nutriData, "protein", dtNutri.arrValue[10]);
                SetUIntValue(ref nutriData, "saturatedFat", dtNutri.arrValue[3]);
                SetStrValue(ref nutriData, "servingPer", dtNutri.strServingPer);
                SetUIntValue(ref nutriData, "servingSize", dtNutri.nServingSize);
                SetStrValue(ref nutriData, "servingSizeText", dtNutri.strServingSize);
                SetUIntValue(ref nutriData, "sodium", dtNutri.arrValue[6]);
                SetUIntValue(ref nutriData, "sugars", dtNutri.arrValue[9]);
                SetUIntValue(ref nutriData, "totalFat", dtNutri.arrValue[2]);
                // The type member is always written as 0, whatever the record holds.
                SetUIntValue(ref nutriData, "type", 0);
                SetUIntValue(ref nutriData, "unit", dtNutri.nServingUnit);
                SetUIntValue(ref nutriData, "vitaminA", dtNutri.arrValue[11]);
                SetUIntValue(ref nutriData, "vitaminC", dtNutri.arrValue[13]);

                items.Add(nutriData);
            }
            else 
            {
                // Even with no values, the empty nutriFact member is still added, so every PLU
                // object carries the key.
                items.Add(nutriData);
            }
        }
        /// <summary>
        /// Adds an empty nutriFact object; GetJsonData uses it in the mode that sends PLUs without
        /// nutrition facts.
        /// </summary>
        private static void SetDtNutriEmptyData(ref JsonObjectCollection items)
        {
            JsonObjectCollection nutriData = new JsonObjectCollection("nutriFact");            
            items.Add(nutriData);
        }

        /// <summary>
        /// 데이터 송신시 설정 함수
        /// </summary>
        /// <param name="scaleConnect">현재 연결된 스케일 연결소켓</param>
        /// <param name="iData">JSON 변환할 데이터 리스트</param>
        /// <param name="nResult">전송 성공 여부</param>
        /// <returns>JSON변환된 문자열</returns>
        public static String Make4Download(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            // The input is split by element code into these two lists, and GetJsonData then pairs
            // the PLU at index i with the nutrition record at index i.
            List<Zaldetor.Scale.Data.Structure.Plu> lstPlu = new List<Zaldetor.Scale.Data.Structure.Plu>();
            List<Dt_nutrition> lstNutri = new List<Dt_nutrition>();
            JsonArrayCollection jsonCollection = new JsonArrayCollection("");            
            
            SetSendList(ref lstPlu, ref lstNutri, iData);
            // jsonCollection is filled in place; an unrecognised mode in GetJsonData leaves it
            // with no elements.
            GetJsonData(scaleConnect, lstPlu, lstNutri, ref jsonCollection);                       

            // Success is reported whatever the number of elements written, including none.
            nResult = Result.SUCCESS;

            return jsonCollection.ToString();
        }

        /// <summary>
        /// Plu 삭제 문제 세팅
        /// </summary>
        /// <param name="scaleConnect">삭제 연결 소켓</param>
        /// <param name="iData">삭제 데이터 배열</param>
        /// <param name="nResult">삭제 성공 여부</param>
        /// <returns>JSON 문자열</returns>
        public static String Make4Delete(IConnect scaleConnect, IData[] iData, ref int nResult)
        {
            List<Zaldetor.Scale.Data.Structure.Plu> lstPlu = new List<Zaldetor.Scale.Data.Structure.Plu>();
            List<Dt_nutrition> lstNutri = new List<Dt_nutrition>();
            JsonArrayCollection jsonCollection = new JsonArrayCollection();

            // The foreach casts every element to Plu, so any other IData in the array throws
            // InvalidCastException. Each element becomes one department-PLU id string; for
            // example, department 1 and PLU 42 give "1-42".
            foreach (Zaldetor.Scale.Data.Structure.Plu plu in iData)
            {   
                String jsonStringDel = string.Format("{0}-{1}", plu.nDepart, plu.nPLU);
                JsonStringValue jsonStrVal = new JsonStringValue();
                jsonStrVal.Value = jsonStringDel;                
                jsonCollection.Add(jsonStrVal);
            }
            nResult = Result.SUCCESS;

            return jsonCollection.ToString(); 
        }

        /// <summary>
        /// JSON으로 변환
        /// </summary>
        /// <param name="scaleConnect">연결된 스케일 연결소켓</param>
        /// <param name="lstPlu">Plu 변환 리스트</param>
        /// <param name="lstNutri">Nutrition 변환 리스트</param>
        /// <param name="jsonCollection">변환된 결과 문자열</param>
        private static void GetJsonData(IConnect scaleConnect, List<Zaldetor.Scale.Data.Structure.Plu> lstPlu, List<Dt_nutrition> lstNutri, ref JsonArrayCollection jsonCollection) 
        {
            // The nLevel of configuration field 400 acts here as a mode selector rather than a
            // visibility level. Modes 1 and 2 send full nutrition facts, mode 3 sends an empty
            // nutriFact, and any other value adds nothing to the array.
            int nEvdTypeCode = LibConfig.Instance.GetFieldInfo(400).nLevel;
            switch (nEvdTypeCode) 
            {
                case 1:
                case 2:
                    for (int i = 0; i < lstPlu.Count; i++)
                    {
                        JsonObjectCollection dataCollection = new JsonObjectCollection();
                        // lstNutri must hold an entry for every PLU index; if there are fewer
                        // nutrition records, lstNutri.ToArray()[i] throws
                        // IndexOutOfRangeException.
                        SetPluData(scaleConnect, ref dataCollection, lstPlu.ToArray()[i]);                        
                        SetDtNutriData(ref dataCollection, lstNutri.ToArray()[i]);                                               
                        jsonCollection.Add(dataCollection);
                    }
                    break;
                case 3:                    
                    for (int i = 0; i < lstPlu.Count; i++)
                    {
                        JsonObjectCollection dataCollection = new JsonObjectCollection();
                        SetPluData(scaleConnect, ref dataCollection, lstPlu.ToArray()[i]);                        
                        // In this mode the nutrition list is not read at all, so it may be shorter
                        // than the PLU list or empty.
                        SetDtNutriEmptyData(ref dataCollection);                        
                        jsonCollection.Add(dataCollection);
                    }
                    break;
            }                        
        }

        /// <summary>
        /// 목록을 Plu 목록과 Nutrition 목록으로 분리
        /// </summary>
        /// <param name="lstPlu">분리된 Plu 리스트</param>
        /// <param name="lstNutri">분리된 Nutrition 리스트</param>
        /// <param name="iData">분리할 데이터 목록</param>
        private static void SetSendList(ref List<Zaldetor.Scale.Data.Structure.Plu> lstPlu, ref List<Dt_nutrition> lstNutri, IData[] iData) 
        {
            for (int i = 0; i < iData.Length; i++)
            {
                // Anything not coded as a PLU element goes to the nutrition list, and the as-cast
                // adds null for an item that is not a Dt_nutrition. Each list keeps the input's
                // relative order, which the index pairing in GetJsonData relies on.
                if (iData[i].GetCode() == (int)ANY_SCALE_CODE.PLU_ELEMENT)
                {
                    lstPlu.Add(iData[i] as Zaldetor.Scale.Data.Structure.Plu);
                }
                else
                {
                    lstNutri.Add(iData[i] as Dt_nutrition);
                }
            }
        }

        /// <summary>
        /// 수신내용 파싱 처리
        /// </summary>
        /// <param name="btRecvBuffer">수신한 데이터</param>
        /// <param name="scaleConnect">수신한 소켓</param>
        /// <param name="nResultOfParse">해석 메시지 결과값</param>
        /// <returns>파싱된 데이터 배열</returns>
        public static IData[] RecvData(Object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse) 
        {
            IData[] iData = null;
            int nWorkType = 0;
            // scaleConnect must be an EvleTroClient. StopUpLoad replies carry PLU data and are
            // fully parsed; UpLoad, Delete and DeleteAll replies are only counted by
            // Interprete4Download and reported as success. Any other work type returns null and
            // leaves nResultOfParse unchanged.
            nWorkType = ((EvleTroClient)scaleConnect).WorkType;

            switch (nWorkType)
            {
                case (int)WORK_TYPE.StopUpLoad:
                    iData = Interprete4Upload(btRecvBuffer, ref scaleConnect, ref nResultOfParse);                    
                    break;
                case (int)WORK_TYPE.UpLoad:
                    iData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = Result.SUCCESS;
                    break;
                case (int)WORK_TYPE.Delete:
                case (int)WORK_TYPE.DeleteAll:
                    iData = Interprete4Download(btRecvBuffer);
                    nResultOfParse = Result.SUCCESS;
                    break;
            }             
            return iData;
        }

        /// <summary>
        /// 스케일 수신 JSON 해석 처리
        /// </summary>
        /// <param name="jsonBuffer">데이터 다운로드 파싱 처리</param>
        public static IData[] Interprete4Download(Object jsonBuffer)
        {
            String str = jsonBuffer.ToString();
            // The buffer's text must be a JSON array; JArray.Parse throws on anything else, such
            // as a JSON object.
            JArray jObj = JArray.Parse(str);

            // The array has one slot per element of the response, each filled. An empty response
            // array gives an empty result.
            IData[] iData = new IData[jObj.Count];
            for (var i = 0; i < iData.Length; i++)
            {
                iData[i] = new Zaldetor.Scale.Data.Structure.Plu();
            }

            return iData;
        }

        /// <summary>
        /// Parses one page of PLU data returned by the scale: an object whose content member is an
        /// array of PLU objects and whose empty member is a boolean. Each element yields a Plu
        /// followed by its Dt_nutrition, so the result interleaves them at two entries per element;
        /// three elements give six entries ordered Plu, nutrition, Plu, nutrition, Plu, nutrition.
        /// </summary>
        public static IData[] Interprete4Upload(Object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse) 
        {
            HTTPScaleInfo scaleInfo = (scaleConnect as EvleTroClient).mHttpScaleInfo;
            int nPriceDecPos = scaleInfo.nPriceDecimal;             // 단가 소수점 위치
            int nWeightDecPos = scaleInfo.nWeightDecimal;           // 중량 소수점 위치
            int nPercentDecPos = scaleInfo.nPercentDecimal;         // 율 소수점 위치

            String str = recvJsonData.ToString();
            JObject recvObj = null;
            try
            {
                // On a parse failure only the message is written to the console; recvObj stays
                // null, and the content lookup below then throws.
                recvObj = JObject.Parse(str);
            }
            catch(Exception exc)
            {
                System.Console.WriteLine(exc.Message);
            }
            
            String content = recvObj["content"].ToString();
            JArray jsonArr = JArray.Parse(content);
            // The empty flag is read as text and later passed to Convert.ToBoolean, so its text
            // must be one that method accepts, such as true or false.
            String last = recvObj["empty"].ToString();

            SendData sendData = new SendData();
            // Both arrays are sized from the element count of content; an empty content array
            // gives an empty result, with only the empty flag setting nResultOfParse.
            Zaldetor.Scale.Data.Structure.Plu[] plu = new Zaldetor.Scale.Data.Structure.Plu[jsonArr.Count];
            Dt_nutrition[] nutri = new Dt_nutrition[jsonArr.Count];
            int i = 0;

            foreach (JObject jsonObj in jsonArr) 
            {
                /* Plu 변환 */
                plu[i] = new Zaldetor.Scale.Data.Structure.Plu();
                // These two convert the token directly, without the empty-string check that the
                // Get helpers apply.
                plu[i].nDepart = Convert.ToUInt16(jsonObj["departmentId"]);
                plu[i].nPLU = Convert.ToUInt32(jsonObj["productId"]);
                // The productType text is mapped back to 1 to 3 by GetWeightUnitType; any other
                // text gives 0.
                plu[i].nPLUType = GetWeightUnitType(jsonObj, "productType");
                // Text fields are copied as the token's text; each key must be present, because a
                // missing key gives a null token and ToString then throws.
                plu[i].strName1 = jsonObj["name1"].ToString();
                plu[i].strName2 = jsonObj["name2"].ToString();
                plu[i].strName3 = jsonObj["name3"].ToString();
                plu[i].strName4 = jsonObj["name4"].ToString();
                plu[i].strName5 = jsonObj["name5"].ToString();
                plu[i].strName6 = jsonObj["name6"].ToString();
                plu[i].strName7 = jsonObj["name7"].ToString();
                plu[i].strName8 = jsonObj["name8"].ToString();
                plu[i].nItemCode = GetUInt32Value(jsonObj, "itemCode", "");
                // Decimal JSON values are scaled back to integers, reversing SetDecimalValue; for
                // example, 12.5 with 2 price decimals becomes 1250.
                plu[i].nUnitPrice = GetDecimalValue(jsonObj, "unitPrice", nPriceDecPos);
                plu[i].nSpecialPrice = GetDecimalValue(jsonObj, "specialPrice", nPriceDecPos);
                plu[i].nPieces = GetUInt16Value(jsonObj, "pieces", "");
                plu[i].nTare = GetDecimalValue(jsonObj, "presetTare", nWeightDecPos);
                plu[i].nTareNo = GetUInt16Value(jsonObj, "tareId", "");
                // The tare percentage and its limit use a fixed 2 decimals, matching the send
                // side.
                plu[i].nPerTare = GetDecimalValue(jsonObj, "tarePer", 2);
                plu[i].nTareLimit = GetDecimalValue(jsonObj, "tarePerLimit", 2);
                plu[i].nLabel1 = GetUInt16Value(jsonObj, "label1Id", "");
                plu[i].nLabel2 = GetUInt16Value(jsonObj, "label2Id", "");
                plu[i].nBarcode1 = GetUInt16Value(jsonObj, "barcode1Id", "");
                plu[i].nBarcode2 = GetUInt16Value(jsonObj, "barcode2Id", "");
                plu[i].nQuatSymbol = GetByteValue(jsonObj, "symbolId", "");
                plu[i].nProduceDate = GetUInt16Value(jsonObj, "producedDate", "");
                plu[i].nPackDate = GetUInt16Value(jsonObj, "packedDateDuration", "");
                plu[i].nPackTime = GetUInt16Value(jsonObj, "packedTimeDuration", "");
                plu[i].nSellDate = GetUInt32Value(jsonObj, "sellByDateDuration", "");
                plu[i].nSellTime = GetUInt16Value(jsonObj, "sellByTimeDuration", "");
                plu[i].nCookDate = GetUInt16Value(jsonObj, "cookByDate", "");
                plu[i].nGroup = GetUInt16Value(jsonObj, "groupId", "");
                plu[i].nOrigin = GetUInt16Value(jsonObj, "originId", "");
                plu[i].nFixWeight = GetDecimalValue(jsonObj, "fixedWeight", nWeightDecPos);
                plu[i].strPrefix = jsonObj["prefix"].ToString();
                plu[i].nPriceType = GetByteValue(jsonObj, "useFixedPrice", "");
                plu[i].nTaxNo = GetUInt16Value(jsonObj, "taxId", "");
                plu[i].strPictureFile = jsonObj["imgName"].ToString();
                plu[i].nWeightUnit = GetByteValue(jsonObj, "unitWeight", "");
                plu[i].nPackedDateFlag = GetByteValue(jsonObj, "packedDateFlag", "");
                plu[i].nPackedTimeFlag = GetByteValue(jsonObj, "packedTimeFlag", "");
                plu[i].nSellByDateFlag = GetByteValue(jsonObj, "sellByDateFlag", "");
                plu[i].nSellByTimeFlag = GetByteValue(jsonObj, "sellByTimeFlag", "");
                plu[i].nIngredient = GetUInt16Value(jsonObj, "ingredientId", "");
                plu[i].strDirectIngredient = jsonObj["ingredient"].ToString();
                plu[i].strDirectIngredient2 = jsonObj["ingredient2"].ToString();
                plu[i].nSaleMSG = GetByteValue(jsonObj, "saleMsgId", "");
                plu[i].nCategoryNo = GetUInt16Value(jsonObj, "productCategoryId", "");
                plu[i].nShortKeyNo = GetUInt16Value(jsonObj, "productShortCode", "");

                // The Plu is appended before its nutrition record, which produces the
                // Plu-then-nutrition interleaving of the result.
                sendData.arrData.Add(plu[i]);

                /* Nutrition 변환 */
                nutri[i] = new Dt_nutrition();
                // 46 slots are allocated, but only indices 0 to 3 and 5 to 15 are filled below;
                // the rest, including index 4, stay 0.
                nutri[i].arrValue = new uint[46];
                // Department and PLU are read a second time for the nutrition record, this time
                // through the helper that treats an empty value as 0.
                nutri[i].deptNo = (int)GetUInt32Value(jsonObj, "departmentId", "");
                nutri[i].pluNo = (int)GetUInt32Value(jsonObj, "productId", "");
                // The nutriFact object and each of these text members must exist, or the chained
                // indexers yield null and ToString throws.
                nutri[i].strName = jsonObj["nutriFact"]["description"].ToString();
                nutri[i].strServingSize = jsonObj["nutriFact"]["servingSizeText"].ToString();
                nutri[i].strServingPer = jsonObj["nutriFact"]["servingPer"].ToString();
                // Nested nutriFact numbers use the two-key form of the helper: the outer key
                // first, then the member name as key2.
                nutri[i].nServingUnit = (int)GetUInt32Value(jsonObj, "nutriFact", "unit");
                nutri[i].nServingSize = (int)GetUInt32Value(jsonObj, "nutriFact", "servingSize");
                nutri[i].nBaseSize = (int)GetUInt32Value(jsonObj, "nutriFact", "baseSize");

                nutri[i].arrValue[0] = GetUInt32Value(jsonObj, "nutriFact", "calories");
                nutri[i].arrValue[1] = GetUInt32Value(jsonObj, "nutriFact", "caloriesFat");
                nutri[i].arrValue[2] = GetUInt32Value(jsonObj, "nutriFact", "totalFat");
                nutri[i].arrValue[3] = GetUInt32Value(jsonObj, "nutriFact", "saturatedFat");
                nutri[i].arrValue[5] = GetUInt32Value(jsonObj, "nutriFact", "cholesterol");
                nutri[i].arrValue[6] = GetUInt32Value(jsonObj, "nutriFact", "sodium");
                nutri[i].arrValue[7] = GetUInt32Value(jsonObj, "nutriFact", "carbohydrate");
                nutri[i].arrValue[8] = GetUInt32Value(jsonObj, "nutriFact", "dietaryFibers");
                nutri[i].arrValue[9] = GetUInt32Value(jsonObj, "nutriFact", "sugars");
                nutri[i].arrValue[10] = GetUInt32Value(jsonObj, "nutriFact", "protein");
                nutri[i].arrValue[11] = GetUInt32Value(jsonObj, "nutriFact", "vitaminA");
                nutri[i].arrValue[13] = GetUInt32Value(jsonObj, "nutriFact", "vitaminC");
                nutri[i].arrValue[12] = GetUInt32Value(jsonObj, "nutriFact", "calcium");
                nutri[i].arrValue[14] = GetUInt32Value(jsonObj, "nutriFact", "iron");
                nutri[i].arrValue[15] = GetUInt32Value(jsonObj, "nutriFact", "etc");

                sendData.arrData.Add(nutri[i]);

                i++;
            }

            // 마지막 0값 체크
            if (Convert.ToBoolean(last))
            {
                // A true empty flag is reported as LAST_DATA_CHECK_OF_UPLOAD instead of SUCCESS;
                // the parsed items are returned in both cases.
                nResultOfParse = (int)RESULT_INTERPRETE.LAST_DATA_CHECK_OF_UPLOAD;
            }
            else
            {
                nResultOfParse = Result.SUCCESS;
            }

            // arrData holds exactly the items appended in the loop, in loop order.
            return sendData.arrData.ToArray();
        }

        /// <summary>
        /// Reverses GetPluType by comparing the token's text with each type name; the comparison is
        /// exact and case-sensitive. Anything else, including an empty string, gives 0.
        /// </summary>
        private static byte GetWeightUnitType(JObject jobj, string key)
        {
            if (jobj[key].ToString().Equals(GetPluType(1)))
                return (byte)1;
            else if (jobj[key].ToString().Equals(GetPluType(2)))
                return (byte)2;
            else if (jobj[key].ToString().Equals(GetPluType(3)))
                return (byte)3;
            else
                return (byte)0;
        }

        /// <summary>
        /// With key2 empty, the value comes from jobj[key]; otherwise it comes from the nested
        /// jobj[key][key2]. A value whose text is empty returns 0 instead of reaching the
        /// conversion. Anything else goes through Convert.ToUInt32, which throws for non-numeric or
        /// out-of-range values.
        /// </summary>
        private static uint GetUInt32Value(JObject jobj, string key, string key2)
        {
            switch (key2) 
            {
                case "":
                    if (jobj[key].ToString().Equals("")) return 0;
                    break;
                default:
                    if (jobj[key][key2].ToString().Equals("")) return 0;
                    break;
            }                                
            // This second switch repeats the key2 split to perform the conversion once the empty
            // case has been excluded.
            switch (key2) 
            {
                case "":
                    return Convert.ToUInt32(jobj[key]);
                default:
                    return Convert.ToUInt32(jobj[key][key2]);
            }            
        }

        /// <summary>
        /// Reverses SetDecimalValue by multiplying by 10 to the power nDecimalPointNum and
        /// converting to uint; for example, 12.345 with 3 decimals gives 12345. Convert.ToUInt32
        /// rounds to the nearest integer, which absorbs binary error when the product is not exact.
        /// It throws OverflowException for negative values.
        /// </summary>
        private static uint GetDecimalValue(JObject jobj, string key, int nDecimalPointNum) 
        {
            double d = Convert.ToDouble(jobj[key]);

            int point = 1;
            for (int i = 0; i < nDecimalPointNum; i++)
                point *= 10;

            uint decimalValue = Convert.ToUInt32(d * point);

            return decimalValue;
        }

        /// <summary>
        /// Uses the same two-form lookup and empty-string rule as GetUInt32Value but converts to
        /// ushort, so any value above 65535 throws OverflowException.
        /// </summary>
        private static ushort GetUInt16Value(JObject jobj, string key, string key2)
        {
            switch (key2)
            {
                case "":
                    if (jobj[key].ToString().Equals("")) return 0;
                    break;
                default:
                    if (jobj[key][key2].ToString().Equals("")) return 0;
                    break;
            }
                        
            switch (key2)
            {
                case "":
                    return Convert.ToUInt16(jobj[key]);
                default:
                    return Convert.ToUInt16(jobj[key][key2]);
            }
        }

        /// <summary>
        /// Uses the same lookup and empty-string rule again, converting to byte; values above 255
        /// throw. Flags, symbolId, saleMsgId and useFixedPrice are read through it.
        /// </summary>
        private static byte GetByteValue(JObject jobj, string key, string key2)
        {   
            switch (key2) 
            {
                case "":
                    if (jobj[key].ToString().Equals("")) return 0;
                    break;
                default:
                    if (jobj[key][key2].ToString().Equals("")) return 0;
                    break;
            }            
            switch (key2) 
            {
                case "":
                    return Convert.ToByte(jobj[key]);
                default:
                    return Convert.ToByte(jobj[key][key2]);
            }
        }

        /// <summary>
        /// Returns null for any input; RecvData routes Delete and DeleteAll replies through
        /// Interprete4Download rather than this method.
        /// </summary>
        public static IData Interprete4Delete(String jsonBuffer)
        {
            return null;
        }

        /// <summary>
        /// Likewise returns null whatever the buffer holds.
        /// </summary>
        public static IData Interprete4DeleteAll(String jsonBuffer)
        {
            return null;
        }      
    }
}
