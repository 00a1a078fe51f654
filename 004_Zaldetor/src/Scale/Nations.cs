/*
 * Keeps a fixed table of nations, each pairing a numeric code with a three-letter name, and
 * answers lookups between list positions, codes and names. The static constructor fills one shared
 * static list once, in an order that lines up with the public index constants, so AFGHANISTAN (0)
 * reads the first entry and ZIMBABWE (238) the last. The integer overloads of GetISOCode and
 * GetISOName read an entry by that position, and the string overloads scan the list for a matching
 * name or a parsed code. A miss yields 0 or an empty string instead of an exception, unless the
 * string argument is null or, for GetISOName(string), cannot be parsed as an unsigned 16-bit
 * number.
 */
using System;
using System.Collections.Generic;


namespace Zaldetor.Scale
{
    /// <summary>
    /// Every member is static and the table is filled in the static constructor, so the class is
    /// used through Nations.X without an instance. The constructor runs once, before the first
    /// static member is touched.
    /// </summary>
    public class Nations
    {
        /// <summary>
        /// The index constants run from 0 to 238 without gaps, and each value is the position of
        /// its entry in lstBuffer, not a nation code. For example, UNITED_STATES is 225, and the
        /// 226th AddNation call adds (840, "USA"), so GetISOCode(Nations.UNITED_STATES) returns
        /// 840. Adding, removing or reordering a constant without the matching AddNation call
        /// shifts every later lookup onto the wrong nation.
        /// </summary>
        public  const short     AFGHANISTAN                         = 0;
        public  const short     ALAND_ISLANDS                       = 1;
        public  const short     ALBANIA                             = 2;
        public  const short     ALGERIA                             = 3;
        public  const short     AMERICAN_SAMOA                      = 4;
        public  const short     ANDORRA                             = 5;
        public  const short     ANGOLA                              = 6;
        public  const short     ANGUILLA                            = 7;
        public  const short     ANTARCTICA                          = 8;
        public  const short     ANTIGUA_AND                         = 9;
        public  const short     ARGENTINA                           = 10;
        public  const short     ARMENIA                             = 11;
        public  const short     ARUBA                               = 12;
        public  const short     AUSTRALIA                           = 13;
        public  const short     AUSTRIA                             = 14;
        public  const short     AZERBAIJAN                          = 15;
        public  const short     BAHAMAS                             = 16;
        public  const short     BAHRAIN                             = 17;
        public  const short     BANGLADESH                          = 18;
        public  const short     BARBADOS                            = 19;
        public  const short     BELARUS                             = 20;
        public  const short     BELGIUM                             = 21;
        public  const short     BELIZE                              = 22;
        public  const short     BENIN                               = 23;
        public  const short     BERMUDA                             = 24;
        public  const short     BHUTAN                              = 25;
        public  const short     BOLIVIA                             = 26;
        public  const short     BOSNIA_AND                          = 27;
        public  const short     BOTSWANA                            = 28;
        public  const short     BOUVET_ISLAND                       = 29;
        public  const short     BRAZIL                              = 30;
        public  const short     BRITISH_INDIAN                      = 31;
        public  const short     BRUNE_IDARUSSALAM                   = 32;
        public  const short     BULGARIA                            = 33;
        public  const short     BURKINAFASO                         = 34;
        public  const short     BURUNDI                             = 35;
        public  const short     CAMBODIA                            = 36;
        public  const short     CAMEROON                            = 37;
        public  const short     CANADA                              = 38;
        public  const short     CAPE_VERDE                          = 39;
        public  const short     CAYMAN_ISLANDS                      = 40;
        public  const short     CENTRAL_AFRICAN                     = 41;
        public  const short     CHAD                                = 42;
        public  const short     CHILE                               = 43;
        public  const short     CHINA                               = 44;
        public  const short     CHRISTMAS_ISLAND                    = 45;
        public  const short     COCOS_ISLANDS                       = 46;
        public  const short     COLOMBIA                            = 47;
        public  const short     COMOROS                             = 48;
        public  const short     CONGO                               = 49;
        public  const short     CONGO_DEMOCRATIC                    = 50;
        public  const short     COOK_ISLANDS                        = 51;
        public  const short     COSTA_RICA                          = 52;
        public  const short     COTE_DIVOIRE                        = 53;
        public  const short     CROATIA                             = 54;
        public  const short     CUBA                                = 55;
        public  const short     CYPRUS                              = 56;
        public  const short     CZECH_REPUBLIC                      = 57;
        public  const short     DENMARK                             = 58;
        public  const short     DJIBOUTI                            = 59;
        public  const short     DOMINICA                            = 60;
        public  const short     DOMINICAN_REPUBLIC                  = 61;
        public  const short     ECUADOR                             = 62;
        public  const short     EGYPT                               = 63;
        public  const short     EL_SALVADOR                         = 64;
        public  const short     EQUATORIAL_GUINEA                   = 65;
        public  const short     ERITREA                             = 66;
        public  const short     ESTONIA                             = 67;
        public  const short     ETHIOPIA                            = 68;
        public  const short     FALKLAND_ISLANDS                    = 69;
        public  const short     FAROE_ISLANDS                       = 70;
        public  const short     FIJI                                = 71;
        public  const short     FINLAND                             = 72;
        public  const short     FRANCE                              = 73;
        public  const short     FRENCH_GUIANA                       = 74;
        public  const short     FRENCH_POLYNESIA                    = 75;
        public  const short     FRENCH_SOUTHERN                     = 76;
        public  const short     GABON                               = 77;
        public  const short     GAMBIA                              = 78;
        public  const short     GEORGIA                             = 79;
        public  const short     GERMANY                             = 80;
        public  const short     GHANA                               = 81;
        public  const short     GIBRALTAR                           = 82;
        public  const short     GREECE                              = 83;
        public  const short     GREENLAND                           = 84;
        public  const short     GRENADA                             = 85;
        public  const short     GUADELOUPE                          = 86;
        public  const short     GUAM                                = 87;
        public  const short     GUATEMALA                           = 88;
        public  const short     GUINEA                              = 89;
        public  const short     GUINEA_BISSAU                       = 90;
        public  const short     GUYANA                              = 91;
        public  const short     HAITI                               = 92;
        public  const short     HEARD_ISLAND                        = 93;
        public  const short     HOLY_SEE                            = 94;
        public  const short     HONDURAS                            = 95;
        public  const short     HONGKONG                            = 96;
        public  const short     HUNGARY                             = 97;
        public  const short     ICELAND                             = 98;
        public  const short     INDIA                               = 99;
        public  const short     INDONESIA                           = 100;
        public  const short     IRAN_ISLAMIC                        = 101;
        public  const short     IRAQ                                = 102;
        public  const short     IRELAND                             = 103;
        public  const short     ISRAEL                              = 104;
        public  const short     ITALY                               = 105;
        public  const short     JAMAICA                             = 106;
        public  const short     JAPAN                               = 107;
        public  const short     JORDAN                              = 108;
        public  const short     KAZAKHSTAN                          = 109;
        public  const short     KENYA                               = 110;
        public  const short     KIRIBATI                            = 111;
        public  const short     KOREA_DEMOCRATIC                    = 112;
        public  const short     KOREA_REPUBLIC_OF                   = 113;
        public  const short     KUWAIT                              = 114;
        public  const short     KYRGYZSTAN                          = 115;
        public  const short     LAO_PEOPLES                         = 116;
        public  const short     LATVIA                              = 117;
        public  const short     LEBANON                             = 118;
        public  const short     LESOTHO                             = 119;
        public  const short     LIBERIA                             = 120;
        public  const short     LIBYAN_ARAB_                        = 121;
        public  const short     LIECHTENSTEIN                       = 122;
        public  const short     LITHUANIA                           = 123;
        public  const short     LUXEMBOURG                          = 124;
        public  const short     MACAO                               = 125;
        public  const short     MACEDONIA_THE                       = 126;
        public  const short     MADAGASCAR                          = 127;
        public  const short     MALAWI                              = 128;
        public  const short     MALAYSIA                            = 129;
        public  const short     MALDIVES                            = 130;
        public  const short     MALI                                = 131;
        public  const short     MALTA                               = 132;
        public  const short     MARSHALL_ISLANDS                    = 133;
        public  const short     MARTINIQUE                          = 134;
        public  const short     MAURITANIA                          = 135;
        public  const short     MAURITIUS                           = 136;
        public  const short     MAYOTTE                             = 137;
        public  const short     MEXICO                              = 138;
        public  const short     MICRONESIA_FEDERATE                 = 139;
        public  const short     MOLDOVA                             = 140;
        public  const short     MONACO                              = 141;
        public  const short     MONGOLIA                            = 142;
        public  const short     MONTSERRAT                          = 143;
        public  const short     MOROCCO                             = 144;
        public  const short     MOZAMBIQUE                          = 145;
        public  const short     MYANMAR                             = 146;
        public  const short     NAMIBIA                             = 147;
        public  const short     NAURU                               = 148;
        public  const short     NEPAL                               = 149;
        public  const short     NETHERLANDS                         = 150;
        public  const short     NETHERLANDS_ANTILLE                 = 151;
        public  const short     NEW_CALEDONIA                       = 152;
        public  const short     NEW_ZEALAND                         = 153;
        public  const short     NICARAGUA                           = 154;
        public  const short     NIGER                               = 155;
        public  const short     NIGERIA                             = 156;
        public  const short     NIUE                                = 157;
        public  const short     NORFOLK_ISLAND                      = 158;
        public  const short     NORTHERN_MARIANA                    = 159;
        public  const short     NORWAY                              = 160;
        public  const short     OMAN                                = 161;
        public  const short     PAKISTAN                            = 162;
        public  const short     PALAU                               = 163;
        public  const short     PALESTINIAN_TERRITO                 = 164;
        public  const short     PANAMA                              = 165;
        public  const short     PAPUA_NEW_GUINEA                    = 166;
        public  const short     PARAGUAY                            = 167;
        public  const short     PERU                                = 168;
        public  const short     PHILIPPINES                         = 169;
        public  const short     PITCAIRN                            = 170;
        public  const short     POLAND                              = 171;
        public  const short     PORTUGAL                            = 172;
        public  const short     PUERTO_RICO                         = 173;
        public  const short     QATAR                               = 174;
        public  const short     REUNION                             = 175;
        public  const short     ROMANIA                             = 176;
        public  const short     RUSSIAN_FEDERATIO                   = 177;
        public  const short     RWANDA                              = 178;
        public  const short     SAINT_HELENA                        = 179;
        public  const short     SAINT_KITTS                         = 180;
        public  const short     SAINT_LUCIA                         = 181;
        public  const short     SAINT_PIERRE                        = 182;
        public  const short     SAINT_VINCENT                       = 183;
        public  const short     SAMOA                               = 184;
        public  const short     SAN_MARINO                          = 185;
        public  const short     SAO_TOME                            = 186;
        public  const short     UNTRY_SAUDI_ARABIA                  = 187;
        public  const short     SENEGAL                             = 188;
        public  const short     SEYCHELLES                          = 189;
        public  const short     SIERRA_LEONE                        = 190;
        public  const short     SINGAPORE                           = 191;
        public  const short     SLOVAKIA                            = 192;
        public  const short     SLOVENIA                            = 193;
        public  const short     SOLOMON_ISLANDS                     = 194;
        public  const short     SOMALIA                             = 195;
        public  const short     SOUTH_AFRICA                        = 196;
        public  const short     SOUTH_GEORGIA                       = 197;
        public  const short     SPAIN                               = 198;
        public  const short     SRI_LANKA                           = 199;
        public  const short     SUDAN                               = 200;
        public  const short     SURINAME                            = 201;
        public  const short     SVALBARD_AND                        = 202;
        public  const short     SWAZILAND                           = 203;
        public  const short     SWEDEN                              = 204;
        public  const short     SWITZERLAND                         = 205;
        public  const short     SYRIAN_ARAB                         = 206;
        public  const short     TAIWAN_PROVINCE                     = 207;
        public  const short     TAJIKISTAN                          = 208;
        public  const short     TANZANIA_UNITED                     = 209;
        public  const short     THAILAND                            = 210;
        public  const short     TIMOR_LESTE                         = 211;
        public  const short     TOGO                                = 212;
        public  const short     TOKELAU                             = 213;
        public  const short     TONGA                               = 214;
        public  const short     TRINIDAD_AND                        = 215;
        public  const short     TUNISIA                             = 216;
        public  const short     TURKEY                              = 217;
        public  const short     TURKMENISTAN                        = 218;
        public  const short     TURKS_AND                           = 219;
        public  const short     TUVALU                              = 220;
        public  const short     UGANDA                              = 221;
        public  const short     UKRAINE                             = 222;
        public  const short     UNITED_ARAB                         = 223;
        public  const short     UNITED_KINGDOM                      = 224;
        /// <summary>
        /// Worked case: position 225 holds the entry added as AddNation(840, "USA"), so
        /// GetISOName(UNITED_STATES) returns "USA" and GetISOCode(UNITED_STATES) returns 840.
        /// </summary>
        public  const short     UNITED_STATES                       = 225;
        public  const short     UNITED_STATES_I                     = 226;
        public  const short     URUGUAY                             = 227;
        public  const short     UZBEKISTAN                          = 228;
        public  const short     VANUATU                             = 229;
        public  const short     VENEZUELA                           = 230;
        public  const short     VIET_NAM                            = 231;
        public  const short     VIRGIN_ISLANDS_BRIT                 = 232;
        public  const short     VIRGIN_ISLANDS_U_S                  = 233;
        public  const short     WALLIS_AND_FUTUNA                   = 234;
        public  const short     WESTERN_SAHARA                      = 235;
        public  const short     YEMEN                               = 236;
        public  const short     ZAMBIA                              = 237;
        /// <summary>
        /// The highest index is 238, so lstBuffer.Count must be 239 for this constant to fall
        /// inside the bounds checks in the integer overloads.
        /// </summary>
        public  const short     ZIMBABWE                            = 238;


