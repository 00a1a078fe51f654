/*
 * Defines message payloads for scale communication. Each payload class implements IData to report
 * a numeric code, a name, a version string and a sub-data value, and the KeyV2 classes also
 * implement ISeq, so their items can be read by sequence number. RecvFrom and ServerRecvFrom are
 * plain property holders for receive settings. RecvSate, RecvResult and SendData are status,
 * result and send envelopes; SendData carries a list of IData items next to raw bytes or a JSON
 * body. Key and KeyHardMap hold a fixed-size keypad layout and per-layout position tables.
 * KeyV2RecvData picks which KeyV2 wrapper to build from CurrentDataType, so CurrentDataType has to
 * be set before each parameterless GetData call.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

#region 힋

namespace Zaldetor.Scale
{
	public partial class Data
	{
	public partial class Structure
	{
		#region 힋텈

		#region 졶

		/// <summary>
		/// Plain settable property bag with no validation; every int property starts at 0 and Name
		/// starts at null until assigned.
		/// </summary>
		public class RecvFrom
		{
			public int Type
			{
				get;
				set;
			}

			public int Port
			{
				get;
				set;
			}

			public int Id
			{
				get;
				set;
			}

			public string Name
			{
				get;
				set;
			}

			public int RecvSize
			{
				get;
				set;
			}

			public int WorkType
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Adds a public ServerPort field next to the inherited Port property, so the two ports are
		/// stored separately; ServerPort stays 0 until assigned.
		/// </summary>
		public class ServerRecvFrom : RecvFrom
		{
            public int ServerPort = 0;
		}

		#endregion

		#endregion

		#region 

		#region RecvState

		/// <summary>
		/// Status payload reported under code 1021; StCode starts at 0 and StText starts at null.
		/// </summary>
		public class RecvSate : IData
		{
			public const int	Code = 1021;
			public const string	Name = "RECEIVESTATE";

			private int m_nSubDataType = 0;

			public int		StCode = 0;
			public string	StText;

			/// <summary>
			/// GetCode and GetName return the class constants, so every instance of this class
			/// reports the same identity whatever its fields hold.
			/// </summary>
			public int GetCode()
			{
				return Code;
			}
			public string GetName()
			{
				return Name;
			}
			public string GetVersion()
			{
				return "1.0";
			}

			/// <summary>
			/// Returns the value from the last SetSubData call, or 0 if SetSubData was never
			/// called.
			/// </summary>
			public int GetSubData()
			{
				return m_nSubDataType;
			}
			public void SetSubData(int nSubData)
			{
				m_nSubDataType = nSubData;
			}
		}

		#endregion

		#region RecvResult

		/// <summary>
		/// Carries only its identity, code 1022, and a sub-data value; it has no payload fields of
		/// its own.
		/// </summary>
		public class RecvResult : IData
		{
			public const int	Code = 1022;
			public const string	Name = "RECEIVERESULT";

			private int m_nSubDataType = 0;

			public int GetCode()
			{
				return Code;
			}
			public string GetName()
			{
				return Name;
			}
			public string GetVersion()
			{
				return "1.0";
			}

			public int GetSubData()
			{
				return m_nSubDataType;
			}
			public void SetSubData(int nSubData)
			{
				m_nSubDataType = nSubData;
			}
		}

		#endregion

		#region SendData

		/// <summary>
		/// Send envelope under code 1030 that bundles queued items in arrData with an optional byte
		/// buffer or JSON body, plus the protocol type and the state values that travel with the
		/// send.
		/// </summary>
		public class SendData : IData
		{
			public const int	Code = 1030;
			public const string	Name = "SENDDATA";

			private int m_nSubDataType = 0;

			public int WorkType { get; set; }
			public int DataType { get; set; }
			/// <summary>
			/// Starts as an empty list, not null, so GetDataType and other readers can use Count
			/// without a null check.
			/// </summary>
			public List<IData> arrData = new List<IData>();
			public bool NextDirectNutriDataForE98 { get; set; }
			public uint DirectNutriPluNo { get; set; }
			public int CurLanguage { get; set; }
			public int CommState { get; set; }
			public byte[] btBuffer = null;
			/// <summary>
			/// JSON body for an 8000 (HTTP) scale, built by LibLordedor.
			/// </summary>
			public string jsonData = null;
			/// <summary>
			/// An enum field, so it holds the enum's zero value until it is assigned.
			/// </summary>
			public PROTOCOL_TYPE ProtocolType;

			public int GetCode()
			{
				return Code;
			}
			public string GetName()
			{
				return Name;
			}
			public string GetVersion()
			{
				return "1.0";
			}
			/// <summary>
			/// Takes the type from the first queued item, not from the DataType property. If
			/// arrData holds a Key first, the result is 3. An empty list gives 0, and items after
			/// the first never change the result.
			/// </summary>
			public int GetDataType()
			{
				if (arrData.Count > 0)
				{
					return arrData[0].GetCode();
				}
				else
				{
					return 0;
				}
			}
			public int GetSubData()
			{
				return m_nSubDataType;
			}
			public void SetSubData(int nSubData)
			{
				m_nSubDataType = nSubData;
			}
		}

		#endregion

		#endregion

		#region PLU

		#region Key

		/// <summary>
		/// Keypad layout payload under code 3, with 20 function pages, 5 PLU categories and 32
		/// clerk slots, sized by the constants below.
		/// </summary>
		public class Key : IData 
		{
			public enum SEND_STEP
			{
				FUNCTION = 1,
				PLU,
				CLERK,
				DESIGN,
				PRODUCT,
			};

			public const int	Code = 3;
			public const string	Name = "KEY";

			/// <summary>
			/// KEY_MAX_IN_PAGE is not used in this class, while KEY_PAGE_COUNT and
			/// KEY_CATEGORY_COUNT size the arrays below.
			/// </summary>
			public const int KEY_MAX_IN_PAGE		= 100;
			public const int KEY_PAGE_COUNT			= 20;
			public const int KEY_CATEGORY_COUNT		= 5;
	
			public const int KEY_SELFMETRIX_7_4		= 1;
			public const int KEY_SELFMETRIX_8_5		= 2;
			public const int KEY_SELFMETRIX_9_6		= 3;
			public const int KEY_SELFMETRIX_6_3		= 5;
			public const int KEY_SELFMETRIX_10_10	= 6;

			private int m_nSubDataType = 0;

			/// <summary>
			/// One flag per send stage; SEND_STEP numbers the same five stages from FUNCTION = 1 up
			/// to PRODUCT = 5.
			/// </summary>
			public bool			m_blSendFunction	= false;
			public bool			m_blSendPlu			= false;
			public bool			m_blSendClerk		= false;
			public bool			m_blSendDesign		= false;
			public bool			m_blSendProduct		= false;

			public int			nCommState			= 0;
			public uint			nNo					= 0;
			public string		strName;
			public int			nSelfMetrixType		= 0;

			/// <summary>
			/// The length 32 is written here directly and is not tied to a constant; the elements
			/// start at 0.
			/// </summary>
			public uint[]					arrClerk		= new uint[32];
			/// <summary>
			/// The array lengths come from the constants, but the elements start as null until the
			/// constructor fills them.
			/// </summary>
			public KeyPLUCategory[]			arrPLUCategory	= new KeyPLUCategory[KEY_CATEGORY_COUNT];
			public KeyFunctionPage[]		arrFunctionPage	= new KeyFunctionPage[KEY_PAGE_COUNT];

			public int GetCode()
			{
				return Code;
			}
			public string GetName()
			{
				return Name;
			}
			public string GetVersion()
			{
				return "1.0";
			}

			public int GetSubData()
			{
				return m_nSubDataType;
			}
			public void SetSubData(int nSubData)
			{
				m_nSubDataType = nSubData;
			}

			/// <summary>
			/// Fills every page and category slot with a new object, so arrFunctionPage[0..19] and
			/// arrPLUCategory[0..4] can be used without a null check; arrClerk needs no loop
			/// because uint elements already default to 0.
			/// </summary>
			public Key()
			{
				for (int i = 0; i < KEY_PAGE_COUNT; ++ i)
					arrFunctionPage[i] = new KeyFunctionPage();

                for (int i = 0; i < KEY_CATEGORY_COUNT; ++i)
                    arrPLUCategory[i] = new KeyPLUCategory();
			}
		}

		#endregion

		#region KeyHardMap 첼찔썪 콜 첂 콪

		/// <summary>
		/// Static tables, each keyed by a zero-based key position and giving a ushort value.
		/// Reading a position a table does not list through the indexer throws
		/// KeyNotFoundException. readonly stops the fields from being reassigned but does not stop
		/// their entries from changing, and every user of these shared tables would see such a
		/// change.
		/// </summary>
		public static class KeyHardMap
		{
			/// <summary>
			/// Covers positions 0 to 71; positions 48 to 71 all map to 0.
			/// </summary>
			public static readonly Dictionary<int, ushort> BENCH_KEY_HARDMAP = new Dictionary<int, ushort>() 
			{
				{ 0, 33 }, { 1, 34 }, { 2, 35 }, { 3, 36 }, { 4, 37 }, { 5, 38 }, { 6, 39 }, { 7, 40 }, { 8, 49 }, { 9, 50 }, 
				{ 10, 51 }, { 11, 52 }, { 12, 53 }, { 13, 54 }, { 14, 55 }, { 15, 56 }, { 16, 65 }, { 17, 66 }, { 18, 67 }, { 19, 68 }, 
				{ 20, 69 }, { 21, 70 }, { 22, 71 }, { 23, 72 }, { 24, 81 }, { 25, 82 }, { 26, 83 }, { 27, 84 }, { 28, 85 }, { 29, 86 }, { 30, 87 }, { 31, 88 }, 
				{ 32, 97 }, { 33, 98 }, { 34, 99 }, { 35, 100 }, { 36, 101 }, { 37, 102 }, { 38, 103 }, { 39, 104 }, { 40, 113 }, { 41, 114 }, 
				{ 42, 115 }, { 43, 116 }, { 44, 117 }, { 45, 118 }, { 46, 119 }, { 47, 120 }, { 48, 0 }, { 49, 0 }, { 50, 0 }, { 51, 0 }, 
				{ 52, 0 }, { 53, 0 }, { 54, 0 }, { 55, 0 }, { 56, 0 }, { 57, 0 }, { 58, 0 }, { 59, 0 }, { 60, 0 }, { 61, 0 }, { 62, 0 }, { 63, 0 }, 
				{ 64, 0 }, { 65, 0 }, { 66, 0 }, { 67, 0 }, { 68, 0 }, { 69, 0 }, { 70, 0 }, { 71, 0 } };

			/// <summary>
			/// Covers positions 0 to 53 only, 54 entries, fewer than the 72 in BENCH_KEY_HARDMAP.
			/// </summary>
			public static readonly Dictionary<int, ushort> CL5200_BENCH_KEY_HARDMAP = new Dictionary<int, ushort>() 
			{
				{ 0, 9 }, { 1, 33 }, { 2, 34 }, { 3, 35 }, { 4, 36 }, { 5, 37 }, { 6, 38 }, { 7, 39 }, { 8, 40 }, { 9, 10 }, { 10, 49 }, { 11, 50 }, { 12, 51 }, 
				 { 13, 52 }, { 14, 53 }, { 15, 54 }, { 16, 55 }, { 17, 56 }, { 18, 11 }, { 19, 65 }, { 20, 66 }, { 21, 67 }, { 22, 68 }, { 23, 69 }, { 24, 70 }, 
				 { 25, 71 }, { 26, 72 }, { 27, 12 }, { 28, 81 }, { 29, 82 }, { 30, 83 }, { 31, 84 }, { 32, 85 }, { 33, 86 }, { 34, 87 }, { 35, 88 }, { 36, 13 }, { 37, 97 }, 
				 { 38, 98 }, { 39, 99 }, { 40, 100 }, { 41, 101 }, { 42, 102 }, { 43, 103 }, { 44, 104 }, { 45, 14 }, { 46, 113 }, { 47, 114 }, { 48, 115 }, { 49, 116 }, 
				 { 50, 117 }, { 51, 118 }, { 52, 119 }, { 53, 120 } };

			/// <summary>
			/// Covers positions 0 to 71.
			/// </summary>
			public static readonly Dictionary<int, ushort> POLE_KEY_HARDMAP = new Dictionary<int, ushort>() 
			{
				{ 0, 14 }, { 1, 13 }, { 2, 12 }, { 3, 11 }, { 4, 10 }, { 5, 9 }, { 6, 8 }, { 7, 26 }, { 8, 1 }, { 9, 2 }, { 10, 3 }, { 11, 4 }, 
				{ 12, 5 }, { 13, 6 }, { 14, 7 }, { 15, 25 }, { 16, 17 }, { 17, 18 }, { 18, 19 }, { 19, 20 }, { 20, 21 }, { 21, 22 }, { 22, 23 }, 
				{ 23, 24 }, { 24, 33 }, { 25, 34 }, { 26, 35 }, { 27, 36 }, { 28, 37 }, { 29, 38 }, { 30, 39 }, { 31, 40 }, { 32, 49 }, { 33, 50 }, 
				{ 34, 51 }, { 35, 52 }, { 36, 53 }, { 37, 54 }, { 38, 55 }, { 39, 56 }, { 40, 65 }, { 41, 66 }, { 42, 67 }, { 43, 68 }, { 44, 69 }, 
				{ 45, 70 }, { 46, 71 }, { 47, 72 }, { 48, 81 }, { 49, 82 }, { 50, 83 }, { 51, 84 }, { 52, 85 }, { 53, 86 }, { 54, 87 }, { 55, 88 }, 
				{ 56, 97 }, { 57, 98 }, { 58, 99 }, { 59, 100 }, { 60, 101 }, { 61, 102 }, { 62, 103 }, { 63, 104 }, { 64, 113 }, { 65, 114 }, { 66, 115 }, 
				{ 67, 116 }, { 68, 117 }, { 69, 118 }, { 70, 119 }, { 71, 120 } };

			/// <summary>
			/// Covers positions 0 to 71.
			/// </summary>
			public static readonly Dictionary<int, ushort> HANGING_KEY_HARDMAP = new Dictionary<int, ushort>() 
			{
				{ 0, 26 }, { 1, 1 }, { 2, 2 }, { 3, 3 }, { 4, 4 }, { 5, 5 }, { 6, 6 }, { 7, 7 }, { 8, 8 }, { 9, 25 }, { 10, 17 }, { 11, 18 }, 
				 { 12, 19 }, { 13, 20 }, { 14, 21 }, { 15, 22 }, { 16, 23 }, { 17, 24 }, { 18, 9 }, { 19, 33 }, { 20, 34 }, { 21, 35 }, { 22, 36 }, 
				 { 23, 37 }, { 24, 38 }, { 25, 39 }, { 26, 40 }, { 27, 10 }, { 28, 49 }, { 29, 50 }, { 30, 51 }, { 31, 52 }, { 32, 53 }, { 33, 54 }, 
				 { 34, 55 }, { 35, 56 }, { 36, 11 }, { 37, 65 }, { 38, 66 }, { 39, 67 }, { 40, 68 }, { 41, 69 }, { 42, 70 }, { 43, 71 }, { 44, 72 }, 
				 { 45, 12 }, { 46, 81 }, { 47, 82 }, { 48, 83 }, { 49, 84 }, { 50, 85 }, { 51, 86 }, { 52, 87 }, { 53, 88 }, { 54, 13 }, { 55, 97 }, 
				 { 56, 98 }, { 57, 99 }, { 58, 100 }, { 59, 101 }, { 60, 102 }, { 61, 103 }, { 62, 104 }, { 63, 14 }, { 64, 113 }, { 65, 114 }, 
				 { 66, 115 }, { 67, 116 }, { 68, 117 }, { 69, 118 }, { 70, 119 }, { 71, 120 } };

			/// <summary>
			/// Its entries for positions 0 to 71 match HANGING_KEY_HARDMAP, and it adds ten more
			/// entries for positions 72 to 81.
			/// </summary>
			public static readonly Dictionary<int, ushort> DOUBLE_KEY_HARDMAP = new Dictionary<int, ushort>() 
			{
				{ 0, 26 }, { 1, 1 }, { 2, 2 }, { 3, 3 }, { 4, 4 }, { 5, 5 }, { 6, 6 }, { 7, 7 }, { 8, 8 }, { 9, 25 }, { 10, 17 }, { 11, 18 }, 
				{ 12, 19 }, { 13, 20 }, { 14, 21 }, { 15, 22 }, { 16, 23 }, { 17, 24 }, { 18, 9 }, { 19, 33 }, { 20, 34 }, { 21, 35 }, { 22, 36 }, 
				 { 23, 37 }, { 24, 38 }, { 25, 39 }, { 26, 40 }, { 27, 10 }, { 28, 49 }, { 29, 50 }, { 30, 51 }, { 31, 52 }, { 32, 53 }, { 33, 54 }, 
				 { 34, 55 }, { 35, 56 }, { 36, 11 }, { 37, 65 }, { 38, 66 }, { 39, 67 }, { 40, 68 }, { 41, 69 }, { 42, 70 }, { 43, 71 }, { 44, 72 }, 
				 { 45, 12 }, { 46, 81 }, { 47, 82 }, { 48, 83 }, { 49, 84 }, { 50, 85 }, { 51, 86 }, { 52, 87 }, { 53, 88 }, { 54, 13 }, { 55, 97 }, 
				 { 56, 98 }, { 57, 99 }, { 58, 100 }, { 59, 101 }, { 60, 102 }, { 61, 103 }, { 62, 104 }, { 63, 14 }, { 64, 113 }, { 65, 114 }, 
				 { 66, 115 }, { 67, 116 }, { 68, 117 }, { 69, 118 }, { 70, 119 }, { 71, 120 }, { 72, 27 }, { 73, 28 }, { 74, 29 }, { 75, 30 }, 
				 { 76, 41 }, { 77, 57 }, { 78, 73 }, { 79, 89 }, { 80, 105 }, { 81, 121 } };

			/// <summary>
			/// Covers positions 0 to 99, and each value is its position plus one, so position 0
			/// gives 1 and position 99 gives 100.
			/// </summary>
			public static readonly Dictionary<int, ushort> SELF100_KEY_HARDMAP = new Dictionary<int, ushort>() 
			{
				{ 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 4 }, { 4, 5 }, { 5, 6 }, { 6, 7 }, { 7, 8 }, { 8, 9 }, { 9, 10 }, { 10, 11 }, { 11, 12 }, 
                { 12, 13 }, { 13, 14 }, { 14, 15 }, { 15, 16 }, { 16, 17 }, { 17, 18 }, { 18, 19 }, { 19, 20 }, { 20, 21 }, { 21, 22 }, 
                { 22, 23 }, { 23, 24 }, { 24, 25 }, { 25, 26 }, { 26, 27 }, { 27, 28 }, { 28, 29 }, { 29, 30 }, { 30, 31 }, { 31, 32 }, 
                { 32, 33 }, { 33, 34 }, { 34, 35 }, { 35, 36 }, { 36, 37 }, { 37, 38 }, { 38, 39 }, { 39, 40 }, { 40, 41 }, { 41, 42 }, 
                { 42, 43 }, { 43, 44 }, { 44, 45 }, { 45, 46 }, { 46, 47 }, { 47, 48 }, { 48, 49 }, { 49, 50 }, { 50, 51 }, { 51, 52 }, 
                { 52, 53 }, { 53, 54 }, { 54, 55 }, { 55, 56 }, { 56, 57 }, { 57, 58 }, { 58, 59 }, { 59, 60 }, { 60, 61 }, { 61, 62 }, 
                { 62, 63 }, { 63, 64 }, { 64, 65 }, { 65, 66 }, { 66, 67 }, { 67, 68 }, { 68, 69 }, { 69, 70 }, { 70, 71 }, { 71, 72 }, 
                { 72, 73 }, { 73, 74 }, { 74, 75 }, { 75, 76 }, { 76, 77 }, { 77, 78 }, { 78, 79 }, { 79, 80 }, { 80, 81 }, { 81, 82 }, 
                { 82, 83 }, { 83, 84 }, { 84, 85 }, { 85, 86 }, { 86, 87 }, { 87, 88 }, { 88, 89 }, { 89, 90 }, { 90, 91 }, { 91, 92 }, 
                { 92, 93 }, { 93, 94 }, { 94, 95 }, { 95, 96 }, { 96, 97 }, { 97, 98 }, { 98, 99 }, { 99, 100 } };

		}

		#endregion	

		#region KeyV2CategoryName

		/// <summary>
		/// Sequence view over the category entries of a KeyPadDataV2, under code 3003 with version
		/// "01" and sub-data fixed at 0.
		/// </summary>
		public class KeyV2CategoryName : IData, ISeq
		{
			public int GetCode()
			{
				return 3003;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			private KeyPadDataV2 KeyData
            {
				get; 
				set;
            }

            public KeyV2CategoryName(KeyPadDataV2 KeyData)
			{
				this.KeyData = KeyData;
			}

			/// <summary>
			/// Treats category codes as one-based: if GetNextCategoryCode(2) returns 4, this reads
			/// GetCategory(3).
			/// </summary>
			public object GetSeqData(int nSeq)
			{
				return KeyData.GetCategory(KeyData.GetNextCategoryCode(nSeq) - 1);
			}

			/// <summary>
			/// Uses the same lookup as GetSeqData and reports a sequence as available only when its
			/// code is positive, which keeps the index passed to GetCategory at 0 or above.
			/// </summary>
			public bool IsAvailable(int nSeq)
			{
				return KeyData.GetNextCategoryCode(nSeq) > 0;
			}
		}

		#endregion

		#region KeyV2CategoryRecvData

		/// <summary>
		/// Sequence view over received category codes; it shares code 3003 and name "KEY" with
		/// KeyV2CategoryName, so the code alone does not tell the two apart.
		/// </summary>
		public class KeyV2CategoryRecv : IData, ISeq
		{
			public int GetCode()
			{
				return 3003;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			private List<int> lstRecvCategoryCode
            {
				get;
				set;
            }

			/// <summary>
			/// Stores the given list reference as is; a null list is allowed because both sequence
			/// methods check for null.
			/// </summary>
			public KeyV2CategoryRecv(List<int> lstRecvCategoryCode)
			{
				this.lstRecvCategoryCode = lstRecvCategoryCode;
			}

			public object GetSeqData(int nSeq)
			{
				// A null list, or an nSeq rejected by the bounds check against 0 and Count - 1,
				// gives -1 instead of throwing. For a list [5, 7], sequence 1 gives 7 and sequence
				// 2 gives -1.
				return lstRecvCategoryCode != null && nSeq.IsBetween(0, lstRecvCategoryCode.Count-1, true) ? lstRecvCategoryCode[nSeq] : -1;
			}

			public bool IsAvailable(int nSeq)
			{
                // Mirrors the guard in GetSeqData, so any sequence reported as available reads a
                // real list element.
                if (null == lstRecvCategoryCode || nSeq.IsBetween(0, lstRecvCategoryCode.Count - 1, true) == false)
                    return false;

                return true;
			}
		}

		#endregion

		#region KeyV2KeyData

		/// <summary>
		/// Sequence view over keypad pages under code 3001; each sequence number resolves to one
		/// category and page pair in KeyData.
		/// </summary>
		public class KeyV2KeyData : IData, ISeq
		{
			public int GetCode()
			{
				return 3001;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			public KeyPadDataV2 KeyData
            {
                get;
				set;
            }

			public KeyV2KeyData(KeyPadDataV2 KeyData)
			{
                this.KeyData = KeyData;
			}

			/// <summary>
			/// GetNextCategoryAndPage fills nCategory and nPage for the sequence, and the page at
			/// that pair is returned; IsAvailable returns that same call's bool, so it is the check
			/// to make before reading.
			/// </summary>
			public object GetSeqData(int nSeq)
			{
				int nCategory = -1, nPage = -1;
                KeyData.GetNextCategoryAndPage(nSeq, out nCategory, out nPage);
				return KeyData.GetPage(nCategory, nPage);
			}

			public bool IsAvailable(int nSeq)
			{
				int nCategory = -1;
                int nPage = -1;
                return KeyData.GetNextCategoryAndPage(nSeq, out nCategory, out nPage);
			}
		}

		#endregion

		#region KeyV2PageName
		
		/// <summary>
		/// Reuses the page walk of KeyV2KeyData under code 3002. Because this class lists IData
		/// again, the interface maps GetCode to the new method, so calls through IData return 3002
		/// while calls through a KeyV2KeyData-typed reference still return 3001.
		/// </summary>
		public class KeyV2PageName : KeyV2KeyData, IData
		{
			public new int GetCode()
			{
				return 3002;
			}

			public KeyV2PageName(KeyPadDataV2 KeyData) : base(KeyData)
			{
			}
		}

		#endregion

		#region KeyV2DeleteAllCategory

		/// <summary>
		/// Carries no payload: GetSeqData gives null and IsAvailable gives true for every sequence
		/// number, so code 3006 is its only content.
		/// </summary>
		public class KeyV2DeleteAllCategory : IData, ISeq
		{
			public int GetCode()
			{
				return 3006;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			public object GetSeqData(int nSeq)
			{
				return null;
			}
			public bool IsAvailable(int nSeq)
			{
				return true;
			}
		}

		#endregion

		#region KeyV2DeleteCategory

		/// <summary>
		/// Code 3004; yields the category codes to delete, with the same null and range guards as
		/// KeyV2CategoryRecv, returning -1 for sequences outside the list.
		/// </summary>
		public class KeyV2DeleteCategory : IData, ISeq
		{
			public int GetCode()
			{
				return 3004;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			private List<int> lstCategoryList
            {
                get;
				set;
            }

			public KeyV2DeleteCategory(List<int> lstCategoryList)
			{
                this.lstCategoryList = lstCategoryList;
			}

			public object GetSeqData(int nSeq)
			{
				return lstCategoryList != null && nSeq.IsBetween(0, lstCategoryList.Count - 1, true) ? lstCategoryList[nSeq] : -1;
			}

			public bool IsAvailable(int nSeq)
			{
                if (null == lstCategoryList || nSeq.IsBetween(0, lstCategoryList.Count - 1, true) == false)
                    return false;

                return true;
			}
		}

		#endregion

		#region KeyV2DeletePage

		/// <summary>
		/// Code 3005; stores a category code and a page list, and its sequence methods yield page
		/// numbers from lstPageList, with -1 for sequences outside the list.
		/// </summary>
		public class KeyV2DeletePage : IData, ISeq
		{
			public int GetCode()
			{
				return 3005;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			private int nCategoryCode
            {
                get;
				set;
            }
			private List<int> lstPageList
            {
                get;
				set;
            }

			public KeyV2DeletePage(List<int> lstPageList, int nCategoryCode)
			{
                this.nCategoryCode = nCategoryCode;
                this.lstPageList = lstPageList;
			}

			public object GetSeqData(int nSeq)
			{
				return lstPageList != null && nSeq.IsBetween(0, lstPageList.Count - 1, true) ? lstPageList[nSeq] : -1;
			}

			public bool IsAvailable(int nSeq)
			{
                if (null == lstPageList || nSeq.IsBetween(0, lstPageList.Count - 1, true) == false)
                    return false;

                return true;
			}
		}

		#endregion

		#region KeyV2ImageNameData

		/// <summary>
		/// Code 1003; exposes the image name entries both as the whole list through GetData and one
		/// at a time through the sequence methods.
		/// </summary>
		public class KeyV2ImageNameData : IData, ISeq
		{
			public int GetCode()
			{
				return 1003;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			private List<Plu_ImageName> lstImageName
			{
				get;
				set;
			}

			public KeyV2ImageNameData(List<Plu_ImageName> lstImageName)
			{
				this.lstImageName = lstImageName;
			}

			public List<Plu_ImageName> GetData()
			{
				return lstImageName;
			}

            public object GetSeqData(int nSeq)
            {
                // Unlike the int-based wrappers above, an out-of-range sequence here gives null
                // rather than -1.
                if(null == lstImageName || nSeq.IsBetween(0, lstImageName.Count-1, true) == false)
                    return null;

                return lstImageName[nSeq];
            }

            public bool IsAvailable(int nSeq)
            {
                if (null == lstImageName || nSeq.IsBetween(0, lstImageName.Count - 1, true) == false)
                    return false;

                return true;
            }
		}

		#endregion

		#region KeyV2ImageFileData

		/// <summary>
		/// Code 1001; the constructor starts with an empty list, so GetData returns a list unless
		/// ImageFileList is later set to null through its public setter.
		/// </summary>
		public class KeyV2ImageFileData : IData, ISeq
		{
			public int GetCode()
			{
				return 1001;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}
			public List<Plu_image> ImageFileList
			{
				get;
				set;
			}

			public KeyV2ImageFileData()
			{
				ImageFileList = new List<Plu_image>();
			}

			public List<Plu_image> GetData()
			{
				return ImageFileList;
			}

			public object GetSeqData(int nSeq)
			{
				if (null == ImageFileList || nSeq.IsBetween(0, ImageFileList.Count - 1, true) == false)
					return null;

				return ImageFileList[nSeq];
			}

			public bool IsAvailable(int nSeq)
			{
				if (null == ImageFileList || nSeq.IsBetween(0, ImageFileList.Count - 1, true) == false)
					return false;

				return true;
			}
		} 
		#endregion

		#region KeyV2RecvData

		public partial class KeyV2RecvData : IData
		{
			public int GetCode()
			{
				return 3000;
			}
			public string GetName()
			{
				return "KEY";
			}
			public string GetVersion()
			{
				return "01";
			}
			public int GetSubData()
			{
				return 0;
			}

			/// <summary>
			/// Chooses which wrapper the parameterless GetData builds, so it has to be set before
			/// each such call.
			/// </summary>
			public ReceiveType CurrentDataType
			{
				get;
				set;
			}

            public int CurrentCategorySequence
            {
                get;
                set;
            }

			public List<Plu_ImageName> ImageNameList
			{
				get;
				set;
			}

			/// <summary>
			/// Created once in the constructor and replaceable only inside the class, so the
			/// wrappers GetData builds for ReadPage and ReadKey are all handed this same
			/// KeypadData.
			/// </summary>
			public KeyPadDataV2 KeypadData
            {
				get;
                private set;
            }

			private string strImageDestinationPath
            {
				get; 
				set;
            }

			private string strCategoryImageDestinationPath
			{
				get;
				set;
			}

			public List<int> lstRecvCategoryCode
			{
				get;
				set;
			}

            /// <summary>
            /// Builds a new KeyPadDataV2 from the model, type and sub-category flag and starts with
            /// an empty ImageNameList; the category code list and both destination paths are stored
            /// as given.
            /// </summary>
            public KeyV2RecvData(List<int> lstRecvCategoryCode, int nModel, int nType, string strImageDestinationPath, string strCategoryImageDestinationPath, bool isUseSubCategory)
			{
                KeypadData = new KeyPadDataV2(nModel, nType, isUseSubCategory);
				ImageNameList = new List<Plu_ImageName>();
                this.lstRecvCategoryCode = lstRecvCategoryCode;
                this.strImageDestinationPath = strImageDestinationPath;
                this.strCategoryImageDestinationPath = strCategoryImageDestinationPath;
			}

            public IData GetData()
            {
                return GetData(CurrentDataType);
            }

			/// <summary>
			/// Builds a new wrapper on every call instead of caching one; ReceiveType.None and any
			/// value without a case return null.
			/// </summary>
			public IData GetData(ReceiveType type)
			{
				IData obj = null;

				switch(type)
				{
					case ReceiveType.ReadCategory:
                        obj = new KeyV2CategoryRecv(lstRecvCategoryCode);
						break;

					case ReceiveType.ReadPage:
						obj = new KeyV2PageName(KeypadData);
						break;

					case ReceiveType.ReadKey:
						obj = new KeyV2KeyData(KeypadData);
						break;

					case ReceiveType.ReadPLU:
						obj = new KeyV2ImageNameData(GetPLUImageNameToRecv(KeypadData));
						break;

					case ReceiveType.PLU:		// the FTP link asks the image files under this name
					case ReceiveType.FTPGetFile:
						// Collects category images first and PLU images second, so in the
						// resulting list every CategoryImage comes before the Plu_image entries.
						List<Plu_image> lstPlu_image = new List<Plu_image>();

						int nSeq = 0;
						// Walks sequence numbers from 0 upward and stops only when
						// GetNextCategoryCode returns -1; codes are one-based, so code 1 reads
						// GetCategory(0).
						for(int nCategoryCode = 0; ; )
						{
                            nCategoryCode = KeypadData.GetNextCategoryCode(nSeq);

							if (nCategoryCode == -1)
								break;

							SerializeableKeyPad.SerializableCategoryData item = KeypadData.GetCategory(nCategoryCode - 1);

							// Categories without an image name are skipped but still advance nSeq.
							// If sequence 0 has no image and sequence 1 has " a.bmp ", one entry
							// named "a.bmp" is added with the category destination path.
							if (!String.IsNullOrEmpty(item.ImageName))
							{
								CategoryImage tmp = new CategoryImage();
								tmp.strName = item.ImageName.Trim();
                                tmp.DestinationPath = strCategoryImageDestinationPath;
								lstPlu_image.Add((tmp as Plu_image));
							}
							nSeq++;
						}

						foreach (Plu_ImageName image_item in ImageNameList)
						{
							// Names that are empty or only whitespace are dropped after trimming;
							// kept names are stored trimmed with the PLU image destination path,
							// so category images and PLU images each carry their own destination.
							if (!string.IsNullOrEmpty(image_item.strPictureFile.Trim()))
							{
								Plu_image tmp = new Plu_image();
								tmp.strName = image_item.strPictureFile.Trim();
                                tmp.DestinationPath = strImageDestinationPath;
								lstPlu_image.Add(tmp);
							}
						}

						// The list is built first and then copied into the new wrapper's
						// ImageFileList with AddRange.
						obj = new KeyV2ImageFileData();
						(obj as KeyV2ImageFileData).ImageFileList.AddRange(lstPlu_image);

						break;

					case ReceiveType.None:
						break;
				}

				return obj;
			}
		}

		#endregion

		#endregion
	}
	}
}

#endregion
