/*
 * Converts between a DateInfo six-byte date array and the text exchanged with a scale connection,
 * choosing the path from the client's WorkType. MakeSendData builds outgoing JSON for work type
 * 1000, and RecvData turns a received buffer into DateInfo results. The nResult and nResultOfParse
 * out-values are set to 1 only for the work types each switch handles.
 */
namespace Lordedor
{
	using System;
	using Zaldetor;
    using static Zaldetor.Scale.Data;
	using static Zaldetor.Scale.Data.Structure;
	using EvleTro;

	using System.Net.Json;

	using System.Windows.Forms;

	using  Newtonsoft.Json;
	using  Newtonsoft.Json.Linq;

	class ScaleDate
	{
		/// <summary>
		/// Work types 2002, 5000 and 5001 report success with an empty string; any other type
		/// returns "" and leaves nResult unchanged.
		/// </summary>
		public static string MakeSendData( IConnect scaleConnect, IData[] iData, ref int nResult )
		{
			int nWorkType = ((EvleTroClient)scaleConnect).WorkType;
			String sendData = "";

			switch( nWorkType )
			{
				case 1000:		sendData = Make4Download( scaleConnect, iData, ref nResult ); break;				
				case 2002:
				case 5000:
				case 5001:		nResult = 1; break;
				default: break;
			}

			return sendData;
		}

		public static string Make4Download( IConnect scaleConnect, IData[] iData, ref int nResult )
		{
			JsonObjectCollection jData;
			// iData must hold a DateInfo first, since GetJsonData reads its array directly.
			DateInfo dateInfo = iData[0] as DateInfo;
			
			GetJsonData( dateInfo, out jData );

			nResult = 1;

			return jData.ToString();
		}

		private static void GetJsonData( DateInfo dateInfo, out JsonObjectCollection jsonObjectCollection )
		{
			jsonObjectCollection = new JsonObjectCollection();

			// Bytes are year offset from 2000, month, day, hour, minute and second, so
			// {24,3,5,14,7,9} gives "2024-03-05 14:07:09"; out-of-range values make the DateTime
			// constructor throw.
			DateTime originDateTime = new DateTime( 2000 + dateInfo.arrSystemDate[0], dateInfo.arrSystemDate[1], dateInfo.arrSystemDate[2], dateInfo.arrSystemDate[3], dateInfo.arrSystemDate[4], dateInfo.arrSystemDate[5] );
			string strDateTime = string.Format( "{0:yyyy-MM-dd HH:mm:ss}", originDateTime );

			jsonObjectCollection.Add( new JsonStringValue( "dateTime", strDateTime ) );
			jsonObjectCollection.Add( new JsonStringValue( "timezone", (string)null ) );
		}

		public static IData[] RecvData( object btRecvBuffer, ref IConnect scaleConnect, ref int nResultOfParse )
		{
			IData[] casdData = null;

			int nWorkType = 0;
			nWorkType = ((EvleTroClient)scaleConnect).WorkType;

			switch( nWorkType )
			{
				// Because btRecvBuffer is an object, this calls the object overload, which returns
				// a single new DateInfo.
				case 1000:	casdData = Interprete4Download( btRecvBuffer ); nResultOfParse = 1; break;
				case 2000:
				case 2002:	casdData = Interprete4Upload( btRecvBuffer, ref scaleConnect, ref nResultOfParse ); break;				
				case 5000: 
				case 5001:	nResultOfParse = 1; break;
			}

			return casdData;
		}

		public static IData Interprete4Download( string jsonBuffer )
		{
			return null;
		}

		public static IData[] Interprete4Upload( object recvJsonData, ref IConnect scaleConnect, ref int nResultOfParse )
		{
			IData[] retDate = new DateInfo[1];

			DateInfo dateInfo = new DateInfo();

			// The year must fall between 2000 and 2255, or Convert.ToByte throws
			// OverflowException.
			DateTime dtDateTime = Convert.ToDateTime(recvJsonData.ToString());

			dateInfo.arrSystemDate[0] = Convert.ToByte(dtDateTime.Year-2000);
			dateInfo.arrSystemDate[1] = Convert.ToByte(dtDateTime.Month);
			dateInfo.arrSystemDate[2] = Convert.ToByte(dtDateTime.Day);
			dateInfo.arrSystemDate[3] = Convert.ToByte(dtDateTime.Hour);
			dateInfo.arrSystemDate[4] = Convert.ToByte(dtDateTime.Minute);
			dateInfo.arrSystemDate[5] = Convert.ToByte(dtDateTime.Second);

			retDate[0] = dateInfo;

			nResultOfParse = 1;

			return retDate;
		}

		public static IData Interprete4Delete( string jsonBuffer )
		{
			return null;
		}

		public static IData Interprete4DeleteAll( string jsonBuffer )
		{
			return null;
		}

		public static IData[] Interprete4Download( object jsonBuffer )
		{
			// The parsed result is discarded, so this only throws when the text is not a JSON
			// object.
			JObject.Parse( jsonBuffer.ToString() );

			IData[] retDate = new IData[] { new DateInfo() };
			
			return retDate;
		}
	}
}
