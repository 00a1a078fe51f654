namespace AlteVik.AppDefines
{   
    /// <summary>
    /// Values fall in blocks of 1000, 2000, 3000 and 4000, each number set explicitly. Inserting a
    /// member never shifts the others, but each new member needs its own unused number. STORE_
    /// members share the 2000 block with DATA_ members.
    /// </summary>
    public enum DataType
    {
        DATA_PLU				= 1000,
        DATA_KEY				= 1001,
        DATA_CL7200_KEY         = 1002,
        DATA_LABEL              = 1003,
        DATA_CL8000_LABEL_UPLOAD= 1004,
        DATA_REPORT             = 1005,
        DATA_PLU_IMAGE          = 1006,
        DATA_LABEL_DELETE       = 1007,
        DATA_DEPARTMENT         = 2000,
        DATA_GROUP              = 2001, 
        DATA_TAXRATE            = 2002,
        DATA_SALEMSG            = 2003,
        DATA_ORIGIN             = 2004,
        DATA_BARCODE            = 2005,
        DATA_TARE               = 2006,
        DATA_SYMBOL             = 2007,
        DATA_DISCOUNT           = 2008,
        DATA_DISCOUNT_KEY       = 2009,
        DATA_INGREDIENT         = 2010,
        DATA_NUTRITION          = 2011,
        DATA_TRACEABILITY       = 2012,
        DATA_COUNTRY            = 2013,
        DATA_SLAUGHTERHOUSE     = 2014,
        DATA_CUTTINGHALL        = 2015,
        DATA_KTRACEABILITY      = 2016,
        DATA_KGRADE             = 2017,
        DATA_KSLAUGHTER         = 2018,
        DATA_KUSE               = 2019,
        DATA_KPART              = 2020,
        DATA_TTFFONT            = 2021,
        DATA_PARAMETER_8000     = 2022,
        STORE_STORE             = 2023,
        STORE_CLERK             = 2024,
        STORE_CUSTOMER          = 2025,
        STORE_SCROLLMSG         = 2026,        
        STORE_SCANNERMAP        = 2027,
        STORE_MOVIE_FILE        = 2028,
        STORE_LABELCAPTION      = 2029,
        STORE_CATEGORYNAME      = 2030,
        STORE_CATEGORYIMAGE     = 2031,
        STORE_SLIDESHOW         = 2032,
        STORE_PRICECORRECTION   = 2033,
        DATA_PARAMETER          = 2034,
        DATA_DATETIMESYNC       = 2035,
        DATA_SPAR_SALE_SCREENT_SETTING = 2036,
        DATA_SCALE_GROUP        = 2037,
        DATA_GENENRALSET        = 3000,
        DATA_PLUFIELDSET        = 3001,
        DATA_DATABASESET        = 3002,
        DATA_USERSET            = 3003,
        DATA_SCALESET           = 3004,
        DATA_MULTI              = 3005,
        /// <summary>
        /// DATA_NONE is 3006, not 0. default(DataType) is 0, which matches no member.
        /// </summary>
        DATA_NONE               = 3006,
        DATA_KEYPAD_SIZE_FOR_DOWNLOAD = 4000,
        DATA_KEYPAD_SIZE_FOR_UPLOAD = 4001
    }
}
