/*
 * Builds the scale's record objects from the columns of one DataRow: a PLU and its picture, and
 * the department, group, tax, sale message, origin, barcode, tare and symbol lookup records. Each
 * maker creates a fresh object and reads columns by name through CheckAndGetFieldValue, which is
 * told whether a numeric or a string value is expected. A field is assigned only when that helper
 * returns a non-null value, so other fields keep what the new object started with. Prices, weights
 * and percentages are scaled with the decimal settings held in the static AppInformation, and
 * several PLU fields also change meaning with its country and feature flags.
 */
using System;
using System.Data;
using System.Text;

using AlteVik;

using CL_Works_Pro;
using AppDefines = AlteVik.AppDefines;
using static Zaldetor.Scale.Data.Structure;
using System.IO;

namespace CommManager
{
    public partial class AppCommManager
    {
        /// <summary>
        /// Fills the core columns first, then the extended ones, and returns the filled Plu.
        /// Numeric columns go through Convert.ToUInt16, ToUInt32 or ToByte, which throw
        /// OverflowException for negative or too-large values, so one bad cell aborts the whole
        /// record. The field order only matters for FontSize5, which is read after Pieces.
        /// </summary>
        public static Plu MakePLUData(DataRow dtRow)
        {
            // A PLU always gets a department: 1 is used when DeptNo is missing or is 0.
            byte nDefaultDepartNo = 1;
            object objVal = null;

            // Starts from a new Plu, so any column the helper reports as null leaves that field at
            // the value Plu starts with.
            Plu plu = new Plu();

            #region 코어 데이타 설정

            objVal = CheckAndGetFieldValue(dtRow, "DeptNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                // Zero is treated like a missing value. For example, DeptNo 0 gives nDepart 1,
                // while DeptNo 7 gives 7.
                if (Convert.ToUInt16(objVal) == 0)
                    plu.nDepart = nDefaultDepartNo;
                else
                    plu.nDepart = Convert.ToUInt16(objVal);
            }
            else
                plu.nDepart = nDefaultDepartNo;

            objVal = CheckAndGetFieldValue(dtRow, "PluNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPLU = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "ItemCode", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nItemCode = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PreFix", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strPrefix = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PluType", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPLUType = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "UnitWeight", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nWeightUnit = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "UnitPrice", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                decimal dNValue = Convert.ToDecimal(objVal);
                // The row holds a decimal unit price. It is passed to ConvertPriceValueToScale
                // with the configured number of price decimals and the dot delimiter, which gives
                // the unsigned value stored in nUnitPrice.
                plu.nUnitPrice = AppFunctions.ConvertPriceValueToScale(dNValue, AppInformation.AppPriceDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
            }

            objVal = CheckAndGetFieldValue(dtRow, "TaxNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nTaxNo = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "GroupNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nGroup = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "TareNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nTareNo = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Tare", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                decimal dNValue = Convert.ToDecimal(objVal);
                // Tare uses the weight decimal setting, not the price one. The same call is used
                // for the tare values in MakeTareData, so tare amounts from both sources are
                // converted the same way.
                plu.nTare = AppFunctions.ConvertWeightValueToScale(dNValue, AppInformation.AppWeightDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
            }

            objVal = CheckAndGetFieldValue(dtRow, "FixedWeight", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                // FixedWeight has three paths. If packing price is ON, the value is scaled with
                // the price decimal setting. Otherwise an AU country code with the oz-unit flag
                // set to 1 stores the number as is. Any other setup scales it with the weight
                // decimal setting.
                if (AppInformation.AppUsePackingPrice == (int)AppDefines.AppUsePackingPrice.ON)
                {
                    decimal dNValue = Convert.ToDecimal(objVal);
                    plu.nFixWeight = AppFunctions.ConvertWeightValueToScale(dNValue, AppInformation.AppPriceDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
                }
                else
                {
                    // On this path there is no decimal scaling: Convert.ToUInt32 takes the cell
                    // value directly, so the number must already be in the unit the scale expects.
                    if ((AppInformation.AppCountryCode.Equals(AppDefines.AppCountryCodeName.AU)) && (AppInformation.AppUseOzUnitFixedWeight == 1))
                        plu.nFixWeight = Convert.ToUInt32(objVal);
                    else
                    {
                        decimal dNValue = Convert.ToDecimal(objVal);
                        plu.nFixWeight = AppFunctions.ConvertWeightValueToScale(dNValue, AppInformation.AppWeightDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
                    }
                }
            }

            objVal = CheckAndGetFieldValue(dtRow, "Pieces", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                // When meat price disclosure is ON, the Pieces column carries two values packed
                // into one number. Otherwise it is just the piece count.
                if (AppInformation.AppUseDisclosureMeatPrice == (int)AppDefines.AppUseDisclosureMeatPrice.ON)
                {
                    string pieces = Convert.ToString(objVal);
                    // Only a value that converts to exactly six characters is split. Any other
                    // length leaves both nPieces and nNameFontSize5 unset.
                    if (pieces.Length == 6)
                    {
                        // The first four characters become the piece count and the last two become
                        // the fifth name's font size. For example, "001203" gives nPieces 12 and
                        // nNameFontSize5 3.
                        plu.nPieces = Convert.ToUInt16(pieces.Substring(0, 4));
                        plu.nNameFontSize5 = Convert.ToByte(pieces.Substring(4, 2));
                    }

                }
                else
                {
                    // With disclosure not ON, the whole value is the piece count and FontSize5 is
                    // read from its own column later.
                    plu.nPieces = Convert.ToUInt16(objVal);
                }
            }

            objVal = CheckAndGetFieldValue(dtRow, "QuantityUnitNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nQuatSymbol = Convert.ToByte(objVal);

            // SellByDate is stored as UInt32, while the other date and time offsets below are
            // UInt16. The larger type accepts values up to 4294967295.
            objVal = CheckAndGetFieldValue(dtRow, "SellByDate", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nSellDate = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "SellByTime", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nSellTime = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PackedDate", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPackDate = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PackedTime", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPackTime = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "ProduceDate", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nProduceDate = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "CookByDate", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nCookDate = Convert.ToUInt16(objVal);

            // Both tare percentages are scaled with the percent decimal setting, the same one
            // MakeTaxrateData uses for tax ratios.
            objVal = CheckAndGetFieldValue(dtRow, "TarePercentLimit", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                decimal dNValue = Convert.ToDecimal(objVal);
                plu.nTareLimit = AppFunctions.ConvertPercentValueToScale(dNValue, AppInformation.AppPercentDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
            }

            objVal = CheckAndGetFieldValue(dtRow, "TarePercent", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                decimal dNValue = Convert.ToDecimal(objVal);
                plu.nPerTare = AppFunctions.ConvertPercentValueToScale(dNValue, AppInformation.AppPercentDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
            }

            objVal = CheckAndGetFieldValue(dtRow, "OriginNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nOrigin = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "IngredientNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nIngredient = Convert.ToUInt16(objVal);

            // The UseFixedPrice column fills nPriceType, so the flag's numeric value is what the
            // scale receives as the price type.
            objVal = CheckAndGetFieldValue(dtRow, "UseFixedPrice", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPriceType = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "TraceabilityNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nTraceability = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name1", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName1 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name2", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName2 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name3", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName3 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name4", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName4 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name5", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName5 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name6", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName6 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name7", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strName7 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Name8", CONVERT_TYPE.String);
            // This line has no null check. Convert.ToString returns an empty string for a null
            // object, so strName8 is always assigned, either with the column text or with an empty
            // string.
            plu.strName8 = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize1", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize1 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize2", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize2 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize3", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize3 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize4", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize4 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize5", CONVERT_TYPE.Numberic);
            // FontSize5 is applied only when meat price disclosure is OFF. This keeps the font
            // size unpacked from Pieces above from being overwritten when the setting is ON.
            if (objVal != null && AppInformation.AppUseDisclosureMeatPrice == (int)AppDefines.AppUseDisclosureMeatPrice.OFF)
                plu.nNameFontSize5 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize6", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize6 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize7", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize7 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FontSize8", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNameFontSize8 = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "LabelNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLabel1 = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "BarcodeID", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nBarcode1 = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "SaleMsgNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nSaleMSG = Convert.ToUInt16(objVal);

            #endregion

            #region DtDB 설정

            // The direct ingredient texts are read straight from the row, with a Columns.Contains
            // guard instead of CheckAndGetFieldValue. An absent column gives null, and ToType gets
            // string.Empty as its fallback.
            objVal = dtRow.Table.Columns.Contains("DtIngredientText") ? dtRow["DtIngredientText"] : null;
            plu.strDirectIngredient = objVal.ToType<string>(string.Empty);

            // nDirectSize is the byte length of the first ingredient text in the encoding chosen
            // by AppLanguageCode, not its character count. For example, three ASCII letters count
            // 3, while characters that a double-byte code page encodes in two bytes count 2 each.
            // The second and third texts get no size field.
            plu.nDirectSize = (ushort)Encoding.GetEncoding(AppInformation.AppLanguageCode).GetByteCount(plu.strDirectIngredient);


            objVal = dtRow.Table.Columns.Contains("DtIngredientText2") ? dtRow["DtIngredientText2"] : null;
            plu.strDirectIngredient2 = objVal.ToType<string>(string.Empty);

            objVal = dtRow.Table.Columns.Contains("DtIngredientText3") ? dtRow["DtIngredientText3"] : null;
            plu.strDirectIngredient3 = objVal.ToType<string>(string.Empty);

            // The PictureFile column is read the same way as the ingredient texts, and
            // MakePLUImageData repeats the same cleanup.
            objVal = dtRow.Table.Columns.Contains("PictureFile") ? dtRow["PictureFile"] : null;
            // Embedded NUL characters are removed first. Path.GetFileName then drops any folder
            // part. For example, "pics\\apple.bmp" followed by NULs becomes "apple.bmp", so only a
            // bare file name is stored.
            plu.strPictureFile = Path.GetFileName(objVal.ToType<string>(string.Empty).Replace("\0", string.Empty));

            // From here on, the extended fields follow the same pattern: assign only when the
            // helper returns a value. Special and membership prices use the same price scaling as
            // the unit price.
            objVal = CheckAndGetFieldValue(dtRow, "SpecialPrice", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                decimal dNValue = Convert.ToDecimal(objVal);
                plu.nSpecialPrice = AppFunctions.ConvertPriceValueToScale(dNValue, AppInformation.AppPriceDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
            }

            objVal = CheckAndGetFieldValue(dtRow, "NutrifactNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nNutrifact = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "AuxLabelNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLabel2 = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "BarcodeID2", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nBarcode2 = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PictureNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPicture = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "TraceabilityFlag", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nTraceItemFlag = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "ExeBarcode", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strBarcodeEx = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Bonus", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nBonus = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "LinkPluCount", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLinkPLUCount = Convert.ToUInt16(objVal);

            // Linked and couple PLUs are each given as a department number (UInt16) plus a PLU
            // number (UInt32), matching the types used for nDepart and nPLU above.
            objVal = CheckAndGetFieldValue(dtRow, "LinkDeptNo1", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLinkPLUDept1 = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "LinkDeptNo2", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLinkPLUDept2 = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "CoupleDeptNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nCouplePLUDept = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "LinkPluNo1", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLinkPLUNo1 = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "LinkPluNo2", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nLinkPLUNo2 = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "CouplePLUNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nCouplePLUNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "RefDeptNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nRefPLUDept = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "RefPLUNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nRefPLUNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "SellByDateFlag", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nSellByDateFlag = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "SellByTimeFlag", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nSellByTimeFlag = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PackedDateFlag", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPackedDateFlag = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "PackedTimeFlag", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nPackedTimeFlag = Convert.ToByte(objVal);

            // These GS1-related values are stored without checks. GTINCode, Unitcontained, LotNo
            // and SerialNo are kept as strings, so leading zeros in them survive.
            objVal = CheckAndGetFieldValue(dtRow, "GTINtype", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.btGTINType = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "NetWeightDecimal", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.btNetWeightDecimal = Convert.ToByte(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "GTINCode", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strGTINCode = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Unitcontained", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strUnitContained = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "LotNo", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strLOTNo = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "SerialNo", CONVERT_TYPE.String);
            if (objVal != null)
                plu.strSerialNumber = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "ShortKeyNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nShortKeyNo = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "CategoryNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                plu.nCategoryNo = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "MembershipPrice", CONVERT_TYPE.Numberic);
            if (objVal != null)
            {
                decimal dNValue = Convert.ToDecimal(objVal);
                plu.nMembershipPrice = AppFunctions.ConvertPriceValueToScale(dNValue, AppInformation.AppPriceDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);
            }

            #endregion

            // The returned Plu still has its starting values in every field whose column was
            // missing or null.
            return plu;
        }

        /// <summary>
        /// Returns a Plu_image only when the row's picture file exists in the application image
        /// folder. Otherwise it returns null, so callers must check the result before using it.
        /// </summary>
        public static Plu_image MakePLUImageData(DataRow dtRow)
        {
            #region DtDB 설정

            object objVal = dtRow.Table.Columns.Contains("PictureFile") ? dtRow["PictureFile"] : null;
            // The file name is cleaned exactly as in MakePLUData and then joined to
            // AppPath.AppImagePath. If PictureFile is empty, the result is the image folder path
            // itself.
            string imfgFilePath = Path.Combine(AppPath.AppImagePath, Path.GetFileName(objVal.ToType<string>(string.Empty).Replace("\0", string.Empty)));

            Plu_image plu_Image = null;

            // File.Exists returns false for a directory, so an empty PictureFile, which gives only
            // the folder path, leads to a null result just like a file that is not there.
            if (!string.IsNullOrEmpty(imfgFilePath) && File.Exists(imfgFilePath))
            {
                plu_Image = new Plu_image();
                // strName receives the full combined path, unlike strPictureFile in the Plu, which
                // holds only the file name.
                plu_Image.strName = imfgFilePath;
            }

            return plu_Image;

            #endregion
        }

        /// <summary>
        /// Maps a department row. Code becomes the number used by the nDepart field of a PLU, and a
        /// missing Speedkey or name leaves those fields at the values the new Depart starts with.
        /// </summary>
        public static Depart MakeDepartmentData(DataRow dtRow)
        {
            Depart department = new Depart();
            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                department.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Speedkey", CONVERT_TYPE.Numberic);
            if (objVal != null)
                department.nSpeedKey = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "DeptName", CONVERT_TYPE.String);
            if (objVal != null)
                department.strName = Convert.ToString(objVal);

            return department;
        }

        /// <summary>
        /// Maps a group row with only a number and a name. Like the other lookup makers, it skips
        /// any column for which CheckAndGetFieldValue gives null.
        /// </summary>
        public static Group MakeGroupData(DataRow dtRow)
        {
            Group group = new Group();
            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                group.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "GroupName", CONVERT_TYPE.String);
            if (objVal != null)
                group.strName = Convert.ToString(objVal);

            return group;
        }

        /// <summary>
        /// The tax ratio is a decimal percentage scaled with the percent decimal setting, the same
        /// conversion used for PLU tare percentages.
        /// </summary>
        public static Tax MakeTaxrateData(DataRow dtRow)
        {
            Tax tax = new Tax();
            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                tax.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "TaxType", CONVERT_TYPE.Numberic);
            if (objVal != null)
                tax.nType = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Ratio", CONVERT_TYPE.Numberic);
            if (objVal != null)
                tax.nValue = AppFunctions.ConvertPercentValueToScale(Convert.ToDecimal(objVal), AppInformation.AppPercentDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);

            return tax;
        }

        /// <summary>
        /// Sale messages use the generic strName field for their text, and their numbers are what
        /// the nSaleMSG field of a PLU refers to.
        /// </summary>
        public static SaleMsg MakeSaleMsgData(DataRow dtRow)
        {
            SaleMsg saleMsg = new SaleMsg();
            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                saleMsg.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Message", CONVERT_TYPE.String);
            if (objVal != null)
                saleMsg.strName = Convert.ToString(objVal);

            return saleMsg;
        }

        public static Origin MakeOriginData(DataRow dtRow)
        {
            Origin origin = new Origin();

            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                origin.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "OriginName", CONVERT_TYPE.String);
            if (objVal != null)
                origin.strName = Convert.ToString(objVal);

            return origin;
        }

        /// <summary>
        /// Maps a barcode definition. Both a Format string and a FormatNo are read, each only when
        /// present, and the number is what nBarcode1 and nBarcode2 of a PLU point to.
        /// </summary>
        public static Barcode MakeBarcodeData(DataRow dtRow)
        {
            Barcode barcode = new Barcode();

            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                barcode.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "BarcodeType", CONVERT_TYPE.Numberic);
            if (objVal != null)
                barcode.nType = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Format", CONVERT_TYPE.String);
            if (objVal != null)
                barcode.strFormat = Convert.ToString(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "FormatNo", CONVERT_TYPE.Numberic);
            if (objVal != null)
                barcode.nFormatNo = Convert.ToUInt16(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "BarcodeName", CONVERT_TYPE.String);
            if (objVal != null)
                barcode.strName = Convert.ToString(objVal);

            return barcode;
        }

        public static Tare MakeTareData(DataRow dtRow)
        {
            Tare tare = new Tare();

            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                tare.nNo = Convert.ToUInt32(objVal);
            // The tare type is always Normal, whatever the row contains. It is set before the
            // value columns are read.
            tare.nType = (int)AppDefines.TareType.Normal;

            objVal = CheckAndGetFieldValue(dtRow, "TareValue", CONVERT_TYPE.Numberic);
            // The tare weight is scaled with the weight decimal setting, matching the Tare field
            // in MakePLUData.
            if (objVal != null)
                tare.nValue = AppFunctions.ConvertWeightValueToScale(Convert.ToDecimal(objVal), AppInformation.AppWeightDecimal, AppDefines.AppDelimiter.DELIMITER_DOT);

            objVal = CheckAndGetFieldValue(dtRow, "TareName", CONVERT_TYPE.String);
            if (objVal != null)
                tare.strName = Convert.ToString(objVal);

            return tare;
        }

        /// <summary>
        /// Maps a quantity symbol row. Its number is what the nQuatSymbol field of a PLU, filled
        /// from QuantityUnitNo, refers to.
        /// </summary>
        public static Symbol MakeSymbolData(DataRow dtRow)
        {
            Symbol symbol = new Symbol();

            object objVal = null;

            objVal = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (objVal != null)
                symbol.nNo = Convert.ToUInt32(objVal);

            objVal = CheckAndGetFieldValue(dtRow, "Symbol", CONVERT_TYPE.String);
            if (objVal != null)
                symbol.strName = Convert.ToString(objVal);

            return symbol;
        }


    }
}
