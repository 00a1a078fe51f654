using System.Collections.Generic;


namespace Zaldetor
{
    public class DiscountDefine
    {
        //할인 할인 기준 정의 (INCLUDE, EXCLUDE)
        public class DiscTargetType
        {
            public const int	DISC_TARGETTYPE_TOTALPRICE	= 1;
            public const int	DISC_TARGETTYPE_WEIGHT		= 2;
            public const int	DISC_TARGETTYPE_COUNT		= 3;
            public const int	DISC_TARGETTYPE_FIXED		= 4;
            public const int	DISC_TARGETTYPE_FREE		= 5;
            public const int	DISC_TARGETTYPE_FSP			= 6;
        }

        //할인 방식 정의
        public class DiscPriceType
        {
            public const int	DISC_PRICETYPE_TOTALPRICE		= 1;
            public const int	DISC_PRICETYPE_UNITPRICE		= 2;
            public const int	DISC_PRICETYPE_WEIGHT			= 3;
            public const int	DISC_PRICETYPE_COUNT			= 4;
            public const int	DISC_PRICETYPE_PERCENTTOTAL	= 5;
            public const int	DISC_PRICETYPE_PERCENTUNIT	= 6;
            public const int	DISC_PRICETYPE_FIXED			= 7;
            public const int	DISC_PRICETYPE_FREE			= 8;
            public const int	DISC_PRICETYPE_FSP			= 9;
        }

        // 할인 종류 정의
        public class DiscType
        {
            // 할인되지 않은 Item
            public const int	DISC_TYPE_NODISCOUNT							= 0;
            // 개벌 할인 - 계량값 기준 할인 - 계량값(%)
            public const int	DISC_TYPE_UNIT_PRICE							= 1;
            // 개벌 할인 - 계량값 기준 할인 - 계량값(OFF)
            public const int	DISC_TYPE_PERCENT_UNIT_PRICE					= 2;
            // 개벌 할인 - 합계 기준 할인 - 합계(%)
            public const int	DISC_TYPE_TOTAL_PRICE							= 3;
            // 개벌 할인 - 합계 기준 할인 - 합계(%OFF)
            public const int	DISC_TYPE_PERCENT_TOTAL_PRICE					= 4;
            // 개벌 할인 - 계량값 기준 초치기(FIXED PRICE)
            public const int	DISC_TYPE_FIXED_PRICE							= 5;
            // 개벌 할인 - 무게 기준 무료 할인- 0~1kg Free : 무료 처리 (요금 1Byte 0으로)
            public const int	DISC_TYPE_FREE_ITEM								= 6;
            // 개벌 할인 - 계량값 기준 추가
            public const int	DISC_TYPE_FREE_ADDITION							= 7;
            // 단건 할인 - 합계 기준 할인 - 금액 합계/10원까지 절사 버림, 5원이상 10원, 5원 미만 0으로 수량에 따라 각 각 수행
            public const int	DISC_TYPE_TOTAL_PRICE_BY_TOTAL					= 8;
            // 단건 할인 - 합계 기준 할인 - 금액 합계/10원까지 절사 버림, 5원이상 10원, 5원 미만 0으로 수량에 따라 각 각 수행 %
            public const int	DISC_TYPE_PERCENT_TOTAL_PIRCE_BY_TOTAL			= 9;
            // 단건 할인 - 계량값 기준 할인 - 금액 합계/10원까지 절사 버림, 5원이상 10원, 5원 미만 0으로 수량에 따라 각 각 수행
            public const int	DISC_TYPE_UNIT_PRICE_BY_TOTAL					= 10;
            // 단건 추가 -  금액 합계/10원까지 절사 버림, 5원이상 10원, 5원 미만 0으로 금액에 추가
            public const int	DISC_TYPE_EXTRA_BY_TOTAL						= 11;

            // 2013-10-17 사용자 정의 할인 / 무료 추가
            // 개벌 할인 - week 정의, 단품 단가 할인, PLU 가격 사용 Template 0, category 1, plu 2, barcode 3, 묶음 barcode 4
            //4001 주간(1, 6, 8, 10, 13)
            //4002 월(1, 6, 8, 10, 13)
            //4003 화(1, 6, 8, 10, 13)
            //4004 수(1, 6, 8, 10, 13)
            //4005 목(1, 6, 8, 10, 13)
            //4006 금(1, 6, 8, 10, 13)
            //4007 토(1, 6, 8, 10, 13)
            //4008 일(1, 6, 8, 10, 13)
            public const int	DISC_TYPE_UNIT_PRICE_DISCOUNT_PLUS				= 12;		
            // 개벌 할인 - week 정의, 단품 무료 할인, PLU 가격 사용 Template 0, category 1, plu 2, barcode 3, 묶음 barcode 4
            //4009 주간(2, 3)
            //4010 월(2, 3)
            //4011 화(2, 3)
            //4012 수(2, 3)
            //4013 목(2, 3)
            //4014 금(2, 3)
            //4015 토(2, 3)
            //4016 일(2, 3)
            public const int	DISC_TYPE_FREE_ITEM_PLUS						= 13;
        }

        //code, plu type
        public class DiscTypeInfo
        {
            /// <summary>
            /// Values match the DiscType constants 0 to 13.
            /// </summary>
            public int DiscType { get; set; }
            public int PluType { get; set; }
            public int CL5xCode { get; set; }
        }

