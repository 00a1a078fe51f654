namespace Zaldetor.Scale
{
    using System;
    using System.IO;

    using System.ComponentModel;
    public partial class Data
    {
        // Device Data Type.
        public class Type
        {
            /// <summary>
            /// Each type code is one byte and selects how a field's value is laid out. The trailing
            /// notes give the size in C terms, for example a two-byte length before the characters
            /// of a STRING.
            /// </summary>
            public const byte STRING = 0x01;    //! sizeof(unsigned short) + string 
            public const byte NUMERIC = 0x02;    //! sizeof(unsigned long)
            public const byte WEIGHT = 0x03;    //! sizeof(unsigned long)
            public const byte PRICE = 0x04;    //! sizeof(unsigned short)
            public const byte PERCENT = 0x05;    //! sizeof(short)
            /// <summary>
            /// DATE takes four bytes: a two-byte year, then one byte each for month and day.
            /// DATETIME is these four followed by the three TIME bytes, seven bytes in all.
            /// </summary>
            public const byte DATE = 0x06;    //! year(2), month(1), day(1)
            public const byte TIME = 0x07;    //! hour(1), minute(1), sec(1)
            public const byte DATETIME = 0x08;    //! Date + Time
            public const byte BINARY = 0x09;    //! len + data
            public const byte CLASS = 0x0A;    //! sizeof(class)
        }

        // Device Data KIND.
        public class Kind
        {
            /// <summary>
            /// Record and command kinds are ushort values, so every kind must fit in 0 to 65535.
            /// Values are not contiguous, for example 1, 4, 5 and 8 to 10 are not declared.
            /// </summary>
            public const ushort DATA_CODE = 0;
            // 연결 종류 (IConnect.GetKind): not record kinds
            public const ushort CE_ETHERNET = 1;
            public const ushort CE_SERIAL = 2;
            public const ushort LABEL_DELETION = 2;    //! delete label format
            public const ushort KEY = 3;
            public const ushort LABEL_INFO = 6;    //! label printing information
            public const ushort BITMAP_INFO = 7;
            public const ushort PLU = 11;    //! function set1
            public const ushort DEPART = 12;
            public const ushort GROUP = 13;
            public const ushort TAX = 14;
            public const ushort SALE_MSG = 15;    //! sale message
            public const ushort DT_SALEMSG = 16;    //! sale message(detail)
            public const ushort ORIGIN = 17;
            public const ushort DT_ORIGIN = 18;
            public const ushort BARCODE = 19;
            public const ushort TARE = 20;
            public const ushort SYMBOL = 21;
            public const ushort INGREDIENT = 22;
            public const ushort DT_INGREDIENT = 23;
            public const ushort NUTRITION = 24;
            public const ushort DT_NUTRITION = 25;
            public const ushort PICTURE = 26;
            public const ushort TRACEABILITY = 27;
            public const ushort NATION = 28;
            public const ushort SLAUGHT = 29;
            public const ushort CUTTING = 30;
            public const ushort KTRACEABILITY = 31;    //! record of korean traceability
            public const ushort KTRACE_MOVE = 32;    //! record of korean move type
            public const ushort KTRACE_LOT = 33;    //! record of korean lot type
            public const ushort KTRACE_SLAUGHT = 34;    //! record of korean slaught type
            public const ushort KTRACE_USE = 35;    //! record of korean use type
            public const ushort SCANNER_MAP = 36;
            public const ushort DISCOUNT = 37;
            public const ushort STORE = 38;
            public const ushort CURRENCY = 39;
            public const ushort SCROLL_MSG = 41;    //! scroll message
            public const ushort LABEL_CAPTION = 42;    //! label caption
            public const ushort CUSTOMER = 43;
            public const ushort KTRACE_HARMFUL = 44;    //! record of korean harmful type
            public const ushort CLERK = 45;
            public const ushort KTRACE_GRADE = 46;    //! record of korean grade type
            public const ushort CATEGORYNAME = 47;
            public const ushort KTRACE_PART = 48;    //! record of korean part type
            public const ushort DATE_INFO = 50;    //! Date Information
            public const ushort CHANGE = 51;
            public const ushort TRANSACTION = 52;
            public const ushort TICKET = 53;
            public const ushort TRANSACTION_TEMP = 54;
            public const ushort GRADE = 55;
            public const ushort SCALE_CONFIG = 57;
            public const ushort VERSION_INFO = 58;
            public const ushort SCALE_DATE = 59;
            public const ushort REPORT_SCALE = 61;
            public const ushort REPORT_CLERK = 62;
            public const ushort REPORT_PLU = 63;
            public const ushort REPORT_NONPLU = 64;
            public const ushort REPORT_GROUP = 65;
            public const ushort REPORT_DEPART = 66;
            public const ushort REPORT_HOURLY = 67;
            public const ushort REPORT_TAX = 68;
            public const ushort REPORT_DELETE = 69;
            public const ushort SLIDE_SHOW = 93;
            public const ushort REPORT = 100;
            public const ushort REPORTJ = 101;
            public const ushort REPORT_STARTTIME = 102;
            public const ushort HISTORY = 120;
            public const ushort GLOBAL_DISCOUNT = 150;
            public const ushort KTRACE_AND_HARMFUL = 200;
            /// <summary>
            /// LABEL_5X_JR (301) carries a binary label file option.
            /// </summary>
            public const ushort LABEL_5X_JR = 301;   //! 5xJr Binaray File option
            public const ushort PLU_IMAGE = 1001;
            public const ushort MOVIE_FILE = 1002;
            /// <summary>
            /// PLU_IMAGE_NAME_ONLY sends the image name with IV and prefixes rather than the image
            /// data of PLU_IMAGE (1001).
            /// </summary>
            public const ushort PLU_IMAGE_NAME_ONLY = 1003;    //! with IV and prefixes
            public const ushort PARAMETER = 1004;    //! parameter (Option)
            public const ushort REBOOT_SCALE = 1005;    //! restart scale
            public const ushort DATE_TIME_SYNC = 1006;    //! set the Scale date time
            public const ushort REMAINED_PLU = 1010;    //! search and return remained plu
            public const ushort REMAINED_INGREDIENT = 1011;    //! search and return remained ingredient
            public const ushort REMAINED_TRANSACTION = 1012;    //! search and return remained transaction

            /// <summary>
            /// Kinds from 1013 up to SENDDATA describe communication state and addresses rather
            /// than stored records.
            /// </summary>
            public const ushort REMOTEIP = 1013;    //! get remote or local ip
            //! above are used often in Response or request
            // communication
            public const ushort RECEIVEDATA = 1020;    //! data from client
            public const ushort RECEIVESTATE = 1021;    //! state of scale about receive
            public const ushort RECEIVERESULT = 1022;    //! receive
            public const ushort RECEIVEFROM = 1023;    //! IP of sending data
            public const ushort SENDDATA = 1030;    //! sending data
            public const ushort KIOSKFILE = 2001;    //! to load the KIOSK product

            /// <summary>
            /// NUTRITION_EU_2011 is a separate kind from NUTRITION (24) and DT_NUTRITION (25).
            /// </summary>
            public const ushort NUTRITION_EU_2011 = 2401;     //! EU Nutrition Upgrade

            public const ushort DISCOUNT_KEY = 2501;    //! Discount file setting

            /// <summary>
            /// COMMAND and WEIGHT sit well above the record kinds, at 10001 and 11000. Any new kind
            /// must avoid every value already declared here, because nothing in this class checks
            /// for duplicates.
            /// </summary>
            public const ushort COMMAND = 10001;
            public const ushort WEIGHT = 11000;

            /// <summary>
            /// The KEY_V2 kinds (3000 to 3006) are listed after WEIGHT (11000), so these constants
            /// are not in ascending order. Anything that assumes sorted kinds must sort them first.
            /// </summary>
            public const ushort KEY_V2 = 3000;    //! Key V2		
            public const ushort KEY_V2_KEY_DATA = 3001;    //! Key V2 Key 데이터
            public const ushort KEY_V2_PAGE_NAME = 3002;    //! Key V2 Page 이름
            public const ushort KEY_V2_CATEGORY_NAME = 3003;    //! Key V2 Category 이름
            public const ushort KEY_V2_DELETE_CATEGORY = 3004;    //! Key V2 Category 삭제
            public const ushort KEY_V2_DELETE_PAGE = 3005;    //! Key V2 Page 삭제
            public const ushort KEY_V2_DELETE_ALL_CATEGORY = 3006;    //! ALL Key V2 Category 삭제		

            // function set1
            public class Plu
            {
                /// <summary>
                /// Field numbers here mix hex and decimal, so 0x0A, NAME1, equals 10 and 0x1A,
                /// PRICE_TYPE, equals 26. Compare numeric values rather than the way they are
                /// written when checking for collisions.
                /// </summary>
                public const ushort DEPARTMENT_NO = 0x01;    //! byte  
                public const ushort PLU_NO = 0x02;    //! long 
                public const ushort PREFIX = 0x03;    //! short 
                // 4 byte : product type
                public const ushort PLU_TYPE = 0x04;    //! byte  
                public const ushort UNIT_WEIGHT = 0x05;    //! long  
                public const ushort UNIT_PRICE = 0x06;    //! short
                // 7(cut code) is unused
                public const ushort TAX_NO = 8;    //! byte 
                public const ushort GROUP_NO = 9;    //! byte 
                /// <summary>
                /// NAME1 and ITEMCODE are strings of at most 20 characters.
                /// </summary>
                public const ushort NAME1 = 0x0A;    //! String (Max 20 characters)
                public const ushort ITEMCODE = 0x0B;    //! String (Max 20 characters)
                public const ushort TARE_NO = 12;   //! Byte    
                public const ushort TARE = 13;   //! Int     
                //! related to qty
                public const ushort PIECES = 0x0E;    //! int
                public const ushort QTY_UNIT = 0x0F;    //! string
                public const ushort SELL_BY_DATE = 0x10;
                public const ushort SELL_BY_TIME = 0x11;
                public const ushort PACKED_DATE = 0x12;
                public const ushort PACKED_TIME = 0x13;
                public const ushort PRODUCE_DATE = 0x14;    //! byte
                // 15(use by) is unused 
                public const ushort COOK_BY_DATE = 0x16;    //! int
                public const ushort TARE_PER_LIMIT = 0x17;
                public const ushort PER_TARE = 0x18;
                public const ushort INGREDIENT_NO = 0x19;    //! byte
                public const ushort PRICE_TYPE = 0x1A;    //! byte 
                /// <summary>
                /// Name fields are not consecutive. NAME1 is 10, NAME2 and NAME3 are 30 and 31, and
                /// NAME4 to NAME8 are 92 to 96.
                /// </summary>
                public const ushort NAME2 = 30;
                public const ushort NAME3 = 31;
                public const ushort TRACEABILITY_NO = 35;
                public const ushort PICTURE_NO = 36;
                /// <summary>
                /// The font size fields 39 to 46 are eight consecutive bytes. FONTSIZEn is 38 plus
                /// n.
                /// </summary>
                public const ushort NAME_FONTSIZE1 = 39;	//! byte
                public const ushort NAME_FONTSIZE2 = 40;	//! byte
                public const ushort NAME_FONTSIZE3 = 41;	//! byte
                public const ushort NAME_FONTSIZE4 = 42;	//! byte
                public const ushort NAME_FONTSIZE5 = 43;	//! byte
                public const ushort NAME_FONTSIZE6 = 44;	//! byte
                public const ushort NAME_FONTSIZE7 = 45;	//! byte
                public const ushort NAME_FONTSIZE8 = 46;	//! byte
                //47(label_no3), 48(barcode_no3) is unused
                public const ushort EXT_BARCODE = 49;
                public const ushort BONUS = 50;
                public const ushort TRACE_FLAG = 51;
                public const ushort ORIGIN_NO = 55;
                public const ushort LINK_PLU_COUNT = 60;
                /// <summary>
                /// The link, couple and reference fields come in department and number pairs. Each
                /// DEPT field is numbered 4 below its matching NO field, for example 61 and 65, or
                /// 64 and 68.
                /// </summary>
                public const ushort LINK_PLU_DEPT1 = 61;
                public const ushort LINK_PLU_DEPT2 = 62;
                public const ushort COUPLE_PLU_DEPT = 64;
                public const ushort LINK_PLU_NO1 = 65;
                public const ushort LINK_PLU_NO2 = 66;
                public const ushort COUPLE_PLU_NO = 68;
                public const ushort REFERENCE_PLU_NO = 69;		// V194
                public const ushort NUTRIFACT_NO = 70;		// V194
                public const ushort REFERENCE_PLU_DEPT = 71;		// V194
                /// <summary>
                /// These four flags are written in hex and run 0x4C to 0x4F, which is 76 to 79. The
                /// next field, LABEL_NO1 at 0x50, is 80, so a decimal listing continues without a
                /// gap.
                /// </summary>
                public const ushort SELL_BY_DATE_FLAG = 0x4C;
                public const ushort SELL_BY_TIME_FLAG = 0x4D;
                public const ushort PACKED_DATE_FLAG = 0x4E;
                public const ushort PACKED_TIME_FLAG = 0x4F;
                public const ushort LABEL_NO1 = 0x50;    //! Byte
                public const ushort LABEL_NO2 = 0x51;    //! Byte
                /// <summary>
                /// AUX_LABEL_NO has the same value as LABEL_NO2 (0x51, which is 81), so both names
                /// select one field. A switch statement cannot list both as case labels, because C#
                /// rejects duplicate constant cases.
                /// </summary>
                public const ushort AUX_LABEL_NO = 0x51;    //! Byte
                                                            // 82 ~ 84 is unused
                public const ushort BARCODE_NO1 = 85;
                public const ushort BARCODE_NO2 = 86;
                // additinal
                public const ushort SALE_MSG_NO = 90;    //! byte 
                public const ushort SPECIAL_PRICE = 91;    //! byte 
                public const ushort NAME4 = 92;    //! string
                public const ushort NAME5 = 93;    //! string
                public const ushort NAME6 = 94;    //! string
                public const ushort NAME7 = 95;    //! string
                public const ushort NAME8 = 96;    //! string
                /// <summary>
                /// DIRECT_INGREDIENT_SIZE is numbered directly before DIRECT_INGREDIENT, as 98 and
                /// 99.
                /// </summary>
                public const ushort DIRECT_INGREDIENT_SIZE = 98;    //! int
                public const ushort DIRECT_INGREDIENT = 99;    //! string
                public const ushort FIX_WEIGHT = 100;    //! int (Byte)
                public const ushort PICTURE_FILENAME = 101;    //! string
                public const ushort FIX_WEIGHT_FLAG = 102;    //! int
                public const ushort CATEGORY_1 = 111;    //! int
                public const ushort CATEGORY_2 = 112;    //! int
                public const ushort CATEGORY_3 = 113;    //! int
                public const ushort WORK_FLAG = 115;
                public const ushort UPDATE_DATE = 116;
                public const ushort ITEM_NAME = 117;
                public const ushort MODIFY_DATE = 118;
                public const ushort GTIN_TYPE = 121;
                public const ushort NETWEIGHT_DECIMAL = 123;
                /// <summary>
                /// GTIN_CODE (122) is listed after NETWEIGHT_DECIMAL (123), so source order does
                /// not follow numeric order. Look up a value by number, not by its position in this
                /// list.
                /// </summary>
                public const ushort GTIN_CODE = 122;
                public const ushort UNIT_CONTAINED = 124;
                public const ushort LOT_NO = 125;
                public const ushort SERIAL_NO = 126;
                /// <summary>
                /// DIRECT_INGREDIENT2 (300) holds ingredient text of up to 640 characters, which is
                /// longer than DIRECT_INGREDIENT at 99.
                /// </summary>
                public const ushort DIRECT_INGREDIENT2 = 300;    //! string Ingredient ( Max 640 )
                /// <summary>
                /// DIRECT_NUTRIFACT (400) marks a structured nutrition value whose inner fields are
                /// numbered by the DirectNutrifact class below, not by the numbers in this Plu
                /// list.
                /// </summary>
                public const ushort DIRECT_NUTRIFACT = 400;    //! class nutrifact structure
            }

            /// <summary>
            /// Nutrition field numbers start at zero (BASE_UNIT) and run without gaps to 0x12,
            /// which is 18, so there are 19 fields. A table indexed by these values needs 19 slots.
            /// </summary>
            public class DirectNutrifact
            {
                public const ushort BASE_UNIT = 0x00;    //! Word			
                public const ushort SERVING_SIZE = 0x01;    //! Word			
                public const ushort SERVING_PER_CONTAINER = 0x02;    //! Word			
                public const ushort CALORIES = 0x03;    //! Word			
                public const ushort CALORIES_FAT = 0x04;    //! Word			
                public const ushort TOTAL_FAT = 0x05;    //! Word			
                public const ushort SATUATED_FAT = 0x06;    //! Word			
                public const ushort TRANS_FAT = 0x07;    //! Word			
                public const ushort CHOLESTEROLE = 0x08;    //! Word			
                public const ushort SODIUM = 0x09;    //! Word			
                public const ushort TOTAL_CARBON = 0x0A;    //! Word			
                public const ushort DIETARY_FIBERS = 0x0B;    //! Word			
                public const ushort SUGARS = 0x0C;    //! Word			
                public const ushort PROTEIN = 0x0D;    //! Word			
                public const ushort VITAMIN_A = 0x0E;    //! Word			
                public const ushort CALCIUM = 0x0F;    //! Word			
                public const ushort VITAMIN_C = 0x10;    //! Word			
                public const ushort IRON = 0x11;    //! Word			
                public const ushort ETC = 0x12;    //! Word			
            }
        }

        // Device Data Structure.
        public partial class Structure
        {

        }
    }
}
