/*
 * Turns single DataRow records from database queries into the structure objects used by the
 * communication code, with one static factory per record kind, from reference lists such as
 * countries and stores to display schedules for scroll messages and slide shows. Each factory
 * creates a fresh object and fills it column by column through CheckAndGetFieldValue. That helper
 * hides missing columns and database nulls by returning 0 for numbers, an empty string for text
 * and null for dates. As a result, numeric and text fields are written in most factories even when
 * the row lacks them. Date and time fields are written only when the row really carries a value,
 * and otherwise keep the new object's defaults.
 */
using static Zaldetor.Scale.Data.Structure;
using AlteVik;
using CL_Works_Pro;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace CommManager
{
    public partial class AppCommManager
    {
        /// <summary>
        /// Reads Code into nNo and CountryName into strName. A missing or null Code yields 0 and a
        /// missing name yields an empty string. A negative Code makes Convert.ToUInt32 throw
        /// OverflowException.
        /// </summary>
        public static Nation MakeCountryData(DataRow dtRow)
        {
            Nation country = new Nation();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) country.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "CountryName", CONVERT_TYPE.String);
            if (val != null) country.strName = Convert.ToString(val);

            return country;
        }

        /// <summary>
        /// Builds a slaughterhouse record. CountryCode lands in nNation in the same numeric form
        /// that MakeCountryData gives a country's nNo, and a row with no CountryCode column gets
        /// nNation 0.
        /// </summary>
        public static Slaught MakeSlaughterHouseData(DataRow dtRow)
        {
            Slaught slaight_house = new Slaught();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) slaight_house.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "SlaughterHouseName", CONVERT_TYPE.String);
            if (val != null) slaight_house.strName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "CountryCode", CONVERT_TYPE.Numberic);
            if (val != null) slaight_house.nNation = Convert.ToUInt32(val);

            return slaight_house;
        }

        /// <summary>
        /// Same shape as MakeSlaughterHouseData, but the name comes from CuttingHallName. Code and
        /// CountryCode must be non-negative and fit in uint, or the conversion throws.
        /// </summary>
        public static Cutting MakeCuttingHallData(DataRow dtRow)
        {
            Cutting cutting_hall = new Cutting();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) cutting_hall.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "CuttingHallName", CONVERT_TYPE.String);
            if (val != null) cutting_hall.strName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "CountryCode", CONVERT_TYPE.Numberic);
            if (val != null) cutting_hall.nNation = Convert.ToUInt32(val);

            return cutting_hall;
        }


        /// <summary>
        /// Collects one traceability entry. TraceabilityId, SlaughterHouse, Breed and FarmAddress
        /// are copied as text, so SlaughterHouse is a string here, unlike the numeric codes read
        /// elsewhere in this file. Grade is narrowed to ushort, so a value above 65535 throws
        /// OverflowException.
        /// </summary>
        public static KTraceability MakeKrTraceabilityData(DataRow dtRow)
        {
            KTraceability krTraceability = new KTraceability();
            object val = null;            

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) krTraceability.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "TraceabilityId", CONVERT_TYPE.String);
            if (val != null) krTraceability.strTraceabilityID = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "SlaughterHouse", CONVERT_TYPE.String);
            if (val != null) krTraceability.strSlaughtHouse = Convert.ToString(val);

            // SlaughtDate is split into year, month and day parts, so 2023-11-05 becomes 2023, 11
            // and 5. A missing or null date leaves all three parts as the new KTraceability holds
            // them, because date lookups return null instead of a default.
            val = CheckAndGetFieldValue(dtRow, "SlaughtDate", CONVERT_TYPE.DateTime);
            if (val != null) 
            {
                DateTime dtTime = Convert.ToDateTime(val);
                krTraceability.nSlaughtYear = Convert.ToUInt16(dtTime.Year);
                krTraceability.nSlaughtMonth = Convert.ToUInt16(dtTime.Month);
                krTraceability.nSlaughtDay = Convert.ToUInt16(dtTime.Day);
            }

            val = CheckAndGetFieldValue(dtRow, "Breed", CONVERT_TYPE.String);
            if (val != null) krTraceability.strBreed = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Grade", CONVERT_TYPE.Numberic);
            if (val != null) krTraceability.nGradeNo = Convert.ToUInt16(val);

            val = CheckAndGetFieldValue(dtRow, "FarmAddress", CONVERT_TYPE.String);
            if (val != null) krTraceability.strFarm = Convert.ToString(val);

            return krTraceability;
        }

        /// <summary>
        /// Reads only Code and SlaughterHouseName, the same two columns MakeSlaughterHouseData
        /// starts with, but into a Ktrace_slaught and without a country code.
        /// </summary>
        public static Ktrace_slaught MakeKrSlaughterData(DataRow dtRow)
        {
            Ktrace_slaught slaught = new Ktrace_slaught();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) slaught.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "SlaughterHouseName", CONVERT_TYPE.String);
            if (val != null) slaught.strName = Convert.ToString(val);

            return slaught;
        }

        /// <summary>
        /// Fills the code and name from Code and UseName. Both default to 0 and an empty string
        /// when the row lacks them.
        /// </summary>
        public static Ktrace_Use MakeKrUseData(DataRow dtRow)
        {
            Ktrace_Use use = new Ktrace_Use();
                       
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) use.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "UseName", CONVERT_TYPE.String);
            if (val != null) use.strName = Convert.ToString(val);

            return use;
        }

        /// <summary>
        /// Fills the code and name from Code and PartName, with the same 0 and empty-string
        /// defaults as the other simple factories.
        /// </summary>
        public static Ktrace_Part MakeKrPartData(DataRow dtRow)
        {
            Ktrace_Part part = new Ktrace_Part();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) part.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "PartName", CONVERT_TYPE.String);
            if (val != null) part.strName = Convert.ToString(val);

            return part;
        }

        /// <summary>
        /// GradeOrder is stored in nOrder next to the code and name. A row without that column
        /// gives order 0, so all such grades share the same order value.
        /// </summary>
        public static Ktrace_Grade MakeKrGradeData(DataRow dtRow)
        {
            Ktrace_Grade grade = new Ktrace_Grade();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) grade.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "GradeName", CONVERT_TYPE.String);
            if (val != null) grade.strName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "GradeOrder", CONVERT_TYPE.Numberic);
            if (val != null) grade.nOrder = Convert.ToUInt32(val);

            return grade;
        }

        /// <summary>
        /// Telephone and Description are kept as plain text. Absent columns become empty strings
        /// rather than null, so strTel and strDescription are never null after this call.
        /// </summary>
        public static Store MakeStoreData(DataRow dtRow)
        {
            Store store = new Store();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) store.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "StoreName", CONVERT_TYPE.String);
            if (val != null) store.strName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Telephone", CONVERT_TYPE.String);
            if (val != null) store.strTel = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Description", CONVERT_TYPE.String);
            if (val != null) store.strDescription = Convert.ToString(val);

            return store;
        }

        /// <summary>
        /// Unlike most factories here, the code goes into nCode rather than nNo. Price is converted
        /// with Convert.ToUInt32, which throws on a negative price and rounds a fractional one to
        /// the nearest even whole number on ties: 12.5 becomes 12 and 13.5 becomes 14.
        /// </summary>
        public static PriceCorrection MakePriceCorrectionData(DataRow dtRow)
        {
            PriceCorrection data = new PriceCorrection();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) data.nCode = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "KeyName", CONVERT_TYPE.String);
            if (val != null) data.strKeyName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Price", CONVERT_TYPE.Numberic);
            if (val != null) data.nPrice = Convert.ToUInt32(val);

            return data;
        }

        /// <summary>
        /// Returns a MovieFile whose file (MovieName in the video folder) is set only when MovieName
        /// is non-blank after trimming. A blank or missing name gives a default MovieFile.
        /// </summary>
        public static MovieFile MakeMovieData(DataRow dtRow)
        {
            MovieFile movie = new MovieFile();
            object val = null;

            // Trim is used only for the blank test. The stored name is the untrimmed value, so "
            // intro.mp4" keeps its leading space inside the combined path.
            val = CheckAndGetFieldValue(dtRow, "MovieName", CONVERT_TYPE.String);
            if (val != null && Convert.ToString(val).Trim().Length > 0)
            {
                movie = new MovieFile();
                // Path.Combine returns its second argument unchanged when that argument is rooted,
                // so a MovieName holding an absolute path is used as is instead of being placed
                // under AppPath.AppVideoPath.
                movie.strName = System.IO.Path.Combine(AppPath.AppVideoPath, Convert.ToString(val));
            }

            return movie;
        }

        /// <summary>
        /// UserLevel becomes nLevel, and a missing level reads as 0. A missing UserPassword gives
        /// an empty strPassword, not null.
        /// </summary>
        public static Clerk MakeClerkData(DataRow dtRow)
        {
            Clerk clerk = new Clerk();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) clerk.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "UserName", CONVERT_TYPE.String);
            if (val != null) clerk.strName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Nickname", CONVERT_TYPE.String);
            if (val != null) clerk.strNickName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "UserPassword", CONVERT_TYPE.String);
            if (val != null) clerk.strPassword = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "UserLevel", CONVERT_TYPE.Numberic);
            if (val != null) clerk.nLevel = Convert.ToUInt32(val);

            return clerk;
        }

        /// <summary>
        /// CreditLimit must be non-negative and fit in uint, or Convert.ToUInt32 throws. The three
        /// address columns are copied separately into strAdd1 to strAdd3, and each defaults to an
        /// empty string.
        /// </summary>
        public static Customer MakeCustomerData(DataRow dtRow)
        {
            Customer customer = new Customer();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) customer.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "CustomerName", CONVERT_TYPE.String);
            if (val != null) customer.strName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Telephone", CONVERT_TYPE.String);
            if (val != null) customer.strTel = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "CreditLimit", CONVERT_TYPE.Numberic);
            if (val != null) customer.nCreditLimit = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "Address1", CONVERT_TYPE.String);
            if (val != null) customer.strAdd1 = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Address2", CONVERT_TYPE.String);
            if (val != null) customer.strAdd2 = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Address3", CONVERT_TYPE.String);
            if (val != null) customer.strAdd3 = Convert.ToString(val);

            return customer;
        }

        /// <summary>
        /// SetSubData(203) is called on the new object first, and the row values are written after
        /// it. MakeSlideShowData uses the same value, while MakeScrollMsgWaitTimeData uses a
        /// different one.
        /// </summary>
        public static ScrollMsg MakeScrollMsgData(DataRow dtRow)
        {
            ScrollMsg scroll_msg = new ScrollMsg();
            object val = null;

            scroll_msg.SetSubData(203);

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "Message", CONVERT_TYPE.String);
            if (val != null) scroll_msg.strMessage = Convert.ToString(val);

            // Speed, BlinkCount, Effect, FontSize and PictureCode are narrowed to byte, so each
            // must lie between 0 and 255 or Convert.ToByte throws OverflowException.
            val = CheckAndGetFieldValue(dtRow, "Speed", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.nSpeed = Convert.ToByte(val);

            val = CheckAndGetFieldValue(dtRow, "BlinkCount", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.nBlinkCt = Convert.ToByte(val);

            val = CheckAndGetFieldValue(dtRow, "Effect", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.nEffect = Convert.ToByte(val);

            val = CheckAndGetFieldValue(dtRow, "FontSize", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.nFontSize = Convert.ToByte(val);

            val = CheckAndGetFieldValue(dtRow, "PictureCode", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.nImageId = Convert.ToByte(val);

            // Flags and weekday columns are read as numbers and turned into bool. Any non-zero
            // value is true, and a missing column gives 0 and so false.
            val = CheckAndGetFieldValue(dtRow, "UseFlag", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.blUse = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "DateSetting", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.blDateSetting = Convert.ToBoolean(val);

            // arrWeek runs from Sunday at index 0 to Saturday at index 6.
            val = CheckAndGetFieldValue(dtRow, "Sunday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[0] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Monday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[1] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Tuesday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[2] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Wednesday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[3] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Thursday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[4] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Friday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[5] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Saturday", CONVERT_TYPE.Numberic);
            if (val != null) scroll_msg.arrWeek[6] = Convert.ToBoolean(val);

            // Dates are packed as the year offset from 2000, then month, then day, so 2024-03-15
            // becomes 24, 3, 15. Years before 2000 become 0, 0, 0, and a year of 2256 or later
            // makes Convert.ToByte throw. A null date leaves arrStartDate untouched.
            val = CheckAndGetFieldValue(dtRow, "BeginDate", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                if (time.Year < 2000)
                {
                    scroll_msg.arrStartDate[0] = 0;
                    scroll_msg.arrStartDate[1] = 0;
                    scroll_msg.arrStartDate[2] = 0;
                }
                else
                {
                    scroll_msg.arrStartDate[0] = Convert.ToByte(time.Year - 2000);
                    scroll_msg.arrStartDate[1] = Convert.ToByte(time.Month);
                    scroll_msg.arrStartDate[2] = Convert.ToByte(time.Day);
                }
            }
            
            // EndDate follows the same packing into arrEndDate, with the same zero result for
            // years before 2000.
            val = CheckAndGetFieldValue(dtRow, "EndDate", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                if (time.Year < 2000)
                {
                    scroll_msg.arrEndDate[0] = 0;
                    scroll_msg.arrEndDate[1] = 0;
                    scroll_msg.arrEndDate[2] = 0;
                }
                else
                {
                    scroll_msg.arrEndDate[0] = Convert.ToByte(time.Year - 2000);
                    scroll_msg.arrEndDate[1] = Convert.ToByte(time.Month);
                    scroll_msg.arrEndDate[2] = Convert.ToByte(time.Day);
                }
            }

            // Only the time-of-day part of BeginTime is kept, so 14:05:30 becomes 14, 5, 30. The
            // date part of the value is ignored.
            val = CheckAndGetFieldValue(dtRow, "BeginTime", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                scroll_msg.arrStartTime[0] = Convert.ToByte(time.Hour);
                scroll_msg.arrStartTime[1] = Convert.ToByte(time.Minute);
                scroll_msg.arrStartTime[2] = Convert.ToByte(time.Second);
            }

            // EndTime is packed the same way into arrEndTime. A null value leaves the array as it
            // was.
            val = CheckAndGetFieldValue(dtRow, "EndTime", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                scroll_msg.arrEndTime[0] = Convert.ToByte(time.Hour);
                scroll_msg.arrEndTime[1] = Convert.ToByte(time.Minute);
                scroll_msg.arrEndTime[2] = Convert.ToByte(time.Second);
            }

            return scroll_msg;
        }

        /// <summary>
        /// Builds a ScrollMsg that carries only a wait time: nNo is fixed at 1 and nValue is copied
        /// into nWaitTime. A negative nValue makes Convert.ToUInt32 throw OverflowException.
        /// </summary>
        public static ScrollMsg MakeScrollMsgWaitTimeData(int nValue)
        {
            ScrollMsg data = new ScrollMsg();
                        
            data.SetSubData(225);
            data.nNo = 1;
            data.nWaitTime = Convert.ToUInt32(nValue);

            return data;
        }

        /// <summary>
        /// Reuses ScrollMsg with the same SetSubData(203) as MakeScrollMsgData, but fills it from
        /// slide-show columns. File goes into strMessage, and DateSecond, DateMinute and DateHour
        /// go into nSpeed, nBlinkCt and nFontSize, each narrowed to byte. Effect and PictureCode
        /// are not read, so nEffect and nImageId keep whatever the object holds.
        /// </summary>
        public static ScrollMsg MakeSlideShowData(DataRow dtRow)
        {
            ScrollMsg slide_show = new ScrollMsg();
            object val = null;

            slide_show.SetSubData(203);

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "File", CONVERT_TYPE.String);
            if (val != null) slide_show.strMessage = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "DateSecond", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.nSpeed = Convert.ToByte(val);

            val = CheckAndGetFieldValue(dtRow, "DateMinute", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.nBlinkCt = Convert.ToByte(val);
            
            val = CheckAndGetFieldValue(dtRow, "DateHour", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.nFontSize = Convert.ToByte(val);

            val = null;
            val = CheckAndGetFieldValue(dtRow, "UseFlag", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.blUse = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "DateSetting", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.blDateSetting = Convert.ToBoolean(val);

            // The weekday flags, dates and times below follow the same rules as in
            // MakeScrollMsgData. Non-zero means true, dates pack as year minus 2000, month and
            // day, and null dates or times leave the arrays as they were.
            val = CheckAndGetFieldValue(dtRow, "Sunday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[0] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Monday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[1] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Tuesday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[2] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Wednesday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[3] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Thursday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[4] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Friday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[5] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Saturday", CONVERT_TYPE.Numberic);
            if (val != null) slide_show.arrWeek[6] = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "BeginDate", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                if (time.Year < 2000)
                {
                    slide_show.arrStartDate[0] = 0;
                    slide_show.arrStartDate[1] = 0;
                    slide_show.arrStartDate[2] = 0;
                }
                else
                {
                    slide_show.arrStartDate[0] = Convert.ToByte(time.Year - 2000);
                    slide_show.arrStartDate[1] = Convert.ToByte(time.Month);
                    slide_show.arrStartDate[2] = Convert.ToByte(time.Day);
                }                
            }

            val = CheckAndGetFieldValue(dtRow, "EndDate", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                if (time.Year < 2000)
                {
                    slide_show.arrEndDate[0] = 0;
                    slide_show.arrEndDate[1] = 0;
                    slide_show.arrEndDate[2] = 0;
                }
                else
                {
                    slide_show.arrEndDate[0] = Convert.ToByte(time.Year - 2000);
                    slide_show.arrEndDate[1] = Convert.ToByte(time.Month);
                    slide_show.arrEndDate[2] = Convert.ToByte(time.Day);
                }
            }

            val = CheckAndGetFieldValue(dtRow, "BeginTime", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                slide_show.arrStartTime[0] = Convert.ToByte(time.Hour);
                slide_show.arrStartTime[1] = Convert.ToByte(time.Minute);
                slide_show.arrStartTime[2] = Convert.ToByte(time.Second);
            }

            val = CheckAndGetFieldValue(dtRow, "EndTime", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                slide_show.arrEndTime[0] = Convert.ToByte(time.Hour);
                slide_show.arrEndTime[1] = Convert.ToByte(time.Minute);
                slide_show.arrEndTime[2] = Convert.ToByte(time.Second);
            }

            return slide_show;
        }

        /// <summary>
        /// MappingCode is copied as text through Convert.ToString. DeptNo is narrowed to ushort and
        /// PluNo to uint, and values outside those ranges throw OverflowException.
        /// </summary>
        public static ScannerMap MakeScannerMapData(DataRow dtRow)
        {
            ScannerMap scanner_map = new ScannerMap();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) scanner_map.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "MappingCode", CONVERT_TYPE.String);
            if (val != null) scanner_map.strMappingCode = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "DeptNo", CONVERT_TYPE.Numberic);
            if (val != null) scanner_map.nDeptNo = Convert.ToUInt16(val);

            val = CheckAndGetFieldValue(dtRow, "PluNo", CONVERT_TYPE.Numberic);
            if (val != null) scanner_map.nPlu = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "PluName", CONVERT_TYPE.String);
            if (val != null) scanner_map.strName = Convert.ToString(val);

            return scanner_map;
        }

        /// <summary>
        /// CaptionText becomes strName, so a row without it yields an empty caption that still
        /// carries the row's code.
        /// </summary>
        public static Label_Caption MakeLabelCaptionData(DataRow dtRow)
        {
            Label_Caption label_caption = new Label_Caption();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) label_caption.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "CaptionText", CONVERT_TYPE.String);
            if (val != null) label_caption.strName = Convert.ToString(val);

            return label_caption;
        }

        /// <summary>
        /// UseCategory is a numeric flag turned into blCategoryKey, where non-zero means true. Name
        /// and ImageName are copied as text.
        /// </summary>
        public static CategoryName MakeCategoryNameData(DataRow dtRow)
        {
            CategoryName tmpPLU = new CategoryName();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "Code", CONVERT_TYPE.Numberic);
            if (val != null) tmpPLU.nNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "UseCategory", CONVERT_TYPE.Numberic);
            if (val != null) tmpPLU.blCategoryKey = Convert.ToBoolean(val);

            val = CheckAndGetFieldValue(dtRow, "Name", CONVERT_TYPE.String);
            if (val != null) tmpPLU.strCategoryName = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "ImageName", CONVERT_TYPE.String);
            if (val != null) tmpPLU.strCategoryImage = Convert.ToString(val);

            // nCategoryNo is decided only after Code has been read. With
            // AppInformation.UseDefaultDeptOnly set, every category gets 1. Otherwise it copies
            // nNo, so a row with Code 7 gives 7, and a row lacking Code gives 0.
            if (AppInformation.UseDefaultDeptOnly)
                tmpPLU.nCategoryNo = 1;
            else
                tmpPLU.nCategoryNo = tmpPLU.nNo;


            return tmpPLU;
        }

        /// <summary>
        /// FontID, not Code, is the key column here and goes into nFontNo. FontName defaults to an
        /// empty string.
        /// </summary>
        public static TTFFont MakeTTFFontData(DataRow dtRow)
        {
            TTFFont ttfFont = new TTFFont();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "FontID", CONVERT_TYPE.Numberic);
            if (val != null) ttfFont.nFontNo = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "FontName", CONVERT_TYPE.String);
            if (val != null) ttfFont.strFontName = Convert.ToString(val);

            return ttfFont; 
        }

        /// <summary>
        /// Keyed by the ID column. ParameterValue is read as text whatever its column type, so
        /// strValue holds the value's string form.
        /// </summary>
        public static Parameter8000 MakeParameter8000Data(DataRow dtRow)
        {
            Parameter8000 param = new Parameter8000();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "ID", CONVERT_TYPE.Numberic);
            if (val != null) param.nId = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "Menu", CONVERT_TYPE.String);
            if (val != null) param.strMenu = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "Caption", CONVERT_TYPE.String);
            if (val != null) param.strCaption = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "ParameterValue", CONVERT_TYPE.String);
            if (val != null) param.strValue = Convert.ToString(val);

            return param;
        }

        /// <summary>
        /// PeriodType is narrowed to ushort and FontSize kept as uint. StartDate and EndDate pack
        /// the same way as in MakeScrollMsgData: year minus 2000, month and day, with years before
        /// 2000 giving 0, 0, 0 and a null date leaving the array as constructed.
        /// </summary>
        public static SparSaleScreenSetting MakeSparSaleScreenSettingData(DataRow dtRow)
        {
            SparSaleScreenSetting spar = new SparSaleScreenSetting();
            object val = null;

            val = CheckAndGetFieldValue(dtRow, "ID", CONVERT_TYPE.Numberic);
            if (val != null) spar.nId = Convert.ToUInt32(val);

            val = CheckAndGetFieldValue(dtRow, "PeriodType", CONVERT_TYPE.Numberic);
            if (val != null) spar.nPeriodType = Convert.ToUInt16(val);

            val = CheckAndGetFieldValue(dtRow, "StartDate", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                if (time.Year < 2000)
                {
                    spar.arrStartDate[0] = 0;
                    spar.arrStartDate[1] = 0;
                    spar.arrStartDate[2] = 0;
                }
                else
                {
                    spar.arrStartDate[0] = Convert.ToByte(time.Year - 2000);
                    spar.arrStartDate[1] = Convert.ToByte(time.Month);
                    spar.arrStartDate[2] = Convert.ToByte(time.Day);
                }
            }

            val = CheckAndGetFieldValue(dtRow, "EndDate", CONVERT_TYPE.DateTime);
            if (val != null)
            {
                DateTime time = Convert.ToDateTime(val);
                if (time.Year < 2000)
                {
                    spar.arrEndDate[0] = 0;
                    spar.arrEndDate[1] = 0;
                    spar.arrEndDate[2] = 0;
                }
                else
                {
                    spar.arrEndDate[0] = Convert.ToByte(time.Year - 2000);
                    spar.arrEndDate[1] = Convert.ToByte(time.Month);
                    spar.arrEndDate[2] = Convert.ToByte(time.Day);
                }
            }

            // AdvertisePhrase and SalePhrase default to empty strings when the columns are missing
            // or null.
            val = CheckAndGetFieldValue(dtRow, "AdvertisePhrase", CONVERT_TYPE.String);
            if (val != null) spar.strAdvertisePhrase = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "SalePhrase", CONVERT_TYPE.String);
            if (val != null) spar.strSalePhrase = Convert.ToString(val);

            val = CheckAndGetFieldValue(dtRow, "FontSize", CONVERT_TYPE.Numberic);
            if (val != null) spar.nFontSize = Convert.ToUInt32(val);

            return spar;
        }

        /// <summary>
        /// 필드값을 읽어옴, 값이 Null 일경우 입력 파라메터즈의 조건에 일치하도록 값 생성. 0, ""
        /// </summary>
        private static object CheckAndGetFieldValue(DataRow dtRow, string strFieldName, CONVERT_TYPE enumType = CONVERT_TYPE.Numberic)
        {
            // A missing column is treated the same as a DBNull value, so the lookup itself does
            // not throw for rows from queries that select fewer columns.
            object objRtn = null;
            if (dtRow.Table.Columns.Contains(strFieldName) && !dtRow.IsNull(strFieldName))
                objRtn = dtRow[strFieldName];

            // Only Numberic and String fall back to a value. Date, Time and DateTime fall back to
            // null, which is why callers test for null before converting dates. The Numberic
            // fallback is a boxed int 0, which the Convert.ToUInt32, ToUInt16, ToByte and
            // ToBoolean calls in this file all accept.
            if (objRtn == null)
            {
                switch (enumType)
                {
                    case CONVERT_TYPE.Date:
                        break;
                    case CONVERT_TYPE.Time:
                        break;
                    case CONVERT_TYPE.DateTime:
                        break;
                    case CONVERT_TYPE.Numberic:
                        objRtn = 0;
                        break;
                    case CONVERT_TYPE.String:
                        objRtn = "";
                        break;
                }
            }
            return objRtn;
        }
    }
}
