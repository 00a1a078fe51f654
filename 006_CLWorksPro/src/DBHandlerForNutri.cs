using System;
using System.Data;
using AlteVik;
using DBManager;

namespace CL_Works_Pro
{
	/// <summary>
	/// Direct nutrition facts of one PLU (one row of TbDtNutriFact), read from the Excel import.
	/// </summary>
	public class DirectNutriDTO
	{
		public int deptNo;
		public int pluNo;

		public string description;
		public string servingSizeText;
		public string servingPer;

		public uint nutriUnit;
		public uint servingSize;
		public uint baseSize;
		public uint calories;
		public uint caloriesFat;
		public uint totalFat;
		public uint saturatedFat;
		public uint transFat;
		public uint cholesterole;
		public uint sodium;
		public uint carbohydrate;
		public uint dietaryFibers;
		public uint sugars;
		public uint addedSugars;
		public uint protein;
		public uint calcium;
		public uint iron;
		public uint salt;
		public uint vitaminD;
		public uint potassium;

		public DirectNutriDTO(int nDeptNo, int nPluNo)
		{
			deptNo = nDeptNo;
			pluNo = nPluNo;
		}
	}

	/// <summary>
	/// Writes direct nutrition rows (TbDtNutriFact) of the main database as one session: DBOpen
	/// reads the table, each prepared query (SetDeleteQuery: all rows; SetInsertQuery: one DTO,
	/// replacing the row of its PLU) is applied to that copy by ExecuteQuery, and Commit writes
	/// the changes in one transaction. A session that is not committed leaves the table as it was.
	/// </summary>
	public class DBHandlerForNutri
	{
		private const string TABLE_NAME = "TbDtNutriFact";

		private DataTable m_dtInsert = null;
		private DataTable m_dtNutri = null;

		/// <summary>
		/// Reads the table of the main database; false when it does not open.
		/// </summary>
		public bool DBOpen()
		{
			CDBManager dbManager = new CDBManager();
			int nDBID;
			if (!Open(dbManager, out nDBID))
				return false;
			dbManager.SelectCmd(nDBID, TABLE_NAME, out m_dtNutri);
			dbManager.CloseDB(nDBID);
			return m_dtNutri != null;
		}

		public void SetDeleteQuery()
		{
			m_dtInsert = null;
		}

		public void SetInsertQuery(DirectNutriDTO dto)
		{
			m_dtInsert = new DataTable(TABLE_NAME);
			string[] arrColumns = { "DeptNo", "PluNo", "Description", "ServSizeText", "ServPer", "NutriUnit", "ServSize", "BaseSize",
				"Calories", "CaloriesFat", "TotalFat", "SaturatedFat", "TransFat", "Cholesterole", "Sodium", "Carbohydrate",
				"DietaryFibers", "Sugars", "AddedSugars", "Protein", "Calcium", "Iron", "Salt", "VitaminD", "Potassium" };
			foreach (string strColumn in arrColumns)
			{
				m_dtInsert.Columns.Add(strColumn, typeof(object));
			}
			m_dtInsert.Rows.Add(dto.deptNo, dto.pluNo, dto.description, dto.servingSizeText, dto.servingPer, dto.nutriUnit,
				dto.servingSize, dto.baseSize, dto.calories, dto.caloriesFat, dto.totalFat, dto.saturatedFat, dto.transFat,
				dto.cholesterole, dto.sodium, dto.carbohydrate, dto.dietaryFibers, dto.sugars, dto.addedSugars, dto.protein,
				dto.calcium, dto.iron, dto.salt, dto.vitaminD, dto.potassium);
		}

		/// <summary>
		/// Applies the prepared query to the session's copy of the table; returns 1 on success.
		/// </summary>
		public int ExecuteQuery()
		{
			if (m_dtNutri == null)
				return 0;
			if (m_dtInsert == null)
			{
				foreach (DataRow row in m_dtNutri.Select())
					row.Delete();
				return 1;
			}
			DataRow drInsert = m_dtInsert.Rows[0];
			DataRow[] rows = m_dtNutri.Select(string.Format("DeptNo = {0} AND PluNo = {1}", drInsert["DeptNo"], drInsert["PluNo"]));
			DataRow drNutri = rows.Length > 0 ? rows[0] : m_dtNutri.Rows.Add();
			foreach (DataColumn column in m_dtInsert.Columns)
				drNutri[column.ColumnName] = drInsert[column];
			return 1;
		}

		/// <summary>
		/// Writes the session's changes to the table in one transaction; returns 1 on success.
		/// </summary>
		public int Commit()
		{
			CDBManager dbManager = new CDBManager();
			int nDBID;
			if (m_dtNutri == null || !Open(dbManager, out nDBID))
				return 0;
			try
			{
				return dbManager.ExcuteCmd(nDBID, TABLE_NAME, m_dtNutri);
			}
			finally
			{
				dbManager.CloseDB(nDBID);
			}
		}

		private static bool Open(CDBManager dbManager, out int nDBID)
		{
			return dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
				AppDatabase.AppDBConnectInfo(), out nDBID) == 1;
		}
	}
}
