using System;

namespace Zaldetor
{
    /// <summary>
    /// 데이타 판매 속성 INTERKIND_i(105) i(69)_SALEINFO(01), i(69)_SALEINFO(10)
    /// </summary>
    public enum SALE_PROPERTY : int
    {
        /// <summary>
        /// 음수판매
        /// </summary>
        DF_STATUS_NEGATIVE = 0x0001,

        /// <summary>
        /// 반품판매
        /// </summary>
        DF_STATUS_RETURN = 0x0002,

        /// <summary>
        /// 무게리셋판매
        /// </summary>
        DF_STATUS_VOID = 0x0004,

        /// <summary>
        /// 단품판매
        /// </summary>
        DF_STATUS_PREPACK = 0x0008,

        /// <summary>
        /// 전표번호부여판매
        /// </summary>
        DF_STATUS_LABEL = 0x0010,

        /// <summary>
        /// 품목강제판매
        /// </summary>
        DF_STATUS_OVERRIDE = 0x0020,

        /// <summary>
        /// 수량판매
        /// </summary>
        DF_STATUS_ADD = 0x0040,

        /// <summary>
        /// 무게리셋비사용판매
        /// </summary>
        DF_STATUS_NOVOID = 0x0080
    };

    /// <summary>
    /// PROTOC_ZALDETOR Object 타입
    /// </summary>
    public enum PROTOCOL_TYPE : int
    {
        /// <summary>
        /// Each value is the protocol's own wire or model code, so renumbering breaks any stored
        /// setting or switch that compares against these numbers.
        /// </summary>
        CL3000 = 3000,
        CL5000 = 5000,
        CL5000J = 5010,
        CL5200 = 5200,
        CL5200J = 5210,
        CL5500 = 5500,
        CL7000 = 7000,
        CL7200 = 7200,
        LP2 = 200,
        LP2N = 210,
        LP15 = 15,
        LP16 = 16, // 디비3
        LP17 = 17,
        POSCALE = 90, // 포스 로컬연동
        CT100 = 100,

        /// <summary>
        /// Values from 10000 up are kept clear of the model-number range used above, so the two
        /// groups cannot collide.
        /// </summary>
        ZALDETOR_10_BYTE = 10010,
        AND_18_BYTE = 10018,
        ZALDETOR_22_BYTE = 10022,
        ZALDETOR_ONE_MODULE = 10100,
        EC = 10200,
        EC_D = 10250,
        DB_II_OLD = 10300, // 구DB2

        // 아마노
        MWP = 10400,

        // DIY
        NT500_COMMAND = 10500,
        CASTON_COMMAND = 10510,
        NT570_COMMAND = 10570,

        // 저울
        ED_H = 10600,       //EDH 
        AD = 10700,     // AD
        AD_H = 10800,   // ADH
        ZALDETOR_BALANCE = 10900,    // Small 디지털저울

        //제이디씨
        TW_100 = 11000,     //탑저울

        //한성
        X320 = 11100,

        //CCK-5500apt
        CCK_5500 = 11200,   // 바코드 지원(가로저울, 바코드 프린터)

        //독일 SARTORIUS
        SARTORIUS_22_BYTE = 11322,

        //사용자 요청을 따로 관리하는 통신규약 입니다 
        CUSTOM_COMMAND_VALVOVIO = 13000,

        // PROTOCOL ERROR
        NONE = 0,

        // 저울 모델 번호로 정하는 기본 통신 규약 (Scales 가 0 이면 모델 번호를 씀)
        PROTOCOL_ACII = 0,
        PROTOCOL_TYPE_SERIAL_ETHERNET = 0,
        // CL5000J 라벨 규약
        PROTOCOL_VERSION_5000J = CL5000J,
        PROTOCOL_TYPE_SERIAL_ETHERNET_EX = 13100,
        SELFA8PLUS = 13200,
    }

    /// <summary>
    /// CPIMX_DataProtocol <see cref="DF_MAKE_USE_PROTOZOO"/>
    /// </summary>
    public enum InterKind : byte
    {
        /// <summary>
        /// SR
        /// </summary>
        INTERKIND_R = (byte)'R',

        /// <summary>
        /// SW
        /// </summary>
        INTERKIND_W = (byte)'W',

        /// <summary>
        /// SI
        /// </summary>
        INTERKIND_I = (byte)'I',

        /// <summary>
        /// CM
        /// </summary>
        INTERKIND_C = (byte)'?',

        /// <summary>
        /// IF
        /// </summary>
        INTERKIND_i = (byte)'i',
    }

    /// <summary>
    /// <see cref="DF_MAKE_ORIGINE_CPIMXDATA"/>
    /// </summary>
    public enum INTERKIND : int
    {
        /// <summary>
        /// 기본값, 설정되어 있지 않은 상태 값
        /// </summary>
        DF_INTERKIND_DEFAULT = 0,

        /// <summary>
        /// SR
        /// </summary>
        DF_INTERKIND_R = 0x01,

        /// <summary>
        /// SW
        /// </summary>
        DF_INTERKIND_W = 0x02,

        /// <summary>
        /// SI
        /// </summary>
        DF_INTERKIND_I = 0x03,

        /// <summary>
        /// CM
        /// </summary>
        DF_INTERKIND_C = 0x04,

        /// <summary>
        /// IF
        /// </summary>
        DF_INTERKIND_i = 0x05,

        /// <summary>
        /// Several names below share a number with earlier members (0x00, 0x03), so a switch on
        /// this enum cannot list both, and ToString on such a value may return either name.
        /// </summary>
        DF_INTERKIND_W_JR = 0x06,
        DF_INTERKIND_I_WEIGHT = 0x00,
        DF_INTERKIND_R_ASKPLU = 0x14,
        DF_INTERKIND_R_ASKPLU2 = 0x15,
        /// <summary>
        /// This shares 0 with the default, so an unset value cannot be told apart from this
        /// sale-info code.
        /// </summary>
        DF_INTERKIND_i_SALEINFO = 0x00, // 빈 값
        DF_INTERKIND_i_SALEINFO_10 = 0x10,
        DF_INTERKIND_i_SALEINFO_70 = 0x70,
        DF_INTERKIND_i_SALEINFO_71 = 0x71,
        DF_INTERKIND_i_SALEINFO_17 = 0x17,
        DF_INTERKIND_i_SALEINFO_80 = 0x80,

        /// <summary>
        /// Report codes share this enum's number space with the kind codes above, so read each
        /// value in its own context.
        /// </summary>
        DF_DATA_REPORT_SALETRAN = 0x03,
        //i4 i70	5200	3
        DF_DATA_REPORT_SALETRAN_V02 = 0x23,
        //i4 i70	5200	3
        DF_DATA_REPORT_SALETRAN_V03 = 0x33,
        //i4 i71	5500	9
        DF_DATA_REPORT_SALETRAN_V04 = 0x40,
        DF_DATA_REPORT_SALETRAN_V09 = 0x09
    }
}