        /// <summary>
        /// These scale constants are a separate group from the index constants above, and their
        /// values overlap with them: SCALE_KOREA and ALAND_ISLANDS are both 1, and SCALE_CHINA and
        /// NIGERIA are both 156. A bare short therefore does not show which group it came from, and
        /// the lookup methods in this class treat any value they get as a list position or a code.
        /// </summary>
        public  const short     SCALE_KOREA                         = 1;
        public  const short     SCALE_USA                           = 2;
        public  const short     SCALE_EUROPE                        = 3;
        public  const short     SCALE_RUSIA                         = 5;
        public  const short     SCALE_ETC                           = 6;
        public  const short     SCALE_CHINA                         = 156;

        /// <summary>
        /// Shared table of every entry, filled only by AddNation from the static constructor.
        /// Positions matter because the integer overloads index it directly, so entries must keep
        /// the order of the index constants.
        /// </summary>
        private  static List<Binder> lstBuffer = new List<Binder>( );

        /// <summary>
        /// The calls below are ordered to follow the index constants, not sorted by numeric code.
        /// For example, 248 comes between 4 and 8. Because of this, the string overloads scan the
        /// list linearly and cannot rely on any sort order.
        /// </summary>
        static Nations()
        {
            // First entry, position 0, matching AFGHANISTAN.
            AddNation(4, "AFG");
            // Position 1, matching ALAND_ISLANDS. The code 248 is larger than its neighbours,
            // which shows that the list follows the constant order and not code order.
            AddNation(248, "ALA");
            AddNation(8, "ALB");
            AddNation(12, "DZA");
            AddNation(16, "ASM");
            AddNation(20, "AND");
            AddNation(24, "AGO");
            AddNation(660, "AIA");
            AddNation(10, "ATA");
            AddNation(28, "ATG");
            AddNation(32, "ARG");
            AddNation(51, "ARM");
            AddNation(533, "ABW");
            AddNation(36, "AUS");
            AddNation(40, "AUT");
            AddNation(31, "AZE");
            AddNation(44, "BHS");
            AddNation(48, "BHR");
            AddNation(50, "BGD");
            AddNation(52, "BRB");
            AddNation(112, "BLR");
            AddNation(56, "BEL");
            AddNation(84, "BLZ");
            AddNation(204, "BEN");
            AddNation(60, "BMU");
            AddNation(64, "BTN");
            AddNation(68, "BOL");
            AddNation(70, "BIH");
            AddNation(72, "BWA");
            AddNation(74, "BVT");
            AddNation(76, "BRA");
            AddNation(86, "IOT");
            AddNation(96, "BRN");
            AddNation(100, "BGR");
            AddNation(854, "BFA");
            AddNation(108, "BDI");
            AddNation(116, "KHM");
            AddNation(120, "CMR");
            AddNation(124, "CAN");
            AddNation(132, "CPV");
            AddNation(136, "CYM");
            AddNation(140, "CAF");
            AddNation(148, "TCD");
            AddNation(152, "CHL");
            AddNation(156, "CHN");
            AddNation(162, "CXR");
            AddNation(166, "CCK");
            AddNation(170, "COL");
            AddNation(174, "COM");
            AddNation(178, "COG");
            AddNation(180, "COD");
            AddNation(184, "COK");
            AddNation(188, "CRI");
            AddNation(384, "CIV");
            AddNation(191, "HRV");
            AddNation(192, "CUB");
            AddNation(196, "CYP");
            AddNation(203, "CZE");
            AddNation(208, "DNK");
            AddNation(262, "DJI");
            AddNation(212, "DMA");
            AddNation(214, "DOM");
            AddNation(218, "ECU");
            AddNation(818, "EGY");
            AddNation(222, "SLV");
            AddNation(226, "GNQ");
            AddNation(232, "ERI");
            AddNation(233, "EST");
            AddNation(231, "ETH");
            AddNation(238, "FLK");
            AddNation(234, "FRO");
            AddNation(242, "FJI");
            AddNation(246, "FIN");
            AddNation(250, "FRA");
            AddNation(254, "GUF");
            AddNation(258, "PYF");
            AddNation(260, "ATF");
            AddNation(266, "GAB");
            AddNation(270, "GMB");
            AddNation(268, "GEO");
            AddNation(276, "DEU");
            AddNation(288, "GHA");
            AddNation(292, "GIB");
            AddNation(300, "GRC");
            AddNation(304, "GRL");
            AddNation(308, "GRD");
            AddNation(312, "GLP");
            AddNation(316, "GUM");
            AddNation(320, "GTM");
            AddNation(324, "GIN");
            AddNation(624, "GNB");
            AddNation(328, "GUY");
            AddNation(332, "HTI");
            AddNation(334, "HMD");
            AddNation(336, "VAT");
            AddNation(340, "HND");
            AddNation(344, "HKG");
            AddNation(348, "HUN");
            AddNation(352, "ISL");
            AddNation(356, "IND");
            AddNation(360, "IDN");
            AddNation(364, "IRN");
            AddNation(368, "IRQ");
            AddNation(372, "IRL");
            AddNation(376, "ISR");
            AddNation(380, "ITA");
            AddNation(388, "JAM");
            AddNation(392, "JPN");
            AddNation(400, "JOR");
            AddNation(398, "KAZ");
            AddNation(404, "KEN");
            AddNation(296, "KIR");
            AddNation(408, "PRK");
            AddNation(410, "KOR");
            AddNation(414, "KWT");
            AddNation(417, "KGZ");
            AddNation(418, "LAO");
            AddNation(428, "LVA");
            AddNation(422, "LBN");
            AddNation(426, "LSO");
            AddNation(430, "LBR");
            AddNation(434, "LBY");
            AddNation(438, "LIE");
            AddNation(440, "LTU");
            AddNation(442, "LUX");
            AddNation(446, "MAC");
            AddNation(807, "MKD");
            AddNation(450, "MDG");
            AddNation(454, "MWI");
            AddNation(458, "MYS");
            AddNation(462, "MDV");
            AddNation(466, "MLI");
            AddNation(470, "MLT");
            AddNation(584, "MHL");
            AddNation(474, "MTQ");
            AddNation(478, "MRT");
            AddNation(480, "MUS");
            AddNation(175, "MYT");
            AddNation(484, "MEX");
            AddNation(583, "FSM");
            AddNation(498, "MDA");
            AddNation(492, "MCO");
            AddNation(496, "MNG");
            AddNation(500, "MSR");
            AddNation(504, "MAR");
            AddNation(508, "MOZ");
            AddNation(104, "MMR");
            AddNation(516, "NAM");
            AddNation(520, "NRU");
            AddNation(524, "NPL");
            AddNation(528, "NLD");
            AddNation(530, "ANT");
            AddNation(540, "NCL");
            AddNation(554, "NZL");
            AddNation(558, "NIC");
            AddNation(562, "NER");
            AddNation(566, "NGA");
            AddNation(570, "NIU");
            AddNation(574, "NFK");
            AddNation(580, "MNP");
            AddNation(578, "NOR");
            AddNation(512, "OMN");
            AddNation(586, "PAK");
            AddNation(585, "PLW");
            AddNation(275, "PSE");
            AddNation(591, "PAN");
            AddNation(598, "PNG");
            AddNation(600, "PRY");
            AddNation(604, "PER");
            AddNation(608, "PHL");
            AddNation(612, "PCN");
            AddNation(616, "POL");
            AddNation(620, "PRT");
            AddNation(630, "PRI");
            AddNation(634, "QAT");
            AddNation(638, "REU");
            AddNation(642, "ROU");
            AddNation(643, "RUS");
            AddNation(646, "RWA");
            AddNation(654, "SHN");
            AddNation(659, "KNA");
            AddNation(662, "LCA");
            AddNation(666, "SPM");
            AddNation(670, "VCT");
            AddNation(882, "WSM");
            AddNation(674, "SMR");
            AddNation(678, "STP");
            AddNation(682, "SAU");
            AddNation(686, "SEN");
            AddNation(690, "SYC");
            AddNation(694, "SLE");
            AddNation(702, "SGP");
            AddNation(703, "SVK");
            AddNation(705, "SVN");
            AddNation(90, "SLB");
            AddNation(706, "SOM");
            AddNation(710, "ZAF");
            AddNation(239, "SGS");
            AddNation(724, "ESP");
            AddNation(144, "LKA");
            AddNation(736, "SDN");
            AddNation(740, "SUR");
            AddNation(744, "SJM");
            AddNation(748, "SWZ");
            AddNation(752, "SWE");
            AddNation(756, "CHE");
            AddNation(760, "SYR");
            AddNation(158, "TWN");
            AddNation(762, "TJK");
            AddNation(834, "TZA");
            AddNation(764, "THA");
            AddNation(626, "TLS");
            AddNation(768, "TGO");
            AddNation(772, "TKL");
            AddNation(776, "TON");
            AddNation(780, "TTO");
            AddNation(788, "TUN");
            AddNation(792, "TUR");
            AddNation(795, "TKM");
            AddNation(796, "TCA");
            AddNation(798, "TUV");
            AddNation(800, "UGA");
            AddNation(804, "UKR");
            AddNation(784, "ARE");
            AddNation(826, "GBR");
            // Position 225, matching UNITED_STATES.
            AddNation(840, "USA");
            AddNation(581, "UMI");
            AddNation(858, "URY");
            AddNation(860, "UZB");
            AddNation(548, "VUT");
            AddNation(862, "VEN");
            AddNation(704, "VNM");
            AddNation(92, "VGB");
            AddNation(850, "VIR");
            AddNation(876, "WLF");
            AddNation(732, "ESH");
            AddNation(887, "YEM");
            AddNation(894, "ZMB");
            // Last entry, position 238, matching ZIMBABWE. After this call lstBuffer.Count is 239,
            // which is the exclusive upper bound used by the integer lookups.
            AddNation(716, "ZWE");
        }