        /// <summary>
        /// Lookup table from (DiscType, PluType) to the device code sent to the scale. Each
        /// DiscType except 0 has one row per PluType 1 to 3, and PluType 2 and 3 always map to the
        /// same code. Lookups must match both keys, since several DiscTypes share codes across
        /// PluTypes.
        /// </summary>
        public static List<DiscTypeInfo> mapDiscTypeInfo = new List<DiscTypeInfo> 
        {
        //DISC_TYPE_NODISCOUNT
        new DiscTypeInfo{DiscType = 0, PluType = 0, CL5xCode = 7423},

        //DISC_TYPE_UNIT_PRICE
        new DiscTypeInfo{DiscType = 1, PluType = 1, CL5xCode = 7319},
        new DiscTypeInfo{DiscType = 1, PluType = 2, CL5xCode = 7323},
        new DiscTypeInfo{DiscType = 1, PluType = 3, CL5xCode = 7323},

        //DISC_TYPE_PERCENT_UNIT_PRICE
        new DiscTypeInfo{DiscType = 2, PluType = 1, CL5xCode = 7328},
        new DiscTypeInfo{DiscType = 2, PluType = 2, CL5xCode = 7329},
        new DiscTypeInfo{DiscType = 2, PluType = 3, CL5xCode = 7329},

        //DISC_TYPE_TOTAL_PRICE
        new DiscTypeInfo{DiscType = 3, PluType = 1, CL5xCode = 7318},
        new DiscTypeInfo{DiscType = 3, PluType = 2, CL5xCode = 7322},
        new DiscTypeInfo{DiscType = 3, PluType = 3, CL5xCode = 7322},

        //DISC_TYPE_PERCENT_TOTAL_PRICE
        new DiscTypeInfo{DiscType = 4, PluType = 1, CL5xCode = 7321},
        new DiscTypeInfo{DiscType = 4, PluType = 2, CL5xCode = 7325},
        new DiscTypeInfo{DiscType = 4, PluType = 3, CL5xCode = 7325},

        //DISC_TYPE_FIXED_PRICE
        new DiscTypeInfo{DiscType = 5, PluType = 1, CL5xCode = 7326},
        new DiscTypeInfo{DiscType = 5, PluType = 2, CL5xCode = 7326},
        new DiscTypeInfo{DiscType = 5, PluType = 3, CL5xCode = 7326},

        //DISC_TYPE_FREE_ITEM
        new DiscTypeInfo{DiscType = 6, PluType = 1, CL5xCode = 7327},
        new DiscTypeInfo{DiscType = 6, PluType = 2, CL5xCode = 7327},
        new DiscTypeInfo{DiscType = 6, PluType = 3, CL5xCode = 7327},

        //DISC_TYPE_FREE_ADDITION
        new DiscTypeInfo{DiscType = 7, PluType = 1, CL5xCode = 7320},
        new DiscTypeInfo{DiscType = 7, PluType = 2, CL5xCode = 7324},
        new DiscTypeInfo{DiscType = 7, PluType = 3, CL5xCode = 7324},

        //DISC_TYPE_TOTAL_PRICE_BY_TOTAL
        new DiscTypeInfo{DiscType = 8, PluType = 1, CL5xCode = 7313},
        new DiscTypeInfo{DiscType = 8, PluType = 2, CL5xCode = 7313},
        new DiscTypeInfo{DiscType = 8, PluType = 3, CL5xCode = 7313},

        //DISC_TYPE_PERCENT_TOTAL_PIRCE_BY_TOTAL
        new DiscTypeInfo{DiscType = 9, PluType = 1, CL5xCode = 7317},
        new DiscTypeInfo{DiscType = 9, PluType = 2, CL5xCode = 7317},
        new DiscTypeInfo{DiscType = 9, PluType = 3, CL5xCode = 7317},

        //DISC_TYPE_UNIT_PRICE_BY_TOTAL
        new DiscTypeInfo{DiscType = 10, PluType = 1, CL5xCode = 7314},
        new DiscTypeInfo{DiscType = 10, PluType = 2, CL5xCode = 7314},
        new DiscTypeInfo{DiscType = 10, PluType = 3, CL5xCode = 7314},

        //DISC_TYPE_EXTRA_BY_TOTAL
        new DiscTypeInfo{DiscType = 11, PluType = 1, CL5xCode = 7315},
        new DiscTypeInfo{DiscType = 11, PluType = 2, CL5xCode = 7316},
        new DiscTypeInfo{DiscType = 11, PluType = 3, CL5xCode = 7316},

        //DISC_TYPE_UNIT_PRICE_DISCOUNT_PLUS
        new DiscTypeInfo{DiscType = 12, PluType = 1, CL5xCode = 7330},
        new DiscTypeInfo{DiscType = 12, PluType = 2, CL5xCode = 7331},
        new DiscTypeInfo{DiscType = 12, PluType = 3, CL5xCode = 7331},

        //DISC_TYPE_FREE_ITEM_PLUS
        new DiscTypeInfo{DiscType = 13, PluType = 1, CL5xCode = 7332},
        new DiscTypeInfo{DiscType = 13, PluType = 2, CL5xCode = 7333},
        new DiscTypeInfo{DiscType = 13, PluType = 3, CL5xCode = 7333},
        };
    }
}
