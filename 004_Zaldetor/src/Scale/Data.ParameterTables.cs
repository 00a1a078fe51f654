/*
 * Static lookup tables for scale settings, all held on the nested class Data.Structure and filled
 * once by collection initializers when that class is first used. dicID2MenuCode maps a numeric
 * setting ID to an "M…" string, and several IDs share one string. dicParameterList, dicMenuList
 * and dicMenuListRU map IDs to PARAMETER_DATA entries built from a label and six numbers.
 * dicPLUFieldMappingInfo maps small field numbers onto IDs in the range 1102–1170, which are the
 * keys of dicMenuListRU. A caller can go from a field number to an ID with dicPLUFieldMappingInfo,
 * then look that ID up in the other tables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zaldetor.Scale
{
    public partial class Data
    {
        public partial class Structure
        {            
            /// <summary>
            /// Maps a setting ID to its "M…" string. Many IDs share one string: for example, every
            /// ID from 1102 to 1170 gives "M1144", and 1481–1488 give "M1480". The groups do not
            /// follow numeric blocks, so work from the table itself: 1507 gives "M1510" but 1508
            /// gives "M1520", and 1101 gives "M1170" while 1170 gives "M1144". IDs 501–799 from
            /// dicParameterList have no entry here, so the indexer throws KeyNotFoundException for
            /// them and TryGetValue returns false. The initializer calls Add for each pair, so a
            /// repeated key throws when the type is initialized and makes Structure unusable.
            /// </summary>
            public static Dictionary<UInt16, string> dicID2MenuCode = new Dictionary<ushort, string>()
            {
                #region Dictionary ID2MenuCode
                {1071, "M1720"}, {1072, "M1720"}, {1073, "M1720"}, {1074, "M1720"}, {1101, "M1170"}, {1102, "M1144"}, {1103, "M1144"}, {1104, "M1144"}, {1105, "M1144"}, {1106, "M1144"}, {1107, "M1144"}
                , {1108, "M1144"}, {1109, "M1144"}, {1110, "M1144"}, {1111, "M1144"}, {1112, "M1144"}, {1113, "M1144"}, {1114, "M1144"}, {1115, "M1144"}, {1116, "M1144"}, {1117, "M1144"}, {1118, "M1144"}
                , {1119, "M1144"}, {1120, "M1144"}, {1121, "M1144"}, {1122, "M1144"}, {1123, "M1144"}, {1124, "M1144"}, {1125, "M1144"}, {1126, "M1144"}, {1127, "M1144"}, {1128, "M1144"}, {1129, "M1144"}
                , {1130, "M1144"}, {1131, "M1144"}, {1132, "M1144"}, {1133, "M1144"}, {1134, "M1144"}, {1135, "M1144"}, {1136, "M1144"}, {1137, "M1144"}, {1138, "M1144"}, {1139, "M1144"}, {1140, "M1144"}
                , {1141, "M1144"}, {1142, "M1144"}, {1143, "M1144"}, {1144, "M1144"}, {1145, "M1144"}, {1146, "M1144"}, {1147, "M1144"}, {1148, "M1144"}, {1149, "M1144"}, {1150, "M1144"}, {1151, "M1144"}
                , {1152, "M1144"}, {1153, "M1144"}, {1154, "M1144"}, {1155, "M1144"}, {1156, "M1144"}, {1157, "M1144"}, {1158, "M1144"}, {1159, "M1144"}, {1160, "M1144"}, {1161, "M1144"}, {1162, "M1144"}
                , {1163, "M1144"}, {1164, "M1144"}, {1165, "M1144"}, {1166, "M1144"}, {1167, "M1144"}, {1168, "M1144"}, {1169, "M1144"}, {1170, "M1144"}, {1431, "M1431"}, {1481, "M1480"}, {1482, "M1480"}
                , {1483, "M1480"}, {1484, "M1480"}, {1485, "M1480"}, {1486, "M1480"}, {1487, "M1480"}, {1488, "M1480"}, {1501, "M1510"}, {1502, "M1510"}, {1503, "M1510"}, {1504, "M1510"}, {1505, "M1510"}
                , {1506, "M1510"}, {1507, "M1510"}, {1508, "M1520"}, {1509, "M1520"}, {1510, "M1520"}, {1511, "M1520"}, {1512, "M1520"}, {1513, "M1520"}, {1514, "M1520"}, {1515, "M1520"}, {1516, "M1520"}
                , {1517, "M1520"}, {1518, "M1520"}, {1519, "M1541"}, {1520, "M1542"}, {1521, "M1542"}, {1531, "M1531"}, {1701, "M1710"}, {1702, "M1710"}, {1703, "M1710"}, {1704, "M1710"}, {1705, "M1710"}
                , {1706, "M1710"}, {1707, "M1710"}, {1708, "M1710"}, {1709, "M1710"}, {1710, "M1710"}, {1711, "M1710"}, {1712, "M1710"}, {1713, "M1710"}, {1714, "M1710"}, {1715, "M1710"}, {1716, "M1710"}
                , {1717, "M1710"}, {1718, "M1710"}, {1719, "M1710"}, {1720, "M1710"}, {1721, "M1710"}, {1722, "M1710"}, {1723, "M1710"}, {1724, "M1710"}, {1725, "M1710"}, {1726, "M1710"}, {1727, "M1710"}
                , {1728, "M1710"}, {1729, "M1710"}, {1730, "M1710"}, {1731, "M1710"}, {1732, "M1710"}, {1733, "M1710"}, {1734, "M1710"}, {1735, "M1710"}, {1736, "M1710"}, {1737, "M1710"}, {1738, "M1710"}
                , {1739, "M1710"}, {1740, "M1710"}, {1741, "M1710"}, {1742, "M1710"}, {1743, "M1710"}, {1744, "M1710"}, {1745, "M1710"}, {1746, "M1710"}, {1747, "M1710"}, {1752, "M1731"}, {1753, "M1732"}
                , {1754, "M1732"}, {1755, "M1732"}, {1756, "M1732"}, {1757, "M1732"}, {1758, "M1732"}, {1759, "M1732"}, {1760, "M1732"}, {1761, "M1732"}, {1762, "M1733"}, {1763, "M1733"}, {1764, "M1734"}
                , {1765, "M1734"}, {1766, "M1734"}, {1767, "M1734"}, {1768, "M1734"}, {1769, "M1734"}, {1770, "M1734"}, {1771, "M1734"}, {1772, "M1734"}, {1773, "M1734"}, {1774, "M1735"}, {1775, "M1736"}
                , {1776, "M1737"}, {1777, "M1737"}, {1778, "M1740"}, {1779, "M1740"}, {1780, "M1750"}, {1781, "M1750"}, {1782, "M1761"}, {1783, "M1761"}, {1784, "M1761"}, {1785, "M1761"}, {1786, "M1761"}
                , {1787, "M1762"}, {1788, "M1762"}, {1789, "M1762"}, {1790, "M1762"}, {1791, "M1762"}, {1792, "M1762"}, {1793, "M1762"}, {1794, "M1763"}, {1795, "M1763"}, {1796, "M1763"}, {1797, "M1763"}
                , {1798, "M1738"}, {1801, "M8220"}, {1802, "M1820"}, {1803, "M1820"}, {1804, "M1830"}, {1805, "M1840"}, {1806, "M1840"}, {1807, "M1840"}, {1808, "M1840"}, {1809, "M1840"}, {1810, "M1871"}
                , {1811, "M1871"}, {1812, "M1871"}, {1813, "M1871"}, {1814, "M1872"}, {1815, "M1872"}, {1816, "M1872"}, {1817, "M1872"}, {1818, "M1872"}, {1819, "M1872"}, {1820, "M1872"}, {1821, "M1872"}
                , {1822, "M1872"}, {1823, "M1872"}, {1824, "M1873"}, {1825, "M1873"}, {1826, "M1873"}, {1827, "M1873"}, {1828, "M1873"}, {1829, "M1873"}, {1830, "M1873"}, {1831, "M1873"}, {1832, "M1873"}
                , {1833, "M1873"}, {1834, "M1873"}, {1835, "M1873"}, {1836, "M1873"}, {1837, "M1873"}, {1838, "M1874"}, {1839, "M1874"}, {1840, "M1810"}, {1842, "M1873"}, {1845, "M1871"}, {1848, "M1872"}
                , {1856, "M1855"}, {1861, "M1855"}, {1862, "M1855"}, {1863, "M1855"}, {1864, "M1855"}, {1865, "M1855"}, {1866, "M1855"}, {1867, "M1855"}, {1868, "M1855"}, {1869, "M1855"}, {1870, "M1855"}
                , {1871, "M1855"}, {1872, "M1855"}, {1873, "M1855"}, {1874, "M1855"}, {1875, "M1855"}, {1876, "M1855"}, {1877, "M1855"}, {1878, "M1855"}, {1879, "M1855"}, {1880, "M1855"}, {1881, "M1855"}
                , {1882, "M1855"}, {1883, "M1855"}, {1884, "M1855"}, {1885, "M1855"}, {1886, "M1855"}, {1887, "M1855"}, {1888, "M1855"}, {1889, "M1855"}, {1890, "M1855"}, {1891, "M1855"}, {1892, "M1855"}
                , {1893, "M1855"}, {1894, "M1855"}, {1855, "M1873"}, {1858, "M1873"}, {1896, "M1873"}, {1901, "M1920"}, {1902, "M1920"}, {1903, "M1920"}, {1904, "M1920"}, {1905, "M1920"}, {1906, "M1920"}
                , {1907, "M1920"}, {1908, "M1920"}, {1910, "M1913"}, {1911, "M1913"}, {1912, "M1913"}, {1913, "M1913"}, {1914, "M1914"}, {1915, "M1914"}, {1916, "M1914"}, {1917, "M1914"}, {1918, "M1771"}
                , {1919, "M1772"}, {1920, "M1913"}, {1921, "M1913"}, {1922, "M1920"}, {1924, "M1970"}, {1925, "M1970"}, {1926, "M1970"}, {1927, "M1970"}, {1928, "M1970"}, {1929, "M1970"}, {1930, "M1970"}
	            #endregion
            };

            /// <summary>
            /// Main table of settings, keyed by ID, with the same ID repeated as the first
            /// constructor argument in every entry; keep the two equal when adding a row. The
            /// second argument is not unique: 37697 appears for 1753, 1756 and 1759, and 6692
            /// appears for 1913, 1915 and 1917. It cannot serve as a reverse key. Where the fifth
            /// argument is 4, the sixth and seventh are nonzero in most rows (for example 536 has
            /// 4, 1, 1). Rows with 1, 2, 3 or 5 there mostly carry 0, 0. IDs 1910–1917 are an
            /// exception and end in 1.
            /// </summary>
            public static Dictionary<UInt16, PARAMETER_DATA> dicParameterList = new Dictionary<UInt16, PARAMETER_DATA>()
            {
                #region DICTIONARY PARAMETER LIST
                { 501, new PARAMETER_DATA( 501, 17665   , "Ride Second Position:"                       , 1	, 4, 1			, 1 )	}
                ,{ 502, new PARAMETER_DATA( 502, 17666   , "System Password:"                           , 10, 3, 0              , 0 )	}
                ,{ 503, new PARAMETER_DATA( 503, 17667   , "Not Allow Self Function Key:"                    , 1	, 4, 7			, 1 )	}
                ,{ 529, new PARAMETER_DATA( 529, 17705   , "Barcode Date Type:"                           , 1	, 4, 2			, 4 )	}			
                ,{ 530, new PARAMETER_DATA( 530, 17712   , "Date Format(0~3):"                          , 1	, 4, 5			, 2 )	}
                ,{ 531, new PARAMETER_DATA( 531, 14405   , "Time  Format (0=24, 1=12)  :"               , 1	, 4, 3			, 4 )	}
                ,{ 532, new PARAMETER_DATA( 532, 17714   , "Sell by date format:"                       , 1	, 1, 0			, 0 )	}
                ,{ 533, new PARAMETER_DATA( 533, 17715   , "Use 1kg, 100g Key :"                           , 1	, 4, 0			, 1 )	}
                ,{ 534, new PARAMETER_DATA( 534, 17716   , "Default UnitWeight(1kg, 100g):"                , 2	, 2, 0			, 0 )	}
                ,{ 535, new PARAMETER_DATA( 535, 17717   , "Display Message Time(0.1s)"                    , 1	, 1, 0			, 0 )	}
                ,{ 536, new PARAMETER_DATA( 536, 17718   , "Use kg/lb Key :"                            , 1	, 4, 1			, 1 )	}
                ,{ 537, new PARAMETER_DATA( 537, 17719   , "Use kg/lb Auto Conversion :"                   , 1	, 4, 2			, 1 )	}
                ,{ 538, new PARAMETER_DATA( 538, 17720   , "Use 1/2lb, 1/4lb Key :"                      , 1	, 4, 3			, 1 )	}
                ,{ 539, new PARAMETER_DATA( 539, 17721   , "Total price barcode type :"                 , 1	, 4, 5			, 1 )	}
                ,{ 540, new PARAMETER_DATA( 540, 17728   , "Barcode Price Cut  :"                       , 1	, 1, 0			, 0 )	}
                ,{ 541, new PARAMETER_DATA( 541, 17729   , "Barcode Weight Cut :"                       , 1	, 1, 0			, 0 )	}
                ,{ 542, new PARAMETER_DATA( 542, 17730   , "Barcode Itemcode Cut over"                  , 1	, 4, 0			, 1 )	}
                ,{ 543, new PARAMETER_DATA( 543, 17731   , "Weight Barcode print setting"               , 1   , 4, 2          , 2 )   }
                ,{ 544, new PARAMETER_DATA( 544, 17732   , "Print Weight Cut :"                         , 1   , 4, 7          , 2 )   }
                ,{ 545, new PARAMETER_DATA( 545, 17733   , "Display Err Message bigger:"                , 1   , 4, 3          , 1 )   }
                ,{ 546, new PARAMETER_DATA( 546, 17734   , "Use Frequent Shopper Program:"              , 1   , 4, 4          , 1 )   }
                ,{ 547, new PARAMETER_DATA( 547, 17735   , "Time Print Format(0~2):"                    , 1   , 4, 6          , 2 )   }
                ,{ 548, new PARAMETER_DATA( 548, 17736   , "Nutrition fact type:"                       , 1   , 4, 3          , 4 )   }
                ,{ 549, new PARAMETER_DATA( 549, 17737   , "Display Weight Cut :"                       , 1   , 4, 5          , 2 )   }
                ,{ 550, new PARAMETER_DATA( 550, 37635   , "Out Of Paper Threshold:"                    , 1   , 1, 0          , 0 )   }
                ,{ 551, new PARAMETER_DATA( 551, 17745   , "Use double print(auto):"                    , 1   , 1, 0          , 0 )   }
                ,{ 552, new PARAMETER_DATA( 552, 17746   , "Print Preset Tare Symbol:"                  , 1   , 4, 1          , 1 )   }
                ,{ 553, new PARAMETER_DATA( 553, 17747   , "Print Net Weight Symbol:"                   , 1   , 4, 2          , 1 )   }
                ,{ 554, new PARAMETER_DATA( 554, 17748   , "Prevent  sale of same WT. : "               , 1   , 4, 3          , 1 )   }
                ,{ 555, new PARAMETER_DATA( 555, 17749   , "Packed Time(dep.Sellbytime)"                , 1   , 4, 0          , 1 )   }
                ,{ 556, new PARAMETER_DATA( 556, 17750   , "Use PS2 port for Scanner: "                 , 1   , 4, 3          , 1 )   }
                ,{ 557, new PARAMETER_DATA( 557, 17751   , "Scanner Working Mode: "                     , 1   , 4, 2          , 3 )   }
                ,{ 558, new PARAMETER_DATA( 558, 17752   , "Scanner Mapping Format:"                    , 1   , 4, 4          , 1 )   }
                ,{ 559, new PARAMETER_DATA( 559, 17753   , "Price checksum type:"                      , 1   , 4, 4          , 2 )   }
                ,{ 560, new PARAMETER_DATA( 560, 17760   , "Use special price for d.c:"                 , 1   , 4, 7          , 2 )   }
                ,{ 561, new PARAMETER_DATA( 561, 17761   , "Indiviual No Manage Type:(KOR Only):"        , 1   , 4, 7          , 3 )   }
                ,{ 562, new PARAMETER_DATA( 562, 17762   , "Cashdraw close time(0.1s):"                 , 2   , 2, 0          , 0 )   }
                ,{ 563, new PARAMETER_DATA( 563, 17763   , "Allow Reverse Feed:"                        , 1   , 4, 4          , 1 )   }
                ,{ 564, new PARAMETER_DATA( 564, 17764   , "Date Printed Key Lock :"                    , 1   , 4, 2          , 1 )   }
                ,{ 565, new PARAMETER_DATA( 565, 17765   , "Print Training Message:"                    , 1   , 4, 7          , 1 )   }
                ,{ 566, new PARAMETER_DATA( 566, 17766   , "Check connection of master R-ip"            , 1   , 4, 4          , 1 )   }
                ,{ 567, new PARAMETER_DATA( 567, 17767   , "Set print PLU type code:"                   , 1   , 4, 7          , 2 )   }
                ,{ 568, new PARAMETER_DATA( 568, 17768   , "Display total info. :"                      , 1   , 4, 5          , 2 )   }
                ,{ 569, new PARAMETER_DATA( 569, 17769   , "PLU type code(Barcode):"                    , 4   , 3, 0          , 0 )   }
                ,{ 570, new PARAMETER_DATA( 570, 17776   , "Non weight sale(WT.on tray)  :"             , 1   , 4, 2          , 1 )   }
                ,{ 571, new PARAMETER_DATA( 571, 17777   , "Print Weight(by count sale): "              , 1   , 4, 3          , 1 )   }
                ,{ 572, new PARAMETER_DATA( 572, 17778   , "Apply U.Price for T.D/C"                    , 1   , 4, 2          , 1 )   }
                ,{ 573, new PARAMETER_DATA( 573, 17779   , "Allow Unit Price Change:"                   , 1   , 4, 3          , 1 )   }
                ,{ 574, new PARAMETER_DATA( 574, 17780   , "Allow Print Zero T.Price"                   , 1   , 4, 5          , 1 )   }
                ,{ 575, new PARAMETER_DATA( 575, 17781   , "Barcode 'E' to PTYPE(Korea)"                , 1   , 4, 4          , 1 )   }
                ,{ 576, new PARAMETER_DATA( 576, 17782   , "Fixed Price Hide"                           , 1   , 4, 5          , 1 )   }
                ,{ 577, new PARAMETER_DATA( 577, 17783   , "Common Barcode:"                            , 1   , 4, 6          , 1 )   }
                ,{ 578, new PARAMETER_DATA( 578, 17784   , "Common Label:"                              , 1   , 4, 7          , 1 )   }
                ,{ 579, new PARAMETER_DATA( 579, 17785   , "Use Temp Key (TYPE)"                        , 1   , 4, 2          , 1 )   }
                ,{ 581, new PARAMETER_DATA( 581, 17793   , "Print only WT.(u.p.zero)   :"               , 1   , 4, 6          , 1 )   }
                ,{ 582, new PARAMETER_DATA( 582, 17794   , "Use X key (by WT.)         :"               , 1   , 4, 7          , 1 )   }
                ,{ 583, new PARAMETER_DATA( 583, 17795   , "Allow Continuous Sale  :"                   , 1   , 4, 0          , 1 )   }
                ,{ 584, new PARAMETER_DATA( 584, 17796   , "Use Tare Table No:"                         , 1   , 4, 1          , 1 )   }
                ,{ 585, new PARAMETER_DATA( 585, 17797   , "Use U.Price for key discount:"              , 1   , 4, 3          , 1 )   }
                ,{ 586, new PARAMETER_DATA( 586, 17798   , "Indirect PLU Call(0.1s) :"                  , 1   , 1, 0          , 0 )   }
                ,{ 587, new PARAMETER_DATA( 587, 17799   , "Override only u.p.zero PLU :"               , 1   , 4, 0          , 1 )   }
                ,{ 588, new PARAMETER_DATA( 588, 17800   , "Save overrided u.p.zero PLU:"               , 1   , 4, 1          , 1 )   }
                ,{ 589, new PARAMETER_DATA( 589, 17801   , "Apply Price Round"                          , 1   , 1, 0          , 0 )   }
                ,{ 590, new PARAMETER_DATA( 590, 17808   , "Round Type(1=Off, 0=Down)"                  , 1   , 4, 0          , 1 )   }
                ,{ 591, new PARAMETER_DATA( 591, 17809   , "Price Round Unit      :"                    , 2   , 2, 0          , 0 )   }
                ,{ 592, new PARAMETER_DATA( 592, 17810   , "Weight Round Unit     :"                    , 1   , 4, 3          , 4 )   }
                ,{ 593, new PARAMETER_DATA( 593, 17811   , "Use By Pcs PLU:"                            , 1   , 4, 0          , 1 )   }
                ,{ 594, new PARAMETER_DATA( 594, 17812   , "Print under Min. Weight:"                   , 1   , 4, 5          , 1 )   }
                ,{ 595, new PARAMETER_DATA( 595, 17813   , "Individual Clear(Z report) :"              , 1   , 4, 0          , 1 )   }
                ,{ 596, new PARAMETER_DATA( 596, 17814   , "X/Z Report              :"               , 1   , 4, 1          , 1 )   }
                ,{ 597, new PARAMETER_DATA( 597, 17815   , "Prepack report :"                           , 1   , 4, 2          , 1 )   }
                ,{ 598, new PARAMETER_DATA( 598, 17816   , "Print when Z Report clear:"                 , 1   , 4, 3          , 1 )   }
                ,{ 600, new PARAMETER_DATA( 600, 17920   , "Auto clear key tare :"                      , 1   , 4, 0          , 1 )   }
                ,{ 601, new PARAMETER_DATA( 601, 17921   , "Auto clear weight tare :"                   , 1   , 4, 1          , 1 )   }
                ,{ 602, new PARAMETER_DATA( 602, 17922   , "Use canadian tare :"                        , 1   , 4, 2          , 1 )   }
                ,{ 603, new PARAMETER_DATA( 603, 17923   , "Apply PLU Tare Preferentially:"             , 1   , 4, 3          , 1 )   }
                ,{ 604, new PARAMETER_DATA( 604, 17924   , "Keep key tare(PLU tare) :"                  , 1   , 4, 4          , 1 )   }
                ,{ 605, new PARAMETER_DATA( 605, 37207   , "Accumulation Tare(Y/N) :"                   , 1   , 4, 7          , 1 )   }
                ,{ 606, new PARAMETER_DATA( 606, 37208   , "Substraction Tare(Y/N) :"                   , 1   , 4, 6          , 1 )   }
                ,{ 607, new PARAMETER_DATA( 607, 17927   , "Tare Input Type:"                           , 1   , 1, 0          , 0 )   }
                ,{ 608, new PARAMETER_DATA( 608, 17928   , "Tare after PLU call:"                       , 1   , 4, 5          , 1 )   }
                ,{ 609, new PARAMETER_DATA( 609, 17929   , "Display tare only weight type:"             , 1   , 4, 6          , 1 )   }
                ,{ 610, new PARAMETER_DATA( 610, 17936   , "Ignore Wt. at Fixed Item"                   , 1   , 4, 7          , 1 )   }
                ,{ 611, new PARAMETER_DATA( 611, 17937   , "Display weight tare on PT :"                , 1   , 4, 7          , 1 )   }
                ,{ 612, new PARAMETER_DATA( 612, 17938   , "Use Neg. Weight Limit :"                    , 1   , 4, 1          , 1 )   }
                ,{ 613, new PARAMETER_DATA( 613, 17939   , "Transaction msg size :"                    , 1   , 4, 3          , 1 )   }
                ,{ 614, new PARAMETER_DATA( 614, 17940   , "Clerk lock key method :"                    , 1   , 4, 5          , 2 )   }
                ,{ 615, new PARAMETER_DATA( 615, 17941   , "Use By Count PLU:"                          , 1   , 4, 2          , 1 )   }
                ,{ 616, new PARAMETER_DATA( 616, 17942   , "Hold Time(X 0.1sec) :"                      , 1   , 1, 0          , 0 )   }
                ,{ 617, new PARAMETER_DATA( 617, 17943   , "Clerk Subtotal List :"                      , 1   , 4, 4          , 1 )   }
                ,{ 618, new PARAMETER_DATA( 618, 17944   , "Unlimited Fixed-weight :"                   , 1   , 4, 5          , 1 )   }
                ,{ 619, new PARAMETER_DATA( 619, 17945   , "Use RS232 for Real Time Trans.:"           , 1   , 4, 7          , 1 )   }
                ,{ 620, new PARAMETER_DATA( 620, 17952   , "Send Real Time Transaction:"                , 1   , 4, 5          , 3 )   }
                ,{ 621, new PARAMETER_DATA( 621, 17953   , "DISCOUNT TYPE :"                            , 1   , 4, 0          , 1 )   }
                ,{ 622, new PARAMETER_DATA( 622, 17954   , "Send Weight Value(1=x10, 2=x100)"           , 1   , 4, 7          , 2 )   }
                ,{ 623, new PARAMETER_DATA( 623, 17955   , "Use PS2 Keyboard for CL5-S type"            , 1   , 4, 1          , 1 )   }
                ,{ 625, new PARAMETER_DATA( 625, 17957   , "Ext NVRAM Type :"                           , 1   , 4, 2          , 2 )   }
                ,{ 626, new PARAMETER_DATA( 626, 17958   , "Display Primary Sign :"                     , 3   , 3, 0          , 0 )   }
                ,{ 628, new PARAMETER_DATA( 628, 17960   , "Weight LB Symbol1"                          , 2   , 3, 0          , 0 )   }
                ,{ 629, new PARAMETER_DATA( 629, 17961   , "Weight LB Symbol2"                          , 2   , 3, 0          , 0 )   }
                ,{ 630, new PARAMETER_DATA( 630, 17968   , "Weight Symbol1"                             , 2   , 3, 0          , 0 )   }
                ,{ 631, new PARAMETER_DATA( 631, 17969   , "Weight Symbol2"                             , 2   , 3, 0          , 0 )   }
                ,{ 632, new PARAMETER_DATA( 632, 17970   , "Primary Sign :"                             , 4   , 3, 0          , 0 )   }
                ,{ 633, new PARAMETER_DATA( 633, 17971   , "Last Sign    :"                             , 4   , 3, 0          , 0 )   }
                ,{ 634, new PARAMETER_DATA( 634, 17972   , "Time separator sign :"                      , 1   , 3, 0          , 0 )   }
                ,{ 635, new PARAMETER_DATA( 635, 17973   , "Date separator sign :"                      , 1   , 3, 0          , 0 )   }
                ,{ 636, new PARAMETER_DATA( 636, 17974   , "Price Output Format:"                       , 1   , 4, 3          , 4 )   }
                ,{ 637, new PARAMETER_DATA( 637, 17975   , "Price Output Format(LABEL):"                , 1   , 4, 7          , 4 )   }
                ,{ 638, new PARAMETER_DATA( 638, 17976   , "Set Dual Currency:"                         , 1   , 1, 0          , 0 )   }
                ,{ 639, new PARAMETER_DATA( 639, 17977   , "Print(REPACK) on Repack :"                  , 1   , 4, 6          , 1 )   }
                ,{ 640, new PARAMETER_DATA( 640, 37441   , "Total Price       :"                         , 30  , 3, 0          , 0 )	}
                ,{ 641, new PARAMETER_DATA( 641, 37442   , "By-Weight Price   :"                         , 30  , 3, 0          , 0 )	}
                ,{ 642, new PARAMETER_DATA( 642, 37443   , "By-Count Price    :"                         , 30  , 3, 0          , 0 )	}
                ,{ 643, new PARAMETER_DATA( 643, 37444   , "By-Pcs Price      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 644, new PARAMETER_DATA( 644, 37445   , "Weight            :"                         , 30  , 3, 0          , 0 )	}
                ,{ 645, new PARAMETER_DATA( 645, 37446   , "Quantity          :"                         , 30  , 3, 0          , 0 )	}
                ,{ 646, new PARAMETER_DATA( 646, 37447   , "Tare              :"                         , 30  , 3, 0          , 0 )	}
                ,{ 647, new PARAMETER_DATA( 647, 37448   , "Saved Price       :"                         , 30  , 3, 0          , 0 )	}
                ,{ 648, new PARAMETER_DATA( 648, 37449   , "Regular Price     :"                         , 30  , 3, 0          , 0 )	}
                ,{ 649, new PARAMETER_DATA( 649, 37450   , "Tax Price         :"                         , 30  , 3, 0          , 0 )	}
                ,{ 650, new PARAMETER_DATA( 650, 37451   , "Packed On Date    :"                         , 30  , 3, 0          , 0 )	}
                ,{ 651, new PARAMETER_DATA( 651, 37452   , "Sell By Date      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 652, new PARAMETER_DATA( 652, 37453   , "Cook By Date      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 653, new PARAMETER_DATA( 653, 37454   , "Produced Date     :"                         , 30  , 3, 0          , 0 )	}
                ,{ 654, new PARAMETER_DATA( 654, 37455   , "Packed On Time    :"                         , 30  , 3, 0          , 0 )	}
                ,{ 655, new PARAMETER_DATA( 655, 37456   , "Sell By Time      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 656, new PARAMETER_DATA( 656, 37457   , "Payment Price     :"                         , 30  , 3, 0          , 0 )	}
                ,{ 657, new PARAMETER_DATA( 657, 37458   , "Change Price      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 658, new PARAMETER_DATA( 658, 37459   , "Refer.Net Weight  :"                         , 30  , 3, 0          , 0 )	}
                ,{ 659, new PARAMETER_DATA( 659, 37460   , "Refer.Gross Weight:"                         , 30  , 3, 0          , 0 )	}
                ,{ 660, new PARAMETER_DATA( 660, 37461   , "Manual Weight     :"                         , 30  , 3, 0          , 0 )	}
                ,{ 661, new PARAMETER_DATA( 661, 37462   , "Percent Tare      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 662, new PARAMETER_DATA( 662, 37463   , "Percent Tare Limit:"                         , 30  , 3, 0          , 0 )	}
                ,{ 663, new PARAMETER_DATA( 663, 37464   , "Total Price(Total):"                         , 30  , 3, 0          , 0 )	}
                ,{ 664, new PARAMETER_DATA( 664, 37465   , "Total Count(Total):"                         , 30  , 3, 0          , 0 )	}
                ,{ 665, new PARAMETER_DATA( 665, 37466   , "Total Tax(Total)  :"                         , 30  , 3, 0          , 0 )	}
                ,{ 666, new PARAMETER_DATA( 666, 37467   , "Reference         :"                         , 30  , 3, 0          , 0 )	}
                ,{ 667, new PARAMETER_DATA( 667, 37468   , "Born In           :"                         , 30  , 3, 0          , 0 )	}
                ,{ 668, new PARAMETER_DATA( 668, 37469   , "Bred In           :"                         , 30  , 3, 0          , 0 )	}
                ,{ 669, new PARAMETER_DATA( 669, 37470   , "Slaughted In      :"                         , 30  , 3, 0          , 0 )	}
                ,{ 670, new PARAMETER_DATA( 670, 37471   , "Cut In            :"                         , 30  , 3, 0          , 0 )	}
                ,{ 671, new PARAMETER_DATA( 671, 37472   , "Total Price(RPK)  :"                         , 30  , 3, 0          , 0 )	}
                ,{ 672, new PARAMETER_DATA( 672, 37473   , "Void Count(Total) :"                         , 30  , 3, 0          , 0 )	}
                ,{ 673, new PARAMETER_DATA( 673, 37474   , "Void Price(Total) :"                         , 30  , 3, 0          , 0 )	}
                ,{ 674, new PARAMETER_DATA( 674, 37475   , "Total Weight(Total):"                        , 30  , 3, 0          , 0 )	}
                ,{ 675, new PARAMETER_DATA( 675, 37476   , "Total Quantity(Total):"                      , 30  , 3, 0          , 0 )	}
                ,{ 676, new PARAMETER_DATA( 676, 37477   , "Ingredient :"                                , 30  , 3, 0          , 0 )	}
                ,{ 677, new PARAMETER_DATA( 677, 37478   , "PLU NO :"                                    , 30  , 3, 0          , 0 )	}
                ,{ 678, new PARAMETER_DATA( 678, 37479   , "Origin :"                                    , 30  , 3, 0          , 0 )	}

                ,{ 679, new PARAMETER_DATA( 679, 18041   , "Auto Clear Price:"                            , 1   , 4, 3          , 1 ) 	}
                ,{ 680, new PARAMETER_DATA( 680, 18040   , "transaction count reset by date :"            , 1   , 4, 5          , 1 ) 	}	
                ,{ 685, new PARAMETER_DATA( 685, 18053   , "%Weight Mode: "                      		  , 1	, 4, 0			, 1 )	}
                ,{ 690, new PARAMETER_DATA( 690, 18064   , "Prt under Min.Weight on Prepack:"             , 1   , 4, 5          , 1 )   }		
                ,{ 691, new PARAMETER_DATA( 691, 18065   , "Prt Barcode Decimal Point:"                   , 1   , 4, 2          , 3 )   }
                ,{ 700, new PARAMETER_DATA( 700, 17984   , "Total displaying time(sec):"                  , 1   , 4, 3          , 4 )    }
                ,{ 701, new PARAMETER_DATA( 701, 18177   , "Prt Tax(Report) :"                            , 1   , 4, 4          , 1 )    }
                ,{ 702, new PARAMETER_DATA( 702, 18178   , "Prt Pay(Report) :"                            , 1   , 4, 5          , 1 )    }
                ,{ 703, new PARAMETER_DATA( 703, 18179   , "Prt Rounded Summary(Report):"                 , 1   , 4, 6          , 1 )    }
                ,{ 704, new PARAMETER_DATA( 704, 18180   , "Prt Store Name(Report):"                      , 1   , 4, 7          , 1 )    }
                ,{ 705, new PARAMETER_DATA( 705, 18181   , "Prt Slaughter name on LOT list:(KOR Only):"   , 1   , 4, 6          , 1 )    }
                ,{ 706, new PARAMETER_DATA( 706, 18182   , "Number of harmful lists(KOR Only):"          , 1   , 1, 0          , 0 )    }
                ,{ 707, new PARAMETER_DATA( 707, 18183   , "Auto changing indiv field in label(KOR):"     , 1   , 4, 5          , 2 )    }
                ,{ 708, new PARAMETER_DATA( 708, 18184   , "Clerk key action in label mode:"              , 1   , 4, 5          , 2 )    }
                ,{ 709, new PARAMETER_DATA( 709, 18185   , "Check indivNo at Mtrace site:"                , 1   , 4, 7          , 1 )    }
                ,{ 711, new PARAMETER_DATA( 711, 18193   , "Prt Repack(Report) :"                         , 1   , 4, 4          , 1 )    }
                ,{ 712, new PARAMETER_DATA( 712, 18194   , "Prt Prepack(Report) :"                        , 1   , 4, 5          , 1 )    }
                ,{ 713, new PARAMETER_DATA( 713, 18195   , "Prt Negative(Report) :"                       , 1   , 4, 6          , 1 )    }
                ,{ 714, new PARAMETER_DATA( 714, 18196   , "Prt NoSaleOpen(Report) :"                     , 1   , 4, 7          , 1 )    }
                ,{ 715, new PARAMETER_DATA( 715, 18197   , "PLU Report Type : "                           , 1   , 4, 6          , 3 )    }
                ,{ 716, new PARAMETER_DATA( 716, 18198   , "Send Sale Date Type:"                         , 1   , 4, 7          , 1 )    }
                ,{ 717, new PARAMETER_DATA( 717, 18199   , "Use Checking Indiv.No:(KOR Only):"            , 1   , 4, 6          , 1 )    }
                ,{ 720, new PARAMETER_DATA( 720, 18208   , "Prt Zero Value(Report)"                       , 1   , 4, 3          , 1 )    }
                ,{ 721, new PARAMETER_DATA( 721, 18209   , "Report Type"                                  , 1   , 4, 1          , 2 )    }
                ,{ 722, new PARAMETER_DATA( 722, 18210   , "Clear clerk trans. In Z-rep.:"                , 1   , 4, 2          , 1 )    }
                ,{ 723, new PARAMETER_DATA( 723, 18211   , "Send Real Time U.P Change :"                  , 1   , 4, 7          , 2 )    }
                ,{ 724, new PARAMETER_DATA( 724, 18212   , "Use Total Discount :"                         , 1   , 4, 6          , 1 )    }
                ,{ 725, new PARAMETER_DATA( 725, 18213   , "Label Change Mode :"                          , 1   , 4, 7          , 1 )    }
                ,{ 726, new PARAMETER_DATA( 726, 18214   , "QR Barcode ADD TOTAL :"                       , 1   , 4, 3          , 1 )    }
                ,{ 729, new PARAMETER_DATA( 729, 18217   , "Replace Tare with MemberPrice:"               , 1   , 4, 7          , 1 )    }
                ,{ 730, new PARAMETER_DATA( 730, 37904   , "Ethernet(TCP/IP) :"                           , 1   , 4, 0          , 1 )    }
                ,{ 731, new PARAMETER_DATA( 731, 18225   , "Wireless Bridge"                              , 1   , 4, 1          , 1 )    }
                ,{ 732, new PARAMETER_DATA( 732, 18226   , "Use Small Font for PLU Name:"                 , 1   , 4, 7          , 1 )    }
                ,{ 733, new PARAMETER_DATA( 733, 18227   , "Label-Ticket Key Mode1:"                      , 1   , 1, 0          , 0 )    }
                ,{ 735, new PARAMETER_DATA( 735, 18229   , "Use checking remain WT:(CHN Only)"            , 1   , 4, 4          , 1 )    }
                ,{ 736, new PARAMETER_DATA( 736, 18230   , "Trace code Type:(CHN Only)"                   , 1   , 4, 6          , 2 )    }
                ,{ 741, new PARAMETER_DATA( 741, 18241   , "Use 1000 Separator:"                          , 1   , 4, 0          , 1 )    }
                ,{ 742, new PARAMETER_DATA( 742, 18242   , "Input Key Time Offset(ms)"                    , 1   , 1, 0          , 0 )    }
                ,{ 743, new PARAMETER_DATA( 743, 18243   , "Long Key Time Offset(sec)"                    , 1   , 1, 0          , 0 )    }
                ,{ 744, new PARAMETER_DATA( 744, 18244   , "Speedkey number shown"                       , 1   , 1, 0          , 0 )    }
                ,{ 745, new PARAMETER_DATA( 745, 18245   , "Speedkey items shown"                        , 1   , 1, 0          , 0 )    }
                ,{ 746, new PARAMETER_DATA( 746, 18246   , "Use Auto Zero Setting"                        , 1   , 4, 0          , 1 )    }
                ,{ 747, new PARAMETER_DATA( 747, 18247   , "Self key type:[1]7x4[2]8x5[3]9x6"            , 1   , 1, 0          , 0 )    }
                ,{ 748, new PARAMETER_DATA( 748, 18248   , "Start category page:"                         , 1   , 1, 0          , 0 )    }
                ,{ 749, new PARAMETER_DATA( 749, 18899   , "Department %d not exist. Make department %d first", 1 , 4, 4, 1)}		
                ,{ 750, new PARAMETER_DATA( 750, 37638   , "Out Of Paper Thresh.(Label):"                 , 1   , 1, 0          , 0   ) }			
                ,{ 751, new PARAMETER_DATA( 751, 14634   , "Send key value:"                              , 1   , 4, 4          , 1 )    }
                ,{ 752, new PARAMETER_DATA( 752, 18250   , "Don't display images on the operator's screen.", 1 , 4, 5          , 1
                ) }
                ,{ 753, new PARAMETER_DATA( 753, 18251   , "Touch sensitivity setting"                   , 1   , 1, 0          , 0 )    }
                ,{ 754, new PARAMETER_DATA( 754, 18252   , "Use oz in Fixed Weight Unit"                  , 1   , 4, 5          , 1 )    }
                ,{ 755, new PARAMETER_DATA( 755, 18253   , "Print to file"                                , 1   , 4, 6          , 1 )    }
                ,{ 771, new PARAMETER_DATA( 771, 18289   , "Enable Clerk"                   , 2   , 4, 0          , 1 )    }
                ,{ 772, new PARAMETER_DATA( 772, 18290   , "Enable Discount"                , 2   , 4, 1          , 1 )    }
                ,{ 773, new PARAMETER_DATA( 773, 18291   , "Enable TAX Table"               , 2   , 4, 2          , 1 )    }
                ,{ 774, new PARAMETER_DATA( 774, 18292   , "Enable Origin"                  , 2   , 4, 3          , 1 )    }
                ,{ 775, new PARAMETER_DATA( 775, 18293   , "Enable Tare Table"               , 2   , 4, 4          , 1 )    }
                ,{ 776, new PARAMETER_DATA( 776, 18294   , "Enable Nutri-Facts"              , 2   , 4, 5          , 1 )    }
                ,{ 777, new PARAMETER_DATA( 777, 18295   , "Enable Traceability"             , 2   , 4, 6          , 1 )    }
                ,{ 778, new PARAMETER_DATA( 778, 18296   , "Enable Customer"                 , 2   , 4, 7          , 1 )    }
                ,{ 779, new PARAMETER_DATA( 779, 18297   , "Enable Currency"                 , 2   , 4, 8          , 1 )    }
                ,{ 780, new PARAMETER_DATA( 780, 18304   , "Enable Department"               , 2   , 4, 9          , 1 )    }
                ,{ 781, new PARAMETER_DATA( 781, 18305   , "Enable Group"                    , 2   , 4, 10         , 1 )    }
                ,{ 782, new PARAMETER_DATA( 782, 18306   , "Enable KOR Trace"                , 2   , 4, 11         , 1 )    }
                ,{ 796, new PARAMETER_DATA( 796, 18326   , "Use Tare Auto-Zero"              , 1   , 4, 3          , 1 )    }
                ,{ 797, new PARAMETER_DATA( 797, 18327   , "Use Full-Tare"                   , 1   , 4, 0          , 1 )    }
                ,{ 798, new PARAMETER_DATA( 798, 18328   , "Tare Clear Range"                , 1   , 4, 2          , 3 )    }
                ,{ 799, new PARAMETER_DATA( 799, 18329   , "A/D Filter level"                , 1   , 1, 0          , 0 )    }
                ,{ 1071, new PARAMETER_DATA( 1071, 5921  , "Total Price Markdown :"                       , 1   , 4, 0          , 1 )    }
                ,{ 1072, new PARAMETER_DATA( 1072, 5922  , "Unit Price Markdown  :"                       , 1   , 4, 1          , 1 )    }
                ,{ 1073, new PARAMETER_DATA( 1073, 5923  , "Weight Markdown      :"                       , 1   , 4, 2          , 1 )    }
                ,{ 1074, new PARAMETER_DATA( 1074, 5924  , "Quantity Markdown    :"                       , 1   , 4, 3          , 1 )    }
                ,{ 1101, new PARAMETER_DATA( 1101, 12656 , "Print PLU Test Label :"                       , 1   , 4, 0          , 1 )    }
                ,{ 1431, new PARAMETER_DATA( 1431, 9985  , "Wait Time(1s):"                               , 2   , 2, 0          , 0 )    }
                ,{ 1501, new PARAMETER_DATA( 1501, 8209  , "Use global label1(1=Y/0=N):"                  , 1   , 1, 0          , 0 )    }
                ,{ 1502, new PARAMETER_DATA( 1502, 8210  , "PLU Label No.    : "                          , 2   , 2, 0          , 0 )    }
                ,{ 1503, new PARAMETER_DATA( 1503, 8211  , "Misc. Label No.  :"                           , 2   , 2, 0          , 0 )    }
                ,{ 1504, new PARAMETER_DATA( 1504, 8212  , "Total Label No.  :"                           , 2   , 2, 0          , 0 )    }
                ,{ 1505, new PARAMETER_DATA( 1505, 8214  , "Reverse Total Label :"                        , 1   , 4, 2          , 1 )    }
                ,{ 1506, new PARAMETER_DATA( 1506, 8215  , "Reverse Item Label  :"                        , 1   , 4, 3          , 1 )    }
                ,{ 1507, new PARAMETER_DATA( 1507, 8217  , "Label2 #:"                                    , 1   , 1, 0          , 0 )    }
                ,{ 1508, new PARAMETER_DATA( 1508, 13601 , "Use global barcode1(1=Y/0=N):"                , 1   , 1, 0          , 0 )    }
                ,{ 1509, new PARAMETER_DATA( 1509, 13602 , "PLU weight barcode No.  :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1510, new PARAMETER_DATA( 1510, 13603 , "PLU count barcode No.   :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1511, new PARAMETER_DATA( 1511, 13604 , "PLU pcs barcode No.     :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1512, new PARAMETER_DATA( 1512, 13605 , "PLU fixed barcode No.   :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1513, new PARAMETER_DATA( 1513, 13606 , "Misc.weight barcode No. :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1514, new PARAMETER_DATA( 1514, 13607 , "Misc.count barcode No.  :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1515, new PARAMETER_DATA( 1515, 13608 , "Misc.pcs barcode No.    :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1516, new PARAMETER_DATA( 1516, 13609 , "Add up TTL  barcode No. :"                    , 1   , 1, 0          , 0 )    }
                ,{ 1517, new PARAMETER_DATA( 1517, 13610 , "Add up TTL  barcode2 No.:"                    , 1   , 1, 0          , 0 )    }
                ,{ 1518, new PARAMETER_DATA( 1518, 13612 , "PLU barcode2 No:"                             , 1   , 1, 0          , 0 )    }
                ,{ 1519, new PARAMETER_DATA( 1519, 8257  , "Set Global Tax :"                             , 1   , 1, 0          , 0 )    }
                ,{ 1520, new PARAMETER_DATA( 1520, 8258  , "Select Tax No. :"                             , 1   , 1, 0          , 0 )    }
                ,{ 1521, new PARAMETER_DATA( 1521, 8259  , "Misc Tax No. :"                               , 1   , 1, 0          , 0 )    }
                ,{ 1531, new PARAMETER_DATA( 1531, 8250  , "Discount priority:"                           , 1   , 1, 0          , 0 )    }
                ,{ 1701, new PARAMETER_DATA( 1701, 6720  , "Department Name     (Y/N) :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1702, new PARAMETER_DATA( 1702, 6721  , "Department Number   (Y/N) :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1703, new PARAMETER_DATA( 1703, 6722  , "Group Number        (Y/N) :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1704, new PARAMETER_DATA( 1704, 6723  , "PLU Number          (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1705, new PARAMETER_DATA( 1705, 6724  , "PLU Name1           (Y/N) :"                  , 1   , 4, 5          , 1 )    }
                ,{ 1706, new PARAMETER_DATA( 1706, 6725  , "PLU Name2           (Y/N) :"                  , 1   , 4, 6          , 1 )    }
                ,{ 1707, new PARAMETER_DATA( 1707, 6726  , "PLU Name3           (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1708, new PARAMETER_DATA( 1708, 6727  , "Item Code           (Y/N) :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1709, new PARAMETER_DATA( 1709, 6728  , "Unit Weight         (Y/N) :"                  , 1   , 4, 5          , 1 )    }
                ,{ 1710, new PARAMETER_DATA( 1710, 6729  , "Tax Rate            (Y/N) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1711, new PARAMETER_DATA( 1711, 6730  , "Tax Price           (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1712, new PARAMETER_DATA( 1712, 6731  , "Tare Weight         (Y/N) :"                  , 1   , 4, 5          , 1 )    }
                ,{ 1713, new PARAMETER_DATA( 1713, 6732  , "Pieces              (Y/N) :"                  , 1   , 4, 6          , 1 )    }
                ,{ 1714, new PARAMETER_DATA( 1714, 6733  , "Unit Symbol         (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1715, new PARAMETER_DATA( 1715, 6734  , "Sell By Date        (Y/N) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1716, new PARAMETER_DATA( 1716, 6735  , "Sell By Time        (Y/N) :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1717, new PARAMETER_DATA( 1717, 6736  , "Packed On Date      (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1718, new PARAMETER_DATA( 1718, 6737  , "Packed On Time      (Y/N) :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1719, new PARAMETER_DATA( 1719, 6738  , "Produced Date       (Y/N) :"                  , 1   , 4, 4          , 1 )    }
                ,{ 1720, new PARAMETER_DATA( 1720, 6739  , "Cook By Date        (Y/N) :"                  , 1   , 4, 6          , 1 )    }
                ,{ 1721, new PARAMETER_DATA( 1721, 6740  , "Bonus Point         (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1722, new PARAMETER_DATA( 1722, 6741  , "Origin              (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1723, new PARAMETER_DATA( 1723, 6742  , "Ingredient          (Y/N) :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1724, new PARAMETER_DATA( 1724, 6743  , "Sale Message        (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1725, new PARAMETER_DATA( 1725, 6744  , "Refer. Net Weight   (Y/N) :"                  , 1   , 4, 4          , 1 )    }
                ,{ 1726, new PARAMETER_DATA( 1726, 6745  , "Refer. Gross Weight (Y/N) :"                  , 1   , 4, 4          , 1 )    }
                ,{ 1727, new PARAMETER_DATA( 1727, 6746  , "Percent Tare        (Y/N) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1728, new PARAMETER_DATA( 1728, 6747  , "Percent Tare Limit  (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1729, new PARAMETER_DATA( 1729, 6748  , "Saved Price         (Y/N) :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1730, new PARAMETER_DATA( 1730, 6749  , "Label Serial        (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1731, new PARAMETER_DATA( 1731, 6750  , "Store Name          (Y/N) :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1732, new PARAMETER_DATA( 1732, 6751  , "Clerk Number        (Y/N) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1733, new PARAMETER_DATA( 1733, 6752  , "Clerk Name          (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1734, new PARAMETER_DATA( 1734, 6753  , "Customer Name       (Y/N) :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1735, new PARAMETER_DATA( 1735, 6754  , "Customer Number     (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1736, new PARAMETER_DATA( 1736, 6755  , "Scale Number        (Y/N) :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1737, new PARAMETER_DATA( 1737, 6756  , "Day of Week         (Y/N) :"                  , 1   , 4, 5          , 1 )    }
                ,{ 1738, new PARAMETER_DATA( 1738, 6757  , "Currency Rate       (Y/N) :"                  , 1   , 4, 7          , 1 )    }
                ,{ 1739, new PARAMETER_DATA( 1739, 6758  , "Second Total Price  (Y/N) :"                  , 1   , 4, 6          , 1 )    }
                ,{ 1740, new PARAMETER_DATA( 1740, 6759  , "Second Unit Price   (Y/N) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1741, new PARAMETER_DATA( 1741, 6760  , "Traceability        (Y/N) :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1742, new PARAMETER_DATA( 1742, 6761  , "Nutrition Fact      (Y/N) :"                  , 1   , 4, 4          , 1 )    }
                ,{ 1743, new PARAMETER_DATA( 1743, 6762  , "Label Caption       (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1744, new PARAMETER_DATA( 1744, 6763  , "Total Tax Price     (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1745, new PARAMETER_DATA( 1745, 6764  , "Second Add Total    (Y/N) :"                  , 1   , 4, 4          , 1 )    }
                ,{ 1746, new PARAMETER_DATA( 1746, 6765  , "Barcodes            (Y/N) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1747, new PARAMETER_DATA( 1747, 6766  , "Image               (Y/N) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1752, new PARAMETER_DATA( 1752, 37713 , "Print Mode (0-2) :"                           , 1   , 1, 0          , 0 )    }
                ,{ 1753, new PARAMETER_DATA( 1753, 37697 , "Label Width : "                               , 2   , 2, 0          , 0 )    }
                ,{ 1754, new PARAMETER_DATA( 1754, 37698 , "Label Height:"                                , 2   , 2, 0          , 0 )    }
                ,{ 1755, new PARAMETER_DATA( 1755, 37699 , "Label Gap Length: "                           , 2   , 2, 0          , 0 )    }
                ,{ 1756, new PARAMETER_DATA( 1756, 37697 , "Ticket Width : "                              , 2   , 2, 0          , 0 )    }
                ,{ 1757, new PARAMETER_DATA( 1757, 37698 , "Ticket Height:"                               , 2   , 2, 0          , 0 )    }
                ,{ 1758, new PARAMETER_DATA( 1758, 37700 , "Ticket End Margin: "                          , 2   , 2, 0          , 0 )    }
                ,{ 1759, new PARAMETER_DATA( 1759, 37697 , "Continuous Label Width : "                    , 2   , 2, 0          , 0 )    }
                ,{ 1760, new PARAMETER_DATA( 1760, 37698 , "Continuous Label Height:"                     , 2   , 2, 0          , 0 )    }
                ,{ 1761, new PARAMETER_DATA( 1761, 37700 , "Continuous Label End Margin: "                , 2   , 2, 0          , 0 )    }
                ,{ 1762, new PARAMETER_DATA( 1762, 38657 , "Gap :"                                        , 1   , 1, 0          , 0 )    }
                ,{ 1763, new PARAMETER_DATA( 1763, 38658 , "Peel:"                                        , 1   , 1, 0          , 0 )    }
                ,{ 1764, new PARAMETER_DATA( 1764, 37729 , "Label Active peel-off           :"            , 1   , 4, 0          , 1 )    }
                ,{ 1765, new PARAMETER_DATA( 1765, 37730 , "Label Active rewind motor       :"            , 1   , 4, 1          , 1 )    }
                ,{ 1766, new PARAMETER_DATA( 1766, 37731 , "Label Label Paper(0:NoGap, 1:Gap):"           , 1   , 4, 2          , 1 )    }
                ,{ 1767, new PARAMETER_DATA( 1767, 37729 , "Ticket Active peel-off           :"           , 1   , 4, 0          , 1 )    }
                ,{ 1768, new PARAMETER_DATA( 1768, 37730 , "Ticket Active rewind motor       :"           , 1   , 4, 1          , 1 )    }
                ,{ 1769, new PARAMETER_DATA( 1769, 37731 , "Ticket Label Paper(0:NoGap, 1:Gap):"          , 1   , 4, 2          , 1 )    }
                ,{ 1770, new PARAMETER_DATA( 1770, 37729 , "Continuous LabelActive peel-off           :"  , 1   , 4, 0          , 1 )    }
                ,{ 1771, new PARAMETER_DATA( 1771, 37730 , "Continuous LabelActive rewind motor       :"  , 1   , 4, 1          , 1 )    }
                ,{ 1772, new PARAMETER_DATA( 1772, 37731 , "Continuous LabelLabel Paper(0:NoGap, 1:Gap):" , 1   , 4, 2          , 1 )    }
                ,{ 1773, new PARAMETER_DATA( 1773, 37732 , "Active Headup sensor      :"                  , 1   , 1, 0          , 0 )    }
                ,{ 1774, new PARAMETER_DATA( 1774, 38673 , "Printer Intensity (0-20) :"                   , 2   , 2, 0          , 0 )    }
                ,{ 1775, new PARAMETER_DATA( 1775, 38705 , "Feed Adjustment"                              , 2   , 2, 0          , 0 )    }
                ,{ 1776, new PARAMETER_DATA( 1776, 38769 , "Pre-print Mode   (Y/N)  :  "                  , 1   , 1, 0          , 0 )    }
                ,{ 1777, new PARAMETER_DATA( 1777, 38770 , "Pre-print Length (0-10) : "                   , 1   , 1, 0          , 0 )    }
                ,{ 1778, new PARAMETER_DATA( 1778, 14145 , "Label Serial No. :"                           , 32  , 3, 0          , 0 )    }
                ,{ 1779, new PARAMETER_DATA( 1779, 14146 , "Ticket Serial No.:"                           , 32  , 3, 0          , 0 )    }
                ,{ 1780, new PARAMETER_DATA( 1780, 14531 , "Prt. Total Label     :"                       , 1   , 4, 3          , 1 )    }
                ,{ 1781, new PARAMETER_DATA( 1781, 14532 , "Prt. Item Label      :"                       , 1   , 4, 0          , 1 )    }
                ,{ 1782, new PARAMETER_DATA( 1782, 14529 , "Prt. List            :"                       , 1   , 4, 2          , 1 )    }
                ,{ 1783, new PARAMETER_DATA( 1783, 14530 , "Prt. Total Barcode   :"                       , 1   , 4, 3          , 1 )    }
                ,{ 1784, new PARAMETER_DATA( 1784, 14531 , "Prt. Total Label     :"                       , 1   , 4, 4          , 1 )    }
                ,{ 1785, new PARAMETER_DATA( 1785, 14533 , "Prt. Duplicate Ticket:"                       , 1   , 4, 3          , 1 )    }
                ,{ 1786, new PARAMETER_DATA( 1786, 14534 , "Prt. List(D.Ticket)  :"                       , 1   , 4, 4          , 1 )    }
                ,{ 1787, new PARAMETER_DATA( 1787, 14513 , "Prt. Store Name      :"                       , 1   , 4, 1          , 1 )    }
                ,{ 1788, new PARAMETER_DATA( 1788, 14514 , "Prt. Clerk Name      :"                       , 1   , 4, 0          , 1 )    }
                ,{ 1789, new PARAMETER_DATA( 1789, 14515 , "Prt. Item Barcode    :"                       , 1   , 4, 5          , 1 )    }
                ,{ 1790, new PARAMETER_DATA( 1790, 14516 , "Prt. Tax Information :"                       , 1   , 4, 1          , 1 )    }
                ,{ 1791, new PARAMETER_DATA( 1791, 14517 , "Prt. Traceability    :"                       , 1   , 4, 2          , 1 )    }
                ,{ 1792, new PARAMETER_DATA( 1792, 14518 , "Ticket Head Form No. :"                       , 2   , 2, 0          , 0 )    }
                ,{ 1793, new PARAMETER_DATA( 1793, 14519 , "Ticket Tail Form No. :"                       , 2   , 2, 0          , 0 )    }
                ,{ 1794, new PARAMETER_DATA( 1794, 14561 , "PLU Name         :"                           , 1   , 4, 1          , 2 )    }
                ,{ 1795, new PARAMETER_DATA( 1795, 14562 , "Transaction Data :"                           , 1   , 4, 3          , 2 )    }
                ,{ 1796, new PARAMETER_DATA( 1796, 14563 , "Total Value      :"                           , 1   , 4, 5          , 2 )    }
                ,{ 1797, new PARAMETER_DATA( 1797, 14564 , "Ticket Serial No :"                           , 1   , 4, 7          , 2 )    }
                ,{ 1798, new PARAMETER_DATA( 1798, 38707 , "Reverse Feed Adjustment"                      , 2   , 2, 0          , 0 )    }
                ,{ 1802, new PARAMETER_DATA( 1802, 8401  , "Select clerk sale mode :"                     , 1   , 1, 0          , 0 )    }
                ,{ 1803, new PARAMETER_DATA( 1803, 8402  , "Select oper mode :"                           , 1   , 1, 0          , 0 )    }
                ,{ 1804, new PARAMETER_DATA( 1804, 5146  , "Store No.:"                                   , 2   , 2, 0          , 0 )    }
                ,{ 1805, new PARAMETER_DATA( 1805, 14403 , "Month Format (1=DEC, 0=12) :"                 , 1   , 4, 6          , 1 )    }
                ,{ 1806, new PARAMETER_DATA( 1806, 14404 , "Year  Format (0=2001, 1=01):"                 , 1   , 4, 7          , 1 )    }
                ,{ 1807, new PARAMETER_DATA( 1807, 14405 , "Time  Format (0=24, 1=12)  :"                 , 1   , 4, 2          , 3 )    }
                ,{ 1808, new PARAMETER_DATA( 1808, 14406 , "Date Separator :"                             , 1   , 1, 0          , 0 )    }
                ,{ 1809, new PARAMETER_DATA( 1809, 14407 , "Time Separator :"                             , 1   , 1, 0          , 0 )    }
                ,{ 1810, new PARAMETER_DATA( 1810, 8625  , "Display discount info.    :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1811, new PARAMETER_DATA( 1811, 8626  , "Show clerk nickname       :"                  , 1   , 4, 3          , 1 )    }
                ,{ 1812, new PARAMETER_DATA( 1812, 8627  , "PLU Name Align            :"                  , 1   , 1, 0          , 0 )    }
                ,{ 1813, new PARAMETER_DATA( 1813, 8628  , "Enable scroll msg with PLU:"                  , 1   , 4, 2          , 1 )    }
                ,{ 1814, new PARAMETER_DATA( 1814, 14449 , "Label prt w.o rewind(X key) :"                , 1   , 4, 1          , 1 )    }
                ,{ 1815, new PARAMETER_DATA( 1815, 14450 , "Confirm prt report on label:"                 , 1   , 4, 3          , 2 )    }
                ,{ 1816, new PARAMETER_DATA( 1816, 14451 , "Print origin for comm. line:"                 , 1   , 4, 5          , 2 )    }
                ,{ 1817, new PARAMETER_DATA( 1817, 14452 , "Print symbol in qty area:"                    , 1   , 4, 0          , 1 )    }
                ,{ 1818, new PARAMETER_DATA( 1818, 14453 , "Print pieces in U.Price area :"               , 1   , 4, 1          , 1 )    }
                ,{ 1819, new PARAMETER_DATA( 1819, 14454 , "Print all report within range:"               , 1   , 4, 0          , 1 )    }
                ,{ 1820, new PARAMETER_DATA( 1820, 14455 , "Swedish Auto Barcode:"                        , 1   , 4, 7          , 2 )    }
                ,{ 1821, new PARAMETER_DATA( 1821, 14456 , "Print Prepack Type:"                          , 1   , 4, 2          , 2 )    }
                ,{ 1822, new PARAMETER_DATA( 1822, 14457 , "Print Item when return"                       , 1   , 4, 5          , 1 )    }
                ,{ 1823, new PARAMETER_DATA( 1823, 14458 , "Print Label when Label #0:"                   , 1   , 4, 7          , 1 )    }
                ,{ 1824, new PARAMETER_DATA( 1824, 14481 , "Save unit price change :"                     , 1   , 4, 0          , 1 )    }
                ,{ 1825, new PARAMETER_DATA( 1825, 14482 , "Save type change       :"                     , 1   , 4, 1          , 1 )    }
                ,{ 1826, new PARAMETER_DATA( 1826, 14483 , "Start save mode(start up) :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1827, new PARAMETER_DATA( 1827, 14484 , "PLU clr Aft sale(WT.OnTray):"                 , 1   , 4, 5          , 1 )    }
                ,{ 1828, new PARAMETER_DATA( 1828, 14485 , "Print count w.o misc. key:"                   , 1   , 4, 6          , 1 )    }
                ,{ 1829, new PARAMETER_DATA( 1829, 14486 , "Print weight w.o misc. key :"                 , 1   , 4, 7          , 1 )    }
                ,{ 1830, new PARAMETER_DATA( 1830, 14487 , "T.Price = Price+Tax       :"                  , 1   , 4, 1          , 1 )    }
                ,{ 1831, new PARAMETER_DATA( 1831, 14488 , "Shift key instead return key:"                , 1   , 4, 2          , 1 )    }
                ,{ 1832, new PARAMETER_DATA( 1832, 14489 , "Use double speed key"                         , 1   , 4, 6          , 2 )    }
                ,{ 1833, new PARAMETER_DATA( 1833, 14480 , "Double key delay time :"                      , 1   , 4, 3          , 4 )    }
                ,{ 1834, new PARAMETER_DATA( 1834, 14494 , "Use double DATE/TIME key :"                   , 1   , 4, 3          , 1 )    }
                ,{ 1835, new PARAMETER_DATA( 1835, 14490 , "Multi-print on discount sale"                 , 1   , 4, 0          , 1 )    }
                ,{ 1836, new PARAMETER_DATA( 1836, 14491 , "Start auto mode(start up) :"                  , 1   , 4, 2          , 1 )    }
                ,{ 1837, new PARAMETER_DATA( 1837, 14492 , "Enable Quick PLU :"                           , 1   , 4, 3          , 1 )    }
                ,{ 1838, new PARAMETER_DATA( 1838, 14497 , "Logoff after transaction  :"                  , 1   , 4, 0          , 1 )    }
                ,{ 1839, new PARAMETER_DATA( 1839, 14498 , "Clerk log out time(0.1s):"                    , 2   , 2, 0          , 0 )    }
                ,{ 1840, new PARAMETER_DATA( 1840, 16160 , "Select Sale Mode:"                            , 1   , 1, 0          , 0 )    }
                ,{ 1842, new PARAMETER_DATA( 1842, 14461 , "SelfSaleMode(0:Speed 1:Num 2:both)"           , 1   , 1, 0          , 0 )    }
                ,{ 1845, new PARAMETER_DATA( 1845, 8628  , "Enable scroll msg with PLU:"                  , 1   , 4, 2          , 1 )    }
                ,{ 1848, new PARAMETER_DATA( 1848, 14459 , "Print Total label continuously:"              , 1   , 4, 5          , 1 )    }
                ,{ 1856, new PARAMETER_DATA( 1856, 14501 , "Menu key lock : "                             , 1   , 4, 2          , 1 )    }
                ,{ 1901, new PARAMETER_DATA( 1901, 14625 , "Time sync from Server"                        , 1   , 4, 0          , 1 )    }
                ,{ 1902, new PARAMETER_DATA( 1902, 14626 , "Delete PLU Sync from Server"                  , 1   , 4, 1          , 1 )    }
                ,{ 1903, new PARAMETER_DATA( 1903, 14627 , "Discount Sync from Server"                    , 1   , 4, 2          , 1 )    }
                ,{ 1904, new PARAMETER_DATA( 1904, 14628 , "Buzzer On Network Err"                        , 1   , 4, 3          , 1 )    }
                ,{ 1905, new PARAMETER_DATA( 1905, 14629 , "Allow Sale in Cont. Trans."                   , 1   , 4, 4          , 1 )    }
                ,{ 1906, new PARAMETER_DATA( 1906, 14630 , "Send changed PLU:"                            , 1   , 4, 5          , 1 )    }
                ,{ 1907, new PARAMETER_DATA( 1907, 14631 , "PLU Remote Call"                              , 1   , 4, 6          , 1 )    }
                ,{ 1908, new PARAMETER_DATA( 1908, 14632 , "Send Mode:"                                   , 1   , 1, 0          , 0 )    }
                ,{ 1910, new PARAMETER_DATA( 1910, 6689  , "Scale IP     :"                               , 4   , 1, 0          , 1 )    }
                ,{ 1911, new PARAMETER_DATA( 1911, 6690  , "Gateway      :"                               , 4   , 1, 0          , 1 )    }
                ,{ 1912, new PARAMETER_DATA( 1912, 6691  , "Subnet Mask  :"                               , 4   , 1, 0          , 1 )    }
                ,{ 1913, new PARAMETER_DATA( 1913, 6692  , "TCP  Port"                                    , 2   , 1, 0          , 1 )    }
                ,{ 1914, new PARAMETER_DATA( 1914, 6694  , "Remote IP"                                    , 4   , 1, 0          , 1 )    }
                ,{ 1915, new PARAMETER_DATA( 1915, 6692  , "Remote TCP  Port"                             , 2   , 1, 0          , 1 )    }
                ,{ 1916, new PARAMETER_DATA( 1916, 6694  , "Remote IP2"                                   , 4   , 1, 0          , 1 )    }
                ,{ 1917, new PARAMETER_DATA( 1917, 6692  , "Remote TCP  Port2"                            , 2   , 1, 0          , 1 )    }
                ,{ 1918, new PARAMETER_DATA( 1918, 6001  , "1. Label Quantity"                            , 4   , 1, 0          , 0 )    }
                ,{ 1919, new PARAMETER_DATA( 1919, 6002  , "2. Printed Length"                            , 4   , 1, 0          , 0 )    }
                ,{ 1920, new PARAMETER_DATA( 1920, 6698  , "DNS1 IP"                                      , 4   , 5, 0          , 0 )    }
                ,{ 1921, new PARAMETER_DATA( 1921, 6699  , "DNS2 IP"                                      , 4   , 5, 0          , 0 )    }
                ,{ 1922, new PARAMETER_DATA( 1922, 14633 , "Use Remote Control:"                          , 1   , 4, 0          , 1 )    }
                #endregion DICTIONARY PARAMTER LIST
            };

            /// <summary>
            /// Second table with the same PARAMETER_DATA shape, separate from dicParameterList:
            /// none of its keys appear there. Every key here is also a key of dicID2MenuCode. For
            /// example, 1482 gives "M1480", 1870 gives "M1855", 1858 gives "M1873" and 1927 gives
            /// "M1970". Entries 1924–1929 carry fourth arguments of 100 or 90, and their sixth
            /// argument is 1 even though the fifth is 3. The source order is not ascending (1883
            /// comes before 1881, and 1855 and 1858 come last). Dictionary enumeration order is not
            /// specified, so any code that needs ordered output must sort the keys itself.
            /// </summary>
            public static Dictionary<UInt16, PARAMETER_DATA> dicMenuList = new Dictionary<UInt16, PARAMETER_DATA>()
            {
                #region DICTIONARY_PARAMETER_LIST

                 { 1481, new PARAMETER_DATA(  1481  ,   5248  , "Enable Category 1"              , 1, 1,     0   ,    1    ) }
                ,{ 1482, new PARAMETER_DATA(  1482  ,   5249  , "Category Name 1"                , 30, 3,     0   ,    0    ) }
                ,{ 1483, new PARAMETER_DATA(  1483  ,   5250  , "Enable Category 2"              , 1, 1,     0   ,    1    ) }
                ,{ 1484, new PARAMETER_DATA(  1484  ,   5251  , "Category Name 2"                , 30, 3,     0   ,    0    ) }
                ,{ 1485, new PARAMETER_DATA(  1485  ,   5252  , "Enable Category 3"              , 1, 1,     0   ,    1    ) }
                ,{ 1486, new PARAMETER_DATA(  1486  ,   5253  , "Category Name 3"                , 30, 3,     0   ,    0    ) }
                ,{ 1487, new PARAMETER_DATA(  1487  ,   5254  , "Enable Category 4"              , 1, 1,     0   ,    1    ) }
                ,{ 1488, new PARAMETER_DATA(  1488  ,   5255  , "Category Name 4"                , 30, 3,     0   ,    0    ) }
                ,{ 1861, new PARAMETER_DATA(  1861  ,   7505  , "Use item change key"            , 1, 4,     1   ,    1    ) }
                ,{ 1862, new PARAMETER_DATA(  1862  ,   7506  , "Use price change key"           , 1, 4,     1   ,    1    ) }
                ,{ 1863, new PARAMETER_DATA(  1863  ,   7507  , "Use dept. change key"           , 1, 4,     1   ,    1    ) }
                ,{ 1864, new PARAMETER_DATA(  1864  ,   7508  , "Use pay key"                    , 1, 4,     1   ,    1    ) }
                ,{ 1865, new PARAMETER_DATA(  1865  ,   7509  , "Use date change key"            , 1, 4,     1   ,    1    ) }
                ,{ 1866, new PARAMETER_DATA(  1866  ,   7510  , "Use type change key"            , 1, 4,     1   ,    1    ) }
                ,{ 1867, new PARAMETER_DATA(  1867  ,   7511  , "Use selection PLU item"         , 1, 4,     1   ,    1    ) }
                ,{ 1868, new PARAMETER_DATA(  1868  ,   7512  , "Use input weight key"           , 1, 4,     1   ,    1    ) }
                ,{ 1869, new PARAMETER_DATA(  1869  ,   7513  , "Use edit discount key"          , 1, 4,     1   ,    1    ) }
                ,{ 1870, new PARAMETER_DATA(  1870  ,   7514  , "Allow clerk sale"               , 1, 4,     1   ,    1    ) }
                ,{ 1871, new PARAMETER_DATA(  1871  ,   7515  , "Allow void"                     , 1, 4,     1   ,    1    ) }
                ,{ 1872, new PARAMETER_DATA(  1872  ,   7516  , "Allow add up"                   , 1, 4,     1   ,    1    ) }
                ,{ 1873, new PARAMETER_DATA(  1873  ,   7517  , "Allow return"                   , 1, 4,     1   ,    1    ) }
                ,{ 1874, new PARAMETER_DATA(  1874  ,   7518  , "Allow override"                 , 1, 4,     1   ,    1    ) }
                ,{ 1875, new PARAMETER_DATA(  1875  ,   7519  , "Allow cashdraw open"            , 1, 4,     1   ,    1    ) }
                ,{ 1876, new PARAMETER_DATA(  1876  ,   7520  , "Allow menu"                     , 1, 4,     1   ,    1    ) }
                ,{ 1877, new PARAMETER_DATA(  1877  ,   7521  , "Allow menu for edit PLU"        , 1, 4,     1   ,    1    ) }
                ,{ 1878, new PARAMETER_DATA(  1878  ,   7522  , "Allow price change"             , 1, 4,     1   ,    1    ) }
                ,{ 1879, new PARAMETER_DATA(  1879  ,   7523  , "Allow global set"               , 1, 4,     1   ,    1    ) }
                ,{ 1880, new PARAMETER_DATA(  1880  ,   7524  , "Allow X report"                 , 1, 4,     1   ,    1    ) }
                ,{ 1883, new PARAMETER_DATA(  1883  ,   7527  , "Allow editing shorcut"        , 1, 4,     1   ,    1    ) }
                ,{ 1881, new PARAMETER_DATA(  1881  ,   7525  , "Allow Z report"                 , 1, 4,     1   ,    1    ) }
                ,{ 1882, new PARAMETER_DATA(  1882  ,   7526  , "Allow store data edit"          , 1, 4,     1   ,    1    ) }
                ,{ 1884, new PARAMETER_DATA(  1884  ,   7528  , "Allow tax edit"                 , 1, 4,     1   ,    1    ) }
                ,{ 1885, new PARAMETER_DATA(  1885  ,   7529  , "Allow misc PLU key"             , 1, 4,     1   ,    1    ) }
                ,{ 1886, new PARAMETER_DATA(  1886  ,   7532  , "Allow scale config"             , 1, 4,     1   ,    1    ) }
                ,{ 1887, new PARAMETER_DATA(  1887  ,   7534  , "Allow edit data table 1"        , 1, 4,     1   ,    1    ) }
                ,{ 1888, new PARAMETER_DATA(  1888  ,   7535  , "Allow edit data table 2"        , 1, 4,     1   ,    1    ) }
                ,{ 1889, new PARAMETER_DATA(  1889  ,   7536  , "Allow printer setting"          , 1, 4,     1   ,    1    ) }
                ,{ 1890, new PARAMETER_DATA(  1890  ,   7537  , "Allow change oper mode"         , 1, 4,     1   ,    1    ) }
                ,{ 1891, new PARAMETER_DATA(  1891  ,   7538  , "Allow change user param"        , 1, 4,     1   ,    1    ) }
                ,{ 1892, new PARAMETER_DATA(  1892  ,   7539  , "Allow set communication"        , 1, 4,     1   ,    1    ) }
                ,{ 1893, new PARAMETER_DATA(  1893  ,   7540  , "Use save key"                   , 1, 4,     1   ,    1    ) }
                ,{ 1894, new PARAMETER_DATA(  1894  ,   7541  , "Allow reopen sale"              , 1, 4,     1   ,    1    ) }
                ,{ 1855, new PARAMETER_DATA(  1855  ,  14500  , "Show plu number on key"         , 1, 4,     3   ,    1    ) }
                ,{ 1858, new PARAMETER_DATA(  1858  ,  18845  , "Show Number key on sale"        , 1, 4,     7   ,    1    ) }

                ,{ 1924, new PARAMETER_DATA(  1924  ,  14701  , "Mail From."                     , 100, 3,     1   ,    1    ) }
                ,{ 1925, new PARAMETER_DATA(  1925  ,  14702  , "Mail Server(SMTP)"              , 100, 3,     1   ,    1    ) }
                ,{ 1926, new PARAMETER_DATA(  1926  ,  14703  , "Mail To."                       , 100, 3,     1   ,    1    ) }
                ,{ 1927, new PARAMETER_DATA(  1927  ,  14704  , "ID"                             , 100, 3,     1   ,    1    ) }
                ,{ 1928, new PARAMETER_DATA(  1928  ,  14705  , "Password"                       , 100, 3,     1   ,    1    ) }
                ,{ 1929, new PARAMETER_DATA(  1929  ,  14707  , "Port"                           , 90, 3,     1   ,    1    ) }
                ,{ 1930, new PARAMETER_DATA(  1930  ,  14708  , "SSL"                            , 1, 1,     1   ,    1    ) }
                #endregion
            };
            
            /// <summary>
            /// Entries for the IDs reached through dicPLUFieldMappingInfo, each with zeros for its
            /// last four arguments. The second argument runs from 65000 upward in source order:
            /// 1102 has 65000, 1103 has 65001, and 1170 ends at 65043. Only some mapped IDs are
            /// present. Field 39 maps to 1105, and 1105, 1107, 1122 and 1128 have no entry here.
            /// After translating a field number, a lookup in this table can therefore miss, and
            /// TryGetValue or ContainsKey avoids the KeyNotFoundException that the indexer would
            /// throw. Every key here maps to "M1144" in dicID2MenuCode.
            /// </summary>
            public static Dictionary<UInt16, PARAMETER_DATA> dicMenuListRU = new Dictionary<ushort, PARAMETER_DATA>()
            {
                #region DICTIONARY MENU LIST RU
                { 1102, new PARAMETER_DATA(1102, 65000    , "Department No."            , 0, 0,  0,   0)  }
                ,{ 1103, new PARAMETER_DATA(1103, 65001   , "PLU No."              		, 0, 0,  0,   0)  }
                ,{ 1104, new PARAMETER_DATA(1104, 65002   , "PLU Type"             		, 0, 0,  0,   0)  }
                ,{ 1106, new PARAMETER_DATA(1106, 65003   , "Name"                 		, 0, 0,  0,   0)  }
                ,{ 1108, new PARAMETER_DATA(1108, 65004   , "Name2"                		, 0, 0,  0,   0)  }
                ,{ 1110, new PARAMETER_DATA(1110, 65005   , "Name3"                		, 0, 0,  0,   0)  }
                ,{ 1121, new PARAMETER_DATA(1121, 65006   , "Group No."            		, 0, 0,  0,   0)  }
                ,{ 1123, new PARAMETER_DATA(1123, 65007   , "Label No."            		, 0, 0,  0,   0)  }
                ,{ 1124, new PARAMETER_DATA(1124, 65008   , "Aux. Label No."      		, 0, 0,  0,   0)  }
                ,{ 1125, new PARAMETER_DATA(1125, 65009   , "Origin No."          		, 0, 0,  0,   0)  }
                ,{ 1126, new PARAMETER_DATA(1126, 65010   , "Unit Weight"            	, 0, 0,  0,   0)  }
                ,{ 1127, new PARAMETER_DATA(1127, 65011   , "FixedWeight"            	, 0, 0,  0,   0)  }
                ,{ 1129, new PARAMETER_DATA(1129, 65012   , "ItemCode"             		, 0, 0,  0,   0)  }
                ,{ 1130, new PARAMETER_DATA(1130, 65013   , "Pieces"               		, 0, 0,  0,   0)  }
                ,{ 1131, new PARAMETER_DATA(1131, 65014   , "Qty Unit No."       		, 0, 0,  0,   0)  }
                ,{ 1132, new PARAMETER_DATA(1132, 65015   , "Use Fixed Price Type"    , 0, 0,  0,   0)  }
                ,{ 1133, new PARAMETER_DATA(1133, 65016   , "Price"               	, 0, 0,  0,   0)  }
                ,{ 1134, new PARAMETER_DATA(1134, 65017   , "SpecialPrice"         	, 0, 0,  0,   0)  }
                ,{ 1137, new PARAMETER_DATA(1137, 65018   , "Tare"                   	, 0, 0,  0,   0)  }
                ,{ 1138, new PARAMETER_DATA(1138, 65019   , "Tare No."             		, 0, 0,  0,   0)  }
                ,{ 1141, new PARAMETER_DATA(1141, 65020   , "Barcode No."           	, 0, 0,  0,   0)  }
                ,{ 1142, new PARAMETER_DATA(1142, 65021   , "Barcode2 No."        		, 0, 0,  0,   0)  }
                ,{ 1144, new PARAMETER_DATA(1144, 65022   , "ProducedDate"          	, 0, 0,  0,   0)  }
                ,{ 1146, new PARAMETER_DATA(1146, 65023   , "Packed Date"          		, 0, 0,  0,   0)  }
                ,{ 1148, new PARAMETER_DATA(1148, 65024   , "Packed Time"          		, 0, 0,  0,   0)  }
                ,{ 1150, new PARAMETER_DATA(1150, 65025   , "Sell By Date"         		, 0, 0,  0,   0)  }
                ,{ 1152, new PARAMETER_DATA(1152, 65026   , "Sell By Time"           	, 0, 0,  0,   0)  }
                ,{ 1154, new PARAMETER_DATA(1154, 65027   , "Ingredient No."       		, 0, 0,  0,   0)  }
                ,{ 1155, new PARAMETER_DATA(1155, 65028   , "Traceability No."    		, 0, 0,  0,   0)  }
                ,{ 1156, new PARAMETER_DATA(1156, 65029   , "Bonus"               		, 0, 0,  0,   0)  }
                ,{ 1157, new PARAMETER_DATA(1157, 65030   , "NutriFact No."      		, 0, 0,  0,   0)  }
                ,{ 1158, new PARAMETER_DATA(1158, 65031   , "Sales Msg No."        		, 0, 0,  0,   0)  }
                ,{ 1159, new PARAMETER_DATA(1159, 65032   , "Reference PLU Dept"    , 0, 0,  0,   0)  }
                ,{ 1160, new PARAMETER_DATA(1160, 65033   , "Reference PLU No."    	, 0, 0,  0,   0)  }
                ,{ 1161, new PARAMETER_DATA(1161, 65034   , "Coupled PLU Dept"      	, 0, 0,  0,   0)  }
                ,{ 1162, new PARAMETER_DATA(1162, 65035   , "Coupled PLU No."     	, 0, 0,  0,   0)  }
                ,{ 1163, new PARAMETER_DATA(1163, 65036   , "# of LinkPLU"         	, 0, 0,  0,   0)  }
                ,{ 1164, new PARAMETER_DATA(1164, 65037   , "Link PLU1 Dept"        , 0, 0,  0,   0)  }
                ,{ 1165, new PARAMETER_DATA(1165, 65038   , "Link PLU1 No."        	, 0, 0,  0,   0)  }
                ,{ 1166, new PARAMETER_DATA(1166, 65039   , "Link PLU2 Dept"        , 0, 0,  0,   0)  }
                ,{ 1167, new PARAMETER_DATA(1167, 65040   , "Link PLU2 No."        	, 0, 0,  0,   0)  }
                ,{ 1168, new PARAMETER_DATA(1168, 65041   , "Ingredient Text."        , 0, 0,  0,   0)  }
                ,{ 1169, new PARAMETER_DATA(1169, 65042   , "Image file"        	  , 0, 0,  0,   0)  }
                ,{ 1170, new PARAMETER_DATA(1170, 65043   , "Shortcut name"        	  , 0, 0,  0,   0)  }
                #endregion
            };
                        
            /// <summary>
            /// Translates a field number (key) into a setting ID (value), for example field 10 to
            /// 1106 and field 102 to 1170. In the rows shown, no key repeats and no value repeats,
            /// so the table can be inverted without collisions. Keep both unique when adding a row,
            /// or an inverted lookup would lose entries. Every value lies in 1102–1114 or
            /// 1121–1170, and each of them maps to "M1144" in dicID2MenuCode. Field numbers not
            /// listed, such as 7, have no ID, and the indexer throws KeyNotFoundException for them.
            /// </summary>
            public static Dictionary<UInt16, UInt16> dicPLUFieldMappingInfo = new Dictionary<ushort, ushort>()
            {
                {    1   ,   1102    }
               , {    2   ,   1103    }
               , {    4   ,   1104    }
               , {    39  ,   1105    }
               , {    10  ,   1106    }
               , {    40  ,   1107    }
               , {    30  ,   1108    }
               , {    41  ,   1109    }
               , {    31  ,   1110    }
               , {    42  ,   1111    }
               , {    92  ,   1112    }
               , {    43  ,   1113    }
               , {    93  ,   1114    }
               , {    9   ,   1121    }
               , {    49  ,   1122    }
               , {    80  ,   1123    }
               , {    81  ,   1124    }
               , {    55  ,   1125    }
               , {   5   ,   1126    }
               , {    100 ,   1127    }
               , {    3   ,   1128    }
               , {    11  ,   1129    }
               , {    14  ,   1130    }
               , {    15  ,   1131    }
               , {    26  ,   1132    }
               , {    6   ,   1133    }
               , {    91  ,   1134    }
               , {    51  ,   1135    }
               , {    8   ,   1136    }
               , {    13  ,   1137    }
               , {    12  ,   1138    }
               , {    24  ,   1139    }
               , {    23  ,   1140    }
               , {    85  ,   1141    }
               , {    86  ,   1142    }
               , {    36  ,   1143    }
               , {    20  ,   1144    }
               , {    78  ,   1145    }
               , {    18  ,   1146    }
               , {    79  ,   1147    }
               , {    19  ,   1148    }
               , {    76  ,   1149    }
               , {    16  ,   1150    }
               , {    77  ,   1151    }
               , {    17  ,   1152    }
               , {    22  ,   1153    }
               , {    25  ,   1154    }
               , {    35  ,   1155    }
               , {    50  ,   1156    }
               , {    70  ,   1157    }
               , {    90  ,   1158    }
               , {    71  ,   1159    }
               , {    69  ,   1160    }
               , {    64  ,   1161    }
               , {    68  ,   1162    }
               , {    60  ,   1163    }
               , {    61  ,   1164    }
               , {    65  ,   1165    }
               , {    62  ,   1166    }
               , {    66  ,   1167    }
               , { 99  ,   1168    }
               , { 101 ,   1169    }
               , { 102 ,   1170    }
            };
        }
    }
}