        /// <summary>
        /// Wraps one code and name pair in a Binder and appends it. Each call takes the next free
        /// position, so the call order is what ties an entry to its index constant. Duplicates are
        /// not checked; a repeated name or code would be found only at its first position by the
        /// string scans.
        /// </summary>
        private static void AddNation(int nCode, string strName)
        {
            Binder bind = new Binder( );
            bind.Code = nCode;
            bind.Name = strName;
            // Appending at the end is what gives this entry position Count - 1, which the index
            // constants depend on.
            lstBuffer.Add(bind);
        }

        /// <summary>
        /// Returns the code stored at list position nIndex, normally one of the index constants.
        /// For example, GetISOCode(Nations.ZIMBABWE) reads position 238 and returns 716. An index
        /// outside 0..Count-1 returns 0 instead of throwing. No entry in the table has code 0, so 0
        /// can be read as "not found".
        /// </summary>
        public   static int GetISOCode(int nIndex)
        {
            int Result = 0;

            // The two-sided check keeps the list indexer from throwing
            // ArgumentOutOfRangeException. Written as -1 < nIndex it accepts 0 and rejects
            // negatives; GetISOCode(-1) and GetISOCode(239) both fall through to 0.
            if( -1 < nIndex && lstBuffer.Count > nIndex  )
            {
                Result = lstBuffer[nIndex].Code;
            }

            return Result;
        }
        /// <summary>
        /// Finds the code for a three-letter name by scanning from the front. string.Equals is
        /// ordinal and case-sensitive, so "USA" gives 840, while "usa" or " USA" match nothing and
        /// give 0. strName must not be null, because its Length is read before anything else and
        /// would throw NullReferenceException.
        /// </summary>
        public static int GetISOCode(string strName)
        {
            int nResult = 0;

            // An empty name returns 0 straight away instead of scanning for it.
            if(strName.Length < 1)
                return nResult;
            
            // Linear scan over all 239 entries in the worst case. This is the same cost whether
            // the name is absent or sits at the last position.
            for(int i = 0 ; i < lstBuffer.Count ; i ++)
            {
                Binder bind = lstBuffer[i];

                // Compares the stored name to the argument with exact character equality; no
                // trimming or case folding takes place.
                if(bind.Name.Equals(strName))
                {
                    nResult = bind.Code;
                    // Stops at the first match, so if a name appeared twice the earlier position
                    // would win.
                    break;
                }
            }


            // Still 0 when no entry matched, the same sentinel the index overload uses for an
            // out-of-range position.
            return nResult;
        }
        /// <summary>
        /// Returns the three-letter name at list position nIndex. For example,
        /// GetISOName(Nations.AFGHANISTAN) reads position 0 and returns "AFG". An out-of-range
        /// index returns an empty string instead of throwing, so callers test for "" rather than
        /// null.
        /// </summary>
        public static string GetISOName(int nIndex)
        {
            string Result = "";

            // Uses the same bounds rule as GetISOCode(int): positions 0 through Count - 1 are
            // read, and everything else keeps the default.
            if( -1 < nIndex && lstBuffer.Count > nIndex)
            {
                Result = lstBuffer[nIndex].Name;
            }

            return Result;
        }
        /// <summary>
        /// Parses strCode as a number, then scans for the entry with that code and returns its
        /// name. For example, "004" parses to 4 and returns "AFG", and "840" returns "USA". A
        /// number that parses but is not in the table, such as "999", returns "". Unlike the other
        /// lookups this one can throw: a null argument fails on Length, and Convert.ToUInt16 throws
        /// FormatException for text that is not a number and OverflowException for values below 0
        /// or above 65535.
        /// </summary>
        public static string GetISOName(string strCode)
        {
            string strResult = "";

            // Stays 0 for an empty string. No entry has code 0, so the scan below finds nothing
            // and the method returns "" without parsing.
            int ItemCode = 0;
            // Convert.ToUInt16 accepts surrounding whitespace and leading zeros, so " 840 " and
            // "0840" both become 840. The ushort result is widened to int for the comparison
            // below.
            if(strCode.Length > 0 )
                ItemCode = Convert.ToUInt16(strCode);

            // Linear scan in list order, which is not sorted by code, so every entry may have to
            // be checked.
            for(int i = 0 ; i < lstBuffer.Count ; i ++)
            {
                Binder bind = lstBuffer[i];

                // Compares each stored code with the parsed value. The first entry that matches
                // supplies the name.
                if(bind.Code.Equals(ItemCode))
                {
                    strResult = bind.Name;
                    break;
                }
            }

            // Returns "" when the code was empty or not found. Callers cannot tell those two cases
            // apart from the result alone.
            return strResult;
        }

    }
}
